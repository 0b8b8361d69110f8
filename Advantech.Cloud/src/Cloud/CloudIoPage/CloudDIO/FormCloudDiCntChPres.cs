/*
 * Shows the settings and live status of one DI or counter channel of an ADAM-6000 device over
 * MQTT, acting as the presenter between an IFormCloudDiCntChView and the broker. The constructor
 * fills a per-channel cache and wires the view events. It then connects and subscribes to the
 * di_config and di_value topics of every channel, plus the device data topic when the firmware
 * check fails. Incoming update messages overwrite the cache and, for the shown channel only,
 * refresh the view through a small per-channel state machine that waits for two messages before
 * drawing counts. View actions change the cached config and publish requests to set topics, each
 * with a config id from an incrementing counter; Dispose unsubscribes and disconnects.
 */
using System;
using System.Collections.Generic;
using Advantech.Common;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamMqttClientHelper;
namespace Advantech.Cloud.CloudIoPage.CloudDIO
{
    /// <summary>
    /// Dispose is the only place in this class that closes the connection opened by the
    /// constructor.
    /// </summary>
    public class FormCloudDiCntChPres : IDisposable
    {
        private MqttDeviceInfo m_deviceInfo;
        private IFormCloudDiCntChView m_view;
        /// <summary>
        /// Device channel index of the shown channel. For an ADAM-6051 counter, InitView shifts it
        /// from the counter number to the device channel index, and every later cache lookup and
        /// set topic uses the shifted value.
        /// </summary>
        private int m_iCh;
        /// <summary>
        /// 0 for a DI channel, 1 for a counter channel. It selects the mode list, the mode-number
        /// mapping and the channel range used by apply-to-all.
        /// </summary>
        private int m_iType;
        private Adam6000Type m_a6type;
        private Mqtt_managedClient.AdamMqttClient m_adamMqttClient = null;
        /// <summary>
        /// Filled once in SetupMqttClient and kept so that Dispose unsubscribes exactly the same
        /// list.
        /// </summary>
        private List<string> m_topics = new List<string>();
        /// <summary>
        /// Holds each channel's last config, last value and init state, indexed by channel number.
        /// Entries exist only for 0 to DIn-1, so a payload naming a higher channel makes the list
        /// indexer throw.
        /// </summary>
        private CloudIoCfg m_cloudIoCfg = null;
        /// <summary>
        /// Appended to CfgIdPrefix to build each request's id, then incremented after the id is
        /// taken. Ids therefore run DiCnt0, DiCnt1 and so on for the life of this presenter.
        /// </summary>
        private int m_cfgId;
        private static string CfgIdPrefix = "DiCnt";
        public const int ADAM6051_Counter_Count = 2;    // ADAM-6051 有2個counter
        private const double DividerForHighFreqPrecise = 10.0;  // 計數器開啟Frequency precise則富喂除數
        private const double DividerForLowFreqPrecise = 1;  // 計數器未開啟Frequency precise則富喂除數
        private const string FwVerSupportFreqUpdateInDiValueTopic = "6.15 B03"; // cloud device profile中的fw版本須> 6.15 B03 才可透過DiValue之topic(data_event)得知High Precise DI頻率值
                  
