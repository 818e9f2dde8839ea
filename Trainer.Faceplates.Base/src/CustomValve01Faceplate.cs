/*
 * Holds the settings for a configurable valve faceplate: spreadsheet-mapped colors, state texts,
 * open and close thresholds, and tag bindings for state, commands, setpoint and alarm. The
 * constructor gives every setting a default. GetAllBindings extends the base binding list with the
 * six tag sources. Copy builds a fresh instance, overwrites its defaults with this instance's
 * values, clones the three message holders and then passes the result to the base CopyTo. The two
 * XmlIgnore flags let code holding a BaseControlProcess recognise this kind without a type check.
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
    public sealed class CustomValve01Faceplate : BaseControlProcess
    {
        /// <summary>
        /// The constructor uses this as both Name and Description, and ToString returns it.
        /// Changing it therefore renames every new instance and every copy.
        /// </summary>
        public const string DESCRIPTION = "Custom Valve 01";

        /// <summary>
        /// A public field, not a property, with no sheet column. The constructor sets it to 100 by
        /// 70. Copy carries it over by value because Size is a struct.
        /// </summary>
        public Size ItemSize;

        /// <summary>
        /// Sheet column numbers in this class run from 42 to 62, one per setting. The six [Tag]
        /// strings are exactly the sources that GetAllBindings turns into bindings.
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

        [XLSheetColumn(46, Header = "Цвет текста Закрыт")]
        public System.Windows.Media.Color ClosedTextColor { get; set; }

        [XLSheetColumn(47, Header = "Цвет текста Промежуточное")]
        public System.Windows.Media.Color IntermediateTextColor { get; set; }

        [XLSheetColumn(48, Header = "Цвет текста Открыт")]
        public System.Windows.Media.Color OpenedTextColor { get; set; }

        [XLSheetColumn(49, Header = "Цвет текста Отключен")]
        public System.Windows.Media.Color DetachedTextColor { get; set; }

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
        /// are 4.9 and 94.9 with both flags true, so the closed threshold starts below the open
        /// one.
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

        [XLSheetColumn(62, Header = "Привязка Alarm")]
        [Tag]
        public string AlarmSource { get; set; }

        /// <summary>
        /// The message holders have no sheet column. The constructor gives each a new instance.
        /// Copy clones them with ?.Copy(), so a null holder stays null in the copy instead of
        /// throwing.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }

        public ValveCommandMessages ValveCommandMessages { get; set; }
        public ValveStateMessages StateMessages { get; set; }

        /// <summary>
        /// These computed flags are excluded from XML serialization. This class answers false for
        /// IsNone and true for IsCustomValve01.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override bool IsNone => false;

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsCustomValve01 => true;

        /// <summary>
        /// Copy depends on this constructor running first. Its object initializer only overwrites
        /// the members it names, so every other member keeps the default set here.
        /// </summary>
        public CustomValve01Faceplate()
        {
            ItemSize = new Size(100, 70);
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            // ConvertFromString returns object, which is why the cast is needed. The string is
            // parsed again on every construction, including each Copy.
            ClosedColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#b5b5b5");
            IntermediateColor = System.Windows.Media.Colors.Yellow;
            OpenedColor = System.Windows.Media.Colors.Green;

            ClosedTextColor = System.Windows.Media.Colors.Yellow;
            IntermediateTextColor = System.Windows.Media.Colors.Black;
            OpenedTextColor = System.Windows.Media.Colors.Black;
            DetachedTextColor = System.Windows.Media.Colors.Black;

            // The default state texts are the Russian words for closed, intermediate, opened and
            // detached, the same states named in the sheet headers.
            ClosedText = "Закрыт";
            IntermediateText = "Промежуточное";
            OpenedText = "Открыт";
            DetachedText = "Отключен";

            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            // The manual and automatic mode entries are inherited members. They get codes 1 and 2
            // here, and both start enabled.
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Автоматический", Code = 2 };

            ModeMessages = new ModeMessages();
            ValveCommandMessages = new ValveCommandMessages();
            StateMessages = new ValveStateMessages();
        }

        /// <summary>
        /// Starts from the base list and appends one binding per source in a fixed order: STT,
        /// CmdOff, CmdOn, CmdStop, Set, Alarm. List.Add always adds an entry, so the result has
        /// exactly six more entries than the base returned.
        /// </summary>
        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            List<DataAccess.CommonBinding.TagBinding> allPoints = base.GetAllBindings();

            allPoints.Add(STTSource.GetBinding());
            allPoints.Add(CmdOffSource.GetBinding());
            allPoints.Add(CmdOnSource.GetBinding());
            allPoints.Add(CmdStopSource.GetBinding());
            allPoints.Add(SetSource.GetBinding());
            allPoints.Add(AlarmSource.GetBinding());

            return allPoints;
        }

        /// <summary>
        /// Colors and Size are structs, so they copy by value, and strings are immutable. Only the
        /// message holders need explicit cloning to keep the copy independent of this instance.
        /// </summary>
        public override BaseControlProcess Copy()
        {
            CustomValve01Faceplate result = new CustomValve01Faceplate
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
                CloseLimit = CloseLimit,
                OpenLimit = OpenLimit,
                IsEnabledCloseLimit = IsEnabledCloseLimit,
                IsEnabledOpenLimit = IsEnabledOpenLimit,
                CmdOffSource = CmdOffSource,
                CmdOnSource = CmdOnSource,
                CmdStopSource = CmdStopSource,
                SetSource = SetSource,
                AlarmSource = AlarmSource,
                ModeMessages = this.ModeMessages?.Copy(),
                ValveCommandMessages = this.ValveCommandMessages?.Copy(),
                StateMessages = this.StateMessages?.Copy()
            };

            // Runs after the initializer. Anything the base CopyTo writes to result is written
            // last and replaces the constructor defaults for those members.
            CopyTo(result);
            
            return result;
        }

        /// <summary>
        /// Returns the fixed description, not Name, so an instance with a changed Name still prints
        /// as Custom Valve 01.
        /// </summary>
        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
