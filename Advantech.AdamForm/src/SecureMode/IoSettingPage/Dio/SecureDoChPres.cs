using Advantech.Adam;
using Advantech.AdamForm.AdamRestfulLib;
using System.Drawing;

namespace Advantech.AdamForm.SecureMode.IoSettingPage.Dio
{
    /// <summary>
    /// Presenter for the settings view of one digital-output channel. It keeps a local copy of
    /// every DO channel's config and value, and all writes go to the device through ExecuteApiSafe.
    /// An expired session stops the handler early and leaves the poll timer off.
    /// </summary>
    public class SecureDoChPres : AdamPresenterBase
    {
        private AdamRestfulClient m_adamRestfulClientLib;

        private IFormCloudDoChView m_view;
        private CloudIoCfg m_cloudIoCfg;
        private JsonProfile m_Profile;
        private Adam6000Type m_a6type;

        private int m_iCh;
        private int m_iFailCount;
        private int m_iScanCount;

        public SecureDoChPres(Adam6000Type a6Type, IFormCloudDoChView view, DeviceSessionManager sessionManager, string macAddress, JsonProfile Profile, int tag)
        {
            Initialize(sessionManager, macAddress);

            m_a6type = a6Type;
            m_view = view;
            m_Profile = Profile;

            // The view tag is offset by 100. A tag below 100, or one at or above 100 plus DOn,
            // gives an index that fails on the DoChCfg and DoValue lists.
            m_iCh = tag - 100;  // tag 100 -> ch 0 ... tag 137 -> ch 37 
            // Build placeholder entries for every channel before fetching. This lets the view be
            // filled by index even when DOn is 0 or the fetch fails.
            m_cloudIoCfg = InitCloudIoCfg(m_Profile);

            m_iFailCount = 0;
            m_iScanCount = 0;

            // Values are read only after the config fetch succeeds. On failure the placeholders
            // stay and the view shows their defaults.
            if (m_Profile.DOn > 0 && FetchAllDoConfig())
            {
                FetchAllDoValue();
            }

            InitView();
            // When DOn is 0 this index is out of range, so the constructor needs at least m_iCh +
            // 1 channels.
            RefreshDoChCfg(m_cloudIoCfg.DoChCfg[m_iCh]);
            m_view.RefreshPulseOutputMode(m_cloudIoCfg.DoValue[m_iCh].PulseOutputContinueState == 1);
        }

        private bool FetchDoValue(int channel, out bool isExpired)
        {
            isExpired = false;

            var result = ExecuteApiSafe(client =>
            {
                if (!client.Sensor.GetDoValue(channel, out var jsonDoChValue))
                {
                    return null;
                }
                return jsonDoChValue;
            });

            if (result.IsSessionExpired)
            {
                isExpired = true;
                return false;
            }

            if (!result.Success || result.Data == null)
            {
                return false;
            }

            // Only a successful read replaces the cached entry. A failure keeps the last known
            // value.
            m_cloudIoCfg.DoValue[channel] = result.Data;
            return true;
        }

        private bool FetchAllDoValue()
        {
            if (m_Profile.DOn > 0)
            {
                // Stops at the first failing channel, so later channels keep their previous or
                // placeholder values.
                for (int channel = 0; channel < m_Profile.DOn; channel++)
                {
                    bool isExpired;
                    if (!FetchDoValue(channel, out isExpired))
                    {
                        m_view.AppendMsgToStatusBar2($"Get DO Channel {channel} Value failed.");
                        return false;
                    }
                }
            }
            return true;
        }

        private bool FetchAllDoConfig()
        {
            if (m_Profile.DOn > 0 && !FetchDoConfigAll())
            {
                m_view.AppendMsgToStatusBar2("Get DO Channel All Config failed.");
                return false;
            }
            return true;
        }

        private bool FetchDoConfigAll()
        {
            var result = ExecuteApiSafe(client =>
            {
                if (!client.Sensor.GetDoConfigAll(out var doCfgAll))
                {
                    return null;
                }
                return doCfgAll;
            });

            if (result.IsSessionExpired)
            {
                return false;
            }

            if (!result.Success || result.Data == null)
            {
                return false;
            }

            var doCfgAll = result.Data;
            // Replaces the whole list with the device's list. Later index access assumes the
            // device returns at least DOn channels.
            m_cloudIoCfg.DoChCfg = doCfgAll.Channels;

            // Only the first general entry is kept. An empty or missing general list leaves
            // DoGenCfg as it was.
            if (doCfgAll.General != null && doCfgAll.General.Count > 0)
            {
                m_cloudIoCfg.DoGenCfg = doCfgAll.General[0];
            }

            return true;
        }

