/*
 * Builds the main window's start-up state, tears it down on exit, and routes toolbar clicks and
 * tree right-clicks to actions. Load shows a progress prompt while it probes COM1 to COM4, lists
 * the local network adapters, creates the session lists and dataset, optionally opens a file,
 * detects local products and applies display scaling. When customized settings exist, load also
 * trims the menus, toolbar and tree and applies branding and a theme. Closing asks for
 * confirmation, offers to save, then releases the active form, the local dataset and the device.
 * The right-click handler chooses a context menu and its items from the clicked node's root text
 * and depth, and reads the lists and connection fields that load creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamCloud;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AdamMqttClientHelper;
using Advantech.AdvcloudForm;
using Advantech.AmaxForm;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Apax5070_Lib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Parser;
using Advantech.Common;
using Advantech.IOUserCtl;
using Advantech.RFIDForm;
using Advantech.RFIDLib;
using Advantech.WsnForm;
using AMAX5500;
using OPCUA;
using ADAM5550NET;
using AdamNET.Settings;
using Task = System.Threading.Tasks.Task;

namespace AdamNET
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Runs once when the form loads. Every FormP step only advances the splash progress, so
        /// the real work sits between those steps. Order matters here: the tree nodes must exist
        /// before the customized branch prunes them, and the lists and dataset are created before
        /// the optional auto-open step runs.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            // Stays null until one of the two branches below builds it; both branches assign it,
            // so the later Show call always has an instance.
            Advantech.AdamForm.FormPrompt FormP = null;

            // Stays null unless a start screen file name is configured and that file exists, so a
            // missing file reaches the prompt as null rather than as a path that does not exist.
            string startScreenName = null;
            if (m_customizedSettings != null)
            {
                // Load Start Screen Icon
                if (string.IsNullOrEmpty(m_customizedSettings.StartScreenFileName) == false)
                {
                    // The path is the startup folder plus Extensions\Icon\ plus the configured
                    // name; for example, a name of splash.png gives
                    // <StartupPath>\Extensions\Icon\splash.png.
                    startScreenName = Application.StartupPath + "\\Extensions\\Icon\\" + m_customizedSettings.StartScreenFileName;
                    if (System.IO.File.Exists(startScreenName) == false) startScreenName = null;
                }

                // Load Logo Image
                if (string.IsNullOrEmpty(m_customizedSettings.LogoFileName) == false)
                {
                    string logoImageFileName = Application.StartupPath +
                        "\\Extensions\\Icon\\" + m_customizedSettings.LogoFileName;

                    // A missing logo file is skipped and the designer image stays. Image.FromFile
                    // keeps the file open for as long as the image lives.
                    if (System.IO.File.Exists(logoImageFileName))
                        pictureBoxLogo.Image = System.Drawing.Image.FromFile(logoImageFileName);
                }

                // Load Application Icon
                Amax5070CustomizedIcon.LoadApplicationIcon(m_customizedSettings, this);

                // Customized builds pass the company name and the start screen path, which may be
                // null, to the prompt.
                FormP = new FormPrompt(m_customizedSettings.CustomCompanyName, startScreenName);
            }
            else
            {
                FormP = new FormPrompt();
            }

            // Update forces the prompt to repaint at once, because the load work that follows runs
            // on the UI thread and would otherwise hold back painting.
            FormP.Show();
            FormP.IncreaseBar(10);
            FormP.Update();           

            // Both arrays get four slots with the same starting values: 2000 in the first two and
            // 1000 in the last two. The favorite array is a separate array, so a later change to
            // one leaves the other as it was.
            m_iTimeout = new int[4];
            m_iFavoriteTimeout = new int[4];
            m_iTimeout[0] = m_iFavoriteTimeout[0] = 2000;
            m_iTimeout[1] = m_iFavoriteTimeout[1] = 2000;
            m_iTimeout[2] = m_iFavoriteTimeout[2] = 1000;
            m_iTimeout[3] = m_iFavoriteTimeout[3] = 1000;

            this.mainToolStrip.Height = mainToolStripMinHeigh;

            // Suppresses tree repainting while the port and adapter nodes are added; EndUpdate
            // further down closes it.
            treeView1.BeginUpdate();
            // All 256 entries are filled with default ComSetting objects, so any index from 0 to
            // 255 can be read without a null check.
            comSet = new ComSetting[256];
            for (int i = 0; i < 256; i++)
            {
                comSet[i] = new ComSetting();
            }

            // Only COM1 to COM4 are probed. A port is listed when it opens, or when opening fails
            // with access denied, which Windows reports for a port that exists but is held by
            // another program. The probe handle is closed straight away.
            for (int i = 1; i < 5; i++)
            {      
                ComPort testCom = new ComPort(i);
                if ((testCom.OpenComPort() || (Marshal.GetLastWin32Error()==(int)NativeMethods.ErrorCode.ERROR_ACCESS_DENIED)))
                {
                    testCom.CloseComPort();
                    testCom = null;

                    string comText = "COM" + i.ToString();

                    // Each port found gets three separate nodes with the same text and tag, one
                    // each under the Local, Wireless and Wsn roots, because a TreeNode can belong
                    // to only one parent collection.
                    TreeNode Lcom = new TreeNode(comText);
                    // The tag holds the port number as an int, e.g. 3 for COM3, so the number can
                    // be read back without parsing the node text.
                    Lcom.Tag = i;
                    Lcom.ImageIndex = Advantech.AdamForm.Image.Serial;
                    Lcom.SelectedImageIndex = Advantech.AdamForm.Image.Serial_selected;
                    treeView1.Nodes[TreeIndex.Local].Nodes.Add(Lcom);
                    
                    TreeNode WiFi = new TreeNode(comText);
                    WiFi.Tag = i;
                    WiFi.ImageIndex = Advantech.AdamForm.Image.Serial;
                    WiFi.SelectedImageIndex = Advantech.AdamForm.Image.Serial_selected;
                    treeView1.Nodes[TreeIndex.Wireless].Nodes.Add(WiFi);

                    TreeNode WSN = new TreeNode(comText);
                    WSN.Tag = i;
                    WSN.ImageIndex = Advantech.AdamForm.Image.Serial;
                    WSN.SelectedImageIndex = Advantech.AdamForm.Image.Serial_selected;
                    treeView1.Nodes[TreeIndex.Wsn].Nodes.Add(WSN);
                }
            }
            treeView1.Nodes[TreeIndex.Local].Expand();

            FormP.IncreaseBar(20);
            FormP.Update();      
            
            m_szAdapters = "";
            string [] szAdpters;
            // The Others node is added only when GetLocalNetwork succeeds, even if it returns no
            // adapter names. When the call fails, this step adds no children to the Ethernet root.
            if (Advantech.Adam.AdamSocket.GetLocalNetwork(out szAdpters))
            {
                if (szAdpters != null)
                {
                    int count = szAdpters.Length;
                    for (int i = 0; i < count; i++)
                    {
                        // The separator goes before every name except the first, so two adapters A
                        // and B give "A;  B" with no trailing separator.
                        if (i>0)
                            m_szAdapters += ";  ";
                        m_szAdapters += szAdpters[i];
                        
                        TreeNode Lan = new TreeNode(szAdpters[i]);
                        Lan.ImageIndex = Advantech.AdamForm.Image.Computer;
                        Lan.SelectedImageIndex = Advantech.AdamForm.Image.Computer_selected;
                        // Adapter nodes carry their position in the adapter array as an int tag.
                        Lan.Tag = i;
                        treeView1.Nodes[TreeIndex.Ethernet].Nodes.Add(Lan);
                    }
                }

                TreeNode OtherLan = new TreeNode("Others");
                OtherLan.ImageIndex = Advantech.AdamForm.Image.Otherothers;
                OtherLan.SelectedImageIndex = Advantech.AdamForm.Image.Otherothers_selected;
                // Unlike the adapter nodes, this node's tag is the string "Others", so code that
                // reads the tag can tell it apart by type as well as by value.
                OtherLan.Tag = OtherLan.Text.ToString();
                treeView1.Nodes[TreeIndex.Ethernet].Nodes.Add(OtherLan);
            }
            treeView1.Nodes[TreeIndex.Ethernet].Expand();

            FormP.IncreaseBar(40);
            FormP.Update();

            // Ends the BeginUpdate above, so the tree repaints once with every port and adapter
            // node.
            treeView1.EndUpdate();

            // No serial, Modbus socket or UDP connection is open at start. The dataset starts as
            // unmodified, so closing at once does not ask to save it.
            m_adamCom = null;
            m_adamModbusSocket = null;
            m_adamUDP = null;
            m_bDataSetChanged = false;           

            dsUserDfd = new DataSet(m_DataSetTitle);
            
            // Each list starts empty. The right-click handler reads Count on CoorList, m_adamList,
            // m_adamCloudList and m_edgeHubDeviceInfoList, so these lists must exist before any
            // right-click.
            CoorList = new System.Collections.ArrayList();
            m_adamList = new System.Collections.ArrayList();
            m_adamList_Group = new System.Collections.ArrayList();
            m_adamNetList = new System.Collections.ArrayList();
            m_adamCloudList = new System.Collections.ArrayList();
            m_edgeHubDeviceInfoList = new System.Collections.ArrayList();

            FormP.IncreaseBar(mainToolStripMaxHeigh);
            FormP.Update();

            // OpenFileInitial runs only when the auto-open state is set, and only after the lists
            // and dataset above exist.
            if (GetAutoOpenFileState())
            {
                OpenFileInitial();
            }

            FormP.IncreaseBar(80);
            FormP.Update();

            // The product check picks the path. When Apax products are supported, the local system
            // dataset is loaded from XML and the ADAM check is skipped, so m_bIsLocalSystemAdam is
            // not touched here in that case.
            GetSupportLocalApaxProducts(out m_bIsApax);
            if (m_bIsApax)
            {
                ClassBasicFcn.GetXmlDataset(ref m_dsInfoLocalSys);
            }
            else
            {
                GetSupportLocalAdamProducts(out m_bIsLocalSystemAdam);
            }
            
            // The local system scan time is a one-element array that holds 500.
            m_ScanTime_LocalSys = new int[1];
            m_ScanTime_LocalSys[0] = 500;

            m_DisplayMode = (DisplayMode)Program.displayMode;
            // The font menu item whose integer Tag equals the current display mode is checked and
            // disabled, so the active mode cannot be chosen again; every other item is unchecked
            // and enabled. int.Parse throws if any item's Tag is not an integer string.
            foreach (ToolStripMenuItem item in FontAdjustToolStripMenuItem.DropDownItems)
            {
                item.Checked = false;
                item.Enabled = true;

                if (int.Parse(item.Tag.ToString()) == (int)m_DisplayMode)
                {
                    item.Checked = true;
                    item.Enabled = false;
                }
            }

            // SetScalingInit rewrites m_Scaling relative to the screen DPI, so it must run before
            // the two resize calls that read m_Scaling for the form and the active panel.
            if (m_DisplayMode == DisplayMode.Customized)
            {
                SetScalingInit(m_Scaling, out m_ScalingDPI);
                ResizeFontInit(this.Controls, m_Scaling);
                UtClass.ResizeFont(panelActive.Controls, m_Scaling);
            }

            // ADAM-6000 HTTPS
            m_sessionManager = new DeviceSessionManager();
            // Expired device sessions are reported through OnDeviceSessionExpired.
            m_sessionManager.SessionExpired += OnDeviceSessionExpired;

            // Custom settings for toolstrip and treeview (NOTE : Currently only used by Amax-5070)
            if (m_customizedSettings != null)
            {
                // Setup ToolStrip Menu Items 
                menuStripMain.SuspendLayout();
                // Each menu is cleared and then refilled with only the items to keep, and Help is
                // removed from the bar. Layout is suspended so the menu is laid out only once.
                toolsToolStripMenuItem.DropDownItems.Clear();
                toolsToolStripMenuItem.DropDownItems.Add(searchDeviceToolStripMenuItem2);

                setupToolStripMenuItem.DropDownItems.Clear();
                setupToolStripMenuItem.DropDownItems.Add(showTreeViewToolStripMenuItem);
                setupToolStripMenuItem.DropDownItems.Add(FontAdjustToolStripMenuItem);

                fileToolStripMenuItem.DropDownItems.Clear();
                fileToolStripMenuItem.DropDownItems.Add(exitToolStripMenuItem);

                menuStripMain.Items.Remove(helpToolStripMenuItem);
                menuStripMain.ResumeLayout();
                menuStripMain.Refresh();

                // Setup ToolStrip
                mainToolStrip.SuspendLayout();
                // Walks the toolbar from the end, so RemoveAt does not shift items that have not
                // been visited yet. Only the search button, the print screen button and
                // toolStripSeparator2 remain.
                for (int i = mainToolStrip.Items.Count - 1; i >= 0; i--)
                {
                    var item = mainToolStrip.Items[i];
                    if (item == toolBarButtonSearch || item == toolBarButtonPrintScreen ||
                        item == toolStripSeparator2)
                        continue;

                    mainToolStrip.Items.RemoveAt(i);
                }
                mainToolStrip.ResumeLayout();
                mainToolStrip.Refresh();

                // Only keep "Ethernet" tree node
                treeView1.BeginUpdate();
                // Removes every root node except the one at TreeIndex.Ethernet, again from the
                // end, so a removal does not change the indices still to be checked.
                for (int i = treeView1.Nodes.Count - 1; i >= 0; i--)
                {
                    if (treeView1.Nodes[i].Index != TreeIndex.Ethernet)
                        treeView1.Nodes.RemoveAt(i);
                }
                treeView1.EndUpdate();

                // Setup Customized Model Name if any
                if (m_customizedSettings.CustomAmax5070DeviceName != null)
                {
                    // The static product names on EcatSystem are replaced only when a custom name
                    // is given; a null name leaves the current name in place.
                    EcatSystem.ProductNameOfAmax5070 = m_customizedSettings.CustomAmax5070DeviceName;
                }
                if (m_customizedSettings.CustomAmax5074DeviceName != null)
                {
                    EcatSystem.ProductNameOfAmax5074 = m_customizedSettings.CustomAmax5074DeviceName;
                }

                // Setup Theme
                if (m_formTheme != null)
                {
                    // Theme colors are applied only in the customized branch, and only when a
                    // theme object exists.
                    treeView1.BackColor = m_formTheme.SurfaceBackground;
                    panelActive.BackColor = m_formTheme.SurfaceBackground;
                    menuStripMain.BackColor = m_formTheme.White;
                    menuStripMain.ForeColor = m_formTheme.MainText;
                    mainToolStrip.BackColor = m_formTheme.BackgroundLight;
                    statusStripMain.BackColor = m_formTheme.BackgroundLight;
                }
            }

            // The prompt reaches 100 and is closed before the registry checks, so it is gone even
            // when those checks throw.
            FormP.IncreaseBar(100);
            FormP.Update();
            FormP.Close();
            FormP = null;

            // Check whether enable automatic updating
            try
            {
                // If one of the three checks throws, the checks after it in this block are
                // skipped, but the form still finishes loading.
                CheckBrowserRegistrySetting(NativeMethods.ApplicationImageFileDescriptionName);
                CheckBrowserRegistrySetting(NativeMethods.ApplicationImageFileDescriptionDebuggerName);
                CheckAutomaticUpdateRegistrySetting();
            }
            catch { } // Don't care about the exception      
        }

        /// <summary>
        /// Turns a requested scale into one relative to the screen DPI by dividing it by the DPI
        /// factor, and writes the result to m_Scaling. For example, a scaling of 1.5 on a 144 DPI
        /// screen (factor 1.5) gives m_Scaling 1.0 and Rate150. For any DPI other than 96, 120,
        /// 144, 168 or 192, it sets m_Scaling to 1, reports Other and returns false.
        /// </summary>
        private bool SetScalingInit(float scaling, out ScalingDPI scalingDPI)
        {
            // A Graphics created for the zero window handle reads the screen DPI; the using block
            // disposes it on every return path.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Only exact horizontal DPI values match. 96 is the 100% baseline, so each step of
                // 24 DPI adds 0.25 to the divisor.
                if (graphics.DpiX == 96)
                {
                    m_Scaling = (float)(scaling / 1);
                    scalingDPI = ScalingDPI.Rate100;
                    return true;
                }
                else if (graphics.DpiX == 120)
                {
                    m_Scaling = (float)(scaling / 1.25);
                    scalingDPI = ScalingDPI.Rate125;
                    return true;
                }
                else if (graphics.DpiX == 144)
                {
                    m_Scaling = (float)(scaling / 1.5);
                    scalingDPI = ScalingDPI.Rate150;
                    return true;
                }
                else if (graphics.DpiX == 168)
                {
                    m_Scaling = (float)(scaling / 1.75);
                    scalingDPI = ScalingDPI.Rate175;
                    return true;
                }
                else if (graphics.DpiX == 192)
                {
                    m_Scaling = (float)(scaling / 2);
                    scalingDPI = ScalingDPI.Rate200;
                    return true;
                }

                m_Scaling = 1;
                scalingDPI = ScalingDPI.Other;
                return false;
            }
        }

        /// <summary>
        /// Asks before closing. Answering No sets e.Cancel, which keeps the form open and skips all
        /// of the cleanup below.
        /// </summary>
        private void FormMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            string cs = "Are you sure want to exit?";
            string caption = "Please Confirm";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;

            if (MessageBox.Show(this, cs, caption, buttons) == DialogResult.Yes)
            {
                // The save steps run before any teardown, so the state is still intact when it is
                // written. Settings are saved when auto-open is on, and then the dataset is
                // offered for saving only if it was marked as changed.
                if (GetAutoOpenFileState())
                {
                    SaveFileInitial();
                }
                if (m_bDataSetChanged == true)
                {         
                    cs = "DataSet is changed, do you want to save it?";
                    caption = "Please Confirm";

                    // Answering No here still lets the form close, and the dataset changes are not
                    // written.
                    if (MessageBox.Show(this, cs, caption, buttons, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        SaveDsXmlFile();
                    }
                }
                // Clears the active form first, then releases the local system dataset and closes
                // the device connection if one exists.
                SetActiveForm(null);

                if (m_dsInfoLocalSys != null)
                {
                    m_dsInfoLocalSys.Clear();
                    m_dsInfoLocalSys = null;
                }

                if (adamCtl!= null)
                    adamCtl.CloseDevice();

                // waitFormFunc is closed on every confirmed exit, so it must be non-null by the
                // time the form closes.
                waitFormFunc.Close();
            }
            else
            {
                e.Cancel = true;
            }        
        }

        private void toolBarMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The button's Tag must hold an integer string that matches one of the FunctionType
            // constants. int.Parse throws on a tag that is not an integer, and a value with no
            // matching case does nothing.
            int ButtonValue = int.Parse(e.Button.Tag.ToString());
            switch (ButtonValue)
            {
                case Advantech.AdamForm.FunctionType.OpenFile:
                    OpenDsXmlFile();
                    break;
                case Advantech.AdamForm.FunctionType.SaveFile:
                    SaveDsXmlFile();
                    break;
                case Advantech.AdamForm.FunctionType.Search:
                    SearchFunction();
                    break;
                case Advantech.AdamForm.FunctionType.AddDeviceToGroup:
                    AddDevicesToGroup();
                    break;
                case Advantech.AdamForm.FunctionType.Commander:
                    Fcn_Commander();
                    break;
                case Advantech.AdamForm.FunctionType.GroupConfigurate:
                    GroupConfiguration();
                    break;
                case Advantech.AdamForm.FunctionType.DataStream:
                    Fcn_DataStream();
                    break;
                case Advantech.AdamForm.FunctionType.PrintScreen:
                    PrintScreen();
                    break;
                case Advantech.AdamForm.FunctionType.ChangeWifiSetting:
                    // The Wi-Fi setting button calls MonitorApax with the selected tree node,
                    // which is null if nothing is selected.
                    MonitorApax(treeView1.SelectedNode);
                    break;
            }
        }

        /// <summary>
        /// Acts on right-clicks only. It first selects the node under the pointer, so menu commands
        /// act on that node, then chooses the context menu and its items from the node's root and
        /// depth (Level 0 is a root, 1 a child, 2 a grandchild). A click on empty space does
        /// nothing.
        /// </summary>
        private void treeView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode currentNode = treeView1.GetNodeAt(e.X, e.Y);
                if(currentNode != null)
                {
                    treeView1.SelectedNode = currentNode;

                    // Group configuration is reset to hidden before the branches run; only some
                    // branches turn it back on.
                    groupConfigurationToolStripMenuItem.Enabled = groupConfigurationToolStripMenuItem.Visible = false;

                    // IndexOf(...) == 0 is a prefix test on the root's text, so the branches are
                    // tried in order and the first matching prefix wins.
                    if (treeView1.SelectedNode.FullPath.IndexOf("Serial") == 0)
                    {
                        switch(treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);

                                searchDeviceToolStripMenuItem1.Enabled = searchDeviceToolStripMenuItem1.Visible = false;
                                refreshSubnodesToolStripMenuItem.Enabled = refreshSubnodesToolStripMenuItem.Visible = true;
                                addCOMPortsToolStripMenuItem.Enabled = addCOMPortsToolStripMenuItem.Visible = true;
                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                            case 1:
                                HideAllContextMenuItem(ctxMenuMainRoot);

                                // Device search under a serial port is offered only while a serial
                                // connection object exists.
                                if(m_adamCom!= null)
                                    searchDeviceToolStripMenuItem.Enabled = searchDeviceToolStripMenuItem.Visible = true;
                                else
                                    searchDeviceToolStripMenuItem.Enabled = searchDeviceToolStripMenuItem.Visible = false;

                                // A port with child device nodes can be grouped but not deleted;
                                // an empty port can be deleted but not grouped.
                                if (treeView1.SelectedNode.Nodes.Count > 0)
                                {
                                    addDevicesToGroupToolStripMenuItem.Enabled = addDevicesToGroupToolStripMenuItem.Visible = true;
                                    deleteTheCOMPortToolStripMenuItem.Enabled = deleteTheCOMPortToolStripMenuItem.Visible = false;
                                    comPortgroupConfigurationToolStripMenuItem.Enabled = comPortgroupConfigurationToolStripMenuItem.Visible = true;
                                }
                                else
                                {
                                    addDevicesToGroupToolStripMenuItem.Enabled = addDevicesToGroupToolStripMenuItem.Visible = false;
                                    deleteTheCOMPortToolStripMenuItem.Enabled = deleteTheCOMPortToolStripMenuItem.Visible = true;
                                    comPortgroupConfigurationToolStripMenuItem.Enabled = comPortgroupConfigurationToolStripMenuItem.Visible = false;
                                }

                                ctxMenuComLan.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                        }

                    }
                    else if(treeView1.SelectedNode.FullPath.IndexOf(EthernetTreeNodeName)== 0)
                    {
                        switch(treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                searchDeviceToolStripMenuItem1.Enabled = searchDeviceToolStripMenuItem1.Visible = true;
                                refreshSubnodesToolStripMenuItem.Enabled = refreshSubnodesToolStripMenuItem.Visible = true;
                                addCOMPortsToolStripMenuItem.Enabled = addCOMPortsToolStripMenuItem.Visible = false;
                                // Group configuration needs at least one found device and is never
                                // offered while customized settings are active.
                                groupConfigurationToolStripMenuItem.Enabled = groupConfigurationToolStripMenuItem.Visible = m_adamList.Count > 0 && m_customizedSettings == null;
                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                            case 1:
                                HideAllContextMenuItem(ctxMenuMainRoot);

                                // Only level-1 nodes whose image index is 7 get this menu; any
                                // other level-1 node returns here and no menu is shown.
                                if (treeView1.SelectedNode.ImageIndex == 7)
                                {
                                    searchDeviceToolStripMenuItem.Enabled = searchDeviceToolStripMenuItem.Visible = true;
                                    // Adding to a group also needs child device nodes and no
                                    // customized settings.
                                    if (treeView1.SelectedNode.Nodes.Count > 0 && m_customizedSettings == null)
                                        addDevicesToGroupToolStripMenuItem.Enabled = addDevicesToGroupToolStripMenuItem.Visible = true;                                       
                                    else                                     
                                        addDevicesToGroupToolStripMenuItem.Enabled = addDevicesToGroupToolStripMenuItem.Visible = false;
                                }
                                else
                                {
                                    return;
                                }

                                deleteTheCOMPortToolStripMenuItem.Enabled = deleteTheCOMPortToolStripMenuItem.Visible = false;
                                comPortgroupConfigurationToolStripMenuItem.Enabled = comPortgroupConfigurationToolStripMenuItem.Visible = false;
                                ctxMenuComLan.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                            case 2:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                if(treeView1.SelectedNode.ImageIndex == 54)  // Apax device
                                {
                                    searchDeviceToolStripMenuItem1.Enabled = searchDeviceToolStripMenuItem1.Visible = false;
                                    refreshSubnodesToolStripMenuItem.Enabled = refreshSubnodesToolStripMenuItem.Visible = false;
                                    addCOMPortsToolStripMenuItem.Enabled = addCOMPortsToolStripMenuItem.Visible = false;
                                    // Group configuration appears only when frmApax5070 exists and
                                    // has module slot information.
                                    groupConfigurationToolStripMenuItem.Enabled = groupConfigurationToolStripMenuItem.Visible =
                                        frmApax5070 != null && frmApax5070.ModuleSlotInfo != null;
                                }
                                else if (treeView1.SelectedNode.ImageIndex == 53 ||
                                    treeView1.SelectedNode.ImageIndex == 50)          // ADAM device
                                {
                                    // The node's Tag must be a valid index into m_adamList. The
                                    // edge hub binding item is turned on only when that device
                                    // supports it; otherwise it stays as HideAllContextMenuItem
                                    // left it.
                                    int adamIndex = Convert.ToInt32(treeView1.SelectedNode.Tag);
                                    AdamInformation info = (AdamInformation)m_adamList[adamIndex];

                                    if (IsSupportEdgeHub(info))
                                        bindToEdgehubToolStripMenuItem.Enabled = bindToEdgehubToolStripMenuItem.Visible = true;
                                }

                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                        }
                    }
                    else if(treeView1.SelectedNode.FullPath.IndexOf("Favorite")== 0)
                    {
                        switch(treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);

                                // Deleting all groups is offered only when at least one group
                                // exists.
                                addNewGroupToolStripMenuItem.Enabled = addNewGroupToolStripMenuItem.Visible = true;
                                if (treeView1.SelectedNode.Nodes.Count > 0)
                                    deleteAllGroupsToolStripMenuItem.Enabled = deleteAllGroupsToolStripMenuItem.Visible = true;  
                                else
                                    deleteAllGroupsToolStripMenuItem.Enabled = deleteAllGroupsToolStripMenuItem.Visible = false;
                              
                                ctxMenuGroupRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));

                                break;
                            case 1:
                                HideAllContextMenuItem(ctxMenuMainRoot);

                                addNewDeviceToolStripMenuItem.Enabled = addNewDeviceToolStripMenuItem.Visible = true;
                                modifyTheGroupToolStripMenuItem.Enabled = modifyTheGroupToolStripMenuItem.Visible = true;
                                deleteTheGroupToolStripMenuItem.Enabled = deleteTheGroupToolStripMenuItem.Visible = true;
                                // Connection diagnosis is offered only for a group that has at
                                // least one device.
                                if (treeView1.SelectedNode.Nodes.Count > 0)
                                    diagnoseConnectionToolStripMenuItem.Enabled = diagnoseConnectionToolStripMenuItem.Visible = true; 
                                else
                                    diagnoseConnectionToolStripMenuItem.Enabled = diagnoseConnectionToolStripMenuItem.Visible = false;
                  
                                ctxMenuGroup.Show(treeView1, new System.Drawing.Point(e.X, e.Y));

                                break;
                            case 2:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                modifyTheDeviceToolStripMenuItem.Enabled = modifyTheDeviceToolStripMenuItem.Visible = true;
                                deleteTheDeviceToolStripMenuItem.Enabled = deleteTheDeviceToolStripMenuItem.Visible = true;
                                // The sort items depend on the node's position among its siblings.
                                // With three devices, index 0 can only move down, index 2 can only
                                // move up, and index 1 can move both ways; a lone device gets
                                // neither item.
                                if (treeView1.SelectedNode.Parent.Nodes.Count > 1)
                                {
                                    if (treeView1.SelectedNode.Index == 0)
                                    {
                                        sortUpToolStripMenuItem.Enabled = sortUpToolStripMenuItem.Visible = false;
                                        sortDownToolStripMenuItem.Enabled = sortDownToolStripMenuItem.Visible = true;
                                    }
                                    else if (treeView1.SelectedNode.Index == treeView1.SelectedNode.Parent.Nodes.Count - 1)
                                    {
                                        sortUpToolStripMenuItem.Enabled = sortUpToolStripMenuItem.Visible = true;  
                                        sortDownToolStripMenuItem.Enabled = sortDownToolStripMenuItem.Visible = false;
                                    }
                                    else
                                    {
                                        sortUpToolStripMenuItem.Enabled = sortUpToolStripMenuItem.Visible = true;  
                                        sortDownToolStripMenuItem.Enabled = sortDownToolStripMenuItem.Visible = true;
                                    }
                                }
                                else
                                {
                                    sortUpToolStripMenuItem.Enabled = sortUpToolStripMenuItem.Visible = false;
                                    sortDownToolStripMenuItem.Enabled = sortDownToolStripMenuItem.Visible = false;
                                }
                                diagnoseToolStripMenuItem.Enabled = diagnoseToolStripMenuItem.Visible = true;     
                                ctxMenuDevice.Show(treeView1, new System.Drawing.Point(e.X, e.Y));

                                break;
                        }
                    }
                    else if (treeView1.SelectedNode.FullPath.IndexOf("ADAM") == 0)
                    {
                        // The ADAM root menu matches the serial root menu. Its children always
                        // allow deletion and never offer search or grouping.
                        switch (treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                searchDeviceToolStripMenuItem1.Enabled = searchDeviceToolStripMenuItem1.Visible = false;
                                refreshSubnodesToolStripMenuItem.Enabled = refreshSubnodesToolStripMenuItem.Visible = true;
                                addCOMPortsToolStripMenuItem.Enabled = addCOMPortsToolStripMenuItem.Visible = true;
                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                            case 1:
                                HideAllContextMenuItem(ctxMenuMainRoot);

                                searchDeviceToolStripMenuItem.Enabled = searchDeviceToolStripMenuItem.Visible = false;
                                addDevicesToGroupToolStripMenuItem.Enabled = addDevicesToGroupToolStripMenuItem.Visible = false;
                                deleteTheCOMPortToolStripMenuItem.Enabled = deleteTheCOMPortToolStripMenuItem.Visible = true;

                                ctxMenuComLan.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                        }
                    }
                    else if (treeView1.SelectedNode.FullPath.IndexOf("Wireless") == 0)
                    {
                        switch (treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                searchDeviceToolStripMenuItem1.Enabled = searchDeviceToolStripMenuItem1.Visible = false;
                                refreshSubnodesToolStripMenuItem.Enabled = refreshSubnodesToolStripMenuItem.Visible = true;
                                addCOMPortsToolStripMenuItem.Enabled = addCOMPortsToolStripMenuItem.Visible = true;
                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                            case 1:
                                HideAllContextMenuItem(ctxMenuMainRoot);

                                // Unlike the serial branch, a wireless port can never be added to
                                // a group, and deletion depends only on whether the port has child
                                // nodes.
                                if (m_adamCom != null)
                                    searchDeviceToolStripMenuItem.Enabled = searchDeviceToolStripMenuItem.Visible = true;
                                else
                                    searchDeviceToolStripMenuItem.Enabled = searchDeviceToolStripMenuItem.Visible = false;
                              
                                addDevicesToGroupToolStripMenuItem.Enabled = addDevicesToGroupToolStripMenuItem.Visible = false;

                                if (treeView1.SelectedNode.Nodes.Count > 0)
                                    deleteTheCOMPortToolStripMenuItem.Enabled = deleteTheCOMPortToolStripMenuItem.Visible = false;
                                else
                                    deleteTheCOMPortToolStripMenuItem.Enabled = deleteTheCOMPortToolStripMenuItem.Visible = true;

                                ctxMenuComLan.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                            case 2:
                                // Level-2 nodes show a menu only after a coordinator left-click.
                                // In initial mode the WSN menu appears without resetting the main
                                // root items; otherwise the main root menu is shown. In both cases
                                // group configuration needs a non-empty CoorList.
                                if (m_bLeftMouseClickOnCoordinator == true && m_bWsnUnderInitialMode == true)
                                {
                                    groupConfigurationToolStripMenuItem2.Enabled = groupConfigurationToolStripMenuItem2.Visible = CoorList.Count > 0;
                                    ctxMenuWsn.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                }
                                else if (m_bLeftMouseClickOnCoordinator == true)
                                {
                                    HideAllContextMenuItem(ctxMenuMainRoot);
                                    searchDeviceToolStripMenuItem1.Enabled = searchDeviceToolStripMenuItem1.Visible = false;
                                    refreshSubnodesToolStripMenuItem.Enabled = refreshSubnodesToolStripMenuItem.Visible = false;
                                    addCOMPortsToolStripMenuItem.Enabled = addCOMPortsToolStripMenuItem.Visible = false;
                                    groupConfigurationToolStripMenuItem.Enabled = groupConfigurationToolStripMenuItem.Visible = CoorList.Count > 0;
                                    ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                }
                                break;
                        }
                    }
                    else if (treeView1.SelectedNode.FullPath.IndexOf("RFID") == 0)
                    {
                        switch (treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                // RFID roots offer reader search, and their children offer tag
                                // search.
                                searchRfidReaderToolStripMenuItem.Enabled = searchRfidReaderToolStripMenuItem.Visible = true;
                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                            case 1:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                searchTagsToolStripMenuItem.Enabled = searchTagsToolStripMenuItem.Visible = true;
                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                        }
                    }
                    else if (treeView1.SelectedNode.FullPath.IndexOf(EdgeHubTreeNodeName) == 0)
                    {
                        switch (treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                // The root menu appears only while the user is logged in with a
                                // valid token. An expired token logs the user out, shows a notice,
                                // switches the UI to the logged-out state and returns without a
                                // menu. Level-1 nodes never get a menu here.
                                if ((m_edgeHubLib != null) && m_edgeHubLib.IsLogin)
                                {
                                    if (m_edgeHubLib.IsTokenExpired())
                                    {
                                        m_edgeHubLib.Logout();
                                        MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        CallBack_EdgeHubSwitchToLogoutState();
                                        return;
                                    }
                                 
                                    refreshSubnodesToolStripMenuItem.Enabled = refreshSubnodesToolStripMenuItem.Visible = true;
                                    // Group configuration needs at least one child node under the
                                    // edge hub root.
                                    groupConfigurationToolStripMenuItem.Enabled = groupConfigurationToolStripMenuItem.Visible = treeView1.SelectedNode.Nodes.Count > 0;
                                    ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                }
                                break;
                            case 2:
                                if ((m_edgeHubLib != null) && m_edgeHubLib.IsLogin)
                                {
                                    if (m_edgeHubLib.IsTokenExpired())
                                    {
                                        m_edgeHubLib.Logout();
                                        MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        CallBack_EdgeHubSwitchToLogoutState();
                                        return;
                                    }

                                    HideAllContextMenuItem(ctxMenuMainRoot);

                                    removeFromEdgeHubToolStripMenuItem.Enabled = removeFromEdgeHubToolStripMenuItem.Visible = true;

                                    // The Tag is read as an index into m_edgeHubDeviceInfoList.
                                    // The count and range checks make an index past the end count
                                    // as not connected, so the associate item is shown for it.
                                    int index = Convert.ToInt32(treeView1.SelectedNode.Tag);

                                    bool device_is_connected = false;

                                    if ((m_edgeHubDeviceInfoList.Count > 0) &&
                                        (index < m_edgeHubDeviceInfoList.Count) &&
                                        ((MqttDeviceInfo)m_edgeHubDeviceInfoList[index]).Connected)
                                        device_is_connected = true;

                                    // Associating is offered only for a device that is not
                                    // connected, while removal is offered for every device node.
                                    if (!device_is_connected)
                                        associateDeviceToolStripMenuItem.Enabled = associateDeviceToolStripMenuItem.Visible = true;

                                    ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                }
                                break;
                        }
                    }
                    else if (treeView1.SelectedNode.FullPath.IndexOf(UserCloudTreeNodeName) == 0)
                    {
                        // User cloud nodes get a menu only at the root: device search, plus group
                        // configuration when m_adamCloudList has entries.
                        switch (treeView1.SelectedNode.Level)
                        {
                            case 0:
                                HideAllContextMenuItem(ctxMenuMainRoot);
                                searchDeviceToolStripMenuItem1.Enabled = searchDeviceToolStripMenuItem1.Visible = true;
                                groupConfigurationToolStripMenuItem.Enabled = groupConfigurationToolStripMenuItem.Visible = m_adamCloudList.Count > 0;
                                ctxMenuMainRoot.Show(treeView1, new System.Drawing.Point(e.X, e.Y));
                                break;
                        }
                    }
                }
            }
        }
    }
}