        /// <summary>
        /// 雲端IO，在項目內建立MQTT連線，在recv事件裡更新各項手動設定的item
        /// </summary>
        /// <param name="view">建構View</param>
        /// <param name="deviceInfo">設備的相關屬性</param>
        /// <param name="tag">小於100:DI通道 否則:Counter通道(tag - 200)</param>
        public FormCloudDiCntChPres(IFormCloudDiCntChView view, MqttDeviceInfo deviceInfo, int tag)
        {
            m_view = view;
            m_deviceInfo = deviceInfo;
            m_cloudIoCfg = new CloudIoCfg();
            // Strips the prefix, so for example "ADAM-6051" is looked up as "6051".
            m_a6type = UtClass.GetAdam6000Type(deviceInfo.DeviceName.Replace("ADAM-",""));
            m_cfgId = 0;

            // 初始化cloudIoCfg，dichcfg以及DiValue
            if (m_deviceInfo.Profile.DIn > 0)
            {
                // Adds one default config, one default value and one None state per channel, so
                // all three lists share an index and can be overwritten by index when messages
                // arrive. With DIn of zero the lists stay empty.
                for (int i = 0; i < m_deviceInfo.Profile.DIn; i++)
                {
                    JsonDiChCfg jsonDiChCfg = new JsonDiChCfg();
                    jsonDiChCfg.ChannelNumber = i;
                    m_cloudIoCfg.DiChCfg.Add(jsonDiChCfg);

                    JsonDiValue jsonDiValue = new JsonDiValue();
                    jsonDiValue.ChannelNumber = i;
                    m_cloudIoCfg.DiValue.Add(jsonDiValue);

                    m_cloudIoCfg.DiValueOrCfgInited.Add(IoInitValueUpdateState.None);
                }
            }

            // The tag encodes both kind and number. For example, tag 3 gives DI channel 3, and tag
            // 201 gives counter 1.
            if (tag < 100)
            {
                m_iCh = tag;
                m_iType = 0;
            }
            else
            {
                m_iCh = tag - 200;
                m_iType = 1;
            }

            // InitView runs first because it may shift m_iCh for the ADAM-6051, and all later
            // lookups and set topics use the final index.
            InitView();
            SetupMqttClient();
        }

        private void InitView()
        {
            string strTitle = m_deviceInfo.DeviceName;
            string strMode = "DI mode:";
            List<string> lstModeItems = new List<string>();

            // The view reports the selected list position as the mode. For DI the position equals
            // the device mode number (Counter 1, Frequency 4). The counter list has only two
            // positions, which ModeNotChanged maps to modes 1 and 4.
            if (m_iType == 0)
            {
                lstModeItems.Add("DI");
                lstModeItems.Add("Counter");
                lstModeItems.Add("Low to high latch");
                lstModeItems.Add("High to low latch");
                lstModeItems.Add("Frequency");
                // Title
                strTitle += " DI[" + m_iCh.ToString() + "] setting:";
            }
            else
            {
                lstModeItems.Add("Counter");
                lstModeItems.Add("Frequency");
                // Title
                strTitle += " Counter[" + m_iCh.ToString() + "] setting:";
                // Mode
                strMode = "Counter mode:";
                // 01-0168-000724-20170707 如果是6051，Counter斷開了要偏移2通道
                if (m_a6type == Adam6000Type.ADAM6051)
                {
                    // The title above was built before this shift, so it still shows the counter
                    // number. From here on m_iCh is GetChannelStart plus the counter number.
                    m_iCh += Counter.GetChannelStart(m_a6type);
                }
            }
            // 設置ModelItem
            m_view.SetModeItem(lstModeItems);
            // 設置控件大標題和模式標題
            m_view.ReflashTitle(strTitle, strMode);

            // 註冊主界面控件事件
            m_view.ApplyModeEvent += view_ApplyMode;
            // Each handler forwards to a Set or Clear method below that publishes over MQTT and
            // reports the outcome to the view.
            m_view.ApplyChangeEvent += view_ApplyChange;
            m_view.ApplySettingToAllChannelEvent += view_ApplySettingToAllChannel;
            m_view.ClearLatchClickEvent += view_ClearLatchClick;
            m_view.ClearCounterClickEvent += view_ClearCounterClick;
            m_view.DiModeSelectChangedEvent += view_DiModeSelectChanged;
            m_view.CounterStartClickEvent += view_CounterStartClick;
        }

        bool view_CounterStartClick(bool bStart)
        {
            // Only a failure is reported to the user; success is silent here.
            bool bResult = SetCounterStart(bStart);
            if (!bResult)
            {
                m_view.ShowMessage(true, "Failed to config the counter");
            }
            return bResult;
        }

        /// <summary>
        /// Both apply buttons are enabled only while the selected mode equals the cached mode.
        /// Picking another mode disables them until it is applied or the old mode is reselected.
        /// </summary>
        void view_DiModeSelectChanged(int selectedMode)
        {
            // 主界面模式選擇項Changed 使得Mode有change則Apply button disable
            m_view.ApplyChangeEnable = ModeNotChanged(selectedMode);
            m_view.ApplyAllEnable = ModeNotChanged(selectedMode);
        }

        void view_ClearCounterClick()
        {
            // Clear counter and clear latch send the same request, which resets the counter and
            // both latch flags in one message. The publish result is ignored.
            ClearLatchAndCounter();
        }

