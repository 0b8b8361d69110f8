/*
 * Hosts the flexible-mode Modbus mapping page: a coil tree on the 0x tab, a register tree on the
 * 4x tab, a group-id selector and an optional mapping-mode selector. User actions are not handled
 * here; each button or selection raises an event, and the group-based ones pass the id read from
 * the group combo at that moment. The caller fills the view through Init, InitGroupIdList,
 * UpdateTableMode, UpdateTopologyStatus and ShowMessage. Init must run before TreeViewBeginUpdate
 * or TreeViewEndUpdate, because both trees stay null until then.
 */
using Advantech.AmaxLib.Registry;
using Advantech.AmaxLib.Protocol;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Advantech.AmaxForm.Properties;
using Advantech.AdamForm;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FlexibleMode
{
    public partial class FlexibleModeView : UserControl, IFlexibleModeView
    {
        /// <summary>
        /// Stays null until Init runs. It is placed in the 4x panel and chosen by
        /// TreeViewBeginUpdate and TreeViewEndUpdate only for HoldRegister.
        /// </summary>
        private TreeViewAdv m_treeViewAdvRegister;
        /// <summary>
        /// Placed in the 0x panel; TreeViewBeginUpdate and TreeViewEndUpdate use it for every
        /// command type except HoldRegister.
        /// </summary>
        private TreeViewAdv m_treeViewAdvCoil;
        /// <summary>
        /// Set once in the constructor; it decides whether the mapping-mode controls and the Export
        /// CFG File button can appear.
        /// </summary>
        private bool m_isSupportAdvancedMappingMode;

        /// <summary>
        /// Raised whenever the group combo's selection changes, including when InitGroupIdList
        /// selects the first entry.
        /// </summary>
        public event GroupIdChangedEventHandler GroupIdChanged;
        public event UpdateTopologyEventHandler UpdateTopology;
        public event ShowDeviceRecordEventHandler ShowDeviceRecord;
        public event UpdateAllGroupEventHandler UpdateAllGroup;
        public event ExportCsvEventHandler ExportCsv;
        public event ManualAddConfigHandler ManualAddConfig;
        public event SetConfigFilesEventHandler SetConfigFiles;
        public event ExportConfigFileEventHandler ExportConfigFile;
        public delegate void GroupIdChangedEventHandler(int groupId);
        public delegate void UpdateTopologyEventHandler(int groupId);
        public delegate void ShowDeviceRecordEventHandler(int groupId);
        public delegate void UpdateAllGroupEventHandler();
        public delegate void ExportCsvEventHandler();
        public delegate void ManualAddConfigHandler();
        public delegate void SetConfigFilesEventHandler();
        public delegate void ExportConfigFileEventHandler();

        /// <summary>
        /// The mapping-mode label, combo, info icon and CFG-file button start hidden in the
        /// designer and are shown only when advanced mapping is supported. Manual add starts
        /// disabled because the designer selects the 0x tab first, which matches the rule in
        /// tabControlModbusTable_SelectedIndexChanged.
        /// </summary>
        public FlexibleModeView(bool isSupportAdvancedMappingMode)
        {
            InitializeComponent();
            UtClass.SetToolTip(pbMappingMode, "Mapping Mode", "Adaptive (Single File):Best-effort mapping based on a single configuration file.\r\nAuto-Select (Multi-File):Scans multiple configuration files and loads the one that strictly matches the physical topology.");
            UtClass.SetToolTip(pbTopologyStatusInfo, "Topology Status", "If the current typology doesn't match the saved one, the modbus address are unable to be set.\r\nPlease click the \"Check Topology\" button to view the saved list,\r\nor click the \"Update Topology\" button to overwrite the saved topology.");

            m_isSupportAdvancedMappingMode = isSupportAdvancedMappingMode;
            if (m_isSupportAdvancedMappingMode)
            {
                lblMappingMode.Visible = true;
                cboMappingMode.Visible = true;
                btnSetConfigFiles.Visible = true;
                pbMappingMode.Visible = true;
            }
            btnManualAddConfig.Enabled = false;
        }

        public void Init(TreeModel treeModelRegister, TreeModel treeModelCoil)
        {
            // The null checks keep repeated calls from adding a second tree to a panel; once a
            // tree exists, later models passed here are ignored.
            if (m_treeViewAdvRegister == null)
            {
                InitFlexibleModeTreeViewAdv(treeModelRegister, out m_treeViewAdvRegister);
                this.panel4xModbusTable.Controls.Add(m_treeViewAdvRegister);
            }
            if (m_treeViewAdvCoil == null)
            {
                InitFlexibleModeTreeViewAdv(treeModelCoil, out m_treeViewAdvCoil);
                this.panel0xModbusTable.Controls.Add(m_treeViewAdvCoil);
            }
        }

        /// <summary>
        /// Every entry must parse as an int, and the list needs at least one entry, because index 0
        /// is selected afterwards.
        /// </summary>
        public void InitGroupIdList(List<string> groupIdList)
        {
            this.cboFlexGroupId.Items.Clear();
            this.cboFlexGroupId.Items.AddRange(groupIdList.ToArray());
            
            SortingFlexibleModeGroupIdComboBox(cboFlexGroupId);

            // Clear leaves SelectedIndex at -1, so this assignment always changes the index and
            // raises GroupIdChanged with the lowest group id.
            this.cboFlexGroupId.SelectedIndex = 0; 
        }

        /// <summary>
        /// Setting the combo index can fire cboMappingMode_SelectedIndexChanged, but only if the
        /// index actually changes. The explicit DisplayUIByMappingMode call updates the buttons
        /// either way. Other enum values leave the combo untouched.
        /// </summary>
        public void UpdateTableMode(FlexibleTableMode tableMode)
        {
            if (tableMode == FlexibleTableMode.AdaptiveWithSingleFile)
            {
                cboMappingMode.SelectedIndex = 0;
            }
            else if (tableMode == FlexibleTableMode.AutoSelectInMultiFile)
            {
                cboMappingMode.SelectedIndex = 1;
            }
            DisplayUIByMappingMode(tableMode);
        }

        #region private functions
        /// <summary>
        /// Sorts numerically rather than as text. For example, items "10", "2", "1" come back as
        /// "1", "2", "10" instead of "1", "10", "2". Items are re-added from the parsed ints, so
        /// "02" becomes "2".
        /// </summary>
        private void SortingFlexibleModeGroupIdComboBox(ComboBox comboBox)
        {
            int[] sortArray = new int[comboBox.Items.Count];
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                sortArray[i] = int.Parse(comboBox.Items[i].ToString());
            }
            Array.Sort(sortArray);

            comboBox.Items.Clear();
            foreach (var item in sortArray)
            {
                comboBox.Items.Add(item.ToString());
            }
        }

        /// <summary>
        /// Each tree gets its own context menu, but both menus share the same expand and collapse
        /// handlers, which find the target tree at click time.
        /// </summary>
        private void InitFlexibleModeTreeViewAdv(TreeModel treeViewModel, out TreeViewAdv treeViewAdv)
        {
            //init treeViewAdv
            treeViewAdv = new TreeViewAdv();
            treeViewAdv.Dock = DockStyle.Fill;
            treeViewAdv.Model = treeViewModel;

            //init context menu
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            treeViewAdv.ContextMenuStrip = contextMenuStrip;

            ToolStripMenuItem itemExpand = new ToolStripMenuItem("Expand All");
            ToolStripMenuItem itemCollapse = new ToolStripMenuItem("Collapse All");
            itemExpand.Click += new EventHandler(btnExpandAll_Click);
            itemCollapse.Click += new EventHandler(btnCollapseAll_Click);

            contextMenuStrip.Items.Add(itemExpand);
            contextMenuStrip.Items.Add(itemCollapse);
            // Right-clicking the tree shows its menu through treeViewModbus_MouseDown.
            treeViewAdv.MouseDown += new MouseEventHandler(treeViewModbus_MouseDown);

            // The only call in this file passes true, so both trees always get the check-box
            // control.
            InitModbusColumnTreeViewAdvColumns(treeViewAdv, true);
        }

        /// <summary>
        /// The tree comes from the menu's SourceControl, so this one handler serves both the coil
        /// and register trees. Any exception, including a failed cast, is shown in a message box
        /// instead of being thrown.
        /// </summary>
        private void btnExpandAll_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            try
            {
                TreeViewAdv treeView = (TreeViewAdv)((ContextMenuStrip)item.GetCurrentParent()).SourceControl;
                treeView.ExpandAll();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCollapseAll_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            try
            {
                TreeViewAdv treeView = (TreeViewAdv)((ContextMenuStrip)item.GetCurrentParent()).SourceControl;
                treeView.CollapseAll();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void treeViewModbus_MouseDown(object sender, MouseEventArgs e)
        {
            TreeViewAdv treeView = (TreeViewAdv)sender;
            if (e.Button == MouseButtons.Right)
            {
                treeView.ContextMenuStrip.Show();
            }
        }

        /// <summary>
        /// Builds three columns: name 330 wide, address 100 and length 100. The text controls read
        /// the DeviceName, DataOffset and DataLength properties of each node in the model.
        /// </summary>
        private void InitModbusColumnTreeViewAdvColumns(TreeViewAdv treeViewAdv, bool isCheckable)
        {
            TreeColumn treeColumn = new TreeColumn("Name", 330);
            treeViewAdv.Columns.Add(treeColumn);

            treeColumn = new TreeColumn("Modbus Address", 100);
            treeViewAdv.Columns.Add(treeColumn);

            treeColumn = new TreeColumn("Modbus Length", 100);
            treeViewAdv.Columns.Add(treeColumn);

            if (isCheckable)
            {
                NodeCheckBox nodeCheck = new NodeCheckBoxEx("CheckState", 1, 2);
                nodeCheck.ThreeState = false;
                treeViewAdv.NodeControls.Add(nodeCheck);
                // Check changes made in either tree come to CheckStateChanged.
                nodeCheck.CheckStateChanged += new EventHandler<TreePathEventArgs>(CheckStateChanged);
            }

            NodeTextBox nodeName = new NodeTextBox();
            nodeName.DataPropertyName = "DeviceName";
            nodeName.Column = 0;
            treeViewAdv.NodeControls.Add(nodeName);

            NodeTextBox nodeOffset = new NodeTextBox();
            nodeOffset.DataPropertyName = "DataOffset";
            nodeOffset.Column = 1;
            treeViewAdv.NodeControls.Add(nodeOffset);

            NodeTextBox nodeLength = new NodeTextBox();
            nodeLength.DataPropertyName = "DataLength";
            nodeLength.Column = 2;
            treeViewAdv.NodeControls.Add(nodeLength);


            treeViewAdv.UseColumns = true;
            treeViewAdv.FullRowSelect = true;
        }

        /// <summary>
        /// Keeps a two-level tree consistent. A top-level node (path length 1) copies its state to
        /// all its children. A child (path length 2) sets its parent checked if any sibling is
        /// checked. For example, unchecking the last checked child of three leaves the parent
        /// unchecked. Deeper levels are ignored, and nodes must be ExtendNode for the casts to
        /// succeed.
        /// </summary>
        private void CheckStateChanged(object sender, TreePathEventArgs args)
        {
            if (args.Path.FullPath.Length == 1)
            {
                ExtendNode parentNode = (ExtendNode)args.Path.LastNode;
                foreach (Node childNode in parentNode.Nodes)
                {
                    childNode.IsChecked = parentNode.IsChecked;
                }
            }
            else if (args.Path.FullPath.Length == 2)
            {
                ExtendNode parentNode = (ExtendNode)args.Path.FullPath[0];
                bool isAnyChildChecked = false;
                foreach (Node childNode in parentNode.Nodes)
                {
                    if (childNode.IsChecked)
                    {
                        isAnyChildChecked = true;
                    }
                }
                parentNode.IsChecked = isAnyChildChecked;
            }
        }

        /// <summary>
        /// Forwards the newly selected group id to the caller.
        /// </summary>
        private void cboFlexGroupId_SelectedIndexChanged(object sender, EventArgs e)
        {
            int groupId = this.GetSelectedGroupId();
            GroupIdChanged?.Invoke(groupId);
        }

        public void UpdateTopologyStatus(string status)
        {
            this.txtFlexibleModeStatus.Text = status;
        }

        /// <summary>
        /// Both branches use the same caption and button; isError only picks the error icon over
        /// the information icon.
        /// </summary>
        public void ShowMessage(string msg, bool isError)
        {
            if (isError)
            {
                MessageBox.Show(msg, "Modbus Mapping", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else {
                MessageBox.Show(msg, "Modbus Mapping", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Must be paired with TreeViewEndUpdate for the same type so the chosen tree starts
        /// repainting again.
        /// </summary>
        public void TreeViewBeginUpdate(ModbusCommandType modbusType)
        {
            if (modbusType == ModbusCommandType.HoldRegister)
                m_treeViewAdvRegister.BeginUpdate();
            else
                m_treeViewAdvCoil.BeginUpdate();
        }

        public void TreeViewEndUpdate(ModbusCommandType modbusType)
        {
            if (modbusType == ModbusCommandType.HoldRegister)
                m_treeViewAdvRegister.EndUpdate();
            else
                m_treeViewAdvCoil.EndUpdate();
        }

        #endregion

        private void btnShowDevicesRecord_Click(object sender, EventArgs e)
        {
            int groupId = this.GetSelectedGroupId();
            ShowDeviceRecord?.Invoke(groupId);
        }

        /// <summary>
        /// Requires a selected item. With SelectedIndex at -1 the indexer throws, so this works
        /// only after InitGroupIdList has run.
        /// </summary>
        public int GetSelectedGroupId()
        {
            return Convert.ToInt32(this.cboFlexGroupId.Items[this.cboFlexGroupId.SelectedIndex]);
        }

        /// <summary>
        /// Uses the rule that each enum value equals its combo index plus one, the same rule
        /// cboMappingMode_SelectedIndexChanged applies. Any index that does not map to
        /// AdaptiveWithSingleFile, including -1 for no selection, returns AutoSelectInMultiFile.
        /// </summary>
        public FlexibleTableMode GetSelectedMappingMode()
        {
            FlexibleTableMode tableMode;

            int mappingIndex = this.cboMappingMode.SelectedIndex;
            if (mappingIndex + 1 == (int)FlexibleTableMode.AdaptiveWithSingleFile)
            {
                tableMode = FlexibleTableMode.AdaptiveWithSingleFile;
            }
            else
            {
                tableMode = FlexibleTableMode.AutoSelectInMultiFile;
            }

            return tableMode;
        }

        private void btnFlexApply_Click(object sender, EventArgs e)
        {
            // Sends the currently selected group, so the topology update applies only to that
            // group.
            this.UpdateTopology?.Invoke(this.GetSelectedGroupId());
        }

        private void btnFlexibleModeAllGroup_Click(object sender, EventArgs e)
        {
            // Takes no group id. It is only visible in adaptive mode, where DisplayUIByMappingMode
            // shows it.
            UpdateAllGroup?.Invoke();
        }

        private void btnFlexibleModeExport_Click(object sender, EventArgs e)
        {
            ExportCsv?.Invoke();
        }

        private void FlexibleModeView_Load(object sender, EventArgs e)
        {

        }

        private void btnManualAddConfig_Click(object sender, EventArgs e)
        {
            ManualAddConfig?.Invoke();
        }

        /// <summary>
        /// Manual adding is allowed only on the 4x (register) tab.
        /// </summary>
        private void tabControlModbusTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlModbusTable.SelectedTab == tabPage0x)
                btnManualAddConfig.Enabled = false;
            else
                btnManualAddConfig.Enabled = true;
        }

        /// <summary>
        /// Export CFG File and Manage CFG Files sit at the same position, so adaptive mode shows
        /// export, but only with advanced support, while auto-select mode shows manage. All Groups
        /// appears only in adaptive mode. Other enum values leave visibility as it is.
        /// </summary>
        private void DisplayUIByMappingMode(FlexibleTableMode tableMode)
        {
            if (tableMode == FlexibleTableMode.AdaptiveWithSingleFile)
            {
                btnSetConfigFiles.Visible = false;

                if (m_isSupportAdvancedMappingMode)
                {
                    btnExportCfgFile.Visible = true;
                }
                
                btnFlexibleModeAllGroup.Visible = true;
            }
            else if (tableMode == FlexibleTableMode.AutoSelectInMultiFile)
            {
                btnSetConfigFiles.Visible = true;
                btnExportCfgFile.Visible = false;
                btnFlexibleModeAllGroup.Visible = false;
            }
        }

        /// <summary>
        /// The index is cast to the enum as index plus one. A cleared selection (-1) gives 0, which
        /// matches neither branch of DisplayUIByMappingMode, so nothing changes.
        /// </summary>
        private void cboMappingMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            int mappingIndex = cboMappingMode.SelectedIndex;
            FlexibleTableMode tableMode = (FlexibleTableMode)(mappingIndex + 1);

            DisplayUIByMappingMode(tableMode);
        }

        /// <summary>
        /// Only reachable in adaptive mode with advanced mapping supported, since that is the only
        /// case where the button is shown.
        /// </summary>
        private void btnExportCfgFile_Click(object sender, EventArgs e)
        {
            ExportConfigFile?.Invoke();
        }

        /// <summary>
        /// Reachable whenever the button is visible: after construction with advanced support, or
        /// in auto-select mode.
        /// </summary>
        private void btnSetConfigFiles_Click(object sender, EventArgs e)
        {
            SetConfigFiles?.Invoke();
        }
    }
}
