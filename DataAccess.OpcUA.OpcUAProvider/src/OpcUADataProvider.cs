/*
 * Adapts one OPC UA client connection to IDataAccessProvider by handing reads to an OpcUAReader
 * subscription and writes to an OpcUAWriter queue, both built on that same connection. Bindings
 * should be added before the matching start call, because the reader builds its node index and
 * monitored items only inside Start. Injected actions wait in a concurrent queue until
 * ResolveVariables runs them or Stop throws them away. Callers can start both sides at once or
 * each side alone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using DataAccess.Interfaces;
using DataAccess.OpcUA.OpcUAClient;
using Shared.Util;

namespace DataAccess.OpcUA.OpcUAProvider
{
    public class OpcUADataProvider : IDataAccessProvider
    {
        internal OpcUAReader _reader;
        internal OpcUAWriter _writer;
        private readonly ConcurrentQueue<Action> _injectsQueue = new ConcurrentQueue<Action>();

        /// <summary>
        /// OpcUAReader.IsStarted is the constant true, so in practice this value follows the writer
        /// alone.
        /// </summary>
        public bool IsStarted => _reader.IsStarted && _writer.IsStarted;

        public bool IsReadStarted => _reader.IsStarted;

        public bool IsWriteStarted => _writer.IsStarted;

        public long ElapsedTimeOfReadProcessInMs => _reader.ElapsedTimeOfReadProcessInMs;

        public bool IsDemo { get; private set; }
        public string ReaderSubscriptionName { get => _reader.SubscriptionName; set => _reader.SubscriptionName = value; }
        public int ReadInterval { get; set; }

        private OpcUAClientConnection _opcClient;

        public OpcUADataProvider(OpcUAClientConnection opcClient)
        {
            if (opcClient == null)
            {
                throw new ArgumentNullException(nameof(opcClient));
            }
            
            this._opcClient = opcClient;
            this._reader = new OpcUAReader(opcClient);
            this._writer = new OpcUAWriter(opcClient);
        }

        /// <summary>
        /// Null or unlicensed bindings are dropped silently rather than raising an error.
        /// </summary>
        public void AddReadBinding(TagBinding binding)
        {
            if (binding == null)
            {
                return;
            }

            if (!binding.IsLicensed)
            {
                return;
            }

            this._reader.AddBinding(binding);
        }

        public void AddWriteBinding(TagBinding binding)
        {
            if (binding == null)
            {
                return;
            }

            if (!binding.IsLicensed)
            {
                return;
            }

            this._writer.AddBinding(binding);
        }
        
        /// <summary>
        /// The text is parsed into a binding first; text that GetBinding cannot turn into a binding
        /// yields null and is ignored.
        /// </summary>
        public void AddReadBinding(string source)
        {
            TagBinding binding = source.GetBinding();
            if (binding == null)
            {
                return;
            }
            this.AddReadBinding(binding);
        }

        public void AddWriteBinding(string source)
        {
            TagBinding binding = source.GetBinding();
            if (binding == null)
            {
                return;
            }
            this.AddWriteBinding(binding);
        }

        /// <summary>
        /// Returns the reader's own list object, so changes made through it change what the next
        /// reader Start subscribes to.
        /// </summary>
        public IEnumerable<TagBinding> GetReadBindings()
        {
            return this._reader.Bindings;
        }


        /// <summary>
        /// Runs queued actions on the calling thread in FIFO order until the queue is empty, so
        /// actions enqueued from other threads during the drain may run in this same call.
        /// </summary>
        public void ResolveVariables()
        {
            {
                while (this._injectsQueue.TryDequeue(out Action inject))
                {
                    inject();
                }
            }
        }
        
        public IDataAccessProvider Start()
        {
            this._reader.Start();
            this._writer.Start();
            return this;
        }

        public IDataAccessProvider StartWrite()
        {
            this._writer.Start();
            return this;
        }
        
        public void StartRead()
        {
            this._reader.Start();
        }

        /// <summary>
        /// A null action is ignored; the provider is returned either way so calls can be chained.
        /// </summary>
        public IDataAccessProvider Inject(Action inject)
        {
            if (inject != null)
            {
                this._injectsQueue.Enqueue(inject);
            }

            return this;
        }
        /// <summary>
        /// Pending injected actions are discarded without being run, then the reader and the writer
        /// are stopped in that order.
        /// </summary>
        public void Stop()
        {
            {
                while (this._injectsQueue.TryDequeue(out Action inject))
                {
                }
            }

            this._reader.Stop();
            this._writer.Stop();
        }

        /// <summary>
        /// The writer ignores bindings whose Source was not registered through AddWriteBinding.
        /// </summary>
        public void Write(TagBinding binding, IComparable value)
        {
            this._writer.Write(binding, value);
        }
        
        /// <summary>
        /// Text that does not parse to a binding is dropped without writing anything.
        /// </summary>
        public void Write(string source, IComparable value)
        {
            TagBinding binding = source.GetBinding();
            if (binding == null)
            {
                return;
            }
            this.Write(binding, value);
        }
    }
}
