/*
 * Holds the stored settings of a label that shows a numeric value beside a device symbol, inside a
 * border that switches between an On style and an Off style. Most settings carry an XLSheetColumn
 * attribute with a column number and a header. The constructor fills in defaults for every
 * setting. The view model is built lazily from this item the first time ViewModel is read, and it
 * is kept out of XML serialization. Copy clones the properties declared here into a fresh item and
 * then passes that item to CopyTo.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

using Trainer.Model.Item.Library.ValueBorderLabel.ViewModel;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;

using Shared.Format;

namespace Trainer.Model.Item.Library.ValueBorderLabel
{
    [Serializable]
    public sealed class ValueBorderLabelItem : ModelFormStateItem
    {
        /// <summary>
        /// Cached view model. XmlIgnore keeps it out of the serialized form, so after loading it is
        /// rebuilt by the ViewModel getter.
        /// </summary>
        [XmlIgnore]
        IFormItemViewModel _viewModel;

        [XLSheetColumn(25, Header = "Величина")]
        public double Value { get; set; }

        [XLSheetColumn(26, Header = "Цвет величины")]
        public Color ValueColor { get; set; }

        [XLSheetColumn(27, Header = "Цвет фона")]
        public Color BackgroundColor { get; set; }

        [XLSheetColumn(28, Header = "Текст при неисправности")]
        public string FailureText { get; set; }

        [XLSheetColumn(29, Header = "Шрифт")]
        public string FontFamilyName { get; set; }

        [XLSheetColumn(30, Header = "Размер шрифта")]
        public double FontSize { get; set; }

        [XLSheetColumn(31, Header = "Плотность шрифта")]
        public string TextFontWeight { get; set; }

        [XLSheetColumn(32, Header = "Стиль шрифта")]
        public string TextFontStyle { get; set; }

        /// <summary>
        /// Read by the view model's ValueString in the Invalid state: when true and the value lies
        /// outside Minimum or Maximum, the nearer bound is shown instead of FailureText.
        /// </summary>
        [XLSheetColumn(33, Header = "Граничное значение при неисправности")]
        public bool LimitValueInCaseFailure { get; set; }

        [XLSheetColumn(34, Header = "Форма изменения уставок")]
        public string SetpointsFormName { get; set; }

        [XLSheetColumn(35, Header = "Условное обозначение устройства")]
        public string DeviceSymbol { get; set; }

        [XLSheetColumn(36, Header = "Цвет текста условного обозначения устройства")]
        public Color DeviceSymbolColor { get; set; }

        /// <summary>
        /// This width and ValuePartWidth have no XLSheetColumn attribute, unlike the settings
        /// around them, so no sheet column is declared for them.
        /// </summary>
        public double DeviceSymbolPartWidth { get; set; }

        public double ValuePartWidth { get; set; }

        [XLSheetColumn(37, Header = "Цвет рамки Off")]
        public Color OffBorderColor { get; set; }

        [XLSheetColumn(38, Header = "Цвет рамки On")]
        public Color OnBorderColor { get; set; }

        /// <summary>
        /// Tag source for the border trigger. In the viewer the view model reads it, and an integer
        /// value of 1 selects the On color and thickness. Any other value selects the Off pair.
        /// </summary>
        [XLSheetColumn(39, Header = "Привязка триггера цвета рамки")]
        [Tag]
        public string BorderColorSource { get; set; }

        [XLSheetColumn(40, Header = "Толщина цветной рамки On")]
        public double OnBorderThickness { get; set; }

        [XLSheetColumn(41, Header = "Толщина цветной рамки Off")]
        public double OffBorderThickness { get; set; }

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // Created on first access and then reused. The item passes itself, so the view model
            // reads and writes these same properties. The setter can replace or clear the cache;
            // after null, the next read builds a new one.
            get { return _viewModel ?? (_viewModel = new ValueBorderLabelViewModel(this)); }
            set { _viewModel = value; }
        }

        [XmlIgnore]
        public override string ItemName { get; } = "Analog Value";

        public ValueBorderLabelItem() : base()
        {
            // Initial size is 66 by 23, the same as the value input design view model.
            ItemSize = new Size(66, 23);
            Name = ItemName;
            Value = 0;

            DeviceSymbol = string.Empty;
            FontFamilyName = "Times New Roman";
            FontSize = 15;
            // Weight and style are stored as their ToString text. The view model turns them back
            // into WPF values through FontHelper.
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();

            FailureText = "*****";
            LimitValueInCaseFailure = true;

            ValueColor = Colors.Black;
            BackgroundColor = Colors.Gray;

            // The per-state colors are inherited members. They take the shared DefaultColors
            // values rather than being set per item.
            NormalColor = DefaultColors.NormalColor;
            AlarmColor = DefaultColors.AlarmColor;
            DangerColor = DefaultColors.DangerColor;
            FailureColor = DefaultColors.FailureColor;
            InvalidColor = DefaultColors.InvalidColor;

            DeviceSymbolColor = Colors.Black;
            DeviceSymbolPartWidth = 30;
            ValuePartWidth = 90;

            // Off is black at thickness 1 and On is yellow at thickness 2. The view model starts,
            // and resets, in the Off style.
            OffBorderColor = Colors.Black;
            OnBorderColor = Colors.Yellow;
            OnBorderThickness = 2;
            OffBorderThickness = 1;
        }

        public override ModelFormItem Copy()
        {
            // The initializer sets only the properties declared in this class. Inherited members
            // such as Name, ItemSize and the state colors are not listed, so they keep the
            // constructor defaults unless CopyTo sets them.
            var item = new ValueBorderLabelItem
            {
                Value = Value,
                FailureText = FailureText,
                DeviceSymbol = DeviceSymbol,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,
                ValueColor = ValueColor,
                BackgroundColor = BackgroundColor,
                DeviceSymbolColor = DeviceSymbolColor,
                LimitValueInCaseFailure = LimitValueInCaseFailure,
                SetpointsFormName = SetpointsFormName,
                DeviceSymbolPartWidth = DeviceSymbolPartWidth,
                ValuePartWidth = ValuePartWidth,
                OffBorderColor = OffBorderColor,
                OnBorderColor = OnBorderColor,
                BorderColorSource = BorderColorSource,
                OnBorderThickness = OnBorderThickness,
                OffBorderThickness = OffBorderThickness
            };
            // Runs after the initializer, so anything CopyTo writes takes effect on top of the
            // values above.
            CopyTo(item);
            return item;
        }
    }
}
