/*
 * Keeps one process-wide registry of server subscriptions per OpcServer. It hands out a shared
 * instance per scan rate for cyclic reads, or per name for writes, and creates that instance on
 * first request. Each instance tracks its tags in a dictionary keyed by item name: unknown names
 * are added to the server, and known names reuse their stored server handle. Reads go through a
 * cached array of the tags that subscribed successfully, which is rebuilt after every AddReadItems
 * call. A single static lock guards both the registry and every instance's tag table, so lookups,
 * additions and Cancel are serialized across all servers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBERA.Shared.OPC;
using Opc.Da;

namespace ZENBERA.Shared.OPC
{
    /// <summary>
    ///     OPC Subscription
    /// </summary>
    public sealed class OpcSubscription
    {
        private static object _lockObject = new object();
        /// <summary>
        /// Keyed by server. Cancel removes an instance from this list, so the next lookup with the
        /// same rate or name creates a new server subscription.
        /// </summary>
        private static Dictionary<OpcServer, List<OpcSubscription>> _subscriptions = new Dictionary<OpcServer, List<OpcSubscription>>();

        #region Properties

        public Subscription Subscription { get; private set; }

        public OpcServer Server { get; private set; }

        public uint UpdateRate { get; private set; }

        #endregion Properties

        #region Private fields

        /// <summary>
        /// Read uses this without taking the lock. It is only ever replaced as a whole, never
        /// modified in place.
        /// </summary>
        private Item[] _succededReadItemsArray;
        /// <summary>
        /// Keyed by ItemName and shared by read and write tags. It keeps tags the server rejected
        /// too, so a rejected name is never sent to the server again.
        /// </summary>
        private Dictionary<string, OpcSubscriptionItem> _items = new Dictionary<string, OpcSubscriptionItem>();

        #endregion Private fields

        #region Constructors

        private OpcSubscription(uint scanRate, OpcServer opcServer)
        {
            Server = opcServer;
            UpdateRate = scanRate;

            // The name comes from ReadSubscriptionGuids when that dictionary has an entry for this
            // rate; otherwise it is a new GUID.
            var subscriptionState = new SubscriptionState();
            if (opcServer.ReadSubscriptionGuids.ContainsKey(scanRate))
            {
                subscriptionState.Name = opcServer.ReadSubscriptionGuids[scanRate].ToString();
            }
            else
            {
                subscriptionState.Name = Guid.NewGuid().ToString();
            }
            // Created inactive; values are fetched by the synchronous Read below.
            subscriptionState.Active = false;
            subscriptionState.UpdateRate = (int)scanRate;
            subscriptionState.ClientHandle = Guid.NewGuid().ToString();

            Subscription = (Subscription)Server.Instance.CreateSubscription(subscriptionState);

        }

        /// <summary>
        /// UpdateRate is left at 0 here while the server-side rate is 1000 ms; instances built this
        /// way are found by name, not by rate.
        /// </summary>
        private OpcSubscription(string name, OpcServer opcServer)
        {
            Server = opcServer;

            var subscriptionState = new SubscriptionState
            {
                Name = name,
                Active = false,
                UpdateRate = 1000,
                ClientHandle = Guid.NewGuid().ToString()
            };

            Subscription = (Subscription)Server.Instance.CreateSubscription(subscriptionState);
        }

        #endregion Constructors

        #region Static Methods (2) 

        /// <summary>
        /// Looks up and, if needed, creates and registers the instance under the lock, so
        /// concurrent callers with the same server and rate share one subscription.
        /// </summary>
        internal static OpcSubscription GetSubscription(uint scanRate, OpcServer opcServer)
        {
            OpcSubscription subscription = null;
            lock (_lockObject)
            {
                if (!_subscriptions.ContainsKey(opcServer))
                {
                    _subscriptions.Add(opcServer, new List<OpcSubscription>());
                }

                subscription = _subscriptions[opcServer].FirstOrDefault(t => t.UpdateRate == scanRate);
                if (subscription == null)
                {
                    subscription = new OpcSubscription(scanRate, opcServer);
                    _subscriptions[opcServer].Add(subscription);
                }
            }
            return subscription;
        }

        /// <summary>
        /// Matches on the server subscription's Name, such as the writer's GUID string; the first
        /// call with a new name creates a subscription with that name.
        /// </summary>
        internal static OpcSubscription GetSubscription(string name, OpcServer opcServer)
        {
            OpcSubscription subscription = null;
            lock (_lockObject)
            {
                if (!_subscriptions.ContainsKey(opcServer))
                {
                    _subscriptions.Add(opcServer, new List<OpcSubscription>());
                }

                subscription = _subscriptions[opcServer].FirstOrDefault(t => t.Subscription.Name == name);
                if (subscription == null)
                {
                    subscription = new OpcSubscription(name, opcServer);
                    _subscriptions[opcServer].Add(subscription);
                }
            }
            return subscription;
        }

        #endregion Static Methods

        #region Internal Methods (6) 

        /// <summary>
        /// Input items are updated in place: each one receives the ServerHandle already stored or
        /// newly assigned for its name.
        /// </summary>
        internal void AddReadItems(Item[] opcItems)
        {
            lock (_lockObject)
            {
                var addItems = new List<Item>();
                foreach (var item in opcItems)
                {
                    // A known name is not re-added. It becomes readable only if its earlier add
                    // succeeded, so a tag rejected once stays out of reads.
                    if (_items.ContainsKey(item.ItemName))
                    {
                        var subscriptionItem = _items[item.ItemName];
                        item.ServerHandle = subscriptionItem.OpcItem.ServerHandle;

                        if (subscriptionItem.IsSucceededSubscription)
                        {
                            subscriptionItem.IsReadable = true;
                        }
                    }
                    else if (!addItems.Any(a => a.ItemName == item.ItemName))
                    {
                        addItems.Add(item);
                    }
                }

                // All new names go in one batch call, and results are read by index in the same
                // order. Example: inputs A (known) plus B and C (new) send [B, C], and
                // addResult[1] belongs to C.
                var addResult = Subscription.AddItems(addItems.ToArray());
                for (var i = 0; i < addItems.Count; i++)
                {
                    addItems[i].ServerHandle = addResult[i].ServerHandle;
                    var subscriptionItem = new OpcSubscriptionItem(addItems[i])
                    {
                        IsSucceededSubscription = addResult[i].ResultID.Succeeded(),
                        IsFailedSubscription = addResult[i].ResultID.Failed(),
                        IsReadable = true
                    };
                    _items.Add(addItems[i].ItemName, subscriptionItem);
                }
                foreach (var item in opcItems)
                {
                    item.ServerHandle = _items[item.ItemName].OpcItem.ServerHandle;
                }

                // Rebuilt from the whole table, so write-only tags (IsReadable false) and rejected
                // tags never reach Read.
                _succededReadItemsArray = _items.Values.Where(t => t.IsReadable && t.IsSucceededSubscription).Select(t => t.OpcItem).ToArray();
            }
        }

        /// <summary>
        /// Returns a value carrying its server handle, or null when the add for that name failed; a
        /// failed name stays remembered and keeps returning null.
        /// </summary>
        internal ItemValue AddWriteItem(string itemName, object value)
        {
            var item = new ItemValue(new ItemIdentifier(itemName)) { Value = value };

            lock (_lockObject)
            {
                if (_items.ContainsKey(itemName))
                {
                    var subscriptionItem = _items[itemName];
                    item.ServerHandle = subscriptionItem.OpcItem.ServerHandle;

                    if (subscriptionItem.IsSucceededSubscription)
                    {
                        subscriptionItem.IsWritable = true;
                        return item;
                    }
                    return null;
                }

                // Unknown names are added one at a time, using the fixed item settings from
                // GetOpcItem.
                var writeItem = GetOpcItem(itemName);
                var addResult = Subscription.AddItems(new[] { writeItem });
                writeItem.ServerHandle = addResult[0].ServerHandle;
                var addedItem = new OpcSubscriptionItem(writeItem)
                {
                    IsSucceededSubscription = addResult[0].ResultID.Succeeded(),
                    IsFailedSubscription = addResult[0].ResultID.Failed(),
                    IsWritable = true
                };
                _items.Add(writeItem.ItemName, addedItem);

                //The item was added to the subscription without any problem
                if (addedItem.IsSucceededSubscription)
                {
                    item.ServerHandle = writeItem.ServerHandle;
                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Cancels the server-side subscription, clears the reference and drops this instance from
        /// the registry. After this, Read and Write have no subscription to call.
        /// </summary>
        internal void Cancel()
        {
            lock (_lockObject)
            {
                if (Subscription != null && Server != null && Server.Instance != null)
                {
                    Server.Instance.CancelSubscription(Subscription);
                    Subscription = null;
                }
                _subscriptions[Server].Remove(this);
            }
        }

        /// <summary>
        /// Returns an empty array, without contacting the server, when no tag has subscribed
        /// successfully.
        /// </summary>
        internal ItemValueResult[] Read()
        {
            if (_succededReadItemsArray != null && _succededReadItemsArray.Length > 0)
            {
                return Subscription.Read(_succededReadItemsArray);
            }
            return new ItemValueResult[0];
        }

        internal void Write(ItemValue item)
        {
            if (item != null)
            {
                Subscription.Write(new[] { item });
            }
        }

        /// <summary>
        /// Null and empty arrays are ignored, so the writer loop can pass an empty batch every
        /// cycle without making a server call.
        /// </summary>
        internal void Write(ItemValue[] items)
        {
            if (items?.Length > 0)
            {
                Subscription.Write(items);
            }
        }

        #endregion Internal Methods

        #region Helper Methods (1) 

        /// <summary>
        /// The ClientHandle is the tag name itself, and sampling is fixed at 1000 ms.
        /// </summary>
        internal static Item GetOpcItem(string opcSource)
        {
            return new Item(new ItemIdentifier(opcSource)) { SamplingRate = 1000, ClientHandle = opcSource };
        }

        #endregion Helper Methods
    }

    #region OPC SubscriptionItem

    /// <summary>
    /// Per-tag state: the Item with its server handle, whether the server accepted it, and whether
    /// read or write requests have used it.
    /// </summary>
    public sealed class OpcSubscriptionItem
    {
        public Item OpcItem { get; private set; }
        public bool IsReadable { get; set; }
        public bool IsWritable { get; set; }
        public bool IsSucceededSubscription { get; set; }
        public bool IsFailedSubscription { get; set; }

        public OpcSubscriptionItem(Item opcItem)
        {
            OpcItem = opcItem ?? throw new ArgumentNullException("OPCSubscriptionItem opcItem argument is null");
        }
    }

    #endregion OPC SubscriptionItem
}
