/*
 * Describes one serializable faceplate type. It extends the shared control-process base with a
 * status binding, a command-set binding, an alarm binding, running and stopped colours and several
 * message sets. The constructor replaces some of the base defaults. GetAllBindings adds the three
 * extra tag bindings after the base list. Copy builds a fresh instance, fills in the type's own
 * settings, and then lets the base CopyTo write the shared ones.
 */
using DataAccess.CommonBinding.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo;
using Trainer.GroupIndicator;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class AVO01Faceplate : BaseControlProcess
    {
        #region Properties

        /// <summary>
        /// The column numbers 42 to 47 continue after the base class's last column, 41, so the
        /// shared settings and the type-specific settings sit in one numbering sequence.
        /// </summary>
        [XLSheetColumnAttribute(42, Header = "Привязка STT")]
        [Tag]
        public string STTSource { get; set; }

        [XLSheetColumnAttribute(43, Header = "Цвет в состоянии Работает")]
        public Color WorkingColor { get; set; }

        [XLSheetColumnAttribute(44, Header = "Цвет в состоянии Остановлен")]
        public Color StoppedColor { get; set; }

        [XLSheetColumnAttribute(45, Header = "Привязка CmdSet")]
        [Tag]
        public string CmdSetSource { get; set; }

        [XLSheetColumnAttribute(46, Header = "Привязка Alarm")]
        [Tag]
        public string AlarmSource { get; set; }

        [XLSheetColumnAttribute(47, Header = "Сообщение Режим МЕСТНЫЙ")]
        public string LocalModeMessage { get; set; }

        /// <summary>
        /// These four message holders have no sheet-column attribute. The constructor creates them
        /// and Copy duplicates them through their own Copy methods.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }

        public PumpCommandMessages PumpCommandMessages { get; set; }

        public PumpStateMessages StateMessages { get; set; }

        public MessageViewInfo SetMVMessage { get; set; }

        /// <summary>
        /// These overrides make the base GetFaceplateType return FaceplateTypes.AVO01, because
        /// every flag it checks before IsAVO01 stays false here.
        /// </summary>
        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsAVO01 => true;

        #endregion

        public const string DESCRIPTION = "AVO 01";

        /// <summary>
        /// A public field rather than a property. XmlSerializer still writes public fields, and
        /// because Size is a struct, Copy's assignment gives the new instance its own value.
        /// </summary>
        public Size ItemSize;

        #region Constructor

        public AVO01Faceplate()
        {
            // The base constructor has already run when this body starts. These lines replace its
            // defaults: the opening and closing texts, the MAN and AUTO mode objects, and the step
            // of 2.5, which becomes 5. StoppingText and CASMode keep the base values.
            ItemSize = new Size(90, 85);
            Name = DESCRIPTION;
            Description = DESCRIPTION;
            WorkingColor = Colors.Green;
            StoppedColor = Colors.Gray;

            OpeningText = "Управление";
            ClosingText = "Отключить";

            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };

            MaxPercentageStepInChangeValuePanel = 5;
            IsPercentageChangeValuePanel = false;
            ModeMessages = new ModeMessages();
            PumpCommandMessages = new PumpCommandMessages();
            StateMessages = new PumpStateMessages();
            SetMVMessage = MessageViewInfo.EventDefault("Скорость - {MV}");
        }
        #endregion

        public override System.Collections.Generic.List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            // The base returns a new list of nine bindings. Appending three more gives twelve,
            // with the base entries first and then STT, CmdSet and Alarm.
            var bindings = base.GetAllBindings();
            bindings.Add(STTSource.GetBinding());
            bindings.Add(CmdSetSource.GetBinding());
            bindings.Add(AlarmSource.GetBinding());
            return bindings;
        }

        public override BaseControlProcess Copy()
        {
            // The constructor first installs its defaults, and the initializer then overwrites the
            // type's own properties. A null message set in the source stays null in the copy
            // rather than keeping the constructor's instance.
            var faceplate = new AVO01Faceplate
            {
                ItemSize = this.ItemSize,
                STTSource = this.STTSource,
                WorkingColor = this.WorkingColor,
                StoppedColor = this.StoppedColor,
                CmdSetSource = this.CmdSetSource,
                AlarmSource = this.AlarmSource,
                LocalModeMessage = this.LocalModeMessage,
                ModeMessages = this.ModeMessages?.Copy(),
                PumpCommandMessages = this.PumpCommandMessages?.Copy(),
                StateMessages = this.StateMessages?.Copy(),
                SetMVMessage = this.SetMVMessage?.Copy()
            };
            // Runs after the initializer so that the source's Name, Description, texts and modes
            // replace the defaults that the constructor just set on the new instance.
            CopyTo(faceplate);
            return faceplate;
        }

        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
