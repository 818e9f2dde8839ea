/*
 * Tests the trend storage in a fresh directory. Samples older than TrendDurationSec are dropped,
 * and samples survive CloseAsync. Under a size limit, the Trends.db file stays within that limit
 * by losing some samples.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Trainer.Trend.Storage;
using Trainer.Trend.Storage.AmbientContext;

namespace DataAccess.Tests
{
    public class TrendStorageTests
    {
        [Fact]
        public async Task SamplesKeepTheirDuration_SurviveClose_AndKeepTheFileUnderItsLimit()
        {
            ITrendStorage storage = TrendStorageContext.Storage;
            string directory = Directory.CreateTempSubdirectory().FullName;
            storage.ProjectDirectory = directory;
            storage.IsEnabled = true;
            storage.IsEnabledFlushTrendOnQuit = true;
            storage.TrendDurationSec = 60;
            storage.TrendStorageMaximumSizeInMb = 0;
            DateTime now = DateTime.Now;
            storage.Add("Root.Level", new TrendSampleItem { Time = now.AddMinutes(-5), Value = 1.0 });
            storage.Add("Root.Level", new TrendSampleItem { Time = now.AddSeconds(-30), Value = 2.0 });
            storage.Add("Root.Level", new TrendSampleItem { Time = now, Value = 3.0 });
            await storage.CloseAsync();

            Assert.Equal(new object[] { 3.0 }, storage.Get("Root.Level", now.AddSeconds(-1), now.AddSeconds(1)).Select(x => x.Value));
            // With the extra argument 2, the 2.0 sample taken 30 s before the window is returned
            // as well.
            Assert.Equal(new object[] { 2.0, 3.0 }, storage.Get("Root.Level", now.AddSeconds(-1), now.AddSeconds(1), 2).Select(x => x.Value));
            // With a 60 s duration, the sample taken 5 minutes ago is gone.
            Assert.Empty(storage.Get("Root.Level", now.AddMinutes(-6), now.AddMinutes(-4)));

            storage.TrendStorageMaximumSizeInMb = 1;
            // 60000 samples of one tag under a 1 MB limit: the file must end between 1 byte and 1
            // MiB, and some but not all of the samples must remain.
            for (int i = 0; i < 60000; i++)
                storage.Add("Root.Big", new TrendSampleItem { Time = now, Value = (double)i });
            await storage.CloseAsync();
            Assert.InRange(new FileInfo(Path.Combine(directory, "Trends.db")).Length, 1, 1024 * 1024);
            Assert.InRange(storage.Get("Root.Big", now.AddSeconds(-1), now.AddSeconds(1)).Count(), 1, 59999);
        }
    }
}
