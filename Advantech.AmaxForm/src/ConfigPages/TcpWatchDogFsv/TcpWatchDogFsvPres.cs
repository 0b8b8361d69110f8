/*
 * Lets the user view, edit and store per-channel safety values for the AO and DO sub-devices of
 * one group, and sends the result to the device as a JSON file. All the methods share one
 * dictionary, keyed by sub-device ID. Choosing a group fills it, first from the group's JSON file
 * read back over FTP and, if that fails or the device list differs, from the modules themselves.
 * The AO and DO dialogs then edit its entries and can also write the values straight to a module.
 * Updating the topology writes the whole dictionary plus the group's device list to
 * "/CommFSV/SafetyCtr{group}.json", uploads it and asks the device to load it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AdamForm;
using Advantech.IOUserCtl;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Advantech.AmaxForm.ConfigPages.TcpWatchDogFsv
{
    /// <summary>
    /// Presenter between the view and the EcatSystem. It subscribes to the view's events in its
    /// constructor and keeps m_deviceSafetyInfo as the working copy of the safety settings for the
    /// selected group.
    /// </summary>
    internal class TcpWatchDogFsvPres
    {
        /// <summary>
        /// Shown in the view as a string through ToString(). Matched means the stored file agrees
        /// with the current device list and settings, and Unmatched means it does not or was just
        /// cleared.
        /// </summary>
        public enum TcpWatchDogFsvState
        {
            Unmatched,
            Matched
        }

        /// <summary>
        /// Safety settings for one sub-device, with one array slot per channel. An AO entry has
        /// rawData set and doValue null, and a DO entry has the reverse. Code that writes the file
        /// or fills dialogs tells the two kinds apart by checking rawData for null. Because this is
        /// a struct, a copy taken from the dictionary must be stored back for field changes to take
        /// effect.
        /// </summary>
        public struct DeviceSafetyInfo
        {
            public int subDeviceId;
            public int channelCount;
            public bool[] Enabled;
            public ushort[] rawData;            //ushort can access specific channel only by array
            public bool[] doValue;
            /// <summary>
            /// Object dictionary index and sub-index of each channel's output PDO entry. They are
            /// written to the file so the device can find the output the safety value applies to.
            /// </summary>
            public uint[] odIndex;
            public uint[] odSubIndex;
        }

        private TcpWatchDogFsvView m_view;
        private EcatSystem m_ecatSys;
        /// <summary>
        /// Rebuilt whenever the selected group changes, either from the file or from the modules.
        /// The dialog callbacks add to it or update it, and the topology update serializes it.
        /// </summary>
        private Dictionary<int, DeviceSafetyInfo> m_deviceSafetyInfo = new Dictionary<int, DeviceSafetyInfo>();

        /// <summary>
        /// Device list last read from the group's config file by RefreshDeviceSafetyInfoFromFile.
        /// It is null until then.
        /// </summary>
        private List<FmDeviceInfo> m_deviceListInFile = null;

        private const string FsvConfigRemotePath = "/CommFSV";
        /// <summary>
        /// Filled with the group ID, so group 2 uses "SafetyCtr2.json" both in the local temp
        /// folder and in the remote folder.
        /// </summary>
        private const string FsvConfigFileNameFormat = "SafetyCtr{0}.json";

        public TcpWatchDogFsvPres(TcpWatchDogFsvView view, EcatSystem EcatSystem)
        {
            m_view = view;
            m_ecatSys = EcatSystem;
            // The view raises these events. Each handler below reads the selected group or
            // sub-device from the event argument.
            m_view.GroupIndexChanged += new EventHandler<int>(View_OnGroupIndexChanged);
            m_view.FsvSettingButtonClicked += new EventHandler<TcpWatchDogFsvView.FsvSettingClickedEventArgs>(View_FsvSettingButtonClicked);
            m_view.UpdateTopology += new EventHandler<int>(view_UpdateTopology);
            m_view.ShowDevicesRecord += View_ShowDevicesRecord;

            /*Parse Data and Show in View start*/
            List<GroupInfo> lGroupInfo = m_ecatSys.GetGroupInfoList();
            // Several GroupInfo entries can share a group ID, so duplicates are dropped and the
            // IDs keep the order in which they first appear.
            List<int> lGroupId = new List<int>();
            foreach(GroupInfo perInfo in lGroupInfo)
            {
                if (lGroupId.Contains(perInfo.GroupId) == false)
                {
                    lGroupId.Add(perInfo.GroupId);
                }
            }
            m_view.InitView(lGroupId);

        }

        /// <summary>
        /// Reads the group's config file back from the device and shows it side by side with the
        /// current sub-device list. A read failure or a group ID in the file that differs from the
        /// requested one ends with a message and no table. A device-list mismatch only adds a
        /// warning, and the table is still shown.
        /// </summary>
        private void View_ShowDevicesRecord(object sender, int groupId)
        {
            string remoteFileName = string.Format(FsvConfigFileNameFormat, groupId);
            string tempPath = FtpHelper.GetTempPath();
            string serverIP = "";
            List<FmDeviceInfo> deviceListInFile = new List<FmDeviceInfo>();

            if (!FtpHelper.ReadBackConfigFromDevice(m_ecatSys, tempPath, remoteFileName, FsvConfigRemotePath, out serverIP))
            {
                m_view.ShowMessage(true, "No config file found");
                return;
            }

            int inFileGroupId;
            // The file is read from the temp folder, where ReadBackConfigFromDevice stored it
            // under the remote file name.
            JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(tempPath + remoteFileName, out inFileGroupId, out deviceListInFile);
            if (inFileGroupId != groupId)
            {
                m_view.ShowMessage(true, "The group ID in the config file does not match the selected group ID.");
                return;
            }

            // Current sub-devices of the same group, built the same way as in
            // RefreshDeviceSafetyInfoFromFile so that the match check gives the same result in
            // both places.
            List<FmDeviceInfo> currentDeviceList = JsonDeviceInfoHelper.GetCurrentDeviceList(m_ecatSys, true, groupId);

            bool isMatch = JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(currentDeviceList, deviceListInFile);
            if (!isMatch)
            {
                m_view.ShowMessage(true, "The current list of sub-devices for this group does not match the configuration file stored in the remote device.");
            }
            int maxCount = Math.Max(currentDeviceList.Count, deviceListInFile.Count);
            FormSubDeviceCompareTable FormSubDeviceComparisonTable = new FormSubDeviceCompareTable(deviceListInFile, currentDeviceList, true);
            UtClass.ApplyAutoFontSizeToStandaloneDialog(FormSubDeviceComparisonTable, m_view);
            // The comparison dialog can ask for the stored file to be cleared. That runs
            // ClearFsvConfigFile while the dialog is still open, using the group currently
            // selected in the view.
            FormSubDeviceComparisonTable.ClearFlexibleModeConfigFile += ClearFsvConfigFile;
            FormSubDeviceComparisonTable.ShowDialog();

        }

        /// <summary>
        /// Deletes the group's config file from the device, then asks the device to reload and
        /// marks the group Unmatched. FTP is switched on only for the delete. A failed enable or
        /// disable stops the method before the reload, while a failed delete is reported and the
        /// method goes on.
        /// </summary>
        private void ClearFsvConfigFile()
        {
            int groupId = m_view.GetSelectedGroupId();

            string remoteFileName = string.Format(FsvConfigFileNameFormat, groupId);

            if (m_ecatSys.SetFtpState(true) == false)
            {
                m_view.ShowMessage(true, "Failed to Set Ftp State to enable");
                return;
            }

            // Waits one second after enabling FTP before any file access. The same pause comes
            // before the upload in view_UpdateTopology.
            System.Threading.Thread.Sleep(1000);

            // Deletion is tried only when the file exists, so clearing a group with no file just
            // goes on to switch FTP off and reload.
            if (FtpHelper.CheckFileExisted(m_ecatSys.IpAddress, remoteFileName, FsvConfigRemotePath))
            {
                if (FtpHelper.DeleteFileFromDevice(m_ecatSys.IpAddress, remoteFileName, FsvConfigRemotePath) == false)
                {
                    m_view.ShowMessage(true, "Failed to Clear config file");
                }
            }

            if (m_ecatSys.SetFtpState(false) == false)
            {
                m_view.ShowMessage(true, "Failed to Set Ftp State to disable");
                return ;
            }

            FsvApplyConfig(groupId);
            m_view.UpdateTopologyStatus(TcpWatchDogFsvState.Unmatched.ToString());
        }

        /// <summary>
        /// Asks the device to load its watchdog/safety configuration from the files now stored on
        /// it. The success message appears only when that load call returns true.
        /// </summary>
        private void FsvApplyConfig(int groupId)
        {
            if (!m_ecatSys.LoadWdtConfiFile())
            {
                m_view.ShowMessage(true, "Failed to load FSV config File");
                return;
            }

            int subDeviceCount = m_ecatSys.GetSubDeviceCount();

            m_view.ShowMessage(false, "Apply Setting Successfully");
        }

        /// <summary>
        /// Writes the current safety settings of every entry in m_deviceSafetyInfo into the group's
        /// JSON file, uploads it over FTP and, only if every step works, has the device load it and
        /// marks the group Matched. The file holds the device list from GenerateDeviceJsonObject
        /// plus a "SafetyCtr" object with one entry per channel.
        /// </summary>
        void view_UpdateTopology(object sender, int groupId)
        {
            JObject rootObject = new JObject();

            JsonDeviceInfoHelper.GenerateDeviceJsonObject(groupId, m_ecatSys, rootObject);
            JObject FsvControlObject = new JObject();
            int count = 0;
            // Keys run on across all devices. For example, a 4-channel AO entry followed by a
            // 2-channel DO entry gives Pnt#0 to Pnt#3 for the AO channels and Pnt#4 and Pnt#5 for
            // the DO ones.
            foreach(var keyValPair in m_deviceSafetyInfo)
            {
                DeviceSafetyInfo ssInfo = keyValPair.Value;
                for(int i = 0; i < ssInfo.channelCount; i++)
                {
                    int slotId = m_ecatSys.GetEcatSubDevice(ssInfo.subDeviceId).GetDeviceInfo().SlotId;
                    // Channels are identified in the file by a group-relative device number
                    // instead of the sub-device ID. RefreshDeviceSafetyInfoFromFileHelper turns
                    // this number back through DeviceNumberToSlotId and GetSubDeviceId.
                    int numId = JsonDeviceInfoHelper.SlotIdToDeviceNumber(groupId,slotId);
                    JObject ChannelObject = new JObject
                            {
                                {"UniqueId", numId},
                                {"ChannelNum", i},
                                {"Index", ssInfo.odIndex[i]},
                                {"SubIndex", ssInfo.odSubIndex[i]},
                                {"SafetyEnable", ssInfo.Enabled[i]}
                            };
                    // AO values are written as integers (raw ushort) and DO values as booleans.
                    // The reader relies on this JSON token type to tell which array to fill.
                    if(ssInfo.rawData != null)
                    {
                        ChannelObject.Add("SafetyVal",ssInfo.rawData[i]);
                        
                    }
                    else
                    {
                        ChannelObject.Add("SafetyVal",ssInfo.doValue[i]);
                    }
                    FsvControlObject.Add(string.Format("Pnt#{0}", count), ChannelObject);
                    count++;
                }
            }
             
            rootObject.Add("SafetyCtr", FsvControlObject);

            //write file
            string localFileName = string.Format(FsvConfigFileNameFormat, groupId);
            string tempPath = FtpHelper.GetTempPath();
            // The using block disposes the writer, which flushes the JSON to disk before the file
            // is uploaded below.
            using (StreamWriter file = new StreamWriter(tempPath + localFileName))
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Formatting = Newtonsoft.Json.Formatting.Indented;
                string outputToFile = JsonConvert.SerializeObject(rootObject, settings);
                file.Write(outputToFile);
            }

            //transfer file
            if (m_ecatSys.SetFtpState(true) == false)
            {
                m_view.ShowMessage(true, "Failed to SetFtpState to enable");
                return;
            }

            System.Threading.Thread.Sleep(1000);

            // A failed folder creation skips the upload. Either failure is reported, FTP is still
            // disabled, and the group is not marked Matched.
            bool uploaded = true;
            if (FtpHelper.CreateRemoteFolder(m_ecatSys.IpAddress, FsvConfigRemotePath) == false)
            {
                m_view.ShowMessage(true, "Failed to Create folder in Device");
                uploaded = false;
            }
            else if (FtpHelper.TransferConfigFileToDevice(m_ecatSys.IpAddress, tempPath, localFileName, FsvConfigRemotePath, localFileName) == false)
            {
                m_view.ShowMessage(true, "Failed to Transfer Config File to Device");
                uploaded = false;
            }
            // Called whether or not the upload succeeded, before FTP is turned off.
            m_ecatSys.SyncSystemMemory();
            if (m_ecatSys.SetFtpState(false) == false)
            {
                m_view.ShowMessage(true, "Failed to SetFtpState to disable");
                return;
            }
            if (!uploaded)
            {
                return;
            }
            
            // Reached only if the upload succeeded and FTP was disabled successfully. Only then is
            // the group marked Matched and the pending-changes state reset.
            FsvApplyConfig(groupId);
            m_view.UpdateTopologyStatus(TcpWatchDogFsvState.Matched.ToString());
            m_view.ResetFsvModificationState();
        }

        /// <summary>
        /// Opens the safety dialog that fits the clicked sub-device. A sub-device with both AO and
        /// DO bits gets the AO dialog, and one with neither, or an unknown ID, gets nothing.
        /// </summary>
        void View_FsvSettingButtonClicked(object sender, TcpWatchDogFsvView.FsvSettingClickedEventArgs arg)
        {
            int id = arg.subDeviceId;
            int rowindex = arg.rowIndex;
            EcatSubDevice ecatSubDevice = m_ecatSys.GetEcatSubDevice(id);
            if (ecatSubDevice != null)
            {
                FunctionBitMap tempBitMap = ecatSubDevice.GetFunctionBitMap();
                if ((tempBitMap & FunctionBitMap.AO) == FunctionBitMap.AO)
                {
                    ShowAoFsvSettingDialog(id,rowindex);
                }
                else if ((tempBitMap & FunctionBitMap.DO) == FunctionBitMap.DO)
                {
                    ShowDoFsvSettingDialog(id, rowindex);
                }
            }
        }

        /// <summary>
        /// Shows the DO safety dialog, filled from the stored entry when there is one and otherwise
        /// with every channel off and disabled. Changes come back through
        /// formDoSafetySetting_ApplySafetyValueClick while the dialog is open. After it closes, the
        /// grid row is flagged as modified if the dialog says so.
        /// </summary>
        private void ShowDoFsvSettingDialog(int subDeviceId, int rowIndex)
        {
            DoModule doModule = (DoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.DO);
            int doCount = (int)doModule.GetChannelCount();
            bool[] bVal = new bool[doCount];
            bool[] bEnable = new bool[doCount];
            if (m_deviceSafetyInfo.ContainsKey(subDeviceId))
            {
                DeviceSafetyInfo ssInfo = m_deviceSafetyInfo[subDeviceId];
                // These are the same array objects held in the dictionary entry, not copies, so a
                // dialog that changes them in place also changes the stored entry.
                bVal = ssInfo.doValue;
                bEnable = ssInfo.Enabled;
            }
            bool retEnable = false;
            retEnable = doModule.GetSafetyValueEnable(0, ref retEnable) == AmaxErr.AmaxSuccess ? true : false;
            FormAmaxDoSafetySetting formDoSafetySetting = new FormAmaxDoSafetySetting(subDeviceId, doCount, bVal, bEnable, retEnable);
            formDoSafetySetting.ApplySafetyValueClick += new FormAmaxDoSafetySetting.EventHandler_ApplySafetyValueClick(formDoSafetySetting_ApplySafetyValueClick);
            UtClass.ApplyAutoFontSizeToStandaloneDialog(formDoSafetySetting, m_view);  // Apply dynamic font size for standalone forms
            formDoSafetySetting.ShowDialog();
            if (formDoSafetySetting.IsModified)
            {
                m_view.UpdateDataGridRowState(rowIndex, true);
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // after IsModified has been read.
            formDoSafetySetting.Dispose();
        }

        /// <summary>
        /// Handles Apply in the DO dialog. The values go to the module only when the dialog asks
        /// for that, but the dictionary is always updated so the next topology upload includes
        /// them. A new entry's channel count is taken from the length of the value array, and its
        /// OD addresses are looked up from the module's output PDO entries.
        /// </summary>
        private void formDoSafetySetting_ApplySafetyValueClick(int subDeviceId, bool[] bVal, bool[] bEnable, bool bApplyToModuleFsv)
        {
            if (bApplyToModuleFsv)
            {
                ApplyDoSafetySettingToModule(subDeviceId, bVal, bEnable);
            }
            if (m_deviceSafetyInfo.ContainsKey(subDeviceId))
            {
                DeviceSafetyInfo tempInfo = m_deviceSafetyInfo[subDeviceId];
                tempInfo.doValue = bVal;
                tempInfo.Enabled = bEnable;
                // Stores the changed struct copy back, since changing tempInfo alone would leave
                // the dictionary entry as it was.
                m_deviceSafetyInfo[subDeviceId] = tempInfo;
            }
            else
            {
                uint[] tempIndex, tempRelativeIndex;
                GetDOSafetyValueOdInfo(subDeviceId, bVal.Length, out tempIndex, out tempRelativeIndex);
                DeviceSafetyInfo tempInfo = new DeviceSafetyInfo
                {
                    subDeviceId = subDeviceId,
                    doValue = bVal,
                    Enabled = bEnable,
                    channelCount = bVal.Length,
                    odIndex = tempIndex,
                    odSubIndex = tempRelativeIndex
                };
                m_deviceSafetyInfo.Add(subDeviceId, tempInfo);
            }
        }

        /// <summary>
        /// Turns the module's AmaxErr result into a bool, where true means AmaxSuccess.
        /// </summary>
        private bool SetDOSafetyEnable(DoModule DoModule, int idxChannel, bool bVal)
        {
            if (DoModule.SetSafetyValueEnable(idxChannel,bVal) != AmaxErr.AmaxSuccess)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the AO safety dialog for a sub-device that already has a dictionary entry. Such an
        /// entry exists after a group refresh from the file or from the device. For each channel,
        /// the stored raw value is converted to a scaled value, and the range name, value format
        /// and high/low limits are read from the module so the dialog can show and bound the input.
        /// </summary>
        private void ShowAoFsvSettingDialog(int subDeviceId, int rowIndex)
        {
            if (!m_deviceSafetyInfo.ContainsKey(subDeviceId))
            {
                m_view.ShowMessage(true, "Device safety info not found.");
                return;
            }

            DeviceSafetyInfo ssInfo = m_deviceSafetyInfo[subDeviceId];
            float[] sScaleData = new float[ssInfo.channelCount];
            bool[] bEnable = new bool[ssInfo.channelCount];
            string[] szScaleName = new string[ssInfo.channelCount];
            FormAmaxAoSafetySetting.Boundary[] scaleDataBoundary = new FormAmaxAoSafetySetting.Boundary[ssInfo.channelCount];
            string[] szScaleValueFormat = new string[ssInfo.channelCount];
            AoModule aoModule = (AoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
            for (int i = 0; i < ssInfo.channelCount; i++)
            {
                // szScaleName starts empty for each channel. When GetRange fails, both the range
                // name and the value format are left unset for that channel.
                int range = 0;
                szScaleName[i] = "";
                if (aoModule.GetRange(i, ref range) == AmaxErr.AmaxSuccess)
                {
                    string rangeName = "";
                    if(aoModule.GetRangeName(range, ref rangeName))
                    {
                        szScaleName[i] = rangeName;
                    }

                    szScaleValueFormat[i] = AmaxHelper.GetValueFormatByRange(range);
                }

                string fRangeName = "";
                // The range high and low values become the dialog's per-channel limits.
                // GetAOSafetyValueRawData later clamps entered values to the same limits.
                aoModule.GetRangeHighLow(i, ref scaleDataBoundary[i].fMax, ref scaleDataBoundary[i].fMin, ref fRangeName);

                sScaleData[i] = (float)aoModule.AoTransferToScaleData(i, ssInfo.rawData[i]);

                bEnable[i] = ssInfo.Enabled[i];
            }
            FormAmaxAoSafetySetting formAoSafetySetting = new FormAmaxAoSafetySetting(subDeviceId, ssInfo.channelCount, bEnable, sScaleData, szScaleName,
                scaleDataBoundary, szScaleValueFormat);
            formAoSafetySetting.ApplySafetyValueClick += new FormAmaxAoSafetySetting.EventHandler_ApplySafetyValueClick(formAoSafetySetting_ApplySafetyValueClick);
            UtClass.ApplyAutoFontSizeToStandaloneDialog(formAoSafetySetting, m_view);  // Apply dynamic font size for standalone forms
            formAoSafetySetting.ShowDialog();

            if (formAoSafetySetting.IsModified)
            {
                m_view.UpdateDataGridRowState(rowIndex, true);
            }
            formAoSafetySetting.Dispose();
        }

        /// <summary>
        /// Writes DO safety values, then enable flags, to the module channel by channel. Each loop
        /// stops at the first channel that fails and gives one message. The enable loop still runs
        /// after a failure in the value loop, and nothing happens when the module cannot be found.
        /// </summary>
        private void ApplyDoSafetySettingToModule(int subDeviceId, bool[] bVal, bool[] bEnable)
        {
            DoModule doModule = (DoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.DO);
            if (doModule != null)
            {
                bool actionResult = false;
                for (int ii = 0; ii < bVal.Length; ii++)
                {
                    actionResult = SetDOSafetyValue(doModule, ii, bVal[ii]);
                    if (!actionResult)
                    {
                        break;
                    }
                }
                
                if (!actionResult)
                {
                    m_view.ShowMessage(true, "Set DO safety value failed.");
                }

                for (int jj = 0; jj < bEnable.Length; jj++)
                {
                    actionResult = SetDOSafetyEnable(doModule, jj, bEnable[jj]);
                    if (!actionResult)
                    {
                        break;
                    }
                }

                if (!actionResult)
                {
                    m_view.ShowMessage(true, "Set DO safety enable failed.");
                }
            }
        }

        private bool SetDOSafetyValue(DoModule DoModule, int idxChannel, bool bVal)
        {
            if (DoModule.SetSafetyValue(idxChannel,bVal) != AmaxErr.AmaxSuccess)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns the module's AmaxErr result into a bool, where true means AmaxSuccess.
        /// </summary>
        private bool SetAOSafetyValue(AoModule AoModule, int idxChannel, ushort uVal)
        {
            if (AoModule.SetSafetyValue(idxChannel,uVal) != AmaxErr.AmaxSuccess)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The AO version of ApplyDoSafetySettingToModule. It writes raw safety values, then enable
        /// flags, stops each loop at the first failing channel with one message, and also runs the
        /// enable loop after a value failure.
        /// </summary>
        private void ApplyAoSafetySettingToModule(int subDeviceId, ushort[] uVal, bool[] bEnable)
        {
            AoModule aoModule = (AoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
            if (aoModule != null)
            {
                bool actionResult = false;
                for (int ii = 0; ii < uVal.Length; ii++)
                {
                    actionResult = SetAOSafetyValue(aoModule,ii,uVal[ii]);
                    if (!actionResult)
                    {
                        break;
                    }
                }

                if (!actionResult)
                {
                    m_view.ShowMessage(true, "Set AO safety value failed.");
                }

                for (int ii = 0; ii < bEnable.Length; ii++)
                {
                    actionResult = SetAOSafetyEnable(aoModule, ii, bEnable[ii]);
                    if (!actionResult)
                    {
                        break;
                    }
                }

                if (!actionResult)
                {
                    m_view.ShowMessage(true, "Set AO safety enable failed.");
                }
            }
        }

        /// <summary>
        /// Turns the dialog's text values into raw AO counts, one per string, with channel i
        /// matching string i. Each value is clamped to that channel's range before conversion, so
        /// with a range of -10 to 10 the text "12.5" is stored as the raw value for 10. When the
        /// module is not found, every raw value stays 0.
        /// </summary>
        private void GetAOSafetyValueRawData(int subDeviceId, string[] szVal, out ushort[] uRawData)
        {
            uRawData = new ushort[szVal.Length];
            AoModule aoModule = (AoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
            if (aoModule != null)
            {
                for (int i = 0; i < szVal.Length; i++)
                {
                    float fVal;
                    float fMax = 0, fMin = 0;
                    string szRefRange = "";
                    fVal = ClassBasicFcn.ConvertUSSingle(szVal[i]);
                    aoModule.GetRangeHighLow(i, ref fMax, ref fMin, ref szRefRange);
                    if (fVal > fMax)
                    {
                        fVal = fMax;
                    }
                    if (fVal < fMin)
                    {
                        fVal = fMin;
                    }
                    uRawData[i] = aoModule.AoTransferToRawData(i, fVal);
                }
            }
        }

        /// <summary>
        /// Finds each AO channel's output OD index and sub-index by building the channel's PDO
        /// field name from the AoModule format string. When the sub-device is not found, both
        /// arrays stay filled with zeros.
        /// </summary>
        private void GetAOSafetyValueOdInfo(int subDeviceId, int channelCnt, out uint[] odIndex, out uint[] odSubIndex)
        {
            odIndex = new uint[channelCnt];
            odSubIndex = new uint[channelCnt];
            EcatSubDevice ecatDevice = m_ecatSys.GetEcatSubDevice(subDeviceId);
            if (ecatDevice != null)
            {
                for (int i = 0; i < channelCnt; i++)
                {
                    string szEntry = string.Format(AoModule.UiControlFieldAoOutput, i);
                    EcatOdEntry entryInfo = ecatDevice.Pdo.GetOutPdoOdEntry(szEntry);
                    odIndex[i] = entryInfo.Index;
                    odSubIndex[i] = entryInfo.SubIndex;
                }
            }
        }

        /// <summary>
        /// Same lookup for DO channels with the DoModule field format. A channel whose PDO entry is
        /// not found keeps index and sub-index 0.
        /// </summary>
        private void GetDOSafetyValueOdInfo(int subDeviceId, int channelCnt, out uint[] odIndex, out uint[] odSubIndex)
        {
            odIndex = new uint[channelCnt];
            odSubIndex = new uint[channelCnt];
            EcatSubDevice ecatDevice = m_ecatSys.GetEcatSubDevice(subDeviceId);
            if (ecatDevice != null)
            {
                for (int i = 0; i < channelCnt; i++)
                {
                    string szEntry = string.Format(DoModule.OutputPdoFieldDo, i);
                    EcatOdEntry entryInfo = ecatDevice.Pdo.GetOutPdoOdEntry(szEntry);
                    if (entryInfo != null)
                    {
                        odIndex[i] = entryInfo.Index;
                        odSubIndex[i] = entryInfo.SubIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Handles Apply in the AO dialog. The text values are converted and clamped to raw counts
        /// first, so the module and the dictionary get the same raw numbers. The values go to the
        /// module only when the dialog asks for that, while the dictionary entry is always updated
        /// or created.
        /// </summary>
        private void formAoSafetySetting_ApplySafetyValueClick(int subDeviceId, string[] szVal, bool[] bEnable, bool bApplyToModuleFsv)
        {
            ushort[] uVal;
            GetAOSafetyValueRawData(subDeviceId, szVal, out uVal);
            if (bApplyToModuleFsv)
            {
                ApplyAoSafetySettingToModule(subDeviceId, uVal, bEnable);
            }
            if (m_deviceSafetyInfo.ContainsKey(subDeviceId))
            {
                DeviceSafetyInfo tempInfo = m_deviceSafetyInfo[subDeviceId];
                tempInfo.rawData = uVal;
                tempInfo.Enabled = bEnable;
                // Stores the changed struct copy back, since changing tempInfo alone would leave
                // the dictionary entry as it was.
                m_deviceSafetyInfo[subDeviceId] = tempInfo;
            }
            else
            {
                uint[] tempIndex, tempRelativeIndex;
                GetAOSafetyValueOdInfo(subDeviceId, uVal.Length, out tempIndex, out tempRelativeIndex);
                DeviceSafetyInfo tempInfo = new DeviceSafetyInfo
                {
                    subDeviceId = subDeviceId,
                    rawData = uVal,
                    Enabled = bEnable,
                    channelCount = uVal.Length,
                    odIndex = tempIndex,
                    odSubIndex = tempRelativeIndex
                };
                m_deviceSafetyInfo.Add(subDeviceId, tempInfo);
            }
            // The return is redundant, and the method ends the same way without it.
            return;
        }

        private bool SetAOSafetyEnable(AoModule AoModule, int idxChannel, bool bEnable)
        {
            if (AoModule.SetSafetyValueEnable(idxChannel,bEnable) != AmaxErr.AmaxSuccess)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the group's file was read back, its device list matches the
        /// group's current sub-devices, and its SafetyCtr section was parsed. Only in that last
        /// case is m_deviceSafetyInfo replaced. On an earlier false, the dictionary is left as it
        /// was and the caller refills it from the modules.
        /// </summary>
        bool RefreshDeviceSafetyInfoFromFile(int groupId)
        {
            string remoteFileName = string.Format(FsvConfigFileNameFormat, groupId);
            string tempPath = FtpHelper.GetTempPath();
            string serverIP = "";
            //get config file from device
            if (!FtpHelper.ReadBackConfigFromDevice(m_ecatSys, tempPath, remoteFileName, FsvConfigRemotePath, out serverIP))
            {
                return false;
            }
            m_deviceListInFile = null;
            int inFileGroupId;
            // The group ID from the file is read but not compared here, unlike in
            // View_ShowDevicesRecord.
            JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(tempPath + remoteFileName, out inFileGroupId, out m_deviceListInFile);

            //check devices in group match the record in file or not
            bool isMatch = JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(JsonDeviceInfoHelper.GetCurrentDeviceList(m_ecatSys, true, groupId), m_deviceListInFile);
            
            if (!isMatch)
            {
                return false;
            }

            return RefreshDeviceSafetyInfoFromFileHelper(remoteFileName, tempPath, groupId);
        }

        /// <summary>
        /// Refreshes everything for a newly selected group. It lists the group's AO/DO modules in
        /// the view, then loads safety settings from the stored file when it matches. Otherwise it
        /// reads them from the modules and marks the group Unmatched.
        /// </summary>
        void View_OnGroupIndexChanged(object sender, int groupId)
        {
            List<FsvSupportInfo> supportInfoList;
            GetSupportInfoList(groupId, out supportInfoList);
            m_view.UpdateFsvSupportInfo(supportInfoList);

            //set state to Matched (normal state)
            TcpWatchDogFsvState fsvDeviceState = TcpWatchDogFsvState.Matched;
            // The status is first shown as Matched and then set again below once the file check
            // has decided.
            m_view.UpdateTopologyStatus(fsvDeviceState.ToString());

            if (!RefreshDeviceSafetyInfoFromFile(groupId))
            {
                //if Unmatched , read from device
                m_view.UpdateTopologyStatus(TcpWatchDogFsvState.Unmatched.ToString());
                RefreshDeviceSafetyInfoFromDevice(groupId);
            }
            else
            {
                m_view.UpdateTopologyStatus(TcpWatchDogFsvState.Matched.ToString());
            }
        }
        
        /// <summary>
        /// Rebuilds m_deviceSafetyInfo from the safety values and enable flags stored in the
        /// modules of the group. Sub-devices with a group ID conflict, from other groups, or with
        /// neither AO nor DO are skipped. Sub-devices are visited by index i, while the entries are
        /// keyed by deviceInfo.SubDeviceId.
        /// </summary>
        void RefreshDeviceSafetyInfoFromDevice(int groupId)
        {
            AmaxErr formResult;
            int subDeviceCnt = m_ecatSys.GetSubDeviceCount();
            m_deviceSafetyInfo.Clear();
            for (int i = 0; i < subDeviceCnt; i++)
            {
                EcatSubDevice ecatDevice = m_ecatSys.GetEcatSubDevice(i);
                DeviceInfo deviceInfo = ecatDevice.GetDeviceInfo();
                if (!deviceInfo.IsGroupIdComplict)
                {
                    if (deviceInfo.GroupId == groupId)
                    {
                        FunctionBitMap tempBitMap = ecatDevice.GetFunctionBitMap();
                        if ((tempBitMap & FunctionBitMap.AO) == FunctionBitMap.AO)
                        {
                            AoModule aoModule = (AoModule)m_ecatSys.GetModule(i, FunctionBitMap.AO);
                            int channelCount = (int)aoModule.GetChannelCount();
                            ushort[] uVal = new ushort[channelCount];
                            bool[] bEnable = new bool[channelCount];
                            uint[] index, relativeIndex;
                            GetAOSafetyValueOdInfo(deviceInfo.SubDeviceId, channelCount, out index, out relativeIndex);
                            for(int channel=0; channel< channelCount; channel++)
                            {
                                // AmaxNeedDelay is accepted like success here. Any other error
                                // stops reading that module's channels, but the entry is still
                                // added, with defaults for the channels not read.
                                formResult = aoModule.GetSaftyValue(channel, ref uVal[channel]);
                                // AmaxNeedDelay is accepted like success here. Any other error
                                // stops reading that module's channels, but the entry is still
                                // added, with defaults for the channels not read.
                                if (formResult != AmaxErr.AmaxSuccess && formResult != AmaxErr.AmaxNeedDelay)
                                {
                                    m_view.ShowMessage(true, string.Format("Get AO safety value failed for {0}.", deviceInfo.UniqueDeviceName));
                                    break;
                                }
                                formResult = aoModule.GetSafetyValueEnable(channel, ref bEnable[channel]);
                                if (formResult != AmaxErr.AmaxSuccess && formResult != AmaxErr.AmaxNeedDelay)
                                {
                                    m_view.ShowMessage(true, string.Format("Get AO safety enable state failed for {0}.", deviceInfo.UniqueDeviceName));
                                    break;
                                }
                            }
                            DeviceSafetyInfo deviceState = new DeviceSafetyInfo
                            {
                                subDeviceId = deviceInfo.SubDeviceId,
                                channelCount = channelCount,
                                rawData = uVal,
                                doValue = null,
                                Enabled = bEnable,
                                odIndex = index,
                                odSubIndex = relativeIndex
                            };
                            m_deviceSafetyInfo.Add(deviceInfo.SubDeviceId, deviceState);
                        }
                        else if((tempBitMap & FunctionBitMap.DO) == FunctionBitMap.DO)
                        {
                            DoModule doModule = (DoModule)m_ecatSys.GetModule(i, FunctionBitMap.DO);
                            int channelCount = (int)doModule.GetChannelCount();
                            bool[] bVal = new bool[channelCount];
                            bool[] bEnable = new bool[channelCount];
                            uint[] index, relativeIndex;
                            GetDOSafetyValueOdInfo(deviceInfo.SubDeviceId, channelCount, out index, out relativeIndex);
                            for (int channel = 0; channel < channelCount; channel++)
                            {
                                // The DO channels are read the same way as the AO channels above:
                                // AmaxNeedDelay is accepted, another error gives a message and
                                // stops the channel loop, and the partly filled entry is still
                                // added.
                                formResult = doModule.GetSafetyValue(channel, ref bVal[channel]);
                                if (formResult != AmaxErr.AmaxSuccess && formResult != AmaxErr.AmaxNeedDelay)
                                {
                                    m_view.ShowMessage(true, string.Format("Get DO safety value failed for {0}.", deviceInfo.UniqueDeviceName));
                                    break;
                                }
                                formResult = doModule.GetSafetyValueEnable(channel, ref bEnable[channel]);
                                if (formResult != AmaxErr.AmaxSuccess && formResult != AmaxErr.AmaxNeedDelay)
                                {
                                    m_view.ShowMessage(true, string.Format("Get DO safety enable state failed for {0}.", deviceInfo.UniqueDeviceName));
                                    break;
                                }
                            }
                            DeviceSafetyInfo deviceState = new DeviceSafetyInfo
                            {
                                subDeviceId = deviceInfo.SubDeviceId,
                                channelCount = channelCount,
                                rawData = null,
                                doValue = bVal,
                                Enabled = bEnable,
                                odIndex = index,
                                odSubIndex = relativeIndex
                            };
                            m_deviceSafetyInfo.Add(deviceInfo.SubDeviceId, deviceState);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists every AO or DO sub-device of the group without a group ID conflict, using the same
        /// filter as RefreshDeviceSafetyInfoFromDevice. The view uses the list to show which
        /// modules can have safety values.
        /// </summary>
        private void GetSupportInfoList(int groupId, out List<FsvSupportInfo> fsvSupportInfoList)
        {
            fsvSupportInfoList = new List<FsvSupportInfo>();
            int subDeviceCnt = m_ecatSys.GetSubDeviceCount();
            for (int i = 0; i < subDeviceCnt; i++)
            {
                EcatSubDevice ecatDevice = m_ecatSys.GetEcatSubDevice(i);
                DeviceInfo deviceInfo = ecatDevice.GetDeviceInfo();
                if (deviceInfo.IsGroupIdComplict == false && deviceInfo.GroupId == groupId)
                {
                    FunctionBitMap tempBitMap = ecatDevice.GetFunctionBitMap();
                    if ((tempBitMap & FunctionBitMap.AO) == FunctionBitMap.AO || (tempBitMap & FunctionBitMap.DO) == FunctionBitMap.DO)
                    {
                        FsvSupportInfo tempInfo = new FsvSupportInfo();
                        tempInfo.moduleName = deviceInfo.UniqueDeviceName;
                        tempInfo.moduleDesc = deviceInfo.Description;
                        tempInfo.subDeviceId = deviceInfo.SubDeviceId;
                        fsvSupportInfoList.Add(tempInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds m_deviceSafetyInfo from the "SafetyCtr" object of the local copy of the file.
        /// Each "Pnt#n" entry sets one channel of one sub-device. Entries that fail to parse or
        /// convert, that name an unknown sub-device, or that have a channel number at or above the
        /// module's channel count are skipped without a message. A missing SafetyCtr section
        /// returns false with the dictionary already cleared.
        /// </summary>
        bool RefreshDeviceSafetyInfoFromFileHelper(string fileName, string filePath,int groupId)
        {
            m_deviceSafetyInfo.Clear();
            JObject jsonText = JObject.Parse(File.ReadAllText(filePath + fileName));
            JObject root = (JObject)jsonText["SafetyCtr"];
            if (root == null)
            {
                m_view.ShowMessage(true, "Failed to get safety config from Device");
                return false;
            }

            ushort val = 0;
            bool bVal = false;

            foreach (var pnt in root)
            {
                int subDeviceId;
                int chNum;
                bool enable;
                uint odIndex;
                uint odSubIndex;
                try
                {
                    JObject point = (JObject)pnt.Value;

                    // Reverses the mapping used when writing: the group-relative device number
                    // becomes a slot and then the sub-device ID in the current system.
                    int slotId = JsonDeviceInfoHelper.DeviceNumberToSlotId(groupId, (int)point["UniqueId"]);
                    subDeviceId = m_ecatSys.GetSubDeviceId(groupId, slotId);
                    chNum = (int)point["ChannelNum"];
                    enable = (bool)point["SafetyEnable"];

                    odIndex = (uint)point["Index"];
                    odSubIndex = (uint)point["SubIndex"];

                    // The JSON token type tells the two kinds apart, as view_UpdateTopology wrote
                    // them: an integer is an AO raw value and a boolean is a DO value.
                    if (point["SafetyVal"].Type == JTokenType.Integer)
                    {
                        val = (ushort)point["SafetyVal"];
                    }
                    else if(point["SafetyVal"].Type == JTokenType.Boolean)
                    {
                        bVal = (bool)point["SafetyVal"];
                    }
                }
                catch (Exception)
                {
                    continue;
                }

                DeviceSafetyInfo info;
                if (m_deviceSafetyInfo.ContainsKey(subDeviceId))
                {
                    info = m_deviceSafetyInfo[subDeviceId];
                }
                else
                {
                    // The first point seen for a sub-device creates its entry, sized from the
                    // module's current channel count, with AO checked before DO. Channels that no
                    // point mentions keep zero or false values.
                    info = new DeviceSafetyInfo();
                    EcatSubDevice subDevice = m_ecatSys.GetEcatSubDevice(subDeviceId);
                    if(subDevice == null)
                    {
                        continue;
                    }
                    FunctionBitMap tempBitMap = subDevice.GetFunctionBitMap();
                    int channelCount = 0;
                    if ((tempBitMap & FunctionBitMap.AO) > 0)
                    {
                        AoModule aoModule = (AoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
                        channelCount = (int)aoModule.GetChannelCount();
                        info.channelCount = channelCount;
                        info.rawData = new ushort[channelCount];
                        info.doValue = null;
                    }
                    else if((tempBitMap & FunctionBitMap.DO) > 0)
                    {
                        DoModule aoModule = (DoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.DO);
                        channelCount = (int)aoModule.GetChannelCount();
                        info.channelCount = channelCount;
                        info.rawData = null;
                        info.doValue = new bool[channelCount];
                    }
                    info.Enabled = new bool[channelCount];
                    info.subDeviceId = subDeviceId;
                    info.odIndex = new uint[channelCount];
                    info.odSubIndex = new uint[channelCount];
                }
                
                // Only channel numbers below the module's channel count are used. For a 4-channel
                // module, a point with ChannelNum 4 or higher is ignored.
                if (info.channelCount > chNum)
                {
                    if (info.rawData != null)
                    {
                        info.rawData[chNum] = val;
                    }
                    else
                    {
                        info.doValue[chNum] = bVal;
                    }
                    
                    info.Enabled[chNum] = enable;

                    info.odIndex[chNum] = odIndex;
                    info.odSubIndex[chNum] = odSubIndex;

                    // Stores the struct back. This is what adds a newly created entry and keeps
                    // field values changed in the copy.
                    m_deviceSafetyInfo[subDeviceId] = info;
                }
            }
                      
            return true;
        }
    }
}
