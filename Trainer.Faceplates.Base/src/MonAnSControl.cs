/*
 * Represents one analog control as a serializable configuration object. It holds
 * spreadsheet-mapped settings for internal and outer alarms, limit tag bindings, outer state codes
 * and imitation, plus message settings for limits and imitation. The constructor fills in
 * defaults. GetAllBindings appends a binding for each tag-name property to the base class list.
 * Copy builds a duplicate with its own message objects and then hands it to the inherited CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class MonAnSControl : BaseControlProcess
    {
        /// <summary>
        /// Assigned to both Name and Description in the constructor and returned by ToString, so a
        /// fresh instance displays this text.
        /// </summary>
        public const string DESCRIPTION = "Analog Control";

        /// <summary>
        /// Column numbers here run from 42 to 66 without gaps, and PulseValve01Faceplate also
        /// starts at 42, so the same number recurs across control types.
        /// </summary>
        [XLSheetColumn(42, Header = "Включить внутренние алармы")]
        public bool IsEnabledSelfAlarms { get; set; }

        [XLSheetColumn(43, Header = "Включить экспорт внутренних алармов")]
        public bool IsEnabledExportSelfAlarms { get; set; }

        /// <summary>
        /// Tag properties hold tag names as plain strings, and GetAllBindings turns all ten of them
        /// in this class into bindings.
        /// </summary>
        [XLSheetColumn(44, Header = "ACK_CMD")]
        [Tag]
        public string AckCmdSource { get; set; }

        [XLSheetColumn(45, Header = "ALM")]
        [Tag]
        public string AlmSource { get; set; }

        [XLSheetColumn(46, Header = "Включить отправку уставок в сервер")]
        public bool IsEnabledSendThresholds { get; set; }

        [XLSheetColumn(47, Header = "Привязка Maximum")]
        [Tag]
        public string MaximumSource { get; set; }

        [XLSheetColumn(48, Header = "Привязка HiHi")]
        [Tag]
        public string HiHiSource { get; set; }

        [XLSheetColumn(49, Header = "Привязка Hi")]
        [Tag]
        public string HiSource { get; set; }

        [XLSheetColumn(50, Header = "Привязка Lo")]
        [Tag]
        public string LoSource { get; set; }

        [XLSheetColumn(51, Header = "Привязка LoLo")]
        [Tag]
        public string LoLoSource { get; set; }

        [XLSheetColumn(52, Header = "Привязка Minimum")]
        [Tag]
        public string MinimumSource { get; set; }

        [XLSheetColumn(53, Header = "Включить внешние алармы")]
        public bool IsEnabledOuterAlarms { get; set; }

        /// <summary>
        /// Constructor defaults are NROuter 0, LoLoOuter 1, LoOuter 2, HiOuter 3 and HiHiOuter 4;
        /// each code except NROuter has an enable flag below that defaults to true.
        /// </summary>
        [XLSheetColumn(54, Header = "Внешнее состояние НОРМА")]
        public int NROuter { get; set; }

        [XLSheetColumn(55, Header = "Внешнее состояние HiHi")]
        public int HiHiOuter { get; set; }

        [XLSheetColumn(56, Header = "Внешнее состояние Hi")]
        public int HiOuter { get; set; }

        [XLSheetColumn(57, Header = "Внешнее состояние Lo")]
        public int LoOuter { get; set; }

        [XLSheetColumn(58, Header = "Внешнее состояние LoLo")]
        public int LoLoOuter { get; set; }

        [XLSheetColumn(59, Header = "Включить внешнее состояние HiHi")]
        public bool HiHiOuterEnabled { get; set; }

        [XLSheetColumn(60, Header = "Включить внешнее состояние Hi")]
        public bool HiOuterEnabled { get; set; }

        [XLSheetColumn(61, Header = "Включить внешнее состояние Lo")]
        public bool LoOuterEnabled { get; set; }

        [XLSheetColumn(62, Header = "Включить внешнее состояние LoLo")]
        public bool LoLoOuterEnabled { get; set; }

        [XLSheetColumn(63, Header = "Внешняя имитация разрешена")]
        public bool OuterImitationGranted { get; set; }

        [XLSheetColumn(64, Header = "Привязка режима имитации (ВКЛ/ВЫКЛ)")]
        [Tag]
        public string ImitationSource { get; set; }

        [XLSheetColumn(65, Header = "Привязка PVImitation")]
        [Tag]
        public string PVImitationSource { get; set; }

        [XLSheetColumn(66, Header = "Внутренняя имитация разрешена")]
        public bool InnerImitationGranted { get; set; }

        /// <summary>
        /// These are public read/write properties without XmlIgnore, so XML serialization includes
        /// them, unlike the two overrides below.
        /// </summary>
        public LimitsMessages LimitsMessages { get; set; }
        public SwitchMessages ImitationMessages { get; set; }

        /// <summary>
        /// Getter-only overrides kept out of XML; code holding a BaseControlProcess can read them
        /// to treat this type as analog.
        /// </summary>
        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsAnalog => true;

        /// <summary>
        /// A new instance has self alarms on, and export, threshold sending and outer alarms off.
        /// Inner imitation is granted and outer imitation is not, and the inherited IsModeChangable
        /// is false.
        /// </summary>
        public MonAnSControl()
        {
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            IsModeChangable = false;

            IsEnabledSelfAlarms = true;
            IsEnabledExportSelfAlarms = false;
            IsEnabledSendThresholds = false;
            IsEnabledOuterAlarms = false;

            NROuter = 0;
            HiHiOuter = 4;
            HiOuter = 3;
            LoOuter = 2;
            LoLoOuter = 1;

            HiHiOuterEnabled = true;
            HiOuterEnabled = true;
            LoOuterEnabled = true;
            LoLoOuterEnabled = true;

            OuterImitationGranted = false;
            InnerImitationGranted = true;

            LimitsMessages = new LimitsMessages();
            ImitationMessages = SwitchMessages.ImitationMessages();

        }

        /// <summary>
        /// Appends the ten tag bindings to the base list in a fixed order: acknowledge and alarm,
        /// the six limit sources from Maximum down to Minimum, then the two imitation sources. No
        /// string is checked for null or empty here.
        /// </summary>
        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            var bindings = base.GetAllBindings();
            bindings.Add(AckCmdSource.GetBinding());
            bindings.Add(AlmSource.GetBinding());

            bindings.Add(MaximumSource.GetBinding());
            bindings.Add(HiHiSource.GetBinding());
            bindings.Add(HiSource.GetBinding());
            bindings.Add(LoSource.GetBinding());
            bindings.Add(LoLoSource.GetBinding());
            bindings.Add(MinimumSource.GetBinding());

            bindings.Add(ImitationSource.GetBinding());
            bindings.Add(PVImitationSource.GetBinding());

            return bindings;
        }

        /// <summary>
        /// The initializer copies this class's own properties, and then CopyTo(clone) runs after
        /// it, so any property CopyTo writes replaces the value set above.
        /// </summary>
        public override BaseControlProcess Copy()
        {
            // The constructor runs first, so Name, Description and the fresh message objects start
            // as defaults. The null-conditional Copy calls turn a null message object into null on
            // the clone, replacing those defaults.
            var clone = new MonAnSControl
            {
                IsEnabledSelfAlarms = IsEnabledSelfAlarms,
                IsEnabledExportSelfAlarms = IsEnabledExportSelfAlarms,
                AckCmdSource = AckCmdSource,
                AlmSource = AlmSource,

                IsEnabledSendThresholds = IsEnabledSendThresholds,

                MaximumSource = MaximumSource,
                HiHiSource = HiHiSource,
                HiSource = HiSource,
                LoSource = LoSource,
                LoLoSource = LoLoSource,
                MinimumSource = MinimumSource,

                IsEnabledOuterAlarms = IsEnabledOuterAlarms,
                NROuter = NROuter,
                HiHiOuter = HiHiOuter,
                HiOuter = HiOuter,
                LoOuter = LoOuter,
                LoLoOuter = LoLoOuter,

                HiHiOuterEnabled = HiHiOuterEnabled,
                HiOuterEnabled = HiOuterEnabled,
                LoOuterEnabled = LoOuterEnabled,
                LoLoOuterEnabled = LoLoOuterEnabled,

                OuterImitationGranted = OuterImitationGranted,
                ImitationSource = ImitationSource,                
                PVImitationSource = PVImitationSource,
                InnerImitationGranted = InnerImitationGranted,

                LimitsMessages = LimitsMessages?.Copy(),
                ImitationMessages = ImitationMessages?.Copy(),
            };
            CopyTo(clone);
            return clone;
        }

        /// <summary>
        /// Returns the constant, not Name, so a renamed instance still prints "Analog Control".
        /// </summary>
        public override string ToString() => DESCRIPTION;
    }
}
