/*
 * Receives OPC UA value changes for the read bindings through a single client subscription. Start
 * creates the subscription if none exists and groups the bindings by Source. It then adds one
 * monitored item per distinct source and applies them to the server in a single call. Each
 * notification updates every binding that shares the node, then raises their read events, then
 * optionally records a trend sample. Stop unhooks the handlers, deletes the subscription and
 * removes it from the session, so a later Start builds everything again.
 */
using System;
using System.Collections.Generic;
using DataAccess.CommonBinding;
using DataAccess.OpcUA.OpcUAClient;
using DataAccess.VariableDescriptor;
using Trainer.Trend.Storage;
using AmbientContext = Trainer.Trend.Storage.AmbientContext;

namespace DataAccess.OpcUA.OpcUAProvider
{
    public sealed class OpcUAReader
    {
        private Opc.Ua.Client.Subscription _subscription;

        public List<TagBinding> Bindings { get; set; }

        public OpcUAClientConnection OpcClient { get; private set; }
        public long ElapsedTimeOfReadProcessInMs { get; private set; }

        public bool IsSupportedTrends { get; set; }
        /// <summary>
        /// Constant true; it does not change with Start or Stop.
        /// </summary>
        public bool IsStarted => true;
        public string SubscriptionName { get; set; }


        public OpcUAReader(OpcUAClientConnection opcClient)
        {
            this.OpcClient = opcClient;
            this.IsSupportedTrends = true;
            this.Bindings = new List<TagBinding>();
            this._fastAccessToBindings = new Dictionary<string, List<TagBinding>>();
        }

        /// <summary>
        /// Duplicates are allowed, and a new binding is only seen by the server after the next
        /// Start rebuilds the index and the monitored items.
        /// </summary>
        public void AddBinding(TagBinding binding)
        {
            this.Bindings.Add(binding);
        }

        /// <summary>
        /// Maps a node identifier string (a binding's Source) to every binding that uses it; it is
        /// rebuilt in Start and read from the notification callback.
        /// </summary>
        private Dictionary<string, List<TagBinding>> _fastAccessToBindings;


        public void Start()
        {
            this.CreateSubscription();

            this._fastAccessToBindings.Clear();
            foreach (TagBinding binding in this.Bindings)
            {
                // For example, two bindings with Source "A" and one with Source "B" give A → [b1,
                // b2] and B → [b3], which leads to two monitored items.
                if (!this._fastAccessToBindings.ContainsKey(binding.Source))
                {
                    this._fastAccessToBindings.Add(binding.Source, new List<TagBinding> { binding });
                }
                else
                {
                    this._fastAccessToBindings[binding.Source].Add(binding);
                }
            }

            if (this._fastAccessToBindings.Count > 0)
            {
                foreach (string tagName in this._fastAccessToBindings.Keys)
                {
                    // Each item targets the string identifier in the connection's namespace index
                    // and samples every 1000 ms, matching the publishing interval. QueueSize and
                    // DiscardOldest are also set explicitly here.
                    Opc.Ua.Client.MonitoredItem monitoredItem = new Opc.Ua.Client.MonitoredItem(
                        this._subscription.DefaultItem)
                    {
                        StartNodeId = new Opc.Ua.NodeId(tagName,
                            (ushort)this.OpcClient.OpcConnection.NamespaceIndex),
                        AttributeId = Opc.Ua.Attributes.Value,
                        DisplayName = TagBinding.GetParameter(tagName),
                        MonitoringMode = Opc.Ua.MonitoringMode.Reporting,
                        SamplingInterval = 1000,
                        QueueSize = 0,
                        DiscardOldest = true
                    };

                    monitoredItem.Notification += this.MonitoredItem_Notification;
                    this._subscription.AddItem(monitoredItem);
                }

                // All new items reach the server in one ApplyChanges call; with no bindings this
                // is skipped, but the empty subscription created above remains.
                this._subscription.ApplyChanges();
            }
        }

