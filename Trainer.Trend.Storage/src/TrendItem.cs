/*
 * Defines a timestamped sample with an untyped value, and event arguments pairing a sample with
 * its binding.
 */
using System;

namespace Trainer.Trend.Storage
{
    public class TrendItemEventArgs : EventArgs
    {
        public TrendSampleItem Item { get; set; }

        public string Binding { get; set; }
    }

    public class TrendSampleItem
    {
        public DateTime Time { get; set; }
        
        public object Value { get; set; }

        /// <summary>
        /// Null when Value is null or not IComparable, because the as cast does not throw.
        /// </summary>
        public IComparable ComparableValue => Value as IComparable;
    }
}
