/*
 * Supplies fixed sample values for the design-time view of the discrete text label: five text and
 * colour slots, font settings, a 150 by 150 size and a demo display. These properties are plain
 * auto-properties with no model behind them, so the preview shows exactly what the constructor
 * sets.
 */
using System.Windows;
using System.Windows.Media;
using Shared.Util;
using Trainer.CustomAttributes;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.TextLabelDiscrete.ViewModel.Design
{
    public sealed class TextLabelDiscreteViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
        #region LeftSide
        
        public string Text1 { get; set;}

        public string Text2 { get; set; }

        public string Text3 { get; set; }

        public string Text4 { get; set; }

        public string Text5 { get; set; }

        public Color BackgroundColor1 { get; set; }

        public Color BackgroundColor2 { get; set; }

        public Color BackgroundColor3 { get; set; }

        public Color BackgroundColor4 { get; set; }

        public Color BackgroundColor5 { get; set; }

        /// <summary>
        /// The font family, weight and style are typed here as WPF values. The runtime view model
        /// converts them to and from strings held by its model.
        /// </summary>
        public FontFamily FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public FontWeight TextFontWeight { get; set; }

        public FontStyle TextFontStyle { get; set; }

        #endregion
        public string ItemText { get; set; }

        public Color ItemBackgroundColor { get; set; }

        public TextLabelDiscreteViewModelDesign()
        {
            #region LeftSide
            
            // All five states get a white foreground and a black background, and the fourth and
            // fifth states have empty text.
            Color1 = Colors.White;
            Color2 = Colors.White;
            Color3 = Colors.White;
            Color4 = Colors.White;
            Color5 = Colors.White;
            Text1 = "Кас.";
            Text2 = "Авт.";
            Text3 = "Руч.";
            Text4 = string.Empty;
            Text5 = string.Empty;
            BackgroundColor1 = Colors.Black;
            BackgroundColor2 = Colors.Black;
            BackgroundColor3 = Colors.Black;
            BackgroundColor4 = Colors.Black;
            BackgroundColor5 = Colors.Black;
            FontFamilyName = new FontFamily("Times New Roman");
            FontSize = 12;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;

            #endregion
            #region Size
            
            ItemWidth = 150;
            ItemHeight = 150;

            #endregion
            #region Demo
            
            // The demo display shows placeholder text on the default colour, and only the first of
            // the five inputs is raised to 1.
            ItemColor = Colors.White;
            ItemText = "DefaultText";
            ItemBackgroundColor = DefaultColors.DefaultColor;
            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;

            #endregion
        }

        public override string ToString()
        {
            return "Text Label Discrete";
        }
    }
}
