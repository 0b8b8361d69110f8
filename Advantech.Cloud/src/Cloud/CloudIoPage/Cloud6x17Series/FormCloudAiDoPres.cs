/*
 * Connects an analog-input/digital-output device view to a device over MQTT. The constructor
 * builds per-channel AI and DO records in m_cloudIoCfg, sized from the device profile, and then
 * connects and subscribes to the per-channel topics. Incoming messages are routed by topic text to
 * handlers that deserialize the JSON into m_cloudIoCfg and refresh the view. Setter methods change
 * the cached records, tag them with a fresh ConfigId and publish to a matching set topic,
 * returning whether PublishWithAck succeeded. An AI channel's value is only shown once two value
 * or config messages have arrived for it. Dispose undoes the subscription and disconnects.
 */
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamMqttClientHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mqtt_managedClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    /// <summary>
    /// Presenter with no base type, so callers must call Dispose explicitly to release the MQTT
    /// client.
    /// </summary>
    class FormCloudAiDoPres
    {
        private IFormCloudAiDoView m_view;
        private MqttDeviceInfo m_deviceInfo;
        AdamMqttClient m_adamMqttClient;
        /// <summary>
        /// Cached mirror of device state, with each list indexed by channel number. Handlers
        /// replace entries with readbacks, and setters change entries in place before serializing
        /// them.
        /// </summary>
        CloudIoCfg m_cloudIoCfg;
        Adam6000Type m_a6type;
        /// <summary>
        /// Divisor applied in UpdateData for a fixed set of input range codes, so a reported 1500
        /// becomes 1.5.
        /// </summary>
        const float EngineeringDataScaling = 1000f;
        /// <summary>
        /// Filled once in SetupMqttClient and reused by Dispose, so exactly the same topics are
        /// unsubscribed.
        /// </summary>
        List<string> m_topics = new List<string>();
        private static string CfgIdPrefix = "Ai";
        /// <summary>
        /// Counter appended to "Ai" to give each publish its own ConfigId, for example "Ai0" then
        /// "Ai1". It is never reset and advances even when a publish fails.
        /// </summary>
        private int m_cfgId;
        /// <summary>
        /// Firmware version passed to ChkFwDetailVersionSupport. When the check fails, the flat
        /// data topic is subscribed as well.
        /// </summary>
        const string FwVerSupportEnhancedAiValueTopic = "6.14 B03";

        public FormCloudAiDoPres(IFormCloudAiDoView view,MqttDeviceInfo deviceInfo)
        {
            this.m_view = view;
            this.m_deviceInfo = deviceInfo;
            m_cloudIoCfg = new CloudIoCfg();
            // Strips the "ADAM-" prefix, so a name like "ADAM-6018" is looked up as "6018". The
            // resulting type gates the burnout-enable handling.
            m_a6type = UtClass.GetAdam6000Type(m_deviceInfo.DeviceName.Replace("ADAM-", ""));
            m_cfgId = 0;
            //generate json objects
            if (m_deviceInfo.Profile.AIn > 0)
            {
                // Adds one AI config, one AI value and one init-state entry per channel, so every
                // list lines up with channel numbers 0..AIn-1. A payload ChannelNumber outside
                // that range makes the handlers' list indexing throw.
                for (int i = 0; i < m_deviceInfo.Profile.AIn; i++)
                {
                    JsonAiChCfg aichCfg = new JsonAiChCfg();
                    aichCfg.ChannelNumber = i;
                    m_cloudIoCfg.AiChCfg.Add(aichCfg);
                    JsonAiValue aiValue = new JsonAiValue();
                    aiValue.ChannelNumber = i;
                    m_cloudIoCfg.AiValue.Add(aiValue);
                    // Every channel starts out waiting for its first messages. See
                    // UpdateAiIoInitValueState.
                    m_cloudIoCfg.AiValueOrCfgInited.Add(IoInitValueUpdateState.InitValueNotUpdated);
                }
            }
            if (m_deviceInfo.Profile.DOn > 0)
            {
                // Builds the DO config and value lists the same way, indexed by channel 0..DOn-1.
                for (int i = 0; i < m_deviceInfo.Profile.DOn; i++)
                {
                    JsonDoChCfg doChCfg = new JsonDoChCfg();
                    doChCfg.ChannelNumber = i;
                    m_cloudIoCfg.DoChCfg.Add(doChCfg);
                    JsonDoValue doValue = new JsonDoValue();
                    doValue.ChannelNumber = i;
                    m_cloudIoCfg.DoValue.Add(doValue);
                }

            }
            // Runs last, after the lists that the message handlers index into have been built.
            SetupMqttClient();

        }

        void SetupMqttClient()
        {
            if (!UtClass.ChkFwDetailVersionSupport(this.m_deviceInfo.Profile.FwVer, FwVerSupportEnhancedAiValueTopic))
            {
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/data");
            }

            // Subscribes four topics per AI channel, then two per DO channel, plus three shared
            // topics. For example, 4 AI and 2 DO channels give 23 topics, or 24 with the data
            // topic. The ack topics are subscribed, but OnSubscribedTopicArrived does not act on
            // them.
            for (int i = 0; i < m_deviceInfo.Profile.AIn; i++)
            {
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/update/sensor/ai_config/slot_0/ch_{i}");
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/ack/set/sensor/ai_config/slot_0/ch_{i}");

                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/update/sensor/ai_value/slot_0/ch_{i}");
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/ack/set/sensor/ai_value/slot_0/ch_{i}");

            }
            for (int i = 0; i < m_deviceInfo.Profile.DOn; i++)
            {
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/update/sensor/do_value/slot_0/ch_{i}");
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/ack/set/sensor/do_value/slot_0/ch_{i}");
            }
            m_topics.Add($"Advantech/{m_deviceInfo.MacId}/update/sensor/ai_genconfig/slot_0");
            m_topics.Add($"Advantech/{m_deviceInfo.MacId}/ack/set/sensor/ai_genconfig/slot_0");

            // This topic is recognized by its last two path segments, "cfg" and "UserDefMBAddr".
            m_topics.Add("Advantech/" + m_deviceInfo.MacId + "/cfg/UserDefMBAddr");

            // The arrival handler is attached inside InitMqttClientConfig, before Connect and
            // SubscribeTopic run.
            InitMqttClientConfig(m_deviceInfo.MqttClientConf);
            if (m_adamMqttClient != null)
            {
                m_adamMqttClient.Connect();
                m_adamMqttClient.SubscribeTopic(m_topics);
            }

        }

        /// <summary>
        /// Always creates a new client and returns true. The caller ignores the result.
        /// </summary>
        private bool InitMqttClientConfig(MqttClientConfig mqttClientConfig)
        {
            m_adamMqttClient = new AdamMqttClient(mqttClientConfig);

            m_adamMqttClient.OnSubscribedTopicArrived += OnSubscribedTopicArrived;
            return true;
        }

        /// <summary>
        /// Checks topic substrings in a fixed order, and only topics containing "update" reach the
        /// AI and DO handlers. An ack topic such as ".../ack/set/sensor/ai_value/..." enters the
        /// ai_value branch and is then dropped. The flat data topic and the Modbus topic are
        /// matched on their final segments instead.
        /// </summary>
        private void OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain)
        {
            string[] temp = topic.Split(new char[] { '/' });
            string cmdName = temp[temp.Length - 1];
            string moduleType = "";
            // Guards the index, so a topic with fewer than three segments, such as "a/b", leaves
            // moduleType empty.
            if (temp.Length > 2)
            {
                moduleType = temp[temp.Length - 2];
            }

            if (topic.IndexOf("ai_value") != -1)
            {
                if (topic.IndexOf("update") != -1)//receives readback data
                {
                    UpdateAiStatus(payload);
                }
            }
            else if (topic.IndexOf("ai_config") != -1)
            {
                if (topic.IndexOf("update") != -1)//receives readback data
                {
                    UpdateAiChCfg(payload);
                }
            }
            else if (topic.IndexOf("ai_genconfig") != -1)
            {
                if (topic.IndexOf("update") != -1)//receives readback data
                {
                    UpdateAiGenCfg(payload);
                }
            }
            else if (topic.IndexOf("do_value") != -1)
            {
                if (topic.IndexOf("update") != -1)//receives readback data
                {
                    UpdateDoStatus(payload);
                }
            }
            else if (cmdName == "data")
            {
                UpdateData(payload);
            }
            else if (cmdName== "UserDefMBAddr" && moduleType == "cfg")
            {
                this.OnModbusChange(topic, payload);
            }


        }       

        void OnModbusChange(string topic, ArraySegment<byte> payload)
        {
            // Decodes only the segment's slice of the underlying array, using Offset and Count.
            var strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            m_view.RefreshModbusInfo(strPayload);
        }

        /// <summary>
        /// Handles the flat data topic, which carries keys "ai0", "ai1" and so on for every channel
        /// in a single object.
        /// </summary>
        private void UpdateData(ArraySegment<byte> payload)
        {
            //{"ai0":0.027415999,"ai1":-0.0037199999}
            var strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            JObject obj = JObject.Parse(strPayload);
            
            
            int aiCount = this.m_deviceInfo.Profile.AIn;
            float voltage = 0;
            for (int i = 0; i < aiCount; i++)
            {
                string name = $"ai{i}";
                if (obj.ContainsKey(name))
                {
                    voltage = (float)(float)obj[name];
                }

                var ch = m_cloudIoCfg.AiChCfg[i];                
                var chData = m_cloudIoCfg.AiValue[i];                
                int range = ch.InputRange;
                bool enabled = ch.ChannelEnable == 1;                
                float value = voltage;
                // Only these range codes are divided by EngineeringDataScaling. Values for all
                // other ranges are passed through unchanged.
                if (ch.InputRange == 328 || ch.InputRange == 327 || ch.InputRange == 325 ||
                    ch.InputRange == 323 || ch.InputRange == 322 || ch.InputRange == 320)
                {
                    value = value / EngineeringDataScaling;
                }                
                // The status comes from the cached AiValue, because the flat payload carries only
                // values.
                ushort status = (ushort)chData.ChannelEventStatus;
                m_view.RefreshSingleChannel(i, range, enabled, value, status);
            }
        }

        private void UpdateAiGenCfg(ArraySegment<byte> payload)
        {
            var strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            JsonAiGenCfg cfg = JsonConvert.DeserializeObject<JsonAiGenCfg>(strPayload);
            // Stores the whole object. SetIntergrationTime and SetBurnoutMode later serialize this
            // cache, so fields they do not touch are sent as last read back.
            m_cloudIoCfg.AiGenCfg = cfg;
            // Burnout is shown as enabled for every model except Adam6018, which reports its own
            // enable flag.
            bool aiBurnoutEnabled = true;
            if (m_a6type == Adam6000Type.Adam6018)
            {
                aiBurnoutEnabled = cfg.BurnOutEnable == 1;
            }     
            m_view.RefreshIntegration((AiFilterMode)cfg.AiFilterMode);
            m_view.RefreshBurnoutDetectionMode(aiBurnoutEnabled, (AiBurnOutScaleMode)cfg.BurnOutMode);
        }

        /// <summary>
        /// The channel must be 0..AIn-1, or the list indexer throws.
        /// </summary>
        public int GetChannelRange(int channel)
        {
            return m_cloudIoCfg.AiChCfg[channel].InputRange;
        }

        public bool GetChannelEnable(int channel)
        {
            return m_cloudIoCfg.AiChCfg[channel].ChannelEnable == 1;
        }

        /// <summary>
        /// Changes the cached DO record before publishing, so it holds the requested value even if
        /// the ack fails. The next do_value readback replaces it.
        /// </summary>
        public bool SetDoValue(int channel, bool value)
        {
            string cfgId = $"{CfgIdPrefix}{m_cfgId}"; m_cfgId++;
            JsonDoValue doValueMsgObj = m_cloudIoCfg.DoValue[channel];
            doValueMsgObj.ChannelNumber = channel;
            doValueMsgObj.ChannelValue = value ? 1 : 0;
            doValueMsgObj.ConfigId = cfgId;
            string doValueMsg = JsonConvert.SerializeObject(doValueMsgObj);
            string doValueTopic = $"Advantech/{m_deviceInfo.MacId}/set/sensor/do_value/slot_0/ch_{doValueMsgObj.ChannelNumber}";
            byte[] ackPayload;
            // The ack payload is discarded, and only the success flag is returned.
            bool result = this.m_adamMqttClient.PublishWithAck(doValueTopic, doValueMsg, cfgId, out ackPayload);
            return result;
        }

        private void UpdateAiChCfg(ArraySegment<byte> payload)
        {
            // Removes every '+' character from the text before deserializing.
            var strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count).Replace("+", "");
            JsonAiChCfg cfg = JsonConvert.DeserializeObject<JsonAiChCfg>(strPayload);
            // Replaces the cached object, so later setters start from this readback's fields.
            m_cloudIoCfg.AiChCfg[cfg.ChannelNumber] = cfg;
            // Once both initial messages have arrived, config messages no longer advance the state
            // or trigger a value refresh.
            if (m_cloudIoCfg.AiValueOrCfgInited[cfg.ChannelNumber] != IoInitValueUpdateState.InitValueUpdatedCfgUpdated)
            {
                UpdateAiIoInitValueState(cfg.ChannelNumber);
            }
            m_view.RefreshChannelRange(cfg.ChannelNumber, (ushort)cfg.InputRange, true);
            m_view.RefreshChannelEnabled(cfg.ChannelNumber, cfg.ChannelEnable==1);
        }
        
        private void UpdateDoStatus(ArraySegment<byte> payload)
        {
            var strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            JsonDoValue cfg = JsonConvert.DeserializeObject<JsonDoValue>(strPayload);
            m_cloudIoCfg.DoValue[cfg.ChannelNumber] = cfg;
            m_view.RefreshDoStatus(cfg.ChannelNumber, cfg.ChannelValue == 1);            
        }
  
        /// <summary>
        /// Advances per channel on each arrival and counts arrivals, not message kinds. For
        /// example, a value moves the state from InitValueNotUpdated to
        /// InitValueUpdatedCfgNotUpdated, and a following config moves it to
        /// InitValueUpdatedCfgUpdated and renders the cached value. Two values in a row would do
        /// the same.
        /// </summary>
        private void UpdateAiIoInitValueState(int channel)
        {
            if (m_cloudIoCfg.AiValueOrCfgInited[channel] == IoInitValueUpdateState.InitValueNotUpdated)
            {// init value isn't updated
                m_cloudIoCfg.AiValueOrCfgInited[channel] = IoInitValueUpdateState.InitValueUpdatedCfgNotUpdated;//init value updated
            }
            else if (m_cloudIoCfg.AiValueOrCfgInited[channel] == IoInitValueUpdateState.InitValueUpdatedCfgNotUpdated)
            {// init value updated, the isn't updated
                m_cloudIoCfg.AiValueOrCfgInited[channel] = IoInitValueUpdateState.InitValueUpdatedCfgUpdated;//init value updated. cfg updated.
                UpdateAiStatusHelper(channel);
            }            
        }

        /// <summary>
        /// Renders a cached AI value only if its echoed range and enable flag match the cached
        /// config. Otherwise the channel is marked not updated, and no value, Modbus, minimum or
        /// maximum refresh happens until a matching value arrives.
        /// </summary>
        private void UpdateAiStatusHelper(int channel)
        {
            var aiValue = m_cloudIoCfg.AiValue[channel];
            int range = aiValue.InputRange;
            bool enabled = aiValue.ChannelEnable == 1;
            // Converts the raw reading using the range carried in the value message, not the range
            // in the config.
            float value=AnalogInput.GetScaledValue((ushort)range, (ushort)aiValue.ChannelRawValue);
            ushort status = (ushort)aiValue.ChannelEventStatus;
            var chCfg = m_cloudIoCfg.AiChCfg[aiValue.ChannelNumber];
            if (chCfg.InputRange != aiValue.InputRange ||
                chCfg.ChannelEnable != aiValue.ChannelEnable)
            {
                m_view.SetAiChannelNotUpdatedState(channel);
                return;
            }
            m_view.RefreshSingleChannel(channel,range,enabled,value,status);

            //refresh Modbus store current value
            m_view.RefreshAiModbusCurrentValue(channel, (ushort)range, enabled, aiValue.ChannelRawValue);

            m_view.RefreshAiMinValue(channel, (ushort)range, enabled, aiValue.MinimumAIRawValue);
            m_view.RefreshAiMaxValue(channel, (ushort)range, enabled, aiValue.MaximumAIRawValue);

        }

        /// <summary>
        /// Before initialization completes, a value is only cached and advances the state. After
        /// that, every value goes straight to UpdateAiStatusHelper.
        /// </summary>
        private void UpdateAiStatus(ArraySegment<byte> payload)
        {
            var strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            JsonAiValue aiValue = JsonConvert.DeserializeObject<JsonAiValue>(strPayload);
            m_cloudIoCfg.AiValue[aiValue.ChannelNumber] = aiValue;
            if (m_cloudIoCfg.AiValueOrCfgInited[aiValue.ChannelNumber] != IoInitValueUpdateState.InitValueUpdatedCfgUpdated)
            {
                UpdateAiIoInitValueState(aiValue.ChannelNumber);
            }
            else {
                UpdateAiStatusHelper(aiValue.ChannelNumber);
            }           
        }


        /// <summary>
        /// A changed range marks the channel not updated immediately. UpdateAiStatusHelper then
        /// keeps it that way until a value reporting the new range arrives.
        /// </summary>
        public bool SetChannelRange(int channel, ushort range)
        {
            string cfgId = $"{CfgIdPrefix}{m_cfgId}"; m_cfgId++;
            var chCfg = m_cloudIoCfg.AiChCfg[channel];
            if (chCfg.InputRange != range)
            {
                m_view.SetAiChannelNotUpdatedState(channel);
            }
            // Changes the cached config before the ack, so it holds the new range even if
            // publishing fails.
            chCfg.InputRange = range;
            chCfg.ConfigId = cfgId;            
            string chCfgMsg = JsonConvert.SerializeObject(chCfg);
            string chCfgTopic = $"Advantech/{m_deviceInfo.MacId}/set/sensor/ai_config/slot_0/ch_{channel}";
            byte[] ackPayload;
            bool result = this.m_adamMqttClient.PublishWithAck(chCfgTopic,chCfgMsg,cfgId,out ackPayload);
            return result;
        }

        public bool SetIntergrationTime(AiFilterMode integrationTime)
        {
            string cfgId = $"{CfgIdPrefix}{m_cfgId}"; m_cfgId++;
            var aiGenCfg = m_cloudIoCfg.AiGenCfg;
            // Changes the shared cached AiGenCfg, so the ConfigId and filter mode stay in it for
            // later general-config publishes.
            aiGenCfg.AiFilterMode = (int)integrationTime;
            aiGenCfg.ConfigId = cfgId;
            string aiGenCfgMsg = JsonConvert.SerializeObject(aiGenCfg);
            string aiGenCfgTopic = "Advantech/" + m_deviceInfo.MacId + "/set/sensor/ai_genconfig/slot_0";
            byte[] ackPayload;
            bool result = this.m_adamMqttClient.PublishWithAck(aiGenCfgTopic,aiGenCfgMsg, cfgId, out ackPayload);
            return result;
        }

        public bool SetBurnoutMode(bool enable, AiBurnOutScaleMode burnoutMode)
        {
            string cfgId = $"{CfgIdPrefix}{m_cfgId}"; m_cfgId++;
            var aiGenCfg = m_cloudIoCfg.AiGenCfg;
            // Only Adam6018 writes BurnOutEnable. Other models resend the cached field unchanged.
            if (m_a6type == Adam6000Type.Adam6018)
            {
                aiGenCfg.BurnOutEnable = enable ? 1 : 0;
            }
            aiGenCfg.BurnOutMode = (int)burnoutMode;
            aiGenCfg.ConfigId = cfgId;
            string aiGenCfgMsg = JsonConvert.SerializeObject(aiGenCfg);
            string aiGenCfgTopic = "Advantech/" + m_deviceInfo.MacId + "/set/sensor/ai_genconfig/slot_0";
            byte[] ackPayload;
            bool result = this.m_adamMqttClient.PublishWithAck(aiGenCfgTopic, aiGenCfgMsg, cfgId, out ackPayload);
            return result;
        }

        /// <summary>
        /// Does not mark the channel not updated itself. A value still reporting the old enable
        /// flag fails the match in UpdateAiStatusHelper and marks it then.
        /// </summary>
        public bool SetChannelEnable(int channel, bool enable)
        {
            string cfgId = $"{CfgIdPrefix}{m_cfgId}"; m_cfgId++;
            var chCfg = m_cloudIoCfg.AiChCfg[channel];
            chCfg.ChannelEnable = enable ? 1 : 0;
            chCfg.ConfigId = cfgId;
            string chCfgMsg = JsonConvert.SerializeObject(chCfg);
            string chCfgTopic = $"Advantech/{m_deviceInfo.MacId}/set/sensor/ai_config/slot_0/ch_{channel}";
            byte[] ackPayload;
            bool result = this.m_adamMqttClient.PublishWithAck(chCfgTopic, chCfgMsg, cfgId, out ackPayload);
            return result;
        }

        /// <summary>
        /// Reverses SetupMqttClient: it unsubscribes the same topic list, detaches the handler and
        /// disconnects.
        /// </summary>
        public void Dispose()
        {
            if (m_adamMqttClient != null)
            {
                this.m_adamMqttClient.UnSubscribeTopic(m_topics);
                this.m_adamMqttClient.OnSubscribedTopicArrived -= this.OnSubscribedTopicArrived;
                this.m_adamMqttClient.Disconnect();
            }
        }

        /// <summary>
        /// Builds a new message object instead of using the cached AiValue, and sends it on the
        /// channel's ai_value set topic.
        /// </summary>
        internal bool ClearMaxValue(int i_iChNo)
        {
            string cfgId = $"{CfgIdPrefix}{m_cfgId}"; m_cfgId++;
            Json6017AiMaxValueClear clear = new Json6017AiMaxValueClear();
            clear.ClearMaximumValue = 1;
            clear.ConfigId = cfgId;
            string cfgMsg = JsonConvert.SerializeObject(clear);
            string cfgTopic = $"Advantech/{m_deviceInfo.MacId}/set/sensor/ai_value/slot_0/ch_{i_iChNo}";
            byte[] ackPayload;
            bool result = this.m_adamMqttClient.PublishWithAck(cfgTopic, cfgMsg, cfgId, out ackPayload);
            return result;
        }

        /// <summary>
        /// Works like ClearMaxValue, setting ClearMinimumValue instead.
        /// </summary>
        internal bool ClearMinValue(int i_iChNo)
        {
            string cfgId = $"{CfgIdPrefix}{m_cfgId}"; m_cfgId++;
            Json6017AiMinValueClear clear = new Json6017AiMinValueClear();
            clear.ClearMinimumValue = 1;
            clear.ConfigId = cfgId;
            string cfgMsg = JsonConvert.SerializeObject(clear);
            string cfgTopic = $"Advantech/{m_deviceInfo.MacId}/set/sensor/ai_value/slot_0/ch_{i_iChNo}";
            byte[] ackPayload;
            bool result = this.m_adamMqttClient.PublishWithAck(cfgTopic, cfgMsg, cfgId, out ackPayload);
            return result;
        }
    }

}
