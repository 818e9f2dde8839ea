/*
 * Checks the diagnostics model that holds log events for a viewer. It gathers events logged both
 * before and after ReadLogs, filters them by its Show flags, and raises LogEventReceived only for
 * new events of shown levels. It keeps at most MaxLogEvents events, dropping the oldest. Each test
 * calls InitLogger before logging.
 */
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Serilog.Events;

namespace ZENBERA.Shared.Diagnostics.Tests
{
    public class DiagnosticsModelTests
    {
        /// <summary>
        /// Keeps only messages with this test's prefix, so events left by other tests don't disturb
        /// the asserts. A string argument renders quoted, hence v-"debug".
        /// </summary>
        private static string[] Texts(IEnumerable<LogEvent> events)
            => events.Select(e => e.RenderMessage()).Where(m => m.StartsWith("v-")).ToArray();

        [Fact]
        public void ViewerGetsStoredAndNewEventsOfShownLevelsOnly()
        {
            DiagnosticsModel.InitLogger();
            Log.Debug("v-{0}", "debug");
            Log.Information("v-info");

            var model = new DiagnosticsModel { ShowInformation = false };
            var received = new List<LogEvent>();
            model.LogEventReceived += (sender, e) => received.Add(e);
            model.ReadLogs();
            Log.Warning("v-warning");
            Log.Information("v-info2");

            Assert.Equal(new[] { "v-\"debug\"", "v-warning" }, Texts(model.LogEvents));
            Assert.Equal(new[] { "v-warning" }, Texts(received));

            // The flags filter what is already held, so turning one on brings its entries back.
            model.ShowInformation = true;
            model.ShowDebug = false;
            Assert.Equal(new[] { "v-info", "v-warning", "v-info2" }, Texts(model.LogEvents));

            // ResetLogs empties this model, and a model created afterwards finds none of the
            // earlier events either.
            model.ResetLogs();
            Assert.Empty(model.LogEvents);
            var next = new DiagnosticsModel();
            next.ReadLogs();
            Assert.Empty(Texts(next.LogEvents));
        }

        [Fact]
        public void KeepsOnlyTheNewestEvents()
        {
            DiagnosticsModel.InitLogger();
            var model = new DiagnosticsModel();
            model.ReadLogs();
            // Logs MaxLogEvents + 1 events. With the cap, the oldest, t-0, is dropped, so the
            // first event held is t-1.
            for (int i = 0; i <= DiagnosticsModel.MaxLogEvents; i++)
                Log.Information("t-{0}", i);

            Assert.Equal(DiagnosticsModel.MaxLogEvents, model.LogEvents.Length);
            Assert.Equal("t-1", model.LogEvents[0].RenderMessage());
        }
    }
}
