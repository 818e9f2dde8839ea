/*
 * Pairs one System.Timers.Timer with its own job collector and forwards each Elapsed event to that
 * collector, so every ready job runs once per interval. The timer is created stopped and ticks
 * only after Start.
 */
using System.Timers;

namespace Shared.TimeWorker {
    internal sealed class TimeWorker {

        private readonly Timer _timer;
        private readonly JobCollector _collector;

        internal string Name { get; }
        internal JobCollector Collector => _collector;

        internal TimeWorker(string name, double interval) {
            Name = name;
            _timer = new Timer(interval);
            _timer.Elapsed += TimerHandler;
            _collector = new JobCollector();
        }

        internal void Start() {
            // Start and Stop check Enabled first, so repeated calls change nothing.
            if (_timer.Enabled == false) {
                _timer.Start();
            }
        }

        internal void Stop() {
            if (_timer.Enabled) {
                _timer.Stop();
            }
        }

        private void TimerHandler(object sender, ElapsedEventArgs args) {
            _collector.Run(args);
        }
    }
}
