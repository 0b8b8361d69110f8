/*
 * Keeps the device tree view and the user-defined group data in step. Each group is both a child
 * of root node 2 and a DataTable of the same name in dsUserDfd, and each device added to a group
 * becomes a row in that table. Because the group's node text is the key for finding its table,
 * renaming, deleting and adding devices must keep the two in step, and every edit sets
 * m_bDataSetChanged. Group configuration picks a dialog from the selected node's ImageIndex. Other
 * handlers rebuild COM-port and adapter nodes, or load EdgeHub devices and their MQTT credentials
 * in batches of 100.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using Advantech.Common;
using Advantech.Adam;
using Adam5550Ns;
using Advantech.AdamForm;
using Advantech.AdamDiag;
using Advantech.ApaxForm;
using Advantech.WsnForm;
using Advantech.LdsForm;
using Advantech.RfidForm;
using Advantech.McmForm;
using Advantech.OpcUaForm;
using Advantech.Cloud;
using Advantech.Cloud.CloudGroupConfig;
using Advantech.EdgeHub;
using Advantech.EdgeHub.Library;
using Advantech.AdamMqttClientHelper;

namespace AdamNET
{
    /// <summary>
    /// Summary description for FormMain.
    /// </summary>
    public partial class FormMain : System.Windows.Forms.Form
    {
        #region Function of group nodes (node in the group of system and activeX)
        /// <summary>
        /// Creates a group under root node 2 after the user confirms a name that no table in
        /// dsUserDfd already uses. The dialog keeps reopening until the user cancels or a group is
        /// added.
        /// </summary>
        private void AddNewGroup()
        {
            int iGrp = 0;
            bool bOK = false;
            bool bExist = false;
            string szTitle = "NewGroup";
            FormNewGroup frmNewGrp;

            // Finds the first unused default name. For example, if tables "NewGroup" and
            // "NewGroup1" exist, iGrp ends at 2 and the dialog opens with "NewGroup2". A DataSet
            // table lookup returns null for a name it does not hold.
            while (true)
            {
                if (dsUserDfd.Tables[szTitle] == null)
                {
                    break;
                }
                iGrp++;
                szTitle = "NewGroup" + iGrp.ToString();
            }
            frmNewGrp = new FormNewGroup(szTitle);
            // The same dialog instance is shown again after a name clash. Pressing OK while
            // bAddGroup is false, with no clash, also reopens it without adding anything.
            while (true)
            {
                if (frmNewGrp.ShowDialog() != DialogResult.OK)
                {
                    break;
                }
                bOK = frmNewGrp.bAddGroup;
                szTitle = frmNewGrp.szTitle;
                // A name already in use blocks the add even when the dialog reported success.
                // bExist then triggers the message below before the loop repeats.
                if (dsUserDfd.Tables[szTitle] != null)
                {
                    bOK = false;
                    bExist = true;
                }
                if (bOK == true)     // Check OK
                {
                    // The new node's text is the group name. Later handlers look up the group's
                    // table by this text, so the two must match.
                    TreeNode treeNode = treeView1.Nodes[2];
                    string szNewGrp = szTitle;
                    DataTable tbl;
                    TreeNode newNode;
                    treeView1.BeginUpdate();
                    newNode = new TreeNode(szNewGrp);
                    newNode.ImageIndex = 28;
                    newNode.SelectedImageIndex = 29;
                    treeNode.Nodes.Add(newNode);
                    treeNode.Expand();
                    treeView1.EndUpdate();
                    //---------- create one new table  ----------
                    tbl = new DataTable(szTitle);
                    tbl.Columns.Add(new DataColumn("AdamType"));
                    tbl.Columns.Add(new DataColumn("Title"));
                    tbl.Columns.Add(new DataColumn("ModuleType"));
                    tbl.Columns.Add(new DataColumn("IP"));
                    tbl.Columns.Add(new DataColumn("Timeout0"));
                    tbl.Columns.Add(new DataColumn("Timeout1"));
                    tbl.Columns.Add(new DataColumn("Timeout2"));
                    tbl.Columns.Add(new DataColumn("Timeout3"));
                    tbl.Columns.Add(new DataColumn("Password"));
                    tbl.Columns.Add(new DataColumn("ComPort"));
                    tbl.Columns.Add(new DataColumn("Address"));
                    tbl.Columns.Add(new DataColumn("Baudrate"));
                    tbl.Columns.Add(new DataColumn("Parity"));
                    tbl.Columns.Add(new DataColumn("Databits"));
                    tbl.Columns.Add(new DataColumn("Stopbits"));
                    tbl.Columns.Add(new DataColumn("Protocol"));
                    tbl.Columns.Add(new DataColumn("Buffer"));
                    tbl.Columns.Add(new DataColumn("AccountType"));
                    tbl.Columns.Add(new DataColumn("Subnet"));
                    tbl.Columns.Add(new DataColumn("Gateway"));
                    tbl.Columns.Add(new DataColumn("MAC"));
                    tbl.Columns.Add(new DataColumn("ModuleStatus"));
                    tbl.Columns.Add(new DataColumn("FWVer"));
                    tbl.Columns.Add(new DataColumn("DeviceName"));
                    tbl.Columns.Add(new DataColumn("DeviceDesc"));
                    tbl.Columns.Add(new DataColumn("PortNumber"));
                    dsUserDfd.Tables.Add(tbl);
                    // Marks the data set as modified; the new table counts as a change even though
                    // it has no rows yet.
                    m_bDataSetChanged = true;
                    break;
                }
                if (bExist == true)     // find the same name
                {
                    MessageBox.Show("The same group name has been used", "Information",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            frmNewGrp = null;
        }

        /// <summary>
        /// After a Yes answer, empties all groups by replacing dsUserDfd with a new DataSet named
        /// m_DataSetTitle and clearing root node 2's children. If dsUserDfd is null, it is left
        /// null.
        /// </summary>
        private void DeleteAllGroups()
        {
            DialogResult box;

            box = MessageBox.Show(this, "Delete all group?", "Delete message", MessageBoxButtons.YesNo);
            if (box == DialogResult.Yes)
            {
                if (dsUserDfd != null)
                {
                    dsUserDfd = null;
                    dsUserDfd = new DataSet(m_DataSetTitle);
                }
                treeView1.Nodes[2].Nodes.Clear();
                // The flag is cleared rather than set, so the emptied data set is treated as
                // unchanged.
                m_bDataSetChanged = false;
            }
        }

        /// <summary>
        /// Context-menu handlers for a group node; each one only forwards to the matching group
        /// method below.
        /// </summary>
        private void addNewDeviceToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AddNewDevice();
        }

        private void modifyTheGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ModifyTheGroup();
        }

        private void deleteTheGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DeleteTheGroup();
        }

        /// <summary>
        /// Does nothing unless a group information form currently exists.
        /// </summary>
        private void diagnoseConnectionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (null != frmGroupInfo)
            {
                frmGroupInfo.DiagnoseConnection();
            }
        }

        /// <summary>
        /// Adds a device to the selected group. The selected node's text is used as the table name
        /// in dsUserDfd, so the selection must be a group node whose text matches a table. The tree
        /// node and the data row are created only when the dialog reports bAddDevice.
        /// </summary>
        private void AddNewDevice()
        {
            string strSelectionGrp = treeView1.SelectedNode.Text;
            TreeNode selNode = treeView1.SelectedNode;
            FormNewDeviceAdam frmNewDev = new FormNewDeviceAdam();
            frmNewDev.ShowDialog();
            if (frmNewDev.bAddDevice == true)
            {
                TreeNode parNode;
                TreeNode retNode = null;
                DataRow rowData;
                // Copies every setting out of the dialog before it is disposed at the end of the
                // method.
                AdamType iAdamType = frmNewDev.m_AdamType;
                string szTitle = frmNewDev.m_Title;
                string szModuleType = frmNewDev.m_ModuleType;
                string szIP = frmNewDev.m_IP;
                string szPassword = frmNewDev.m_Password;
                string szProtocol = frmNewDev.m_Protocol;
                int iTimeout0 = frmNewDev.m_Timeout0;
                int iTimeout1 = frmNewDev.m_Timeout1;
                int iTimeout2 = frmNewDev.m_Timeout2;
                int iTimeout3 = frmNewDev.m_Timeout3;
                int iComPort = frmNewDev.m_ComPort;
                int iAddress = frmNewDev.m_Address;
                int iAccountType = frmNewDev.m_AccountType;
                Baudrate eBaudrate = frmNewDev.m_Baudrate;
                Parity eParity = frmNewDev.m_Parity;
                Databits eDatabits = frmNewDev.m_Databits;
                Stopbits eStopbits = frmNewDev.m_Stopbits;

                parNode = treeView1.SelectedNode;
                treeView1.BeginUpdate();
                // Serial-style types are labelled "COM<port>-[title]" and given an icon pair
                // chosen by protocol. For example, ADAM4000TCP on port 3, titled "Tank", with
                // protocol "MODBUS" gives "COM3-[Tank]" with images 15 and 16. Any protocol other
                // than MODBUS or ADVANTECH-CS falls to the last pair.
                if (((int)iAdamType) == (int)AdamType.ADAM4000TCP)
                {
                    retNode = new TreeNode("COM" + iComPort.ToString() + "-[" + szTitle + "]");
                    if (szProtocol == "MODBUS")
                    {
                        retNode.ImageIndex = 15;
                        retNode.SelectedImageIndex = 16;
                    }
                    else if (szProtocol == "ADVANTECH-CS")
                    {
                        retNode.ImageIndex = 13;
                        retNode.SelectedImageIndex = 14;
                    }
                    else
                    {
                        retNode.ImageIndex = 11;
                        retNode.SelectedImageIndex = 12;
                    }
                }
                else if ((int)iAdamType == (int)AdamType.ADAM5000TCP)
                {
                    retNode = new TreeNode("COM" + iComPort.ToString() + "-[" + szTitle + "]");
                    if (szProtocol == "MODBUS")
                    {
                        retNode.ImageIndex = 21;
                        retNode.SelectedImageIndex = 22;
                    }
                    else if (szProtocol == "ADVANTECH-CS")
                    {
                        retNode.ImageIndex = 19;
                        retNode.SelectedImageIndex = 20;
                    }
                    else
                    {
                        retNode.ImageIndex = 17;
                        retNode.SelectedImageIndex = 18;
                    }
                }
                else if ((int)iAdamType == (int)AdamType.ADAM6000TCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 53;
                    retNode.SelectedImageIndex = 53;
                }
                else if ((int)iAdamType == (int)AdamType.ADAM15000TCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 52;
                    retNode.SelectedImageIndex = 52;
                }
                else if ((int)iAdamType == (int)AdamType.APAXTCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 54;
                    retNode.SelectedImageIndex = 54;
                }
                else if ((int)iAdamType == (int)AdamType.LDSTCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 57;
                    retNode.SelectedImageIndex = 57;
                }
                else if ((int)iAdamType == (int)AdamType.RFIDTCP || (int)iAdamType == 34000)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 58;
                    retNode.SelectedImageIndex = 58;
                }
                else if ((int)iAdamType == (int)AdamType.RTU7000TCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 59;
                    retNode.SelectedImageIndex = 59;
                }
                else if ((int)iAdamType == (int)AdamType.ADAM6300TCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 53;
                    retNode.SelectedImageIndex = 53;
                }
                else if ((int)iAdamType == (int)AdamType.MCMTCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 61;
                    retNode.SelectedImageIndex = 61;
                }
                else if ((int)iAdamType == (int)AdamType.AMAXTCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 62;
                    retNode.SelectedImageIndex = 62;
                }
                else if ((int)iAdamType == (int)AdamType.OPCUATCP)
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 74;
                    retNode.SelectedImageIndex = 51;
                }
                else if ((int)iAdamType == (int)AdamType.ADVANTECH_WSN_COMM_NODE)
                {
                    if (szModuleType == "ADAM-518E")
                    {
                        retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                        retNode.ImageIndex = 88;
                        retNode.SelectedImageIndex = 89;
                    }
                    else if (szModuleType == "ADAM-518")
                    {
                        retNode = new TreeNode("COM" + iComPort.ToString() + "-[" + szTitle + "]");
                        if (szProtocol == "MODBUS")
                        {
                            retNode.ImageIndex = 86;
                            retNode.SelectedImageIndex = 87;
                        }
                        else if (szProtocol == "ADVANTECH-CS")
                        {
                            retNode.ImageIndex = 84;
                            retNode.SelectedImageIndex = 85;
                        }
                        else
                        {
                            retNode.ImageIndex = 82;
                            retNode.SelectedImageIndex = 83;
                        }
                    }
                }
                else
                {
                    retNode = new TreeNode(szIP + "-[" + szTitle + "]");
                    retNode.ImageIndex = 50;
                    retNode.SelectedImageIndex = 51;
                }
                parNode.Nodes.Add(retNode);
                parNode.Expand();
                treeView1.EndUpdate();

                // Fills columns 0 to 17 by position, in the order AddNewGroup created them, with
                // every value stored as a string. Enums are stored through ToString, and Buffer
                // always gets the fixed text "BUFFnull". Columns 18 to 25 (Subnet through
                // PortNumber) are not assigned here.
                rowData = dsUserDfd.Tables[strSelectionGrp].NewRow();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[0]] = iAdamType.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[1]] = szTitle.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[2]] = szModuleType.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[3]] = szIP.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[4]] = iTimeout0.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[5]] = iTimeout1.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[6]] = iTimeout2.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[7]] = iTimeout3.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[8]] = szPassword.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[9]] = iComPort.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[10]] = iAddress.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[11]] = eBaudrate.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[12]] = eParity.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[13]] = eDatabits.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[14]] = eStopbits.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[15]] = szProtocol.ToString();
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[16]] = "BUFFnull";
                rowData[dsUserDfd.Tables[strSelectionGrp].Columns[17]] = iAccountType.ToString();
                dsUserDfd.Tables[strSelectionGrp].Rows.Add(rowData);
                m_bDataSetChanged = true;
                // Clearing the selection and then setting the same group node again makes the tree
                // treat it as a fresh selection, so selection handlers run again after the new
                // device is added.
                treeView1.SelectedNode = null;
                treeView1.SelectedNode = selNode;
            }
            // The dialog is disposed whether or not a device was added.
            frmNewDev.Dispose();
            frmNewDev = null;
        }

        /// <summary>
        /// Renames the selected group, reopening the dialog until the user cancels or the outcome
        /// is settled. An empty name reopens the dialog. An unused name renames both the table and
        /// the node. Keeping the current name exits with no change. A name used by another group
        /// shows a message and reopens the dialog.
        /// </summary>
        private void ModifyTheGroup()
        {
            string szNewName = "";
            string szModGroupName = treeView1.SelectedNode.Text;
            FormNewGroup frmNewGrp = new FormNewGroup(szModGroupName, true);

            while (true)
            {
                if (frmNewGrp.ShowDialog() != DialogResult.OK)
                {
                    break;
                }
                szNewName = frmNewGrp.szTitle;
                // The null check comes before the empty-name check, so an empty name only reaches
                // the continue when no table is named "".
                if (dsUserDfd.Tables[szNewName] == null)     // New name is not used
                {
                    if (szNewName == "")
                    {
                        continue;
                    }
                    // The table and the node are renamed together so that lookups by node text
                    // keep finding this table.
                    dsUserDfd.Tables[szModGroupName].TableName = szNewName;
                    treeView1.SelectedNode.Text = szNewName;
                    m_bDataSetChanged = true;
                    break;
                }
                //--- New name is used ---
                if (szNewName == szModGroupName)
                {
                    break;
                }
                System.Windows.Forms.MessageBox.Show("The modified group name is used!\n You have to change another one.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// After a Yes answer, deletes the selected group's table and node. The next selection is
        /// the previous sibling, else the next sibling, else the parent.
        /// </summary>
        private void DeleteTheGroup()
        {
            DialogResult box;

            box = MessageBox.Show("Delete the group '" + treeView1.SelectedNode.Text + "'?", "Delete Group", MessageBoxButtons.YesNo);
            if (box == DialogResult.Yes)
            {
                TreeNode newSelNode;
                TreeNode delNode;
                delNode = treeView1.SelectedNode;
                // The replacement node is chosen before Remove, because the sibling links of a
                // removed node no longer point into the tree.
                if (treeView1.SelectedNode.PrevNode != null)
                {
                    newSelNode = treeView1.SelectedNode.PrevNode;
                }
                else if (treeView1.SelectedNode.NextNode != null)
                {
                    newSelNode = treeView1.SelectedNode.NextNode;
                }
                else
                {
                    newSelNode = treeView1.SelectedNode.Parent;
                }
                // The table is found by the node's text, which AddNewGroup and ModifyTheGroup keep
                // equal to the table name.
                dsUserDfd.Tables.Remove(dsUserDfd.Tables[delNode.Text]);
                treeView1.BeginUpdate();
                delNode.Remove();
                treeView1.SelectedNode = newSelNode;
                treeView1.EndUpdate();
                m_bDataSetChanged = true;
            }
        }

        /// <summary>
        /// Menu handlers that only forward to the search, group-configuration and add-devices
        /// methods.
        /// </summary>
        private void searchDeviceToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SearchFunction();
        }

        private void groupConfigurationToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GroupConfiguration();
        }

        private void addDevicesToGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AddDevicesToGroup();
        }

        /// <summary>
        /// Removes a COM port node using the same previous/next/parent choice of new selection as
        /// DeleteTheGroup. Only the tree changes here; dsUserDfd and m_bDataSetChanged are left
        /// alone.
        /// </summary>
        private void deleteTheCOMPortToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DialogResult box;
            box = MessageBox.Show("Delete the '" + treeView1.SelectedNode.Text + "'?", "Delete COM port", MessageBoxButtons.YesNo);
            if (box == DialogResult.Yes)
            {
                TreeNode delNode = treeView1.SelectedNode;
                TreeNode newSelNode;
                if (treeView1.SelectedNode.PrevNode != null)
                {
                    newSelNode = treeView1.SelectedNode.PrevNode;
                }
                else if (treeView1.SelectedNode.NextNode != null)
                {
                    newSelNode = treeView1.SelectedNode.NextNode;
                }
                else
                {
                    newSelNode = treeView1.SelectedNode.Parent;
                }
                treeView1.BeginUpdate();
                delNode.Remove();
                treeView1.SelectedNode = newSelNode;
                treeView1.EndUpdate();
            }
        }

        /// <summary>
        /// Opens a group configuration dialog chosen by the selected node's ImageIndex. Indexes 1
        /// and 7 (Ethernet or adapter) return early, as does 5 (a COM port). Index 54 returns early
        /// only when the password check passes. Indexes 78 and 79 show their dialog and fall
        /// through. Any other index takes the WSN branch at the end.
        /// </summary>
        private void GroupConfiguration()
        {
            if (treeView1.SelectedNode.ImageIndex == 1 || treeView1.SelectedNode.ImageIndex == 7)     // is the Ethernet node(1) or an adapter(7)
            {
                // m_adamList is passed by reference, so the dialog and the ReSearch callback can
                // work on the form's list.
                FormGroupConfig frmGpConfig = new FormGroupConfig(ref m_adamList, m_tlsServer);
                frmGpConfig.ReSearch += new FormGroupConfig.EventHandler_ReSearch(CallBack_GroupConfig_ReSearch);
                frmGpConfig.ShowDialog();
                frmGpConfig.Dispose();
                return;
            }

            if (treeView1.SelectedNode.ImageIndex == 54)     // is APAX-5070-[ ]
            {
                int iIndex = 0;
                AdamInformation retAdamInfo = null;
                string szIP = "";
                // The node's Tag holds an index into m_adamList. The IP is built from the entry's
                // four address elements, joined with dots.
                iIndex = Convert.ToInt32(treeView1.SelectedNode.Tag);
                retAdamInfo = (AdamInformation)m_adamList[iIndex];
                szIP = String.Format("{0}.{1}.{2}.{3}", retAdamInfo.IP[0], retAdamInfo.IP[1], retAdamInfo.IP[2], retAdamInfo.IP[3]);
                // The APAX dialog opens only after the password check passes; otherwise the method
                // ends without showing anything.
                if (UtPasswordUtility.Tool_VerifyPassword(AdamType.APAXTCP, szIP, ref retAdamInfo, m_szSuperPwd) == true)
                {
                    FormApaxGroupConfig frmApaxGroupConfig = new FormApaxGroupConfig(frmApax5070.ModuleIpAddrInfo, frmApax5070.ModuleSlotInfo);
                    frmApaxGroupConfig.ShowDialog();
                    frmApaxGroupConfig.Dispose();
                    return;
                }
            }
            else if (treeView1.SelectedNode.ImageIndex == 78)     // is CLOUD-[ ]
            {
                FormCloudGroupConfig frmGpConfig = new FormCloudGroupConfig(ref m_adamCloudList, false);
                frmGpConfig.ReSearch += new FormCloudGroupConfig.EventHandler_ReSearch(CallBack_CloudGroupConfig_ReSearch);

                // The presenter shows the cloud dialog and is disposed when the using block ends.
                // The dialog's fonts are rescaled only in display mode 2 with a scale other than
                // 1.
                using (CloudGroupConfigPst pst = new CloudGroupConfigPst(frmGpConfig, false, null))
                {
                    if (m_DisplayMode == (DisplayMode)2 && m_Scaling != 1f)
                    {
                        UtClass.ResizeFont(frmGpConfig.Controls, m_Scaling);
                    }

                    pst.ShowDialog();
                }
            }
            else if (treeView1.SelectedNode.ImageIndex == 79)     // is EdgeHub device
            {
                // Uses the same dialog type as the cloud branch, but with the EdgeHub device list
                // and the flag set to true. It also subscribes the logout callback and hands
                // m_edgeHubLib to the presenter.
                FormCloudGroupConfig frmGpConfig = new FormCloudGroupConfig(ref m_edgeHubDeviceInfoList, true);
                frmGpConfig.ReSearch += new FormCloudGroupConfig.EventHandler_ReSearch(CallBack_EdgeHubGroupConfig_ReSearch);
                frmGpConfig.SwithToLogoutState += new FormCloudGroupConfig.EventHandler_SwithToLogoutState(CallBack_EdgeHubSwitchToLogoutState);

                using (CloudGroupConfigPst pst = new CloudGroupConfigPst(frmGpConfig, true, m_edgeHubLib))
                {
                    if (m_DisplayMode == (DisplayMode)2 && m_Scaling != 1f)
                    {
                        UtClass.ResizeFont(frmGpConfig.Controls, m_Scaling);
                    }

                    pst.ShowDialog();
                }
            }
            else if (treeView1.SelectedNode.ImageIndex == 5)     // is COMx
            {
                // The RS485 dialog gets the selected COM node and m_adamCom by reference, and the
                // using block disposes it.
                using (Advantech.AdamForm.FormGroupConfigRS485.FormGroupConfigRS485 frmGroupConfigRS485 = new Advantech.AdamForm.FormGroupConfigRS485.FormGroupConfigRS485(treeView1.SelectedNode, ref m_adamCom, 0))
                {
                    frmGroupConfigRS485.ShowDialog();
                }
                return;
            }
            else
            {
                FormWsnGroupConfig frmAdamCoGrpCfg;
                bool bModuleID;
                // The node text must contain '(', or str[1] does not exist. bModuleID is true when
                // the character right after the first '(' is '*'. For example, "X(*2)" splits into
                // "X" and "*2)", giving true.
                string[] str = treeView1.SelectedNode.Text.Split('(');


                bModuleID = string.Compare(str[1].Substring(0, 1), "*") == 0 ? true : false;

                // A wait form runs on its own thread while the FormWsnGroupConfig constructor
                // gathers module information. Its stop flag is set before the dialog is shown, so
                // the wait form is not left up during ShowDialog.
                ThreadFormWait WaitForm = new ThreadFormWait("Waiting", "Waiting refresh information of all modules.", 0, true);     //don't use progress bar
                Thread ThreadWait = new Thread(WaitForm.InvockFormWait);
                ThreadWait.Start();

                // The selected node's Tag must be a boxed int for this cast.
                frmAdamCoGrpCfg = new FormWsnGroupConfig(ref m_adamCom, ref treeView1, ref CoorList,
                    (int)treeView1.SelectedNode.Tag, bModuleID);

                WaitForm.SetStopFlag(true);
                frmAdamCoGrpCfg.ShowDialog();
                frmAdamCoGrpCfg.Dispose();
            }
        }

        #region EdgeHub
        /// <summary>
        /// Appends one MqttDeviceInfo to m_edgeHubDeviceInfoList for each EdgeHub device that has a
        /// credential; entries already in the list are not cleared here. It returns false, after
        /// showing a message, when not logged in, when the device list request fails, when the list
        /// is empty, or when any credential batch fails.
        /// </summary>
        private bool RefreshEdgeHubDeviceInfoList()
        {
            if (!m_edgeHubLib.IsLogin)
            {
                MessageBox.Show("EdgeHub not logged in!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!m_edgeHubLib.HttpGetDeviceList(0))
            {
                // An expired token logs the library out, so the user has to log in again before
                // the next attempt.
                if (m_edgeHubLib.IsTokenExpired())
                {
                    m_edgeHubLib.Logout();
                    MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Failed to get device list from EdgeHub!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            List<AdvDevice> deviceList;
            m_edgeHubLib.GetDeviceList(out deviceList);

            if (deviceList == null || deviceList.Count == 0)
            {
                MessageBox.Show("No device found in EdgeHub!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // get device credential info
            int remainingCount = deviceList.Count;
            int getCnt = 0;
            List<EdgeHubCredential> edgeHubCredential = new List<EdgeHubCredential>();
            List<EdgeHubCredential> credential = null;
            do
            {
                // RESTful API cannot get more than 100 at once, so, we set 100 for one time.
                getCnt = remainingCount >= 100 ? 100 : remainingCount;
                int[] getDevList = new int[getCnt];
                for (int i = 0; i < getCnt; i++)
                {
                    getDevList[i] = deviceList[deviceList.Count - remainingCount + i].Devid;
                }

                if (!m_edgeHubLib.HttpGetDeviceCredentialList(getDevList))
                {
                    break;
                }

                m_edgeHubLib.GetDeviceCredentialList(out credential);
                // A batch counts only if it returns exactly one credential per requested id.
                // Otherwise the loop stops with remainingCount above zero, which the check below
                // reports as a failure.
                if (null == credential || credential.Count != getCnt)
                {
                    break;
                }

                edgeHubCredential.AddRange(credential);
                remainingCount -= getCnt;
            }
            while (0 < remainingCount);

            if (0 < remainingCount)
            {
                MessageBox.Show("Failed to get device credential list from EdgeHub!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            int total = deviceList.Count;
            // Matches credentials to devices by device id with a linear search, because batch
            // results are not indexed by position. Devices with no matching credential are
            // skipped, not reported.
            for (int i = 0; i < total; i++)
            {
                // get the credential of the device
                EdgeHubCredential oneCredential = null;
                foreach (EdgeHubCredential oneItem in edgeHubCredential)
                {
                    if (oneItem.DevId == deviceList[i].Devid)
                    {
                        oneCredential = oneItem;
                        break;
                    }
                }

                if (null == oneCredential)
                {
                    continue;
                }

                MqttDeviceInfo info;
                info = new MqttDeviceInfo();
                info.UserDefinedName = deviceList[i].Name;
                info.DeviceName = deviceList[i].Type;
                info.MacId = deviceList[i].Mac;
                info.EdgeHubDeviceId = deviceList[i].Devid;
                info.IpAddress = deviceList[i].ipAddr;
                // Any Active value above zero counts as connected, so pending (2) is shown as
                // connected, the same as active.
                info.Connected = 0 < deviceList[i].Active;              // 0=inactive, 1=active, 2=pending
                info.MqttClientConf = EdgeHubHelpFunc.GetEdgeHubMqttClientConfig(oneCredential);
                // The profile id is set to the device type string, the same value stored in
                // DeviceName.
                info.Profile = new JsonProfile();
                info.Profile.Id = deviceList[i].Type;
                this.m_edgeHubDeviceInfoList.Add(info);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Works only on a selected node that has children. A FullPath starting with "Serial" at
        /// level 1 opens the dialog for that port's comSet entry. A path starting with the Ethernet
        /// root name at level 1 opens it with the timeout and m_adamList. Any other node does
        /// nothing.
        /// </summary>
        private void AddDevicesToGroup()
        {
            if (treeView1.SelectedNode.Nodes.Count > 0)
            {
                if (((treeView1.SelectedNode.FullPath.IndexOf("Serial") == 0) && (treeView1.SelectedNode.Level == 1)))
                {
                    // The COM node's Tag is its port number, set when refreshing subnodes, and it
                    // also indexes comSet.
                    int SerialIndex = Convert.ToInt32(treeView1.SelectedNode.Tag);
                    FormAddDevicesToGroup frmAddDevToGroup = new FormAddDevicesToGroup(ref treeView1, ref dsUserDfd, ref comSet[SerialIndex]);
                    frmAddDevToGroup.ShowDialog();
                    frmAddDevToGroup.Dispose();
                }
                else if (((treeView1.SelectedNode.FullPath.IndexOf(EthernetTreeNodeName) == 0) && (treeView1.SelectedNode.Level == 1)))
                {
                    FormAddDevicesToGroup frmAddDevToGroup = new FormAddDevicesToGroup(ref treeView1, ref dsUserDfd, ref m_iTimeout, ref m_adamList);
                    frmAddDevToGroup.ShowDialog();
                    frmAddDevToGroup.Dispose();
                }
            }
        }

        /// <summary>
        /// More menu entries that forward to the same search and group-configuration methods as the
        /// handlers above.
        /// </summary>
        private void searchDeviceToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            SearchFunction();
        }

        private void groupConfigurationToolStripMenuItem_Click_1(object sender, System.EventArgs e)
        {
            GroupConfiguration();
        }

        private void groupConfigurationToolStripMenuItem2_Click(object sender, System.EventArgs e)
        {
            GroupConfiguration();
        }

        /// <summary>
        /// Rebuilds the children of the selected root under a wait cursor. For COM roots (images 0,
        /// 3, 4) it probes ports. For the Ethernet root (1) it lists local adapters. For a
        /// logged-in EdgeHub node (79) it reloads the first organisation.
        /// </summary>
        private void refreshSubnodesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            int i;
            int iSize;
            //	---------------- Refreash subnodes ----------------
            ComPort ePort = null;
            TreeNode tNode = null;
            TreeNode parNode;
            this.Cursor = Cursors.WaitCursor;
            if ((treeView1.SelectedNode.ImageIndex == 0) || (treeView1.SelectedNode.ImageIndex == 3) || (treeView1.SelectedNode.ImageIndex == 4))     // COM ports 
            {
                if (treeView1.SelectedNode.ImageIndex == 0)
                {
                    tNode = treeView1.Nodes[(int)MainNodeID.Serial];
                }
                else if (treeView1.SelectedNode.ImageIndex == 3)
                {
                    tNode = treeView1.Nodes[(int)MainNodeID.Moxa];
                }
                else
                {
                    tNode = treeView1.Nodes[(int)MainNodeID.Virtual];
                }
                // Every COM root type probes the same ports 1 to 255. comSet is replaced with 256
                // fresh entries, which drops any earlier settings for every port, and entry 0 is
                // created but never probed.
                tNode.Nodes.Clear();
                if (comSet != null)
                {
                    comSet = null;
                }
                comSet = new ComSetting[256];

                for (i = 0; i < 256; i++)
                {
                    comSet[i] = new ComSetting();
                    if (i > 0)
                    {
                        ePort = new ComPort(i);
                        // A port counts as present if it opens, or if opening fails with Win32
                        // error 5 (access denied), which is taken to mean it exists but is held
                        // elsewhere. Each listed node's Tag is the port number, which indexes
                        // comSet.
                        if (ePort.OpenComPort() || (Marshal.GetLastWin32Error() == 5))    // Check for port present
                        {
                            ePort.CloseComPort();
                            ePort = null;
                            parNode = new TreeNode("COM" + i.ToString());
                            parNode.Tag = i;
                            parNode.ImageIndex = 5;
                            parNode.SelectedImageIndex = 6;
                            tNode.Nodes.Add(parNode);
                        }
                    }
                }
            }
            else if (treeView1.SelectedNode.ImageIndex == 1)     // Ethernet nodes
            {
                // Finds the Ethernet root by its key and returns if there is none. Otherwise
                // m_adamList is replaced with a new empty list before the adapters are listed.
                if (treeView1.Nodes.ContainsKey(Advantech.AdamForm.MainNodeID.EthernetNode.ToString()))
                {
                    tNode = treeView1.Nodes[Advantech.AdamForm.MainNodeID.EthernetNode.ToString()];
                }
                if (tNode == null)
                {
                    return;
                }
                m_adamList = new ArrayList();
                tNode.Nodes.Clear();
                m_szAdapters = "";
                string[] szAdapterAry;
                if (AdamSocket.GetLocalNetwork(out szAdapterAry))
                {
                    if (szAdapterAry != null)
                    {
                        iSize = szAdapterAry.Length;
                        // m_szAdapters joins adapter names with ";  ": adapters "A" and "B" give
                        // "A;  B". Each adapter gets a node with icons 7/8.
                        for (i = 0; i < iSize; i++)
                        {
                            if (i > 0)
                            {
                                m_szAdapters += ";  ";
                            }
                            m_szAdapters += szAdapterAry[i];

                            parNode = new TreeNode(szAdapterAry[i]);
                            parNode.ImageIndex = 7;
                            parNode.SelectedImageIndex = 8;
                            tNode.Nodes.Add(parNode);

                        }
                    }
                    // The "Others" node is added only when reading the local network succeeds,
                    // even if it found no adapters.
                    parNode = new TreeNode("Others");
                    parNode.ImageIndex = 9;
                    parNode.SelectedImageIndex = 10;
                    tNode.Nodes.Add(parNode);
                }

            }
            else if ((treeView1.SelectedNode.ImageIndex == 79) && (null != m_edgeHubLib) && (m_edgeHubLib.IsLogin))     // EdgeHub
            {
                List<string> orgList;
                m_edgeHubLib.GetOrgList(out orgList);
                if (orgList.Count > 0)
                {
                    CallBack_EdgeHubDeviceTreeNodeChanged(orgList[0], true);
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The COM node dialog gets treeView1 by reference.
        /// </summary>
        private void addCOMPortsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormNewComNode frmNewComNode = new FormNewComNode(ref treeView1);
            frmNewComNode.ShowDialog();
            frmNewComNode.Dispose();
        }

        /// <summary>
        /// Runs only when a coordinator form exists. The selected node's parent Tag must be a boxed
        /// int. The wait form runs on its own thread while the auto-config form is built, and is
        /// told to stop before that form is shown. frmAutoConfigSlaveId is kept in a field and is
        /// not disposed here.
        /// </summary>
        private void autoConfigDeviceSlaveIDToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (null != frmAdamCoordinator)
            {
                ThreadFormWait waitForm = new ThreadFormWait("Waiting", "Waiting refresh information of all modules.", 0, true);     //don't use progress bar
                Thread threadWait = new Thread(waitForm.InvockFormWait);
                threadWait.Start();


                frmAutoConfigSlaveId = new FormAutoConfigSlaveId(ref treeView1, (int)treeView1.SelectedNode.Parent.Tag,
                    m_iCoordinatorSlaveId_Auto, ref m_adamCom);

                waitForm.SetStopFlag(true);
                frmAutoConfigSlaveId.ShowDialog();
            }
        }
        #endregion
    }
}
