/*
 * Keeps a local copy of an MQTT edge device's analog output (AO) and digital input (DI) state and
 * pushes every change to a view. The constructor sizes the per-channel lists from the device
 * profile, builds the topic list, and connects and subscribes. Incoming messages are routed by
 * topic text to handlers that parse the JSON into the local copy and refresh the view. The setters
 * change the cached object, tag it with a running config id, publish it to the matching set topic
 * through PublishWithAck and return that call's result. AO values are shown only after a
 * per-channel init state has seen two messages.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud.Properties;
using Mqtt_managedClient;
using Newtonsoft.Json;
using System;
using System.Text;

namespace Advantech.Cloud.CloudIoPage.Cloud6224
{
    internal class FormCloudAoDiPres
    {
        /// <summary>
        /// Only receives refresh calls; the presenter never reads anything back from the view.
        /// </summary>
        IFormCloudAoDiView m_view;

        // The meta info of the mqtt device (adam-6224). The status and
        // configuration of AO and DI all came from the MQTT device
        MqttDeviceInfo m_deviceInfo;

        // mqtt client to communicate with the iot edge device-adam6224e
        AdamMqttClient m_adamMqttClient;
        /// <summary>
        /// Cache whose AO and DI lists are indexed by channel number; handlers index them with the
        /// ChannelNumber taken from the payload, so a number outside the constructed range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        CloudIoCfg m_cloudIoCfg;

        Adam6000Type    m_a6type;

        /// <summary>
        /// Kept so that Dispose unsubscribes exactly the set that was subscribed.
        /// </summary>
        List<string>    m_topics = new List<string>();
        /// <summary>
        /// Combined with m_cfgId to form ids such as "AoDi0", "AoDi1", one per published setting.
        /// </summary>
        private static string CfgIdPrefix = "AoDi";
        private const string UNIT_mV  = "mV";
        private const string UNIT_V  = "V";
        /// <summary>
        /// For "mV" and "V" mapping units the code divides device values by this on read and
        /// multiplies by it on write, e.g. 2500 becomes 2.5 and 2.5 becomes 2500.
        /// </summary>
        readonly float EngineeringDataScaling = 1000.0f;
        /// <summary>
        /// Shared by every setter and incremented after each use, so ids stay distinct within one
        /// presenter instance.
        /// </summary>
        int m_cfgId;
        public FormCloudAoDiPres(IFormCloudAoDiView view, MqttDeviceInfo deviceInfo)
        {
            m_view = view;
            m_deviceInfo = deviceInfo;
            m_cloudIoCfg = new CloudIoCfg();
            // Strips the prefix before the lookup, e.g. "ADAM-6224" is passed as "6224".
            m_a6type = UtClass.GetAdam6000Type(m_deviceInfo.DeviceName.Replace("ADAM-", ""));
            m_cfgId = 0;
            // initialize cloud io configuration
            if (m_deviceInfo.Profile.AOn > 0)
            {
                for (int i = 0; i < m_deviceInfo.Profile.AOn; i++)
                {
                    var chCfg = new JsonAoChCfg();
                    chCfg.ChannelNumber = i;
                    m_cloudIoCfg.AoChCfg.Add(chCfg);

                    var i_jsonAoValue = new JsonAoValue();
                    i_jsonAoValue.ChannelNumber = i;

                    m_cloudIoCfg.AoValue.Add(i_jsonAoValue);
                    // Every AO channel starts UnInit; UpdateAoIoInitValueState moves it forward as
                    // messages arrive.
                    m_cloudIoCfg.AoValueOrCfgInited.Add(IoInitValueUpdateState.UnInit);
                }
            }
            if (m_deviceInfo.Profile.DIn > 0)
            {
                for (int i = 0; i < m_deviceInfo.Profile.DIn; i++)
                {
                    var i_jsonDiChCfg = new JsonDiChCfg();
                    i_jsonDiChCfg.ChannelNumber = i;
                    m_cloudIoCfg.DiChCfg.Add(i_jsonDiChCfg);

                    var i_jsonDiValue = new JsonDiValue();
                    i_jsonDiValue.ChannelNumber = i;

                    m_cloudIoCfg.DiValue.Add(i_jsonDiValue);
                    m_cloudIoCfg.DiValueOrCfgInited.Add(IoInitValueUpdateState.UnInit);
                }
            }

            // Runs last so that every list is already sized before any message can reach a
            // handler.
            SetupMqttClient();
        }

        private void SetupMqttClient()
        {
            // Each AO channel has update and ack topics for both config and value, e.g.
            // "Advantech/{mac}/update/sensor/ao_value/slot_0/ch_1"; ack topics reach the
            // dispatcher but are dropped there because they lack "update".
            for (int i = 0; i < m_deviceInfo.Profile.AOn; i++)
            {
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/ao_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/ao_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/ao_value/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/ao_value/slot_0/ch_{1}", m_deviceInfo.MacId, i));
            }

            // DI channels have no value ack topic because nothing here publishes DI values.
            for (int i = 0; i < m_deviceInfo.Profile.DIn; i++)
            {
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/di_value/slot_0/ch_{1}", m_deviceInfo.MacId, i));
            }

            // These slot-wide topics are not per channel: the AO general config, its ack, and the
            // Modbus address topic.
            m_topics.Add(string.Format("Advantech/{0}/update/sensor/ao_genconfig/slot_0", m_deviceInfo.MacId));
            m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/ao_genconfig/slot_0", m_deviceInfo.MacId));
            m_topics.Add(string.Format("Advantech/{0}/cfg/UserDefMBAddr", m_deviceInfo.MacId));

            InitMqttClientConfig(m_deviceInfo.MqttClientConf);
            if (m_adamMqttClient != null)
            {
                // Connects before subscribing, since the subscription goes through this client.
                m_adamMqttClient.Connect();
                m_adamMqttClient.SubscribeTopic(m_topics);
            }
        }

        private bool InitMqttClientConfig(MqttClientConfig mqttClientConfig)
        {
            m_adamMqttClient = new AdamMqttClient(mqttClientConfig);
            m_adamMqttClient.OnSubscribedTopicArrived += OnSubscribedTopicArrived;
            return true;
        }

        /// <summary>
        /// Routes by substring, so only "update" topics for the five IO kinds reach a handler; the
        /// Modbus topic is matched on its last two path segments instead.
        /// </summary>
        private void OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain)
        {
            var tokens = topic.Split('/');
            string lastToken = tokens[tokens.Length - 1];
            string secondLastToken = "";
            // With two or fewer segments the second-last token stays empty, so the Modbus branch
            // cannot match.
            if (tokens.Length > 2)
            {
                secondLastToken = tokens[tokens.Length - 2];
            }

            if (topic.IndexOf("ao_value") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateAoStatus(payload);
                }
            }
            else if (topic.IndexOf("ao_config") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateAoChCfg(payload);
                }
            }
            else if (topic.IndexOf("ao_genconfig") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateAoGenCfg(payload);
                }
            }
            else if (topic.IndexOf("di_value") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateDiStatus(payload);
                }
            }
            else if (topic.IndexOf("di_config") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateDiChCfg(payload);
                }
            }
            else if (lastToken == "UserDefMBAddr" && secondLastToken == "cfg")
            {
                OnModbusChange(topic, payload);
            }
        }

        private void OnModbusChange(string topic, ArraySegment<byte> payload)
        {
            // Decodes only the bytes inside the segment's offset and count as UTF-8 and hands the
            // raw text to the view.
            string str = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            m_view.RefreshModbusInfo(str);

        }

        /// <summary>
        /// UnInit moves to WaitChCfg on the first AO value or config message and to Inited on the
        /// second, which then renders the cached value; both message kinds advance the same state.
        /// </summary>
        private void UpdateAoIoInitValueState(int channel)
        {
            if (m_cloudIoCfg.AoValueOrCfgInited[channel] == IoInitValueUpdateState.UnInit)
            {
                m_cloudIoCfg.AoValueOrCfgInited[channel] = IoInitValueUpdateState.WaitChCfg;
            }
            else if (m_cloudIoCfg.AoValueOrCfgInited[channel] == IoInitValueUpdateState.WaitChCfg)
            {
                m_cloudIoCfg.AoValueOrCfgInited[channel] = IoInitValueUpdateState.Inited;

                UpdateAoStatusHelper(channel);
            }
        }
        /// <summary>
        /// Renders the cached AO value; the 32-bit event status is split into halves, e.g.
        /// 0x00010002 gives high 1 and low 2.
        /// </summary>
        private void UpdateAoStatusHelper(int channel)
        {
            JsonAoValue chValue = m_cloudIoCfg.AoValue[channel];
            ushort rawValue = (ushort)chValue.ChannelRawValue;
            ushort range = (ushort)chValue.OutputRange;
            float engData = chValue.ChannelEngineeringData;
            int ChEventStatus = chValue.ChannelEventStatus;
            ushort chEventStatus_Hl= (ushort)(ChEventStatus >> 16);
            ushort chEventStatus_Ll= (ushort)(ChEventStatus & 0x0000ffff);

            if (chValue.MappingUnit == UNIT_mV || chValue.MappingUnit == UNIT_V)
            {
                engData = chValue.ChannelEngineeringData / EngineeringDataScaling;
            }

            //Output Range not Updated
            if (m_cloudIoCfg.AoChCfg[chValue.ChannelNumber].OutputRange != chValue.OutputRange)
            {
                m_view.SetAoChannelNotUpdatedState(channel);
                return;
            }

            m_view.RefreshAoChannelValue(channel, range, engData, chEventStatus_Hl, chEventStatus_Ll);
            m_view.RefreshOutputPanel(range);
        }
        private void UpdateAoStatus(ArraySegment<byte> payload)
        {
            // Replaces the whole cached value object, so fields absent from the JSON take their
            // default values.
            JsonAoValue chValue = JsonConvert.DeserializeObject<JsonAoValue>(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));
            m_cloudIoCfg.AoValue[chValue.ChannelNumber] = chValue;

            // Once a channel is Inited, each value renders at once; before that, a value only
            // advances the init state.
            if (m_cloudIoCfg.AoValueOrCfgInited[chValue.ChannelNumber] == IoInitValueUpdateState.Inited)
            {
                UpdateAoStatusHelper(chValue.ChannelNumber);
            }
            else
            {
                UpdateAoIoInitValueState(chValue.ChannelNumber);
            }
        }
        private void UpdateAoGenCfg(ArraySegment<byte> payload)
        {
            // The safety panel is refreshed because it combines this slot-wide enable flag with
            // the per-channel range and safety values.
            JsonAoGenCfg genCfg = JsonConvert.DeserializeObject<JsonAoGenCfg>(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));
            m_cloudIoCfg.AoGenCfg = genCfg;
            RefreshAoModbusSettingSafetyInfo();
        }

        /// <summary>
        /// The safety flag is on only when EnableSafetyValue is exactly 1 and off while no general
        /// config has arrived; a channel with a null config entry keeps 0 in both arrays.
        /// </summary>
        private void RefreshAoModbusSettingSafetyInfo()
        {
            bool bSafetyEn = false;
            if (m_cloudIoCfg.AoGenCfg != null)
            {
                bSafetyEn = m_cloudIoCfg.AoGenCfg.EnableSafetyValue == 1;
            }
            ushort[] range_arr = new ushort[m_deviceInfo.Profile.AOn];
            ushort[] savety_val_arr = new ushort[m_deviceInfo.Profile.AOn];
            for (int i = 0; i < m_deviceInfo.Profile.AOn; i++)
            {
                if (m_cloudIoCfg.AoChCfg[i] != null)
                {
                    range_arr[i] = (ushort)m_cloudIoCfg.AoChCfg[i].OutputRange;
                    savety_val_arr[i] = (ushort)m_cloudIoCfg.AoChCfg[i].SafetyValue;
                }
                m_view.RefreshAoModbusSettingSafetyInfo(bSafetyEn, range_arr, savety_val_arr);
            }
        }
        private void UpdateAoChCfg(ArraySegment<byte> payload)
        {
            // Every '+' is removed from the JSON text before parsing, so a number written as +5
            // parses as 5; a '+' inside a string value is removed too.
            JsonAoChCfg chCfg = JsonConvert.DeserializeObject<JsonAoChCfg>(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count).Replace("+", ""));

            m_cloudIoCfg.AoChCfg[chCfg.ChannelNumber] = chCfg;

            // Config messages count toward init only until the channel is Inited, and after that
            // they do not re-render the value.
            if (m_cloudIoCfg.AoValueOrCfgInited[chCfg.ChannelNumber] != IoInitValueUpdateState.Inited)
            {
                UpdateAoIoInitValueState(chCfg.ChannelNumber);
            }

            // Range, slew rate and the Modbus row refresh on every config message, whatever the
            // init state.
            m_view.RefreshAoChannelRange(chCfg.ChannelNumber, (ushort)chCfg.OutputRange);
            m_view.RefreshAoChannelSlewRate(chCfg.ChannelNumber, (byte)chCfg.SlewRate);

            //Refresh Ao info in ao modbus setting
            m_view.RefreshAoModbusValue(chCfg.ChannelNumber, (ushort)chCfg.OutputRange, (ushort)chCfg.SafetyValue, (byte)chCfg.SlewRate);
            // Refresh Ao in Safty setting 
            RefreshAoModbusSettingSafetyInfo();

        }
        private void UpdateDiStatus(ArraySegment<byte> payload)
        {
            // DI values need no init gating; a SignalLogicStatus of 1 shows as on and any other
            // value as off.
            JsonDiValue chValue = JsonConvert.DeserializeObject<JsonDiValue>(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));
            m_cloudIoCfg.DiValue[chValue.ChannelNumber] = chValue;

            m_view.RefreshDiValue(chValue.ChannelNumber, chValue.SignalLogicStatus == 1, DiOperationModeConverter.ToAdam(chValue.Mode));
        }
        private void UpdateDiChCfg(ArraySegment<byte> payload)
        {
            // Fields absent from the payload reset to default values in the cache.
            JsonDiChCfg chCfg = JsonConvert.DeserializeObject<JsonDiChCfg>(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));

            m_cloudIoCfg.DiChCfg[chCfg.ChannelNumber] = chCfg;

            // Only 1 turns the filter or inversion on; any other value counts as off.
            m_view.RefreshDiChannelConfig(chCfg.ChannelNumber, chCfg.MinHighSignalWidth, chCfg.MinLowSignalWidth, chCfg.DigitalFilter == 1, chCfg.InvertSignal == 1);
            m_view.RefreshDiChannelOpMode(DiOperationModeConverter.ToAdam(chCfg.Mode), chCfg.ChannelNumber);
        }

        /// <summary>
        /// Reads the cache, which holds the last received config, or the defaults set in the
        /// constructor, or edits made by a setter.
        /// </summary>
        internal byte GetDiChannelOpMode(int channel)
        {
            return DiOperationModeConverter.ToAdam(m_cloudIoCfg.DiChCfg[channel].Mode);
        }

        internal void GetDiChannelConfig(int i_iChannel, ref uint filterHigh, ref uint filterLow, ref Boolean digitalFilterEn, ref Boolean invertSignalEn)
        {
            JsonDiChCfg chCfg = m_cloudIoCfg.DiChCfg[i_iChannel];
            filterHigh = chCfg.MinHighSignalWidth;
            filterLow = chCfg.MinLowSignalWidth;
            digitalFilterEn = (1 == chCfg.DigitalFilter);
            invertSignalEn = (1 == chCfg.InvertSignal);
        }

        /// <summary>
        /// Applies the same scaling as the display path, e.g. 2500 with unit "V" returns 2.5.
        /// </summary>
        internal float GetAoValue(int channel)
        {
            JsonAoValue ch_value = m_cloudIoCfg.AoValue[channel];

            float fvalue = ch_value.ChannelEngineeringData;
            if (ch_value.MappingUnit == UNIT_mV || ch_value.MappingUnit == UNIT_V)
            {
                fvalue = ch_value.ChannelEngineeringData / EngineeringDataScaling;
            }
            return fvalue;
        }

        internal ushort GetAoStartupValue(int channel)
        {
            return (ushort)m_cloudIoCfg.AoChCfg[channel].StartupValue;
        }


        internal ushort GetAoSafetyValue(int channel)
        {
            return (ushort)m_cloudIoCfg.AoChCfg[channel].SafetyValue;
        }
        internal ushort GetAoChannelRange(int channel)
        {
            return (ushort)m_cloudIoCfg.AoChCfg[channel].OutputRange;
        }

        internal byte GetAoChannelSlewRate(int channel)
        {
            return (byte)m_cloudIoCfg.AoChCfg[channel].SlewRate;
        }
        /// <summary>
        /// Edits the cached general config in place, so an ao_genconfig update must have arrived
        /// first; before that the field is null and the assignment throws.
        /// </summary>
        internal Boolean SetAoSafetyEnable(bool enabled)
        {
            // With m_cfgId at 3 this id is "AoDi3" and the counter moves to 4; the id goes to
            // PublishWithAck along with the payload.
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);

            JsonAoGenCfg genCfg = m_cloudIoCfg.AoGenCfg;
            genCfg.EnableSafetyValue = enabled ? 1 : 0;
            genCfg.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = JsonConvert.SerializeObject(genCfg);
            string topic = "Advantech/" + m_deviceInfo.MacId + "/set/sensor/ao_genconfig/slot_0";
            byte[] returnPayload;

            // The cache is already changed at this point, whatever the publish result is.
            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnPayload);
        }

        /// <summary>
        /// Writes into the cached value object before publishing, so GetAoValue returns the new
        /// value before the device reports it.
        /// </summary>
        internal Boolean SetAoValue(int channel, float fValue)
        {
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            JsonAoValue chValue = m_cloudIoCfg.AoValue[channel];
            chValue.ChannelNumber = channel;
            chValue.ChannelEngineeringData = fValue;

            if (chValue.MappingUnit == UNIT_mV || chValue.MappingUnit == UNIT_V)
            {
                // Turns a display value into device units, e.g. 2.5 with unit "V" is sent as 2500.
                chValue.ChannelEngineeringData = fValue * EngineeringDataScaling;
            }

            chValue.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = Newtonsoft.Json.JsonConvert.SerializeObject(chValue);
            string topic = string.Format("Advantech/{0}/set/sensor/ao_value/slot_0/ch_{1}", m_deviceInfo.MacId, channel);
            byte[] returnPayload;

            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnPayload);
        }
        /// <summary>
        /// Serializes the whole cached channel config, so the other fields are sent with their
        /// cached values.
        /// </summary>
        internal bool SetAoStartupValue(int channel, ushort usValue)
        {
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            JsonAoChCfg chCfg = m_cloudIoCfg.AoChCfg[channel];
            chCfg.ChannelNumber = channel;
            chCfg.StartupValue = usValue;
            chCfg.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = Newtonsoft.Json.JsonConvert.SerializeObject(chCfg);
            string topic = string.Format("Advantech/{0}/set/sensor/ao_config/slot_0/ch_{1}", m_deviceInfo.MacId, channel);
            byte[] returnPayload;

            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnPayload);
        }

        internal bool SetAoSafetyValue(int channel, ushort usValue)
        {
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            JsonAoChCfg chCfg = m_cloudIoCfg.AoChCfg[channel];
            chCfg.ChannelNumber = channel;
            chCfg.SafetyValue = usValue;
            chCfg.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = Newtonsoft.Json.JsonConvert.SerializeObject(chCfg);
            string topic = string.Format("Advantech/{0}/set/sensor/ao_config/slot_0/ch_{1}", m_deviceInfo.MacId, channel);
            byte[] returnPayload;

            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnPayload);
        }
        /// <summary>
        /// A changed range marks the channel not-updated at once; UpdateAoStatusHelper keeps it
        /// that way until a value with the new range arrives.
        /// </summary>
        internal bool SetAoRangeUshort(int channel, ushort range)
        {
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            JsonAoChCfg chCfg = m_cloudIoCfg.AoChCfg[channel];
            if (chCfg.OutputRange != range)
            {
                m_view.SetAoChannelNotUpdatedState(channel);
            }
            chCfg.OutputRange = range;
            chCfg.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = Newtonsoft.Json.JsonConvert.SerializeObject(chCfg);
            string topic = string.Format("Advantech/{0}/set/sensor/ao_config/slot_0/ch_{1}", m_deviceInfo.MacId, channel);
            byte[] returnPayload;

            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnPayload);
        }

        /// <summary>
        /// Only the slew rate changes; the rest of the cached channel config is sent unchanged.
        /// </summary>
        internal Boolean SetAoSlewRate(int iChannel, byte bySlewRate)
        {
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            JsonAoChCfg chCfg = m_cloudIoCfg.AoChCfg[iChannel];
            chCfg.SlewRate = bySlewRate;
            chCfg.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = Newtonsoft.Json.JsonConvert.SerializeObject(chCfg);
            string topic = string.Format("Advantech/{0}/set/sensor/ao_config/slot_0/ch_{1}", m_deviceInfo.MacId, iChannel);
            byte[] returnPayload;

            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnPayload);
        }

        /// <summary>
        /// The booleans are sent as 1 or 0, the same encoding the update handler reads back.
        /// </summary>
        internal bool SetDiChannelConfig(int channel, uint lHigh, uint lLow, bool digitalFilterEn, bool invertSignalEn)
        {
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);

            JsonDiChCfg chCfg = m_cloudIoCfg.DiChCfg[channel];
            chCfg.DigitalFilter = digitalFilterEn ? 1 : 0;
            chCfg.InvertSignal = invertSignalEn ? 1 : 0;
            chCfg.MinHighSignalWidth = lHigh;
            chCfg.MinLowSignalWidth = lLow;
            chCfg.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = Newtonsoft.Json.JsonConvert.SerializeObject(chCfg);
            string topic = string.Format("Advantech/{0}/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, channel);
            byte[] returnMsgPayload;

            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnMsgPayload);
        }

        internal bool SetDiOperationMode(int channel, byte mode)
        {
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);

            JsonDiChCfg chCfg = m_cloudIoCfg.DiChCfg[channel];
            // ToEdgeHub converts the byte mode for sending; incoming configs go the other way
            // through ToAdam.
            chCfg.Mode = DiOperationModeConverter.ToEdgeHub(mode);
            chCfg.ConfigId = cfgId;
            ++m_cfgId;

            string strCfg = Newtonsoft.Json.JsonConvert.SerializeObject(chCfg);
            string topic = string.Format("Advantech/{0}/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, channel);
            byte[] returnMsgPayload;

            return m_adamMqttClient.PublishWithAck(topic, strCfg, cfgId, out returnMsgPayload);
        }

        /// <summary>
        /// Unsubscribes the stored topics and detaches the handler before disconnecting, so this
        /// presenter gets no further callbacks.
        /// </summary>
        public void Dispose()
        {
            if (m_adamMqttClient != null)
            {
                m_adamMqttClient.UnSubscribeTopic(m_topics);
                m_adamMqttClient.OnSubscribedTopicArrived -= OnSubscribedTopicArrived;
                m_adamMqttClient.Disconnect();
            }
        }
    }
}
