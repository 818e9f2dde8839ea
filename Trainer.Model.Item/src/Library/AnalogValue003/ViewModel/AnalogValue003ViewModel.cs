/*
 * Drives an analog value display. Its style properties write through to an AnalogValue003Item and
 * raise change notifications, while CurrentValue, the current colors and the stroke are runtime
 * state. In the viewer the constructor registers read bindings for stroke control, the imitation
 * flag and the imitation PV, and subscribes handlers to them. Alarm changes from the control
 * process view model set CurrentAlarmCondition, which picks the colors for that condition.
 * Imitation mode decides whether main-binding values or PV imitation values reach CurrentValue.
 * ResetState primes the backing fields without notifications before the base reset.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

using Shared.FontOptions;
using Shared.MvvmHelpers;

using Trainer.Model.Item;
using Trainer.Model.Item.ViewModel;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Settings.Common.Data;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MonAnS.ViewModel;
using Trainer.Faceplates.Integrate.ControlViewer;

using DataAccess.Service;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.Wpf.ViewModel;

using Trainer.Model.ViewModel;
using Trainer.CustomEventArgs;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Controls;

namespace Trainer.Model.Item.Library.AnalogValue003.ViewModel
{
    public sealed class AnalogValue003ViewModel: FormItemViewModel
    {
        /// <summary>
        /// Only an integer equal to IMITATION_ENABLED turns imitation on; ImitationReadedHandler
        /// treats 0 and every other integer as off.
        /// </summary>
        private const int STROKE_OFF = 0;
        private const int IMITATION_DISABLED = 0;
        private const int IMITATION_ENABLED = 1;

        /// <summary>
        /// Every style property reads and writes through this item, so edits made here are stored
        /// on the model rather than in this view model.
        /// </summary>
        private readonly AnalogValue003Item _model;

        /// <summary>
        /// The Current* fields are runtime display state that is not stored on the model;
        /// ResetState writes them directly.
        /// </summary>
        private Color _currentForegroundColor = Colors.Black;
        private Color _currentBackgroundColor = Colors.White;
        private Color _currentStrokeColor = Colors.Black;

        private object _currentValue = 0;
        private AlarmCondition _currentAlarmCondition;
        private double _currentStrokeThickness;
        private SwitchState _currentStrokeSwitchState;
        private bool _isImitationMode;


        public Color CurrentForegroundColor
        {
            get => _currentForegroundColor;
            set => SetValue(ref _currentForegroundColor, value);
        }
        public Color CurrentBackgroundColor
        {
            get => _currentBackgroundColor;
            set => SetValue(ref _currentBackgroundColor, value);
        }
        public Color CurrentStrokeColor
        {
            get => _currentStrokeColor;
            set => SetValue(ref _currentStrokeColor, value);
        }
        public double CurrentStrokeThickness
        {
            get => _currentStrokeThickness;
            set => SetValue(ref _currentStrokeThickness, value);
        }
        public object CurrentValue
        {
            get => _currentValue;
            set => SetValue(ref _currentValue, value);
        }


        /// <summary>
        /// In the editor, when no main binding is set, a new clamp value is also pushed into
        /// CurrentValue so the preview shows it immediately.
        /// </summary>
        public double ClampValue
        {
            get => _model.ClampValue;
            set
            {
                _model.ClampValue = value;
                OnPropertyChanged(nameof(ClampValue));

                if( UsedInEditor && MainBinding.IsNotSet )
                {
                    CurrentValue = value;
                }
            }
        }
        public Color ClampForegroundColor
        {
            get => _model.ClampForegroundColor;
            set
            {
                _model.ClampForegroundColor = value;
                OnPropertyChanged(nameof(ClampForegroundColor));
            }
        }
        public Color ClampBackgroundColor
        {
            get => _model.ClampBackgroundColor;
            set
            {
                _model.ClampBackgroundColor = value;
                OnPropertyChanged(nameof(ClampBackgroundColor));
            }
        }
        public TextAlignment TextLabelAlignment
        {
            get => _model.TextLabelAlignment;
            set
            {
                _model.TextLabelAlignment = value;
                OnPropertyChanged(nameof(TextLabelAlignment));
            }
        }


        public string Format
        {
            get => _model.Format;
            set
            {
                _model.Format = value;
                OnPropertyChanged(nameof(Format));
            }
        }
        public FontFamily FontFamilyName
        {
            // Stored on the model as a family name string, and a new FontFamily is built from it
            // on every read.
            get => new FontFamily(_model.FontFamilyName);
            set
            {
                _model.FontFamilyName = value.ToString();
                OnPropertyChanged(nameof(FontFamilyName));
            }
        }
        public double FontSize
        {
            get => _model.FontSize;
            set
            {
                _model.FontSize = value;
                OnPropertyChanged(nameof(FontSize));
            }
        }
        public FontWeight TextFontWeight
        {
            // Weight and style are stored as their string form and converted back by FontHelper on
            // read.
            get => FontHelper.GetFontWeight(_model.TextFontWeight);
            set
            {
                _model.TextFontWeight = value.ToString();
                OnPropertyChanged(nameof(TextFontWeight));
            }
        }
        public FontStyle TextFontStyle
        {
            get => FontHelper.GetFontStyle(_model.TextFontStyle);
            set
            {
                _model.TextFontStyle = value.ToString();
                OnPropertyChanged(nameof(TextFontStyle));
            }
        }


        /// <summary>
        /// Created in the constructor from StrokeControlSource; its subscription writes any newly
        /// chosen source back to the model.
        /// </summary>
        public TagBindingViewModel StrokeControlBinding
        {
            get;
            set;
        }
        public string StrokeControlSource
        {
            get => _model.StrokeControlSource;
            set
            {
                _model.StrokeControlSource = value;
                OnPropertyChanged(nameof(StrokeControlSource));
            }
        }
        public Color StrokeColorOn
        {
            get => _model.StrokeColorOn;
            set
            {
                _model.StrokeColorOn = value;
                OnPropertyChanged(nameof(StrokeColorOn));
            }
        }
        public Color StrokeColorOff
        {
            get => _model.StrokeColorOff;
            set
            {
                _model.StrokeColorOff = value;
                OnPropertyChanged(nameof(StrokeColorOff));
            }
        }


        public double StrokeThicknessOn
        {
            get => _model.StrokeThicknessOn;
            set
            {
                _model.StrokeThicknessOn = value;
                OnPropertyChanged(nameof(StrokeThicknessOn));
            }
        }
        public double StrokeThicknessOff
        {
            get => _model.StrokeThicknessOff;
            set
            {
                _model.StrokeThicknessOff = value;
                OnPropertyChanged(nameof(StrokeThicknessOff));
            }
        }


        public Color NRBackgroundColor
        {
            get => _model.NRBackgroundColor;
            set
            {
                _model.NRBackgroundColor = value;
                OnPropertyChanged(nameof(NRBackgroundColor));
            }
        }
        public Color HiHiBackgroundColor
        {
            get => _model.HiHiBackgroundColor;
            set
            {
                _model.HiHiBackgroundColor = value;
                OnPropertyChanged(nameof(HiHiBackgroundColor));
            }
        }

        public Color HiBackgroundColor
        {
            get => _model.HiBackgroundColor;
            set
            {
                _model.HiBackgroundColor = value;
                OnPropertyChanged(nameof(HiBackgroundColor));
            }
        }
        public Color LoBackgroundColor
        {
            get => _model.LoBackgroundColor;
            set
            {
                _model.LoBackgroundColor = value;
                OnPropertyChanged(nameof(LoBackgroundColor));
            }
        }

        public Color LoLoBackgroundColor
        {
            get => _model.LoLoBackgroundColor;
            set
            {
                _model.LoLoBackgroundColor = value;
                OnPropertyChanged(nameof(LoLoBackgroundColor));
            }
        }

        public Color FailBackgroundColor
        {
            get => _model.FailBackgroundColor;
            set
            {
                _model.FailBackgroundColor = value;
                OnPropertyChanged(nameof(FailBackgroundColor));
            }
        }



        public Color NRForegroundColor
        {
            get => _model.NRForegroundColor;
            set
            {
                _model.NRForegroundColor = value;
                OnPropertyChanged(nameof(NRForegroundColor));
            }
        }
        public Color HiHiForegroundColor
        {
            get => _model.HiHiForegroundColor;
            set
            {
                _model.HiHiForegroundColor = value;
                OnPropertyChanged(nameof(HiHiForegroundColor));
            }
        }

        public Color HiForegroundColor
        {
            get => _model.HiForegroundColor;
            set
            {
                _model.HiForegroundColor = value;
                OnPropertyChanged(nameof(HiForegroundColor));
            }
        }
        public Color LoForegroundColor
        {
            get => _model.LoForegroundColor;
            set
            {
                _model.LoForegroundColor = value;
                OnPropertyChanged(nameof(LoForegroundColor));
            }
        }

        public Color LoLoForegroundColor
        {
            get => _model.LoLoForegroundColor;
            set
            {
                _model.LoLoForegroundColor = value;
                OnPropertyChanged(nameof(LoLoForegroundColor));
            }
        }

        public Color FailForegroundColor
        {
            get => _model.FailForegroundColor;
            set
            {
                _model.FailForegroundColor = value;
                OnPropertyChanged(nameof(FailForegroundColor));
            }
        }


        public TagBindingViewModel ImitationBinding
        {
            get;
            set;
        }
        public TagBindingViewModel PVImitationBinding
        {
            get;
            set;
        }

        public string ImitationSource
        {
            get => _model.ImitationSource;
            set
            {
                _model.ImitationSource = value;
                OnPropertyChanged(nameof(ImitationSource));
            }
        }
        public string PVImitationSource
        {
            get => _model.PVImitationSource;
            set
            {
                _model.PVImitationSource = value;
                OnPropertyChanged(nameof(PVImitationSource));
            }
        }



        /// <summary>
        /// The switch runs after every assignment, even one that leaves the condition unchanged, so
        /// the colors are re-applied each time. The five listed conditions use their own color
        /// pairs; any other condition falls back to the clamp colors.
        /// </summary>
        public AlarmCondition CurrentAlarmCondition
        {
            get => _currentAlarmCondition;
            set
            {
                SetValue(ref _currentAlarmCondition, value);

                switch (_currentAlarmCondition)
                {
                    case AlarmCondition.NotADangerous:
                        CurrentBackgroundColor = NRBackgroundColor;
                        CurrentForegroundColor = NRForegroundColor;
                        break;
                    case AlarmCondition.HiHi:
                        CurrentBackgroundColor = HiHiBackgroundColor;
                        CurrentForegroundColor = HiHiForegroundColor;
                        break;
                    case AlarmCondition.Hi:
                        CurrentBackgroundColor = HiBackgroundColor;
                        CurrentForegroundColor = HiForegroundColor;
                        break;
                    case AlarmCondition.Lo:
                        CurrentBackgroundColor = LoBackgroundColor;
                        CurrentForegroundColor = LoForegroundColor;
                        break;
                    case AlarmCondition.LoLo:
                        CurrentBackgroundColor = LoLoBackgroundColor;
                        CurrentForegroundColor = LoLoForegroundColor;
                        break;
                    default:
                        CurrentBackgroundColor = ClampBackgroundColor;
                        CurrentForegroundColor = ClampForegroundColor;
                        break;
                }
            }
        }
        /// <summary>
        /// On uses the On color and thickness; Off and any other state use the Off values.
        /// </summary>
        public SwitchState CurrentStrokeSwitchState
        {
            get => _currentStrokeSwitchState;
            set
            {
                SetValue(ref _currentStrokeSwitchState, value);

                switch (_currentStrokeSwitchState)
                {
                    case SwitchState.Off:
                        CurrentStrokeColor = StrokeColorOff;
                        CurrentStrokeThickness = StrokeThicknessOff;
                        break;
                    case SwitchState.On:
                        CurrentStrokeColor = StrokeColorOn;
                        CurrentStrokeThickness = StrokeThicknessOn;
                        break;
                    default:
                        CurrentStrokeColor = StrokeColorOff;
                        CurrentStrokeThickness = StrokeThicknessOff;
                        break;
                }
            }
        }
        /// <summary>
        /// The constants are exposed as instance properties; ImitationReadedHandler compares
        /// incoming values against ImitationEnabled.
        /// </summary>
        public int StrokeOff => STROKE_OFF;
        public int ImitationEnabled => IMITATION_ENABLED;
        public int ImitationDisabled => IMITATION_DISABLED;
        /// <summary>
        /// True only when the control process view model is a MonAnS one and either self alarms are
        /// enabled with a PV binding set, or outer alarms are enabled with an alarm binding set.
        /// Every other case returns false.
        /// </summary>
        private bool StateIsFormsFromAlarm
        {
            get
            {
                if( ControlProcessViewModel is MonAnSControlViewModel viewModel )
                {
                    bool isEnabledSelfAlarms = viewModel.IsEnabledSelfAlarms && viewModel.PVBinding.IsSet;
                    bool isEnabledOuterAlarms = viewModel.IsEnabledOuterAlarms && viewModel.AlmBinding.IsSet;

                    return isEnabledSelfAlarms || isEnabledOuterAlarms;                  
                }
                return false;
            }
        }
        /// <summary>
        /// Nothing happens unless the value actually changes. Entering imitation calls
        /// OnValueReaded on the PV imitation binding, and leaving it calls OnValueReaded on the
        /// main binding. Each call is made only when that binding has a current binding.
        /// </summary>
        public bool IsImitationMode
        {
            get => _isImitationMode;
            set
            {
                if( _isImitationMode != value )
                {
                    _isImitationMode = value;
                    OnPropertyChanged(nameof(IsImitationMode));

                    if( _isImitationMode )
                    {
                        if(PVImitationBinding.CurrentBinding != null)
                        {
                            PVImitationBinding.CurrentBinding.OnValueReaded();
                        }
                    }
                    else
                    {
                        if(MainBinding.CurrentBinding != null)
                        {
                            MainBinding.CurrentBinding.OnValueReaded();
                        }
                    }
                }
            }
        }


        public AnalogValue003ViewModel(AnalogValue003Item model) : base( model )
        {
            // A null model is rejected up front because every property getter dereferences _model.
            _model = model ?? throw new ArgumentNullException( "AnalogValue003ViewModel argument model is null." );

            // Subscribe returns the binding itself, so each binding is built and wired in one
            // expression. Its callback copies the selected source string into the matching model
            // property.
            StrokeControlBinding = new TagBindingViewModel( StrokeControlSource ).Subscribe( value => StrokeControlSource = value );
            ImitationBinding = new TagBindingViewModel( ImitationSource ).Subscribe( value => ImitationSource = value );
            // Only the PV imitation binding enables clamp limits and clamp scale.
            PVImitationBinding = new TagBindingViewModel( PVImitationSource )
            {
                IsEnabledClampLimits = true,
                IsEnabledClampScale = true
            }.Subscribe( value => PVImitationSource = value );

            // Runs after the bindings exist. StateIsFormsFromAlarm, which ResetState reads, looks
            // at the control process view model and its bindings.
            ResetState();

            // Only bindings that are set are registered with the data access provider and get
            // handlers; unset ones are skipped entirely.
            if( UsedInViewer )
            {
                if (StrokeControlBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(StrokeControlBinding.CurrentBinding);
                    StrokeControlBinding.ValueReaded += StrokeControlReadedHandler;
                }
                if(ImitationBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(ImitationBinding.CurrentBinding);
                    ImitationBinding.ValueReaded += ImitationReadedHandler;
                }
                if (PVImitationBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(PVImitationBinding.CurrentBinding);
                    PVImitationBinding.ValueReaded += PVImitationBindingReadedHandler;
                }
                // Alarm-driven colors only work when a control process view model exists; without
                // one, the colors stay at what ResetState chose.
                if (ControlProcessViewModel != null)
                {
                    ControlProcessViewModel.AlarmChanged += AlarmChangedHandler;
                }
            }
            else
            {
                // In the editor the imitation flag's clamp value is set to disabled, and the PV
                // imitation binding gets a fixed clamp value.
                ImitationBinding.SetClampValue(IMITATION_DISABLED);
                PVImitationBinding.SetClampValue(8.9);
            }
        }

        /// <summary>
        /// Assigns the backing fields directly, so none of these values raises a change
        /// notification or runs the condition and stroke switches. When the state comes from
        /// alarms, it starts with the normal-range colors and a value of 0. Otherwise it starts
        /// with the clamp colors and ClampValue. base.ResetState runs last.
        /// </summary>
        public override void ResetState()
        {
            _currentAlarmCondition = AlarmCondition.NotADangerous;
            _currentStrokeSwitchState = SwitchState.Off;
            _currentStrokeColor = StrokeColorOff;
            _currentStrokeThickness = StrokeThicknessOff;

            if (StateIsFormsFromAlarm)
            {
                _currentBackgroundColor = NRBackgroundColor;
                _currentForegroundColor = NRForegroundColor;
                _currentValue = 0;
            }
            else
            {
                _currentBackgroundColor = ClampBackgroundColor;
                _currentForegroundColor = ClampForegroundColor;
                _currentValue = ClampValue;
            }
            base.ResetState();
        }
        public override BaseFormItemViewModel Copy() => new AnalogValue003ViewModel( _model.Copy() as AnalogValue003Item );
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<AnalogValue003Item>( System.IO.Path.GetDirectoryName( formFileName ), itemName );
        }
        public override string ToString() => _model.ItemName;

        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // Main binding values are dropped while imitation mode is on, so the PV imitation
            // value cannot be overwritten.
            if (!IsImitationMode)
            {
                CurrentValue = args.Value;
            }
        }
        private void StrokeControlReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // Any integer above 0 switches the stroke on; 0 and negatives switch it off.
            if (args.ToInt() > 0)
            {
                CurrentStrokeSwitchState = SwitchState.On;
            }
            else
            {
                CurrentStrokeSwitchState = SwitchState.Off;
            }
        }
        private void ImitationReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // A value that cannot be converted is swallowed, which leaves IsImitationMode as it
            // was. A 1 turns imitation on and a 2 turns it off.
            try
            {
                int value = args.ToInt();
                IsImitationMode = value == ImitationEnabled;
            }
            catch (Exception)
            {

            }
        }
        private void PVImitationBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // Imitation PV values reach CurrentValue only while imitation mode is on.
            if (IsImitationMode)
            {
                CurrentValue = args.Value;
            }
        }
        private void AlarmChangedHandler(object sender, AlarmChangedEventArgs args)
        {
            // An alarm present sets its condition. With no alarm and IsFailed set, the fail colors
            // are applied directly and CurrentAlarmCondition keeps its previous value. With no
            // alarm and no failure, it returns to NotADangerous and the normal-range colors.
            if (args.Alarm != null)
            {
                CurrentAlarmCondition = args.Alarm.Condition;
            }
            else
            {
                if (args.IsFailed)
                {
                    CurrentBackgroundColor = FailBackgroundColor;
                    CurrentForegroundColor = FailForegroundColor;
                }
                else
                {
                    CurrentAlarmCondition = AlarmCondition.NotADangerous;
                }
            }
        }


        #region BaseViewModel
        /// <summary>
        /// In the viewer, dragging with the left button held starts a move drag-and-drop of the
        /// item returned by GetTrendItem, and nothing happens when that is null. In the editor the
        /// base handling is used instead.
        /// </summary>
        protected override void ExecuteMouseMoveCommand(object parameter)
        {
            if (UsedInViewer)
            {
                var mouseEventArgs = parameter as MouseEventArgs;

                if (mouseEventArgs != null && mouseEventArgs.LeftButton == MouseButtonState.Pressed)
                {
                    Pcs7Trend trendItem = GetTrendItem();

                    if (trendItem != null)
                    {
                        DragDrop.DoDragDrop(mouseEventArgs.Source as DependencyObject, trendItem, DragDropEffects.Move);
                    }
                }
            }
            else
            {
                base.ExecuteMouseMoveCommand(parameter);
            }
        }
        #endregion
    }
}
