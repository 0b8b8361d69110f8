/*
 * Builds and drives the analog-input page. InitialPage probes which optional functions (CJC
 * offset, burnout, sample rate, wind flow) the module answers. It shows only the matching controls
 * and columns, and fills the address column with Modbus addresses on one device type or
 * EtherNet/IP PDO offsets on the others. Each settings-view button handler pauses polling through
 * SetTimerEnable, writes to the module, reports through ShowErrorMessage, re-reads the affected
 * cache and resumes polling. The Reflash helpers copy cached values into the settings view as
 * combo-box indexes, and the two common helpers forward messages to the event subscribers.
 */
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Protocol;
using Advantech.AmaxLib.Utility;
using Advantech.IOUserCtl;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

// Token: 0x02000006 RID: 6
namespace Advantech.AmaxForm
{
    internal partial class TabAmaxAiPage : TabAmaxPageBase
    {
        // Token: 0x060000AD RID: 173 RVA: 0x00006870 File Offset: 0x00004A70
        private void InitialPage(AiModule AiModule)
        {
            // Per-channel caches are sized from the module's channel count here; the burnout
            // arrays are allocated further down only when that function is present.
            uint channelCount = AiModule.GetChannelCount();
            m_usRanges = new int[(int)channelCount];

            // The range list fills the combo box in the module's order, so a combo index later
            // maps directly to _ulArr[index]. CJC support is probed only when this list is
            // available.
            if (AiModule.GetRangeEnum(out string[] displayStrArray, out int[] valueArray))
            {
                m_settingAiView.SetRangeComboBox(displayStrArray);
                var _cjcOffset = 0;
                // Per-channel CJC is probed on channel 0 first; only if that fails is the
                // module-wide offset tried. A module answering both is treated as per-channel
                // only.
                if (AiModule.GetChannelCjcOffset(0, ref _cjcOffset) == AmaxErr.AmaxSuccess)
                {
                    m_isSupprtCjcCalibrationByChannel = true;
                }
                else if (AiModule.GetCjcOffset(ref _cjcOffset) == AmaxErr.AmaxSuccess)
                {
                    m_isSupprtCjcCalibration = true;
                }
            }

            bool _burnoutEnable = false;
            // Burnout support is detected by reading channel 0's enable flag. Success means
            // supported, AmaxInvalidParameter aborts page setup, and any other error means
            // unsupported.
            AmaxErr ret = AiModule.GetBurnOutEnable(0, ref _burnoutEnable);
            if (ret == AmaxErr.AmaxInvalidParameter)
            {
                var errMsg = AmaxHelper.BuildErrorMessage("Initial AI Page,GetBurnOutEnable", ret);
                ShowMesageByMessageBox(true, "Error", errMsg);
                // Returning here skips event wiring and column setup, so the page stays without
                // columns or button handlers.
                return;
            }
            else if (ret == AmaxErr.AmaxSuccess)
            {
                //Support get/set burnout API

                m_isSupportBurnout = true;
                // Allocated only in this branch, which is why every use of these arrays is guarded
                // by m_isSupportBurnout.
                m_bBurnoutEnable = new bool[(int)channelCount];
                m_iBurnoutMode = new int[(int)channelCount];
                if (AiModule.GetBurnOutReactEnum(out displayStrArray, out valueArray))
                {
                    m_settingAiView.SetBurnoutDetectModeComboBox(displayStrArray);
                }
            }

            // The probe also stores the current rate in m_iSampleRate, which is the value
            // GetConfigFromDevice exports until the next RefreshAiSamplingRate.
            ret = AiModule.GetSamplingRate(ref m_iSampleRate);
            if (ret == AmaxErr.AmaxInvalidParameter)
            {
                var errMsg = AmaxHelper.BuildErrorMessage("Initial AI Page", ret);
                ShowMesageByMessageBox(true, "Error", errMsg);
                return;
            }
            else if (ret == AmaxErr.AmaxSuccess)
            {
                m_isSupportSampleRate = true;
                if (AiModule.GetSamplingRateEnum(out displayStrArray, out valueArray))
                {
                    m_settingAiView.SetSampleRateComboBox(displayStrArray);
                }
            }

            // Same three-way probe for wind flow; success also caches the current state in
            // m_bWindFlowEnable.
            ret = AiModule.GetWindFlowEnable(ref m_bWindFlowEnable);
            if (ret == AmaxErr.AmaxInvalidParameter)
            {
                var errMsg = AmaxHelper.BuildErrorMessage("Initial AI Page", ret);
                ShowMesageByMessageBox(true, "Error", errMsg);
                return;
            }
            else if (ret == AmaxErr.AmaxSuccess)
            {
                m_isSupportWindFlow = true;
            }

            m_settingAiView.VisibleWaveScan(true);
            
            // Handlers are wired once per page instance; each one pauses polling around its own
            // device access.
            m_settingAiView.ApplySetRangeClick += settingAI_ApplySetRangeClick;
            m_settingAiView.ApplySampleRateClick += settingAI_ApplySampleRateClick;
            m_settingAiView.ApplyUnderWindFlowClick += settingAI_ApplyUnderWindFlowClick;
            m_settingAiView.ApplyBurnoutDetectClick += settingAI_ApplyBurnoutFcnClick;
            m_settingAiView.TrendLogClick += settingAI_TrendLogClick;
            m_settingAiView.ApplySetCjcCalibrationClick += settingAI_ApplySetCjcCalibrationClick;

            m_settingAiView.VisibleBurnoutSetting(m_isSupportBurnout);
            // The CJC button is shown for either flavour of CJC support; the dialog itself chooses
            // module-wide or per-channel.
            m_settingAiView.VisibleCjcCalibration(m_isSupprtCjcCalibration || m_isSupprtCjcCalibrationByChannel);
            m_settingAiView.VisibleSampleRateSetting(m_isSupportSampleRate);
            m_settingAiView.VisibleWindFlowSetting(m_isSupportWindFlow);
            //Module Setting
            m_settingAiView.IsModuleSettingSectionShown(m_isSupportWindFlow || m_isSupportSampleRate);

            //Initial TreeListView
            m_infoDataView.CboTreeViewChInfo_SelectedIndexChanged += AmaxModuleInfoData_LvChInfo_SelectedIndexChanged;
            // Positions are handed out in insertion order. Without burnout this gives Type 0,
            // Scale 1, Raw 2, Range 3; with burnout, Range moves to 8 after BurnOut 3, UnderRange
            // 4, OverRange 5, Burnout Detect Enabled 6 and Burnout Detect Mode 7.
            int dataColumnIdx = 0;
            ArrayList _dataColumnStrList = new ArrayList();
            m_fieldIndexMap.Add(IDX_COLUMN_TYPE, dataColumnIdx++);
            m_fieldIndexMap.Add(IDX_COLUMN_SCALE_VALUE, dataColumnIdx++);
            m_fieldIndexMap.Add(IDX_COLUMN_RAW_VALUE, dataColumnIdx++);
            if (m_isSupportBurnout)
            {
                m_fieldIndexMap.Add(IDX_COLUMN_BURNOUT_STATUS, dataColumnIdx++);
                m_fieldIndexMap.Add(IDX_COLUMN_UNDER_RANGE, dataColumnIdx++);
                m_fieldIndexMap.Add(IDX_COLUMN_OVER_RANGE, dataColumnIdx++);
                m_fieldIndexMap.Add(IDX_COLUMN_BURNOUT_ENABLE, dataColumnIdx++);
                m_fieldIndexMap.Add(IDX_COLUMN_BURNOUT_MODE, dataColumnIdx++);
            }
            m_fieldIndexMap.Add(IDX_COLUMN_RANGE, dataColumnIdx++);

            // Headers are taken in the map's enumeration order so each header lines up with the
            // position stored for it.
            foreach (var keyPair in m_fieldIndexMap)
            {
                _dataColumnStrList.Add(m_fieldNameMap[keyPair.Key]);
            }
            int i = 0;
            string[] _dataColumnStrArray = (string[])_dataColumnStrList.ToArray(typeof(string));
            m_infoDataView.DataListTreeView.BeginUpdate();
            // One root node per channel, named "Ch0", "Ch1" and so on; the node index later equals
            // the channel number used by the update and selection calls.
            for (i = 0; i < AiModule.GetChannelCount(); i++)
            {
                m_infoDataView.InitColumnTreeViewNode("Ch" + i, _dataColumnStrArray);
            }

            //Add MappingType Colume Value
            var OneRowAiType = FunctionBitMap.AI;
            // Column 1 of each field row holds values; the Type row gets the text of
            // FunctionBitMap.AI there.
            int ColumeIndex = 1;
            for(int j=0; j < channelCount; j++)
            {
                m_infoDataView.UpdateColumnTreeViewNode(j, ColumeIndex, m_fieldIndexMap[IDX_COLUMN_TYPE], (OneRowAiType).ToString());
            }
            //Ethernet/IP Channel
            if (m_eCatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070) //Modbus
            {
                // Holding-register (4x) addresses go into node column 2 and coil (0x) addresses
                // into column 3.
                m_eCatSys.GetModbusTable4x(out List<SlaveModbusTable> modbusTabel4xList);
                AddModbusAddressToColumnTree(modbusTabel4xList, 2, (int)channelCount);

                m_eCatSys.GetModbusTable0x(out List<SlaveModbusTable> modbusTabel0xList);
                AddModbusAddressToColumnTree(modbusTabel0xList, 3, (int)channelCount);
            }
            else
            {
                int mappingMode = 0;
                // EtherNet/IP offsets are filled only when the mapping mode can be read and equals
                // 0; any other mode leaves the address columns empty.
                if (m_eCatSys.Amax5072GetMappingMode(ref mappingMode))
                {                    
                    if (mappingMode == 0)
                    {
                        ColumeIndex = 2;
                        string recordKeyHeader = "AI{0}_";
                        EcatSubDevice ecatSubDevice = m_eCatSys.GetEcatSubDevice(m_slaveId);
                        int addrOffset_14Eh = 0;
                        // The input base offset is the size of the local input block plus the
                        // input PDO sizes of every sub-device before this slave. For example, with
                        // a 10-byte local block and slaves 0 and 1 carrying 4 and 6 bytes, slave 2
                        // starts at 20.
                        addrOffset_14Eh += Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalInput));
                        for (int i2 = 0; i2 < m_slaveId; i2++)
                        {
                            addrOffset_14Eh += m_eCatSys.GetEcatSubDevice(i2).Pdo.GetInputSize();
                        }

                        int addrOffset_166h = 0;
                        // Output offsets are built the same way from the local output block and
                        // the output PDO sizes of earlier sub-devices.
                        addrOffset_166h += Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalOutput));
                        for (int i3 = 0; i3 < m_slaveId; i3++)
                        {
                            addrOffset_166h += m_eCatSys.GetEcatSubDevice(i3).Pdo.GetOutputSize();
                        }

