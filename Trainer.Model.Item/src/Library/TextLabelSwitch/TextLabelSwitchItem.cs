/*
 * Holds the saved data of a text label driven by an on/off switch. Each of the two states has its
 * own text and background colour, and the font settings and text alignment are shared. All of
 * these carry sheet-column indexes 16 to 24 through XLSheetColumn. Font weight and style are
 * stored as strings so the type can be XML-serialized, and the view model is created lazily from
 * this item.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.TextLabelSwitch.ViewModel;

namespace Trainer.Model.Item.Library.TextLabelSwitch
{
    /// <summary>
    /// Текстовый элемент - DataModel управляемый переключателем
    /// </summary>
    [Serializable]
    public sealed class TextLabelSwitchItem : ModelFormSwitchItem
    {
        /// <summary>
        /// Cached view model, kept out of XML serialization.
        /// </summary>
        [XmlIgnore] 
        private IFormItemViewModel _viewModel;

        [XmlIgnore] 
        public override string ItemName { get; } = "Text Label Switch";

        /// <summary>
        /// Текст, который будет висеть на элементе
        /// в состоянии включен
        /// </summary>
        [XLSheetColumn(16, Header = "Текст в состоянии включен")]
        public string OnText { get; set; }

        /// <summary>
        ///  Текст, который будет висеть на элементе
        /// в состоянии выключен
        /// </summary>
        [XLSheetColumn(17, Header = "Текст в состоянии выключен")]
        public string OffText { get; set; }

        /// <summary>
        ///  Цвет фона в состоянии прибор включен
        /// </summary>
        [XLSheetColumn(18, Header = "Цвет фона в состоянии включен")]
        public Color OnBackgroundColor { get; set; }

        /// <summary>
        ///  Цвет фона в состоянии прибор выключен
        /// </summary>
        [XLSheetColumn(19, Header = "Цвет фона в состоянии выключен")]
        public Color OffBackgroundColor { get; set; }

        /// <summary>
        /// Наименование шрифта
        /// </summary>
        [XLSheetColumn(20, Header = "Шрифт")]
        public string FontFamilyName { get; set; }

        /// <summary>
        /// Размер шрифта
        /// </summary>
        [XLSheetColumn(21, Header = "Размер шрифта")]
        public double FontSize { get; set; }

        /// <summary>
        /// Плотность текста
        /// </summary>
        [XLSheetColumn(22, Header = "Плотность шрифта")]
        public string TextFontWeight { get; set; }

        /// <summary>
        /// Стиль шрифта
        /// </summary>
        [XLSheetColumn(23, Header = "Стиль шрифта")]
        public string TextFontStyle { get; set; }

        /// <summary>
        /// Выравнивание текста
        /// </summary>
        [XLSheetColumn(24, Header = "Выравнивание текста")] 
        public TextAlignment TextLabelAlignment { get; set; }

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // Built on first read and kept; the setter replaces the cached instance.
            get => _viewModel ??= new TextLabelSwitchViewModel(this);
            set => _viewModel = value;
        }

        public TextLabelSwitchItem()
        {
            Name = ItemName;
            // By default both states share the same background and item colour, so only the texts
            // On and Off tell them apart.
            OnText = "On";
            OffText = "Off";
            OnBackgroundColor = Colors.Black;
            OffBackgroundColor = Colors.Black;
            FontFamilyName = "Times New Roman";
            FontSize = 12;
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
            // OnColor and OffColor are inherited from the switch base type; both start at
            // DefaultColors.DefaultColor.
            OnColor = DefaultColors.DefaultColor;
            OffColor = DefaultColors.DefaultColor;
            // Alignment is a plain TextAlignment, so unlike weight and style it needs no string
            // conversion.
            TextLabelAlignment = TextAlignment.Center;
        }

        public override ModelFormItem Copy()
        {
            // Only members declared here are set in the initializer; OnColor and OffColor come
            // from the base type and keep their constructor defaults until CopyTo runs.
            TextLabelSwitchItem textLabelSwitchItem = new TextLabelSwitchItem
            {
                OnText = OnText,
                OffText = OffText,
                OnBackgroundColor = OnBackgroundColor,
                OffBackgroundColor = OffBackgroundColor,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,
                TextLabelAlignment = TextLabelAlignment,
            };

            // Called after the initializer, so values CopyTo writes on the copy take precedence
            // over the constructor defaults.
            CopyTo(textLabelSwitchItem);

            return textLabelSwitchItem;
        }
    }
}
