/*
 * Stand-in for the OPC DA 2.0 server proxy (Opc.Da.Server, ConnectData): an in-process server over
 * the in-memory AddressSpace, created by OpcCom.ServerEnumerator. Only the members the callers use.
 * Written from the callers, not from the maker's library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Opc.Da
{
    public sealed class ConnectData
    {
        public NetworkCredential Credentials { get; }

        public ConnectData(NetworkCredential credentials)
        {
            Credentials = credentials;
        }
    }

    public sealed class Server : IDisposable
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        internal AddressSpace AddressSpace { get; } = AddressSpace.Instance;

        /// <summary>The server's ProgId.</summary>
        public string Name { get; }

        public URL Url { get; }

        public bool IsConnected { get; private set; }

        public Server(URL url, string name)
        {
            Url = url;
            Name = name;
        }

        public void Connect()
        {
            IsConnected = true;
        }

        /// <summary>The in-process server needs no credentials; it connects as Connect() does.</summary>
        public void Connect(ConnectData connectData)
        {
            Connect();
        }

        /// <summary>Ends the connection and every subscription made through it.</summary>
        public void Disconnect()
        {
            lock (_subscriptions)
                _subscriptions.Clear();
            IsConnected = false;
        }

        public void Dispose()
        {
            Disconnect();
        }

        public ISubscription CreateSubscription(SubscriptionState state)
        {
            CheckConnected();
            var subscription = new Subscription(this, state);
            lock (_subscriptions)
                _subscriptions.Add(subscription);
            return subscription;
        }

        public void CancelSubscription(ISubscription subscription)
        {
            lock (_subscriptions)
                _subscriptions.Remove(subscription as Subscription);
        }

        internal bool Holds(Subscription subscription)
        {
            lock (_subscriptions)
                return IsConnected && _subscriptions.Contains(subscription);
        }

        /// <summary>The branches or items below itemID (null for the top level); position is always null.</summary>
        public BrowseElement[] Browse(ItemIdentifier itemID, BrowseFilters filters, out BrowsePosition position)
        {
            CheckConnected();
            position = null;
            return AddressSpace.Browse(itemID?.ItemName, filters.BrowseFilter);
        }

        /// <summary>
        /// One collection per item id. Property 1 is the item's data type as a System.Type; other
        /// codes and unknown items give nothing.
        /// </summary>
        public ItemPropertyCollection[] GetProperties(ItemIdentifier[] itemIDs, PropertyID[] propertyIDs, bool returnValues)
        {
            CheckConnected();
            return itemIDs.Select(id =>
            {
                var properties = new ItemPropertyCollection();
                AddressSpace.Node node = AddressSpace.Find(id.ItemName);
                if (node != null && propertyIDs.Any(p => p.Code == 1))
                    properties.Add(new ItemProperty { ID = new PropertyID(1), Value = returnValues ? node.Type : null });
                return properties;
            }).ToArray();
        }

        internal void CheckConnected()
        {
            if (!IsConnected)
                throw new InvalidOperationException($"OPC server '{Name}' is not connected.");
        }
    }
}
