/*
 * Connects to the MQTT broker of one ADAM-6024 when the presenter is built, subscribes to
 * per-channel update and ack topics, and turns each arriving payload into a call on the view. AI
 * ranges from ai_config messages and the last AO value of each channel are kept between messages.
 * The range is used when readings come from the aggregate data topic, and the AO unit decides
 * whether outgoing values are scaled. SetAoValue and SetDoValue publish to a set topic with a
 * fresh config id and return the result of PublishWithAck. Dispose must be called to unsubscribe
 * and disconnect; the view does this when it closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamMqttClientHelper;
using Mqtt_managedClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Advantech.Cloud.CloudIoPage.Cloud6024
{
    /// <summary>
    /// Presenter of the ADAM-6024 cloud page: shows the AI, AO, DI and DO values the module
    /// publishes on its update topics, and sets AO and DO values, each set acknowledged by its
    /// config id ("AiAo0", "AiAo1", ...).
    /// </summary>
    internal class FormCloudAiAoPres : IDisposable
    {
        /// <summary>
        /// Config ids are this prefix plus a counter: "AiAo0", "AiAo1" and so on.
        /// </summary>
        private const string CfgIdPrefix = "AiAo";
        private const string UNIT_mV = "mV";
        private const string UNIT_V = "V";
        /// <summary>
        /// Factor between engineering data and the displayed value for mV and V outputs; for
        /// example, 2500 becomes 2.5.
        /// </summary>
        private const float EngineeringDataScaling = 1000f;

        private IFormCloudAiAoView m_view;
        private MqttDeviceInfo m_deviceInfo;
        private AdamMqttClient m_adamMqttClient;
        private List<string> m_topics = new List<string>();
        /// <summary>
        /// The last AO message seen per channel. Until one arrives for a channel, SetAoValue sends
        /// that channel's value unscaled.
        /// </summary>
        private Dictionary<int, JsonAoValue> m_aoValues = new Dictionary<int, JsonAoValue>();
        /// <summary>
        /// Input range per AI channel from ai_config messages. It is read only on the data topic
        /// path, where a channel with no config shows range 0.
        /// </summary>
        private Dictionary<int, ushort> m_aiRanges = new Dictionary<int, ushort>();
        /// <summary>
        /// One counter shared by AO and DO sets, so every set gets a different id.
        /// </summary>
        private int m_cfgId;

        public FormCloudAiAoPres(IFormCloudAiAoView view, MqttDeviceInfo deviceInfo)
        {
            m_view = view;
            m_deviceInfo = deviceInfo;
            SetupMqttClient();
        }

        private void SetupMqttClient()
        {
            // Every topic lives under "Advantech/<MacId>/".
            string prefix = "Advantech/" + m_deviceInfo.MacId + "/";
            // Older firmware reports AI readings only on the aggregate data topic.
            if (!UtClass.ChkFwDetailVersionSupport(m_deviceInfo.Profile.FwVer, FirmwareSupportList.FwVerSupportEnhancedAiValueTopic))
            {
                m_topics.Add(prefix + "data");
            }
            // Two topics per AI channel, two per AO and DO channel (value and ack) and one per DI
            // channel.
            for (int i = 0; i < m_deviceInfo.Profile.AIn; i++)
            {
                m_topics.Add(prefix + "update/sensor/ai_config/slot_0/ch_" + i);
                m_topics.Add(prefix + "update/sensor/ai_value/slot_0/ch_" + i);
            }
            for (int i = 0; i < m_deviceInfo.Profile.AOn; i++)
            {
                m_topics.Add(prefix + "update/sensor/ao_value/slot_0/ch_" + i);
                m_topics.Add(prefix + "ack/set/sensor/ao_value/slot_0/ch_" + i);
            }
            for (int i = 0; i < m_deviceInfo.Profile.DIn; i++)
            {
                m_topics.Add(prefix + "update/sensor/di_value/slot_0/ch_" + i);
            }
            for (int i = 0; i < m_deviceInfo.Profile.DOn; i++)
            {
                m_topics.Add(prefix + "update/sensor/do_value/slot_0/ch_" + i);
                m_topics.Add(prefix + "ack/set/sensor/do_value/slot_0/ch_" + i);
            }

            // The handler is attached before subscribing so messages delivered right after the
            // subscribe, such as retained ones, reach it.
            m_adamMqttClient = new AdamMqttClient(m_deviceInfo.MqttClientConf);
            m_adamMqttClient.OnSubscribedTopicArrived += OnSubscribedTopicArrived;
            m_adamMqttClient.Connect();
            m_adamMqttClient.SubscribeTopic(m_topics);
        }

        private void OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain)
        {
            // Ack topics contain no "update" and stop here; only update topics and the data topic
            // are handled.
            if (topic.IndexOf("update") == -1 && !topic.EndsWith("/data"))
            {
                return;
            }
            // Only the bytes of the segment are decoded, using its offset and count.
            string text = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            // The checks run from most to least specific. Whatever passes the filter above without
            // matching any kind is the data topic.
            if (topic.IndexOf("ai_config") != -1)
            {
                // Every "+" is removed from the text before it is parsed. The range is stored by
                // channel for later data-topic readings.
                JsonAiChCfg cfg = JsonConvert.DeserializeObject<JsonAiChCfg>(text.Replace("+", ""));
                m_aiRanges[cfg.ChannelNumber] = (ushort)cfg.InputRange;
            }
            else if (topic.IndexOf("ai_value") != -1)
            {
                JsonAiValue value = JsonConvert.DeserializeObject<JsonAiValue>(text);
                ushort range = (ushort)value.InputRange;
                // The raw value is scaled with the range reported in the same message; a channel
                // counts as enabled only when ChannelEnable is 1.
                m_view.RefreshAiValue(value.ChannelNumber, range, value.ChannelEnable == 1, AnalogInput.GetScaledValue(range, (ushort)value.ChannelRawValue));
            }
            else if (topic.IndexOf("ao_value") != -1)
            {
                JsonAoValue value = JsonConvert.DeserializeObject<JsonAoValue>(text);
                // The whole message is kept so a later SetAoValue knows the channel's unit.
                m_aoValues[value.ChannelNumber] = value;
                m_view.RefreshAoValue(value.ChannelNumber, (ushort)value.OutputRange, ToDisplay(value, value.ChannelEngineeringData));
            }
            else if (topic.IndexOf("di_value") != -1)
            {
                JsonDiValue value = JsonConvert.DeserializeObject<JsonDiValue>(text);
                m_view.RefreshDiValue(value.ChannelNumber, value.SignalLogicStatus == 1);
            }
            else if (topic.IndexOf("do_value") != -1)
            {
                JsonDoValue value = JsonConvert.DeserializeObject<JsonDoValue>(text);
                m_view.RefreshDoValue(value.ChannelNumber, value.ChannelValue == 1);
            }
            else
            {
                UpdateData(text);
            }
        }

        /// <summary>
        /// The data topic maps "aiN" to the reading in engineering units; channels without a key
        /// are left as they are.
        /// </summary>
        private void UpdateData(string text)
        {
            // Text that isn't a JSON object makes JObject.Parse throw.
            JObject data = JObject.Parse(text);
            for (int i = 0; i < m_deviceInfo.Profile.AIn; i++)
            {
                JToken reading;
                if (data.TryGetValue("ai" + i, out reading))
                {
                    ushort range;
                    // TryGetValue leaves range at 0 when no ai_config message has arrived for the
                    // channel.
                    m_aiRanges.TryGetValue(i, out range);
                    // Readings from this topic are always shown as enabled.
                    m_view.RefreshAiValue(i, range, true, (float)reading);
                }
            }
        }

        /// <summary>
        /// mV and V outputs travel multiplied by 1000.
        /// </summary>
        private static float ToDisplay(JsonAoValue value, float engineeringData)
        {
            // Units are compared with exact case.
            if (value.MappingUnit == UNIT_mV || value.MappingUnit == UNIT_V)
            {
                return engineeringData / EngineeringDataScaling;
            }
            return engineeringData;
        }

        internal bool SetAoValue(int channel, float value)
        {
            // The id is taken before the counter moves, so the first set uses "AiAo0".
            string cfgId = CfgIdPrefix + m_cfgId;
            m_cfgId++;
            JsonAoValue last;
            // The unit of the last reported value decides scaling; for example, 2.5 for a V
            // channel is sent as 2500.
            if (m_aoValues.TryGetValue(channel, out last) && (last.MappingUnit == UNIT_mV || last.MappingUnit == UNIT_V))
            {
                value *= EngineeringDataScaling;
            }
            Json6024AoValue aoValue = new Json6024AoValue { ChannelEngineeringData = value, ConfigId = cfgId };
            string topic = "Advantech/" + m_deviceInfo.MacId + "/set/sensor/ao_value/slot_0/ch_" + channel;
            byte[] ackPayload;
            // The ack is matched by the config id. Its payload is not used; only the success flag
            // is returned.
            return m_adamMqttClient.PublishWithAck(topic, JsonConvert.SerializeObject(aoValue), cfgId, out ackPayload);
        }

        internal bool SetDoValue(int channel, bool value)
        {
            string cfgId = CfgIdPrefix + m_cfgId;
            m_cfgId++;
            // The DO state is sent as 1 for on and 0 for off.
            Json6024DoValue doValue = new Json6024DoValue { ChannelValue = value ? 1 : 0, ConfigId = cfgId };
            string topic = "Advantech/" + m_deviceInfo.MacId + "/set/sensor/do_value/slot_0/ch_" + channel;
            byte[] ackPayload;
            return m_adamMqttClient.PublishWithAck(topic, JsonConvert.SerializeObject(doValue), cfgId, out ackPayload);
        }

        public void Dispose()
        {
            // The client is unsubscribed and detached before it disconnects, so no handler runs on
            // a closed page.
            m_adamMqttClient.UnSubscribeTopic(m_topics);
            m_adamMqttClient.OnSubscribedTopicArrived -= OnSubscribedTopicArrived;
            m_adamMqttClient.Disconnect();
        }
    }
}
