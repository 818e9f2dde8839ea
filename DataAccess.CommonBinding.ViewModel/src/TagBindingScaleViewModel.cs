/*
 * Maps a bound value between a fixed source range (SourceScaleMinimum to SourceScaleMaximum, 0 to
 * 100 by default) and the range of the display Scale. Reads convert from the source range to the
 * Scale range, while writes and clamp values convert the other way before reaching the base class.
 * The read handler re-raises events and feeds the cascade with the converted value rather than the
 * raw one. Scale must be non-null before Value, SetClampValue or a read event is used, because all
 * three dereference it.
 */
using System;
using Trainer.CustomEventArgs;

namespace DataAccess.CommonBinding.ViewModel
{
    public sealed class TagBindingScaleViewModel : TagBindingViewModel
    {
        public override IComparable Value
        {
            get
            {
                // The argument order runs source range first and Scale range second; the setter
                // below passes the same ranges in the reverse order.
                return ValueScale.ToScale(TagBinding.ToDouble(base.Value), SourceScaleMinimum, SourceScaleMaximum, Scale.Minimum, Scale.Maximum);
            }

            set
            {
                // Converting back before storing means the base class and the binding only ever
                // hold values in the source range.
                base.Value = ValueScale.ToScale(TagBinding.ToDouble(value), Scale.Minimum, Scale.Maximum, SourceScaleMinimum, SourceScaleMaximum);
            }
        }

        public double SourceScaleMaximum { get; set; }

        public double SourceScaleMinimum { get; set; }

        public TagBindingScaleViewModel(string source) : base(source)
        {
            SourceScaleMinimum = 0;
            SourceScaleMaximum = 100;
        }

        /// <summary>
        /// Applies the same conversion as the Value setter, so a clamp value is given in display
        /// units and stored in source units.
        /// </summary>
        public override void SetClampValue(IComparable clampValue)
        {
            var convertedValue = ValueScale.ToScale(TagBinding.ToDouble(clampValue), Scale.Minimum, Scale.Maximum, SourceScaleMinimum, SourceScaleMaximum);
            base.SetClampValue(convertedValue);
        }

        protected override void ValueReadedHandler(object sender, ValueReadedEventArgs e)
        {
            // The original event arguments carry the unconverted value, so a new instance keeps
            // the source and the ticks but substitutes the scaled Value.
            OnValueReaded(sender, new ValueReadedEventArgs(e.Source, Value, e.Ticks));
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(Ticks));

            // Forwards the scaled value, so the cascade receives display units.
            if (_cascadeBinding != null)
                _cascadeBinding.Value = Value;
        }
    }
}
