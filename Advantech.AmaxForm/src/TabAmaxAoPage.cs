/*
 * Builds and drives the configuration page for one analog-output slave. It reads channel data and
 * settings through an AoModule and shows them in a per-channel tree view, while a settings panel
 * raises apply events that write ranges, output values, safety values, slew rates and below-4mA
 * output back to the module. The constructor resolves the module and calls InitialPage, which
 * sizes the per-channel caches, hooks the panel events and lays out tree rows through
 * m_fieldIndexMap. The Refresh methods reread the device into those caches and the tree, and the
 * per-channel panel reads only the caches, so a refresh must run before the panel is redrawn.
 * GetConfigFromDevice and SetConfigToDevice copy the same settings to and from a ModuleIOConfig
 * for load and save.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Advantech.IOUserCtl;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Protocol;
using Advantech.AmaxLib.Modules;
using Newtonsoft.Json;


namespace Advantech.AmaxForm
{
    /// <summary>
    /// Amax AO module configuration page.
    /// </summary>
    internal class TabAmaxAoPage : TabAmaxPageBase
    {
        /// <summary>
        /// Shared system object; it supplies the module handles, the Modbus tables, the mapping
        /// mode and the sub-device PDO sizes used to lay out the tree.
        /// </summary>
        private EcatSystem m_eCatSys;
        /// <summary>
        /// Position of this slave among the sub-devices; it picks the module, the Modbus table
        /// entry, and how many earlier sub-devices' PDO sizes are summed into the offsets.
        /// </summary>
        private int m_slaveId;
        /// <summary>
        /// Cached range code per channel, indexed by channel number. RefreshRanges fills it in
        /// place, and display formats for scaled, output and safety values are chosen from it.
        /// </summary>
        private int[] m_iRanges;
        /// <summary>
        /// AO interface of the slave, cast from the module returned by GetModule; every read and
        /// write on this page goes through it.
        /// </summary>
        private AoModule m_amaxAoModule;
        private GeneralModule m_amaxGeneralModule;
        /// <summary>
        /// Safety and below-4mA caches are replaced as whole arrays by their Refresh methods, and
        /// only after every channel was read without error.
        /// </summary>
        private bool[] m_bIsEnableSafetyFcn;
        private double[] m_fSafetyValue;
        private bool[] m_bIsEnableOutUnder4mA;
        private float[] m_fOutUnder4mAValue;
        /// <summary>
        /// Slew-rate caches are written in place by RefreshSlewRate, so a failure partway through
        /// leaves the earlier channels already updated.
        /// </summary>
        private bool[] m_bIsEnableSlewRate;
        private int[] m_iAOSlewRates;
        /// <summary>
        /// Set only when the probe in InitialPage succeeds; it decides whether the two below-4mA
        /// rows exist and whether RefreshOutUnder4mASetting does any work.
        /// </summary>
        private bool m_isSupportOutUnder4mA;
        private IAmaxModuleInfoData m_infoDataView;
        private ISettingAmaxAO m_settingAoView;

        /// <summary>
        /// Identifies each kind of per-channel row in the tree. The numeric enum value is the key
        /// for both maps below, not the row position.
        /// </summary>
        private enum FieldDefine
        {
           TYPE,
           RAW_VALUE,
           SCALE_VALUE,
           OUTPUT_VALUE,
           BURNOUT,
           RANGE,
           SAFETYVALUE_ENABLE,
           SAFETYVALUE,
           GETSLEWRATE_ENABLE,
           GETSLEWRATE,
           OUT_VALUE_UNDER_4MA_ENABLE,
           OUT_VALUE_UNDER_4MA,
           NUM_DATACOLUMN,
        }

        /// <summary>
        /// Maps a FieldDefine value to its row position under each channel node, counting from 0 in
        /// the order InitialPage adds entries. With below-4mA support, TYPE is 0, GETSLEWRATE is 9,
        /// and the two below-4mA rows are 10 and 11; without it there are only ten rows.
        /// </summary>
        private Dictionary<int, int> m_fieldIndexMap = new Dictionary<int, int>();

        /// <summary>
        /// Row label for each field. The same text is also the suffix of the lookup keys for Modbus
        /// addresses and PDO entries, so renaming a label changes which address is found.
        /// </summary>
        private Dictionary<int, string> m_fieldNameMap = new Dictionary<int, string>() {
            {(int)FieldDefine.TYPE          , "Type" },
            {(int)FieldDefine.RAW_VALUE     , "ReadBack" },
            {(int)FieldDefine.SCALE_VALUE   , "ReadBack_Scale" },
            {(int)FieldDefine.OUTPUT_VALUE  , "Output" },
            {(int)FieldDefine.BURNOUT       , "BurnOut" },
            {(int)FieldDefine.RANGE         , "Range" },
            {(int)FieldDefine.SAFETYVALUE_ENABLE ,"Safety Value Enable"},
            {(int)FieldDefine.SAFETYVALUE     ,"Safety Value"},
            {(int)FieldDefine.GETSLEWRATE_ENABLE ,"Slew Rate Enable"},
            {(int)FieldDefine.GETSLEWRATE ,"Slew Rate"},
            {(int)FieldDefine.OUT_VALUE_UNDER_4MA_ENABLE ,"EnOutputCurrentUnder4mA"},
            {(int)FieldDefine.OUT_VALUE_UNDER_4MA ,"OutputCurrentUnder4mA"}
        };

        /// <summary>
        /// Raised with false before and with true after the device writes in the output, range and
        /// slew-rate handlers; a new exit path in those handlers must also raise it with true.
        /// </summary>
        public event EventHandler_SetTimerEnable SetTimerEnable;
        public event EventHandler_AppendErrorMessage AppendErrorMessage;
        public event EventHandler_ShowErrorMessage ShowErrorMessage;

        #region Private function.
        /// <summary>
        /// Runs once from the constructor. It sizes the per-channel caches, fills the range and
        /// slew-rate combo boxes, probes below-4mA support, hooks the panel and tree events, builds
        /// the row layout, writes the Type row, and then fills address rows from either Modbus
        /// tables or EtherNet/IP offsets.
        /// </summary>
        private void InitialPage(ref AoModule AoModule)
        {
            int i;
            // Every cache array is sized from this count, so channel indices used later must stay
            // below it.
            uint uiNumChannel = AoModule.GetChannelCount();
            m_iRanges = new int[uiNumChannel];
            m_bIsEnableSlewRate = new bool[uiNumChannel];
            m_iAOSlewRates = new int[uiNumChannel];
            m_bIsEnableSafetyFcn = new bool[uiNumChannel];
            m_fSafetyValue = new double[uiNumChannel];
            m_fOutUnder4mAValue = new float[uiNumChannel];
            m_bIsEnableOutUnder4mA = new bool[uiNumChannel];
            
            int[] rawValues;
            string[] rangeNames;
            // The names and the raw values come back as parallel arrays. Only the names go to the
            // combo box, so a combo index later selects the raw value at the same position.
            if (AoModule.GetRangeEnum(out rangeNames, out rawValues) == true)
                m_settingAoView.SetRangeComboBox(rangeNames);

            if (AoModule.GetSlewRateEnum(out rangeNames, out rawValues) == true)
                m_settingAoView.SetSlewRateComboBox(rangeNames);

            // Dummy target for the probe below; only the returned error code is used.
            float fNothing = 0;
            // Probe channel 0 to see whether the module supports the below-4mA output. AmaxBurnout
            // aborts the whole setup and leaves the handlers unhooked and the field map empty.
            // Success turns the feature on. Any other error leaves it off and hides nothing.
            AmaxErr err = (AoModule.GetOutUnder4mAValue(0, ref fNothing));
            if (err == AmaxErr.AmaxBurnout)
            {
                string strMsg = AmaxHelper.BuildErrorMessage("Initial AO Page,GetOutUnder4mAValue", err);
                ShowMesageByMessageBox(true, "Error", strMsg);
                return;
            }
            else if(err ==AmaxErr.AmaxSuccess)
            {
                m_isSupportOutUnder4mA = true;
                m_settingAoView.VisibleOutputUnder4mASetting(m_isSupportOutUnder4mA);
            }
            
            // Field rows are added in a fixed order so that positions count up from 0. The
            // below-4mA rows are appended last and only when supported, so the ten common rows
            // keep the same positions either way.
            string[] rangeStrings = new string[uiNumChannel];
            string[] slewRateStrings = new string[uiNumChannel];

            m_settingAoView.ApplySetOutputClick +=
                new SettingAmaxAO.EventHandler_ApplySetOutputClick(settingAO_ApplySetOutputClick);

            m_settingAoView.ApplySetRangeClick +=
                new SettingAmaxAO.EventHandler_ApplySetRangeClick(settingAO_ApplySetRangeClick);

            m_settingAoView.ApplySetAsSafetyClick +=
                new SettingAmaxAO.EventHandler_ApplySetAsSafetyClick(settingAO_ApplySetAsSafetyClick);

            m_settingAoView.ApplySafetySettingClick +=
                new SettingAmaxAO.EventHandler_ApplySafetySettingClick(settingAO_ApplySafeySettingClick);

            m_settingAoView.ApplyOutUnder4mASettingClick +=
                new SettingAmaxAO.EventHandler_ApplyOutUnder4mASettingClick(settingAO_ApplyOutUnder4mASettingClick);

            m_settingAoView.ApplySlewRateClick +=
                new SettingAmaxAO.EventHandler_ApplySlewRateClick(settingAO_ApplySlewRateClick);

            m_infoDataView.CboTreeViewChInfo_SelectedIndexChanged +=
                new AmaxModuleInfoData.EventHandler_CboTreeViewChInfo_SelectedIndexChanged(
                    AmaxModuleInfoData_LvChInfo_SelectedIndexChanged);

            //Initial the field index map
            int count = 0;
            // Labels are collected by walking the index map, so the column headers passed to
            // InitColumnTreeViewNode are the labels of the rows that actually exist.
            ArrayList fieldNameList = new ArrayList();

            this.m_fieldIndexMap.Add((int)FieldDefine.TYPE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.RAW_VALUE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.SCALE_VALUE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.OUTPUT_VALUE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.BURNOUT, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.RANGE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.SAFETYVALUE_ENABLE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.SAFETYVALUE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.GETSLEWRATE_ENABLE, count++);
            this.m_fieldIndexMap.Add((int)FieldDefine.GETSLEWRATE, count++);
            if(m_isSupportOutUnder4mA != false)
            {
                this.m_fieldIndexMap.Add((int)FieldDefine.OUT_VALUE_UNDER_4MA_ENABLE, count++);
                this.m_fieldIndexMap.Add((int)FieldDefine.OUT_VALUE_UNDER_4MA, count++);
            }
            
            foreach (var fieldIndex in this.m_fieldIndexMap)
            {
                fieldNameList.Add(this.m_fieldNameMap[fieldIndex.Key]);
            }
            String[] fieldName = (String[])fieldNameList.ToArray(typeof(string));
            // Batches the tree changes until EndUpdate at the end of this method; every early
            // return above happens before this call.
            this.m_infoDataView.DataListTreeView.BeginUpdate();
            // One root node per channel, named "Ch0", "Ch1" and so on; the channel number later
            // doubles as the root node index.
            for (i = 0; i < AoModule.GetChannelCount(); i++)
                m_infoDataView.InitColumnTreeViewNode(("Ch" + i.ToString()), fieldName);

            // Column 1 holds live values: the Type here and, in RefreshData, the readback, output
            // and burnout values. Address columns start at 2.
            int dataColumnIdx = 1;//the index of first ch.

            //Set Type value.
            for (int idx = 0; idx < uiNumChannel; idx++)
            {
                this.m_infoDataView.UpdateColumnTreeViewNode(idx, dataColumnIdx, this.m_fieldIndexMap[(int)FieldDefine.TYPE],
                            FunctionBitMap.AO.ToString());
            }

            // Devices of type 35070 get Modbus addresses, with holding-register addresses in
            // column 2 and coil addresses in column 3. Any other device gets EtherNet/IP offsets
            // in column 2, but only when the mapping mode call succeeds and reports mode 0.
            if ( (int)m_eCatSys.AdamDeviceType == 35070)
            {
                List<SlaveModbusTable> modbustablelist;
                m_eCatSys.GetModbusTable4x(out modbustablelist);
                AddModbusAddressToColumnTree(modbustablelist, 2, (int)uiNumChannel);
                m_eCatSys.GetModbusTable0x(out modbustablelist);
                AddModbusAddressToColumnTree(modbustablelist, 3, (int)uiNumChannel);
            }
            else
            {
                //Create offset/address for ethernet access.
                int mappingMode = 0;
                if (m_eCatSys.Amax5072GetMappingMode(ref mappingMode) && mappingMode == 0)
                {
                    dataColumnIdx = 2;
                    string strFormat = "AO{0}_";
                    // The offsets are absolute within the combined process image: first the local
                    // block of the head unit, then the PDO sizes of every sub-device before this
                    // one. For example, with slave 2, an earlier input size of 8 and one of 4, the
                    // input base is the local input size plus 12.
                    EcatSubDevice subDevice = m_eCatSys.GetEcatSubDevice(m_slaveId);
                    //Calculate offset.
                    int iInAddress = 0;
                    //Calculate input size first.
                    iInAddress += Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalInput));
                    for (int di = 0; di < m_slaveId; di++)
                        iInAddress += m_eCatSys.GetEcatSubDevice(di).Pdo.GetInputSize();
                    //Calculate output size first.
                    int iOutAddress = 0;
                    iOutAddress += Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalOutput));
                    for (int di = 0; di < m_slaveId; di++)
                        iOutAddress += m_eCatSys.GetEcatSubDevice(di).Pdo.GetOutputSize();
                    for (int idx = 0; idx < uiNumChannel; idx++)
                    {
                        foreach (var fieldIndex in this.m_fieldIndexMap)
                        {
                            // Default key is "AO{channel}_{label}", for example "AO1_Safety
                            // Value". A key with no entry in the input PDO leaves its cell
                            // untouched.
                            string key = string.Format("{0}{1}", string.Format(strFormat, idx), this.m_fieldNameMap[fieldIndex.Key]);
                            // The Output row is looked up in the output PDO under the plain
                            // "AO{channel}" key and gets the output title and output base.
                            if (this.m_fieldNameMap[fieldIndex.Key] == "Output")
                            {
                                key = string.Format("AO{0}", idx);
                                EcatOdEntry entry = subDevice.Pdo.GetOutPdoOdEntry(key);
                                if (entry != null)
                                {
                                    string str = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(iOutAddress, entry.BitOffs, entry.BitSize, Amax5072HelperFunc.EthernetIpOutputTitle);
                                    this.m_infoDataView.UpdateColumnTreeViewNode(idx, dataColumnIdx, this.m_fieldIndexMap[fieldIndex.Key], str);
                                }
                            }
                            else
                            {
                                // ReadBack also uses the plain "AO{channel}" key, but looks it up
                                // in the input PDO, so that row always gets an input offset when
                                // the entry exists.
                                if (this.m_fieldNameMap[fieldIndex.Key] == "ReadBack")//Keep the feedback row always.
                                {
                                    key = string.Format("AO{0}", idx);
                                }
                                EcatOdEntry entry = subDevice.Pdo.GetInPdoOdEntry(key);
                                if (entry != null)
                                {
                                    string str = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(iInAddress, entry.BitOffs, entry.BitSize, Amax5072HelperFunc.EthernetIpInputTitle);
                                    this.m_infoDataView.UpdateColumnTreeViewNode(idx, dataColumnIdx, this.m_fieldIndexMap[fieldIndex.Key], str);
                                }
                            }
                        }
                    }
                }
            }
            
            // Closes the batch opened by BeginUpdate before the columns are resized and the view
            // is docked.
            this.m_infoDataView.DataListTreeView.EndUpdate();
            m_infoDataView.AdjustListViewColumns();
            this.m_infoDataView.SetDockingModeFill();

        }

        /// <summary>
        /// Writes one Modbus address per channel row into the given column, taken from the table
        /// entry whose SubDeviceId equals this slave. The loop does not stop at the first match, so
        /// if several entries match, the last one is used. When the chosen table has a null
        /// ModbusInfoArray, nothing is written.
        /// </summary>
        private void AddModbusAddressToColumnTree(List<SlaveModbusTable> modbusTableList, int dataColumnIdx, int channelCnt)
        {
            string strFormat = "AO{0}_";

            //populate readable register (4x)
            SlaveModbusTable modbustable = new SlaveModbusTable();
            foreach (var item in modbusTableList)
            {
                if (item.SubDeviceId == this.m_slaveId)
                {
                    modbustable = item;
                }
            }

            string strAddress;
            if (modbustable.ModbusInfoArray != null)
            {
                for (int idx = 0; idx < channelCnt; idx++)
                {
                    foreach (var fieldIndex in this.m_fieldIndexMap)
                    {
                        // Keys follow "AO{channel}_{label}", for example "AO0_ReadBack". The
                        // Output row uses "AO{channel}_Raw" instead, so its address is that of the
                        // raw output value.
                        string key = string.Format("{0}{1}", string.Format(strFormat, idx), this.m_fieldNameMap[fieldIndex.Key]);
                        if (this.m_fieldNameMap[fieldIndex.Key] == "Output")
                        {
                            key = string.Format("AO{0}_Raw", idx);
                        }
                        strAddress = ModbusTableGenerator.GetModbusAddress(ref modbustable, key);
                        this.m_infoDataView.UpdateColumnTreeViewNode(idx, dataColumnIdx, this.m_fieldIndexMap[fieldIndex.Key], strAddress);
                    }
                }
            }
        }

        // Cast on the event that be trigger, when the selected device has changed in list view.
        private void AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(int idxSel)
        {
            // Handles a channel change in the tree. It clears AOValueModified so that RefreshData
            // may again overwrite the output panel, shows the selected root node index in the
            // channel box, and redraws the panel from the caches for idxSel.
            try
            {
                m_settingAoView.AOValueModified = false;
                int currchannel = this.m_infoDataView.SelectedRootNodeIndex;
                this.m_settingAoView.SetChannelTextBox(currchannel);

                SettingAmaxAO_ReflashSettings(m_amaxAoModule, this.m_settingAoView, idxSel);
            }
            catch (Exception err)
            {
                // Calls the event directly, without the null check that ShowMesageByMessageBox
                // performs.
                ShowErrorMessage(true, "Exception", err.Message);
            }
        }

        /// <summary>
        /// Forwards to ShowErrorMessage when a subscriber exists; when none exists, the message is
        /// dropped.
        /// </summary>
        private void ShowMesageByMessageBox(bool isError, string title, string szMsg)
        {
            if (ShowErrorMessage != null)
                ShowErrorMessage(isError, title, szMsg);
        }

        /// <summary>
        /// Forwards to AppendErrorMessage when a subscriber exists; the refresh and load/save paths
        /// report through this instead of a message box.
        /// </summary>
        public void AppendStatusBarMesage(string szMsg)
        {
            if (AppendErrorMessage != null)
                AppendErrorMessage(szMsg);
        }

        // Cast on the event that be trigger,
        //   When user operates the items at "SETTING" Group Box.
        //      <<Status>>, <<Set>>

        //----> Set-Module Information

        private void SettingAmaxAO_ReflashSettings(AoModule AoModule, ISettingAmaxAO settingAO, int channel)
        {
            // Redraws the settings panel for one channel. Only the current output value is read
            // live; the range, slew rate, safety and below-4mA settings come from the caches, so
            // callers refresh those first.
            float fUpperVal = 0;
            float fLowerVal = 0;
            String szUnitStr = "";

            AoInputData[] aoInputData;
            // When the input read fails, the output panel keeps its previous contents and only a
            // status-bar note is added.
            if (AoModule.ReadInputData(out aoInputData) == true)
            {
                AoModule.GetRangeHighLow(channel, ref fUpperVal, ref fLowerVal, ref szUnitStr);
                settingAO.RefreshOutputPanel(fUpperVal, fLowerVal, (float)aoInputData[channel].scaledData,
                    AmaxHelper.GetValueFormatByRange(m_iRanges[channel]));
            }
            else
            {
                this.AppendStatusBarMesage("GetValues() filed!");
            }
            //Refresh the range status
            String szRange = null;
            // The cached range code is turned into a name, and that name is then searched among
            // the enum names. If the name is not in the list, IndexOf gives -1 and that index is
            // passed on as it is.
            AoModule.GetRangeName(m_iRanges[channel], ref szRange);
            {

                string[] rangeNames;
                int[] rawValues;
                AoModule.GetRangeEnum(out rangeNames, out rawValues);

                settingAO.RefreshRange(Array.IndexOf(rangeNames, szRange));
               
                AoModule.GetSlewRateEnum(out rangeNames, out rawValues);
                // The slew-rate combo is positioned by searching the raw values, not the names,
                // for the cached code.
                int iIndex = Array.IndexOf(rawValues, m_iAOSlewRates[channel]);
                settingAO.RefreshSlewRate(m_bIsEnableSlewRate[channel], iIndex);
            }

            //Refresh the safety status
            settingAO.RefreshSafetyFcn(m_bIsEnableSafetyFcn[channel], m_fSafetyValue[channel].ToString(
                AmaxHelper.GetValueFormatByRange(m_iRanges[channel])));

            //Refresh the Output Current Under 4mA Status
            settingAO.RefreshOutputUnder4mASetting(m_bIsEnableOutUnder4mA[channel],
                                                m_fOutUnder4mAValue[channel].ToString("F3"));
        }

        /// <summary>
        /// Writes one channel's output value after checking that it is non-empty, parses with
        /// ConvertUSSingle, and lies within the channel's range. On success it redraws the output
        /// panel, refreshes all data and reports done. Each exit path raises SetTimerEnable(true)
        /// again.
        /// </summary>
        private void settingAO_ApplySetOutputClick(int idxChannel, string strVal)
        {
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            float fValue = 0;
            float fUpperRange = 0;
            float fLowerRange = 0;
            String szUnits = "";

            if (strVal.Length == 0)
            {
                ShowErrorMessage(true, "Error", "Illegal value!");
                if (SetTimerEnable != null)
                    SetTimerEnable(true);
                return;
            }
            try
            {
                fValue = ClassBasicFcn.ConvertUSSingle(strVal);
                m_amaxAoModule.GetRangeHighLow(idxChannel, ref fUpperRange, ref fLowerRange, ref szUnits);
                // A span of zero, for example when both limits stay at 0, is treated as a failed
                // range query, before any comparison takes place.
                if (fUpperRange - fLowerRange == 0)
                {
                    ShowErrorMessage(true, "Error", "GetRangeHighLow() failed!");
                    if (SetTimerEnable != null)
                        SetTimerEnable(true);
                    return;
                }

                // Both limits are inclusive. For a range of 0 to 10, 10 is accepted and 10.5 is
                // rejected with "Please enter the value 0 ~ 10.".
                if ((fValue > fUpperRange) || (fValue < fLowerRange))
                {
                    ShowErrorMessage(true, "Error", ("Illegal value! Please enter the value "
                                                     + fLowerRange
                                                     + " ~ "
                                                     + fUpperRange
                                                     + "."));
                    if (SetTimerEnable != null)
                        SetTimerEnable(true);
                    return;
                }

                AmaxErr err = AmaxErr.AmaxSuccess;
                err = m_amaxAoModule.SetCurrentValue(idxChannel, fValue);

                if (err == AmaxErr.AmaxSuccess)
                {
                    m_settingAoView.RefreshOutputPanel(fUpperRange, fLowerRange, (float)fValue,
                        AmaxHelper.GetValueFormatByRange(m_iRanges[idxChannel]));
                }
                else
                {
                    string msg = AmaxHelper.BuildErrorMessage("Change current value", err);
                    ShowErrorMessage(true, "Error", msg);

                    if (SetTimerEnable != null)
                        SetTimerEnable(true);
                    return;
                }

            }
            catch (Exception err)
            {
                // A parse failure from ConvertUSSingle lands here and shows the full exception
                // text, not just its message.
                ShowErrorMessage(true, "Exception", err.ToString());
                if (SetTimerEnable != null)
                    SetTimerEnable(true);
                return;
            }

            // Runs only on success, so the tree shows the new output before the confirmation
            // message.
            RefreshData();

            ShowErrorMessage(false, "Information", "Set output value done!");
            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Sets the range of the selected channel, or of every channel when i_bApplyAll is set. The
        /// combo index picks from the raw range codes. On success, RefreshRanges updates m_iRanges
        /// before the panel is redrawn, because the panel formats values by range.
        /// </summary>
        private void settingAO_ApplySetRangeClick(ref ComboBox i_cbxRange, bool i_bApplyAll)
        {
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            bool bApplyActionStart = true;
            AmaxErr err = AmaxErr.AmaxSuccess;

            // A single-channel apply needs a selected root node; an apply-all does not, so it
            // skips this check.
            if (m_infoDataView.SelectedRootNodeIndex == -1 && !i_bApplyAll)
            {
                ShowErrorMessage(false, "Information",
                    "Please select the target channel in the listview!");
                bApplyActionStart = false;
            }

            if (bApplyActionStart)
            {
                // Works on a copy of the cached codes. m_iRanges itself is only updated afterwards
                // from the device by RefreshRanges.
                int[] iRange = new int[m_iRanges.Length];
                Array.Copy(m_iRanges, 0, iRange, 0, m_iRanges.Length);

                string[] rangeNames;
                int[] rawValues;
                m_amaxAoModule.GetRangeEnum(out rangeNames, out rawValues);

                //--- Apply all

                if (i_bApplyAll)
                {
                    // Stops at the first failing channel. With four channels and a failure on
                    // channel 2, channels 0 and 1 already have the new range and 3 does not.
                    for (int ch = 0; ch < iRange.Length; ch++)
                    {
                        iRange[ch] = rawValues[i_cbxRange.SelectedIndex];

                        err = m_amaxAoModule.SetRange(ch, iRange[ch]);
                        if (err != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    //--- Apply selected
                    int sletedChannel = m_infoDataView.SelectedRootNodeIndex;

                    iRange[sletedChannel] = rawValues[i_cbxRange.SelectedIndex];
                    err = m_amaxAoModule.SetRange(sletedChannel, iRange[sletedChannel]);
                }

                if (err == AmaxErr.AmaxSuccess)
                { 
                    ShowErrorMessage(false, "Information", "Set ranges done!");
                    RefreshRanges();
                    // Safety values are reread after a range change as well, before the selected
                    // channel's panel is redrawn.
                    RefreshSafetySetting();

                    int sletedChannel = m_infoDataView.SelectedRootNodeIndex;
                    SettingAmaxAO_ReflashSettings(m_amaxAoModule, m_settingAoView, sletedChannel);
                }
                else
                {
                    string msg = AmaxHelper.BuildErrorMessage("Set ranges", err);
                    ShowErrorMessage(true, "Error", msg);
                }
               
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);


            return;
        }


        /// <summary>
        /// Parses strVal, checks it against the channel's inclusive range in the same way as the
        /// output handler, and writes it as the safety value. It shows its own error message and
        /// returns the code, so a caller that also reports failure shows a second message. A parse
        /// failure throws to the caller.
        /// </summary>
        private AmaxErr SetAOSafetyValue(int idxChannel, string strVal)
        {
            float fValue = 0;
            float fUpperRange = 0;
            float fLowerRange = 0;
            String szUnits = "";
            UInt32 amaxAoModuleChTotal = m_amaxAoModule.GetChannelCount();

            fValue = ClassBasicFcn.ConvertUSSingle(strVal);

            m_amaxAoModule.GetRangeHighLow(idxChannel, ref fUpperRange, ref fLowerRange, ref szUnits);
            if (fUpperRange - fLowerRange == 0)
            {
                ShowErrorMessage(true, "Error", "GetRangeHighLow() failed!");
                return AmaxErr.AmaxCommandFailed;
            }

            if ((fValue > fUpperRange) || (fValue < fLowerRange))
            {
                ShowErrorMessage(true, "Error",
                    ("Illegal value! Please enter the value "
                    + fLowerRange
                    + " ~ "
                    + fUpperRange
                    + "."));
                return AmaxErr.AmaxCommandFailed;
            }

            AmaxErr err = AmaxErr.AmaxSuccess;
            err = m_amaxAoModule.SetSafetyValueFloat(idxChannel, fValue);

            if (err != AmaxErr.AmaxSuccess)
            {
                string msg = AmaxHelper.BuildErrorMessage("Set safety value", err);
                ShowErrorMessage(true, "Error", msg);
            }
            return err;
        }

        /// <summary>
        /// Writes the safety value and then rereads all safety settings into the caches and the
        /// panel. The result code is not checked, so the panel is redrawn even after a rejected
        /// value, and any exception ends the handler without a message.
        /// </summary>
        private void settingAO_ApplySetAsSafetyClick(int idxChannel, string strVal)
        {
            try
            {
                SetAOSafetyValue(idxChannel, strVal);
                RefreshSafetySetting();
                m_settingAoView.RefreshSafetyFcn(m_bIsEnableSafetyFcn[idxChannel], m_fSafetyValue[idxChannel].ToString(
                AmaxHelper.GetValueFormatByRange(m_iRanges[idxChannel])));
            }
            catch
            {
                return;
            }

            return;
        }

        /// <summary>
        /// Writes the safety enable flag and then the safety value, for the selected channel or for
        /// every channel. An apply-all writes the same value to each channel, checked against that
        /// channel's range, and stops at the first failure. The tree is reread whether the writes
        /// succeeded or not.
        /// </summary>
        private void settingAO_ApplySafeySettingClick(int idxChannel, bool enabled, string strVal, bool i_bApplyAll)
        {
            AmaxErr err = AmaxErr.AmaxSuccess;

            try
            {
                UInt32 amaxAoModuleChTotal = m_amaxAoModule.GetChannelCount();

                if (i_bApplyAll)
                {
                    // Within each channel the enable flag is written before the value, so if the
                    // value is rejected, the flag of that channel has already changed.
                    for (int ch = 0; ch < amaxAoModuleChTotal; ch++)
                    {
                        err = m_amaxAoModule.SetSafetyValueEnable(ch, enabled);
                        if (err != AmaxErr.AmaxSuccess)
                            break;

                        err = SetAOSafetyValue(ch, strVal);
                        if (err != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    err = m_amaxAoModule.SetSafetyValueEnable(m_infoDataView.SelectedRootNodeIndex, enabled);

                    if (err == AmaxErr.AmaxSuccess)
                    {
                        err = SetAOSafetyValue(m_infoDataView.SelectedRootNodeIndex, strVal);
                    }
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    string msg = AmaxHelper.BuildErrorMessage("Set safety setting", err);
                    ShowErrorMessage(true, "Error", msg);
                }

                RefreshSafetySetting();
            }
            catch
            {
                return;
            }

            return;
        }


        /// <summary>
        /// Writes the below-4mA output value and then its enable flag, for the selected channel or
        /// for every channel. The value is parsed with Convert.ToSingle, which follows the current
        /// culture, and a string that does not parse throws into the catch, which returns without a
        /// message.
        /// </summary>
        private void settingAO_ApplyOutUnder4mASettingClick(int idxChannel, bool enabled, string strVal, bool i_bApplyAll)
        {
            AmaxErr err = AmaxErr.AmaxSuccess;

            try
            {
                UInt32 amaxAoModuleChTotal = m_amaxAoModule.GetChannelCount();
                float inputValue = Convert.ToSingle(strVal);
                float fOutUnder4mAValueLimit = 4;
                // Only the upper limit is checked, and it is exclusive: 3.99 passes, while 4 and
                // anything larger are rejected before any channel is written.
                if (inputValue >= fOutUnder4mAValueLimit)
                {
                    ShowErrorMessage(true, "Error", 
                        ("Illegal value! Please enter a value below " + fOutUnder4mAValueLimit.ToString()));
                    return;
                }

                if (i_bApplyAll)
                {
                    // Unlike the safety handler, the value goes before the enable flag here; the
                    // first failure stops the loop for the remaining channels.
                    for (int ch = 0; ch < amaxAoModuleChTotal; ch++)
                    {
                        err = m_amaxAoModule.SetOutUnder4mAValue(ch, inputValue);
                        if (err != AmaxErr.AmaxSuccess)
                            break;

                        err = m_amaxAoModule.SetOutUnder4mAValueEnable(ch, enabled);
                        if (err != AmaxErr.AmaxSuccess)
                            break;

                    }
                }
                else
                {
                    err = m_amaxAoModule.SetOutUnder4mAValue(m_infoDataView.SelectedRootNodeIndex, inputValue);
                    if (err == AmaxErr.AmaxSuccess)
                    {
                        err = m_amaxAoModule.SetOutUnder4mAValueEnable(m_infoDataView.SelectedRootNodeIndex, enabled);
                    }   
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    string msg = AmaxHelper.BuildErrorMessage("Set output current under 4mA setting", err);
                    ShowErrorMessage(true, "Error", msg);
                }

                // Rereads both below-4mA rows from the device whatever the write result; this does
                // nothing when the feature is unsupported.
                RefreshOutUnder4mASetting();
            }
            catch
            {
                return;
            }

            return;
        }

        /// <summary>
        /// Writes the slew-rate enable flag and then the slew rate chosen in the combo, for the
        /// selected channel or for every channel. It then rereads every channel's slew settings
        /// into the caches and the tree, and raises SetTimerEnable(true) on its single exit.
        /// </summary>
        private void settingAO_ApplySlewRateClick(bool slewRateEnabled, ref ComboBox i_cbxSlewRate, bool i_bSlewRateApplyAll)
        {
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            uint amaxAoModuleChTotal = m_amaxAoModule.GetChannelCount();
            string[] rangeNames;
            int[] rawValues;
            AmaxErr err = AmaxErr.AmaxSuccess;

            // The combo index picks from these raw values, which parallel the names that
            // InitialPage put into the combo.
            m_amaxAoModule.GetSlewRateEnum(out rangeNames, out rawValues);
            //--- Apply all
            if (i_bSlewRateApplyAll)
            {
                for (int ch = 0; ch < amaxAoModuleChTotal; ch++)
                {
                    err = m_amaxAoModule.SetSlewRateEnable(ch, slewRateEnabled);
                    if (err != AmaxErr.AmaxSuccess)
                        break;

                    err = m_amaxAoModule.SetSlewRate(ch, rawValues[i_cbxSlewRate.SelectedIndex]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }
            }
            else
            {
                //--- Apply selected
                err = m_amaxAoModule.SetSlewRateEnable(m_infoDataView.SelectedRootNodeIndex, slewRateEnabled);
                if (err == AmaxErr.AmaxSuccess)
                {
                    err = m_amaxAoModule.SetSlewRate(m_infoDataView.SelectedRootNodeIndex,
                        rawValues[i_cbxSlewRate.SelectedIndex]);
                }
               
            }

            if (err != AmaxErr.AmaxSuccess)
            {
                string msg = AmaxHelper.BuildErrorMessage("Set slew rate setting", err);
                ShowErrorMessage(true, "Error", msg);
            }

            RefreshSlewRate();
            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        //Refresh the ranges.
        private void RefreshRanges()
        {
            string[] szRanges;
            uint amaxAoModuleChTotal;

            AmaxErr err = AmaxErr.AmaxSuccess;

            try
            {
                amaxAoModuleChTotal = this.m_amaxAoModule.GetChannelCount();
                for (int ch = 0; ch < amaxAoModuleChTotal; ch++)
                {
                    err = m_amaxAoModule.GetRange(ch, ref m_iRanges[ch]);

                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    string msg = AmaxHelper.BuildErrorMessage("Get Value Range", err);
                    ShowErrorMessage(true, "Error", msg);
                    return;
                }

                if (m_infoDataView == null)
                    return;

                //Update the value of range name  
                szRanges = new string[amaxAoModuleChTotal];
                for (int i = 0; i < szRanges.Length; i++)
                {
                    m_amaxAoModule.GetRangeName(m_iRanges[i], ref szRanges[i]);
                }
                // Updates the same field row across all channels in one call, with one string per
                // channel in channel order.
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.RANGE], szRanges);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reads each channel's slew rate and enable flag into the caches. On full success it
        /// writes names and flags to the tree; otherwise it shows one error. A code that is not in
        /// the enum is reported and shown as the first enum name.
        /// </summary>
        private void RefreshSlewRate()
        {
            uint amaxAoModuleChTotal = this.m_amaxAoModule.GetChannelCount();
            AmaxErr err = AmaxErr.AmaxSuccess;
            for (int ch = 0; ch < amaxAoModuleChTotal; ch++)
            {
                err = m_amaxAoModule.GetSlewRate(ch, ref m_iAOSlewRates[ch]);
                if (err != AmaxErr.AmaxSuccess)
                    break;

                err = m_amaxAoModule.GetSlewRateEnable(ch, ref m_bIsEnableSlewRate[ch]);
                if (err != AmaxErr.AmaxSuccess)
                    break;
            }
            if (err == AmaxErr.AmaxSuccess)
            {
                string[] rangeNames;
                int[] rawValues;
                m_amaxAoModule.GetSlewRateEnum(out rangeNames, out rawValues);

                string[] slewRateArray = new string[amaxAoModuleChTotal];
                string[] slewRateEnableArray = new string[amaxAoModuleChTotal];

                for (int ch = 0; ch < amaxAoModuleChTotal; ch++)
                {
                    // Codes are looked up among the raw values; for example, a raw code at
                    // position 2 is shown as rangeNames[2].
                    int index = Array.IndexOf(rawValues, m_iAOSlewRates[ch]);
                    if (index == -1)
                    {
                        ShowErrorMessage(false, "Error", "The value of GetSlewRate is incorrect");
                        index = 0;
                    }
                    slewRateArray[ch] = rangeNames[index];
                    slewRateEnableArray[ch] =  m_bIsEnableSlewRate[ch].ToString();
                }
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.GETSLEWRATE], slewRateArray);
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.GETSLEWRATE_ENABLE], slewRateEnableArray);

                return;
            }

            string szMsg = AmaxHelper.BuildErrorMessage("Get Slew Rate Setting", err);
            ShowErrorMessage(true, "Error", szMsg);
                
        }

        /// <summary>
        /// Rereads every channel's safety enable flag and then every safety value. Each array
        /// replaces its cache only after every channel was read without error; a failure goes to
        /// the status bar and leaves the older cache in place. It then writes both rows to the
        /// tree.
        /// </summary>
        private void RefreshSafetySetting()
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            String szMsg = "";
            try
            {
                uint amaxAoModuleChTotal = this.m_amaxAoModule.GetChannelCount();
                bool[] enables = new bool[amaxAoModuleChTotal];
                for (int iCh = 0; iCh < amaxAoModuleChTotal; iCh++)
                {
                    err = m_amaxAoModule.GetSafetyValueEnable(iCh, ref enables[iCh]);

                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }
                if (err != AmaxErr.AmaxSuccess)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Get Safety Enable Setting", err);
                    this.AppendStatusBarMesage(szMsg);
                    return;
                }

                m_bIsEnableSafetyFcn = enables;

                //---> Read safety
                double[] d;
                d = new double[amaxAoModuleChTotal];
                for (int iCh = 0; iCh < amaxAoModuleChTotal; iCh++)
                {
                    err = m_amaxAoModule.GetSaftyValueFloat(iCh, ref d[iCh]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Get Safety Values", err);
                    this.AppendStatusBarMesage(szMsg);
                    return;
                }

                m_fSafetyValue = d;

                System.String[] strVal = new System.String[amaxAoModuleChTotal];
                System.String[] strEnable = new System.String[amaxAoModuleChTotal];
                double d2 = 0;

                for (int iCh = 0; iCh < amaxAoModuleChTotal; iCh++)
                {
                    this.m_amaxAoModule.GetSaftyValueFloat(iCh, ref d2);
                    // The tree shows safety values with three decimals whatever the range, for
                    // example 2.5 as "2.500" and -1.25 as "-1.250", while the settings panel
                    // formats them by range.
                    strVal[iCh] = d2.ToString("0.000;-0.000");
                    strEnable[iCh] = m_bIsEnableSafetyFcn[iCh].ToString();
                }

                //--- Update ListView
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.SAFETYVALUE_ENABLE], strEnable);
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.SAFETYVALUE], strVal);
            }
            catch
            {
                return;
            }
            return;
        }

        /// <summary>
        /// Same pattern as RefreshSafetySetting for the below-4mA enable flags and values. It
        /// returns at once when the probe in InitialPage did not succeed, because the two rows then
        /// have no entry in m_fieldIndexMap and looking them up would throw.
        /// </summary>
        private void RefreshOutUnder4mASetting()
        {
            if (m_isSupportOutUnder4mA == false)
            {
                return;
            }

            AmaxErr err = AmaxErr.AmaxSuccess;
            String szMsg = "";
            try
            {
                uint amaxAoModuleChTotal = this.m_amaxAoModule.GetChannelCount();
                bool[] enables = new bool[amaxAoModuleChTotal];
                for (int iCh = 0; iCh < amaxAoModuleChTotal; iCh++)
                {
                    err = m_amaxAoModule.GetOutUnder4mAValueEnable(iCh, ref enables[iCh]);

                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }
                if (err != AmaxErr.AmaxSuccess)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Get Output Current Under 4mA Setting", err);
                    this.AppendStatusBarMesage(szMsg);
                    return;
                }

                m_bIsEnableOutUnder4mA = enables;

                float[] d;
                d = new float[amaxAoModuleChTotal];
                for (int iCh = 0; iCh < amaxAoModuleChTotal; iCh++)
                {
                    err = m_amaxAoModule.GetOutUnder4mAValue(iCh, ref d[iCh]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Get Output Current Under 4mA", err);
                    this.AppendStatusBarMesage(szMsg);
                    return;
                }

                m_fOutUnder4mAValue = d;

                System.String[] strVal = new System.String[amaxAoModuleChTotal];
                System.String[] strEnable = new System.String[amaxAoModuleChTotal];
                
                for (int iCh = 0; iCh < amaxAoModuleChTotal; iCh++)
                {
                    // Values are shown with three decimals, for example 3.5 as "3.500".
                    strVal[iCh] = m_fOutUnder4mAValue[iCh].ToString("F3");
                    strEnable[iCh] = m_bIsEnableOutUnder4mA[iCh].ToString();
                }

                //--- Update ListView
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.OUT_VALUE_UNDER_4MA_ENABLE], strEnable);
                this.m_infoDataView.UpdateChannelInfoListView(this.m_fieldIndexMap[(int)FieldDefine.OUT_VALUE_UNDER_4MA], strVal);
            }
            catch
            {
                return;
            }
            return;
        }
        #endregion

        #region Public function.
        /// <summary>
        /// The fields must be assigned before InitialPage runs, because it reads the module, both
        /// views, the system object and the slave id.
        /// </summary>
        public TabAmaxAoPage(ref EcatSystem EcatSystem, int slaveId, IAmaxModuleInfoData infoDataView,ISettingAmaxAO settingAoView)
        {
            m_eCatSys = EcatSystem;
            m_slaveId = slaveId;
            m_amaxAoModule = (AoModule)m_eCatSys.GetModule(slaveId, FunctionBitMap.AO);
            m_eCatSys.GetGeneralModule(slaveId, out m_amaxGeneralModule);
            this.m_infoDataView = infoDataView;
            this.m_settingAoView = settingAoView;

            this.InitialPage(ref m_amaxAoModule);
        }

        /// <summary>
        /// Toggle action while control tabpage switched.
        /// </summary>
        public void TabSelectedIndexChanged()
        {
            // Rereads all settings caches first, since the channel panel drawn below reads only
            // those caches. With no selection, the first channel is selected; otherwise the
            // current channel's panel is redrawn directly.
            RefreshRanges();
            RefreshSlewRate();
            RefreshSafetySetting();
            RefreshOutUnder4mASetting();

            if (m_infoDataView.SelectedRootNodeIndex == -1)
            {
                //Select default channel at ListView
                m_infoDataView.SelectedRootNodeIndex = 0;
            }
            else
            {
                AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(m_infoDataView.SelectedRootNodeIndex);
            }

        }

        /// <summary>
        /// Refresh module information and data from device.
        /// </summary>
        /// <returns>Return false if refresh not successfully.</returns>
        public bool RefreshData()
        {
            string[] scaledValueArray;
            string[] rawValueArray;
            string[] burnoutValueArray;
            string[] rawOutputDataArray;
            String strUnit = "";
            UInt32 uiNumChannel = 0;

            try
            {
                float fUpperRange = 0;
                float fLowerRange = 0;
                //Read input signal.
                AoInputData[] inputData;

                uiNumChannel = m_amaxAoModule.GetChannelCount();
                if (m_amaxAoModule.ReadInputData(out inputData) == false)
                {
                    AppendStatusBarMesage("Read AO Data Error");
                    return false;
                }

                AoOutputData[] outputData;
                if (m_amaxAoModule.ReadOutputData(out outputData) == false)
                {
                    AppendStatusBarMesage("Read AO Output Data Error");
                    return false;
                }

                //--- Copy
                rawValueArray = new string[inputData.Length];
                scaledValueArray = new string[inputData.Length];
                burnoutValueArray = new string[inputData.Length];
                rawOutputDataArray = new string[inputData.Length];
                for (int i = 0; i < rawValueArray.Length; i++)
                {
                    // Raw values are shown in uppercase hexadecimal with at least four digits, for
                    // example 4095 as "0FFF".
                    rawValueArray[i] = inputData[i].rawData.ToString("X04");
                    scaledValueArray[i] = inputData[i].scaledData.ToString(AmaxHelper.GetValueFormatByRange(m_iRanges[i]));
                    burnoutValueArray[i] = inputData[i].burnoutStatus.ToString();
                    rawOutputDataArray[i] = outputData[i].rawData.ToString("X04");
                }

                // While AOValueModified is set, the output panel keeps what is shown instead of
                // the device's current output; a channel change clears the flag.
                if (!m_settingAoView.AOValueModified)
                {
                    //Update the Setting Panel - Output(Simulator)
                    m_amaxAoModule.GetRangeHighLow(m_settingAoView.GetCurrentChannel(),
                                                   ref fUpperRange,
                                                   ref fLowerRange,
                                                   ref strUnit);
                    m_settingAoView.RefreshOutputPanel(fUpperRange,
                                                       fLowerRange,
                                                       (float)outputData[m_settingAoView.GetCurrentChannel()].scaledData,
                                                       AmaxHelper.GetValueFormatByRange(m_iRanges[m_settingAoView.GetCurrentChannel()]));
                }
                //--- Update ListView
                this.m_infoDataView.DataListTreeView.BeginUpdate();
                int dataColumnIdx = 1;//the idx of first ch.
                for (int idxItem = 0; idxItem < uiNumChannel; idxItem++)
                {
                    // The scaled readback goes through the main-data update, while the other rows
                    // use the ordinary node update.
                    this.m_infoDataView.UpdateColumnTreeViewNodeMainData(idxItem, dataColumnIdx, this.m_fieldIndexMap[(int)FieldDefine.SCALE_VALUE],
                        scaledValueArray[idxItem]);
                    this.m_infoDataView.UpdateColumnTreeViewNode(idxItem, dataColumnIdx, this.m_fieldIndexMap[(int)FieldDefine.RAW_VALUE],
                        rawValueArray[idxItem]);
                    this.m_infoDataView.UpdateColumnTreeViewNode(idxItem, dataColumnIdx, this.m_fieldIndexMap[(int)FieldDefine.OUTPUT_VALUE],
                                                             rawOutputDataArray[idxItem]);
                    this.m_infoDataView.UpdateColumnTreeViewNode(idxItem, dataColumnIdx, this.m_fieldIndexMap[(int)FieldDefine.BURNOUT],
                                                             burnoutValueArray[idxItem]);
                }
                this.m_infoDataView.DataListTreeView.EndUpdate();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rereads ranges, slew rates, safety and below-4mA settings into the caches, then copies
        /// each channel's cached values into a new AO section of the config. A failed refresh is
        /// only reported, so older cache values may be copied, and the method returns true in every
        /// case.
        /// </summary>
        public bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig)
        {
            moduleIOConfig.IsAoModule = true;
            moduleIOConfig.Ao = new AO();
            moduleIOConfig.Ao.AoTotal = ((int)m_amaxAoModule.GetChannelCount());
            RefreshRanges();
            RefreshSlewRate();
            RefreshSafetySetting();
            RefreshOutUnder4mASetting();

            moduleIOConfig.Ao.ChannelStatus = new AoChannelStatus[moduleIOConfig.Ao.AoTotal];
            for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
            {
                moduleIOConfig.Ao.ChannelStatus[i] = new AoChannelStatus();
                moduleIOConfig.Ao.ChannelStatus[i].ChannelNum = i;

                moduleIOConfig.Ao.ChannelStatus[i].SlewRate = this.m_iAOSlewRates[i];
                moduleIOConfig.Ao.ChannelStatus[i].EnableSlewRate = this.m_bIsEnableSlewRate[i];

                moduleIOConfig.Ao.ChannelStatus[i].SafetyValue = this.m_fSafetyValue[i];
                moduleIOConfig.Ao.ChannelStatus[i].EnableSafetyValue = this.m_bIsEnableSafetyFcn[i];
                
                moduleIOConfig.Ao.ChannelStatus[i].RangeCode = this.m_iRanges[i];

                moduleIOConfig.Ao.ChannelStatus[i].OutputCurrentUnder4mA = this.m_fOutUnder4mAValue[i];
                moduleIOConfig.Ao.ChannelStatus[i].EnableOutputCurrentUnder4mA = this.m_bIsEnableOutUnder4mA[i];

            }
            return true;
        }

        /// <summary>
        /// Copies each channel's settings out of the config and writes them to the device in a
        /// fixed order: ranges, slew rates, slew enables, safety values, safety enables, below-4mA
        /// values and below-4mA enables. Each stage runs only if every earlier write succeeded, so
        /// the first failure stops all later writes. It returns true only when every write
        /// succeeded.
        /// </summary>
        public bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig)
        {
            int[] rangeCodeArray;
            int[] slewRateArray;
            bool[] enableSlewRateArray;
            double[] safetyValueArray;
            bool[] enableSafetyValueArray;
            bool[] enableOutUnder4mAValueArray;
            float[] outUnder4mAValueArray;

            bool bShowResult = true;
            AmaxErr err = AmaxErr.AmaxSuccess;
            String szMsg = "";

            // All arrays are sized from the config's AoTotal, not from the module's channel count,
            // and each channel's settings are written to the module channel with the same index.
            rangeCodeArray = new int[moduleIOConfig.Ao.AoTotal];
            slewRateArray = new int[moduleIOConfig.Ao.AoTotal];
            enableSlewRateArray = new bool[moduleIOConfig.Ao.AoTotal];
            safetyValueArray = new double[moduleIOConfig.Ao.AoTotal];
            enableSafetyValueArray = new bool[moduleIOConfig.Ao.AoTotal];
            enableOutUnder4mAValueArray = new bool[moduleIOConfig.Ao.AoTotal];
            outUnder4mAValueArray = new float[moduleIOConfig.Ao.AoTotal];


            if (bShowResult)
            {
                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    rangeCodeArray[i] = moduleIOConfig.Ao.ChannelStatus[i].RangeCode;
                    slewRateArray[i] = moduleIOConfig.Ao.ChannelStatus[i].SlewRate;
                    enableSlewRateArray[i] = moduleIOConfig.Ao.ChannelStatus[i].EnableSlewRate;
                    safetyValueArray[i] = moduleIOConfig.Ao.ChannelStatus[i].SafetyValue;
                    enableSafetyValueArray[i] = moduleIOConfig.Ao.ChannelStatus[i].EnableSafetyValue;
                    enableOutUnder4mAValueArray[i] = moduleIOConfig.Ao.ChannelStatus[i].EnableOutputCurrentUnder4mA;
                    outUnder4mAValueArray[i] = moduleIOConfig.Ao.ChannelStatus[i].OutputCurrentUnder4mA;
                }

                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    err = m_amaxAoModule.SetRange(i, rangeCodeArray[i]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Set ranges", err);
                    this.AppendStatusBarMesage(szMsg);
                }
            }

            if (err == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    err = m_amaxAoModule.SetSlewRate(i, slewRateArray[i]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Set AO Slew Rate", err);
                    this.AppendStatusBarMesage(szMsg);
                }
            }

            if (err == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    err = m_amaxAoModule.SetSlewRateEnable(i, enableSlewRateArray[i]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (err != AmaxErr.AmaxSuccess)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Enable AO Slew Rate", err);
                    this.AppendStatusBarMesage(szMsg);
                }
            }

            if (err == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    err = m_amaxAoModule.SetSafetyValueFloat(i, safetyValueArray[i]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                // The safety and below-4mA stages add a status-bar message only when bShowResult
                // is false; the range and slew-rate stages report whenever they fail.
                if (bShowResult == false)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Set AO Safety Value", err);
                    this.AppendStatusBarMesage(szMsg);
                }
            }

            if (err == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    err = m_amaxAoModule.SetSafetyValueEnable(i, enableSafetyValueArray[i]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (bShowResult == false)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Enable AO Safety Value", err);
                    this.AppendStatusBarMesage(szMsg);
                }
            }

            if (err == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    err = m_amaxAoModule.SetOutUnder4mAValue(i, outUnder4mAValueArray[i]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (bShowResult == false)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Set Output Current Under 4mA", err);
                    this.AppendStatusBarMesage(szMsg);
                }
            }

            if (err == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Ao.AoTotal; i++)
                {
                    err = m_amaxAoModule.SetOutUnder4mAValueEnable(i, enableOutUnder4mAValueArray[i]);
                    if (err != AmaxErr.AmaxSuccess)
                        break;
                }

                if (bShowResult == false)
                {
                    szMsg = AmaxHelper.BuildErrorMessage("Enable Output Current Under 4mA", err);
                    this.AppendStatusBarMesage(szMsg);
                }
            }

            // The final code is that of the stage that failed first, or success when every stage
            // completed.
            return (err == AmaxErr.AmaxSuccess);
        }

        /// <summary>
        /// Returns true unconditionally for this page.
        /// </summary>
        public bool IsSupportLoadSaveConfig()
        {
            return true;
        }

        #endregion
    }
}