        private bool FetchDoConfig(int channel, out bool isExpired)
        {
            isExpired = false;

            var result = ExecuteApiSafe(client =>
            {
                if (!client.Sensor.GetDoConfig(channel, out var jsonDoChCfg))
                {
                    return null;
                }
                return jsonDoChCfg;
            });

            if (result.IsSessionExpired)
            {
                isExpired = true;
                return false;
            }

            if (!result.Success || result.Data == null)
            {
                return false;
            }

            m_cloudIoCfg.DoChCfg[channel] = result.Data;
            return true;
        }

        private CloudIoCfg InitCloudIoCfg(JsonProfile profile)
        {
            var cloudIoCfg = new CloudIoCfg();
            if (profile.DOn > 0)
            {
                for (int ch = 0; ch < profile.DOn; ch++)
                {
                    var doChCfg = new JsonDoChCfg();
                    doChCfg.ChannelNumber = ch;
                    cloudIoCfg.DoChCfg.Add(doChCfg);

                    var doChValue = new JsonDoValue();
                    doChValue.ChannelNumber = ch;
                    cloudIoCfg.DoValue.Add(doChValue);
                }
            }
            return cloudIoCfg;
        }

        private bool SetDoValue(bool active, out bool isExpired)
        {
            // Works on a copy so the cache is not changed until FetchDoValue reads the device
            // state back.
            var doValue = AdamMqttJsonCopyHelper.CopyJsonDoValue(m_cloudIoCfg.DoValue[m_iCh]);
            doValue.ChannelValue = active ? 1 : 0;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoValue(doValue);
            });

            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private bool SetKlvMask(bool enabled, out bool isExpired)
        {
            isExpired = false;
            var doChCfg = AdamMqttJsonCopyHelper.CopyJsonDoChCfg(m_cloudIoCfg.DoChCfg[m_iCh]);
            doChCfg.KeepLastDOValue = enabled ? 1 : 0;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoConfig(doChCfg);
            });

            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private bool StopPulseOutput(out bool isExpired)
        {
            isExpired = false;
            var doValue = m_cloudIoCfg.DoValue[m_iCh];
            if (doValue == null)
            {
                return false;
            }
            // Unlike the copy in SetDoValue, this changes the cached entry directly. The flag
            // stays set in the cache after the call, even on failure.
            doValue.StopPulseOutput = 1;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoValue(doValue);
            });

            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private bool StartPulseOutput(bool isContinue, int pulseCount, out bool isExpired)
        {
            isExpired = false;
            var doValue = m_cloudIoCfg.DoValue[m_iCh];
            if (doValue == null)
            {
                return false;
            }
            // For pulse mode, ChannelValue holds the pulse count rather than an on/off level. The
            // cached entry is changed in place.
            doValue.PulseOutputContinueState = isContinue ? 1 : 0;
            doValue.ChannelValue = pulseCount;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoValue(doValue);
            });

            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private bool SetKlvMaskToAllChannel(bool enabled, out bool isExpired)
        {
            isExpired = false;
            for (int ch = 0; ch < m_Profile.DOn; ch++)
            {
                // Changes the cached entries in place and stops at the first failure. Channels
                // before that one have already been written, and later channels stay unchanged.
                var doChCfg = m_cloudIoCfg.DoChCfg[ch];
                if (doChCfg == null)
                {
                    return false;
                }
                doChCfg.KeepLastDOValue = enabled ? 1 : 0;

                var result = ExecuteApiSafe(client =>
                {
                    return client.Sensor.SetDoConfig(doChCfg);
                });

                if (result.IsSessionExpired)
                {
                    isExpired = true;
                    return false;
                }

                if (!result.Success)
                {
                    return false;
                }
            }
            return true;
        }

        private bool SetSettingToAllChannel(out bool isExpired)
        {
            isExpired = false;
            for (int ch = 0; ch < m_Profile.DOn; ch++)
            {
                // The current channel is the source, so only the other channels are written. Its
                // KeepLastDOValue is not copied.
                if (ch != m_iCh)
                {
                    var doChCfg = m_cloudIoCfg.DoChCfg[ch];
                    if (doChCfg == null)
                    {
                        return false;
                    }
                    doChCfg.Mode = m_cloudIoCfg.DoChCfg[m_iCh].Mode;
                    doChCfg.HighSignalWidth = m_cloudIoCfg.DoChCfg[m_iCh].HighSignalWidth;
                    doChCfg.LowSignalWidth = m_cloudIoCfg.DoChCfg[m_iCh].LowSignalWidth;
                    doChCfg.HighToLowDelayTime = m_cloudIoCfg.DoChCfg[m_iCh].HighToLowDelayTime;
                    doChCfg.LowToHighDelayTime = m_cloudIoCfg.DoChCfg[m_iCh].LowToHighDelayTime;
                    var result = ExecuteApiSafe(client =>
                    {
                        return client.Sensor.SetDoConfig(doChCfg);
                    });

                    if (result.IsSessionExpired)
                    {
                        isExpired = true;
                        return false;
                    }

                    if (!result.Success)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool SetHighToLowDelay(uint lNewDelay, out bool isExpired)
        {
            isExpired = false;
            // Not a copy: the cache takes the new delay even if the device write fails.
            var doChCfg = m_cloudIoCfg.DoChCfg[m_iCh];
            if (doChCfg == null)
            {
                return false;
            }
            doChCfg.HighToLowDelayTime = lNewDelay;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoConfig(doChCfg);
            });

            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private bool SetLowToHighDelay(uint lNewDelay, out bool isExpired)
        {
            isExpired = false;
            var doChCfg = m_cloudIoCfg.DoChCfg[m_iCh];
            if (doChCfg == null)
            {
                return false;
            }
            doChCfg.LowToHighDelayTime = lNewDelay;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoConfig(doChCfg);
            });

            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private bool SetPulseOutputWidth(uint lNewPulseHigh, uint lNewPulseLow, out bool isExpired)
        {
            isExpired = false;
            // Works on a copy, so a failed write leaves the cached widths unchanged. The copy
            // replaces the cached entry after success.
            var doChCfg = AdamMqttJsonCopyHelper.CopyJsonDoChCfg(m_cloudIoCfg.DoChCfg[m_iCh]);
            if (doChCfg == null)
            {
                return false;
            }
            doChCfg.HighSignalWidth = lNewPulseHigh;
            doChCfg.LowSignalWidth = lNewPulseLow;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoConfig(doChCfg);
            });

            if (result.Success)
                m_cloudIoCfg.DoChCfg[m_iCh] = doChCfg;
            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private bool SetMode(int mode, out bool isExpired)
        {
            // Works on a copy. The cached mode changes only through the FetchDoConfig that follows
            // a successful apply.
            var doChCfg = AdamMqttJsonCopyHelper.CopyJsonDoChCfg(m_cloudIoCfg.DoChCfg[m_iCh]);
            doChCfg.Mode = mode;

            var result = ExecuteApiSafe(client =>
            {
                return client.Sensor.SetDoConfig(doChCfg);
            });

            isExpired = result.IsSessionExpired;
            return result.Success;
        }

        private void InitView()
        {
            string sModuleName = UtClass.GetAdam6000ModuleString(m_a6type) + ":";
            sModuleName += " DO[" + m_iCh.ToString() + "] setting:";
            m_view.ReflashTitle(sModuleName);

            // Handlers are only ever added and Dispose is empty, so a second InitView on the same
            // view would subscribe twice.
            m_view.ApplyModeEvent += new DoChView_ApplyMode(view_ApplyModeEvent);
            m_view.ApplyChangeClickEvent += new DoChView_ApplyChangeClick(view_ApplyChangeClickEvent);
            m_view.ModeSelectChangedEvent += new DoChView_ModeSelectChanged(view_ModeSelectChangedEvent);
            m_view.ApplyToAllSettingClickEvent += new DoChView_ApplyToAllSettingClick(view_ApplyToAllSettingClickEvent);
            m_view.ApplyKlvClickEvent += new DoChView_ApplyKlvClick(view_ApplyKlvClickEvent);
            m_view.ApplyKlvToAllClickEvent += new DoChView_ApplyKlvToAllClick(view_ApplyKlvToAllClickEvent);
            m_view.PulseStartClickEvent += new DoChView_PulseStartClick(view_PulseStartClickEvent);
            m_view.PulseStopClickEvent += new DoChView_PulseStopClick(view_PulseStopClickEvent);
            m_view.DoClickEvent += new DoChView_DoClick(view_DoClickEvent);
            m_view.OnTimerEvent += new DoChView_OnTimer(view_OnTimerEvent);
        }

        private bool view_OnTimerEvent()
        {
            bool bStatus = false;

            if (m_Profile.DOn > 0)
            {
                bool isExpired;
                // Runs on every timer tick. Only this channel is polled, not all DOn channels.
                bStatus = FetchDoValue(m_iCh, out isExpired);
                if (isExpired)
                {
                    // An expired session stops polling without a status bar message.
                    m_view.EnableTimer(false);
                    return false;
                }

                if (bStatus)
                {
                    RefreshDoStatus();
                    m_iScanCount++;
                    m_iFailCount = 0;

                    string sReadCount = m_iScanCount.ToString() + " times...";
                    m_view.AppendMsgToStatusBar1(sReadCount, Color.Black, Color.Lime);
                }
                else
                {
                    m_iFailCount++;

                    string sReadFail = m_iFailCount.ToString() + " failures...";
                    m_view.AppendMsgToStatusBar1(sReadFail, Color.Black, Color.Yellow);
                }

                // Checked after the counter update, so polling is suspended on the sixth failure
                // in a row. Any success resets the count.
                if (m_iFailCount > 5)
                {
                    m_view.EnableTimer(false);
                    var strContext = " polling suspended!!";
                    m_view.AppendMsgToStatusBar1(strContext, Color.White, Color.Red);
                }

                // The scan count stays at 0 while reads fail, so every failed tick with no prior
                // success also triggers this.
                if ((m_iScanCount % 50) == 0)
                {
                    m_view.GC_Collect();
                }
            }

            return bStatus;
        }

        private void RefreshDoStatus()
        {
            var doChCfg = m_cloudIoCfg.DoValue[m_iCh];
            // Read from the value record, not the config. Modes 0, 2 and 3 show a level, and mode
            // 1 shows the pulse count. Other modes leave the view unchanged.
            int doMode = doChCfg.Mode;
            switch (doMode)
            {
                case 0:
                case 2:
                case 3:
                    m_view.RefreshDoValue(1 == doChCfg.ChannelValue);
                    break;

                case 1:
                    m_view.RefreshPulseOutputCount(doChCfg.ChannelValue);
                    break;
            }
        }

        private bool view_PulseStopClickEvent()
        {
            // Polling is paused during the write so a tick cannot overwrite the cached value in
            // between. On expiry the timer is deliberately left off.
            m_view.EnableTimer(false);
            bool isExpired;
            var bStatus = StopPulseOutput(out isExpired);
            if (isExpired) return false;
            if (!bStatus)
            {
                m_view.ShowMessage(true, "Stop pulse output failed!");
            }
            m_view.EnableTimer(true);
            return bStatus;
        }

        private bool view_PulseStartClickEvent(bool isContinue, int pulseCount)
        {
            m_view.EnableTimer(false);
            bool isExpired;
            var bStatus = StartPulseOutput(isContinue, pulseCount, out isExpired);
            if (isExpired) return false;
            if (!bStatus)
            {
                m_view.ShowMessage(true, "Start pulse output failed!");
            }
            m_view.EnableTimer(true);
            return bStatus;
        }

        private bool view_ApplyKlvToAllClickEvent(bool enabled)
        {
            m_view.EnableTimer(false);
            bool isExpired;
            bool bStatus = SetKlvMaskToAllChannel(enabled, out isExpired);
            if (isExpired) return false;
            if (bStatus)
            {
                m_view.ShowMessage(false, "Set Keep Last Value to all channel successfully!");
            }
            else
            {
                m_view.ShowMessage(true, "Set Keep Last Value to all channel failed!");
            }
            m_view.EnableTimer(true);
            return bStatus;
        }

        private bool view_ApplyToAllSettingClickEvent()
        {
            m_view.EnableTimer(false);
            bool isExpired;
            bool bRet = SetSettingToAllChannel(out isExpired);
            if (isExpired) return false;
            if (bRet)
            {
                m_view.ShowMessage(false, "Apply setting to all channel successfully!");
            }
            else
            {
                m_view.ShowMessage(true, "Apply setting to all channel failed!");
            }
            m_view.EnableTimer(true);
            return bRet;
        }

        private void RefreshDoChCfg(JsonDoChCfg setting)
        {
            // Stores the setting by its own ChannelNumber. The view is redrawn only when that
            // number is this presenter's channel.
            m_cloudIoCfg.DoChCfg[setting.ChannelNumber] = setting;
            if (setting.ChannelNumber != m_iCh)
                return;

            // The mode is narrowed to a byte for the view.
            byte doMode = (byte)setting.Mode;
            bool klvMask = (setting.KeepLastDOValue == 1);
            uint width_hi = setting.HighSignalWidth;
            uint width_lo = setting.LowSignalWidth;
            uint delay_h2l = setting.HighToLowDelayTime;
            uint delay_l2h = setting.LowToHighDelayTime;

            m_view.RefreshPanel(doMode, klvMask);
            m_view.RefreshMode(doMode);
            m_view.RefreshSetting(doMode, width_hi, width_lo, delay_h2l, delay_l2h);
        }

        private bool view_DoClickEvent(bool active)
        {
            m_view.EnableTimer(false);
            bool isExpired;
            bool bStatus = SetDoValue(active, out isExpired);
            if (isExpired) return false;
            if (bStatus)
            {
                // Reads back the device value instead of trusting the requested state.
                bStatus = FetchDoValue(m_iCh, out isExpired);
                if (isExpired) return false;
                if (bStatus)
                {
                    JsonDoValue doChValue = m_cloudIoCfg.DoValue[m_iCh];
                    bool bHigh = (doChValue.ChannelValue == 1 ? true : false);
                    m_view.RefreshDoValue(bHigh);
                }
            }
            else
            {
                m_view.ShowMessage(true, "Set DO value failed!");
            }
            m_view.EnableTimer(true);
            return bStatus;
        }

        private bool view_ApplyKlvClickEvent(bool enabled)
        {
            m_view.EnableTimer(false);
            bool isExpired;
            bool bStatus = SetKlvMask(enabled, out isExpired);
            if (isExpired) return false;
            if (bStatus)
            {
                m_view.ShowMessage(false, "Set Keep Last Value successfully!");

                // On success the message is shown before the read-back. A failed read-back still
                // returns false after the success message.
                bStatus = FetchDoConfig(m_iCh, out isExpired);
                if (isExpired) return false;
                if (bStatus)
                {
                    RefreshDoChCfg(m_cloudIoCfg.DoChCfg[m_iCh]);
                }
            }
            else
            {
                m_view.ShowMessage(true, "Set Keep Last Value failed!");
            }
            m_view.EnableTimer(true);
            return bStatus;
        }


        /// <summary>
        /// Unlike the other handlers, this one does not pause the timer. selectedIndex 1 sets the
        /// pulse widths, 2 the low-to-high delay and 3 the high-to-low delay. Any other index sends
        /// nothing and reports failure.
        /// </summary>
        private bool view_ApplyChangeClickEvent(int selectedIndex, uint lNewPulseHigh, uint lNewPulseLow, uint lNewDelay)
        {
            bool bRet = false;

            if (selectedIndex == 1)
            {
                bool isExpired;
                bRet = SetPulseOutputWidth(lNewPulseHigh, lNewPulseLow, out isExpired);
                if (isExpired) return false;
            }
            else if (selectedIndex == 2)
            {
                bool isExpired;
                bRet = SetLowToHighDelay(lNewDelay, out isExpired);
                if (isExpired) return false;
            }
            else if (selectedIndex == 3)
            {
                bool isExpired;
                bRet = SetHighToLowDelay(lNewDelay, out isExpired);
                if (isExpired) return false;
            }

            if (bRet)
            {
                m_view.ShowMessage(false, "Change setting done!");
            }
            else
            {
                m_view.ShowMessage(true, "Change setting failed!");
            }

            return bRet;
        }

        private bool view_ApplyModeEvent(int mode)
        {
            m_view.EnableTimer(false);
            bool isExpired;
            bool bRet = SetMode(mode, out isExpired);
            if (isExpired) return false;
            if (bRet)
            {
                m_view.ShowMessage(false, "Apply mode setting successfully!");

                bool isExpired2;
                bRet = FetchDoConfig(m_iCh, out isExpired2);
                if (isExpired2) return false;
                if (bRet)
                {
                    RefreshDoChCfg(m_cloudIoCfg.DoChCfg[m_iCh]);
                }
            }
            else
            {
                m_view.ShowMessage(true, "Apply mode setting failed!");
            }
            m_view.EnableTimer(true);
            return bRet;
        }


        private void view_ModeSelectChangedEvent(int selectedMode)
        {
            // Apply-change and apply-to-all act on the stored mode, so they are enabled only while
            // the selection equals the current mode.
            m_view.ApplyToAllSettingEnable = (ModeNotChanged(selectedMode));
            m_view.ApplyChangeEnable = (ModeNotChanged(selectedMode));
        }

        internal bool ModeNotChanged(int selectedIndex)
        {
            int currMode = m_cloudIoCfg.DoChCfg[m_iCh].Mode;
            return (selectedIndex == currMode);
        }

        public void Dispose()
        {
        }
    }
}
