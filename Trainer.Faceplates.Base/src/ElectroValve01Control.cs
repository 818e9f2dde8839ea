/*
 * Holds the settings for an electric valve faceplate: state colors, open and close thresholds, and
 * tag bindings for state, open, close and stop commands, setpoint and two error signals. The
 * constructor sets defaults, including manual and automatic mode entries. GetAllBindings appends
 * seven sources to the base list. Copy builds a new instance, overwrites its defaults with this
 * instance's values, clones the message holders and finishes with the base CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class ElectroValve01Control : BaseControlProcess
    {
        /// <summary>
        /// The constructor uses this for Name and Description, and ToString returns it.
        /// </summary>
        public const string DESCRIPTION = "Electro Valve 01";

        /// <summary>
        /// A public field with no sheet column. The constructor sets it to 75 by 85, and Copy
        /// carries it over by value.
        /// </summary>
        public Size ItemSize;

        /// <summary>
        /// Sheet columns here run from 42 to 55. With no text colors or state texts in this class,
        /// the thresholds start at column 46.
        /// </summary>
        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag]
        public string STTSource { get; set; }

        [XLSheetColumn(43, Header = "Цвет в состоянии Закрыт")]
        public System.Windows.Media.Color ClosedColor { get; set; }

        [XLSheetColumn(44, Header = "Цвет в состоянии Промежуточное")]
        public System.Windows.Media.Color IntermediateColor { get; set; }

        [XLSheetColumn(45, Header = "Цвет в состоянии Открыт")]
        public System.Windows.Media.Color OpenedColor { get; set; }

        /// <summary>
        /// Paired with IsEnabledCloseLimit, as OpenLimit is with IsEnabledOpenLimit. The defaults
        /// are 4.9 and 94.9 with both flags on, so the closed threshold starts below the open one.
        /// </summary>
        [XLSheetColumn(46, Header = "Порог закрытия клапана")]
        public double CloseLimit { get; set; }

        [XLSheetColumn(47, Header = "Порог открытия клапана")]
        public double OpenLimit { get; set; }

        [XLSheetColumn(48, Header = "Включить порог закрытия клапана")]
        public bool IsEnabledCloseLimit { get; set; }

        [XLSheetColumn(49, Header = "Включить порог открытия клапана")]
        public bool IsEnabledOpenLimit { get; set; }

        [XLSheetColumn(50, Header = "Привязка CmdOn")]
        [Tag]
        public string CmdOnSource { get; set; }

        [XLSheetColumn(51, Header = "Привязка CmdOff")]
        [Tag]
        public string CmdOffSource { get; set; }


        [XLSheetColumn(52, Header = "Привязка CmdStop")]
        [Tag]
        public string CmdStopSource { get; set; }

        [XLSheetColumn(53, Header = "Привязка Set")]
        [Tag]
        public string SetSource { get; set; }

        /// <summary>
        /// These are the error bindings for closing and opening. Both are the last two entries that
        /// GetAllBindings appends.
        /// </summary>
        [XLSheetColumn(54, Header = "Привязка ErrorClose")]
        [Tag]
        public string ErrorCloseSource { get; set; }
        
        [XLSheetColumn(55, Header = "Привязка ErrorOpen")]
        [Tag]
        public string ErrorOpenSource { get; set; }

        /// <summary>
        /// The constructor gives each message holder a new instance. Copy clones each one and keeps
        /// null as null.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }

        public ValveCommandMessages ValveCommandMessages { get; set; }
        public ValveStateMessages StateMessages { get; set; }

        /// <summary>
        /// These computed flags are excluded from XML serialization. This class answers false for
        /// IsNone and true for IsElectroValve01.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override bool IsNone => false;

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsElectroValve01 => true;

        /// <summary>
        /// Copy depends on these defaults. Its initializer runs after this constructor and only
        /// replaces the members it names.
        /// </summary>
        public ElectroValve01Control()
        {
            ItemSize = new Size(75, 85);
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            ClosedColor = System.Windows.Media.Colors.Black;
            IntermediateColor = System.Windows.Media.Colors.Yellow;
            OpenedColor = System.Windows.Media.Colors.Green;

            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            // Mode codes are 1 for manual and 2 for automatic, and both start enabled. The
            // automatic text reads "auto (PID)".
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 2 };

            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();
        }

        /// <summary>
        /// Appends seven bindings in a fixed order: STT, CmdOff, CmdOn, CmdStop, Set, ErrorClose,
        /// ErrorOpen. The result is always seven entries longer than the base list.
        /// </summary>
        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            List<DataAccess.CommonBinding.TagBinding> allPoints = base.GetAllBindings();

            allPoints.Add(STTSource.GetBinding());
            allPoints.Add(CmdOffSource.GetBinding());
            allPoints.Add(CmdOnSource.GetBinding());
            allPoints.Add(CmdStopSource.GetBinding());
            allPoints.Add(SetSource.GetBinding());
            allPoints.Add(ErrorCloseSource.GetBinding());
            allPoints.Add(ErrorOpenSource.GetBinding());

            return allPoints;
        }

        public override BaseControlProcess Copy()
        {
            // Alongside this class's own sources, the initializer also copies the inherited
            // BlockCommandSource explicitly.
            ElectroValve01Control result = new ElectroValve01Control
            {
                ItemSize = this.ItemSize,
                STTSource = this.STTSource,
                ClosedColor = ClosedColor,
                IntermediateColor = this.IntermediateColor,
                OpenedColor = this.OpenedColor,
                CloseLimit = this.CloseLimit,
                OpenLimit = this.OpenLimit,
                IsEnabledCloseLimit = this.IsEnabledCloseLimit,
                IsEnabledOpenLimit = this.IsEnabledOpenLimit,
                CmdOffSource = this.CmdOffSource,
                CmdOnSource = this.CmdOnSource,
                CmdStopSource = this.CmdStopSource,
                SetSource = this.SetSource,
                ErrorCloseSource = this.ErrorCloseSource,
                ErrorOpenSource = this.ErrorOpenSource,
                BlockCommandSource = this.BlockCommandSource,
                ModeMessages = this.ModeMessages?.Copy(),
                ValveCommandMessages = this.ValveCommandMessages?.Copy(),
                StateMessages = this.StateMessages?.Copy()
            };

            // Runs last, so whatever the base CopyTo writes to result replaces values set by the
            // constructor or the initializer.
            CopyTo(result);


            return result;
        }

        /// <summary>
        /// Returns the fixed description regardless of Name.
        /// </summary>
        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
