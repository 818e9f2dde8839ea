/*
 * Holds the saved data of a plain text label: its text, text colour and font settings, with
 * defaults set in the constructor. Font weight and style are kept as strings so the type can be
 * XML-serialized. The view model is created lazily from the item and converts those strings back.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.TextLabel.ViewModel;

namespace Trainer.Model.Item.Library.TextLabel
{
    /// <summary>
    /// Текстовый элемент - DataModel
    /// </summary>
    [Serializable]
    public sealed class TextLabelItem : ModelFormItem
    {
        /// <summary>
        /// Cache for the view model; it is kept out of XML so only the item's data is saved.
        /// </summary>
        [XmlIgnore] 
        private IFormItemViewModel _viewModel;

        [XmlIgnore] 
        public override string ItemName { get; } = "Text Label";

        [XLSheetColumn(14, Header = "Текст")]
        public string Text { get; set; }

        [XLSheetColumn(15, Header = "Цвет текста")]
        public Color TextColor { get; set; }

        public string FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStyle { get; set; }

        [XmlIgnore]
        public override IFormItemViewModel ViewModel 
        { 
            // Built on first read and reused after that; Copy does not carry this field over, so
            // each copy builds its own view model.
            get => _viewModel ??= new TextLabelViewModel(this);
            set => _viewModel = value;
        }

        public TextLabelItem()
        {
            Name = ItemName;
            Text = "Text";
            TextColor = Colors.Black;
            FontFamilyName = "Times New Roman";
            FontSize = 12;
            // Stored as the string form of FontWeights.Normal; the view model parses it back
            // through FontHelper.
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
        }

        public override ModelFormItem Copy()
        {
            TextLabelItem textLabelItem = new TextLabelItem
            {
                Text = Text,
                TextColor = TextColor,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,
            };

            // Runs after the initializer, so whatever CopyTo writes on the new item is applied
            // after this type's own fields are set.
            CopyTo(textLabelItem);

            return textLabelItem;
        }
    }
}
