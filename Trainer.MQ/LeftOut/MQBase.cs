/*
 * Runs a subclass's HandleMessages loop on one long-running background task that Run starts and
 * Stop cancels, awaits and disposes. Both take the shared lock, so a start and a stop never
 * interleave. IsRun is true while the task and its cancellation source are both set, and Stop
 * clears both, so Run after Stop starts a fresh task. Subclasses report through ErrorThrowed and
 * InfoThrowed via the protected raisers.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using Trainer.MQ.Error;
using Trainer.MQ.Info;

namespace Trainer.MQ
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class MQBase
    {
        protected const int DefaultNoTasksSuspendInMilliseconds = 10;
        protected const int DefaultSendHighWatermark = 1000;
        protected const int DefaultReceiveHighWatermark = 1000;
        protected const int DefaultHearthbeatPeriodInMilliseconds = 10000;

        protected CancellationTokenSource _handleMessagesTaskCancellationTokenSource;
        protected Task _handleMessagesTask;

        protected abstract void HandleMessages(CancellationToken cancellationToken);

        [JsonProperty]
        public int NoTasksSuspendInMilliseconds { get; set; }

        [JsonProperty]
        public int HearthbeatPeriodInMilliseconds { get; set; }

        /// <summary>
        /// False while no task exists, so it reads false both before the first Run and after Stop.
        /// </summary>
        public bool IsHandleMessagesCompleted => _handleMessagesTask != null && _handleMessagesTask.IsCompleted;

        public bool IsRun => _handleMessagesTask != null && _handleMessagesTaskCancellationTokenSource != null;

        public event EventHandler<MQError> ErrorThrowed;
        public event EventHandler<MQInfo> InfoThrowed;

        protected object _lockObject = new object();

        public MQBase()
        {
            NoTasksSuspendInMilliseconds = DefaultNoTasksSuspendInMilliseconds;
            HearthbeatPeriodInMilliseconds = DefaultHearthbeatPeriodInMilliseconds;
        }

        public virtual void Run()
        {
            lock (_lockObject)
            {
                // Calling Run while a task is already set does nothing.
                if (!IsRun)
                {
                    _handleMessagesTaskCancellationTokenSource = new CancellationTokenSource();

                    // LongRunning asks the scheduler for a dedicated thread, since HandleMessages
                    // is expected to loop until the token is cancelled.
                    _handleMessagesTask = Task.Factory
                        .StartNew(
                            () =>
                                HandleMessages(_handleMessagesTaskCancellationTokenSource.Token),
                                TaskCreationOptions.LongRunning);
                }
            }
        }

        public void Stop()
        {
            lock (_lockObject)
            {
                if (IsRun)
                {
                    try
                    {
                        // Cancellation is cooperative: HandleMessages must watch the token,
                        // because the Wait below blocks while this lock is held.
                        _handleMessagesTaskCancellationTokenSource.Cancel();
                    }
                    catch
                    { }

                    if (!_handleMessagesTask.IsCompleted)
                    {
                        try
                        {
                            // Any exception from the handler task surfaces here as an
                            // AggregateException and is swallowed, so Stop does not rethrow
                            // handler failures.
                            _handleMessagesTask.Wait();
                        }
                        catch
                        { }
                    }

                    try
                    {
                        _handleMessagesTask.Dispose();
                    }
                    catch
                    { }
                    finally
                    {
                        // Clearing in finally makes IsRun false even if Dispose throws, so a later
                        // Run can restart.
                        _handleMessagesTask = null;
                    }

                    try
                    {
                        _handleMessagesTaskCancellationTokenSource.Dispose();
                    }
                    catch
                    { }
                    finally
                    {
                        _handleMessagesTaskCancellationTokenSource = null;
                    }
                }
            }
        }

        protected void OnErrorThrowed(MQError error)
        {
            // With no subscribers this does nothing, and handlers run on the raising thread.
            ErrorThrowed?.Invoke(this, error);
        }

        protected void OnInfoThrowed(MQInfo info)
        {
            InfoThrowed?.Invoke(this, info);
        }
    }
}
