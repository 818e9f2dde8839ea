/*
 * Runs one action at a time on a long-running task, giving each run its own cancellation source
 * that Stop cancels and the finished run clears.
 */
using System;
using System.Threading;

namespace Shared.Worker
{
    public abstract class CommonWorker
    {
        private CancellationTokenSource _cancellationTokenSource;

        public virtual bool IsStarted => _cancellationTokenSource is { IsCancellationRequested: false };

        public virtual void Start(Action<CancellationToken> action)
        {
            // A cancelled source counts as stopped, so Start can launch a new run before the old
            // action returns.
            var currentSource = _cancellationTokenSource;
            if (currentSource == null || currentSource.IsCancellationRequested) {
                // start the main loop in a worker task.
                var cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource = cancellationTokenSource;
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    action?.Invoke(cancellationTokenSource.Token);
                    // Clears the field only if it still holds this run's source, leaving a newer
                    // run's source in place.
                    Interlocked.CompareExchange(ref _cancellationTokenSource, null, cancellationTokenSource);
                    cancellationTokenSource.Dispose();
                }, System.Threading.Tasks.TaskCreationOptions.LongRunning);
            }
        }

        public virtual void Stop()
        {
            var currentSource = _cancellationTokenSource;
            if (currentSource != null && !currentSource.IsCancellationRequested) {
                try {
                    currentSource.Cancel();
                } catch (ObjectDisposedException) {
                    // the run already finished and released its source.
                }
            }
        }
    }
}
