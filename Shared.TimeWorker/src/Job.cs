/*
 * Wraps a named callback for timer ticks. Complete sets a one-way flag that makes IsReady false
 * and IsTurnedOff true, so a collector stops running the job.
 */
using System;
using System.Timers;

namespace Shared.TimeWorker {
    public class Job {

        private readonly Action<ElapsedEventArgs> _action;
        protected bool _isCompleted;

        public string Name { get; private set; }

        public Job(string name, Action action) {
            Name = name;
            // Adapts a parameterless action by ignoring the tick arguments; a null action turns
            // into a no-op.
            _action = new Action<ElapsedEventArgs>((args) => action?.Invoke());
        }

        public Job(string name, Action<ElapsedEventArgs> action) {
            Name = name;
            _action = action;
        }

        public bool IsReady() {
            return !_isCompleted;
        }

        public bool IsTurnedOff() {
            return _isCompleted;
        }

        public void Run(ElapsedEventArgs args) {
            _action?.Invoke(args);
        }

        public void Complete() {
            _isCompleted = true;
        }

    }
}
