/*
 * Defines the Louvers 02 faceplate configuration, which adds separate CmdOn, CmdOff and CmdStop
 * tags, a Set tag, two error tags and close and open thresholds with enable flags on top of
 * BaseControlProcess. The constructor fills defaults, GetAllBindings appends seven tag bindings to
 * the base list, and Copy builds a new instance with the same values and copies of the message
 * objects, then hands it to the base CopyTo.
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
    public sealed class Louvers02Faceplate : BaseControlProcess
    {
        #region Const

        public const string DESCRIPTION = "Louvers 02";

        #endregion

        #region Fields & Properties

        /// <summary>
        /// A public field rather than a property; the constructor sets it to 130 by 55, and Copy
        /// copies it by value.
        /// </summary>
        public Size ItemSize;

        /// <summary>
        /// XLSheetColumn indices run 42 to 55 here, one per member.
        /// </summary>
        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag] public string STTSource { get; set; }

        [XLSheetColumn(43, Header = "Цвет в состоянии Закрыт")] public Color ClosedColor { get; set; }

        [XLSheetColumn(44, Header = "Цвет в состоянии Промежуточное")]
        public Color IntermediateColor { get; set; }

        [XLSheetColumn(45, Header = "Цвет в состоянии Открыт")] public Color OpenedColor { get; set; }

        /// <summary>
        /// The constructor sets 4.9 and 94.9 with both enable flags true, and Copy carries all
        /// four, so a copy keeps the same threshold settings.
        /// </summary>
        [XLSheetColumn(46, Header = "Порог закрытия клапана")] public double CloseLimit { get; set; }
        [XLSheetColumn(47, Header = "Порог открытия клапана")] public double OpenLimit { get; set; }

        [XLSheetColumn(48, Header = "Включить порог закрытия клапана")]
        public bool IsEnabledCloseLimit { get; set; }

        [XLSheetColumn(49, Header = "Включить порог открытия клапана")]
        public bool IsEnabledOpenLimit { get; set; }

        [XLSheetColumn(50, Header = "Привязка CmdOn")]
        [Tag] public string CmdOnSource { get; set; }

        [XLSheetColumn(51, Header = "Привязка CmdOff")]
        [Tag] public string CmdOffSource { get; set; }

        [XLSheetColumn(52, Header = "Привязка CmdStop")]
        [Tag] public string CmdStopSource { get; set; }

        [XLSheetColumn(53, Header = "Привязка Set")]
        [Tag] public string SetSource { get; set; }

        [XLSheetColumn(54, Header = "Привязка ErrorClose")]
        [Tag] public string ErrorCloseSource { get; set; }

        [XLSheetColumn(55, Header = "Привязка ErrorOpen")]
        [Tag] public string ErrorOpenSource { get; set; }
        
        /// <summary>
        /// Unlike Louvers 01 there is no PumpCommandMessages or SetMVMessage here, and the
        /// constructor creates all three message objects.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }

        public ValveCommandMessages ValveCommandMessages { get; set; }

        public ValveStateMessages StateMessages { get; set; }

        #endregion

        #region Constructors

        public Louvers02Faceplate()
        {
            ItemSize = new Size(130, 55);
            Name = DESCRIPTION;
            Description = DESCRIPTION;
            OpenedColor = Colors.Green;
            IntermediateColor = Colors.Yellow;
            ClosedColor = Colors.Gray;
            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            OpenCommandColor = Colors.Green;
            StopCommandColor = Colors.Yellow;
            CloseCommandColor = Colors.Gray;

            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };
            
            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();
        }

        #endregion

        #region Public methods

        public override List<TagBinding> GetAllBindings()
        {
            var list = base.GetAllBindings();

            list.Add(STTSource.GetBinding());
            // Appended after the base bindings in the order STT, CmdOff, CmdOn, CmdStop, Set,
            // ErrorClose, ErrorOpen, so CmdOff comes ahead of CmdOn although the properties are
            // declared the other way round.
            list.Add(CmdOffSource.GetBinding());
            list.Add(CmdOnSource.GetBinding());
            list.Add(CmdStopSource.GetBinding());
            list.Add(SetSource.GetBinding());
            list.Add(ErrorCloseSource.GetBinding());
            list.Add(ErrorOpenSource.GetBinding());

            return list;
        }

        public override BaseControlProcess Copy()
        {
            // BlockCommandSource, a base member, is also set in this initializer.
            var newC = new Louvers02Faceplate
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
                SetSource = SetSource,
                ErrorCloseSource = ErrorCloseSource,
                ErrorOpenSource = ErrorOpenSource,
                BlockCommandSource = BlockCommandSource,
                ModeMessages = ModeMessages?.Copy(),
                ValveCommandMessages = ValveCommandMessages?.Copy(),
                StateMessages = StateMessages?.Copy(),
            };

            // Runs after the initializer, so for any member that CopyTo also writes, its value
            // wins over the one set above.
            CopyTo(newC);

            return newC;
        }

        #endregion

        #region Base overrides

        /// <summary>
        /// Overrides of the base type flags: this class answers false to IsNone and true to
        /// IsLouvers02.
        /// </summary>
        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsLouvers02 => true;

        public override string ToString()
        {
            return DESCRIPTION;
        }

        #endregion
    }
}
