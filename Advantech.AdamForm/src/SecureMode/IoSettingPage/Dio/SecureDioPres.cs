/*
 * Presents the digital I/O page of a device reached through a session manager. At construction it
 * builds a per-channel cache sized from the profile's DI and DO counts, fills it from the device
 * and pushes it to the view. After that the view drives it through four events: a timer tick that
 * polls all channel data, a DO click that writes one output, and two applies that write a channel
 * fail-safe value or the communication watchdog flag. Every device call goes through
 * ExecuteApiSafe. Each write is read back into the cache before the view is updated, and an
 * expired session ends the operation without a status-bar message.
 */
using System.Collections.Generic;
using System.Drawing;
using Advantech.AdamForm.AdamRestfulLib;

namespace Advantech.AdamForm.SecureMode.IoSettingPage.Dio
{
    public class SecureDioPres : AdamPresenterBase
    {
        /// <summary>
        /// The order matters here: the cache must exist before any fetch, because every fetch
        /// writes into it by channel index. The event handlers are attached last, so a view
        /// callback that indexes the per-channel lists finds them already filled.
        /// </summary>
        public SecureDioPres(Adam.Adam6000Type a6Type, IFormAdamDioView view, DeviceSessionManager sessionManager, string macAddress, JsonProfile Profile)
        {
            Initialize(sessionManager, macAddress);

            m_view = view;

            m_Profile = Profile;
            
            m_a6type = a6Type;

            // Builds one placeholder entry per channel so that later index writes such as
            // DoValue[ch] = ... stay in range.
            m_cloudIoCfg = InitCloudIoCfg(m_Profile);

            m_iFailCount = 0;
            m_iScanCount = 0;

            // DO values are read only if the config fetch succeeded. RefreshWDT runs either way
            // and shows whatever fail-safe flags are cached at that point.
            if (m_Profile.DOn > 0)
            {
                if (FetchAllDoConfig())
                {
                    FetchAllDoValue();
                }
                RefreshWDT();
            }

            if (m_Profile.DIn > 0)
            {
                if (FetchAllDiConfig())
                {
                    FetchAllDiValue();
                }
            }

            // Reads the user-defined Modbus address table and hands it to the view as a
            // string-to-string dictionary.
            RefreshModbusAddress();

            m_view.ClickDoChannelEvent += new DioView_ClickDoChannel(view_ClickDoChannelEvent);
            m_view.ApplyDoChannelFsvEvent += new DioView_ApplyDoChannelFsv(view_ApplyDoChannelFsvEvent);
            m_view.ApplyCommWdtEvent += new DioView_ApplyCommWdt(view_ApplyCommWdtEvent);
            m_view.OnTimerEvent += new DioView_OnTimer(view_OnTimerEvent);
        }

        private void RefreshModbusAddress()
        {
            // The lambda returns null when the API call fails. The null Data check below turns
            // that into a failure.
            var result = ExecuteApiSafe(client =>
            {
                Dictionary<string, string> dict;
                if (!client.UserDefModbus.GetUserDefModbusSettings(out dict))
                    return null;
                return dict;
            });

            // An expired session returns without a status message. Other failures are reported on
            // status bar 2.
            if (result.IsSessionExpired)
                return;

            if (!result.Success || result.Data == null)
            {
                m_view.AppendMsgToStatusBar2("GetUserDefModbusSettings failed");
                return;
            }

            Dictionary<string, string> userDefSettings = result.Data;
            m_view.RefreshModbusAddress(userDefSettings);
        }

        /// <summary>
        /// Returns true when the profile has no DO channels, so the constructor's "fetch values if
        /// config succeeded" path still works.
        /// </summary>
        private bool FetchAllDoConfig()
        {
            if (m_Profile.DOn > 0)
            {
                if (!FetchDoConfigAll())
                {
                    m_view.AppendMsgToStatusBar2("Get DO Channel All Config failed.");
                    return false;
                }
            }

            return true;
        }

