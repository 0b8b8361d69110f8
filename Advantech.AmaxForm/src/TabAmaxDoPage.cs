using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Configurations;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Protocol;
using Advantech.AmaxLib.Util;
using Advantech.Data;
using Advantech.AdamForm;
using Advantech.IOUserCtl;
using System.Threading;
using System.Windows.Forms;
using Advantech.AmaxLib.Configurations.DioModuleType;

namespace Advantech.AmaxForm
{
    internal class TabAmaxDoPage : TabAmaxPageBase
    {
        #region Variables
        private EcatSystem m_eCatSys;
        private int m_slaveId;
        private DoModule m_amaxDoModule = null;

        private bool[] m_doSafetyVals;
        private bool[] m_doSafetyEnable;
        private bool m_isSupportSafetyValue = false;

        private bool m_isSupportDoPulseOut = false;
        byte[] m_doMode;
        uint[] m_pulseOutHighWidth;
        uint[] m_pulseOutLowWidth;
        uint[] m_pulseOutCount;

        private IAmaxModuleInfoData m_infoDataView;
        private ISettingAmaxDO m_settingDoView;

        // Map index
        private Dictionary<int, int> m_fieldIndexMap = new Dictionary<int, int>();

        // List string
        private Dictionary<int, string> m_fieldNameMap = new Dictionary<int, string>()
            {
                {(int)FieldDefine.IDX_COLUMN_TYPE, "Type"},
                {(int)FieldDefine.IDX_COLUMN_VALUE, "Value"},
                {(int)FieldDefine.IDX_COLUMN_MODE, "Mode"},
                {(int)FieldDefine.IDX_COLUMN_SAFETY_ENABLE, "SafetyEnable"},
                {(int)FieldDefine.IDX_COLUMN_SAFETY_VALUE, "SafetyValue"},
                {(int)FieldDefine.IDX_COLUMN_PULSE_OUT_HIGH_WIDTH, "PulseOutHighWidth"},
                {(int)FieldDefine.IDX_COLUMN_PULSE_OUT_LOW_WIDTH, "PulseOutLowWidth"},
                {(int)FieldDefine.IDX_COLUMN_PULSE_OUT_COUNT, "PulseOutCount"},
                {(int)FieldDefine.IDX_COLUMN_REMAIN_OUT_COUNT, "RemainingCount"}
            };

        ///<summary>
        ///Field of the task information display in the ListView
        ///</summary>
        private enum FieldDefine
        {
            IDX_COLUMN_TYPE = 0,
            IDX_COLUMN_VALUE,
            IDX_COLUMN_MODE,
            IDX_COLUMN_SAFETY_ENABLE,
            IDX_COLUMN_SAFETY_VALUE,
            IDX_COLUMN_PULSE_OUT_HIGH_WIDTH,
            IDX_COLUMN_PULSE_OUT_LOW_WIDTH,
            IDX_COLUMN_PULSE_OUT_COUNT,
            IDX_COLUMN_REMAIN_OUT_COUNT,
            NUM_DATACOLUMN = 9
        }
        #endregion


        #region Events
        /// <summary>
        /// Set the Event handler of the timer.
        /// Fires if the the timer needs to set to busy or idle
        /// </summary>
        public event EventHandler_SetTimerEnable SetTimerEnable;

        /// <summary>
        /// Set the Event Handler of the AppendMessage.
        /// Fires if the device status was changed.
        /// </summary>
        public event EventHandler_AppendErrorMessage AppendErrorMessage;

        /// <summary>
        /// Shows the message by a message box.
        /// </summary>
        public event EventHandler_ShowErrorMessage ShowErrorMessage;
        #endregion


        #region Constructors
        public TabAmaxDoPage(ref EcatSystem EcatSystem, int slaveId, IAmaxModuleInfoData infoDataView, ISettingAmaxDO settingDoView)
        {
            m_eCatSys = EcatSystem;
            m_slaveId = slaveId;
            m_amaxDoModule = (DoModule)m_eCatSys.GetModule(slaveId, FunctionBitMap.DO);
            m_infoDataView = infoDataView;
            m_settingDoView = settingDoView;
            this.InitialPage(ref m_amaxDoModule);
        }
        #endregion


