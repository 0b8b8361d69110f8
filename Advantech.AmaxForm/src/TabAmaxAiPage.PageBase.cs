/*
 * Public side of the analog-input page: it ties one EtherCAT slave's AI module to a channel tree
 * view and a settings view. It caches per-channel range codes, burnout settings and module-wide
 * sample rate and wind-flow state in fields, and writes live readings into the tree. Construction
 * runs InitialPage, which probes what the module supports and builds the columns. After that,
 * TabSelectedIndexChanged reloads the caches when the tab is shown and RefreshData pushes new
 * readings. GetConfigFromDevice and SetConfigToDevice move the same settings between the device
 * and a ModuleIOConfig. Data-column positions are looked up in m_fieldIndexMap, because the set of
 * columns depends on whether burnout is supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Protocol;
using Advantech.AmaxLib.Utility;
using Advantech.IOUserCtl;
using Newtonsoft.Json;

// Token: 0x02000006 RID: 6
namespace Advantech.AmaxForm
{
    // Token: 0x0200000B RID: 11
    internal partial class TabAmaxAiPage : TabAmaxPageBase
    {
        // Token: 0x060000A9 RID: 169 RVA: 0x00005118 File Offset: 0x00003318
        public TabAmaxAiPage(ref EcatSystem EcatSystem, int slaveId, IAmaxModuleInfoData infoDataView, ISettingAmaxAI settingAiView)
        {
            // Both views must be assigned before InitialPage runs, because it fills their combo
            // boxes, subscribes to their events and builds the tree columns.
            this.m_eCatSys = EcatSystem;
            this.m_slaveId = slaveId;
            // Looks up the AI function of this slave on the shared EtherCAT system; every later
            // device call on this page goes through this module object.
            this.m_amaxAiModule = (AiModule)this.m_eCatSys.GetModule(this.m_slaveId, FunctionBitMap.AI);
            this.m_infoDataView = infoDataView;
            this.m_settingAiView = settingAiView;
            
            // Probes capabilities and allocates the per-channel caches (m_usRanges, and the
            // burnout arrays only when burnout is supported), so it must finish before any refresh
            // method is used.
            this.InitialPage(this.m_amaxAiModule);
        }

        /// <summary>
        /// Stores the polling timer that settingAI_TrendLogClick stops, lends to the wave-scan
        /// dialog and restarts, so this must be called before the trend log button is used.
        /// </summary>
        public void SetTrendLogTimer(Timer timer)
        {
            this.m_timer = timer;
        }

        // Token: 0x060000ED RID: 237 RVA: 0x00008A54 File Offset: 0x00006C54
        public void RefreshRanges()
        {
            // Exceptions are swallowed so that a refresh on a half-built page does nothing instead
            // of failing.
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                int channelNum = (int)this.m_amaxAiModule.GetChannelCount();

                // Reads each channel's range code into the cache in place and stops at the first
                // failed read, so a failure leaves the later entries holding their previous
                // values.
                for (int i = 0; i < channelNum; i++)
                {
                    ret = this.m_amaxAiModule.GetRange(i, ref this.m_usRanges[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                }
                // Range names are rebuilt only when every read succeeded; otherwise the error is
                // shown and the column keeps its old text.
                if (ret == AmaxErr.AmaxSuccess)
                {
                    string[] strArr = new string[channelNum];
                    for (int i = 0; i < strArr.Length; i++)
                    {
                        // Converts a numeric range code into the text shown in the Range column.
                        this.m_amaxAiModule.GetRangeName(this.m_usRanges[i], ref strArr[i]);
                    }

                    // The cache is refreshed even without a view, so GetConfigFromDevice can still
                    // export current ranges.
                    if (this.m_infoDataView == null)
                    {
                        return;
                    }

                    // The Range column's position differs with burnout support (3 without, 8
                    // with), so it is looked up through the map.
                    this.m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[IDX_COLUMN_RANGE], strArr);
                    
                }
                else
                {
                    var errMsg = AmaxHelper.BuildErrorMessage("Get Value Range", ret);
                    ShowMesageByMessageBox(true, "Error", errMsg);
                }
            }
            catch
            {

            }
        }

        // Token: 0x060000F2 RID: 242 RVA: 0x00008C44 File Offset: 0x00006E44
        public void TabSelectedIndexChanged()
        {
            // Reloads device state into the caches each time the tab is shown, because another tab
            // or an external tool may have changed the module.
            this.RefreshRanges();
            if (this.m_isSupportBurnout)
            {
                this.RefreshAiBurnoutSetting();
            }
            if (this.m_isSupportSampleRate)
            {
                this.RefreshAiSamplingRate();
            }

            // Pushes the cached sample rate and a fresh wind-flow read into the module-setting
            // controls.
            this.SettingAmaxAI_ReflashModuleSettings(this.m_amaxAiModule, this.m_settingAiView);
                      
            // When no channel is selected yet, channel 0 is selected. Otherwise the settings panel
            // is refreshed for the channel already selected, because the cached values behind it
            // have just been reloaded.
            if (this.m_infoDataView.SelectedRootNodeIndex == -1)
            {
                this.m_infoDataView.SelectedRootNodeIndex = 0;
            }
            else
            {
                this.AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(this.m_infoDataView.SelectedRootNodeIndex);
            }
        }

        // Token: 0x060000F3 RID: 243 RVA: 0x00008CC8 File Offset: 0x00006EC8
        public bool RefreshData()
        {
            // Stays 0 if GetChannelCount throws, in which case the catch returns false.
            uint num = 0U;
            try
            {
                num = this.m_amaxAiModule.GetChannelCount();
                string[] displayArr;
                string[] rawArr;
                string[] burnoutStatusArr;
                string[] underRangeArr;
                string[] overRangeArr;
                double[] plotDataArray;

                AiInputData[] channelInput;
                // A failed input read returns false and leaves the previous values in the tree.
                if (!m_amaxAiModule.ReadInputData(out channelInput))
                {
                    return false;
                }

                displayArr = new string[num];
                rawArr = new string[num];
                plotDataArray = new double[num];

                for (int i = 0; i < num; i++)
                {
                    // Raw counts are shown as four-digit upper-case hex, for example 419 becomes
                    // "01A3".
                    rawArr[i] = channelInput[i].rawData.ToString("X04");
                    // The decimal format depends on the channel's cached range code, so
                    // RefreshRanges must have filled m_usRanges before readings are shown.
                    displayArr[i] = channelInput[i].scaledData.ToString(AmaxHelper.GetValueFormatByRange(m_usRanges[i]));
                    plotDataArray[i] = channelInput[i].scaledData;
                }

                // frmWaveScan is set only while the trend-log dialog is open, so the plot receives
                // the same scaled values as the tree only during that time.
                if (frmWaveScan != null)
                {
                    frmWaveScan.RefreshWaveScanGraph(plotDataArray);
                }

                burnoutStatusArr = new string[num];
                underRangeArr = new string[num];
                overRangeArr = new string[num];
                // The burnout arrays stay filled with nulls when burnout is unsupported, but they
                // are never written to the tree in that case.
                if (m_isSupportBurnout)
                {
                    for (int i = 0; i < burnoutStatusArr.Length; i++)
                    {
                        burnoutStatusArr[i] = channelInput[i].burnoutStatus.ToString();
                        underRangeArr[i] = channelInput[i].burnoutUnderRange.ToString();
                        overRangeArr[i] = channelInput[i].burnoutOverRange.ToString();
                    }
                }

                // BeginUpdate and EndUpdate batch the per-cell updates, so the tree redraws once
                // per refresh instead of once per cell.
                m_infoDataView.DataListTreeView.BeginUpdate();
                
                // Readings go into the node's column 1; InitialPage uses columns 2 and 3 of the
                // same node for Modbus or EtherNet/IP addresses.
                var columeIndex = 1;
                for (var i = 0; i < num; i++)
                {
                    m_infoDataView.UpdateColumnTreeViewNodeMainData(i, columeIndex, m_fieldIndexMap[IDX_COLUMN_SCALE_VALUE], displayArr[i]);
                    m_infoDataView.UpdateColumnTreeViewNode(i, columeIndex, m_fieldIndexMap[IDX_COLUMN_RAW_VALUE], rawArr[i]);
                    
                    if (m_isSupportBurnout)
                    {
                        m_infoDataView.UpdateColumnTreeViewNode(i, columeIndex, m_fieldIndexMap[IDX_COLUMN_BURNOUT_STATUS], burnoutStatusArr[i]);
                        m_infoDataView.UpdateColumnTreeViewNode(i, columeIndex, m_fieldIndexMap[IDX_COLUMN_UNDER_RANGE], underRangeArr[i]);
                        m_infoDataView.UpdateColumnTreeViewNode(i, columeIndex, m_fieldIndexMap[IDX_COLUMN_OVER_RANGE], overRangeArr[i]);
                    }
                }
                m_infoDataView.DataListTreeView.EndUpdate();

                return true;
            }
            catch { return false; }
        }

        // Token: 0x060000F7 RID: 247 RVA: 0x00008E64 File Offset: 0x00007064
        public bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig)
        {
            // Marks the config as AI and replaces any existing AI section with a new one built
            // from the module.
            moduleIOConfig.IsAiModule = true;
            moduleIOConfig.Ai = new AI();

            moduleIOConfig.Ai.AiTotal = (int)this.m_amaxAiModule.GetChannelCount();

            // Range and burnout caches are re-read from the device before being copied, so the
            // exported values match the hardware at this moment.
            this.RefreshRanges();
            if (this.m_isSupportBurnout)
            {
                this.RefreshAiBurnoutSetting();
            }

            this.SettingAmaxAI_ReflashModuleSettings(this.m_amaxAiModule, this.m_settingAiView);

            // The sample rate comes from the cached field, last set by InitialPage or
            // RefreshAiSamplingRate, and is not re-read here. Wind flow was just re-read by
            // SettingAmaxAI_ReflashModuleSettings when supported.
            moduleIOConfig.Ai.SampleRateValue = (ushort)m_iSampleRate;
            moduleIOConfig.Ai.EnableWindFlow = m_bWindFlowEnable;

            // One status entry per channel, indexed by channel number, carrying the range code
            // and, when supported, the burnout mode and enable flag.
            moduleIOConfig.Ai.ChannelStatus = new AiChannelStatus[moduleIOConfig.Ai.AiTotal];
            for (int j = 0; j < moduleIOConfig.Ai.AiTotal; j++)
            {
                moduleIOConfig.Ai.ChannelStatus[j] = new AiChannelStatus();
                moduleIOConfig.Ai.ChannelStatus[j].ChannelNum = j;
                moduleIOConfig.Ai.ChannelStatus[j].RangeCode = (int)this.m_usRanges[j];
                
                if (this.m_isSupportBurnout)
                {
                    moduleIOConfig.Ai.ChannelStatus[j].BurnoutMode = (int)this.m_iBurnoutMode[j];
                    moduleIOConfig.Ai.ChannelStatus[j].EnableBurnout = this.m_bBurnoutEnable[j];
                }
            }
            return true;
        }

        // Token: 0x060000F8 RID: 248 RVA: 0x00008FE4 File Offset: 0x000071E4
        public bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig)
        {
            // Device errors go to the status bar through AppendStatusBarMesage, not into the
            // return value; ret is not changed anywhere below.
            bool ret = true;
            int[] usRanges;
            bool[] bBurnoutEnable;
            int[] iBurnoutMode;
            ushort sampleRateValue = 0;
            bool enableWindFlow = false;
            AmaxErr amaxErr = AmaxErr.AmaxSuccess;
            string errMsg = "";

            if (ret == true)
            {
                sampleRateValue = moduleIOConfig.Ai.SampleRateValue;
                enableWindFlow = moduleIOConfig.Ai.EnableWindFlow;
                
                // Copies the per-channel values out of the config first. The AiTotal value stored
                // in the config sets the loop count, so a config from a module with more channels
                // than this one can reach channels the module does not have.
                usRanges = new int[moduleIOConfig.Ai.AiTotal];
                bBurnoutEnable = new bool[moduleIOConfig.Ai.AiTotal];
                iBurnoutMode = new int[moduleIOConfig.Ai.AiTotal];

                for (int i = 0; i < moduleIOConfig.Ai.AiTotal; i++)
                {
                    usRanges[i] = moduleIOConfig.Ai.ChannelStatus[i].RangeCode;
                    bBurnoutEnable[i] = moduleIOConfig.Ai.ChannelStatus[i].EnableBurnout;
                    iBurnoutMode[i] = moduleIOConfig.Ai.ChannelStatus[i].BurnoutMode;
                }


                // Ranges are written first, channel by channel, stopping at the first failure.
                for (int i = 0; i < moduleIOConfig.Ai.AiTotal; i++)
                {
                    amaxErr = this.m_amaxAiModule.SetRange((int)i, usRanges[i]);
                    if (amaxErr != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                }
                // Each later stage runs only while amaxErr is still success, so the first failed
                // stage skips every stage after it and only that stage's error is reported.
                if (amaxErr != AmaxErr.AmaxSuccess)
                {
                    errMsg = AmaxHelper.BuildErrorMessage("Set Range", amaxErr);
                    this.AppendStatusBarMesage(errMsg);
                }

                // Burnout mode is written before the burnout enable flag, and only on modules
                // where burnout was detected at construction.
                if (this.m_isSupportBurnout)
                {
                    if (amaxErr == AmaxErr.AmaxSuccess)
                    {
                        for (int i = 0; i < moduleIOConfig.Ai.AiTotal; i++)
                        {
                            amaxErr = this.m_amaxAiModule.SetBurnoutReact(i, iBurnoutMode[i]);
                            if (amaxErr != AmaxErr.AmaxSuccess)
                            {
                                break;
                            }
                        }
                        if (amaxErr != AmaxErr.AmaxSuccess)
                        {
                            errMsg = AmaxHelper.BuildErrorMessage("Set Burnout Mode", amaxErr);
                            this.AppendStatusBarMesage(errMsg);
                        }
                    }
                    // The enable flags are written only if the mode writes succeeded, because
                    // amaxErr carries over from the previous stage.
                    if (amaxErr == AmaxErr.AmaxSuccess)
                    {
                        for (int i = 0; i < moduleIOConfig.Ai.AiTotal; i++)
                        {
                            amaxErr = this.m_amaxAiModule.SetBurnOutEnable(i, bBurnoutEnable[i]);
                            if (amaxErr != AmaxErr.AmaxSuccess)
                            {
                                break;
                            }
                        }
                        if (amaxErr != AmaxErr.AmaxSuccess)
                        {
                            errMsg = AmaxHelper.BuildErrorMessage("Set Burnout Mode Enable Setting", amaxErr);
                            this.AppendStatusBarMesage(errMsg);
                        }
                    }
                }

                // Sample rate and wind flow are module-wide single writes, each skipped when
                // unsupported or when an earlier stage failed.
                if (this.m_isSupportSampleRate)
                {
                    if (amaxErr == AmaxErr.AmaxSuccess)
                    {
                        amaxErr = this.m_amaxAiModule.SetSamplingRate(sampleRateValue);
                        if (amaxErr != AmaxErr.AmaxSuccess)
                        {
                            errMsg = AmaxHelper.BuildErrorMessage("Set Sampling Rage", amaxErr);
                            this.AppendStatusBarMesage(errMsg);
                        }
                    }
                }

                if (this.m_isSupportWindFlow)
                {
                    if (amaxErr == AmaxErr.AmaxSuccess)
                    {
                        amaxErr = this.m_amaxAiModule.SetWindFlowEnable(enableWindFlow);
                        if (amaxErr != AmaxErr.AmaxSuccess)
                        {
                            errMsg = AmaxHelper.BuildErrorMessage("Set WindFlow Enable Setting", amaxErr);
                            this.AppendStatusBarMesage(errMsg);
                        }
                    }
                }

            }
            // The caches are not updated here; they are reloaded by the next RefreshRanges,
            // RefreshAiBurnoutSetting or tab switch.
            return ret;
        }

        // Token: 0x060000F9 RID: 249 RVA: 0x00007D8F File Offset: 0x00005F8F
        public bool IsSupportLoadSaveConfig()
        {
            // Load and save of configuration is offered for every AI page.
            return true;
        }

        // Token: 0x1400000E RID: 14
        // (add) Token: 0x060000A4 RID: 164 RVA: 0x00005054 File Offset: 0x00003254
        // (remove) Token: 0x060000A5 RID: 165 RVA: 0x0000508C File Offset: 0x0000328C
        public event EventHandler_SetTimerEnable SetTimerEnable;

        // Token: 0x1400000F RID: 15
        // (add) Token: 0x060000A6 RID: 166 RVA: 0x000050C4 File Offset: 0x000032C4
        // (remove) Token: 0x060000A7 RID: 167 RVA: 0x000050FC File Offset: 0x000032FC
        public event EventHandler_AppendErrorMessage AppendErrorMessage;

        // Token: 0x14000010 RID: 16
        // (add) Token: 0x060000A8 RID: 168 RVA: 0x000054B0 File Offset: 0x000036B0
        // (remove) Token: 0x060000BB RID: 187 RVA: 0x000074F8 File Offset: 0x000056F8
        public event EventHandler_ShowErrorMessage ShowErrorMessage;

        // Token: 0x0400017B RID: 379
        public static int IDX_COLUMN_TYPE = 0;
        /// <summary>
        /// Logical column ids used as keys of m_fieldIndexMap and m_fieldNameMap; they are not
        /// screen positions, which are assigned in InitialPage.
        /// </summary>
        public static int IDX_COLUMN_SCALE_VALUE = 1;
        public static int IDX_COLUMN_RAW_VALUE = 2;
        public static int IDX_COLUMN_BURNOUT_STATUS = 3;
        public static int IDX_COLUMN_UNDER_RANGE = 4;
        public static int IDX_COLUMN_OVER_RANGE = 5;
        public static int IDX_COLUMN_RANGE = 6;
        public static int IDX_COLUMN_BURNOUT_ENABLE = 7;
        public static int IDX_COLUMN_BURNOUT_MODE = 8;
        /// <summary>
        /// Count of logical column ids defined above (0 to 8).
        /// </summary>
        public static int NUM_DATACOLUMN = 9;

        // Token: 0x0400017E RID: 382
        private EcatSystem m_eCatSys;

        // Token: 0x04000187 RID: 391
        private int m_slaveId;

        // Token: 0x04000188 RID: 392
        private int[] m_usRanges;

        // Token: 0x04000189 RID: 393
        private bool[] m_bBurnoutEnable;

        // Token: 0x0400018A RID: 394
        private int[] m_iBurnoutMode;

        // Token: 0x0400018B RID: 395
        private ushort m_iSampleRate;

        // Token: 0x0400018C RID: 396
        private bool m_bWindFlowEnable;

        // Token: 0x0400018D RID: 397
        private bool m_isSupportBurnout;

        // Token: 0x0400018E RID: 398
        private bool m_isSupportSampleRate;

        // Token: 0x0400018F RID: 399
        private bool m_isSupportWindFlow;
        /// <summary>
        /// Set when the module accepts a single module-wide CJC offset. InitialPage sets at most
        /// one of these two flags, and the per-channel form is checked first.
        /// </summary>
        private bool m_isSupprtCjcCalibration;
        /// <summary>
        /// Set when the module accepts per-channel CJC offsets, in which case the calibration
        /// dialog offers a channel list.
        /// </summary>
        private bool m_isSupprtCjcCalibrationByChannel;

        // Token: 0x04000190 RID: 400
        private Dictionary<int, int> m_fieldIndexMap = new Dictionary<int, int>();
        /// <summary>
        /// Column names for each logical id. They serve as tree headers and also as suffixes of the
        /// "AI{n}_" keys used to look up Modbus and PDO addresses, so changing a name changes the
        /// address lookup.
        /// </summary>
        private Dictionary<int, string> m_fieldNameMap = new Dictionary<int, string>()
        {
            { IDX_COLUMN_TYPE, "Type" },
            { IDX_COLUMN_SCALE_VALUE, "Scale" },
            { IDX_COLUMN_RAW_VALUE, "Raw" },
            { IDX_COLUMN_BURNOUT_STATUS, "BurnOut" },
            { IDX_COLUMN_UNDER_RANGE, "UnderRange" },
            { IDX_COLUMN_OVER_RANGE, "OverRange" },
            { IDX_COLUMN_RANGE, "Range" },
            { IDX_COLUMN_BURNOUT_ENABLE, "Burnout Detect Enabled" },
            { IDX_COLUMN_BURNOUT_MODE, "Burnout Detect Mode" }
        };

        // Token: 0x04000191 RID: 401
        private Timer m_timer;

        // Token: 0x04000192 RID: 402
        private AiModule m_amaxAiModule;

        // Token: 0x04000193 RID: 403
        private AdamForm.FormWaveScan frmWaveScan;

        // Token: 0x04000194 RID: 404
        private IAmaxModuleInfoData m_infoDataView;

        // Token: 0x04000195 RID: 405
        private ISettingAmaxAI m_settingAiView;
    }
}
