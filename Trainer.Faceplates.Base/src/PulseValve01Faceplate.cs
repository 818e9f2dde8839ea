/*
 * Represents one pulse valve as a serializable configuration object. It holds a state binding,
 * display colors per valve state, close and open limits with enable flags, and tag bindings for
 * set, error and impulse signals. The constructor fills in defaults and enabled manual and
 * automatic modes. GetAllBindings extends the base list with the five tag bindings, and Copy
 * duplicates the valve-specific settings before the inherited CopyTo runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class PulseValve01Faceplate : BaseControlProcess
    {
        public const string DESCRIPTION = "Pulse Valve 01";

        /// <summary>
        /// This property and the four other Tag properties in this class each become one binding in
        /// GetAllBindings.
        /// </summary>
        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag]
        public string STTSource { get; set; }

        [XLSheetColumn(43, Header = "Цвет в состоянии Закрыт")]
        public Color ClosedColor { get; set; }

        [XLSheetColumn(44, Header = "Цвет в состоянии Промежуточное")]
        public Color IntermediateColor { get; set; }

        [XLSheetColumn(45, Header = "Цвет в состоянии Открыт")]
        public Color OpenedColor { get; set; }

        /// <summary>
        /// The constructor sets CloseLimit to 29.9 and OpenLimit to 69.9, and turns both enable
        /// flags on.
        /// </summary>
        [XLSheetColumn(46, Header = "Порог закрытия клапана")]
        public double CloseLimit { get; set; }

        [XLSheetColumn(47, Header = "Порог открытия клапана")]
        public double OpenLimit { get; set; }

        [XLSheetColumn(48, Header = "Включить порог закрытия клапана")]
        public bool IsEnabledCloseLimit { get; set; }

        [XLSheetColumn(49, Header = "Включить порог открытия клапана")]
        public bool IsEnabledOpenLimit { get; set; }

        [XLSheetColumn(50, Header = "Привязка Set")]
        [Tag]
        public string SetSource { get; set; }

        [XLSheetColumn(51, Header = "Привязка ErrorClose")]
        [Tag]
        public string ErrorCloseSource { get; set; }

        [XLSheetColumn(52, Header = "Привязка ErrorOpen")]
        [Tag]
        public string ErrorOpenSource { get; set; }

        [XLSheetColumn(53, Header = "Привязка Impulse")]
        [Tag]
        public string ImpulseSource { get; set; }

        /// <summary>
        /// Public read/write properties without XmlIgnore, so they are serialized. The constructor
        /// creates all four, so a new instance has none of them null.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }
        public ValveCommandMessages ValveCommandMessages { get; set; }
        public ValveStateMessages StateMessages { get; set; }
        public MessageViewInfo SetImpulseMessage { get; set; }

        [XmlIgnore]
        public override bool IsNone => false;

        /// <summary>
        /// Getter-only and kept out of XML; it marks this type as the pulse valve kind for code
        /// holding a BaseControlProcess.
        /// </summary>
        [XmlIgnore]
        public override bool IsPulseValve01 => true;

        public PulseValve01Faceplate()
        {
            Name = DESCRIPTION;
            Description = DESCRIPTION;
            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;
            CloseLimit = 29.9;
            OpenLimit = 69.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;
            // Replaces the inherited MANMode and AUTOMode with enabled states coded 1 and 2. Copy
            // does not list these, so a clone keeps these constructor values unless CopyTo sets
            // them.
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };

            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();
            // Event message whose text carries an {Impulse} placeholder token.
            SetImpulseMessage = MessageViewInfo.EventDefault("Импульс - {Impulse}");
        }

        /// <summary>
        /// Appends STT, Set, ErrorClose, ErrorOpen and Impulse bindings, in that order, after
        /// whatever the base class returns.
        /// </summary>
        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            var bindings = base.GetAllBindings();
            bindings.Add(STTSource.GetBinding());
            bindings.Add(SetSource.GetBinding());
            bindings.Add(ErrorCloseSource.GetBinding());
            bindings.Add(ErrorOpenSource.GetBinding());
            bindings.Add(ImpulseSource.GetBinding());

            return bindings;
        }

        public override BaseControlProcess Copy()
        {
            // Also copies the inherited BlockCommandSource. Message objects are duplicated through
            // their own Copy, and a null one stays null. CopyTo runs afterwards, so anything it
            // writes replaces these values.
            var clone = new PulseValve01Faceplate
            {
                STTSource = STTSource,
                ClosedColor = ClosedColor,
                IntermediateColor = IntermediateColor,
                OpenedColor = OpenedColor,
                CloseLimit = CloseLimit,
                OpenLimit = OpenLimit,
                IsEnabledCloseLimit = IsEnabledCloseLimit,
                IsEnabledOpenLimit = IsEnabledOpenLimit,
                SetSource = SetSource,
                ErrorCloseSource = ErrorCloseSource,
                ErrorOpenSource = ErrorOpenSource,
                BlockCommandSource = BlockCommandSource,
                ImpulseSource = ImpulseSource,
                ModeMessages = ModeMessages?.Copy(),
                ValveCommandMessages = ValveCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy(),
                SetImpulseMessage = SetImpulseMessage?.Copy()
            };
            CopyTo(clone);
            return clone;
        }

        /// <summary>
        /// Returns the constant rather than Name, so output stays "Pulse Valve 01" after renaming.
        /// </summary>
        public override string ToString() => DESCRIPTION;
    }
}