                        for (int i1 = 0; i1 < channelCount; i1++)
                        {
                            foreach (var keyPair in m_fieldIndexMap)
                            {
                                // Keys look like "AI0_Scale" or "AI3_Range"; the field name must
                                // match the PDO entry name exactly or no address is shown for that
                                // cell.
                                var recordKey = string.Format(recordKeyHeader, i1) + m_fieldNameMap[keyPair.Key];
                                // Input PDOs are searched first. Only when the key is not an input
                                // entry is it looked up among outputs, which use the output base
                                // and title.
                                var obitEntry = ecatSubDevice.Pdo.GetInPdoOdEntry(recordKey);
                                if (obitEntry != null)
                                {
                                    var bitOffset = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(
                                        addrOffset_14Eh,
                                        obitEntry.BitOffs,
                                        obitEntry.BitSize,
                                        Amax5072HelperFunc.EthernetIpInputTitle);

                                    m_infoDataView.UpdateColumnTreeViewNode(i1, ColumeIndex, m_fieldIndexMap[keyPair.Key], bitOffset);
                                }
                                else
                                {
                                    obitEntry = ecatSubDevice.Pdo.GetOutPdoOdEntry(recordKey);
                                    if (obitEntry != null)
                                    {
                                        var bitOffset = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(
                                            addrOffset_166h,
                                            obitEntry.BitOffs,
                                            obitEntry.BitSize,
                                            Amax5072HelperFunc.EthernetIpOutputTitle);

                                        m_infoDataView.UpdateColumnTreeViewNode(i1, ColumeIndex, m_fieldIndexMap[keyPair.Key], bitOffset);
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
            // Closes the batch opened before the channel nodes were created, then sizes the
            // columns to their content.
            m_infoDataView.DataListTreeView.EndUpdate();

            m_infoDataView.AdjustListViewColumns();
            m_infoDataView.SetDockingModeFill();

        }

        // Token: 0x060000AE RID: 174 RVA: 0x00006F3C File Offset: 0x0000513C
        private bool ApplyCjcCalibrationSetting(int channel, int cjcOffset, ref int cjcOffsetReadBack)
        {
            bool result = false;
            var ret = AmaxErr.AmaxCommandFailed;
            // Channel -1 selects the module-wide offset; any other value addresses that channel's
            // offset.
            if (channel == -1)
            {
                ret = m_amaxAiModule.SetCjcOffset(cjcOffset);
            }
            else
            {
                ret = m_amaxAiModule.SetChannelCjcOffset(channel, cjcOffset);
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                ShowMesageByMessageBox(false, "Information", "Set CJC offset done!");
                // The offset is read back after a successful write so the dialog shows what the
                // module holds. If the read-back fails, the written value is reported instead.
                if (channel == -1)
                {
                    ret = m_amaxAiModule.GetCjcOffset(ref cjcOffsetReadBack);
                }
                else
                {
                    ret = m_amaxAiModule.GetChannelCjcOffset(channel, ref cjcOffsetReadBack);
                }

                if (ret != AmaxErr.AmaxSuccess)
                {
                    cjcOffsetReadBack = cjcOffset;
                }
                // True means only that the write succeeded; the read-back outcome does not change
                // it.
                result = true;
            }
            else
            {
                var errMsg = AmaxHelper.BuildErrorMessage("Set CJC offset", ret);
                ShowMesageByMessageBox(true, "Error", errMsg);
                result = false;
            }
            return result;
        }

        // Token: 0x060000AF RID: 175 RVA: 0x00006FA0 File Offset: 0x000051A0
        private bool GetCjcCalibrationSetting(int channel, ref int cjcOffsetReadBack)
        {
            bool result = false;
            var ret = AmaxErr.AmaxCommandFailed;
            // Returns true only when the read succeeded; on failure the caller's cjcOffsetReadBack
            // is whatever the module call left in it.
            if (channel == -1)
            {
                ret = m_amaxAiModule.GetCjcOffset(ref cjcOffsetReadBack);
            }
            else
            {
                ret = m_amaxAiModule.GetChannelCjcOffset(channel, ref cjcOffsetReadBack);
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                result = true;
            }
            return result;
        }

        // Token: 0x060000B0 RID: 176 RVA: 0x00006FD8 File Offset: 0x000051D8
        private void settingAI_ApplySetCjcCalibrationClick()
        {
            // Polling is paused while the modal dialog talks to the module and resumed after it
            // closes.
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }
            DeviceInfo _info = default(DeviceInfo);
            m_eCatSys.GetDeviceInfo(m_slaveId, ref _info);

            string title = _info.ProductType + " CJC calibration";
            FormAmaxCJCCalibration formAmaxCJCCalibration;
            // The per-channel form receives channel labels "0" to count-1; the module-wide form
            // gets none and is expected to use channel -1.
            if (m_isSupprtCjcCalibrationByChannel == true)
            {
                List<string> channelIndexStringList = new List<string>();
                for (var i = 0; i < m_amaxAiModule.GetChannelCount(); i++)
                {
                    channelIndexStringList.Add(i.ToString());
                }
                formAmaxCJCCalibration = new FormAmaxCJCCalibration(title, channelIndexStringList);
            }
            else
            {
                formAmaxCJCCalibration = new FormAmaxCJCCalibration(title);
            }

            // The dialog reaches the module only through these two callbacks, so the page stays
            // the single place that calls the CJC API.
            formAmaxCJCCalibration.ApplyCJCSetting += ApplyCjcCalibrationSetting;
            formAmaxCJCCalibration.GetCJCSetting += GetCjcCalibrationSetting;
            formAmaxCJCCalibration.ShowDialog();
            formAmaxCJCCalibration.Dispose();
            formAmaxCJCCalibration = null;

            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }

        // Token: 0x060000B1 RID: 177 RVA: 0x00007074 File Offset: 0x00005274
        private void AddModbusAddressToColumnTree(List<SlaveModbusTable> modbusTableList, int dataColumnIdx, int channelCnt)
        {
            string recordKeyHeader = "AI{0}_";

            SlaveModbusTable slaveModbusTable = new SlaveModbusTable();
            // Scans all tables and keeps the last one whose SubDeviceId matches this slave. When
            // none matches, the placeholder created above is kept and the ModbusInfoArray check
            // decides whether anything is written.
            foreach (var item in modbusTableList)
            {
                if (item.SubDeviceId == m_slaveId)
                {
                    slaveModbusTable = item;
                }
            }

            if (slaveModbusTable.ModbusInfoArray != null)
            {
                {
                    for (int i = 0; i < channelCnt; i++)
                    {
                        foreach (var keyPair in m_fieldIndexMap)
                        {
                            // The address is found by the same "AI{n}_" + field-name key used for
                            // PDO entries, one cell per field row of each channel.
                            var modbusAddress = ModbusTableGenerator.GetModbusAddress(ref slaveModbusTable, string.Format(recordKeyHeader, i) + m_fieldNameMap[keyPair.Key]);
                            m_infoDataView.UpdateColumnTreeViewNode(i, dataColumnIdx, m_fieldIndexMap[keyPair.Key], modbusAddress);
                        }
                    }
                }
            }
        }

        // Token: 0x060000B2 RID: 178 RVA: 0x000070B4 File Offset: 0x000052B4
        private void AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(int idxSel)
        {
            try
            {
                // Runs on selection changes and from TabSelectedIndexChanged. Exceptions, for
                // example from a channel index outside the caches, are shown in a message box
                // instead of escaping the event.
                SettingAmaxAI_ReflashChannelSettings(m_amaxAiModule, m_settingAiView, idxSel);
            }
            catch (Exception ex)
            {
                ShowMesageByMessageBox(true, "Exception", ex.Message);
            }
        }


        // Token: 0x060000B7 RID: 183 RVA: 0x00007130 File Offset: 0x00005330
        private void settingAI_ApplyUnderWindFlowClick(bool bEnable)
        {
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }
            AmaxErr ret = AmaxErr.AmaxSuccess;
            // Writes straight to the module without touching m_bWindFlowEnable; the cache is
            // re-read by SettingAmaxAI_ReflashModuleSettings.
            ret = m_amaxAiModule.SetWindFlowEnable(bEnable);
            if (ret == AmaxErr.AmaxSuccess)
            {
                ShowMesageByMessageBox(false, "Information", "Set under wind flow done!");
            }
            else
            {
                string errMsg = AmaxHelper.BuildErrorMessage("Set under wind flow", ret);
                ShowMesageByMessageBox(true, "Error", errMsg);
            }
            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }

        // Token: 0x060000B8 RID: 184 RVA: 0x00007190 File Offset: 0x00005390
        private void settingAI_ApplySampleRateClick(int sampleRateIdx)
        {
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }
            AmaxErr ret = AmaxErr.AmaxCommandFailed;

            string[] strArr;
            int[] ulArr;
            // The combo index is mapped to a rate value through the same enumeration that filled
            // the combo. If the list cannot be read, ret stays AmaxCommandFailed and the error
            // branch runs.
            bool isOk = m_amaxAiModule.GetSamplingRateEnum(out strArr, out ulArr);
            if (isOk)
            {
                ret = m_amaxAiModule.SetSamplingRate((ushort)ulArr[sampleRateIdx]);
            }
            if (isOk && ret == AmaxErr.AmaxSuccess)
            {
                ShowMesageByMessageBox(false, "Information", "Set sampling rate done!");
                // Re-reads the rate so m_iSampleRate and later exports hold what the module
                // accepted.
                RefreshAiSamplingRate();
            }
            else
            {
                string errMsg = AmaxHelper.BuildErrorMessage("Set sampling rate", ret);
                ShowMesageByMessageBox(true, "Error", errMsg);
            }
            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }

