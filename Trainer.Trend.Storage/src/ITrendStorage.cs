/*
 * Declares the trend store contract: samples are added per binding, read back by binding and time
 * range, reset or closed asynchronously, and announced through an event, with settings for
 * duration, enabling, flush on quit, directory and size limit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Trainer.Trend.Storage
{
    public interface ITrendStorage
    {
        /// <summary>
        /// The event arguments carry both the binding and the sample.
        /// </summary>
        event EventHandler<TrendItemEventArgs> NewItemEvent;

        uint TrendDurationSec { get; set; }

        bool IsEnabled { get; set; }

        bool IsEnabledFlushTrendOnQuit { get; set; }

        string ProjectDirectory { get; set; }

        /// <summary>
        /// Maximum storage space per databse. 1024 equels 1 GB.
        /// </summary>
        int TrendStorageMaximumSizeInMb { get; set; }

        void Add(string binding, TrendSampleItem trendItem);
        IEnumerable<TrendSampleItem> Get(string binding, DateTime minimum, DateTime maximum, int tryGetItemsNotLess = 0);
        Task ResetAsync();
        Task CloseAsync();
    }
}
