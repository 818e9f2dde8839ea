/*
 * Holds the settings for a compact electric valve faceplate. It has state colors and texts,
 * per-state text colors, open and close thresholds, command text colors, and nine tag bindings
 * covering state, commands, setpoint, errors and two timing values. The constructor fills all
 * defaults, including inherited command colors and mode entries. GetAllBindings appends the nine
 * sources to the base list. Copy creates a fresh instance, overwrites the members declared here,
 * clones the message holders and then hands the copy to the base CopyTo.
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
    public sealed class ElectroValve02Control : BaseControlProcess
    {
        /// <summary>
        /// The constructor uses this for Name and Description, and ToString returns it.
        /// </summary>
        public const string DESCRIPTION = "Electro Valve 02";

        /// <summary>
        /// A public field with no sheet column. The default of 35 by 40 is set in the constructor,
        /// and Copy carries it over by value.
        /// </summary>
        public Size ItemSize;
        /// <summary>
        /// Sheet columns in this class run from 42 to 68, one number per setting. Every [Tag]
        /// string here is also one of the nine sources in GetAllBindings.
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
        /// These text colors are one per state, including detached, alongside the background colors
        /// above. Defaults are yellow text for closed and black for the rest.
        /// </summary>
        [XLSheetColumn(46, Header = "Цвет текста Закрыт")]
        public System.Windows.Media.Color ClosedTextColor { get; set; }

        [XLSheetColumn(47, Header = "Цвет текста Промежуточное")]
        public System.Windows.Media.Color IntermediateTextColor { get; set; }

        [XLSheetColumn(48, Header = "Цвет текста Открыт")]
        public System.Windows.Media.Color OpenedTextColor { get; set; }

        [XLSheetColumn(49, Header = "Цвет текста Отключен")]
        public System.Windows.Media.Color DetachedTextColor { get; set; }

        /// <summary>
        /// The state texts default to the Russian words for closed, intermediate, opened and
        /// detached.
        /// </summary>
        [XLSheetColumn(50, Header = "Текст состояния Закрыт")]
        public string ClosedText { get; set; }

        [XLSheetColumn(51, Header = "Текст состояния Промежуточное")]
        public string IntermediateText { get; set; }

        [XLSheetColumn(52, Header = "Текст состояния Открыт")]
        public string OpenedText { get; set; }

        [XLSheetColumn(53, Header = "Текст состояния Отключен")]
        public string DetachedText { get; set; }

        /// <summary>
        /// Paired with IsEnabledCloseLimit, as OpenLimit is with IsEnabledOpenLimit. The defaults
        /// here are 2 and 98 with both flags on, so the closed threshold starts below the open one.
        /// </summary>
        [XLSheetColumn(54, Header = "Порог закрытия клапана")]
        public double CloseLimit { get; set; }

        [XLSheetColumn(55, Header = "Порог открытия клапана")]
        public double OpenLimit { get; set; }

        [XLSheetColumn(56, Header = "Включить порог закрытия клапана")]
        public bool IsEnabledCloseLimit { get; set; }

        [XLSheetColumn(57, Header = "Включить порог открытия клапана")]
        public bool IsEnabledOpenLimit { get; set; }

        [XLSheetColumn(58, Header = "Привязка CmdOn")]
        [Tag]
        public string CmdOnSource { get; set; }

        [XLSheetColumn(59, Header = "Привязка CmdOff")]
        [Tag]
        public string CmdOffSource { get; set; }


        [XLSheetColumn(60, Header = "Привязка CmdStop")]
        [Tag]
        public string CmdStopSource { get; set; }
        
        [XLSheetColumn(61, Header = "Привязка Set")]
        [Tag]
        public string SetSource { get; set; }

        /// <summary>
        /// The error bindings for closing and opening come sixth and seventh in GetAllBindings.
        /// </summary>
        [XLSheetColumn(62, Header = "Привязка ErrorClose")]
        [Tag]
        public string ErrorCloseSource { get; set; }

        [XLSheetColumn(63, Header = "Привязка ErrorOpen")]
        [Tag]
        public string ErrorOpenSource { get; set; }

        /// <summary>
        /// The two timing sources are plain tag bindings and the last two entries appended by
        /// GetAllBindings.
        /// </summary>
        [XLSheetColumn(64, Header = "Привязка FullStrokeTime")]
        [Tag]
        public string FullStrokeTimeSource { get; set; }

        [XLSheetColumn(65, Header = "Привязка PowerOffTime")]
        [Tag]
        public string PowerOffTimeSource { get; set; }

        /// <summary>
        /// Text colors per command state, where stop and no command share one setting. Defaults are
        /// black for open and stop and yellow for close.
        /// </summary>
        [XLSheetColumn(66, Header = "Цвет текста при команде Открыть")]
        public System.Windows.Media.Color OpenCommandTextColor { get; set; }

        [XLSheetColumn(67, Header = "Цвет текста при команде Закрыть")]
        public System.Windows.Media.Color CloseCommandTextColor { get; set; }

        [XLSheetColumn(68, Header = "Цвет текста при команде Стоп или Нет команды")]
        public System.Windows.Media.Color StopCommandTextColor { get; set; }

        /// <summary>
        /// The constructor gives each message holder a new instance. Copy clones each one with
        /// ?.Copy(), so null stays null.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }

        public ValveCommandMessages ValveCommandMessages { get; set; }
        public ValveStateMessages StateMessages { get; set; }

        /// <summary>
        /// These computed flags are excluded from XML serialization. This class answers false for
        /// IsNone and true for IsElectroValve02.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override bool IsNone => false;

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsElectroValve02 => true;

        /// <summary>
        /// Copy depends on this constructor running first. Its initializer replaces only the
        /// members it names, so every other member keeps the default set here.
        /// </summary>
        public ElectroValve02Control()
        {
            ItemSize = new Size(35, 40);
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            ClosedColor = System.Windows.Media.Colors.Black;
            IntermediateColor = System.Windows.Media.Colors.Yellow;
            OpenedColor = System.Windows.Media.Colors.Lime;

            ClosedTextColor = System.Windows.Media.Colors.Yellow;
            IntermediateTextColor = System.Windows.Media.Colors.Black;
            OpenedTextColor = System.Windows.Media.Colors.Black;
            DetachedTextColor = System.Windows.Media.Colors.Black;

            ClosedText = "Закрыт";
            IntermediateText = "Промежуточное";
            OpenedText = "Открыт";
            DetachedText = "Отключен";

            // These thresholds are tighter than the 4.9 and 94.9 used by the other valve
            // faceplates in this namespace.
            CloseLimit = 2;
            OpenLimit = 98;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            // Mode codes are 1 for manual and 2 for automatic, and both start enabled.
            MANMode = new TextDiscreteState {IsEnabled = true, Text = "Ручной", Code = 1};
            AUTOMode = new TextDiscreteState {IsEnabled = true, Text = "Авт.(ПИД)", Code = 2};

            // These four command background colors are inherited members. Only their defaults are
            // set here.
            OpenCommandColor = System.Windows.Media.Colors.LimeGreen;
            CloseCommandColor = System.Windows.Media.Colors.Black;
            StopCommandColor = System.Windows.Media.Colors.Gray;
            DetachCommandColor = System.Windows.Media.Colors.LightGray;

            // Defaults for the command text colors declared in this class.
            CloseCommandTextColor = System.Windows.Media.Colors.Yellow;
            StopCommandTextColor = System.Windows.Media.Colors.Black;
            OpenCommandTextColor = System.Windows.Media.Colors.Black;

            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();
        }

        /// <summary>
        /// Appends nine bindings in a fixed order: STT, CmdOff, CmdOn, CmdStop, Set, ErrorClose,
        /// ErrorOpen, FullStrokeTime, PowerOffTime. The list is always nine entries longer than the
        /// base result.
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
            allPoints.Add(FullStrokeTimeSource.GetBinding());
            allPoints.Add(PowerOffTimeSource.GetBinding());

            return allPoints;
        }

        public override BaseControlProcess Copy()
        {
            // Colors and Size copy by value, and strings are immutable, so only the message
            // holders are cloned. Inherited members are not named here, so the copy gets them from
            // the constructor or from CopyTo.
            ElectroValve02Control result = new ElectroValve02Control
            {
                ItemSize = this.ItemSize,
                STTSource = this.STTSource,
                ClosedColor = this.ClosedColor,
                IntermediateColor = this.IntermediateColor,
                OpenedColor = this.OpenedColor,
                ClosedTextColor = this.ClosedTextColor,
                IntermediateTextColor = this.IntermediateTextColor,
                OpenedTextColor = this.OpenedTextColor,
                DetachedTextColor = this.DetachedTextColor,
                ClosedText = ClosedText,
                IntermediateText = IntermediateText,
                OpenedText = OpenedText,
                DetachedText = DetachedText,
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
                FullStrokeTimeSource = this.FullStrokeTimeSource,
                PowerOffTimeSource = this.PowerOffTimeSource,
                CloseCommandTextColor = this.CloseCommandTextColor,
                StopCommandTextColor = this.StopCommandTextColor,
                OpenCommandTextColor = this.OpenCommandTextColor,
                ModeMessages = this.ModeMessages?.Copy(),
                ValveCommandMessages = this.ValveCommandMessages?.Copy(),
                StateMessages = this.StateMessages?.Copy()
            };

            // Runs after the initializer, so whatever the base CopyTo writes to result is written
            // last.
            CopyTo(result);

            return result;
        }

        /// <summary>
        /// Returns the fixed description, not Name.
        /// </summary>
        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
