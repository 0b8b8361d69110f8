using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Microsoft.Win32;

using Advantech.Adam;
using Advantech.Common;


namespace AdamNET
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Root tree-node icons are imageList2 positions, so reordering its images changes them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Serial", 0, 0);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode(EthernetTreeNodeName, 1, 1);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Favorite Group", 2, 2);
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("ADAM4500_5510Series", 3, 3);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Wireless Sensor Networks", 4, 4);
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode(UserCloudTreeNodeName, 78, 78);
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode(EdgeHubTreeNodeName, 79, 79);
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("RFID", 60, 60);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.panelActive = new System.Windows.Forms.Panel();
            this.ctxMenuDevice = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.modifyTheDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTheDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.sortUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.diagnoseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuGroupRoot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyTheGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTheGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.diagnoseConnectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuComLan = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.searchDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addDevicesToGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTheCOMPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comPortgroupConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuMainRoot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.searchDeviceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshSubnodesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCOMPortsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchRfidReaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchTagsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bindToEdgehubToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromEdgeHubToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.associateDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuWsn = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.autoConfigDeviceSlaveIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupConfigurationToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFavoriteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFavoriteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.autoInitialGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchDeviceToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.addDevicesToGroupToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.groupConfigurationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.terminalForCommandTestingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htmlFilesPackagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.monitorStreamEventDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitorPeerToPeerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitorGCLIODataMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitorAPAXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.wISEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aPConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.networkMonitoringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mQTTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.favoriteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.deviceSortUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceSortDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.diagnoseToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshSerialAndEthernetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCOMPortsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.CloudIoFileServerPortSettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.showTreeViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allowCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FontAdjustToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TextSize100toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TextSize120toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoFontSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showDeviceSearchLocalPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageCertificateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkUpToDateOnTheWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelMod = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelAct = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolBarButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonSearch = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonAddDvzToGroup = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonTerminal = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonGroupConfig = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonDataStream = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonPrintScreen = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBarButtonApaxMonitor = new System.Windows.Forms.ToolStripButton();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAdjSize = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNTP = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonBindToEdgeHub = new System.Windows.Forms.ToolStripButton();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnWndClose = new System.Windows.Forms.Button();
            this.btnWndMax = new System.Windows.Forms.Button();
            this.btnWndMin = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.aMAX5070ModbusTableBuilderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.ctxMenuDevice.SuspendLayout();
            this.ctxMenuGroupRoot.SuspendLayout();
            this.ctxMenuGroup.SuspendLayout();
            this.ctxMenuComLan.SuspendLayout();
            this.ctxMenuMainRoot.SuspendLayout();
            this.ctxMenuWsn.SuspendLayout();
            this.menuStripMain.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "APAX2.ico");
            this.imageList1.Images.SetKeyName(8, "1-0024-48.ico");
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "");
            this.imageList2.Images.SetKeyName(1, "");
            this.imageList2.Images.SetKeyName(2, "");
            this.imageList2.Images.SetKeyName(3, "");
            this.imageList2.Images.SetKeyName(4, "Adam2000.ico");
            this.imageList2.Images.SetKeyName(5, "");
            this.imageList2.Images.SetKeyName(6, "");
            this.imageList2.Images.SetKeyName(7, "");
            this.imageList2.Images.SetKeyName(8, "");
            this.imageList2.Images.SetKeyName(9, "");
            this.imageList2.Images.SetKeyName(10, "");
            this.imageList2.Images.SetKeyName(11, "");
            this.imageList2.Images.SetKeyName(12, "");
            this.imageList2.Images.SetKeyName(13, "");
            this.imageList2.Images.SetKeyName(14, "");
            this.imageList2.Images.SetKeyName(15, "");
            this.imageList2.Images.SetKeyName(16, "");
            this.imageList2.Images.SetKeyName(17, "");
            this.imageList2.Images.SetKeyName(18, "");
            this.imageList2.Images.SetKeyName(19, "");
            this.imageList2.Images.SetKeyName(20, "");
            this.imageList2.Images.SetKeyName(21, "");
            this.imageList2.Images.SetKeyName(22, "");
            this.imageList2.Images.SetKeyName(23, "");
            this.imageList2.Images.SetKeyName(24, "");
            this.imageList2.Images.SetKeyName(25, "");
            this.imageList2.Images.SetKeyName(26, "");
            this.imageList2.Images.SetKeyName(27, "");
            this.imageList2.Images.SetKeyName(28, "");
            this.imageList2.Images.SetKeyName(29, "");
            this.imageList2.Images.SetKeyName(30, "");
            this.imageList2.Images.SetKeyName(31, "");
            this.imageList2.Images.SetKeyName(32, "");
            this.imageList2.Images.SetKeyName(33, "");
            this.imageList2.Images.SetKeyName(34, "");
            this.imageList2.Images.SetKeyName(35, "");
            this.imageList2.Images.SetKeyName(36, "");
            this.imageList2.Images.SetKeyName(37, "");
            this.imageList2.Images.SetKeyName(mainToolStripMinHeigh, "");
            this.imageList2.Images.SetKeyName(39, "");
            this.imageList2.Images.SetKeyName(40, "");
            this.imageList2.Images.SetKeyName(41, "Adam2000.ico");
            this.imageList2.Images.SetKeyName(42, "FolderClose.ico");
            this.imageList2.Images.SetKeyName(43, "FolderOpen.ico");
            this.imageList2.Images.SetKeyName(44, "Adam2000.ico");
            this.imageList2.Images.SetKeyName(45, "FolderClose.ico");
            this.imageList2.Images.SetKeyName(46, "FolderOpen.ico");
            this.imageList2.Images.SetKeyName(47, "Adam2000.ico");
            this.imageList2.Images.SetKeyName(48, "2-0021-32.ico");
            this.imageList2.Images.SetKeyName(49, "2-0020-32.ico");
            this.imageList2.Images.SetKeyName(50, "A6200.ico");
            this.imageList2.Images.SetKeyName(51, "A6200Sel.ico");
            this.imageList2.Images.SetKeyName(52, "ADAM5000-32.ico");
            this.imageList2.Images.SetKeyName(53, "ADAM-32.ico");
            this.imageList2.Images.SetKeyName(54, "Apax5070.ico");
            this.imageList2.Images.SetKeyName(55, "Apax5071.ico");
            this.imageList2.Images.SetKeyName(56, "Apax5072.ico");
            this.imageList2.Images.SetKeyName(57, "ADAMT100.bmp");
            this.imageList2.Images.SetKeyName(58, "ADAMT200.bmp");
            this.imageList2.Images.SetKeyName(59, "ADAM3600.bmp");
            this.imageList2.Images.SetKeyName(mainToolStripMaxHeigh, "rfid.png");
            this.imageList2.Images.SetKeyName(61, "AMAX5070.bmp");
            this.imageList2.Images.SetKeyName(62, "AMAX5072.bmp");
            this.imageList2.Images.SetKeyName(63, "AMAX5074CommErrMiddle.bmp");
            this.imageList2.Images.SetKeyName(64, "AMAX5074CommErrHight.bmp");
            this.imageList2.Images.SetKeyName(65, "AMAX5074Conflict.bmp");
            this.imageList2.Images.SetKeyName(66, "AMAX5074.bmp");
            this.imageList2.Images.SetKeyName(67, "AMAX5000IO.bmp");
            this.imageList2.Images.SetKeyName(68, "AMAX5000IO_CommErrMiddle.bmp");
            this.imageList2.Images.SetKeyName(69, "AMAX5000IO_CommErrHight.bmp");
            this.imageList2.Images.SetKeyName(70, "AMAX-5000IO_disconnected.bmp");
            this.imageList2.Images.SetKeyName(71, "AMAX-5074_disconnected.bmp");
            this.imageList2.Images.SetKeyName(72, "AMAX5000IO_CommNormal.bmp");
            this.imageList2.Images.SetKeyName(73, "AMAX5074CommNormal.bmp");
            this.imageList2.Images.SetKeyName(74, "AMAT6200.BMP");
            this.imageList2.Images.SetKeyName(75, "AMAT6200Sel.BMP");
            this.imageList2.Images.SetKeyName(76, "ADAM25Z1.BMP");
            this.imageList2.Images.SetKeyName(77, "ADAM25Z1Sel .BMP");
            this.imageList2.Images.SetKeyName(78, "Cloud.BMP");
            this.imageList2.Images.SetKeyName(79, "EdgeHub.png");
            this.imageList2.Images.SetKeyName(80, "ADAM-32-offline.ico");
            this.imageList2.Images.SetKeyName(81, "AMAX5000IO_Not_Config.bmp");
            this.imageList2.Images.SetKeyName(82, "ADAM-500.png");
            this.imageList2.Images.SetKeyName(83, "ADAM-500 Selected.png");
            this.imageList2.Images.SetKeyName(84, "Adam500Chk.png");
            this.imageList2.Images.SetKeyName(85, "ADAM-500 Selected.png");
            this.imageList2.Images.SetKeyName(86, "ADAM-500 Modbus.png");
            this.imageList2.Images.SetKeyName(87, "ADAM-500 Modbus selected.png");
            this.imageList2.Images.SetKeyName(88, "ADAM-500E Modbus.png");
            this.imageList2.Images.SetKeyName(89, "ADAM-500E Modbus selected.png");
            this.imageList2.Images.SetKeyName(90, "ADAM-200PN Modbus.png");
            this.imageList2.Images.SetKeyName(91, "ADAM-200PN Selected.png");
            this.imageList2.Images.SetKeyName(92, "ADAM6000SecureMode.BMP");
            this.imageList2.Images.SetKeyName(93, "ADAM6000SecureModeSel.BMP");
            this.imageList2.Images.SetKeyName(94, "AMAX-5070Sel.bmp");
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList2;
            this.treeView1.Location = new System.Drawing.Point(0, 83);
            this.treeView1.Name = "treeView1";
            treeNode1.ImageIndex = 0;
            treeNode1.Name = "";
            treeNode1.SelectedImageIndex = 0;
            treeNode1.Text = "Serial";
            treeNode2.ImageIndex = 1;
            treeNode2.Name = "";
            treeNode2.SelectedImageIndex = 1;
            treeNode2.Text = EthernetTreeNodeName;
            treeNode3.ImageIndex = 2;
            treeNode3.Name = "";
            treeNode3.SelectedImageIndex = 2;
            treeNode3.Text = "Favorite Group";
            treeNode4.ImageIndex = 3;
            treeNode4.Name = "";
            treeNode4.SelectedImageIndex = 3;
            treeNode4.Text = "ADAM4500_5510Series";
            treeNode5.ImageIndex = 4;
            treeNode5.Name = "";
            treeNode5.SelectedImageIndex = 4;
            treeNode5.Text = "Wireless Sensor Networks";
            treeNode6.ImageIndex = 78;
            treeNode6.Name = "Node0";
            treeNode6.SelectedImageIndex = 78;
            treeNode6.Text = UserCloudTreeNodeName;
            treeNode7.ImageIndex = 79;
            treeNode7.Name = "Node0";
            treeNode7.SelectedImageIndex = 79;
            treeNode7.Text = EdgeHubTreeNodeName;
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8});
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(247, 578);
            this.treeView1.TabIndex = 4;
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
            this.treeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseUp);
            // 
            // panelActive
            // 
            this.panelActive.AutoScroll = true;
            this.panelActive.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelActive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelActive.Location = new System.Drawing.Point(249, 83);
            this.panelActive.Name = "panelActive";
            this.panelActive.Size = new System.Drawing.Size(762, 578);
            this.panelActive.TabIndex = 7;
            // 
            // ctxMenuDevice
            // 
            this.ctxMenuDevice.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMenuDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modifyTheDeviceToolStripMenuItem,
            this.deleteTheDeviceToolStripMenuItem,
            this.toolStripMenuItem2,
            this.sortUpToolStripMenuItem,
            this.sortDownToolStripMenuItem,
            this.toolStripMenuItem1,
            this.diagnoseToolStripMenuItem});
            this.ctxMenuDevice.Name = "ctxMenuDevice";
            this.ctxMenuDevice.Size = new System.Drawing.Size(181, 126);
            // 
            // modifyTheDeviceToolStripMenuItem
            // 
            this.modifyTheDeviceToolStripMenuItem.Name = "modifyTheDeviceToolStripMenuItem";
            this.modifyTheDeviceToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.modifyTheDeviceToolStripMenuItem.Text = "Modify The Device";
            this.modifyTheDeviceToolStripMenuItem.Click += new System.EventHandler(this.modifyTheDeviceToolStripMenuItem_Click);
            // 
            // deleteTheDeviceToolStripMenuItem
            // 
            this.deleteTheDeviceToolStripMenuItem.Name = "deleteTheDeviceToolStripMenuItem";
            this.deleteTheDeviceToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deleteTheDeviceToolStripMenuItem.Text = "Delete The Device";
            this.deleteTheDeviceToolStripMenuItem.Click += new System.EventHandler(this.deleteTheDeviceToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(177, 6);
            // 
            // sortUpToolStripMenuItem
            // 
            this.sortUpToolStripMenuItem.Name = "sortUpToolStripMenuItem";
            this.sortUpToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sortUpToolStripMenuItem.Text = "Sort Up";
            this.sortUpToolStripMenuItem.Click += new System.EventHandler(this.sortUpToolStripMenuItem_Click);
            // 
            // sortDownToolStripMenuItem
            // 
            this.sortDownToolStripMenuItem.Name = "sortDownToolStripMenuItem";
            this.sortDownToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sortDownToolStripMenuItem.Text = "Sort Down";
            this.sortDownToolStripMenuItem.Click += new System.EventHandler(this.sortDownToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(177, 6);
            // 
            // diagnoseToolStripMenuItem
            // 
            this.diagnoseToolStripMenuItem.Name = "diagnoseToolStripMenuItem";
            this.diagnoseToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.diagnoseToolStripMenuItem.Text = "Diagnose";
            this.diagnoseToolStripMenuItem.Click += new System.EventHandler(this.diagnoseToolStripMenuItem_Click);
            // 
            // ctxMenuGroupRoot
            // 
            this.ctxMenuGroupRoot.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMenuGroupRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewGroupToolStripMenuItem,
            this.deleteAllGroupsToolStripMenuItem});
            this.ctxMenuGroupRoot.Name = "ctxMenuGroupRoot";
            this.ctxMenuGroupRoot.Size = new System.Drawing.Size(173, 48);
            // 
            // addNewGroupToolStripMenuItem
            // 
            this.addNewGroupToolStripMenuItem.Name = "addNewGroupToolStripMenuItem";
            this.addNewGroupToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.addNewGroupToolStripMenuItem.Text = "Add New Group";
            this.addNewGroupToolStripMenuItem.Click += new System.EventHandler(this.addNewGroupToolStripMenuItem_Click);
            // 
            // deleteAllGroupsToolStripMenuItem
            // 
            this.deleteAllGroupsToolStripMenuItem.Name = "deleteAllGroupsToolStripMenuItem";
            this.deleteAllGroupsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.deleteAllGroupsToolStripMenuItem.Text = "Delete All Groups";
            this.deleteAllGroupsToolStripMenuItem.Click += new System.EventHandler(this.deleteAllGroupsToolStripMenuItem_Click);
            // 
            // ctxMenuGroup
            // 
            this.ctxMenuGroup.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMenuGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewDeviceToolStripMenuItem,
            this.modifyTheGroupToolStripMenuItem,
            this.deleteTheGroupToolStripMenuItem,
            this.toolStripMenuItem3,
            this.diagnoseConnectionToolStripMenuItem});
            this.ctxMenuGroup.Name = "ctxMenuGroup";
            this.ctxMenuGroup.Size = new System.Drawing.Size(197, 98);
            // 
            // addNewDeviceToolStripMenuItem
            // 
            this.addNewDeviceToolStripMenuItem.Name = "addNewDeviceToolStripMenuItem";
            this.addNewDeviceToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.addNewDeviceToolStripMenuItem.Text = "Add New Device";
            this.addNewDeviceToolStripMenuItem.Click += new System.EventHandler(this.addNewDeviceToolStripMenuItem_Click);
            // 
            // modifyTheGroupToolStripMenuItem
            // 
            this.modifyTheGroupToolStripMenuItem.Name = "modifyTheGroupToolStripMenuItem";
            this.modifyTheGroupToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.modifyTheGroupToolStripMenuItem.Text = "Modify The Group";
            this.modifyTheGroupToolStripMenuItem.Click += new System.EventHandler(this.modifyTheGroupToolStripMenuItem_Click);
            // 
            // deleteTheGroupToolStripMenuItem
            // 
            this.deleteTheGroupToolStripMenuItem.Name = "deleteTheGroupToolStripMenuItem";
            this.deleteTheGroupToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.deleteTheGroupToolStripMenuItem.Text = "Delete The Group";
            this.deleteTheGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteTheGroupToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(193, 6);
            // 
            // diagnoseConnectionToolStripMenuItem
            // 
            this.diagnoseConnectionToolStripMenuItem.Name = "diagnoseConnectionToolStripMenuItem";
            this.diagnoseConnectionToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.diagnoseConnectionToolStripMenuItem.Text = "Diagnose Connection";
            this.diagnoseConnectionToolStripMenuItem.Click += new System.EventHandler(this.diagnoseConnectionToolStripMenuItem_Click);
            // 
            // ctxMenuComLan
            // 
            this.ctxMenuComLan.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMenuComLan.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchDeviceToolStripMenuItem,
            this.addDevicesToGroupToolStripMenuItem,
            this.deleteTheCOMPortToolStripMenuItem,
            this.comPortgroupConfigurationToolStripMenuItem});
            this.ctxMenuComLan.Name = "ctxMenuComLan";
            this.ctxMenuComLan.Size = new System.Drawing.Size(199, 92);
            // 
            // searchDeviceToolStripMenuItem
            // 
            this.searchDeviceToolStripMenuItem.Name = "searchDeviceToolStripMenuItem";
            this.searchDeviceToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.searchDeviceToolStripMenuItem.Text = "Search Device";
            this.searchDeviceToolStripMenuItem.Click += new System.EventHandler(this.searchDeviceToolStripMenuItem_Click);
            // 
            // addDevicesToGroupToolStripMenuItem
            // 
            this.addDevicesToGroupToolStripMenuItem.Name = "addDevicesToGroupToolStripMenuItem";
            this.addDevicesToGroupToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.addDevicesToGroupToolStripMenuItem.Text = "Add Devices to Group";
            this.addDevicesToGroupToolStripMenuItem.Click += new System.EventHandler(this.addDevicesToGroupToolStripMenuItem_Click);
            // 
            // deleteTheCOMPortToolStripMenuItem
            // 
            this.deleteTheCOMPortToolStripMenuItem.Name = "deleteTheCOMPortToolStripMenuItem";
            this.deleteTheCOMPortToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.deleteTheCOMPortToolStripMenuItem.Text = "Delete The COM port";
            this.deleteTheCOMPortToolStripMenuItem.Click += new System.EventHandler(this.deleteTheCOMPortToolStripMenuItem_Click);
            // 
            // comPortgroupConfigurationToolStripMenuItem
            // 
            this.comPortgroupConfigurationToolStripMenuItem.Name = "comPortgroupConfigurationToolStripMenuItem";
            this.comPortgroupConfigurationToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.comPortgroupConfigurationToolStripMenuItem.Text = "Group Configuration";
            this.comPortgroupConfigurationToolStripMenuItem.Click += new System.EventHandler(this.groupConfigurationToolStripMenuItem_Click);
            // 
            // ctxMenuMainRoot
            // 
            this.ctxMenuMainRoot.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMenuMainRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchDeviceToolStripMenuItem1,
            this.refreshSubnodesToolStripMenuItem,
            this.addCOMPortsToolStripMenuItem,
            this.groupConfigurationToolStripMenuItem,
            this.searchRfidReaderToolStripMenuItem,
            this.searchTagsToolStripMenuItem,
            this.bindToEdgehubToolStripMenuItem,
            this.removeFromEdgeHubToolStripMenuItem,
            this.associateDeviceToolStripMenuItem});
            this.ctxMenuMainRoot.Name = "ctxMenuMainRoot";
            this.ctxMenuMainRoot.Size = new System.Drawing.Size(192, 202);
            // 
            // searchDeviceToolStripMenuItem1
            // 
            this.searchDeviceToolStripMenuItem1.Name = "searchDeviceToolStripMenuItem1";
            this.searchDeviceToolStripMenuItem1.Size = new System.Drawing.Size(191, 22);
            this.searchDeviceToolStripMenuItem1.Text = "Search Device";
            this.searchDeviceToolStripMenuItem1.Click += new System.EventHandler(this.searchDeviceToolStripMenuItem1_Click);
            // 
            // refreshSubnodesToolStripMenuItem
            // 
            this.refreshSubnodesToolStripMenuItem.Name = "refreshSubnodesToolStripMenuItem";
            this.refreshSubnodesToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.refreshSubnodesToolStripMenuItem.Text = "Refresh Subnodes";
            this.refreshSubnodesToolStripMenuItem.Click += new System.EventHandler(this.refreshSubnodesToolStripMenuItem_Click);
            // 
            // addCOMPortsToolStripMenuItem
            // 
            this.addCOMPortsToolStripMenuItem.Name = "addCOMPortsToolStripMenuItem";
            this.addCOMPortsToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.addCOMPortsToolStripMenuItem.Text = "Add COM Ports";
            this.addCOMPortsToolStripMenuItem.Click += new System.EventHandler(this.addCOMPortsToolStripMenuItem_Click);
            // 
            // groupConfigurationToolStripMenuItem
            // 
            this.groupConfigurationToolStripMenuItem.Name = "groupConfigurationToolStripMenuItem";
            this.groupConfigurationToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.groupConfigurationToolStripMenuItem.Text = "Group Configuration";
            this.groupConfigurationToolStripMenuItem.Click += new System.EventHandler(this.groupConfigurationToolStripMenuItem_Click_1);
            // 
            // searchRfidReaderToolStripMenuItem
            // 
            this.searchRfidReaderToolStripMenuItem.Name = "searchRfidReaderToolStripMenuItem";
            this.searchRfidReaderToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.searchRfidReaderToolStripMenuItem.Text = "Search Reader";
            this.searchRfidReaderToolStripMenuItem.Click += new System.EventHandler(this.searchRfidReaderToolStripMenuItem_Click);
            // 
            // searchTagsToolStripMenuItem
            // 
            this.searchTagsToolStripMenuItem.Name = "searchTagsToolStripMenuItem";
            this.searchTagsToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.searchTagsToolStripMenuItem.Text = "Search Tags";
            this.searchTagsToolStripMenuItem.Click += new System.EventHandler(this.searchTagsToolStripMenuItem_Click);
            // 
            // bindToEdgehubToolStripMenuItem
            // 
            this.bindToEdgehubToolStripMenuItem.Name = "bindToEdgehubToolStripMenuItem";
            this.bindToEdgehubToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.bindToEdgehubToolStripMenuItem.Text = "Bind To EdgeHub";
            this.bindToEdgehubToolStripMenuItem.Click += new System.EventHandler(this.bindToEdgehubToolStripMenuItem_Click);
            // 
            // removeFromEdgeHubToolStripMenuItem
            // 
            this.removeFromEdgeHubToolStripMenuItem.Name = "removeFromEdgeHubToolStripMenuItem";
            this.removeFromEdgeHubToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.removeFromEdgeHubToolStripMenuItem.Text = "Remove Device";
            this.removeFromEdgeHubToolStripMenuItem.Click += new System.EventHandler(this.removeFromEdgeHubToolStripMenuItem_Click);
            // 
            // associateDeviceToolStripMenuItem
            // 
            this.associateDeviceToolStripMenuItem.Name = "associateDeviceToolStripMenuItem";
            this.associateDeviceToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.associateDeviceToolStripMenuItem.Text = "Associate Device";
            this.associateDeviceToolStripMenuItem.Click += new System.EventHandler(this.associateDeviceToolStripMenuItem_Click);
            // 
            // ctxMenuWsn
            // 
            this.ctxMenuWsn.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMenuWsn.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoConfigDeviceSlaveIDToolStripMenuItem,
            this.groupConfigurationToolStripMenuItem2});
            this.ctxMenuWsn.Name = "ctxMenuWsn";
            this.ctxMenuWsn.Size = new System.Drawing.Size(232, 48);
            // 
            // autoConfigDeviceSlaveIDToolStripMenuItem
            // 
            this.autoConfigDeviceSlaveIDToolStripMenuItem.Name = "autoConfigDeviceSlaveIDToolStripMenuItem";
            this.autoConfigDeviceSlaveIDToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.autoConfigDeviceSlaveIDToolStripMenuItem.Text = "Auto Config Device Slave ID";
            this.autoConfigDeviceSlaveIDToolStripMenuItem.Visible = false;
            this.autoConfigDeviceSlaveIDToolStripMenuItem.Click += new System.EventHandler(this.autoConfigDeviceSlaveIDToolStripMenuItem_Click);
            // 
            // groupConfigurationToolStripMenuItem2
            // 
            this.groupConfigurationToolStripMenuItem2.Name = "groupConfigurationToolStripMenuItem2";
            this.groupConfigurationToolStripMenuItem2.Size = new System.Drawing.Size(231, 22);
            this.groupConfigurationToolStripMenuItem2.Text = "Group Configuration";
            this.groupConfigurationToolStripMenuItem2.Click += new System.EventHandler(this.groupConfigurationToolStripMenuItem2_Click);
            // 
            // menuStripMain
            // 
            this.menuStripMain.BackColor = System.Drawing.Color.White;
            this.menuStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.setupToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 27);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(1011, 24);
            this.menuStripMain.TabIndex = 8;
            this.menuStripMain.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFavoriteGroupToolStripMenuItem,
            this.saveFavoriteGroupToolStripMenuItem,
            this.toolStripMenuItem4,
            this.autoInitialGroupToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(mainToolStripMinHeigh, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openFavoriteGroupToolStripMenuItem
            // 
            this.openFavoriteGroupToolStripMenuItem.Name = "openFavoriteGroupToolStripMenuItem";
            this.openFavoriteGroupToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.openFavoriteGroupToolStripMenuItem.Text = "&Open Favorite Group";
            this.openFavoriteGroupToolStripMenuItem.Click += new System.EventHandler(this.openFavoriteGroupToolStripMenuItem_Click);
            // 
            // saveFavoriteGroupToolStripMenuItem
            // 
            this.saveFavoriteGroupToolStripMenuItem.Name = "saveFavoriteGroupToolStripMenuItem";
            this.saveFavoriteGroupToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.saveFavoriteGroupToolStripMenuItem.Text = "&Save Favorite Group";
            this.saveFavoriteGroupToolStripMenuItem.Click += new System.EventHandler(this.saveFavoriteGroupToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(190, 6);
            // 
            // autoInitialGroupToolStripMenuItem
            // 
            this.autoInitialGroupToolStripMenuItem.Name = "autoInitialGroupToolStripMenuItem";
            this.autoInitialGroupToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.autoInitialGroupToolStripMenuItem.Text = "&Auto-Initial Group";
            this.autoInitialGroupToolStripMenuItem.Click += new System.EventHandler(this.autoInitialGroupToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(190, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchDeviceToolStripMenuItem2,
            this.addDevicesToGroupToolStripMenuItem1,
            this.groupConfigurationToolStripMenuItem1,
            this.toolStripMenuItem5,
            this.terminalForCommandTestingToolStripMenuItem,
            this.printScreenToolStripMenuItem,
            this.htmlFilesPackagerToolStripMenuItem,
            this.toolStripMenuItem6,
            this.monitorStreamEventDataToolStripMenuItem,
            this.monitorPeerToPeerToolStripMenuItem,
            this.monitorGCLIODataMessageToolStripMenuItem,
            this.monitorAPAXToolStripMenuItem,
            this.toolStripMenuItem12,
            this.wISEToolStripMenuItem,
            this.mQTTToolStripMenuItem,
            this.aMAX5070ModbusTableBuilderToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // searchDeviceToolStripMenuItem2
            // 
            this.searchDeviceToolStripMenuItem2.Name = "searchDeviceToolStripMenuItem2";
            this.searchDeviceToolStripMenuItem2.Size = new System.Drawing.Size(266, 22);
            this.searchDeviceToolStripMenuItem2.Text = "&Search Device";
            this.searchDeviceToolStripMenuItem2.Click += new System.EventHandler(this.searchDeviceToolStripMenuItem2_Click);
            // 
            // addDevicesToGroupToolStripMenuItem1
            // 
            this.addDevicesToGroupToolStripMenuItem1.Name = "addDevicesToGroupToolStripMenuItem1";
            this.addDevicesToGroupToolStripMenuItem1.Size = new System.Drawing.Size(266, 22);
            this.addDevicesToGroupToolStripMenuItem1.Text = "&Add Devices to Group";
            this.addDevicesToGroupToolStripMenuItem1.Click += new System.EventHandler(this.addDevicesToGroupToolStripMenuItem1_Click);
            // 
            // groupConfigurationToolStripMenuItem1
            // 
            this.groupConfigurationToolStripMenuItem1.Name = "groupConfigurationToolStripMenuItem1";
            this.groupConfigurationToolStripMenuItem1.Size = new System.Drawing.Size(266, 22);
            this.groupConfigurationToolStripMenuItem1.Text = "&Group Configuration";
            this.groupConfigurationToolStripMenuItem1.Click += new System.EventHandler(this.groupConfigurationToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(263, 6);
            // 
            // terminalForCommandTestingToolStripMenuItem
            // 
            this.terminalForCommandTestingToolStripMenuItem.Name = "terminalForCommandTestingToolStripMenuItem";
            this.terminalForCommandTestingToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.terminalForCommandTestingToolStripMenuItem.Text = "&Terminal for Command Testing";
            this.terminalForCommandTestingToolStripMenuItem.Click += new System.EventHandler(this.terminalForCommandTestingToolStripMenuItem_Click);
            // 
            // printScreenToolStripMenuItem
            // 
            this.printScreenToolStripMenuItem.Name = "printScreenToolStripMenuItem";
            this.printScreenToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.printScreenToolStripMenuItem.Text = "&Print Screen";
            this.printScreenToolStripMenuItem.Click += new System.EventHandler(this.printScreenToolStripMenuItem_Click);
            // 
            // htmlFilesPackagerToolStripMenuItem
            // 
            this.htmlFilesPackagerToolStripMenuItem.Name = "htmlFilesPackagerToolStripMenuItem";
            this.htmlFilesPackagerToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.htmlFilesPackagerToolStripMenuItem.Text = "Html Files Packager";
            this.htmlFilesPackagerToolStripMenuItem.Click += new System.EventHandler(this.htmlFilesPackagerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(263, 6);
            // 
            // monitorStreamEventDataToolStripMenuItem
            // 
            this.monitorStreamEventDataToolStripMenuItem.Name = "monitorStreamEventDataToolStripMenuItem";
            this.monitorStreamEventDataToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.monitorStreamEventDataToolStripMenuItem.Text = "Monitor Stream/Event Data";
            this.monitorStreamEventDataToolStripMenuItem.Click += new System.EventHandler(this.monitorStreamEventDataToolStripMenuItem_Click);
            // 
            // monitorPeerToPeerToolStripMenuItem
            // 
            this.monitorPeerToPeerToolStripMenuItem.Name = "monitorPeerToPeerToolStripMenuItem";
            this.monitorPeerToPeerToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.monitorPeerToPeerToolStripMenuItem.Text = "Monitor Peer to Peer";
            this.monitorPeerToPeerToolStripMenuItem.Click += new System.EventHandler(this.monitorPeerToPeerToolStripMenuItem_Click);
            // 
            // monitorGCLIODataMessageToolStripMenuItem
            // 
            this.monitorGCLIODataMessageToolStripMenuItem.Name = "monitorGCLIODataMessageToolStripMenuItem";
            this.monitorGCLIODataMessageToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.monitorGCLIODataMessageToolStripMenuItem.Text = "Monitor GCL IO Data Message";
            this.monitorGCLIODataMessageToolStripMenuItem.Click += new System.EventHandler(this.monitorGCLIODataMessageToolStripMenuItem_Click);
            // 
            // monitorAPAXToolStripMenuItem
            // 
            this.monitorAPAXToolStripMenuItem.Enabled = false;
            this.monitorAPAXToolStripMenuItem.Name = "monitorAPAXToolStripMenuItem";
            this.monitorAPAXToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.monitorAPAXToolStripMenuItem.Text = "Monitor APAX";
            this.monitorAPAXToolStripMenuItem.Click += new System.EventHandler(this.monitorAPAXToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(263, 6);
            // 
            // wISEToolStripMenuItem
            // 
            this.wISEToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aPConfigurationToolStripMenuItem,
            this.networkMonitoringToolStripMenuItem});
            this.wISEToolStripMenuItem.Name = "wISEToolStripMenuItem";
            this.wISEToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.wISEToolStripMenuItem.Text = "WISE";
            // 
            // aPConfigurationToolStripMenuItem
            // 
            this.aPConfigurationToolStripMenuItem.Name = "aPConfigurationToolStripMenuItem";
            this.aPConfigurationToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.aPConfigurationToolStripMenuItem.Text = "AP Scanner";
            this.aPConfigurationToolStripMenuItem.Click += new System.EventHandler(this.aPConfigurationToolStripMenuItem_Click);
            // 
            // networkMonitoringToolStripMenuItem
            // 
            this.networkMonitoringToolStripMenuItem.Name = "networkMonitoringToolStripMenuItem";
            this.networkMonitoringToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.networkMonitoringToolStripMenuItem.Text = "Topology";
            this.networkMonitoringToolStripMenuItem.Click += new System.EventHandler(this.networkMonitoringToolStripMenuItem_Click);
            // 
            // mQTTToolStripMenuItem
            // 
            this.mQTTToolStripMenuItem.Name = "mQTTToolStripMenuItem";
            this.mQTTToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.mQTTToolStripMenuItem.Text = "MQTT (For web socket only)";
            this.mQTTToolStripMenuItem.Click += new System.EventHandler(this.mQTTToolStripMenuItem_Click);
            // 
            // setupToolStripMenuItem
            // 
            this.setupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.favoriteGroupToolStripMenuItem,
            this.refreshSerialAndEthernetToolStripMenuItem,
            this.addCOMPortsToolStripMenuItem1,
            this.CloudIoFileServerPortSettingToolStripMenuItem,
            this.toolStripMenuItem9,
            this.showTreeViewToolStripMenuItem,
            this.allowCalibrationToolStripMenuItem,
            this.FontAdjustToolStripMenuItem,
            this.showDeviceSearchLocalPortToolStripMenuItem,
            this.manageCertificateToolStripMenuItem});
            this.setupToolStripMenuItem.Name = "setupToolStripMenuItem";
            this.setupToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.setupToolStripMenuItem.Text = "&Setup";
            // 
            // favoriteGroupToolStripMenuItem
            // 
            this.favoriteGroupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.modifyToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem7,
            this.deviceSortUpToolStripMenuItem,
            this.deviceSortDownToolStripMenuItem,
            this.toolStripMenuItem8,
            this.diagnoseToolStripMenuItem1});
            this.favoriteGroupToolStripMenuItem.Name = "favoriteGroupToolStripMenuItem";
            this.favoriteGroupToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.favoriteGroupToolStripMenuItem.Text = "&Favorite Group";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // modifyToolStripMenuItem
            // 
            this.modifyToolStripMenuItem.Name = "modifyToolStripMenuItem";
            this.modifyToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.modifyToolStripMenuItem.Text = "Modify";
            this.modifyToolStripMenuItem.Click += new System.EventHandler(this.modifyToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(171, 6);
            // 
            // deviceSortUpToolStripMenuItem
            // 
            this.deviceSortUpToolStripMenuItem.Name = "deviceSortUpToolStripMenuItem";
            this.deviceSortUpToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.deviceSortUpToolStripMenuItem.Text = "Device Sort Up";
            this.deviceSortUpToolStripMenuItem.Click += new System.EventHandler(this.deviceSortUpToolStripMenuItem_Click);
            // 
            // deviceSortDownToolStripMenuItem
            // 
            this.deviceSortDownToolStripMenuItem.Name = "deviceSortDownToolStripMenuItem";
            this.deviceSortDownToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.deviceSortDownToolStripMenuItem.Text = "Device Sort Down";
            this.deviceSortDownToolStripMenuItem.Click += new System.EventHandler(this.deviceSortDownToolStripMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(171, 6);
            // 
            // diagnoseToolStripMenuItem1
            // 
            this.diagnoseToolStripMenuItem1.Name = "diagnoseToolStripMenuItem1";
            this.diagnoseToolStripMenuItem1.Size = new System.Drawing.Size(174, 22);
            this.diagnoseToolStripMenuItem1.Text = "Diagnose";
            this.diagnoseToolStripMenuItem1.Click += new System.EventHandler(this.diagnoseToolStripMenuItem1_Click);
            // 
            // refreshSerialAndEthernetToolStripMenuItem
            // 
            this.refreshSerialAndEthernetToolStripMenuItem.Name = "refreshSerialAndEthernetToolStripMenuItem";
            this.refreshSerialAndEthernetToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.refreshSerialAndEthernetToolStripMenuItem.Text = "&Refresh Serial and Ethernet";
            this.refreshSerialAndEthernetToolStripMenuItem.Click += new System.EventHandler(this.refreshSerialAndEthernetToolStripMenuItem_Click);
            // 
            // addCOMPortsToolStripMenuItem1
            // 
            this.addCOMPortsToolStripMenuItem1.Name = "addCOMPortsToolStripMenuItem1";
            this.addCOMPortsToolStripMenuItem1.Size = new System.Drawing.Size(258, 22);
            this.addCOMPortsToolStripMenuItem1.Text = "&Add COM Ports";
            this.addCOMPortsToolStripMenuItem1.Click += new System.EventHandler(this.addCOMPortsToolStripMenuItem1_Click);
            // 
            // CloudIoFileServerPortSettingToolStripMenuItem
            // 
            this.CloudIoFileServerPortSettingToolStripMenuItem.Name = "CloudIoFileServerPortSettingToolStripMenuItem";
            this.CloudIoFileServerPortSettingToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.CloudIoFileServerPortSettingToolStripMenuItem.Text = "Cloud I/O File Server Port Setting";
            this.CloudIoFileServerPortSettingToolStripMenuItem.Click += new System.EventHandler(this.CloudIoFileServerPortSettingToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(255, 6);
            // 
            // showTreeViewToolStripMenuItem
            // 
            this.showTreeViewToolStripMenuItem.Checked = true;
            this.showTreeViewToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showTreeViewToolStripMenuItem.Name = "showTreeViewToolStripMenuItem";
            this.showTreeViewToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.showTreeViewToolStripMenuItem.Text = "&Show TreeView";
            this.showTreeViewToolStripMenuItem.Click += new System.EventHandler(this.showTreeViewToolStripMenuItem_Click);
            // 
            // allowCalibrationToolStripMenuItem
            // 
            this.allowCalibrationToolStripMenuItem.Name = "allowCalibrationToolStripMenuItem";
            this.allowCalibrationToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.allowCalibrationToolStripMenuItem.Text = "Allow &Calibration";
            this.allowCalibrationToolStripMenuItem.Click += new System.EventHandler(this.allowCalibrationToolStripMenuItem_Click);
            // 
            // FontAdjustToolStripMenuItem
            // 
            this.FontAdjustToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TextSize100toolStripMenuItem,
            this.TextSize120toolStripMenuItem,
            this.autoFontSizeToolStripMenuItem});
            this.FontAdjustToolStripMenuItem.Name = "FontAdjustToolStripMenuItem";
            this.FontAdjustToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.FontAdjustToolStripMenuItem.Text = "Font Adjust";
            // 
            // TextSize100toolStripMenuItem
            // 
            this.TextSize100toolStripMenuItem.Name = "TextSize100toolStripMenuItem";
            this.TextSize100toolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.TextSize100toolStripMenuItem.Tag = "0";
            this.TextSize100toolStripMenuItem.Text = "Default Setting";
            this.TextSize100toolStripMenuItem.Click += new System.EventHandler(this.FontAdjustToolStripMenuItem_Click);
            // 
            // TextSize120toolStripMenuItem
            // 
            this.TextSize120toolStripMenuItem.Name = "TextSize120toolStripMenuItem";
            this.TextSize120toolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.TextSize120toolStripMenuItem.Tag = "1";
            this.TextSize120toolStripMenuItem.Text = "Disable DPI Awareness";
            this.TextSize120toolStripMenuItem.Click += new System.EventHandler(this.FontAdjustToolStripMenuItem_Click);
            // 
            // autoFontSizeToolStripMenuItem
            // 
            this.autoFontSizeToolStripMenuItem.Name = "autoFontSizeToolStripMenuItem";
            this.autoFontSizeToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.autoFontSizeToolStripMenuItem.Tag = "2";
            this.autoFontSizeToolStripMenuItem.Text = "Auto Font Size";
            this.autoFontSizeToolStripMenuItem.Click += new System.EventHandler(this.FontAdjustToolStripMenuItem_Click);
            // 
            // showDeviceSearchLocalPortToolStripMenuItem
            // 
            this.showDeviceSearchLocalPortToolStripMenuItem.Name = "showDeviceSearchLocalPortToolStripMenuItem";
            this.showDeviceSearchLocalPortToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.showDeviceSearchLocalPortToolStripMenuItem.Text = "Show Device Search Local Port";
            this.showDeviceSearchLocalPortToolStripMenuItem.Click += new System.EventHandler(this.showDeviceSearchLocalPortToolStripMenuItem_Click);
            // 
            // manageCertificateToolStripMenuItem
            // 
            this.manageCertificateToolStripMenuItem.Name = "manageCertificateToolStripMenuItem";
            this.manageCertificateToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.manageCertificateToolStripMenuItem.Text = "Manage Certificate";
            this.manageCertificateToolStripMenuItem.Click += new System.EventHandler(this.manageCertificateToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkUpToDateOnTheWebToolStripMenuItem,
            this.toolStripMenuItem10,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // checkUpToDateOnTheWebToolStripMenuItem
            // 
            this.checkUpToDateOnTheWebToolStripMenuItem.Name = "checkUpToDateOnTheWebToolStripMenuItem";
            this.checkUpToDateOnTheWebToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.checkUpToDateOnTheWebToolStripMenuItem.Text = "&Check Up-To-Date on The Web";
            this.checkUpToDateOnTheWebToolStripMenuItem.Click += new System.EventHandler(this.checkUpToDateOnTheWebToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(249, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStripMain
            // 
            this.statusStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelMod,
            this.toolStripStatusLabelAct,
            this.toolStripStatusLabelMsg});
            this.statusStripMain.Location = new System.Drawing.Point(0, 661);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Size = new System.Drawing.Size(1011, 25);
            this.statusStripMain.TabIndex = 9;
            this.statusStripMain.Text = "statusStrip1";
            // 
            // toolStripStatusLabelMod
            // 
            this.toolStripStatusLabelMod.AutoSize = false;
            this.toolStripStatusLabelMod.BackColor = System.Drawing.Color.SkyBlue;
            this.toolStripStatusLabelMod.Name = "toolStripStatusLabelMod";
            this.toolStripStatusLabelMod.Size = new System.Drawing.Size(200, 20);
            this.toolStripStatusLabelMod.Text = "I/O Module";
            // 
            // toolStripStatusLabelAct
            // 
            this.toolStripStatusLabelAct.AutoSize = false;
            this.toolStripStatusLabelAct.BackColor = System.Drawing.Color.White;
            this.toolStripStatusLabelAct.Name = "toolStripStatusLabelAct";
            this.toolStripStatusLabelAct.Size = new System.Drawing.Size(380, 20);
            // 
            // toolStripStatusLabelMsg
            // 
            this.toolStripStatusLabelMsg.Name = "toolStripStatusLabelMsg";
            this.toolStripStatusLabelMsg.Size = new System.Drawing.Size(43, 20);
            this.toolStripStatusLabelMsg.Text = "Ready";
            // 
            // toolBarButtonOpen
            // 
            this.toolBarButtonOpen.AutoSize = false;
            this.toolBarButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonOpen.Image")));
            this.toolBarButtonOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolBarButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonOpen.Name = "toolBarButtonOpen";
            this.toolBarButtonOpen.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonOpen.Text = "toolStripButton1";
            this.toolBarButtonOpen.ToolTipText = "Open Favorite Group";
            this.toolBarButtonOpen.Click += new System.EventHandler(this.toolBarButtonOpen_Click);
            // 
            // toolBarButtonSave
            // 
            this.toolBarButtonSave.AutoSize = false;
            this.toolBarButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonSave.Image")));
            this.toolBarButtonSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolBarButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonSave.Name = "toolBarButtonSave";
            this.toolBarButtonSave.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonSave.Text = "toolStripButton2";
            this.toolBarButtonSave.ToolTipText = "Save Favorite Group";
            this.toolBarButtonSave.Click += new System.EventHandler(this.toolBarButtonSave_Click);
            // 
            // toolBarButtonSearch
            // 
            this.toolBarButtonSearch.AutoSize = false;
            this.toolBarButtonSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonSearch.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonSearch.Image")));
            this.toolBarButtonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonSearch.Name = "toolBarButtonSearch";
            this.toolBarButtonSearch.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonSearch.Text = "toolStripButton3";
            this.toolBarButtonSearch.ToolTipText = "Search Modules";
            this.toolBarButtonSearch.Click += new System.EventHandler(this.toolBarButtonSearch_Click);
            // 
            // toolBarButtonAddDvzToGroup
            // 
            this.toolBarButtonAddDvzToGroup.AutoSize = false;
            this.toolBarButtonAddDvzToGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonAddDvzToGroup.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonAddDvzToGroup.Image")));
            this.toolBarButtonAddDvzToGroup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolBarButtonAddDvzToGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonAddDvzToGroup.Name = "toolBarButtonAddDvzToGroup";
            this.toolBarButtonAddDvzToGroup.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonAddDvzToGroup.Text = "toolStripButton1";
            this.toolBarButtonAddDvzToGroup.ToolTipText = "Add Devices to Group";
            this.toolBarButtonAddDvzToGroup.Click += new System.EventHandler(this.toolBarButtonAddDvzToGroup_Click);
            // 
            // toolBarButtonTerminal
            // 
            this.toolBarButtonTerminal.AutoSize = false;
            this.toolBarButtonTerminal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonTerminal.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonTerminal.Image")));
            this.toolBarButtonTerminal.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolBarButtonTerminal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonTerminal.Name = "toolBarButtonTerminal";
            this.toolBarButtonTerminal.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonTerminal.Text = "toolStripButton4";
            this.toolBarButtonTerminal.ToolTipText = "Terminal for Command Testing";
            this.toolBarButtonTerminal.Click += new System.EventHandler(this.toolBarButtonTerminal_Click);
            // 
            // toolBarButtonGroupConfig
            // 
            this.toolBarButtonGroupConfig.AutoSize = false;
            this.toolBarButtonGroupConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonGroupConfig.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonGroupConfig.Image")));
            this.toolBarButtonGroupConfig.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolBarButtonGroupConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonGroupConfig.Name = "toolBarButtonGroupConfig";
            this.toolBarButtonGroupConfig.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonGroupConfig.Text = "toolStripButton5";
            this.toolBarButtonGroupConfig.ToolTipText = "Group Configuration";
            this.toolBarButtonGroupConfig.Click += new System.EventHandler(this.toolBarButtonGroupConfig_Click);
            // 
            // toolBarButtonDataStream
            // 
            this.toolBarButtonDataStream.AutoSize = false;
            this.toolBarButtonDataStream.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonDataStream.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonDataStream.Image")));
            this.toolBarButtonDataStream.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonDataStream.Name = "toolBarButtonDataStream";
            this.toolBarButtonDataStream.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonDataStream.Text = "toolStripButton6";
            this.toolBarButtonDataStream.ToolTipText = "Monitor Stream/Even Data";
            this.toolBarButtonDataStream.Click += new System.EventHandler(this.toolBarButtonDataStream_Click);
            // 
            // toolBarButtonPrintScreen
            // 
            this.toolBarButtonPrintScreen.AutoSize = false;
            this.toolBarButtonPrintScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonPrintScreen.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonPrintScreen.Image")));
            this.toolBarButtonPrintScreen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolBarButtonPrintScreen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonPrintScreen.Name = "toolBarButtonPrintScreen";
            this.toolBarButtonPrintScreen.Size = new System.Drawing.Size(35, 35);
            this.toolBarButtonPrintScreen.Text = "toolStripButton1";
            this.toolBarButtonPrintScreen.ToolTipText = "Print Screen";
            this.toolBarButtonPrintScreen.Click += new System.EventHandler(this.toolBarButtonPrintScreen_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AutoSize = false;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolBarButtonApaxMonitor
            // 
            this.toolBarButtonApaxMonitor.AutoSize = false;
            this.toolBarButtonApaxMonitor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBarButtonApaxMonitor.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonApaxMonitor.Image")));
            this.toolBarButtonApaxMonitor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarButtonApaxMonitor.Name = "toolBarButtonApaxMonitor";
            this.toolBarButtonApaxMonitor.Size = new System.Drawing.Size(23, 22);
            this.toolBarButtonApaxMonitor.Text = "toolStripButton1";
            this.toolBarButtonApaxMonitor.ToolTipText = "Apax Monitor";
            this.toolBarButtonApaxMonitor.Visible = false;
            this.toolBarButtonApaxMonitor.Click += new System.EventHandler(this.toolBarButtonApaxMonitor_Click);
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.AutoSize = false;
            this.mainToolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBarButtonOpen,
            this.toolBarButtonSave,
            this.toolBarButtonSearch,
            this.toolBarButtonAddDvzToGroup,
            this.toolBarButtonTerminal,
            this.toolBarButtonGroupConfig,
            this.toolBarButtonDataStream,
            this.toolBarButtonPrintScreen,
            this.toolStripSeparator2,
            this.toolBarButtonApaxMonitor,
            this.toolStripButtonAdjSize,
            this.toolStripButtonNTP,
            this.toolStripButtonBindToEdgeHub});
            this.mainToolStrip.Location = new System.Drawing.Point(0, 51);
            this.mainToolStrip.Name = "mainToolStrip";
            this.mainToolStrip.Size = new System.Drawing.Size(1011, 32);
            this.mainToolStrip.TabIndex = 10;
            this.mainToolStrip.Text = "mainToolStrip";
            // 
            // toolStripButtonAdjSize
            // 
            this.toolStripButtonAdjSize.AutoSize = false;
            this.toolStripButtonAdjSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdjSize.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAdjSize.Image")));
            this.toolStripButtonAdjSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAdjSize.Name = "toolStripButtonAdjSize";
            this.toolStripButtonAdjSize.Size = new System.Drawing.Size(35, 35);
            this.toolStripButtonAdjSize.Text = "toolStripButton1";
            this.toolStripButtonAdjSize.ToolTipText = "Adjust Button Size";
            this.toolStripButtonAdjSize.Click += new System.EventHandler(this.toolStripButtonAdjSize_Click);
            // 
            // toolStripButtonNTP
            // 
            this.toolStripButtonNTP.AutoSize = false;
            this.toolStripButtonNTP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNTP.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNTP.Image")));
            this.toolStripButtonNTP.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonNTP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNTP.Name = "toolStripButtonNTP";
            this.toolStripButtonNTP.Size = new System.Drawing.Size(35, 35);
            this.toolStripButtonNTP.Text = "toolStripButton1";
            this.toolStripButtonNTP.ToolTipText = "NTP Server";
            this.toolStripButtonNTP.Click += new System.EventHandler(this.toolStripButtonNTP_Click);
            // 
            // toolStripButtonBindToEdgeHub
            // 
            this.toolStripButtonBindToEdgeHub.AutoSize = false;
            this.toolStripButtonBindToEdgeHub.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonBindToEdgeHub.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonBindToEdgeHub.Image")));
            this.toolStripButtonBindToEdgeHub.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonBindToEdgeHub.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonBindToEdgeHub.Name = "toolStripButtonBindToEdgeHub";
            this.toolStripButtonBindToEdgeHub.Size = new System.Drawing.Size(35, 35);
            this.toolStripButtonBindToEdgeHub.Text = "Bind To EdgeHub";
            this.toolStripButtonBindToEdgeHub.Click += new System.EventHandler(this.toolStripButtonBindToEdgeHub_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.Navy;
            this.panelHeader.Controls.Add(this.lblHeaderText);
            this.panelHeader.Controls.Add(this.tableLayoutPanel1);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(1011, 27);
            this.panelHeader.TabIndex = 0;
            this.panelHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelHeader_MouseDown);
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.AutoSize = true;
            this.lblHeaderText.BackColor = System.Drawing.Color.Transparent;
            this.lblHeaderText.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblHeaderText.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderText.ForeColor = System.Drawing.Color.Gainsboro;
            this.lblHeaderText.Location = new System.Drawing.Point(0, 0);
            this.lblHeaderText.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblHeaderText.Size = new System.Drawing.Size(61, 19);
            this.lblHeaderText.TabIndex = 1;
            this.lblHeaderText.Text = "label1";
            this.lblHeaderText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelHeader_MouseDown);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.08F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.92F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel1.Controls.Add(this.btnWndClose, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnWndMax, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnWndMin, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(798, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(213, 27);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btnWndClose
            // 
            this.btnWndClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWndClose.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWndClose.ForeColor = System.Drawing.Color.White;
            this.btnWndClose.Location = new System.Drawing.Point(145, 3);
            this.btnWndClose.Name = "btnWndClose";
            this.btnWndClose.Size = new System.Drawing.Size(63, 21);
            this.btnWndClose.TabIndex = 2;
            this.btnWndClose.TabStop = false;
            this.btnWndClose.Text = "X";
            this.btnWndClose.UseVisualStyleBackColor = true;
            this.btnWndClose.Click += new System.EventHandler(this.btnWndClose_Click);
            // 
            // btnWndMax
            // 
            this.btnWndMax.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWndMax.ForeColor = System.Drawing.Color.White;
            this.btnWndMax.Location = new System.Drawing.Point(73, 3);
            this.btnWndMax.Name = "btnWndMax";
            this.btnWndMax.Size = new System.Drawing.Size(63, 21);
            this.btnWndMax.TabIndex = 1;
            this.btnWndMax.TabStop = false;
            this.btnWndMax.Text = "+";
            this.btnWndMax.UseVisualStyleBackColor = true;
            this.btnWndMax.Click += new System.EventHandler(this.btnWndMax_Click);
            // 
            // btnWndMin
            // 
            this.btnWndMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWndMin.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnWndMin.ForeColor = System.Drawing.Color.White;
            this.btnWndMin.Location = new System.Drawing.Point(3, 3);
            this.btnWndMin.Name = "btnWndMin";
            this.btnWndMin.Size = new System.Drawing.Size(63, 21);
            this.btnWndMin.TabIndex = 0;
            this.btnWndMin.TabStop = false;
            this.btnWndMin.Text = "-";
            this.btnWndMin.UseVisualStyleBackColor = true;
            this.btnWndMin.Click += new System.EventHandler(this.btnWndMin_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(247, 83);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(2, 578);
            this.splitter1.TabIndex = 11;
            this.splitter1.TabStop = false;
            // 
            // aMAX5070ModbusTableBuilderToolStripMenuItem
            // 
            this.aMAX5070ModbusTableBuilderToolStripMenuItem.Name = "aMAX5070ModbusTableBuilderToolStripMenuItem";
            this.aMAX5070ModbusTableBuilderToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.aMAX5070ModbusTableBuilderToolStripMenuItem.Text = "AMAX5070 Modbus Table Builder";
            this.aMAX5070ModbusTableBuilderToolStripMenuItem.Click += new System.EventHandler(this.aMAX5070ModbusTableBuilderToolStripMenuItem_Click);
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxLogo.BackColor = System.Drawing.Color.White;
            this.pictureBoxLogo.Location = new System.Drawing.Point(911, 27);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(100, 24);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.TabIndex = 12;
            this.pictureBoxLogo.TabStop = false;
            // 
            // FormMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(1012, 688);
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.panelActive);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.menuStripMain);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "FormMain";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 1, 2);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Northwind I/O Module Utility (Win32) Version 1.00.00";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            this.ctxMenuDevice.ResumeLayout(false);
            this.ctxMenuGroupRoot.ResumeLayout(false);
            this.ctxMenuGroup.ResumeLayout(false);
            this.ctxMenuComLan.ResumeLayout(false);
            this.ctxMenuMainRoot.ResumeLayout(false);
            this.ctxMenuWsn.ResumeLayout(false);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
