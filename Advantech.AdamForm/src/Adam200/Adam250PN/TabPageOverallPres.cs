/*
 * Presenter for the Overall tab of a digital I/O module, sized by the ADAM-250 DO channel count.
 * Each RefreshData reads the per-channel diagnostic words (input registers from 331), the DO bit
 * mask (303) and the DI bit mask (301), and pushes them to the view in that order.
 * TabSelectedIndexChanged reads the mode mask (309) so each channel is drawn as DI or DO. A DO
 * toggle from the view writes a new mask to 303 with polling paused. Until modes are read, every
 * m_opMode entry is 0.
 */
using Advantech.Adam;
using Advantech.AdamForm.Adam200.Common;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Advantech.AdamForm.Adam200.Adam250PN
{
    class TabPageOverallPres : TabPageBase
    {
        /// <summary>
        /// Per-channel arrays are indexed by channel number and sized once in the constructor.
        /// m_doValue caches the last DO mask that was read.
        /// </summary>
        IOverall m_overallView;
        AdamSocket m_adamModbus;

        int[] m_opMode;
        int m_channelTotal;
        bool[] m_doValue;
        bool[] m_isChlErrorAlarm;
        bool[] m_isChlMaintainAlarm;

        /// <summary>
        /// Flipped on each RefreshData call. Alarm flags are ANDed with it, so a channel with an
        /// alarm reports it only on every other poll, which makes it blink.
        /// </summary>
        bool m_errorToggle;

        public event EventHandler_SetTimerEnable SetTimerEnable;
        public event EventHandler_AppendErrorMessage AppendErrorMessage;
        public event EventHandler_ShowErrorMessage ShowErrorMessage;

        /// <summary>
        /// Diagnostics run first so that the alarm arrays are current before the DO and DI values
        /// are pushed. The first failed read stops the chain and returns false.
        /// </summary>
        public bool RefreshData()
        {
            m_errorToggle = !m_errorToggle;
            bool retVal = this.RefreshDiagnosticStatus();
            if (retVal)
            {
                retVal = this.RefreshDoValue();
            }
            if (retVal)
            {
                retVal = this.RefreshDiValue();
            }
            return retVal;
        }

        /// <summary>
        /// Reloads the mode mask when the tab is shown. Without it, RefreshDiValue and
        /// RefreshDoValue would filter channels on stale modes.
        /// </summary>
        public void TabSelectedIndexChanged()
        {
            this.RefreshOperationMode();
            m_overallView.RefreshDioMode(m_opMode);
        }

        public TabPageOverallPres(IOverall overall, AdamSocket adamModbus)
        {
            m_overallView = overall;
            m_adamModbus = adamModbus;
            m_channelTotal = DigitalOutput.GetChannelTotal(Adam200Type.Adam250);
            m_opMode = new int[m_channelTotal];
            m_doValue = new bool[m_channelTotal];
            m_isChlErrorAlarm = new bool[m_channelTotal];
            m_isChlMaintainAlarm = new bool[m_channelTotal];

            m_overallView.ApplyToggleDoStatusClick += new Overall.EventHandler_ApplyToggleDoStatusClick(OverallView_ApplyToggleDoStatusClick);
        }

        /// <summary>
        /// Bit i of register 301 is channel i. Only channels whose mode equals DiMode are sent to
        /// the view. An empty read leaves the view unchanged but still counts as success.
        /// </summary>
        public bool RefreshDiValue()
        {
            int[] value;
            if (m_adamModbus.Modbus().ReadInputRegs(301, 1, out value))
            {
                if (value.Length != 0)
                {
                    for (int i = 0; i < m_channelTotal; i++)
                    {
                        bool bitStatus = ((value[0] & (1 << i)) != 0);
                        if (m_opMode[i] == (int)DioOperationMode.DiMode)
                        {
                            m_overallView.RefreshDiValue(i, bitStatus, (m_isChlErrorAlarm[i] && m_errorToggle), (m_isChlMaintainAlarm[i] && m_errorToggle));
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every channel's bit is cached, including channels not in DO mode, so that a later toggle
        /// rewrites the other outputs with their current state.
        /// </summary>
        bool RefreshDoValue()
        {
            int[] value;
            if (m_adamModbus.Modbus().ReadInputRegs(303, 1, out value))
            {
                if (value.Length != 0)
                {
                    for (int i = 0; i < m_channelTotal; i++)
                    {
                        m_doValue[i] = ((value[0] & (1 << i)) != 0);
                        if (m_opMode[i] == (int)DioOperationMode.DoMode)
                        {
                            m_overallView.RefreshDoValue(i, m_doValue[i], (m_isChlErrorAlarm[i] && m_errorToggle), (m_isChlMaintainAlarm[i] && m_errorToggle));
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        private bool RefreshDiagnosticStatus()
        {
            int[] diagnosticStatus;

            // Reads one diagnostic word per channel. The flags are reset for each channel because
            // GetDiagnosticStatusDetail only ORs them to true.
            if (m_adamModbus.Modbus().ReadInputRegs(331, this.m_channelTotal, out diagnosticStatus))
            {
                if (diagnosticStatus.Length != 0)
                {
                    List<string> globalStatus = new List<string>();

                    for (int chl = 0; chl < m_channelTotal; chl++)
                    {
                        bool isErrorAlarm = false;
                        bool isMaintainAlarm = false;
                        List<string> chlStatus = A250PnMbAddr.GetDiagnosticStatusDetail(diagnosticStatus[chl], ref isErrorAlarm, ref isMaintainAlarm);
                        if (chlStatus.Count > 0)
                        {
                            for (int i = 0; i < chlStatus.Count; i++)
                            {
                                // Prefixes each text with its channel, for example "Ch2: ...", so
                                // the combined list still shows which channel raised it.
                                chlStatus[i] = string.Format("Ch{0}: {1}", chl, chlStatus[i]);
                            }
                            m_isChlErrorAlarm[chl] = isErrorAlarm;
                            m_isChlMaintainAlarm[chl] = isMaintainAlarm;
                        }
                        else
                        {
                            m_isChlErrorAlarm[chl] = false;
                            m_isChlMaintainAlarm[chl] = false;
                        }
                        globalStatus.AddRange(chlStatus);
                    }

                    // The list is sent even when it is empty, so the view is cleared once every
                    // fault is gone.
                    m_overallView.RefreshDiagnosticsStatus(globalStatus);
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The timer is paused so that no poll tick runs during the write or the message box. The
        /// cached mask is copied so m_doValue changes only when it is read back from the device.
        /// Example: channels 0 and 2 on (mask 5) and toggling channel 1 writes 7.
        /// </summary>
        private void OverallView_ApplyToggleDoStatusClick(int channel)
        {
            if (this.SetTimerEnable != null)
            {
                this.SetTimerEnable(false);
            }

            bool[] doValue = new bool[m_channelTotal];
            Array.Copy(m_doValue, doValue, m_channelTotal);
            doValue[channel] = !doValue[channel];

            int setValue = 0;
            for (int i = 0; i < m_channelTotal; i++)
            {
                setValue |= (doValue[i]) ? (1 << i) : 0;
            }

            if (m_adamModbus.Modbus().PresetMultiRegs(303, new int[] { setValue }))
            {
                this.RefreshDoValue();
            }
            else
            {
                MessageBox.Show("Failed to set DO status.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (this.SetTimerEnable != null)
            {
                this.SetTimerEnable(true);
            }
        }

        private bool RefreshOperationMode()
        {
            int[] modeValue;
            if (m_adamModbus.Modbus().ReadInputRegs(309, 1, out modeValue))
            {
                if (modeValue.Length != 0)
                {
                    int value = modeValue[0];
                    for (int i = 0; i < m_channelTotal; i++)
                    {
                        // Stores 1 where bit i of register 309 is set and 0 otherwise. These
                        // values are compared against DioOperationMode in the refresh methods.
                        m_opMode[i] = ((value & (1 << i)) != 0) ? 1 : 0;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
