/*
 * Binds a value-with-border label to its stored item: almost every property reads from and writes
 * to the item and raises a change notification, while the current border color and thickness live
 * only here. Readings from the main binding are classified into a State, passed to alarm
 * generation and then shown through ValueString, which formats the value differently for each
 * state. In the viewer, a second tag binding picks the On or Off border style for each reading.
 * BorderColorTestSwitch does the same by hand, and the constructor and ResetState return to Off.
 * The pulse handler blinks the alarm border. Mouse and form commands start trend drag-and-drop and
 * open the setpoints form.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Timers;

using Trainer.CustomEventArgs;
using Trainer.Alarm.Storage;
using Trainer.Helpers;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.Model.Item.ViewModel;

using DataAccess.CommonBinding.ViewModel;

using DataAccess.Service;

using Shared.FontOptions;

namespace Trainer.Model.Item.Library.ValueBorderLabel.ViewModel
{
    public sealed class ValueBorderLabelViewModel : FormStateItemViewModel
    {
        readonly ValueBorderLabelItem _valueLabelItem;
        /// <summary>
        /// Runtime border style, not saved on the item. The constructor overwrites these starting
        /// values with the Off color and thickness.
        /// </summary>
        private Color _currentBorderColor = DefaultColors.DefaultColor;
        private double _currentBorderThickness = 1;
        SwitchState _borderColorTestSwitch;

        /// <summary>
        /// The text shown for the current state. Normal, alarm and danger states format Value with
        /// Format. Invalid with limiting enabled clamps the value to a bound: with Maximum 100,
        /// Value 120 and Format "F1" the text is "100.0". An Invalid value inside the range, and
        /// any Failure, show FailureText. Unlisted states fall back to the formatted value.
        /// </summary>
        public string ValueString
        {
            get
            {
                switch (ItemState)
                {
                    case State.Normal:
                    case State.Alarm:
                    case State.NoAccessAlarm:
                    case State.Danger:
                    case State.NoAccessDanger:
                        return _valueLabelItem.Value.ToString(Format);

                    case State.Invalid:
                        if (LimitValueInCaseFailure)
                        {
                            if (Value > Maximum) return Maximum.ToString(Format);
                            if (Value < Minimum) return Minimum.ToString(Format);
                        }
                        return this.FailureText;

                    case State.Failure:
                        return this.FailureText;

                    default:
                        return _valueLabelItem.Value.ToString(Format);
                }
            }
        }

        /// <summary>
        /// Empty unless the main binding is checked and has a Scale. Only then is the scale's unit
        /// used.
        /// </summary>
        public string MeasureUnit
        {
            get
            {
                if (MainBinding.IsChecked && MainBinding.Scale != null)
                    return MainBinding.Scale.MeasureUnit;
                else
                    return string.Empty;
            }
        }

        public double Value
        {
            get { return _valueLabelItem.Value; }
            // ValueString depends on Value, so both notifications are raised to keep the shown
            // text current.
            set
            {
                _valueLabelItem.Value = value;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(ValueString));
            }
        }

        public Color ValueColor
        {
            get { return _valueLabelItem.ValueColor; }
            set
            {
                _valueLabelItem.ValueColor = value;
                OnPropertyChanged(nameof(ValueColor));
            }
        }

        public Color BackgroundColor
        {
            get { return _valueLabelItem.BackgroundColor; }
            set
            {
                _valueLabelItem.BackgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        /// <summary>
        /// The format string is kept on the main binding's Scale, not on the item. Changing it
        /// raises ValueString so the text is reformatted.
        /// </summary>
        public override string Format
        {
            get { return MainBinding.Scale.Format; }
            set
            {
                MainBinding.Scale.Format = value;
                OnPropertyChanged(nameof(Format));
                OnPropertyChanged(nameof(ValueString));
            }
        }

        public string FailureText
        {
            get { return _valueLabelItem.FailureText; }
            set
            {
                _valueLabelItem.FailureText = value;
                OnPropertyChanged(nameof(FailureText));
            }
        }

        public FontFamily FontFamilyName
        {
            // A new FontFamily is built from the stored name on every read. The setter stores the
            // family's ToString text.
            get { return new FontFamily(_valueLabelItem.FontFamilyName); }
            set
            {
                _valueLabelItem.FontFamilyName = value.ToString();
                OnPropertyChanged(nameof(FontFamilyName));
            }
        }

        public double FontSize
        {
            get { return _valueLabelItem.FontSize; }
            set
            {
                _valueLabelItem.FontSize = value;
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public FontWeight TextFontWeight
        {
            // The stored text is converted back by FontHelper. The setter stores ToString, the
            // same form the item constructor uses.
            get { return FontHelper.GetFontWeight(_valueLabelItem.TextFontWeight); }
            set
            {
                _valueLabelItem.TextFontWeight = value.ToString();
                OnPropertyChanged(nameof(TextFontWeight));
            }
        }

        public FontStyle TextFontStyle
        {
            get { return FontHelper.GetFontStyle(_valueLabelItem.TextFontStyle); }
            set
            {
                _valueLabelItem.TextFontStyle = value.ToString();
                OnPropertyChanged(nameof(TextFontStyle));
            }
        }

        public bool LimitValueInCaseFailure
        {
            get { return _valueLabelItem.LimitValueInCaseFailure; }
            set
            {
                _valueLabelItem.LimitValueInCaseFailure = value;
                OnPropertyChanged(nameof(LimitValueInCaseFailure));
            }
        }

        public string SetpointsFormName
        {
            get { return _valueLabelItem.SetpointsFormName; }
            set
            {
                _valueLabelItem.SetpointsFormName = value;
                OnPropertyChanged(nameof(SetpointsFormName));
            }
        }

        public string DeviceSymbol
        {
            get { return _valueLabelItem.DeviceSymbol; }
            set
            {
                _valueLabelItem.DeviceSymbol = value;
                OnPropertyChanged(nameof(DeviceSymbol));
            }
        }

        public Color DeviceSymbolColor
        {
            get { return _valueLabelItem.DeviceSymbolColor; }
            set
            {
                _valueLabelItem.DeviceSymbolColor = value;
                OnPropertyChanged(nameof(DeviceSymbolColor));
            }
        }

        public double DeviceSymbolPartWidth
        {
            get { return _valueLabelItem.DeviceSymbolPartWidth; }
            set
            {
                _valueLabelItem.DeviceSymbolPartWidth = value;
                OnPropertyChanged(nameof(DeviceSymbolPartWidth));
            }
        }

        public double ValuePartWidth
        {
            get { return _valueLabelItem.ValuePartWidth; }
            set
            {
                _valueLabelItem.ValuePartWidth = value;
                OnPropertyChanged(nameof(ValuePartWidth));
            }
        }

        /// <summary>
        /// Bound by the view for the border actually drawn. It is set only by the test switch, the
        /// border binding handler, the constructor and ResetState.
        /// </summary>
        public Color CurrentBorderColor
        {
            get { return _currentBorderColor; }
            set
            {
                _currentBorderColor = value;
                OnPropertyChanged(nameof(CurrentBorderColor));
            }
        }

        public Color OffBorderColor
        {
            get { return _valueLabelItem.OffBorderColor; }
            set
            {
                _valueLabelItem.OffBorderColor = value;
                OnPropertyChanged(nameof(OffBorderColor));
            }
        }

        public Color OnBorderColor
        {
            get { return _valueLabelItem.OnBorderColor; }
            set
            {
                _valueLabelItem.OnBorderColor = value;
                OnPropertyChanged(nameof(OnBorderColor));
            }
        }

        /// <summary>
        /// Assigned once in the constructor. Its subscription writes the chosen source back through
        /// BorderColorSource, and so into the item.
        /// </summary>
        public TagBindingViewModel BorderColorBinding { get; set; }

        public string BorderColorSource
        {
            get { return _valueLabelItem.BorderColorSource; }
            set
            {
                _valueLabelItem.BorderColorSource = value;
                OnPropertyChanged(nameof(BorderColorSource));
            }
        }

        /// <summary>
        /// Manual border test. On applies the On color and thickness. Any other value applies the
        /// Off pair. The early return keeps the Off assignments from overriding the On ones.
        /// </summary>
        public SwitchState BorderColorTestSwitch
        {
            get { return _borderColorTestSwitch; }
            set
            {
                _borderColorTestSwitch = value;
                OnPropertyChanged(nameof(BorderColorTestSwitch));

                if (_borderColorTestSwitch == SwitchState.On)
                {
                    CurrentBorderColor = OnBorderColor;
                    CurrentBorderThickness = OnBorderThickness;
                    return;
                }

                CurrentBorderColor = OffBorderColor;
                CurrentBorderThickness = OffBorderThickness;
            }
        }

        public double CurrentBorderThickness
        {
            get { return _currentBorderThickness; }
            set
            {
                _currentBorderThickness = value;
                OnPropertyChanged(nameof(CurrentBorderThickness));
            }
        }

        public double OnBorderThickness
        {
            get { return _valueLabelItem.OnBorderThickness; }
            set
            {
                _valueLabelItem.OnBorderThickness = value;
                OnPropertyChanged(nameof(OnBorderThickness));
            }
        }

        public double OffBorderThickness
        {
            get { return _valueLabelItem.OffBorderThickness; }
            set
            {
                _valueLabelItem.OffBorderThickness = value;
                OnPropertyChanged(nameof(OffBorderThickness));
            }
        }

        public override bool BorderAttentionPropertyAvailable => true;

        public override bool CanAlarm
        {
            get
            {
                return true;
            }
        }

        public ValueBorderLabelViewModel(ValueBorderLabelItem valueLabelItem) : base(valueLabelItem)
        {
            // Fails fast on a null item, before anything below reads item properties through the
            // wrappers.
            _valueLabelItem = valueLabelItem ?? throw new ArgumentNullException("ValueBorderLabelViewModel argument valueLabelItem is null.");

            // Built from the stored source. Later source changes flow back to the item through the
            // callback.
            BorderColorBinding = new TagBindingViewModel(BorderColorSource).Subscribe(
                source => 
                    BorderColorSource = source);

            // Outside the viewer the alarm border is turned on at construction. In the viewer,
            // EachPulseAction decides each pulse whether it is shown.
            if (!UsedInViewer) ShowAlarmBorder = true;

            // Starts in the Off style until a reading or the test switch says otherwise.
            CurrentBorderColor = OffBorderColor;
            CurrentBorderThickness = OffBorderThickness;

            // Registers the border read binding only when running in the viewer with a source set.
            // The handler is attached right after the binding is added.
            if (UsedInViewer && !BorderColorBinding.IsNotSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(BorderColorBinding.CurrentBinding);
                BorderColorBinding.ValueReaded += BorderColorBindingReadedHandler;
            }
        }

        /// <summary>
        /// Base reset first, then the value goes to zero and the border returns to the Off style.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            Value = 0;

            CurrentBorderColor = OffBorderColor;
            CurrentBorderThickness = OffBorderThickness;
        }

        /// <summary>
        /// Wraps a copy of the item in a new view model. The constructor runs again, so in the
        /// viewer the border binding is registered for the copy too.
        /// </summary>
        public override BaseFormItemViewModel Copy()
        {
            return new ValueBorderLabelViewModel(_valueLabelItem.Copy() as ValueBorderLabelItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // The new item is placed in the directory of the form file.
            return ModelFormItem.New<ValueBorderLabelItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _valueLabelItem.ItemName;
        }

        /// <summary>
        /// With AttentionValue set, the alarm border follows Blink, so it flashes as Blink changes
        /// between pulses. Otherwise it is shown exactly while HasAlarm is true.
        /// </summary>
        public override void EachPulseAction(ElapsedEventArgs e)
        {
            base.EachPulseAction(e);

            if (AttentionValue)
            {
                if (Blink)
                    ShowAlarmBorder = true;
                else
                    ShowAlarmBorder = false;
            }
            else
                ShowAlarmBorder = HasAlarm;
        }

        /// <summary>
        /// The reading is classified and passed to alarm generation before ItemState changes, so
        /// GenerateAlarmItem runs while ItemState still holds the previous state. ItemState is then
        /// set before Value, so the ValueString notification raised by the Value setter formats
        /// against the new state.
        /// </summary>
        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            double value = args.ToDouble();
            State state = Processing(value);
            GenerateAlarmItem(args.Value, args.Ticks, state);

            ItemState = state;
            Value = value;
        }

        /// <summary>
        /// Only an integer reading of 1 selects the On style. 0, 2 or any other value selects Off.
        /// </summary>
        void BorderColorBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            if (args.ToInt() == 1)
            {
                CurrentBorderColor = OnBorderColor;
                CurrentBorderThickness = OnBorderThickness;
                return;
            }

            CurrentBorderColor = OffBorderColor;
            CurrentBorderThickness = OffBorderThickness;
        }

        /// <summary>
        /// Enabled only for the parameter string "SetpointsFormName", and only when that property
        /// is non-empty and names a key in SharedForms.FormsDictionary. Any other parameter,
        /// including null, gives false.
        /// </summary>
        protected override bool CanExecuteTransitionToFormCommand(object parameter)
        {
            var formName = parameter as string;
            if (formName != null)
            {
                if (formName.Equals(nameof(SetpointsFormName)))
                {
                    if (string.IsNullOrEmpty(SetpointsFormName)) return false;
                    return SharedForms.FormsDictionary.ContainsKey(SetpointsFormName);
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same parameter match as CanExecute, but only checks for an empty name before
        /// raising the transition event on the item's events bus.
        /// </summary>
        protected override void ExecuteTransitionToFormCommand(object parameter)
        {
            var formName = parameter as string;
            if (formName != null)
            {
                if (formName.Equals(nameof(SetpointsFormName)))
                {
                    if (string.IsNullOrEmpty(SetpointsFormName)) return;
                    _modelStateItem.EventsBus.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(SetpointsFormName));
                    return;
                }
            }
        }

        /// <summary>
        /// In the viewer, moving the mouse with the left button held starts a copy drag of the
        /// item's trend data, and does nothing if there is none. In the editor the base mouse
        /// handling runs instead.
        /// </summary>
        protected override void ExecuteMouseMoveCommand(object parameter)
        {
            if (UsedInViewer)
            {
                if (parameter is MouseEventArgs arg)
                {
                    if (arg.LeftButton == MouseButtonState.Pressed)
                    {
                        Pcs7Trend data = GetTrendItem();
                        if (data == null) return;
                        DragDrop.DoDragDrop(arg.Source as DependencyObject, data, DragDropEffects.Copy);
                    }
                }
            }
            else
            {
                base.ExecuteMouseMoveCommand(parameter);
            }
        }
    }
}
