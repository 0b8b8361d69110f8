/*
 * Presents the settings page for one digital-input channel of a device reached through a session
 * manager, where the channel is shown either as a plain DI or as a counter. The constructor fills
 * a local cache of every channel's config and value from the device, decodes which channel and
 * role the page is for, then hooks the view's events. Later view events read from and write to
 * that cache: mode and setting changes are sent to the device and then stored back into the cache.
 * A timer handler keeps polling the one channel's value. The constructor's call order matters,
 * because `InitView` can shift the channel index before the cached config is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Advantech.Adam;
using Advantech.AdamForm.AdamRestfulLib;
using Newtonsoft.Json;

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public class SecureDiCntChPres : AdamPresenterBase
    {
        /// <summary>
        /// Number of counter channels reserved on an ADAM-6051. It decides which channels count as
        /// DI and which as counters when settings are copied to all channels.
        /// </summary>
        public const int ADAM6051_Counter_Count = 2;

        private IFormCloudDiCntChView m_view = null;
        private CloudIoCfg m_cloudIoCfg = null;
        private JsonProfile m_Profile = null;
        private Adam6000Type m_a6type;

        /// <summary>
        /// Divisors passed to the view with a raw frequency reading. The value is 10 when the
        /// channel's `FrequencyPrecise` flag is 1 and 1 otherwise, so a raw 1234 with the flag set
        /// is shown with a divisor of 10.
        /// </summary>
        private const double DividerForHighFreqPrecise = 10.0;
        private const double DividerForLowFreqPrecise = 1.0;

        /// <summary>
        /// Index into the cached `DiChCfg`/`DiValue` lists. For an ADAM-6051 counter it already
        /// includes the counter channel start offset once `InitView` has run.
        /// </summary>
        private int m_iCh;
        private int m_iType; // 0: DI, 1:Counter
        /// <summary>
        /// Consecutive poll failures (reset on each success) and total successful polls, both shown
        /// in the status bar by the timer handler.
        /// </summary>
        private int m_iFailCount;
        private int m_iScanCount;

        public SecureDiCntChPres(Adam6000Type a6Type, IFormCloudDiCntChView view, DeviceSessionManager sessionManager, string macAddress,
            JsonProfile Profile, int tag)
        {
            // The session must be initialized before any `ExecuteApiSafe` call made by the fetch
            // helpers below.
            this.Initialize(sessionManager, macAddress);
             
            m_view = view;
            m_Profile = Profile;
            m_a6type = a6Type;
            // Placeholder entries keep channel indexing valid even if the fetches below fail.
            m_cloudIoCfg = InitCloudIoCfg(m_Profile); // For keeping all DI/O channel config and value
            m_iFailCount = 0;
            m_iScanCount = 0;

            // Fetch 所有通道值
            if (m_Profile.DIn > 0 && FetchAllDiConfig())
            {
                // Values are fetched only if the config fetch succeeded, and the fetch stops at
                // the first channel that fails.
                FetchAllDiValue();
            }

            // Tag decoding: a tag below 100 is a DI channel number as-is, and other tags are
            // counter addresses starting at 200. For example, tag 201 gives counter channel 1.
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

            // Must run before the config lookup below, because for an ADAM-6051 counter it adds
            // the channel start offset to `m_iCh`.
            InitView();

            // set current mode
            JsonDiChCfg jsoncfg = m_cloudIoCfg.DiChCfg[m_iCh];
            byte u8Mode = (byte)jsoncfg.Mode;
            bool bPowerOff = (jsoncfg.KeepCounterValueWhenPoweroff == 1 ? true : false);
            bool bFilter = (jsoncfg.DigitalFilter == 1 ? true : false);
            bool bInvert = (jsoncfg.InvertSignal == 1 ? true : false);
            uint u32LowWidth = jsoncfg.MinLowSignalWidth;
            uint u32HighWidth = jsoncfg.MinHighSignalWidth;

            m_view.RefreshPanel(m_iType, u8Mode, m_a6type);
            m_view.RefreshMode(m_iType, u8Mode, m_a6type);
            m_view.RefreshSetting(bInvert, bPowerOff, bFilter, u32LowWidth, u32HighWidth);
        }

        private void InitView()
        {
            // Builds the title and the mode list. The position of each mode item in the list is
            // the index handed back through `DiModeSelectChangedEvent` and `ApplyModeEvent`.
            string title = $"{UtClass.GetAdam6000ModuleString(m_a6type)}:";
            string strMode = "DI mode:";

            List<string> itemList = new List<string>();

            // Set mode item
            if (m_iType == 0) // DI
            {
                itemList.Add("DI");
                itemList.Add("Counter");
                itemList.Add("Low to high latch");
                itemList.Add("High to low latch");
                itemList.Add("Frequency");

                title += $" DI[{m_iCh}] setting:";
            }
            else // DI Counter
            {
                itemList.Add("Counter");
                itemList.Add("Frequency");

                title += $" Counter[{m_iCh}] setting:";
                strMode = "Counter mode:";

                // Specific case for ADAM-6051
                if (m_a6type == Adam6000Type.Adam6051)
                {
                    // Converts the counter index into the device-wide channel number, which all
                    // later cache lookups and API calls use.
                    m_iCh += Advantech.Adam.Counter.GetChannelStart(m_a6type);
                }
            }
            m_view.SetModeItem(itemList);
            m_view.ReflashTitle(title, strMode);

            m_view.ApplyChangeEvent += view_ApplyChangeEvent;
            m_view.ApplySettingToAllChannelEvent += view_ApplySettingToAllChannelEvent;
            m_view.ApplyModeEvent += view_ApplyModeEvent;
            m_view.ClearCounterClickEvent += view_ClearCounterClickEvent;
            m_view.ClearLatchClickEvent += view_ClearLatchClickEvent;
            m_view.CounterStartClickEvent += view_CounterStartClickEvent;

            m_view.DiModeSelectChangedEvent += view_DiModeSelectChangedEvent;
            m_view.OnTimerEvent += view_OnTimerEvent;
        }

        #region DiCntCh View Event Response Function

        /// <summary>
        /// Timer tick: polls only the current channel. A session-blocked result stops the timer at
        /// once. Otherwise the status bar shows either the running success count or the current run
        /// of failures.
        /// </summary>
        private bool view_OnTimerEvent()
        {
            bool bSuccess = false;
            bool bSecurityBlocked = false;
            if (m_Profile.DIn > 0)
            {
                bSuccess = FetchDiValue(m_iCh, out bSecurityBlocked);
                if (bSecurityBlocked)
                {
                    m_view.EnableTimer(false);
                    return false;
                }

                if (bSuccess) // update success
                {
                    UpdateDiCntStatusHelper(m_iCh);

                    m_iScanCount++;
                    m_iFailCount = 0;
                    string strCount = m_iScanCount.ToString() + " times...";
                    m_view.AppendMsgToStatusBar1(strCount, Color.Black, Color.Lime);
                }
                else // failed
                {
                    m_iFailCount++;
                    string strCount = m_iFailCount.ToString() + " failures...";
                    m_view.AppendMsgToStatusBar1(strCount, Color.Black, Color.Yellow);
                }

                // Polling is suspended on the sixth failure in a row, since any success resets
                // `m_iFailCount` to 0.
                if (m_iFailCount > 5)
                {
                    m_view.EnableTimer(false);

                    string strSuspend = $" polling suspended!!";
                    m_view.AppendMsgToStatusBar1(strSuspend, Color.White, Color.Red);
                }

                //GC 比較慢, 3秒後才會偵測否則 exception
                // The control has been or is being destroyed; it is not possible to call the method.
                if (m_iScanCount % 50 == 0)
                {
                    m_view.GC_Collect();
                }
            }
            return bSuccess;
        }

        private void UpdateDiCntStatusHelper(int channel)
        {
            // The value entry is chosen by list index, but its config is looked up by the
            // `ChannelNumber` the device reported in that value.
            JsonDiValue jsonDi = m_cloudIoCfg.DiValue[channel];
            JsonDiChCfg jsonCfg = m_cloudIoCfg.DiChCfg[jsonDi.ChannelNumber];
            byte u8Mode = (byte)jsonCfg.Mode;
            double dbValue = jsonDi.ChannelValue;
            bool bStart = (jsonDi.StartCounter == 1 ? true : false);
            bool bH2LState = (jsonDi.H2LLatchStatus == 1 ? true : false);
            bool bL2HState = (jsonDi.L2HLatchStatus == 1 ? true : false);

            double div = (jsonCfg.FrequencyPrecise == 1) ? DividerForHighFreqPrecise : DividerForLowFreqPrecise;
            m_view.RefreshChannelValue(m_iType, u8Mode, dbValue, bStart, bH2LState, bL2HState);
            m_view.RefreshChannelFreq(m_iType, dbValue, div);
        }

        private void view_DiModeSelectChangedEvent(int selectedMode)
        {
            // Apply buttons are enabled only while the selected mode equals the mode already on
            // the device. A mode change therefore has to go through `ApplyModeEvent` before
            // settings can be applied.
            m_view.ApplyChangeEnable = ModeNotChanged(selectedMode);
            m_view.ApplyAllEnable = ModeNotChanged(selectedMode);
        }
        /// <summary>
        /// Returns true when the selected list item corresponds to the channel's current cached
        /// mode. For DI the item index is compared with the mode code directly. For counters, item
        /// 0 matches mode 1 and item 1 matches mode 4, the same mapping `SetDiMode` uses for the
        /// ADAM-6051.
        /// </summary>
        public bool ModeNotChanged(int selectedItem)
        {
            int curModeItem = m_cloudIoCfg.DiChCfg[m_iCh].Mode;
            // Note: 2020-12-10 caused by the address start from 200, so m_iType will equal 1 when iCh > 100
            if (m_iType == 0) // DI
            {
                return (selectedItem == curModeItem);
            }
            else // Counter
            {
                if (curModeItem == 1 && selectedItem == 0) // Low to High
                {
                    return true;
                }
                else if (curModeItem == 4 && selectedItem == 1) // High to Low
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private bool view_CounterStartClickEvent(bool bStart)
        {
            // Start or Stop the Counter
            bool bSet = SetCounterStart(bStart);
            if (bSet == false)
            {
                m_view.ShowMessage(true, "Failed to config the counter");
            }
            return bSet;
        }

        /// <summary>
        /// Sends only the channel number and start flag, and returns whether the API call
        /// succeeded.
        /// </summary>
        private bool SetCounterStart(bool bStart)
        {
            JsonDiValueStartCnt startCnt = new JsonDiValueStartCnt
            {
                ChannelNumber = m_iCh,
                StartCounter = bStart ? 1 : 0,
            };

            var result = ExecuteApiSafe(client => client.Sensor.SetDiValue(startCnt));

            return result.Success;
        }

        private void view_ClearLatchClickEvent()
        {
            // Both clear buttons send the same request. The boolean result is discarded, so the
            // user sees no message on failure.
            ClearLatchAndCounter();
        }

        private void view_ClearCounterClickEvent()
        {
            ClearLatchAndCounter();
        }

        private bool ClearLatchAndCounter()
        {
            // Resets the counter and zeroes the overflow/latch and both edge-latch flags in one
            // request.
            JsonDiValueClearCntAndLatch json = new JsonDiValueClearCntAndLatch();
            json.ChannelNumber = m_iCh;
            json.ClearCounter = 1;
            json.CounterOverflowOrLatchStatus = 0;
            json.L2HLatchStatus = 0;
            json.H2LLatchStatus = 0;

            var result = ExecuteApiSafe(client => client.Sensor.SetDiValue(json));

            return result.Success;
        }

        private bool view_ApplyModeEvent(int mode)
        {
            var bSuccess = SetDiMode(mode);
            if (bSuccess)
            {
                m_view.ShowMessage(false, "Apply mode setting successfully!");
                return bSuccess;
            }
            else
            {
                m_view.ShowMessage(true, "Apply mode setting failed!");
                return bSuccess;
            }
        }

        /// <summary>
        /// Maps the selected item to a device mode code, writes a copy of the cached config with
        /// that mode, then reads the config back from the device. The cache and view are updated
        /// only from that read-back. A failed write skips the read-back and returns false. A failed
        /// read-back leaves the cache unchanged and logs to status bar 2.
        /// </summary>
        private bool SetDiMode(int selectedItem)
        {
            int iMode = selectedItem;
            if (m_iType == 1 && m_a6type == Adam6000Type.Adam6051)
            {
                // Counter
                if (selectedItem == 0) // for Low to High
                {
                    //For ADAM-6051
                    iMode = 1; // Low to high latch
                }
                else // for High to Low
                {
                    //For ADAM-6051
                    iMode = 4; // High to low latch;
                }
            }

            // A copy is edited so the cache keeps the old config unless the device confirms the
            // change.
            JsonDiChCfg jsonCfg = AdamMqttJsonCopyHelper.CopyJsonDiChCfg(m_cloudIoCfg.DiChCfg[m_iCh]);
            if (jsonCfg == null)
            {
                return false;
            }
            if (jsonCfg.Mode != iMode)
            {
                byte bValue = (byte)iMode;
                // Resets the displayed value to 0 with no latch or start state when the mode
                // actually changes, before the write is attempted.
                m_view.RefreshChannelValue(m_iType, bValue, 0, false, false, false);
            }
            jsonCfg.Mode = iMode;

            string sJsonData = JsonConvert.SerializeObject(jsonCfg);

            
            ApiResult<bool> result = ExecuteApiSafe(client => client.Sensor.SetDiConfig(jsonCfg));

            //check session expire
            if(result.IsSessionExpired)
            {
                return false;
            }


            if (result.Success)
            {
                var configResult = ExecuteApiSafe(client =>
                {
                    if (!client.Sensor.GetDiConfig(m_iCh, out var config))
                    {
                        return null;
                    }
                    return config;
                });

                //check session expire
                if (configResult.IsSessionExpired)
                {
                    return false;
                }

                result.Success = configResult.Success;

                if (result.Success)
                {
                    m_cloudIoCfg.DiChCfg[m_iCh] = configResult.Data;
                    JsonDiChCfg jsonChCfg = m_cloudIoCfg.DiChCfg[m_iCh];
                    byte u8Mode = (byte)jsonChCfg.Mode;
                    bool bInvert;
                    bool bPowerOff = (jsonChCfg.KeepCounterValueWhenPoweroff == 1 ? true : false);
                    bool bFilter = (jsonChCfg.DigitalFilter == 1 ? true : false);
                    bInvert = (jsonChCfg.InvertSignal == 1 ? true : false);
                    uint u32LowWidth = jsonChCfg.MinLowSignalWidth;
                    uint u32HighWidth = jsonChCfg.MinHighSignalWidth;
                    m_view.RefreshPanel(m_iType, u8Mode, m_a6type);
                    m_view.RefreshMode(m_iType, u8Mode, m_a6type);
                    m_view.RefreshSetting(bInvert, bPowerOff, bFilter, u32LowWidth, u32HighWidth);
                }
                else
                {
                    m_view.AppendMsgToStatusBar2(string.Format("Get DI Channel {0} Config failed after setting mode.", m_iCh));
                }
            }
            return result.Success;
        }


        private bool view_ApplySettingToAllChannelEvent()
        {
            var bSuccess = SetDiSettingToAllChannel();
            if (bSuccess)
            {
                m_view.ShowMessage(false, "Apply all setting successfully!");
                return bSuccess;
            }
            else
            {
                m_view.ShowMessage(true, "Apply all setting failed!");
                return bSuccess;
            }
        }

        /// <summary>
        /// Copies the current channel's mode, invert, power-off retention, filter and signal widths
        /// to every other channel in the same role. On an ADAM-6051, DI role covers channels 0 to
        /// `DIn`-3 and counter role covers the 2 channels from the counter start; on other models
        /// all `DIn` channels are used. For example, with `DIn` 14 on an ADAM-6051, DI role updates
        /// channels 0 to 11 except `m_iCh`.
        /// </summary>
        internal bool SetDiSettingToAllChannel()
        {
            int iStart = 0;
            int iTotal = m_Profile.DIn;
            if (m_iType == 0)
            {
                if (m_a6type == Adam6000Type.Adam6051)
                {
                    iTotal = m_Profile.DIn - ADAM6051_Counter_Count;
                }
            }
            else
            {
                if (m_a6type == Adam6000Type.Adam6051)
                {
                    iTotal = ADAM6051_Counter_Count;
                    iStart = Advantech.Adam.Counter.GetChannelStart(m_a6type);
                }
            }

            for (int i = 0; i < m_Profile.DIn; ++i)
            {
                if ((i >= iStart) && (i < (iStart + iTotal)) && i != m_iCh)
                {
                    JsonDiChCfg jsonCfg = AdamMqttJsonCopyHelper.CopyJsonDiChCfg(m_cloudIoCfg.DiChCfg[i]);
                    if (jsonCfg == null)
                    {
                        return false;
                    }
                    // Values come from the cache, so only settings already applied to this channel
                    // are copied, not unsaved edits in the view.
                    jsonCfg.Mode = m_cloudIoCfg.DiChCfg[m_iCh].Mode;

                    jsonCfg.InvertSignal = m_cloudIoCfg.DiChCfg[m_iCh].InvertSignal;
                    jsonCfg.KeepCounterValueWhenPoweroff = m_cloudIoCfg.DiChCfg[m_iCh].KeepCounterValueWhenPoweroff;
                    jsonCfg.DigitalFilter = m_cloudIoCfg.DiChCfg[m_iCh].DigitalFilter;
                    jsonCfg.MinLowSignalWidth = m_cloudIoCfg.DiChCfg[m_iCh].MinLowSignalWidth;
                    jsonCfg.MinHighSignalWidth = m_cloudIoCfg.DiChCfg[m_iCh].MinHighSignalWidth;

                    ApiResult<bool> result = ExecuteApiSafe(client => client.Sensor.SetDiConfig(jsonCfg));
                    if (result.IsSessionExpired)
                    {
                        return false;
                    }
                    // Stops at the first failure; channels written before it keep their new
                    // config, and the cache is not updated for any of them.
                    if (!result.Success)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool view_ApplyChangeEvent(bool bInvert, bool bRecordLast, bool bDigitalFilter, uint lowSignalWidth, uint highSignalWidth)
        {
            var bSuccess = SetDiSetting(bInvert, bRecordLast, bDigitalFilter, lowSignalWidth, highSignalWidth);
            if (bSuccess)
            {
                m_view.ShowMessage(false, "Apply setting successfully!");
                return bSuccess;
            }
            else
            {
                m_view.ShowMessage(true, "Apply setting failed!");
                return bSuccess;
            }
        }

        /// <summary>
        /// Writes a copy of the cached config with the given flags (1/0) and widths, and replaces
        /// the cache entry only on success. Unlike `SetDiMode`, it does not read the config back
        /// from the device.
        /// </summary>
        private bool SetDiSetting(bool bInvert, bool bRecordLast, bool bDigitalFilter, uint lowSignalWidth, uint highSignalWidth)
        {
            var jsonCfg = AdamMqttJsonCopyHelper.CopyJsonDiChCfg(m_cloudIoCfg.DiChCfg[m_iCh]);
            jsonCfg.InvertSignal = bInvert ? 1 : 0;
            jsonCfg.KeepCounterValueWhenPoweroff = bRecordLast ? 1 : 0;
            jsonCfg.DigitalFilter = bDigitalFilter ? 1 : 0;

            jsonCfg.MinLowSignalWidth = lowSignalWidth;
            jsonCfg.MinHighSignalWidth = highSignalWidth;

            var result = ExecuteApiSafe(client => client.Sensor.SetDiConfig(jsonCfg));
            if (result.Success)
                m_cloudIoCfg.DiChCfg[m_iCh] = jsonCfg;

            return result.Success;
        }

        #endregion DiCntCh View Event Response Function

        #region Get/Update/Scan DI Information

        /// <summary>
        /// Fetches every channel in order and logs the first failing channel before returning
        /// false. The session-expired flag from `FetchDiValue` is ignored here.
        /// </summary>
        private bool FetchAllDiValue()
        {
            bool isExpred = false;
            if (m_Profile.DIn > 0)
            {
                for (int i = 0; i < m_Profile.DIn; ++i)
                {
                    if (!FetchDiValue(i, out isExpred))
                    {
                        m_view.AppendMsgToStatusBar2(string.Format("Get DI Channel {0} Value failed.", i));
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false with `isExpred` set when the session expired, and false without it when
        /// the call failed or returned no data. On success it overwrites the cached value at index
        /// `channel`.
        /// </summary>
        private bool FetchDiValue(int channel, out bool isExpred)
        {
            isExpred = false;
            var result = ExecuteApiSafe(client =>
            {
                if (!client.Sensor.GetDiValue(channel, out var value))
                {
                    return null;
                }
                return value;
            });

            if (result.IsSessionExpired)
            {
                isExpred = true;
                return false;
            }
            if (!result.Success || result.Data == null)
            {
                return false;
            }
            m_cloudIoCfg.DiValue[channel] = result.Data;
            return true;
        }

        private bool FetchAllDiConfig()
        {
            // With no DI channels there is nothing to fetch, and this counts as success.
            if (m_Profile.DIn > 0 && !FetchDiConfigAll())
            {
                m_view.AppendMsgToStatusBar2("Get DI Channel All Config failed.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fetches all channel configs in one call and replaces the whole cached list. The list's
        /// length then follows the device's reply rather than `DIn`.
        /// </summary>
        private bool FetchDiConfigAll()
        {
            var result = ExecuteApiSafe(client =>
            {
                if (!client.Sensor.GetDiConfigAll(out var configs)) 
                    return null;
                return configs;
            });

            if (result.IsSessionExpired)
            {
                return false;
            }

            if (!result.Success || result.Data == null)
            {
                return false;
            }

            m_cloudIoCfg.DiChCfg = result.Data;

            return true;
        }
        #endregion

        #region Util

        // Initialization process
        private static CloudIoCfg InitCloudIoCfg(JsonProfile profile)
        {
            // DiChCfg
            CloudIoCfg cloudIoCfg = new CloudIoCfg();

            if (profile.DIn > 0)
            {
                for (int i = 0; i < profile.DIn; ++i)
                {
                    var ch = new JsonDiChCfg
                    {
                        ChannelNumber = i
                    };
                    cloudIoCfg.DiChCfg.Add(ch);

                    var val = new JsonDiValue
                    {
                        ChannelNumber = i
                    };
                    cloudIoCfg.DiValue.Add(val);
                }
            }
            return cloudIoCfg;
        }

        #endregion Util

        /// <summary>
        /// Holds no resources and unhooks none of the view event subscriptions made in `InitView`.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
