/*
 * Drives the settings window for one digital output channel of a device reached over MQTT. The
 * constructor keeps the view and device info, builds a local cache with one config entry and one
 * value entry per channel, hooks the view's events, then creates the MQTT client, connects, and
 * subscribes to update and ack topics for all channels. Each user action runs a setter that edits
 * a cached entry in place, stamps it with a ConfigId from a shared counter, serializes the whole
 * entry to JSON and publishes it to a set topic with an acknowledgment wait; the handler then
 * reports the result through ShowMessage. Incoming update messages replace cached entries and
 * refresh the view when they concern the shown channel. Dispose unsubscribes and disconnects.
 */
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamMqttClientHelper;
using Mqtt_managedClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Advantech.Cloud.CloudIoPage.CloudDIO
{
    public partial class FormCloudDoChPres : IDisposable
    {
        /// <summary>
        /// Supplies the device name for the title, the MacId placed in every topic, the Profile
        /// whose DOn sets the channel count, and the MQTT client settings.
        /// </summary>
        private MqttDeviceInfo m_deviceInfo;
        /// <summary>
        /// The window this presenter drives; it raises the user events handled below and receives
        /// all refresh and message calls.
        /// </summary>
        private IFormCloudDoChView m_view;
        /// <summary>
        /// Selects this window's entries in both cached lists and the ch_ suffix of the topics it
        /// publishes to.
        /// </summary>
        private int m_iCh;
        private Adam6000Type m_a6type;
        /// <summary>
        /// Created in SetupMqttClient; every publish and the incoming-message handler go through
        /// this one client.
        /// </summary>
        private AdamMqttClient m_adamMqttClient;
        /// <summary>
        /// Holds DoChCfg and DoValue lists whose index equals ChannelNumber. Setters edit these
        /// entries in place before publishing, and update messages swap in whole new entries.
        /// </summary>
        private CloudIoCfg m_cloudIoCfg;
        /// <summary>
        /// Counter behind ConfigId. It grows by one for each message built, whether or not the
        /// publish later succeeds.
        /// </summary>
        private int m_cfgId;
        /// <summary>
        /// Filled once in SetupMqttClient and reused by Dispose, so the unsubscribe covers exactly
        /// the topics that were subscribed.
        /// </summary>
        List<String> m_topics = new List<string>();
        private static String CfgIdPrefix = "Do";
        /// <summary>
        /// These values match the Mode field carried in value updates and the selected index passed
        /// to view_ApplyChangeClickEvent.
        /// </summary>
        private const int DoModeNormal = 0;
        private const int DoModePulseOutput = 1;
        private const int DoModeLowToHighDelay = 2;
        private const int DoModeHighToLowDelay = 3;
        public FormCloudDoChPres(IFormCloudDoChView view, MqttDeviceInfo deviceInfo, int tag)
        {
            this.m_view = view;
            this.m_deviceInfo = deviceInfo;
            // The "ADAM-" prefix is stripped from the device name before the type lookup.
            this.m_a6type = UtClass.
           GetAdam6000Type(this.m_deviceInfo.DeviceName.Replace("ADAM-", ""));
            this.m_cfgId = 0;
            // The tag carries the channel offset by 100, so tag 103 selects channel 3. Every
            // indexed lookup below uses this value, so it must fall within 0 to DOn-1 or the list
            // indexers throw.
            this.m_iCh = tag - 100;
            // The cache must exist before SetupMqttClient subscribes, because the update handlers
            // read the list counts as soon as messages arrive.
            this.m_cloudIoCfg = InitCloudIoCfg(m_deviceInfo.Profile); ;
            InitView();
            // Connecting comes last, after the view handlers are attached and the cache is sized.
            SetupMqttClient();
        }

        /// <summary>
        /// Builds one config and one value entry per channel, with list index equal to
        /// ChannelNumber. When DOn is zero or negative both lists stay empty, and any lookup by
        /// channel throws.
        /// </summary>
        private CloudIoCfg InitCloudIoCfg(JsonProfile profile)
        {
            CloudIoCfg cloudIoCfg = new CloudIoCfg();
            if (profile.DOn > 0)
            {
                for (int i = 0; i < profile.DOn; i++)
                {
                    // New entries hold only default field values until an update message replaces
                    // them. Because setters serialize the whole entry, publishing before any
                    // update sends those defaults in the untouched fields.
                    JsonDoChCfg jsonDoChCfg = new JsonDoChCfg();
                    jsonDoChCfg.ChannelNumber = i;
                    cloudIoCfg.DoChCfg.Add(jsonDoChCfg);

                    JsonDoValue jsonDoValue = new JsonDoValue();
                    jsonDoValue.ChannelNumber = i;
                    cloudIoCfg.DoValue.Add(jsonDoValue);
                }
            }
            return cloudIoCfg;
        }

        private void InitView()
        {
            string tmp = m_deviceInfo.DeviceName;
            // For a device named X and channel 3 the title reads "X DO[3] setting:".
            tmp += " DO[" + m_iCh.ToString() + "] setting:";
            m_view.ReflashTitle(tmp);
             
            // Each view event is bound to one handler here. Handlers that return bool pass the
            // publish result back to the view.
            this.m_view.ApplyModeEvent += new DoChView_ApplyMode(this.view_ApplyModeEvent);
            this.m_view.ApplyChangeClickEvent += new DoChView_ApplyChangeClick(this.view_ApplyChangeClickEvent);
            this.m_view.ModeSelectChangedEvent += new DoChView_ModeSelectChanged(this.view_ModeSelectChangedEvent);
            this.m_view.ApplyToAllSettingClickEvent += new DoChView_ApplyToAllSettingClick(this.view_ApplyToAllSettingClickEvent);
            this.m_view.ApplyKlvClickEvent += new DoChView_ApplyKlvClick(this.view_ApplyKlvClickEvent);
            this.m_view.ApplyKlvToAllClickEvent += new DoChView_ApplyKlvToAllClick(this.view_ApplyKlvToAllClickEvent);

            this.m_view.PulseStartClickEvent += new DoChView_PulseStartClick(this.view_PulseStartClickEvent);
            this.m_view.PulseStopClickEvent += new DoChView_PulseStopClick(this.view_PulseStopClickEvent);
            this.m_view.DoClickEvent += new DoChView_DoClick(this.view_DoClickEvent);
            this.m_view.OnTimerEvent += new DoChView_OnTimer(this.view_OnTimerEvent);
        }

        private bool view_PulseStopClickEvent()
        {
            // Pulse start, pulse stop and DO clicks report only failures; the apply handlers below
            // report success as well.
            bool ret = this.StopPulseOutput();
            if (!ret)
            {
                this.m_view.ShowMessage(true, "Stop pulse output failed!");
            }
            return ret;
        }

        private bool view_PulseStartClickEvent(bool isContinue, int pulseCount)
        {
            bool ret = this.StartPulseOutput(isContinue, pulseCount);
            if (!ret)
            {
                this.m_view.ShowMessage(true, "Start pulse output failed!");
            }
            return ret;
        }

        private bool view_ApplyToAllSettingClickEvent()
        {
            bool ret = this.SetSettingToAllChannel();
            if (ret)
            {
                this.m_view.ShowMessage(false, "Apply setting to all channel successfully!");
            }
            else
            {
                this.m_view.ShowMessage(true, "Apply setting to all channel failed!");
            }
            return ret;
        }

        private bool view_ApplyModeEvent(int mode)
        {
            bool ret = this.SetMode(mode);
            if (ret)
            {
                this.m_view.ShowMessage(false, "Apply mode setting successfully!");
            }
            else
            {
                this.m_view.ShowMessage(true, "Apply mode setting failed!");
            }
            return ret;
        }

        /// <summary>
        /// Apply-change and apply-to-all publish the stored mode together with the new values. They
        /// are therefore enabled only while the selected mode equals the stored one.
        /// </summary>
        private void view_ModeSelectChangedEvent(int selectedMode)
        {
            // Both flags come from the same comparison with the cached Mode of this channel, so
            // they are always set to the same value.
            this.m_view.ApplyToAllSettingEnable = this.ModeNotChanged(selectedMode);
            this.m_view.ApplyChangeEnable = this.ModeNotChanged(selectedMode);
        }

        private bool view_DoClickEvent(bool active)
        {
            bool ret = this.SetDoValue(active);
            if (!ret)
            {
                this.m_view.ShowMessage(true, "Set DO value failed!");
            }
            return ret;
        }


        private bool view_ApplyKlvClickEvent(bool enabled)
        {
            bool ret = this.SetKlvMask(enabled);
            if (ret)
            {
                this.m_view.ShowMessage(false, "Set Keep Last Value successfully!");
            }
            else
            {
                this.m_view.ShowMessage(true, "Set Keep Last Value failed!");
            }
            return ret;
        }

        private bool view_ApplyKlvToAllClickEvent(bool enabled)
        {
            bool ret = this.SetKlvMaskToAllChannel(enabled);
            if (ret)
            {
                this.m_view.ShowMessage(false, "Set Keep Last Value to all channel successfully!");
            }
            else
            {
                this.m_view.ShowMessage(true, "Set Keep Last Value to all channel failed!");
            }
            return ret;
        }

        /// <summary>
        /// The selected index follows the DoMode constants: 1 for pulse output, 2 for low-to-high
        /// delay, 3 for high-to-low delay. Index 0 or anything else publishes nothing and reports
        /// failure.
        /// </summary>
        private bool view_ApplyChangeClickEvent(int selectedIndex, uint lNewPulseHigh, uint lNewPulseLow, uint lNewDelay)
        {
            // Starts false so an unmatched index goes straight to the failure message.
            bool ret = false;

            if (selectedIndex == 1)
            {
                ret = this.SetPulseOutputWidth(lNewPulseHigh, lNewPulseLow);
            }
            else if (selectedIndex == 2)
            {
                ret = this.SetLowToHighDelay(lNewDelay);
            }
            else if (selectedIndex == 3)
            {
                ret = this.SetHighToLowDelay(lNewDelay);
            }
            if (ret)
            {
                this.m_view.ShowMessage(false, "Change setting done!");
            }
            else
            {
                this.m_view.ShowMessage(true, "Change setting failed!");
            }
            return ret;
        }

        internal bool ModeNotChanged(int selectedIndex)
        {
            // Reads the cached mode, which holds whichever came later: the last update message or
            // the last SetMode call.
            int mode = m_cloudIoCfg.DoChCfg[m_iCh].Mode;
            return (selectedIndex == mode);
        }

        internal bool SetMode(int selectedIndex)
        {
            // The id is "Do" plus a running counter, for example "Do0", then "Do1". It is passed
            // to PublishWithAck with the payload, and the counter is bumped after use so each
            // request gets a new number.
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            // The cached entry is changed in place before publishing. If the publish fails, the
            // local copy still holds the new value until the next update message replaces it.
            var jsonDoChCfg = m_cloudIoCfg.DoChCfg[m_iCh];
            // This check only catches a null entry; an m_iCh outside the list throws from the
            // indexer before reaching it.
            if (jsonDoChCfg == null)
            {
                return false;
            }

            jsonDoChCfg.Mode = (int)selectedIndex;
            jsonDoChCfg.ConfigId = cfgid;
            this.m_cfgId++;
            // The whole channel config is serialized, so every field in the cached copy is sent,
            // not just the one changed here.
            String strPayload = JsonConvert.SerializeObject(jsonDoChCfg, Newtonsoft.Json.Formatting.None);
            // With MacId M and channel 3 this gives
            // "Advantech/M/set/sensor/do_config/slot_0/ch_3".
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_config/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            // Only the bool result is used; the acknowledgment bytes are not examined.
            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;
        }

        internal bool SetPulseOutputWidth(uint lPulseHigh, uint lPulseLow)
        {
            // Same sequence as SetMode: take an id, edit the cached entry, bump the counter,
            // serialize the whole entry and publish with acknowledgment.
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            var jsonDoChCfg = m_cloudIoCfg.DoChCfg[m_iCh];
            if (jsonDoChCfg == null)
            {
                return false;
            }

            // Both widths are written together, even when only one of them changed in the view.
            jsonDoChCfg.HighSignalWidth = (uint) lPulseHigh;
            jsonDoChCfg.LowSignalWidth = (uint)lPulseLow;
            jsonDoChCfg.ConfigId = cfgid;
            this.m_cfgId++;
            String strPayload = JsonConvert.SerializeObject(jsonDoChCfg, Newtonsoft.Json.Formatting.None);
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_config/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;
 
        }

        internal bool SetLowToHighDelay(uint delay)
        {
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            var jsonDoChCfg = m_cloudIoCfg.DoChCfg[m_iCh];
            if (jsonDoChCfg == null)
            {
                return false;
            }

            // Only the low-to-high delay changes here; the high-to-low delay goes out with its
            // cached value.
            jsonDoChCfg.LowToHighDelayTime = (uint)delay;
            jsonDoChCfg.ConfigId = cfgid;
            this.m_cfgId++;
            String strPayload = JsonConvert.SerializeObject(jsonDoChCfg, Newtonsoft.Json.Formatting.None);
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_config/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;
        }

        internal bool SetHighToLowDelay(uint delay)
        {
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            var jsonDoChCfg = m_cloudIoCfg.DoChCfg[m_iCh];
            if (jsonDoChCfg == null)
            {
                return false;
            }

            // Mirror of SetLowToHighDelay for the other delay field.
            jsonDoChCfg.HighToLowDelayTime = (uint)delay;
            jsonDoChCfg.ConfigId = cfgid;
            this.m_cfgId++;
            String strPayload = JsonConvert.SerializeObject(jsonDoChCfg, Newtonsoft.Json.Formatting.None);
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_config/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;
        }
 
        /// <summary>
        /// Topics are subscribed for every channel, not only this one. The cached configs of the
        /// other channels are what SetSettingToAllChannel and SetKlvMaskToAllChannel modify and
        /// republish.
        /// </summary>
        private void SetupMqttClient()
        {
            for (int i = 0; i < m_deviceInfo.Profile.DOn; i++)
            {
                // Four topics per channel: config update, config ack, value update and value ack.
                // A profile with DOn 4 yields 16 topics.
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/update/sensor/do_config/slot_0/ch_{i}");
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/ack/set/sensor/do_config/slot_0/ch_{i}");
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/update/sensor/do_value/slot_0/ch_{i}");
                m_topics.Add($"Advantech/{m_deviceInfo.MacId}/ack/set/sensor/do_value/slot_0/ch_{i}");
            }
            // The client is created and its message handler attached before Connect, so messages
            // arriving right after subscription already reach OnSubscribedTopicArrived.
            this.InitMqttClientConfig(m_deviceInfo.MqttClientConf);
            if (this.m_adamMqttClient != null)
            {
                this.m_adamMqttClient.Connect();
                // Subscribing follows the Connect call just above.
                this.m_adamMqttClient.SubscribeTopic(m_topics);
            }
        }

        private bool InitMqttClientConfig(MqttClientConfig mqttClientConfig)
        {
            this.m_adamMqttClient = new AdamMqttClient(mqttClientConfig);
            this.m_adamMqttClient.OnSubscribedTopicArrived += new AdamMqttClient.EventHandler_OnSubscribedTopicArrived(this.OnSubscribedTopicArrived);
            return true;
        }
        /// <summary>
        /// Topics are matched by substring, with "do_value" tested before "do_config". Only
        /// "update" topics change local state here, and ack topics fall through.
        /// </summary>
        private void OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain)
        {
            string[] tmpTopicSplit = topic.Split('/');
            string subscribeType = tmpTopicSplit[tmpTopicSplit.Length - 1];
            string component = tmpTopicSplit[3];

            // Because "do_value" is checked first, a value topic never reaches the config branch.
            if (topic.IndexOf("do_value") != -1)
            {
                if (-1 != topic.IndexOf("update"))
                {
                    UpdateDoStatus(payload);
                }
            }
            else if (topic.IndexOf("do_config") != -1)
            {
                if (-1 != topic.IndexOf("update"))
                {
                    UpDateDoChCfg(payload);
                }
            }
        }

        /// <summary>
        /// A valid message replaces the whole cached entry for its channel. Null payloads and
        /// channel numbers outside the list are dropped. The view is refreshed only when the
        /// channel is the one this window shows.
        /// </summary>
        void UpDateDoChCfg(ArraySegment<byte> payload)
        {
            // The segment's Offset and Count bound the decoded bytes, so only this message's part
            // of the underlying array is read. Malformed JSON makes JsonConvert throw out of this
            // handler.
            JsonDoChCfg jsonDoChCfg = JsonConvert.DeserializeObject<JsonDoChCfg>(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));
            if (jsonDoChCfg == null || jsonDoChCfg.ChannelNumber < 0 || jsonDoChCfg.ChannelNumber >= m_cloudIoCfg.DoChCfg.Count)
            {
                return;
            }
            // The incoming object replaces the cached one, so a later setter edits and republishes
            // what the device reported.
            m_cloudIoCfg.DoChCfg[jsonDoChCfg.ChannelNumber] = jsonDoChCfg;

            if (jsonDoChCfg.ChannelNumber == m_iCh)
            {
                // Mode is narrowed to a byte for the view, so only its low 8 bits reach the panel.
                byte newM = (byte)jsonDoChCfg.Mode;
                // Only the value 1 counts as enabled; any other number shows as disabled.
                bool newKlv = jsonDoChCfg.KeepLastDOValue == 1 ? true : false;
                UInt32 newPulseHigh = jsonDoChCfg.HighSignalWidth;
                UInt32 newPulseLow = jsonDoChCfg.LowSignalWidth;
                UInt32 newHiLowDelay = jsonDoChCfg.HighToLowDelayTime;
                UInt32 newLoHiDelay = jsonDoChCfg.LowToHighDelayTime;
                // The panel is refreshed first, then the mode selector, then the numeric settings,
                // all from the same message.
                this.m_view.RefreshPanel(newM, newKlv);
                this.m_view.RefreshMode(newM);
                this.m_view.RefreshSetting(newM, newPulseHigh, newPulseLow, newHiLowDelay, newLoHiDelay);
            }
        }

        /// <summary>
        /// ChannelValue means on or off in normal and delay modes, but pulse count in pulse-output
        /// mode. An unknown mode updates the cache without touching the view.
        /// </summary>
        void UpdateDoStatus(ArraySegment<byte> payload)
        {
            JsonDoValue jsonDoValue = JsonConvert.DeserializeObject<JsonDoValue>(Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));
            if (jsonDoValue == null || jsonDoValue.ChannelNumber < 0 || jsonDoValue.ChannelNumber >= m_cloudIoCfg.DoValue.Count)
            {
                return;
            }
            // Value messages for other channels are cached but do not touch the view.
            m_cloudIoCfg.DoValue[jsonDoValue.ChannelNumber] = jsonDoValue;
            if (jsonDoValue.ChannelNumber != m_iCh)
            {
                return;
            }
            // The switch uses the Mode carried in the value message, not the cached config mode.
            switch (jsonDoValue.Mode)
            {
                case DoModeNormal:
                case DoModeLowToHighDelay:
                case DoModeHighToLowDelay:
                    {
                        // Only 1 shows as on.
                        this.m_view.RefreshDoValue(jsonDoValue.ChannelValue == 1 ? true : false);
                        break;
                    }
                 case DoModePulseOutput:
                    {
                        this.m_view.RefreshPulseOutputMode(jsonDoValue.PulseOutputContinueState == 1 ? true : false);
                        this.m_view.RefreshPulseOutputCount(jsonDoValue.ChannelValue);
                        break;
                    } 
                default: break;
            }
        }


        /// <summary>
        /// Unsubscribes and detaches the handler before disconnecting, so no further update
        /// messages reach the view.
        /// </summary>
        public void Dispose()
        {
            // With no client there is nothing to release, so the method does nothing.
            if (this.m_adamMqttClient != null)
            {
                this.m_adamMqttClient.UnSubscribeTopic(m_topics);
                this.m_adamMqttClient.OnSubscribedTopicArrived -= new AdamMqttClient.EventHandler_OnSubscribedTopicArrived(this.OnSubscribedTopicArrived);
                this.m_adamMqttClient.Disconnect();
            }
        }


       
      
        /// <summary>
        /// Copies mode, pulse widths and both delays from this channel onto every other channel.
        /// Keep-last-value is not copied, and this channel itself is skipped. It stops at the first
        /// failed publish, so channels before that point keep the new settings.
        /// </summary>
        internal bool SetSettingToAllChannel()
        {
           
            // The id is taken once before the loop, so every channel's message carries the same
            // ConfigId while the counter still grows per channel. Example: counter 5, DOn 4, this
            // window on channel 0: channels 1 to 3 all send "Do5" and the counter ends at 8.
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            if (this.m_adamMqttClient == null)
            {
                return false;
            }

            // The bound is the profile's DOn, the same count used to size the cache lists.
            for (int channel = 0; channel < m_deviceInfo.Profile.DOn; channel++)
            {
                if (channel != m_iCh)
                {
                    var jsonDoChCfg = m_cloudIoCfg.DoChCfg[channel];
                    if (jsonDoChCfg == null)
                    {
                        return false;
                    }
                    // Values are copied from this channel's cached entry, which is read afresh on
                    // each pass.
                    jsonDoChCfg.Mode = m_cloudIoCfg.DoChCfg[m_iCh].Mode;
                    jsonDoChCfg.HighSignalWidth = m_cloudIoCfg.DoChCfg[m_iCh].HighSignalWidth;
                    jsonDoChCfg.LowSignalWidth = m_cloudIoCfg.DoChCfg[m_iCh].LowSignalWidth;
                    jsonDoChCfg.HighToLowDelayTime = m_cloudIoCfg.DoChCfg[m_iCh].HighToLowDelayTime;
                    jsonDoChCfg.LowToHighDelayTime = m_cloudIoCfg.DoChCfg[m_iCh].LowToHighDelayTime;

                    jsonDoChCfg.ConfigId = cfgid;
                    this.m_cfgId++;
                    String strPayload = JsonConvert.SerializeObject(jsonDoChCfg, Newtonsoft.Json.Formatting.None);

                    // The topic uses the loop channel, not m_iCh.
                    string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_config/slot_0/ch_{(int)channel }";
                    byte[] ackPayload;
                    if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal bool SetKlvMask(bool klvMask)
        {
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            var jsonDoChCfg = m_cloudIoCfg.DoChCfg[m_iCh];
            if (jsonDoChCfg == null)
            {
                return false;
            }

            // The flag goes out as 1 or 0 in KeepLastDOValue.
            jsonDoChCfg.KeepLastDOValue = klvMask == true ? 1 : 0;
            jsonDoChCfg.ConfigId = cfgid;
            this.m_cfgId++;
            String strPayload = JsonConvert.SerializeObject(jsonDoChCfg, Newtonsoft.Json.Formatting.None);
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_config/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Unlike SetSettingToAllChannel, this loop includes the current channel. It stops at the
        /// first failed publish, leaving the earlier channels already changed.
        /// </summary>
        internal bool SetKlvMaskToAllChannel(bool klvMask)
        {
            // As in SetSettingToAllChannel, one id is shared by every message. Here DOn messages
            // are sent, so with DOn 4 the counter rises by 4.
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            if (this.m_adamMqttClient == null)
            {
                return false;
            }

            for (int channel = 0; channel < m_deviceInfo.Profile.DOn; channel++)
            {
                {
                    var jsonDoChCfg = m_cloudIoCfg.DoChCfg[channel];
                    if (jsonDoChCfg == null)
                    {
                        return false;
                    }
                    // Only the keep-last-value field changes; the other fields are sent as cached
                    // for each channel.
                    jsonDoChCfg.KeepLastDOValue = klvMask == true ? 1 : 0;

                    jsonDoChCfg.ConfigId = cfgid;
                    this.m_cfgId++;
                    String strPayload = JsonConvert.SerializeObject(jsonDoChCfg, Newtonsoft.Json.Formatting.None);

                    string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_config/slot_0/ch_{(int)channel }";
                    byte[] ackPayload;
                    if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// ChannelValue is reused to carry the pulse count, and the continue flag is sent as 1 or
        /// 0.
        /// </summary>
        internal bool StartPulseOutput(bool isContinue, int pulseCount)
        {
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            // Value setters work on the DoValue list and publish to the do_value set topic instead
            // of do_config.
            var jsonDoValue = m_cloudIoCfg.DoValue[m_iCh];
            if (jsonDoValue == null)
            {
                return false;
            }
            jsonDoValue.PulseOutputContinueState = isContinue == true ? 1 : 0;
            jsonDoValue.ChannelValue = pulseCount;
            jsonDoValue.ConfigId = cfgid;
            this.m_cfgId++;
            String strPayload = JsonConvert.SerializeObject(jsonDoValue, Newtonsoft.Json.Formatting.None);
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_value/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;
        }

        internal bool StopPulseOutput()
        {
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            var jsonDoValue = m_cloudIoCfg.DoValue[m_iCh];
            if (jsonDoValue == null)
            {
                return false;
            }
            // The flag is stored in the cached entry, so it stays 1 in later value publishes for
            // this channel until an update message replaces the entry.
            jsonDoValue.StopPulseOutput = 1;
            jsonDoValue.ConfigId = cfgid;
            this.m_cfgId++;
            String strPayload = JsonConvert.SerializeObject(jsonDoValue, Newtonsoft.Json.Formatting.None);
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_value/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;

        }
        internal bool SetDoValue(bool value)
        {
            string cfgid = $"{CfgIdPrefix}{ (m_cfgId) }";

            var jsonDoValue = m_cloudIoCfg.DoValue[m_iCh];
            if (jsonDoValue == null)
            {
                return false;
            }
            // ChannelValue also carries the pulse count, so this overwrites any count stored by
            // StartPulseOutput.
            jsonDoValue.ChannelValue = value == true ? 1 : 0;
            jsonDoValue.ConfigId = cfgid;
            this.m_cfgId++;
            String strPayload = JsonConvert.SerializeObject(jsonDoValue, Newtonsoft.Json.Formatting.None);
            string Topic = $"Advantech/{this.m_deviceInfo.MacId}/set/sensor/do_value/slot_0/ch_{(int)this.m_iCh }";
            byte[] ackPayload;

            if (!this.m_adamMqttClient.PublishWithAck(Topic, strPayload, cfgid, out ackPayload))
            {
                return false;
            }
            return true;
         
        }
    }
}
