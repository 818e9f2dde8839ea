/*
 * Abstract base for panels that edit one numeric value tied to a tag binding. Value starts from
 * the binding's current reading when the binding is set, and typed text passes through
 * InputValueCorrector before it becomes Value. Cancel unpins the panel and clears only the
 * faceplate's ChangeValue slot; subclasses decide what Apply does, and ExtendedProcessing is a
 * hook they may call with the applied number.
 */
using System;
using System.Globalization;
using DataAccess.CommonBinding.ViewModel;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Панель ввода величины для привязки.
    /// </summary>
    public abstract class ChangeValueViewModel : CommandBaseViewModel
    {
        private double _value;

        public string Header { get; }

        public TagBindingViewModel ValueChangedBinding { get; }

        public Action<double> ExtendedProcessing { get; set; }

        public double Value
        {
            get => _value;
            set => SetValue(ref _value, value);
        }

        protected ChangeValueViewModel(string header, TagBindingViewModel valueChangedBinding, BaseControlProcessViewModel faceplate)
            : base(faceplate)
        {
            Header = header;
            ValueChangedBinding = valueChangedBinding;
            if (valueChangedBinding != null && valueChangedBinding.IsSet)
            {
                // If the binding cannot yet convert to a number, the exception is swallowed and
                // Value stays 0.
                try { _value = valueChangedBinding.ToDouble(); }
                catch { /* значение ещё не прочитано */ }
            }
        }

        /// <summary>
        /// Приводит введённый текст к числу в пределах шкалы привязки.
        /// </summary>
        public string InputValueCorrector(string text)
        {
            // Commas become dots, so "12,5" parses as 12.5 under the invariant culture; null or
            // unparsable text falls back to the current Value.
            if (!double.TryParse(text?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                value = Value;
            var scale = ValueChangedBinding?.Scale;
            // Clamps only for a real range: with Minimum 0 and Maximum 100, 150 becomes 100; a
            // null scale or Maximum <= Minimum keeps the parsed value.
            if (scale != null && scale.Maximum > scale.Minimum)
                value = Math.Min(Math.Max(value, scale.Minimum), scale.Maximum);
            Value = value;
            // The corrected number goes back to the input box formatted in the current culture.
            return value.ToString(CultureInfo.CurrentCulture);
        }

        protected override void ExecuteCancelCommand()
        {
            Pinned = false;
            _faceplate.ChangeValue = null;
        }
    }
}