        void view_ClearLatchClick()
        {
            ClearLatchAndCounter();
        }

        bool view_ApplySettingToAllChannel()
        {
            // Copies the shown channel's cached config to the other channels in range. The failure
            // message does not say how many channels were written before the failure.
            bool isSettingSuccess = SetSettingToAllChannel();
            if (isSettingSuccess)
            { 
                m_view.ShowMessage(false, "Apply all setting successfully!");
            }
            else
            {
                m_view.ShowMessage(true, "Apply all setting failed!");
            }
            return isSettingSuccess;
        }

        bool view_ApplyChange(bool bInvert, bool bRecordLast, bool bDigitalFilter, uint lowSignalWidth, uint highSignalWidth)
        {
            bool isSettingSuccess = SetSetting(bInvert, bRecordLast, bDigitalFilter, lowSignalWidth, highSignalWidth);
            if (isSettingSuccess)
            { 
                m_view.ShowMessage(false, "Apply setting successfully!");
            }
            else
            {
                m_view.ShowMessage(true, "Apply setting failed!");
            }
            return isSettingSuccess;
        }

        bool view_ApplyMode(int mode)
        {
            bool isSettingSuccess;
            isSettingSuccess = SetMode(mode);
            if (isSettingSuccess)
            {
                m_view.ShowMessage(false, "Apply mode setting successfully!");
            }
            else
            {
                m_view.ShowMessage(true, "Apply mode setting failed!");
            }
            return isSettingSuccess;
        }

        #region MQTT 的設置
        private void SetupMqttClient()
        {
            // 如果Fw版本不符合要求 則需要透過data event來得知頻率
            if (!UtClass.ChkFwDetailVersionSupport(m_deviceInfo.Profile.FwVer, FwVerSupportFreqUpdateInDiValueTopic))
            {
                // When the firmware check fails, frequency comes from the device data topic
                // through UpdateData rather than from di_value updates.
                m_topics.Add("Advantech/" + m_deviceInfo.MacId + "/data");
            }

            // Four topics are added for every channel, not just the shown one. This keeps the
            // whole cache current for apply-to-all and mode checks.
            for (int i = 0; i < m_deviceInfo.Profile.DIn; i++)
            {
                // Subscribe update and ack topics at every DI_CONFIG of each channel
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                //Subscribe update and ack topics at every DI_VALUE of each channel
                m_topics.Add(string.Format("Advantech/{0}/update/sensor/di_value/slot_0/ch_{1}", m_deviceInfo.MacId, i));
                m_topics.Add(string.Format("Advantech/{0}/ack/set/sensor/di_value/slot_0/ch_{1}", m_deviceInfo.MacId, i));
            }

            // The client is created and the arrival handler attached before Connect and
            // SubscribeTopic, so subscribed messages reach the handler.
            InitMqttClientConfig(m_deviceInfo.MqttClientConf);

            if (m_adamMqttClient != null)
            {
                m_adamMqttClient.Connect();
                m_adamMqttClient.SubscribeTopic(m_topics);
            }
        }

        /// <summary>
        /// 初始化mqtt連線設置
        /// </summary>
        /// <param name="mqttClientConfig"></param>
        /// <returns></returns>
        private bool InitMqttClientConfig(MqttClientConfig mqttClientConfig)
        {
            m_adamMqttClient = new Mqtt_managedClient.AdamMqttClient(mqttClientConfig);
            m_adamMqttClient.OnSubscribedTopicArrived += OnSubscribedTopicArrived;
            return true;
        }
        #endregion