        // Token: 0x060000B9 RID: 185 RVA: 0x0000722C File Offset: 0x0000542C
        private void settingAI_ApplyBurnoutFcnClick(bool bApplyAll, bool bEnable, int burnoutModeIdx)
        {
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }

            AmaxErr ret = AmaxErr.AmaxSuccess;
            string[] strArr;
            int[] valueArray;

            // Apply-all walks every channel, writing the enable flag and then the mode, and stops
            // at the first failure, so earlier channels keep the new settings and later ones the
            // old.
            if (bApplyAll)
            {
                uint channelNum = m_amaxAiModule.GetChannelCount();
                for (int i = 0; i < channelNum; i++)
                {
                    ret = m_amaxAiModule.SetBurnOutEnable(i, bEnable);
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                    m_amaxAiModule.GetBurnOutReactEnum(out strArr, out valueArray);
                    // The mode combo index is translated to the module's value through the
                    // burnout-react list, as in the range handler.
                    ret = m_amaxAiModule.SetBurnoutReact(i, valueArray[burnoutModeIdx]);
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Uses the channel selected in the tree; this branch has no check for -1.
                var channelIndex = m_infoDataView.SelectedRootNodeIndex;

                ret = m_amaxAiModule.SetBurnOutEnable(channelIndex, bEnable);
                if (ret == AmaxErr.AmaxSuccess)
                {
                    m_amaxAiModule.GetBurnOutReactEnum(out strArr, out valueArray);
                    ret = m_amaxAiModule.SetBurnoutReact(channelIndex, valueArray[burnoutModeIdx]);
                }
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                ShowMesageByMessageBox(false, "Information", "Set burnout enable function done!");
                // Reloads both burnout caches and columns from the device so the tree shows what
                // was actually stored.
                RefreshAiBurnoutSetting();
            }
            else
            {
                ShowMesageByMessageBox(true, "Error", "Set burnout enable function failed!");
            }
            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }

