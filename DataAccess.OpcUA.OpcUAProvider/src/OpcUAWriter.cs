/*
 * Sends values to OPC UA nodes in batches from a background loop. Write accepts only sources
 * registered through AddBinding. It builds a WriteValue cast to the binding's descriptor type and
 * queues it; the type is fetched from the server when no descriptor exists yet. Every cycle the
 * loop takes everything queued and issues one session Write, then pauses for the write interval. A
 * failed cycle is traced, and its items are not retried.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using DataAccess.CommonBinding;
using DataAccess.OpcUA.OpcUAClient;
using DataAccess.VariableDescriptor;
using Opc.Ua;
using Shared.Util;
using Shared.Worker;

namespace DataAccess.OpcUA.OpcUAProvider
{
    internal sealed class OpcUAWriter : CommonWorker
    {
        /// <summary>
        /// Holds the Source strings that Write will accept; anything not in this set is dropped.
        /// </summary>
        private HashSet<string> _itemIdentifiers;
        public OpcUAClientConnection OpcClient { get; private set; }
        /// <summary>
        /// Pause in milliseconds between write cycles.
        /// </summary>
        private int _writeInterval = 100;
        
        /// <summary>
        /// A thread-safe queue between callers of Write and the loop; only TryTake is used, so the
        /// loop never blocks on it.
        /// </summary>
        private BlockingCollection<WriteValue> _writeItems =
            new BlockingCollection<WriteValue>();
        
        public OpcUAWriter(OpcUAClientConnection opcClient)
        {
            this.OpcClient = opcClient;
            this._itemIdentifiers = new HashSet<string>();
        }
        
        public void AddBinding(TagBinding binding)
        {
            this._itemIdentifiers.Add(binding.Source);
        }
        
        public void Write(TagBinding binding, object value)
        {
            if (!this._itemIdentifiers.Contains(binding.Source))
            {
                return;
            }

            WriteValue wi = new WriteValue
            {
                NodeId =
                    new NodeId(binding.Source, (ushort)this.OpcClient.OpcConnection.NamespaceIndex),
                AttributeId = Attributes.Value
            };

            // Status code 0 is Good in OPC UA; both timestamps are set to DateTime.MinValue.
            wi.Value.StatusCode = 0;
            wi.Value.ServerTimestamp = DateTime.MinValue;
            wi.Value.SourceTimestamp = DateTime.MinValue;

            // The descriptor is missing when no read notification has set it yet; the node's type
            // is then looked up once and cached on the binding.
            if (binding.Descriptor == null)
            {
                Type type = this.OpcClient.GetSystemType(wi.NodeId);
                binding.Descriptor = new OpcDescriptor(null, type);
                
            }


            // The descriptor's type code is mapped to a .NET type, then to an OPC UA data type id
            // and a built-in type, and the value is cast to that type; for example, an int written
            // to a Double node is sent as a double.
            wi.Value.Value = TypeInfo.Cast(value,
                TypeInfo.GetBuiltInType(TypeInfo.GetDataTypeId(TypeUtils.GetTypeFromTypeCode(binding.Descriptor.ValueType))));
            this._writeItems.Add(wi);
        }

        /// <summary>
        /// Hands the batching loop to the base worker's Start.
        /// </summary>
        public void Start()
        {
            this.Start(this.Write);
        }
        
        private void Write(CancellationToken cancellationToken)
        {
            while (cancellationToken.IsCancellationRequested == false)
            {
                try
                {
                    // Drains everything queued at this moment into one collection, so a single
                    // request carries all pending writes.
                    WriteValueCollection items = new WriteValueCollection();
                {
                    while (this._writeItems.TryTake(out WriteValue result))
                    {
                        items.Add(result);
                    }
                }

                if (items.Count > 0)
                {
                    this.OpcClient.CurrentSession.Write(
                        null, 
                        items, 
                        out StatusCodeCollection results, 
                        out DiagnosticInfoCollection diag);
                }

                }
                catch (Exception ex)
                {
                    // The drained items have already left the queue, so a failed request loses
                    // them and the loop moves on to the next cycle.
                    System.Diagnostics.Trace.TraceError("OpcUAWriter write cycle failed, values were not written: " + ex);
                }

                // Checks again after the write so that a cancelled loop exits without sleeping.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                // New writes therefore wait up to one interval (100 ms) plus the duration of the
                // previous request.
                Thread.Sleep(this._writeInterval);
            }
        }
    }
}