        #region MQTT 的更新訊息事件
        /// <summary>
        /// Update體更新時更新DiChCfg
        /// </summary>
        /// <param name="payload"></param>
        private void UpdateDiChCfg(ArraySegment<byte> payload)
        {
            // Honours the segment's offset and count, so only the message bytes are decoded even
            // when the backing array is larger.
            string payloadStr = System.Text.Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            JsonDiChCfg jsonDiChCfg = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDiChCfg>(payloadStr);
            // Every channel's cached config is replaced, including channels not shown, so later
            // apply-to-all and mode checks read the latest values.
            m_cloudIoCfg.DiChCfg[jsonDiChCfg.ChannelNumber] = jsonDiChCfg;

            // 如果為有顯示相關的channel則顯示
            if (jsonDiChCfg.ChannelNumber == m_iCh)
            {                
                // 有一則(待確認)mqtt topic為dichcfg update topic，在待確認須要一同subscribe的topic中，
                // subscribe di_value修改過的topic先收的情況
                if (m_cloudIoCfg.DiValueOrCfgInited[jsonDiChCfg.ChannelNumber] != IoInitValueUpdateState.InitCfgAndValueImmediatelyUpdate)
                {
                    // Advances the init state. Unlike value messages, config messages then fall
                    // through and always refresh the panel, mode and settings.
                    UpdateDiIoInitValueState(jsonDiChCfg.ChannelNumber);
                }

                // Mode is the device mode number. The flag fields arrive as 0 or 1 and become
                // booleans, with any value other than 1 read as false.
                byte mode_ = (byte)jsonDiChCfg.Mode;
                bool overflow_ = jsonDiChCfg.KeepCounterValueWhenPoweroff == 1 ? true : false;
                bool filter_ = jsonDiChCfg.DigitalFilter == 1 ? true : false;
                bool invert_ = jsonDiChCfg.InvertSignal == 1 ? true : false;
                uint low_width_ = jsonDiChCfg.MinLowSignalWidth;
                uint high_width_ = jsonDiChCfg.MinHighSignalWidth;

                // Panel和Mode須在Setting的上面，因為改變時啟用或禁用底層元素，並且panel改變後會在底層添加元素
                m_view.RefreshPanel(m_iType, mode_, m_a6type);
                m_view.RefreshMode(m_iType, mode_, m_a6type);
                m_view.RefreshSetting(invert_, overflow_, filter_, low_width_, high_width_);
                
            }
        }

        /// <summary>
        /// Update DI 計數頻率的數值
        /// </summary>
        /// <param name="channel"></param>
        private void UpdateDiCntStatusHelper(int channel)
        {
            // Reads from the cache rather than from a payload, so both the init state machine and
            // UpdateDiCntStatus can call it.
            JsonDiValue jsonDiValue = m_cloudIoCfg.DiValue[channel];
            JsonDiChCfg jsonDiChCfg = m_cloudIoCfg.DiChCfg[jsonDiValue.ChannelNumber];
            byte mode = (byte)jsonDiChCfg.Mode;
            double chVal = jsonDiValue.ChannelValue;
            bool started = jsonDiValue.StartCounter == 1 ? true : false;
            // l_latched comes from H2LLatchStatus and h_latched from L2HLatchStatus, and they are
            // passed to the view in that order.
            bool l_latched = jsonDiValue.H2LLatchStatus == 1 ? true : false;
            bool h_latched = jsonDiValue.L2HLatchStatus == 1 ? true : false;
            // Example: with FrequencyPrecise 1 the view receives divider 10.0; with any other
            // value it receives 1.
            double freqDividingFactor = jsonDiChCfg.FrequencyPrecise == 1 ? DividerForHighFreqPrecise : DividerForLowFreqPrecise;
            
            // mode改變時，狀態需歸零，一開始修改時，顯示為暫時0
            if (jsonDiValue.Mode != jsonDiChCfg.Mode)
            {
                // A value whose Mode differs from the cached config's Mode is shown as zero with
                // all flags false, until a value in the current mode arrives.
                m_view.RefreshChannelValue(m_iType, mode, 0, false, false, false);

                // 如果已開啟DiValue topic用於更新Hz數值 則也須同步更新為0                
                if (UtClass.ChkFwDetailVersionSupport(m_deviceInfo.Profile.FwVer, FwVerSupportFreqUpdateInDiValueTopic))
                {
                    m_view.RefreshChannelFreq(m_iType, 0.0, freqDividingFactor);
                }
            }
            else
            {
                m_view.RefreshChannelValue(m_iType, mode, chVal, started, l_latched, h_latched);
                // 如果已開啟DiValue topic用於更新Hz數值 則也須刷新Hz數值                
                if (UtClass.ChkFwDetailVersionSupport(m_deviceInfo.Profile.FwVer, FwVerSupportFreqUpdateInDiValueTopic))
                {
                    // On firmware that passes the check, the same ChannelValue is also passed as
                    // the frequency reading with the divider.
                    m_view.RefreshChannelFreq(m_iType, chVal, freqDividingFactor);
                }
            }
        }

