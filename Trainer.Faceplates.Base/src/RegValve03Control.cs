using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;
using Trainer.Model.ViewModel;
using Trainer.Alarm.Storage.ProcessedMessages;
using System.Xml.Serialization;

namespace Trainer.Faceplates.Base
{
    /// <summary>
    /// ДУ регулирующих механизмов
    /// </summary>
    [Serializable]
    public sealed class RegValve03Control : BaseControlProcess
    {
        /// <summary>
        /// Описание ДУ
        /// </summary>
        public const string DESCRIPTION = "Reg Valve 03";

        #region Properties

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
        /// Цвет текста ручного режима в момент закрывания клапана
        /// </summary>
        [XLSheetColumn(46, Header = "Цвет текста в состоянии Закрыт")]
        public Color ClosedTextColor { get; set; }

        /// <summary>
        /// Цвет текста промежуточного режима клапана
        /// </summary>
        [XLSheetColumn(47, Header = "Цвет текста в состоянии Промежуточное")]
        public Color IntermediateTextColor { get; set; }

        /// <summary>
        /// Цвет текста ручного режима в момент открывания клапана
        /// </summary>
        [XLSheetColumn(48, Header = "Цвет текста в состоянии Открыт")]
        public Color OpenedTextColor { get; set; }

        /// <summary>
        /// Порог устанавливающий граничныне условие закрытия клапана в %
        /// </summary>
        [XLSheetColumn(49, Header = "Порог закрытия клапана")]
        public double CloseLimit { get; set; }

        /// <summary>
        /// Порог устанавливающий граничныне условие открытия клапана в %
        /// </summary>
        [XLSheetColumn(50, Header = "Порог открытия клапана")]
        public double OpenLimit { get; set; }

        /// <summary>
        /// Указывает на необходимость использования порога закрытия клапана
        /// </summary>
        [XLSheetColumn(51, Header = "Включить порог закрытия клапана")]
        public bool IsEnabledCloseLimit { get; set; }
        /// <summary>
        /// Указывает на необходимость использования порога открытия клапана
        /// </summary>
        [XLSheetColumn(52, Header = "Включить порог открытия клапана")]
        public bool IsEnabledOpenLimit { get; set; }

        #endregion

        #region Команды ДУ

        /// <summary>
        /// Команда на открытие клапана
        /// </summary>
        [XLSheetColumn(53, Header = "Привязка CmdOn")]
        [Tag]
        public string CmdOnSource { get; set; }

        /// <summary>
        /// Команда на закрытие клапана
        /// </summary>
        [XLSheetColumn(54, Header = "Привязка CmdOff")]
        [Tag]
        public string CmdOffSource { get; set; }

        /// <summary>
        /// Команда на остановку клапана
        /// </summary>
        [XLSheetColumn(55, Header = "Привязка CmdStop")]
        [Tag]
        public string CmdStopSource { get; set; }

        /// <summary>
        /// Привязка MVCmd
        /// </summary>
        [XLSheetColumn(56, Header = "MVCmd")]
        [Tag]
        public string MVCmdSource { get; set; }

        /// <summary>
        /// Цвет текста команды открыть
        /// </summary>
        [XLSheetColumn(57, Header = "Цвет текста при команде Открыть")]
        public Color OpenCommandTextColor { get; set; }

        /// <summary>
        /// Цвет текста команды закрыть
        /// </summary>
        [XLSheetColumn(58, Header = "Цвет текста при команде Закрыть")]
        public Color CloseCommandTextColor { get; set; }

        /// <summary>
        /// Цвет текста команды стоп
        /// </summary>
        [XLSheetColumn(59, Header = "Цвет текста при команде Стоп или Нет команды")]
        public Color StopCommandTextColor { get; set; }

        /// <summary>
        /// Текст в состоянии Открыт
        /// </summary>
        [XLSheetColumn(60, Header = "Текст в состоянии Открыт")]
        public string OpenedText { get; set; }

        /// <summary>
        /// Текст в состоянии Закрыт
        /// </summary>
        [XLSheetColumn(61, Header = "Текст в состоянии Закрыт")]
        public string ClosedText { get; set; }

        #endregion

        /// <summary>
        /// Привязка MVCAS
        /// </summary>
        [XLSheetColumn(62, Header = "MVCAS")]
        [Tag]
        public string MVCASSource { get; set; }

        /// <summary>
        /// Привязка CV
        /// </summary>
        [XLSheetColumn(63, Header = "CV")]
        [Tag]
        public string CVSource { get; set; }

        /// <summary>
        /// Подпись строки MV
        /// </summary>
        [XLSheetColumn(64, Header = "Подпись поля MV")]
        public string MVText { get; set; }

        /// <summary>
        /// Подпись строки CV
        /// </summary>
        [XLSheetColumn(65, Header = "Подпись поля CV")]
        public string CVText { get; set; }

        /// <summary>
        /// Номер строки для MV Maximum
        /// </summary>
        [XLSheetColumn(66, Header = "Строка представления поля MVMaximum")]
        public int MVMaximumViewRow { get; set; }

