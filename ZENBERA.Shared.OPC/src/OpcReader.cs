/*
 * Polls an OPC server in the background. Bindings are grouped by scan rate and then by source
 * item, and Start launches one task per scan rate. Each task reads its items through a
 * subscription and pushes every result into the matching bindings. Bindings can be added or
 * cleared only while stopped, and Stop cancels the tasks and waits briefly for them.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZENBERA.Shared.OPC
{
    public sealed class OpcReader
    {
        private readonly List<Task> _tasks = new List<Task>();
        /// <summary>
        /// Scan rate in milliseconds, then item source name, then every binding that reads that
        /// source; bindings sharing a source share one item read.
        /// </summary>
        private Dictionary<uint, Dictionary<string, List<OpcBinding>>> _bindings = new Dictionary<uint, Dictionary<string, List<OpcBinding>>>();

        public OpcServer Server { get; private set; }

        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// True from Start until Stop cancels the token source.
        /// </summary>
        public bool IsStarted
            => !(_cancellationTokenSource is null) && !_cancellationTokenSource.IsCancellationRequested;

        public OpcReader(OpcServer server)
        {
            Server = server;
        }

        /// <summary>
        /// Ignored while started, since the polling tasks read this dictionary without locking.
        /// </summary>
        internal void AddBinding(uint scanRate, IEnumerable<OpcBinding> bindings)
        {
            if (IsStarted)
                return;

            if (!_bindings.ContainsKey(scanRate))
                _bindings.Add(scanRate, new Dictionary<string, List<OpcBinding>>());

            Dictionary<string, List<OpcBinding>> collection = _bindings[scanRate];

            foreach (OpcBinding binding in bindings)
            {
                if (!collection.ContainsKey(binding.Source))
                    collection.Add(binding.Source, new List<OpcBinding>() { binding });
                else
                    collection[binding.Source].Add(binding);
            }
        }

        internal void Clear()
        {
            if (IsStarted)
                return;

            _bindings.Clear();
        }

        internal void Start()
        {
            if (IsStarted)
                return;

            _cancellationTokenSource = new CancellationTokenSource();

            foreach (uint scanRate in _bindings.Keys)
            {
                Task task = Task.Run(() =>
                {
                    // The token is passed to Task.Run as well, so a task that has not yet begun
                    // when Stop cancels never runs.
                    Read(scanRate, _cancellationTokenSource.Token);

                }, _cancellationTokenSource.Token);

                _tasks.Add(task);
            }
        }

        internal void Stop()
        {
            if (!IsStarted)
                return;

            _cancellationTokenSource.Cancel();

            List<Task> activeTask = _tasks.Where(t => !t.IsCanceled && !t.IsCompleted && !t.IsFaulted).ToList();

            if (activeTask.Count > 0)
            {
                try
                {
                    // Waits at most five seconds in total; exceptions from faulted or cancelled
                    // tasks are swallowed.
                    Task.WaitAll(activeTask.ToArray(), 5000);
                }
                catch (Exception)
                {
                    //ignored
                }
                finally
                {
                    _cancellationTokenSource?.Dispose();
                }
            }

            _cancellationTokenSource.Dispose();

            _tasks.Clear();
        }

        private void Read(uint scanRate, CancellationToken cancellationToken)
        {
            if (!_bindings.ContainsKey(scanRate))
                return;

            Dictionary<string, List<OpcBinding>> sourceWithBindings = _bindings[scanRate];

            Opc.Da.Item[] items = sourceWithBindings.Keys
                .Select(opcSource => OpcSubscription.GetOpcItem(opcSource))
                .ToArray();

            OpcSubscription subscription = OpcSubscription.GetSubscription(scanRate, Server);

            subscription.AddReadItems(items);

            while (!cancellationToken.IsCancellationRequested)
            {
                Stopwatch stopWatch = Stopwatch.StartNew();

                // A failed read is swallowed so one bad poll does not end the loop; the next
                // attempt comes after the usual sleep.
                try
                {
                    IEnumerable<Opc.Da.ItemValueResult> itemValueResults = subscription.Read();

                    foreach (Opc.Da.ItemValueResult result in itemValueResults)
                    {
                        // Results are matched to bindings by item name, which is the binding's
                        // Source.
                        if (sourceWithBindings.ContainsKey(result.ItemName))
                        {
                            foreach (OpcBinding binding in sourceWithBindings[result.ItemName])
                            {
                                // Storing the value and then forcing the event raises ValueReaded
                                // once per binding on every poll, even when the value has not
                                // changed.
                                binding.SetValueWithoutEventValueReadedInvoke(result.Value);
                                binding.ForceValueReadedInvoke();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    //ignored
                }

                stopWatch.Stop();

                Log.Verbose("Host:{@Host}, ProgId:{ProgId}, Read timeout = {@ElapsedMilliseconds} ms", Server.Host, Server.ProgId, stopWatch.ElapsedMilliseconds);

                if (cancellationToken.IsCancellationRequested)
                    break;

                // The sleep follows the read, so a cycle lasts the read time plus the scan rate,
                // for example 150 ms + 1000 ms = about 1150 ms. The sleep does not observe the
                // token, so Stop's wait can last through the remaining sleep.
                Thread.Sleep((int)scanRate);
            }

            // Runs only after the loop exits, releasing the subscription obtained for this scan
            // rate.
            subscription.Cancel();
        }
    }
}