        // Token: 0x060000BA RID: 186 RVA: 0x00007330 File Offset: 0x00005530
        private void settingAI_TrendLogClick()
        {
            // Stops the timer directly instead of raising SetTimerEnable, because the wave-scan
            // dialog is handed this same timer.
            m_timer.Enabled = false;
            int channelCount = (int)m_amaxAiModule.GetChannelCount();
            float[] hiLimit = new float[channelCount];
            float[] lowLimit = new float[channelCount];
            string[] unit = new string[channelCount];
            bool[] bScale = new bool[channelCount];
            for (int idx = 0; idx < channelCount; idx++)
            {
                // The plot scale for each channel comes from its current range limits and unit;
                // every channel is plotted scaled.
                m_amaxAiModule.GetRangeHighLow(idx, ref hiLimit[idx], ref lowLimit[idx], ref unit[idx]);
                bScale[idx] = true;
            }
            
            if (frmWaveScan != null)
            {
                frmWaveScan = null;
            }

            // The interval is saved so it can be restored after the dialog, whatever interval the
            // dialog leaves on the shared timer.
            var timerInterval = m_timer.Interval;
            frmWaveScan = new Advantech.AdamForm.FormWaveScan(m_amaxAiModule.GetModuleName(), ref m_timer,
                ref bScale, channelCount, ref hiLimit, ref lowLimit, ref unit, 1000);
            // frmWaveScan stays set while the modal dialog is open, which lets RefreshData feed it
            // readings; clearing it afterwards stops that.
            frmWaveScan.ShowDialog();
            frmWaveScan.Dispose();
            frmWaveScan = null;
            m_timer.Interval = timerInterval;
            // Polling is re-enabled after the dialog whether or not the timer was running before.
            m_timer.Enabled = true;
        }


