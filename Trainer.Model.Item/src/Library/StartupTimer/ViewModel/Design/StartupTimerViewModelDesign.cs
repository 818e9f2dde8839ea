/*
 * Design-time sample for the startup timer: 66 by 23, Times New Roman at size 15 with normal
 * weight and style, white text on gray with a black border of thickness 1. Both bindings are
 * created with an empty source, and the demo elapsed time is zero, shown as hours, minutes and
 * seconds. It holds plain auto-properties with no change notification.
 */
using System;
using System.Windows;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using Shared.FontOptions;
using Shared.TimePicker;
using Trainer.Model.Item.ViewModel;
using static System.Enum;

namespace Trainer.Model.Item.Library.StartupTimer.ViewModel.Design
{
    public sealed class StartupTimerViewModelDesign : BaseFormItemViewModel
    {
        #region Design

        public TimeSpan TimeElapsed { get; set; }

        public TagBindingViewModel ControlBinding { get; set; }

        public TagBindingViewModel TimeElapsedBinding { get; set; }

        public TimeSpan TimeElapsedDemo { get; set; }

        public TimePickerFormats TimeElapsedFormat { get; set; }

        public Color TimeElapsedColor { get; set; }

        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        public double BorderThickness { get; set; }

        public FontFamily FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public FontWeight TextFontWeight { get; set; }

        public FontStyle TextFontStyle { get; set; }

        public StartupTimerViewModelDesign()
        {
            ItemWidth = 66;

            ItemHeight = 23;

            BorderThickness = 1;

            FontFamilyName = new FontFamily("Times New Roman");

            FontSize = 15;

            TextFontWeight = FontWeights.Normal;

            TextFontStyle = FontStyles.Normal;

            TimeElapsedColor = Colors.White;

            BackgroundColor = Colors.Gray;

            BorderColor = Colors.Black;

            // An empty source gives a binding with no tag attached, matching a newly placed item.
            ControlBinding = new TagBindingViewModel(string.Empty);

            TimeElapsedBinding = new TagBindingViewModel(string.Empty);

            TimeElapsedDemo = TimeSpan.Zero;

            TimeElapsedFormat = TimePickerFormats.HoursMinutesSeconds;

            // The displayed time mirrors the demo value, as the runtime view model does on
            // construction.
            TimeElapsed = TimeElapsedDemo;
        }

        #endregion

        public override string ToString()
        {
            return "Startup Timer";
        }

    }
}
