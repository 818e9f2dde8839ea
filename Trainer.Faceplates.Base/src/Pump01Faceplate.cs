/*
 * Pump faceplate model that is configured in the editor, bound to tags and cloned. The constructor
 * fills pump defaults: green and gray state colors, switch-on and switch-off texts, MAN with code
 * 1 and AUTO with code 2, and fresh message sets. GetAllBindings adds the STT, CmdSet and Alarm
 * tags after the base class's bindings. Copy builds a new instance from this class's own members
 * and then calls the base CopyTo. The Project setter hands the same project to the nested PID
 * display button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class Pump01Faceplate : BaseControlProcess
    {
        /// <summary>
        /// Serves as the default Name and Description and as the ToString result, so the view
        /// model's ToString, and with it the FaceplateType of its alarm messages, reads "Pump 01".
        /// </summary>
        public const string DESCRIPTION = "Pump 01";

        /// <summary>
        /// A public field rather than a property. Size is a struct, so Copy duplicates it by value.
        /// </summary>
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
        /// The constructor sets this from Name after Name is assigned, so it starts as "Pump 01".
        /// </summary>
        public string BottomButtonText { get; set; }

        public ModeMessages ModeMessages { get; set; }
        public PumpCommandMessages PumpCommandMessages { get; set; }
        public PumpStateMessages StateMessages { get; set; }
        public MessageViewInfo SetMVMessage { get; set; }


        [XLSheetColumn(47, Header = "Масштабировать команду (MV) к 0..100")]
        public bool IsMVScaling { get; set; }




        /// <summary>
        /// Receives the faceplate's Project in the Project setter, so it must be created before
        /// Project is assigned for that hand-off to happen.
        /// </summary>
        public FaceplateDisplayButton PidFaceplateDisplayButton { get; set; }

        [XmlIgnore]
        public override BaseViewModel Project
        {
            get => _project;
            set
            {
                // The value is stored first, then forwarded to the button. A null button is
                // skipped, so only the faceplate keeps the project.
                _project = value;
                if (PidFaceplateDisplayButton != null)
                {
                    PidFaceplateDisplayButton.Project = value;
                }
            }
        }

        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsPump01 => true;

        public Pump01Faceplate()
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

            // This has to follow the Name assignment. Placed earlier, it would pick up whatever
            // Name held before.
            BottomButtonText = Name;
            MaxPercentageStepInChangeValuePanel = 5;
            IsPercentageChangeValuePanel = false;

            ModeMessages = new ModeMessages();
            PumpCommandMessages = new PumpCommandMessages();
            StateMessages = new PumpStateMessages();
            SetMVMessage = MessageViewInfo.EventDefault("Скорость - {MV}");

            IsMVScaling = false;

            PidFaceplateDisplayButton = new FaceplateDisplayButton();
        }

        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            // The base list is extended in place, so the order is the base class's bindings
            // followed by STT, CmdSet and Alarm.
            var bindings = base.GetAllBindings();
            bindings.Add(STTSource.GetBinding());
            bindings.Add(CmdSetSource.GetBinding());
            bindings.Add(AlarmSource.GetBinding());

            return bindings;
        }

        public override BaseControlProcess Copy()
        {
            // Strings and colors are assigned directly. Message objects and the button go through
            // their own Copy calls, and a null member stays null in the clone.
            var clone = new Pump01Faceplate
            {
                ItemSize = ItemSize,
                STTSource = STTSource,
                WorkingColor = WorkingColor,
                StoppedColor = StoppedColor,
                CmdSetSource = CmdSetSource,
                AlarmSource = AlarmSource,
                BottomButtonText = BottomButtonText,
                ModeMessages = ModeMessages?.Copy(),
                PumpCommandMessages = PumpCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy(),
                SetMVMessage = SetMVMessage?.Copy(),
                IsMVScaling = IsMVScaling,
                PidFaceplateDisplayButton = PidFaceplateDisplayButton?.Copy()
            };
            // Runs after the initializer, so whatever CopyTo writes replaces the constructor
            // defaults of the new instance.
            CopyTo(clone);
            return clone;
        }

        public override string ToString() => DESCRIPTION;
    }
}
