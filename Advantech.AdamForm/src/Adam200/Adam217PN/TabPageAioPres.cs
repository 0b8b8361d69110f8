/*
 * Displays and edits the per-channel analog I/O settings of one device module through Modbus
 * registers, filling a tree-list view with one row per channel and driving a separate settings
 * panel. The constructor allocates per-channel caches, then InitialPage builds the columns,
 * subscribes to the panel's apply events and reads every register block once. Each apply handler
 * pauses the owner's timer through SetTimerEnable, writes one register per channel, rereads the
 * affected blocks into the caches and repaints the panel from the caches for the selected channel.
 * Channels at index AO_CHANNEL_OFFSET and above also map to the output register blocks at index ch
 * minus that offset. RefreshData rereads only the live values and the diagnostic status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.IOUserCtl;
using Advantech.AdamForm.Adam200.Common;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    /// <summary>
    /// Keeps cached copies of the register blocks in arrays indexed by channel. Readers that depend
    /// on the operating mode consult m_opMode, so it has to be refreshed before the range,
    /// frequency suppression, fail-safe and value readers.
    /// </summary>
    internal class TabPageAioPres : TabPageBase
    {
        /// <summary>
        /// Bit flags that are ORed into the attribute values below; 0x100 and 0x200 sit above the
        /// low code byte, so they never collide with it.
        /// </summary>
        public enum AIO_ARRT_MASK : int
        {
            AI_MASK = 0x100,
            AO_MASK = 0x200
        }

        /// <summary>
        /// Identifies each column of the channel view. Each value is one or both mask bits ORed
        /// with a distinct low code, so OVER_CURRENT is 0x100 | 0x200 | 0x04 = 0x304 and
        /// AO_WIRE_BREAK is 0x200 | 0x0B = 0x20B. Only the members listed in m_fieldNameMap become
        /// columns.
        /// </summary>
        public enum AIO_ATTRIBUTES : int
        {
            AI_SENSOR_SUPPLY_SHORT = (int)AIO_ARRT_MASK.AI_MASK | 0x00,
            AO_SHORT_GROUND_TO_SUPPLY = (int)AIO_ARRT_MASK.AO_MASK | 0x01,
            AO_SHORT_GROUND_TO_CHANNEL = (int)AIO_ARRT_MASK.AO_MASK | 0x02,
            LOW_VOLT_1L_FAULT = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x03,
            OVER_CURRENT = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x04,
            OVER_VOLT_1L = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x05,
            AI_OVER_CURRENT = (int)AIO_ARRT_MASK.AI_MASK | 0x06,
            PARAM_ERR = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x07,
            AI_WIRE_BREAK = (int)AIO_ARRT_MASK.AI_MASK | 0x08,
            AI_UNDER_FLOW = (int)AIO_ARRT_MASK.AI_MASK | 0x09,
            AI_OVER_FLOW = (int)AIO_ARRT_MASK.AI_MASK | 0x0A,
            AO_WIRE_BREAK = (int)AIO_ARRT_MASK.AO_MASK | 0x0B,
            AO_UNDER_FLOW = (int)AIO_ARRT_MASK.AO_MASK | 0x0C,
            AO_OVER_FLOW = (int)AIO_ARRT_MASK.AO_MASK | 0x0D,

            TYPE = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x10,

            AI_RAW_VAL = (int)AIO_ARRT_MASK.AI_MASK | 0x11,
            AO_RAW_VAL = (int)AIO_ARRT_MASK.AO_MASK | 0x12,

            MODE = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x13,
            RANGE = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x14,
            AI_FREQ_SUPPRESSION = (int)AIO_ARRT_MASK.AI_MASK | 0x15,
            AO_FAIL_SAFE_MODE = (int)AIO_ARRT_MASK.AO_MASK | 0x16,
            AO_FAIL_SAFE_VAL = (int)AIO_ARRT_MASK.AO_MASK | 0x17,
            DIAGNOSTIC_ENABLE = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x18,
            DIAGNOSTIC_STATUS = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x19,
            AI_FLOAT_VAL = (int)AIO_ARRT_MASK.AI_MASK | (int)AIO_ARRT_MASK.AO_MASK | 0x1A,
            AO_FLOAT_VAL = (int)AIO_ARRT_MASK.AO_MASK | 0x1B
        } 

        /// <summary>
        /// Column index of each displayed attribute, filled in InitialPage. Every column write
        /// looks up its index here, so writing an attribute that is not a key of m_fieldNameMap
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<AIO_ATTRIBUTES, int> m_fieldIndexMap = new Dictionary<AIO_ATTRIBUTES, int>();
        /// <summary>
        /// Header text per column. The diagnostic columns take their text from the Description
        /// attribute of the matching Diagnostic member through GetDescription, and the other
        /// entries use fixed strings. The enumeration order of this dictionary fixes the column
        /// order, because InitialPage passes Values as the headers and numbers Keys, and the two
        /// collections enumerate in matching order.
        /// </summary>
        private Dictionary<AIO_ATTRIBUTES, string> m_fieldNameMap = new Dictionary<AIO_ATTRIBUTES, string>()
        {
            {AIO_ATTRIBUTES.TYPE, "Type"},
            {AIO_ATTRIBUTES.MODE, "Operating Mode"},
            {AIO_ATTRIBUTES.RANGE, "Range Type"},
            {AIO_ATTRIBUTES.AI_FLOAT_VAL, "AI Value"},
            {AIO_ATTRIBUTES.AO_FLOAT_VAL, "AO Value"},
            {AIO_ATTRIBUTES.AI_FREQ_SUPPRESSION, "Frequency Suppression"},
            {AIO_ATTRIBUTES.AO_FAIL_SAFE_MODE, "AO Fail-Safe Mode"},
            {AIO_ATTRIBUTES.AO_FAIL_SAFE_VAL, "AO Fail-Safe Value"},
            {AIO_ATTRIBUTES.AI_SENSOR_SUPPLY_SHORT, GetDescription(Diagnostic.Diag_AiSensorSupplyShort) },
            {AIO_ATTRIBUTES.AO_SHORT_GROUND_TO_SUPPLY, GetDescription(Diagnostic.Diag_AoShortGroundToSupply) },
            {AIO_ATTRIBUTES.AO_SHORT_GROUND_TO_CHANNEL, GetDescription(Diagnostic.Diag_AoShortGroundToChannel) },
            {AIO_ATTRIBUTES.LOW_VOLT_1L_FAULT, GetDescription(Diagnostic.Diag_LowVoltage1LFault) },
            {AIO_ATTRIBUTES.OVER_CURRENT, GetDescription(Diagnostic.Diag_OverCurrent) },
            {AIO_ATTRIBUTES.OVER_VOLT_1L, GetDescription(Diagnostic.Diag_OverVoltage1L) },
            {AIO_ATTRIBUTES.AI_OVER_CURRENT, GetDescription(Diagnostic.Diag_AiOverCurrent) },
            {AIO_ATTRIBUTES.PARAM_ERR, GetDescription(Diagnostic.Diag_ParameterError) },
            {AIO_ATTRIBUTES.AI_WIRE_BREAK, GetDescription(Diagnostic.Diag_AiWireBreak) },
            {AIO_ATTRIBUTES.AI_UNDER_FLOW, GetDescription(Diagnostic.Diag_AiUnderFlow) },
            {AIO_ATTRIBUTES.AI_OVER_FLOW, GetDescription(Diagnostic.Diag_AiOverFlow) },
            {AIO_ATTRIBUTES.AO_WIRE_BREAK, GetDescription(Diagnostic.Diag_AoWireBreak) },
            {AIO_ATTRIBUTES.AO_UNDER_FLOW, GetDescription(Diagnostic.Diag_AoUnderFlow) },
            {AIO_ATTRIBUTES.AO_OVER_FLOW, GetDescription(Diagnostic.Diag_AoOverFlow) },
            {AIO_ATTRIBUTES.DIAGNOSTIC_STATUS, "Diagnostic Status"}
        };

        /// <summary>
        /// Raised with false before each device write sequence or modal calibration dialog and with
        /// true afterwards, so the owner can pause its own polling in between.
        /// </summary>
        public event EventHandler_SetTimerEnable SetTimerEnable;

        public event EventHandler_AppendErrorMessage AppendErrorMessage;

        /// <summary>
        /// Raised with false and an "Information" caption after each successful apply, and with
        /// true and an "Exception" caption when repainting the settings panel fails on a selection
        /// change.
        /// </summary>
        public event EventHandler_ShowErrorMessage ShowErrorMessage;

        /// <summary>
        /// Tree-list view with one root node per channel. Its SelectedRootNodeIndex is the channel
        /// that single-channel apply actions and calibration act on.
        /// </summary>
        private IAdamModuleInfoData m_infoDataView;
        /// <summary>
        /// Settings panel that raises the apply events handled here and receives the selected
        /// channel's cached values through SettingAIO_ReflashSettings.
        /// </summary>
        private ISettingAIO m_settingAio;

        /// <summary>
        /// Used only to hand to the calibration dialogs, and is passed to them by reference.
        /// </summary>
        private AdamSocket m_adam_udp;
        /// <summary>
        /// Carries every register read and write in this class.
        /// </summary>
        private AdamSocket m_adamModbus;

        /// <summary>
        /// Cached operating mode per channel. RefreshOperationMode normalises it, so any value
        /// other than AI or AO mode is stored as Deactivated.
        /// </summary>
        int[] m_opMode;
        int[] m_ai_raw;
        /// <summary>
        /// Output-side caches are sized by the output channel count and indexed by channel minus
        /// AO_CHANNEL_OFFSET; for example, channel 7 uses index 1.
        /// </summary>
        int[] m_ao_raw;
        float[] m_ai_f;
        int[] m_diagnosticSetting;
        int[] m_diagnosticInfo;
        /// <summary>
        /// Range per channel, taken from the input or output range block depending on the cached
        /// mode. GetAoScaledText, GetRangeUnit and the calibration dialogs read it, so
        /// RefreshRangeType must run before those values are shown.
        /// </summary>
        int[] m_range_type;
        int[] m_interference_frequency_suppression;
        int[] m_fsm;
        int[] m_fsv;
        private int m_channelTotal;
        private int m_ao_channel_total;
        /// <summary>
        /// First channel index that also has output registers. Channels 0 to 5 are input-only and
        /// show as "AI", and channels from 6 on show as "AIO".
        /// </summary>
        private readonly int AO_CHANNEL_OFFSET = 6;

        /// <summary>
        /// Reads both channel counts for this module type and allocates every cache before calling
        /// InitialPage, because its refresh calls write straight into these arrays.
        /// </summary>
        public TabPageAioPres(IAdamModuleInfoData info_data_view, ISettingAIO form_handle,
            AdamSocket adam_udp, AdamSocket adam_modbus)
        {
            m_infoDataView = info_data_view;
            m_settingAio = form_handle;

            m_adam_udp = adam_udp;
            m_adamModbus = adam_modbus;
            m_channelTotal = AnalogInput.GetChannelTotal(Adam200Type.ADAM_217PN);
            m_ao_channel_total = AnalogOutput.GetChannelTotal(Adam200Type.ADAM_217PN);
            m_opMode = new int[m_channelTotal];
            m_ai_raw = new int[m_channelTotal];
            m_ao_raw = new int[m_ao_channel_total];
            m_ai_f = new float[m_channelTotal];
            m_diagnosticSetting = new int[m_channelTotal]; 
            m_diagnosticInfo = new int[m_channelTotal];
            m_range_type = new int[m_channelTotal];
            m_interference_frequency_suppression = new int[m_channelTotal];
            m_fsm = new int[m_ao_channel_total];
            m_fsv = new int[m_ao_channel_total];

            InitialPage();
        }

        /// <summary>
        /// Prepares the combo boxes, hooks the panel and view events, builds one tree node per
        /// channel with all columns, then reads all register blocks once to fill the caches and
        /// cells.
        /// </summary>
        private void InitialPage()
        {
            // Initial UI widgets
            m_settingAio.InitOperationModeCombo(typeof(AioOperationMode));
            m_settingAio.InitDiagnosticCheckBox(null);
            m_settingAio.InitAioRangeTypeCombo(typeof(AioRangeType));
            m_settingAio.InitAiFrequencySuppressionCombo(typeof(Sample_Rate));
            m_settingAio.InitAoFailSafeModeCombo(typeof(FailSafeMode));

            // Register common setting event
            m_settingAio.ApplySetOpModeClick += new SettingAIO.EventHandler_ApplySetOpModeClick(OnViewApplySetOpModeClick);
            m_settingAio.ApplyDiagnosticsSettingClick += new SettingAIO.EventHandler_ApplyDiagnosticsSettingClick(OnViewApplyDiagnosticsSettingClick);
            m_settingAio.ApplyAiRangeTypeClick += new SettingAIO.EventHandler_ApplyAiRangeTypeClick(OnViewApplyAiRangeTypeClick);
            m_settingAio.ApplyAoRangeTypeClick += new SettingAIO.EventHandler_ApplyAoRangeTypeClick(OnVeiwApplyAoRangeTypeClick);
            m_settingAio.ApplyAiFreqSuppressionClick += new SettingAIO.EventHandler_ApplyAiFreqSuppressionClick(OnViewApplyAiFreqSuppressionClick);
            m_settingAio.ApplyAoFailSafeModeClick += new SettingAIO.EventHandler_ApplyAoFailSafeModeClick(OnViewApplyAoFailSafeClick);
            m_settingAio.ApplyAoSetAsSafetyClick += new SettingAIO.EventHandler_ApplyAoSetAsSafetyClick(OnViewApplyAoSetAsSafetyClick);
            m_settingAio.ApplyAoOutputValue += new SettingAIO.EventHandler_ApplyAoOutputValue(OnViewApplyAoOutputValue);
            m_settingAio.ApplyAiCalibrationClick += new SettingAIO.EventHandler_ApplyAiCalibrationClick(OnApplyAiCalibration);
            m_settingAio.ApplyAoCalibrationClick += new SettingAIO.EventHandler_ApplyAoCalibrationClick(OnApplyAoCalibration);

            // Selecting another channel in the view repaints the settings panel from the caches
            // without reading the device.
            m_infoDataView.CboTreeViewChInfo_SelectedIndexChanged += new AdamModuleInfoData.EventHandler_CboTreeViewChInfo_SelectedIndexChanged(AdamModuleInfoData_LvChInfo_SelectedIndexChanged);
            // Numbers each key in the dictionary's own enumeration order, so index n matches the
            // nth header in m_fieldNameMap.Values.
            int col_idx = 0;

            {
                foreach (AIO_ATTRIBUTES key_port in m_fieldNameMap.Keys.ToArray())
                {
                    m_fieldIndexMap.Add(key_port, col_idx++);
                }
            }

            // Fill content
            ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
            // Initial Column Tree View
            for (int ch = 0; ch < m_channelTotal; ch++)
            {
                // Every channel gets the full header set, including columns that apply only to the
                // other direction; the refresh methods later fill those with "N/A".
                m_infoDataView.InitColumnTreeViewNode("Ch" + ch.ToString(), m_fieldNameMap.Values.ToArray());
            }
            int ch_idx = 1;
            for (int ch = 0; ch < m_channelTotal; ch++)
            {
                // Marks channels 0 to 5 as "AI" and channels from 6 on as "AIO". The three
                // "Enable" cells are placeholders that RefreshDiagnosticsSettings overwrites when
                // its read succeeds.
                m_infoDataView.UpdateColumnTreeViewNode(ch, ch_idx, m_fieldIndexMap[AIO_ATTRIBUTES.TYPE], ch >= AO_CHANNEL_OFFSET ? "AIO" : "AI");
                m_infoDataView.UpdateColumnTreeViewNode(ch, ch_idx, m_fieldIndexMap[AIO_ATTRIBUTES.OVER_CURRENT], "Enable");
                m_infoDataView.UpdateColumnTreeViewNode(ch, ch_idx, m_fieldIndexMap[AIO_ATTRIBUTES.OVER_VOLT_1L], "Enable");
                m_infoDataView.UpdateColumnTreeViewNode(ch, ch_idx, m_fieldIndexMap[AIO_ATTRIBUTES.AI_OVER_CURRENT], "Enable");
            }

            ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();

            // Adjust the column width
            m_infoDataView.AdjustListViewColumns();
            m_infoDataView.SetDockingModeFill();

            // Start refresh values 
            Cursor.Current = Cursors.WaitCursor;
            // Order matters here: the mode comes first because every later reader branches on
            // m_opMode, and the range comes before the fail-safe and raw value reads because their
            // scaled text uses m_range_type.
            RefreshOperationMode();
            RefreshDiagnosticsSettings();
            RefreshRangeType();
            RefreshInterferenceFrequencySuppression();
            RefreshAOFailSafeModeAndValue();

            RefreshAIORawValue();
            RefreshAIOFloatValue();

            RefreshDiagnosticInfo();

            // Falls back to the first channel when nothing is selected, because the apply handlers
            // and SettingAIO_ReflashSettings index the cache arrays with this value.
            if (m_infoDataView.SelectedRootNodeIndex == -1)
                m_infoDataView.SelectedRootNodeIndex = 0;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Writes the mode to holding register 333 + ch, either for all channels or only for the
        /// selected one, then rereads mode and range. A mode of 1 also rereads frequency
        /// suppression, and a mode of 2 rereads the fail-safe data. The first failed write throws
        /// with its channel number, so channels before it keep the new mode and later ones stay
        /// unchanged.
        /// </summary>
        private void OnViewApplySetOpModeClick(int mode, bool i_bApplyAll)
        {
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_channelTotal; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(333 + ch, mode))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    if (!m_adamModbus.Modbus().PresetSingleReg(333 + ch, mode))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set Operation mode done!");
                // The range is reread after the mode because RefreshRangeType picks the AI or AO
                // range block from the freshly cached mode.
                RefreshOperationMode();
                RefreshRangeType();
                if (1 == mode) // ai
                {
                    RefreshInterferenceFrequencySuppression();
                }
                else if(2 == mode) // ao
                {
                    RefreshAOFailSafeModeAndValue();
                }

                // Repaints the panel from the new caches for whichever channel is selected, which
                // after an apply-all may differ from the channel that failed or was written last.
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                // Any failed write, or any exception from the refresh calls, ends up here. Writes
                // already made before the failure stay on the device.
                MessageBox.Show("Failed to set operation mode. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            // Runs after the catch block, so the timer is re-enabled on success and on failure
            // alike.
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Writes the diagnostic enable mask to register 365 + ch, using the bit layout that
        /// RefreshDiagnosticsSettings decodes: 0x0001 for sensor supply short up to 0x2000 for AO
        /// overflow.
        /// </summary>
        private void OnViewApplyDiagnosticsSettingClick(int diagnosticsSetting, bool i_bApplyAll)
        {
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_channelTotal; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(365 + ch, diagnosticsSetting))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    if (!m_adamModbus.Modbus().PresetSingleReg(365 + ch, diagnosticsSetting))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set diagnostic done!");
                RefreshDiagnosticsSettings();
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed to set diagnostic settings. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Writes the input range code to register 301 + ch for every channel index, including
        /// channels in output mode. RefreshRangeType then caches it only for channels whose mode is
        /// AI.
        /// </summary>
        private void OnViewApplyAiRangeTypeClick(int rangeType, bool i_bApplyAll)
        {
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_channelTotal; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(301 + ch, rangeType))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    if (!m_adamModbus.Modbus().PresetSingleReg(301 + ch, rangeType))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set AI Range Type done!");
                RefreshRangeType();
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed to set AI Range Type. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Writes output range codes to the output range block at 317. Apply-all covers every
        /// output channel and reports failures with the view channel number ch + 6. Single mode
        /// rejects channels below AO_CHANNEL_OFFSET by throwing before any write, so selecting
        /// channel 2 shows "Channel 2 Failed.".
        /// </summary>
        private void OnVeiwApplyAoRangeTypeClick(int rangeType, bool i_bApplyAll)
        {
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_ao_channel_total; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(317 + ch, rangeType))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", (ch + AO_CHANNEL_OFFSET)));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    // The channel test runs first, so the short-circuit prevents any write for
                    // input-only channels; channel 8 writes register 317 + 2 = 319.
                    if (ch < AO_CHANNEL_OFFSET || !m_adamModbus.Modbus().PresetSingleReg(317 + (ch - AO_CHANNEL_OFFSET), rangeType))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set AO Range Type done!");
                RefreshRangeType();
                // Fail-safe values are shown scaled by the range, so they are repainted after the
                // range changes.
                RefreshAOFailSafeModeAndValue();
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed to set AO Range Type. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Writes register 349 + ch. The cache keeps the value for every channel, but only AI-mode
        /// channels display it.
        /// </summary>
        private void OnViewApplyAiFreqSuppressionClick(int frequency_suppression, bool i_bApplyAll)
        {
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_channelTotal; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(349 + ch, frequency_suppression))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    if (!m_adamModbus.Modbus().PresetSingleReg(349 + ch, frequency_suppression))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set AI Frequency Suppression done!");
                RefreshInterferenceFrequencySuppression();
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed to set AI Frequency Suppression. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Uses the same channel mapping as the output range handler, applied to the fail-safe mode
        /// block at 401; channel 6 writes register 401.
        /// </summary>
        private void OnViewApplyAoFailSafeClick(int fail_safe_mode, bool i_bApplyAll)
        {
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_ao_channel_total; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(401 + ch, fail_safe_mode))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", (ch + AO_CHANNEL_OFFSET)));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    if (ch < AO_CHANNEL_OFFSET || !m_adamModbus.Modbus().PresetSingleReg(401 + (ch - AO_CHANNEL_OFFSET), fail_safe_mode))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set AO Fail-Safe Mode done!");
                RefreshAOFailSafeModeAndValue();
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed to set AO Fail-Safe Mode. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Writes the raw fail-safe output value into block 65 for output channels, using the same
        /// offset mapping and failure messages as the other output handlers.
        /// </summary>
        private void OnViewApplyAoSetAsSafetyClick(int output_value, bool i_bApplyAll)
        {
            // Keeps the low 16 bits so the value fits one register: -1 becomes 0xFFFF (65535) and
            // 0x12345 becomes 0x2345.
            output_value &= 0xffff;
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_ao_channel_total; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(65 + ch, output_value))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", (ch + AO_CHANNEL_OFFSET)));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    if (ch < AO_CHANNEL_OFFSET || !m_adamModbus.Modbus().PresetSingleReg(65 + (ch - AO_CHANNEL_OFFSET), output_value))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set AO Fail-Safe Value done!");
                RefreshAOFailSafeModeAndValue();
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed to set AO Fail-Safe Value. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            SetTimerEnable?.Invoke(true);
        }
        
        /// <summary>
        /// Writes a raw output value to block 17, the same block RefreshAIORawValue reads back as
        /// output raw values, which is why only that reader runs afterwards.
        /// </summary>
        private void OnViewApplyAoOutputValue(int output_value, bool i_bApplyAll)
        {
            output_value &= 0xffff;
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (i_bApplyAll)
                {
                    for (int ch = 0; ch < m_ao_channel_total; ch++)
                    {
                        if (!m_adamModbus.Modbus().PresetSingleReg(17 + ch, output_value))
                        {
                            throw new System.Exception(string.Format("Channel {0} Failed.", (ch + AO_CHANNEL_OFFSET)));
                        }
                    }
                }
                else
                {
                    int ch = m_infoDataView.SelectedRootNodeIndex;
                    if (ch < AO_CHANNEL_OFFSET || !m_adamModbus.Modbus().PresetSingleReg(17 + (ch - AO_CHANNEL_OFFSET), output_value))
                    {
                        throw new System.Exception(string.Format("Channel {0} Failed.", ch));
                    }
                }
                ShowErrorMessage(false, "Information", "Set AO Substitute Value done!");
                RefreshAIORawValue();
                SettingAIO_ReflashSettings(m_infoDataView.SelectedRootNodeIndex);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed to set AO Substitute Value. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
            SetTimerEnable?.Invoke(true);
        }


        /// <summary>
        /// Opens the modal input calibration dialog for the selected channel only. A type of 1
        /// means zero calibration, and any other value means span. The range name shown in the
        /// dialog comes from the channel's cached range, so it reflects the last RefreshRangeType
        /// result.
        /// </summary>
        private void OnApplyAiCalibration(int type)
        {
            SetTimerEnable?.Invoke(false);
            string rangeName = string.Empty;
            string info;
            var calibrationCh = new List<CalibrationItem>();
            int ch = m_infoDataView.SelectedRootNodeIndex;
            if (1 == type) // zero calibration
            {                
                info = string.Format($"ADAM-217PN Zero calibration");
                // The cast keeps the low 16 bits of the cached range as the lookup key for the
                // calibration name.
                rangeName = AnalogInput.GetZeroCalibrationName(Adam200Type.ADAM_217PN, (ushort)m_range_type[ch]);
                calibrationCh.Add(new CalibrationItem { Channel = ch, CalibValue = rangeName } );
                // The dialog talks over the UDP socket, not the Modbus one, and gets a single-item
                // list, so it calibrates just this channel.
                using (FormAICalibration form = new FormAICalibration(ref m_adam_udp, FormAICalibration.CaliType.Zero, -1, info, calibrationCh))
                {
                    form.ShowDialog();
                }
            }
            else
            {                            
                info = string.Format($"ADAM-217PN Span calibration");
                rangeName = AnalogInput.GetSpanCalibrationName(Adam200Type.ADAM_217PN, (ushort)m_range_type[ch]);
                calibrationCh.Add(new CalibrationItem { Channel = ch, CalibValue = rangeName });
                using (FormAICalibration form = new FormAICalibration(ref m_adam_udp, FormAICalibration.CaliType.Span, -1, info, calibrationCh))
                {
                    form.ShowDialog();
                }
            }
            // ShowDialog blocks until the dialog closes, so the timer stays paused for the whole
            // calibration.
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Opens the modal output calibration dialog for the selected channel. A type of 1 passes
        /// intType 1 with "Zero", and any other type passes 0 with "Span". The channel handed over
        /// is the view index, not the offset output index that the register handlers use.
        /// </summary>
        private void OnApplyAoCalibration(int type)
        {
            SetTimerEnable?.Invoke(false);
            int ch = m_infoDataView.SelectedRootNodeIndex;
            if (1 == type) // zero calibration
            {
                byte intType = 1;
                string rangeName = string.Empty;
                int calCounts = 0;
                // Both branches start with a value of 0xffff and a count of 0, and the count is
                // assigned to CalibrationCounts again before the dialog opens.
                int value = 0xffff;
                rangeName = AnalogOutput.GetZeroCalibrationName(Adam200Type.ADAM_217PN, (ushort)m_range_type[ch]);
                using (FormAOCalibration2 form = new FormAOCalibration2(ref m_adam_udp, intType, ch, rangeName, "Zero", value, calCounts))
                {
                    form.CalibrationCounts = calCounts ;
                    form.ShowDialog();
                }
            }
            else
            {
                byte intType = 0;
                string rangeName = string.Empty;
                int calCounts = 0;
                int value = 0xffff;
                rangeName = rangeName = AnalogOutput.GetSpanCalibrationName(Adam200Type.ADAM_217PN, (ushort)m_range_type[ch]);
                using (FormAOCalibration2 form = new FormAOCalibration2(ref m_adam_udp, intType, ch, rangeName, "Span", value, calCounts))
                {
                    form.CalibrationCounts = calCounts ;
                    form.ShowDialog();
                }
            }
            SetTimerEnable?.Invoke(true);
        }

        /// <summary>
        /// Catches any failure while repainting, such as an index outside the cache arrays, and
        /// reports it through ShowErrorMessage instead of letting it escape the view's event.
        /// </summary>
        private void AdamModuleInfoData_LvChInfo_SelectedIndexChanged(int idxSel)
        {
            try
            {
                SettingAIO_ReflashSettings(idxSel);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(true, "Exception", ex.Message);
            }
        }

        /// <summary>
        /// Copies one channel's cached values into the settings panel without touching the device.
        /// Mode, diagnostics and range are always sent. Frequency suppression is sent only in AI
        /// mode, and fail-safe and raw output values only in AO mode on channels from
        /// AO_CHANNEL_OFFSET on, so a deactivated channel sends neither group.
        /// </summary>
        private void SettingAIO_ReflashSettings(int node_idxSel)
        {
            m_settingAio.RefreshCurrentChannel(node_idxSel);
            m_settingAio.RefreshAioOperationMode(m_opMode[node_idxSel]);

            {
                int ds = m_diagnosticSetting[node_idxSel];               

                Dictionary<Diagnostic, bool> diag = new Dictionary<Diagnostic, bool>();
                // Treats each Diagnostic member's integer value as a bit mask: a member valued
                // 0x10 reads true when the setting is 0x11 and false when it is 0x01.
                foreach (var diagItem in Enum.GetValues(typeof(Diagnostic)))
                {
                    bool value = (ds & (int)diagItem) != 0;
                    diag.Add((Diagnostic)diagItem, value);
                }
                m_settingAio.RefreshDiagnosticSettings(diag);
            }

            m_settingAio.RefreshAIORangeComboBox(m_opMode[node_idxSel], m_range_type[node_idxSel]);

            if (m_opMode[node_idxSel] == (int)AioOperationMode.AiMode)
            {
                m_settingAio.RefreshAIInterferenceFreqSuppression(m_interference_frequency_suppression[node_idxSel]);
            }
            else if (m_opMode[node_idxSel] == (int)AioOperationMode.AoMode)
            {
                // Guards the offset subtraction, which would otherwise produce a negative index
                // for channels 0 to 5.
                if (node_idxSel >= AO_CHANNEL_OFFSET)
                {
                    // The fail-safe value is cached raw and is scaled here with the channel's
                    // cached range, followed by its unit.
                    m_settingAio.RefreshAOFailSafeMode(m_fsm[node_idxSel - AO_CHANNEL_OFFSET], GetAoScaledText(m_range_type[node_idxSel], m_fsv[node_idxSel - AO_CHANNEL_OFFSET]));
                    m_settingAio.RefreshAORawValue(m_ao_raw[node_idxSel - AO_CHANNEL_OFFSET]);
                }
            }
        }

        /// <summary>
        /// Sets the first output channel's fail-safe mode register 401 to Output_Value and writes
        /// 100 to its fail-safe value register 65. Only the result of the second write is returned.
        /// </summary>
        private bool TestOperationModeChange()
        {            
            FailSafeMode fsm = FailSafeMode.Output_Value;
            m_adamModbus.Modbus().PresetSingleReg(401, (int)fsm);
            return m_adamModbus.Modbus().PresetSingleReg(65, 100);
        }

        /// <summary>
        /// Reads one mode register per channel starting at 333. Returns false only when the read
        /// fails; an empty result leaves the caches and the view untouched and still returns true.
        /// </summary>
        private bool RefreshOperationMode()
        {
            if (m_adamModbus.Modbus().ReadHoldingRegs(333, m_channelTotal, out int[] mode))
            {
                if (mode.Length > 0)
                {
                    ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
                    for (int ch = 0; ch < m_channelTotal; ch++)
                    {
                        // Any code that is neither AiMode nor AoMode collapses to Deactivated, so
                        // every later mode check sees only these three states.
                        switch (mode[ch])
                        {
                            case (int)AioOperationMode.AiMode:
                                m_opMode[ch] = (int)AioOperationMode.AiMode;
                                break;
                            case (int)AioOperationMode.AoMode:
                                m_opMode[ch] = (int)AioOperationMode.AoMode;
                                break;
                            case (int)AioOperationMode.Deactivated:
                            default:
                                m_opMode[ch] = (int)AioOperationMode.Deactivated;
                                break;
                        }
                        // The cell shows the enum's Description text for the normalised mode, not
                        // the raw register value.
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.MODE], GetDescription((AioOperationMode)m_opMode[ch]));
                    }
                    ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Caches each channel's diagnostic enable mask from block 365 and shows one Enable/Disable
        /// cell per fault. Returns true in every case; a failed or empty read leaves the cache and
        /// the cells as they were.
        /// </summary>
        private bool RefreshDiagnosticsSettings()
        {
            if (m_adamModbus.Modbus().ReadHoldingRegs(365, m_channelTotal, out int[] setting) && setting.Length > 0)
            {
                ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
                for (int ch = 0; ch < m_channelTotal; ch++)
                {
                    m_diagnosticSetting[ch] = setting[ch];

                    foreach (var diagItem in Enum.GetValues(typeof(Diagnostic)))
                    {
                        // Bits map to columns in order: 0x0001 is sensor supply short, 0x0002 and
                        // 0x0004 are the two AO short faults, and so on up to 0x2000 for AO
                        // overflow. A mask of 0x0101 enables the sensor supply short and AI wire
                        // break cells and disables the other twelve.
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_SENSOR_SUPPLY_SHORT], ((m_diagnosticSetting[ch] & 0x0001)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_SHORT_GROUND_TO_SUPPLY], ((m_diagnosticSetting[ch] & 0x0002)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_SHORT_GROUND_TO_CHANNEL], ((m_diagnosticSetting[ch] & 0x0004)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.LOW_VOLT_1L_FAULT], ((m_diagnosticSetting[ch] & 0x0008)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.OVER_CURRENT], ((m_diagnosticSetting[ch] & 0x0010)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.OVER_VOLT_1L], ((m_diagnosticSetting[ch] & 0x0020)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_OVER_CURRENT], ((m_diagnosticSetting[ch] & 0x0040)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.PARAM_ERR], ((m_diagnosticSetting[ch] & 0x0080)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_WIRE_BREAK], ((m_diagnosticSetting[ch] & 0x0100)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_UNDER_FLOW], ((m_diagnosticSetting[ch] & 0x0200)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_OVER_FLOW], ((m_diagnosticSetting[ch] & 0x0400)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_WIRE_BREAK], ((m_diagnosticSetting[ch] & 0x0800)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_UNDER_FLOW], ((m_diagnosticSetting[ch] & 0x1000)) != 0 ? "Enable" : "Disable");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_OVER_FLOW], ((m_diagnosticSetting[ch] & 0x2000)) != 0 ? "Enable" : "Disable");
                    }
                }
                ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();
            }
            return true;
        }

        /// <summary>
        /// Reads the input range block at 301 and the output range block at 317 together; if either
        /// read fails, nothing changes. Each channel takes its range from the block that matches
        /// its cached mode, so channel 7 in AO mode takes ao_range[1]. Deactivated channels, and
        /// AO-mode channels below the offset, keep their previous range and cell.
        /// </summary>
        private bool RefreshRangeType()
        {
            if (m_adamModbus.Modbus().ReadHoldingRegs(301, m_channelTotal, out int[] range) &&
                m_adamModbus.Modbus().ReadHoldingRegs(317, m_ao_channel_total, out int[] ao_range) &&
                range.Length > 0)
            {
                ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
                for (int ch = 0; ch < m_channelTotal; ch++)
                {
                    if (m_opMode[ch] == (int)AioOperationMode.AiMode)
                    {
                        m_range_type[ch] = range[ch];
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.RANGE], GetDescription((AioRangeType)m_range_type[ch]));
                    }
                    else if (m_opMode[ch] == (int)AioOperationMode.AoMode && ch >= AO_CHANNEL_OFFSET)
                    {
                        m_range_type[ch] = ao_range[ch - AO_CHANNEL_OFFSET];
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.RANGE], GetDescription((AioRangeType)m_range_type[ch]));
                    }
                }
                ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();
            }
            return true;
        }

        /// <summary>
        /// Caches the suppression code of every channel whatever its mode, but shows the
        /// description only for AI-mode channels and "N/A" for AO-mode channels from the offset on;
        /// other cells keep their previous text.
        /// </summary>
        private bool RefreshInterferenceFrequencySuppression()
        {
            if (m_adamModbus.Modbus().ReadHoldingRegs(349, m_channelTotal, out int[] frequency_suppression) && frequency_suppression.Length > 0)
            {
                ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
                for (int ch = 0; ch < m_channelTotal; ch++)
                {
                    m_interference_frequency_suppression[ch] = frequency_suppression[ch];
                    if (m_opMode[ch] == (int)AioOperationMode.AiMode)
                    {
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_FREQ_SUPPRESSION], GetDescription((Sample_Rate)m_interference_frequency_suppression[ch]));
                    }
                    else if (m_opMode[ch] == (int)AioOperationMode.AoMode && ch >= AO_CHANNEL_OFFSET)
                    {
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_FREQ_SUPPRESSION], "N/A");
                    }
                }
                ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();
            }
            return true;
        }

        /// <summary>
        /// Needs both the mode block at 401 and the value block at 65. AI-mode channels show "N/A"
        /// in both cells. AO-mode channels from the offset on cache both words and show the mode
        /// description and the value scaled by the cached range, which is why the range must
        /// already be current.
        /// </summary>
        private bool RefreshAOFailSafeModeAndValue()
        {
            if (m_adamModbus.Modbus().ReadHoldingRegs(401, m_ao_channel_total, out int[] fail_safe_mode) &&
                m_adamModbus.Modbus().ReadHoldingRegs(65, m_ao_channel_total, out int[] fail_safe_value) && fail_safe_mode.Length > 0)
            {
                ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
                for (int ch = 0; ch < m_channelTotal; ch++)
                {
                    if (m_opMode[ch] == (int)AioOperationMode.AiMode)
                    {
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_FAIL_SAFE_MODE], "N/A");
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_FAIL_SAFE_VAL], "N/A");
                    }
                    else if (m_opMode[ch] == (int)AioOperationMode.AoMode && ch >= AO_CHANNEL_OFFSET)
                    {
                        m_fsm[ch - AO_CHANNEL_OFFSET] = fail_safe_mode[ch - AO_CHANNEL_OFFSET];
                        m_fsv[ch - AO_CHANNEL_OFFSET] = fail_safe_value[ch - AO_CHANNEL_OFFSET];
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_FAIL_SAFE_MODE], GetDescription((FailSafeMode)m_fsm[ch - AO_CHANNEL_OFFSET]));
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_FAIL_SAFE_VAL], GetAoScaledText(m_range_type[ch], m_fsv[ch - AO_CHANNEL_OFFSET]));
                    }
                }
                ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();
            }
            return true;
        }

        /// <summary>
        /// Needs both the input raw block at 1 and the output raw block at 17, and returns false if
        /// either read fails. AI-mode channels cache the input raw word and show "N/A" in the AO
        /// value cell. AO-mode channels from the offset on cache the output word and show it
        /// scaled. Any other channel shows "N/A" and has its root data cleared.
        /// </summary>
        private bool RefreshAIORawValue()
        {
            if (m_adamModbus.Modbus().ReadHoldingRegs(1, m_channelTotal, out int[] ai_raw) &&
                m_adamModbus.Modbus().ReadHoldingRegs(17, m_ao_channel_total, out int[] ao_raw))
            {
                if (ai_raw.Length > 0)
                {
                    ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
                    for (int ch = 0; ch < m_channelTotal; ch++)
                    {
                        if (m_opMode[ch] == (int)AioOperationMode.AiMode)
                        {
                            m_ai_raw[ch] = ai_raw[ch];
                            m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_FLOAT_VAL], "N/A");
                        }
                        else if (m_opMode[ch] == (int)AioOperationMode.AoMode && ch >= AO_CHANNEL_OFFSET)
                        {
                            m_ao_raw[ch - AO_CHANNEL_OFFSET] = ao_raw[ch - AO_CHANNEL_OFFSET];
                            // Scales the freshly read word rather than the cache, though both hold
                            // the same value at this point.
                            m_infoDataView.UpdateColumnTreeViewNodeMainData(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_FLOAT_VAL], "AO : " + GetAoScaledText(m_range_type[ch], ao_raw[ch - AO_CHANNEL_OFFSET]));
                        }
                        else
                        {
                            m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AO_FLOAT_VAL], "N/A");
                            m_infoDataView.ClearColumnTreeViewRootData(ch);
                        }
                    }
                    ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads each channel's float separately at register 33 + 2 * ch, a stride of two
        /// registers, so channel 3 reads at 39. The first failed read returns false at once,
        /// leaving that channel and every later one unchanged in both cache and view.
        /// </summary>
        private bool RefreshAIOFloatValue()
        {
            for (int ch = 0; ch < m_channelTotal; ch++)
            {
                if (m_adamModbus.Modbus().ReadHoldingRegs(33 + 2 * ch, 1, false, out float[] ai_f))
                {
                    if (m_opMode[ch] == (int)AioOperationMode.AiMode)
                    {
                        // Rounded to four decimals away from zero to match the "0.0000" format, so
                        // 1.23456 becomes 1.2346 before it is formatted.
                        m_ai_f[ch] = (float)Math.Round(ai_f[0], 4, MidpointRounding.AwayFromZero);
                        // The unit comes from the cached range, so a range code with no known unit
                        // leaves just a trailing space after the number.
                        m_infoDataView.UpdateColumnTreeViewNodeMainData(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_FLOAT_VAL], "AI : " + m_ai_f[ch].ToString("0.0000") + " " + GetRangeUnit(m_range_type[ch]));
                    }
                    else
                    {
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.AI_FLOAT_VAL], "N/A");
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads each channel's status word from input registers starting at 601, not from holding
        /// registers, and turns it into text through A217PnMbAddr.GetDiagnosticStatusDetail.
        /// Returns false only when the read fails.
        /// </summary>
        private bool RefreshDiagnosticInfo()
        {
            if (m_adamModbus.Modbus().ReadInputRegs(601, m_channelTotal, out int[] info))
            {
                if (info.Length > 0)
                {
                    ((TreeListView)m_infoDataView.DataListTreeView).BeginUpdate();
                    for (int ch = 0; ch < m_channelTotal; ch++)
                    {
                        m_diagnosticInfo[ch] = info[ch];
                        bool has_warning = false, has_error = false;
                        List<string> diagnostic_info = A217PnMbAddr.GetDiagnosticStatusDetail(m_diagnosticInfo[ch], ref has_warning, ref has_error);
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        // Every entry is followed by "; ", so two entries come out as "first;
                        // second; " and an empty list leaves the cell blank.
                        foreach (string d in diagnostic_info)
                        {
                            sb.Append(d + "; ");
                        }
                        m_infoDataView.UpdateColumnTreeViewNode(ch, 1, m_fieldIndexMap[AIO_ATTRIBUTES.DIAGNOSTIC_STATUS], sb.ToString());
                    }
                    ((TreeListView)m_infoDataView.DataListTreeView).EndUpdate();
                }
                return true;
            }
            return false;
        }

        #region Helper Methods

        /// <summary>
        /// Finds the enum member's field by name through reflection and returns its Description
        /// attribute text, or the member name when there is no such attribute. Being static lets
        /// the m_fieldNameMap field initializer call it, which an instance method could not.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            DescriptionAttribute attribute = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// Maps the three voltage ranges to "V" and the three current ranges to "mA"; any other
        /// code returns an empty string.
        /// </summary>
        private static string GetRangeUnit(int rangeType)
        {
            switch ((AioRangeType)rangeType)
            {
                case AioRangeType.V_Neg10To10:
                case AioRangeType.V_0To10:
                case AioRangeType.V_1To5:
                    return "V";

                case AioRangeType.mA_4To20:
                case AioRangeType.mA_Neg20To20:
                case AioRangeType.mA_0To20:
                    return "mA";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Converts a raw output word to engineering units for this module type with the library's
        /// scaling, then formats it with four decimals and the range unit.
        /// </summary>
        private static string GetAoScaledText(int rangeType, int rawValue)
        {
            float scaledValue = AnalogOutput.GetScaledValue(Adam200Type.ADAM_217PN, rangeType, rawValue);
            return scaledValue.ToString("0.0000") + " " + GetRangeUnit(rangeType);
        }


        #endregion Helper Methods


        /// <summary>
        /// Rereads only the values that change while running: raw values, then float values, then
        /// diagnostic status. Each step runs only if the previous one succeeded, so a failed raw
        /// read also skips the float and status reads, and the result is false whenever a step
        /// failed.
        /// </summary>
        public bool RefreshData()
        {
            var ret = RefreshAIORawValue();
            if (ret)
                ret = RefreshAIOFloatValue();
            if (ret)
                ret = RefreshDiagnosticInfo();
            return ret;
        }

        public void TabSelectedIndexChanged()
        {
            
        }
    }
}
