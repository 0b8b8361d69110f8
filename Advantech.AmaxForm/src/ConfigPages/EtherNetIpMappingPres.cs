/*
 * Connects an EtherNet/IP mapping view to an EtherCAT system object and shows two mappings: a
 * fixed mapping table read from the system, and a flexible mapping built from catalog functions
 * the user selects. The constructor subscribes to the view's events and builds both trees. In
 * flexible mode it first reads the stored JSON config back over FTP, so earlier selections are
 * restored. Applying a mapping copies tree check states into the shared flexible-mode catalog
 * model and recomputes start addresses. It then writes a JSON file with a header, a device list
 * and per-direction points, uploads it over FTP with the device's FTP state switched on and off
 * around the transfer, and triggers a remap that is polled until the device is no longer busy. EDS
 * generation turns either mapping into bit-exact parameter lists, inserting padding parameters for
 * gaps, after checking both directions' sizes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Protocol;
using Advantech.IOUserCtl;
using Aga.Controls.Tree;
using Node = Aga.Controls.Tree.Node;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Advantech.AdamForm;
using Label = System.Windows.Forms.Label;

namespace Advantech.AmaxForm.ConfigPages
{
    /// <summary>
    /// Has no controls of its own: all display goes through the view interface and all device
    /// access goes through the EtherCAT system object passed to the constructor.
    /// </summary>
    class EthernetIpMappingPres
    {
        #region Public members

        /// <summary>
        /// Column indices of the mapping tree views. MaxColumnCount follows the real columns, so
        /// its value (3) is the number of columns.
        /// </summary>
        public enum EthernetIpTreeViewColumnDefine
        {
            Name,
            DataSize,
            Offset,
            MaxColumnCount
        }

        #endregion

        #region Private members

        /// <summary>
        /// Source of every user action handled here; the constructor binds its events.
        /// </summary>
        IEthernetIpMappingView m_ethernetIpMappingView;
        /// <summary>
        /// Catalog model for flexible mode. Selection state written into it by tree sync, file
        /// read-back and clearing is what JSON generation, tree rebuilds and flexible EDS
        /// generation later read.
        /// </summary>
        EtheretIpFlexibleMode m_ethernetIpFlexibleMode;

        private EcatSystem m_ecatSys;

        // Constant
        const string ethernetIpMapDefault = "Active with Default Config";
        const string ethernetIpMapCustomisedActive = "Active with customized config";
        const string ethernetIpMapCustomisedInActive = "InActive, device list do not match";
        /// <summary>
        /// Status texts passed to the view by RefreshFlexibleModeStatus; any state other than
        /// Matched is shown with the unmatched text.
        /// </summary>
        const string ethernetIpMapStateMatched = "Matched";
        const string ethernetIpMapStateUnmatched = "Unmatched";

        /// <summary>
        /// Used as the local temp file name and as the remote file name. Read-back, upload,
        /// existence check and delete all use it with an empty remote directory argument.
        /// </summary>
        const string ethernetIpFileNameFormat = @"EIPMappingTable.json";
        /// <summary>
        /// Root captions of the trees. ReallocateStartAddressOfEtherIpMap matches flexible roots
        /// with Contains on the input title, because BuildFlexibleModeNodes appends a size suffix
        /// to the caption.
        /// </summary>
        const string ethernetIpInputNodeTitle = "Input instance";
        const string ethernetIpOutputNodeTitle = "Output instance";
        const string ethernetIpConfigNodeTitle = "Config instance";

        // Json keyword
        const string jsonDeviceListAmaxNodeName = @"AMAX";
        /// <summary>
        /// Keys of the device list written by GenerateDeviceJsonObject: DeviceList holds one object
        /// under the AMAX key, whose children are the Dev# entries with product code, revision and
        /// device name.
        /// </summary>
        const string jsonDeviceListNodeName = @"DeviceList";
        const string jsonDeviceNodeName = @"Dev#";
        const string jsonDeviceNodeProductCode = @"product_code";
        const string jsonDeviceNodeRevisionNum = @"revision_number";
        const string jsonDeviceNodeDeviceName = @"device_name";
        const string jsonDeviceNodePdoAssign = @"pdo_assign";

        /// <summary>
        /// Section keys under FlexibleInfo. GenerateFlexibleModeJsonObject writes them and
        /// ReadFlexibleFunctionsFromFile looks for them, so both sides must keep the same spelling
        /// for read-back to restore selections.
        /// </summary>
        const string jsonInputNodeTitle = @"Assem129";
        const string jsonOutputNodeTitle = @"Assem130";
        // Table Format
        const string tableInputNodeTitle = "Assembly 129";
        /// <summary>
        /// Assembly titles appear in the flexible root captions, for example "Input instance
        /// (Assembly 129,ByteSize=12)".
        /// </summary>
        const string tableOutputNodeTitle = "Assembly 130";
        /// <summary>
        /// Used as the lower bound in IsIoSizeAllowed: both input and output must total at least
        /// this many bytes.
        /// </summary>
        const int outputPdoSizeOf5072LocalIO = 2;

        // Eds 
        private struct EdsParameter
        {
            /// <summary>
            /// One EDS parameter. Its size is in bits both for data items (taken from bit lengths)
            /// and for padding, and its name is the text shown after the Input:/Output: prefix.
            /// </summary>
            public string name;
            public int size;
            public EdsInfo.EipDataType eipDataType;
        };

        /// <summary>
        /// Numbering bases for EDS parameters. Inputs are named Param10000, Param10001 and so on,
        /// outputs start at Param20000, so the input list can hold 10000 entries before its numbers
        /// reach the output range.
        /// </summary>
        const int EdsInputParamStartIndex = 10000;
        const int EdsOutputParamStartIndex = 20000;


        #endregion

        #region Public member methods

        /// <summary>
        /// Order matters: the flexible model is created before InitMappingView, because that method
        /// reads stored selections into the model and builds the flexible tree from it. The fixed
        /// tree is built in every mode, before the mode is queried.
        /// </summary>
        public EthernetIpMappingPres(IEthernetIpMappingView ethernetIpMappingView,
                                        EcatSystem EcatSystem)
        {
            // For ethernet ip 
            m_ethernetIpMappingView = ethernetIpMappingView;
            m_ecatSys = EcatSystem;
            m_ethernetIpMappingView.UpdateEthernetIpMapToDevice += new EthernetIpMappingView.EventHandler_UpdateEthernetIpMapToDevice(EthernetIpMapping_UpdateEthernetIpMapToDevice_Click);
            m_ethernetIpMappingView.CheckTopology += new EthernetIpMappingView.EventHandler_CheckTopology(EthernetIpMapping_CheckTopology);
            m_ethernetIpMappingView.GenerateEdsFile += new EthernetIpMappingView.EventHandler_GenerateEdsFile(EthernetIpMapping_GenerateEdsFile);
            m_ethernetIpMappingView.ApplyMappingMode += new EthernetIpMappingView.EventHandler_ApplyMappingMode(EthernetIpMapping_ApplyMappingMode);

            m_ethernetIpFlexibleMode = new EtheretIpFlexibleMode(m_ecatSys);
            // init and display EhernetIp table
            InitFixedModeMappingTable();
            InitMappingView();
        }

        /// <summary>
        /// Downloads the stored config, compares its device list with the live sub-devices and
        /// opens a comparison dialog. A mismatch only adds an informational message; the dialog
        /// still opens. Status and tree are refreshed afterwards because the dialog can clear the
        /// remote config and remap through ClearFlexibleModeConfigFile.
        /// </summary>
        void EthernetIpMapping_CheckTopology()
        {
            string fileName = ethernetIpFileNameFormat;
            string localTempPath = FtpHelper.GetTempPath();
            string errorMessage = "";

            // If the read-back fails, the error is shown as a warning and nothing is compared; the
            // dialog does not open.
            if (!FtpHelper.ReadBackConfigFromDevice(m_ecatSys, localTempPath, fileName, "", out errorMessage))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true, 
                    errorMessage,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            int getDeviceIoAmount;
            List<FmDeviceInfo> getFmDevice;

            JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(localTempPath + fileName, out getDeviceIoAmount, out getFmDevice);

            // get physical device list
            var currentDeviceList = JsonDeviceInfoHelper.GetCurrentDeviceList(m_ecatSys, false);

            // check state device list.
            if (!JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(currentDeviceList, getFmDevice))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    false,
                    "The current list of sub-devices does not match the configuration file stored in the remote device.");
            }

            int count = Math.Max(m_ecatSys.GetSubDeviceCount(), getFmDevice.Count);

            // open compare dialog.
            FormSubDeviceCompareTable dlg = new FormSubDeviceCompareTable(getFmDevice, currentDeviceList, isIoAssignTbl: true);
            // Scales the dialog's fonts against the view. The cast requires the view
            // implementation to be a WinForms Control.
            UtClass.ApplyAutoFontSizeToStandaloneDialog(dlg, (System.Windows.Forms.Control)m_ethernetIpMappingView);

            // handler for clear config file
            dlg.ClearFlexibleModeConfigFile += ClearFlexibleModeConfigFile;
            dlg.ShowDialog();

            // Refreash view after fixed to Flex config.
            RefreshFlexibleModeStatus();
            RefreshFlexibleModeTreeView();
        }

        /// <summary>
        /// Deletes the remote config file inside an FTP-enabled window, remaps and then marks every
        /// model node selected. A failed delete is reported, but the method still disables FTP and
        /// remaps. A failure to disable FTP returns before the remap and the reselection.
        /// </summary>
        void ClearFlexibleModeConfigFile()
        {
            string fileName = ethernetIpFileNameFormat;
            if (!m_ecatSys.SetFtpState(true))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true, 
                    "Failed to Set Ftp State to enable");
                return;
            }

            // Fixed one-second pause after enabling FTP, before the first FTP request;
            // UpdateEthernetIpMapToDevice uses the same pause.
            Thread.Sleep(1000);

            if (FtpHelper.CheckFileExisted(m_ecatSys.IpAddress, fileName, ""))
            {
                if (!FtpHelper.DeleteFileFromDevice(m_ecatSys.IpAddress, fileName, ""))
                {
                    m_ethernetIpMappingView.ShowMessageBox(
                        true, 
                        "Failed to Clear config file");
                }
            }

            if (!m_ecatSys.SetFtpState(false))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true, 
                    "Failed to Set Ftp State to disable");
                return;
            }
            FlexibleModeReMap();

            // With the remote file gone, every node in the model is marked selected; CheckTopology
            // then rebuilds the tree from this state.
            m_ethernetIpFlexibleMode.SelectAllNodes();
        }

        /// <summary>
        /// Used at start-up in matched flexible mode. Unlike CheckTopology, it restores the stored
        /// selections first and only then compares device lists, pointing the user to Check
        /// Topology on a mismatch.
        /// </summary>
        void ConfigReadBackFromDevice()
        {
            string fileName = ethernetIpFileNameFormat;
            string localTempPath = FtpHelper.GetTempPath();
            string errorMessage = "";

            if (!FtpHelper.ReadBackConfigFromDevice(m_ecatSys, localTempPath, fileName, "", out errorMessage))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true, errorMessage,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // Selections are restored before the comparison, so the tree shows the stored mapping
            // even when the device lists differ.
            ReadFlexibleFunctionsFromFile(localTempPath + fileName);

            //check if physical device list equal list read from config file.
            int getDeviceIoAmount;
            List<FmDeviceInfo> getFmDevice;

            JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(localTempPath + fileName, out getDeviceIoAmount, out getFmDevice);

            // get physical device list
            var currentDeviceList = JsonDeviceInfoHelper.GetCurrentDeviceList(m_ecatSys, false);

            if (!JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(currentDeviceList, getFmDevice))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    false, 
                    "Some sub-devices are not included in the configuration file stored in the remote device, please click the \"Check Topology\" button to view details");
            }
        }

        /// <summary>
        /// Each token is a "Pnt#n" property. First() yields its value object, which is deserialized
        /// only to read Path, in the "catalog/function" form written by
        /// GenerateFlexibleModeJsonObject. For example, "Analog/AI" selects catalog Analog and its
        /// function AI. Several points of one function just set the same flags again.
        /// </summary>
        void SetSelectedNodeByJsonNode(List<FmCatalog> deviceViewCatalogList, IList<JToken> partsTokens)
        {
            foreach (JToken jToken in partsTokens)
            {
                string catalogAndKey = ((IEnumerable<JToken>)jToken).First().ToObject<FlexibleFunction>().Path;
                var pathAray = catalogAndKey.Split('/');

                CatalogProcess.SetCatalogSelectionState(deviceViewCatalogList, pathAray[0], true);
                CatalogProcess.SetFunctionSelectionState(deviceViewCatalogList, pathAray[0], pathAray[1], true);
            }
        }

        /// <summary>
        /// Replaces the model's selection state with the one stored in a config file, section by
        /// section. Any exception ends the method silently, keeping whatever selections had been
        /// applied by then.
        /// </summary>
        void ReadFlexibleFunctionsFromFile(string fileName)
        {
            List<FmCatalog> deviceViewCatalogList = null;

            try
            {
                string json = File.ReadAllText(fileName);
                var obj = JObject.Parse(json);
                var flexibleObj = obj.GetValue("FlexibleInfo").ToObject<JObject>();
                // Selections are cleared only after the file parsed and FlexibleInfo converted to
                // an object, so a file that fails either step leaves the previous selections as
                // they were.
                m_ethernetIpFlexibleMode.ClearSelectedNode();

                if (flexibleObj != null)
                {
                    var children = flexibleObj.Children();

                    foreach (JProperty jProperty in children)
                    {
                        string name = jProperty.Name;
                        // A section key other than the two known ones reuses the catalog list
                        // chosen for the previous section, or null if it comes first, and its
                        // points are applied to that list.
                        var jTokenList = jProperty.Value.Children().ToList();

                        // Get catalog list by section name
                        if (name == jsonInputNodeTitle)
                        {
                            m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(
                                EthernetIpDirection.Input,
                                out deviceViewCatalogList);
                        }
                        else if (name == jsonOutputNodeTitle)
                        {
                            m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(
                                EthernetIpDirection.Output,
                                out deviceViewCatalogList);
                        }

                        // Set selected state
                        SetSelectedNodeByJsonNode(deviceViewCatalogList, jTokenList);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Emits one "Pnt#n" object per entry of every selected function, in catalog order,
        /// numbered from 0 within each direction, and adds each entry's totalDataSize to IoSize.
        /// The direction's section is added under Assem129 or Assem130 only when it has at least
        /// one point.
        /// </summary>
        void GenerateFlexibleModeJsonObject(EthernetIpDirection direction, JObject flexibleInfo, ref int IoSize)
        {
            List<FmCatalog> deviceViewCatalogList;

            m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(direction, out deviceViewCatalogList);
            // Entry addresses and sizes are divided by 8 when written. A start of 40 gives
            // FlexibleTableAddr 5, and an instantDataSize of 12 gives DataSize Ceiling(1.5) = 2.
            uint pdoSizeInfoByte = 8;
            string strTemp = "Pnt#";
            int pointCnt = 0;

            // It's a sub-object
            JObject flexibleInfoSection = new JObject();

            foreach (var catalog in deviceViewCatalogList)
            {
                foreach (var functionItem in catalog.functionList)
                {
                    // Only the function's own flag is tested here; the enclosing catalog's flag is
                    // not consulted.
                    if (!functionItem.isSelected)
                    {
                        continue;
                    }

                    foreach (var entry in functionItem.entryList)
                    {
                        JObject jObject = new JObject();
                        jObject.Add("UniqueId", entry.subDeviceId);
                        jObject.Add("Direction", (uint)entry.dataSourceType);
                        jObject.Add("FlexibleTableAddr", entry.flexStartAddr / pdoSizeInfoByte);
                        jObject.Add("ParaInterval", entry.paraInterval);
                        jObject.Add("DataSize", (int)Math.Ceiling((double)entry.instantDataSize / pdoSizeInfoByte));
                        jObject.Add("Totalchannels", entry.instantCount);
                        // Key part
                        jObject.Add("IndexStart", entry.indexStart);
                        jObject.Add("IndexSubStart", entry.indexSubStart);
                        jObject.Add("IndexEnd", entry.indexEnd);
                        jObject.Add("IndexSubEnd", entry.indexSubEnd);

                        // Tag information
                        jObject.Add("Path", string.Format("{0}/{1}", catalog.catalogName, functionItem.functionName));
                        jObject.Add("IsManuallyAdded", entry.isManuallyAdded);

                        flexibleInfoSection.Add(string.Format("{0}{1}", strTemp, pointCnt), jObject);
                        pointCnt++;
                        // IoSize sums totalDataSize, not the rounded DataSize written above; the
                        // sum is later compared against the byte limits in IsIoSizeAllowed.
                        IoSize += (int)entry.totalDataSize;
                    }
                }
            }

            // For input/output key
            if (flexibleInfoSection.Count > 0)
            {
                // A direction with no points adds no key, so reading the file back leaves that
                // direction with no selections.
                string keyword = jsonInputNodeTitle;
                if (direction == EthernetIpDirection.Output)
                {
                    keyword = jsonOutputNodeTitle;
                }

                flexibleInfo.Add(keyword, flexibleInfoSection);
            }
        }

        /// <summary>
        /// Builds the header, the device list and FlexibleInfo, and writes the file only if both
        /// directions pass IsIoSizeAllowed; on false the reason has already been shown. The
        /// StreamWriter replaces any existing local file of that name.
        /// </summary>
        bool GenerateEthernetIpJsonFile(string fileNameWithPath)
        {
            JObject json = new JObject();

            JObject infoObject = new JObject();
            GenerateEthernetIpHeaderJsonObject(json);
            GenerateDeviceJsonObject(json);

            int inputIoSize = 0;
            int outputIoSize = 0;

            GenerateFlexibleModeJsonObject(EthernetIpDirection.Input, infoObject, ref inputIoSize);
            GenerateFlexibleModeJsonObject(EthernetIpDirection.Output, infoObject, ref outputIoSize);
            // A direction with nothing selected totals 0 and fails the lower bound, so a mapping
            // must select something in both input and output.
            if (!IsIoSizeAllowed(inputIoSize, outputIoSize))
            {
                return false;
            }

            // FlexibleInfo is added after the header and device keys, which fixes the key order in
            // the written file.
            json.Add("FlexibleInfo", infoObject);

            using (StreamWriter file = new StreamWriter(fileNameWithPath))
            {
                JsonSerializerSettings jsetting = new JsonSerializerSettings();
                jsetting.Formatting = Formatting.Indented;

                string JSONresult = JsonConvert.SerializeObject(json, jsetting);
                file.Write(JSONresult);
            }
            return true;
        }

        /// <summary>
        /// Shows a message and returns false when either size leaves 2..496 bytes. Input 500 with
        /// output 0 reports only the upper-bound message, because the overflow check runs first.
        /// Input 10 with output 1 fails the lower bound.
        /// </summary>
        bool IsIoSizeAllowed(int inputSize, int outputSize)
        {
            // NG: <<Overflow>> 
            const int ioSizeMax = 496;
            if (inputSize > ioSizeMax ||
                outputSize > ioSizeMax)
            {
                
                m_ethernetIpMappingView.ShowMessageBox(
                    true,
                    string.Format("Both input and output size must be equal or less then {0} Bytes!", ioSizeMax));

                return false;
            }

            // NG: <<Underflow>>
            const int ioSizeMin = outputPdoSizeOf5072LocalIO;
            if (inputSize < ioSizeMin ||
                outputSize < ioSizeMin)
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true,
                    string.Format("Both input and output size must be equal or greater then {0} Bytes!", ioSizeMin));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Header keys with constant values; nothing here depends on the system state.
        /// </summary>
        void GenerateEthernetIpHeaderJsonObject(JObject json)
        {
            json.Add("UID", "74FE486EB828");
            json.Add("ConnectPort", 502);
            json.Add("Idletime", 720);
            json.Add("GID", 0);
            json.Add("Level", 3);
        }

        /// <summary>
        /// Generates the config locally, then transfers it to the device under the same name. It is
        /// called while UpdateEthernetIpMapToDevice has FTP enabled, and false from either step
        /// leaves the status to the caller.
        /// </summary>
        bool EthernetIpUpdateConfig()
        {
            string fileName = ethernetIpFileNameFormat;
            string localTempPath = FtpHelper.GetTempPath();

            // get current amax mapping table and generate config file
            if (!GenerateEthernetIpJsonFile(localTempPath + fileName))
            {
                return false;
            }

            // transfer file to target path            
            if (!FtpHelper.TransferConfigFileToDevice(m_ecatSys.IpAddress, localTempPath, fileName, "", fileName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies catalog and function check states from the flexible tree into the model, then
        /// rebuilds the tree. The rebuild calls RefreshStartAddress, so start addresses follow the
        /// new selection.
        /// </summary>
        void ReallocateStartAddressOfEtherIpMap()
        {
            List<FmCatalog> deviceViewCatalogList = null;
            Collection<Node> nodes = new Collection<Node>();

            m_ethernetIpMappingView.TreeViewFlexGetNodes(ref nodes);

            // update all node selection states
            foreach (ExtendNode rootNode in nodes)
            {
                // Any root whose caption lacks the input title is treated as the output root.
                if (rootNode.DeviceName.Contains(ethernetIpInputNodeTitle))
                {
                    m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(EthernetIpDirection.Input, out deviceViewCatalogList);
                }
                else
                {
                    m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(EthernetIpDirection.Output, out deviceViewCatalogList);
                }

                // Only catalog and function levels are copied; entry rows have no selection flag
                // of their own in the model.
                foreach (ExtendNode catalogNode in rootNode.Nodes)
                {
                    string catalogName = catalogNode.DeviceName;
                    CatalogProcess.SetCatalogSelectionState(deviceViewCatalogList, catalogName, catalogNode.IsChecked);

                    foreach (ExtendNode functionNode in catalogNode.Nodes)
                    {
                        string functionName = functionNode.DeviceName;
                        CatalogProcess.SetFunctionSelectionState(deviceViewCatalogList, catalogName, functionName, functionNode.IsChecked);
                    }
                }
            }

            RefreshFlexibleModeTreeView();
        }

        /// <summary>
        /// Polling callback for the wait dialog. It reports Finished only when the busy query
        /// succeeds and returns not busy; a failed query keeps the status InProgress, so polling
        /// continues until the dialog ends.
        /// </summary>
        AdamForm.FuncCheckStatus CheckMappingModeChangedFinished()
        {
            bool isModeSettingBusy = true;
            AdamForm.FuncCheckStatus returnStatus = AdamForm.FuncCheckStatus.InProgress;

            if (m_ecatSys.Amax5072CheckFlexibleModeMappingBusy(ref isModeSettingBusy))
            {
                if (isModeSettingBusy == false)
                {
                    returnStatus = AdamForm.FuncCheckStatus.Finished;
                }
            }

            return returnStatus;
        }

        /// <summary>
        /// Blocks the UI in a modal wait dialog with the wait cursor shown until the device reports
        /// that the mapping change has finished. Only a Timeout result counts as failure; any other
        /// status returns true.
        /// </summary>
        bool WaitForModeSettingFinish()
        {
            // wait for Mapping ready and timeout
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            AdamForm.FormWaitFoStatus dlgWaitEcatStop = new AdamForm.FormWaitFoStatus(6000, 60000, false);
            dlgWaitEcatStop.GetStatus += new AdamForm.FormWaitFoStatus.EventHandler_GetStatus(CheckMappingModeChangedFinished);
            dlgWaitEcatStop.ShowDialog();
            AdamForm.TaskWaitingStatus result = dlgWaitEcatStop.WaitingStatus;
            dlgWaitEcatStop.Dispose();
            // The cursor is restored only after the dialog is closed and disposed.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            if (result == TaskWaitingStatus.Timeout)
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true,
                    "Mapping mode setting is timeout!");
                return false;
            }

            return true;

        }

        /// <summary>
        /// Asks the device to remap flexible mode and, when sub-devices exist, waits for the remap
        /// to finish before showing success.
        /// </summary>
        bool FlexibleModeReMap()
        {
            if (!m_ecatSys.Amax5072ReMapFlexibleMode())
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true, 
                    "Failed to config flexible mode");
                return false;
            }

            // With zero sub-devices the busy wait is skipped. The success message is still shown
            // and false is returned; the shown callers do not use the return value.
            if (m_ecatSys.GetSubDeviceCount() == 0)
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    false,
                    "Apply Setting Successfully");
                return false;
            }

            bool retVal = WaitForModeSettingFinish();
            if (retVal)
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    false,
                    "Apply Setting Successfully");
            }

            return retVal;
        }

        /// <summary>
        /// The query's return value is ignored. Because state starts as Unmatched, a failed query
        /// also displays the unmatched text.
        /// </summary>
        void RefreshFlexibleModeStatus()
        {
            FlexibleModeState state = FlexibleModeState.Unmatched;

            m_ecatSys.Amax5072GetFlexibleModeMapState(ref state);

            if (state == FlexibleModeState.Matched)
            {
                m_ethernetIpMappingView.SetFlexibleModeStatus(ethernetIpMapStateMatched);
            }
            else
            {
                m_ethernetIpMappingView.SetFlexibleModeStatus(ethernetIpMapStateUnmatched);
            }
        }

        /// <summary>
        /// Runs the upload sequence: enable FTP, pause, generate and transfer the file, sync system
        /// memory, disable FTP, then remap. Each failing step sets the status text to unmatched.
        /// The remap runs only when the transfer succeeded.
        /// </summary>
        void UpdateEthernetIpMapToDevice()
        {
            bool isConfigDownloadSuccess = false;

            if (!m_ecatSys.SetFtpState(true))
            {
                m_ethernetIpMappingView.ShowMessageBox(true, "Failed to SetFtpState to enable");
                m_ethernetIpMappingView.SetFlexibleModeStatus(ethernetIpMapStateUnmatched);
            }

            Thread.Sleep(1000);

            if (!EthernetIpUpdateConfig())
            {
                m_ethernetIpMappingView.SetFlexibleModeStatus(ethernetIpMapStateUnmatched);
            }
            else
            {
                isConfigDownloadSuccess = true;
                // SyncSystemMemory runs only after a successful transfer, and before FTP is
                // switched off.
                m_ecatSys.SyncSystemMemory();
            }

            if (!m_ecatSys.SetFtpState(false))
            {
                m_ethernetIpMappingView.ShowMessageBox(true, "Failed to SetFtpState to disable");
                m_ethernetIpMappingView.SetFlexibleModeStatus(ethernetIpMapStateUnmatched);
            }

            if (isConfigDownloadSuccess)
            {
                FlexibleModeReMap();
            }
        }
        #endregion

        #region View event handlers

        /// <summary>
        /// Order: stop on a group ID conflict, copy tree checks into the model, upload and remap,
        /// then refresh the status. The model must reflect the checks before JSON generation reads
        /// it.
        /// </summary>
        void EthernetIpMapping_UpdateEthernetIpMapToDevice_Click()
        {
            // Check Group ID
            if (CheckIsGroupIdConflict())
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true, 
                    "Group ID conflict, please check the group ID setting");
                return;
            }

            ReallocateStartAddressOfEtherIpMap();
            UpdateEthernetIpMapToDevice();
            // The status is refreshed after the remap, so it shows the device's state even when
            // the upload failed.
            RefreshFlexibleModeStatus();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Rebuilds the fixed tree from the system's input and output tables; the existing nodes
        /// are cleared first, so repeated calls do not duplicate roots.
        /// </summary>
        void InitFixedModeMappingTable()
        {
            List<EthernetIpTable> inputDeviceList;
            List<EthernetIpTable> outputDeviceList;

            m_ethernetIpMappingView.TreeViewFixedClearNodes();
            m_ecatSys.GetEthernetIpInputTable(out inputDeviceList);
            m_ecatSys.GetEthernetIpOutputTable(out outputDeviceList);
            TreeViewFixedModeAppendNodes(inputDeviceList, outputDeviceList);
            
        }

        /// <summary>
        /// Refreshes each sub-device's error state and shows one message at the first device that
        /// is not error-free, then stops checking. InitMappingView calls it in flexible mode
        /// whatever the match state.
        /// </summary>
        void CheckTopologyInMatchedStatus()
        {
            int currentDeviceCount = m_ecatSys.GetSubDeviceCount();

            for (int i = 0; i < currentDeviceCount; i++)
            {
                m_ecatSys.GetEcatSubDevice(i).RefreshModuleErrorState();
                if (m_ecatSys.GetEcatSubDevice(i).GetDeviceInfo().CurrentState != ErrSubDeviceState.ErrorFree)
                {
                    m_ethernetIpMappingView.ShowMessageBox(
                        true, 
                        "Please note that the device list does not equal to the actual situation");
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true at the first sub-device flagged with a group ID conflict; with zero
        /// sub-devices it returns false.
        /// </summary>
        bool CheckIsGroupIdConflict()
        {
            bool isGroupIdConflict = false;
            int currentDeviceCount = m_ecatSys.GetSubDeviceCount();

            for (int i = 0; i < currentDeviceCount; i++)
            {
                if (m_ecatSys.GetEcatSubDevice(i).GetDeviceInfo().IsGroupIdComplict == true)
                {
                    isGroupIdConflict = true;
                    break;
                }
            }

            return isGroupIdConflict;
        }

        /// <summary>
        /// Shows the device's mapping mode when the query succeeds; on failure nothing is shown.
        /// For mode 1 (flexible) it restores stored selections when the map state is Matched, then
        /// refreshes status and tree and checks the topology. Other modes need nothing more, since
        /// the fixed tree is already built.
        /// </summary>
        void InitMappingView()
        {
            // Check mode

            int mode = 1;
            if (m_ecatSys.Amax5072GetMappingMode(ref mode))
            {
                m_ethernetIpMappingView.ShowMappingMode(mode);
                // Flexible mode
                if (mode == 1)
                {
                    FlexibleModeState status = FlexibleModeState.Unmatched;
                    m_ecatSys.Amax5072GetFlexibleModeMapState(ref status);

                    if (status == FlexibleModeState.Matched)
                    {
                        ConfigReadBackFromDevice();
                    }

                    RefreshFlexibleModeStatus();
                    RefreshFlexibleModeTreeView();
                    CheckTopologyInMatchedStatus();
               }
            }
        }


        /// <summary>
        /// Clears the flexible tree, recomputes start addresses in the model, then appends the
        /// input root before the output root. A direction with no rows is not appended.
        /// </summary>
        void RefreshFlexibleModeTreeView()
        {
            List<FmCatalog> deviceViewCatalogList;

            // clear all nodes.
            m_ethernetIpMappingView.TreeViewFlexClearNodes();

            m_ethernetIpFlexibleMode.RefreshStartAddress();
            // append input nodes.
            EthernetIpDirection direction = EthernetIpDirection.Input;
            m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(direction, out deviceViewCatalogList);
            TreeViewFlexibleModeAppendNodes(direction, deviceViewCatalogList);

            // append output nodes.
            direction = EthernetIpDirection.Output;
            m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(direction, out deviceViewCatalogList);
            TreeViewFlexibleModeAppendNodes(direction, deviceViewCatalogList);
        }
        #region Fixed mode host GUI function

        /// <summary>
        /// The input root is added before the output root, so the view lists inputs first.
        /// </summary>
        void TreeViewFixedModeAppendNodes(List<EthernetIpTable> inputDeviceList, List<EthernetIpTable> outputDeviceList)
        {
            Collection<Node> rootNodes = new Collection<Node>();

            // allocate input nodes.
            TreeViewFixedModeAppendDeviceNodes(rootNodes, inputDeviceList, EdsInfo.ParamType.Input);

            // allocate output nodes.
            TreeViewFixedModeAppendDeviceNodes(rootNodes, outputDeviceList, EdsInfo.ParamType.Output);

            // append into view
            m_ethernetIpMappingView.TreeViewFixedAppendNodes(rootNodes);
        }

        /// <summary>
        /// Build device nodes and append them into collection
        /// </summary>
        /// <param name="nodeCollection">Node collection for appending nodes.</param>
        /// <param name="deviceEipTableList">Target device list.</param>
        void TreeViewFixedModeAppendDeviceNodes(Collection<Node> nodeCollection, List<EthernetIpTable> deviceEipTableList, EdsInfo.ParamType paraType)
        {
            // The root caption starts empty and is set after the loop, once the total size is
            // known.
            string nodeTitle = "";
            const uint bitsPerByte = 8;

            var inputOutputTableNode = new ExtendNode(nodeTitle);
            // totalByteSize first accumulates bits as a running offset, so each module starts
            // where the previous non-empty module ended. Modules of 16 and 8 bits start at bits 0
            // and 16; after the loop the 24 bits become ByteSize=3.
            uint totalByteSize = 0;

            foreach (EthernetIpTable table in deviceEipTableList)
            {
                var modNode = new ExtendNode(table.ModuleNameWithID);

                foreach (EipInfo item in table.EipInfoArray)
                {
                    var eipInfoNode = new ExtendNode(item.name);
                    // Item rows use their own bitStart from the table, not the running module
                    // offset.
                    AssignEthernetIpInfoAdv(eipInfoNode, item.bitStart, item.bitLength);
                    modNode.Nodes.Add(eipInfoNode);
                }

                // A module with TotalBitSize 0 is dropped together with its item rows and does not
                // advance the offset.
                if (table.TotalBitSize != 0)
                {
                    AssignEthernetIpInfoAdv(modNode, totalByteSize, table.TotalBitSize);
                    inputOutputTableNode.Nodes.Add(modNode);
                    totalByteSize += table.TotalBitSize;
                }
            }

            // Integer division drops leftover bits: 20 bits gives ByteSize=2.
            totalByteSize /= bitsPerByte; 

            // Direction node title
            if (paraType == EdsInfo.ParamType.Input)
            {
                nodeTitle = string.Format("{0} ({1}, ByteSize={2})", ethernetIpInputNodeTitle, EdsInfo.InputTitle, totalByteSize);
            }
            else if (paraType == EdsInfo.ParamType.Output)
            {
                nodeTitle = string.Format("{0} ({1}, ByteSize={2})", ethernetIpOutputNodeTitle, EdsInfo.OutputTitle, totalByteSize);
            }

            inputOutputTableNode.DeviceName = nodeTitle;

            nodeCollection.Add(inputOutputTableNode);
        }

        //Eds generator
        void CreateFixedModeEdsParameters(
            out List<EdsParameter> inputParameterList,
            ref int inputSize,
            out List<EdsParameter> outputParameterList,
            ref int outputSize)
        {
            // inputSize and outputSize are ref parameters, but the helper assigns them as out, so
            // incoming values are discarded. Each result is the sum of whole bytes per table.
            List<EthernetIpTable> pEipTable;

            inputParameterList = new List<EdsParameter>();
            outputParameterList = new List<EdsParameter>();
            m_ecatSys.GetEthernetIpInputTable(out pEipTable);
            CreateFixedModeEdsParametersHelper(pEipTable, ref inputParameterList, out inputSize);
            m_ecatSys.GetEthernetIpOutputTable(out pEipTable);
            CreateFixedModeEdsParametersHelper(pEipTable, ref outputParameterList, out outputSize);
        }

        /// <summary>
        /// align EIP node to EDS parameter.
        /// </summary>
        /// <param name="eipTables"> EtherIP mapping table list </param>
        /// <param name="parameterList"> EDS parameter list</param>
        void CreateFixedModeEdsParametersHelper(List<EthernetIpTable> eipTables, ref List<EdsParameter> parameterList, out int parameterSize)
        {
            // curBitAddr holds the last bit used so far. Starting at uint.MaxValue makes
            // curBitAddr + 1 wrap to 0, so a first item at bit 0 gets no padding, while one at bit
            // 8 gets (8 - MaxValue) - 1, which wraps to 8 padding bits.
            string reservedName = "";
            const uint bitsPerByte = 8;
            uint curBitAddr = uint.MaxValue;
            int reservedParamIndex = 0;

            parameterSize = 0;
            // curBitAddr is kept across tables, so gaps between modules are padded as well as gaps
            // inside one module.
            foreach (EthernetIpTable table in eipTables)//PDO

            {
                foreach (EipInfo item in table.EipInfoArray)//PDO > SM > Ch bit
                {
                    // check padding info
                    if (curBitAddr + 1 != item.bitStart)
                    {
                        // Each gap becomes one padding parameter. After an item ending at bit 15,
                        // a next item at bit 24 adds 24 - 15 - 1 = 8 bits, named in bytes.
                        reservedName = AddPaddingParameter((item.bitStart - curBitAddr) - 1, ref reservedParamIndex, parameterList);
                    }
                    // add node
                    reservedName = string.Format("{0}_{1}", table.ModuleNameWithID, item.name);
                    // The parameter name joins module and item names with '_', and the bit length
                    // becomes the parameter size.
                    EdsParameter param;
                    param.size = Convert.ToInt32(item.bitLength);
                    param.name = reservedName;
                    param.eipDataType = EtherCatDataTypeToEip(item.dataType);
                    parameterList.Add(param);

                    curBitAddr = item.bitStart + item.bitLength - 1;
                }
                // Counts whole bytes per table, so a 12-bit table adds 1.
                parameterSize += (int)(table.TotalBitSize / bitsPerByte);
            }
        }

        /// <summary>
        /// align EIP node to EDS parameter.
        /// </summary>
        /// <param name="directionNode"> Direciton mapping table </param>
        /// <param name="parameterList"> EDS parameter list</param>
        void CreateFlexibleModeEdsParametersHelper(ExtendNode directionNode, ref List<EdsParameter> parameterList, out int parameterSize)
        {
            // Works like the fixed helper but walks the tree built by BuildFlexibleModeNodes,
            // skipping unchecked catalogs and functions. Entry rows carry bit start and length
            // from AssignEthernetIpInfoAdv and their type text in Tag.
            string reservedName = "";
            const uint bitsPerByte = 8;
            uint curBitAddr = uint.MaxValue;
            int reservedParamIndex = 0;

            parameterSize = 0;
            foreach (ExtendNode catalogNode in directionNode.Nodes)//catalog section
            {
                if (!catalogNode.IsChecked)
                {
                    continue;
                }

                foreach (ExtendNode funcNode in catalogNode.Nodes)//PDO
                {
                    if (!funcNode.IsChecked)
                    {
                        continue;
                    }
                    foreach (ExtendNode entryNode in funcNode.Nodes)
                    {
                        // check padding info
                        if (curBitAddr + 1 != entryNode.DataBitStart)
                        {
                            reservedName = AddPaddingParameter((entryNode.DataBitStart - curBitAddr) - 1, ref reservedParamIndex, parameterList);
                        }
                        // add node
                        reservedName = string.Format("{0}/{1}/{2}", catalogNode.DeviceName, funcNode.DeviceName, entryNode.DeviceName);
                        EdsParameter param;
                        param.size = Convert.ToInt32(entryNode.DataBitLength);
                        param.name = reservedName;
                        // Tag holds the string from GetBasicType, which is parsed into an EIP data
                        // type by name.
                        param.eipDataType = EtherCatDataTypeToEip(entryNode.Tag);
                        parameterList.Add(param);

                        curBitAddr = entryNode.DataBitStart + entryNode.DataBitLength - 1;
                    }
                }
                // A catalog's DataBitLength was set to its byte size times 8, so this adds the
                // catalog's byte size; a catalog of 4 bytes adds 4.
                parameterSize += (int)(catalogNode.DataBitLength / bitsPerByte);
            }
        }

        /// <summary>
        /// Appends one padding parameter and advances the shared index, so padding names are
        /// numbered in order within one list. Sizes divisible by 8 become BYTE and are named in
        /// bytes, otherwise BOOL named in bits: 16 gives "Padding_0 (2 bytes)", then 3 gives
        /// "Padding_1 (3 bits)".
        /// </summary>
        static string AddPaddingParameter(uint paddingSize, ref int reservedParamIndex, List<EdsParameter> parameterList)
        {
            string reservedName = "";
            EdsParameter param;

            param.size = (int)paddingSize;
            if (param.size % 8 == 0)
            {
                reservedName = string.Format("Padding_{0} ({1} bytes)", reservedParamIndex, param.size / 8);
                param.eipDataType = EdsInfo.EipDataType.BYTE;
            }
            else
            {
                reservedName = string.Format("Padding_{0} ({1} bits)", reservedParamIndex, param.size);
                param.eipDataType = EdsInfo.EipDataType.BOOL;
            }

            param.name = reservedName;
            parameterList.Add(param);

            reservedParamIndex++;
            return reservedName;
        }

        /// <summary>
        /// The type text must match an EipDataType member name exactly, since TryParse is called
        /// without ignoring case. When it does not match, TryParse sets the result to the enum's
        /// zero value.
        /// </summary>
        EdsInfo.EipDataType EtherCatDataTypeToEip(object tag)
        {
            string dataTypeStr = tag.ToString();

            EdsInfo.EipDataType EtherCatDataType = EdsInfo.EipDataType.BOOL;
            Enum.TryParse(dataTypeStr, out EtherCatDataType);
            return EtherCatDataType;
        }
        #endregion

        #region Flexible mode host GUI function
        // Write Host GUI tree node to device
        void CreateFlexibleModeEdsParameters(
            out List<EdsParameter> inputParameterList,
            ref int inputSize,
            out List<EdsParameter> outputParameterList,
            ref int outputSize)
        {
            // Builds the same node trees the flexible view shows, but directly from the model
            // rather than from the view, then converts each tree to parameters.
            List<FmCatalog> inputDeviceViewCatalogList;
            List<FmCatalog> outputDeviceViewCatalogList;

            m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(EthernetIpDirection.Input, out inputDeviceViewCatalogList);
            m_ethernetIpFlexibleMode.GetDeviceViewCatalogList(EthernetIpDirection.Output, out outputDeviceViewCatalogList);

            inputParameterList = new List<EdsParameter>();
            outputParameterList = new List<EdsParameter>();
            ExtendNode curNode;
            BuildFlexibleModeNodes(EthernetIpDirection.Input, inputDeviceViewCatalogList, out curNode);
            CreateFlexibleModeEdsParametersHelper(curNode, ref inputParameterList, out inputSize);
            BuildFlexibleModeNodes(EthernetIpDirection.Output, outputDeviceViewCatalogList, out curNode);
            CreateFlexibleModeEdsParametersHelper(curNode, ref outputParameterList, out outputSize);
        }

        #endregion

        /// <summary>
        /// Sets the mapping mode on the device and waits for the change to finish. For mode 1
        /// (flexible) it also reads the stored config back, restores selections, compares device
        /// lists, refreshes the view and reports. A failed set stops before any waiting.
        /// </summary>
        void EthernetIpMapping_ApplyMappingMode(int mode)
        {
            if (!m_ecatSys.Amax5072SetMappingMode(mode))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                true,
                "Set mapping mode Failed!");
                return;
            }

            if (mode == 1)
            {
                if (WaitForModeSettingFinish())
                {
                    //1.Check device list matched
                    string fileName = ethernetIpFileNameFormat;
                    string localTempPath = FtpHelper.GetTempPath();
                    bool checkTopology = false;
                    string errorMessage = "";

                    if (!FtpHelper.ReadBackConfigFromDevice(m_ecatSys, localTempPath, fileName, "", out errorMessage))
                    {
                        m_ethernetIpMappingView.ShowMessageBox(
                            true, errorMessage,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // Selections are restored before the device lists are compared, so the
                        // refreshed tree shows the stored mapping.
                        ReadFlexibleFunctionsFromFile(localTempPath + fileName);

                        int getDeviceIoAmount;
                        List<FmDeviceInfo> getFmDevice;
                        JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(localTempPath + fileName, out getDeviceIoAmount, out getFmDevice);
                        var currentDeviceList = JsonDeviceInfoHelper.GetCurrentDeviceList(m_ecatSys, false);

                        if (!JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(currentDeviceList, getFmDevice))
                        {
                            checkTopology = true;
                        }
                    }


                    // Refresh mapping table.
                    RefreshFlexibleModeStatus();
                    RefreshFlexibleModeTreeView();

                    // The success message is shown before the topology hint, and both are
                    // informational.
                    m_ethernetIpMappingView.ShowMessageBox(
                    false,
                    "Apply Setting Successfully");

                    if (checkTopology)
                    {
                        m_ethernetIpMappingView.ShowMessageBox(
                            false,
                            "Some sub-devices are not included in the configuration file stored in the remote device, please click the \"Check Topology\" button to view details");
                    }
                }

                // In flexible mode the view shows the new mode even when the wait timed out; in
                // other modes it changes only after the wait succeeds.
                m_ethernetIpMappingView.ShowMappingMode(mode);
            }
            else if (WaitForModeSettingFinish())
            {
                m_ethernetIpMappingView.ShowMappingMode(mode);

                m_ethernetIpMappingView.ShowMessageBox(
                false,
                "Apply Setting Successfully");
            }
        }

        /// <summary>
        /// Builds input and output parameter lists from the current mode's mapping, checks their
        /// sizes, asks for a target file and writes an EDS file through EdsGenerator. A failed mode
        /// query, a size failure or a declined dialog ends the method without writing.
        /// </summary>
        void EthernetIpMapping_GenerateEdsFile()
        {
            List<EdsParameter> inputParameterList = new List<EdsParameter>();
            List<EdsParameter> outputParameterList = new List<EdsParameter>();
            int inputSize = 0;
            int outputSize = 0;
            int mode = 1;

            if (!m_ecatSys.Amax5072GetMappingMode(ref mode))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                true,
                "Communicate error!");
                return;
            }

            if (mode == 1)
            {
                // Mode 1 takes parameters from the flexible catalog model; any other mode takes
                // them from the fixed tables.
                CreateFlexibleModeEdsParameters(out inputParameterList, ref inputSize, out outputParameterList, ref outputSize);
            }
            else
            {
                CreateFixedModeEdsParameters(out inputParameterList, ref inputSize, out outputParameterList, ref outputSize);
            }
            
            // The same 2..496-byte bounds as the upload; out-of-range sizes stop here, before the
            // save dialog appears.
            if (!IsIoSizeAllowed(inputSize, outputSize))
            {
                return;
            }

            string filterString = "electronic data sheet (*.EDS)|*.EDS";
            string filePath;
            // FILE_ERROR_INCORRECT_FILE shows a message and FILE_ERROR_NOP returns silently; any
            // other result continues with filePath.
            int retVal = ClassBasicFcn.SaveFileProcessYN(
                "Generate EDS file?",
                "Confirm",
                filterString,
                out filePath);

            if (retVal == ClassBasicFcn.FILE_ERROR_INCORRECT_FILE)
            {
                m_ethernetIpMappingView.ShowMessageBox(
                true,
                "Incorrect file!");
                return;
            }
            if (retVal == ClassBasicFcn.FILE_ERROR_NOP)
            {
                return;
            }

            EdsInfo edsInfo = new EdsInfo();
            // Numbers run on within each direction: three inputs become Param10000 to Param10002,
            // and the first output is Param20000.
            int curParamIndex = EdsInputParamStartIndex;
            EdsInfo.Param edsParameter;

            foreach (EdsParameter inParam in inputParameterList)
            {
                string name = inParam.name;
                edsParameter = new EdsInfo.Param(string.Format("Param{0}", curParamIndex++), string.Format("Input:{0}", name), EdsInfo.ParamType.Input, inParam.size, inParam.eipDataType);
                edsInfo.paramList.Add(edsParameter);
            }

            curParamIndex = EdsOutputParamStartIndex;
            foreach (EdsParameter outParam in outputParameterList)
            {
                string name = outParam.name;
                edsParameter = new EdsInfo.Param(string.Format("Param{0}", curParamIndex++), string.Format("Output:{0}", name), EdsInfo.ParamType.Output, outParam.size, outParam.eipDataType);
                edsInfo.paramList.Add(edsParameter);
            }

            // A write failure is only reported by message; nothing else is undone.
            EdsGenerator generator = new EdsGenerator(edsInfo);
            if (!generator.WriteToFile(filePath))
            {
                m_ethernetIpMappingView.ShowMessageBox(
                    true, 
                    "failed to write file!");
            }
        }

        /// <summary>
        /// Looks up the entry's sub-device by subDeviceId and returns the basic type of its data
        /// type. It falls back to the raw dataType text when no type info or basic type is found.
        /// </summary>
        string GetBasicType(FmEntry fmDevice)
        {
            string basicType = fmDevice.dataType;
            TypeInfo dataType;
            dataType = m_ecatSys.GetEcatSubDevice(fmDevice.subDeviceId).GetEcatDataType(fmDevice.dataType);
            if (dataType != null && dataType.BasicType != null)
            {
                basicType = dataType.BasicType;
            }
            return basicType;
        }
        #region EtherNetIP mapping table functions

        /// <summary>
        /// Fills a node's offset, length and raw bit fields. Bit 10 with 16 bits ends at bit 25 and
        /// shows "0x001.2 ... 0x003.1" with length "2 byte". The byte part is a decimal number
        /// padded to three digits after the 0x text.
        /// </summary>
        static void AssignEthernetIpInfoAdv(ExtendNode devNode, uint bitAddr, uint dataSizePerKey)
        {
            const int offsetBitWidth = 8;

            string strBitwiseAddr = string.Format(
                "0x{0}.{1}",
                (bitAddr / offsetBitWidth).ToString("D3"),
                (bitAddr % offsetBitWidth).ToString());

            uint tailPosition;

            tailPosition = (bitAddr + dataSizePerKey) - 1;

            string strBitwiseAddr2 = string.Format(
                "0x{0}.{1}",
                (tailPosition / offsetBitWidth).ToString("D3"),
                (tailPosition % offsetBitWidth).ToString());
            string temp;
            bool isBit = false;

            // Sizes up to 8 bits are shown in bits, larger ones in whole bytes: 8 gives "8 bit",
            // while 12 gives "1 byte".
            if (dataSizePerKey <= offsetBitWidth)
            {
                isBit = true;
            }

            if (isBit)
            {
                temp = (dataSizePerKey).ToString() + " bit";
            }
            else
            {
                temp = (dataSizePerKey / offsetBitWidth).ToString() + " byte";
            }

            devNode.DataOffset = string.Format("{0} ... {1}", strBitwiseAddr, strBitwiseAddr2);
            devNode.DataLength = temp;

            // The raw bit length and start are what CreateFlexibleModeEdsParametersHelper reads
            // back for padding and sizes.
            devNode.DataBitLength = dataSizePerKey;
            devNode.DataBitStart = bitAddr;
        }

        /// <summary>
        /// Adds the display rows for one entry and advances currentAddr past each assigned row, so
        /// consecutive calls lay rows out back to back. Every row gets its basic type as Tag, even
        /// when no address is assigned.
        /// </summary>
        void RegAddDeviceNodeAdv(FmEntry fmEntry, FmFunction fmFunction, ref ExtendNode funcNode, string rowName, uint instantIdx, ref uint currentAddr)
        {
            // An address equal to this value means no address is assigned; rows are still added,
            // without offset columns, and the address is not advanced.
            const uint ignoreType = 0xFFFFFFFF;
            ExtendNode rowNode = null;

            // A group key adds one row per auxiliary key name, each dataSizePerKey bits after the
            // previous one.
            if (fmFunction.functionType == FunctionType.GroupKey)
            {
                foreach (string groupKeyName in fmFunction.auxiliaryKeyList)
                {
                    rowNode = new ExtendNode(string.Format("{0}_{1}", rowName, groupKeyName));
                    if (currentAddr != ignoreType)
                    {
                        AssignEthernetIpInfoAdv(rowNode, currentAddr, fmEntry.dataSizePerKey);
                        currentAddr += fmEntry.dataSizePerKey;
                    }
                    rowNode.Tag = GetBasicType(fmEntry);
                    funcNode.Nodes.Add(rowNode);
                }
            }
            else if (fmFunction.functionType == FunctionType.EightBitAlignedKey)
            {
                foreach (string keyName in fmFunction.auxiliaryKeyList)
                {
                    rowNode = new ExtendNode(string.Format("{0}_{1}", rowName, keyName));
                    if (currentAddr != ignoreType)
                    {
                        AssignEthernetIpInfoAdv(rowNode, currentAddr, fmEntry.dataSizePerKey);
                        currentAddr += fmEntry.dataSizePerKey;
                    }
                    rowNode.Tag = GetBasicType(fmEntry);
                    funcNode.Nodes.Add(rowNode);
                }
                // After its key rows, an eight-bit-aligned function rounds the address up to the
                // next byte, for example 13 to 16.
                CoilAddrAdjustForByteAlignment(ref currentAddr);
            }
            else
            {
                rowNode = new ExtendNode(rowName);
                if (currentAddr != ignoreType)
                {
                    // A combined entry advances by dataSizePerKey per row. Otherwise the row shows
                    // dataSizePerKey bits but the address advances by the whole instantDataSize.
                    if (IsAllChannelCombinedToOneInstant(fmEntry, fmFunction))
                    {
                        AssignEthernetIpInfoAdv(rowNode, currentAddr, fmEntry.dataSizePerKey);
                        currentAddr += fmEntry.dataSizePerKey;
                    }
                    else
                    {
                        uint currBitLength = fmEntry.dataSizePerKey;
                        // A BOOL row displays a single bit even though the address still advances
                        // by instantDataSize; with instantDataSize 8 the next row starts 8 bits
                        // later.
                        if (fmEntry.dataType == "BOOL")
                        {
                            currBitLength = 1;
                        }
                        AssignEthernetIpInfoAdv(rowNode, currentAddr, currBitLength);
                        currentAddr += fmEntry.instantDataSize;
                    }
                }
                rowNode.Tag = GetBasicType(fmEntry);
                funcNode.Nodes.Add(rowNode);
            }
        }

        /// <summary>
        /// True when one instance packs several channels with no auxiliary keys. For example,
        /// instantDataSize 64 with dataSizePerKey 16 and no keys means four 16-bit channels.
        /// </summary>
        static bool IsAllChannelCombinedToOneInstant(FmEntry fmEntry, FmFunction fmFunction)
        {
            // datasize has been prefixed with data type size.
            return (fmEntry.instantDataSize != fmEntry.dataSizePerKey) && (fmFunction.auxiliaryKeyList.Count == 0);
        }

        /// <summary>
        /// Chooses how many rows an entry gets, naming rows after the entry's device name and
        /// starting at flexStartAddr. Several instances give one "_CHi" row each. A single combined
        /// instance is split into instantDataSize / dataSizePerKey channel rows. Otherwise one row
        /// carries the plain device name.
        /// </summary>
        void FunctionNodeAddDeviceNodeByEntry(FmEntry fmEntry, FmFunction fmFunction,ref ExtendNode funcNode)
        {
            string deviceSummary = fmEntry.deviceName;
            bool onlyConducting = (fmEntry.instantCount <= 1);
            string prefixStr = deviceSummary;
            uint currentAddress = fmEntry.flexStartAddr;

            if (onlyConducting)
            {
                if (IsAllChannelCombinedToOneInstant(fmEntry, fmFunction))
                {
                    // For 64 / 16 this adds rows _CH0 to _CH3 at offsets 0, 16, 32 and 48 from
                    // flexStartAddr.
                    for (uint i = 0; i < (fmEntry.instantDataSize / fmEntry.dataSizePerKey); i++)
                    {
                        string rowName = string.Format("{0}_CH{1}", prefixStr, i);
                        RegAddDeviceNodeAdv(fmEntry, fmFunction, ref funcNode, rowName, i, ref currentAddress);
                    }
                }
                else
                {
                    RegAddDeviceNodeAdv(fmEntry, fmFunction, ref funcNode, prefixStr, 0, ref currentAddress);
                }
            }
            else
            {
                for (uint i = 0; i < fmEntry.instantCount; i++)
                {
                    string rowName = string.Format("{0}_CH{1}", prefixStr, i);
                    RegAddDeviceNodeAdv(fmEntry, fmFunction, ref funcNode, rowName, i, ref currentAddress);
                }
            }
        }

        /// <summary>
        /// Rounds a bit address up to a byte boundary and leaves the no-address value unchanged: 13
        /// becomes 16, 24 stays 24.
        /// </summary>
        static void CoilAddrAdjustForByteAlignment(ref uint currentAddress)
        {
            const uint ignoreType = 0xFFFFFFFF;
            const uint bitWidthPerByte = 8;
            if (currentAddress == ignoreType)
            {
                return;
            }

            uint remainder = currentAddress % bitWidthPerByte;
            if (remainder != 0)
            {
                currentAddress += (bitWidthPerByte - remainder);
            }
        }

        #endregion
        /// <summary>
        /// Writes the device list and TotalIOAmount into the config. The master entry is always
        /// added first with fixed values, so the count starts at 1.
        /// </summary>
        int GenerateDeviceJsonObject(JObject json)
        {
            int count = 0;

            // Combine device list under dev# node.
            JObject deviceListJObject = new JObject();
            JObject absDeviceObject = new JObject();

            // Add Master object
            JObject amaxObj = new JObject();
            amaxObj.Add(jsonDeviceNodeProductCode, 5072);
            amaxObj.Add(jsonDeviceNodeRevisionNum, 0);
            amaxObj.Add(jsonDeviceNodeDeviceName, "AMAX-5072");

            // The master entry is keyed with -1, so its key cannot collide with sub-device indices
            // starting at 0.
            absDeviceObject.Add(string.Format("{0}{1}", jsonDeviceNodeName, -1), amaxObj);
            count++;

            for (int i = 0; i < m_ecatSys.GetSubDeviceCount(); i++)
            {
                // It's a sub-object
                JObject jObject = new JObject();
                DeviceInfo device = m_ecatSys.GetEcatSubDevice(i).GetDeviceInfo();

                // Sub-devices with a group ID conflict are left out, but keys keep the sub-device
                // index. With the second of three devices conflicted, the keys are Dev#-1, Dev#0
                // and Dev#2, and TotalIOAmount is 3.
                if (!device.IsGroupIdComplict)
                {
                    jObject.Add(jsonDeviceNodeProductCode, device.ProductCode);
                    jObject.Add(jsonDeviceNodeRevisionNum, device.Revision);
                    jObject.Add(jsonDeviceNodeDeviceName, device.ProductType);

                    absDeviceObject.Add(string.Format("{0}{1}", jsonDeviceNodeName, i), jObject);
                    count++;
                }
            }

            if (count == 0)
            {
                // No device is available.
                return count;
            }

            // Append total device amount
            json.Add("TotalIOAmount", count);
            deviceListJObject.Add(jsonDeviceListAmaxNodeName, absDeviceObject);
            json.Add(jsonDeviceListNodeName, deviceListJObject);

            return count;
        }

        /// <summary>
        /// Builds one direction's tree and hands it to the view only if it has at least one
        /// catalog, so empty directions do not show a root.
        /// </summary>
        void TreeViewFlexibleModeAppendNodes(EthernetIpDirection direction, List<FmCatalog> deviceViewCatalogList)
        {
            ExtendNode directionNode;
            BuildFlexibleModeNodes(direction, deviceViewCatalogList, out directionNode);

            if ((directionNode != null) && (directionNode.Nodes.Count > 0))
            {
                Collection<Node> rootNodes = new Collection<Node>() { directionNode };
                m_ethernetIpMappingView.TreeViewFlexAppendNodes(rootNodes);
            }
        }

        /// <summary>
        /// Builds the root, catalog, function and row nodes for one direction from the model. A
        /// null catalog list yields a null root. Functions without rows, and catalogs without
        /// functions, are left out.
        /// </summary>
        void BuildFlexibleModeNodes(EthernetIpDirection direction, List<FmCatalog> deviceViewCatalogList, out ExtendNode directionNode)
        {
            directionNode = null;

            if (deviceViewCatalogList == null)
            {
                return;
            }

            string basicTitle;
            uint totalDataSize = 0;

            if (direction == EthernetIpDirection.Input)
            {
                string rootTitle = ethernetIpInputNodeTitle;
                directionNode = new ExtendNode(rootTitle);
                basicTitle = tableInputNodeTitle;
            }
            else
            {
                string rootTitle = ethernetIpOutputNodeTitle;
                directionNode = new ExtendNode(rootTitle);
                basicTitle = tableOutputNodeTitle;
            }

            foreach (FmCatalog cItem in deviceViewCatalogList)
            {
                ExtendNode catalogNode = new ExtendNode(cItem.catalogName);
                if (cItem.isSelected)
                {
                    const int marginSize = 8;

                    // Catalog and function sizes are bytes, so they are multiplied by 8. A 4-byte
                    // catalog starting at bit 32 shows "0x004.0 ... 0x007.7" and "4 byte".
                    AssignEthernetIpInfoAdv(catalogNode, cItem.starttAddress, cItem.totalDataSize * marginSize);
                    totalDataSize += cItem.totalDataSize;
                }
                // Unselected catalogs and functions stay in the tree, unchecked and without offset
                // columns, so the user can still select them.
                catalogNode.IsChecked = cItem.isSelected;

                foreach (FmFunction fItem in cItem.functionList)
                {
                    ExtendNode functionNode = new ExtendNode(fItem.functionName);
                    functionNode.IsChecked = fItem.isSelected;
                    if (fItem.isSelected)
                    {
                        const int marginSize = 8;

                        AssignEthernetIpInfoAdv(functionNode, fItem.starttAddress, fItem.totalDataSize * marginSize);
                    }

                    foreach (FmEntry enItem in fItem.entryList)
                    {
                        FunctionNodeAddDeviceNodeByEntry(enItem, fItem ,ref functionNode);
                    }

                    if (functionNode.Nodes.Count > 0)
                    {
                        catalogNode.Nodes.Add(functionNode);
                    }
                }

                if (catalogNode.Nodes.Count > 0)
                {
                    directionNode.Nodes.Add(catalogNode);
                }
            }

            if (directionNode.Nodes.Count > 0)
            {
                // The caption gets the assembly title and the summed byte size of the selected
                // catalogs, for example "Output instance (Assembly 130,ByteSize=6)".
                directionNode.DeviceName = string.Format("{0} ({1},ByteSize={2})", directionNode.DeviceName, basicTitle, totalDataSize);
            }
        }
        #endregion
    }
}
