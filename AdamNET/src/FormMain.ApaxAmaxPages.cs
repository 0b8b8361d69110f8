/*
 * Responds to tree-view selections for ADAM, APAX, AMAX and RFID entries in the main form, and
 * probes for local ADAM and APAX hardware. Most AfterSelect_ routines take the chosen device's
 * AdamInformation from the shared list by index. They open a connection through m_adamModbusSocket
 * or an EcatSystem, rebuild the selected node's children from the slot or sub-device data, and
 * pass the result to a device-specific form through SetActiveForm. Device-level APAX and ADAM
 * handlers disconnect and null m_adamModbusSocket when they finish, while slot-level handlers pass
 * the connected socket by reference into the IO-module form. AMAX sub-device selection only finds
 * an EcatSystem that an earlier AMAX device selection cached in m_ecatSysList under the same IP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Threading;
using System.Net.Sockets;

using Advantech.Adam;
using Advantech.IOUserCtl;
using Advantech.RFID;

using Advantech.ApaxForm;
using Advantech.AmaxForm;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Modules;

using Advantech.Wise;

using Advantech.AdamForm;

namespace AdamNET
{
    public partial class FormMain : Form
    {
        #region For ADAM Modules

        #region Private Functions
        /// <summary>
        /// This routine will release the resource reserved during local ADAM searching.
        /// </summary>
        private void ReleaseLocalAdamResource()
        {
            // Calling this when adamCtl is already null does nothing. If CloseDevice throws,
            // adamCtl is not set to null and the error is only shown to the user.
            try
            {
                // The field is cleared right after closing so a second call does not close the
                // device again.
                if (adamCtl != null) { adamCtl.CloseDevice(); adamCtl = null; }
            }
            catch (Exception ex)
            {
                // Failures are reported but not rethrown, so the caller always continues.
                MessageBox.Show("ReleaseLocalAdamResource() failed!" + "\n" + ex.Message, "Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Get local ADAM information.
        /// </summary>
        private void GetSupportLocalAdamProducts(out bool i_bIsLocalAdam)
        {
            // Presence is detected by trying to open a PCI-5550 controller; a new controller is
            // made for each probe and is not kept.
            AdamControl tmp_adam_ctrl = new AdamControl(AdamType.AdamPCI5550);
            try
            {
                // A successful open is the only case that adds a tree node and reports true.
                if (tmp_adam_ctrl.OpenDevice())
                {
                    // The "Local system" node is added at the root of treeView1, not under any
                    // existing node.
                    TreeNode nd = new TreeNode("Local system");
                    nd.ImageIndex = 17;
                    nd.SelectedImageIndex = 18;
                    treeView1.Nodes.Add(nd);
                    i_bIsLocalAdam = true;
                    // The device is closed again at once because this routine only checks that it
                    // exists.
                    tmp_adam_ctrl.CloseDevice();
                }
                else
                {
                    i_bIsLocalAdam = false;
                }
            }
            catch
            {
                // Any exception from opening or closing counts as no local device, so the out
                // parameter is always assigned.
                i_bIsLocalAdam = false;
            }
            tmp_adam_ctrl = null;
        }

        /// <summary>
        /// Same probe as the ADAM one, but it opens an Apax5000 controller and uses its own image
        /// indices for the local node.
        /// </summary>
        private void GetSupportLocalApaxProducts(out bool i_bIsLocalApax)
        {
            // Each call creates a new controller, and that controller is dropped at the end of the
            // method.
            AdamControl tmp_apax_ctrl = new AdamControl(AdamType.Apax5000);
            try
            {
                if (tmp_apax_ctrl.OpenDevice())
                {
                    TreeNode nd = new TreeNode("Local system");
                    nd.ImageIndex = 33;
                    nd.SelectedImageIndex = 34;
                    treeView1.Nodes.Add(nd);
                    i_bIsLocalApax = true;
                    tmp_apax_ctrl.CloseDevice();
                }
                else
                {
                    i_bIsLocalApax = false;
                }
            }
            catch
            {
                // Any exception while probing is treated as no local APAX.
                i_bIsLocalApax = false;
            }
            tmp_apax_ctrl = null;
        }

        /// <summary>
        /// Shows an APAX-5070 coupler and lists its IO slots as child nodes. Only two ModuleStatus
        /// combinations do anything: (0,0) may connect and list slots, and (0,1) opens the form
        /// with no slot data. For any other combination the node's children are cleared and no form
        /// is shown.
        /// </summary>
        private void AfterSelect_APAX5070Device(string szIP, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex, bool bShowOther)
        {
            string[] slotInfo = null;
            string dt_apax_dspfw = "";

            AdamInformation adam_info = null;

            adam_info = (AdamInformation)i_adamList[iIndex];
            // Old slot nodes are removed first, so every selection rebuilds the child list from
            // scratch.
            selectedNode.Nodes.Clear();
            if ((adam_info.ModuleStatus[0] == 0) && (adam_info.ModuleStatus[1] == 0))
            {
                // When the parent node's image index is 9, the device is not contacted and the
                // form opens without slot information.
                if (selectedNode.Parent.ImageIndex != 9)
                {
                    // Connects over Modbus TCP on the standard port 502.
                    if (m_adamModbusSocket.Connect(szIP, ProtocolType.Tcp, 502))
                    {
                        if (m_adamModbusSocket.RefreshIOInfo())
                        {
                            // ShowDialog blocks until the wait form closes, so GetSlotInfo runs
                            // only after that pause.
                            FormWait frmWait = new FormWait("Waiting", "Waiting refresh IO modules information", 1500);
                            frmWait.ShowDialog();
                            frmWait.Dispose();
                            m_adamModbusSocket.Configuration().GetSlotInfo(out slotInfo);
                            treeView1.BeginUpdate();
                            {
                                TreeNode newNode;
                                // Empty slots are null and get no node, so the S number in the
                                // text and the byte Tag keep the physical slot index. For example,
                                // slotInfo {"A", null, "B"} gives "A(S0)" with Tag 0 and "B(S2)"
                                // with Tag 2.
                                for (int indx = 0; indx < slotInfo.Length; indx++)
                                {
                                    if (slotInfo[indx] != null)
                                    {
                                        newNode = new TreeNode(slotInfo[indx] + "(S" + indx.ToString() + ")");
                                        newNode.Tag = (byte)indx;
                                        newNode.ImageIndex = 35;
                                        newNode.SelectedImageIndex = 36;
                                        selectedNode.Nodes.Add(newNode);
                                    }
                                }
                            }
                            selectedNode.ExpandAll();
                            treeView1.EndUpdate();
                            // The firmware string stays empty if RefreshIOInfo failed. In that
                            // case slotInfo also stays null when it is passed to the form.
                            m_adamModbusSocket.GetDSPFWVer(ref dt_apax_dspfw);
                        }
                        // The socket is disconnected and the field is nulled on both the success
                        // and failure paths once the connection attempt is finished.
                        m_adamModbusSocket.Disconnect();
                        m_adamModbusSocket = null;

                        frmApax5070 = new FormApax5070(dt_apax_dspfw, ref statusStripMain, ref adam_info, ref selectedNode,
                           ref slotInfo, ref treeView1);
                        if (!bShowOther)
                        {
                            // bShowOther false limits the form by disabling the buttons on its
                            // network tab.
                            frmApax5070.DisableButtonsOnNetworkTab();
                        }
                        SetActiveForm(frmApax5070);
                    }
                    else
                    {
                        // LastError is read before Disconnect so that the message shows the failed
                        // connect's error code.
                        MessageBox.Show("Connection error ( Err : " + m_adamModbusSocket.LastError.ToString() + " ). Please check the network setting.",
                            "Error");
                        m_adamModbusSocket.Disconnect();
                        m_adamModbusSocket = null;

                        frmApax5070 = new FormApax5070(ref statusStripMain, ref adam_info, ref selectedNode, ref treeView1);
                        frmApax5070.ModuleSlotInfo = null;
                        SetActiveForm(frmApax5070);
                    }
                }
                else
                {
                    m_adamModbusSocket = null;
                    frmApax5070 = new FormApax5070(ref statusStripMain, ref adam_info, ref selectedNode, ref treeView1);
                    frmApax5070.ModuleSlotInfo = null;
                    SetActiveForm(frmApax5070);
                }
            }
            else if ((adam_info.ModuleStatus[0] == 0) && (adam_info.ModuleStatus[1] == 1))
            {
                // For status (0,1) the device is not contacted, so dt_apax_dspfw is empty and
                // slotInfo is null.
                frmApax5070 = new FormApax5070(dt_apax_dspfw, ref statusStripMain, ref adam_info, ref selectedNode,
                    ref slotInfo, ref treeView1);
                frmApax5070.ModuleSlotInfo = null;
                SetActiveForm(frmApax5070);
            }
        }

        #region AMAX-5070/5072/iR-106/iR-107/iR-108
        /// <summary>
        /// Groups the EtherCAT devices into one List&lt;DeviceInfo&gt; per coupler, with the
        /// coupler first, followed by the IO modules after it. The lead coupler always starts the
        /// first group. Coupler names get "(G&lt;GroupId&gt;)" and modules get "(S&lt;SlotId&gt;)".
        /// For an error-free module that exposes a COM interface and reports a Modbus RTU port,
        /// "_P&lt;port&gt;" is added as well. Example: a lead coupler with GroupId 0, a module with
        /// SlotId 1 and port 2, and then a coupler with GroupId 1 gives two groups: ["X(G0)",
        /// "Y(S1)_P2"] and ["Z(G1)"].
        /// </summary>
        private void ReformAmax5070SubDeviceList(EcatSystem EcatSystem, string[] slaveList, out ArrayList subDeviceList)
        {
            subDeviceList = new ArrayList();
            List<DeviceInfo> slotList = new List<DeviceInfo>();

            //Add lead coupler to the first device info
            DeviceInfo leadCouplerDeviceInfo = EcatSystem.GetLeadCouplerDeviceInfo();
            // The group suffix is added here once, so the names used for the tree nodes already
            // include it.
            leadCouplerDeviceInfo.ProductType += string.Format("(G{0})", leadCouplerDeviceInfo.GroupId);
            slotList.Add(leadCouplerDeviceInfo);

            if (slaveList != null)
            {
                for (int i = 0; i < slaveList.Length; i++)
                {
                    DeviceInfo deviceInfo = default(DeviceInfo);
                    // Device info is read by the same index as slaveList, so slaveList must stay
                    // in step with the EcatSystem's device order.
                    EcatSystem.GetDeviceInfo(i, ref deviceInfo);
                    // A null entry is skipped, but its info has already been read at this point.
                    if (slaveList[i] != null)
                    {
                        // A coupler closes the group being built and starts a new one with itself
                        // as the first element.
                        if (deviceInfo.IsCoupler)
                        {                           
                            subDeviceList.Add(slotList);
                            slotList = new List<DeviceInfo>();

                            deviceInfo.ProductType += string.Format("(G{0})", deviceInfo.GroupId);
                            slotList.Add(deviceInfo);
                        }
                        else
                        {
                            deviceInfo.ProductType += string.Format("(S{0})", deviceInfo.SlotId);
                            if (deviceInfo.CurrentState == ErrSubDeviceState.ErrorFree)
                            {
                                // The Modbus RTU port is only queried when the module is in the
                                // ErrorFree state. If the COM module is missing or the query does
                                // not return AmaxSuccess, the name keeps only its slot suffix.
                                CommunicationModule eepromAccessInterface = (CommunicationModule)(object)EcatSystem.GetModule(i, FunctionBitMap.COM);
                                if (eepromAccessInterface != null)
                                {
                                    ushort modbusRtuPort = Convert.ToUInt16(0);
                                    if (eepromAccessInterface.GetModbusRtuPort(ref modbusRtuPort) == AmaxErr.AmaxSuccess)
                                    {
                                        deviceInfo.ProductType = deviceInfo.ProductType + String.Format("_P{0}", modbusRtuPort);
                                    }
                                }
                            }
                            slotList.Add(deviceInfo);
                        }                        
                    }
                }
            }
            // This adds the last group being built, since a group is only added to subDeviceList
            // when the next coupler starts.
            if (slotList.Count != 0)
            {
                subDeviceList.Add(slotList);
            }
        }

        /// <summary>
        /// Turns the grouped list from ReformAmax5070SubDeviceList into tree nodes. Each group
        /// becomes one node under parentNode, and its remaining entries become child nodes. Both
        /// kinds of node store SubDeviceId in Tag.
        /// </summary>
        private void GenerateAmax5070TreeNode(EcatSystem ecatSystem, ref ArrayList treeList, ref TreeNode parentNode)
        {
            // leadList holds the group IDs already shown in this call, so that a repeated group ID
            // can be marked.
            List<int> leadList = new List<int>();

            for (int i = 0; i < treeList.Count; i++)
            {
                List<DeviceInfo> slotList = (List<DeviceInfo>)treeList[i];

                TreeNode groupNode = new TreeNode(slotList[0].ProductType);
                groupNode.Tag = slotList[0].SubDeviceId;

                // A repeated group ID, or the invalid or reserved ID, gets image 65, and that ID
                // is not added to leadList.
                if (leadList.Contains(slotList[0].GroupId)
                    || (slotList[0].GroupId == EcatSystem.InvalidGroupId)
                    || (slotList[0].GroupId == EcatSystem.ReservedGroupId))
                {
                    groupNode.ImageIndex = 65;
                    
                }
                else
                {
                    // The first group whose ID matches the lead coupler's group gets image 61.
                    // Other new groups get 66.
                    if (slotList[0].GroupId == ecatSystem.GroupIdOfLeadCoupler)
                        groupNode.ImageIndex = 61;
                    else groupNode.ImageIndex = 66;
                    leadList.Add(slotList[0].GroupId);
                }

                // An error state is checked after the group check, so it replaces whichever image
                // was chosen above.
                if (slotList[0].CurrentState != ErrSubDeviceState.ErrorFree)
                {
                    groupNode.ImageIndex = 71;
                }
                groupNode.SelectedImageIndex = 94;

                parentNode.Nodes.Add(groupNode);

                //Get the first coupler slot information
                for (int j = 1; j < slotList.Count; j++)
                {
                    TreeNode subNode = new TreeNode(slotList[j].ProductType);
                    subNode.Tag = slotList[j].SubDeviceId;
                    // Image priority is: error state, then a supported but unassigned predefined
                    // PDO, then supported but unassigned slot PDOs, then normal. Names that
                    // contain "Unknown" never get the unassigned-PDO image.
                    if (slotList[j].CurrentState != ErrSubDeviceState.ErrorFree)
                    {
                        subNode.ImageIndex = 70;
                    }
                    else if (slotList[j].IsPreDefineSupported && !slotList[j].IsPredefinePdoAssigned && !slotList[j].ProductType.Contains("Unknown"))
                    {
                        subNode.ImageIndex = 81;
                    }
                    else if (slotList[j].IsSlotsSupported && !slotList[j].IsSlotsPdoAssigned && !slotList[j].ProductType.Contains("Unknown"))
                    {
                        subNode.ImageIndex = 81;
                    }
                    else subNode.ImageIndex = 67;
                    subNode.SelectedImageIndex = 94;
                    groupNode.Nodes.Add(subNode);
                }
            }                
        }

        /// <summary>
        /// Connects to an AMAX-5070 or AMAX-5072 over EtherCAT. It reads back the device's ENI
        /// configuration, refreshes the topology and rebuilds the sub-device tree before showing
        /// FormAmax5070. One EcatSystem per IP is kept in m_ecatSysList so that later sub-device
        /// selections can reuse it.
        /// </summary>
        private void AfterSelect_AMAX5070Device(string szIP, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex, bool bShowOther, int[] iTimeout)
        {            
            string[] slotInfo = null;
            string dt_dspfw = "";
            EcatSystem ecatSystem = null;              
            string ecatSysPath = Application.StartupPath + "//Data//EtherCatESI";
            List<string> supportList = null;

            AdamType adamType = AdamType.Amax5070;

            // A node image index of 62 selects the 5072 type; any other value is treated as a
            // 5070.
            if (selectedNode.ImageIndex == 62)
            {
                adamType = AdamType.Amax5072;
            }
            if (m_ecatSysList == null)
            {
                m_ecatSysList = new List<EcatSystem>();
            }

            _ = (AdamInformation)i_adamList[iIndex];
            if (m_customizedSettings != null)
            {
                // With customized settings, the stored device name and description are rewritten
                // in place inside i_adamList. Custom settings also supply the supported-device
                // list that is applied before the refresh.
                AdamInformation adam = (AdamInformation)i_adamList[iIndex];
                adam.DeviceName = adam.DeviceName.Replace("AMAX-5070", m_customizedSettings.CustomAmax5070DeviceName);
                adam.Description = adam.Description.Replace("AMAX-5000",
                    m_customizedSettings.CustomAmax5070SeriesName);

                supportList = m_customizedSettings.SupportedDeviceList;
            }
            selectedNode.Nodes.Clear();
            // Parent image index 9 takes the short path at the end: a fresh, uncached EcatSystem
            // that only connects and opens the form.
            if (selectedNode.Parent.ImageIndex != 9)
            {
                bool isCreateNewEcatSys = false;
                // This finds the cached system for this IP. A reused system is disconnected before
                // Connect so that the connection is opened again.
                foreach (EcatSystem system in m_ecatSysList)
                {
                    if (system.IpAddress == szIP)
                    {
                        ecatSystem = system;
                        break;
                    }
                }

                if (ecatSystem == null)
                {
                    isCreateNewEcatSys = true;
                }
                if (isCreateNewEcatSys)
                {
                    // A new system loads the ESI folder and is cached before Connect is tried. It
                    // therefore stays in the list even if the connection fails.
                    ecatSystem = new EcatSystem(adamType);
                    ecatSystem.AppendEsiFolder(ecatSysPath);
                    m_ecatSysList.Add(ecatSystem);
                }
                else
                {
                    ecatSystem.Disconnect();
                }
                if (ecatSystem.Connect(szIP, iTimeout))
                {
                    //check IO module if busy
                    TopologyStatus ecatSysStatus = new TopologyStatus();

                    if (ecatSystem.GetTopologyStatus(ref ecatSysStatus))
                    {
                        // While the device reports ScanBusy, the tree is left empty and only a
                        // message is shown, but the form is still opened below.
                        if (ecatSysStatus.ScanBusy == 1)
                        {
                            MessageBox.Show("Unable to initialize subDevice list because the device is busy. Please wait for a while and try again.", "Error");
                        }
                        else
                        {
                            waitFormFunc.Show(this, this.treeView1);
                            // After the wait form is shown, the thread pauses 300 ms before the
                            // configuration is read back.
                            System.Threading.Thread.Sleep(300);

                            string eniFileName = "ENI.xml";
                            string tempPath = FtpHelper.GetTempPath();
                            string eniWiseName = null;

                            // ENI.xml is copied from the device's /ENI folder into a temp path. If
                            // the copy or SetEniFile fails, the refresh still goes ahead, and only
                            // a SetEniFile exception is shown as a warning.
                            bool isSucceeded = FtpHelper.ReadBackConfigFromDevice(ecatSystem, tempPath, eniFileName, "/ENI", out eniWiseName);
                            if (isSucceeded)
                            {
                                try
                                {
                                    ecatSystem.SetEniFile(tempPath + "\\" + eniFileName);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }

                            if (supportList != null)
                            {
                                // The custom support list is set before RefreshSystem so that the
                                // refresh can use it.
                                ecatSystem.SetCustomSupportList(supportList);
                            }
                            ecatSystem.RefreshSystem();
                            slotInfo = ecatSystem.GetSubDeviceList();

                            // The wait form is closed before the tree is rebuilt, but an exception
                            // thrown before this line would leave it open.
                            waitFormFunc.Close();

                            treeView1.BeginUpdate();
                            ArrayList subDeviceList;
                            // The tree is built in two steps: first the devices are grouped by
                            // coupler, then the grouped list is turned into nodes under
                            // selectedNode.
                            ReformAmax5070SubDeviceList(ecatSystem, slotInfo, out subDeviceList);
                            GenerateAmax5070TreeNode(ecatSystem, ref subDeviceList, ref selectedNode);

                            selectedNode.ExpandAll();
                            treeView1.EndUpdate();
                        }
                    }
                    else
                    {
                        // When the topology status cannot be read, the form is opened with the
                        // shorter constructor and the method returns without building any tree
                        // nodes.
                        MessageBox.Show("Unable to get topology status of the device. Please check the network setting.", "Error");
                        m_adamModbusSocket = null;
                        frmAmax5070 = new FormAmax5070(ref statusStripMain, ref i_adamList, iIndex, ref selectedNode,
                        ref treeView1, ref ecatSystem, m_formTheme);
                        // The network-setting callback is attached on every path that creates
                        // FormAmax5070.
                        frmAmax5070.NetworkSettingChanged += this.CallBack_AdamTCPLocal2_NetworkSettingChanged;
                        SetActiveForm(frmAmax5070);
                        return;
                    }                                          
                    
                    frmAmax5070 = new FormAmax5070(dt_dspfw, ref statusStripMain, ref i_adamList, iIndex, ref selectedNode, 
                        ref treeView1, ref ecatSystem, m_formTheme);
					// This point is reached after either a tree refresh or a busy message.
					// dt_dspfw is still empty because nothing in this method sets it.
					frmAmax5070.NetworkSettingChanged += this.CallBack_AdamTCPLocal2_NetworkSettingChanged;
                    if (!bShowOther)
                    {
                        frmAmax5070.DisableButtonsOnNetworkTab();
                    }
                    SetActiveForm(frmAmax5070);
                }
                else
                {
                    MessageBox.Show("Unable to connect to the device. Please check the network setting.", "Error");
                }
            }
            else
            {
                // On this path the system is not added to m_ecatSysList, so later sub-device
                // selections for this IP cannot find it.
                ecatSystem = new EcatSystem(adamType);
                ecatSystem.AppendEsiFolder(ecatSysPath);
                if (ecatSystem.Connect(szIP, iTimeout))
                {
                    m_adamModbusSocket = null;
                    frmAmax5070 = new FormAmax5070(ref statusStripMain, ref i_adamList, iIndex, ref selectedNode,
                        ref treeView1, ref ecatSystem, m_formTheme);
                    frmAmax5070.NetworkSettingChanged += this.CallBack_AdamTCPLocal2_NetworkSettingChanged;
                    SetActiveForm(frmAmax5070);                  
                }
                else
                {
                    MessageBox.Show("EcatSystem can't be initialed. Please check the network setting.", "Error");
                }                
            }
        }

        /// <summary>
        /// Opens the IO-module form for one APAX-5070 slot. The socket is connected with the
        /// ApaxDPCI5070 type and passed by reference, and this method does not disconnect it.
        /// </summary>
        private void AfterSelect_APAX5000Slot(string szIP, int iSlot, int[] iTimeOutParameters, ref ArrayList i_adamList, int iIndex)
        {
            AdamInformation adam_info = null;
            adam_info = (AdamInformation)i_adamList[iIndex];

            if (m_adamModbusSocket.Connect(AdamType.ApaxDPCI5070, szIP, ProtocolType.Tcp))
            {
                frmApax5070IOModule = new FormApax5070IOModule(ref statusStripMain, ref adam_info, ref m_adamModbusSocket,
                    (byte)iSlot, ref m_dsInfoLocalSys, AdamType.ApaxDPCI5070, iTimeOutParameters);
                // If the initial configuration refresh fails, the form is dropped and nothing is
                // shown.
                if (frmApax5070IOModule.RefreshConfiguration(true))
                {
                    SetActiveForm(frmApax5070IOModule);
                }
                else
                {
                    frmApax5070IOModule = null;
                }
            }
            else
            {
                MessageBox.Show("Connection error ( Err : " + m_adamModbusSocket.LastError.ToString() + " ). Please check the network setting.",
                    "Error");
            }
        }

        /// <summary>
        /// Opens the IO-module form for one AMAX sub-device, using the EcatSystem cached for this
        /// IP by AfterSelect_AMAX5070Device. If the parent device was never loaded through the
        /// cached path, the lookup finds nothing.
        /// </summary>
        private void AfterSelect_AMAX5000SubDevice(string szIP, int iSubDeviceId, int iScanInterval, ref ArrayList i_adamList, int iIndex)
        {
            AdamInformation adam_info = null;
            adam_info = (AdamInformation)i_adamList[iIndex];

            EcatSystem ecatSystem = null;

            foreach (EcatSystem system in m_ecatSysList)
            {
                if (system.IpAddress == szIP)
                {
                    ecatSystem = system;
                    break;
                }
            }
            if (ecatSystem == null)
            {
                MessageBox.Show("Connection error ( Err : " + m_adamModbusSocket.LastError.ToString() + " ). Please check the network setting.",
                    "Error");
            }
            else if (ecatSystem.RenewConnection(szIP))
            {
                // The type passed is always Amax5070, even when the cached system was created as a
                // 5072.
                frmAmax5070IOModule = new FormAmax5070IOModule(ref statusStripMain, ref adam_info, ref ecatSystem,
                    iSubDeviceId, ref m_dsInfoLocalSys, AdamType.Amax5070, iScanInterval, m_formTheme);
                if (frmAmax5070IOModule.RefreshConfiguration(true))
                {
                    SetActiveForm(frmAmax5070IOModule);
                }
                else
                {
                    frmAmax5070IOModule = null;
                }
            }
            else
            {
                MessageBox.Show("EcatSystem can't be initialed. Please check the network setting.", "Error");
            }
        }
        #endregion

        /// <summary>
        /// Shows an ADAM EtherNet/IP-Profinet device. Only when the parent image index is 7 is the
        /// device contacted over UDP port 5048, and then one child node is made from the first slot
        /// entry. The form is always opened, with an empty firmware string and null slotInfo when
        /// no connection was made.
        /// </summary>
        private void AfterSelect_ADAMEiPnDevice(string szIP, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex)
        {
            string[] slotInfo = null;
            string dt_dspfw = "";

            AdamInformation adam_info = null;

            adam_info = (AdamInformation)i_adamList[iIndex];
            selectedNode.Nodes.Clear();
            if (selectedNode.Parent.ImageIndex == 7) //iSelected_ImageIndex == 7 (((ADAM.EIPN)) - - > ADAM5000E/R)
            {
                if (m_adamModbusSocket.Connect(szIP, ProtocolType.Udp, 5048))
                {
                    m_adamModbusSocket.Configuration().GetSlotInfo(out slotInfo);
                    treeView1.BeginUpdate();
                    // Only slotInfo[0] is used, and its Tag is an int 0, unlike the byte Tags used
                    // for APAX slot nodes.
                    TreeNode newNode = new TreeNode(slotInfo[0]);
                    newNode.Tag = (int)0;
                    // The child node copies the parent's images instead of using fixed slot icons.
                    newNode.ImageIndex = selectedNode.ImageIndex;
                    newNode.SelectedImageIndex = selectedNode.SelectedImageIndex;
                    selectedNode.Nodes.Add(newNode);
                    selectedNode.ExpandAll();
                    treeView1.EndUpdate();
                    m_adamModbusSocket.GetDSPFWVer(ref dt_dspfw);
                    m_adamModbusSocket.Disconnect();
                    m_adamModbusSocket = null;
                }
            }

            frmApax5072 = new FormApax5072(dt_dspfw, ref statusStripMain, ref adam_info, ref selectedNode,
                ref slotInfo, ref treeView1, m_iTimeout);
            SetActiveForm(frmApax5072);
        }

        /// <summary>
        /// Opens the IO-module form for the single module behind an ADAM EtherNet/IP-Profinet
        /// device. The slot is fixed at 0, the AdamType comes from the caller, and the connected
        /// socket is handed to the form.
        /// </summary>
        private void AfterSelect_ADAMEiPnDeviceSub(AdamType atype, string szIP, int[] iTimeOutParameters, ref ArrayList i_adamList, int iIndex)
        {
            AdamInformation adam_info = null;
            adam_info = (AdamInformation)i_adamList[iIndex];

            if (m_adamModbusSocket.Connect(szIP, ProtocolType.Udp, 5048))
            {
                frmApax5070IOModule = new FormApax5070IOModule(ref statusStripMain, ref adam_info, 
                    ref m_adamModbusSocket, (byte)0, ref m_dsInfoLocalSys, atype, iTimeOutParameters);
                // A failed first refresh discards the form, and the socket stays connected.
                if (frmApax5070IOModule.RefreshConfiguration(true))
                {
                    SetActiveForm(frmApax5070IOModule);
                }
                else
                {
                    frmApax5070IOModule = null;
                }
            }
            else
            {
                MessageBox.Show("Connection error ( Err:" + m_adamModbusSocket.LastError.ToString() + " )",
                    "Error");
            }
        }

        /// <summary>
        /// Same slot listing as the APAX-5070 handler, but it connects over UDP port 5048 and
        /// always opens FormApax5072. The form is shown even if the connection fails, in which case
        /// slotInfo is null and dt_dspfw is empty.
        /// </summary>
        private void AfterSelect_APAXEiPnDevice(string szIP, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex)
        {
            string[] slotInfo = null;
            string dt_dspfw = "";

            AdamInformation adam_info = null;

            adam_info = (AdamInformation)i_adamList[iIndex];
            selectedNode.Nodes.Clear();
            if (m_adamModbusSocket.Connect(szIP, ProtocolType.Udp, 5048))
            {
                if (m_adamModbusSocket.RefreshIOInfo())
                {
                    FormWait frmWait = new FormWait("Waiting", "Waiting refresh IO modules information", 1500);
                    frmWait.ShowDialog();
                    frmWait.Dispose();
                    m_adamModbusSocket.Configuration().GetSlotInfo(out slotInfo);
                    treeView1.BeginUpdate();
                    // Null slots are skipped, so each node's S number and byte Tag match its
                    // physical slot index.
                    for (int indx = 0; indx < slotInfo.Length; indx++)
                    {
                        if((slotInfo[indx]!=null))
                        {
                            TreeNode newNode = new TreeNode(slotInfo[indx]+"(S"+ indx.ToString()+")");
                            newNode.Tag = (byte)indx;
                            newNode.ImageIndex = 35;
                            newNode.SelectedImageIndex = 36;
                            selectedNode.Nodes.Add(newNode);
                        }
                    }
                    selectedNode.ExpandAll();
                    treeView1.EndUpdate();
                    m_adamModbusSocket.GetDSPFWVer(ref dt_dspfw);
                }
                // The socket is released once connected, whether or not RefreshIOInfo succeeded.
                m_adamModbusSocket.Disconnect();
                m_adamModbusSocket = null;
            }

            frmApax5072 = new FormApax5072(dt_dspfw, ref statusStripMain, ref adam_info, ref selectedNode,
                ref slotInfo, ref treeView1, m_iTimeout);
            SetActiveForm(frmApax5072);
        }

        /// <summary>
        /// Like AfterSelect_ADAMEiPnDeviceSub, but for a chosen APAX slot number, which is narrowed
        /// to a byte for the form.
        /// </summary>
        private void AfterSelect_APAXEiPnSlot(AdamType atype, string szIP, int iSlot, int[] iTimeOutParameters, ref ArrayList i_adamList, int iIndex)
        {
            AdamInformation adam_info = null;
            adam_info = (AdamInformation)i_adamList[iIndex];

            if (m_adamModbusSocket.Connect(szIP, ProtocolType.Udp, 5048))
            {
                frmApax5070IOModule = new FormApax5070IOModule(ref statusStripMain, ref adam_info, 
                    ref m_adamModbusSocket, (byte)iSlot, ref m_dsInfoLocalSys, atype, iTimeOutParameters);
                if (frmApax5070IOModule.RefreshConfiguration(true))
                {
                    SetActiveForm(frmApax5070IOModule);
                }
                else
                {
                    frmApax5070IOModule = null;
                }
            }
            else
            {
                MessageBox.Show("Connection error ( Err:" + m_adamModbusSocket.LastError.ToString() + " )",
                    "Error");
            }
        }

        /// <summary>
        /// Opens a form for an RFID-connected ADAM-4100 module, or the batch form for the node
        /// named "Batch". Before the module form opens, the module is checked with an ASCII command
        /// to set its online or power-off state.
        /// </summary>
        private void AfterSelect_RfidDevice(TreeNode selectedNode)
        {
            if (selectedNode == null)
                return;

            // The batch node is matched by its display text, so renaming it would stop the batch
            // form from opening.
            if (selectedNode.Text == "Batch")
            {
                frmRfidBatch = new FormRfidBatch(m_RfidReader, lstTagList, ref statusStripMain);
                SetActiveForm(frmRfidBatch);
                return;
            }

            int status = 0;
            // Other nodes must carry an RFIDTagObj in Tag; a null tag or an empty EPC ends the
            // method with no form.
            RFIDTagObj tag = (RFIDTagObj)selectedNode.Tag;
            string resString = null;

            if (tag == null || tag.epc == "")
                return;

            string sCommand = "$01M";

            // Nonzero results repeat the command until it succeeds or the user answers Yes. Each
            // No sends the command again, so the loop can keep going as long as the user keeps
            // choosing No.
            while ( (status = RFIDReaderLib.rfid_writeAsciiCommand(m_RfidReader.portHandler, m_RfidReader.comAddress, ref tag, sCommand, ref resString)) != 0)
            {
                if (MessageBox.Show("ADAM module seems to be in Power-Off mode." + System.Environment.NewLine +
                    "Do you want to enter Power-Off mode?" + System.Environment.NewLine + System.Environment.NewLine +
                    "(Press No will scan again to try to enter Power-On mode)",
                    "Please Choose", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    tag.bIsOnLineMode = false;
                    break;
                }
            }

            // Only a zero result marks the tag online. After a Yes answer the tag stays offline,
            // and the module form still opens.
            if(status == 0)
                tag.bIsOnLineMode = true;

            // The module type comes from the tag's module ID. Only the five types listed below get
            // the IO form; every other type gets the not-supported form.
            Adam4000Type moduleType = RFIDReaderLib.GetAdam4100Type(tag.moduleId);

            if (moduleType == Adam4000Type.Adam4115 ||
                moduleType == Adam4000Type.Adam4117 ||
                moduleType == Adam4000Type.Adam4118 ||
                moduleType == Adam4000Type.Adam4150 ||
                moduleType == Adam4000Type.Adam4168)
            {
                frmRfidAdam41XX = new FormAdamIO(moduleType, m_RfidReader, tag, ref statusStripMain);
                SetActiveForm(frmRfidAdam41XX);
            }
            else
            {
                frmRfidNotSupport = new FormRfidModuleNotSupport(m_RfidReader, tag);
                SetActiveForm(frmRfidNotSupport);
            }
        }
        #endregion
        #endregion
    }


}
