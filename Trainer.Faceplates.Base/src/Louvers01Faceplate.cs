/*
 * Defines the Louvers 01 faceplate configuration: STT, CmdSet and Alarm tag paths, state colours,
 * mode texts and message templates on top of BaseControlProcess. The constructor fills defaults,
 * GetAllBindings appends this type's three tag bindings to the base list, and Copy builds a new
 * instance with the same values and copies of the message objects before passing it to the base
 * CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class Louvers01Faceplate : BaseControlProcess
    {
        #region Const

        public const string DESCRIPTION = "Louvers 01";

        #endregion

        #region Fields & Properties

        /// <summary>
        /// A public field rather than a property; the constructor sets it to 130 by 55, and Copy
        /// copies it by value.
        /// </summary>
        public Size ItemSize;

        /// <summary>
        /// XLSheetColumn indices 42 to 47 are each used once in this class.
        /// </summary>
        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag] public string STTSource { get; set; }

        public Color WorkingColor { get; set; }

        public Color StoppedColor { get; set; }

        [XLSheetColumn(43, Header = "Цвет в состоянии Закрыт")] public Color ClosedColor { get; set; }

        [XLSheetColumn(44, Header = "Цвет в состоянии Intermediate")] public Color IntermediateColor { get; set; }

        [XLSheetColumn(45, Header = "Цвет в состоянии Открыт")] public Color OpenedColor { get; set; }

        [XLSheetColumn(46, Header = "Привязка CmdSet")]
        [Tag] public string CmdSetSource { get; set; }

        [XLSheetColumn(47, Header = "Привязка Alarm")]
        [Tag] public string AlarmSource { get; set; }

        public ModeMessages ModeMessages { get; set; }

        /// <summary>
        /// The constructor does not create this one, so it stays null until assigned, and Copy's
        /// null-conditional call keeps that null.
        /// </summary>
        public PumpCommandMessages PumpCommandMessages { get; set; }

        public ValveCommandMessages ValveCommandMessages { get; set; }

        public ValveStateMessages StateMessages { get; set; }

        public MessageViewInfo SetMVMessage { get; set; }

        #endregion

        #region Constructors

        public Louvers01Faceplate()
        {
            ItemSize = new Size(130, 55);
            Name = DESCRIPTION;
            Description = DESCRIPTION;
            OpenedColor = Colors.Green;
            IntermediateColor = Colors.Yellow;
            ClosedColor = Colors.Gray;

            OpenCommandColor = Colors.Green;
            StopCommandColor = Colors.Yellow;
            CloseCommandColor = Colors.Gray;

            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };

            // These two change-value panel settings are set here but not in the Louvers 02
            // constructor.
            MaxPercentageStepInChangeValuePanel = 5;

            IsPercentageChangeValuePanel = false;

            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();

            SetMVMessage = MessageViewInfo.EventDefault("Процент открытия - {MV}");
        }

        #endregion

        #region Public methods

        public override List<TagBinding> GetAllBindings()
        {
            var list = base.GetAllBindings();

            // Appended after the base bindings in the order STT, CmdSet, Alarm.
            list.Add(STTSource.GetBinding());
            list.Add(CmdSetSource.GetBinding());
            list.Add(AlarmSource.GetBinding());

            return list;
        }

        public override BaseControlProcess Copy()
        {
            var newC = new Louvers01Faceplate
            {
                ItemSize = ItemSize,
                STTSource = STTSource,
                WorkingColor = WorkingColor,
                StoppedColor = StoppedColor,
                OpenedColor = OpenedColor,
                IntermediateColor = IntermediateColor,
                ClosedColor = ClosedColor,
                CmdSetSource = CmdSetSource,
                AlarmSource = AlarmSource,
                ModeMessages = ModeMessages?.Copy(),
                PumpCommandMessages = PumpCommandMessages?.Copy(),
                ValveCommandMessages = ValveCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy(),
                SetMVMessage = SetMVMessage?.Copy(),
            };

            // Runs after the initializer, so any member that CopyTo also writes ends up with the
            // value CopyTo gives.
            CopyTo(newC);

            return newC;
        }

        #endregion

        #region Base overrides

        /// <summary>
        /// Overrides of the base type flags: this class answers false to IsNone and true to
        /// IsLouvers01.
        /// </summary>
        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsLouvers01 => true;

        public override string ToString()
        {
            return DESCRIPTION;
        }

        #endregion
    }
}