        /// <summary>
        /// 遇到DIValue和DICfg topic 同時傳送會互相干擾後，在界面開啟時用以初始化UI值，取得初始化數值值後則只會刷新計數值，不更新界面UI，以免互相干擾
        /// </summary>
        /// <param name="channel"></param>
        private void UpdateDiIoInitValueState(int channel)
        {
            // The per-channel states go None, then InitCfgImmediatelyUpdate, then
            // InitCfgAndValueImmediatelyUpdate. Either message kind advances the state, so two
            // messages of the same kind also complete it. Once complete, this method does nothing.
            if (m_cloudIoCfg.DiValueOrCfgInited[channel] == IoInitValueUpdateState.None)
            {
                m_cloudIoCfg.DiValueOrCfgInited[channel] = IoInitValueUpdateState.InitCfgImmediatelyUpdate;
            }
            else if (m_cloudIoCfg.DiValueOrCfgInited[channel] == IoInitValueUpdateState.InitCfgImmediatelyUpdate)
            {
                m_cloudIoCfg.DiValueOrCfgInited[channel] = IoInitValueUpdateState.InitCfgAndValueImmediatelyUpdate;
                // Draws whatever is cached. That may still be the default value if only config
                // messages have arrived so far.
                UpdateDiCntStatusHelper(channel);
            }
        }
        /// <summary>
        /// Update DI 計數頻率的數值
        /// </summary>
        /// <param name="payload"></param>
        private void UpdateDiCntStatus(ArraySegment<byte> payload)
        {
            string payloadStr = System.Text.Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            JsonDiValue jsonDiValue = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDiValue>(payloadStr);
            // The value is cached before the shown-channel check, the same as for configs.
            m_cloudIoCfg.DiValue[jsonDiValue.ChannelNumber] = jsonDiValue;

            // 如果為有顯示相關的channel則顯示
            if (jsonDiValue.ChannelNumber == m_iCh)
            {                
                // 有一則(待確認)mqtt topic為dichcfg update topic，在待確認須要一同subscribe的topic中，
                // subscribe di_value修改過的topic先收的情況
                if (m_cloudIoCfg.DiValueOrCfgInited[jsonDiValue.ChannelNumber] != IoInitValueUpdateState.InitCfgAndValueImmediatelyUpdate)
                {
                    // Returns early, so a value message that arrives before the state is complete
                    // is not drawn on its own. For example, value first then config: the value is
                    // drawn from the cache only when the config completes the state.
                    UpdateDiIoInitValueState(jsonDiValue.ChannelNumber);
                    return;
                }

                UpdateDiCntStatusHelper(jsonDiValue.ChannelNumber);
            }
        }
        #endregion

        /// <summary>
        /// 檢測模式是否沒有變
        /// </summary>
        ///
        /// <param name="selectedItem">選擇的模式</param>
        /// <returns>沒有變:true 變了:false</returns>
        public Boolean ModeNotChanged(int selectedItem)
        {
            // Compares against the cached config, which SetMode overwrites before publishing, so
            // after an apply the new mode counts as unchanged.
            int mode = m_cloudIoCfg.DiChCfg[m_iCh].Mode;
            if (m_iType == 0)
            {
                return selectedItem == mode ? true : false;
            }
            else
            {
                // Counter list position 0 matches mode 1 and position 1 matches mode 4. Any other
                // cached mode reports changed.
                if ((mode == 1 && selectedItem == 0) || (mode == 4 && selectedItem == 1))
                {
                    return true;
                }
                return false;
            }
        }

