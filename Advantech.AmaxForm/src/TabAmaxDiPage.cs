using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Protocol;
using Advantech.AmaxForm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;



namespace Advantech.AmaxForm
{
    /// <summary>
    /// Settings page for one DI module on an EtherCAT slave. It holds a cached copy of the
    /// per-channel mode, counter boundary and startup value, filled by the Refresh* methods and
    /// shown by the setting view.
    /// </summary>
    class TabAmaxDiPage : TabAmaxPageBase
    {
        #region Private Data

        EcatSystem m_eCatSys = null;
        int m_slaveId = -1;
        DiModule m_amaxDiModule;

        bool m_isSupportFilter = false;
        ushort m_filterTime = 0;
        bool m_filterEnable = false;

        bool m_isSupportSoftDiCounter = false;
        bool m_bStartCount = false;

        IAmaxModuleInfoData m_infoDataView;
        ISettingAmaxDI m_settingDiView;

        /// <summary>
        /// One byte per channel holding a DiCounterMode value. When the module reports no DI mode,
        /// it becomes an all-zero array sized to the channel count.
        /// </summary>
        byte[] m_diMode;

        uint[] m_uiCntStartupValue;
        uint[] m_uiCntBoundary;

        /// <summary>
        /// Logical column identifiers. The tree-view column each one lands on is looked up through
        /// m_fieldIndexMap, because the counter columns exist only on modules with soft DI
        /// counters.
        /// </summary>
        enum FieldDefine : int
        {
            IDX_COLUMN_TYPE = 0,
            IDX_COLUMN_VALUE,
            IDX_COLUMN_MODE,
            IDX_COLUMN_COUNTER_VALUE,
            IDX_COLUMN_COUNTER_BOUNDARY,
            IDX_COLUMN_FUNCTION_FLAG,
            IDX_COLUMN_LATCH_STATE,
            NUM_DATACOLUMN
        };

        /// <summary>
        /// Used only in the error text shown when the boundary string does not parse as a uint.
        /// </summary>
        uint CounterBoundaryMax = 0xFFFFFFFF;

        /// <summary>
        /// Maps a FieldDefine key to its tree-view column index. Lookups for the counter columns
        /// throw KeyNotFoundException when m_isSupportSoftDiCounter is false.
        /// </summary>
        private Dictionary<int, int> m_fieldIndexMap = new Dictionary<int, int>();
        private Dictionary<int, string> m_fieldNameMap = new Dictionary<int, string>()
        {
            {(int)FieldDefine.IDX_COLUMN_TYPE, "Type"},
            {(int)FieldDefine.IDX_COLUMN_VALUE, "Value"},
            {(int)FieldDefine.IDX_COLUMN_MODE, "Mode"},
            {(int)FieldDefine.IDX_COLUMN_COUNTER_VALUE, "CounterValue"},
            {(int)FieldDefine.IDX_COLUMN_COUNTER_BOUNDARY, "CounterBoundary"},
            {(int)FieldDefine.IDX_COLUMN_FUNCTION_FLAG, "FunctionState"},
            {(int)FieldDefine.IDX_COLUMN_LATCH_STATE, "LatchState"},
        };
        #endregion

        #region Constructor

        /*******************************
        / Constructor
        *******************************/

        public TabAmaxDiPage(ref EcatSystem EcatSystem, int slaveId,
            IAmaxModuleInfoData infoDataView, ISettingAmaxDI settingDiView)
            : base()
        {
            m_eCatSys = EcatSystem;
            m_slaveId = slaveId;
            // The cast assumes GetModule returns a DiModule for FunctionBitMap.DI. Any other type
            // throws InvalidCastException here.
            m_amaxDiModule = (DiModule)m_eCatSys.GetModule(slaveId, FunctionBitMap.DI);
            m_infoDataView = infoDataView;
            m_settingDiView = settingDiView;
            InitialPage(ref m_amaxDiModule);
        }


        #endregion

        #region Private Functions

        /********************
          *	Private functions
          *******************/