        // Token: 0x060000BC RID: 188 RVA: 0x000074AC File Offset: 0x000056AC
        private void RefreshAiSamplingRate()
        {
            // Reads the rate straight into the cache; on failure the cache keeps whatever the call
            // left and an error is shown.
            AmaxErr ret = m_amaxAiModule.GetSamplingRate(ref m_iSampleRate);
            if (ret != AmaxErr.AmaxSuccess)
            {
                string errMsg = AmaxHelper.BuildErrorMessage("Get Sampling Rate", ret);
                ShowMesageByMessageBox(true, "Error", errMsg);
            }
        }

        // Token: 0x060000BD RID: 189 RVA: 0x000074DC File Offset: 0x000056DC
        private void RefreshAiBurnoutSetting()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                int channelNum = (int)m_amaxAiModule.GetChannelCount();

                // Enable flag and mode are read per channel into the caches, stopping at the first
                // failure, so a partial failure leaves the later channels' cached values as they
                // were.
                for (int i = 0; i < channelNum; i++)
                {
                    ret = m_amaxAiModule.GetBurnOutEnable(i, ref m_bBurnoutEnable[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                    ret = m_amaxAiModule.GetBurnoutReact(i, ref m_iBurnoutMode[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        break;
                    }
                }
                if (ret == AmaxErr.AmaxSuccess)
                {
                    string[] burnoutDetectAry = new string[channelNum];
                    string[] burnoutModeAry = new string[channelNum];

                    m_amaxAiModule.GetBurnOutReactEnum(out string[] displayStrArray, out int[] valueArray);
                    for (int i = 0; i < burnoutModeAry.Length; i++)
                    {
                        burnoutDetectAry[i] = m_bBurnoutEnable[i].ToString();
                        // Mode values are turned into display names through the burnout-react
                        // list. An unknown value, such as 2 when the list holds only 0 and 1, is
                        // reported and shown as the first name.
                        int _idx = Array.IndexOf(valueArray, m_iBurnoutMode[i]);
                        if (_idx == -1)
                        {
                            ShowMesageByMessageBox(true, "Error", "The value of GetBurnoutReact is incorrect");
                            _idx = 0;
                        }
                        burnoutModeAry[i] = displayStrArray[_idx];
                    }

                    // Without a view the caches are still updated; only the column update is
                    // skipped.
                    if (m_infoDataView == null)
                    {
                        return;
                    }

                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[IDX_COLUMN_BURNOUT_ENABLE], burnoutDetectAry);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[IDX_COLUMN_BURNOUT_MODE], burnoutModeAry);
                }
                else
                {
                    var errMsg = AmaxHelper.BuildErrorMessage("Get BurnOut Setting", ret);
                    ShowMesageByMessageBox(true, "Error", errMsg);
                }
            }
            catch	/*Do nothing when UI uninitialized*/ { }
            return;
        }

