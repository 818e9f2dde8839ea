/*
 * Supplies fixed design-time values for the analog value display. The properties have the same
 * names as those of AnalogValue003ViewModel but are plain auto-properties, with no model and no
 * change notification. All values are set once in the constructor, and none of the switching logic
 * of the runtime view model runs here. The initial display matches what the runtime ResetState
 * produces when the state does not come from alarms.
 */
using System.Windows;
using System.Windows.Media;

using Trainer.Alarm.Storage;
using Trainer.Model.Item.ViewModel;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;

namespace Trainer.Model.Item.Library.AnalogValue003.ViewModel.Design
{
    public sealed class AnalogValue003ViewModelDesign: BaseFormItemViewModel
    {
        public Color CurrentForegroundColor
        {
            get;
            set;
        }
        public Color CurrentBackgroundColor
        {
            get;
            set;
        }
        public Color CurrentStrokeColor
        {
            get;
            set;
        }
        public double CurrentStrokeThickness
        {
            get;
            set;
        }
        public object CurrentValue
        {
            get;
            set;
        }


        public double ClampValue
        {
            get;
            set;
        }
        public Color ClampForegroundColor
        {
            get;
            set;
        }
        public Color ClampBackgroundColor
        {
            get;
            set;
        }
        public TextAlignment TextLabelAlignment
        {
            get;
            set;
        }


        public string Format
        {
            get;
            set;
        }
        public FontFamily FontFamilyName
        {
            get;
            set;
        }
        public double FontSize
        {
            get;
            set;
        }
        public FontWeight TextFontWeight
        {
            get;
            set;
        }
        public FontStyle TextFontStyle
        {
            get;
            set;
        }


        public TagBindingViewModelDesign StrokeControlBinding
        {
            get;
            set;
        }
        public Color StrokeColorOn
        {
            get;
            set;
        }
        public Color StrokeColorOff
        {
            get;
            set;
        }

        public double StrokeThicknessOn
        {
            get;
            set;
        }
        public double StrokeThicknessOff
        {
            get;
            set;
        }


        public Color NRBackgroundColor
        {
            get;
            set;
        }
        public Color HiHiBackgroundColor
        {
            get;
            set;
        }
        public Color HiBackgroundColor
        {
            get;
            set;
        }
        public Color LoBackgroundColor
        {
            get;
            set;
        }
        public Color LoLoBackgroundColor
        {
            get;
            set;
        }
        public Color FailBackgroundColor
        {
            get;
            set;
        }

        public Color NRForegroundColor
        {
            get;
            set;
        }
        public Color HiHiForegroundColor
        {
            get;
            set;
        }
        public Color HiForegroundColor
        {
            get;
            set;
        }
        public Color LoForegroundColor
        {
            get;
            set;
        }
        public Color LoLoForegroundColor
        {
            get;
            set;
        }
        public Color FailForegroundColor
        {
            get;
            set;
        }


        public AlarmCondition CurrentAlarmCondition
        {
            get;
            set;
        }
        public SwitchState CurrentStrokeSwitchState
        {
            get;
            set;
        }
        /// <summary>
        /// Always 0, the same value as STROKE_OFF in the runtime view model.
        /// </summary>
        public int StrokeOff
        {
            get => 0;
        }
        public TagBindingViewModelDesign ImitationBinding
        {
            get;
            set;
        }
        public TagBindingViewModelDesign PVImitationBinding
        {
            get;
            set;
        }

        /// <summary>
        /// The size is 66 by 23, which is far smaller than the runtime item's defaults because this
        /// describes a single value label.
        /// </summary>
        public AnalogValue003ViewModelDesign()
        {
            ItemWidth = 66;
            ItemHeight = 23;


            // Built with an empty source, so the main binding has no tag behind it in design data.
            MainBinding = new TagBindingViewModel( string.Empty );


            ClampValue = 0;
            ClampForegroundColor = Colors.Black;
            ClampBackgroundColor = Colors.Orange;
            TextLabelAlignment = TextAlignment.Center;


            // Read as a standard .NET numeric format string, F1 gives one decimal place, so 12.345
            // would show as 12.3.
            Format = "F1";
            FontFamilyName = new FontFamily( "Times New Roman" );
            FontSize = 15;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;


            // The stroke control and imitation bindings use the shared empty design binding rather
            // than new instances.
            StrokeControlBinding = TagBindingViewModelDesign.Empty;
            StrokeColorOn = Colors.Yellow;
            StrokeColorOff = Colors.Black;

            StrokeThicknessOn = 2;
            StrokeThicknessOff = 1;


            NRBackgroundColor = Colors.White;
            HiHiBackgroundColor = Colors.Red;
            HiBackgroundColor = Colors.Yellow;
            LoBackgroundColor = Colors.Yellow;
            LoLoBackgroundColor = Colors.Red;
            FailBackgroundColor = Colors.Magenta;

            NRForegroundColor = Colors.Black;
            HiHiForegroundColor = Colors.White;
            HiForegroundColor = Colors.Black;
            LoForegroundColor = Colors.Black;
            LoLoForegroundColor = Colors.White;
            FailForegroundColor = Colors.White;


            // Unlike the runtime setters, assigning CurrentAlarmCondition and
            // CurrentStrokeSwitchState here does not pick colors. The current colors, stroke and
            // value are therefore set explicitly to the clamp colors, the Off stroke and
            // ClampValue.
            CurrentAlarmCondition = AlarmCondition.NotADangerous;
            CurrentBackgroundColor = ClampBackgroundColor;
            CurrentForegroundColor = ClampForegroundColor;
            CurrentStrokeSwitchState = SwitchState.Off;
            CurrentStrokeColor = StrokeColorOff;
            CurrentStrokeThickness = StrokeThicknessOff;
            CurrentValue = ClampValue;


            ImitationBinding = TagBindingViewModelDesign.Empty;
            PVImitationBinding = TagBindingViewModelDesign.Empty;
        }
        /// <summary>
        /// Returns fixed text instead of an item name, because there is no model to read one from.
        /// </summary>
        public override string ToString() => "Analog Value 003";
    }
}
