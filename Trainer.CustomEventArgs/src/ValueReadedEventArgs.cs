/*
 * Immutable event data with a source, an untyped value and a tick count, plus converters that
 * never throw: strings are parsed, anything else goes through Convert.
 */
namespace Trainer.CustomEventArgs
{
    using System;

    public sealed class ValueReadedEventArgs : EventArgs
    {
        /// <summary>
        /// A real value of -1 cannot be told apart from a failed conversion.
        /// </summary>
        private const int ToIntFailCode = -1;

        public string Source { get; }

        public object Value { get; }

        public long Ticks { get; }

        public ValueReadedEventArgs(string source, object value, long ticks)
        {
            Source = source;
            Value = value;
            Ticks = ticks;
        }

        public double ToDouble()
        {
            double result = double.NaN;
            if (Value is string)
            {
                // TryParse sets result to 0 on failure, so NaN must be restored.
                if (!double.TryParse((string)Value, out result))
                    result = double.NaN;
                return result;
            }
            try
            {
                // Null converts to 0, not NaN; unconvertible types are swallowed, leaving NaN.
                result = Convert.ToDouble(Value);
            }
            catch { }

            return result;
        }

        public int ToInt()
        {
            int result = ToIntFailCode;
            if (Value is string)
            {
                if (!int.TryParse((string)Value, out result))
                    result = ToIntFailCode;
                return result;
            }
            try
            {
                // Doubles round to nearest even, so 2.5 gives 2; overflow leaves -1.
                result = Convert.ToInt32(Value);
            }
            catch { }

            return result;
        }
    }

}
