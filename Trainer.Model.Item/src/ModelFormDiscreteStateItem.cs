/*
 * Defines the shared settings for form items whose look follows up to five discrete states. Each
 * state slot n (1 to 5) has five parallel properties: a color, an integer Discrete, an integer
 * Priority, a double Value and a tag-bound Source string, so slot 3 is Color3, Discrete3,
 * Priority3, Value3 and Source3. The protected constructor gives defaults to the first four kinds
 * and leaves the sources null. CopyTo moves all twenty-five slot properties onto another item of
 * this family and then hands over to the base class for the common ones.
 */
using System;
using System.Windows.Media;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Library.AnalogValue003;
using Trainer.Model.Item.Library.ElectroValve01;
using Trainer.Model.Item.Library.ElectroValve02;
using Trainer.Model.Item.Library.RegValve01;
using Trainer.Model.Item.Library.ValueLabel;
using Trainer.Model.Item.Library.ValueBorderLabel;
using Trainer.Model.Item.Library.Arrow;
using Trainer.Model.Item.Library.CustomValve01;
using Trainer.Model.Item.Library.Valve;
using Trainer.Model.Item.Library.LineAnalogState;
using Trainer.Model.Item.Library.Valve002;
using Trainer.Model.Item.Library.TextLabel;
using Trainer.Model.Item.Library.Rectangle;
using Trainer.Model.Item.Library.RectangleState;
using Trainer.Model.Item.Library.Ellipse;
using Trainer.Model.Item.Library.EllipseState;
using Trainer.Model.Item.Library.BlockArrow;
using Trainer.Model.Item.Library.Button;
using Trainer.Model.Item.Library.ClassicButton;
using Trainer.Model.Item.Library.Image;
using Trainer.Model.Item.Library.Inputs;
using Trainer.Model.Item.Library.ProtectValve001;
using Trainer.Model.Item.Library.ProtectValveM;
using Trainer.Model.Item.Library.ProtectValveM90;
using Trainer.Model.Item.Library.Blower;
using Trainer.Model.Item.Library.Blower02;
using Trainer.Model.Item.Library.Pump001;
using Trainer.Model.Item.Library.EllipseSwitch;
using Trainer.Model.Item.Library.Progress;
using Trainer.Model.Item.Library.SignalingDevice01;
using Trainer.Model.Item.Library.NavigationClassicButton;
using Trainer.Model.Item.Library.TextLabelSwitch;
using Trainer.Model.Item.Library.TextLabelDiscrete;
using Trainer.Model.Item.Library.BorderState;
using Trainer.Model.Item.Library.Compressor001;
using Trainer.Model.Item.Library.Compressor002;
using Trainer.Model.Item.Library.BlockArrowAnalog;
using Trainer.Model.Item.Library.AlarmForm;
using Trainer.Model.Item.Library.SwitchButton;
using Trainer.Model.Item.Library.AlarmLabelSwitch;
using Trainer.Model.Item.Library.ProtectionTimer;
using Trainer.Model.Item.Library.FormSwitchItems.BlockS;
using Trainer.Model.Item.Library.FormSwitchItems.BlockI;
using Trainer.Model.Item.Library.SwitchPID;
using Trainer.Model.Item.Library.StartupTimer;
using Trainer.Model.Item.Library.GroupIndicator;
using Trainer.Model.Item.Library.SelectPic;
using Trainer.Model.Item.Library.DateTimeLabel;
using Trainer.Model.Item.Library.ValueInput;
using Trainer.Model.Item.Library.AlarmsListView;

namespace Trainer.Model.Item
{
    /// <summary>
    /// The Order value 2 places this family among its siblings, which use 0 for the base class and
    /// 1, 3, 4 and 6 for the other families in this document.
    /// </summary>
    [Serializable]
    [Order(2, "Состояние (Дискретная переменная)")]
    public abstract class ModelFormDiscreteStateItem : ModelFormItem
    {
        /// <summary>
        /// Spreadsheet column indices 14 to 38 continue after the base class's 2 to 13. They are
        /// grouped by kind, not by slot: five colors, then five discrete values, five priorities,
        /// five values and five sources. The sibling families also start at 14. Single inheritance
        /// means an item belongs to only one family, so these indices never meet theirs on the same
        /// item.
        /// </summary>
        [XLSheetColumn(14, Header = "Цвет в состоянии 1")]
        public Color Color1 { get; set; }
        
        [XLSheetColumn(15, Header = "Цвет в состоянии 2")]
        public Color Color2 { get; set; }
        
        [XLSheetColumn(16, Header = "Цвет в состоянии 3")]
        public Color Color3 { get; set; }
        
        [XLSheetColumn(17, Header = "Цвет в состоянии 4")]
        public Color Color4 { get; set; }
        
        [XLSheetColumn(18, Header = "Цвет в состоянии 5")]
        public Color Color5 { get; set; }
            
        [XLSheetColumn(19, Header = "Величина в состоянии 1")]
        public int Discrete1 { get; set; }

        [XLSheetColumn(20, Header = "Величина в состоянии 2")]
        public int Discrete2 { get; set; }

