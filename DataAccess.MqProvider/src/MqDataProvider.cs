/*
 * Connects tag bindings to an agent connection. Read bindings with a usable descriptor are
 * registered with the agent's request manager at the read interval. Failed bindings are grouped by
 * source in a resolver table until an address lookup returns their id and type. When the agent
 * raises response events, the handlers convert each value, push it into every binding sharing that
 * id, add a trend sample, notify all read bindings and then run queued inject actions. Writes go
 * to a background writer that batches them. Reads and writes take effect only after Start,
 * StartRead or StartWrite; Stop clears injects, resolver state and access flags.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Requests;
using DataAccess;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using DataAccess.Interfaces;
using DataAccess.VariableDescriptor;
using System.Collections.Concurrent;
using System.Linq;
using Trainer.MQ.Connection;

namespace DataAccess.MqProvider
{
    public sealed class MqDataProvider : IDataAccessProvider
    {
        /// <summary>
        /// Used with the volatile flag below: while one response is being handled, a response
        /// arriving concurrently is skipped rather than queued.
        /// </summary>
        private object _getValueRequestHandlingLocker = new object();
        private int _readInterval = 1000;

        /// <summary>
        /// Keyed by binding Source; each list holds the read or write bindings still waiting for an
        /// id, and an entry is removed once its address response arrives.
        /// </summary>
        private ConcurrentDictionary<string, List<TagBinding>> _idResolverTable;
        /// <summary>
        /// Makes ResolveVariables send only once until Stop resets it.
        /// </summary>
        private bool _idResolverRequestSended;
        private MqWriter _mqWriter;
        /// <summary>
        /// Filled by Inject and drained after each value or address response.
        /// </summary>
        private ConcurrentQueue<Action> _injectsQueue = new ConcurrentQueue<Action>();
        /// <summary>
        /// Time of the last address request, read by the prepared handler to decide on a resend;
        /// null means none is outstanding.
        /// </summary>
        private DateTime? _getValueByAddressRequestSendTime;
        private volatile bool _getValueRequestHandling;

        public List<TagBinding> ReadBindings { get; private set; } = new List<TagBinding>();

        public bool IsStarted => _agent.IsRun;
        public bool IsReadStarted => _agent.IsRun && _access.HasFlag(VariableAccess.Read);
        public bool IsWriteStarted => _agent.IsRun && _access.HasFlag(VariableAccess.Write);

        public long ElapsedTimeOfReadProcessInMs => _agent.ElapsedTimeOfReadProcessInMs;

        /// <summary>обновление значений в миллисекундах от 100 до 5000</summary>
        public int ReadInterval
        {
            get => _readInterval;
            set
            {
                // Bounds are inclusive, so 100 and 5000 are accepted and 99 throws.
                if (value >= 100 && value <= 5000)
                    _readInterval = value;
                else
                    throw new InvalidOperationException("ReadInterval must be from 100 to 5000 ms");
            }
        }

        public ZENBERA.Agent.DAAgent Agent => _agent;

        private MqConnectionDetails _mqConnection;
        private DAAgent _agent;
        private VariableAccess _access;

        public MqDataProvider(MqConnectionDetails mqConnection)
        {
            _mqConnection = mqConnection;

            _agent = new DAAgent(_mqConnection);
            // The handlers are subscribed in the constructor, so they stay attached for the
            // provider's whole life, across Stop and Start.
            _agent.GetValueResponseReceived += GetValueResponseReceivedHandler;
            _agent.GetValueByAddressResponseReceived += GetValueByAddressResponseReceivedHandler;

            _idResolverTable = new ConcurrentDictionary<string, List<TagBinding>>();
            _mqWriter = new MqWriter(_agent);
        }

        public void AddReadBinding(TagBinding binding)
        {
            // A null or unlicensed binding is ignored without error.
            if (binding == null || !binding.IsLicensed)
                return;
            ReadBindings.Add(binding);
            // The binding is listed in ReadBindings at once, so it is notified every cycle, but it
            // is registered for polling only after its address is resolved.
            if (binding.IsFailed)
                AddToIdResolverTable(binding);
            else
                _agent.GetValueRequestManagerInstance.AddVariable(ReadInterval, binding);
        }

        public void AddWriteBinding(TagBinding binding)
        {
            if (binding == null || !binding.IsLicensed)
                return;
            // A write binding only needs resolving; Write receives the binding directly, so it is
            // not kept anywhere else.
            if (binding.IsFailed)
                AddToIdResolverTable(binding);
        }

        public void AddReadBinding(string source)
        {
            TagBinding binding = source.GetBinding();
            if (binding != null)
                AddReadBinding(binding);
        }

        public void AddWriteBinding(string source)
        {
            TagBinding binding = source.GetBinding();
            if (binding != null)
                AddWriteBinding(binding);
        }

        public IEnumerable<TagBinding> GetReadBindings()
        {
            return ReadBindings;
        }

        public void ResolveVariables()
        {
            // Calls after the first are no-ops until Stop clears the flag.
            if (!_idResolverRequestSended)
            {
                _idResolverRequestSended = true;
                // A snapshot of the keys; sources added later are picked up only by the timed
                // resend.
                string[] requests = _idResolverTable.Keys.ToArray();

                // The resend check stays attached until the first address response arrives or Stop
                // runs.
                _agent.GetValueRequestPrepared += GetValueRequestPreparedHandler;
                _getValueByAddressRequestSendTime = DateTime.Now;
                _agent.GetValueByAddressAsync(new GetValueByAddressRequest { Request = requests });
            }
        }

        public IDataAccessProvider Start()
        {
            // Flags accumulate, so calling StartRead after StartWrite keeps write access.
            _access |= VariableAccess.Read | VariableAccess.Write;

            // Stopping first lets a restart pick up a changed ReadInterval.
            _agent.Stop();
            _agent.Run(ReadInterval);

            _mqWriter.Start();
            return this;
        }

        public IDataAccessProvider StartWrite()
        {
            _access |= VariableAccess.Write;

            _agent.Stop();
            _agent.Run(false);

            _mqWriter.Start();
            return this;
        }

        public void StartRead()
        {
            _access |= VariableAccess.Read;

            _agent.Stop();
            _agent.Run(ReadInterval);
        }

        /// <summary>Внедряет чтение какого-либо источника в цикл опроса после чтения из сервера очередного набора переменных</summary>
        public IDataAccessProvider Inject(Action inject)
        {
            // A null action is dropped; each queued action runs once, after the next response.
            if (inject != null)
                _injectsQueue.Enqueue(inject);
            return this;
        }

        public void Stop()
        {
            // Очистка очереди Inject
            while (_injectsQueue.TryDequeue(out _)) { }

            _mqWriter.Stop();
            _access = VariableAccess.None;

            // Resetting these lets the next ResolveVariables send a fresh address request.
            _agent.GetValueRequestPrepared -= GetValueRequestPreparedHandler;
            _getValueByAddressRequestSendTime = null;
            _idResolverRequestSended = false;

            _agent.Stop();
        }

        public void Write(TagBinding binding, IComparable value)
        {
            // Writes are silently dropped for failed bindings or when write access has not been
            // granted.
            if (binding != null && !binding.IsFailed && _access.HasFlag(VariableAccess.Write))
            {
                SimpleValue writeItem = new SimpleValue(binding.Descriptor!.Id, DateTime.Now, value);
                _mqWriter.AddWriteItem(writeItem);
            }
        }

        public void Write(string source, IComparable value)
        {
            TagBinding binding = source.GetBinding();
            if (binding != null)
                Write(binding, value);
        }

        private void AddToIdResolverTable(TagBinding binding)
        {
            // The Contains check keeps the same binding from being listed twice under one source.
            if (!_idResolverTable.ContainsKey(binding.Source))
                _idResolverTable.TryAdd(binding.Source, new List<TagBinding>());
            if (!_idResolverTable[binding.Source].Contains(binding))
                _idResolverTable[binding.Source].Add(binding);
        }

        private void GetValueResponseReceivedHandler(object sender, GetValueRequest e)
        {
            // Checked before the lock so that an overlapping response returns at once instead of
            // waiting.
            if (!_getValueRequestHandling)
            {
                lock (_getValueRequestHandlingLocker)
                {
                    _getValueRequestHandling = true;

                    if (e.Response != null)
                    {
                        foreach (var response in e.Response)
                        {
                            // Processing is cut short as soon as the agent stops running.
                            if (!IsStarted)
                                break;

                            if (response != null)
                            {
                                List<TagBinding>? bindings = _agent.GetValueRequestManagerInstance.GetVariables(response.Id);
                                if (bindings != null)
                                {
                                    // The first non-failed binding sets the target type, and the
                                    // converted value then goes to all bindings for that id.
                                    TagBinding? binding = bindings.Where(x => !x.IsFailed).FirstOrDefault();
                                    if (binding != null)
                                    {
                                        IComparable? value = null;
                                        // A conversion error is swallowed; the value stays null
                                        // and nothing is set for this response.
                                        try
                                        {
                                            value = response.ToComparable(binding.Descriptor.ValueType);
                                        }
                                        catch (Exception) { }
                                        if (value != null)
                                        {
                                            foreach (TagBinding tb in bindings)
                                            {
                                                if (!IsStarted)
                                                    break;

                                                // Setting values without raising per-binding events
                                                // lets all notifications fire once, after the whole
                                                // batch.
                                                tb.SetValueWithoutEventValueReadedInvoke(value);
                                            }
                                            var sample = new Trainer.Trend.Storage.TrendSampleItem() { Time = DateTime.Now, Value = value };
                                            Trainer.Trend.Storage.AmbientContext.TrendStorageContext.Storage.Add(binding.Source, sample);
                                        }
                                    }
                                }
                            }
                        }

                        // Every read binding is notified, including those missing from this
                        // response.
                        for (int i = 0; i < ReadBindings.Count; i++)
                        {
                            if (!IsStarted)
                                break;

                            ReadBindings[i].ForceValueReadedInvoke();
                        }
                    }

                    // Injects run even when the response carries no values.
                    while (_injectsQueue.TryDequeue(out Action? inject))
                        inject.Invoke();

                    _getValueRequestHandling = false;
                }
            }
        }

        private void GetValueByAddressResponseReceivedHandler(object sender, GetValueByAddressRequest e)
        {
            // The first address response ends the timed resend.
            _agent.GetValueRequestPrepared -= GetValueRequestPreparedHandler;

            if (e.Response != null && e.Request != null)
            {
                // Responses are paired with requests by index, up to the shorter array; for
                // example, 3 requests and 2 responses handle only the first 2.
                for (int i = 0; i < e.Response.Length && i < e.Request.Length; i++)
                {
                    if (!IsStarted)
                        break;

                    var response = e.Response[i];
                    var request = e.Request[i];

                    if (response != null)
                    {
                        if (_idResolverTable.TryGetValue(request, out var bindings))
                        {
                            // Removed so the timed resend no longer asks for this source.
                            _idResolverTable.TryRemove(request, out _);

                            foreach (var binding in bindings)
                            {
                                // Each binding gets an id and type from the response and is then
                                // polled at the current ReadInterval.
                                binding.Descriptor = new MqDescriptor(response.Id, response.ValueTypeCode);
                                _agent.GetValueRequestManagerInstance.AddVariable(ReadInterval, binding);
                            }

                            IComparable? value = null;
                            try
                            {
                                // No target type is passed here, unlike the polled path, because
                                // the response supplies its own type code.
                                value = response.ToComparable();
                            }
                            catch (Exception) { }
                            if (value != null)
                            {
                                foreach (TagBinding tb in bindings)
                                {
                                    if (!IsStarted)
                                        break;

                                    tb.SetValueWithoutEventValueReadedInvoke(value);
                                }
                                var sample = new Trainer.Trend.Storage.TrendSampleItem() { Time = DateTime.Now, Value = value };
                                // The trend sample is keyed by the requested source string.
                                Trainer.Trend.Storage.AmbientContext.TrendStorageContext.Storage.Add(request, sample);
                            }
                        }
                    }
                }

                for (int i = 0; i < ReadBindings.Count; i++)
                {
                    if (!IsStarted)
                        break;

                    ReadBindings[i].ForceValueReadedInvoke();
                }
            }

            // Runs even if the response or request array is null.
            while (_injectsQueue.TryDequeue(out Action? inject))
                inject.Invoke();
        }

        private void GetValueRequestPreparedHandler(object sender, GetValueRequest e)
        {
            // Resends only when more than 10 seconds have passed since the last address request;
            // for example, at 11 s it resends and restarts the timer.
            if (_getValueByAddressRequestSendTime.HasValue &&
                (DateTime.Now - _getValueByAddressRequestSendTime.Value).TotalSeconds > 10)
            {
                // Only a null request argument triggers the resend.
                if (e == null)
                {
                    // The keys still in the table are the unresolved sources, including any added
                    // since the first request.
                    string[] requests = _idResolverTable.Keys.ToArray();
                    _getValueByAddressRequestSendTime = DateTime.Now;
                    _agent.GetValueByAddressAsync(new GetValueByAddressRequest { Request = requests });
                }
            }
        }
    }
}
