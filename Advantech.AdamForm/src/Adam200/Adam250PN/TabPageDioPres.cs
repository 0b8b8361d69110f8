using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm.Adam200.Common;

namespace Advantech.AdamForm.Adam200.Adam250PN
{
    /// <summary>
    /// Presenter of the ADAM-250PN channel page: one row per channel in the information view
    /// (mode, value, input delay, reaction to CPU stop, diagnostics) and the settings panel for the
    /// selected channel. Settings are read when the page is built or selected; values and
    /// diagnostics on every poll.
    /// </summary>
    class TabPageDioPres : TabPageBase
    {
        public event EventHandler_SetTimerEnable SetTimerEnable;
        public event EventHandler_AppendErrorMessage AppendErrorMessage;
        public event EventHandler_ShowErrorMessage ShowErrorMessage;

        private const int ColMode = 0, ColValue = 1, ColInputDelay = 2, ColReaction = 3, ColDiagnostic = 4;
        private static readonly string[] ColumnNames = { "Mode", "Value", "Input delay", "Reaction to CPU stop", "Diagnostic" };

        private readonly IAdamModuleInfoData m_infoDataView;
        private readonly ISettingDIO m_settingDio;
        private readonly AdamSocket m_adamModbus;
        private readonly int m_channelTotal;
        private readonly int[] m_opMode;
        private readonly bool[] m_value;
        private readonly int[] m_inputDelay;
        private readonly int[] m_reaction;
        private readonly int[] m_diagSetting;

        public TabPageDioPres(IAdamModuleInfoData infoDataView, ISettingDIO settingDio, AdamSocket adamModbus)
        {
            m_infoDataView = infoDataView;
            m_settingDio = settingDio;
            m_adamModbus = adamModbus;
            m_channelTotal = DigitalOutput.GetChannelTotal(Adam200Type.Adam250);
            m_opMode = new int[m_channelTotal];
            m_value = new bool[m_channelTotal];
            m_inputDelay = new int[m_channelTotal];
            m_reaction = new int[m_channelTotal];
            m_diagSetting = new int[m_channelTotal];

            m_settingDio.InitOperationModeCombo(Descriptions(typeof(DioOperationMode)));
            m_settingDio.InitInputDelayCombo(Descriptions(typeof(InputDelay)));
            m_settingDio.InitReactionToCpuStopCombo(Descriptions(typeof(ReactionToCpuStop)));
            m_settingDio.ApplySetOpModeClick += OnApplySetOpMode;
            m_settingDio.ApplyDiagnosticsSettingClick += OnApplyDiagnostics;
            m_settingDio.ApplySetInputDelayClick += OnApplyInputDelay;
            m_settingDio.ApplySetReactionToCpuStopClick += OnApplyReaction;
            m_settingDio.ApplySetDoStatusClick += OnApplyDoStatus;
            m_infoDataView.CboTreeViewChInfo_SelectedIndexChanged += idx => RefreshSettingView(idx);

            for (int ch = 0; ch < m_channelTotal; ch++)
            {
                m_infoDataView.InitColumnTreeViewNode("Ch" + ch, ColumnNames);
            }
            m_infoDataView.AdjustListViewColumns();
            m_infoDataView.SetDockingModeFill();

            RefreshSettings();
            RefreshData();
            if (m_infoDataView.SelectedRootNodeIndex == -1)
                m_infoDataView.SelectedRootNodeIndex = 0;
        }

        /// <summary>
        /// The Description texts of an enum, in value order, so an item index is the enum value.
        /// </summary>
        private static string[] Descriptions(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>().Select(v =>
            {
                var attr = (DescriptionAttribute)Attribute.GetCustomAttribute(enumType.GetField(Enum.GetName(enumType, v)), typeof(DescriptionAttribute));
                return attr != null ? attr.Description : v.ToString();
            }).ToArray();
        }

        private static string Describe(Type enumType, int value)
        {
            string[] texts = Descriptions(enumType);
            return value >= 0 && value < texts.Length ? texts[value] : value.ToString();
        }

        private bool RefreshSettings()
        {
            int[] mode, delay, reaction, diag;
            if (!m_adamModbus.Modbus().ReadInputRegs(A250PnMbAddr.Addr3xIoMode, 1, out mode) ||
                !m_adamModbus.Modbus().ReadHoldingRegs(A250PnMbAddr.Addr4xInputDelay, m_channelTotal, out delay) ||
                !m_adamModbus.Modbus().ReadHoldingRegs(A250PnMbAddr.Addr4xReactionToCpuStop, m_channelTotal, out reaction) ||
                !m_adamModbus.Modbus().ReadHoldingRegs(A250PnMbAddr.Addr4xEnableDiag, m_channelTotal, out diag))
            {
                AppendErrorMessage?.Invoke("Read channel settings failed;");
                return false;
            }
            for (int ch = 0; ch < m_channelTotal; ch++)
            {
                m_opMode[ch] = ((mode[0] & (1 << ch)) != 0) ? (int)DioOperationMode.DiMode : (int)DioOperationMode.DoMode;
                m_inputDelay[ch] = delay[ch];
                m_reaction[ch] = reaction[ch];
                m_diagSetting[ch] = diag[ch];
                m_infoDataView.UpdateColumnTreeViewNode(ch, 1, ColMode, Describe(typeof(DioOperationMode), m_opMode[ch]));
                m_infoDataView.UpdateColumnTreeViewNode(ch, 1, ColInputDelay, Describe(typeof(InputDelay), m_inputDelay[ch]));
                m_infoDataView.UpdateColumnTreeViewNode(ch, 1, ColReaction, Describe(typeof(ReactionToCpuStop), m_reaction[ch]));
            }
            if (m_infoDataView.SelectedRootNodeIndex >= 0)
                RefreshSettingView(m_infoDataView.SelectedRootNodeIndex);
            return true;
        }

