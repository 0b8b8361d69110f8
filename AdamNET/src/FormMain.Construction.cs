/*
 * Loads a saved device list from an XML file into the main form's tree, keeps an auto-open flag in
 * the current user's registry, opens a window for building an AMAX-5070 Modbus table, and sets up
 * and tears down the form. Opening a file offers to save unsaved changes first, then replaces the
 * shared dsUserDfd with a fresh dataset and fills it from the chosen file. If the dataset name
 * matches m_DataSetTitle, it rebuilds the children of the tree's hierarchy root. That root gets
 * one group node per table and, under each group, one node per row. The constructor must run
 * InitializeComponent before any control is touched. Dispose stops the TLS server and releases the
 * session manager before the base class disposes the controls.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Runtime.Remoting;
using Advantech.Adam;
using Advantech.AdamForm;
using Microsoft.Win32;
using Advantech.AmaxLib.Core;

using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AmaxForm;
using Advantech.AmaxForm.ConfigPages;
using Advantech.AmaxForm.ConfigPages.ModbusMapping.FixedMode;

namespace AdamNET
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        #region Windows 窗體設計器產生的程式碼

		/// <summary>
		/// Shows the chosen XML file in the hierarchy branch of treeView1 and leaves dsUserDfd
		/// holding its data. Cancelling the dialog changes nothing. A file whose dataset name is
		/// not m_DataSetTitle leaves an empty dataset and an empty branch behind it.
		/// </summary>
		private void OpenDsXmlFile()
        {
            // Answering No here throws away the unsaved dataset, because it is replaced as soon as
            // a file is picked.
            if (m_bDataSetChanged)
            {
                string szMessage = "DataSet is changed, do you want to save it?";
                string szCaption = "Confirm dialog";
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
                if (MessageBox.Show(this, szMessage, szCaption, buttons) == System.Windows.Forms.DialogResult.Yes)
                    SaveDsXmlFile();
            }

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            string szPath = @"c:\";
            // The start folder comes from GetxmlFileInitialPath. As an out argument it always
            // replaces the initial value, and SetxmlFileInitialPath at the end of a successful
            // pick keeps it current.
            GetxmlFileInitialPath(out szPath);
            openFileDialog1.InitialDirectory = szPath;
            openFileDialog1.Filter = "xml files (*.xml)|*.xml";
            openFileDialog1.FilterIndex = 0;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing does not change later relative paths.
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The old data is discarded and the tree branch cleared before reading, so nothing
                // from the previous file survives, even if the new file is rejected below. A null
                // dataset is reported and the method ends without reading the file.
                if (dsUserDfd != null)
                {
                    dsUserDfd = null;
                    dsUserDfd = new DataSet(m_DataSetTitle);
                    treeView1.BeginUpdate();
                    treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes.Clear();
                    treeView1.EndUpdate();
                }
                else if (dsUserDfd == null)
                {
                    System.Windows.Forms.MessageBox.Show("dsUserDfd is null ");
                    return;
                }
                // With XmlResolver set to null, the reader resolves no external resources that the
                // file refers to. The file is opened read-only in mode Open, so a file that no
                // longer exists throws here.
                XmlTextReader xmlRreader1 = new XmlTextReader(new FileStream(openFileDialog1.FileName, FileMode.Open));
                xmlRreader1.XmlResolver = null;
                dsUserDfd.ReadXml(xmlRreader1);
                xmlRreader1.Close();

                // Only a dataset whose name equals m_DataSetTitle is accepted; any other name
                // takes the else branch, which resets the dataset.
                if (dsUserDfd.DataSetName == m_DataSetTitle)
                {
                    treeView1.BeginUpdate();
                    int j;
                    int i = 0;
                    TreeNode tNode;
                    // First pass: one group node per table, added in table order, so group node k
                    // under the hierarchy root belongs to table k.
                    for (; i < dsUserDfd.Tables.Count; i++)
                    {
                        string szTable = dsUserDfd.Tables[i].TableName;
                        tNode = new TreeNode(szTable);
                        tNode.ImageIndex = 28;
                        tNode.SelectedImageIndex = 29;
                        treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes.Add(tNode);
                    }

                    // Second pass: tablenode_index rises in step with i, so Nodes[tablenode_index
                    // - 1] below is always the group node made for table i in the first pass.
                    int tablenode_index = 0;
                    for (i = 0; i < dsUserDfd.Tables.Count; i++)
                    {
                        string szTable = dsUserDfd.Tables[i].TableName;
                        tNode = treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index];
                        tablenode_index++;
                        // The row's AdamType picks the label format and the icon. Every row needs
                        // AdamType and Title columns, plus ComPort or IP depending on the branch;
                        // a missing column makes the DataRow indexer throw.
                        for (j = 0; j < dsUserDfd.Tables[i].Rows.Count; j++)
                        {
                            // Serial devices are labelled "COM" + port + "-[" + title + "]". For
                            // example, ComPort "3" and Title "Line A" give "COM3-[Line A]". The
                            // protocol chooses the icon, and the selected icon is the next image
                            // index (+1).
                            if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Adam4000")
                            {
                                string szCom, szTitle;
                                szCom = dsUserDfd.Tables[i].Rows[j]["ComPort"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode("COM" + szCom + "-[" + szTitle + "]");
                                if (dsUserDfd.Tables[szTable].Rows[j]["Protocol"].ToString() == "MODBUS"
                                    )
                                {
                                    // Any Protocol other than the exact strings MODBUS or
                                    // ADVANTECH falls to the auto icon in the else branch.
                                    tNode.ImageIndex = (int)s_2Dicons.Image_COM_MODBUS;
                                    tNode.SelectedImageIndex = (int)s_2Dicons.Image_COM_MODBUS + 1;
                                }
                                else if (dsUserDfd.Tables[szTable].Rows[j]["Protocol"].ToString() == "ADVANTECH")
                                {
                                    tNode.ImageIndex = (int)s_2Dicons.Image_COM_ADVANTECH;
                                    tNode.SelectedImageIndex = (int)s_2Dicons.Image_COM_ADVANTECH + 1;
                                }
                                else
                                {
                                    tNode.ImageIndex = (int)s_2Dicons.Image_COM_AUTO;
                                    tNode.SelectedImageIndex = (int)s_2Dicons.Image_COM_AUTO + 1;
                                }
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);


                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Adam5000")
                            {
                                string szCom, szTitle;
                                szCom = dsUserDfd.Tables[i].Rows[j]["ComPort"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode("COM" + szCom + "-[" + szTitle + "]");
                                if (dsUserDfd.Tables[szTable].Rows[j]["Protocol"].ToString() == "MODBUS"
                                    )
                                {
                                    tNode.ImageIndex = (int)s_2Dicons.Image_Adam5000_COM_MODBUS;
                                    tNode.SelectedImageIndex = (int)s_2Dicons.Image_Adam5000_COM_MODBUS + 1;
                                }
                                else if (dsUserDfd.Tables[szTable].Rows[j]["Protocol"].ToString() == "ADVANTECH")
                                {
                                    tNode.ImageIndex = (int)s_2Dicons.Image_Adam5000_COM_ADVANTECH;
                                    tNode.SelectedImageIndex = (int)s_2Dicons.Image_Adam5000_COM_ADVANTECH + 1;
                                }
                                else
                                {
                                    tNode.ImageIndex = (int)s_2Dicons.Image_Adam5000_COM_AUTO;
                                    tNode.SelectedImageIndex = (int)s_2Dicons.Image_Adam5000_COM_AUTO + 1;
                                }
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);


                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Adam6000"
                                || dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Adam6300"
                                )
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_ADAM6100;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_ADAM6100;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Adam6200")
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_ADAM6200I;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_ADAM6200O;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Amat6200")
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_ADAM6200I_ADAM6200;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_ADAM6200O;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Wise4000L")
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_ADAM4000L_ICO;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_ADAM4000L_ICO;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Adam3600")
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_ADAM3600_ICO;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_ADAM3600_ICO;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Apax5070")
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_APAX5070;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_APAX5070;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Amax5070")
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_AMAX5070;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_AMAX5070;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Amax5072")
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_AMAX5070_5072;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_AMAX5070_5072;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                            else if (dsUserDfd.Tables[szTable].Rows[j]["AdamType"].ToString() == "Adam500")
                            {
                                string szModuleType = dsUserDfd.Tables[szTable].Rows[j]["ModuleType"].ToString();
                                if (szModuleType == "ADAM-518E")
                                {
                                    string szIP, szTitle;
                                    szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                    szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                    tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                    tNode.ImageIndex = (int)s_2Dicons.Image_Adam500_Lan;
                                    tNode.SelectedImageIndex = (int)s_2Dicons.Image_Adam500_Lan_1;
                                    treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                                }
                                else if (szModuleType == "ADAM-518")
                                {
                                    string szCom, szTitle;
                                    szCom = dsUserDfd.Tables[i].Rows[j]["ComPort"].ToString();
                                    szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                    tNode = new TreeNode("COM" + szCom + "-[" + szTitle + "]");
                                    if (dsUserDfd.Tables[szTable].Rows[j]["Protocol"].ToString() == "MODBUS")
                                    {
                                        tNode.ImageIndex = (int)s_2Dicons.Image_Adam500_Com_Modbus;
                                        tNode.SelectedImageIndex = (int)s_2Dicons.Image_Adam500_Com_Modbus_1;
                                    }
                                    else if (dsUserDfd.Tables[szTable].Rows[j]["Protocol"].ToString() == "ADVANTECH")
                                    {
                                        tNode.ImageIndex = (int)s_2Dicons.Image_Adam500_Com_Adv;
                                        tNode.SelectedImageIndex = (int)s_2Dicons.Image_Adam500_Com_Adv_1;
                                    }
                                    else
                                    {
                                        tNode.ImageIndex = (int)s_2Dicons.Image_Adam500_Com_Auto;
                                        tNode.SelectedImageIndex = (int)s_2Dicons.Image_Adam500_Com_Auto_1;
                                    }
                                    treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                                }
                            }
                            else
                            {
                                string szIP, szTitle;
                                szIP = dsUserDfd.Tables[i].Rows[j]["IP"].ToString();
                                szTitle = dsUserDfd.Tables[i].Rows[j]["Title"].ToString();
                                tNode = new TreeNode(szIP + "-[" + szTitle + "]");
                                tNode.ImageIndex = (int)s_2Dicons.Image_LAN_ADAM6051;
                                tNode.SelectedImageIndex = (int)s_2Dicons.Image_LAN_ADAM6051;
                                treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Nodes[tablenode_index - 1].Nodes.Add(tNode);
                            }
                        }
                    }
                    // Expands the whole rebuilt branch. EndUpdate closes the BeginUpdate above, so
                    // the tree repaints once.
                    treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].ExpandAll();
                    treeView1.EndUpdate();

                    // A freshly loaded file counts as unchanged, so the next open does not offer
                    // to save it.
                    m_bDataSetChanged = false;

					// Every row's Buffer column is overwritten with "BUFFnull" after loading, so
					// whatever the file stored there is not kept. Each table must therefore have a
					// Buffer column.
					for(int i1=0; i1<dsUserDfd.Tables.Count; i1++)
                    {
                        for(int j1=0; j1<dsUserDfd.Tables[i1].Rows.Count; j1++)
                        {
							dsUserDfd.Tables[i1].Rows[j1]["Buffer"] = "BUFFnull";
                        }
                    }
				}                
                else
                {
                    // Rejected file: an empty dataset takes its place, and the branch cleared
                    // earlier stays empty.
                    dsUserDfd = null;
                    dsUserDfd = new DataSet(m_DataSetTitle); 
                    MessageBox.Show("It is not the AdvAdamNETUtility dataset type", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
				
                // The file's folder is remembered whether or not the dataset was accepted, so the
                // next dialog starts there.
                FileInfo fInfo = new FileInfo(openFileDialog1.FileName);
                SetxmlFileInitialPath(fInfo.DirectoryName);
            }
        }

        /// <summary>
        /// Reads the AutoOpenFileInitialization value from the current user's registry key and
        /// mirrors it into the menu check. A missing key or value reads as an empty string, and
        /// only the exact string "AUTO" counts as on. Returns the resulting check state.
        /// </summary>
        private bool GetAutoOpenFileState()
        {
            string szSubkey = "Software\\Advantech\\Adam.NET Utility";
            Microsoft.Win32.RegistryKey rKeyPath;
            string szRegValue = "";

            rKeyPath = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(szSubkey, false);
            if (rKeyPath != null)
                szRegValue = (string)rKeyPath.GetValue("AutoOpenFileInitialization", "");

            if (szRegValue == "AUTO")
                autoInitialGroupToolStripMenuItem.Checked = true;
            else
                autoInitialGroupToolStripMenuItem.Checked = false;

            return autoInitialGroupToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Writes szState as the AutoOpenFileInitialization value. If the key does not exist yet it
        /// is created and reopened for writing, and false is returned only when it still cannot be
        /// opened. Any string is stored, but GetAutoOpenFileState treats only "AUTO" as enabled.
        /// </summary>
        private bool SetAutoOpenFileState(string szState)
        {
            string szSubkey = "Software\\Advantech\\Adam.NET Utility";

            Microsoft.Win32.RegistryKey rKeyPath = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(szSubkey, true);
            if (rKeyPath != null)
            {
                rKeyPath.SetValue("AutoOpenFileInitialization", szState);
                return true;
            }
            else
            {
                // CreateSubKey also creates any missing parent keys along the path.
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(szSubkey);
                rKeyPath = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(szSubkey, true);
                if (rKeyPath != null)
                {
                    rKeyPath.SetValue("AutoOpenFileInitialization", szState);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Builds an Amax5070 EtherCAT system and loads the ESI description files from the
        /// Data\EtherCatESI folder under the program's startup folder. The presenter is given the
        /// table-builder view and that system, and the view is then shown modeless, so this handler
        /// returns at once.
        /// </summary>
        private void aMAX5070ModbusTableBuilderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string ESI_folder = Application.StartupPath + "//" + "Data" + "//" + "EtherCatESI";

            EcatSystem ecatSys = new EcatSystem(AdamType.Amax5070);
            ecatSys.AppendEsiFolder(ESI_folder);//append ESI to building system
            FormBuildTableByVirtualListView frm = new FormBuildTableByVirtualListView();
            FormBuildTableByVirtualListPres pres = new FormBuildTableByVirtualListPres(frm, ecatSys);
            frm.Show();
        }

        public FormMain()
        {
            InitializeComponent();

            // Reading Handle creates the window handle, so the screen can be found here. The
            // maximum size is capped to that screen's working area before the form is maximized.
            this.MaximumSize = Screen.FromHandle(this.Handle).WorkingArea.Size;
            WindowState = FormWindowState.Maximized;

            m_UTC = new UtClass();
            // A null result means no customized settings. The else branch then uses the default
            // title, and the default icons and colours from the designer remain.
            m_customizedSettings = Amax5070CustomizedSettingLoader.LoadFromFile(AmaxCustomizedSettingFilePath);
      
            if (m_customizedSettings != null)
            {
                // With customized settings, the title comes from the custom company name and is
                // copied into the header label.
                this.Text = m_UTC.GetCustomizedUtilityTitle(m_customizedSettings.CustomCompanyName);
                lblHeaderText.Text = this.Text;
                // imageList2 is passed by reference, so the loader may swap the whole image list
                // that the device icons are taken from.
                Amax5070CustomizedIcon.LoadDeviceIcons(m_customizedSettings, ref imageList2);

                // The theme is optional. Without it, the header keeps its designer colours and
                // font even when the other customizations apply.
                if(m_customizedSettings.Theme != null)
                {
                    m_formTheme = BuildAmaxFormTheme(m_customizedSettings.Theme);
                   
                    panelHeader.BackColor = m_formTheme.PrimaryBlue;
                    lblHeaderText.ForeColor = m_formTheme.White;
                    lblHeaderText.Font = m_formTheme.GetFont("H4");
                }
                
            }
            else
            {
                this.Text = m_UTC.GetUtilityTitle();
                lblHeaderText.Text = this.Text;
              
            }
            // Start-up state flags. The first entry of m_szSuperPwd is cleared, so no password is
            // held at start.
            m_bIsSwitchAccessCtlTab = false;
            m_szSuperPwd[0] = string.Empty;
            m_bIsApax = false;
            m_bIsLocalSystemAdam = false;
            m_bLeftMouseClickOnCoordinator = false;
			m_bWsnUnderInitialMode = true;
         
			#region user assigned local port
			// --- get user assigned local port setting ---
			//--- registry setting--- //
			bool show_local_port = false;
			// Whether the local-port menu item is checked comes from the registry; the port number
			// and enabled flag are read only when m_userAssignedPort already exists.
			UserAssignedLocalPort.GetShowUserSpecifiedLocalPortRegistrySetting(ref show_local_port);
			if(m_userAssignedPort != null)
			{
				UserAssignedLocalPort.GetUserSpecifiedLocalPortValueRegistrySetting(ref m_userAssignedPort.port);
				UserAssignedLocalPort.GetEnableUserSpecifiedLocalPortRegistrySetting(ref m_userAssignedPort.enabled);
			}
			
			showDeviceSearchLocalPortToolStripMenuItem.Checked = show_local_port;

			//--- create tlsserver list ---//
			m_tlsServer = new TlsServer();
			// The TLS server loop runs on a task from the task factory rather than the UI thread;
			// Dispose calls Stop on it.
			System.Threading.Tasks.Task.Factory.StartNew(m_tlsServer.ServiceThread);
			#endregion

			#region NLog
			// A logging setup failure is only reported; the form still finishes constructing.
			try
			{
				LoggerInitializer.NLogInit();
				IMyLogger logger = new NLogAdapter(typeof(FormMain));
            
				logger.Info("Utility Start ========================================");
			}
			catch
			{
				MessageBox.Show("NLog initialization failed, please check the NLog.config file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			#endregion

			#region NodeIndex/NodeName Mapping
			// Names equal to the member names of Advantech.AdamForm.MainNodeID let these root nodes be
			// found by key (FormUDPSearch looks up EthernetNode). This relies on the designer adding the
			// top-level nodes in enum order.
			treeView1.Nodes[(int)MainNodeID._NET_RT_HIERARCHY].Name = ((Advantech.AdamForm.MainNodeID)MainNodeID._NET_RT_HIERARCHY).ToString();
			treeView1.Nodes[(int)MainNodeID._NET_RT_IP_LOOKUP_TYPE4].Name = ((Advantech.AdamForm.MainNodeID)MainNodeID._NET_RT_IP_LOOKUP_TYPE4).ToString();
			treeView1.Nodes[(int)MainNodeID._NET_RT_IP_LOOKUP_TYPE6].Name = ((Advantech.AdamForm.MainNodeID)MainNodeID._NET_RT_IP_LOOKUP_TYPE6).ToString();
			treeView1.Nodes[(int)MainNodeID._NET_RT_LINK].Name = ((Advantech.AdamForm.MainNodeID)MainNodeID._NET_RT_LINK).ToString();
			treeView1.Nodes[(int)MainNodeID._NET_RT_IN_ADDR_NETMASK].Name = ((Advantech.AdamForm.MainNodeID)MainNodeID._NET_RT_IN_ADDR_NETMASK).ToString();
			treeView1.Nodes[(int)MainNodeID._NET_RT_IN6_ADDR_LINK].Name = ((Advantech.AdamForm.MainNodeID)MainNodeID._NET_RT_IN6_ADDR_LINK).ToString();
			treeView1.Nodes[(int)MainNodeID._NET_RT_IN6_ADDR_PREFIX].Name = ((Advantech.AdamForm.MainNodeID)MainNodeID._NET_RT_IN6_ADDR_PREFIX).ToString();
			#endregion
        }

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            #region 终止线程
			
            // Teardown runs whether disposing is true or false. The TLS server is stopped first,
            // before the session manager and lists are dropped.
            if(m_tlsServer != null)
            {
                m_tlsServer.Stop();
            }

            // The expiry handler is detached before Dispose, so the session manager no longer
            // calls back into this form. The field is then nulled so it cannot be disposed twice.
            if(m_sessionManager != null)
            {
                 //Unsubscribe from the event handler
                m_sessionManager.SessionExpired -= OnDeviceSessionExpired;
                //Dispose SessionManager
                m_sessionManager.Dispose();
                m_sessionManager = null;
            }
            #endregion
            // The coordinator and device lists are only dereferenced here, not disposed.
            if (CoorList != null)
            {
                CoorList = null;
            }
            if (m_adamList != null)
            {
                m_adamList = null;
            }
            // Designer components are disposed only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The base form disposes its controls last, after the background work above has been
            // stopped.
            base.Dispose(disposing);
        }
        #endregion
    }
}