        private void OnSubscribedTopicArrived(string topic, ArraySegment<byte> payload, bool retain)
        {
            // Routing is by substring, checked in this order: di_value, then di_config, then the
            // last segment. Ack topics are subscribed but contain no "update", so they are dropped
            // here.
            string[] topicStrArr = topic.Split('/');

            // 這個ack是最後一段的topic，ex: Advantech/000FFF123456/update/sensor/di_value/slot_0/ch_1
            string lastTopicStr = topicStrArr[topicStrArr.Length - 1];
            // sensor/di_value/ 或 sensor/di_cnfig/
            if (topic.IndexOf("di_value") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    // Update the slot_0 ch_n's setting detail.                    
                    UpdateDiCntStatus(payload);

                }
            }
            else if (topic.IndexOf("di_config") != -1)
            {
                if (topic.IndexOf("update") != -1)
                {
                    // Update the slot_0 ch_n's setting detail.
                    UpdateDiChCfg(payload);
                }
            }
            else if (lastTopicStr == "data")//advantech/macid/data
            {
                // 如果透過cloud device profile得知本機器的fw版本<最低所須版本
                // 其於模式下需定期透過polling的方式取得di值的數值來得知頻率
                UpdateData(payload);
            }
        }

        /// <summary>
        /// 用以解析advantech/macid/data topic取得data來Update隨polling週期改變所需的DI頻率
        /// </summary>
        /// <param name="payload"></param>
        private void UpdateData(ArraySegment<byte> payload)
        {
            // Expects a JSON object whose keys are "di" plus a channel number; for the shown
            // channel 3 the key is "di3".
            String payloadStr = System.Text.Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
            var jsonObjects = Newtonsoft.Json.Linq.JObject.Parse(payloadStr);
            string diKeyStr = string.Format("di{0}", m_iCh); // DI channel stored in format "dix"
            double freq = 0;

            // A missing key leaves freq at 0, and that zero is shown if the channel is in
            // Frequency mode.
            if (jsonObjects.ContainsKey(diKeyStr))
            {
                freq = (double)jsonObjects[diKeyStr];
            }
            
            JsonDiChCfg jsonDiChCfg = m_cloudIoCfg.DiChCfg[m_iCh];

            if (jsonDiChCfg == null)
                return;

            // 如果 圓形channel序號Mode為Frequency則更新界面要顯示的Hz值
            if ((byte)jsonDiChCfg.Mode == 4)
            {
                // Only mode 4 channels use the data-topic reading; for other modes the message is
                // parsed and discarded.
                double freqDividingFactor = jsonDiChCfg.FrequencyPrecise == 1 ? DividerForHighFreqPrecise : DividerForLowFreqPrecise;
                m_view.RefreshChannelFreq(m_iType, freq, freqDividingFactor);
            }
        }

        #region 請求更新MQTT訊息
        /// <summary>
        /// 把MODE的設置推送到雲端
        /// </summary>
        ///
        /// <param name="selectedItem">被選中的模式</param>
        /// <returns>成功:true 失敗:false</returns>
        internal bool SetMode(int selectedItem)
        {
            // The id uses the counter's value before the increment below. For example, "DiCnt5" is
            // sent and m_cfgId becomes 6.
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, this.m_cfgId);
            int mode = selectedItem;
            // 要特別處理ADAM6051的mode設置，因為mode為1(counter)時為禁用ADAM6051特別通道設計
            if (m_iType == 1 && m_a6type == Adam6000Type.ADAM6051)
            {
                // For an ADAM-6051 counter the two list positions map to modes 1 and 4. On other
                // models the position is sent unchanged as the mode.
                if (selectedItem == 0)
                {
                    mode = 1;
                }
                else
                {
                    mode = 4;
                }
            }
            JsonDiChCfg jsonDiChCfg = m_cloudIoCfg.DiChCfg[m_iCh];

            if (jsonDiChCfg == null)
                return false;
            
            // 只有當前模式不等於欲變更的模式時才Refresh值，清空界面
            if (jsonDiChCfg.Mode != mode)
            {
                // Blanks the displayed value only for a real mode change, so reapplying the same
                // mode keeps the current count on screen.
                m_view.RefreshChannelValue(m_iType, (byte)mode, 0, false, false, false);
            }

