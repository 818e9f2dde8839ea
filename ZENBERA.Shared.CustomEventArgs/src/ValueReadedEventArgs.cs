/*
 * Immutable event payload that pairs a read value with its tick count, both set once at
 * construction.
 */
using System;

namespace ZENBERA.Shared.CustomEventArgs
{
    public sealed class ValueReadedEventArgs:EventArgs
    {
        /// <summary>
        /// Typed as object, so listeners must cast it to the type they expect.
        /// </summary>
        public object Value { get; }
        public long Ticks { get; }

        public ValueReadedEventArgs(object value, long ticks)
        {
            Value = value;
            Ticks = ticks;
        }
    }
}
