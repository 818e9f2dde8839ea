/*
 * Pump faceplate model with the same tags, colors and mode codes as Pump 01. It has no
 * bottom-button text, no MV message, no change-value panel settings and no PID display button. The
 * constructor sets the defaults, GetAllBindings adds the STT, CmdSet and Alarm tags to the base
 * list, and Copy clones this class's members before the base CopyTo carries over the inherited
 * ones.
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
    public sealed class Pump02Faceplate : BaseControlProcess
    {
        /// <summary>
        /// Used for Name, Description and ToString, so "Pump 02" identifies this faceplate in
        /// messages.
        /// </summary>
        public const string DESCRIPTION = "Pump 02";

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
        /// Three message sets, each copied separately in Copy so a clone does not keep these
        /// instances.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }
        public PumpCommandMessages PumpCommandMessages { get; set; }
        public PumpStateMessages StateMessages { get; set; }

        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsPump02 => true;

        /// <summary>
        /// MAN is given code 1 and AUTO code 2. These codes are the values that the view model
        /// writes to and matches against the mode tag.
        /// </summary>
        public Pump02Faceplate()
        {
            ItemSize = new Size(90, 85);

            Name = DESCRIPTION;
            Description = DESCRIPTION;
            WorkingColor = Colors.Green;
            StoppedColor = Colors.Gray;
            OpeningText = "Включить";
            ClosingText = "Отключить";
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };

            ModeMessages = new ModeMessages();
            PumpCommandMessages = new PumpCommandMessages();
            StateMessages = new PumpStateMessages();
        }

        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            // The three pump tags are added after the base class's list, in the same order as in
            // Pump 01.
            var bindings = base.GetAllBindings();
            bindings.Add(STTSource.GetBinding());
            bindings.Add(CmdSetSource.GetBinding());
            bindings.Add(AlarmSource.GetBinding());

            return bindings;
        }

        public override BaseControlProcess Copy()
        {
            // ItemSize and the colors are structs and are copied by value. A null message set
            // stays null because of the ?. operator.
            var clone = new Pump02Faceplate
            {
                ItemSize = ItemSize,
                STTSource = STTSource,
                WorkingColor = WorkingColor,
                StoppedColor = StoppedColor,
                CmdSetSource = CmdSetSource,
                AlarmSource = AlarmSource,
                ModeMessages = ModeMessages?.Copy(),
                PumpCommandMessages = PumpCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy()
            };
            // The base state is applied to the clone last, after this class's own members are set.
            CopyTo(clone);
            return clone;
        }

        public override string ToString() => DESCRIPTION;
    }
}