            // 寫入節點的資料
            jsonDiChCfg.Mode = mode;
            // The cached config is changed in place before publishing. It holds the requested mode
            // whatever the publish returns, until the next config update overwrites it.
            jsonDiChCfg.ConfigId = cfgId;
            this.m_cfgId++;
            string payload = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiChCfg);

            // Advantech/000FFF123456/set/sensor/di_config/slot_0/ch_1
            string topic = string.Format("Advantech/{0}/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] ackPayload;

            // The publish's bool becomes this method's result; the ack payload is not used.
            return m_adamMqttClient.PublishWithAck(topic, payload, cfgId, out ackPayload);
        }

        /// <summary>
        /// 推送 DI Config的SETTING到雲端
        /// </summary>
        /// <param name="bInvert">反向訊號</param>
        /// <param name="bRecordLast">保留數值</param>
        /// <param name="bDigitalFilter">數位濾波</param>
        /// <param name="lowSignalWidth">低信號寬度</param>
        /// <param name="highSignalWidth">高信號寬度</param>
        /// <returns>成功:true 失敗:false</returns>
        internal bool SetSetting(bool bInvert, bool bRecordLast, bool bDigitalFilter, uint lowSignalWidth, uint highSignalWidth)
        {
            // 沒有mqtt client連線，強制回傳false
            if (m_adamMqttClient == null)
                return false;

            // All other fields of the cached config, Mode included, are sent unchanged alongside
            // the five edited values.
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, this.m_cfgId);
            JsonDiChCfg jsonDiChCfg = m_cloudIoCfg.DiChCfg[m_iCh];

            if (jsonDiChCfg == null)
                return false;            
           
            // Booleans become 1 or 0 to match the integer fields of the config JSON.
            jsonDiChCfg.InvertSignal = bInvert ? 1 : 0;
            jsonDiChCfg.KeepCounterValueWhenPoweroff = bRecordLast ? 1 : 0;
            jsonDiChCfg.DigitalFilter = bDigitalFilter ? 1 : 0;
            jsonDiChCfg.MinLowSignalWidth = lowSignalWidth;
            jsonDiChCfg.MinHighSignalWidth = highSignalWidth;
            jsonDiChCfg.ConfigId = cfgId;
            this.m_cfgId++;
            string payload = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiChCfg);

            // Advantech/000FFF123456/set/sensor/di_config/slot_0/ch_1
            string topic = string.Format("Advantech/{0}/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] ackPayload;
            return m_adamMqttClient.PublishWithAck(topic, payload, cfgId, out ackPayload);
        }

        /// <summary>
        /// 請求清除計數器和閂鎖狀態
        /// </summary>
        internal bool ClearLatchAndCounter()
        {
            // 沒有mqtt client連線，強制回傳false
            if (m_adamMqttClient == null)
                return false;

            // Builds a fresh object rather than using the cache, so only the clear-request fields
            // are serialised. It is sent to the di_value set topic, not di_config.
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, this.m_cfgId);
            JsonDiValueClearCntAndLatch jsonDiValueClearCntAndLatch = new JsonDiValueClearCntAndLatch();
            jsonDiValueClearCntAndLatch.ChannelNumber = m_iCh;
            // ClearCounter set to 1, with the overflow and both latch statuses set to 0, requests
            // the counter and latches be cleared together.
            jsonDiValueClearCntAndLatch.ClearCounter = 1;
            jsonDiValueClearCntAndLatch.CounterOverflowOrLatchStatus = 0;
            jsonDiValueClearCntAndLatch.L2HLatchStatus = 0;
            jsonDiValueClearCntAndLatch.H2LLatchStatus = 0;
            jsonDiValueClearCntAndLatch.ConfigId = cfgId;
            this.m_cfgId++;
            string payload = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiValueClearCntAndLatch);

            // Advantech/000FFF123456/set/sensor/di_value/slot_0/ch_1
            string topic = string.Format("Advantech/{0}/set/sensor/di_value/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] ackPayload;

            return m_adamMqttClient.PublishWithAck(topic, payload, cfgId, out ackPayload);
        }

        public void Dispose()
        {
            // Undoes SetupMqttClient: unsubscribes the stored topics, detaches the handler, then
            // disconnects.
            if (m_adamMqttClient != null)
            {
                m_adamMqttClient.UnSubscribeTopic(m_topics);
                m_adamMqttClient.OnSubscribedTopicArrived -= OnSubscribedTopicArrived;
                m_adamMqttClient.Disconnect();
            }
        }

        /// <summary>
        /// 請求設置所有通道
        /// </summary>
        internal bool SetSettingToAllChannel()
        {
            // 沒有mqtt client連線，強制回傳false
            if (m_adamMqttClient == null)
                return false;

            // The id is formed once, so every channel's request in the loop carries the same id
            // even though m_cfgId grows per channel.
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, this.m_cfgId);

            // ADAM6051 的只有count部份套用
            int s_ch = 0;
            // Range of channels written. On an ADAM-6051 DI page it is channels 0 to DIn-3. On an
            // ADAM-6051 counter page it is the two channels from GetChannelStart. Otherwise it is
            // all DIn channels. For example, with DIn 10 on a 6051 DI page, channels 0 to 7.
            int chChount = m_deviceInfo.Profile.DIn;
            if (m_iType == 0)
            {
                if (m_a6type == Adam6000Type.ADAM6051)
                {
                    chChount = m_deviceInfo.Profile.DIn - ADAM6051_Counter_Count;
                }
            }
            else
            {
                if (m_a6type == Adam6000Type.ADAM6051)
                {
                    chChount = ADAM6051_Counter_Count;
                    s_ch = Counter.GetChannelStart(m_a6type);
                }
            }

            // Mode and the five settings are copied from the shown channel's cache entry, not from
            // the view, so edits on screen that were not applied are not included.
            for (int ch = 0; ch < m_deviceInfo.Profile.DIn; ch++)
            {
                // The shown channel itself is skipped; only the other channels in range are
                // written.
                if (ch >= s_ch && ch < s_ch + chChount && ch != m_iCh)
                {
                    JsonDiChCfg jsonDiChCfg = m_cloudIoCfg.DiChCfg[ch];
                    if (jsonDiChCfg == null)
                        return false;

                    // 寫入節點的資料
                    jsonDiChCfg.Mode = m_cloudIoCfg.DiChCfg[m_iCh].Mode;
                    jsonDiChCfg.InvertSignal = m_cloudIoCfg.DiChCfg[m_iCh].InvertSignal;
                    jsonDiChCfg.KeepCounterValueWhenPoweroff = m_cloudIoCfg.DiChCfg[m_iCh].KeepCounterValueWhenPoweroff;
                    jsonDiChCfg.DigitalFilter = m_cloudIoCfg.DiChCfg[m_iCh].DigitalFilter;
                    jsonDiChCfg.MinLowSignalWidth = m_cloudIoCfg.DiChCfg[m_iCh].MinLowSignalWidth;
                    jsonDiChCfg.MinHighSignalWidth = m_cloudIoCfg.DiChCfg[m_iCh].MinHighSignalWidth;
                    jsonDiChCfg.ConfigId = cfgId;
                    this.m_cfgId++;
                    string payload = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiChCfg);

                    // Advantech/000FFF123456/set/sensor/di_config/slot_0/ch_1
                    string topic = string.Format("Advantech/{0}/set/sensor/di_config/slot_0/ch_{1}", m_deviceInfo.MacId, ch);
                    byte[] ackPayload;
                    // Stops at the first failed publish. Channels already sent keep the new
                    // config, later ones are not sent, and cache entries changed before the
                    // failure stay changed.
                    if (!m_adamMqttClient.PublishWithAck(topic, payload, cfgId, out ackPayload))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 請求開啟/關閉計數器
        /// </summary>
        internal bool SetCounterStart(bool isStart)
        {
            // 沒有mqtt client連線，強制回傳false
            if (m_adamMqttClient == null)
                return false;

            // Uses the same id scheme as the other requests. Only ChannelNumber, StartCounter and
            // ConfigId are set.
            string cfgId = string.Format("{0}{1}", CfgIdPrefix, this.m_cfgId);
            JsonDiValueStartCnt jsonDiValueStartCnt = new JsonDiValueStartCnt();
            jsonDiValueStartCnt.ChannelNumber = m_iCh;
            // StartCounter 1 asks to start the shown channel's counter and 0 asks to stop it.
            jsonDiValueStartCnt.StartCounter = isStart ? 1 : 0;
            jsonDiValueStartCnt.ConfigId = cfgId;
            this.m_cfgId++;
            string payload = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiValueStartCnt);

            // Advantech/000FFF123456/set/sensor/di_value/slot_0/ch_1
            string topic = string.Format("Advantech/{0}/set/sensor/di_value/slot_0/ch_{1}", m_deviceInfo.MacId, m_iCh);
            byte[] ackPayload;

            return m_adamMqttClient.PublishWithAck(topic, payload, cfgId, out ackPayload);
        }
        #endregion
    }
}