        public void Stop()
        {
            if (this._subscription == null)
            {
                return;
            }

            // Handlers are detached first, so this reader stops receiving callbacks from these
            // items.
            foreach (Opc.Ua.Client.MonitoredItem monitoredItem in this._subscription.MonitoredItems)
            {
                monitoredItem.Notification -= this.MonitoredItem_Notification;
            }

            this._subscription.Delete(true);
            this.OpcClient.CurrentSession.RemoveSubscription(this._subscription);
            // Clearing the field lets CreateSubscription build a fresh subscription on the next
            // Start.
            this._subscription = null;
        }

        /// <summary>
        /// Does nothing when a subscription already exists, so settings such as SubscriptionName
        /// only take effect when a new subscription is created.
        /// </summary>
        private void CreateSubscription()
        {
            if (this._subscription == null)
            {
                // Starts from the session's DefaultSubscription settings, then overrides
                // publishing to every 1000 ms with keep-alive and lifetime counts of 10, at most
                // 1000 notifications per publish, and priority 100.
                this._subscription = new Opc.Ua.Client.Subscription(this.OpcClient.CurrentSession.DefaultSubscription)
                {
                    PublishingEnabled = true,
                    PublishingInterval = 1000,
                    KeepAliveCount = 10,
                    LifetimeCount = 10,
                    MaxNotificationsPerPublish = 1000,
                    Priority = 100
                };

                // An empty or null name keeps whatever display name was copied from the default
                // subscription.
                if (string.IsNullOrEmpty(this.SubscriptionName) == false)
                {
                    this._subscription.DisplayName = this.SubscriptionName;
                }

                // The subscription is registered with the session before Create is called on it.
                this.OpcClient.CurrentSession.AddSubscription(this._subscription);
                this._subscription.Create();
            }
        }

        private void MonitoredItem_Notification(Opc.Ua.Client.MonitoredItem monitoredItem,
            Opc.Ua.Client.MonitoredItemNotificationEventArgs e)
        {
            try
            {
                if (this.OpcClient == null || this.OpcClient.CurrentSession == null)
                {
                    return;
                }

                if (!(e.NotificationValue is Opc.Ua.MonitoredItemNotification notification))
                {
                    return;
                }

                // The .NET type comes from the built-in type and value rank of the received
                // variant. It is stored in each binding's descriptor, which the writer then reuses
                // instead of asking the server.
                Type type = Opc.Ua.TypeInfo.GetSystemType(notification.Value.WrappedValue.TypeInfo.BuiltInType,
                    notification.Value.WrappedValue.TypeInfo.ValueRank);
                // Asks for the value as IComparable with a null default; a value of another kind
                // gives null, and then nothing is updated and no trend sample is stored.
                IComparable parameterValue = notification.Value.GetValue<IComparable>(null);

                if (parameterValue != null)
                {
                    // The identifier string matches the dictionary key, because the monitored item
                    // was created from that same string.
                    string tagName = monitoredItem.StartNodeId.Identifier.ToString();

                    if (this._fastAccessToBindings.TryGetValue(tagName, out List<TagBinding> list))
                    {
                        // Two passes are used so that all bindings on this node hold the new value
                        // and descriptor before any read event fires; a handler for one binding
                        // therefore already sees its siblings updated.
                        foreach (TagBinding bind in list)
                        {
                            bind.SetValueWithoutEventValueReadedInvoke(parameterValue);
                            bind.Descriptor = new OpcDescriptor(notification.ClientHandle, type);
                        }

                        foreach (TagBinding bind in list)
                        {
                            bind.ForceValueReadedInvoke();
                        }
                    }

                    // The trend sample is keyed by the node identifier and stores the source
                    // timestamp and raw value, even when no binding matched the node.
                    if (this.IsSupportedTrends)
                    {
                        TrendSampleItem sampleItem = new TrendSampleItem()
                            { Time = notification.Value.SourceTimestamp, Value = notification.Value.Value };

                        AmbientContext.TrendStorageContext.Storage.Add(tagName, sampleItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while handling a notification is traced and not rethrown.
                System.Diagnostics.Trace.TraceError("OpcUAReader notification handling failed: " + ex);
            }
        }
    }
}
