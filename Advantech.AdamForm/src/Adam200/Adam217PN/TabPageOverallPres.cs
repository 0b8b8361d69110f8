/*
 * Drives the overall page of an ADAM-6217 module. It reads per-channel registers over Modbus
 * through an AdamSocket, keeps the results in per-channel arrays and pushes them to an IOverall
 * view. TabSelectedIndexChanged reads each channel's operation mode. RefreshData then reads
 * diagnostics, range types and values in that order, and range and value decoding branch on the
 * mode array filled earlier. Channels at or above AO_CHANNEL_OFFSET can be outputs and map to AO
 * index channel minus the offset. An Output click in the view writes the last AO raw value read
 * back to the module.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Advantech.AdamForm.Adam200.Common;
using Advantech.Adam;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    internal class TabPageOverallPres : TabPageBase
    {
        private IOverall m_overallView;
        private AdamSocket m_adamModbus;
        /// <summary>
        /// Holds one AioOperationMode per channel, stored as an int. Entries keep the default 0
        /// until RefreshOperationMode fills them.
        /// </summary>
        private int[] m_opMode;
        private int[] m_range_type;
        private int[] m_ai_raw;
        /// <summary>
        /// Last AO raw register values, indexed by channel minus AO_CHANNEL_OFFSET.
        /// OnOverAllOutputClick writes these back to the module.
        /// </summary>
        private int[] m_ao_raw;
        private float[] m_ai_f;
        private int[] m_diagnosticSetting;
        private bool[] m_isChlErrorAlarm;
        private bool[] m_isChlMaintainAlarm;
        /// <summary>
        /// The first channel that can act as an output: channel 6 maps to AO index 0, channel 7 to
        /// index 1.
        /// </summary>
        private readonly int AO_CHANNEL_OFFSET = 6;
        /// <summary>
        /// Inverted on every RefreshData call, so the AI alarm flags passed to the view alternate
        /// between true and false on successive refreshes.
        /// </summary>
        private bool m_errorToggle;
        private int m_channelTotal;
        private int m_ao_channel_total;

        public event EventHandler_SetTimerEnable SetTimerEnable;
        public event EventHandler_AppendErrorMessage AppendErrorMessage;
        public event EventHandler_ShowErrorMessage ShowErrorMessage;

        public bool RefreshData()
        {
            m_errorToggle = !m_errorToggle;
            // The steps short-circuit: a failed diagnostic read skips the range and value reads,
            // and a failed range read skips the value read. Either way the method returns false.
            bool result = RefreshDiagnosticStatus();
            if (result == true)
            {
                result = RefreshRangeType();
            }
            if (result == true)
            {
                result = RefreshAioValue();
            } 
            return result;
        }

        public void TabSelectedIndexChanged()
        {
            RefreshOperationMode();
            // The view gets the mode array even when the read failed. In that case the array still
            // holds the previous modes.
            m_overallView.RefreshAioMode(m_opMode);
        }

        public TabPageOverallPres(IOverall form_handle, AdamSocket adam_modbus)
        {
            m_overallView = form_handle;
            m_adamModbus = adam_modbus;

            m_overallView.EvtOverAllOutputClick += new Adam200.Adam217PN.Overall.EventHandler_OverAllOutputClick(OnOverAllOutputClick);

            // Array sizes come from the library's channel counts for the 6217. The per-channel
            // arrays use the full count, and m_ao_raw uses the AO count.
            m_channelTotal = Advantech.Adam.AnalogInput.GetChannelTotal(Adam200Type.Adam_6217);
            m_ao_channel_total = Advantech.Adam.AnalogOutput.GetChannelTotal(Adam200Type.Adam_6217);

            m_opMode = new int[m_channelTotal];
            m_ai_raw = new int[m_channelTotal];
            m_ao_raw = new int[m_ao_channel_total];
            m_ai_f = new float[m_channelTotal];
            m_range_type = new int[m_channelTotal];
            m_diagnosticSetting = new int[m_channelTotal];
            m_isChlErrorAlarm = new bool[m_channelTotal];
            m_isChlMaintainAlarm = new bool[m_channelTotal];
        }

        /******************modbus method*********************/
        private bool RefreshOperationMode()
        {
            int[] values;
            // The address is written as a one-based register minus one, with one register per
            // channel. Code 1 maps to AI, 2 to AO, and any other value to Deactivated.
            if (m_adamModbus.Modbus().ReadHoldingRegs(334 - 1, m_channelTotal, out values))
            {
                // An empty reply leaves the modes unchanged but still returns true.
                if (values.Length > 0)
                {
                    for (int i = 0; i < m_channelTotal; i++)
                    {
                        switch (values[i])
                        {
                            case 1:
                                m_opMode[i] = (int)AioOperationMode.AiMode;
                                break;
                            case 2:
                                m_opMode[i] = (int)AioOperationMode.AoMode;
                                break;
                            default:
                                m_opMode[i] = (int)AioOperationMode.Deactivated;
                                break;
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

        public bool RefreshAioValue()
        {
            int[] values;
            // One block read fetches all AO raw values. Each channel then gets a float read at 33
            // + 2*i, so channel 2 reads at 37.
            if (m_adamModbus.Modbus().ReadHoldingRegs(18 - 1, m_ao_channel_total, out values))
            {
                for (int i = 0; i < m_channelTotal; i++)
                {
                    // The unit stays an empty string for any range code outside the listed voltage
                    // and current ranges.
                    string unit = "";
                    switch ((AioRangeType)m_range_type[i])
                    {
                        case AioRangeType.V_Neg10To10:
                        case AioRangeType.V_0To10:
                        case AioRangeType.V_1To5:
                            unit = "V";
                            break;
                        case AioRangeType.mA_4To20:
                        case AioRangeType.mA_Neg20To20:
                        case AioRangeType.mA_0To20:
                            unit = "mA";
                            break;
                        default:
                            break;
                    }

                    // Each channel's float read is a separate request. The first one that fails
                    // returns false, and channels after it are not refreshed this cycle.
                    if (m_adamModbus.Modbus().ReadHoldingRegs(34 - 1 + 2 * i, 1, false, out float[] ret))
                    {
                        if (m_opMode[i] == (int)AioOperationMode.AiMode)
                        {
                            // Rounds to four decimals with midpoints away from zero, matching the
                            // four-decimal label in the channel display.
                            m_ai_f[i] = (float)Math.Round(ret[0], 4, MidpointRounding.AwayFromZero);
                            // The alarm flags are ANDed with the toggle, so an alarmed AI channel
                            // is reported as alarmed only on every other refresh.
                            m_overallView.RefreshAiValue(i, m_ai_f[i], unit, m_isChlErrorAlarm[i] && m_errorToggle, m_isChlMaintainAlarm[i] && m_errorToggle);
                        }
                        else if ((m_opMode[i] == (int)AioOperationMode.AoMode) && (i >= AO_CHANNEL_OFFSET))
                        {
                            // AO channels use the raw register from the block read instead of the
                            // float. The library scales it using the channel's range type, and the
                            // raw value is stored for a later Output click.
                            m_ao_raw[i - AO_CHANNEL_OFFSET] = values[i - AO_CHANNEL_OFFSET];
                            float ao_fs_value = AnalogOutput.GetScaledValue(Adam200Type.Adam_6217, (int)m_range_type[i], (int)values[i - AO_CHANNEL_OFFSET]);
                            // Unlike AI channels, AO alarm flags are passed without the toggle.
                            m_overallView.RefreshAoValue(i, ao_fs_value, unit, m_isChlErrorAlarm[i], m_isChlMaintainAlarm[i]);
                        }
                    }
                    else
                    {
                        return false;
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
            // Reads one input register per channel, starting at 601. A217PnMbAddr decodes each
            // register into text lines plus error and maintenance flags.
            if (m_adamModbus.Modbus().ReadInputRegs(1 + 600, m_channelTotal, out int[] ret))
            {
                if (ret.Length > 0)
                {
                    List<string> diagnosticInfo = new List<string>();
                    for (int i = 0; i < m_channelTotal; i++)
                    {
                        bool isErrorAlarm = false;
                        bool isMaintainAlarm = false;
                        List<string> perChlDiagnosticInfo = A217PnMbAddr.GetDiagnosticStatusDetail(ret[i], ref isErrorAlarm, ref isMaintainAlarm);
                        // Each line is prefixed with its channel, as in "Ch3: ...". A channel's
                        // flags are kept only when it produced at least one line; otherwise both
                        // of its alarms are cleared.
                        if (perChlDiagnosticInfo.Count > 0)
                        {
                            for (int j = 0; j < perChlDiagnosticInfo.Count; j++)
                            {
                                perChlDiagnosticInfo[j] = string.Format("Ch{0}: {1}", i, perChlDiagnosticInfo[j]);
                            }
                            m_isChlErrorAlarm[i] = isErrorAlarm;
                            m_isChlMaintainAlarm[i] = isMaintainAlarm;
                        }
                        else
                        {
                            m_isChlErrorAlarm[i] = false;
                            m_isChlMaintainAlarm[i] = false;
                        }
                        diagnosticInfo.AddRange(perChlDiagnosticInfo);
                    }
                    m_overallView.RefreshDiagnosticsStatus(diagnosticInfo);
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        private bool RefreshRangeType()
        {
            // The second read runs only if the first succeeds, and both must succeed. AI channels
            // take their range from the first block. AO channels at or above the offset take
            // theirs from the second block at channel minus offset. All other channels keep their
            // previous range.
            if (m_adamModbus.Modbus().ReadHoldingRegs(302 - 1, m_channelTotal, out int[] ret) && 
                m_adamModbus.Modbus().ReadHoldingRegs(318 - 1, m_ao_channel_total, out int[] ret2))
            {
                if (ret.Length > 0)
                {
                    for (int i = 0; i < m_channelTotal; i++)
                    {
                        if (m_opMode[i] == (int)AioOperationMode.AiMode)
                        {
                            m_range_type[i] = ret[i];
                        }
                        else if ((m_opMode[i] == (int)AioOperationMode.AoMode) && (i >= AO_CHANNEL_OFFSET))
                        {
                            m_range_type[i] = ret2[i - AO_CHANNEL_OFFSET];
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

        public void OnOverAllOutputClick(int channel)
        {
            // Channels below the offset throw without writing. Otherwise the stored raw value is
            // written to register 17 + AO index, the same register the block read in
            // RefreshAioValue maps to that index. A failed write also throws.
            if ((channel < AO_CHANNEL_OFFSET) || (!m_adamModbus.Modbus().PresetSingleReg(17 + channel - AO_CHANNEL_OFFSET, m_ao_raw[channel - AO_CHANNEL_OFFSET])))
            {
                throw new Exception(string.Format("Channel {0} Failed.", channel));
            }
            ShowErrorMessage(false, "Information", "Set AO Substitute Value done!");
        }
    }
}