        #region Private Functions
        // Initialize the functions for the Do Page
        private void InitialPage(ref DoModule DoModule)
        {
            try
            {
                uint chCnt = DoModule.GetChannelCount();

                bool bVal = false;
                // Channel 0 is used as the probe for safety-value support. NOT_SUPPORT raises
                // ShowErrorMessage; it, like any other failure, just leaves the safety feature off
                // and setup continues.
                AmaxErr err = DoModule.GetSafetyValueEnable(0, ref bVal);
                if (err == AmaxErr.AmaxFunctionNotSupported)
                {
                    string strErrMsg = AmaxHelper.BuildErrorMessage("Initial DO Page", err);
                    this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                }
                else if (err == AmaxErr.AmaxSuccess)
                {
                    m_isSupportSafetyValue = true;
                    m_doSafetyVals = new bool[chCnt];
                    m_doSafetyEnable = new bool[chCnt];
                }

                List<string> doPulseOutMode = new List<string>();
                // A successful read replaces m_doMode with the array returned by the module. On
                // failure it becomes an all-zero array sized to the channel count, so later
                // m_doMode[idx] lookups still have an element to read. In that case the combo box
                // offers only the no-pulse entry.
                err = DoModule.GetOdmDoMode(out m_doMode);
                if (err == AmaxErr.AmaxSuccess)
                {
                    this.m_isSupportDoPulseOut = true;
                    // The combo entries follow Enum.GetValues order. ApplyDoMode later sends the
                    // selected index straight to the module as the mode value, so the enum order
                    // and the module's mode numbering must stay aligned.
                    foreach (DoPulseOutMode value in Enum.GetValues(typeof(DoPulseOutMode)))
                    {
                        doPulseOutMode.Add(GetDescription(value));
                    }
                }
                else
                {
                    m_doMode = new byte[chCnt];
                    doPulseOutMode.Add(GetDescription(DoPulseOutMode.DoMode));
                }
                // Channel 0's mode sets the initial combo selection and which pulse controls are
                // visible, so the module must report at least one channel.
                m_settingDoView.InitDoModeComboBox(doPulseOutMode.ToArray(), m_doMode[0]);
                m_settingDoView.ShowPulseOutControlByMode(m_doMode[0] != (byte)DoPulseOutMode.DoMode, m_doMode[0] == (byte)DoPulseOutMode.PulseOutModeContinuous);
                // These caches stay zero until the first Refresh* call. Each refresh then swaps in
                // the array returned by the module.
                m_pulseOutHighWidth = new uint[chCnt];
                m_pulseOutLowWidth = new uint[chCnt];
                m_pulseOutCount = new uint[chCnt];

                m_settingDoView.SetTrueClick += new SettingAmaxDO.EventHandler_SetTrueClick(settingDO_SetTrueClick);
                m_settingDoView.SetFalseClick += new SettingAmaxDO.EventHandler_SetFalseClick(settingDO_SetFalseClick);
                m_settingDoView.ApplySetSafetyValueClick += new SettingAmaxDO.EventHandler_ApplySetSafetyValueClick(settingDO_ApplySetSafetyValueClick);

                m_settingDoView.ApplyDoModeClick += new SettingAmaxDO.EventHandler_ApplyDoMode(settingDO_ApplyDoModeClick);
                m_settingDoView.ApplyDoPulseOutSettingClick += new SettingAmaxDO.EventHandler_ApplyDoPulseOutSettingClick(settingDO_ApplyDoPulseOutSettingClick);
                m_settingDoView.PulseOutStartClick += new SettingAmaxDO.EventHandler_PulseOutStartClick(settingDo_PulseOutStartClick);
                m_settingDoView.PulseOutStopClick += new SettingAmaxDO.EventHandler_PulseOutStopClick(settingDo_PulseOutStopClick);

                m_infoDataView.CboTreeViewChInfo_SelectedIndexChanged += new AmaxModuleInfoData.EventHandler_CboTreeViewChInfo_SelectedIndexChanged(AmaxModuleInfoData_LvChInfo_SelectedIndexChanged);

                m_settingDoView.VisibleSafetyValueSetting(m_isSupportSafetyValue);

                // Column positions are handed out in the order keys are added: Type and Value
                // always take 0 and 1, the pulse columns come next, and the safety columns come
                // last. With both features present, Mode is 2, the widths are 3 and 4, Count is 5,
                // Remaining is 6, SafetyEnable is 7 and SafetyValue is 8. Without pulse output,
                // SafetyEnable is 2 and SafetyValue is 3.
                int dataColumnIdx = 0;  //增加此Index前先改為0
                ArrayList fieldText = new ArrayList();

                m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_TYPE, dataColumnIdx++);
                m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_VALUE, dataColumnIdx++);
                if (m_isSupportDoPulseOut)
                {
                    m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_MODE, dataColumnIdx++);
                    m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_PULSE_OUT_HIGH_WIDTH, dataColumnIdx++);
                    m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_PULSE_OUT_LOW_WIDTH, dataColumnIdx++);
                    m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_PULSE_OUT_COUNT, dataColumnIdx++);
                    m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_REMAIN_OUT_COUNT, dataColumnIdx++);
                }
                if (m_isSupportSafetyValue)
                {
                    m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_SAFETY_ENABLE, dataColumnIdx++);
                    m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_SAFETY_VALUE, dataColumnIdx++);
                }

                // The header text comes from enumerating m_fieldIndexMap, so it follows the
                // insertion order above. The map is only ever added to, so each header stays at
                // the same position as its column index.
                foreach (KeyValuePair<int, int> pair in this.m_fieldIndexMap)
                {
                    fieldText.Add(m_fieldNameMap[pair.Key]);
                }
                String[] AMAX_5056_FIELD_TEXT = (String[])fieldText.ToArray(typeof(String));

                m_infoDataView.DataListTreeView.BeginUpdate();

                for (int ch = 0; ch < DoModule.GetChannelCount(); ch++)
                {
                    m_infoDataView.InitColumnTreeViewNode("Ch" + ch, AMAX_5056_FIELD_TEXT);
                }

                // Row 1 of each channel node holds the function type. The bus-address rows below
                // it start at row 2.
                int uiRow = 1;  //增加uiRow增加前先改為1
                for (int ch = 0; ch < chCnt; ch++)
                {
                    m_infoDataView.UpdateColumnTreeViewNode(ch, uiRow, m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_TYPE], FunctionBitMap.DO.ToString());
                }

                // On this Ethernet device type, holding-register addresses (the 4x table) go to
                // row 2 and coil addresses (the 0x table) go to row 3. The pulse 4x table also
                // writes into row 2, so its entries land on the same row as the first table.
                if (m_eCatSys.AdamDeviceType == Adam.AdamType.Amax5070)
                {
                    List<SlaveModbusTable> modbusTableList;
                    m_eCatSys.GetModbusTable4x(out modbusTableList);
                    this.AddModbusAddressToColumnTree(modbusTableList, 2, (int)DoModule.GetChannelCount());

                    m_eCatSys.GetModbusTable0x(out modbusTableList);
                    this.AddModbusAddressToColumnTree(modbusTableList, 3, (int)DoModule.GetChannelCount());

                    if (m_isSupportDoPulseOut)
                    {
                        m_eCatSys.GetModbusTableDoPulse4x(out modbusTableList);
                        if (modbusTableList != null)
                        {
                            if (modbusTableList.Count > 0)
                            {
                                this.AddModbusAddressToColumnTree(modbusTableList, 2, (int)DoModule.GetChannelCount());
                            }
                        }
                    }
                }
                else
                {
                    int type = 0;
                    // EtherNet/IP offsets are shown only when the mapping-mode query succeeds and
                    // reports type 0. Otherwise no address row is filled.
                    if (m_eCatSys.Amax5072GetMappingMode(ref type))
                    {
                        if (type == 0)
                        {
                            uiRow = 2;
                            EcatSubDevice subDevice = m_eCatSys.GetEcatSubDevice(m_slaveId);
                            int offset = 0;
                            // The byte offset is the local output block plus the output PDO sizes
                            // of every sub-device with a lower id. For example, a 4-byte local
                            // block followed by earlier devices of 2 and 8 bytes gives an offset
                            // of 14 for slave id 2.
                            offset += Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalOutput));
                            for (int i = 0; i < m_slaveId; i++)
                            {
                                offset += m_eCatSys.GetEcatSubDevice(i).Pdo.GetOutputSize();
                            }

                            for (int ch = 0; ch < DoModule.GetChannelCount(); ch++)
                            {
                                foreach (KeyValuePair<int, int> pair in this.m_fieldIndexMap)
                                {
                                    // The column is matched by its header text, so renaming
                                    // "Value" in m_fieldNameMap would silently drop this address.
                                    if (m_fieldNameMap[pair.Key] == "Value")
                                    {
                                        string doStr = string.Format("DO{0}", ch);
                                        EcatOdEntry entry = subDevice.Pdo.GetOutPdoOdEntry(doStr);
                                        // A channel whose output PDO entry is not named "DO<n>"
                                        // gets no address shown.
                                        if (entry != null)
                                        {
                                            string str = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(offset,
                                                entry.BitOffs, entry.BitSize, Amax5072HelperFunc.EthernetIpOutputTitle);

                                            m_infoDataView.UpdateColumnTreeViewNode(ch, uiRow,
                                                this.m_fieldIndexMap[pair.Key], str);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                m_infoDataView.DataListTreeView.EndUpdate();

                m_infoDataView.AdjustListViewColumns();
                m_infoDataView.SetDockingModeFill();
            }
            catch
            {
            }

        }

        private void AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(int idxSel)
        {
            try
            {         
                m_settingDoView.SetChannelTextBox(idxSel);
                if (this.m_isSupportDoPulseOut)
                {
                    this.SettingAmaxDo_ReflashChannelSettings(this.m_amaxDoModule, this.m_settingDoView, idxSel);
                }
            }
            catch (Exception ex)
            {
                ShowMesageByMessageBox(true, "Exception", ex.Message);
            }
        }
        
        /// <summary>
        /// The index is used directly into the cached arrays. If it is out of range, the exception
        /// is swallowed and the panel keeps its previous contents.
        /// </summary>
        private void SettingAmaxDo_ReflashChannelSettings(DoModule m_amaxDoModule, ISettingAmaxDO settingDoView, int idxSel)
        {
            try
            {
                settingDoView.ShowPulseOutControlByMode(m_doMode[idxSel] != (byte)DoPulseOutMode.DoMode, m_doMode[idxSel] == (byte)DoPulseOutMode.PulseOutModeContinuous);
                settingDoView.RefreshDoMode(m_doMode[idxSel]);
                settingDoView.RefreshPulseOutSetting((int)m_pulseOutHighWidth[idxSel], (int)m_pulseOutLowWidth[idxSel], (int)m_pulseOutCount[idxSel]);
            }
            catch
            {
            }

        }

        void settingDo_PulseOutStopClick(int channel)
        {
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }

            AmaxErr err = m_amaxDoModule.SetOdmPulseOutFlag(channel, false);
            if (err != AmaxErr.AmaxSuccess)
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Stop DO pulse out", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
            }

            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }

        void settingDo_PulseOutStartClick(int channel, int pulseCount)
        {
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }

            AmaxErr err = m_amaxDoModule.SetOdmPulseOutFlag(channel, true);
            if (err != AmaxErr.AmaxSuccess)
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Start DO pulse out", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
            }

            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }

        void settingDO_ApplyDoPulseOutSettingClick(int highLevelWidth, int lowLevelWidth, int pulseOutCnt, bool i_bApplyAll)
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }
            // bHasError stays true while every step succeeds and becomes false on the first
            // failure or rejected input.
            bool bHasError = true;
            Cursor.Current = Cursors.WaitCursor;

            int chanel = m_infoDataView.SelectedRootNodeIndex;
            // Apply-all does not need a selected channel. A single-channel apply does.
            if (chanel == -1 && !i_bApplyAll)
            {
                this.ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bHasError = false;
            }

            if (bHasError)
            {
                // The all-channel writes run in order: high width, then low width, then count. The
                // first failure stops the sequence, so earlier writes stay applied on the module.
                if (i_bApplyAll)
                {
                    err = m_amaxDoModule.SetOdmPulseOutHighWidthAllChannel((uint)highLevelWidth);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        bHasError = false;
                    }
                    else
                    {
                        err = m_amaxDoModule.SetOdmPulseOutLowWidthAllChannel((uint)lowLevelWidth);
                        if (err != AmaxErr.AmaxSuccess)
                        {
                            bHasError = false;
                        }
                        else
                        {
                            // Pulse counts are written only to channels whose cached mode is
                            // continuous pulse. That cache reflects the last RefreshDoMode, not
                            // any mode change made on the device since then.
                            for (int ch = 0; ch < m_doMode.Length; ch++)
                            {
                                if (m_doMode[ch] == (byte)DoPulseOutMode.PulseOutModeContinuous)
                                {
                                    err = m_amaxDoModule.SetOdmPulseOutCount(ch, (uint)pulseOutCnt);
                                    if (err != AmaxErr.AmaxSuccess)
                                    {
                                        bHasError = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    err = m_amaxDoModule.SetOdmPulseOutHighWidth(chanel, (uint)highLevelWidth);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        bHasError = false;
                    }
                    else
                    {
                        err = m_amaxDoModule.SetOdmPulseOutLowWidth(chanel, (uint)lowLevelWidth);
                        if (err != AmaxErr.AmaxSuccess)
                        {
                            bHasError = false;
                        }
                        else
                        {
                            if (m_doMode[chanel] == (byte)DoPulseOutMode.PulseOutModeContinuous)
                            {
                                err = m_amaxDoModule.SetOdmPulseOutCount(chanel, (uint)pulseOutCnt);
                                if (err != AmaxErr.AmaxSuccess)
                                {
                                    bHasError = false;
                                }
                            }
                        }
                    }
                }

                if (bHasError)
                {
                    // The module writes the pulse settings to its startup configuration. The
                    // one-second pause blocks the UI thread before the values are read back.
                    err = m_amaxDoModule.OdmCheckAndLoadPulseConfigFile();
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        string strErrMsg = AmaxHelper.BuildErrorMessage("Writing Do Pulse Out settings to the startup configuration file. ", err);
                        this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                        bHasError = false;
                    }
                }

                if (bHasError)
                {
                    this.ShowMesageByMessageBox(false, "Information", "Set DO pulse out setting ok!");

                    // The caches are reread from the module before the panel is redrawn, so the
                    // panel shows what the device accepted rather than what was typed.
                    RefreshPulseOutCount();
                    RefreshPulseOutHighWidth();
                    RefreshPulseOutLowWidth();

                    // After an apply-all with nothing selected, the panel shows channel 0.
                    if (chanel == -1)
                    {
                        chanel = 0;
                    }
                    SettingAmaxDo_ReflashChannelSettings(m_amaxDoModule, m_settingDoView, chanel);
                }
                else
                {
                    string strErrMsg = AmaxHelper.BuildErrorMessage("Set DO pulse out setting", err);
                    this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                }
            }

            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
            Cursor.Current = Cursors.Default;
        }

        void settingDO_ApplyDoModeClick(int selectedIndex, bool i_bApplyAll)
        {
            // Mode changes are ignored when the module did not report pulse-output support during
            // setup.
            if (!this.m_isSupportDoPulseOut)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            AmaxErr err = AmaxErr.AmaxSuccess;

            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }

            bool bHasError = true;
            int chanel = m_infoDataView.SelectedRootNodeIndex;

            if (chanel == -1 && !i_bApplyAll)
            {
                this.ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bHasError = false;
            }

            // An index of -1 means no combo entry is chosen. It is checked separately, so both
            // messages can appear for one click.
            if (selectedIndex == -1)
            {
                this.ShowMesageByMessageBox(true, "Error", "Please select the DO mode first!");
                bHasError = false;
            }

            if (bHasError)
            {
                if (i_bApplyAll)
                {
                    // The combo index is sent as the mode number.
                    err = m_amaxDoModule.SetOdmPulseOutModeAllChannel((uint)selectedIndex);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        bHasError = false;
                    }
                }
                else
                {
                    err = m_amaxDoModule.SetOdmPulseOutMode(chanel, (uint)selectedIndex);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        bHasError = false;
                    }
                }

                if (bHasError)
                {
                    err = m_amaxDoModule.OdmCheckAndLoadPulseConfigFile();
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        string strErrMsg = AmaxHelper.BuildErrorMessage("Writing DO mode settings to the startup configuration file", err);
                        this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                        bHasError = false;
                    }
                }

                if (bHasError)
                {
                    // RefreshDoMode replaces m_doMode, so the reflash below reads the new
                    // per-channel modes.
                    RefreshDoMode();

                    if (chanel == -1)
                    {
                        chanel = 0;
                    }
                    SettingAmaxDo_ReflashChannelSettings(m_amaxDoModule, m_settingDoView, chanel);

                    this.ShowMesageByMessageBox(false, "Information", "Set DO mode ok!");
                }
                else
                {
                    string strErrMsg = AmaxHelper.BuildErrorMessage("Set DO mode", err);
                    this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                }
            }

            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// With no selected row, channel 0 is assumed. The Mode column exists only when pulse
        /// output is supported, so this is called only in that case.
        /// </summary>
        private void RefreshDoMode()
        {
            int idxSel = m_infoDataView.SelectedRootNodeIndex;
            if (idxSel == -1)
            {
                idxSel = 0;
            }

            AmaxErr err = AmaxErr.AmaxSuccess;
            byte[] mode;
            err = m_amaxDoModule.GetOdmDoMode(out mode);
            if (err != AmaxErr.AmaxSuccess)
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Get DO mode", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                return;
            }
            // The cache takes whatever length the module returns, and the Mode column is filled
            // from that array.
            m_doMode = mode;
            string[] modeString = new string[m_doMode.Length];
            for (int i = 0; i < m_doMode.Length; i++)
            {
                modeString[i] = GetDescription((DoPulseOutMode)m_doMode[i]);
            }
            m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_MODE], modeString);
        }

        /// <summary>
        /// The three Refresh* methods below follow one pattern. On a read error, they show a
        /// message and leave both the cache and the column unchanged.
        /// </summary>
        private void RefreshPulseOutCount()
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            uint[] count;

            err = m_amaxDoModule.GetOdmPulseOutCountAllChannel(out count);
            if (err != AmaxErr.AmaxSuccess)
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Get DO pulse out count", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                return;
            }
            m_pulseOutCount = count;
            string[] placeHolder = new string[m_pulseOutCount.Length];
            for (int i = 0; i < m_pulseOutCount.Length; i++)
            {
                placeHolder[i] = m_pulseOutCount[i].ToString();
            }
            m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_PULSE_OUT_COUNT], placeHolder);
        }

        private void RefreshPulseOutHighWidth()
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            uint[] highWidth;

            err = m_amaxDoModule.GetOdmPulseOutHighWidthAllChannel(out highWidth);
            if (err != AmaxErr.AmaxSuccess)
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Get DO pulse out high width", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                return;
            }
            m_pulseOutHighWidth = highWidth;
            string[] placeHolder = new string[m_pulseOutHighWidth.Length];
            for (int i = 0; i < m_pulseOutHighWidth.Length; i++)
            {
                placeHolder[i] = m_pulseOutHighWidth[i].ToString();
            }
            m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_PULSE_OUT_HIGH_WIDTH], placeHolder);
        }

        private void RefreshPulseOutLowWidth()
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            uint[] lowWidth;

            err = m_amaxDoModule.GetOdmPulseOutLowWidthAllChannel(out lowWidth);
            if (err != AmaxErr.AmaxSuccess)
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Get DO pulse out low width", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                return;
            }
            m_pulseOutLowWidth = lowWidth;
            string[] placeHolder = new string[m_pulseOutLowWidth.Length];
            for (int i = 0; i < m_pulseOutLowWidth.Length; i++)
            {
                placeHolder[i] = m_pulseOutLowWidth[i].ToString();
            }
            m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_PULSE_OUT_LOW_WIDTH], placeHolder);
        }

        /// <summary>
        /// Returns the DescriptionAttribute text of an enum member. It falls back to the member
        /// name when there is no such attribute, or when the value matches no named member.
        /// </summary>
        private string GetDescription(Enum value)
        {
            var memberInfo = value.GetType().GetField(value.ToString());
            if (memberInfo == null)
                return value.ToString();

            var attribute = memberInfo.GetCustomAttribute<DescriptionAttribute>();
            if (attribute == null)
                return value.ToString();

            return attribute.Description;
        }

        /// <summary>
        /// Among several tables for this slave, the last one wins. When none matches, the default
        /// table is used, and nothing is written if its ModbusInfoArray is null.
        /// </summary>
        private void AddModbusAddressToColumnTree(List<SlaveModbusTable> modbusTableList, int dataColumnIdx, int channelCnt)
        {
            string devStr = "DO{0}_";
            SlaveModbusTable modbusTable = new SlaveModbusTable();
            foreach (SlaveModbusTable table in modbusTableList)
            {
                if (table.SubDeviceId == m_slaveId)
                {
                    modbusTable = table;
                }
            }
            if (modbusTable.ModbusInfoArray != null)
            {
                string str;
                for (int ch = 0; ch < channelCnt; ch++)
                {
                    foreach (KeyValuePair<int, int> pair in this.m_fieldIndexMap)
                    {
                        // The Value column is looked up under the bare channel name, for example
                        // "DO3". Every other column uses "DO3_" plus its header text, for example
                        // "DO3_PulseOutCount".
                        if (m_fieldNameMap[pair.Key] == "Value")
                        {
                            string doStr = string.Format("DO{0}", ch);
                            str = ModbusTableGenerator.GetModbusAddress(ref modbusTable,
                                doStr);
                            m_infoDataView.UpdateColumnTreeViewNode(ch, dataColumnIdx,
                                this.m_fieldIndexMap[pair.Key], str);
                        }
                        else
                        {
                            str = ModbusTableGenerator.GetModbusAddress(ref modbusTable,
                                string.Format(devStr, ch) + m_fieldNameMap[pair.Key]);
                            m_infoDataView.UpdateColumnTreeViewNode(ch, dataColumnIdx,
                                this.m_fieldIndexMap[pair.Key], str);
                        }
                    }
                }
            }
        }
        #endregion


        #region Public Functions

        /// <summary>
        /// Shows the message by a message box.
        /// </summary>
        void ShowMesageByMessageBox(bool isError, string title, string szMsg)
        {
            if (ShowErrorMessage != null)
            {
                ShowErrorMessage(isError, title, szMsg);
            }
        }

        /// <summary>
        /// [DoubleClick]
        /// to set the value of the channel which the module contains.
        /// </summary>
        void moduleInfoData_DataLvDoubleClick(int idxSel, string strVal)
        {
            // A double-click toggles the output: the text "True" switches it off, and any other
            // text switches it on.
            bool bVal = false;
            if (strVal == "True")
            {
                bVal = false;
            }
            else
            {
                bVal = true;
            }
            settingDO_SetTF(idxSel, bVal);
        }

        /// <summary>
        /// Appends the message to the status bar.
        /// </summary>
        public void AppendStatusBarMesage(string szMsg)
        {
            if (AppendErrorMessage != null)
            {
                AppendErrorMessage(szMsg);
            }
        }

        void settingDO_SetTrueClick(int channel)
        {
            settingDO_SetTF(channel, true);
        }

        void settingDO_SetFalseClick(int channel)
        {
            settingDO_SetTF(channel, false);
        }

        void settingDO_ApplySetSafetyValueClick()
        {
            // Current safety settings are read to prefill the dialog. Read errors are not checked,
            // so a failed read shows false for that channel.
            int import_ch_cnt = (int)m_amaxDoModule.GetChannelCount();
            bool[] importSafetyValue = new bool[import_ch_cnt];
            bool[] importSafetyEnable = new bool[import_ch_cnt];

            for (int i = 0; i < import_ch_cnt; ++i)
            {
                m_amaxDoModule.GetSafetyValue(i, ref importSafetyValue[i]);
                m_amaxDoModule.GetSafetyValueEnable(i, ref importSafetyEnable[i]);
            }

            FormAmaxDoSafetySetting formSafetySetting = new FormAmaxDoSafetySetting(m_slaveId,
                import_ch_cnt, importSafetyValue, importSafetyEnable, false);

            formSafetySetting.ApplySafetyValueClick += new FormAmaxDoSafetySetting.EventHandler_ApplySafetyValueClick(formSafetySetting_ApplySafetyValueClick);
            UtClass.ApplyAutoFontSizeToStandaloneDialog(formSafetySetting, (Control)m_settingDoView);
            // The dialog is modal, and its apply event is handled by
            // formSafetySetting_ApplySafetyValueClick while it is open.
            formSafetySetting.ShowDialog();
        }

        void formSafetySetting_ApplySafetyValueClick(int subDeviceId, bool[] bVal, bool[] bEnable, bool bApplyToModuleFsv)
        {
            int channelCnt = (int)m_amaxDoModule.GetChannelCount();
            AmaxErr err = AmaxErr.AmaxSuccess;

            int chan = 0;
            // Each channel's value is written before its enable flag. The loop stops at the first
            // failure, leaving lower channels already written. Both arrays must cover at least
            // channelCnt entries.
            for (chan = 0; chan < channelCnt; ++chan)
            {
                err = m_amaxDoModule.SetSafetyValue(chan, bVal[chan]);
                if (err != AmaxErr.AmaxSuccess)
                {
                    break;
                }

                err = m_amaxDoModule.SetSafetyValueEnable(chan, bEnable[chan]);
                if (err != AmaxErr.AmaxSuccess)
                {
                    break;
                }
            }

            if (err == AmaxErr.AmaxSuccess)
            {
                RefreshSafetySetting();
                this.ShowMesageByMessageBox(false, "Infomation", "Set safety value ok!");
            }
            else
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Set safety value", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
            }

        }

        /// <summary>
        /// Rereads the safety settings into the caches and both safety columns. Any exception, such
        /// as a channel count larger than the caches, is swallowed.
        /// </summary>
        private void RefreshSafetySetting()
        {
            uint channel;
            AmaxErr err = AmaxErr.AmaxSuccess;
            try
            {
                channel = m_amaxDoModule.GetChannelCount();

                for (int ch = 0; ch < (int)channel; ch++)
                {
                    err = m_amaxDoModule.GetSafetyValue(ch, ref m_doSafetyVals[ch]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                }

                // The enable flags are read only after every value read has succeeded.
                if (err == AmaxErr.AmaxSuccess)
                {
                    for (int ch = 0; ch < (int)channel; ch++)
                    {
                        err = m_amaxDoModule.GetSafetyValueEnable(ch, ref m_doSafetyEnable[ch]);
                        if (err != AmaxErr.AmaxSuccess)
                        {
                            break;
                        }
                    }
                }

                if (err == AmaxErr.AmaxSuccess)
                {
                    string[] sVal = new string[(int)channel];
                    string[] sVal2 = new string[(int)channel];
                    if (this.m_infoDataView == null)
                    {
                        return;
                    }

                    for (int ch = 0; ch < sVal.Length; ch++)
                    {
                        sVal2[ch] = m_doSafetyEnable[ch].ToString();
                        sVal[ch] = m_doSafetyVals[ch].ToString();
                    }
                    this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_SAFETY_ENABLE], sVal2);
                    this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_SAFETY_VALUE], sVal);
                }
                else
                {
                    string strErrMsg = AmaxHelper.BuildErrorMessage("Get input filter setting", err);
                    this.ShowMesageByMessageBox(true, "Error", strErrMsg);
                }
            }
			catch
			{
			}
        }

        /// <summary>
        /// The polling timer is paused around the write so a refresh cannot interleave with it. It
        /// is re-enabled whether or not the write succeeded.
        /// </summary>
        private void settingDO_SetTF(int channel, bool bState)
        {
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }

            AmaxErr err = m_amaxDoModule.SetCurrentValue(channel, bState);
            if (err == AmaxErr.AmaxSuccess)
            {
                // After a successful write, the Value column is redrawn at once instead of waiting
                // for the next timer tick.
                RefreshData();
            }
            else
            {
                string strErrMsg = AmaxHelper.BuildErrorMessage("Set digital output", err);
                this.ShowMesageByMessageBox(true, "Error", strErrMsg);
            }

            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Event when another tab page was selected.
        /// </summary>
        public void TabSelectedIndexChanged()
        {
            // A tab switch rereads every supported setting from the module, so the page reflects
            // changes made elsewhere.
            if (m_isSupportSafetyValue)
            {
                RefreshSafetySetting();
            }
            if (m_isSupportDoPulseOut)
            {
                RefreshDoMode();
                RefreshPulseOutCount();
                RefreshPulseOutHighWidth();
                RefreshPulseOutLowWidth();
            }
            // With no selection, channel 0 is selected. Otherwise the selection handler is called
            // directly to redraw the setting panel for the current channel.
            if (m_infoDataView.SelectedRootNodeIndex == -1)
            {
                m_infoDataView.SelectedRootNodeIndex = 0;
            }
            else
            {
                this.AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(m_infoDataView.SelectedRootNodeIndex);
            }
        }

        /// <summary>
        /// refreshes the Fields and data of the channel from the module
        /// </summary>
        public bool RefreshData()
        {
            string[] psStatus;
            uint chanel = 0;
            string[] remainPulseOutCount = null;

            chanel = m_amaxDoModule.GetChannelCount();
            psStatus = new string[chanel];

            DoOutputData[] updStatusBuf;
            // If the read fails, the poll fails and the Value column keeps what it showed.
            if (m_amaxDoModule.ReadOutputData(out updStatusBuf))
            {                
                for (int ch = 0; ch < chanel; ch++)
                {
                    psStatus[ch] = updStatusBuf[ch].doStatus.ToString();
                }
            }
            else
            {
                return false;
            }

            // With no selection, channel 0 drives the start button and the remaining-count
            // display.
            int idx = (m_infoDataView.SelectedRootNodeIndex == -1) ? 0 : m_infoDataView.SelectedRootNodeIndex;
            if (m_isSupportDoPulseOut)
            {
                AmaxErr err;
                // The start button is updated only when the selected channel is in a pulse mode.
                // If the start-flag read fails, this returns false before the Value column is
                // updated.
                if (m_doMode[idx] != (byte)DoPulseOutMode.DoMode)
                {
                    bool[] startFlag = new bool[chanel];
                    err = m_amaxDoModule.GetOdmPulseOutStartFlag(out startFlag);
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        if (startFlag.Length > idx)
                        {
                            this.m_settingDoView.RefreshPulseOutStartButton(startFlag[idx]);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                uint[] remainCount = new uint[chanel];
                err = m_amaxDoModule.GetOdmRemainPulseOutCountAllChannel(out remainCount);
                if (err == AmaxErr.AmaxSuccess)
                {
                    remainPulseOutCount = new string[chanel];

                    for (int ch = 0; ch < chanel; ch++)
                    {
                        remainPulseOutCount[ch] = remainCount[ch].ToString();
                    }
                    // The remaining count is shown in the panel only for continuous-pulse
                    // channels, but the column is filled for all channels.
                    if (m_doMode[idx] == (byte)DoPulseOutMode.PulseOutModeContinuous)
                    {
                        this.m_settingDoView.RefreshRemainPulseOutCount(remainCount[idx]);
                    }
                }
            }

            m_infoDataView.DataListTreeView.BeginUpdate();

            if (remainPulseOutCount != null)
            {
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_REMAIN_OUT_COUNT], remainPulseOutCount);
            }

            // Output states go into row 1 of each channel node.
            int dataColumnIdx = 1;  //增加dataColumnIdx並且加大 FieldDefine.IDX_COLUMN_VALUE增加前先改為1
            for (int ch = 0; ch < chanel; ch++)
            {
                m_infoDataView.UpdateColumnTreeViewNodeMainData(ch, dataColumnIdx, this.m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_VALUE], psStatus[ch]);
            }
            m_infoDataView.DataListTreeView.EndUpdate();

            return true;
        }
        public bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig)
        {
            moduleIOConfig.IsDoModule = true;
            moduleIOConfig.Do = new DO();
            moduleIOConfig.Do.DoTotal = (int)m_amaxDoModule.GetChannelCount();

            // ChannelStatus is allocated only when at least one feature is supported. Otherwise it
            // stays null, and DoTotal alone describes the module.
            if (this.m_isSupportSafetyValue || this.m_isSupportDoPulseOut)
            {
                moduleIOConfig.Do.ChannelStatus = new DoChannelStatus[moduleIOConfig.Do.DoTotal];

                // The caches are refreshed first, so the saved configuration comes from the device
                // and not from stale values.
                if (this.m_isSupportSafetyValue)
                {
                    RefreshSafetySetting();
                }
                if (this.m_isSupportDoPulseOut)
                {
                    RefreshDoMode();
                    RefreshPulseOutCount();
                    RefreshPulseOutHighWidth();
                    RefreshPulseOutLowWidth();
                }
                for (int i = 0; i < moduleIOConfig.Do.DoTotal; i++)
                {
                    moduleIOConfig.Do.ChannelStatus[i] = new DoChannelStatus();
                    if (this.m_isSupportSafetyValue)
                    {
                        // ChannelNum is set only when safety values are supported.
                        moduleIOConfig.Do.ChannelStatus[i].ChannelNum = i;
                        moduleIOConfig.Do.ChannelStatus[i].SafetyFunctionEnable = this.m_doSafetyEnable[i];
                        moduleIOConfig.Do.ChannelStatus[i].SafetyValue = this.m_doSafetyVals[i];
                    }
                    if (this.m_isSupportDoPulseOut)
                    {
                        moduleIOConfig.Do.ChannelStatus[i].DoMode = this.m_doMode[i];
                        moduleIOConfig.Do.ChannelStatus[i].PulseHighWidth = this.m_pulseOutHighWidth[i];
                        moduleIOConfig.Do.ChannelStatus[i].PulseLowWidth = this.m_pulseOutLowWidth[i];
                        moduleIOConfig.Do.ChannelStatus[i].PulseCount = this.m_pulseOutCount[i];
                    }
                }

            }
            return true;
        }
        public bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig)
        {
            bool bHasError = true;
            bool[] setSafetyValue;
            bool[] setSafetyEnable;
            AmaxErr err = AmaxErr.AmaxSuccess;
            string strErrorMsg = "";
            // Loading requires ChannelStatus to hold at least DoTotal entries for each supported
            // feature. Here the enable flag is written before the value.
            if (bHasError && this.m_isSupportSafetyValue)
            {
                setSafetyValue = new bool[moduleIOConfig.Do.DoTotal];
                setSafetyEnable = new bool[moduleIOConfig.Do.DoTotal];
                for (int i = 0; i < moduleIOConfig.Do.DoTotal; i++)
                {
                    setSafetyEnable[i] = moduleIOConfig.Do.ChannelStatus[i].SafetyFunctionEnable;
                    setSafetyValue[i] = moduleIOConfig.Do.ChannelStatus[i].SafetyValue;
                }

                for (int chan = 0; chan < moduleIOConfig.Do.DoTotal; ++chan)
                {
                    err = m_amaxDoModule.SetSafetyValueEnable(chan, setSafetyEnable[chan]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }

                    err = m_amaxDoModule.SetSafetyValue(chan, setSafetyValue[chan]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                }
                if (err != AmaxErr.AmaxSuccess)
                {
                    strErrorMsg = AmaxHelper.BuildErrorMessage("Set Safety Setting", err);
                    this.AppendStatusBarMesage(strErrorMsg);
                    bHasError = false;
                }
            }
            // Pulse settings are skipped once the safety settings have failed.
            if (bHasError && this.m_isSupportDoPulseOut)
            {
                byte[] setDoMode = new byte[moduleIOConfig.Do.DoTotal];
                uint[] setPulseHighWidth = new uint[moduleIOConfig.Do.DoTotal];
                uint[] setPulseLowWidth = new uint[moduleIOConfig.Do.DoTotal];
                uint[] setPulseCount = new uint[moduleIOConfig.Do.DoTotal];
                for (int i = 0; i < moduleIOConfig.Do.DoTotal; i++)
                {
                    setDoMode[i] = moduleIOConfig.Do.ChannelStatus[i].DoMode;
                    setPulseHighWidth[i] = moduleIOConfig.Do.ChannelStatus[i].PulseHighWidth;
                    setPulseLowWidth[i] = moduleIOConfig.Do.ChannelStatus[i].PulseLowWidth;
                    setPulseCount[i] = moduleIOConfig.Do.ChannelStatus[i].PulseCount;
                }

                for (int chan = 0; chan < moduleIOConfig.Do.DoTotal; ++chan)
                {
                    err = m_amaxDoModule.SetOdmPulseOutMode(chan, (uint)setDoMode[chan]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                    err = m_amaxDoModule.SetOdmPulseOutHighWidth(chan, setPulseHighWidth[chan]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                    err = m_amaxDoModule.SetOdmPulseOutLowWidth(chan, setPulseLowWidth[chan]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                    // Counts are applied only to channels loaded as continuous pulse, based on the
                    // mode value in the file.
                    if (setDoMode[chan] == (byte)DoPulseOutMode.PulseOutModeContinuous)
                    {
                        err = m_amaxDoModule.SetOdmPulseOutCount(chan, setPulseCount[chan]);
                        if (err != AmaxErr.AmaxSuccess)
                        {
                            break;
                        }
                    }
                }
                if (err != AmaxErr.AmaxSuccess)
                {
                    strErrorMsg = AmaxHelper.BuildErrorMessage("Set DO Pulse Out Setting", err);
                    this.AppendStatusBarMesage(strErrorMsg);
                    bHasError = false;
                }

                if (err == AmaxErr.AmaxSuccess)
                {
                    // The startup configuration is written only after every channel succeeds, and
                    // the pause gives the module time before later calls.
                    err = m_amaxDoModule.OdmCheckAndLoadPulseConfigFile();
                    System.Threading.Thread.Sleep(1000);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        strErrorMsg = AmaxHelper.BuildErrorMessage("Writing Do Pulse Out settings to the startup configuration file", err);
                        this.AppendStatusBarMesage(strErrorMsg);
                        bHasError = false;
                    }
                }
            }
            return bHasError;
        }
        /// <summary>
        /// Load and save are offered only when the module has at least one configurable feature.
        /// </summary>
        public bool IsSupportLoadSaveConfig()
        {
            if (this.m_isSupportSafetyValue || this.m_isSupportDoPulseOut)
                return true;
            else
                return false;
        }
		#endregion
	}
}
