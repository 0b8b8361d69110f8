/*
 * Connects a view of a digital I/O device to the device over MQTT. It keeps a local copy of each
 * DI and DO channel's value and config, turns view actions into JSON set commands, and pushes
 * incoming device updates back into the view. The constructor sizes the per-channel lists from the
 * profile's DIn and DOn counts, wires three view events, then builds the topic list, creates the
 * client, connects and subscribes. Every outgoing command takes a config id from one shared
 * counter and waits for an ack carrying that id. Incoming messages are routed by topic substring,
 * and a DI channel is drawn only after two of its value or config updates have arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamMqttClientHelper;
using Mqtt_managedClient;
using Newtonsoft.Json;
using Advantech.AdamForm;
using Advantech.Adam;

namespace Advantech.Cloud.CloudIoPage.AdamDIO
{
	public class FormCloudDioPres : System.IDisposable
	{
		/// <summary>
		/// Joined with m_cfgId to form ids such as "Dio0", "Dio1", which go into each command's
		/// JSON and are passed to PublishWithAck to match the reply.
		/// </summary>
		private static string CfgIdPrefix = "Dio";			
		private IFormAdamDioView m_view;
		private MqttDeviceInfo m_deviceInfo;
		private AdamMqttClient m_adamMqttClient;
		private CloudIoCfg m_cloudIoCfg;
		/// <summary>
		/// Parsed from the device name with its prefix removed; it decides whether the last DI
		/// channels are counters and how counter text is formatted.
		/// </summary>
		private Adam6000Type m_a6type;

		/// <summary>
		/// On Adam6051 the last two DI channels are counters: with a DIn of 14, channels 12 and 13
		/// are shown as counters 0 and 1.
		/// </summary>
		private const int ADAM6051_Counter_Count = 2;
		/// <summary>
		/// Goes up by one on every command, whether or not the publish succeeds, so ids are not
		/// reused within one instance.
		/// </summary>
		private int m_cfgId = 0;
		/// <summary>
		/// Filled once by SetupMqttClient; Dispose unsubscribes the same list.
		/// </summary>
		private List<string> m_topics = new List<string>();
		
		public FormCloudDioPres(IFormAdamDioView view, MqttDeviceInfo deviceInfo)
		{
			this.m_view = view;
			this.m_deviceInfo = deviceInfo;
			m_cloudIoCfg = new CloudIoCfg();
			m_a6type = UtClass.GetAdam6000Type(m_deviceInfo.DeviceName.Replace("ADAM-", ""));

			// These lists are indexed by channel number, and incoming updates whose channel falls
			// outside the sizes set here are dropped by the range checks.
			if (m_deviceInfo.Profile.DOn > 0)
			{
				for (int ch = 0; ch < m_deviceInfo.Profile.DOn; ch++)
				{
					JsonDoChCfg doChCfg = new JsonDoChCfg();
					doChCfg.ChannelNumber = ch;
					m_cloudIoCfg.DoChCfg.Add(doChCfg);
					JsonDoValue doValue = new JsonDoValue();
					doValue.ChannelNumber = ch;
					m_cloudIoCfg.DoValue.Add(doValue);
					// Each channel starts as ToBeUpdate.
					m_cloudIoCfg.DoValueOrCfgInited.Add(IoInitValueUpdateState.ToBeUpdate);
				}
			}

			if (m_deviceInfo.Profile.DIn > 0)
			{
				for (int ch = 0; ch < m_deviceInfo.Profile.DIn; ch++)
				{
					JsonDiChCfg diChCfg = new JsonDiChCfg();
					diChCfg.ChannelNumber = ch;
					m_cloudIoCfg.DiChCfg.Add(diChCfg);
					JsonDiValue diValue = new JsonDiValue();
					diValue.ChannelNumber = ch;
					m_cloudIoCfg.DiValue.Add(diValue);
					m_cloudIoCfg.DiValueOrCfgInited.Add(IoInitValueUpdateState.ToBeUpdate);
				}
			}
						
			this.m_view.ApplyCommWdtEvent += new DioView_ApplyCommWdt(view_ApplyCommWdtEvent);
			this.m_view.ClickDoChannelEvent += new DioView_ClickDoChannel(view_ClickDoChannelEvent);
			this.m_view.ApplyDoChannelFsvEvent += new DioView_ApplyDoChannelFsv(view_ApplyDoChannelFsvEvent);
			// Runs last so that the per-channel lists already exist before any subscribed message
			// can arrive and index into them.
			SetupMqttClient();
		}

		/// <summary>
		/// Each view handler returns the publish result to the view and also shows an error message
		/// when it is false.
		/// </summary>
		private bool view_ApplyDoChannelFsvEvent(int channel, bool value)
		{
			bool ret = SetChannelFsv(channel, value);
			if (!ret)
			{
				m_view.ShowMessage(true, String.Format("Set channel {0} FSV failed!", channel));
			}
			return ret;
		}

		private bool view_ClickDoChannelEvent(int channel, bool value)
		{
			bool ret = SetDoValue(channel, value);
			if (!ret)
			{
				m_view.ShowMessage(true, "Set digital output failed!");
			}
			return ret;
		}

		private bool view_ApplyCommWdtEvent(bool enable)
		{
			bool ret = SetCommWdt(enable);
			if (!ret)
			{
				m_view.ShowMessage(true, "Set communication watchdog failed!");
			}
			return ret;
		}

		/// <summary>
		/// For each channel it adds the device's update and ack topics, then adds the general DO
		/// config topic and the Modbus address topic.
		/// </summary>
		private void SetupMqttClient()
		{
			for (int ch = 0; ch < m_deviceInfo.Profile.DIn; ch++)
			{
				m_topics.Add(String.Format("Advantech/{0}/update/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, ch));
				m_topics.Add(String.Format("Advantech/{0}/ack/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, ch));
				m_topics.Add(String.Format("Advantech/{0}/update/sensor/di_value/slot_0/ch_{1}", m_deviceInfo.MacId, ch));
				m_topics.Add(String.Format("Advantech/{0}/ack/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, ch));				
			}

			for (int ch = 0; ch < m_deviceInfo.Profile.DOn; ch++)
			{
				m_topics.Add(String.Format("Advantech/{0}/update/sensor/do_config/slot_0/ch_{1}", m_deviceInfo.MacId, ch));
				m_topics.Add(String.Format("Advantech/{0}/ack/set/sensor/do_config/slot_0/ch_{1}", m_deviceInfo.MacId, ch));
				m_topics.Add(String.Format("Advantech/{0}/update/sensor/do_value/slot_0/ch_{1}", m_deviceInfo.MacId, ch));
				m_topics.Add(String.Format("Advantech/{0}/ack/set/sensor/do_value/slot_0/ch_{1}", m_deviceInfo.MacId, ch));
			}
			m_topics.Add("Advantech/" + m_deviceInfo.MacId + "/update/sensor/do_genconfig/slot_0");
			m_topics.Add("Advantech/" + m_deviceInfo.MacId + "/ack/set/sensor/do_genconfig/slot_0");
			m_topics.Add("Advantech/" + m_deviceInfo.MacId + "/cfg/UserDefMBAddr");
			
			// This call always assigns a new client and hooks its message event, so the connect
			// below runs.
			InitMqttClientConfig(m_deviceInfo.MqttClientConf);

			if (m_adamMqttClient != null)
			{
				m_adamMqttClient.Connect();
				m_adamMqttClient.SubscribeTopic(m_topics);
			}
		}

		/// <summary>
		/// Edits the cached DoValue entry in place before sending, so the cache holds the requested
		/// value until a device update replaces it. The channel must be within 0..DOn-1, or the
		/// list indexer throws.
		/// </summary>
		private bool SetDoValue(int channel, bool value)
		{
			string cfgid = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
			JsonDoValue doValue = m_cloudIoCfg.DoValue[channel];
			doValue.ChannelNumber = channel;
			doValue.ChannelValue = value ? 1 : 0;
			doValue.ConfigId = cfgid;
			m_cfgId++;
			string sendString = JsonConvert.SerializeObject(doValue);
			string topic = String.Format("Advantech/{0}/set/sensor/do_value/slot_0/ch_{1}", m_deviceInfo.MacId, doValue.ChannelNumber);
			byte[] retbyte;
			// Only the success flag is used; the ack payload in retbyte is discarded.
			return m_adamMqttClient.PublishWithAck(topic, sendString, cfgid, out retbyte);
		}

	
		/// <summary>
		/// Sends the whole cached DoGenCfg with only the watchdog flag changed, so its other fields
		/// go out as last reported by the device.
		/// </summary>
		private bool SetCommWdt(bool commWdt)
		{
			string cfgid = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
			JsonDoGenCfg doGenCfg = m_cloudIoCfg.DoGenCfg;
			doGenCfg.CommunicationWdtEnable = commWdt ? 1 : 0;
			doGenCfg.cfg_id = cfgid;
			m_cfgId++;
			string sendString = JsonConvert.SerializeObject(doGenCfg);
			string topic = "Advantech/" + m_deviceInfo.MacId + "/set/sensor/do_genconfig/slot_0";
			byte[] retbyte;
			return m_adamMqttClient.PublishWithAck(topic, sendString, cfgid, out retbyte);
		}

		/// <summary>
		/// Like SetCommWdt, but per channel: the cached channel config is resent with only its
		/// fail-safe value and id changed.
		/// </summary>
		private bool SetChannelFsv(int channel, bool fsv)
		{
			string cfgid = string.Format("{0}{1}", CfgIdPrefix, m_cfgId);
			JsonDoChCfg doChCfg = m_cloudIoCfg.DoChCfg[channel];
			doChCfg.FailSafetyValue = fsv ? 1 : 0;
			doChCfg.ConfigId = cfgid;
			m_cfgId++;
			string sendString = JsonConvert.SerializeObject(doChCfg);
			string topic = String.Format("Advantech/{0}/set/sensor/do_config/slot_0/ch_{1}", m_deviceInfo.MacId, channel);
			byte[] retbyte;
			return m_adamMqttClient.PublishWithAck(topic, sendString, cfgid, out retbyte);
		}

		private bool InitMqttClientConfig(MqttClientConfig mqttClientConfig)
		{
			m_adamMqttClient = new AdamMqttClient(mqttClientConfig);
			m_adamMqttClient.OnSubscribedTopicArrived += new AdamMqttClient.EventHandler_OnSubscribedTopicArrived(OnSubscribedTopicArrived);
			return true;
		}


		/// <summary>
		/// Checks run in order on substrings, and only topics containing "update" are acted on. For
		/// example ".../ack/set/sensor/do_value/slot_0/ch_1" matches do_value but has no "update",
		/// so it returns without effect.
		/// </summary>
		private void OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain)
		{
			string[] topicParts = topic.Split('/');
			string lastPart = topicParts[topicParts.Length - 1];
			string parentPart = "";
			// Topics with fewer than three parts leave parentPart empty, so they cannot match the
			// Modbus check.
			if (topicParts.Length > 2)
			{
				parentPart = topicParts[topicParts.Length - 2];
			}

			if (topic.IndexOf("di_value") != -1)
			{
				if (topic.IndexOf("update") != -1)
				{
					UpdateDiStatus(payload);
				}
				return;
			}
			if (topic.IndexOf("do_value") != -1)
			{
				if (topic.IndexOf("update") != -1)
				{
					UpdateDoStatus(payload);
				}
				return;
			}

			if (topic.IndexOf("di_config") != -1)
			{
				if (topic.IndexOf("update") != -1)
				{
					UpdateDiChCfg(payload);
				}
				return;
			}

			if (topic.IndexOf("do_config") != -1)
			{
				if (topic.IndexOf("update") != -1)
				{
					UpDateDoChCfg(payload);
				}
				return;
			}

			if (topic.IndexOf("do_genconfig") != -1)
			{
				if (topic.IndexOf("update") != -1)
				{
					UpdateDoGenCfg(payload);
				}
				return;
			}

			//UserDefMBAddr
			if (lastPart == "UserDefMBAddr" && parentPart == "cfg")
			{
				OnModbusChange(topic, payload);
			}
		}

		private void OnModbusChange(string topic, ArraySegment<byte> payload)
		{
			// Only the segment's own bytes are decoded, since the backing array may be larger.
			string jsonString = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
			Dictionary<string, string> cfg = new Dictionary<string, string>();
			try
			{
				// 尝试将JSON字符串反序列化为对象
				cfg = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonString);				
			}
			catch (JsonException ex)
			{
				// 捕获反序列化过程中可能出现的异常
				Console.WriteLine("Failed to deserialize JSON payload: " + ex.Message);
				return;
			}
			m_view.RefreshModbusAddress(cfg);
		}

		/// <summary>
		/// Replaces the cached config. Until the channel reaches Updated, this arrival counts
		/// toward the two needed before the channel is first drawn.
		/// </summary>
		private void UpdateDiChCfg(ArraySegment<byte> payload)
		{
			String jsonString = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
			JsonDiChCfg cfg = JsonConvert.DeserializeObject<JsonDiChCfg>(jsonString);
			if (cfg == null || !IsChannelInRange(cfg.ChannelNumber, m_cloudIoCfg.DiChCfg.Count) || cfg.ChannelNumber >= m_cloudIoCfg.DiValueOrCfgInited.Count)
			{
				return;
			}
			m_cloudIoCfg.DiChCfg[cfg.ChannelNumber] = cfg;

			// Once the channel is Updated, a config change does not redraw it; the next value
			// update redraws it using the new mode.
			if (m_cloudIoCfg.DiValueOrCfgInited[cfg.ChannelNumber] != IoInitValueUpdateState.Updated)
			{
				UpdateDiIoInitValueState(cfg.ChannelNumber);
			}
		}
		private void UpDateDoChCfg(ArraySegment<byte> payload)
		{
			String jsonString = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
			JsonDoChCfg cfg = JsonConvert.DeserializeObject<JsonDoChCfg>(jsonString);
			if (cfg == null || !IsChannelInRange(cfg.ChannelNumber, m_cloudIoCfg.DoChCfg.Count))
			{
				return;
			}
			m_cloudIoCfg.DoChCfg[cfg.ChannelNumber] = cfg;
			// A fail-safe value of 1 shows as true; any other value shows as false.
			m_view.UpdateDoChFsv(cfg.ChannelNumber, cfg.FailSafetyValue == 1);
		}
		private void UpdateDoGenCfg(ArraySegment<byte> payload)
		{
			String jsonString = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
			JsonDoGenCfg cfg = JsonConvert.DeserializeObject<JsonDoGenCfg>(jsonString);
			m_cloudIoCfg.DoGenCfg = cfg;
			m_view.UpdateDoCommFsv(cfg.CommunicationWdtEnable == 1);

		}


		/// <summary>
		/// DO updates are drawn at once with no init gate; any value above zero counts as on.
		/// </summary>
		private void UpdateDoStatus(ArraySegment<byte> payload)
		{
			String jsonString = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
			JsonDoValue doValue = JsonConvert.DeserializeObject<JsonDoValue>(jsonString);
			if (doValue == null || !IsChannelInRange(doValue.ChannelNumber, m_cloudIoCfg.DoValue.Count))
			{
				return;
			}
			m_cloudIoCfg.DoValue[doValue.ChannelNumber] = doValue;
			int doMode = doValue.Mode;
			m_view.UpdateDoStatus(doValue.ChannelNumber, doMode, doValue.ChannelValue > 0);
		}
		/// <summary>
		/// The first value or config arrival moves ToBeUpdate to ValueOrCngUpdated, and the second
		/// moves it to Updated and draws the channel. Two value messages without a config also
		/// reach Updated.
		/// </summary>
		private void UpdateDiIoInitValueState(int channel)
		{
			if (m_cloudIoCfg.DiValueOrCfgInited[channel] == IoInitValueUpdateState.ToBeUpdate)
			{
				m_cloudIoCfg.DiValueOrCfgInited[channel] = IoInitValueUpdateState.ValueOrCngUpdated;
				return;
			}
			else if (m_cloudIoCfg.DiValueOrCfgInited[channel] == IoInitValueUpdateState.ValueOrCngUpdated)
			{
				m_cloudIoCfg.DiValueOrCfgInited[channel] = IoInitValueUpdateState.Updated;
				UpdateDiStatusHelper(channel);
			}
		}

        /// <summary>
        /// Uses the same states as the DI version but draws nothing.
        /// </summary>
        private void UpdateDoIoInitValueState(int channel)
        {
			if (m_cloudIoCfg.DoValueOrCfgInited[channel] == IoInitValueUpdateState.ToBeUpdate)
			{
				m_cloudIoCfg.DoValueOrCfgInited[channel] = IoInitValueUpdateState.ValueOrCngUpdated;
				return;
			}
			else if (m_cloudIoCfg.DoValueOrCfgInited[channel] == IoInitValueUpdateState.ValueOrCngUpdated)
			{
				m_cloudIoCfg.DoValueOrCfgInited[channel] = IoInitValueUpdateState.Updated;
			}
		}

		//不能在send thread裡面呼叫 會卡住下DO指令後的response
		private void UpdateDiStatusHelper(int channel)
		{
			JsonDiValue diValue = m_cloudIoCfg.DiValue[channel];
			JsonDiChCfg diChCfg = m_cloudIoCfg.DiChCfg[channel];
			bool needCleanCounterDI = false;

			// If the value's mode differs from the configured mode, the value belongs to the old
			// mode and is shown as cleared.
			if (diValue.Mode != diChCfg.Mode)
			{
				needCleanCounterDI = true;
			}

			int diMode = diChCfg.Mode;
			if (m_a6type == Adam6000Type.Adam6051)
			{
				// Channels below DIn minus the counter count are plain inputs; only a value of
				// exactly 1 shows as on.
				if (diValue.ChannelNumber < m_deviceInfo.Profile.DIn - ADAM6051_Counter_Count)
				{
					bool bss = diValue.ChannelValue == 1;
					if (needCleanCounterDI)
					{
						bss = false;
					}
					m_view.UpdateDiStatus(channel, diMode, bss);
				}
				else
				{
					//Counter
					//mode改變時只顯示0,不繼續累加上個mode的計數值，
					//因為clear bit 不會像DO一樣evnet trigger告訴你改變了
					double counterValue = diValue.ChannelValue;
					if (needCleanCounterDI)
					{
						counterValue = 0;
					}
					// The number format and unit name both depend on the device type and the
					// configured mode.
					string counterText = counterValue.ToString(Adam.Counter.GetFormat(m_a6type, (byte)diMode))
											+ " "
											+ Adam.Counter.GetUnitName(m_a6type, (byte)diMode);
					// Maps the DI channel to a counter index: with a DIn of 14, channel 13 gives
					// 13 - 12 = 1.
					m_view.UpdateCounterStatus(diValue.ChannelNumber - (m_deviceInfo.Profile.DIn - ADAM6051_Counter_Count), counterText);
				}
			}
			else
			{
				bool bss = diValue.ChannelValue == 1;
				if (needCleanCounterDI)
				{
					bss = false;
				}
				m_view.UpdateDiStatus(channel, diMode, bss);
			}
		}

		/// <summary>
		/// Stores the value first. Before the channel is Updated it only advances the init state
		/// and returns, so nothing is drawn.
		/// </summary>
		private void UpdateDiStatus(ArraySegment<byte> payload)
		{
			String jsonString = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
			JsonDiValue diValue = JsonConvert.DeserializeObject<JsonDiValue>(jsonString);
			if (diValue == null || !IsChannelInRange(diValue.ChannelNumber, m_cloudIoCfg.DiValue.Count)
				|| diValue.ChannelNumber >= m_cloudIoCfg.DiChCfg.Count || diValue.ChannelNumber >= m_cloudIoCfg.DiValueOrCfgInited.Count)
			{
				return;
			}
			m_cloudIoCfg.DiValue[diValue.ChannelNumber] = diValue;

			if (m_cloudIoCfg.DiValueOrCfgInited[diValue.ChannelNumber] != IoInitValueUpdateState.Updated)
			{
				UpdateDiIoInitValueState(diValue.ChannelNumber);
				return;
			}
			UpdateDiStatusHelper(diValue.ChannelNumber);
		}

		/// <summary>
		/// Accepts 0 through count - 1; a count of zero rejects every channel.
		/// </summary>
		private static bool IsChannelInRange(int channel, int count)
		{
			return channel >= 0 && channel < count;
		}

		#region IDisposable Members

		/// <summary>
		/// Unsubscribes and unhooks before disconnecting, so no handler runs during teardown.
		/// </summary>
		public void Dispose()
		{
			if (m_adamMqttClient != null)
			{
				m_adamMqttClient.UnSubscribeTopic(m_topics);
				m_adamMqttClient.OnSubscribedTopicArrived -= new AdamMqttClient.EventHandler_OnSubscribedTopicArrived(OnSubscribedTopicArrived);
				m_adamMqttClient.Disconnect();
			}
		}

		#endregion
	}
}
