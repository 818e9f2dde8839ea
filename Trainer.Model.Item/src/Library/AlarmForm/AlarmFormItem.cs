/*
 * Serializable model of an alarm form item, holding the text, font, colour, linked form name and
 * rectangle size that its view model reads and edits. The view model is created lazily on first
 * access and is excluded from XML. Font family, weight and style are kept as strings, and the view
 * model converts them back to WPF types. Copy builds a fresh item with the same settings.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Shared.FontOptions;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.AlarmForm.ViewModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.AlarmForm
{
    [Serializable]
    public sealed class AlarmFormItem : ModelFormItem
    {
        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        [XLSheetColumn(14, Header = "Текст")]
        public string Text { get; set; }

        [XLSheetColumn(15, Header = "Цвет текста")]
        public Color TextColor { get; set; }

        public string FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStyle { get; set; }

        [XLSheetColumn(16, Header = "Форма с тревогами")]
        public string FormName { get; set; }

        /// <summary>
        /// This is a public field rather than a property, which lets the view model assign
        /// RectangleSize.Width and Height in place on the struct.
        /// </summary>
        public Size RectangleSize;

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = new AlarmFormViewModel(this));
            set => _viewModel = value;
        }

        [XmlIgnore]
        public override string ItemName { get; } = "Alarm Form";

        public AlarmFormItem()
        {
            Name = ItemName;
            Text = "Form Name";
            TextColor = Colors.Black;
            FontFamilyName = "Arial";
            FontSize = 16;
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
            RectangleSize = new Size(20, 20);
        }

        public override ModelFormItem Copy()
        {
            AlarmFormItem formTextClone = new AlarmFormItem
            {
                Text = this.Text,
                TextColor = this.TextColor,
                FontFamilyName = this.FontFamilyName,
                FontSize = this.FontSize,
                TextFontWeight = this.TextFontWeight,
                TextFontStyle = this.TextFontStyle,
                FormName = this.FormName,
                RectangleSize = this.RectangleSize
            };
            // After the item's own values are set, the inherited CopyTo is applied to the clone
            // for the shared fields.
            CopyTo(formTextClone);
            return formTextClone;
        }
    }
}
