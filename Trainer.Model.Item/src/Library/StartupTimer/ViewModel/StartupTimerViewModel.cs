/*
 * Stopwatch element controlled by a tag. Its appearance properties read and write StartupTimerItem
 * directly. In the viewer, with a control binding set, reads of the control value reset (0), start
 * (1) or pause (2) the timer. The OneSecondPulseTimer's Elapsed event then recomputes the elapsed
 * time from the start time plus the time accumulated before the last pause. When an elapsed-time
 * binding is set, each update is written to it in seconds. Elsewhere the element just shows the
 * demo value. Both handlers share one lock, because System.Timers.Timer raises Elapsed on
 * thread-pool threads while values are read through a separate event.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.FontOptions;
using Shared.TimePicker;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.StartupTimer.ViewModel
{
    public sealed class StartupTimerViewModel : FormItemViewModel
    {
        #region "Properties"

        private readonly StartupTimerItem _startupTimer;

        /// <summary>
        /// Time from earlier run periods, kept across a pause and added to the current run.
        /// </summary>
        private TimeSpan _cumulativeTimeElapsed = TimeSpan.Zero;

        private TimeSpan _timeElapsed = TimeSpan.Zero;

        /// <summary>
        /// Wall-clock time of the last start command (value 1).
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;

        /// <summary>
        /// True after a start until a reset or a pause; pulses are ignored while false.
        /// </summary>
        private bool _started;

        public TimeSpan TimeElapsed
        {
            get => _timeElapsed;
            set
            {
                _timeElapsed = value;

                OnPropertyChanged();
            }
        }

        public TagBindingViewModel ControlBinding { get; set; }

        public TagBindingViewModel TimeElapsedBinding { get; set; }

        public string ControlSource
        {
            get => _startupTimer.ControlSource;
            set
            {
                _startupTimer.ControlSource = value;
                OnPropertyChanged();
            }
        }

        public string TimeElapsedSource
        {
            get => _startupTimer.TimeElapsedSource;
            set
            {
                _startupTimer.TimeElapsedSource = value;
                OnPropertyChanged();
            }
        }

        public TimeSpan TimeElapsedDemo
        {
            // Stored in the model as ticks: 90 seconds is kept as 900,000,000.
            get => TimeSpan.FromTicks(_startupTimer.TimeElapsedDemo);
            set
            {
                _startupTimer.TimeElapsedDemo = value.Ticks;

                OnPropertyChanged();

                // Changing the demo value also changes what is displayed.
                TimeElapsed = value;
            }
        }

        public TimePickerFormats TimeElapsedFormat
        {
            get => _startupTimer.TimeElapsedFormat;
            set
            {
                _startupTimer.TimeElapsedFormat = value;
                OnPropertyChanged();
            }
        }

        public Color TimeElapsedColor
        {
            get => _startupTimer.TimeElapsedColor;
            set
            {
                _startupTimer.TimeElapsedColor = value;
                OnPropertyChanged();
            }
        }

        public Color BackgroundColor
        {
            get => _startupTimer.BackgroundColor;
            set
            {
                _startupTimer.BackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color BorderColor
        {
            get => _startupTimer.BorderColor;
            set 
            { 
                _startupTimer.BorderColor = value; 
                OnPropertyChanged();
            }
        }

        public double BorderThickness
        {
            get => _startupTimer.BorderThickness;
            set
            {
                _startupTimer.BorderThickness = value;
                OnPropertyChanged();
            }
        }

        public FontFamily FontFamilyName
        {
            // A new FontFamily is built from the stored name on every read.
            get => new(_startupTimer.FontFamilyName);
            set 
            { 
                _startupTimer.FontFamilyName = value.ToString();
                OnPropertyChanged();
            }
        }

        public double FontSize
        {
            get => _startupTimer.FontSize;
            set
            {
                _startupTimer.FontSize = value;
                OnPropertyChanged();
            }
        }

        public FontWeight TextFontWeight
        {
            get => FontHelper.GetFontWeight(_startupTimer.TextFontWeight);
            set
            {
                // The model stores weight and style as strings, which FontHelper converts back on
                // read.
                _startupTimer.TextFontWeight = value.ToString();
                OnPropertyChanged();
            }
        }

        public FontStyle TextFontStyle
        {
            get => FontHelper.GetFontStyle(_startupTimer.TextFontStyle);
            set
            {
                _startupTimer.TextFontStyle = value.ToString();
                OnPropertyChanged();
            }
        }

        #endregion

        /// <exception cref="ArgumentNullException">StartupTimerViewModel argument startupTimer is null.</exception>
        public StartupTimerViewModel(StartupTimerItem startupTimer) : base(startupTimer)
        {
            _startupTimer = startupTimer ?? throw new ArgumentNullException("StartupTimerViewModel argument startupTimer is null.");

            // Shows the demo value at first; in the viewer with a control binding it is reset to
            // zero below.
            TimeElapsed = TimeElapsedDemo;

            // When the user picks another tag, the new source is written back to the model.
            ControlBinding = new TagBindingViewModel(ControlSource).Subscribe(source =>
            {
                ControlSource = source;
            });

            TimeElapsedBinding = new TagBindingViewModel(TimeElapsedSource).Subscribe(source =>
            {
                TimeElapsedSource = source;
            });

            if (UsedInViewer)
            {
                if (ControlBinding.IsSet)
                {
                    TimeElapsed = TimeSpan.Zero;

                    // The control tag is registered for reading, and its values arrive through
                    // ControlBindingReadedHandler.
                    ServiceContext.DataAccessProvider.AddReadBinding(ControlBinding.CurrentBinding);

                    ControlBinding.ValueReaded += ControlBindingReadedHandler;
                }

                if (TimeElapsedBinding.IsSet)
                {
                    // The elapsed tag is only written, never read.
                    ServiceContext.DataAccessProvider.AddWriteBinding(TimeElapsedBinding.CurrentBinding);
                }
            }

            if (UsedInViewer && ControlBinding.IsSet)
            {
                // A weak handler, so the shared timer does not keep this view model alive; pulses
                // are subscribed only when a control tag can start the timer.
                WeakEventManager<System.Timers.Timer, System.Timers.ElapsedEventArgs>.AddHandler(OneSecondPulseTimer, "Elapsed", OneSecondPulseTimerHandler);
            }
        }

        private void WriteTimeElapsedToServer()
        {
            if (TimeElapsedBinding.IsNotSet) return;

            // Writes total seconds as a double: 1 minute 30.5 seconds is written as 90.5.
            ServiceContext.DataAccessProvider.Write(TimeElapsedBinding.CurrentBinding, TimeElapsed.TotalSeconds);
        }

        public override BaseFormItemViewModel Copy()
        {
            return new StartupTimerViewModel(_startupTimer.Copy() as StartupTimerItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return New<StartupTimerItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _startupTimer.ItemName;
        }

        private readonly object _lockObject = new();

        private void OneSecondPulseTimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (_lockObject)
            {
                // Pulses are skipped while stopped, and also when their signal time is not later
                // than the start time.
                if (_started && e.SignalTime > _startTime)
                {
                    // For example, after a pause at 40 s the cumulative time is 40 s; a restart at
                    // time T and a pulse at T+15 s give 55 s.
                    TimeElapsed = e.SignalTime - _startTime + _cumulativeTimeElapsed;

                    WriteTimeElapsedToServer();
                }
            }
        }

        private void ControlBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // Values other than 0, 1 and 2 fall through the switch and change nothing.
            int intCurrentValue = args.ToInt();

            lock (_lockObject)
            {
                switch (intCurrentValue)
                {
                    case 0:
                        // Reset: stops the timer, clears both the shown and the accumulated time,
                        // and writes 0 to the tag.
                        _started = false;

                        TimeElapsed = TimeSpan.Zero;

                        _cumulativeTimeElapsed = TimeSpan.Zero;

                        WriteTimeElapsedToServer();

                        break;

                    case 1:

                        // Start: only the start time is recorded, so accumulated time carries
                        // over; a repeated 1 while running moves the start to now and restarts the
                        // count from the accumulated value.
                        _startTime = DateTime.Now;

                        _started = true;

                        break;

                    case 2:

                        _started = false;

                        // Pause: the value shown at the last pulse becomes the base for the next
                        // run.
                        _cumulativeTimeElapsed = TimeElapsed;

                        WriteTimeElapsedToServer();

                        break;
                }
            }
        }
    }
}
