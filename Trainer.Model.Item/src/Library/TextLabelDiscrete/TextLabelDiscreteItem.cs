/*
 * Holds the saved data of a text label driven by a discrete parameter. It supports up to five
 * states, each with its own text and background colour, plus one shared font. The per-state texts
 * and colours carry sheet-column indexes 39 to 48 through XLSheetColumn; the font settings have
 * none. Font weight and style are stored as strings for XML serialization. The view model is built
 * lazily from this item on first access and then cached.
 */
using System.Windows.Media;
using System;
using System.Windows;
using System.Xml.Serialization;

using Shared.FontOptions;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.TextLabelDiscrete.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.TextLabelDiscrete
{
    /// <summary>
    /// Текстовый элемент - DataModel управляемый дискретным параметром
    /// </summary>
    [Serializable]
    public sealed class TextLabelDiscreteItem : ModelFormDiscreteStateItem
    {
        /// <summary>
        /// Cached view model, kept out of XML so only the item's data is saved.
        /// </summary>
        [XmlIgnore] 
        private IFormItemViewModel _viewModel;

        [XmlIgnore] 
        public override string ItemName { get; } = "Text Label Discrete";

        /// <summary>
        /// Текст в состоянии 1
        /// </summary>
        [XLSheetColumn(39, Header = "Текст в состоянии 1")]
        public string Text1 { get; set; }

        /// <summary>
        /// Текст в состоянии 2
        /// </summary>
        [XLSheetColumn(40, Header = "Текст в состоянии 2")]
        public string Text2 { get; set; }

        /// <summary>
        /// Текст в состоянии 3
        /// </summary>
        [XLSheetColumn(41, Header = "Текст в состоянии 3")]
        public string Text3 { get; set; }

        /// <summary>
        /// Текст в состоянии 4
        /// </summary>
        [XLSheetColumn(42, Header = "Текст в состоянии 4")]
        public string Text4 { get; set; }

        /// <summary>
        /// Текст в состоянии 5
        /// </summary>
        [XLSheetColumn(43, Header = "Текст в состоянии 5")]
        public string Text5 { get; set; }

        /// <summary>
        /// Цвет фона в состоянии 1
        /// </summary>
        [XLSheetColumn(44, Header = "Цвет фона в состоянии 1")]
        public Color BackgroundColor1 { get; set; }

        /// <summary>
        /// Цвет фона в состоянии 2
        /// </summary>
        [XLSheetColumn(45, Header = "Цвет фона в состоянии 2")]
        public Color BackgroundColor2 { get; set; }

        /// <summary>
        /// Цвет фона в состоянии 3
        /// </summary>
        [XLSheetColumn(46, Header = "Цвет фона в состоянии 3")]
        public Color BackgroundColor3 { get; set; }

        /// <summary>
        /// Цвет фона в состоянии 4
        /// </summary>
        [XLSheetColumn(47, Header = "Цвет фона в состоянии 4")]
        public Color BackgroundColor4 { get; set; }

        /// <summary>
        /// Цвет фона в состоянии 5
        /// </summary>
        [XLSheetColumn(48, Header = "Цвет фона в состоянии 5")]
        public Color BackgroundColor5 { get; set; }

        public string FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStyle { get; set; }

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // Created on first read from this item and reused after that; Copy leaves it unset, so
            // the copy builds its own.
            get => _viewModel ??= new TextLabelDiscreteViewModel(this);
            set => _viewModel = value;
        }

        public TextLabelDiscreteItem()
        {
            Name = ItemName;
            // Color1 to Color5 are inherited from the base type; all five start white, while the
            // backgrounds set below start black.
            Color1 = Colors.White;
            Color2 = Colors.White;
            Color3 = Colors.White;
            Color4 = Colors.White;
            Color5 = Colors.White;

            // Only the first three states get default texts; states 4 and 5 start empty, so they
            // show no text until one is entered.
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

            // Font weight and style are saved as the string forms of Normal, the same defaults the
            // other text label items use.
            FontFamilyName = "Times New Roman";
            FontSize = 12;
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
        }

        public override ModelFormItem Copy()
        {
            // The initializer lists only members declared in this class; inherited ones such as
            // Color1 to Color5 keep the constructor's defaults at this point.
            TextLabelDiscreteItem textLabelDiscreteItem = new TextLabelDiscreteItem
            {
                Text1 = Text1,
                Text2 = Text2,
                Text3 = Text3,
                Text4 = Text4,
                Text5 = Text5,
                BackgroundColor1 = BackgroundColor1,
                BackgroundColor2 = BackgroundColor2,
                BackgroundColor3 = BackgroundColor3,
                BackgroundColor4 = BackgroundColor4,
                BackgroundColor5 = BackgroundColor5,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle
            };

            // CopyTo is called after the initializer, so whatever it writes on the new item is
            // applied last.
            CopyTo(textLabelDiscreteItem);

            return textLabelDiscreteItem;
        }
    }
}
