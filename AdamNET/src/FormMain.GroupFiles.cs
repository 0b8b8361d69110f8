/*
 * Part of the main window that handles its frameless title bar, the enabling of toolbar buttons
 * and menu items for the selected tree node, and the hosting of one child form at a time in the
 * content panel. It also loads and saves the favorite-group tree and the list of COM ports. Both
 * are kept as XML files in a Data folder next to the executable. OpenFileInitial rebuilds the
 * groups under the third root node and then calls OpenFileInitial_COM, which adds COM nodes and
 * sorts them with RefreshCOMnode. SaveFileInitial writes both files back in the same order and
 * format. Favorite groups can also be opened or saved through a file dialog, whose starting folder
 * is remembered in the current user's registry.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Text;
using Advantech.RFID;
using Advantech.AdamForm;
using Advantech.Common;
using Advantech.Adam;
using Advantech.Wise;
using Advantech.WsnForm;
using Advantech.OpcUa;
using Advantech.IOUserCtl;

namespace AdamNET
{
	/// <summary>
	/// Summary description for FormMain.
	/// </summary>
	public partial class FormMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Toggles between maximized and normal size. MaximumSize is first set to the working area
        /// of the screen that currently shows the window, so a maximized window fills that screen
        /// without covering its taskbar. Setting it on every click keeps the limit correct after
        /// the window has been moved to another monitor.
        /// </summary>
        private void btnWndMax_Click(object sender, EventArgs e)
        {
            this.MaximumSize = Screen.FromHandle(this.Handle).WorkingArea.Size;
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else
            {
                this.WindowState = FormWindowState.Maximized;
            }
        }

        private void btnWndClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Makes the custom header panel act as a title bar for dragging. Only the left button
        /// counts. Mouse capture is released before the message is sent to the form's own handle,
        /// so Windows treats the press as a press on the window frame rather than on the panel.
        /// </summary>
        private void panelHeader_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, 2, 0);
            }
        }

        /// <summary>
        /// Adds fixed style bits to both the window class style and the window style each time
        /// Windows Forms builds the window's creation parameters, on top of the base class values.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams parms = base.CreateParams;
                parms.ClassStyle |= 0x00020000;
                parms.Style |= 0x00020000;
                return parms;
            }
        }

        /// <summary>
        /// Recomputes which toolbar buttons and menu items are enabled from the selected node's
        /// image index, tree level and full path. Each section below sets its items independently,
        /// and most branches set both the toolbar button and the matching menu item. Callers must
        /// pass a non-null node. Several checks read tNode.Parent or tNode.Parent.Parent, so those
        /// checks assume the node sits at the expected depth whenever its image index matches.
        /// </summary>
        private void RefreshMenuAndToolbar(TreeNode tNode)
        {
            // Group configuration
            if (tNode.ImageIndex == 1)
            {
                toolBarButtonGroupConfig.Enabled = m_adamList.Count > 0;
                groupConfigurationToolStripMenuItem1.Enabled = m_adamList.Count > 0;
            }
            else if (tNode.ImageIndex == 41)
            {
                toolBarButtonGroupConfig.Enabled = CoorList.Count > 0;
                groupConfigurationToolStripMenuItem1.Enabled = CoorList.Count > 0;
            }
            else if (tNode.ImageIndex == 54)
            {
                // Image 54 is the image that OpenFileInitial gives to APAX-5070 entries. At level
                // 2 under a root whose image is 2, group configuration stays off. Elsewhere it
                // depends on frmApax5070 already holding slot information.
                if (tNode.Level == 2 && tNode.Parent.Parent.ImageIndex == 2)
                {
                    toolBarButtonGroupConfig.Enabled = false;
                    groupConfigurationToolStripMenuItem1.Enabled = false;
                }
                else
                {
                    toolBarButtonGroupConfig.Enabled = frmApax5070 != null && frmApax5070.ModuleSlotInfo != null;
                    groupConfigurationToolStripMenuItem1.Enabled = frmApax5070 != null && frmApax5070.ModuleSlotInfo != null;
                }
            }
            else
            {
                toolBarButtonGroupConfig.Enabled = false;
                groupConfigurationToolStripMenuItem1.Enabled = false;
            }

            // Search device
            if (tNode.ImageIndex == 1 || tNode.ImageIndex == 7 ||
                (tNode.ImageIndex == 5 && tNode.Parent.ImageIndex != 3 && m_adamCom != null))
            {
                toolBarButtonSearch.Enabled = true;
                searchDeviceToolStripMenuItem2.Enabled = true;
            }
            else if ((tNode.Level == 0 || tNode.Level == 1) && tNode.FullPath.IndexOf("RFID") == 0)
            {
                toolBarButtonSearch.Enabled = true;
                toolBarButtonTerminal.Enabled = false;
            }
            else
            {
                toolBarButtonSearch.Enabled = false;
                searchDeviceToolStripMenuItem2.Enabled = false;
            }

            // Add devices to group
            if ((tNode.ImageIndex == 5 && tNode.Parent.ImageIndex != 3 && tNode.Parent.ImageIndex != 4) ||
                tNode.ImageIndex == 7)
            {
                // Adding devices to a group requires at least one child device under the node and
                // no customized settings loaded.
                if (tNode.Nodes.Count > 0 && m_customizedSettings == null)
                {
                    toolBarButtonAddDvzToGroup.Enabled = true;
                    addDevicesToGroupToolStripMenuItem1.Enabled = true;
                }
                else
                {
                    toolBarButtonAddDvzToGroup.Enabled = false;
                    addDevicesToGroupToolStripMenuItem1.Enabled = false;
                }
            }
            else
            {
                toolBarButtonAddDvzToGroup.Enabled = false;
                addDevicesToGroupToolStripMenuItem1.Enabled = false;
            }

            // Terminal
            if (tNode.ImageIndex == 1 ||
                (tNode.ImageIndex == 5 && tNode.Parent.ImageIndex != 3) ||
                tNode.ImageIndex == 7 ||
                (tNode.ImageIndex == 2 && tNode.FullPath.IndexOf("RFID\\Reader") == 0))
            {
                // RFID reader paths match the outer condition, but this check leaves their
                // terminal button and menu item unchanged instead of enabling them.
                if (tNode.FullPath.IndexOf("RFID") != 0)
                {
                    toolBarButtonTerminal.Enabled = true;
                    terminalForCommandTestingToolStripMenuItem.Enabled = true;
                }
            }
            else
            {
                toolBarButtonTerminal.Enabled = false;
                terminalForCommandTestingToolStripMenuItem.Enabled = false;
            }

            // Data stream
            if ((tNode.FullPath.IndexOf(EthernetTreeNodeName) == 0 && tNode.Level == 2) ||
                (tNode.FullPath.IndexOf("Favorite") == 0 && tNode.Level == 2))
            {
                // Device nodes at level 2 under the Ethernet root or a Favorite root get
                // data-stream monitoring, except nodes with images 57 or 58.
                if (tNode.ImageIndex == 57 || tNode.ImageIndex == 58)
                {
                    toolBarButtonDataStream.Enabled = false;
                    monitorStreamEventDataToolStripMenuItem.Enabled = false;
                }
                else
                {
                    toolBarButtonDataStream.Enabled = true;
                    monitorStreamEventDataToolStripMenuItem.Enabled = true;
                }
            }
            else
            {
                toolBarButtonDataStream.Enabled = false;
                monitorStreamEventDataToolStripMenuItem.Enabled = false;
            }

            // Favorite group
            if (tNode.FullPath.IndexOf("Favorite Group") == 0)
            {
                // Level 0 is the Favorite Group root itself, which can only create groups, or
                // delete them once there are any. Level 1 is a group, which can be renamed or
                // deleted, and diagnosed if it has devices. Level 2 is a device inside a group.
                switch (tNode.Level)
                {
                    case 0:
                        favoriteGroupToolStripMenuItem.Enabled = true;
                        newToolStripMenuItem.Enabled = true;
                        modifyToolStripMenuItem.Enabled = false;
                        deleteToolStripMenuItem.Enabled = tNode.Nodes.Count > 0;
                        deviceSortUpToolStripMenuItem.Enabled = false;
                        deviceSortDownToolStripMenuItem.Enabled = false;
                        diagnoseToolStripMenuItem1.Enabled = false;
                        break;
                    case 1:
                        favoriteGroupToolStripMenuItem.Enabled = true;
                        newToolStripMenuItem.Enabled = true;
                        modifyToolStripMenuItem.Enabled = true;
                        deleteToolStripMenuItem.Enabled = true;
                        deviceSortUpToolStripMenuItem.Enabled = false;
                        deviceSortDownToolStripMenuItem.Enabled = false;
                        diagnoseToolStripMenuItem1.Enabled = tNode.Nodes.Count > 0;
                        break;
                    case 2:
                        favoriteGroupToolStripMenuItem.Enabled = true;
                        newToolStripMenuItem.Enabled = false;
                        modifyToolStripMenuItem.Enabled = true;
                        deleteToolStripMenuItem.Enabled = true;
                        // Sort up is disabled for the first device and sort down for the last. For
                        // example, with three devices, index 0 allows only down, index 2 only up,
                        // and index 1 both. A lone device allows neither.
                        if (tNode.Parent.Nodes.Count > 1)
                        {
                            if (tNode.Index == 0)
                            {
                                deviceSortUpToolStripMenuItem.Enabled = false;
                                deviceSortDownToolStripMenuItem.Enabled = true;
                            }
                            else if (tNode.Index == tNode.Parent.Nodes.Count - 1)
                            {
                                deviceSortUpToolStripMenuItem.Enabled = true;
                                deviceSortDownToolStripMenuItem.Enabled = false;
                            }
                            else
                            {
                                deviceSortUpToolStripMenuItem.Enabled = true;
                                deviceSortDownToolStripMenuItem.Enabled = true;
                            }
                        }
                        else
                        {
                            deviceSortUpToolStripMenuItem.Enabled = false;
                            deviceSortDownToolStripMenuItem.Enabled = false;
                        }
                        diagnoseToolStripMenuItem1.Enabled = true;
                        break;
                    default:
                        favoriteGroupToolStripMenuItem.Enabled = false;
                        break;
                }
            }
            else
            {
                favoriteGroupToolStripMenuItem.Enabled = false;
            }

            // COM ports
            if (tNode.ImageIndex == 0 || tNode.ImageIndex == 3 || tNode.ImageIndex == 4)
            {
                addCOMPortsToolStripMenuItem1.Enabled = true;
            }
            else
            {
                addCOMPortsToolStripMenuItem1.Enabled = false;
            }

            // Calibration
            allowCalibrationToolStripMenuItem.Visible = true;
            // For image 23 under a parent with image 17 or 21, the calibration item stays visible
            // only when the parent's text ends with "(*)". Images 17 and 21 are the ones
            // OpenFileInitial gives to Adam5000 entries using the ADVANTECH and MODBUS protocols.
            if (tNode.ImageIndex == 23 && (tNode.Parent.ImageIndex == 17 || tNode.Parent.ImageIndex == 21))
            {
                if (tNode.Parent.Text.Substring(tNode.Parent.Text.Length - 3) != "(*)")
                {
                    allowCalibrationToolStripMenuItem.Visible = false;
                }
            }
            else if (tNode.ImageIndex == 57 || tNode.ImageIndex == 58 || tNode.ImageIndex == 59)
            {
                allowCalibrationToolStripMenuItem.Visible = false;
            }

            // Edge hub binding
            toolStripButtonBindToEdgeHub.Enabled = false;
            // An Ethernet device node at level 2 stores its index into m_adamList in its Tag. The
            // bind-to-edge-hub button is enabled only when that device's DeviceID is on the
            // supported model list.
            if (tNode.FullPath.IndexOf(EthernetTreeNodeName) == 0 && tNode.Level == 2)
            {
                int idx = Convert.ToInt32(tNode.Tag);
                AdamInformation adamObject = (AdamInformation)m_adamList[idx];
                if (IsSupportEdgeHub(adamObject))
                {
                    toolStripButtonBindToEdgeHub.Enabled = true;
                }
            }
        }

        private bool IsSupportEdgeHub(AdamInformation adamObject)
        {
            return Advantech.Cloud.EdgeHubEntry.FormEdgeHubModuleSupportList.IsModelSupported(adamObject.DeviceID);
        }

        /// <summary>
        /// Paint handler that SetActiveForm attaches to each hosted form. It fills the form with a
        /// white-to-light-gray gradient at 110 degrees, drawing into an off-screen buffer the size
        /// of the display rectangle. The buffer is then rendered to a Graphics object newly created
        /// from the form, not to e.Graphics. The brush, the buffer and that Graphics object are all
        /// disposed before the handler returns.
        /// </summary>
        public void set_background(object sender, PaintEventArgs e)
        {
            Form frm = (Form)sender;
            BufferedGraphics bufferedGraphics = BufferedGraphicsManager.Current.Allocate(e.Graphics, frm.DisplayRectangle);
            Rectangle rec = new Rectangle(0, 0, frm.Width, frm.Height);
            LinearGradientBrush lgbrush = new LinearGradientBrush(frm.DisplayRectangle, Color.White, Color.LightGray, 110f);
            bufferedGraphics.Graphics.FillRectangle(lgbrush, rec);
            lgbrush.Dispose();
            using (Graphics frmGraphics = frm.CreateGraphics())
                bufferedGraphics.Render(frmGraphics);
            bufferedGraphics.Dispose();
        }

        #region Set Active Form

        /// <summary>
        /// Replaces the form shown in panelActive. The previous form is always closed and disposed
        /// first, and calibration is switched off. A non-null form is then embedded as a
        /// borderless, docked, non-top-level child. Passing null instead resets the status bar and
        /// drops the group data and the serial, UDP and Modbus socket connections. Any exception
        /// raised along the way is swallowed.
        /// </summary>
        private void SetActiveForm(System.Windows.Forms.Form frm)
        {
        //////////////////////////////////////	
        /// have to Close -> Dispose, Otherwise,
        /// it will flicker in end-user window
            if (m_frmActive != null)
            {
                m_frmActive.Close();
                m_frmActive.Dispose();
                m_frmActive = null;
            }
        //////////////////////////////////////

            // Disable calibration function
            this.allowCalibrationToolStripMenuItem.Checked = false;
            ClassBasicFcn.SetEnableCalibrationKey(false);
            try
            {
                if (frm != null)
                {
                    m_frmActive = frm;
                    // A form must have TopLevel set to false before it can be given a Parent
                    // control. This is why these properties are set before Parent is assigned to
                    // panelActive.
                    m_frmActive.TopLevel = false;
                    m_frmActive.FormBorderStyle = FormBorderStyle.None;

                    m_frmActive.AutoScaleMode = AutoScaleMode.None;
                    m_frmActive.AutoScroll = true;
                    m_frmActive.WindowState = FormWindowState.Normal;
                    m_frmActive.Parent = panelActive;
                    m_frmActive.Dock = DockStyle.Fill;
                    m_frmActive.SuspendLayout();
                    
                    m_frmActive.Paint += new PaintEventHandler(this.set_background);


                    // Fonts are rescaled only in the NT page layout display mode and only when the
                    // scaling factor differs from 1.0. Layout is suspended during the rescale and
                    // resumed before the form is shown.
                    if (m_DisplayMode == Advantech.AdamForm.DisplayMode.NTPageLayout &&
                        (m_Scaling != 1.0f))
                        Advantech.AdamForm.UtClass.ResizeFont(m_frmActive.Controls, m_Scaling);

                    m_frmActive.ResumeLayout();
                    m_frmActive.Show();
                }
                else
                {
                    // Clean Statusbar;
                    statusStripMain.Items[0].Text = "I/O Module";
                    statusStripMain.Items[1].BackColor = Color.White;
                    statusStripMain.Items[1].ForeColor = Color.Black;
                    statusStripMain.Items[1].Text = "";
                    statusStripMain.Items[2].Text = "";

                    if (m_adamList_Group != null)
                    {
                        m_adamList_Group.Clear();
                        m_adamList_Group = null;
                    }
                    if (m_adamObject_Group != null)
                    {
                        m_adamObject_Group = null;
                    }
                    
                    if (m_adamCom != null)
                    {
                        m_adamCom.CloseComPort();
                        m_adamCom = null;
                    }
                    if (m_adamUDP != null)
                    {
                        m_adamUDP.Disconnect();
                        m_adamUDP = null;
                    }
		            
                    if(m_adamModbusSocket != null)
                    {
                        m_adamModbusSocket.Disconnect();
                        m_adamModbusSocket = null;
                    }

                    // Pauses the UI thread for 100 ms after the connections are closed and before
                    // the method returns.
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch
            {
            }

        }   //// SetActiveForm


        #endregion Set Active Form

        #region Menu Events

        
		/// <summary>
		/// Disables and hides every item of the given menu. The item count is read once before the
		/// loop.
		/// </summary>
		void HideAllContextMenuItem(ContextMenuStrip menuStrip)
		{
			for(int i=0,j=menuStrip.Items.Count;i<j;i++)
			{
				menuStrip.Items[i].Enabled = false;
				menuStrip.Items[i].Visible = false;
			}
		}
		
		/// <summary>
		/// Rebuilds the favorite-group tree under treeView1.Nodes[2] from Data\AdvInitialGroup.xml.
		/// It does nothing when dsUserDfd is still null. When the file is missing, it stops after
		/// clearing the dataset and the tree and does not load the COM ports. Each table in the
		/// file becomes one group node, and each row becomes a device node under it. The node's
		/// text and images are chosen from the AdamType column and then from the Protocol or
		/// ModuleType column.
		/// </summary>
		private void OpenFileInitial()
		{
            if (dsUserDfd == null)
                return;

            if (dsUserDfd != null)
            {
                dsUserDfd = null;
                // A new DataSet named m_DataSetTitle is created and the old group nodes are
                // cleared, so ReadXml fills an empty dataset and the tree starts empty.
                dsUserDfd = new DataSet(m_DataSetTitle);
                
                this.treeView1.BeginUpdate();
                    this.treeView1.Nodes[2].Nodes.Clear();
                this.treeView1.EndUpdate();
            }

			string szPath = System.Windows.Forms.Application.StartupPath + "\\Data\\AdvInitialGroup.xml";
			FileInfo fiTarget = new FileInfo(szPath);
            if (fiTarget.Exists == false)
                return;

            System.Xml.XmlTextReader xtr = new XmlTextReader(new FileStream(szPath, System.IO.FileMode.Open));
            xtr.XmlResolver = null;
            dsUserDfd.ReadXml(xtr);
            xtr.Close();

            // The dataset's name after ReadXml is compared with m_DataSetTitle. Only a match is
            // turned into tree nodes; any other file is discarded with a message.
            if (dsUserDfd.DataSetName == m_DataSetTitle)
            {
                ////////////////// Clear & Add from Files///////////////////
			    this.treeView1.BeginUpdate();
                ////////////////////////
                /// Layered Tree, and read Dataset, 
                /// 
                int idx = 0;
                int idx2;
                string tableTitle, com_no, title1, typename;
                TreeNode tN;
                // The first pass creates one group node per table, with images 28 and 29, in table
                // order.
                for (idx=0; idx < dsUserDfd.Tables.Count; idx++)
                {
                    tableTitle = dsUserDfd.Tables[idx].TableName;

                    tN = new TreeNode(tableTitle);
                    tN.ImageIndex = 28;
                    tN.SelectedImageIndex = 29;
                    this.treeView1.Nodes[2].Nodes.Add(tN);
                }
                TreeNode tN2;
                int m_nGroupNo = 0;
                // The second pass walks the tables again. Because Nodes[2] was emptied earlier,
                // m_nGroupNo advances in step with idx, so table i fills the group node at
                // position i.
                for (idx=0; idx < dsUserDfd.Tables.Count; idx++)
                {
                    tableTitle = dsUserDfd.Tables[idx].TableName;

                    tN = this.treeView1.Nodes[2].Nodes[m_nGroupNo];
                    m_nGroupNo++;
                    for(idx2=0; idx2 < dsUserDfd.Tables[idx].Rows.Count; idx2++)
                    {
                        // Serial modules are labelled with their port and title. For example,
                        // ComPort "3" with Title "Line A" gives "COM3-[Line A]". Protocol MODBUS,
                        // ADVANTECH or anything else then selects one of three image pairs.
                        if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["AdamType"].ToString() == "Adam4000"))
                        {
                            com_no = dsUserDfd.Tables[idx].Rows[idx2]["ComPort"].ToString();
                            title1 = dsUserDfd.Tables[idx].Rows[idx2]["Title"].ToString();
                            tN2 = new TreeNode("COM" + com_no + "-[" + title1 + "]");
                            if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["Protocol"].ToString() == "MODBUS"))
                            {
                                tN2.ImageIndex = 15;
                                tN2.SelectedImageIndex = 16;
                            }
                            else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["Protocol"].ToString() == "ADVANTECH"))
                            {
                                tN2.ImageIndex = 11;
                                tN2.SelectedImageIndex = 12;
                            }
                            else
                            {
                                tN2.ImageIndex = 13;
                                tN2.SelectedImageIndex = 14;
                            }
                            tN.Nodes.Add(tN2);
                        }
                        else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["AdamType"].ToString() == "Adam5000"))
                        {
                            com_no = dsUserDfd.Tables[idx].Rows[idx2]["ComPort"].ToString();
                            title1 = dsUserDfd.Tables[idx].Rows[idx2]["Title"].ToString();
                            tN2 = new TreeNode("COM" + com_no + "-[" + title1 + "]");
                            if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["Protocol"].ToString() == "MODBUS"))
                            {
                                tN2.ImageIndex = 21;
                                tN2.SelectedImageIndex = 22;
                            }
                            else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["Protocol"].ToString() == "ADVANTECH"))
                            {
                                tN2.ImageIndex = 17;
                                tN2.SelectedImageIndex = 18;
                            }
                            else
                            {
                                tN2.ImageIndex = 19;
                                tN2.SelectedImageIndex = 20;
                            }
                            tN.Nodes.Add(tN2);
                        }
                        else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["AdamType"].ToString() == "Adam6000"))
                        {
                            // Network modules are labelled "IP-[Title]" and use a fixed image for
                            // both the normal and the selected state.
                            string ip = dsUserDfd.Tables[idx].Rows[idx2]["IP"].ToString();
                            title1 = dsUserDfd.Tables[idx].Rows[idx2]["Title"].ToString();
                            tN2 = new TreeNode(ip + "-[" + title1 + "]");
                            tN2.ImageIndex = 53;
                            tN2.SelectedImageIndex = 53;
                            tN.Nodes.Add(tN2);
                        }
                        else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["AdamType"].ToString() == "Adam5000Tcp"))
                        {
                            string ip = dsUserDfd.Tables[idx].Rows[idx2]["IP"].ToString();
                            title1 = dsUserDfd.Tables[idx].Rows[idx2]["Title"].ToString();
                            tN2 = new TreeNode(ip + "-[" + title1 + "]");
                            tN2.ImageIndex = 52;
                            tN2.SelectedImageIndex = 52;
                     
                            tN.Nodes.Add(tN2);

                        }
                        else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["AdamType"].ToString() == "Apax5000"))
                        {
                            string ip = dsUserDfd.Tables[idx].Rows[idx2]["IP"].ToString();
                            title1 = dsUserDfd.Tables[idx].Rows[idx2]["Title"].ToString();
                            tN2 = new TreeNode(ip + "-[" + title1 + "]");
                            typename = (dsUserDfd.Tables[tableTitle].Rows[idx2]["ModuleType"].ToString());
                            
                            // The APAX module type chooses image 54 for APAX-5070, 55 for
                            // APAX-5071, and 56 for any other type. RefreshMenuAndToolbar tests
                            // image 54 for group configuration.
                            if (typename == "APAX-5070")
                            {
                                tN2.ImageIndex = 54;
                                tN2.SelectedImageIndex = 54;
                            }
                            else if (typename == "APAX-5071")
                            {
                                tN2.ImageIndex = 55;
                                tN2.SelectedImageIndex = 55;
                            }
                            else
                            {
                                tN2.ImageIndex = 56;
                                tN2.SelectedImageIndex = 56;
                            }
                            tN.Nodes.Add(tN2);

                        }
                        else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["AdamType"].ToString() == "Adam6100"))
                        {
                            string ip = dsUserDfd.Tables[idx].Rows[idx2]["IP"].ToString();
                            title1 = dsUserDfd.Tables[idx].Rows[idx2]["Title"].ToString();
                            tN2 = new TreeNode(ip + "-[" + title1 + "]");
                            typename = (dsUserDfd.Tables[tableTitle].Rows[idx2]["ModuleType"].ToString());
                            // An Adam6100 row is added only when ModuleType has at least 11
                            // characters. Substring(9, 2) reads the tenth and eleventh characters.
                            // For example, an 11-character type ending in "EI" gets images 37 and
                            // 38, and any other ending gets 39 and 40. Shorter types produce no
                            // node at all.
                            if (typename.Length >= 11)
                            {
                                if ((typename.Substring(9, 2)) == "EI")
                                {
                                    tN2.ImageIndex = 37;
                                    tN2.SelectedImageIndex = 38;
                                }
                                else
                                {
                                    tN2.ImageIndex = 39;
                                    tN2.SelectedImageIndex = 40;
                                }
                                tN.Nodes.Add(tN2);
                            }
                        }
                        else if ((dsUserDfd.Tables[tableTitle].Rows[idx2]["AdamType"].ToString() == "Adam6200"))
                        {
                            string ip = dsUserDfd.Tables[idx].Rows[idx2]["IP"].ToString();
                            title1 = dsUserDfd.Tables[idx].Rows[idx2]["Title"].ToString();
                            tN2 = new TreeNode(ip + "-[" + title1 + "]");
                            tN2.ImageIndex = 50;
                            tN2.SelectedImageIndex = 51;
                            tN.Nodes.Add(tN2);
                        }
                    }
                }
                this.treeView1.Nodes[2].ExpandAll();
			    this.treeView1.EndUpdate();
		
                // A freshly loaded dataset counts as unchanged.
                m_bDataSetChanged =  false;

                // Set Device No. to "null"
                for (int i=0; i < dsUserDfd.Tables.Count; i++)
                {
                    for (int j = 0; j < dsUserDfd.Tables[i].Rows.Count; j++)
                    {
                        // Every row's Buffer column is reset to "BUFFnull" after loading.
                        // SaveDsXmlFile writes the same value before saving, so the files never
                        // keep a device number from an earlier session.
                        dsUserDfd.Tables[i].Rows[j]["Buffer"] = "BUFFnull";
                    }
                }
            }
            else
            {
                dsUserDfd = null;
                dsUserDfd = new DataSet(m_DataSetTitle);
                System.Windows.Forms.MessageBox.Show("It is not the " + m_DataSetTitle + " dataset type", 
                    "Information",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }

			// Reached after either a successful load or a rejected dataset, but not after the
			// early returns above.
			OpenFileInitial_COM();
		}

		/// <summary>
		/// Adds COM port nodes listed in Data\AdvInitialCOM.xml. The file holds one table named
		/// COMport with a single row. Each column COMn holds "1" when port n should appear. This is
		/// the layout written by SaveFileInitial_COM. The local titles here hide the class-level
		/// dataset title used for groups. Nothing happens when the file is missing or when no root
		/// node is keyed Modbus_TCPIP_RTU_Root.
		/// </summary>
		private void OpenFileInitial_COM()
		{
            bool b = true;
            string m_DataSetTitle = "AdvInitialCOM";
            string m_DataTableTitle = "COMport";

            DataSet dsUserDfdCOM = new DataSet(m_DataSetTitle);
            TreeNode tNtmp = null;
            //////////////////////////////////////
            //////////////////////////////////////

			string szPath = System.Windows.Forms.Application.StartupPath + "\\Data\\AdvInitialCOM.xml";
			FileInfo fiTarget = new FileInfo(szPath);
            if (fiTarget.Exists == false)
                return;
            System.Xml.XmlTextReader xtrCOM = new XmlTextReader(new FileStream(szPath, System.IO.FileMode.Open));
            xtrCOM.XmlResolver = null;
			dsUserDfdCOM.ReadXml(xtrCOM);
            xtrCOM.Close();
                        
            TreeNode tN = null;
            if (this.treeView1.Nodes.ContainsKey(MainNodeID.Modbus_TCPIP_RTU_Root.ToString()))
            {
              tN = this.treeView1.Nodes[MainNodeID.Modbus_TCPIP_RTU_Root.ToString()];
            }
            if (tN == null)
            {
              return;
            }

		

            if (dsUserDfdCOM.DataSetName ==  m_DataSetTitle)
            {
                if (m_DataTableTitle == dsUserDfdCOM.Tables[0].TableName)
                {
                    // Checks all 256 columns of the first row, so the file needs that row and at
                    // least 256 columns.
                    for (int i = 0; i < 256; i++)
                    {
                        b = true;
                        if (dsUserDfdCOM.Tables[m_DataTableTitle].Rows[0][i].ToString() == "1")
                        {
                            // A port is skipped when the Modbus root already has a child whose
                            // text equals the column name, for example "COM5". This keeps ports
                            // that are already present from being added twice.
                            for (int j = 0; j < tN.Nodes.Count; j++)
                            {
                                if (tN.Nodes[j].Text == dsUserDfdCOM.Tables[m_DataTableTitle].Columns[i].ToString())
                                {
                                    b = false;
                                    break;
                                }
                            }
                            if (b == true)
                            {
                                // The same port is added as a separate node, with its port number
                                // in Tag and images 5 and 6, under root nodes 0, 3 and 4.
                                // RefreshCOMnode later reads these Tags as ints.
                                tNtmp = new TreeNode("COM" + i.ToString());
                                tNtmp.Tag = i;
                                tNtmp.ImageIndex = 5;
                                tNtmp.SelectedImageIndex = 6;
                                this.treeView1.Nodes[0].Nodes.Add(tNtmp);

                                tNtmp = new TreeNode("COM" + i.ToString());
                                tNtmp.Tag = i;
                                tNtmp.ImageIndex = 5;
                                tNtmp.SelectedImageIndex = 6;
                                this.treeView1.Nodes[3].Nodes.Add(tNtmp);

                                tNtmp = new TreeNode("COM" + i.ToString());
                                tNtmp.Tag = i;
                                tNtmp.ImageIndex = 5;
                                tNtmp.SelectedImageIndex = 6;
                                this.treeView1.Nodes[4].Nodes.Add(tNtmp);
                            }
                        }
                    }
                    // Each of the three COM lists is re-sorted after new ports are appended at the
                    // end.
                    RefreshCOMnode(0);
                    RefreshCOMnode(3);
                    RefreshCOMnode(4);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("It is not the " + m_DataTableTitle + " dataset type",
                        "Information",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("It is not the " + m_DataSetTitle + " dataset type",
                    "Information",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }
              
		}



        /// <summary>
        /// Sorts the COM nodes under one root by port number. It reassigns Tag and Text in place
        /// rather than moving the nodes. Each outer pass picks the smallest Tag below 999, records
        /// it, and sets that node's Tag to 9999 so later passes skip it. The second loop then
        /// writes the sorted numbers back in order. For example, Tags 5, 2, 9 become the array [2,
        /// 5, 9], and the nodes read COM2, COM5, COM9. Other node properties, such as images and
        /// child nodes, stay at their old positions. Every Tag must hold a boxed int.
        /// </summary>
        private void RefreshCOMnode(int m_IdxTree )
        {
            int i, j;
            int k_small = 999;
            int k_smallIdx = 0;
            int nodeCnt = treeView1.Nodes[m_IdxTree].Nodes.Count;
            int[] m_nodeNoArray = new int[nodeCnt];

            for (i = 0; i < nodeCnt; i++)
            {
                k_small = 999;
                k_smallIdx = 0;
                for (j = 0; j < nodeCnt; j++)
                {
                    if ((int)(treeView1.Nodes[m_IdxTree].Nodes[j].Tag) < k_small)
                    {
                        k_small = (int)(treeView1.Nodes[m_IdxTree].Nodes[j].Tag);
                        k_smallIdx = j;
                    }
                }
                m_nodeNoArray[i] = (int)(treeView1.Nodes[m_IdxTree].Nodes[k_smallIdx].Tag);
                treeView1.Nodes[m_IdxTree].Nodes[k_smallIdx].Tag = 9999;
            }
            for (i = 0; i < nodeCnt; i++)
            {
                treeView1.Nodes[m_IdxTree].Nodes[i].Tag = m_nodeNoArray[i];
                treeView1.Nodes[m_IdxTree].Nodes[i].Text = "COM" + m_nodeNoArray[i].ToString();
            }

        }




		/// <summary>
		/// Saves the favorite-group dataset to Data\AdvInitialGroup.xml in UTF-16, creating the
		/// Data folder if it is absent, and then saves the COM list. A failure while writing the
		/// group file is ignored, and the COM file is still written.
		/// </summary>
		private void SaveFileInitial()
		{
			string szPath = System.Windows.Forms.Application.StartupPath + "\\Data";
            if (!Directory.Exists(szPath))
            {
                Directory.CreateDirectory(szPath);
            }

            try
            {
                FileStream fs = new FileStream(szPath + "\\AdvInitialGroup.xml", 
                    System.IO.FileMode.Create);
                XmlTextWriter xtw = new XmlTextWriter(fs, System.Text.UnicodeEncoding.Unicode);
                dsUserDfd.WriteXml(xtw);
                fs.Close();
            }
            catch
            {
            }

            SaveFileInitial_COM();
		}
		/// <summary>
		/// Writes Data\AdvInitialCOM.xml in the layout that OpenFileInitial_COM expects. There is
		/// one table named COMport with columns COM0 to COM255 and a single row. A column holds "1"
		/// when a node under treeView1.Nodes[0] has that port number as its Tag, and "0" otherwise.
		/// Only root node 0 is consulted. On load, the same ports are rebuilt under roots 0, 3 and
		/// 4.
		/// </summary>
		private void SaveFileInitial_COM()
		{
			int i;
			int j;
            string m_DataSetTitle = "AdvInitialCOM";
            string m_DataTableTitle = "COMport";

            ////////////////// Define Dataset /////////////////////
            DataSet dsUserDfdCOM = new DataSet(m_DataSetTitle);
            DataTable dtUserDfdCOM = new DataTable(m_DataTableTitle);
            System.Data.DataColumn [] dataColumnUserDfdCOM = new DataColumn[256];

            for (i = 0; i < 256; i++)
            {
                dataColumnUserDfdCOM[i] = new DataColumn();
            }

            for ( i = 0; i < 256; i++ )
            {
                dataColumnUserDfdCOM[i].ColumnName = "COM" + i.ToString();
                dtUserDfdCOM.Columns.Add(dataColumnUserDfdCOM[i]);
            }
            dsUserDfdCOM.Tables.Add(dtUserDfdCOM);
            //////////////////////////////////////
            //////////////////////////////////////

            //////////// Insert Data ///////////////
            System.Data.DataRow drUserDfdCOM = dsUserDfdCOM.Tables[m_DataTableTitle].NewRow();
            for(i = 0; i < 256; i ++)
            {
                drUserDfdCOM[i] = "0";
                for (j = 0; j < treeView1.Nodes[0].Nodes.Count; j++)
                {
                    // The Tag is cast to int, so every COM node under root 0 must carry an int
                    // Tag. The nodes built by OpenFileInitial_COM always do.
                    if ((int)(treeView1.Nodes[0].Nodes[j].Tag) == i)
                    {
                        drUserDfdCOM[i] = "1";
                        break;
                    }
                }
            }
            dsUserDfdCOM.Tables[m_DataTableTitle].Rows.Add( drUserDfdCOM );
            try
            {
                FileStream fsCOM = new FileStream(System.Windows.Forms.Application.StartupPath + "\\Data\\AdvInitialCOM.xml", 
                    System.IO.FileMode.Create);

                XmlTextWriter xtwCOM = new XmlTextWriter(fsCOM, System.Text.UnicodeEncoding.Unicode);
                dsUserDfdCOM.WriteXml(xtwCOM);
                fsCOM.Close();
            }
            catch
            {
            }
		}

        /// <summary>
        /// Reads the folder last used for saving favorite groups from the current user's registry
        /// key. The out value is first set to an empty string. The method returns true only when a
        /// non-empty value is stored, and false when the key or the value is absent.
        /// </summary>
        bool GetxmlFileInitialPath(out string szPath)
        {
            string szSubKey = @"Software\Advantech\Adam.NET Utility";
            szPath = "";

            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(szSubKey, false);
            if (rk != null)
            {
                szPath = (string)rk.GetValue("xmlFileInitialPath", "");  
            }                    
            if (szPath.Length == 0)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Stores the folder under the same registry key. If the key cannot be opened for writing,
        /// it is created and then reopened. The method returns false only when that second open
        /// also yields null.
        /// </summary>
        bool SetxmlFileInitialPath(string szState)
        {
            string szSubKey = @"Software\Advantech\Adam.NET Utility";

            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(szSubKey, true);
            if (rk != null)
            {
                rk.SetValue("xmlFileInitialPath", szState);  
                return true;
            }
            else
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(szSubKey);                
                rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(szSubKey, true);
                if (rk != null)
                {
                    rk.SetValue("xmlFileInitialPath", szState);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
		

		
#endregion Menu Events

		private void openFavoriteGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			OpenDsXmlFile();
		}

        private void saveFavoriteGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
            SaveDsXmlFile();
		}


        private void miSaveFavGroup_Click(object sender, System.EventArgs e)
        {
            SaveDsXmlFile();
        }

        private void miOpenFavGroup_Click(object sender, System.EventArgs e)
        {
            OpenDsXmlFile();
        }

		/// <summary>
		/// Lets the user pick a file and writes the favorite-group dataset there as UTF-16 XML. The
		/// dialog starts in the folder read by GetxmlFileInitialPath. Cancelling changes nothing.
		/// </summary>
		private void SaveDsXmlFile()
		{
			System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();

            string szPath = @"c:\";
            GetxmlFileInitialPath(out szPath);
            sfd.InitialDirectory = szPath;

			sfd.Filter = "xml files (*.xml)|*.xml";
			sfd.FilterIndex = 2 ;
			sfd.RestoreDirectory = true ;
			if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK )
			{
                // Buffer is reset to "BUFFnull" on every row before writing, matching the reset
                // done after loading in OpenFileInitial.
                for (int i = 0; i < dsUserDfd.Tables.Count; i++)
                {
                    for (int j = 0; j < dsUserDfd.Tables[i].Rows.Count; j++)
                    {
                        dsUserDfd.Tables[i].Rows[j]["Buffer"] = "BUFFnull";
                    }
                }

                FileStream fs = new FileStream(sfd.FileName, System.IO.FileMode.Create);
                XmlTextWriter xtw = new XmlTextWriter(fs, System.Text.UnicodeEncoding.Unicode);
                dsUserDfd.WriteXml(xtw);
                fs.Close();

                // The folder of the chosen file is remembered for the next save dialog, and the
                // dataset is marked as unchanged.
                FileInfo fi = new FileInfo(sfd.FileName);
                SetxmlFileInitialPath(fi.DirectoryName);

                m_bDataSetChanged = false;
			}
		}

		/// <summary>
		/// Flips the check mark and passes the new mode to SetAutoOpenFileState: "AUTO" when the
		/// item becomes checked and "MANUAL" when it becomes unchecked.
		/// </summary>
		private void autoInitialGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(autoInitialGroupToolStripMenuItem.Checked == true )
			{
                autoInitialGroupToolStripMenuItem.Checked = false;
                SetAutoOpenFileState("MANUAL");
			}
			else
			{
                autoInitialGroupToolStripMenuItem.Checked = true;
                SetAutoOpenFileState("AUTO");
			}
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
