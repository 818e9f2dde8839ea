/*
 * Stand-in for OPC UA client subscriptions and monitored items. Create starts a publishing timer
 * on the session; ApplyChanges creates the added items whose node and attribute the server knows
 * (others stay uncreated and never report). Every PublishingInterval each created item in
 * Reporting mode samples its attribute through the session and, when the value or its status
 * differs from the last one reported, raises Notification with a MonitoredItemNotification, at most
 * MaxNotificationsPerPublish of them a cycle (the rest report on the next one). Sampling follows
 * the publishing timer; a failed sample (session lost) skips the cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Opc.Ua.Client
{
    public sealed class Subscription
    {
        private readonly List<MonitoredItem> _monitoredItems = new List<MonitoredItem>();
        private Timer _publishTimer;
        private int _publishing;

        public Subscription()
        {
            PublishingEnabled = true;
            PublishingInterval = 1000;
        }

        public Subscription(Subscription template) : this()
        {
            if (template != null)
            {
                PublishingEnabled = template.PublishingEnabled;
                PublishingInterval = template.PublishingInterval;
                KeepAliveCount = template.KeepAliveCount;
                LifetimeCount = template.LifetimeCount;
                MaxNotificationsPerPublish = template.MaxNotificationsPerPublish;
                Priority = template.Priority;
                DisplayName = template.DisplayName;
            }
        }

        public Session Session { get; internal set; }

        public string DisplayName { get; set; }

        public bool PublishingEnabled { get; set; }

        public int PublishingInterval { get; set; }

        public uint KeepAliveCount { get; set; }

        public uint LifetimeCount { get; set; }

        /// <summary>0 for no limit.</summary>
        public uint MaxNotificationsPerPublish { get; set; }

        public byte Priority { get; set; }

        public MonitoredItem DefaultItem { get; } = new MonitoredItem();

        public IEnumerable<MonitoredItem> MonitoredItems
        {
            get
            {
                lock (_monitoredItems)
                {
                    return _monitoredItems.ToArray();
                }
            }
        }

        public void AddItem(MonitoredItem monitoredItem)
        {
            lock (_monitoredItems)
            {
                _monitoredItems.Add(monitoredItem);
            }
        }

        public void Create()
        {
            if (Session == null)
            {
                throw new ServiceResultException(StatusCodes.BadNotConnected, "The subscription belongs to no session.");
            }

            ApplyChanges();
            _publishTimer = new Timer(_ => Publish(), null, PublishingInterval, PublishingInterval);
        }

        public void ApplyChanges()
        {
            foreach (MonitoredItem item in MonitoredItems.Where(item => !item.Created))
            {
                uint status = Session.Read(item.StartNodeId, item.AttributeId).StatusCode;
                item.Created = status != StatusCodes.BadNodeIdUnknown && status != StatusCodes.BadAttributeIdInvalid;
            }
        }

        public void Delete(bool silent)
        {
            _publishTimer?.Dispose();
            _publishTimer = null;
        }

        private void Publish()
        {
            if (!PublishingEnabled || Interlocked.Exchange(ref _publishing, 1) == 1)
            {
                return;
            }

            try
            {
                uint reported = 0;
                foreach (MonitoredItem item in MonitoredItems.Where(item => item.Created && item.MonitoringMode == MonitoringMode.Reporting))
                {
                    if (MaxNotificationsPerPublish > 0 && reported == MaxNotificationsPerPublish)
                    {
                        break;
                    }

                    if (item.Report(Session.Read(item.StartNodeId, item.AttributeId)))
                    {
                        reported++;
                    }
                }
            }
            catch (ServiceResultException)
            {
            }
            finally
            {
                Interlocked.Exchange(ref _publishing, 0);
            }
        }
    }

    public delegate void MonitoredItemNotificationEventHandler(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e);

    public sealed class MonitoredItemNotificationEventArgs : EventArgs
    {
        public MonitoredItemNotificationEventArgs(object notificationValue)
        {
            NotificationValue = notificationValue;
        }

        public object NotificationValue { get; }
    }

    public sealed class MonitoredItem
    {
        private static int _lastClientHandle;
        private DataValue _lastReported;

        public MonitoredItem()
        {
            ClientHandle = (uint)Interlocked.Increment(ref _lastClientHandle);
            AttributeId = Attributes.Value;
            MonitoringMode = MonitoringMode.Reporting;
        }

        public MonitoredItem(MonitoredItem template) : this()
        {
            if (template != null)
            {
                StartNodeId = template.StartNodeId;
                AttributeId = template.AttributeId;
                DisplayName = template.DisplayName;
                MonitoringMode = template.MonitoringMode;
                SamplingInterval = template.SamplingInterval;
                QueueSize = template.QueueSize;
                DiscardOldest = template.DiscardOldest;
            }
        }

        public event MonitoredItemNotificationEventHandler Notification;

        public uint ClientHandle { get; }

        public NodeId StartNodeId { get; set; }

        public uint AttributeId { get; set; }

        public string DisplayName { get; set; }

        public MonitoringMode MonitoringMode { get; set; }

        public int SamplingInterval { get; set; }

        public uint QueueSize { get; set; }

        public bool DiscardOldest { get; set; }

        internal bool Created { get; set; }

        /// <summary>Raises Notification if the sample differs from the last one reported.</summary>
        internal bool Report(DataValue sample)
        {
            if (_lastReported != null && Equals(_lastReported.Value, sample.Value) &&
                _lastReported.StatusCode.Code == sample.StatusCode.Code)
            {
                return false;
            }

            _lastReported = sample;
            Notification?.Invoke(this, new MonitoredItemNotificationEventArgs(
                new MonitoredItemNotification { ClientHandle = ClientHandle, Value = sample }));
            return true;
        }
    }
}
