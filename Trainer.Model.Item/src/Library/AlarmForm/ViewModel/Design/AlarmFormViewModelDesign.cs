/*
 * Design-time view model with fixed sample values for the alarm form. It mirrors the bindable
 * properties of AlarmFormViewModel as plain auto-properties with no model behind them.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.AlarmForm.ViewModel.Design
{
    public sealed class AlarmFormViewModelDesign : BaseFormItemViewModel
    {
        public string Text { get; set; }

        public Color TextColor { get; set; }

        public FontFamily FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public FontWeight TextFontWeight { get; set; }

        public FontStyle TextFontStyle { get; set; }

        public string FormName { get; set; }

        public double RectangleWidth { get; set; }

        public double RectangleHeight { get; set; }

        public AlarmFormViewModelDesign()
        {
            Text = "Form Name";
            TextColor = Colors.Black;
            FontFamilyName = new FontFamily("Arial");
            FontSize = 16;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;
            ItemWidth = 150;
            ItemHeight = 30;
            // The sample colour is red, which matches the High priority colour in
            // AlarmFormViewModel.
            ItemColor = Colors.Red;
            RectangleWidth = 20;
            RectangleHeight = 20;
        }

        public override string ToString()
        {
            // Returns the same text as AlarmFormItem.ItemName.
            return "Alarm Form";
        }
    }
}
