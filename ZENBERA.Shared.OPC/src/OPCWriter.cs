/*
 * Accepts tag writes from callers, turns each one into a value carrying its server handle on a
 * shared, named writer subscription, and queues it. Start runs one background loop that, every
 * _writeInterval milliseconds, drains the queue and sends its contents as one batch. Stop cancels
 * that loop, which then cancels the writer subscription. Writes are accepted only for sources
 * registered through AddBinding, and Clear removes all of them. Errors while adding or writing are
 * swallowed, so a failing tag or batch neither stops the loop nor reaches the caller.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Opc.Da;

namespace ZENBERA.Shared.OPC
{
    /// <summary>
    ///     OPC Writer
    /// </summary>
    public sealed class OpcWriter
    {
        /// <summary>
        ///     Cancellation token source
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        ///     Tasks created by OPC writer
        /// </summary>
        private readonly List<Task> _tasks = new List<Task>();

        /// <summary>
        ///     OPC writer write interval
        /// </summary>
        private int _writeInterval = 10;

        /// <summary>
        ///     OPC writer items pending for writing
        /// </summary>
        private BlockingCollection<ItemValue> _writeItems = new BlockingCollection<ItemValue>();

        /// <summary>
        ///     Bindings to write
        /// </summary>
        private ConcurrentDictionary<string, List<OpcBinding>> _bindings = new ConcurrentDictionary<string, List<OpcBinding>>();

        #region Properties

        public OpcServer Server { get; private set; }

        /// <summary>
        /// True only between Start and Stop. After Stop the source is canceled, which lets Start
        /// create a new one.
        /// </summary>
        public bool IsStarted => _cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested;

        #endregion Properties

        #region Constructors

        public OpcWriter(OpcServer server)
        {
            Server = server;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        ///     Add binding for writing algorithm
        /// </summary>
        /// <param name="binding"></param>
        internal void AddBinding(OpcBinding binding)
        {
            // The first binding for a source creates its list, and later bindings for the same
            // source are appended. The key is what the write calls check.
            if (!_bindings.ContainsKey(binding.Source))
            {
                _bindings.TryAdd(binding.Source, new List<OpcBinding> { binding });
            }
            else if (_bindings.TryGetValue(binding.Source, out var writerBindings))
            {
                writerBindings.Add(binding);
            }
        }

        /// <summary>
        ///     Clear bindings
        /// </summary>
        internal void Clear()
        {
            // Until bindings are added again, write calls for every source are dropped; values
            // already queued are still sent.
            _bindings.Clear();
        }

        /// <summary>
        ///     Write OPC source
        /// </summary>
        /// <param name="binding">OPC binding</param>
        /// <param name="value">Write value</param>
        public async void WriteAsync(OpcBinding binding, object value)
        {
            // Unbound sources return before any task starts. The method is async void, so callers
            // cannot await the write or observe its failures.
            if (!_bindings.ContainsKey(binding.Source))
                return;

            // AddWriteItem can block on the shared subscription lock and on a server call;
            // LongRunning keeps that work off the regular thread-pool queue.
            await Task.Factory.StartNew(() =>
            {
                Write(binding, value);
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        ///     Write OPC source
        /// </summary>
        /// <param name="binding">OPC binding</param>
        /// <param name="value">Write value</param>
        private void Write(OpcBinding binding, object value)
        {
            try
            {
                // Looks up the writer subscription by the server's WriterSubscriptionGuid on every
                // call. A null item means the add for that tag failed, and nothing is queued.
                var item = OpcSubscription
                    .GetSubscription(Server.WriterSubscriptionGuid.ToString(), Server)
                    .AddWriteItem(binding.Source, value);

                if (item != null)
                {
                    // The value is only queued here. It reaches the server on the background
                    // loop's next cycle, so nothing is sent unless Start has run.
                    _writeItems.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     Write OPC source list
        /// </summary>
        /// <param name="values">Binding and write value pairs</param>
        public async void WriteAsync(IEnumerable<WriteValueSet> values)
        {
            await Task.Factory.StartNew(() =>
            {
                Write(values);
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        ///     Write OPC source list
        /// </summary>
        /// <param name="values">Binding and write value pairs</param>
        private void Write(IEnumerable<WriteValueSet> values)
        {
            try
            {
                // One lookup serves the whole list. An exception on any value ends the loop:
                // values already queued stay queued, and the rest are dropped.
                var opcSubscription = OpcSubscription.GetSubscription(Server.WriterSubscriptionGuid.ToString(), Server);
                foreach (var value in values)
                {
                    // Unbound sources are skipped one value at a time instead of rejecting the
                    // whole list.
                    if (_bindings.ContainsKey(value.Binding.Source))
                    {
                        var item = opcSubscription.AddWriteItem(value.Binding.Source, value.Value);
                        if (item != null)
                        {
                            _writeItems.Add(item);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     Start OPC Writer
        /// </summary>
        internal void Start()
        {
            if (!IsStarted)
            {
                // A new token source is created for each run, so a source canceled by an earlier
                // Stop is never reused.
                _cancellationTokenSource = new CancellationTokenSource();
                var task = Task.Run(() =>
                {
                    Write(_cancellationTokenSource.Token);
                }, _cancellationTokenSource.Token);
                _tasks.Add(task);
            }
        }

        /// <summary>
        ///     Stop OPC Writer
        /// </summary>
        internal void Stop()
        {
            if (IsStarted)
            {
                // Cancellation only sets the flag. The loop notices it after its current batch or
                // sleep, and the wait below gives it up to 5000 ms to finish.
                _cancellationTokenSource.Cancel();
                var stillRunningTasks = _tasks.Where(t => !t.IsCanceled && !t.IsCompleted && !t.IsFaulted).ToList();
                if (stillRunningTasks.Count > 0)
                {
                    try
                    {
                        Task.WaitAll(stillRunningTasks.ToArray(), 5000);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        _cancellationTokenSource?.Dispose();
                    }
                }
                _cancellationTokenSource.Dispose();
                // Tasks are forgotten even if they did not finish within the wait.
                _tasks.Clear();
            }
        }

        /// <summary>
        ///     Write OPC items task
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        private void Write(CancellationToken cancellationToken)
        {
            // Fetched once per run; this is the same named instance that the Write methods fill,
            // as long as it stays registered.
            var subscription = OpcSubscription.GetSubscription(Server.WriterSubscriptionGuid.ToString(), Server);
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // The capacity is only a size hint. TryTake drains without blocking until the
                    // queue is momentarily empty. Example: seven values queued during one 10 ms
                    // pause go out as a single Write call with seven items.
                    var writeItems = new List<ItemValue>(_writeItems.Count + 2);
                    while (_writeItems.TryTake(out var item))
                    {
                        writeItems.Add(item);
                    }
                    // If this batch fails, the exception is caught and its values are not queued
                    // again.
                    subscription.Write(writeItems.ToArray());
                }
                catch (Exception)
                {
                }

                // Checked again so that a stop does not wait out another sleep.
                if (cancellationToken.IsCancellationRequested)
                    break;

                Thread.Sleep(_writeInterval);
            }
            // Reached only after cancellation. It removes the writer subscription from the
            // registry, so the next Start creates it again and tags are re-added on their next
            // write.
            subscription.Cancel();
        }

        #endregion
    }

    #region OPC WriteValueSet

    /// <summary>
    ///     OPC write value set
    /// </summary>
    public sealed class WriteValueSet
    {
        /// <summary>
        ///     Binding
        /// </summary>
        public OpcBinding Binding { get; private set; }

        /// <summary>
        ///     Write value
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Write(IEnumerable) uses Binding.Source both to check registration and as the tag name.
        /// </summary>
        public WriteValueSet(OpcBinding binding, object value)
        {
            Binding = binding;
            Value = value;
        }
    }

    #endregion OPC WriteValueSet
}
