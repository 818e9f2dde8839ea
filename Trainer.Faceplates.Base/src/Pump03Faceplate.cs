/*
 * Pump faceplate model that adds a local-mode message text (column 47) and an MV message to the
 * Pump 01 layout, but has no bottom-button text and no PID button. Its open command is labelled
 * "Управление" instead of "Включить". The constructor sets the defaults and the change-value panel
 * limits, GetAllBindings adds the STT, CmdSet and Alarm tags, and Copy clones this class's members
 * and then runs the base CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class Pump03Faceplate : BaseControlProcess
    {
        /// <summary>
        /// The value returned by ToString and the default Name and Description.
        /// </summary>
        public const string DESCRIPTION = "Pump 03";

        public Size ItemSize;

        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag]
        public string STTSource { get; set; }

        [XLSheetColumn(43, Header = "Цвет в состоянии Работает")]
        public Color WorkingColor { get; set; }

        [XLSheetColumn(44, Header = "Цвет в состоянии Остановлен")]
        public Color StoppedColor { get; set; }

        [XLSheetColumn(45, Header = "Привязка CmdSet")]
        [Tag]
        public string CmdSetSource { get; set; }

        [XLSheetColumn(46, Header = "Привязка Alarm")]
        [Tag]
        public string AlarmSource { get; set; }

        /// <summary>
        /// A plain text column with no [Tag] mark, so GetAllBindings does not include it and Copy
        /// shares the string.
        /// </summary>
        [XLSheetColumn(47, Header = "Сообщение Режим МЕСТНЫЙ")]
        public string LocalModeMessage { get; set; }

        public ModeMessages ModeMessages { get; set; }
        public PumpCommandMessages PumpCommandMessages { get; set; }
        public PumpStateMessages StateMessages { get; set; }
        /// <summary>
        /// Message template for MV changes. The constructor fills it with a text that contains the
        /// {MV} placeholder.
        /// </summary>
        public MessageViewInfo SetMVMessage { get; set; }

        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsPump03 => true;

        public Pump03Faceplate()
        {
            ItemSize = new Size(90, 85);

            Name = DESCRIPTION;
            Description = DESCRIPTION;
            WorkingColor = Colors.Green;
            StoppedColor = Colors.Gray;
            // Only the open-command label differs from Pump 01 and Pump 02. The close label and
            // the mode texts and codes are the same.
            OpeningText = "Управление";
            ClosingText = "Отключить";
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };
            // Sets a step limit of 5 for the change-value panel and turns percentage mode off. The
            // view model reads both values through its pass-through properties.
            MaxPercentageStepInChangeValuePanel = 5;
            IsPercentageChangeValuePanel = false;

            ModeMessages = new ModeMessages();
            PumpCommandMessages = new PumpCommandMessages();
            StateMessages = new PumpStateMessages();
            SetMVMessage = MessageViewInfo.EventDefault("Скорость - {MV}");
        }

        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            // STT, CmdSet and Alarm are added after the base bindings. LocalModeMessage is not a
            // tag and is left out.
            var bindings = base.GetAllBindings();
            bindings.Add(STTSource.GetBinding());
            bindings.Add(CmdSetSource.GetBinding());
            bindings.Add(AlarmSource.GetBinding());

            return bindings;
        }

        public override BaseControlProcess Copy()
        {
            // Every member declared here is carried over. Message objects are duplicated through
            // their Copy methods, and null ones stay null.
            var clone = new Pump03Faceplate
            {
                ItemSize = ItemSize,
                STTSource = STTSource,
                WorkingColor = WorkingColor,
                StoppedColor = StoppedColor,
                CmdSetSource = CmdSetSource,
                AlarmSource = AlarmSource,
                LocalModeMessage = LocalModeMessage,
                ModeMessages = ModeMessages?.Copy(),
                PumpCommandMessages = PumpCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy(),
                SetMVMessage = SetMVMessage?.Copy()
            };
            // Inherited state is transferred last, onto a clone that has already received its own
            // members.
            CopyTo(clone);
            return clone;
        }

        public override string ToString() => DESCRIPTION;
    }
}
