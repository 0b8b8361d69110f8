using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamMqttClientHelper;
using Mqtt_managedClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    internal class FormCloudAlarmChPres
    {
        // Attributes
        private IFormCloudAlarmChView m_view;
        private MqttDeviceInfo m_deviceInfo;
        private AdamMqttClient m_adamMqttClient;
        private List<string> m_topics = new List<string>();

        private CloudIoCfg m_cloudIoCfg;
        private Adam6000Type m_a6type;
        private int m_iCh;
        private const float EngineeringDataScaling = 1000;
        private const string FwVerSupportEnhancedAiValueTopic = "6.14 B03";
        private int m_cfgId;
        private static string CfgIdPrefix = "Alarm";

        /// <summary>
        /// tag is the AI channel this presenter serves. One config and value slot is created per AI
        /// and DO channel, so the message handlers can index by channel number. The MQTT connection
        /// starts at the end, after those lists exist.
        /// </summary>
        public FormCloudAlarmChPres(IFormCloudAlarmChView view, MqttDeviceInfo deviceInfo, int tag)
        {
            m_view = view;
            m_deviceInfo = deviceInfo;
            m_cloudIoCfg = new CloudIoCfg();
            // The device name is passed with its "ADAM-" prefix removed.
            m_a6type = UtClass.GetAdam6000Type(m_deviceInfo.DeviceName.Replace("ADAM-", ""));
            m_cfgId = 0;
            m_iCh = tag;

            // ai
            if (m_deviceInfo.Profile.AIn > 0)
            {
                for (int i = 0; i < m_deviceInfo.Profile.AIn; i++)
                {
                    // ai cfg
                    JsonAiChCfg aiChCfg = new JsonAiChCfg();
                    aiChCfg.ChannelNumber = i;
                    m_cloudIoCfg.AiChCfg.Add(aiChCfg);

                    // ai value
                    JsonAiValue aiValue = new JsonAiValue();
                    aiValue.ChannelNumber = i;
                    m_cloudIoCfg.AiValue.Add(aiValue);
                    m_cloudIoCfg.AiValueOrCfgInited.Add(IoInitValueUpdateState.NotInitialized);
                }
            }

            // do
            if (m_deviceInfo.Profile.DOn > 0)
            {
                for (int i = 0; i < m_deviceInfo.Profile.DOn; i++)
                {
                    // do cfg
                    JsonDoChCfg doChCfg = new JsonDoChCfg();
                    doChCfg.ChannelNumber = i;
                    m_cloudIoCfg.DoChCfg.Add(doChCfg);

                    // do value
                    JsonDoValue doValue = new JsonDoValue();
                    doValue.ChannelNumber = i;
                    m_cloudIoCfg.DoValue.Add(doValue);
                }
            }

            // Setup MQTT
            SetupMqttClient();
        }

        private void OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain)
        {
            // Extract topic item
            string[] topicArray = topic.Split('/');
            string item = topicArray[topicArray.Length - 1];

            // Matching is by substring, so the ai_value and ai_config checks must come before the
            // generic data item check. Ack topics are subscribed but fall through with no action,
            // because they lack "update".
            if (topic.IndexOf("ai_value") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateAiStatus(payload);
                }
            }
            else if (topic.IndexOf("ai_config") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateAiChCfg(payload);
                }
            }
            else if (topic.IndexOf("do_config") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    UpdateDoChCfg(payload);
                }
            }
            else if (item == "data")
            {
                UpdateData(payload);
            }
        }

        private void UpdateData(ArraySegment<byte> payload)
        {
            string strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);

            JObject objData = JObject.Parse(strPayload);
            float value = 0;
            string key = $"ai{this.m_iCh}";
            // When the payload has no entry for this channel, the value shown is 0.
            if (objData.ContainsKey(key))
            {
                value = (float)objData[key];
            }

            JsonAiChCfg aiChCfg = this.m_cloudIoCfg.AiChCfg[this.m_iCh];
            ushort InputRange = (ushort)aiChCfg.InputRange;
            float AiValue = value;
            // Only these range codes carry values scaled by EngineeringDataScaling. For example,
            // 12345 becomes 12.345. Every other range is passed through unchanged.
            if (InputRange == 328 ||
                InputRange == 327 ||
                InputRange == 325 ||
                InputRange == 323 ||
                InputRange == 322 ||
                InputRange == 320)
            {
                AiValue = AiValue / EngineeringDataScaling;
            }
            m_view.RefreshChannelValue(InputRange, AiValue);
        }

        private void SetupMqttClient()
        {
            // Firmware older than FwVerSupportEnhancedAiValueTopic reports readings only on the
            // aggregate data topic, so it is subscribed just for those devices.
            if (!UtClass.ChkFwDetailVersionSupport(m_deviceInfo.Profile.FwVer, FwVerSupportEnhancedAiValueTopic))
            {
                m_topics.Add("Advantech/" + m_deviceInfo.MacId + "/data");
            }
            for (int i = 0; i < m_deviceInfo.Profile.AIn; i++)
            {
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/ai_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/ai_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/ai_value/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/ai_value/slot_0/ch_{1}", m_deviceInfo.MacId, i));
            }
            for (int i = 0; i < m_deviceInfo.Profile.DOn; i++)
            {
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/do_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/do_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
            }

            // InitMqttClientConfig always creates a client, so this null check never fails here.
            this.InitMqttClientConfig(m_deviceInfo.MqttClientConf);
            if (this.m_adamMqttClient != null)
            {
                this.m_adamMqttClient.Connect();
                // The topic list must be complete before subscribing. Dispose unsubscribes the
                // same list.
                this.m_adamMqttClient.SubscribeTopic(m_topics);
            }
        }

        private bool InitMqttClientConfig(MqttClientConfig mqttClientConfig)
        {
            m_adamMqttClient = new AdamMqttClient(mqttClientConfig);
            m_adamMqttClient.OnSubscribedTopicArrived += this.OnSubscribedTopicArrived;
            return true;
        }

        private void UpdateAiChCfg(ArraySegment<byte> payload)
        {
            string strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            // Every '+' character is removed from the payload before it is deserialized.
            JsonAiChCfg aiChCfg = JsonConvert.DeserializeObject<JsonAiChCfg>(strPayload.Replace("+", ""));
            // The cache is updated for every channel, not only m_iCh. Later set requests serialize
            // the whole cached config, so keeping it current avoids sending stale fields.
            // ChannelNumber must lie within the AI count, or the indexer throws.
            m_cloudIoCfg.AiChCfg[aiChCfg.ChannelNumber] = aiChCfg;

            if (aiChCfg.ChannelNumber != m_iCh)
            {
                return;
            }

            if (m_cloudIoCfg.AiValueOrCfgInited[aiChCfg.ChannelNumber] != IoInitValueUpdateState.Initialized)
            {
                UpdateAiIoInitValueState(aiChCfg.ChannelNumber);
            }

            // Refresh UI
            m_view.RefreshRange((ushort)aiChCfg.InputRange);
            m_view.RefreshHighAlarmLimit(Convert.ToSingle(aiChCfg.HighAlarmValue, CultureInfo.InvariantCulture));
            m_view.RefreshLowAlarmLimit(Convert.ToSingle(aiChCfg.LowAlarmValue, CultureInfo.InvariantCulture));
            m_view.RefreshHighAlarmMode(aiChCfg.EnableHighAlarm == 1, aiChCfg.AlarmHighMode);
            m_view.RefreshLowAlarmMode(aiChCfg.EnableLowAlarm == 1, aiChCfg.AlarmLowMode);
            m_view.RefreshChannelEnabled(aiChCfg.ChannelEnable == 1);
        }

        private void UpdateDoChCfg(ArraySegment<byte> payload)
        {
            string strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            JsonDoChCfg doChCfg = JsonConvert.DeserializeObject<JsonDoChCfg>(strPayload);
            m_cloudIoCfg.DoChCfg[doChCfg.ChannelNumber] = doChCfg;

            // A DO reporting no mapping clears both mapping marks for that DO, whichever AI
            // channel it served before. This runs before the channel filter for that reason.
            if (doChCfg.DrivingAlarmMode == (int)AlarmDrived.None)
            {
                m_view.RefreshHighAlarmMapping(false, doChCfg.ChannelNumber);
                m_view.RefreshLowAlarmMapping(false, doChCfg.ChannelNumber);
            }

            // Only mappings driven by this presenter's AI channel turn a mark on.
            if (doChCfg.AiChDrivingAlarm != m_iCh)
            {
                return;
            }

            if (m_cloudIoCfg.AiValueOrCfgInited[m_iCh] != IoInitValueUpdateState.Initialized)
            {
                UpdateAiIoInitValueState(m_iCh);
            }

            // Refresh UI
            if (doChCfg.DrivingAlarmMode == (int)AlarmDrived.HighAlarm)
            {
                m_view.RefreshHighAlarmMapping(true, doChCfg.ChannelNumber);
            }
            else if (doChCfg.DrivingAlarmMode == (int)AlarmDrived.LowAlarm)
            {
                m_view.RefreshLowAlarmMapping(true, doChCfg.ChannelNumber);
            }
        }

        /// <summary>
        /// Moves a channel through NotInitialized, UpdatedFirstTime, Initialized. Any two arrivals
        /// (config or value) complete it. On the second one, the cached value is pushed to the view
        /// once, so the UI shows a reading only after both parts are likely cached.
        /// </summary>
        private void UpdateAiIoInitValueState(int channel)
        {
            if (m_cloudIoCfg.AiValueOrCfgInited[channel] == IoInitValueUpdateState.NotInitialized)
            {
                m_cloudIoCfg.AiValueOrCfgInited[channel] = IoInitValueUpdateState.UpdatedFirstTime;
            }
            else if (m_cloudIoCfg.AiValueOrCfgInited[channel] == IoInitValueUpdateState.UpdatedFirstTime)
            {
                m_cloudIoCfg.AiValueOrCfgInited[channel] = IoInitValueUpdateState.Initialized;
                UpdateAiStatusHelper(channel);
            }
        }

        private void UpdateAiStatusHelper(int channel)
        {
            var aiValue = m_cloudIoCfg.AiValue[channel];
            var aiChCfg = m_cloudIoCfg.AiChCfg[aiValue.ChannelNumber];
            var isMismatch = 0;

            // When the cached config and value disagree on range or enable state, the reading is
            // stale relative to the config. The view is told the channel is not updated instead of
            // showing a misleading value.
            if (aiChCfg.InputRange != aiValue.InputRange)
            {
                isMismatch = 1;
            }

            if (aiChCfg.ChannelEnable != aiValue.ChannelEnable)
            {
                isMismatch = 1;
            }

            if (isMismatch != 0)
            {
                m_view.SetAiChannelNotUpdatedState(channel);
                return;
            }

            // Both values are cast to ushort, so any fractional part of the raw value is dropped.
            m_view.RefreshChannelValue((ushort)aiValue.InputRange, (ushort)aiValue.ChannelRawValue);
            m_view.RefreshHighAlarmStatus(aiValue.HighAlarmStatus == 1);
            m_view.RefreshLowAlarmStatus(aiValue.LowAlarmStatus == 1);
        }

        private void UpdateAiStatus(ArraySegment<byte> payload)
        {
            string strPayload = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            var aiValue = JsonConvert.DeserializeObject<JsonAiValue>(strPayload);
            m_cloudIoCfg.AiValue[aiValue.ChannelNumber] = aiValue;

            if (aiValue.ChannelNumber != m_iCh)
            {
                return;
            }

            // Until the channel is initialized, value updates only advance the state and are not
            // shown.
            if (m_cloudIoCfg.AiValueOrCfgInited[aiValue.ChannelNumber] != IoInitValueUpdateState.Initialized)
            {
                UpdateAiIoInitValueState(aiValue.ChannelNumber);
                return;
            }

            UpdateAiStatusHelper(aiValue.ChannelNumber);
        }

        /// <summary>
        /// Unsubscribes and detaches the handler before disconnecting, so no message arrives at a
        /// presenter being torn down.
        /// </summary>
        public void Dispose()
        {
            if (m_adamMqttClient != null)
            {
                m_adamMqttClient.UnSubscribeTopic(m_topics);
                m_adamMqttClient.OnSubscribedTopicArrived -= this.OnSubscribedTopicArrived;
                m_adamMqttClient.Disconnect();
            }
        }

        /// <summary>
        /// Each set request sends the full cached channel config with a fresh ConfigId ("Alarm0",
        /// "Alarm1", ...). PublishWithAck matches the acknowledgement by that id. When disabled,
        /// the stored mode is left unchanged.
        /// </summary>
        public bool SetHighAlarmMode(bool enable, AlarmMode alarmMode)
		{
            string strCfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            var aiChCfg = m_cloudIoCfg.AiChCfg[m_iCh];
            aiChCfg.EnableHighAlarm = enable == true ? 1 : 0;
            if (enable)
            {
                aiChCfg.AlarmHighMode = (int)alarmMode;
            }
            aiChCfg.ConfigId = strCfgId;
            // The counter advances even if the publish fails, so ids are never reused within this
            // presenter.
            m_cfgId++;

			string strPayload = JsonConvert.SerializeObject(aiChCfg);
			string topic = string.Format("Advantech/{0}/set/sensor/ai_config/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] acceptedBy = null;
            bool bIsPublished = m_adamMqttClient.PublishWithAck(topic, strPayload, strCfgId, out acceptedBy);
			return (bIsPublished);
		}

		public bool SetLowAlarmMode(bool enable, AlarmMode alarmMode)
		{
            string strCfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            var aiChCfg = m_cloudIoCfg.AiChCfg[m_iCh];
            aiChCfg.EnableLowAlarm = enable == true ? 1 : 0;
            if (enable)
            {
                aiChCfg.AlarmLowMode = (int)alarmMode;
            }
            aiChCfg.ConfigId = strCfgId;
            m_cfgId++;

			string strPayload = JsonConvert.SerializeObject(aiChCfg);
			string topic = string.Format("Advantech/{0}/set/sensor/ai_config/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] acceptedBy = null;
            bool bIsPublished = m_adamMqttClient.PublishWithAck(topic, strPayload, strCfgId, out acceptedBy);
            return (bIsPublished);
		}

		internal bool SetHighAlarmLimit(float fVal)
		{
            string strCfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            var aiChCfg = m_cloudIoCfg.AiChCfg[m_iCh];
            // The limit is sent as text with a dot decimal separator, whatever the current culture.
            aiChCfg.HighAlarmValue = fVal.ToString(CultureInfo.InvariantCulture);
            aiChCfg.ConfigId = strCfgId;
            m_cfgId++;

			string strPayload = JsonConvert.SerializeObject(aiChCfg);
			string topic = string.Format("Advantech/{0}/set/sensor/ai_config/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] acceptedBy = null;
            bool bIsPublished = m_adamMqttClient.PublishWithAck(topic, strPayload, strCfgId, out acceptedBy);
            return (bIsPublished);
		}

		internal bool SetLowAlarmLimit(float fVal)
		{
            string strCfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            var aiChCfg = m_cloudIoCfg.AiChCfg[m_iCh];
            aiChCfg.LowAlarmValue = fVal.ToString(CultureInfo.InvariantCulture);
            aiChCfg.ConfigId = strCfgId;
            m_cfgId++;

			string strPayload = JsonConvert.SerializeObject(aiChCfg);
			string topic = string.Format("Advantech/{0}/set/sensor/ai_config/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] acceptedBy = null;
            bool bIsPublished = m_adamMqttClient.PublishWithAck(topic, strPayload, strCfgId, out acceptedBy);
            return (bIsPublished);
		}

		internal bool SetHighAlarmLatchClear()
		{
            string strCfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            // Only the alarm status and ConfigId are sent. Writing 0 clears the latched high alarm
            // on this channel.
            var aiValue = new Json6017AiValueHighAlarm();
            aiValue.HighAlarmStatus = 0;
            aiValue.ConfigId = strCfgId;
            m_cfgId++;

			string strPayload = JsonConvert.SerializeObject(aiValue);
			string topic = string.Format("Advantech/{0}/set/sensor/ai_value/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] acceptedBy = null;
            bool bIsPublished = m_adamMqttClient.PublishWithAck(topic, strPayload, strCfgId, out acceptedBy);
            return (bIsPublished);
		}

		internal bool SetLowAlarmLatchClear()
		{
            string strCfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            // Same as the high alarm clear, but for the latched low alarm.
            var aiValue = new Json6017AiValueLowAlarm();
            aiValue.LowAlarmStatus = 0;
            aiValue.ConfigId = strCfgId;
            m_cfgId++;

			string strPayload = JsonConvert.SerializeObject(aiValue);
			string topic = string.Format("Advantech/{0}/set/sensor/ai_value/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] acceptedBy = null;
            bool bIsPublished = m_adamMqttClient.PublishWithAck(topic, strPayload, strCfgId, out acceptedBy);
            return (bIsPublished);
		}


		/// <summary>
		/// Stamps a new ConfigId on the given DO config and publishes it to that DO's own set
		/// topic.
		/// </summary>
		private bool SetDoMappingHelper(JsonDoChCfg doChCfg)
		{
            string strCfgId = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
            doChCfg.ConfigId = strCfgId;
            m_cfgId++;

			string strPayload = JsonConvert.SerializeObject(doChCfg);
			string topic = string.Format("Advantech/{0}/set/sensor/do_config/slot_0/ch_{1}", m_deviceInfo.MacId, doChCfg.ChannelNumber);
            byte[] acceptedBy = null;
            bool bIsPublished = m_adamMqttClient.PublishWithAck(topic, strPayload, strCfgId, out acceptedBy);
			return (bIsPublished);
		}

		/// <summary>
		/// True only when the DO's driving mode and the requested alarm function are the same high
		/// or the same low alarm. None never matches.
		/// </summary>
		private bool IsAlarmModeEqual(int alarmDrived, AlarmFunction alarmFunc)
		{
			bool bIsEqual = false;
			if (alarmDrived == (int)AlarmDrived.HighAlarm && alarmFunc == AlarmFunction.HighAlarm)
			{
				bIsEqual = true;
			}
			else if (alarmDrived == (int)AlarmDrived.LowAlarm && alarmFunc == AlarmFunction.LowAlarm)
			{
				bIsEqual = true;
			}
			
			return (bIsEqual);
		}

		/// <summary>
		/// Returns true with isConflict set when the chosen DO already drives a different alarm,
		/// and publishes nothing. A negative doChannelIdx skips the step-1 checks. Callers must
		/// pass a valid index whenever enable is true, because step 3 indexes DoChCfg with it.
		/// </summary>
		internal bool SetDoMapping(int doChannelIdx, AlarmFunction alarmFunc, bool enable, ref bool isConflict)
		{
			var alarmDrived = enable == true ? (alarmFunc == AlarmFunction.HighAlarm ? AlarmDrived.HighAlarm : AlarmDrived.LowAlarm) : AlarmDrived.None;
            isConflict = false;

			// 1. not mapping to DO0x
            if (doChannelIdx >= 0)
            {               
				var doChCfg = m_cloudIoCfg.DoChCfg[doChannelIdx];
				// Already mapped to this channel and this alarm, so nothing is published.
				if (doChCfg.AiChDrivingAlarm == m_iCh && doChCfg.DrivingAlarmMode == (int)alarmDrived)
                {
					return true;
                }

                // Any other active mapping on this DO counts as a conflict, even one driven by
                // another AI channel. The caller must release it first.
                if (doChCfg.DrivingAlarmMode != (int)AlarmDrived.None)
				{
					isConflict = true;
					return true;
                }
            }

            // 2. release the DO already mapped to this alarm
            JsonDoChCfg conflictJsonCfg = null;
			// Only the first DO driving this channel's same alarm is found. The break means at
			// most one old mapping is released per call.
			foreach (var jsonDoChCfg in m_cloudIoCfg.DoChCfg)
			{
				if (jsonDoChCfg.DrivingAlarmMode != (int)AlarmDrived.None &&
                    jsonDoChCfg.AiChDrivingAlarm == m_iCh &&
                    IsAlarmModeEqual(jsonDoChCfg.DrivingAlarmMode, alarmFunc))
				{
					conflictJsonCfg = jsonDoChCfg;
                    break;
                }
            }
			if (conflictJsonCfg != null)
			{
				bool bIsNeedUnmap = false;
				if (alarmDrived == AlarmDrived.None)
				{
                    if (conflictJsonCfg.DrivingAlarmMode != (int)AlarmDrived.None &&
						IsAlarmModeEqual(conflictJsonCfg.DrivingAlarmMode, alarmFunc))
					{
						bIsNeedUnmap = true;
					}
                }
				else
				{
					// When moving the alarm to a different DO, the old DO is unmapped. If it is
					// the same DO, step 3 republishes it with the new settings instead.
					if (conflictJsonCfg.ChannelNumber != doChannelIdx)
					{
						bIsNeedUnmap = true;
					}
				}

				if (bIsNeedUnmap == true)
				{
                    // This changes the cached config before publishing. If the publish fails, the
                    // cache still shows None and the method returns early, so the new DO is never
                    // set.
                    conflictJsonCfg.DrivingAlarmMode = (int)AlarmDrived.None;
					bool bIsPublished1 = SetDoMappingHelper(conflictJsonCfg);
                    if (!bIsPublished1)
                    {
                        return false;
                    }
                }
            }

			// 3. set to DO0x
			bool bIsPublished2 = false;
			// Disabling only needs the release in step 2, so there is nothing left to publish.
			if (alarmDrived != AlarmDrived.None)
			{
				var doChCfg = m_cloudIoCfg.DoChCfg[doChannelIdx];
                doChCfg.DrivingAlarmMode = (int)alarmDrived;
                doChCfg.AiChDrivingAlarm = m_iCh;
				bIsPublished2 = SetDoMappingHelper(doChCfg);
            }
			else
			{
                bIsPublished2 = true;
            }
			return (bIsPublished2);
		}
	}
}
