/*
 * Holds the saved settings of a startup timer form element: two tag bindings, a demo elapsed value
 * with its display format, colours, border and font settings. The constructor gives the appearance
 * settings defaults, so a new item can be drawn before anything is edited. The view model is built
 * lazily from this item and kept out of XML serialization. Font weight and style are held as
 * strings.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Shared.TimePicker;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.Library.StartupTimer
{
    [Serializable]
    public sealed class StartupTimerItem : ModelFormItem
    {
        /// <summary>
        /// Cache for the lazily built view model; the ViewModel setter can replace it.
        /// </summary>
        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        [XLSheetColumn(14, Header = "Управляющая привязка")]
        [Tag]
        public string ControlSource { get; set; }

        [XLSheetColumn(15, Header = "Привязка с истекшим временем")]
        [Tag]
        public string TimeElapsedSource { get; set; }

        public long TimeElapsedDemo { get; set; }

        public TimePickerFormats TimeElapsedFormat { get; set; }

        [XLSheetColumn(16, Header = "Цвет истекшего времени")]
        public Color TimeElapsedColor { get; set; }

        [XLSheetColumn(17, Header = "Цвет фона")]
        public Color BackgroundColor { get; set; }

        [XLSheetColumn(18, Header = "Цвет рамки")]
        public Color BorderColor { get; set; }

        public double BorderThickness { get; set; }

        public string FontFamilyName { get; set; }

        /// <summary>
        /// Text size
        /// </summary>
        public double FontSize { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStyle { get; set; }

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // The first read builds a StartupTimerViewModel over this item and stores it, and
            // later reads return that same instance until the setter swaps it.
            get => _viewModel ?? (_viewModel = new ViewModel.StartupTimerViewModel(this));
            set => _viewModel = value;
        }


        [XmlIgnore]
        public override string ItemName { get; } = "Startup Timer";
        
        public StartupTimerItem()
        {
            ItemSize = new Size(66, 23);
            Name = ItemName;
            BorderThickness = 1;
            FontFamilyName = "Times New Roman";
            FontSize = 15;
            // Weight and style are stored as the string names that the WPF values return from
            // ToString, for example the name of FontWeights.Normal.
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
            TimeElapsedColor = Colors.White;
            BackgroundColor = Colors.Gray;
            BorderColor = Colors.Black;
            TimeElapsedDemo = 0;
            TimeElapsedFormat = TimePickerFormats.Long;
        }

        public override ModelFormItem Copy()
        {
            // The new instance first gets the constructor defaults, and the initializer then
            // overwrites them with this item's values. CopyTo runs last, on the filled copy.
            var copy = new StartupTimerItem
            {
                BorderThickness = BorderThickness,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,
                TimeElapsedColor = TimeElapsedColor,
                BackgroundColor = BackgroundColor,
                BorderColor = BorderColor,
                ControlSource = ControlSource,
                TimeElapsedSource = TimeElapsedSource,
                TimeElapsedDemo = TimeElapsedDemo,
                TimeElapsedFormat = TimeElapsedFormat
            };
            CopyTo(copy);
            return copy;
        }
    }
}
