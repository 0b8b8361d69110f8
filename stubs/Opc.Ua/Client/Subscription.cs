// Stand-in for the OPC UA client stack (Opc.Ua.Client): subscriptions and monitored items. Each
// created subscription asks the server for changed values (Publish) every publishing interval and
// raises the items' Notification events, on a timer thread.
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Opc.Ua.Client
{
    public delegate void MonitoredItemNotificationEventHandler(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e);

    public class MonitoredItemNotificationEventArgs : EventArgs
    {
        public MonitoredItemNotificationEventArgs(object notificationValue)
        {
            NotificationValue = notificationValue;
        }

        /// <summary>A MonitoredItemNotification.</summary>
        public object NotificationValue { get; }
    }

    public class MonitoredItemStatus
    {
        public bool Created { get; internal set; }

        public ServiceResult Error { get; internal set; }
    }

    public class MonitoredItem
    {
        private static int s_lastClientHandle;

        public MonitoredItem()
        {
            ClientHandle = (uint)Interlocked.Increment(ref s_lastClientHandle);
            AttributeId = Attributes.Value;
            SamplingInterval = 1000;
            Status = new MonitoredItemStatus();
        }

        /// <summary>
        /// Copies only AttributeId and SamplingInterval from the template in this stub, whereas the
        /// library's copy also takes over fields such as DisplayName and StartNodeId.
        /// </summary>
        public MonitoredItem(MonitoredItem template)
            : this()
        {
            if (template != null)
            {
                AttributeId = template.AttributeId;
                SamplingInterval = template.SamplingInterval;
            }
        }

        public event MonitoredItemNotificationEventHandler Notification;

        public string DisplayName { get; set; }

        public NodeId StartNodeId { get; set; }

        public uint AttributeId { get; set; }

        /// <summary>Milliseconds between the server's samples of the value.</summary>
        public int SamplingInterval { get; set; }

        public uint ClientHandle { get; }

        /// <summary>Free for the caller's use.</summary>
        public object Handle { get; set; }

        public MonitoredItemStatus Status { get; }

        public bool Created
        {
            get { return Status.Created; }
        }

        public object LastValue { get; private set; }

        internal void RaiseNotification(MonitoredItemNotification notification)
        {
            LastValue = notification;
            MonitoredItemNotificationEventHandler handler = Notification;
            if (handler != null)
            {
                handler(this, new MonitoredItemNotificationEventArgs(notification));
            }
        }
    }

    public class Subscription
    {
        private readonly object m_lock = new object();
        private readonly List<MonitoredItem> m_items = new List<MonitoredItem>();
        private readonly List<MonitoredItem> m_deleted = new List<MonitoredItem>();
        private Timer m_publishTimer;

        public Subscription()
        {
            PublishingInterval = 1000;
            DefaultItem = new MonitoredItem();
        }

        public Subscription(Subscription template)
            : this()
        {
            if (template != null)
            {
                DisplayName = template.DisplayName;
                PublishingInterval = template.PublishingInterval;
                DefaultItem = new MonitoredItem(template.DefaultItem);
            }
        }

        public string DisplayName { get; set; }

        /// <summary>Milliseconds between publish requests.</summary>
        public int PublishingInterval { get; set; }

        public MonitoredItem DefaultItem { get; set; }

        public Session Session { get; internal set; }

        public uint Id { get; private set; }

        public bool Created
        {
            get { return Id != 0; }
        }

        public IEnumerable<MonitoredItem> MonitoredItems
        {
            get
            {
                lock (m_lock)
                {
                    return m_items.ToArray();
                }
            }
        }

        /// <summary>
        /// Creates only the subscription in this stub and starts a one-shot timer that drives its
        /// own Publish calls, so items added before stay uncreated until ApplyChanges; the
        /// library's Create also creates the items already added.
        /// </summary>
        public void Create()
        {
            JObject response = Session.Call("CreateSubscription", new JObject { ["publishingInterval"] = PublishingInterval });
            Id = (uint)response["subscriptionId"];
            m_publishTimer = new Timer(OnPublish, null, PublishingInterval, Timeout.Infinite);
        }

        public void AddItem(MonitoredItem item)
        {
            lock (m_lock)
            {
                if (!m_items.Contains(item))
                {
                    m_items.Add(item);
                }
            }
        }

        public void RemoveItem(MonitoredItem item)
        {
            lock (m_lock)
            {
                if (m_items.Remove(item) && item.Created)
                {
                    m_deleted.Add(item);
                }
            }
        }

        /// <summary>Creates the added items on the server and deletes the removed ones.</summary>
        public void ApplyChanges()
        {
            // Only deletes removed items and creates new ones here: items whose settings changed
            // after creation are never modified on the server, unlike the library's ApplyChanges.
            List<MonitoredItem> added = new List<MonitoredItem>();
            List<MonitoredItem> deleted;
            lock (m_lock)
            {
                foreach (MonitoredItem item in m_items)
                {
                    if (!item.Created)
                    {
                        added.Add(item);
                    }
                }
                deleted = new List<MonitoredItem>(m_deleted);
                m_deleted.Clear();
            }
            if (deleted.Count > 0)
            {
                JArray handles = new JArray();
                foreach (MonitoredItem item in deleted)
                {
                    handles.Add(item.ClientHandle);
                    item.Status.Created = false;
                }
                Session.Call("DeleteMonitoredItems", new JObject { ["subscriptionId"] = Id, ["clientHandles"] = handles });
            }
            CreateItems(added);
        }

        private void CreateItems(List<MonitoredItem> items)
        {
            if (items.Count == 0)
            {
                return;
            }
            JArray requests = new JArray();
            foreach (MonitoredItem item in items)
            {
                requests.Add(new JObject
                {
                    ["clientHandle"] = item.ClientHandle,
                    ["nodeId"] = item.StartNodeId.ToString(),
                    ["attributeId"] = item.AttributeId,
                    ["samplingInterval"] = item.SamplingInterval
                });
            }
            JObject response = Session.Call("CreateMonitoredItems", new JObject { ["subscriptionId"] = Id, ["items"] = requests });
            JArray results = (JArray)response["results"];
            for (int ii = 0; ii < items.Count; ii++)
            {
                JObject result = (JObject)results[ii];
                uint status = (uint)result["status"];
                items[ii].Status.Created = StatusCode.IsGood(status);
                items[ii].Status.Error = StatusCode.IsGood(status) ? null : new ServiceResult(status, (string)result["info"]);
            }
        }

        /// <summary>After a reconnect: the server has a new session, so the subscription and items are created anew.</summary>
        internal void Recreate()
        {
            if (!Created)
            {
                return;
            }
            StopPublishing();
            List<MonitoredItem> items;
            lock (m_lock)
            {
                foreach (MonitoredItem item in m_items)
                {
                    item.Status.Created = false;
                }
                items = new List<MonitoredItem>(m_items);
                m_deleted.Clear();
            }
            Create();
            CreateItems(items);
        }

        public void Delete(bool silent)
        {
            StopPublishing();
            try
            {
                Session.Call("DeleteSubscription", new JObject { ["subscriptionId"] = Id });
            }
            catch (ServiceResultException)
            {
                if (!silent)
                {
                    throw;
                }
            }
            Id = 0;
        }

        internal void StopPublishing()
        {
            lock (m_lock)
            {
                if (m_publishTimer != null)
                {
                    m_publishTimer.Dispose();
                    m_publishTimer = null;
                }
            }
        }

        private void OnPublish(object state)
        {
            Timer timer = m_publishTimer;
            try
            {
                JObject response = Session.Call("Publish", new JObject { ["subscriptionId"] = Id });
                Dictionary<uint, MonitoredItem> items = new Dictionary<uint, MonitoredItem>();
                foreach (MonitoredItem item in MonitoredItems)
                {
                    items[item.ClientHandle] = item;
                }
                foreach (JObject notification in (JArray)response["notifications"])
                {
                    MonitoredItem item;
                    if (items.TryGetValue((uint)notification["clientHandle"], out item))
                    {
                        item.RaiseNotification(new MonitoredItemNotification
                        {
                            ClientHandle = item.ClientHandle,
                            Value = UaChannel.ToDataValue(notification)
                        });
                    }
                }
            }
            catch (ServiceResultException)
            {
                // The session's keep-alive reports a lost connection; publishing goes on after a reconnect.
            }
            lock (m_lock)
            {
                if (m_publishTimer != null && m_publishTimer == timer)
                {
                    m_publishTimer.Change(PublishingInterval, Timeout.Infinite);
                }
            }
        }
    }
}
