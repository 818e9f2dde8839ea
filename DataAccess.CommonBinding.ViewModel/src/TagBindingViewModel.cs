/*
 * Presents one TagBinding to a view through a source string. Assigning Source resolves a binding,
 * and ReplaceBinding moves event subscriptions to it and rebuilds Scale and Limits over the
 * binding's own objects. When no binding is present, Value, Ticks and SetClampValue fall back to
 * locally held data. With a binding, reads come from it and writes go through the static
 * WriteValue delegate. The three static delegates are shared by every instance; the host must
 * assign them, or the get-binding, write and check paths quietly do nothing. Read events from the
 * binding are re-raised, announced as property changes and forwarded to an optional cascade view
 * model.
 */
using DataAccess.CommonBinding.Extensions;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.CustomEventArgs;

namespace DataAccess.CommonBinding.ViewModel
{
    public class TagBindingViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed unchanged in CheckSourceAssets to the check delegate.
        /// </summary>
        private const int CheckSourceTimeout = 5000;
        private TagBinding _currentBinding;
        private ValueScaleViewModel _scale;
        private AlarmLimitsViewModel _limits;
        /// <summary>
        /// Keeps CanCheckSource false while a check is awaiting, so a second check cannot start on
        /// top of it.
        /// </summary>
        private bool _checkInProgress;
        /// <summary>
        /// Holds one callback only; each call to Subscribe replaces the previous one.
        /// </summary>
        private Action<string> _onSourceChanged;
        /// <summary>
        /// Used only while no binding is present; once a binding is attached, Value ignores it.
        /// </summary>
        private IComparable _clampValue;
        private bool _isEnabledClampLimits;
        private bool _isEnabledClampScale;
        /// <summary>
        /// Receives every value this instance reads; it is assigned only through SetCascade.
        /// </summary>
        protected TagBindingViewModel _cascadeBinding;

        public static Func<TagBinding> GetSourceBinding { get; set; }

        public static Action<TagBinding, IComparable> WriteValue { get; set; }

        public static Func<CheckSourceAssets, Task<bool>> CheckDataAccessSourceRequestAsync { get; set; }

        public bool IsEnabledClampLimits
        {
            get => _isEnabledClampLimits;
            // Enabling creates default limits when none exist. Disabling does not remove existing
            // limits. Because the Limits setter calls Assign, the new limits also become the
            // current binding's limits if that binding had none.
            set
            {
                _isEnabledClampLimits = value;
                if (_isEnabledClampLimits && Limits == null)
                    Limits = AlarmLimitsViewModel.Clamp;
            }
        }

        public bool IsEnabledClampScale
        {
            get => _isEnabledClampScale;
            set
            {
                _isEnabledClampScale = value;
                if (_isEnabledClampScale && Scale == null)
                    Scale = ValueScaleViewModel.Clamp;
            }
        }

        public event EventHandler<ValueReadedEventArgs> ValueReaded;

        public event EventHandler<FailedReadedEventArgs> FailedReaded;

        /// <summary>
        /// Derived from the string itself, so a source can be set while no binding is attached;
        /// IsChecked reports whether a binding is present.
        /// </summary>
        public bool IsSet => _source.Exists();

        public bool IsNotSet => _source.Nothing();

        public bool IsChecked => _currentBinding != null;

        public bool IsNotChecked => _currentBinding == null;

        public ICommand GetBindingCommand { get; set; }

        public ICommand ResetBindingCommand { get; set; }

        public ICommand CheckSourceCommand { get; set; }

        public ICommand AddSourceCommand { get; set; }

        private string _source = string.Empty;