        // Token: 0x060000BE RID: 190 RVA: 0x00007620 File Offset: 0x00005820
        private void settingAI_ApplySetRangeClick(ref ComboBox i_cbxRange, bool i_bApplyAll)
        {
            if (SetTimerEnable != null)
            {
                SetTimerEnable(false);
            }

            bool bOk = true;

            // A single-channel apply needs a selected channel; apply-all works without one.
            if (m_infoDataView.SelectedRootNodeIndex == -1 && !i_bApplyAll)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bOk = false;
            }

            if (bOk)
            {
                // Edits go into a copy of the cached codes, so a failed write leaves m_usRanges
                // unchanged; on success RefreshRanges reloads the cache from the device.
                int[] backupValueArr = new int[m_usRanges.Length];
                Array.Copy(m_usRanges, 0, backupValueArr, 0, m_usRanges.Length);

                m_amaxAiModule.GetRangeEnum(out string[] _strArr, out int[] _ulArr);
                AmaxErr ret = AmaxErr.AmaxSuccess;
                if (i_bApplyAll)
                {
                    for (int i = 0; i < backupValueArr.Length; i++)
                    {
                        // The combo index is turned into a range code by the list that filled the
                        // combo in InitialPage. The same code goes to every channel, stopping at
                        // the first rejected write.
                        backupValueArr[i] = _ulArr[i_cbxRange.SelectedIndex];
                        ret = m_amaxAiModule.SetRange(i, backupValueArr[i]);
                        if (ret != AmaxErr.AmaxSuccess)
                        {
                            bOk = false;
                            break;
                        }
                    }
                }
                else
                {
                    var idx = m_infoDataView.SelectedRootNodeIndex;
                    backupValueArr[idx] = _ulArr[i_cbxRange.SelectedIndex];
                    ret = m_amaxAiModule.SetRange(idx, backupValueArr[idx]);
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        bOk = false;
                    }
                }