        private void RefreshSettingView(int ch)
        {
            if (ch < 0 || ch >= m_channelTotal)
                return;
            int diag = m_diagSetting[ch];
            m_settingDio.RefreshDioOperationMode(m_opMode[ch]);
            m_settingDio.RefreshInputDelay(m_inputDelay[ch]);
            m_settingDio.RefreshReactionToCpuStop(m_reaction[ch]);
            m_settingDio.RefreshDiValue(m_value[ch]);
            m_settingDio.RefreshDiagnosticSetting((diag & A250PnMbAddr.DiagLowVoltage) != 0, (diag & A250PnMbAddr.DiagMissingVoltage) != 0,
                (diag & A250PnMbAddr.DiagShortCircuit) != 0, (diag & A250PnMbAddr.DiagWireBreak) != 0, true);
        }

        /// <summary>
        /// Reads the DI and DO words and the diagnostic words; stops at the first failed read.
        /// </summary>
        public bool RefreshData()
        {
            int[] di, dout, diagInfo;
            if (!m_adamModbus.Modbus().ReadInputRegs(A250PnMbAddr.Addr3xDiValue, 1, out di) ||
                !m_adamModbus.Modbus().ReadInputRegs(A250PnMbAddr.Addr3xDoValue, 1, out dout) ||
                !m_adamModbus.Modbus().ReadInputRegs(A250PnMbAddr.Addr3xChDiagInfo, m_channelTotal, out diagInfo))
            {
                return false;
            }
            for (int ch = 0; ch < m_channelTotal; ch++)
            {
                int word = m_opMode[ch] == (int)DioOperationMode.DiMode ? di[0] : dout[0];
                m_value[ch] = (word & (1 << ch)) != 0;
                bool err = false, maintain = false;
                string diagText = string.Join(", ", A250PnMbAddr.GetDiagnosticStatusDetail(diagInfo[ch], ref err, ref maintain));
                m_infoDataView.UpdateColumnTreeViewNodeMainData(ch, 1, ColValue, m_value[ch] ? "ON" : "OFF");
                m_infoDataView.UpdateColumnTreeViewNode(ch, 1, ColDiagnostic, diagText.Length > 0 ? diagText : "No Fault");
            }
            int sel = m_infoDataView.SelectedRootNodeIndex;
            if (sel >= 0 && sel < m_channelTotal)
                m_settingDio.RefreshDiValue(m_value[sel]);
            return true;
        }

        public void TabSelectedIndexChanged()
        {
            RefreshSettings();
        }

        /// <summary>
        /// Writes value to the holding register base + channel of the selected channel, or of
        /// every channel, with polling paused.
        /// </summary>
        private void WriteSetting(string what, int baseAddr, int value, bool applyAll)
        {
            SetTimerEnable?.Invoke(false);
            Cursor.Current = Cursors.WaitCursor;
            int first = applyAll ? 0 : m_infoDataView.SelectedRootNodeIndex;
            int last = applyAll ? m_channelTotal - 1 : first;
            bool ok = first >= 0;
            for (int ch = first; ok && ch <= last; ch++)
            {
                ok = m_adamModbus.Modbus().PresetSingleReg(baseAddr + ch, value);
            }
            Cursor.Current = Cursors.Default;
            ShowErrorMessage?.Invoke(!ok, ok ? "Information" : "Error", ok ? "Set " + what + " done!" : "Set " + what + " failed!");
            RefreshSettings();
            SetTimerEnable?.Invoke(true);
        }

        private void OnApplySetOpMode(int modeIndex, bool applyAll)
        {
            WriteSetting("operation mode", A250PnMbAddr.Addr4xIoMode, modeIndex, applyAll);
        }

        private void OnApplyInputDelay(int delayIndex, bool applyAll)
        {
            WriteSetting("input delay", A250PnMbAddr.Addr4xInputDelay, delayIndex, applyAll);
        }

        private void OnApplyReaction(int reactionIndex, bool applyAll)
        {
            WriteSetting("reaction to CPU stop", A250PnMbAddr.Addr4xReactionToCpuStop, reactionIndex, applyAll);
        }

        private void OnApplyDiagnostics(bool lowVoltage, bool missVoltage, bool shortCircuit, bool wireBreak, bool applyAll)
        {
            int mask = (lowVoltage ? A250PnMbAddr.DiagLowVoltage : 0) | (missVoltage ? A250PnMbAddr.DiagMissingVoltage : 0) |
                (shortCircuit ? A250PnMbAddr.DiagShortCircuit : 0) | (wireBreak ? A250PnMbAddr.DiagWireBreak : 0);
            WriteSetting("diagnostics", A250PnMbAddr.Addr4xEnableDiag, mask, applyAll);
        }

        /// <summary>
        /// Sets the selected DO channel; the whole output word is written, so the other channels
        /// keep their last read state.
        /// </summary>
        private void OnApplyDoStatus(bool doValue)
        {
            int ch = m_infoDataView.SelectedRootNodeIndex;
            if (ch < 0 || ch >= m_channelTotal)
                return;
            SetTimerEnable?.Invoke(false);
            int word = 0;
            for (int i = 0; i < m_channelTotal; i++)
            {
                bool on = i == ch ? doValue : (m_opMode[i] == (int)DioOperationMode.DoMode && m_value[i]);
                word |= on ? (1 << i) : 0;
            }
            if (!m_adamModbus.Modbus().PresetMultiRegs(A250PnMbAddr.Addr3xDoValue, new int[] { word }))
            {
                ShowErrorMessage?.Invoke(true, "Error", "Failed to set DO status.");
            }
            RefreshData();
            SetTimerEnable?.Invoke(true);
        }
    }
}