        /// <summary>
        /// Номер строки для CV Value
        /// </summary>
        [XLSheetColumn(67, Header = "Строка представления поля CVValue")]
        public int CVValueViewRow { get; set; }

        /// <summary>
        /// Номер строки для MV Value
        /// </summary>
        [XLSheetColumn(68, Header = "Строка представления поля MVValue")]
        public int MVValueViewRow { get; set; }

        /// <summary>
        /// Номер строки для MV Minimum
        /// </summary>
        [XLSheetColumn(69, Header = "Строка представления поля MVMinimum")]
        public int MVMinimumViewRow { get; set; }

        /// <summary>
        /// Включает возможность ввода величины MV
        /// </summary>
        [XLSheetColumn(70, Header = "Включить ввод величины MV")]
        public bool IsEnabledMvInput { get; set; }
        /// <summary>
        /// Включает возможность ввода величины CV
        /// </summary>
        [XLSheetColumn(71, Header = "Включить ввод величины CV")]
        public bool IsEnabledCvInput { get; set; }

        public ModeMessages ModeMessages { get; set; }
        public ValveCommandMessages ValveCommandMessages { get; set; }
        public ValveStateMessages StateMessages { get; set; }
        public MessageViewInfo SetMVMessage { get; set; }
        public MessageViewInfo SetCVMessage { get; set; }

        #region Дочерняя логика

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
                _project = value;
                if (PidFaceplateDisplayButton != null)
                {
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
        public override bool IsRegValve03 => true;

        #endregion

        public RegValve03Control()
        {
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;

            ClosedTextColor = Colors.White;
            IntermediateTextColor = Colors.Black;
            OpenedTextColor = Colors.White;

            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            OpeningText = "Открыть";
            ClosingText = "Закрыть";
            OpenedText = "Открыт";
            ClosedText = "Закрыт";
            StoppingText = "Стоп";

            CloseCommandTextColor = Colors.White;
            StopCommandTextColor = Colors.White;
            OpenCommandTextColor = Colors.White;

            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 0 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Автоматический", Code = 1 };
            CASMode = new TextDiscreteState { IsEnabled = true, Text = "Каскадный", Code = 2 };

            CVText = "Эхоконтроль";
            MVText = "Выход";

            MVMaximumViewRow = 0;
            MVValueViewRow = 1;
            CVValueViewRow = 2;
            MVMinimumViewRow = 3;

            MaxPercentageStepInChangeValuePanel = 2.5;
            IsPercentageChangeValuePanel = true;

            IsEnabledMvInput = true;
            IsEnabledCvInput = false;

            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();

            SetMVMessage = MessageViewInfo.EventDefault("Выход - {MV}");
            SetCVMessage = MessageViewInfo.EventDefault("Контроль - {CV}");

            PidFaceplateDisplayButton = new FaceplateDisplayButton();
        }

        public override List<TagBinding> GetAllBindings()
        {
            var list = base.GetAllBindings();

            list.Add(STTSource.GetBinding());
            list.Add(CmdOffSource.GetBinding());
            list.Add(CmdOnSource.GetBinding());
            list.Add(CmdStopSource.GetBinding());
            list.Add(MVCmdSource.GetBinding());
            list.Add(MVCASSource.GetBinding());
            list.Add(CVSource.GetBinding());

            return list;
        }

        public override BaseControlProcess Copy()
        {
            var item = new RegValve03Control()
            {
                STTSource = STTSource,

                ClosedColor = ClosedColor,
                IntermediateColor = IntermediateColor,
                OpenedColor = OpenedColor,

                ClosedTextColor = ClosedTextColor,
                IntermediateTextColor = IntermediateTextColor,
                OpenedTextColor = OpenedTextColor,

                CloseCommandTextColor = CloseCommandTextColor,
                StopCommandTextColor = StopCommandTextColor,
                OpenCommandTextColor = OpenCommandTextColor,

                OpenedText = OpenedText,
                ClosedText = ClosedText,

                CloseLimit = CloseLimit,
                OpenLimit = OpenLimit,
                IsEnabledCloseLimit = IsEnabledCloseLimit,
                IsEnabledOpenLimit = IsEnabledOpenLimit,

                CmdOffSource = CmdOffSource,
                CmdOnSource = CmdOnSource,
                CmdStopSource = CmdStopSource,
                MVCmdSource = MVCmdSource,
                MVCASSource = MVCASSource,
                CVSource = CVSource,

                MVText = MVText,
                CVText = CVText,

                MVMaximumViewRow = MVMaximumViewRow,
                CVValueViewRow = CVValueViewRow,
                MVValueViewRow = MVValueViewRow,
                MVMinimumViewRow = MVMinimumViewRow,

                IsEnabledMvInput = IsEnabledMvInput,
                IsEnabledCvInput = IsEnabledCvInput,

                ModeMessages = ModeMessages?.Copy(),
                ValveCommandMessages = ValveCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy(),

                SetMVMessage = SetMVMessage?.Copy(),
                SetCVMessage = SetCVMessage?.Copy(),

                PidFaceplateDisplayButton = PidFaceplateDisplayButton?.Copy()
            };

            CopyTo(item);
            
            return item;
        }

        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
