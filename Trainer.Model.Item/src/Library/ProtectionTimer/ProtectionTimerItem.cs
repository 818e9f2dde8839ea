/*
 * Defines a serializable timer item for forms. It holds an input tag binding with its true and
 * false values, an output tag binding with its true and false values plus a flag for writing the
 * false value, a duration, and text and border styling. Most of these properties carry
 * XLSheetColumn indices 14 to 24 and a header, which ties them to spreadsheet columns. The
 * constructor sets the defaults. The ViewModel getter builds a matching view model on demand, and
 * Copy duplicates every property declared here before calling the inherited CopyTo.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.Library.ProtectionTimer
{
    [System.Serializable]
    public sealed class ProtectionTimerItem
        : ModelFormItem
    {
        #region Field Data

        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        #endregion Field Data   

        #region Public Properties

        #region Input properties

        /// <summary>
        /// The Tag attribute marks the two source strings as tag bindings; the integer pairs beside
        /// them give the values counted as true and false on each side.
        /// </summary>
        [XLSheetColumn(14, Header = "Входная привязка")]
        [Tag]
        public string InputSource { get; set; }

        [XLSheetColumn(15, Header = "Входное значение ИСТИНА")]
        public int InputTrueValue { get; set; }

        [XLSheetColumn(16, Header = "Входное значение ЛОЖЬ")]
        public int InputFalseValue { get; set; }

        #endregion

        #region Output properties

        [XLSheetColumn(17, Header = "Выходная привязка")]
        [Tag]
        public string OutputSource { get; set; }

        [XLSheetColumn(18, Header = "Выходное значение ИСТИНА")]
        public int OutputTrueValue { get; set; }

        [XLSheetColumn(19, Header = "Выходное значение ЛОЖЬ")]
        public int OutputFalseValue { get; set; }

        /// <summary>
        /// This flag defaults to true in the constructor.
        /// </summary>
        [XLSheetColumn(20, Header = "Может записывать выходное значение ЛОЖЬ")]
        public bool CanWriteOutputFalseValue { get; set; }

        #endregion

        /// <summary>
        /// Defaults to 15 in the constructor; the shown code does not state its unit.
        /// </summary>
        [XLSheetColumn(21, Header = "Длительность")]
        public int Duration { get; set; }

        #region Text properties

        [XLSheetColumn(22, Header = "Цвет секунд")]
        public Color SecondsColor { get; set; }

        [XLSheetColumn(23, Header = "Цвет фона")]
        public Color BackgroundColor { get; set; }

        [XLSheetColumn(24, Header = "Цвет рамки")]
        public Color BorderColor { get; set; }

        /// <summary>
        /// The five properties from here down have no XLSheetColumn attribute, so they fall outside
        /// the column range that runs from 14 to 24.
        /// </summary>
        public double BorderThickness { get; set; }

        public string FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStyle { get; set; }

        #endregion

        #region IItem

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // Created on the first read and cached, so later reads return the same object until
            // the setter replaces it; XmlIgnore keeps it out of serialized XML.
            get => _viewModel ?? (_viewModel = new Trainer.Model.Item.Library.ProtectionTimer.ViewModel.ProtectionTimerViewModel(this));
            set => _viewModel = value;
        }

        [XmlIgnore]
        public override string ItemName { get; } = "Protection Timer";

        #endregion IItem

        #endregion Public Properties

        #region Constructors

        public ProtectionTimerItem()
            : base()
        {
            ItemSize = new Size(66.0, 23.0);

            Name = ItemName;

            BorderThickness = 1.0;
            FontFamilyName = "Times New Roman";
            FontSize = 15.0;
            // Weight and style are kept as their ToString text, not as WPF structs, so these
            // properties are plain strings (for example "Normal").
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();

            SecondsColor = Colors.Goldenrod;
            BackgroundColor = Colors.Black;
            BorderColor = Colors.Goldenrod;

            // Input and output both default to 1 for true and 0 for false.
            InputTrueValue = 1;
            InputFalseValue = 0;

            OutputTrueValue = 1;
            OutputFalseValue = 0;
            CanWriteOutputFalseValue = true;

            Duration = 15;
        }

        #endregion

        #region Public Methods

        public override ModelFormItem Copy()
        {
            // The initializer runs after the parameterless constructor, so every value copied here
            // replaces the matching default. InputSource and OutputSource are copied as references
            // to the same strings.
            var copyItem = new ProtectionTimerItem
            {
                BorderThickness = BorderThickness,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,

                SecondsColor = SecondsColor,
                BackgroundColor = BackgroundColor,
                BorderColor = BorderColor,

                InputSource = InputSource,
                InputTrueValue = InputTrueValue,
                InputFalseValue = InputFalseValue,

                OutputSource = OutputSource,
                OutputTrueValue = OutputTrueValue,
                OutputFalseValue = OutputFalseValue,
                CanWriteOutputFalseValue = CanWriteOutputFalseValue,

                Duration = Duration
            };

            // CopyTo comes from the base class and is applied to the same instance after the
            // properties declared in this class have been set.
            CopyTo(copyItem);

            return copyItem;
        }

        #endregion
    }
}