        private bool FetchAllDiConfig()
        {
            if (m_Profile.DIn > 0)
            {
                if (!FetchDiConfigAll())
                {
                    m_view.AppendMsgToStatusBar2("Get DI Channel All Config failed.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stops at the first channel that fails. For example, with DIn = 8 and channel 3 failing,
        /// channels 0 to 2 hold device values and channels 3 to 7 keep whatever was cached before.
        /// </summary>
        private bool FetchAllDiValue()
        {
            if (m_Profile.DIn > 0)
            {
                for (int ch = 0; ch < m_Profile.DIn; ch++)
                {
                    if (!FetchDiValue(ch))
                    {
                        m_view.AppendMsgToStatusBar2(string.Format("Get DI Channel {0} Value failed.", ch));
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads every DO channel in order, with the same stop-at-first-failure behaviour as
        /// FetchAllDiValue.
        /// </summary>
        private bool FetchAllDoValue()
        {
            bool isExpired = false;

            if (m_Profile.DOn > 0)
            {
                for (int ch = 0; ch < m_Profile.DOn; ch++)
                {
                    if (!FetchDoValue(ch, out isExpired))
                    {
                        m_view.AppendMsgToStatusBar2(string.Format("Get DO Channel {0} Value failed.", ch));
                        return false;
                    }
                }
            }

            return true;
        }

        #region Events

        /// <summary>
        /// Handles one polling tick. It reads all channel data in a single call, updates the
        /// success and failure counters and the status bar, copies any reported DI and DO states
        /// into the cache, and then repaints every light. The return value tells the view whether
        /// this tick succeeded.
        /// </summary>
        private bool view_OnTimerEvent()
        {
            bool isSuccess = false;

            var result = ExecuteApiSafe(client =>
            {
                AdamJsonAllDataPayload payload;
                if (!client.Sensor.GetAllData(out payload))
                    return null;
                return payload;
            });

            // When the session expires, polling stops for good: the timer is disabled and nothing
            // here turns it back on.
            if (result.IsSessionExpired)
            {
                m_view.EnableTimer(false);
                return false;
            }

            if (result.Success)
            {
                // A success resets the failure streak, so the suspend check below counts only
                // consecutive failures.
                m_iScanCount++;
                m_iFailCount = 0;
                string sCount = m_iScanCount.ToString() + " times...";
                m_view.AppendMsgToStatusBar1(sCount, Color.Black, Color.Lime);
            }
            else
            {
                m_iFailCount++;
                string sFail = m_iFailCount.ToString() + " failures...";
                m_view.AppendMsgToStatusBar1(sFail, Color.Black, Color.Yellow);
            }

            // With a threshold of more than 5, polling suspends on the sixth consecutive failure.
            // A single success in between starts the count again.
            if (m_iFailCount > 5)
            {
                m_view.EnableTimer(false);
                string sStop = " polling suspended!!";
                m_view.AppendMsgToStatusBar1(sStop, Color.White, Color.Red);
            }

            // The scan count grows only on success, so this also holds on every failed tick while
            // the count sits at a multiple of 50, including 0 before the first success.
            if (m_iScanCount % 50 == 0)
                m_view.GC_Collect();

            isSuccess = result.Success;

            if (isSuccess)
            {
                AdamJsonAllDataPayload payload = result.Data;

                if (m_Profile.DOn > 0)
                {
                    for (int ch = 0; ch < m_Profile.DOn; ch++)
                    {
                        // A null result leaves the cached value unchanged, so that channel keeps
                        // showing its last known state.
                        bool? coval = payload.GetDigitalOutput(ch);
                        if (coval.HasValue)
                        {
                            m_cloudIoCfg.DoValue[ch].ChannelValue = (coval.Value == true) ? 1 : 0;
                        }
                    }
                }

                if (m_Profile.DIn > 0)
                {
                    for (int ch = 0; ch < m_Profile.DIn; ch++)
                    {
                        bool? dival = payload.GetDigitalInput(ch);
                        if (dival.HasValue)
                        {
                            // The state is stored as 1 or 0 to match the integer ChannelValue that
                            // the device's own value reads return.
                            m_cloudIoCfg.DiValue[ch].ChannelValue = (dival.Value == true) ? 1 : 0;
                        }
                    }
                }

                RefreshLight();

                // Only for this model does the tick's result come from the counter step instead of
                // the data read alone.
                if (Adam.Adam6000Type.ADAM_6051 == m_a6type)
                    isSuccess = RefreshCounter();
            }

            return isSuccess;
        }

        private bool RefreshCounter()
        {
            return true;
        }

        /// <summary>
        /// Repaints every DI and DO indicator from the cache alone, without calling the device. DI
        /// channels go through UpdateDiStatusHelper so that counter channels are shown as counters.
        /// </summary>
        private void RefreshLight()
        {
            if (m_Profile.DIn > 0)
            {
                for (int ch = 0; ch < m_Profile.DIn; ch++)
                    UpdateDiStatusHelper(ch);
            }

            if (m_Profile.DOn > 0)
            {
                for (int ch = 0; ch < m_Profile.DOn; ch++)
                {
                    JsonDoValue doValueData = m_cloudIoCfg.DoValue[ch];
                    int nDoMode = doValueData.Mode;
                    m_view.UpdateDoStatus(ch, nDoMode, (doValueData.ChannelValue > 0));
                }
            }
        }

        /// <summary>
        /// Reads every channel's fail-safe flag and the communication watchdog flag from the cached
        /// configuration, not from the device. It therefore shows what the last config fetch
        /// stored.
        /// </summary>
        private void RefreshWDT()
        {
            if (m_Profile.DOn > 0)
            {
                bool isCommFsv;
                for (int ch = 0; ch < m_Profile.DOn; ch++)
                {
                    bool isFsv;
                    GetChannelFsv(ch, out isFsv);

                    m_view.UpdateDoChFsv(ch, isFsv);
                }

                GetCommWdt(out isCommFsv);
                m_view.UpdateDoCommFsv(isCommFsv);
            }
        }

        /// <summary>
        /// Creates config and value entries numbered 0 to n-1 for each direction. For example, DOn
        /// = 4 gives four DoChCfg and four DoValue entries with ChannelNumber 0 to 3. DoGenCfg is
        /// not set here; it is filled by FetchDoConfigAll or FetchDoGenConfig.
        /// </summary>
        private static CloudIoCfg InitCloudIoCfg(JsonProfile profile)
        {
            CloudIoCfg cloudIoCfg = new CloudIoCfg();

            if (profile.DOn > 0)
            {
                for (int ch = 0; ch < profile.DOn; ch++)
                {
                    {
                        JsonDoChCfg jDoChCfg = new JsonDoChCfg();
                        jDoChCfg.ChannelNumber = ch;
                        cloudIoCfg.DoChCfg.Add(jDoChCfg);
                    }

                    {
                        JsonDoValue jDoValue = new JsonDoValue();
                        jDoValue.ChannelNumber = ch;
                        cloudIoCfg.DoValue.Add(jDoValue);
                    }
                }
            }

            if (profile.DIn > 0)
            {
                for (int ch = 0; ch < profile.DIn; ch++)
                {
                    {
                        JsonDiChCfg jDiChCfg = new JsonDiChCfg();
                        jDiChCfg.ChannelNumber = ch;
                        cloudIoCfg.DiChCfg.Add(jDiChCfg);
                    }

                    {
                        JsonDiValue jDiValue = new JsonDiValue();
                        jDiValue.ChannelNumber = ch;
                        cloudIoCfg.DiValue.Add(jDiValue);
                    }
                }
            }

            return cloudIoCfg;
        }

        /// <summary>
        /// Polling is paused during the write and read-back so that a timer tick cannot run between
        /// them. On an expired session it returns before the timer is re-enabled.
        /// </summary>
        private bool view_ApplyDoChannelFsvEvent(int channel, bool value)
        {
            m_view.EnableTimer(false);
            bool isExpired = false;

            bool result = SetChannelFsv(channel, value, out isExpired);
            if (isExpired)
                return false;

            if (result)
            {
                // Re-reads only this channel's config so that the cache, and the checkbox shown,
                // reflect what the device actually stored.
                result = FetchDoConfig(channel);
                if (result)
                {
                    bool isFsv;
                    GetChannelFsv(channel, out isFsv);
                    m_view.UpdateDoChFsv(channel, isFsv);
                }
            }
            else
            {
                m_view.ShowMessage(true, string.Format("Set channel {0} FSV failed!", channel));
            }

            m_view.EnableTimer(true);
            return result;
        }

        /// <summary>
        /// Writes one output, then reads that channel back. The indicator is updated from the
        /// device's reply rather than from the requested value. Unlike the other apply handlers,
        /// this one does not pause the polling timer.
        /// </summary>
        private bool view_ClickDoChannelEvent(int channel, bool value)
        {
            bool result = SetDoValue(channel, value);

            if (result)
            {
                bool isExpired = false;
                result = FetchDoValue(channel, out isExpired);
                if (isExpired)
                    return false;

                if (result)
                {
                    JsonDoValue jDoValue = m_cloudIoCfg.DoValue[channel];
                    m_view.UpdateDoStatus(channel, jDoValue.Mode, jDoValue.ChannelValue == 1);
                }
                else
                {
                    m_view.ShowMessage(true, "Set digital output failed!");
                }
            }

            return result;
        }

        /// <summary>
        /// Follows the same pause, write, read-back and resume sequence as the channel fail-safe
        /// handler, but for the general DO configuration.
        /// </summary>
        private bool view_ApplyCommWdtEvent(bool enable)
        {
            m_view.EnableTimer(false);
            bool isExpired = false;

            bool result = SetCommWdt(enable, out isExpired);
            if (isExpired)
                return false;

            if (result)
            {
                result = FetchDoGenConfig();
                if (result)
                {
                    bool isCommFsv;
                    GetCommWdt(out isCommFsv);
                    m_view.UpdateDoCommFsv(isCommFsv);
                }
            }
            else
            {
                m_view.ShowMessage(true, "Set communication watchdog failed!");
            }

            m_view.EnableTimer(true);
            return result;
        }

        #endregion Events

        #region Set api

        private bool SetDoValue(int channel, bool value)
        {
            // The request starts from the cached entry so that its other fields, such as Mode, are
            // sent unchanged. Only the channel number and the value are overwritten.
            JsonDoValue jDoValue = AdamMqttJsonCopyHelper.CopyJsonDoValue(m_cloudIoCfg.DoValue[channel]);
            jDoValue.ChannelNumber = channel;
            jDoValue.ChannelValue = (value == true ? 1 : 0);

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoValue(jDoValue);
            });

            return result.Success;
        }

        /// <summary>
        /// Sets the watchdog flag as 1 or 0 on the general DO config and sends it. isExpired lets
        /// the caller tell an expired session apart from an ordinary failure.
        /// </summary>
        private bool SetCommWdt(bool commWdt, out bool isExpired)
        {
            isExpired = false;
            JsonDoGenCfg jDoGenCfg = AdamMqttJsonCopyHelper.CopyJsonDoGenCfg(m_cloudIoCfg.DoGenCfg);
            jDoGenCfg.CommunicationWdtEnable = (commWdt == true ? 1 : 0);
            jDoGenCfg.cfg_id = "0";

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoGeneralConfig(jDoGenCfg);
            });

            if (result.IsSessionExpired)
                isExpired = true;

            return result.Success;
        }

        /// <summary>
        /// Replaces the cached general DO config with the device's copy. Unlike the per-channel
        /// fetches, it reports failure on status bar 2.
        /// </summary>
        private bool FetchDoGenConfig()
        {
            var result = ExecuteApiSafe(client =>
            {
                JsonDoGenCfg jDoGenCfg;
                if (!client.Sensor.GetDoGeneralConfig(out jDoGenCfg))
                    return null;
                return jDoGenCfg;
            });

            if (result.IsSessionExpired) return false;
            if (!result.Success || result.Data == null)
            {
                m_view.AppendMsgToStatusBar2("Get Do General config failed.");
                return false;
            }

            m_cloudIoCfg.DoGenCfg = result.Data;
            return true;
        }

        private void GetCommWdt(out bool commWdt)
        {
            // Reads the cache only. A value of 1 means enabled, and any other value reads as
            // disabled.
            commWdt = m_cloudIoCfg.DoGenCfg.CommunicationWdtEnable == 1;
        }

        /// <summary>
        /// Builds the request from the cached channel config with only the fail-safe value and
        /// ConfigId changed. The cache itself is refreshed afterwards by FetchDoConfig.
        /// </summary>
        private bool SetChannelFsv(int channel, bool fsv, out bool isExpired)
        {
            isExpired = false;
            JsonDoChCfg jDoChCfg = AdamMqttJsonCopyHelper.CopyJsonDoChCfg(m_cloudIoCfg.DoChCfg[channel]);
            jDoChCfg.FailSafetyValue = (fsv == true ? 1 : 0);
            jDoChCfg.ConfigId = "0";

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoConfig(jDoChCfg);
            });

            if (result.IsSessionExpired)
                isExpired = true;

            return result.Success;
        }

        private void GetChannelFsv(int channel, out bool fsv)
        {
            // Reads the cache only. The channel must be within the DoChCfg list, or the indexer
            // throws.
            fsv = m_cloudIoCfg.DoChCfg[channel].FailSafetyValue == 1;
        }

        /// <summary>
        /// On success, the channel list is replaced wholesale by the device's list, so its length
        /// follows the reply rather than the profile. The first General entry becomes DoGenCfg; if
        /// General is null or empty, the previous DoGenCfg stays.
        /// </summary>
        private bool FetchDoConfigAll()
        {
            var result = ExecuteApiSafe(client =>
            {
                JsonDoConfigAll jdev;
                if (!client.Sensor.GetDoConfigAll(out jdev))
                    return null;
                return jdev;
            });

            if (result.IsSessionExpired)
                return false;

            if (!result.Success || result.Data == null)
                return false;

            JsonDoConfigAll jDevice = result.Data;
            m_cloudIoCfg.DoChCfg = jDevice.Channels;

            if (jDevice.General != null && jDevice.General.Count > 0)
                m_cloudIoCfg.DoGenCfg = jDevice.General[0];

            return true;
        }

        /// <summary>
        /// Overwrites a single cached channel config in place, keeping the other channels' entries
        /// as they were.
        /// </summary>
        private bool FetchDoConfig(int channel)
        {
            var result = ExecuteApiSafe(client =>
            {
                JsonDoChCfg jDoChCfg;
                if (!client.Sensor.GetDoConfig(channel, out jDoChCfg))
                    return null;
                return jDoChCfg;
            });

            if (result.IsSessionExpired)
                return false;

            if (!result.Success || result.Data == null)
                return false;

            m_cloudIoCfg.DoChCfg[channel] = result.Data;
            return true;
        }

        /// <summary>
        /// Replaces the whole DI config list with the device's list. UpdateDiStatusHelper later
        /// reads each channel's Mode from it.
        /// </summary>
        private bool FetchDiConfigAll()
        {
            var result = ExecuteApiSafe(client =>
            {
                List<JsonDiChCfg> jlstDiChCfg;
                if (!client.Sensor.GetDiConfigAll(out jlstDiChCfg))
                    return null;
                return jlstDiChCfg;
            });

            if (result.IsSessionExpired)
                return false;

            if (!result.Success || result.Data == null)
                return false;

            m_cloudIoCfg.DiChCfg = result.Data;
            return true;
        }

        private bool FetchDiValue(int channel)
        {
            var result = ExecuteApiSafe(client =>
            {
                JsonDiValue jDiValue;
                if (!client.Sensor.GetDiValue(channel, out jDiValue))
                    return null;
                return jDiValue;
            });

            if (result.IsSessionExpired)
                return false;

            if (!result.Success || result.Data == null)
                return false;

            m_cloudIoCfg.DiValue[channel] = result.Data;
            return true;
        }

        /// <summary>
        /// isExpired is set only when the session expired. A plain read failure returns false with
        /// isExpired still false.
        /// </summary>
        private bool FetchDoValue(int channel, out bool isExpired)
        {
            isExpired = false;

            var result = ExecuteApiSafe(client =>
            {
                JsonDoValue jDoValue;
                if (!client.Sensor.GetDoValue(channel, out jDoValue))
                    return null;
                return jDoValue;
            });

            if (result.IsSessionExpired)
            {
                isExpired = true;
                return false;
            }

            if (!result.Success || result.Data == null)
                return false;

            m_cloudIoCfg.DoValue[channel] = result.Data;
            return true;
        }

        #endregion Set api

        #region Update view
        /// <summary>
        /// Shows one DI channel. On the ADAM_6051, the last two DI channels are shown as counters
        /// instead of lights. For example, with DIn = 14, ChannelNumber 0 to 11 are lights, while
        /// 12 and 13 become counter displays 0 and 1. The split uses the ChannelNumber stored in
        /// the cached value, while the loop index is still used to pick the mode.
        /// </summary>
        private void UpdateDiStatusHelper(int channel)
        {
            JsonDiValue diValueData = m_cloudIoCfg.DiValue[channel];
            int diMode = m_cloudIoCfg.DiChCfg[channel].Mode;

            if (Adam.Adam6000Type.ADAM_6051 == m_a6type)
            {
                if (diValueData.ChannelNumber < (m_Profile.DIn - 2))
                {
                    bool bChanged = diValueData.ChannelValue == 1 ? true : false;
                    m_view.UpdateDiStatus(channel, diMode, bChanged);
                }
                else
                {
                    double convertValue = diValueData.ChannelValue;
                    // The counter text is the raw value in the number format for this model and
                    // the channel's mode, followed by a space and the unit name for that mode.
                    string str = convertValue.ToString(Adam.Counter.GetFormat(m_a6type, (byte)diMode)) + " " + Adam.Counter.GetUnitName(m_a6type, (byte)diMode);

                    m_view.UpdateCounterStatus(diValueData.ChannelNumber - (m_Profile.DIn - 2), str);
                }
            }
            else
            {
                bool bChanged = diValueData.ChannelValue == 1 ? true : false;
                m_view.UpdateDiStatus(channel, diMode, bChanged);
            }
        }
        #endregion Update view

        public void Dispose()
        {

        }

        #region API

        /// <summary>
        /// The view receives status text and indicator updates, and raises the events handled
        /// above.
        /// </summary>
        private IFormAdamDioView m_view;
        /// <summary>
        /// This cache holds per-channel configs and values indexed by channel number, plus the
        /// general DO config. Every view update reads from it, and every fetch writes into it.
        /// </summary>
        private CloudIoCfg m_cloudIoCfg;
        /// <summary>
        /// The profile's DIn and DOn counts bound every channel loop, and so set the cache sizes
        /// made at construction.
        /// </summary>
        private JsonProfile m_Profile;
        /// <summary>
        /// The device model decides whether the last two DI channels are treated as counters and
        /// whether the polling tick runs the counter step.
        /// </summary>
        private Adam.Adam6000Type m_a6type;

        #endregion API

        #region WDT, Counter

        private const int ADAM6051_Counter_Count = 2;

        #endregion WDT, Counter

        #region timer controller

        /// <summary>
        /// Counts consecutive failed polls. It is reset by a success and suspends polling once it
        /// exceeds 5.
        /// </summary>
        private int m_iFailCount;
        /// <summary>
        /// Counts successful polls since construction. It is shown on status bar 1 and triggers
        /// GC_Collect at multiples of 50.
        /// </summary>
        private int m_iScanCount;

        #endregion timer controller
    }
}