        [XLSheetColumn(21, Header = "Величина в состоянии 3")]
        public int Discrete3 { get; set; }

        [XLSheetColumn(22, Header = "Величина в состоянии 4")]
        public int Discrete4 { get; set; }

        [XLSheetColumn(23, Header = "Величина в состоянии 5")]
        public int Discrete5 { get; set; }
            
        [XLSheetColumn(24, Header = "Приоритет состояния 1")]
        public int Priority1 { get; set; }

        [XLSheetColumn(25, Header = "Приоритет состояния 2")]
        public int Priority2 { get; set; }

        [XLSheetColumn(26, Header = "Приоритет состояния 3")]
        public int Priority3 { get; set; }

        [XLSheetColumn(27, Header = "Приоритет состояния 4")]
        public int Priority4 { get; set; }

        [XLSheetColumn(28, Header = "Приоритет состояния 5")]
        public int Priority5 { get; set; }
            
        [XLSheetColumn(29, Header = "Значение в состоянии 1")]
        public double Value1 { get; set; }
        
        [XLSheetColumn(30, Header = "Значение в состоянии 2")]
        public double Value2 { get; set; }

        [XLSheetColumn(31, Header = "Значение в состоянии 3")]
        public double Value3 { get; set; }

        [XLSheetColumn(32, Header = "Значение в состоянии 4")]
        public double Value4 { get; set; }

        [XLSheetColumn(33, Header = "Значение в состоянии 5")]
        public double Value5 { get; set; }

        /// <summary>
        /// Source1 to Source5 carry the Tag attribute, as the base class's binding strings do. They
        /// are the only slot properties the constructor leaves null.
        /// </summary>
        [XLSheetColumn(34, Header = "Привязка состояния 1")]
        [Tag]
        public string Source1 { get; set; }

        [XLSheetColumn(35, Header = "Привязка состояния 2")]
        [Tag]
        public string Source2 { get; set; }

        [XLSheetColumn(36, Header = "Привязка состояния 3")]
        [Tag]
        public string Source3 { get; set; }

        [XLSheetColumn(37, Header = "Привязка состояния 4")]
        [Tag]
        public string Source4 { get; set; }

        [XLSheetColumn(38, Header = "Привязка состояния 5")]
        [Tag]
        public string Source5 { get; set; }
       
        /// <summary>
        /// Defaults in slot order: colors green, red, black, yellow and blue-violet; every Discrete
        /// is 1 and every Value is 0.
        /// </summary>
        protected ModelFormDiscreteStateItem()
        {
            Color1 = Colors.Green;
            Color2 = Colors.Red;
            Color3 = Colors.Black;
            Color4 = Colors.Yellow;
            Color5 = Colors.BlueViolet;
            
            Discrete1 = 1;
            Discrete2 = 1;
            Discrete3 = 1;
            Discrete4 = 1;
            Discrete5 = 1;
            
            // Priorities are not uniform. Slots 1 and 2 get 1, slots 3 and 4 get 2 and slot 5 gets
            // 0, so on a new item slot 5 has the smallest number and slots 3 and 4 the largest.
            Priority1 = 1;
            Priority2 = 1;
            Priority3 = 2;
            Priority4 = 2;
            Priority5 = 0;
            
            Value1 = 0;
            Value2 = 0;
            Value3 = 0;
            Value4 = 0;
            Value5 = 0;
           
        }

        /// <summary>
        /// Copies the slot properties only when the target is also a ModelFormDiscreteStateItem;
        /// any other target gets just the base properties, with no error. Every assignment here is
        /// a Color struct, a number or an immutable string, so the copy shares no mutable state
        /// with this item through these properties.
        /// </summary>
        public override void CopyTo(ModelFormItem item)
        {
            if (item is ModelFormDiscreteStateItem discreteItem)
            {
                discreteItem.Color1 = Color1;
                discreteItem.Color2 = Color2;
                discreteItem.Color3 = Color3;
                discreteItem.Color4 = Color4;
                discreteItem.Color5 = Color5;

                discreteItem.Discrete1 = Discrete1;
                discreteItem.Discrete2 = Discrete2;
                discreteItem.Discrete3 = Discrete3;
                discreteItem.Discrete4 = Discrete4;
                discreteItem.Discrete5 = Discrete5;

                discreteItem.Source1 = Source1;
                discreteItem.Source2 = Source2;
                discreteItem.Source3 = Source3;
                discreteItem.Source4 = Source4;
                discreteItem.Source5 = Source5;

                discreteItem.Priority1 = Priority1;
                discreteItem.Priority2 = Priority2;
                discreteItem.Priority3 = Priority3;
                discreteItem.Priority4 = Priority4;
                discreteItem.Priority5 = Priority5;

                discreteItem.Value1 = Value1;
                discreteItem.Value2 = Value2;
                discreteItem.Value3 = Value3;
                discreteItem.Value4 = Value4;
                discreteItem.Value5 = Value5;
            }
            
            // Base properties are copied after the slot ones. The two sets do not overlap, so this
            // order does not affect the slot values.
            base.CopyTo(item);
        }
    }
}
