/*
 * Keeps trend samples per binding in memory and loads a binding's series from a LiteDB file the
 * first time it is used. Changed series are written back by the first Add that comes more than ten
 * seconds after the previous flush. Add, Get, ResetAsync and CloseAsync all take one lock, which
 * guards the cached series, the set of changed bindings and the database handle. Add trims samples
 * older than TrendDurationSec. Flush keeps the file under the size limit by halving the series.
 * Changing ProjectDirectory switches files and discards whatever is cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;

namespace Trainer.Trend.Storage.Internal
{
    /// <summary>
    /// Trend samples per binding, kept for TrendDurationSec and written to a LiteDB file
    /// in the project's directory that never grows past TrendStorageMaximumSizeInMb.
    /// </summary>
    internal sealed class TrendStorage : ITrendStorage
    {
        private const string FileName = "Trends.db";
        private const string CollectionName = "trends";
        private static readonly TimeSpan FlushInterval = TimeSpan.FromSeconds(10);

        private readonly object _locker = new object();
        private readonly Dictionary<string, TrendSeries> _series = new Dictionary<string, TrendSeries>();
        /// <summary>
        /// Holds the bindings changed since the last flush; only these are upserted.
        /// </summary>
        private readonly HashSet<string> _changed = new HashSet<string>();
        private readonly BsonMapper _mapper = new BsonMapper();
        private LiteDatabase _database;
        private string _databasePath;
        /// <summary>
        /// Starting at construction time means the first flush waits until ten seconds of Adds have
        /// passed.
        /// </summary>
        private DateTime _lastFlushTime = DateTime.Now;

        public event EventHandler<TrendItemEventArgs> NewItemEvent;

        public uint TrendDurationSec { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsEnabledFlushTrendOnQuit { get; set; }

        public string ProjectDirectory { get; set; }

        public int TrendStorageMaximumSizeInMb { get; set; }

        public TrendStorage()
        {
            _mapper.Entity<TrendSampleItem>().Ignore(x => x.ComparableValue);
        }

        public void Add(string binding, TrendSampleItem trendItem)
        {
            // When the storage is disabled, the sample is dropped and NewItemEvent is not raised.
            if (!IsEnabled || binding == null || trendItem == null)
                return;
            lock (_locker)
            {
                TrendSeries series = GetSeries(binding);
                series.Storage.Add(trendItem);
                RemoveExpired(series);
                _changed.Add(binding);
                // Example: last flush at 12:00:00; an Add at 12:00:05 does not flush, and an Add
                // at 12:00:11 does.
                if (DateTime.Now - _lastFlushTime > FlushInterval)
                    Flush();
            }
            // Raised after the lock is released, so handlers run without holding it.
            NewItemEvent?.Invoke(this, new TrendItemEventArgs { Binding = binding, Item = trendItem });
        }

        public IEnumerable<TrendSampleItem> Get(string binding, DateTime minimum, DateTime maximum, int tryGetItemsNotLess = 0)
        {
            lock (_locker)
            {
                // An unknown binding gets an empty series created and cached as a side effect.
                List<TrendSampleItem> items = GetSeries(binding).Storage;
                List<TrendSampleItem> result = items.Where(x => x.Time >= minimum && x.Time <= maximum).ToList();
                // Example: the range holds 3 samples and tryGetItemsNotLess is 5, so the 2 latest
                // samples before minimum are put in front.
                if (result.Count < tryGetItemsNotLess)
                {
                    // Samples just before the range let a trend be drawn from its left edge.
                    result.InsertRange(0, items.Where(x => x.Time < minimum).OrderBy(x => x.Time).TakeLast(tryGetItemsNotLess - result.Count));
                }
                return result;
            }
        }

        public Task ResetAsync()
        {
            return Task.Run(() =>
            {
                lock (_locker)
                {
                    _series.Clear();
                    _changed.Clear();
                    // With no project directory there is no database, and only memory is cleared.
                    GetDatabase()?.DropCollection(CollectionName);
                }
            });
        }

        public Task CloseAsync()
        {
            return Task.Run(() =>
            {
                lock (_locker)
                {
                    if (IsEnabledFlushTrendOnQuit)
                        Flush();
                    _database?.Dispose();
                    // Setting this to null makes the next GetDatabase open the file anew.
                    _database = null;
                    _series.Clear();
                    _changed.Clear();
                }
            });
        }

        private TrendSeries GetSeries(string binding)
        {
            if (!_series.TryGetValue(binding, out TrendSeries series))
            {
                series = GetDatabase()?.GetCollection<TrendSeries>(CollectionName).FindById(binding)
                         ?? new TrendSeries { Binding = binding };
                // A stored series may come back with a null list.
                series.Storage ??= new List<TrendSampleItem>();
                _series.Add(binding, series);
            }
            return series;
        }

        private void RemoveExpired(TrendSeries series)
        {
            if (TrendDurationSec > 0)
            {
                DateTime expired = DateTime.Now.AddSeconds(-TrendDurationSec);
                // Only the leading run of samples before the cutoff is removed, relying on Add
                // appending them in time order. Example: 60 s at 12:01:00 gives a cutoff of
                // 12:00:00, so [11:59:50, 12:00:10] loses its first item; if none is newer, kept
                // is -1 and all are removed. Zero keeps everything.
                int kept = series.Storage.FindIndex(x => x.Time >= expired);
                series.Storage.RemoveRange(0, kept < 0 ? series.Storage.Count : kept);
            }
        }

        private void Flush()
        {
            // This is set before the null check, so the interval restarts even when nothing can be
            // written.
            _lastFlushTime = DateTime.Now;
            LiteDatabase database = GetDatabase();
            if (database == null)
                return;
            ILiteCollection<TrendSeries> collection = database.GetCollection<TrendSeries>(CollectionName);
            foreach (string binding in _changed)
                collection.Upsert(_series[binding]);
            _changed.Clear();
            // Checkpoint moves logged changes into the data file so its length can be measured.
            database.Checkpoint();

            // Over the limit the older half of every series goes, until the file fits.
            long maximumSize = (long)TrendStorageMaximumSizeInMb * 1024 * 1024;
            // Example: 10 MB is 10485760 bytes. Each round drops (n+1)/2 of the oldest samples, so
            // 7 loses 4 and 1 loses 1. The loop ends once the file fits or every cached series is
            // empty.
            while (TrendStorageMaximumSizeInMb > 0 && new FileInfo(_databasePath).Length > maximumSize && _series.Values.Any(x => x.Storage.Count > 0))
            {
                foreach (TrendSeries series in collection.FindAll().ToList())
                {
                    // The cached series is preferred so memory and file stay the same, and series
                    // found only in the file are pulled into the cache.
                    TrendSeries cached = _series.TryGetValue(series.Binding, out TrendSeries s) ? s : series;
                    cached.Storage.RemoveRange(0, (cached.Storage.Count + 1) / 2);
                    _series[series.Binding] = cached;
                    collection.Upsert(cached);
                }
                // Rebuild compacts the file so that its length actually shrinks.
                database.Rebuild();
            }
        }

        private LiteDatabase GetDatabase()
        {
            if (string.IsNullOrEmpty(ProjectDirectory))
                return null;
            string path = Path.Combine(ProjectDirectory, FileName);
            // A new path disposes the old database and drops its cached series, along with any
            // changes not yet flushed.
            if (_database == null || _databasePath != path)
            {
                _database?.Dispose();
                _series.Clear();
                _changed.Clear();
                _databasePath = path;
                _database = new LiteDatabase(path, _mapper);
            }
            return _database;
        }
    }
}
