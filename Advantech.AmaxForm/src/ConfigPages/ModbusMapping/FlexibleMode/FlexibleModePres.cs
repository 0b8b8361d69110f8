/*
 * Drives the flexible Modbus mapping page. It turns view events into device calls and keeps
 * per-group catalog selections in a FlexibleModeHelper. From those catalogs it rebuilds two tree
 * models, one for coils and one for holding registers, and it writes or reads the JSON config
 * files that move to and from the device over FTP. Changing groups reads the match state, table
 * mode and active file index from the device, downloads the active file and marks the functions it
 * lists as selected. Updating a topology copies checkbox states back into the catalogs, recomputes
 * start addresses, uploads regenerated JSON, then triggers a remap and waits for it.
 * m_currentFileIndex and m_tableMode are shared by these paths and decide which file name is read
 * or written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Text;
using IOUserCtl;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Aga.Controls.Tree;
using Node = Aga.Controls.Tree.Node;
using Advantech.IOUserCtl;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Advantech.AdamForm;
using static Advantech.AmaxLib.CodesysHelper;
using static Advantech.AmaxLib.AmaxHelper;
using Advantech.AmaxLib.Structure;
using Advantech.AmaxLib.SoftLogic;
using Advantech.AmaxLib.Modules;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FlexibleMode
{
    class FlexibleModePres
    {
        private EcatSystem m_ecatSys;
        private IFlexibleModeView m_view;
        /// <summary>
        /// Holds the per-group coil and holding-register catalog lists that every tree rebuild,
        /// JSON generation and selection update reads from and writes into.
        /// </summary>
        FlexibleModeHelper m_flexibleMode;
        /// <summary>
        /// Only together with an Amax5070 device does this flag enable the table-mode and
        /// file-index calls; otherwise those calls are skipped and m_tableMode stays at the
        /// single-file value set on group change.
        /// </summary>
        bool m_isSupportAdvancedMappingMode;
        /// <summary>
        /// Holds the device-reported config file number for the selected group, refreshed on group
        /// change and after a finished apply; file 0 maps to the base file name, any other number
        /// to the _T name.
        /// </summary>
        private int m_currentFileIndex; // unmatchedFileIndex(255) means unmatched
        /// <summary>
        /// Read back from the device on group change and after apply;
        /// FormSettingMultiCfgFile_GetMappingConfigFilesStatus reports an active file only when
        /// this is AutoSelectInMultiFile.
        /// </summary>
        private FlexibleTableMode m_tableMode; //modeMultiFiles or modeAutoCycle
        /// <summary>
        /// Both tree models are created once, handed to the view in Init, and afterwards only
        /// cleared and refilled in place by UpdateFlexibleModeAdvTree; the CSV export and
        /// SetFunctionSelectionState read the checkbox states the user set on them.
        /// </summary>
        private TreeModel m_treeViewModelRegister;
        private TreeModel m_treeViewModelCoil;
        private const int unmatchedFileIndex = 255;
        /// <summary>
        /// Sizes the file status arrays and bounds the loop that builds the seven remote file
        /// names.
        /// </summary>
        private const int MaxConfigCount = 7; // Maximum number of config files is 7 (0~6)
        /// <summary>
        /// Name of file number 0, e.g. group 2 gives "MBGroupTable2.json"; every caller picks
        /// between this and the next format with the same test on the file number.
        /// </summary>
        private const string modbusFileNameFormat = "MBGroupTable{0}.json";
        /// <summary>
        /// Name of file numbers 1 to 6, e.g. group 2 with file 3 gives "MBGroupTable2_T3.json".
        /// </summary>
        private const string modbusMultiCfgFileNameFormat = "MBGroupTable{0}_T{1}.json";
        const string flexibleModeMatched = "Matched";
        const string flexibleModeUnmatched = "Unmatched";
        /// <summary>
        /// These keys are written by GenerateFlexibleModbusJsonObject and GenerateJsonFile and read
        /// back by ReadFlexibleFunctionsAndTableModeFromFile, so both sides must use the same
        /// strings for saved selections to reload.
        /// </summary>
        const string json0xNodeTitle = "0xInfo";
        const string json4xNodeTitle = "4xInfo";
        const string jsonSdoNodeTitle = "SDO";
        const string jsonFlexibleInfo = "FlexibleInfo";
        /// <summary>
        /// Catalog under which entries flagged IsManuallyAdded are grouped; it is found by exact
        /// name both when the user adds entries and when a file is reloaded.
        /// </summary>
        const string manualAddCatalogName = "Manually added config";
        const int ModuleInfoReservedRowCount = 4;

        /// <summary>
        /// Wires every view event to its handler before calling view.Init, then builds the
        /// FlexibleModeHelper and gives the view the group ids it holds.
        /// </summary>
        public FlexibleModePres(IFlexibleModeView view, EcatSystem EcatSystem, bool isSupportAdvancedMappingMode)
        {
            m_ecatSys = EcatSystem;
            m_isSupportAdvancedMappingMode = isSupportAdvancedMappingMode;
            m_view = view;
            m_view.UpdateTopology += new FlexibleModeView.UpdateTopologyEventHandler(View_UpdateTopology);
            m_view.UpdateAllGroup += new FlexibleModeView.UpdateAllGroupEventHandler(View_UpdateAllGroup);

            m_view.GroupIdChanged += new FlexibleModeView.GroupIdChangedEventHandler(View_GroupIdChanged);
            m_view.ExportCsv += new FlexibleModeView.ExportCsvEventHandler(View_ExportCsv);
            m_view.ShowDeviceRecord += new FlexibleModeView.ShowDeviceRecordEventHandler(View_ShowDeviceRecord);
            m_view.ManualAddConfig += new FlexibleModeView.ManualAddConfigHandler(View_ManualAddConfig);
            m_view.ExportConfigFile += new FlexibleModeView.ExportConfigFileEventHandler(View_ExportConfigFile);
            m_view.SetConfigFiles += new FlexibleModeView.SetConfigFilesEventHandler(View_SetConfigFiles);
            m_treeViewModelRegister = new TreeModel();
            m_treeViewModelCoil = new TreeModel();
            m_view.Init(m_treeViewModelRegister, m_treeViewModelCoil);

            //Init flexible mode information 
            InitFlexibleModeCatalog(out m_flexibleMode); //init catalog of FlexibleMode
            // Group ids are collected as strings without duplicates, in first-seen order, e.g.
            // group infos with ids 1, 2, 1 yield "1", "2".
            List<string> groupIdIntNamesList = new List<string>();
            for (int i = 0; i < m_flexibleMode.m_flexibleModeGroupInfo.Count; i++)
            {
                string tempItemName = m_flexibleMode.m_flexibleModeGroupInfo[i].m_groupInfo.GroupId.ToString();
                if (groupIdIntNamesList.Contains(tempItemName) == false)
                {
                    groupIdIntNamesList.Add(tempItemName); //collecting all group ids
                }
            }
            m_view.InitGroupIdList(groupIdIntNamesList);
        }

        /// <summary>
        /// Show setting dialog for QueryConfigFileStatus, QueryMultiConfigsFilesStatus, UploadConfigFile, TransferConfigFile, UpdateMultiConfigsTableMode
        /// </summary>
        private void View_SetConfigFiles()
        {
            // The dialog calls back into this presenter through the handlers below for each step;
            // the form is a local and is disposed once it closes.
            FormSettingMultiCfgFile frm = new FormSettingMultiCfgFile(m_ecatSys, m_view.GetSelectedGroupId());
            AdamForm.UtClass.ApplyAutoFontSizeToStandaloneDialog(frm, (Control)m_view);
            frm.GetMappingConfigFilesStatus += FormSettingMultiCfgFile_GetMappingConfigFilesStatus;
            frm.GetMappingConfigFileStatus += FormSettingMultiCfgFile_GetMappingConfigFileStatus;
            frm.CheckTopology += FormSettingMultiCfgFile_CheckTopology;
            frm.UpdateConfigFile += FormSettingMultiCfgFile_UpdateConfigFile;
            frm.ExportConfigFile += FormSettingMultiCfgFile_ExportConfigFile;
            frm.UpdateTopology += FormSettingMultiCfgFile_UpdateTopology;

            // ShowDialog blocks until the dialog closes, so every callback runs while it is open
            // and Dispose follows only afterwards.
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// Update Topology from multi config mode file(s) (only used in FormSettingMultiCfgFile)
        /// Note: [UploadConfigFile and TransferConfigFile] are guranteed be called first
        /// </summary>
        /// <param name="groupId">the group to be updated</param>
        /// <returns>true if success</returns>
        private bool FormSettingMultiCfgFile_UpdateTopology(int groupId)
        {
            // The mode comes from the view's current selection rather than m_tableMode, and is
            // written to the device before FlexibleModeApplyConfig, which later reads it back into
            // m_tableMode.
            FlexibleTableMode tableMode = m_view.GetSelectedMappingMode();
            if (m_ecatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070 && m_isSupportAdvancedMappingMode)
            {
                if (!m_ecatSys.Amax5070SetModbusFlexibleConfigMode(groupId, (int)tableMode))
                {
                    m_view.ShowMessage("Failed to Set Modbus Flexible Config Mode", true);
                    m_view.UpdateTopologyStatus(flexibleModeUnmatched);
                    return false;
                }
            }
            // FlexibleModeApplyConfig also returns false when the system has no sub-devices, so in
            // that case memory is not synced and the table mode display is not updated.
            if (FlexibleModeApplyConfig(groupId) == false)
            {
                return false;
            }
            m_ecatSys.SyncSystemMemory();
            // m_tableMode here is whatever FlexibleModeApplyConfig last read, which it refreshes
            // only after a finished wait on an Amax5070 with advanced mode.
            m_view.UpdateTableMode(m_tableMode);
            return true;
        }

        /// <summary>
        /// Export Config File to local folder (only used in FormSettingMultiCfgFile)
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="fileNumber"></param>
        /// <returns></returns>
        private bool FormSettingMultiCfgFile_ExportConfigFile(int groupId, int fileNumber)
        {
            // ExportConfigFile reports its own errors through the view, so this handler returns
            // true whether or not a file was saved.
            ExportConfigFile(groupId, fileNumber);
            return true;
        }

        /// <summary>
        /// Update Config File from local file (only used in FormSettingMultiCfgFile)
        /// Note: should be called before UploadConfigFile()
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="fileNumber"></param>
        /// <param name="localFilePath"></param>
        /// <param name="isActiveFileReset">Out: if active flexible modbus device config file is reset</param>
        /// <returns>true if success</returns>
        private bool FormSettingMultiCfgFile_UpdateConfigFile(int groupId, int fileNumber, string localFilePath, out bool isActiveFileReset)
        {
            // Steps run as enable FTP, pause, transfer the local file under the remote name for
            // fileNumber, disable FTP; a failure at any step shows a message and returns false
            // with isActiveFileReset still false.
            isActiveFileReset = false;
            if (m_ecatSys.SetFtpState(true) == false)
            {
                m_view.ShowMessage("Failed to Set Ftp State to enable", true);
                return false;
            }
            // Each SetFtpState(true) in this class is followed by this same one-second pause
            // before the first FTP operation.
            Thread.Sleep(1000);

            if (FlexibleModeUpdateFromLocalFile(groupId.ToString(), fileNumber, localFilePath) == false)
            {
                m_view.ShowMessage("Failed to upload config file to device", true);
                return false;
            }

            if (m_ecatSys.SetFtpState(false) == false)
            {
                m_view.ShowMessage("Failed to Set Ftp State to disable", true);
                return false;
            }

            // Overwriting the file the device reported as active makes m_currentFileIndex 255, so
            // View_ShowDeviceRecord refuses in AutoSelectInMultiFile mode until an apply reads a
            // new index.
            if (fileNumber == m_currentFileIndex) //if we reset current active mCFG file
            {
                m_currentFileIndex = unmatchedFileIndex;
                isActiveFileReset = true;
            }
            return true;
        }

        /// <summary>
        /// Check Topology for the flexible modbus device config file specified (Called from FormSettingMultiCfgFile)
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="fileNumber"></param>
        /// <returns>true if the file exists and called "CheckTopology" successuflly</returns>
        private bool FormSettingMultiCfgFile_CheckTopology(int groupId, int fileNumber)
        {
            // CheckTopology downloads nothing; it reads only the copy of this name already in the
            // FTP temp folder.
            string remoteFileName = fileNumber == 0 ? string.Format(modbusFileNameFormat, groupId) :
                string.Format(modbusMultiCfgFileNameFormat, groupId, fileNumber);
            CheckTopology(groupId, remoteFileName);
            // Returns true whatever CheckTopology found, since mismatches are shown to the user
            // inside it.
            return true;
        }

        /// <summary>
        /// Export Config File to local folder
        /// </summary>
        void View_ExportConfigFile()
        {
            int groupId = m_view.GetSelectedGroupId();
            // The main page always exports file 0, the base file of the selected group; numbered
            // files are exported from the multi-file dialog.
            ExportConfigFile(groupId, 0);
        }

        /// <summary>
        /// Export Config File to local folder
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="fileNumber"></param>
        private void ExportConfigFile(int groupId, int fileNumber)
        {
            string sFilter = "json files (*.json)|*.json";
           
            string TargetFileNameRowPath;
            // The device is only contacted after the user confirms a target path, so cancelling
            // the save dialog leaves the device untouched.
            int ret = ClassBasicFcn.SaveFileProcessYN("Save flexible mode modbus mapping setting to json file", "Save file?", sFilter, out TargetFileNameRowPath);
            if (ret == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                string errMsg = "";
                string outFileName = "";
                // GetMappingConfigFile leaves the download in the FTP temp folder and returns its
                // name, which for group 1 on the lead coupler may be the group 0 name.
                if (!GetMappingConfigFile(groupId, fileNumber, out errMsg, out outFileName))
                {
                    m_view.ShowMessage(errMsg, true);
                    return;
                }
                try
                {
                    // Copies with overwrite enabled, replacing an existing target; any copy
                    // exception becomes one generic message.
                    File.Copy(FtpHelper.GetTempPath() + outFileName, TargetFileNameRowPath, true);
                }
                catch
                {
                    m_view.ShowMessage("File can't be saved!", true);
                }
            }
        }

        /// <summary>
        /// Manually add flexible config by user
        /// </summary>
        void View_ManualAddConfig()
        {
            int groupId = m_view.GetSelectedGroupId();
            List<FmCatalog> fmCatalogList;
            // Only the holding-register catalog list is searched and extended with the manual
            // catalog; coil catalogs are not involved.
            m_flexibleMode.GetDeviceViewCatalogList(groupId, ModbusCommandType.HoldRegister, out fmCatalogList);
            //The fmCatalog list is from m_flexibleModeGroupInfo, not a backup, so we can got fmCatalog from it.
            FmCatalog fmCatalog = null;
            foreach (FmCatalog c in fmCatalogList)
            {
                if (c.catalogName == manualAddCatalogName)
                {
                    fmCatalog = c;
                    break;
                }
            }
            // When no manual catalog exists yet, one is created selected and appended to the list
            // the helper returned, before the dialog opens.
            if (fmCatalog == null)
            {
                fmCatalog = new FmCatalog(manualAddCatalogName, CatalogType.catalogConfig);
                //Default to catalogConfig type so every catalog function node will be shown in adv tree view
                fmCatalog.isSelected = true;
                fmCatalogList.Add(fmCatalog);
            }

            FormManualAddConfig frm = new FormManualAddConfig(m_ecatSys, groupId, fmCatalog);
            AdamForm.UtClass.ApplyAutoFontSizeToStandaloneDialog(frm, (Control)m_view);
            frm.ShowDialog();
            // The trees are rebuilt from the catalogs only when the dialog reports a change;
            // otherwise the view keeps its current nodes.
            if (frm.IsFmCatalogChanged)
            {
                RefreshFlexiblePage(groupId);
            }
        }

        /// <summary>
        /// Always creates a new FlexibleModeHelper for m_ecatSys and returns true; the constructor
        /// ignores the result.
        /// </summary>
        private bool InitFlexibleModeCatalog(out FlexibleModeHelper flexibleMode)
        {
            flexibleMode = null;
            flexibleMode = new FlexibleModeHelper(m_ecatSys);
            return true;
        }

        /// <summary>
        /// Check if current topology matches the topology in the specified config file in Advantech ADAM-50xx device.
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="remoteFileName">config file with all real location of the device topology in the device system</param>
        private void CheckTopology(int groupId, string remoteFileName)
        {
            int groupIdFromRemoteFile;
            List<FmDeviceInfo> deviceListFromRemoteFile;
            // Reads the group id and device list from the local temp copy of remoteFileName, so
            // the caller must have downloaded it first.
            string tempPath = FtpHelper.GetTempPath();
            JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(tempPath + remoteFileName, out groupIdFromRemoteFile,
                out deviceListFromRemoteFile);
            // A file that belongs to another group stops here, before the compare dialog opens.
            if (groupIdFromRemoteFile != groupId)
            {
                m_view.ShowMessage("The group ID in the config file does not match the selected group ID.", true);
                return;
            }

            FlexibleModeGroupInfo groupInfoLocal = m_flexibleMode.GetGroupInfoById(groupId);
            List<FmDeviceInfo> deviceListLocal = JsonDeviceInfoHelper.GetCurrentDeviceList(m_ecatSys, true, groupId);

            // A device-list mismatch only adds a warning; the compare dialog still opens so the
            // user can see the differences.
            if (!JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(deviceListLocal, deviceListFromRemoteFile))
            {
                m_view.ShowMessage("The current list of sub-devices for this group does not match the configuration " +
                    "file stored in the remote device.", true);
            }

            //launch a dialog to show the compare result
            FormSubDeviceCompareTable subDeviceTable = new FormSubDeviceCompareTable(deviceListFromRemoteFile, deviceListLocal, true);
            AdamForm.UtClass.ApplyAutoFontSizeToStandaloneDialog(subDeviceTable, (Control)m_view);
            // From the compare dialog the user can trigger ClearFlexibleModeConfigFile, which
            // deletes the base file and remaps the selected group.
            subDeviceTable.ClearFlexibleModeConfigFile += ClearFlexibleModeConfigFile;
            subDeviceTable.ShowDialog();
        }

        private void View_ShowDeviceRecord(int groupId)
        {
            string tempPath = FtpHelper.GetTempPath();
            string outFileName = "";
            string errMsg = "";
            // In AutoSelectInMultiFile mode 255 means no file matched, so there is no record to
            // show; in the other mode m_currentFileIndex is used as it stands.
            if (m_view.GetSelectedMappingMode() == FlexibleTableMode.AutoSelectInMultiFile)
            {
                if (m_currentFileIndex == unmatchedFileIndex)
                {
                    m_view.ShowMessage("There is no matched config file, please set the config file and " +
                        "click \"Update Topoloty\" first", true);
                    return;
                }
            }

            // The record is downloaded to the temp folder first because CheckTopology only reads
            // local copies.
            if (!GetMappingConfigFile(groupId, m_currentFileIndex, out errMsg, out outFileName))
            {
                m_view.ShowMessage(errMsg, true);
                return;
            }

            CheckTopology(groupId, outFileName);
        }

        /// <summary>
        /// clear selected flexible mode device configure file and apply configure from selected group
        /// Note: User is confident for executing this functue, that's why 
        /// this function don't need any UserConfirm Process
        /// </summary>
        private void ClearFlexibleModeConfigFile()
        {
            //Step 1 : clear flash data first
            int groupId = m_view.GetSelectedGroupId();
            // Only file 0 of the selected group is deleted; numbered _T files stay on the device.
            string targetRemoteFileName = string.Format(modbusFileNameFormat, groupId);
            if (m_ecatSys.SetFtpState(true) == false)
            {
                m_view.ShowMessage("Failed to Set Ftp State to enable", true);

                return;
            }

            Thread.Sleep(1000);

            // An absent file is skipped, and a failed delete only shows a message; the clear still
            // goes on to the remap.
            if (FtpHelper.CheckFileExisted(m_ecatSys.IpAddress, targetRemoteFileName, ""))
            {
                if (!FtpHelper.DeleteFileFromDevice(m_ecatSys.IpAddress, targetRemoteFileName, ""))
                {
                    m_view.ShowMessage("Failed to Clear config file", true);
                }
            }
            // GetMappingConfigFile accepts the group 0 file as a second candidate for group 1 on
            // the lead coupler, so that file is removed as well.
            if (groupId == m_ecatSys.GroupIdOfLeadCoupler)
            {
                if (groupId == 1)
                {
                    //Compatibility issue, clear the config file of the old firmware
                    string groupIdZeroConfigfileName = string.Format(modbusFileNameFormat, 0);
                    if (FtpHelper.CheckFileExisted(m_ecatSys.IpAddress, groupIdZeroConfigfileName, ""))
                    {
                        if (!FtpHelper.DeleteFileFromDevice(m_ecatSys.IpAddress, groupIdZeroConfigfileName, ""))
                        {
                            m_view.ShowMessage("Failed to Clear config file of GroupID 0 (It's for old version of image)", true);
                        }
                    }
                }
            }
            // If disabling FTP fails, the remap in step 2 is skipped.
            if (m_ecatSys.SetFtpState(false) == false)
            {
                m_view.ShowMessage("Failed to Set Ftp State to disable", true);

                return;
            }

            //Step 2 : re-config flexible mode
            FlexibleModeApplyConfig(groupId);
        }

        /// <summary>
        /// Asks the device to remap flexible mode, waits for it, then shows the new match state
        /// and, after a finished wait with advanced mode, reads back file index and table mode.
        /// Returns false on a failed remap, when there are no sub-devices, or when a read-back
        /// fails.
        /// </summary>
        private bool FlexibleModeApplyConfig(int groupId)
        {
            if (m_ecatSys.Amax5070ReMapFlexibleMode() == false)
            {
                m_view.ShowMessage("Failed to re-config flexible mode", true);
                return false;
            }

            // With no sub-devices there is nothing to wait for: the success message is shown and
            // false is returned, so callers skip SyncSystemMemory and the table-mode update.
            if (m_ecatSys.GetSubDeviceCount() == 0)
            {
                m_view.ShowMessage("Apply Setting Successfully", false);
                return false;
            }

            //Step 3 : wait for applying new configure to device
            Cursor.Current = Cursors.WaitCursor;
            // The wait dialog polls CheckModbusConfigFinished, and its WaitingStatus afterwards
            // tells whether the device finished or the wait timed out.
            AdamForm.FormWaitFoStatus form = new AdamForm.FormWaitFoStatus(0, 60 * 1000, false);
            form.GetStatus += CheckModbusConfigFinished;
            form.ShowDialog();
            TaskWaitingStatus st = form.WaitingStatus;
            form.Dispose();
            Cursor.Current = Cursors.Default;

            //Step 4 : If have no error, start to show updated data on table
            string flexibleState = flexibleModeUnmatched;
            // The match state is read and shown whatever the wait outcome, so a timeout still
            // updates the status text.
            RefreshModbusMode(groupId, out flexibleState);
            m_view.UpdateTopologyStatus(flexibleState);
            if (st == AdamForm.TaskWaitingStatus.Timeout)
            {
                m_view.ShowMessage("Modbus Setting Update is timeout !", true);
            }
            else if (st == AdamForm.TaskWaitingStatus.Finished)
            {
                m_view.ShowMessage("Apply Setting Successfully", false);
                //get current mapping table mode and config file index
                if (m_ecatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070 && m_isSupportAdvancedMappingMode)
                {
                    if (!m_ecatSys.GetModbusFlexibleCfgFileIndex(groupId, out m_currentFileIndex))
                    {
                        m_view.ShowMessage("Failed to get flexible config file number", true);
                        return false;
                    }
                    int tableMode;
                    if (!m_ecatSys.Amax5070GetModbusFlexibleConfigMode(groupId, out tableMode))
                    {
                        m_view.ShowMessage("Failed to get flexible table mode", true);
                        return false;
                    }
                    m_tableMode = (FlexibleTableMode)tableMode;
                    if (flexibleState == flexibleModeMatched && m_tableMode == FlexibleTableMode.AutoSelectInMultiFile)
                    {
                        // Only a matched group in multi-file mode shows its file index, e.g.
                        // "Matched (File Index:3)".
                        flexibleState = flexibleState + string.Format(" (File Index:{0})", m_currentFileIndex);
                        m_view.UpdateTopologyStatus(flexibleState);
                    }
                }
            }
            // A timeout still returns true; after a finished wait only a failed read-back returns
            // false.
            return true;
        }

        private AdamForm.FuncCheckStatus CheckModbusConfigFinished()
        {
            // Finished is reported only when the busy query succeeds and says not busy; a failed
            // query and a busy device both report Timeout.
            bool isBusy = true;
            AdamForm.FuncCheckStatus rt = AdamForm.FuncCheckStatus.Timeout;
            if (m_ecatSys.Amax5070CheckFlexibleModeMappingBusy(ref isBusy))
            {
                if (isBusy == false)
                {
                    rt = AdamForm.FuncCheckStatus.Finished;
                }
            }
            return rt;
        }

        void View_ExportCsv()
        {
            string sFilter = "Comma separated values (*.csv)|*.csv";
            string TargetFileNameRowPath;
            int ret = ClassBasicFcn.SaveFileProcessYN("Save modbus address setting to csv file", "Save file?", sFilter, out TargetFileNameRowPath);

            if (ret == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                StreamWriter sw = null;
                try
                {
                    // UTF8Encoding(true) writes a byte order mark first. The header has twelve
                    // columns, and each data row written below carries twelve values followed by a
                    // trailing comma.
                    sw = new StreamWriter(TargetFileNameRowPath, false, new UTF8Encoding(true));
                    //output csv File header
                    sw.WriteLine("StartAddress,AddressLength,DataType,Catalog,Function,Device Description,Device ID,Unit,Range High/Low,IO Type,Access Mode,IP Address");

                    //get list of device description
                    List<string> descriptionNameListInCsv = new List<string>();
                    // The coil pass runs before any names are collected, so it gets an empty list
                    // and every OutputPDO coil row is written NoAccess, matching the access
                    // GetNodeAccessMode already gives coil outputs.
                    GenerateFlexibleModbusFile(m_treeViewModelCoil, sw, descriptionNameListInCsv); //write Coil Part to file
                    // Row names from checked coil functions are gathered here and then decide, in
                    // the register pass, which OutputPDO rows keep their access mode.
                    CollectDescriptionNames(m_treeViewModelCoil, ref descriptionNameListInCsv);
                    //file version V2: only generate coil if it's the description of input or output module
                    GenerateFlexibleModbusFile(m_treeViewModelRegister, sw, descriptionNameListInCsv); //write Register Part to file 
                    sw.Close();
                }
                catch
                {
                    // Any exception while writing ends in this message and may leave a partly
                    // written file; finally disposes the writer in every case.
                    m_view.ShowMessage("File can't be opened!", true);
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Walks catalog, function and row levels and adds the row name of every row under a
        /// checked function; a name appears once per function it occurs in.
        /// </summary>
        private void CollectDescriptionNames(TreeModel treeModel, ref List<string> descriptionNameListInCsv)
        {
            foreach (Node node in treeModel.Nodes)
            {
                foreach (Node subNode in node.Nodes)
                {
                    //if function level node is checked, then device level node wil be checked.
                    if (subNode.IsChecked)
                    {
                        foreach (ExtendNode devNode in subNode.Nodes)
                        {
                            descriptionNameListInCsv.Add(devNode.DeviceName);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes one CSV line per row under each checked function; catalog and function nodes
        /// themselves produce no lines.
        /// </summary>
        private void GenerateFlexibleModbusFile(TreeModel treeModel, StreamWriter streamWriter,
            List<string> descriptionNameListInCsv)
        {
            string unitName = "";
            string highLow = "";
            foreach (Node catNode in treeModel.Nodes)
            {
                foreach (Node funcNode in catNode.Nodes)
                {
                    //if function level node is checked, then device level node wil be checked.
                    if (funcNode.IsChecked)
                    {
                        Collection<Node> devNodeList = funcNode.Nodes;
                        string catalogName = ((ExtendNode)catNode).DeviceName;
                        string funcName = ((ExtendNode)funcNode).DeviceName;
                        foreach (ExtendNode devNode in devNodeList)
                        {
                            // The Tag is the ModbusInfoBackup set when the row was built,
                            // supplying data type, IO type and access mode.
                            ModbusInfoBackup bkInfo = (ModbusInfoBackup)devNode.Tag;
                            //Write Data
                            streamWriter.Write(devNode.DataOffset + ",");
                            streamWriter.Write(devNode.DataLength + ",");
                            streamWriter.Write(bkInfo.DataType + ",");
                            streamWriter.Write((catalogName) + ",");
                            streamWriter.Write((funcName) + ",");
                            streamWriter.Write((devNode.DeviceName) + ",");
                            // The Device ID column is filled from GetGroupIdFromModuleNameWithId
                            // applied to the row name.
                            streamWriter.Write(ModbusTableGenerator.GetGroupIdFromModuleNameWithId(devNode.DeviceName).ToString() + ",");
                            //Get Unit and High/Low information
                            if (FlexibleModeGetModbusExtendedInfo(catalogName, funcName, devNode.DeviceName,
                                out unitName, out highLow) == true)
                            {
                                streamWriter.Write(unitName + ",");
                                streamWriter.Write(highLow + ",");
                            }
                            else
                            {
                                // Rows without unit or range information still get two empty
                                // fields so the later columns stay aligned.
                                streamWriter.Write(",");
                                streamWriter.Write(",");
                            }

                            string modbusIoType = bkInfo.IoType.ToString();
                            streamWriter.Write(modbusIoType + ",");

                            string ioNodeAccessMode = bkInfo.Access.ToString();
                            //In CSV, if a description name exists in the collected coil description list, it keeps its access mode,
                            //otherwise it is written as no access.
                            if (bkInfo.IoType == IoType.OutputPDO)
                            {
                                // Exact name match is required, e.g. an OutputPDO register row
                                // "Dev_CH0" is written NoAccess unless a checked coil function
                                // contained a row named exactly "Dev_CH0".
                                if ((from name in descriptionNameListInCsv where (name == devNode.DeviceName) select name).Count() == 0)
                                {
                                    //if not found, it's no acess state
                                    ioNodeAccessMode = IoNodeAccessMode.NoAccess.ToString();
                                }
                            }
                            streamWriter.Write(ioNodeAccessMode + ",");
                            streamWriter.Write((m_ecatSys.IpAddress) + ",");
                            streamWriter.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the catalog and function are recognised and the lookup succeeded;
        /// unitName and highLow stay empty otherwise.
        /// </summary>
        private bool FlexibleModeGetModbusExtendedInfo(string catalogName, string funcName,
            string keyName, out string unitName, out string highLow)
        {
            bool rt = false;
            unitName = "";
            highLow = "";

            /*(1) if device belongs to three catalog ("AI Status", "AO Status", "AO Control"), 
             * and functionName is ("Scale","Raw"), then we need to caculate its slave device or channle.
             * and described from this specify ACH.            
             * */
            if (catalogName == "AI Status" || catalogName == "AO Status" || catalogName == "AO Control")
            {
                // Analog catalogs read the range from the channel parsed out of keyName only for
                // Scale and Raw; other functions in these catalogs return false.
                if (funcName == "Scale" || funcName == "Raw")
                {
                    rt = GetAioChannelInfoWithFlexibleModeKey(keyName, ref unitName, ref highLow);
                }
            }
            else if (catalogName == "System Status" && funcName == "Power State")
            {
                // LastIndexOf above zero requires the suffix after the first character, e.g.
                // "Pwr_Voltage_2" gives "V" and "0~30", "Pwr_Current" gives "A" and "0~2".
                if (keyName.LastIndexOf("_Voltage_1") > 0 || keyName.LastIndexOf("_Voltage_2") > 0)
                {
                    unitName = "V";
                    highLow = "0~30";
                }
                else if (keyName.LastIndexOf("_Current") > 0)
                {
                    unitName = "A";
                    highLow = "0~2";
                }
                // Power State rows return true even when no suffix matched, leaving both fields
                // empty in the CSV.
                rt = true;
            }


            return rt;
        }


        private bool GetAioChannelInfoWithFlexibleModeKey(string keyName, ref string unitName, ref string highLow)
        {
            bool isFindValidInfo = false;
            int subDeviceId;
            int groupId = 0;
            int localSlaveId = 0;
            int channelNum = 0;
            float range_high = 0;
            float range_low = 0;
            // Group and slot parsed from the name become a sub-device id; parts that are absent or
            // not numeric end up 0.
            GetDeviceInfoFromModbusFieldName(keyName, ref groupId, ref localSlaveId, ref channelNum);
            subDeviceId = m_ecatSys.GetSubDeviceId(groupId, localSlaveId);
            // The AO lookup runs only when the sub-device has no AI module, not when an AI range
            // lookup fails.
            AiModule aiModule = (AiModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AI);
            if (aiModule != null)
            {
                if (aiModule.GetRangeHighLow(channelNum, ref range_high, ref range_low, ref unitName))
                {
                    // The range is written low first, e.g. low -10 and high 10 give "-10~10".
                    highLow = string.Format("{0}~{1}", range_low, range_high);
                    isFindValidInfo = true;
                }
            }
            else
            {
                AoModule aoModule = (AoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
                if (aoModule != null)
                {
                    if (aoModule.GetRangeHighLow(channelNum, ref range_high, ref range_low, ref unitName))
                    {
                        highLow = string.Format("{0}~{1}", range_low, range_high);
                        isFindValidInfo = true;
                    }
                }
            }
            return isFindValidInfo;
        }

        private void GetDeviceInfoFromModbusFieldName(string fieldName, ref int groupId, ref int subDeviceId, ref int channelNum)
        {
            //parse "(G1)(S8)(AI)_CH13" from desc
            //groupId = 1, subDeviceId = 8, ioType = "(AI)", channelNum = 13 
            string keyCapture = "\\(([^)]+)\\)"; // regular expression

            // Every parenthesised token is captured with a two-second match timeout; tokens
            // starting with G or S set groupId or subDeviceId, and others such as "(AI)" are
            // ignored.
            foreach (Match i in Regex.Matches(fieldName, keyCapture, RegexOptions.None, TimeSpan.FromSeconds(2)))
            {
                string value = i.Groups[1].Value;
                if (value.StartsWith("G"))
                {
                    // TryParse writes 0 when the text after the letter is not a number, e.g.
                    // "(Gx)" sets groupId to 0.
                    Int32.TryParse(value.Substring(1), out groupId);
                }
                else if (value.StartsWith("S"))
                {
                    Int32.TryParse(value.Substring(1), out subDeviceId);
                }
            }

            // The channel is the number after the last "_CH"; the name must contain "_CH", because
            // otherwise Substring receives -1 and throws.
            Int32.TryParse(fieldName.Substring(fieldName.LastIndexOf("_CH")).Substring(3), out channelNum);
        }


        private bool FormSettingMultiCfgFile_GetMappingConfigFileStatus(int groupId, int fileIndex)
        {
            string tempPath = FtpHelper.GetTempPath();

            // Downloads one file into the temp folder, where CheckTopology later reads it; unlike
            // GetMappingConfigFile there is no group 0 fallback.
            string targetRemoteFileName = fileIndex == 0 ? string.Format(modbusFileNameFormat, groupId) :
                string.Format(modbusMultiCfgFileNameFormat, groupId, fileIndex);
            string remoteMsgIfFailed;
            if (!FtpHelper.ReadBackConfigFromDevice(m_ecatSys, tempPath, targetRemoteFileName, "", out remoteMsgIfFailed))
            {
                m_view.ShowMessage(remoteMsgIfFailed, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Query Config Files in 7 RAM-Disk and Flashes
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="isMultiConfigModeFileReady"></param>
        /// <param name="activeFileIndex"></param>
        /// <returns></returns>
        private bool FormSettingMultiCfgFile_GetMappingConfigFilesStatus(int groupId, out bool[] isMultiConfigModeFileReady, out int activeFileIndex)
        {
            // activeFileIndex stays 255 unless m_tableMode is AutoSelectInMultiFile, so in
            // single-file mode the dialog is told no file is active.
            activeFileIndex = unmatchedFileIndex;
            isMultiConfigModeFileReady = new bool[MaxConfigCount];
            string[] remoteFileNames = new string[MaxConfigCount];
            string tempPath = FtpHelper.GetTempPath();
            // Index 0 gets the base name and 1 to 6 the _T names, e.g. group 1 yields
            // "MBGroupTable1.json", then "MBGroupTable1_T1.json" through "MBGroupTable1_T6.json".
            for (int fileIndex = 0; fileIndex < MaxConfigCount; ++fileIndex)
            {
                string fileName = fileIndex == 0 ? string.Format(modbusFileNameFormat, groupId) :
                    string.Format(modbusMultiCfgFileNameFormat, groupId, fileIndex);
                remoteFileNames[fileIndex] = fileName;
                isMultiConfigModeFileReady[fileIndex] = false;
            }

            bool[] isMappingTableAvailables = new bool[MaxConfigCount];
            #region Get CodeSys Configure File (MBGroupTable1.json / MBGroupTable1T1.json/...) From Device
            string remoteMsgIfFailed;
            // One call fetches all seven candidates and reports per index whether a mapping table
            // was available; a failure of the whole call shows its message and returns false.
            if (!FtpHelper.ReadBackMultiConfigsFromDevice(m_ecatSys, tempPath, remoteFileNames, "", out remoteMsgIfFailed, out isMappingTableAvailables))
            {
                m_view.ShowMessage(remoteMsgIfFailed, true);
                return false;
            }
            #endregion

            // Copies availability into the output array, which was pre-filled with false.
            for (int i = 0; i < MaxConfigCount; ++i)
            {
                if (isMappingTableAvailables[i])
                {
                    isMultiConfigModeFileReady[i] = true;
                }

            }

            if (m_tableMode == FlexibleTableMode.AutoSelectInMultiFile)
            {
                activeFileIndex = m_currentFileIndex;
            }
            return true;
        }

        /// <summary>
        /// Download target config file from flash
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="fileNumber"></param>
        /// <param name="errMsg"></param>
        /// <param name="outFileName">Output file name downloaded</param>
        /// <returns>true if the downloaded file exists (and valid)</returns>
        private bool GetMappingConfigFile(int groupId, int fileNumber, out string errMsg, out string outFileName)
        {
            string targetRemoteFileName = fileNumber == 0 ? string.Format(modbusFileNameFormat, groupId) :
                string.Format(modbusMultiCfgFileNameFormat, groupId, fileNumber);
            string tempPath = FtpHelper.GetTempPath();
            outFileName = "";
            // Group 1 on the lead coupler accepts its own file or the group 0 file; the helper
            // overwrites targetRemoteFileName with the name it downloaded, and that name becomes
            // outFileName.
            if (groupId == m_ecatSys.GroupIdOfLeadCoupler && groupId == 1)
            {
                //Compatibility issue, to read Group Id 0 if device is an old version
                string targetRemoteFileNameOfGpidZero = string.Format(modbusFileNameFormat, 0);
                if (!FtpHelper.ReadBackConfigFromDeviceBy2Candidate(m_ecatSys, tempPath, targetRemoteFileName,
                    targetRemoteFileNameOfGpidZero, out targetRemoteFileName, out errMsg))
                {
                    return false;
                }
            }
            else if (!FtpHelper.ReadBackConfigFromDevice(m_ecatSys, tempPath, targetRemoteFileName, "", out errMsg))
            {
                return false;
            }
            // outFileName stays empty on every failure path, so callers use it only after a true
            // result.
            outFileName = targetRemoteFileName;
            return true;
        }

        /// <summary>
        /// GroupId Changed Event
        /// </summary>
        /// <param name="groupId"></param>
        void View_GroupIdChanged(int groupId)
        {
            // Order: show the match state, read table mode and file index, reload selections from
            // the active file if matched, recompute start addresses, then rebuild both trees; an
            // early return on a failed device query skips the rebuild.
            Cursor.Current = Cursors.WaitCursor;
            string flexibleState = flexibleModeUnmatched;
            RefreshModbusMode(groupId, out flexibleState);
            m_view.UpdateTopologyStatus(flexibleState);

            // Set before the device queries, so other devices and failed queries leave single-file
            // mode in place.
            m_tableMode = FlexibleTableMode.AdaptiveWithSingleFile; //Initial as modeAutoCycle
            if (m_ecatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070 && m_isSupportAdvancedMappingMode)
            {
                //get current mapping table mode and config file index
                if (!m_ecatSys.GetModbusFlexibleCfgFileIndex(groupId, out m_currentFileIndex))
                {
                    m_view.ShowMessage("Failed to get flexible config file number", true);
                    return;
                }
                int tableMode;
                if (!m_ecatSys.Amax5070GetModbusFlexibleConfigMode(groupId, out tableMode))
                {
                    m_view.ShowMessage("Failed to get flexible table mode", true);
                    return;
                }
                // Any value other than the two known modes is treated as single-file.
                if (tableMode != (int)FlexibleTableMode.AutoSelectInMultiFile &&
                    tableMode != (int)FlexibleTableMode.AdaptiveWithSingleFile)
                {
                    tableMode = (int)FlexibleTableMode.AdaptiveWithSingleFile;
                }
                m_tableMode = (FlexibleTableMode)tableMode;
            }

            string tempPath = FtpHelper.GetTempPath();
            string outFileName = "";
            string errMsg = "";
            // An unmatched group keeps its current catalog selections; only a matched group is
            // reloaded from its config file.
            if (flexibleState == flexibleModeMatched)
            {
                if (!GetMappingConfigFile(groupId, m_currentFileIndex, out errMsg, out outFileName))
                {
                    m_view.ShowMessage(errMsg, true);
                    return;
                }

                // The catalog selections are replaced by those listed in the file before the start
                // addresses are recomputed further down.
                ReadFlexibleFunctionsAndTableModeFromFile(tempPath + outFileName, groupId);

                // When the table mode is modeMultiFiles, the current configuration file cannot be obtained from the 
                // current modbus topology. Please use "Export Config File" instead to read it.
                if (m_isSupportAdvancedMappingMode)
                {
                    if (m_tableMode == FlexibleTableMode.AdaptiveWithSingleFile)
                    {
                        int deviceCountFromRemoteFile;
                        List<FmDeviceInfo> deviceListFromRemoteFile;
                        // The first out value is the group id stored in the file, as in
                        // CheckTopology, and is compared with the selected group.
                        JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(tempPath + outFileName, out deviceCountFromRemoteFile,
                            out deviceListFromRemoteFile);

                        if (deviceCountFromRemoteFile != groupId)
                        {
                            m_view.ShowMessage("The group ID in the config file does not match the selected group ID.", true);
                        }
                        else
                        {
                            FlexibleModeGroupInfo flexibleModeGroupInfo;
                            flexibleModeGroupInfo = m_flexibleMode.GetGroupInfoById(groupId);
                            List<FmDeviceInfo> deviceListLocal = JsonDeviceInfoHelper.GetCurrentDeviceList(m_ecatSys, true, groupId);

                            if (!JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(deviceListLocal, deviceListFromRemoteFile))
                            {
                                m_view.ShowMessage(String.Format("The current list of sub-devices for this group does not match the " +
                                    "configuration file stored in the remote device, please click Check Topology to see the difference."), true);
                            }
                        }
                    }
                    else if (m_tableMode == FlexibleTableMode.AutoSelectInMultiFile)
                    {
                        // In multi-file mode the device lists are not compared; the status text
                        // instead gets the active file index appended.
                        flexibleState = flexibleState + string.Format(" (File Index:{0})", m_currentFileIndex);
                        m_view.UpdateTopologyStatus(flexibleState);
                    }
                }

                //Update all slave device state, Since we just change modbus mapping, which not really re-config flexible mode
                int subDeviceCount = m_ecatSys.GetSubDeviceCount();
                // Each sub-device in this group gets its error state refreshed; the first one not
                // ErrorFree triggers one warning and ends the loop, leaving later devices
                // unrefreshed.
                for (int i = 0; i < subDeviceCount; i++)
                {
                    if (m_ecatSys.GetEcatSubDevice(i).GetDeviceInfo().GroupId == groupId)
                    {
                        m_ecatSys.GetEcatSubDevice(i).RefreshModuleErrorState();
                        if (m_ecatSys.GetEcatSubDevice(i).GetDeviceInfo().CurrentState != ErrSubDeviceState.ErrorFree)
                        {
                            m_view.ShowMessage("Please note that the device list does not equal to the actual situation", true);
                            break;
                        }
                    }
                }
            }

            //Step 2 : refresh flexible info of AGA.Control.Tree
            m_flexibleMode.RefreshStartAddress(groupId);
            m_view.UpdateTableMode(m_tableMode);

            // The trees show the start addresses refreshed just above, so this rebuild must follow
            // RefreshStartAddress.
            RefreshFlexiblePage(groupId);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Parse protocol flexible function list from file and set selction of each catalog and function.
        /// </summary>
        /// <param name="fileName">name of file to parse selected catalog/ functions from.</param>
        /// <param name="groupId">group id of target group to parse on.</param>
        private void ReadFlexibleFunctionsAndTableModeFromFile(string fileName, int groupId)
        {
            List<FmCatalog> deviceViewRegCatalogList = null;
            List<FmCatalog> deviceViewCoilCatalogList = null;
            try
            {
                JObject deviceRecordJObject = null;

                // The file is read and parsed before any selection is cleared, so a file that
                // cannot be read or parsed leaves the catalogs untouched; every exception is
                // swallowed.
                string fileContents = File.ReadAllText(fileName);
                deviceRecordJObject = JObject.Parse(fileContents);
                // Both lists are cleared so that only functions named in the file end up selected.
                m_flexibleMode.GetDeviceViewCatalogList(groupId, ModbusCommandType.Coil, out deviceViewCoilCatalogList);
                CatalogProcess.ClearSelectedNode(deviceViewCoilCatalogList);
                m_flexibleMode.GetDeviceViewCatalogList(groupId, ModbusCommandType.HoldRegister, out deviceViewRegCatalogList);
                CatalogProcess.ClearSelectedNode(deviceViewRegCatalogList);

                // A file without a TableVersion key is treated as the legacy format.
                JToken tableVersion = deviceRecordJObject.GetValue("TableVersion");
                if (tableVersion != null)
                {
                    // FlexibleInfo holds fixed-table entries: its 0xInfo part goes to the coil
                    // list, its 4xInfo part to the register list.
                    JToken flexibleParts = deviceRecordJObject.GetValue(jsonFlexibleInfo);//child node of flexible info("FlexibleInfo")
                    if (flexibleParts != null)
                    {
                        JObject flexiblePartsJObj = flexibleParts.ToObject<JObject>();
                        IEnumerable<JProperty> partsProperties = flexiblePartsJObj.Children<JProperty>();
                        //find data device offset and length
                        foreach (JProperty innerNode in partsProperties)
                        {
                            string name = innerNode.Name; //Name of child node, child node of protocol mapping infomation (0xInfo or 4xInfo)("0xInfo")
                            IList<JToken> partsTokens = innerNode.Value.Children().ToList(); //Children of protocol mapping infomation (detail information)
                            if (name == json0xNodeTitle)
                            {
                                SetSelectedNodeByJsonNode(groupId, deviceViewCoilCatalogList, partsTokens);
                            }
                            else if (name == json4xNodeTitle)
                            {
                                SetSelectedNodeByJsonNode(groupId, deviceViewRegCatalogList, partsTokens);
                            }
                        }
                    }

                    // The SDO node is processed the same way; files from GenerateJsonFile place
                    // only a 4xInfo part there.
                    JToken sdoParts = deviceRecordJObject.GetValue(jsonSdoNodeTitle);
                    if (sdoParts != null)
                    {
                        JObject flexiblePartsJObj = sdoParts.ToObject<JObject>();
                        IEnumerable<JProperty> partsProperties = flexiblePartsJObj.Children<JProperty>();
                        //find data device offset and length
                        foreach (JProperty innerNode in partsProperties)
                        {
                            string name = innerNode.Name; //Name of child node, child node of protocol mapping infomation (0xInfo or 4xInfo)
                            IList<JToken> partsTokens = innerNode.Value.Children().ToList(); //Children of protocol mapping infomation (detail information)
                            if (name == json0xNodeTitle)
                            {
                                SetSelectedNodeByJsonNode(groupId, deviceViewCoilCatalogList, partsTokens);
                            }
                            else if (name == json4xNodeTitle)
                            {
                                SetSelectedNodeByJsonNode(groupId, deviceViewRegCatalogList, partsTokens);
                            }
                        }
                    }
                }
                else //Old version mode, should be selected cataloglist set to all select
                {
                    // Legacy files carry no selection data, so every node is selected before the
                    // Config catalog is removed below.
                    CatalogProcess.SelectAllNode(deviceViewCoilCatalogList);
                    CatalogProcess.SelectAllNode(deviceViewRegCatalogList);
                    //In the old version mode (<2.4), there was a Config function in the RegisterCatalog, and we need to remove it when no json 4x field is found
                    string catalogName = "Config";
                    CatalogProcess.ClearNodeIncludeCatalogName(deviceViewRegCatalogList, catalogName);
                    //register star address will be refreshed by ReferStartAddress() after ReadFlexibleFunctionsAndTableModeFromFile() on View_GroupIdChanged
                }
            }
            catch (Exception e)
            {
                string err = e.Message;
            }
        }

        private void SetSelectedNodeByJsonNode(int groupId, List<FmCatalog> deviceViewCatalogList, IList<JToken> partsTokens)
        {
            //Update for firmware 235c27 and above
            try
            {
                // Each token is a property such as "Pnt#0"; First() yields its value object, which
                // is deserialized into FlexibleFunction.
                foreach (JToken innerPartNode in partsTokens) //parts child node of mapping infomaiton (co,io,regi,rego, sdo)
                {
                    FlexibleFunction flexibleFunction = innerPartNode.First().ToObject<FlexibleFunction>();
                    if (flexibleFunction.Path != null)
                    {
                        // Path holds "catalog/function", e.g. "AI Status/Scale" splits into
                        // catalog "AI Status" and function "Scale".
                        string[] route = flexibleFunction.Path.Split('/');
                        string cataLogName = route[0];
                        string funcName = route[1];

                        // Manual entries are rebuilt from the sub-device's SDO dictionary: the
                        // function name is the SDO entry name, and UniqueId goes through
                        // DeviceNumberToSlotId to a slot and then to a sub-device id.
                        if (flexibleFunction.IsManuallyAdded)
                        {
                            FmCatalog manuallyAddCatalog = CatalogProcess.GetCatalogByName(deviceViewCatalogList, manualAddCatalogName);
                            if (manuallyAddCatalog == null)
                            {
                                manuallyAddCatalog = new FmCatalog(manualAddCatalogName, CatalogType.catalogConfig);
                                deviceViewCatalogList.Add(manuallyAddCatalog);
                            }
                            int slotId = JsonDeviceInfoHelper.DeviceNumberToSlotId(groupId, flexibleFunction.UniqueId);
                            int subDeviceId = m_ecatSys.GetSubDeviceId(groupId, slotId);
                            EcatSubDevice ecatSubDevice = m_ecatSys.GetEcatSubDevice(subDeviceId);
                            // If the sub-device or its SDO entry is not found, the entry is
                            // skipped without a message.
                            if (ecatSubDevice != null)
                            {
                                EcatOdEntry odEntry = ecatSubDevice.Sdo.GetSdoOdEntry(funcName);
                                string uniqueDeviceName = ecatSubDevice.GetDeviceInfo().UniqueDeviceName;
                                if (odEntry != null)
                                {
                                    manuallyAddCatalog.AddSdoEntryToFmFunction(odEntry, funcName, uniqueDeviceName, subDeviceId);
                                }
                            }
                        }
                        else
                        {
                            // Regular entries only mark their catalog and function selected;
                            // addresses are recomputed afterwards.
                            CatalogProcess.SetCatalogSelectionState(deviceViewCatalogList, cataLogName, true);
                            CatalogProcess.SetFunctionSelectionState(deviceViewCatalogList, cataLogName, funcName, true);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // The try wraps the whole loop, so an exception on one entry, such as a Path
                // without '/', leaves all later entries unprocessed.
                Console.WriteLine(ex.Message);
            }
            

        }

        //Refresh Flexible Page by GroupId
        private void RefreshFlexiblePage(int groupId)
        {
            // Rebuilds the coil tree, then the register tree, from the helper's current catalogs.
            List<FmCatalog> deviceViewCatalogList;
            m_flexibleMode.GetDeviceViewCatalogList(groupId, ModbusCommandType.Coil, out deviceViewCatalogList);
            UpdateFlexibleModeAdvTree(deviceViewCatalogList, ModbusCommandType.Coil);
            m_flexibleMode.GetDeviceViewCatalogList(groupId, ModbusCommandType.HoldRegister, out deviceViewCatalogList);
            UpdateFlexibleModeAdvTree(deviceViewCatalogList, ModbusCommandType.HoldRegister);
        }

        private void UpdateFlexibleModeAdvTree(List<FmCatalog> deviceViewCatalogList, ModbusCommandType modbusType)
        {
            TreeModel treeViewModel;
            if (modbusType == ModbusCommandType.HoldRegister)
            {
                treeViewModel = m_treeViewModelRegister;
            }
            else
            {
                treeViewModel = m_treeViewModelCoil;
            }

            // Nodes are cleared between BeginUpdate and EndUpdate so each refresh refills the tree
            // from scratch, taking checkbox states from the catalog isSelected flags.
            m_view.TreeViewBeginUpdate(modbusType);
            treeViewModel.Nodes.Clear();

            if (deviceViewCatalogList == null)
            {
                return;
            }
            if (modbusType == ModbusCommandType.HoldRegister)
            {
                foreach (FmCatalog catalog in deviceViewCatalogList)
                {
                    ExtendNode catNode = new ExtendNode(catalog.catalogName);
                    // uint.MaxValue marks a catalog without an assigned start address; such
                    // catalogs and unselected ones show no offset or length.
                    if (catalog.isSelected == true && catalog.starttAddress != uint.MaxValue)
                    {
                        GeneralNodeAssignModbusInfoAdv(catNode, catalog.starttAddress, catalog.totalDataSize, modbusType);
                    }
                    catNode.IsChecked = catalog.isSelected;

                    foreach (FmFunction function in catalog.functionList)
                    {
                        ExtendNode funcNode = new ExtendNode(function.functionName);
                        funcNode.IsChecked = function.isSelected;
                        if (function.isSelected == true && function.starttAddress != UInt32.MaxValue)
                        {
                            GeneralNodeAssignModbusInfoAdv(funcNode, function.starttAddress, function.totalDataSize, modbusType);
                        }

                        foreach (FmEntry device in function.entryList)
                        {
                            AddDeviceNodeAdv(device, function, ref funcNode, modbusType);
                        }

                        // Functions without rows and catalogs without functions are left out of
                        // the tree.
                        if (funcNode.Nodes.Count > 0)
                        {
                            catNode.Nodes.Add(funcNode);
                        }
                    }

                    if (catNode.Nodes.Count > 0)
                    {
                        treeViewModel.Nodes.Add(catNode);
                    }
                }
            }
            else
            {
                // The coil branch builds the same three-level structure; only modbusType differs
                // in the calls it makes.
                foreach (FmCatalog catalog in deviceViewCatalogList)
                {
                    ExtendNode catNode = new ExtendNode(catalog.catalogName);
                    if (catalog.isSelected == true && catalog.starttAddress != uint.MaxValue)
                    {
                        GeneralNodeAssignModbusInfoAdv(catNode, catalog.starttAddress, catalog.totalDataSize, modbusType);
                    }
                    catNode.IsChecked = catalog.isSelected;

                    foreach (FmFunction function in catalog.functionList)
                    {
                        ExtendNode funcNode = new ExtendNode(function.functionName);
                        funcNode.IsChecked = function.isSelected;
                        if (function.isSelected == true && function.starttAddress != UInt32.MaxValue)
                        {
                            GeneralNodeAssignModbusInfoAdv(funcNode, function.starttAddress, function.totalDataSize, modbusType);
                        }

                        foreach (FmEntry device in function.entryList)
                        {
                            AddDeviceNodeAdv(device, function, ref funcNode, modbusType);
                        }

                        if (funcNode.Nodes.Count > 0)
                        {
                            catNode.Nodes.Add(funcNode);
                        }
                    }

                    if (catNode.Nodes.Count > 0)
                    {
                        treeViewModel.Nodes.Add(catNode);
                    }
                }
            }

            m_view.TreeViewEndUpdate(modbusType);
        }

        private void AddDeviceNodeAdv(FmEntry fmDevice, FmFunction fmFunction, ref ExtendNode funcNode, ModbusCommandType modbusType)
        {
            string deviceName = fmDevice.deviceName;

            // instantCount 0 or 1 gives one row under the device name; instantCount 3 gives rows
            // "Dev_CH0", "Dev_CH1" and "Dev_CH2".
            bool isSimpleNode = (fmDevice.instantCount <= 1); // One single channel, that means this device just fetch logic module part
            string rowName = deviceName;
            // currentAddr starts at the entry's flexible start address and is advanced by
            // reference through every row, so consecutive channels get consecutive addresses.
            UInt32 currentAddr = fmDevice.flexStartAddr;
            if (isSimpleNode)
            {
                if (modbusType == ModbusCommandType.Coil)
                {
                    CoilAddDeviceNodeAdv(fmDevice, fmFunction, ref funcNode, rowName, 0, ref currentAddr);
                }
                else
                {
                    RegAddDeviceNodeAdv(fmDevice, fmFunction, ref funcNode, rowName, 0, ref currentAddr);
                }
            }
            else
            {
                for (UInt32 instantIdx = 0; instantIdx < fmDevice.instantCount; instantIdx++)
                {
                    string rowSubName = string.Format("{0}_CH{1}", rowName, instantIdx);
                    if (modbusType == ModbusCommandType.Coil)
                    {
                        CoilAddDeviceNodeAdv(fmDevice, fmFunction, ref funcNode, rowSubName, instantIdx, ref currentAddr);
                    }
                    else
                    {
                        RegAddDeviceNodeAdv(fmDevice, fmFunction, ref funcNode, rowSubName, instantIdx, ref currentAddr);
                    }
                }
            }


            if (modbusType == ModbusCommandType.Coil)
            {
                CoilAddrAdjustForByteAlignment(ref currentAddr);
            }

        }

        private string GetBasicType(FmEntry fmDevice)
        {
            string basicType = fmDevice.dataType;
            // The entry's type name is resolved through the sub-device's type table; its basic
            // type replaces the name when present, otherwise the raw name is kept.
            TypeInfo ti = m_ecatSys.GetEcatSubDevice(fmDevice.subDeviceId).GetEcatDataType(fmDevice.dataType);

            if (ti != null)
            {
                if (ti.BasicType != null)
                {
                    basicType = ti.BasicType;
                }
            }

            return basicType;
        }

        private void CoilAddDeviceNodeAdv(FmEntry fmDevice, FmFunction fmFunction, ref ExtendNode funcNode, string rowName, UInt32 instantIdx, ref UInt32 currentAddr)
        {
            ExtendNode devNode = null;

            // Eight-bit aligned functions give each auxiliary key a row of dataSizePerKey bits,
            // then pad the block to the next byte boundary.
            if (fmFunction.functionType == FunctionType.EightBitAlignedKey)
            {
                UInt32 normalKeyIndexCount = 0;
                foreach (string key in fmFunction.auxiliaryKeyList)
                {
                    devNode = new ExtendNode(string.Format("{0}_{1}", rowName, key));
                    // UInt32.MaxValue means no address is assigned; the row is still added,
                    // without offset or length, and the address does not advance.
                    if (currentAddr != UInt32.MaxValue)
                    {
                        CoilAssignModbusInfoAdv(devNode, currentAddr, fmDevice.dataSizePerKey); // GroupId/DataInfo isn't necessary
                        currentAddr += fmDevice.dataSizePerKey;
                        normalKeyIndexCount++;
                    }
                    devNode.Tag = CreateModbusInfoBackup(fmDevice, ModbusCommandType.Coil);
                    funcNode.Nodes.Add(devNode);
                }

                // Example: start 1 with three 1-bit keys gives addresses 1, 2 and 3, leaving 4,
                // which is padded to 9.
                if (normalKeyIndexCount > 0)
                {
                    CoilAddrAdjustForByteAlignment(ref currentAddr);
                }
            }
            else
            {
                devNode = new ExtendNode(rowName);
                if (currentAddr != UInt32.MaxValue)
                {
                    CoilAssignModbusInfoAdv(devNode, currentAddr, fmDevice.dataSizePerKey);
                    currentAddr += fmDevice.dataSizePerKey;
                }
                devNode.Tag = CreateModbusInfoBackup(fmDevice, ModbusCommandType.Coil);
                funcNode.Nodes.Add(devNode);
            }
        }
        /// <summary>
        /// The backup stored in each row's Tag lets the CSV export read type, IO type and access
        /// mode without the FmEntry.
        /// </summary>
        private ModbusInfoBackup CreateModbusInfoBackup(FmEntry fmDevice, ModbusCommandType modbusType)
        {
            return new ModbusInfoBackup
            {
                DataType = GetBasicType(fmDevice),
                IoType = GetIoType(fmDevice),
                Access = GetNodeAccessMode(fmDevice, modbusType),
            };
        }
        private IoNodeAccessMode GetNodeAccessMode(FmEntry fmDevice, ModbusCommandType modbusType)
        {
            if (fmDevice.dataSourceType == DataSourceType.ModbusFixedModeTable)
            {
                if (fmDevice.modbusFixedModeType == ModbusFixedModeType.Input)
                {
                    // An input whose fixed-mode type is Input is user-accessible in both
                    // tables. Other inputs are NoAccess in the coil table and UserAccess in the
                    // register table, and SDO entries keep their own access mode.
                    return IoNodeAccessMode.UserAccess;
                }
                else if (modbusType == ModbusCommandType.Coil)
                {
                    return IoNodeAccessMode.NoAccess;
                }
                else
                {
                    return IoNodeAccessMode.UserAccess;
                }
            }
            else
            {
                return fmDevice.sdoAccessMode;
            }
        }
        private IoType GetIoType(FmEntry fmDevice)
        {
            //If it's not an Input data source then it's Sdo type
            //Else if fixed mode type is Input then it's InputPDO
            //Else it's OutputPDO

            if (fmDevice.dataSourceType == DataSourceType.ModbusFixedModeTable)
            {
                if (fmDevice.modbusFixedModeType == ModbusFixedModeType.Input)
                {
                    return IoType.InputPDO;
                }
                else
                {
                    return IoType.OutputPDO;
                }
            }
            else
            {
                return IoType.SDO;
            }
        }

        private void CoilAddrAdjustForByteAlignment(ref UInt32 currentAddress)
        {
            // Blocks start at 1 plus a multiple of 8: 4 gives remainder 3 and becomes 9; 9 gives 0
            // and stays; 0 wraps to UInt32.MaxValue, whose remainder 7 makes it 1.
            UInt32 alignment = (currentAddress - 1) % 8;
            if (alignment != 0)
            {
                currentAddress += (8 - alignment);
            }
        }

        private void CoilAssignModbusInfoAdv(ExtendNode devNode, UInt32 modAddr, UInt32 dataSizePerKey)
        {
            // D4 writes the address as zero-padded decimal, so 9 becomes "0x0009" and 12 becomes
            // "0x0012"; the prefix is a label, not hexadecimal.
            string dataOffset = "0x" + modAddr.ToString("D4");

            string dataLength = dataSizePerKey.ToString() + " bit";

            devNode.DataOffset = dataOffset;
            devNode.DataLength = dataLength;
        }


        private void RegAddDeviceNodeAdv(FmEntry fmDevice, FmFunction fmFunction, ref ExtendNode funcNode, string rowName, UInt32 instantIdx, ref UInt32 currentAddr)
        {
            ExtendNode devNode = null;
            // Group-key functions give each auxiliary key its own row and advance by
            // dataSizePerKey/16 registers per key, e.g. 32-bit keys advance 2 each.
            if (fmFunction.functionType == FunctionType.GroupKey)
            {
                foreach (string key in fmFunction.auxiliaryKeyList)
                {
                    devNode = new ExtendNode(string.Format("{0}_{1}", rowName, key));
                    if (currentAddr != UInt32.MaxValue)
                    {
                        RegAssignModbusInfoAdv(devNode, currentAddr, fmDevice.dataSizePerKey, 0);
                        // Integer division means keys under 16 bits do not move the address, so
                        // they share one register.
                        currentAddr += (fmDevice.dataSizePerKey / 16);
                    }
                    devNode.Tag = CreateModbusInfoBackup(fmDevice, ModbusCommandType.HoldRegister);
                    funcNode.Nodes.Add(devNode);
                }
            }
            else if (fmFunction.functionType == FunctionType.SixteenBitAlignedKey)
            {
                //instantIdx is a function which is currently not used, so we using index to replace instantIdx 
                UInt32 index = 0;
                foreach (string key in fmFunction.auxiliaryKeyList)
                {
                    string rowKeySubName;
                    // An empty key keeps the bare row name.
                    if (key != "") { rowKeySubName = string.Format("{0}_{1}", rowName, key); }
                    else { rowKeySubName = rowName; }
                    devNode = new ExtendNode(rowKeySubName);
                    //we have auxKey and each has dataType and 16Bit length, and it's allignment, so we use index to finish distinguishing its column in raw modbus file. (particularly for packing data type is byte)
                    if (currentAddr != UInt32.MaxValue)
                    {
                        RegAssignModbusInfoAdv(devNode, currentAddr, fmDevice.dataSizePerKey, index++); //conut offset
                    }
                    devNode.Tag = CreateModbusInfoBackup(fmDevice, ModbusCommandType.HoldRegister);
                    funcNode.Nodes.Add(devNode);
                }
                // With no keys the address does not advance.
                if (index != 0)
                {
                    currentAddr += 1;
                }
            }
            else
            {
                devNode = new ExtendNode(rowName);
                if (currentAddr != UInt32.MaxValue)
                {
                    RegAssignModbusInfoAdv(devNode, currentAddr, fmDevice.dataSizePerKey, instantIdx);
                    // Other functions advance by the channel data size in registers, e.g.
                    // instantDataSize 32 puts the next channel 2 registers on.
                    currentAddr += (fmDevice.instantDataSize / 16);
                }
                devNode.Tag = CreateModbusInfoBackup(fmDevice, ModbusCommandType.HoldRegister);
                funcNode.Nodes.Add(devNode);
            }
        }

        private void RegAssignModbusInfoAdv(ExtendNode devNode, UInt32 modAddr, UInt32 dataSizePerKey, UInt32 bitOffset)
        {
            string dataOffset, dataLength;
            bool isBitMode = false;
            dataOffset = "4x" + modAddr.ToString("D4");

            // Sizes of 8 bits or fewer are shown as bits in a register, e.g. address 10, size 1
            // and index 2 give "4x0010.2" and "1 bit".
            if (dataSizePerKey <= 8) { isBitMode = true; } //Byte and Ascii packed 8 bits into one index(2 bytes)

            if (isBitMode == true)
            {
                dataLength = dataSizePerKey.ToString() + " bit";
                dataOffset = dataOffset + "." + bitOffset.ToString();
            }
            else
            {
                // Larger sizes round up to whole words: 16 gives 1 word, 24 gives 2 words.
                UInt32 byteLenghth = dataSizePerKey / 16;
                if ((dataSizePerKey % 16) > 0) { byteLenghth++; }

                dataLength = byteLenghth.ToString() + " word";
            }

            devNode.DataOffset = dataOffset;
            devNode.DataLength = dataLength;
        }
        private void GeneralNodeAssignModbusInfoAdv(ExtendNode node, UInt32 modAddr, UInt32 dataSize, ModbusCommandType modbusType)
        {
            // dataSize is scaled as bytes: a coil catalog of 3 shows "24 bit", a register catalog
            // of 5 shows "2 word" because the division truncates.
            if (modbusType == ModbusCommandType.Coil)
            {
                node.DataOffset = "0x" + modAddr.ToString("D4");
                node.DataLength = string.Format("{0} bit", dataSize * 8);
            }
            else
            {
                node.DataOffset = "4x" + modAddr.ToString("D4");
                node.DataLength = string.Format("{0} word", dataSize / 2);
            }
        }
        private void RefreshModbusMode(int groupId, out string status)
        {
            FlexibleModeState flexibleMode = FlexibleModeState.Unmatched;
            // status is Unmatched unless the query sets Matched; the query's bool result is not
            // checked.
            m_ecatSys.Amax5070GetFlexibleModeMapState(groupId, ref flexibleMode);
            status = flexibleModeUnmatched;
            if (flexibleMode == FlexibleModeState.Matched)
            {
                status = flexibleModeMatched;
            }
        }

        void View_UpdateAllGroup()
        {
            List<GroupInfo> groupInfoList = m_ecatSys.GetGroupInfoList();
            FlexibleModeState flexibleMode = FlexibleModeState.Unmatched;

            //Query flexible mode state of each group
            List<Tuple<int, string>> tList = new List<Tuple<int, string>>();
            bool isAllGroupGetFlexibleState = true;

            // Any failed query stops the loop and no dialog opens, so the dialog appears only when
            // every group has a state.
            foreach (GroupInfo groupInfo in groupInfoList)
            {
                string status;
                if (m_ecatSys.Amax5070GetFlexibleModeMapState(groupInfo.GroupId, ref flexibleMode))
                {
                    if (flexibleMode == FlexibleModeState.Matched)
                    {
                        status = flexibleModeMatched;
                    }
                    else
                    {
                        status = flexibleModeUnmatched;
                    }
                    tList.Add(new Tuple<int, string>(groupInfo.GroupId, status));
                }
                else
                {
                    m_view.ShowMessage("Failed to Get Flexible Mode State!", true);
                    isAllGroupGetFlexibleState = false;
                    break;
                }
            }
            if (isAllGroupGetFlexibleState)
            {
                FormAmaxFlexibleModeAllGroupSetting frm =
                    new FormAmaxFlexibleModeAllGroupSetting(tList);
                AdamForm.UtClass.ApplyAutoFontSizeToStandaloneDialog(frm, (Control)m_view);
                // ApplyGroupFlexibleModeSettingClick reads its flags by position in
                // GetGroupInfoList, the same order tList was built in.
                frm.ApplyFlexibleModeSettingClick += ApplyGroupFlexibleModeSettingClick;
                frm.ShowDialog();
            }

        }

        void ApplyGroupFlexibleModeSettingClick(bool[] bUpdate)
        {
            // Nothing happens unless at least one group is flagged.
            var checkTrue = Array.Exists(bUpdate, value => value);
            if (checkTrue == false) { return; }

            List<GroupInfo> groupInfoList = m_ecatSys.GetGroupInfoList();
            //Store flexible mode setting to device 
            FlexibleTableMode tableMode = m_view.GetSelectedMappingMode();
            // Only single-file mode regenerates and uploads file 0 for the flagged groups;
            // multi-file mode goes straight to applying the selected group.
            if (tableMode == FlexibleTableMode.AdaptiveWithSingleFile)
            {
                if (!m_ecatSys.SetFtpState(true))
                {
                    m_view.ShowMessage("Failed to SetFtpState to enable", true);
                    m_view.UpdateTopologyStatus(flexibleModeUnmatched);
                    return;
                }
                Thread.Sleep(1000);

                // Flags are matched by position, so with groups 1, 3 and 4 flag index 1 refers to
                // group 3.
                int selectedGroupIndex = 0; //Avoid the groupId in infolist is not continuously.
                foreach (GroupInfo groupInfo in groupInfoList)
                {
                    if (bUpdate[selectedGroupIndex])
                    {
                        if (m_ecatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070 &&
                            m_isSupportAdvancedMappingMode)
                        {
                            if (!m_ecatSys.Amax5070SetModbusFlexibleConfigMode(groupInfo.GroupId,
                                            (int)tableMode))
                            {
                                m_view.ShowMessage("Failed to Set Modbus Flexible Config Mode", true);
                                m_view.UpdateTopologyStatus(flexibleModeUnmatched);
                                return;
                            }
                        }

                        //Step 1 : refresh flexible info of AGA.Control.Tree
                        m_flexibleMode.RefreshStartAddress(groupInfo.GroupId);

                        //Step 2 : refresh flexible mode config file
                        if (!FlexibleModeUpdateConfig(groupInfo.GroupId.ToString(), 0))
                        {
                            // Start addresses are refreshed before generation because the JSON
                            // takes flexStartAddr from the entries. A failed generation or upload
                            // stops the loop, yet memory is still synced, FTP disabled and the
                            // apply still runs.
                            break;
                        }
                    }
                    selectedGroupIndex++;
                }

                m_ecatSys.SyncSystemMemory();

                if (m_ecatSys.SetFtpState(false) == false)
                {
                    m_view.ShowMessage("Failed to SetFtpState to disable", true);
                    m_view.UpdateTopologyStatus(flexibleModeUnmatched);
                    return;
                }

            }
            // Only the group selected in the view is remapped and shown, even when several groups
            // were uploaded.
            FlexibleModeApplyConfig(m_view.GetSelectedGroupId());
        }


        private void SetFunctionSelectionState(TreeModel treeViewModelRegister, List<FmCatalog> deviceViewCatalogList)
        {
            // Copies checkbox states from the tree into the catalogs by name; catalogs and
            // functions left out of the tree because they had no rows keep their previous state.
            foreach (ExtendNode catNode in treeViewModelRegister.Nodes)
            {
                string cataLogName = catNode.DeviceName;
                CatalogProcess.SetCatalogSelectionState(deviceViewCatalogList, cataLogName, catNode.IsChecked);
                foreach (ExtendNode funcNode in catNode.Nodes)
                {
                    string funcName = funcNode.DeviceName;
                    CatalogProcess.SetFunctionSelectionState(deviceViewCatalogList, cataLogName, funcName, funcNode.IsChecked);
                }
            }

        }

        #region View Event Handling
        void View_UpdateTopology(int groupId)
        {
            FlexibleModeGroupInfo flexibleModeGroupInfo;
            flexibleModeGroupInfo = m_flexibleMode.GetGroupInfoById(groupId);
            // A group without devices stops before any device call.
            if (flexibleModeGroupInfo.GetDeviceCount() == 0)
            {
                m_view.ShowMessage("There is no device in this group", false);
                return;
            }

            FlexibleTableMode tableMode = m_view.GetSelectedMappingMode();
            bool isUpdated = true;

            // Single-file mode always writes file 0; in multi-file mode the user picks the target
            // number, and cancelling that dialog aborts the update.
            int selectedConfigFileIndex = 0;
            // Show dialog to ask user to specify the config file to be updated
            if (tableMode == FlexibleTableMode.AutoSelectInMultiFile)
            {
                FormMultiCfgTargetFileIndex dlg = new FormMultiCfgTargetFileIndex(MaxConfigCount, m_currentFileIndex);
                AdamForm.UtClass.ApplyAutoFontSizeToStandaloneDialog(dlg, (Control)m_view);
                dlg.ShowDialog();
                if (dlg.IsUpdated)
                {
                    selectedConfigFileIndex = dlg.SelectedConfigFileIndex;
                }
                else
                {
                    return;
                }
            }

            if (m_ecatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070 && m_isSupportAdvancedMappingMode)
            {
                if (!m_ecatSys.Amax5070SetModbusFlexibleConfigMode(groupId, (int)tableMode))
                {
                    m_view.ShowMessage("Failed to Set Modbus Flexible Config Mode", true);
                    m_view.UpdateTopologyStatus(flexibleModeUnmatched);
                    return;
                }
            }

            //===================================================================================================

            //Step 1 : update FmDevice info corresponding to current CheckBox for flexible mode device config file
            SetFunctionSelectionState(m_treeViewModelRegister, flexibleModeGroupInfo.m_deviceViewRegCatalogList);
            // Both trees are read before RefreshFlexiblePage below clears and rebuilds them from
            // the catalogs, which would otherwise discard the user's checkbox changes.
            SetFunctionSelectionState(m_treeViewModelCoil, flexibleModeGroupInfo.m_deviceViewCoilCatalogList);
            //===================================================================================================

            //Step 2 : update Starting Address and bData Size for each FmCatalog, FmFunction and FmEntry
            m_flexibleMode.RefreshStartAddress(groupId);
            //===================================================================================================


            //Step 3 : update TreeModel accroding to the FmCatalog, FmFunction and FmEntry
            RefreshFlexiblePage(groupId);
            //===================================================================================================

            //Step 4 : transfer new flexible mode config file to device
            if (m_ecatSys.SetFtpState(true) == false)
            {
                m_view.ShowMessage("Failed to SetFtpState to enable", true);
                m_view.UpdateTopologyStatus(flexibleModeUnmatched);
                return;
            }
            Thread.Sleep(1000);

            // The JSON is written to the temp folder under the target file name and uploaded under
            // the same name.
            if (!FlexibleModeUpdateConfig(groupId.ToString(), selectedConfigFileIndex))
            {
                isUpdated = false;
                m_view.UpdateTopologyStatus(flexibleModeUnmatched);
            }

            // A failed disable only shows a message; if the upload succeeded the apply still
            // follows.
            if (m_ecatSys.SetFtpState(false) == false)
            {
                m_view.ShowMessage("Failed to SetFtpState to disable", true);
                m_view.UpdateTopologyStatus(flexibleModeUnmatched);
            }
            //===================================================================================================
            if (!isUpdated)
            {
                return;
            }
            //Step 5 : apply new flexible mode config file to device
            if (FlexibleModeApplyConfig(groupId) == false)
            {
                return;
            }
            //===================================================================================================

            m_ecatSys.SyncSystemMemory();
            m_view.UpdateTableMode(m_tableMode);
        }
        #endregion

        #region C&C++ Function

        private bool FlexibleModeUpdateFromLocalFile(string groupId, int currentFileNumber, string localFilePath)
        {
            // groupId arrives as a string, so both checks compare strings; the group 0 file is
            // removed for group 1 on the lead coupler before uploading, and a failed delete only
            // shows a message.
            if (groupId == m_ecatSys.GroupIdOfLeadCoupler.ToString())
            {
                if (groupId == 1.ToString())
                {
                    //Compatibility issue, clear the config file of the old firmware
                    string groupIdZeroConfigfileName = string.Format(modbusFileNameFormat, 0);
                    if (FtpHelper.CheckFileExisted(m_ecatSys.IpAddress, groupIdZeroConfigfileName, ""))
                    {
                        if (!FtpHelper.DeleteFileFromDevice(m_ecatSys.IpAddress, groupIdZeroConfigfileName, ""))
                        {
                            m_view.ShowMessage("Failed to Clear config file of GroupID 0 (It's for old version of image)", true);
                        }
                    }
                }
            }

            string fileName = Path.GetFileName(localFilePath);

            // Only the remote name is derived from the file number, e.g. a local
            // "C:\cfg\mine.json" sent as file 2 of group 1 lands as "MBGroupTable1_T2.json".
            string path = Path.GetDirectoryName(localFilePath) + "\\";

            string targetRemoteFileName = currentFileNumber == 0 ? string.Format(modbusFileNameFormat, groupId) :
                string.Format(modbusMultiCfgFileNameFormat, groupId, currentFileNumber);

            if (!FtpHelper.TransferConfigFileToDevice(m_ecatSys.IpAddress, path, fileName, "", targetRemoteFileName))
            {
                m_view.ShowMessage("Failed to Transfer Config File to Device", true);
                return false;
            }

            return true;
        }

        private bool FlexibleModeUpdateConfig(string groupId, int currentFileNumber)
        {
            string fileName = currentFileNumber == 0 ? string.Format(modbusFileNameFormat, groupId) :
                string.Format(modbusMultiCfgFileNameFormat, groupId, currentFileNumber);

            string tempPath = FtpHelper.GetTempPath();
            // The file is generated in the temp folder under its remote name; GenerateJsonFile
            // returns 0 when no device is found, and then nothing is written or sent and no
            // message is shown.
            int sucessCase = GenerateJsonFile(Convert.ToInt32(groupId), (tempPath + fileName));

            if (sucessCase == 0)//No device found
            {
                return false;
            }
            else
            {
                if (groupId == m_ecatSys.GroupIdOfLeadCoupler.ToString())
                {
                    if (groupId == 1.ToString())
                    {
                        //Compatibility issue, clear the config file of the old firmware
                        string groupIdZeroConfigfileName = string.Format(modbusFileNameFormat, 0);
                        if (FtpHelper.CheckFileExisted(m_ecatSys.IpAddress, groupIdZeroConfigfileName, ""))
                        {
                            if (!FtpHelper.DeleteFileFromDevice(m_ecatSys.IpAddress, groupIdZeroConfigfileName, ""))
                            {
                                m_view.ShowMessage("Failed to Clear config file of GroupID 0 (It's for old version of image)", true);
                            }
                        }
                    }
                }

                if (!FtpHelper.TransferConfigFileToDevice(m_ecatSys.IpAddress, tempPath, fileName, "", fileName))
                {
                    m_view.ShowMessage("Failed to Transfer Config File to Device", true);
                    return false;
                }

                return true;
            }
        }


        private int GenerateJsonFile(int groupId, string fileNameWithPAth)
        {
            JObject rootObject = new JObject();
            JObject flexibleInfo = new JObject();
            // The device description goes into the root first; FlexibleInfo then gets fixed-table
            // entries for coils and registers, and SDO gets only register entries from SDO
            // sources.
            int successCase = JsonDeviceInfoHelper.GenerateDeviceJsonObject(groupId, m_ecatSys, rootObject);

            if (successCase == 0)//No device found
            {
                return successCase;
            }

            GenerateFlexibleModbusJsonObject(groupId, DataSourceType.ModbusFixedModeTable, flexibleInfo, ModbusCommandType.Coil);
            GenerateFlexibleModbusJsonObject(groupId, DataSourceType.ModbusFixedModeTable, flexibleInfo, ModbusCommandType.HoldRegister);
            rootObject.Add(jsonFlexibleInfo, flexibleInfo);

            JObject sdoObject = new JObject();
            GenerateFlexibleModbusJsonObject(groupId, DataSourceType.Sdo, sdoObject, ModbusCommandType.HoldRegister);
            rootObject.Add(jsonSdoNodeTitle, sdoObject);

            //generate file 
            using (StreamWriter file = new StreamWriter(fileNameWithPAth))
            {
                // Writes indented JSON, replacing any file already at that path.
                JsonSerializerSettings jsonSetting = new JsonSerializerSettings();
                jsonSetting.Formatting = Newtonsoft.Json.Formatting.Indented;
                string json = JsonConvert.SerializeObject(rootObject, jsonSetting);

                file.Write(json);
            }

            return successCase;
        }


        private void GenerateFlexibleModbusJsonObject(int groupId, DataSourceType dataSourceType,
            JObject flexibleInfo, ModbusCommandType modbusType)
        {
            List<FmCatalog> deviceViewCatalogList;
            m_flexibleMode.GetDeviceViewCatalogList(groupId, modbusType, out deviceViewCatalogList);

            // Entries are keyed "Pnt#0", "Pnt#1" and so on, counted across all selected functions
            // of this list within one call.
            string partNodeTitle = "Pnt#";
            int partNodeTitleIndex = 0;

            JObject flexibleInformation = new JObject();

            foreach (FmCatalog catalog in deviceViewCatalogList)
            {
                foreach (FmFunction function in catalog.functionList)
                {
                    // Only selected functions are written, and of their entries only those from
                    // the requested data source.
                    if (function.isSelected == true)
                    {
                        foreach (FmEntry device in function.entryList)
                        {
                            if (device.dataSourceType == dataSourceType)
                            {
                                JObject deviceInformation = new JObject();

                                int slotId = m_ecatSys.GetEcatSubDevice(device.subDeviceId).GetDeviceInfo().SlotId;
                                // The slot is stored as a device number via SlotIdToDeviceNumber;
                                // SetSelectedNodeByJsonNode converts it back with
                                // DeviceNumberToSlotId when reading.
                                int deviceIndex = JsonDeviceInfoHelper.SlotIdToDeviceNumber(groupId, slotId);
                                deviceInformation.Add("UniqueId", deviceIndex);

                                deviceInformation.Add("FlexibleTableAddr", device.flexStartAddr);
                                deviceInformation.Add("ParaInterval", device.paraInterval);
                                deviceInformation.Add("DataSize", device.instantDataSize);
                                deviceInformation.Add("Totalchannels", device.instantCount);
                                // Path is "catalog/function", the form SetSelectedNodeByJsonNode
                                // splits on '/'.
                                deviceInformation.Add("Path", string.Format("{0}/{1}", catalog.catalogName, function.functionName));

                                deviceInformation.Add("IsManuallyAdded", device.isManuallyAdded);


                                flexibleInformation.Add(string.Format("{0}{1}", partNodeTitle, partNodeTitleIndex), deviceInformation);

                                // SDO entries carry their index ranges, fixed-table entries their
                                // fixed-table address.
                                if (dataSourceType == DataSourceType.Sdo)
                                {
                                    deviceInformation.Add("IndexStart", device.indexStart);
                                    deviceInformation.Add("IndexEnd", device.indexEnd);
                                    deviceInformation.Add("IndexSubStart", device.indexSubStart);
                                    deviceInformation.Add("IndexSubEnd", device.indexSubEnd);
                                }
                                else
                                {
                                    deviceInformation.Add("FixTableAddr", device.fixStartAddr);
                                }

                                partNodeTitleIndex++;
                            }
                        }
                    }
                }
            }

            // An empty part adds no node, so a file may lack 0xInfo or 4xInfo entirely.
            if (flexibleInformation.Count > 0)
            {
                string modbusNodeTitle = json0xNodeTitle;
                if (modbusType == ModbusCommandType.HoldRegister)
                {
                    modbusNodeTitle = json4xNodeTitle;
                }
                flexibleInfo.Add(modbusNodeTitle, flexibleInformation);
            }
        }

        #endregion
    }
}
