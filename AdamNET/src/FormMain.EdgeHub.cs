/*
 * Handles the EdgeHub side of the main window, along with the minimize button and border resize
 * hit-testing for the borderless form. A discovered Ethernet device reaches EdgeHub by menu,
 * toolbar or drag and drop. Each route calls BindToEdgeFunction, which reads the module name and
 * firmware over UDP, makes sure the shared m_edgeHubLib is logged in, and then opens the
 * create-device dialog. The EdgeHub tree branch is rebuilt from m_edgeHubDeviceInfoList, and each
 * device node's Tag is its index into that list. The selection handlers, removal, association and
 * logout callbacks all read through that index, so the list must be refreshed before those nodes
 * are used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.Common;
using Advantech.EdgeHub;
using Advantech.EdgeHub.Library;
using Advantech.Cloud;
using Advantech.Cloud.CloudIoPage.Cloud6024;
using Advantech.Cloud.CloudIoPage.Cloud6224;
using Advantech.Cloud.CloudIoPage.Cloud6x17Series;
using Advantech.Cloud.CloudIoPage.AdamDIO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.Cloud.CloudIoPage.CloudDIO;
using Advantech.AdamMqttClientHelper;

namespace AdamNET
{
    public partial class FormMain : Form
    {
        #region EdgeHub function

        /// <summary>
        /// Drives the full bind sequence: reads device identity, logs in if needed, checks product
        /// support, and then binds. Each failure shows a message box rather than throwing.
        /// </summary>
        private void BindToEdgeFunction(AdamInformation adamObject)
        {
            string IPstr = adamObject.IP[0].ToString() + "." + adamObject.IP[1].ToString() + "." + adamObject.IP[2].ToString() + "." + adamObject.IP[3].ToString();
            string module_name = null;
            string fw_ver = null;
            AdamSocket adamTemp = new AdamSocket();
            // If the connection fails, both out values stay null, and the checks below report the
            // failure and return.
            if (adamTemp.Connect(IPstr, ProtocolType.Udp, 1025))
            {
                adamTemp.Configuration().GetModuleName(out module_name);
                adamTemp.Configuration().GetFirmwareVer(out fw_ver);
            }
            // Disconnect is called whether or not Connect succeeded.
            adamTemp.Disconnect();

            // This early return, and the one below, also skip the menu and toolbar refresh at the
            // end.
            if (module_name == null)
            {
                MessageBox.Show("Failed to get module type!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (fw_ver == null)
            {
                MessageBox.Show("Failed to get module fimrware version", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The EdgeHub product lookup uses "ADAM-" plus this name, so "6018+" becomes
            // "ADAM-6018P".
            if (module_name == "6018+")
            {
                module_name = "6018P";
            }

            // Created once and then reused by every later EdgeHub action, so login state persists
            // across binds.
            if (m_edgeHubLib == null)
            {
                AdvHttpClient advHttpClient = new AdvHttpClient();
                RefreshTimer refreshTimer = new RefreshTimer(540000);//Client token refresh 540 sec
                m_edgeHubLib = new EdgeHubLib(advHttpClient, refreshTimer);
            }

            // login EdgeHub
            if (!m_edgeHubLib.IsLogin)
            {
                // The modal login dialog runs here, and its result is seen only through IsLogin,
                // which is checked again right after it closes.
                frmEdgeHubLogin = new FormEdgeHubLogin(m_edgeHubLib, true, m_DisplayMode, m_Scaling);
                frmEdgeHubLogin.EdgeHubDeviceTreeNodeChanged += new FormEdgeHubLogin.EventHandler_EdgeHubDeviceTreeNodeChanged(this.CallBack_EdgeHubDeviceTreeNodeChanged);
                frmEdgeHubLogin.FormBorderStyle = FormBorderStyle.FixedDialog;

                // Change font size
                if (m_DisplayMode == DisplayMode.SecureMode && m_Scaling != 1.0f)
                {
                    frmEdgeHubLogin.Controls.ResizeFont(m_Scaling);
                }

                frmEdgeHubLogin.ShowDialog();
            }

            if (m_edgeHubLib.IsLogin)
            {
                // A product id of -1 means EdgeHub does not know this model, which leads to the
                // unsupported warning.
                if (m_edgeHubLib.GetProductId("ADAM-" + module_name) != -1)
                {
                    if (this.BindDeviceToEdgeHub(m_edgeHubLib, adamObject, module_name, fw_ver))
                    {
                        MessageBox.Show("Bind this device to EdgeHub Successfully.\r\n" + "\r\n" + "Connecting may take some time. Please right-click on the 'EdgeHub' node afterward and select 'Refresh Subnodes' to update the device status.", "Bind to EdgeHub", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show("This device is not supported by EdgeHub", "Bind to EdgeHub", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show("Failed to login EdgeHub", "Bind to EdgeHub", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Refreshes commands for the current selection, because login state and bind results
            // change which items apply.
            this.RefreshMenuAndToolbar(treeView1.SelectedNode);
        }

        /// <summary>
        /// Returns true only when the create-device dialog reports success. Before that, the
        /// firmware check can reject the device before any dialog opens.
        /// </summary>
        private bool BindDeviceToEdgeHub(IEdgeHubLib edgeHubLib, AdamInformation adamObject, string moduleName, string fwVerInModule)
        {
            String fwVerSupportLimited;
            // fwVerSupportLimited receives the minimum version, which the warning message quotes.
            if (!Advantech.Cloud.EdgeHubEntry.FormEdgeHubModuleSupportList.IsFwVerSupportLimitedFeature(adamObject.DeviceID, fwVerInModule, out fwVerSupportLimited))
            {
                MessageBox.Show("Bind device failed.\r\n"+
                                 "The firmware version should be higher than " + fwVerSupportLimited + "\r\n" +
                                 "Please visit the Advantech website to download the appropriate version of the firmware for the update.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            // If the server session ends while this dialog is open, the logout event resets the
            // EdgeHub tree through CallBack_EdgeHubSwitchToLogoutState.
            FormEdgeHubCreateDevice frmEdgeHubCreateDevice = new FormEdgeHubCreateDevice(edgeHubLib, adamObject, moduleName);
            frmEdgeHubCreateDevice.EdgeHubSwitchToLogoutState += new FormEdgeHubCreateDevice.EventHandler_EdgeHubSwitchToLogoutState(this.CallBack_EdgeHubSwitchToLogoutState);

            // Change font size
            if (m_DisplayMode == DisplayMode.SecureMode && m_Scaling != 1.0f)
            {
                frmEdgeHubCreateDevice.Controls.ResizeFont(m_Scaling);
            }

            // Modal. IsBindSuccessful is read only after the dialog has closed.
            frmEdgeHubCreateDevice.ShowDialog();

            // check is bind successfully
            bool isBindSuccessful = frmEdgeHubCreateDevice.IsBindSuccessful;
            
            if (isBindSuccessful)
            {
                // Update ModbusTcp Node
                if (treeView1.SelectedNode != null)
                {
                    // Clearing and then restoring the selection raises AfterSelect again, so the
                    // view for the selected node is rebuilt with the new bind state.
                    TreeNode tn = treeView1.SelectedNode;
                    treeView1.SelectedNode = null;
                    treeView1.SelectedNode = tn;
                }

                // update EdgeHub
                List<string> org_list;
                // Only the first organization is shown in the tree, so the branch is rebuilt for
                // org_list[0] and expanded.
                m_edgeHubLib.GetOrgList(out org_list);
                if (org_list.Count > 0)
                {
                    CallBack_EdgeHubDeviceTreeNodeChanged(org_list[0], true);
                }
            }

            return isBindSuccessful;
        }

        /// <summary>
        /// The selected Ethernet device node's Tag is its index into m_adamList.
        /// </summary>
        private void bindToEdgehubToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int iNodeDeviceIndex = Convert.ToInt32(treeView1.SelectedNode.Tag);
            AdamInformation adamObject = (AdamInformation)m_adamList[iNodeDeviceIndex];

            BindToEdgeFunction(adamObject);
        }

        /// <summary>
        /// Toolbar counterpart of the context-menu bind, using the same Tag-to-m_adamList lookup.
        /// </summary>
        private void toolStripButtonBindToEdgeHub_Click(object sender, EventArgs e)
        {
            int iNodeDeviceIndex = Convert.ToInt32(treeView1.SelectedNode.Tag);
            AdamInformation adamObject = (AdamInformation)m_adamList[iNodeDeviceIndex];

            this.BindToEdgeFunction(adamObject);
        }

        /// <summary>
        /// Deletes the selected EdgeHub device on the server. On failure it turns the last error
        /// body into a readable message. On success it rebuilds the EdgeHub branch.
        /// </summary>
        private void removeFromEdgeHubToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Here the Tag indexes m_edgeHubDeviceInfoList, which
            // CallBack_EdgeHubDeviceTreeNodeChanged filled when it built the nodes.
            int iDevIndex = Convert.ToInt32(treeView1.SelectedNode.Tag);
            MqttDeviceInfo extraInfo = (MqttDeviceInfo)m_edgeHubDeviceInfoList[iDevIndex];

            const string caption = "Remove Device from EdgeHub";
            if (!m_edgeHubLib.HttpDeleteDevice(extraInfo.EdgeHubDeviceId))
            {
                // errCode stays -1 if the error body is not JSON or has no "code" field, so the
                // generic message is shown.
                int errCode = -1;
                string errMessage = "Remove device failed but the reason is unknown.";

                string lastRequestContent = m_edgeHubLib.GetLastErrorContent();
                try
                {
                    errCode = JObject.Parse(lastRequestContent)["code"].Value<int>();
                }
                catch (Exception)
                {
                }
                // For code 4101, the body is read as a group with its managers. Group "G1" with
                // managers A.B and C.D builds "G1-A.B,C.D,", and the last character is cut to give
                // "G1-A.B,C.D".
                if (errCode == 4101)
                {
                    try
                    { 
                        DelectDeviceResponseErr100 delectDeviceResponseErr100 = JsonConvert.DeserializeObject<DelectDeviceResponseErr100>(lastRequestContent);
                        errMessage = "The device could not be removed because of an association. Remove the devices association with all devices groups, and then remove the device. \r\n" +
                                    "\r\n" + "Device groups:\r\n" + delectDeviceResponseErr100.Result[0].GrpName.En + "-";
                        foreach (Manager manager in delectDeviceResponseErr100.Result[0].Managers)
                        {
                            errMessage += manager.FirstName + "." + manager.LastName + ",";
                        }
                        // With no managers, this cut removes the "-" after the group name instead
                        // of a comma.
                        errMessage = errMessage.Substring(0, errMessage.Length - 1);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (errCode == 4102)
                {
                    try
                    { 
                        // For code 4102, the body is read as a dependent resource, and its name
                        // and full path are shown.
                        DelectDeviceResponseErr500 delectDeviceResponseErr500 = JsonConvert.DeserializeObject<DelectDeviceResponseErr500>(lastRequestContent);
                        errMessage = "The device could not be removed because of an association. Remove the devices association with all devices groups, and then remove the device. \r\n" +
                                    "\r\n" + "Dependent resources:\r\n" + delectDeviceResponseErr500.Result[0].objName.en + "-" + delectDeviceResponseErr500.Result[0].fullPath + "/" + delectDeviceResponseErr500.Result[0].objName.en;
                    }
                    catch (Exception)
                    {
                    }
                }

                MessageBox.Show(errMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // update EdgeHub
                TreeNode edgeHubNode = null;
                // The EdgeHub root is found by its display text among the top-level nodes.
                foreach (TreeNode node in treeView1.Nodes)
                {
                    if (node.Text == EdgeHubTreeNodeName)
                    {
                        edgeHubNode = node;
                        break;
                    }
                }

                if (edgeHubNode != null)
                {
                    // Only a selection inside the EdgeHub branch is moved. Elsewhere the branch is
                    // left as it is until the next refresh.
                    if (treeView1.SelectedNode.FullPath.IndexOf(EdgeHubTreeNodeName) == 0)
                    {
                        // Posted to run after this click handler returns, so the selection moves
                        // to the root before the branch's children are rebuilt.
                        this.BeginInvoke( (MethodInvoker) delegate () {
                            this.treeView1.SelectedNode = edgeHubNode;

                            List<string> org_list;
                            m_edgeHubLib.GetOrgList(out org_list);
                            if (org_list.Count > 0)
                            {
                                CallBack_EdgeHubDeviceTreeNodeChanged(org_list[0], true);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// A drag starts only from a level-2 node under the Ethernet root whose device supports
        /// EdgeHub. Other nodes cannot be dragged.
        /// </summary>
        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode srcNode = (TreeNode)e.Item;
            if (srcNode.FullPath.IndexOf(EthernetTreeNodeName) == 0 && srcNode.Level == 2)
            {
                // check this device is supported edgeHub or not
                int iNodeDeviceIndex = Convert.ToInt32(srcNode.Tag);
                AdamInformation adamObject = (AdamInformation)m_adamList[iNodeDeviceIndex];

                if (IsSupportEdgeHub(adamObject))
                {
                    DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }

        }

        /// <summary>
        /// Any dragged TreeNode is accepted on entry. The real target test happens in DragOver and
        /// DragDrop.
        /// </summary>
        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Shows Copy over the EdgeHub branch and Move elsewhere. This only sets the cursor effect,
        /// and DragDrop repeats its own checks.
        /// </summary>
        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            TreeView treeView = (TreeView)sender;
            Point coordinates = treeView.PointToClient(new Point(e.X, e.Y));
            // GetNodeAt needs client coordinates, while the drag event gives screen coordinates,
            // hence the conversion above.
            TreeNode targetNode = treeView.GetNodeAt(coordinates);

            if (e.Data.GetDataPresent(typeof(TreeNode)) && targetNode != null)
            {
                if (targetNode.FullPath.StartsWith(EdgeHubTreeNodeName))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Binds only when a level-2 Ethernet device node is dropped somewhere inside the EdgeHub
        /// branch. Every other drop is ignored.
        /// </summary>
        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            TreeView treeView = (TreeView)sender;
            Point coordinates = treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode targetNode = treeView.GetNodeAt(coordinates);

            if (targetNode == null)
            {
                return;
            }
            // Dropping a node onto itself does nothing.
            TreeNode srcNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (srcNode == targetNode) 
            {
                return;
            }

            if (!targetNode.FullPath.StartsWith(EdgeHubTreeNodeName))
            {
                return;
            }

            if (!srcNode.FullPath.StartsWith(EthernetTreeNodeName))
            {
                return;
            }

            // Level 2 is the device level under the Ethernet root, the same level checked when the
            // drag starts.
            if (srcNode.Level != 2)
            {
                return;
            }

            // bind to EdgeHub
            int iNodeDeviceIndex = Convert.ToInt32(srcNode.Tag);
            AdamInformation adamObject = (AdamInformation)m_adamList[iNodeDeviceIndex];
            this.BindToEdgeFunction(adamObject);
        }

        /// <summary>
        /// Opens the association dialog for the selected EdgeHub device, identified by its MAC id
        /// from m_edgeHubDeviceInfoList.
        /// </summary>
        private void associateDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Port 0 is passed when no user-assigned port is enabled.
            int port = m_userAssignedPort.enabled ? m_userAssignedPort.port : 0; 

            int iDevIndex = Convert.ToInt32(treeView1.SelectedNode.Tag);
            MqttDeviceInfo extraInfo = (MqttDeviceInfo)m_edgeHubDeviceInfoList[iDevIndex];

            FormEdgeHubAssociateDevice frmdevice = new FormEdgeHubAssociateDevice(this.m_edgeHubLib, extraInfo.MacId, port, this.m_iTimeout[2]);

            // Change font size
            if (m_DisplayMode == DisplayMode.SecureMode && m_Scaling != 1.0f)
            {
                frmdevice.Controls.ResizeFont(m_Scaling);
            }

            frmdevice.ShowDialog();

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            frmdevice.Dispose();
            frmdevice = null;
        }

        /// <summary>
        /// Runs when an EdgeHub device node is selected. It rebuilds the node's single child, loads
        /// the device profile, and shows the cloud settings form.
        /// </summary>
        private void AfterSelect_EdgeHubDeviceTreeNode(TreeViewEventArgs e)
        {
            TreeNode selectedNode = e.Node;
            // The Tag is an index into m_edgeHubDeviceInfoList, and the check below rejects a
            // stale index left over from before a list refresh.
            int deviceIndex = Convert.ToInt32(e.Node.Tag);

            // update sub node
            selectedNode.Nodes.Clear();

            // Check device is in range
            if (m_edgeHubDeviceInfoList.Count <= 0 || deviceIndex >= m_edgeHubDeviceInfoList.Count)
            {
                return;
            }

            MqttDeviceInfo deviceInfo = (MqttDeviceInfo)m_edgeHubDeviceInfoList[deviceIndex];
            // Disconnected devices get no child node and no profile request.
            if (!deviceInfo.Connected)
            {
                return;
            }

            if (m_edgeHubLib.HttpGetDeviceProfile(deviceInfo.EdgeHubDeviceId))
            {
                treeView1.BeginUpdate();

                // The child shows the model without its prefix, e.g. "ADAM-6050" becomes "6050".
                // Its Tag is 0.
                TreeNode blankNode = new TreeNode(deviceInfo.DeviceName.Replace("ADAM-", ""));
                blankNode.ImageIndex = 53;
                blankNode.SelectedImageIndex = 53;
                blankNode.Tag = 0;
                selectedNode.Nodes.Add(blankNode);
                selectedNode.Expand();

                this.treeView1.EndUpdate();

                EdgeHubDeviceProfile deviceProfile = m_edgeHubLib.RetrivedDeviceProfile;
                // The server profile is converted and stored on the shared deviceInfo, which the
                // sub-node and channel views later read, e.g. Profile.AIn.
                deviceInfo.Profile = EdgeHubHelpFunc.GetEdgeHubDeviceProfile(deviceProfile);

                // Protocol value 2 makes this method fetch the device's private key over the
                // device's REST interface and store it as ASCII text in the MQTT configuration.
                if (deviceInfo.MqttClientConf.Protocol == 2)
                {
                    AdvHttpClient advHttpClient = new AdvHttpClient();
                    byte[] devPrivKey;
                    AdamRestfulClient tempTlsRestfulClient = new AdamRestfulClient(deviceInfo.IpAddress, deviceInfo.MacId, advHttpClient, false);
                    tempTlsRestfulClient.Certificate.GetDevicePrivateKey(out devPrivKey);

                    string jsonString = System.Text.Encoding.ASCII.GetString(devPrivKey);
                    deviceInfo.MqttClientConf.TlsPrivateKeyContent = jsonString;
                }

                uint advcloudCap = 31;
                
                // The settings form receives callbacks that let it refresh the device list, select
                // a device node, apply network changes, or force the logout state.
                this.frmCloudDeviceSetting = new Advantech.Cloud.FormCloudDeviceSetting(deviceInfo, advcloudCap, true, m_edgeHubLib);
                this.frmCloudDeviceSetting.CloudNetworkSettingChanged += new FormCloudDeviceSetting.EventHandler_CloudNetworkSettingChanged(this.CallBack_AdamCloud_NetworkSettingChanged);
                this.frmCloudDeviceSetting.EdgeHubRefreshDeviceList += new FormCloudDeviceSetting.EventHandler_EdgeHubRefreshDeviceList(this.CallBack_EdgeHubDeviceTreeNodeChanged);
                this.frmCloudDeviceSetting.EdgeHubSelectDeviceNode += new FormCloudDeviceSetting.EventHandler_EdgeHubSelectDeviceNode(this.CallBack_EdgeHubSelectDeviceTreeNode);
                this.frmCloudDeviceSetting.SwithToLogoutState += new FormCloudDeviceSetting.EventHandler_SwithToLogoutState(this.CallBack_EdgeHubSwitchToLogoutState);

                SetActiveForm(frmCloudDeviceSetting);
            }
            else
            {
                // A failed profile request caused by an expired token logs out and resets the
                // tree. Any other failure only shows an error.
                if (m_edgeHubLib.IsTokenExpired())
                {
                    m_edgeHubLib.Logout();
                    MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.CallBack_EdgeHubSwitchToLogoutState();
                }
                else
                {
                    MessageBox.Show("Can't Get Device Profile", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Resets the UI to logged-out. The EdgeHub root is reselected or cleared, the device list
        /// is emptied, and an active login form is replaced.
        /// </summary>
        private void CallBack_EdgeHubSwitchToLogoutState()
        {
            TreeNode edgeHubNode = null;
            foreach (TreeNode node in treeView1.Nodes)
            {
                if (node.Text == EdgeHubTreeNodeName)
                {
                    edgeHubNode = node;
                    break;
                }
            }

            if (edgeHubNode == null)
            {
                return;
            }

            // IndexOf equal to 0 means the selected node lies inside the EdgeHub branch.
            if (treeView1.SelectedNode.FullPath.IndexOf(EdgeHubTreeNodeName) == 0)
            {
                if(treeView1.SelectedNode == edgeHubNode)
                {
                    // Assigning the node that is already selected does not raise AfterSelect, so
                    // the handler is called directly to redraw the root's view.
                    this.treeView1_AfterSelect(this.treeView1, new TreeViewEventArgs(edgeHubNode));
                }
                else
                {
                    // Posted so the selection change runs after the current handler, possibly a
                    // child form's event, has finished.
                    this.BeginInvoke((MethodInvoker)(() => {
                        this.treeView1.SelectedNode = edgeHubNode;
                    }));
                }
            }
            else
            {
                // Outside the branch only the children are dropped, and the selection stays where
                // it is.
                edgeHubNode.Nodes.Clear();
            }

            // Cleared after the tree work, so later Tag lookups into the list fail their range
            // checks instead of reading old devices.
            m_edgeHubDeviceInfoList.Clear();

            // A new login form, passed false instead of true, replaces an active login form so it
            // reflects the logged-out state.
            if (m_frmActive != null && m_frmActive is FormEdgeHubLogin)
            {
                frmEdgeHubLogin = new FormEdgeHubLogin(m_edgeHubLib, false, m_DisplayMode, m_Scaling);
                frmEdgeHubLogin.EdgeHubDeviceTreeNodeChanged += new FormEdgeHubLogin.EventHandler_EdgeHubDeviceTreeNodeChanged(CallBack_EdgeHubDeviceTreeNodeChanged);
                SetActiveForm(frmEdgeHubLogin);
            }
        }

        /// <summary>
        /// Selects the device node whose MqttDeviceInfo has the given MAC id, falling back to
        /// top-level node 6.
        /// </summary>
        private void CallBack_EdgeHubSelectDeviceTreeNode(string MacId)
        {
            this.SetActiveForm(null);

            int deviceIndex = -1;
            // The loop does not break, so if MAC ids repeat, the last match wins.
            for (int i = 0; i < m_edgeHubDeviceInfoList.Count; i++)
            {
                if (((MqttDeviceInfo)m_edgeHubDeviceInfoList[i]).MacId == MacId)
                {
                    deviceIndex = i;
                }
            }

            TreeNode aTreeNode = null;
            // Top-level node 6's first child is the organization node, whose children follow list
            // order because they were built with Tag = i.
            if (treeView1.Nodes[6] != null && treeView1.Nodes[6].Nodes.Count > 0)
            {
                aTreeNode = treeView1.Nodes[6].Nodes[0];
            }

            // The index is used only if it exists among the organization node's children.
            // Otherwise top-level node 6 itself is selected.
            if (aTreeNode != null && deviceIndex >= 0 && aTreeNode.Nodes.Count > deviceIndex)
            {
                this.treeView1.SelectedNode = aTreeNode.Nodes[deviceIndex];
            }
            else
            {
                this.treeView1.SelectedNode = treeView1.Nodes[6];
            }

            this.RefreshMenuAndToolbar(this.treeView1.SelectedNode);
        }

        /// <summary>
        /// Rebuilds the EdgeHub branch for one organization. A null org means logged out and clears
        /// the branch. Otherwise the device list is fetched and one node is added per device.
        /// </summary>
        private void CallBack_EdgeHubDeviceTreeNodeChanged(string org, bool expendTree)
        {
            // Find EdgeHub tree node
            TreeNode edgeHubNode = null;
            foreach (TreeNode node in treeView1.Nodes)
            {
                if (node.Text == EdgeHubTreeNodeName)
                {
                    edgeHubNode = node;
                    break;
                }
            }

            if (edgeHubNode == null)
            {
                return;
            }

            // Clear 
            m_edgeHubDeviceInfoList.Clear();
            // Clearing the list before this return keeps list and tree consistent when the branch
            // is emptied.
            if (org == null)
            {
                edgeHubNode.Nodes.Clear();
                return;
            }

            // are there any sub-nodes should be updated?
            TreeNode subNode = null;
            // The existing organization node is reused only if it is the first child and its text
            // matches. Otherwise all children are replaced by a new node.
            if (edgeHubNode.Nodes.Count > 0 && edgeHubNode.Nodes[0].Text == org)
            {
                subNode = edgeHubNode.Nodes[0];
            }

            Cursor.Current = Cursors.WaitCursor;
            if (subNode != null)
            {
                // Refresh EdgeHub
                subNode.Nodes.Clear();
            }
            else
            {
                edgeHubNode.Nodes.Clear();
                subNode = new TreeNode(org);
                subNode.ImageIndex = 1;
                subNode.SelectedImageIndex = 1;
                edgeHubNode.Nodes.Add(subNode);
            }

            // On a failed refresh, the organization node stays in place with no device children.
            bool isOK = this.RefreshEdgeHubDeviceInfoList();
            if (isOK)
            {
                for (int i = 0; i < m_edgeHubDeviceInfoList.Count; i++)
                {
                    MqttDeviceInfo deviceInfo = (MqttDeviceInfo)m_edgeHubDeviceInfoList[i];

                    TreeNode node = new TreeNode(deviceInfo.UserDefinedName);
                    // The Tag is the list index that every EdgeHub device handler uses to find
                    // this MqttDeviceInfo.
                    node.Tag = i;

                    // Connected and disconnected devices get different icons, and
                    // AfterSelect_EdgeHubDeviceTreeNode loads nothing for the disconnected ones.
                    if (deviceInfo.Connected)
                    {
                        node.ImageIndex = 53;
                        node.SelectedImageIndex = 53;
                    }
                    else
                    {
                        node.ImageIndex = 80;
                        node.SelectedImageIndex = 80;
                    }

                    subNode.Nodes.Add(node);
                }
            }

            if (expendTree)
            {
                edgeHubNode.ExpandAll();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Builds channel child nodes for the selected device's model and opens that model's cloud
        /// view. Models not listed in the switch get no nodes and no view.
        /// </summary>
        private void AfterSelect_EdgeHubDeviceSub(TreeNode selectedNode, MqttDeviceInfo deviceInfo)
        {
            // The model comes from the device name without "ADAM-", e.g. "ADAM-6017" maps through
            // "6017".
            Adam6000Type moduleType = UtClass.GetAdam6000Type(deviceInfo.DeviceName.Replace("ADAM-", ""));

            // Children are cleared before the login check, so a logged-out selection leaves the
            // node empty.
            selectedNode.Nodes.Clear();

            if(!m_edgeHubLib.IsLogin)
            {
                MessageBox.Show("Please login to EdgeHub first." , "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            switch (moduleType)
            {
                case Adam6000Type.Adam6015:
                case Adam6000Type.Adam6017:
                case Adam6000Type.Adam6018:
                case Adam6000Type.Adam6217:
                    {
                        // The analog channel count comes from the stored profile, so
                        // AfterSelect_EdgeHubDeviceTreeNode must have filled Profile first.
                        int chCount = deviceInfo.Profile.AIn;
                        this.treeView1.BeginUpdate();
                        for (int i = 0; i < chCount; i++)
                        {
                            // Nodes are named "Ch-0", "Ch-1" and so on, and each Tag is the
                            // channel number that AfterSelect_EdgeHubChannel receives.
                            TreeNode channelNode = new TreeNode("Ch-" + i.ToString());
                            channelNode.ImageIndex = 25;	//backgound
                            channelNode.SelectedImageIndex = 26;
                            channelNode.Tag = i;
                            selectedNode.Nodes.Add(channelNode);
                        }
                        this.treeView1.EndUpdate();

                        FormCloudAiDoView view = new FormCloudAiDoView(ref this.statusStripMain, ref this.treeView1, deviceInfo);
                        SetActiveForm(view);
                    }
                    break;
                // 6024 and 6224 get a view but no channel nodes.
                case Adam6000Type.Adam6024:
                    {
                        FormCloudAiAoView view = new FormCloudAiAoView(ref this.statusStripMain, ref this.treeView1, deviceInfo);
                        SetActiveForm(view);
                    }
                    break;

                #region Adam6x51 Set Node
                case Adam6000Type.Adam6224:
                    {
                        FormCloudAoDiView View = new FormCloudAoDiView(ref this.statusStripMain, ref this.treeView1, deviceInfo);
                        SetActiveForm(View);
                    }
                    break;

                case Adam6000Type.Adam6050:
                case Adam6000Type.Adam6051:
                case Adam6000Type.Adam6052:
                case Adam6000Type.Adam6060:
                case Adam6000Type.Adam6066:
                case Adam6000Type.Adam6250:
                case Adam6000Type.Adam6251:
                case Adam6000Type.Adam6256:
                case Adam6000Type.Adam6260:
                case Adam6000Type.Adam6266:
                    {
                        this.treeView1.BeginUpdate();

                        int chCount;

                        // Digital input, output and counter channels share one Tag space: inputs
                        // are 0 and up, outputs 100 and up, counters 200 and up.
                        chCount = DigitalInput.GetChannelTotal(moduleType);
                        for (int i = 0; i < chCount; i++)
                        {
                            // The "00" format pads the number, e.g. channel 3 becomes "DI_03".
                            TreeNode channelNode = new TreeNode("DI_" + i.ToString("00"));
                            channelNode.ImageIndex = 25;	//backgound
                            channelNode.SelectedImageIndex = 26;
                            channelNode.Tag = i;
                            selectedNode.Nodes.Add(channelNode);
                        }

                        chCount = DigitalOutput.GetChannelTotal(moduleType);
                        for (int i = 0; i < chCount; i++)
                        {
                            TreeNode channelNode = new TreeNode("DO_" + i.ToString("00"));
                            channelNode.ImageIndex = 25;	//backgound
                            channelNode.SelectedImageIndex = 26;
                            // Output tags are offset by 100, e.g. DO_02 gets Tag 102, which
                            // AfterSelect_EdgeHubChannel treats as an output.
                            channelNode.Tag = i + 100;
                            selectedNode.Nodes.Add(channelNode);
                        }

                        chCount = Counter.GetChannelTotal(moduleType);
                        for (int i = 0; i < chCount; i++)
                        {
                            TreeNode channelNode = new TreeNode("Cnt_" + i.ToString("00"));
                            channelNode.ImageIndex = 25;	//backgound
                            channelNode.SelectedImageIndex = 26;
                            // Counter tags start at 200. They fall outside the 100–199 output
                            // range, so they share the input/counter view.
                            channelNode.Tag = i + 200;
                            selectedNode.Nodes.Add(channelNode);
                        }
                        this.treeView1.EndUpdate();

                        FormCloudDioView cloudDioView = new FormCloudDioView(ref this.statusStripMain, ref this.treeView1, moduleType, deviceInfo.Profile);
                        // The view's Tag holds its presenter so the view can reach it.
                        FormCloudDioPres cloudDioPres = new FormCloudDioPres(cloudDioView, deviceInfo);
                        cloudDioView.Tag = cloudDioPres;
                        this.SetActiveForm(cloudDioView);
                        
                    }
                    break;
                    #endregion
            }
        }

        /// <summary>
        /// Opens the per-channel view for a channel node's Tag. Analog models use the alarm view,
        /// and digital models are split by Tag range.
        /// </summary>
        private void AfterSelect_EdgeHubChannel(MqttDeviceInfo deviceInfo, int iCh)
        {
            if (!m_edgeHubLib.IsLogin)
            {
                MessageBox.Show("Please login to EdgeHub first.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Adam6000Type moduleType = UtClass.GetAdam6000Type(deviceInfo.DeviceName.Replace("ADAM-", ""));
            switch (moduleType)
            {
                case Adam6000Type.Adam6015:
                case Adam6000Type.Adam6017:
                case Adam6000Type.Adam6217:
                case Adam6000Type.Adam6018:
                    {
                        FormCloudAlarmChView alarmCloudAlarmView = new FormCloudAlarmChView(deviceInfo, ref this.statusStripMain, iCh);
                        SetActiveForm(alarmCloudAlarmView);
                    }
                    break;
                case Adam6000Type.Adam6050:
                case Adam6000Type.Adam6051:
                case Adam6000Type.Adam6052:
                case Adam6000Type.Adam6060:
                case Adam6000Type.Adam6066:
                case Adam6000Type.Adam6250:
                case Adam6000Type.Adam6251:
                case Adam6000Type.Adam6256:
                case Adam6000Type.Adam6260:
                case Adam6000Type.Adam6266:
                    {
                        // Tags 100–199 are outputs, e.g. 102. Anything else, inputs 0–99 and
                        // counters 200 and up, goes to the combined input/counter view with the
                        // raw Tag.
                        if (100 <= iCh && iCh < 200)
                        {
                            FormCloudDoChView doChView = new FormCloudDoChView(moduleType, ref this.statusStripMain, iCh);
                            FormCloudDoChPres doChPres = new FormCloudDoChPres(doChView, deviceInfo, iCh);
                            doChView.Tag = doChPres;
                            SetActiveForm(doChView);
                        }
                        else
                        {
                            FormCloudDiCntChView diCntChView = new FormCloudDiCntChView(moduleType, ref this.statusStripMain, iCh);
                            FormCloudDiCntChPres diCntChPres = new FormCloudDiCntChPres(diCntChView, deviceInfo, iCh);
                            diCntChView.Tag = diCntChPres;
                            SetActiveForm(diCntChView);
                        }
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Minimizes the main window, for the form's own minimize button.
        /// </summary>
        private void btnWndMin_Click(object sender, EventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
		}

		//In FormMain Class, mouse control, resizeable window
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// The scroll bar sizes are added to the client size when visible, so the hit test also
			// covers the scroll bar area.
			int VSBWidth = SystemInformation.VerticalScrollBarWidth;
			int HSBWidth = SystemInformation.HorizontalScrollBarHeight;

			// A maximized window cannot be resized, so all messages go straight to default
			// handling.
			if (this.WindowState == FormWindowState.Maximized)
			{
				base.WndProc (ref m);
				return;
			}

			if (m.Msg == 0x0084)	//WM_NCHITTEST
			{
				#region  make the borders able to resize the form.

				// LParam packs the cursor's screen position, with x in the low 16 bits and y in
				// the next 16. It is converted to client coordinates below.
				int x = (int)(m.LParam.ToInt64() & 0xFFFF);              // Macro GET_X_LPARAM
				int y = (int)((m.LParam.ToInt64() & 0xFFFF0000) >> 16); // Macro GET_Y_LPARAM
				Point pt = this.PointToClient(new Point(x, y));
				Size clientSize = this.ClientSize;

				if (this.VerticalScroll.Visible)
				{
					clientSize.Width += VSBWidth;
				}
				if (this.HorizontalScroll.Visible)
				{
					clientSize.Height += HSBWidth;
				}


				// Corners are tested before edges, so a point in a 16-pixel corner square resizes
				// diagonally rather than along one side.
				if (pt.X >= clientSize.Width - 16 && pt.Y >= clientSize.Height - 16 && clientSize.Height >= 16)
				{
					// When the form is mirrored for right-to-left layout, the left and right hit
					// codes are swapped so resizing follows the visible edge.
					m.Result = this.IsMirrored ? (IntPtr)16 : (IntPtr)17;//HTBOTTOMRIGHT
					return;
				}

				if (pt.X <= 16 && pt.Y >= clientSize.Height - 16 && clientSize.Height >= 16)
				{
					m.Result = this.IsMirrored ? (IntPtr)17 : (IntPtr)16;//HTBOTTOMLEFT
					return;
				}

				if (pt.X <= 16 && pt.Y <= 16 && clientSize.Height >= 16)
				{
					m.Result = this.IsMirrored ? (IntPtr)14 : (IntPtr)13;//HTTOPLEFT
					return;
				}

				if (pt.X >= clientSize.Width - 16 && pt.Y <= 16 && clientSize.Height >= 16)
				{
					m.Result = this.IsMirrored ? (IntPtr)13 : (IntPtr)14;//HTTOPRIGHT
					return;
				}

				// Edge bands are 16 pixels wide. Each test also requires a client height of at
				// least 16.
				if (pt.Y <= 16 && clientSize.Height >= 16)
				{
					m.Result = (IntPtr)12;//HTTOP
					return;
				}

				if (pt.Y >= clientSize.Height - 16 && clientSize.Height >= 16)
				{
					m.Result = (IntPtr)15;//HTBOTTOM
					return;
				}

				if (pt.X <= 16 && clientSize.Height >= 16)
				{
					m.Result = (IntPtr)10;//HTLEFT
					return;
				}

				// The right edge band is a third of the scroll bar width, found by integer
				// division, e.g. a width of 17 gives a 5-pixel band.
				if (pt.X >= clientSize.Width - VSBWidth / 3 && clientSize.Height >= VSBWidth / 3)
				{
					m.Result = (IntPtr)11;//HTRIGHT
					return;
				}
				#endregion
			}

			// Messages that reach this point, including hit tests outside every border band, get
			// default handling.
			base.WndProc(ref m);
		}
	} // end of class FormMain : System.Windows.Forms.Form
}
