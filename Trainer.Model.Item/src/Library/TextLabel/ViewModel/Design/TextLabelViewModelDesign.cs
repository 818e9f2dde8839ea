using System.Windows;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.TextLabel.ViewModel.Design
{
    /// <summary>
    /// Дизайн-вьюнмодель текстового элемента
    /// </summary>
    public sealed class TextLabelViewModelDesign : BaseFormItemViewModel
    {
        /// <summary>
        /// Текст элемента
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Наименование шрифта текста
        /// </summary>
        public FontFamily FontFamilyName { get; set; }

        /// <summary>
        /// Размер шрифта
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Плотность шрифта
        /// </summary>
        public FontWeight TextFontWeight { get; set; }

        /// <summary>
        /// Стиль шрифта текста
        /// </summary>
        public FontStyle TextFontStyle { get; set; }

        public TextLabelViewModelDesign()
        {
            Text = "Text";
            FontFamilyName = new FontFamily("Times New Roman");
            FontSize = 12;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;
            ItemWidth = 150;
            ItemHeight = 150;
            ItemColor = Colors.Gray;
        }

        public override string ToString()
        {
            return "Text Label";
        }
    }
}