        void InitialPage(ref DiModule DiModule)
        {
            // Builds the column layout, the Modbus or EtherNet/IP address rows and the event
            // wiring, all from what the module reports it supports.
            int iCount, iRootCount;
            uint uiNumOfCh = DiModule.GetChannelCount();
            bool bEnable = false;

            // The counter caches are sized to the channel count so they can be indexed by channel
            // before the first refresh.
            m_uiCntStartupValue = new uint[uiNumOfCh];
            m_uiCntBoundary = new uint[uiNumOfCh];

            // FeatureNotSupported from the filter query raises ShowErrorMessage. It, like any other
            // failure, only leaves the filter marked as unsupported, and the rest of the page is
            // built.
            AmaxErr err = DiModule.GetFilterEnable(ref bEnable);
            if (err == AmaxErr.AmaxFunctionNotSupported)
            {
                string szErrStr = AmaxHelper.BuildErrorMessage("Initial DI Page", err);
                ShowMesageByMessageBox(true, "Error", szErrStr);
            }
            if (err == AmaxErr.AmaxSuccess)
            {
                m_isSupportFilter = true;
            }

            List<string> dioModeItem = new List<string>();
            // A successful DI mode read is what marks the module as having soft DI counters. Every
            // counter-related branch on this page keys off that flag.
            err = DiModule.GetDiMode(out m_diMode);

            if (err == AmaxErr.AmaxSuccess)
            {
                m_isSupportSoftDiCounter = true;
                // Offers every DiCounterMode name, using its Description attribute where one
                // exists. The combo index therefore matches the enum's declaration order, and that
                // order is the value later passed to SetDiChannelMode.
                foreach (string str in Enum.GetNames(typeof(DiCounterMode)))
                {
                    dioModeItem.Add(GetDescription((DiCounterMode)Enum.Parse(typeof(DiCounterMode), str)));
                }
            }
            else
            {
                m_isSupportSoftDiCounter = false;
                m_diMode = new byte[uiNumOfCh];
                // Without counters, the only choice offered is plain DI mode.
                dioModeItem.Add(GetDescription(DiCounterMode.DiMode));
            }

            // Channel 0 seeds the combo, so at least one channel is required. With zero channels
            // this indexes past the end.
            m_settingDiView.InitDiModeComboBox(dioModeItem.ToArray(), m_diMode[0]);
            m_settingDiView.UpdateDiModeView(m_diMode[0]);

            //update setting
            m_settingDiView.VisibleFilterSetting(m_isSupportFilter);
            m_settingDiView.VisableModuleSetting(m_isSupportFilter || m_isSupportSoftDiCounter);

            if (m_isSupportFilter)
            {
                string[] szaFilterTime;
                int[] iaFilterTimeValue;

                if (DiModule.GetFilterTimeEnum(out szaFilterTime, out iaFilterTimeValue))
                {
                    m_settingDiView.SetFilterTimeComboBox(szaFilterTime);
                }
            }

            // Handlers are attached once, here, so constructing this page a second time on the
            // same views would subscribe them twice.
            m_settingDiView.ApplyFilterSettingClick += new SettingAmaxDI.EventHandler_ApplyFilterSettingClick(settingDI_ApplySetFilterSettingClick);
            m_settingDiView.ApplyCntStartupAndBoundaryClick += new SettingAmaxDI.EventHandler_ApplyCntStartupAndBoundaryClick(settingDI_ApplyCntStartupAndBoundaryClick);
            m_settingDiView.ApplyDiModeClick += new SettingAmaxDI.EventHandler_ApplyDiMode(settingDI_ApplyDiModeClick);
            m_settingDiView.StartCountClick += new SettingAmaxDI.EventHandler_StartCountClick(settingDI_StartCountClick);
            m_settingDiView.ClearCountClick += new SettingAmaxDI.EventHandler_ClearCountClick(settingDI_ClearCountClick);
            m_infoDataView.CboTreeViewChInfo_SelectedIndexChanged += AmaxModuleInfoData_LvChInfo_SelectedIndexChanged;

            // Columns are numbered in the order they are added: Type 0, Value 1, and with counters
            // Mode 2 through LatchState 6.
            int idx = 0;

            ArrayList chinfoFields = new ArrayList();
            m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_TYPE, idx++);
            m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_VALUE, idx++);
            if (m_isSupportSoftDiCounter)
            {
                m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_MODE, idx++);
                m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_COUNTER_VALUE, idx++);
                m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_COUNTER_BOUNDARY, idx++);
                m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_FUNCTION_FLAG, idx++);
                m_fieldIndexMap.Add((int)FieldDefine.IDX_COLUMN_LATCH_STATE, idx++);
            }

            foreach (KeyValuePair<int, int> kvp in m_fieldIndexMap)
            {
                // This indexes the name map by the column index rather than the key. It yields the
                // right names only while each column index equals its FieldDefine value, which the
                // insertion order above keeps true.
                chinfoFields.Add(m_fieldNameMap[kvp.Value]);
            }
            string[] dataColumnNames = (string[])chinfoFields.ToArray(typeof(string));

            this.m_infoDataView.DataListTreeView.BeginUpdate();
            for (iCount = 0; iCount < DiModule.GetChannelCount(); iCount++)
            {
                this.m_infoDataView.InitColumnTreeViewNode("Ch" + iCount.ToString(), dataColumnNames);
            }

            // Sub-row 1 under each channel holds the type and value data. Address rows use other
            // sub-row indexes.
            iRootCount = 1;
            for (int i = 0; i < uiNumOfCh; i++)
            {
                this.m_infoDataView.UpdateColumnTreeViewNode(i, iRootCount, m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_TYPE], FunctionBitMap.DI.ToString());
            }

            // On an Adam5070 the address sub-rows come from Modbus tables: 4x registers go in
            // sub-row 2 and 0x coils in sub-row 3. Other devices get EtherNet/IP offsets, and only
            // when the mapping mode is 0.
            if (m_eCatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070)
            {
                List<SlaveModbusTable> lstModbusTable;
                m_eCatSys.GetModbusTable4x(out lstModbusTable);
                AddModbusAddressToColumnTree(lstModbusTable, 2, (int)uiNumOfCh);
                m_eCatSys.GetModbusTable0x(out lstModbusTable);
                AddModbusAddressToColumnTree(lstModbusTable, 3, (int)uiNumOfCh);

                if (m_isSupportSoftDiCounter)
                {
                    // Counter registers are written into sub-row 2 as well. For the counter
                    // columns they fill in the 4x addresses the earlier table did not cover.
                    m_eCatSys.GetModbusTableDiCounter4x(out lstModbusTable);
                    if (lstModbusTable != null && lstModbusTable.Count > 0)
                    {
                        AddModbusAddressToColumnTree(lstModbusTable, 2, (int)((DiModule)DiModule).GetChannelCount());
                    }
                }
            }
            else
            {
                int iMappingMode = 0;
                bool bRet = m_eCatSys.Amax5072GetMappingMode(ref iMappingMode);
                if (bRet && iMappingMode == 0)
                {
                    // In this mode the EtherNet/IP offset goes in sub-row 2.
                    iRootCount = 2;
                    //compute the offset 
                    EcatSubDevice Device = m_eCatSys.GetEcatSubDevice(m_slaveId);
                    int iOffsetoInput = 0;
                    // The input byte offset of this slave is the local input block plus the input
                    // PDO sizes of every slave before it. For example, a 4-byte local block
                    // followed by slaves of 2 and 6 bytes gives an offset of 12 for slave 2.
                    iOffsetoInput += System.Runtime.InteropServices.Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalInput));
                    for (int i = 0; i < m_slaveId; i++)
                    {
                        iOffsetoInput += m_eCatSys.GetEcatSubDevice(i).Pdo.GetInputSize();
                    }

                    for (int i = 0; i < DiModule.GetChannelCount(); i++)
                    {
                        foreach (KeyValuePair<int, int> kvp in m_fieldIndexMap)
                        {

                            // Only the Value column has a PDO entry named DI<n>. A channel without
                            // that entry keeps its cell empty.
                            if (m_fieldNameMap[kvp.Key] == "Value")
                            {
                                string szOdName = string.Format("DI{0}", i);
                                EcatOdEntry Od = Device.Pdo.GetInPdoOdEntry(szOdName);
                                if (Od != null)
                                {
                                    string ipOffset = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(iOffsetoInput, Od.BitOffs, Od.BitSize, Amax5072HelperFunc.EthernetIpInputTitle);
                                    m_infoDataView.UpdateColumnTreeViewNode(i, iRootCount, m_fieldIndexMap[kvp.Key], ipOffset);
                                }
                            }

                        }

                    }
                }
            }

            this.m_infoDataView.DataListTreeView.EndUpdate();
            this.m_infoDataView.AdjustListViewColumns();
            this.m_infoDataView.SetDockingModeFill();

        }

        /// <summary>
        /// In continuous mode, clearing writes 0 to the counter value. In other modes it clears
        /// flag bit 0x02, the bit GetDiFlagStatus reads as clrCtrl.
        /// </summary>
        void settingDI_ClearCountClick()
        {
            // Stops the periodic refresh while the device is being written. Every path below
            // reaches the re-enable at the end.
            if (SetTimerEnable != null) SetTimerEnable(false);
            bool bStatus = true;
            if (this.m_infoDataView.SelectedRootNodeIndex == -1)
            {
                this.ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bStatus = false;
            }
            if (bStatus)
            {
                AmaxErr err = AmaxErr.AmaxSuccess;
                int idxSel = this.m_infoDataView.SelectedRootNodeIndex;
                if (m_diMode[idxSel] == (int)DiCounterMode.CounterMode)
                {
                    err = m_amaxDiModule.SetDiCounterValue(idxSel, 0);
                }
                else
                {
                    int flag = 0x02;
                    err = m_amaxDiModule.ClearDiChannelFlag(idxSel, flag);
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    String szMsg = AmaxHelper.BuildErrorMessage("Clear", err);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }

            }

            if (SetTimerEnable != null) SetTimerEnable(true);
        }

        /// <summary>
        /// Starts or stops the counter of the selected channel only. No counter-support check is
        /// made here.
        /// </summary>
        void settingDI_StartCountClick(bool start)
        {
            if (SetTimerEnable != null) SetTimerEnable(false);

            bool bStatus = true;
            AmaxErr err = AmaxErr.AmaxSuccess;
            if (this.m_infoDataView.SelectedRootNodeIndex == -1)
            {
                this.ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bStatus = false;
            }
            if (bStatus)
            {
                err = m_amaxDiModule.SetDiCounterStart(this.m_infoDataView.SelectedRootNodeIndex, start);
                if (err == AmaxErr.AmaxSuccess)
                {
                    this.ShowMesageByMessageBox(false, "Information", "Counter " + (start ? "started" : "stopped") + " successfully!");

                }
                else
                {
                    String szMsg = AmaxHelper.BuildErrorMessage("Set counter " + (start ? "start" : "stop"), err);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }

            if (SetTimerEnable != null) SetTimerEnable(true);
        }

        /// <summary>
        /// selectedIndex is the combo position, taken as the DiCounterMode value. When i_bApplyAll
        /// is set, no channel selection is needed.
        /// </summary>
        void settingDI_ApplyDiModeClick(int selectedIndex, bool i_bApplyAll)   //DiMode  
        {
            // Returns before the timer is disabled, so nothing needs restoring on this path.
            if (!m_isSupportSoftDiCounter) return;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            AmaxErr err = AmaxErr.AmaxSuccess;

            if (SetTimerEnable != null) SetTimerEnable(false);

            bool bRet = true;
            int idxSel = this.m_infoDataView.SelectedRootNodeIndex;
            if (idxSel == -1 && !i_bApplyAll)
            {
                this.ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bRet = false;
            }
            if (selectedIndex == -1)   //do mode
            {
                this.ShowMesageByMessageBox(true, "Error", "Please select the DO mode first!");
                bRet = false;
            }

            if (bRet)
            {
                if (i_bApplyAll)
                {
                    err = m_amaxDiModule.SetDiChannelModeAllChannel((uint)selectedIndex);

                    if (err != AmaxErr.AmaxSuccess) bRet = false;
                }
                else
                {
                    err = m_amaxDiModule.SetDiChannelMode(idxSel, (uint)selectedIndex);

                    if (err != AmaxErr.AmaxSuccess) bRet = false;
                }

                if (bRet)
                {
                    // The mode is stored through the startup configuration file. After a
                    // successful store, the read-back waits one second, and the UI thread is
                    // blocked for that time.
                    err = m_amaxDiModule.CheckAndLoadDiConfigFile();
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        String szMsg = AmaxHelper.BuildErrorMessage("Writing DI mode settings to the startup configuration file", err);
                        ShowMesageByMessageBox(true, "Error", szMsg);
                        bRet = false;
                    }
                }

                if (bRet)
                {
                    RefreshDiMode();
                    // After an apply-all with nothing selected, channel 0's settings are shown.
                    if (idxSel == -1) idxSel = 0;
                    this.SettingAmaxDI_ReflashChannelSettings(this.m_amaxDiModule, this.m_settingDiView, idxSel);
                    this.ShowMesageByMessageBox(false, "Information", "DI mode settins applied successfully!");
                }
                else
                {
                    String szMsg = AmaxHelper.BuildErrorMessage("DI mode setting", err);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }

            }

            if (SetTimerEnable != null) SetTimerEnable(true);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Any indexing failure is swallowed, so an out-of-range channel leaves the view as it was.
        /// </summary>
        void SettingAmaxDI_ReflashChannelSettings(DiModule m_amaxDiModule, ISettingAmaxDI settingDiView, int idxSel)
        {
            try
            {

                settingDiView.UpdateDiModeView(m_diMode[idxSel]);
                settingDiView.RefreshDiMode(m_diMode[idxSel]);
                settingDiView.RefreshCNTBoundary(m_uiCntBoundary[idxSel]);
                settingDiView.RefreshCntStartupValue(m_uiCntStartupValue[idxSel]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The cached modes are replaced only on a successful read. On failure, the previous cache
        /// and column text stay.
        /// </summary>
        void RefreshDiMode()
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            byte[] diMod;
            err = m_amaxDiModule.GetDiMode(out diMod);
            if (err != AmaxErr.AmaxSuccess)
            {
                string szErrStr = AmaxHelper.BuildErrorMessage("DI mode setting", err);
                ShowMesageByMessageBox(true, "Error", szErrStr);
                return;
            }
            m_diMode = diMod;
            string[] arrDIMode = new string[m_diMode.Length];
            for (int i = 0; i < m_diMode.Length; i++)
            {
                arrDIMode[i] = GetDescription((DiCounterMode)m_diMode[i]);
            }
            this.m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_MODE], arrDIMode);
        }
        /// <summary>
        /// Falls back to the enum name when no Description attribute is present.
        /// </summary>
        private string GetDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? value.ToString() : attribute.Description;
        }

        void AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(int idxSel)
        {
            try
            {
                this.m_settingDiView.SetChannelTextBox(idxSel);
                this.SettingAmaxDi_ReflashSetting(this.m_amaxDiModule, this.m_settingDiView, idxSel);
            }
            catch (Exception ex)
            {
                this.ShowMesageByMessageBox(true, "Exception", ex.Message);
            }
        }

        /// <summary>
        /// Shows cached values only and makes no device call. The caches must be refreshed first,
        /// as TabSelectedIndexChanged does.
        /// </summary>
        void SettingAmaxDi_ReflashSetting(DiModule DiModule, ISettingAmaxDI settingDiView, int idxSel)
        {
            if (m_isSupportFilter)
            {
                settingDiView.RefreshFilterSetting(m_filterTime, m_filterEnable);
            }
            if (m_isSupportSoftDiCounter)
            {
                settingDiView.RefreshCntStartupValue(m_uiCntStartupValue[idxSel]);
                settingDiView.RefreshCNTBoundary(m_uiCntBoundary[idxSel]);
                settingDiView.RefreshDiMode(m_diMode[idxSel]);
                settingDiView.UpdateDiModeView(m_diMode[idxSel]);
            }
        }

        /// <summary>
        /// The startup value is parsed first. A bad startup string stops processing before the
        /// boundary is parsed. Convert.ToUInt32 rejects negatives and values above 4294967295 by
        /// throwing.
        /// </summary>
        void settingDI_ApplyCntStartupAndBoundaryClick(string i_szCounterBoundry, string i_szStartupVal, bool i_bApplyAll)
        {
            if (SetTimerEnable != null) SetTimerEnable(false);

            uint uiCntStartVal = 0;
            uint uiCntBoundryVal = 0;
            bool bRet = true;
            AmaxErr err = AmaxErr.AmaxSuccess;

            if (this.m_infoDataView.SelectedRootNodeIndex == -1 && !i_bApplyAll)
            {
                this.ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bRet = false;
            }
            else
            {
                bool bCATCH = false;
                try
                {
                    uiCntStartVal = Convert.ToUInt32(i_szStartupVal);
                }
                catch
                {
                    this.ShowMesageByMessageBox(true, "Error", "Invalid counter startup value!");
                    bRet = false;
                }
                if (bRet)
                {
                    try
                    {
                        uiCntBoundryVal = Convert.ToUInt32(i_szCounterBoundry);
                    }
                    catch
                    {
                        bCATCH = true;
                    }

                    if (bCATCH)
                    {
                        string szError = string.Format("Please check the configuration values for Counter Boundary. The upper limit for Channel 0 is {0}.", CounterBoundaryMax);
                        this.ShowMesageByMessageBox(true, "Error", szError);
                        bRet = false;
                    }
                }
            }


            if (bRet)
            {
                int iUtTotal = (int)m_amaxDiModule.GetChannelCount();
                // The boundary is written before the startup value. If the boundary write fails,
                // the startup value is not sent.
                if (i_bApplyAll)
                {
                    err = m_amaxDiModule.SetDiMaxCounterValueAllChannel(uiCntBoundryVal);
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        err = m_amaxDiModule.SetDiStartupCounterValueAllChannel(uiCntStartVal);
                    }
                }
                else
                {
                    err = m_amaxDiModule.SetDiMaxCounterValue(m_infoDataView.SelectedRootNodeIndex, uiCntBoundryVal);
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        err = m_amaxDiModule.SetDiStartupCounterValue(m_infoDataView.SelectedRootNodeIndex, uiCntStartVal);
                    }
                }

                if (bRet && err == AmaxErr.AmaxSuccess)
                {
                    err = m_amaxDiModule.CheckAndLoadDiConfigFile();
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        string szErrStr2 = AmaxHelper.BuildErrorMessage("Writing Counter Boundary and startup value settings to the startup configuration file", err);
                        ShowMesageByMessageBox(true, "Error", szErrStr2);
                        bRet = false;
                    }
                }


                // On success, the read-back from the device updates the columns. The view fields
                // are then set to the values the user entered.
                if (err == AmaxErr.AmaxSuccess)
                {
                    RefreshCntBoundarySetting();
                    m_settingDiView.RefreshCNTBoundary(uiCntBoundryVal);

                    RefreshCntStartupValues();
                    this.m_settingDiView.RefreshCntStartupValue(uiCntStartVal);
                    this.ShowMesageByMessageBox(false, "Information", "Counter Boundary and startup value settings applied successfully!");
                }
                else
                {
                    String szMsg = AmaxHelper.BuildErrorMessage("Set counter Boundary and startup value", err);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }

            if (SetTimerEnable != null) SetTimerEnable(true);
        }

        /// <summary>
        /// The device fills m_uiCntBoundary in place. Failures go to the status bar, and exceptions
        /// are swallowed so a periodic or tab refresh cannot throw.
        /// </summary>
        void RefreshCntBoundarySetting()
        {
            try
            {
                string[] szaJuTrap;

                uint uiNumOfCh = m_amaxDiModule.GetChannelCount();
                AmaxErr err = AmaxErr.AmaxSuccess;
                err = m_amaxDiModule.GetDiMaxCounterValueAllChannel(out m_uiCntBoundary);
                if (err == AmaxErr.AmaxSuccess)
                {
                    if (m_infoDataView == null) return;
                    szaJuTrap = new string[uiNumOfCh];
                    for (int idx = 0; idx < szaJuTrap.Length; idx++)
                    {
                        szaJuTrap[idx] = m_uiCntBoundary[idx].ToString();
                    }
                    this.m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_COUNTER_BOUNDARY], szaJuTrap);
                }
                else
                {
                    string szErrStr = AmaxHelper.BuildErrorMessage("Get CntBoundary setting", err);
                    this.AppendStatusBarMesage(szErrStr);
                }
            }
            catch { }
        }
        /// <summary>
        /// Startup values are written into the CounterValue column. RefreshData later overwrites
        /// that column with live counts.
        /// </summary>
        void RefreshCntStartupValues()
        {
            try
            {
                string[] szaStartValue;

                uint uiNumOfCh = m_amaxDiModule.GetChannelCount();
                if (m_amaxDiModule.GetDiStartupCounterValueAllChannel(out m_uiCntStartupValue) == AmaxErr.AmaxSuccess)
                {
                    if (m_infoDataView == null) return;
                    szaStartValue = new string[uiNumOfCh];
                    for (int idx = 0; idx < szaStartValue.Length; idx++)
                    {
                        szaStartValue[idx] = m_uiCntStartupValue[idx].ToString();
                    }
                    this.m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_COUNTER_VALUE], szaStartValue);
                }
                else
                {
                    this.AppendStatusBarMesage("GetCntValue Failed! ");
                }
            }
            catch { }
        }

        /// <summary>
        /// When several tables carry this slave id, the last one wins. With no match,
        /// ModbusInfoArray stays null and nothing is written.
        /// </summary>
        void AddModbusAddressToColumnTree(List<SlaveModbusTable> modbusTableList, int dataColumnIdx, int channelCnt)
        {
            SlaveModbusTable mapping = new SlaveModbusTable();
            foreach (SlaveModbusTable modbusTable in modbusTableList)
            {
                if (modbusTable.SubDeviceId == m_slaveId)
                {
                    mapping = modbusTable;
                }
            }
            if (mapping.ModbusInfoArray != null)
            {
                for (int i = 0; i < channelCnt; i++)
                {
                    foreach (KeyValuePair<int, int> kvp in m_fieldIndexMap)
                    {
                        string entryName;
                        if (m_fieldNameMap[kvp.Key] == "Value")
                        {
                            // Entry names follow DI<n> for the value and DI<n>_<FieldName> for the
                            // others, for example DI3_CounterBoundary.
                            entryName = string.Format("DI{0}", i);
                        }
                        else
                        {
                            entryName = string.Format("DI{0}_", i) + m_fieldNameMap[kvp.Key];
                        }

                        string modbusAddress = ModbusTableGenerator.GetModbusAddress(ref mapping, entryName);
                        m_infoDataView.UpdateColumnTreeViewNode(i, dataColumnIdx, m_fieldIndexMap[kvp.Key], modbusAddress);
                    }
                }
            }
        }


        void ShowMesageByMessageBox(bool isError, string title, string szMsg)
        {
            if (ShowErrorMessage != null)
                ShowErrorMessage(isError, title, szMsg);
        }
        public void AppendStatusBarMesage(string szMsg)
        {
            if (AppendErrorMessage != null)
                AppendErrorMessage(szMsg);
        }


        /// <summary>
        /// filterIdx indexes the tag list from GetFilterTimeEnum. The tag, not the index, is sent
        /// as the filter time. The time is written before the enable flag.
        /// </summary>
        void settingDI_ApplySetFilterSettingClick(bool i_bEnable, int filterIdx)
        {
            if (SetTimerEnable != null) SetTimerEnable(false);

            bool bSts = false;
            AmaxErr err = AmaxErr.AmaxCommandFailed;
            string[] tmpFilterTime;
            int[] tmpFilterTags;
            bSts = m_amaxDiModule.GetFilterTimeEnum(out tmpFilterTime, out tmpFilterTags);
            if (bSts)
            {
                err = this.m_amaxDiModule.SetFilterTime((ushort)tmpFilterTags[filterIdx]);

                if (err == AmaxErr.AmaxSuccess)
                    err = this.m_amaxDiModule.SetFilterEnable(i_bEnable);
            }

            if (bSts && err == AmaxErr.AmaxSuccess)
            {
                this.ShowMesageByMessageBox(false, "Information", "Set filter setting succeeded.");
                RefreshDiFilterSetting();
            }
            else
            {
                String szMsg = AmaxHelper.BuildErrorMessage("Set filter setting", err);
                ShowMesageByMessageBox(true, "Error", szMsg);
            }

            if (SetTimerEnable != null) SetTimerEnable(true);
        }

        /// <summary>
        /// The enable flag is read only if the time read succeeded.
        /// </summary>
        void RefreshDiFilterSetting()
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            err = m_amaxDiModule.GetFilterTime(ref m_filterTime);
            if (err == AmaxErr.AmaxSuccess)
            {
                err = m_amaxDiModule.GetFilterEnable(ref m_filterEnable);
            }

            if (err != AmaxErr.AmaxSuccess)
            {
                string szErrStr = AmaxHelper.BuildErrorMessage("Get Filter Setting", err);
                ShowMesageByMessageBox(true, "Error", szErrStr);
            }
        }

        #endregion

        #region Public Override Functions

        /********************
        *	Public functions
        *******************/
        public void TabSelectedIndexChanged()
        {
            // Refreshes the caches from the device before pushing them into the view.
            if (m_isSupportFilter)
            {
                RefreshDiFilterSetting();
            }
            if (m_isSupportSoftDiCounter)
            {
                RefreshCntStartupValues();
                RefreshCntBoundarySetting();
                RefreshDiMode();
            }
            // With no selection, channel 0 is selected. Otherwise the current channel's settings
            // are reshown directly.
            if (m_infoDataView.SelectedRootNodeIndex == -1)
            {
                m_infoDataView.SelectedRootNodeIndex = 0;
            }
            else
            {
                AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(m_infoDataView.SelectedRootNodeIndex);
            }
        }

        public event EventHandler_SetTimerEnable SetTimerEnable;
        public event EventHandler_AppendErrorMessage AppendErrorMessage;
        public event EventHandler_ShowErrorMessage ShowErrorMessage;

        /// <summary>
        /// Polled by the timer. Any exception and any failed read return false, after the value
        /// column may already have been updated.
        /// </summary>
        public bool RefreshData()
        {
            uint uiNumOfCh = 0;
            int iSelIdx = 0;
            int iCount;
            string[] ch;
            DiInputData[] diStatuses;
            byte[] bufDi;
            try
            {
                uiNumOfCh = m_amaxDiModule.GetChannelCount();
                // With nothing selected, channel 0 drives the status indicators.
                iSelIdx = (this.m_infoDataView.SelectedRootNodeIndex == -1) ? 0 : this.m_infoDataView.SelectedRootNodeIndex;

                if (!m_amaxDiModule.ReadInputData(out diStatuses))
                {
                    this.AppendStatusBarMesage("Read DI Data Error");
                    return false;
                }
                // Packs one bit per channel, 8 per byte. For example, 16 channels give 2 bytes,
                // and channel 9 sets bit 1 of byte 1. Fewer than 8 channels still get one byte.
                bufDi = new byte[diStatuses.Length / 8 == 0 ? 1 : diStatuses.Length / 8];
                int idx = 0;
                ch = new string[diStatuses.Length];
                for (iCount = 0; iCount < ch.Length; iCount++)
                {
                    ch[iCount] = diStatuses[iCount].diStatus.ToString();

                    if (iCount != 0 && (iCount % 8) == 0) idx++;
                    if (diStatuses[iCount].diStatus)
                        bufDi[idx] |= (byte)(1 << (iCount % 8));
                }
                this.m_settingDiView.SetDiStatus(diStatuses[iSelIdx].diStatus);

                this.m_infoDataView.DataListTreeView.BeginUpdate();
                int iRootCount = 1;
                for (int i = 0; i < uiNumOfCh; i++)
                    this.m_infoDataView.UpdateColumnTreeViewNodeMainData(i, iRootCount, m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_VALUE], ch[i].ToString());
                this.m_infoDataView.DataListTreeView.EndUpdate();

                if (m_isSupportSoftDiCounter)
                {
                    uint[] uiDiCnt = new uint[uiNumOfCh];

                    byte[] cFlag = null;
                    if (m_amaxDiModule.GetDiChannelFlag(out cFlag) != AmaxErr.AmaxSuccess)
                    {
                        this.AppendStatusBarMesage("Read DI Channel Flag Failed");
                        return false;
                    }

                    string[] szaFuncState = new string[uiNumOfCh];
                    string[] szaLatchState = new string[uiNumOfCh];
                    bool cntStart = false;
                    bool clrCtrl = false;
                    bool cntOvf = false;
                    bool diLatch = false;
                    for (int i = 0; i < uiNumOfCh; i++)
                    {
                        szaFuncState[i] = cFlag[i].ToString();
                        GetDiFlagStatus(cFlag[i], ref cntStart, ref clrCtrl, ref cntOvf, ref diLatch);
                        szaLatchState[i] = diLatch.ToString();
                        if (i == iSelIdx)
                        {
                            this.m_settingDiView.SetDiLatchStatus(diLatch);
                            // The start indicator is pushed only when the state changes, so a poll
                            // does not reset the control every tick.
                            if (m_bStartCount != cntStart)
                            {
                                m_bStartCount = cntStart;
                                this.m_settingDiView.SetCntStartStatus(m_bStartCount);
                            }
                        }
                    }

                    if (m_amaxDiModule.GetDiCounterValueAllChannel(out uiDiCnt) != AmaxErr.AmaxSuccess)
                    {
                        this.AppendStatusBarMesage("Read Counter Value Failed");
                        return false;
                    }

                    string[] szaCnt = new string[uiNumOfCh];
                    for (int i = 0; i < uiNumOfCh; i++)
                    {
                        szaCnt[i] = uiDiCnt[i].ToString();
                    }
                    this.m_infoDataView.DataListTreeView.BeginUpdate();
                    this.m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_COUNTER_VALUE], szaCnt);
                    this.m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_FUNCTION_FLAG], szaFuncState);
                    this.m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.IDX_COLUMN_LATCH_STATE], szaLatchState);
                    this.m_infoDataView.DataListTreeView.EndUpdate();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region Public Functions

        /********************
        *	Public functions
        *******************/

        public void GetDiFlagStatus(byte status,
            ref bool cntStart,
            ref bool clrCtrl,
            ref bool cntOvf,
            ref bool diLatch)
        {
            // Flag layout: bit0 counter started, bit1 clear control, bit2 overflow, bit3 latch.
            // FormDiFlagStatus builds the same layout in reverse.
            cntStart = ((status & 0x01) == 0x01);
            clrCtrl = ((status & 0x02) == 0x02);
            cntOvf = ((status & 0x04) == 0x04);
            diLatch = ((status & 0x08) == 0x08);
        }

        public byte FormDiFlagStatus(bool cntStart,
            bool clrCtrl,
            bool cntOvf,
            bool diLatch)
        {
            byte res = 0x00;

            if (cntStart) res |= 0x01;
            if (clrCtrl) res |= 0x02;
            if (cntOvf) res |= 0x04;
            if (diLatch) res |= 0x08;

            return res;
        }

        #endregion

        #region Configutation

        /// <summary>
        /// Reads fresh values from the device before copying them. Counter settings are included
        /// only on counter-capable modules, so CntSetting stays null otherwise.
        /// </summary>
        public bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig)
        {
            moduleIOConfig.IsDiModule = true;
            moduleIOConfig.Di = new AmaxLib.DI.DI();
            moduleIOConfig.Di.DiTotal = (int)m_amaxDiModule.GetChannelCount();
            if (m_isSupportFilter)
            {
                RefreshDiFilterSetting();
                moduleIOConfig.Di.DiFilterTime = m_filterTime;
                moduleIOConfig.Di.DiFilterEnable = m_filterEnable;
            }
            if (m_isSupportSoftDiCounter)
            {
                RefreshCntStartupValues();
                RefreshCntBoundarySetting();
                RefreshDiMode();
                moduleIOConfig.Di.CntSetting = new AmaxLib.DI.DiCntSetting[moduleIOConfig.Di.DiTotal];
                for (int i = 0; i < moduleIOConfig.Di.DiTotal; i++)
                {
                    moduleIOConfig.Di.CntSetting[i] = new AmaxLib.DI.DiCntSetting();
                    moduleIOConfig.Di.CntSetting[i].DiCntStartupValue = m_uiCntStartupValue[i];
                    moduleIOConfig.Di.CntSetting[i].DiCntBoundary = m_uiCntBoundary[i];
                    moduleIOConfig.Di.CntSetting[i].DiMode = m_diMode[i];
                }
            }

            return true;
        }

        /// <summary>
        /// Expects Di, and CntSetting with at least DiTotal entries when counters are supported.
        /// Filter failures are reported but do not stop the counter writes; any reported failure
        /// still makes the result false.
        /// </summary>
        public bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig)
        {
            UInt16 uiFilterTime = 0;
            bool bFilterSetting = false;
            AmaxErr err = AmaxErr.AmaxSuccess;
            String szMsg = "";

            uiFilterTime = moduleIOConfig.Di.DiFilterTime;
            bFilterSetting = moduleIOConfig.Di.DiFilterEnable;

            if (m_isSupportFilter)
            {
                if (err == AmaxErr.AmaxSuccess)
                {
                    err = m_amaxDiModule.SetFilterTime(uiFilterTime);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        szMsg = AmaxHelper.BuildErrorMessage("Set Filter Time", err);
                        this.AppendStatusBarMesage(szMsg);
                    }
                }
                if (err == AmaxErr.AmaxSuccess)
                {
                    err = m_amaxDiModule.SetFilterEnable(bFilterSetting);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        szMsg = AmaxHelper.BuildErrorMessage("Set Filter Enable Setting", err);
                        this.AppendStatusBarMesage(szMsg);
                    }
                }
            }

            if (m_isSupportSoftDiCounter)
            {
                uint[] uiaModeSetting = new uint[moduleIOConfig.Di.DiTotal];
                uint[] uiaMaxCounter = new uint[moduleIOConfig.Di.DiTotal];
                uint[] uiaStartupVal = new uint[moduleIOConfig.Di.DiTotal];

                // Each channel gets mode, then boundary, then startup value. The first failure
                // stops all remaining channels, and the configuration file is then not reloaded.
                for (int i = 0; i < moduleIOConfig.Di.DiTotal; i++)
                {
                    uiaModeSetting[i] = moduleIOConfig.Di.CntSetting[i].DiMode;
                    err = m_amaxDiModule.SetDiChannelMode(i, uiaModeSetting[i]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        szMsg = AmaxHelper.BuildErrorMessage("Set DI Mode", err);
                        this.AppendStatusBarMesage(szMsg);
                        break;
                    }
                    uiaMaxCounter[i] = moduleIOConfig.Di.CntSetting[i].DiCntBoundary;
                    err = m_amaxDiModule.SetDiMaxCounterValue(i, uiaMaxCounter[i]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        szMsg = AmaxHelper.BuildErrorMessage("Set Counter Boundary", err);
                        this.AppendStatusBarMesage(szMsg);
                        break;
                    }
                    uiaStartupVal[i] = moduleIOConfig.Di.CntSetting[i].DiCntStartupValue;
                    err = m_amaxDiModule.SetDiStartupCounterValue(i, uiaStartupVal[i]);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        szMsg = AmaxHelper.BuildErrorMessage("Set Counter Startup Value", err);
                        this.AppendStatusBarMesage(szMsg);
                        break;
                    }
                }

                if (err == AmaxErr.AmaxSuccess)
                {
                    // The one-second pause follows the reload whatever its result, and it blocks
                    // the caller.
                    err = m_amaxDiModule.CheckAndLoadDiConfigFile();
                    System.Threading.Thread.Sleep(1000);
                }
            }
            return err == AmaxErr.AmaxSuccess && szMsg == "";
        }

        /// <summary>
        /// Save and load are offered only when at least one configurable feature exists.
        /// </summary>
        public bool IsSupportLoadSaveConfig()
        {
            if (m_isSupportFilter || m_isSupportSoftDiCounter)
                return true;
            else
                return false;
        }
        #endregion
    }
}
