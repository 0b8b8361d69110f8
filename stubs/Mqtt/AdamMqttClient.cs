// Stand-in for the cloud MQTT helper library: Mqtt_managedClient.AdamMqttClient, a managed MQTT
// client that keeps its subscriptions across reconnects and publishes set commands that the
// module answers on the matching "ack" topic with the same cfg_id.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Advantech.AdamMqttClientHelper;
using Newtonsoft.Json.Linq;

namespace Mqtt_managedClient
{
    public class AdamMqttClient
    {
        public delegate void EventHandler_OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain);

        public event EventHandler_OnSubscribedTopicArrived OnSubscribedTopicArrived;

        private const int AckTimeout = 5000;
        private readonly MqttClientConfig m_config;
        private readonly List<string> m_topics = new List<string>();
        private readonly object m_lock = new object();
        private MqttConnection m_connection;
        private Timer m_reconnectTimer;
        private bool m_started;

        private string m_ackTopic;
        private string m_ackCfgId;
        private byte[] m_ackPayload;
        private readonly ManualResetEvent m_ackArrived = new ManualResetEvent(false);

        public AdamMqttClient(MqttClientConfig mqttClientConfig)
        {
            m_config = mqttClientConfig;
        }

        public bool IsConnected
        {
            get { return m_connection != null && m_connection.IsConnected; }
        }

        /// <summary>
        /// Connects once now; when that fails or the connection drops later, it tries again every
        /// ReconnectPeriod until Disconnect.
        /// </summary>
        public bool Connect()
        {
            lock (m_lock)
            {
                m_started = true;
            }
            bool connected = TryConnect();
            if (!connected)
            {
                ScheduleReconnect();
            }
            return connected;
        }

        public void Disconnect()
        {
            lock (m_lock)
            {
                m_started = false;
                if (m_reconnectTimer != null)
                {
                    m_reconnectTimer.Dispose();
                    m_reconnectTimer = null;
                }
                if (m_connection != null)
                {
                    m_connection.Close();
                    m_connection = null;
                }
            }
        }

        public bool SubscribeTopic(List<string> topics)
        {
            lock (m_lock)
            {
                foreach (string topic in topics)
                {
                    if (!m_topics.Contains(topic))
                    {
                        m_topics.Add(topic);
                    }
                }
            }
            MqttConnection connection = m_connection;
            return connection != null && connection.Subscribe(topics, AckTimeout);
        }

        public bool UnSubscribeTopic(List<string> topics)
        {
            lock (m_lock)
            {
                foreach (string topic in topics)
                {
                    m_topics.Remove(topic);
                }
            }
            MqttConnection connection = m_connection;
            return connection != null && connection.Unsubscribe(topics, AckTimeout);
        }

        /// <summary>
        /// Publishes payload to a ".../set/..." topic and waits for the module's answer on the
        /// same topic with "/ack/set/" in its place, carrying cfgId as "cfg_id".
        /// </summary>
        public bool PublishWithAck(string topic, string payload, string cfgId, out byte[] ackPayload)
        {
            ackPayload = null;
            MqttConnection connection = m_connection;
            if (connection == null || !connection.IsConnected)
            {
                return false;
            }
            int setIndex = topic.IndexOf("/set/");
            string ackTopic = setIndex < 0 ? topic : topic.Substring(0, setIndex) + "/ack" + topic.Substring(setIndex);

            bool subscribed;
            lock (m_lock)
            {
                subscribed = m_topics.Contains(ackTopic);
            }
            if (!subscribed)
            {
                SubscribeTopic(new List<string> { ackTopic });
            }
            lock (m_lock)
            {
                m_ackTopic = ackTopic;
                m_ackCfgId = cfgId;
                m_ackPayload = null;
                m_ackArrived.Reset();
            }
            if (!connection.Publish(topic, Encoding.UTF8.GetBytes(payload), 1, false, AckTimeout))
            {
                return false;
            }
            bool acked = m_ackArrived.WaitOne(AckTimeout);
            lock (m_lock)
            {
                ackPayload = m_ackPayload;
                m_ackTopic = null;
            }
            return acked;
        }

        private bool TryConnect()
        {
            MqttConnection connection = new MqttConnection(m_config);
            connection.MessageReceived += Connection_MessageReceived;
            connection.ConnectionLost += ScheduleReconnect;
            bool opened;
            try
            {
                opened = connection.Open();
            }
            catch (Exception)
            {
                connection.Close();
                opened = false;
            }
            if (!opened)
            {
                return false;
            }

            List<string> topics;
            lock (m_lock)
            {
                if (!m_started)
                {
                    connection.Close();
                    return false;
                }
                m_connection = connection;
                topics = new List<string>(m_topics);
            }
            if (topics.Count > 0)
            {
                connection.Subscribe(topics, AckTimeout);
            }
            return true;
        }

        private void ScheduleReconnect()
        {
            lock (m_lock)
            {
                if (!m_started || m_reconnectTimer != null)
                {
                    return;
                }
                int period = m_config.ReconnectPeriod > 0 ? m_config.ReconnectPeriod : 4000;
                m_reconnectTimer = new Timer(o =>
                {
                    lock (m_lock)
                    {
                        if (m_reconnectTimer != null)
                        {
                            m_reconnectTimer.Dispose();
                            m_reconnectTimer = null;
                        }
                    }
                    if (!TryConnect())
                    {
                        ScheduleReconnect();
                    }
                }, null, period, Timeout.Infinite);
            }
        }

        private void Connection_MessageReceived(string topic, ArraySegment<byte> payload, bool retain)
        {
            lock (m_lock)
            {
                if (m_ackTopic != null && topic == m_ackTopic && CarriesCfgId(payload, m_ackCfgId))
                {
                    byte[] copy = new byte[payload.Count];
                    Array.Copy(payload.Array, payload.Offset, copy, 0, payload.Count);
                    m_ackPayload = copy;
                    m_ackArrived.Set();
                }
            }
            EventHandler_OnSubscribedTopicArrived handler = OnSubscribedTopicArrived;
            if (handler != null)
            {
                handler(topic, payload, retain);
            }
        }

        /// <summary>
        /// An answer without a "cfg_id" is taken as the answer to the waiting request.
        /// </summary>
        private static bool CarriesCfgId(ArraySegment<byte> payload, string cfgId)
        {
            try
            {
                JObject ack = JObject.Parse(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));
                JToken id;
                return !ack.TryGetValue("cfg_id", out id) || (string)id == cfgId;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