        public string Source
        {
            get => _source;
            set
            {
                // Assigning the same string again does nothing, so neither the callback nor the
                // binding lookup runs again.
                if (_source != value)
                {
                    _source = value;
                    // The callback runs before the binding is replaced, so during the callback
                    // CurrentBinding still refers to the old binding.
                    _onSourceChanged?.Invoke(_source);
                    ReplaceBinding(_source.GetBinding());
                    // An empty property name notifies that all properties changed, which covers
                    // the Is* flags, Value, Ticks, Scale and Limits together.
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public virtual IComparable Value
        {
            get => _currentBinding == null ? _clampValue : _currentBinding.Value;
            set
            {
                // A bound write goes only through the delegate and raises no notification here;
                // the view updates when the binding later reports a read. If WriteValue is
                // unassigned, the write is dropped.
                if (_currentBinding != null)
                    WriteValue?.Invoke(_currentBinding, value);
                else
                {
                    _clampValue = value;
                    OnPropertyChanged(nameof(Value));
                }
            }
        }

        public long? Ticks
        {
            // Without a binding, every read returns the current local time, so the value changes
            // on each access.
            get => _currentBinding == null ? DateTime.Now.Ticks : _currentBinding.Ticks;
        }

        public AlarmLimitsViewModel Limits
        {
            get => _limits;
            private set
            {
                // This fallback is not passed to Assign, so the binding keeps having no limits.
                if (value == null && IsEnabledClampLimits)
                    _limits = AlarmLimitsViewModel.Clamp;
                else
                {
                    _limits = value;
                    // Attaches the new limits to the binding only if that binding has none.
                    _limits?.Assign(_currentBinding);
                }

                OnPropertyChanged(nameof(Limits));
            }
        }

        public ValueScaleViewModel Scale
        {
            get => _scale;
            private set
            {
                if (value == null && IsEnabledClampScale)
                    _scale = ValueScaleViewModel.Clamp;
                else
                {
                    _scale = value;
                    _scale?.Assign(_currentBinding);
                }

                OnPropertyChanged(nameof(Scale));
            }
        }

        public TagBinding CurrentBinding => _currentBinding;

        public bool NotifyOnlyByChanged
        {
            get
            {
                // With no binding, the getter reports true and the setter below ignores the value.
                if (_currentBinding == null)
                    return true;

                return _currentBinding.NotifyOnlyByChanged;
            }
            set
            {
                if (_currentBinding != null)
                {
                    _currentBinding.NotifyOnlyByChanged = value;
                    OnPropertyChanged(nameof(NotifyOnlyByChanged));
                }
            }
        }

        /// <summary>
        /// Because _source already starts as an empty string, the Source assignment in the
        /// constructor is a no-op here, and the instance stays unbound.
        /// </summary>
        public static TagBindingViewModel Empty => new TagBindingViewModel(string.Empty);

        public TagBindingViewModel(string source)
        {
            // Source is assigned before any Subscribe call or clamp flag can be set, so the
            // constructor never invokes a callback and never adds default scale or limits.
            Source = source;
            GetBindingCommand = new ViewCommand(ExecuteGetBindingCommand, CanExecuteGetBindingCommand);
            ResetBindingCommand = new ViewCommand(ExecuteResetBindingCommand, CanExecuteResetBindingCommand);
            CheckSourceCommand = new ViewCommand(CheckSourceAsync, CanCheckSource);
            AddSourceCommand = new ViewCommand(AddSource, CanAddSource);
        }

        public TagBindingViewModel Copy()
        {
            // Only the source string carries over; clamp flags, the clamp value, the callback and
            // the cascade do not.
            return new TagBindingViewModel(_source);
        }

        public double ToDouble()
        {
            return TagBinding.ToDouble(Value);
        }

        public int ToInt()
        {
            return TagBinding.ToInt(Value);
        }

        /// <summary>
        /// Returns this so that it can be chained after construction; the callback is not invoked
        /// for the current source.
        /// </summary>
        public TagBindingViewModel Subscribe(Action<string> onSourceChanged)
        {
            _onSourceChanged = onSourceChanged;
            return this;
        }

        private void ReplaceBinding(TagBinding newBinding)
        {
            // Unsubscribing first stops the old binding from raising reads into this instance
            // after the swap.
            if (_currentBinding != null)
            {
                _currentBinding.ValueReaded -= ValueReadedHandler;
                _currentBinding.FailedReaded -= FailedReadedHandler;
            }

            _currentBinding = newBinding;
            if (_currentBinding != null)
            {
                _currentBinding.ValueReaded += ValueReadedHandler;
                _currentBinding.FailedReaded += FailedReadedHandler;

                // Defaults are written onto the binding object itself, so any other holder of the
                // same binding sees them.
                if (_currentBinding.Scale == null && IsEnabledClampScale)
                    _currentBinding.Scale = new ValueScale();

                if (_currentBinding.Scale != null)
                    Scale = new ValueScaleViewModel(_currentBinding.Scale);
                else
                    Scale = null;

                if (_currentBinding.Limits == null && IsEnabledClampLimits)
                    _currentBinding.Limits = new AlarmLimits();
                if (_currentBinding.Limits != null)
                    Limits = new AlarmLimitsViewModel(_currentBinding.Limits);
                else
                    Limits = null;
            }
            else
            {
                Scale = null;
                Limits = null;
            }
        }

        /// <summary>
        /// Unlike the Value setter, a bound write assigns the binding directly and does not go
        /// through WriteValue; unbound, no notification is raised.
        /// </summary>
        public virtual void SetClampValue(IComparable clampValue)
        {
            if (_currentBinding != null)
            {
                _currentBinding.Value = clampValue;
                return;
            }

            _clampValue = clampValue;
        }

        public void SetCascade(TagBindingViewModel cascadeBinding)
        {
            _cascadeBinding = cascadeBinding;
            // Gives the cascade its own copy of this Scale, so later edits on either side stay
            // separate. Both cascadeBinding and Scale must be non-null.
            _cascadeBinding.Scale = ValueScaleViewModel.CopyFrom(Scale);
        }

        #region ExecuteGetBindingCommand

        private bool CanExecuteGetBindingCommand(object parameter)
        {
            return true;
        }

        private void ExecuteGetBindingCommand(object parameter)
        {
            if (GetSourceBinding != null)
            {
                var binding = GetSourceBinding();
                if (binding != null)
                {
                    // The source is registered with the factory before Source is assigned, so that
                    // the lookup done by the Source setter can find it.
                    TagBindingFactory.Add(binding.Source);

                    if (binding.Scale == null && IsEnabledClampScale)
                        binding.Scale = new ValueScale();
                    if (binding.Limits == null && IsEnabledClampLimits)
                        binding.Limits = new AlarmLimits();
                    // If the returned source equals the current one, the setter does nothing, and
                    // any scale or limits just added are not rebuilt into view models.
                    Source = binding.Source;
                }
            }
        }

        #endregion ExecuteGetBindingCommand

        #region ExecuteResetBindingCommand

        private bool CanExecuteResetBindingCommand(object parameter)
        {
            return !IsNotSet;
        }

        private void ExecuteResetBindingCommand(object parameter)
        {
            Source = string.Empty;
        }

        #endregion ExecuteResetBindingCommand

        #region CheckSourceCommand

        private bool CanCheckSource(object parameter)
        {
            return IsSet && IsNotChecked && !_checkInProgress;
        }

        /// <summary>
        /// Being async void, a caller cannot await it; any exception from the request is swallowed,
        /// and a false or missing result leaves the instance unbound.
        /// </summary>
        private async void CheckSourceAsync(object parameter)
        {
            _checkInProgress = true;
            var assets = new CheckSourceAssets
            {
                Source = Source,
                Timeout = CheckSourceTimeout
            };

            try
            {
                var request = CheckDataAccessSourceRequestAsync?.Invoke(assets);
                // A null request, which happens when no delegate is assigned, counts as a failed
                // check.
                var result = request != null && await request;
                if (result)
                {
                    ReplaceBinding(TagBindingFactory.GetOrAdd(Source));
                    OnPropertyChanged(string.Empty);
                }
            }
            catch (Exception)
            {
            }

            // Reset after both success and failure, which allows another check.
            _checkInProgress = false;
        }

        #endregion CheckSourceCommand

        #region AddSourceCommand

        private bool CanAddSource(object parameter)
        {
            return IsSet && IsNotChecked;
        }

        private void AddSource(object parameter)
        {
            // Binds without any availability check, in contrast to CheckSourceAsync.
            ReplaceBinding(TagBindingFactory.GetOrAdd(Source));
            OnPropertyChanged(string.Empty);
        }

        #endregion AddSourceCommand

        #region TagBinding Events

        protected virtual void ValueReadedHandler(object sender, ValueReadedEventArgs e)
        {
            // Order: listeners first, then view notifications, and last the cascade, which
            // receives the value as read after the event.
            OnValueReaded(sender, e);
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(Ticks));

            if (_cascadeBinding != null)
                _cascadeBinding.Value = Value;
        }

        private void FailedReadedHandler(object sender, FailedReadedEventArgs e)
        {
            FailedReaded?.Invoke(sender, e);
        }

        protected void OnValueReaded(object sender, ValueReadedEventArgs e)
        {
            ValueReaded?.Invoke(sender, e);
        }

        #endregion TagBinding Events

        #region Extensions

        public string ToEUFormattedString()
        {
            // Returns an empty string when either the source or the binding is missing.
            if (IsSet && CurrentBinding != null)
                return CurrentBinding.ToEUFormattedString();

            return string.Empty;
        }

        public string ToEUFormattedString(IComparable value)
        {
            if (IsSet && CurrentBinding != null && value != null)
                return CurrentBinding.ToEUFormattedString(value);
            return string.Empty;
        }

        public string GetPointId()
        {
            // Parsed from the source string alone, so it works even when no binding is attached.
            return TagBinding.GetPointId(Source);
        }

        public string GetParameter()
        {
            return TagBinding.GetParameter(Source);
        }

        #endregion Extensions
    }
}
