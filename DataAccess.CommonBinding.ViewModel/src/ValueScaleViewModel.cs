/*
 * Wraps a ValueScale object (range, measure unit and format) as bindable properties whose setters
 * write straight through to it and notify under their own name. Like the limits view model, it
 * shares the wrapped instance: Assign can give that same object to a TagBinding. CopyFrom breaks
 * the sharing by building a separate ValueScale. Clamp creates a new default scale on each read.
 */
using Shared.MvvmHelpers;
using System;

namespace DataAccess.CommonBinding.ViewModel
{
    public sealed class ValueScaleViewModel : ViewModelBase
    {
        private readonly ValueScale _valueScale;

        public static ValueScaleViewModel Clamp => new ValueScaleViewModel(new ValueScale());

        /// <summary>
        /// Minimum and Maximum are stored without checking that Minimum is below Maximum.
        /// </summary>
        public double Maximum
        {
            get => _valueScale.Maximum;
            set
            {
                _valueScale.Maximum = value;
                OnPropertyChanged(nameof(Maximum));
            }
        }

        public double Minimum
        {
            get => _valueScale.Minimum;
            set
            {
                _valueScale.Minimum = value;
                OnPropertyChanged(nameof(Minimum));
            }
        }

        /// <summary>
        /// Computed on each read and never notified; for example, Minimum 0 and Maximum 200 give
        /// 2.0, and equal bounds give 0.
        /// </summary>
        public double OnePercentScale { get => (Maximum - Minimum) / 100.0; }

        public string MeasureUnit
        {
            get => _valueScale.MeasureUnit;
            set
            {
                _valueScale.MeasureUnit = value;
                OnPropertyChanged(nameof(MeasureUnit));
            }
        }

        public string Format
        {
            get => _valueScale.Format;
            set
            {
                _valueScale.Format = value;
                OnPropertyChanged(nameof(Format));
            }
        }

        public ValueScaleViewModel(ValueScale valueScale)
        {
            _valueScale = valueScale ?? throw new ArgumentNullException($"{nameof(ValueScaleViewModel)} argument valueScale is null.");
        }

        /// <summary>
        /// Copies the four values into a new ValueScale, so the result shares nothing with its
        /// source; a null argument fails on the first property read.
        /// </summary>
        public static ValueScaleViewModel CopyFrom(ValueScaleViewModel valueScale)
        {
            return new ValueScaleViewModel(new ValueScale
            {
                Format = valueScale.Format,
                MeasureUnit = valueScale.MeasureUnit,
                Maximum = valueScale.Maximum,
                Minimum = valueScale.Minimum
            });
        }

        public void Assign(TagBinding binding)
        {
            // Attaches this scale only to a binding that has none, leaving an existing scale in
            // place; a null binding is ignored.
            if (binding != null && binding.Scale == null)
                binding.Scale = _valueScale;
        }
    }
}
