// Stand-in for the OPC UA client stack (Opc.Ua.Client): a session with a server over the stand-in's
// own protocol (see ../Channel.cs): browse, read, keep-alive and subscriptions.
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Opc.Ua.Client
{
    public delegate void KeepAliveEventHandler(Session session, KeepAliveEventArgs e);

    public class KeepAliveEventArgs : EventArgs
    {
        public KeepAliveEventArgs(ServiceResult status, ServerState currentState, DateTime currentTime)
        {
            Status = status;
            CurrentState = currentState;
            CurrentTime = currentTime;
        }

        public ServiceResult Status { get; }

        public ServerState CurrentState { get; }

        public DateTime CurrentTime { get; }
    }

    public class Session : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly List<Subscription> m_subscriptions = new List<Subscription>();
        private readonly IUserIdentity m_identity;
        private readonly uint m_sessionTimeout;
        private UaChannel m_channel;
        private Timer m_keepAliveTimer;
        private int m_keepAliveInterval = 5000;

        private Session(ConfiguredEndpoint endpoint, string sessionName, uint sessionTimeout, IUserIdentity identity)
        {
            ConfiguredEndpoint = endpoint;
            SessionName = sessionName;
            m_sessionTimeout = sessionTimeout;
            m_identity = identity ?? new UserIdentity();
            DefaultSubscription = new Subscription();
        }

        public event KeepAliveEventHandler KeepAlive;

        public ConfiguredEndpoint ConfiguredEndpoint { get; }

        public string SessionName { get; }

        public string SessionId { get; private set; }

        public IUserIdentity Identity
        {
            get { return m_identity; }
        }

        public Subscription DefaultSubscription { get; set; }

        public IEnumerable<Subscription> Subscriptions
        {
            get
            {
                lock (m_lock)
                {
                    return m_subscriptions.ToArray();
                }
            }
        }

        public bool Connected
        {
            get { return m_channel != null; }
        }

        /// <summary>Milliseconds between keep-alive requests.</summary>
        public int KeepAliveInterval
        {
            get { return m_keepAliveInterval; }
            set
            {
                m_keepAliveInterval = value;
                if (m_keepAliveTimer != null)
                {
                    m_keepAliveTimer.Change(value, value);
                }
            }
        }

        /// <summary>Opens a channel to the endpoint and creates a session on it.</summary>
        public static Session Create(ApplicationConfiguration configuration, ConfiguredEndpoint endpoint, bool updateBeforeConnect,
            string sessionName, uint sessionTimeout, IUserIdentity identity, IList<string> preferredLocales)
        {
            // This stub ignores configuration, updateBeforeConnect and preferredLocales. In the
            // library, updateBeforeConnect first asks the server for its endpoints and refreshes
            // the endpoint description before connecting. Here the description in the
            // ConfiguredEndpoint is sent exactly as given.
            Session session = new Session(endpoint, sessionName, sessionTimeout, identity);
            session.Open();
            return session;
        }

        private void Open()
        {
            UaChannel channel = UaChannel.Open(ConfiguredEndpoint.EndpointUrl, ConfiguredEndpoint.Configuration.OperationTimeout);
            try
            {
                UserIdentity user = m_identity as UserIdentity;
                JObject response = channel.Call("CreateSession", new JObject
                {
                    ["sessionName"] = SessionName,
                    ["sessionTimeout"] = m_sessionTimeout,
                    ["securityMode"] = ConfiguredEndpoint.Description.SecurityMode.ToString(),
                    ["securityPolicyUri"] = ConfiguredEndpoint.Description.SecurityPolicyUri,
                    ["userName"] = user == null ? null : user.UserName,
                    ["password"] = user == null ? null : user.Password
                });
                SessionId = (string)response["sessionId"];
            }
            catch
            {
                channel.Dispose();
                throw;
            }
            m_channel = channel;
            m_keepAliveTimer = new Timer(OnKeepAlive, null, m_keepAliveInterval, m_keepAliveInterval);
        }

        /// <summary>Opens a new channel and session, and creates the subscriptions again on it.</summary>
        public void Reconnect()
        {
            CloseChannel();
            Open();
            foreach (Subscription subscription in Subscriptions)
            {
                subscription.Recreate();
            }
        }

        internal JObject Call(string op, JObject arguments = null)
        {
            UaChannel channel = m_channel;
            if (channel == null)
            {
                throw new ServiceResultException(StatusCodes.BadSessionClosed, "The session is closed.");
            }
            return channel.Call(op, arguments);
        }

        private void OnKeepAlive(object state)
        {
            KeepAliveEventArgs e;
            try
            {
                JObject response = Call("KeepAlive");
                ServerState serverState;
                Enum.TryParse((string)response["state"], out serverState);
                e = new KeepAliveEventArgs(ServiceResult.Good, serverState, UaChannel.ToDateTime((string)response["currentTime"]));
            }
            catch (ServiceResultException ex)
            {
                e = new KeepAliveEventArgs(ex.Result, ServerState.Unknown, DateTime.UtcNow);
            }
            KeepAliveEventHandler handler = KeepAlive;
            if (handler != null && m_channel != null)
            {
                handler(this, e);
            }
        }

        public bool AddSubscription(Subscription subscription)
        {
            lock (m_lock)
            {
                if (m_subscriptions.Contains(subscription))
                {
                    return false;
                }
                subscription.Session = this;
                m_subscriptions.Add(subscription);
                return true;
            }
        }

        public bool RemoveSubscription(Subscription subscription)
        {
            if (subscription.Created)
            {
                subscription.Delete(true);
            }
            lock (m_lock)
            {
                return m_subscriptions.Remove(subscription);
            }
        }

        /// <summary>The forward hierarchical references of a node.</summary>
        public ReferenceDescriptionCollection FetchReferences(NodeId nodeId)
        {
            JObject response = Call("Browse", new JObject { ["nodeId"] = nodeId.ToString() });
            ReferenceDescriptionCollection references = new ReferenceDescriptionCollection();
            foreach (JObject reference in (JArray)response["references"])
            {
                NodeClass nodeClass;
                Enum.TryParse((string)reference["nodeClass"], out nodeClass);
                references.Add(new ReferenceDescription
                {
                    NodeId = new ExpandedNodeId(NodeId.Parse((string)reference["nodeId"])),
                    BrowseName = QualifiedName.Parse((string)reference["browseName"]),
                    DisplayName = new LocalizedText((string)reference["displayName"]),
                    NodeClass = nodeClass
                });
            }
            return references;
        }

        /// <summary>The node's attributes other than its value.</summary>
        public Node ReadNode(NodeId nodeId)
        {
            JObject response = Call("Read", new JObject { ["nodeId"] = nodeId.ToString() });
            NodeClass nodeClass;
            Enum.TryParse((string)response["nodeClass"], out nodeClass);
            // This stub always returns a plain Node with only these five attributes, whatever the
            // node class. The library's ReadNode reads the attributes that fit the class and
            // returns the matching node type, such as a VariableNode carrying data type and access
            // level.
            return new Node
            {
                NodeId = NodeId.Parse((string)response["nodeId"]),
                NodeClass = nodeClass,
                BrowseName = QualifiedName.Parse((string)response["browseName"]),
                DisplayName = new LocalizedText((string)response["displayName"]),
                Description = new LocalizedText((string)response["description"])
            };
        }

        /// <summary>The node's value attribute; a bad status of the value is thrown.</summary>
        public DataValue ReadValue(NodeId nodeId)
        {
            JObject response = Call("Read", new JObject { ["nodeId"] = nodeId.ToString() });
            DataValue value = UaChannel.ToDataValue(response);
            if (StatusCode.IsBad(value.StatusCode))
            {
                throw new ServiceResultException(new ServiceResult(value.StatusCode, nodeId.ToString()));
            }
            return value;
        }

        /// <summary>Deletes the subscriptions, closes the session and its channel.</summary>
        public StatusCode Close(int timeout)
        {
            foreach (Subscription subscription in Subscriptions)
            {
                subscription.StopPublishing();
            }
            StatusCode result = StatusCodes.Good;
            try
            {
                if (m_channel != null)
                {
                    // In this stub, timeout is only sent to the server as an argument. The request
                    // itself still waits for the channel's operation timeout, whereas the library
                    // uses timeout as the time limit of the close request.
                    Call("CloseSession", new JObject { ["deleteSubscriptions"] = true, ["timeout"] = timeout });
                }
            }
            catch (ServiceResultException ex)
            {
                result = ex.Result.StatusCode;
            }
            CloseChannel();
            return result;
        }

        private void CloseChannel()
        {
            if (m_keepAliveTimer != null)
            {
                m_keepAliveTimer.Dispose();
                m_keepAliveTimer = null;
            }
            UaChannel channel = m_channel;
            m_channel = null;
            if (channel != null)
            {
                channel.Dispose();
            }
        }

        public void Dispose()
        {
            Close(0);
        }
    }

    /// <summary>Tries to reconnect a session whose keep-alive failed, every reconnectPeriod ms, until it works.</summary>
    public class SessionReconnectHandler : IDisposable
    {
        private readonly object m_lock = new object();
        private Timer m_timer;
        private EventHandler m_callback;
        private int m_reconnectPeriod;

        public Session Session { get; private set; }

        public void BeginReconnect(Session session, int reconnectPeriod, EventHandler callback)
        {
            lock (m_lock)
            {
                Session = session;
                m_reconnectPeriod = reconnectPeriod;
                m_callback = callback;
                m_timer = new Timer(OnReconnect, null, reconnectPeriod, Timeout.Infinite);
            }
        }

        private void OnReconnect(object state)
        {
            try
            {
                Session.Reconnect();
            }
            catch (ServiceResultException)
            {
                lock (m_lock)
                {
                    if (m_timer != null)
                    {
                        m_timer.Change(m_reconnectPeriod, Timeout.Infinite);
                    }
                }
                return;
            }
            EventHandler callback;
            lock (m_lock)
            {
                callback = m_timer == null ? null : m_callback;
            }
            if (callback != null)
            {
                callback(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            lock (m_lock)
            {
                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
            }
        }
    }
}
