/*
 * Holds the settings of a second-type regulating valve faceplate, with the same members, defaults,
 * binding list and copy logic as the first-type valve. It differs only in its DESCRIPTION and in
 * reporting IsRegValve02. Values arrive through constructor defaults or the sheet-mapped
 * properties. GetAllBindings exposes four tags on top of the base ones, Copy clones the settings
 * and then calls CopyTo, and the Project setter passes the project down to the PID faceplate
 * button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;
using Trainer.Model.ViewModel;
using Trainer.Alarm.Storage.ProcessedMessages;

namespace Trainer.Faceplates.Base
{
    /// <summary>
    /// ДУ регулирующих клапанов второго типа(имеется функциональность клапанов типа 1)
    /// </summary>
    [Serializable]
    public sealed class RegValve02Control : BaseControlProcess
    {
        /// <summary>
        /// Описание типа ДУ
        /// </summary>
        public const string DESCRIPTION = "Reg Valve 02";

        #region Properties

        /// <summary>
        /// Public field, not a property, with no sheet column; its 75 by 85 default and its copy
        /// are handled by hand.
        /// </summary>
        public System.Windows.Size ItemSize;

        #region Способ отображения состояния ручного и автомата

        /// <summary>
        /// Привязка STT
        /// </summary>
        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag]
        public string STTSource { get; set; }

        /// <summary>
        /// Цвет ручного режима в момент закрывания клапана
        /// </summary>
        [XLSheetColumn(43, Header = "Цвет в состоянии Закрыт")]
        public Color ClosedColor { get; set; }

        /// <summary>
        /// Цвет промежуточного режима клапана
        /// </summary>
        [XLSheetColumn(44, Header = "Цвет в состоянии Промежуточное")]
        public Color IntermediateColor { get; set; }

        /// <summary>
        /// Цвет ручного режима в момент открывания клапана
        /// </summary>
        [XLSheetColumn(45, Header = "Цвет в состоянии Открыт")]
        public Color OpenedColor { get; set; }

        /// <summary>
        /// Порог устанавливающий граничныне условие закрытия клапана в %
        /// </summary>
        [XLSheetColumn(46, Header = "Порог закрытия клапана")]
        public double CloseLimit { get; set; }

        /// <summary>
        /// Порог устанавливающий граничныне условие открытия клапана в %
        /// </summary>
        [XLSheetColumn(47, Header = "Порог открытия клапана")]
        public double OpenLimit { get; set; }

        /// <summary>
        /// Указывает на необходимость использования порога закрытия клапана
        /// </summary>
        [XLSheetColumn(48, Header = "Включить порог закрытия клапана")]
        public bool IsEnabledCloseLimit { get; set; }
        /// <summary>
        /// Указывает на необходимость использования порога открытия клапана
        /// </summary>
        [XLSheetColumn(49, Header = "Включить порог открытия клапана")]
        public bool IsEnabledOpenLimit { get; set; }

        #endregion

        #region Команды ДУ

        /// <summary>
        /// Команда на открытие клапана
        /// </summary>
        [XLSheetColumn(50, Header = "Привязка CmdOn")]
        [Tag]
        public string CmdOnSource { get; set; }

        /// <summary>
        /// Команда на закрытие клапана
        /// </summary>
        [XLSheetColumn(51, Header = "Привязка CmdOff")]
        [Tag]
        public string CmdOffSource { get; set; }

        /// <summary>
        /// Команда на остановку клапана
        /// </summary>
        [XLSheetColumn(52, Header = "Привязка CmdStop")]
        [Tag]
        public string CmdStopSource { get; set; }

        #endregion

        #region Информация о сообщения от ДУ

        /// <summary>
        /// A null set in the source ends up null in a copy, because Copy assigns the result of the
        /// null-conditional call over the constructor's instance.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }
        public ValveCommandMessages ValveCommandMessages { get; set; }
        public ValveStateMessages StateMessages { get; set; }

        #endregion

        #region Дочерняя логика

        /// <summary>
        /// This is the only member the Project setter updates.
        /// </summary>
        public FaceplateDisplayButton PidFaceplateDisplayButton { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Устанавливает проект в основную модель и во все свойства объекта в основную модель
        /// </summary>
        [XmlIgnore]
        public override BaseViewModel Project
        {
            get => _project;
            set
            {
                // Storing the field before touching the button keeps the getter correct when the
                // button is null.
                _project = value;
                if (PidFaceplateDisplayButton != null)
                {
                    // A button assigned after this call does not receive the project until Project
                    // is set again.
                    PidFaceplateDisplayButton.Project = value;
                }
            }
        }

        #region ФЛАГИ

        /// <summary>
        /// ДУ
        /// </summary>
        [XmlIgnore]
        public override bool IsNone => false;

        /// <summary>
        /// ДУ
        /// </summary>
        [XmlIgnore]
        public override bool IsRegValve02 => true;

        #endregion

        public RegValve02Control()
        {
            ItemSize = new Size(75, 85);

            Name = DESCRIPTION;
            Description = DESCRIPTION;

            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;

            // Both limits are in percent and start enabled, at 4.9 for closing and 94.9 for
            // opening.
            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            // Mode codes are 1 for manual and 2 for PID automatic.
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };

            // Puts the base value-change panel into percentage mode with a largest step of 2.5.
            MaxPercentageStepInChangeValuePanel = 2.5;
            IsPercentageChangeValuePanel = true;

            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();

            PidFaceplateDisplayButton = new FaceplateDisplayButton();
        }

        /// <summary>
        /// Extends the base binding list with STT, CmdOff, CmdOn and CmdStop in that order and
        /// returns the same list.
        /// </summary>
        public override List<TagBinding> GetAllBindings()
        {
            var list = base.GetAllBindings();

            list.Add(STTSource.GetBinding());
            list.Add(CmdOffSource.GetBinding());
            list.Add(CmdOnSource.GetBinding());
            list.Add(CmdStopSource.GetBinding());

            return list;
        }

        /// <summary>
        /// Копирует ДУ
        /// </summary>
        public override BaseControlProcess Copy()
        {
            // The constructor defaults are set first and then overwritten by every member listed
            // here.
            var item = new RegValve02Control()
            {
                ItemSize = ItemSize,
                STTSource = STTSource,

                ClosedColor = ClosedColor,
                IntermediateColor = IntermediateColor,
                OpenedColor = OpenedColor,

                CloseLimit = CloseLimit,
                OpenLimit = OpenLimit,
                IsEnabledCloseLimit = IsEnabledCloseLimit,
                IsEnabledOpenLimit = IsEnabledOpenLimit,

                CmdOffSource = CmdOffSource,
                CmdOnSource = CmdOnSource,
                CmdStopSource = CmdStopSource,

                ModeMessages = ModeMessages?.Copy(),
                ValveCommandMessages = ValveCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy(),

                PidFaceplateDisplayButton = PidFaceplateDisplayButton?.Copy()
            };

            // CopyTo is called last, so its writes to the new instance take effect after the
            // type-specific values.
            CopyTo(item);

            return item;
        }

        /// <summary>
        /// Returns the constant type description regardless of the instance Name.
        /// </summary>
        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
