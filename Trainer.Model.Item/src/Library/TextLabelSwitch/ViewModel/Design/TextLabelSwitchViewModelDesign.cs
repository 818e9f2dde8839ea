using System.Windows;
using System.Windows.Media;
using Shared.FontOptions;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.TextLabelSwitch.ViewModel.Design
{
    /// <summary>
    /// Дизайн-вьюнмодель текстового элемента управляемого переключателем
    /// </summary>
    public sealed class TextLabelSwitchViewModelDesign : BaseFormSwitchItemViewModel
    {
        /// <summary>
        /// Текст, который будет висеть на элементе
        /// в состоянии включен
        /// </summary>
        public string OnText { get; set; }

        /// <summary>
        /// Текст, который будет висеть на элементе
        /// в состоянии выключен
        /// </summary>
        public string OffText { get; set; }

        public Color OnBackgroundColor { get; set; }
        public Color OffBackgroundColor { get; set; }

        public FontFamily FontFamilyName { get; set; }
        public double FontSize { get; set; }
        public FontWeight TextFontWeight { get; set; }
        public FontStyle TextFontStyle { get; set; }

        // Бинжу-свойства

        /// <summary>
        /// Текст, который будет висеть на элементе
        /// </summary>
        public string ItemText { get; set; }

        /// <summary>
        /// Цвет фона
        /// </summary>
        public Color ItemBackgroundColor { get; set; }

        /// <summary>
        /// Выравнивание текста
        /// </summary>
        public TextAlignment TextLabelAlignment { get; set; }

        public TextLabelSwitchViewModelDesign()
        {
            OnText = "On";
            OffText = "Off";
            OnBackgroundColor = Colors.Black;
            OffBackgroundColor = Colors.Black;

            FontFamilyName = new FontFamily("Times New Roman");
            FontSize = 12;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;
            ItemWidth = 150;
            ItemHeight = 150;
            ItemColor = DefaultColors.DefaultColor;

            ItemText = "On";
            ItemBackgroundColor = Colors.Black;
            TextLabelAlignment = TextAlignment.Center;
        }

        public override string ToString()
        {
            return "Text Label Switch";
        }
    }
}
