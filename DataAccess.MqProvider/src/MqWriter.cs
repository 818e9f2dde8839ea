/*
 * Runs a background loop that batches queued values into set-value requests. On each pass with
 * nothing awaiting confirmation, it takes up to 10000 items and sends them. Otherwise it resends
 * the pending request once 2000 ms have passed since the last send. A matching reply clears the
 * pending request so the next batch can go out. Passes are 100 ms apart, and the loop exits on
 * cancellation.
 */
using Shared.Worker;
using System.Collections.Concurrent;
using ZENBERA.Agent;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Requests;

namespace DataAccess.MqProvider
{
    internal sealed class MqWriter : CommonWorker
    {
        private int _writeInterval = 100;
        private int _writeTimeout = 2000;
        private int _maxItemsCountInRequest = 10000;

        private BlockingCollection<SimpleValue> _writeItems = new BlockingCollection<SimpleValue>();
        private DAAgent _agent;
        /// <summary>
        /// Shared between the loop thread and the reply handler; null means the next batch may be
        /// sent.
        /// </summary>
        private SetValueRequest? _lastSetValueRequest;
        private DateTime _lastSetValueTime = DateTime.MinValue;

        internal MqWriter(DAAgent agent)
        {
            _agent = agent;
            _agent.SetValueResponseReceived += SetValueResponseReceivedHandler;
        }

        internal void AddWriteItem(SimpleValue writeItem)
        {
            _writeItems.Add(writeItem);
        }

        internal void Start()
        {
            Start(Write);
        }

        private void Write(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                if (_lastSetValueRequest == null)
                {
                    try
                    {
                        var writeItems = new List<SimpleValue>();
                        // Takes items without waiting and stops at the cap, so 25000 queued items
                        // leave as three requests, each sent only after the previous one is
                        // confirmed.
                        while (writeItems.Count < _maxItemsCountInRequest && _writeItems.TryTake(out SimpleValue? writeItem))
                        {
                            writeItems.Add(writeItem);
                        }

                        if (writeItems.Any())
                        {
                            var request = new SetValueRequest()
                            {
                                Request = writeItems.ToArray()
                            };
                            // Set before sending so that a fast reply finds it and clears it.
                            _lastSetValueRequest = request;
                            _lastSetValueTime = DateTime.Now;
                            _agent.SetValueAsync(request);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    // The whole pending request is resent unchanged; no new items are taken until
                    // it is confirmed.
                    if ((DateTime.Now - _lastSetValueTime).TotalMilliseconds > _writeTimeout)
                    {
                        try
                        {
                            _lastSetValueTime = DateTime.Now;
                            _agent.SetValueAsync(_lastSetValueRequest);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                if (cancellationToken.IsCancellationRequested)
                    break;

                Thread.Sleep(_writeInterval);
            }
        }

        private void SetValueResponseReceivedHandler(object sender, SetValueRequest e)
        {
            // The reply is the sent request read back, so it is matched by its values: a late reply
            // to an earlier request leaves a newer pending one to be resent.
            SetValueRequest? pending = _lastSetValueRequest;
            if (pending != null && e?.Request != null &&
                e.Request.Select(v => (v?.Id, v?.Ticks, v?.Value)).SequenceEqual(pending.Request.Select(v => (v?.Id, v?.Ticks, v?.Value))))
                Interlocked.CompareExchange(ref _lastSetValueRequest, null, pending);
        }
    }
}
