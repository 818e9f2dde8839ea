/*
 * Wraps an AlarmLimits object and exposes its four thresholds, their enable flags and its
 * hysteresis settings as bindable properties. Each setter writes straight through to the wrapped
 * object and then raises a change notification for that one property name, even if the value did
 * not change. The wrapped instance is shared, not copied: Assign can hand that same object to a
 * TagBinding, so later edits made through this view model also change that binding's limits. Clamp
 * builds a new view model over a default AlarmLimits every time it is read, so two reads never
 * share state.
 */
using System;
using Shared.MvvmHelpers;

namespace DataAccess.CommonBinding.ViewModel
{
    public sealed class AlarmLimitsViewModel : ViewModelBase
    {
        /// <summary>
        /// The only store of state; every property reads and writes this object, so whoever else
        /// holds a reference to it sees each change.
        /// </summary>
        private readonly AlarmLimits _alarmLimits;

        /// <summary>
        /// A property, not a cached field: each access allocates a new AlarmLimits, so callers can
        /// keep and edit the result without affecting other instances.
        /// </summary>
        public static AlarmLimitsViewModel Clamp => new AlarmLimitsViewModel(new AlarmLimits());

        /// <summary>
        /// The threshold setters do not check the order HiHi &gt;= Hi &gt;= Lo &gt;= LoLo or any
        /// enable flag; any double is stored as given.
        /// </summary>
        public double HiHi
        {
            get => _alarmLimits.HiHi;
            set
            {
                _alarmLimits.HiHi = value;
                OnPropertyChanged(nameof(HiHi));
            }
        }

        public double Hi
        {
            get => _alarmLimits.Hi;
            set
            {
                _alarmLimits.Hi = value;
                OnPropertyChanged(nameof(Hi));
            }
        }

        public double Lo
        {
            get => _alarmLimits.Lo;
            set
            {
                _alarmLimits.Lo = value;
                OnPropertyChanged(nameof(Lo));
            }
        }

        public double LoLo
        {
            get => _alarmLimits.LoLo;
            set
            {
                _alarmLimits.LoLo = value;
                OnPropertyChanged(nameof(LoLo));
            }
        }

        public bool HiHiEnabled
        {
            get => _alarmLimits.HiHiEnabled;
            set
            {
                _alarmLimits.HiHiEnabled = value;
                OnPropertyChanged(nameof(HiHiEnabled));
            }
        }

        public bool HiEnabled
        {
            get => _alarmLimits.HiEnabled;
            set
            {
                _alarmLimits.HiEnabled = value;
                OnPropertyChanged(nameof(HiEnabled));
            }
        }

        public bool LoEnabled
        {
            get => _alarmLimits.LoEnabled;
            set
            {
                _alarmLimits.LoEnabled = value;
                OnPropertyChanged(nameof(LoEnabled));
            }
        }

        public bool LoLoEnabled
        {
            get => _alarmLimits.LoLoEnabled;
            set
            {
                _alarmLimits.LoLoEnabled = value;
                OnPropertyChanged(nameof(LoLoEnabled));
            }
        }

        public bool HisteresisEnabled
        {
            get => _alarmLimits.HisteresisEnabled;
            set
            {
                _alarmLimits.HisteresisEnabled = value;
                OnPropertyChanged(nameof(HisteresisEnabled));
            }
        }

        /// <summary>
        /// Stored whether or not HisteresisEnabled is set; the flag and the amount are independent
        /// fields.
        /// </summary>
        public double Histeresis
        {
            get => _alarmLimits.Histeresis;
            set
            {
                _alarmLimits.Histeresis = value;
                OnPropertyChanged(nameof(Histeresis));
            }
        }

        public AlarmLimitsViewModel(AlarmLimits alarmLimits)
        {
            // A null argument is rejected here, which is what lets every property dereference the
            // wrapped object without a check.
            _alarmLimits = alarmLimits ?? throw new ArgumentNullException($"{nameof(AlarmLimitsViewModel)} argument alarmLimits is null.");
        }

        /// <summary>
        /// Attaches the wrapped limits only to a binding that has none, so limits already on a
        /// binding are never replaced; a null binding is ignored. After this call, the binding and
        /// this view model share one AlarmLimits object.
        /// </summary>
        public void Assign(TagBinding binding)
        {
            if (binding != null && binding.Limits == null)
                binding.Limits = _alarmLimits;
        }
    }
}