                if (bOk)
                {
                    // Re-reads every channel's range so the Range column and the value formats in
                    // RefreshData follow the new settings.
                    RefreshRanges();
                }
                else
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Set ranges", ret);
                    ShowMesageByMessageBox(true, "Error", errMsg);
                }
            }
            if (SetTimerEnable != null)
            {
                SetTimerEnable(true);
            }
        }

        // Token: 0x060000BF RID: 191 RVA: 0x000077C4 File Offset: 0x000059C4
        private void SettingAmaxAI_ReflashChannelSettings(AiModule AiModule, ISettingAmaxAI settingAI, int channel)
        {
            AiModule.GetRangeEnum(out string[] _strArr, out int[] _ulArr);
            // Cached codes are turned back into combo indexes; a code missing from the list gives
            // -1.
            int _rangeIdx = Array.IndexOf(_ulArr, m_usRanges[channel]);

            bool burnoutDetect = false;
            int burnoutMode = 0;
            // Stays -1 when burnout is unsupported, together with burnoutDetect false.
            int burnoutModeIdx = -1;

            if(m_isSupportBurnout)
            {
                burnoutDetect = m_bBurnoutEnable[channel];
                burnoutMode = m_iBurnoutMode[channel];
                AiModule.GetBurnOutReactEnum(out _strArr, out _ulArr);
                burnoutModeIdx = Array.IndexOf(_ulArr, burnoutMode);
            }

            settingAI.SetChannelInfo(_rangeIdx, burnoutDetect, burnoutModeIdx);
        }

        // Token: 0x060000C2 RID: 194 RVA: 0x0000794C File Offset: 0x00005B4C
        private void SettingAmaxAI_ReflashModuleSettings(AiModule AiModule, ISettingAmaxAI settingAI)
        {
            //Module Setting
            if (m_isSupportSampleRate)
            {
                AiModule.GetSamplingRateEnum(out string[] _strArr, out int[] _ulArr);
                // The sample-rate combo is set from the cached rate, not from a fresh read.
                int sampleRateIdx = Array.IndexOf(_ulArr, (int)m_iSampleRate);
                settingAI.RefreshSampleRate(sampleRateIdx);
            }

            if (m_isSupportWindFlow)
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                // Wind flow is re-read from the device each time and cached; on a failed read the
                // control is left unchanged.
                ret = AiModule.GetWindFlowEnable(ref m_bWindFlowEnable);
                if (ret == AmaxErr.AmaxSuccess)
                {
                    settingAI.RefreshWindFlowEnable(m_bWindFlowEnable);
                }
                else
                {
                    var errMsg = AmaxHelper.BuildErrorMessage("Get Wind Flow Setting", ret);
                    ShowMesageByMessageBox(true, "Error", errMsg);
                    return;
                }
            }
        }

        #region  Common Functions
        // Token: 0x060000CC RID: 204 RVA: 0x00007DC4 File Offset: 0x00005FC4
        private void AppendStatusBarMesage(string szMsg)
        {
            // Without a subscriber the message is dropped.
            if (AppendErrorMessage != null)
            {
                AppendErrorMessage(szMsg);
            }
        }

        // Token: 0x060000CD RID: 205 RVA: 0x00007DDE File Offset: 0x00005FDE
        private void ShowMesageByMessageBox(bool isError, string title, string szMsg)
        {
            // Without a subscriber nothing is shown, so information and error messages both
            // disappear silently.
            if (ShowErrorMessage != null)
            {
                ShowErrorMessage(isError, title, szMsg);
            }
        }
        #endregion
    }
}
