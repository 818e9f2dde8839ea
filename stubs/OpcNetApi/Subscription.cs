/*
 * Stand-in for OPC DA subscriptions (ISubscription, Subscription, SubscriptionState): a group of
 * items on the in-process server with synchronous read and write. Items are added by name; an
 * unknown name fails. Only the members the callers use. Written from the callers, not from the
 * maker's library.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Opc.Da
{
    public sealed class SubscriptionState
    {
        public string Name { get; set; }
        public bool Active { get; set; }
        /// <summary>Milliseconds; kept as given, since callers poll with Read.</summary>
        public int UpdateRate { get; set; }
        public object ClientHandle { get; set; }
    }

    public interface ISubscription
    {
        ItemResult[] AddItems(Item[] items);
        ItemValueResult[] Read(Item[] items);
        void Write(ItemValue[] items);
    }

    public sealed class Subscription : ISubscription
    {
        private readonly Server _server;
        private readonly SubscriptionState _state;
        private readonly HashSet<int> _handles = new HashSet<int>();

        public string Name => _state.Name;

        internal Subscription(Server server, SubscriptionState state)
        {
            _server = server;
            _state = state;
        }

        /// <summary>Each known item gets its server handle; an unknown one gets none and a failed result.</summary>
        public ItemResult[] AddItems(Item[] items)
        {
            CheckValid();
            return items.Select(item =>
            {
                AddressSpace.Node node = _server.AddressSpace.Find(item.ItemName);
                var result = new ItemResult(item);
                if (node == null)
                {
                    result.ServerHandle = null;
                    result.ResultID = ResultID.E_UNKNOWN_ITEM_NAME;
                    return result;
                }

                lock (_handles)
                    _handles.Add(node.Handle);
                result.ServerHandle = node.Handle;
                result.ReqType = item.ReqType ?? node.Type;
                result.ResultID = ResultID.S_OK;
                return result;
            }).ToArray();
        }

        /// <summary>The current value of each item, found by the server handle that AddItems gave it.</summary>
        public ItemValueResult[] Read(Item[] items)
        {
            CheckValid();
            return items.Select(item =>
            {
                AddressSpace.Node node = Added(item.ServerHandle);
                var result = new ItemValueResult(item) { ResultID = node == null ? ResultID.E_INVALIDHANDLE : ResultID.S_OK };
                if (node != null)
                {
                    result.Value = _server.AddressSpace.Read(node);
                }
                return result;
            }).ToArray();
        }

        /// <summary>Stores each value in the item its server handle names; values for other handles are dropped.</summary>
        public void Write(ItemValue[] items)
        {
            CheckValid();
            foreach (ItemValue item in items)
            {
                AddressSpace.Node node = Added(item.ServerHandle);
                if (node != null)
                    _server.AddressSpace.Write(node, item.Value);
            }
        }

        private AddressSpace.Node Added(object serverHandle)
        {
            lock (_handles)
                return serverHandle is int handle && _handles.Contains(handle) ? _server.AddressSpace.Find(serverHandle) : null;
        }

        private void CheckValid()
        {
            _server.CheckConnected();
            if (!_server.Holds(this))
                throw new InvalidOperationException($"Subscription '{Name}' was cancelled.");
        }
    }
}
