/*
 * Handles the main form's menus, toolbar buttons, pop-up menu items and a few tree and splitter
 * events, mostly by checking which tree node is selected and opening the matching modal dialog.
 * The selected node's path prefix ("Favorite", "RFID" or the Ethernet root name), its Level and
 * its ImageIndex decide which action runs. Several pieces of state are shared across these
 * handlers: treeView1, m_adamList (whose positions are stored in device node Tags), comSet
 * (indexed by COM port number), m_adamCom and the session manager. The Edit menu refresh builds
 * the COM and network adapter nodes with the image indexes that SearchFunction and Fcn_Commander
 * later test for, so those handlers depend on the refresh having run.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Advantech.Common;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.Cloud;
using Advantech.OpcUa;
using Advantech.IOUserCtl;
using Advantech.RFID;
using Advantech.WsnForm;

namespace AdamNET
{
    public partial class FormMain : Form
    {
        #region Windows Form

        #region Splitter

        private void splitter1_Move(object sender, System.EventArgs e)
        {
            // Keeps the View menu check mark in step with a drag of the splitter. Any width of 20
            // pixels or less counts as hidden, so the width of 0 set by the View menu toggle also
            // clears the mark.
            if (treeView1.Width > 20)
            { 
                showTreeViewToolStripMenuItem.Checked = true;
            }
            else
            {
                showTreeViewToolStripMenuItem.Checked = false;
            }
        }
        
        #endregion Splitter

        #region FormMain 

        private void FormMain_Resize(object sender, System.EventArgs e)
        {
            // Only the form currently shown in the active panel is repainted. When nothing is
            // active, a resize does nothing here.
            if (m_frmActive != null)
            { 
                m_frmActive.Refresh();
            }
        }

        /// <summary>
        /// Handler for session expired events from the session manager
        /// </summary>
        private void OnDeviceSessionExpired(object sender, SessionExpiredEventArgs e)
        {
            // The session manager can raise this event from a worker thread. Invoke blocks until
            // the re-entrant call has run on the UI thread, and the return stops this call from
            // touching controls off that thread.
            if (this.InvokeRequired)
            {
                // Marshal to UI thread
                this.Invoke(new Action<object, SessionExpiredEventArgs>(OnDeviceSessionExpired), sender, e);
                return;
            }

            // Show a message box to the user
            MessageBox.Show(
                string.Format("Session expired for device {0}. Please login again.", e.MacAddress),
                "Session Expired",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            // If we need to show the login dialog for this device, we can select it in the tree
            TreeNode deviceNode = this.FindDeviceNodeByMacAddress(e.MacAddress);
            
            // Nothing more happens when no tree node holds a device with this MAC. The message box
            // has already been shown at that point.
            if (deviceNode != null)
            {
                // First, select the first root node so that the device node is selected anew
                TreeNode firstNode = treeView1.Nodes.Count > 0 ? treeView1.Nodes[0] : null;
                // Assigning a TreeView's SelectedNode to the node that is already selected does
                // not raise a selection change. Moving to the first root node first makes the
                // reselection of the device node fire the selection handlers again. The detour is
                // skipped when the device node is itself the first root.
                if (firstNode != null && firstNode != deviceNode)
                {
                    treeView1.SelectedNode = firstNode; // Go back to the root
                }
                treeView1.SelectedNode = deviceNode; // Select the device node to trigger login
            }
        }

        /// <summary>
        /// Find a TreeNode representing a device with the specified MAC address
        /// </summary>
        /// <param name="macAddress">MAC address to search for</param>
        /// <returns>The TreeNode representing the device or null if not found</returns>
        private TreeNode FindDeviceNodeByMacAddress(string macAddress)
        {
            // The search only looks at grandchildren of the second root node, which the refresh
            // handler fills with network adapter nodes. Each device node's Tag is taken as a
            // position in m_adamList, and any Tag outside that list's range is skipped instead of
            // throwing.
            TreeNode deviceRoot = this.treeView1.Nodes[1]; // Assuming the root node at index 1 contains all devices
            if (deviceRoot != null)
            {
                foreach (TreeNode deviceNode in deviceRoot.Nodes)
                {
                    foreach (TreeNode subDeviceNode in deviceNode.Nodes)
                    {
                        int idx = Convert.ToInt32(subDeviceNode.Tag);
                        if (idx >= 0 && idx < this.m_adamList.Count) 
                        {
                            AdamInformation info = (AdamInformation)this.m_adamList[idx];
                            // Convert to MAC format with colons
                            string deviceMac = BitConverter.ToString(info.Mac).Replace("-", ":");
                            if (deviceMac == macAddress)
                            {
                                return subDeviceNode;
                            }
                        }
                    }
                }
            }
            return null;
        }

        // Gets a secure mode session for a device, handling the login process if needed
        private DeviceSession SecureModeGetDeviceSession(string macId, string ipAddr)
        {
            // An existing session is reused while it is valid, and the login dialog appears only
            // when there is no session or it has gone invalid.
            DeviceSession session = this.m_sessionManager.GetSession(macId);
            if (session == null || !session.IsValid)
            {
                // If no session exists or it is invalid, create/recreate
                var tls = new HttpClientTls13(ipAddr, 443);
                var client = new AdamRestfulClient(ipAddr, macId, tls, true);
                var loginFrom = new FormLoginInSecureMode(client, m_iTimeout);
                loginFrom.ShowDialog();
                // The dialog is shown at most twice. A second request to log in again after the
                // retry is not honoured.
                if (loginFrom.NeedToReLoginAgain )
                {
                    // User wants to use a different password/username
                    loginFrom.Dispose();
                    loginFrom = new FormLoginInSecureMode(client, m_iTimeout);
                    loginFrom.ShowDialog();
                }
                loginFrom.Dispose();
                loginFrom = null;
                
                // Create a session for this device if the login worked
                if (client.IsLogin)
                {
                    // A session is created only when the client reports a successful login. After
                    // a failed or cancelled login, the lookup below simply returns whatever the
                    // manager already held for this MAC.
                    this.m_sessionManager.CreateSession(macId, ipAddr, client, 0);
                }
                
                // Get the new session from the manager
                session = this.m_sessionManager.GetSession(macId);
            }
            return session;
        }


        #region Tool bar functions
        private void checkUpToDateOnTheWebToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try 
            {
                // Any exception while opening the page is swallowed and reported with an
                // information box.
                Tool.OpenPage("https://www.vendor.example/support/utility");
            }
            catch 
            {
                MessageBox.Show("Unable to open link that was clicked.", "Information",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        
        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormHelpAdvantech frmAbout = new FormHelpAdvantech();
            frmAbout.ShowDialog();
            frmAbout.Dispose();
        }


        /// <summary>
        /// Removes everything up to and including "ADAM-" from a device name for display in the tree
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        private string ChangeUnknownNameForTree(string strName)
        {
            // Drops the "ADAM-" marker and everything before it, so "XYZ-ADAM-6050" becomes "6050"
            // and a name without the marker comes back unchanged. The 5 is the length of "ADAM-".
            // A null name throws.
            if (strName.IndexOf("ADAM-") != -1)
            {
                return strName.Substring(strName.IndexOf("ADAM-") + 5);
            }
            else
            {
                return strName;
            }
        }

        private void GetNETsetting(DataRow i_Row, ref int[] i_Timeout)
        {
            // Fills the first four slots of the caller's array in place from columns Timeout0 to
            // Timeout3. The array must already have at least four elements, and a missing or
            // non-numeric value (DBNull turns into an empty string) makes Convert.ToInt32 throw.
            i_Timeout[0] = Convert.ToInt32(i_Row["Timeout0"].ToString());
            i_Timeout[1] = Convert.ToInt32(i_Row["Timeout1"].ToString());
            i_Timeout[2] = Convert.ToInt32(i_Row["Timeout2"].ToString());
            i_Timeout[3] = Convert.ToInt32(i_Row["Timeout3"].ToString());
        }
        private Adam6000Type GetAdamTypeForAmatModule(Adam6000Type orgAdamType, string moduleType)
        {
            Adam6000Type newAdamType = orgAdamType;
            // Only an ADAM_6266 whose module type contains "AMAT" (case-sensitive) is remapped.
            // Every other type passes through unchanged.
            if (orgAdamType == Adam6000Type.ADAM_6266 && (moduleType.Contains("AMAT")))
            {
                newAdamType = Adam6000Type.ADAM_6266_AMAT;
            }
            return newAdamType;
        }


        private bool CheckAccessControl()
        {
            bool bIpSecurity;
            bool result = false;

            // Access is granted only when the call succeeds and also reports the IP security flag
            // as true. A failed call is treated the same as a refusal.
            if (m_adamUDP.Configuration().VerifyAccessControl(out bIpSecurity))
            {
                if (bIpSecurity)
                {
                    //The computer is allowed to connect to this module.
                    result = true;
                }
            }
            
            if (result == false)
            {
                MessageBox.Show("This computer does not have the permission to use the module. If you have forgotten the settings for \"Access Control\", please use \"Reset to Factory Defaults\" to restore to the initial settings.",
                        "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The flag records that the access check failed. This method never sets it back to
                // false.
                m_bIsSwitchAccessCtlTab = true;
                return false;
            }

            return true;
        }

        private bool IsDuplicateDeviceIpAddress(TreeNode i_ParentTreeNode, string i_szIpAddress, int i_SelectedIdx)
        {
            bool bDuplicate = false;

            // Looks only at the direct children of the given parent node and skips the node whose
            // Tag equals i_SelectedIdx, so a device is never flagged as a duplicate of itself. A
            // Tag outside m_adamList would throw here, because there is no range check.
            foreach (TreeNode node in i_ParentTreeNode.Nodes)
            {
                int idx = Convert.ToInt32(node.Tag);
                if (idx != i_SelectedIdx)
                {
                    byte[] ip = ((AdamInformation)m_adamList[idx]).IP;
                    string szIpAddress = string.Format("{0}.{1}.{2}.{3}", ip[0], ip[1], ip[2], ip[3]);
                    
                    if (szIpAddress == i_szIpAddress)
                    {
                        bDuplicate = true;
                        break;
                    }
                }
            }
            return bDuplicate;
        }

        // search device
        private void SearchFunction()
        {
            if (treeView1.SelectedNode == null)
            {
                return;
            }
            // Index 5 is the image the refresh handler gives to COM port nodes. The parent's image
            // index then chooses between the wireless sensor search and the plain serial search,
            // and both apply the port's saved line settings first.
            if (treeView1.SelectedNode.ImageIndex == 5)
            {
                if (treeView1.SelectedNode.Parent.ImageIndex == 4)
                {
                    // comSet is indexed by port number, so the port's own baud rate, data bits,
                    // parity and stop bits are applied before the search dialog uses m_adamCom.
                    m_adamCom.SetComPortState(comSet[m_adamCom.GetPortNum()].Baudrate,
                                                     comSet[m_adamCom.GetPortNum()].Databits,
                                                     comSet[m_adamCom.GetPortNum()].Parity,
                                                     comSet[m_adamCom.GetPortNum()].Stopbits,
                                                     FlowControl.NoFlowControl);
                    m_adamCom.SetComPortTimeout(comSet[m_adamCom.GetPortNum()].Timeout,
                                                       comSet[m_adamCom.GetPortNum()].Timeout,
                                                       0,
                                                       comSet[m_adamCom.GetPortNum()].Timeout,
                                                       0);

                    // for supporting tWE-2334
                    FormWSNSearch frmCOMSearch = new FormWSNSearch(ref treeView1, ref m_adamCom);
                    frmCOMSearch.ShowDialog();
                    frmCOMSearch.Dispose();

                    treeView1.Focus();
                }
                else if (treeView1.SelectedNode.Parent.ImageIndex == 0)
                {
                    m_adamCom.SetComPortState(comSet[m_adamCom.GetPortNum()].Baudrate,
                                                     comSet[m_adamCom.GetPortNum()].Databits,
                                                     comSet[m_adamCom.GetPortNum()].Parity,
                                                     comSet[m_adamCom.GetPortNum()].Stopbits,
                                                     FlowControl.NoFlowControl);
                    m_adamCom.SetComPortTimeout(comSet[m_adamCom.GetPortNum()].Timeout,
                                                       comSet[m_adamCom.GetPortNum()].Timeout,
                                                       0,
                                                       comSet[m_adamCom.GetPortNum()].Timeout,
                                                       0);
                    FormCOMSearch frmCOMSearch = new FormCOMSearch(ref treeView1, ref m_adamCom);
                    frmCOMSearch.ShowDialog();
                    frmCOMSearch.Dispose();

                    treeView1.Focus();
                }
            }
            else if (treeView1.SelectedNode.ImageIndex == 1)
            {
                // A user-assigned local UDP port is used only when it is enabled. Otherwise 0 is
                // passed.
                int localPort = m_userAssignedPort.enabled ? m_userAssignedPort.port : 0;
                string[] szNetworkInfo;
                AdamSocket.GetLocalNetwork(out szNetworkInfo);
                // The device lists are emptied before the search because the search dialog fills
                // them by reference. Device node Tags then index into the new m_adamList.
                m_adamList.Clear();     // 1211 split
                m_adamNetList.Clear();  // 1211 split

                // This branch searches across every local network address from GetLocalNetwork.
                // The adapter branch below passes only the selected node's text.
                FormUDPSearch frmUDPsearch = new FormUDPSearch(ref treeView1, ref m_adamList, ref m_adamNetList, m_iTimeout[2], SearchType.EthernetAPI, null, localPort, m_customizedSettings, szNetworkInfo);
                frmUDPsearch.ShowDialog();
                frmUDPsearch.Dispose();

                if (m_adamList.Count == 0)
                {
                    MessageBox.Show("No module was found! Please check your personal firewall setting!!", "Information");
                }
            }
            else if ((treeView1.SelectedNode.ImageIndex == 7) || (treeView1.SelectedNode.ImageIndex == 9))
            {
                if (treeView1.SelectedNode.Parent.ImageIndex == 1)
                {
                    int localPort = m_userAssignedPort.enabled ? m_userAssignedPort.port : 0;
                    m_adamList.Clear(); // 1211 split
                    m_adamNetList.Clear();  // 1211 add
                    string[] arrayIPs = new string[1] { treeView1.SelectedNode.Text };

                    FormUDPSearch frmUDPsearch = new FormUDPSearch(ref treeView1, ref m_adamList, ref m_adamNetList, m_iTimeout[2], SearchType.EthernetAPI, null, localPort, m_customizedSettings, arrayIPs);
                    frmUDPsearch.ShowDialog();
                    frmUDPsearch.Dispose();

                    if (m_adamList.Count == 0)
                    {
                        MessageBox.Show("No module was found! Please check your personal firewall setting!!", "Information");
                    }
                }
            }
            else if (treeView1.SelectedNode.FullPath.IndexOf("RFID") == 0)
            {
                if (treeView1.SelectedNode.Level == 0)
                {
                    searchRfidReaderToolStripMenuItem_Click(null, null);
                }
                else if (treeView1.SelectedNode.Level == 1)
                {
                    searchTagsToolStripMenuItem_Click(null, null);
                }
            }

            // This is a separate if, not part of the else-if chain above, so it is checked for
            // every selected node before the menus are refreshed.
            if (treeView1.SelectedNode.ImageIndex == 78)
            {
                m_adamCloudList.Clear(); 
                FormCloudSearch frmCloudSearch = new FormCloudSearch(ref treeView1, ref m_adamCloudList, m_iTimeout[2]);
                frmCloudSearch.ShowDialog();
                frmCloudSearch.Dispose();

                if (m_adamCloudList.Count == 0) 
                {
                    MessageBox.Show("No module was found! Please check your personal firewall setting!!", "Information");
                }
            }

            // Runs after every branch, including those that did nothing, so menu and toolbar
            // states match the current selection.
            RefreshMenuAndToolbar(treeView1.SelectedNode);
        }
       


        #endregion

        #region File menu
        // add new group or device to the tree
        private void newToolStripMenuItem_Click(object sender, System.EventArgs e) 
        {
            // Every action here requires the selected node to sit under "Favorite". The tree level
            // then chooses between adding a group at the root and adding a device inside a group.
            if (treeView1.SelectedNode.FullPath.IndexOf("Favorite") == 0)
            {
                if (treeView1.SelectedNode.Level == 0) // add new group
                {
                    AddNewGroup();
                }
                else if (treeView1.SelectedNode.Level == 1) // add new device
                {
                    AddNewDevice();
                }
            }
        }
        // modify the group's name or change the group's device list, or change device setting
        private void modifyToolStripMenuItem_Click(object sender, System.EventArgs e) 
        {
            // Level 1 is a group and Level 2 is a device inside a group, matching the levels used
            // by the add and delete handlers.
            if (treeView1.SelectedNode.FullPath.IndexOf("Favorite") == 0)
            {
                if (treeView1.SelectedNode.Level == 1)
                {
                    ModifyTheGroup();
                }
                else if (treeView1.SelectedNode.Level == 2)
                {
                    ModifyTheDevice();
                }
            }
        }
        // save dataset to XML file
        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveDsXmlFile();
        }
        // open dataset from XML file
        private void openToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenDsXmlFile();
        }
        // delete the group or all of groups at once
        private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e) 
        {
            // Deleting at the root removes all groups, Level 1 removes one group and Level 2
            // removes one device.
            if (treeView1.SelectedNode.FullPath.IndexOf("Favorite") == 0)
            {
                if (treeView1.SelectedNode.Level == 0)
                {
                    DeleteAllGroups();
                }
                else if (treeView1.SelectedNode.Level == 1)
                {
                    DeleteTheGroup();
                }
                else if (treeView1.SelectedNode.Level == 2)
                {
                    DeleteTheDevice();
                }
            }
        }
        // sort up/down the device
        private void deviceSortUpToolStripMenuItem_Click(object sender,System.EventArgs e)
        {
            // The Boolean gives the direction: true moves the selected device up and false moves
            // it down.
            SortTheDeviceUpDown(treeView1.SelectedNode, true);
        }
        private void deviceSortDownToolStripMenuItem_Click(object sender,System.EventArgs e)
        {
            SortTheDeviceUpDown(treeView1.SelectedNode, false);
        }
        // diagnose network connection status of the device
        private void diagnoseToolStripMenuItem1_Click(object sender,EventArgs e)
        {
            if (treeView1.SelectedNode.FullPath.IndexOf("Favorite") == 0)
            {
                if (treeView1.SelectedNode.Level == 1)  // diagnose connection of the group
                {
                    // Group diagnosis goes through the group info form, so nothing happens when
                    // that form does not exist.
                    if (frmGroupInfo != null)
                    {
                        frmGroupInfo.DiagnoseConnection();
                    }
                }
                else if (treeView1.SelectedNode.Level == 2) // diagnose connection of the device
                {
                    DiagnoseTheDevice();
                }
            }
        }
        #endregion

        #region Edit menu
        // Refresh serial and ethernet node
        private void refreshSerialAndEthernetToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // To clear all nodes
            treeView1.Nodes[0].Nodes.Clear();
            // The COM port list is rebuilt under roots 0, 3 and 4, and each root gets its own copy
            // of every port node.
            treeView1.Nodes[3].Nodes.Clear();
            treeView1.Nodes[4].Nodes.Clear();

            if (comSet != null)
            { 
                comSet = null; 
            }
            // The array has 256 slots so that comSet[i] matches COMi directly. Slot 0 is never
            // filled because the loop starts at port 1.
            comSet = new ComSetting[256];

            // To add new node
            for (int i = 1; i < 256; i++) 
            {
                comSet[i] = new ComSetting();
                if (i > 0)
                {
                    ComPort comPort = new ComPort(i);
                    bool bOpen = comPort.OpenComPort();
                    // Win32 error 5 is access denied, which means the port exists but another
                    // program has it open. Such ports are still listed. A port that opens is
                    // closed again straight away.
                    int iLastErr = Marshal.GetLastWin32Error();
                    if (bOpen || (iLastErr == 5))
                    {
                        comPort.CloseComPort();
                        comPort = null;

                        string szSoureName = "COM" + i.ToString();
                        TreeNode newNode0 = new TreeNode(szSoureName);
                        // The Tag holds the port number, and image 5 is the index SearchFunction
                        // and Fcn_Commander test to recognise a COM port node.
                        newNode0.Tag = i;
                        newNode0.ImageIndex = 5;
                        newNode0.SelectedImageIndex = 6;
                        treeView1.Nodes[0].Nodes.Add(newNode0);

                        TreeNode newNode1 = new TreeNode(szSoureName);
                        newNode1.Tag = i;
                        newNode1.ImageIndex = 5;
                        newNode1.SelectedImageIndex = 6;
                        treeView1.Nodes[3].Nodes.Add(newNode1);

                        TreeNode newNode2 = new TreeNode(szSoureName);
                        newNode2.Tag = i;
                        newNode2.ImageIndex = 5;
                        newNode2.SelectedImageIndex = 6;
                        treeView1.Nodes[4].Nodes.Add(newNode2);
                    }
                }
            }

            treeView1.Nodes[1].Nodes.Clear();
            // m_szAdapters collects the adapter names joined by ";  ", so two adapters "A" and "B"
            // give "A;  B".
            m_szAdapters = "";
            string[] szInternetAdapters;
            if (AdamSocket.GetLocalNetwork(out szInternetAdapters))
            {
                if (szInternetAdapters != null)
                {
                    int n = szInternetAdapters.Length;
                    for (int i = 0; i < n; i++)
                    {
                        if (i > 0) { m_szAdapters += ";  "; }
                        m_szAdapters += szInternetAdapters[i];
                        TreeNode newNode = new TreeNode(szInternetAdapters[i]);
                        newNode.ImageIndex = 7;
                        newNode.SelectedImageIndex = 8;
                        treeView1.Nodes[1].Nodes.Add(newNode);
                    }
                }

                // The "Others" node is added only when GetLocalNetwork reports success, even if it
                // returned no adapters.
                TreeNode newnode2 = new TreeNode("Others");
                newnode2.ImageIndex = 9;
                newnode2.SelectedImageIndex = 10;
                treeView1.Nodes[1].Nodes.Add(newnode2);
            }
            Cursor = Cursors.Default;
            // The success message appears whether or not any COM ports or adapters were found.
            MessageBox.Show("Refresh successfully!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        // Add COM ports
        private void addCOMPortsToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            FormNewComNode frmAddComNode = new FormNewComNode(ref treeView1);
            frmAddComNode.ShowDialog();
            frmAddComNode.Dispose();
        }
        #endregion

        #region View menu
        // show/hide the tree view menu
        private void showTreeViewToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Hiding sets the width to 0 and showing restores a fixed 256 pixels rather than the
            // width used before.
            if (showTreeViewToolStripMenuItem.Checked)
            {
                showTreeViewToolStripMenuItem.Checked = false;
                treeView1.Width = 0;
            }
            else
            {
                showTreeViewToolStripMenuItem.Checked = true;
                treeView1.Width = 256;
            }
        }

        private void allowCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.allowCalibrationToolStripMenuItem.Checked)
            {
                this.allowCalibrationToolStripMenuItem.Checked = false;
                // The calibration setting is stored through ClassBasicFcn before the active form
                // is told about it, so forms opened later can pick it up from there.
                ClassBasicFcn.SetEnableCalibrationKey(false);
            }
            else
            {
                this.allowCalibrationToolStripMenuItem.Checked = true;
                ClassBasicFcn.SetEnableCalibrationKey(true);
            }
            if (m_frmActive != null)
            {
                try
                {
                    // The active form is called by reflection through a public method named
                    // EnableCalibration. If the form has no such method, GetMethod returns null,
                    // and the resulting exception is swallowed along with any other.
                    m_frmActive.GetType().GetMethod("EnableCalibration").Invoke(m_frmActive, new object[] { this.allowCalibrationToolStripMenuItem.Checked });
                }
                catch
                { }
            }
        }
        #endregion

        #region Tool menu
        private void toolBarButtonOpen_Click(object sender, System.EventArgs e)
        {
            OpenDsXmlFile();
        }
        
        private void toolBarButtonSave_Click(object sender, System.EventArgs e)
        {
            SaveDsXmlFile();
        }

        private void toolBarButtonSearch_Click(object sender, System.EventArgs e) 
        {
            SearchFunction();
        }

        private void toolBarButtonAddDvzToGroup_Click(object sender, System.EventArgs e) 
        {
            AddDevicesToGroup();
        }

        private void toolBarButtonTerminal_Click(object sender, System.EventArgs e) 
        {
            Fcn_Commander();
        }

        private void toolBarButtonGroupConfig_Click(object sender, System.EventArgs e) 
        {
            GroupConfiguration();
        }

        private void toolBarButtonDataStream_Click(object sender, System.EventArgs e) 
        {
            Fcn_DataStream();
        }

        private void toolStripButtonNTP_Click(object sender, System.EventArgs e)
        {
            TreeNode sNode = this.treeView1.SelectedNode;
            // The NTP server needs a network interface, so the selected node must sit under the
            // Ethernet root.
            if (!sNode.FullPath.StartsWith(EthernetTreeNodeName))
            {
                MessageBox.Show("Please choose one Network Interface before start NTP server", "Error");
                return;
            }

            // TreeView paths use a backslash separator by default, so the second segment is the
            // text of the adapter node directly under the Ethernet root. Selecting a device below
            // an adapter still picks that adapter's text, and selecting the Ethernet root itself
            // yields a single segment and is rejected.
            string[] splitString = sNode.FullPath.Split('\\');
            if (splitString.Length <=1)
            {
                MessageBox.Show("Please choose one Network Interface before start NTP server", "Error");
                return;
            }

            FormNtpServer frmNtpServer = new FormNtpServer(splitString[1]);
            frmNtpServer.ShowDialog();
            return;
        }

        private void toolBarButtonPrintScreen_Click(object sender, System.EventArgs e)
        {
            PrintScreen();
        }

        private void toolBarButtonApaxMonitor_Click(object sender, System.EventArgs e) 
        {
            MonitorApax(this.treeView1.SelectedNode);
        }

        private void toolStripButtonAdjSize_Click(object sender, EventArgs e)
        {
            Size bigSize = new Size(mainToolStripMaxHeigh, mainToolStripMaxHeigh);
            Size smallSize = new Size(mainToolStripMinHeigh, mainToolStripMinHeigh);
            // Toggles between the two heights, and every toolbar item is resized to a square of
            // the new height. Any height other than the maximum, including the initial one,
            // switches to the maximum.
            if (mainToolStrip.Height == mainToolStripMaxHeigh)
            {
                mainToolStrip.Height = mainToolStripMinHeigh;
                foreach (ToolStripItem item in mainToolStrip.Items)
                {
                    item.Size = smallSize;
                }
            }
            else
            {                
                mainToolStrip.Height = mainToolStripMaxHeigh;
                foreach (ToolStripItem item in mainToolStrip.Items)
                {
                    item.Size = bigSize;
                }
            }
            mainToolStrip.PerformLayout();   // Mono lays the items out again only when asked
        }
        #endregion Tool menu

        #region Font size Adjusting entry
        private void FontAdjustToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string strContent = "Program needs restart to adjust font." + Environment.NewLine
                    + "Do you want to restart program?";
                string strPrompt = "Please Confirm";
                // Anything other than Yes leaves the current mode and the menu untouched.
                if (MessageBox.Show(strContent, strPrompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
                
                // Every mode item is reset, and then the chosen one is checked and disabled so it
                // cannot be picked again while it is active.
                foreach (ToolStripMenuItem item2 in FontAdjustToolStripMenuItem.DropDownItems)
                {
                    item2.Checked = false;
                    item2.Enabled = true;
                }
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                item.Checked = true;
                item.Enabled = false;

                // Each mode item's Tag holds the integer value of its DisplayMode, for example a
                // Tag of "1" becomes (DisplayMode)1. It is written to the registry so the
                // restarted process starts with it.
                DisplayMode displayMode = (DisplayMode)Int32.Parse(item.Tag.ToString());

                SetDisplayModeRegistrySetting((int)displayMode);

                // A new instance is started before the current process is killed. Kill ends the
                // process at once, so no closing handlers of this form run.
                System.Diagnostics.Process.Start(System.Windows.Forms.Application.ExecutablePath); // to start new instance of application
                System.Diagnostics.Process.GetCurrentProcess().Kill();  // to close current process

            }
            catch (Exception ee)
            {
                // Any failure, including a Tag that does not parse, is shown as the full exception
                // text.
                MessageBox.Show(ee.ToString());
            }
        }

     
        //To measure the size of controls which will be shown on main form
        private void ResizeFontInit(Control.ControlCollection coll, float scaleFactor)
        {
            // Walks the control tree recursively. Only leaf controls get a new font, while
            // containers keep theirs and are just descended into. With a scale factor of 1.25, a 9
            // pt font becomes 11.25 pt.
            foreach (Control ctl in coll)
            {                
                // bypass panelActive to avoid resizing forms in it
                if (ctl.Name == "panelActive" )
                {
                    // Skipping panelActive also skips all of its children, so forms hosted in it
                    // keep their own font sizes.
                    continue;
                }

                if (ctl.HasChildren)
                {
                    ResizeFontInit(ctl.Controls, scaleFactor);
                }
                else
                {
                    ctl.Font = new System.Drawing.Font(ctl.Font.FontFamily.Name, ctl.Font.Size * scaleFactor);
                }
            }
        }
        #endregion Font size Adjusting entry

        #region  Pop up menu functoin
        // search device
        private void searchDeviceToolStripMenuItem2_Click(object sender, System.EventArgs e)
        {
            SearchFunction();
        }

        private void addDevicesToGroupToolStripMenuItem1_Click(object sender, System.EventArgs e) 
        {
            AddDevicesToGroup();
        }

        private void groupConfigurationToolStripMenuItem1_Click(object sender, System.EventArgs e) 
        {
            GroupConfiguration();
        }

        private void terminalForCommandTestingToolStripMenuItem_Click(object sender, System.EventArgs e) 
        {
            Fcn_Commander();
        }

        private void printScreenToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            PrintScreen();
        }

        private void htmlFilesPackagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Fcn_HtmlFilesPackager();
        }

        private void monitorStreamEventDataToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Fcn_DataStream();
        }

        private void monitorPeerToPeerToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormP2P_UdpEvent frm = new FormP2P_UdpEvent();
            frm.ShowDialog();
            frm.Dispose();
        }

        private void monitorGCLIODataMessageToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormGCL_IOMsg frm = new FormGCL_IOMsg();
            frm.ShowDialog();
            frm.Dispose();
        }

        private void monitorAPAXToolStripMenuItem_Click(object sender, System.EventArgs e) 
        {
            MonitorApax(this.treeView1.SelectedNode);
        }
        #endregion 
        #region ADAM-230x setting
        private void searchRfidReaderToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // A new reader search discards the tag list from any earlier inventory. An existing
            // reader object is reused after its COM port is closed, so the search dialog starts
            // from a closed port.
            lstTagList = null;
            if (m_RfidReader == null)
            {
                m_RfidReader = new RFIDReaderObj();
            }
            else
            {
                RFIDReaderLib.CloseRfidComPort(ref m_RfidReader);
            }

            FormSearchReader frmSearchReader = new FormSearchReader(ref treeView1, ref m_RfidReader);
            frmSearchReader.ShowDialog();
            frmSearchReader.Dispose();
        }

        private void searchTagsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormRfidInventory frm = new FormRfidInventory(ref treeView1, ref m_RfidReader);
            // The inventory dialog is shown only if the inventory starts. The tag list is read
            // back either way and may be empty, which is what the RFID branch of Fcn_Commander
            // checks before opening its terminal.
            if (frm.StartTagInventory() == true)
            {
                frm.ShowDialog();
            }
            lstTagList = frm.GetTagList();
            frm.Dispose();
            frm = null;
        }

        #endregion ADAM-230x setting

        #region Misc functions

        // Terminal for command
        private void Fcn_Commander()
        {
            if (treeView1.SelectedNode == null)
            {
                return;
            }
            // The COM terminal opens only for a COM port node, image index 5, and only when both
            // the port object and frmCom exist. Otherwise the Ethernet and RFID checks below run.
            if ((treeView1.SelectedNode.ImageIndex == 5) && (m_adamCom != null) && (frmCom != null)) // com port
            {
                int iCOM = m_adamCom.GetPortNum();

                //Before entering GCL COMMANDER, we should change current port into discovery usage.
                m_adamCom.SetComPortState(comSet[iCOM].Baudrate,
                                                    comSet[iCOM].Databits,
                                                    comSet[iCOM].Parity,
                                                    comSet[iCOM].Stopbits,
                                                    FlowControl.NoFlowControl);
                m_adamCom.SetComPortTimeout(comSet[iCOM].Timeout,
                                                       comSet[iCOM].Timeout,
                                                       0,
                                                       comSet[iCOM].Timeout,
                                                       0);

                // The commander receives the port by reference along with that port's scan
                // interval, and the field is cleared after Dispose so no disposed form stays
                // reachable.
                frmCOMCommander = new FormCOMCommander(ref m_adamCom,  comSet[iCOM].ScanInterval);
                frmCOMCommander.ShowDialog();
                frmCOMCommander.Dispose();
                frmCOMCommander = null;

                treeView1.Focus();
            }
            else if (treeView1.SelectedNode.FullPath.IndexOf(EthernetTreeNodeName) == 0)
            {
                // The TCP commander always starts with the first entry of m_adamList, whichever
                // Ethernet node is selected.
                int selected = 0;
                frmTCPCommander = new FormTCPCommander(ref m_adamList, selected, m_iTimeout);
                frmTCPCommander.ShowDialog();
                frmTCPCommander.Dispose();
                frmTCPCommander = null;
                treeView1.Focus();
            }
            else if (treeView1.SelectedNode.FullPath.IndexOf("RFID") == 0)
            {
                // The RFID terminal needs tags from an earlier tag search, because it is built
                // from lstTagList.
                if (lstTagList != null && lstTagList.Count > 0)
                {
                    FormRfidAsciiCommand frmRfidCmd = new FormRfidAsciiCommand(m_RfidReader, lstTagList);
                    frmRfidCmd.ShowDialog();
                    frmRfidCmd.Dispose();
                    treeView1.Focus();
                }
                else
                {
                    MessageBox.Show("Please search a COM port node before press 'Terminal' button!",
                        "Information", MessageBoxButtons.OK,  MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("Please select a COM port node or the Ethernet node before press 'Terminal' button!",
                "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        //Screen Shot for main form
        private void PrintScreen()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.InitialDirectory = "C:\\";
            dlg.Filter = "image files (*.bmp)|*.bmp";
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = true;
            dlg.FileName = "ScreenImage";

            PC_Api.ScreenShot pg = new PC_Api.ScreenShot();

            // The form's area is captured before the save dialog opens, so the dialog does not
            // appear in the image. Location is the form's screen position, so the capture covers
            // the whole window including its border.
            Bitmap Tmp = pg.GetScreen(Location.X,Location.Y, this.Width, this.Height);

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Update();
                // The bitmap captured earlier is written to the chosen file name, and nothing is
                // saved if the dialog is cancelled.
                pg.GetScreenShot(dlg.FileName, Tmp);
            }
        }

        // HTML file packager and compiler function
        private void Fcn_HtmlFilesPackager()
        {
            // The packager form is modal, and the field is cleared after Dispose so no disposed
            // instance stays reachable.
            frmHtmlFilesPackager = new FormHtmlFilesPackager();
            frmHtmlFilesPackager.ShowDialog();
            frmHtmlFilesPackager.Dispose();
            frmHtmlFilesPackager = null;
            treeView1.Focus();
        }

        #endregion
        #endregion
        #endregion
    }
}
