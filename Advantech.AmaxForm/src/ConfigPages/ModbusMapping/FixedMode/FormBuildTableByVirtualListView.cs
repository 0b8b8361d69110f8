/*
 * Provides a form where the user builds an ordered virtual list of modules (product type plus
 * product code/revision, with optional Group ID and output PDO overrides) and hands it to
 * subscribers, which fill two TreeViewAdv tables (0x coil and 4x register) bound to the TreeModels
 * passed to Init. The form keeps no table logic of its own: button clicks become events such as
 * RefreshTableClick and ApplyModbusFuncSupportClick, and the subscriber answers through
 * SetModuleNameOptions, SetModuleVersionOptions, TreeViewBeginUpdate/EndUpdate and ShowMessage.
 * Each node of the flat list carries a VirtualModuleEntry in its Tag, and every loop over the list
 * casts that Tag directly. Three applied flags hold the Amax5070 function support; the Disable
 * Output PDO flag also controls the per-entry checkbox and the node text. Init must run before
 * TreeViewBeginUpdate/EndUpdate, and the list can be saved to and loaded from JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Protocol;
using Advantech.IOUserCtl;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Newtonsoft.Json;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FixedMode
{
    /// <summary>
    /// Acts as a view: user actions are raised as events, and the subscriber drives the dropdowns,
    /// the Modbus tree updates and messages through the public methods.
    /// </summary>
    public class FormBuildTableByVirtualListView : Form, IFormBuildTableByVirtualListView
    {
        #region Event Handlers
        public delegate void EventHandler_BuildTableByVirtualListLoad();
        public event EventHandler_BuildTableByVirtualListLoad BuildTableByVirtualListLoad;

        public delegate void EventHandler_BuildTableByVirtualListClosed();
        public event EventHandler_BuildTableByVirtualListClosed BuildTableByVirtualListClosed;

        public delegate void EventHandler_ModuleNameChanged(string productType);
        /// <summary>
        /// Raised with the selected product type, including when SetModuleNameOptions selects the
        /// first item; the subscriber is expected to answer with SetModuleVersionOptions.
        /// </summary>
        public event EventHandler_ModuleNameChanged ModuleNameChanged;

        public delegate void EventHandler_RefreshTableClick(List<ECatModuleArg> selections);
        /// <summary>
        /// Carries the Arg of every list node, top to bottom; it is raised even when the list is
        /// empty.
        /// </summary>
        public event EventHandler_RefreshTableClick RefreshTableClick;

        public delegate void EventHandler_ExportTableClick();
        public event EventHandler_ExportTableClick ExportTableClick;

        public delegate void EventHandler_ApplyModbusFuncSupportClick(bool supportDiCounter, bool supportDoPulseOut, bool supportDisableOutputPdo);
        /// <summary>
        /// Raised both by Apply and by a successful JSON import, with the flags that were stored as
        /// applied.
        /// </summary>
        public event EventHandler_ApplyModbusFuncSupportClick ApplyModbusFuncSupportClick;
        #endregion

        /// <summary>
        /// Add appends a module to the end of the list; Insert places it before the highlighted
        /// node.
        /// </summary>
        private const string AddButtonText = "Add";
        private const string InsertButtonText = "Insert";

        // Product names that require a user-specified Group ID when added to the virtual list.
        private const string Amax5074ProductNameKeyWord = "AMAX-5074";

        /// <summary>
        /// Null until Init runs; holds the 0x (coil) table and is what
        /// TreeViewBeginUpdate/EndUpdate target for any type other than HoldRegister.
        /// </summary>
        private Aga.Controls.Tree.TreeViewAdv m_treeViewAdvCoil;
        private Aga.Controls.Tree.TreeViewAdv m_treeViewAdvReg;

        // Tracks the Amax5070 Modbus function support flags last applied through the
        // Apply button, so the individual per-entry Disable Output PDO checkbox cannot
        // be seen as effective while the parent support checkbox is unchecked.
        private bool m_isDiCounterSupportApplied;
        /// <summary>
        /// Written by Apply and import, read by export and passed on to
        /// ApplyModbusFuncSupportClick; nothing else in the form reads it.
        /// </summary>
        private bool m_isDoPulseOutSupportApplied;
        /// <summary>
        /// Unlike the other two flags, this one also decides whether cbxDisableOutputPDO is visible
        /// and whether BuildNodeText adds the output PDO suffix.
        /// </summary>
        private bool m_isDisableOutputPdoSupportApplied;

        #region Designer Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelVirtualDeviceList;
        /// <summary>
        /// Flat list: every node is top-level and its Tag is a VirtualModuleEntry, which the loops
        /// below cast without checking.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewVirtualDeviceList;
        private System.Windows.Forms.Button btnAddModule;
        private System.Windows.Forms.Label labelModuleName;
        private System.Windows.Forms.Label labelModuleVersion;
        private System.Windows.Forms.ComboBox cbxModuleName;
        private System.Windows.Forms.ComboBox cbxModuleVersion;
        private System.Windows.Forms.Button btnExportModbusTable;
        private System.Windows.Forms.Button btnDeleteModule;
        private System.Windows.Forms.Label labelFixedModeModbusTable;
        private System.Windows.Forms.Button btnBuildTable;
        private System.Windows.Forms.Button btnImportDeviceList;
        private System.Windows.Forms.Button btnExportDeviceList;
        private System.Windows.Forms.TabControl tabControlFixModeModbus;
        private System.Windows.Forms.TabPage tabPageFixCoil;
        private System.Windows.Forms.TabPage tabPageFixReg;
        private System.Windows.Forms.GroupBox gbxAmax5070ModbusFuncSupport;
        private System.Windows.Forms.CheckBox cbxSupportDiCounter;
        private System.Windows.Forms.CheckBox cbxSupportDisableOutputPDO;
        private System.Windows.Forms.CheckBox cbxSupportDoPulseOut;
        private System.Windows.Forms.Button btnApplyAmax5070ModbusFunc;
        /// <summary>
        /// Per-entry choice read by Add only while visible; checked means the new entry gets
        /// OverrideOutPdoEnabled = false.
        /// </summary>
        private System.Windows.Forms.CheckBox cbxDisableOutputPDO;
        private System.Windows.Forms.Button btnClearAllDeviceNode;
        #endregion

        public FormBuildTableByVirtualListView()
        {
            InitializeComponent();

            // The per-entry Disable Output PDO checkbox is revealed only after the parent
            // support checkbox is applied (via Apply or JSON import).
            cbxDisableOutputPDO.Visible = false;

            this.Load += FormBuildTableByVirtualList_Load;
            this.FormClosed += FormBuildTableByVirtualList_FormClosed;
            treeViewVirtualDeviceList.AfterSelect += treeViewVirtualDeviceList_AfterSelect;
            cbxModuleName.SelectedIndexChanged += cbxModuleName_SelectedIndexChanged;

            // Runs after InitializeComponent so every designer control exists; the TreeViewAdv
            // controls are created later in Init and get the reset handler there.
            AttachAddModeResetHandlers(this.Controls);
        }

        #region Add/Insert Mode Context Reset

        // Any interaction with the form other than the virtual device tree view,
        // the Add button, or the product name/version selectors resets the
        // Add button back to its default "Add" mode.
        private void AttachAddModeResetHandlers(Control.ControlCollection controls)
        {
            // Walks the tree of controls recursively, so containers such as the group box and tab
            // control are hooked as well as their children.
            foreach (Control control in controls)
            {
                // These four controls keep the highlight, because the tree click chooses the
                // insert position, the Add button consumes it and the selectors are used between
                // those two clicks.
                if (control != treeViewVirtualDeviceList &&
                    control != btnAddModule &&
                    control != cbxModuleName &&
                    control != cbxModuleVersion)
                {
                    control.Click += ResetAddButtonMode_Click;
                }

                // Descends into containers so the Apply button and support checkboxes inside the
                // group box also cancel the insert position.
                if (control.Controls.Count > 0)
                {
                    AttachAddModeResetHandlers(control.Controls);
                }
            }
        }

        private void ResetAddButtonMode_Click(object sender, EventArgs e)
        {
            // Treat this interaction as "cancel insert position", so the button becomes Add again.
            if (treeViewVirtualDeviceList.SelectedNode != null)
            {
                // Dropping the selection means the next Add appends to the end instead of
                // inserting.
                treeViewVirtualDeviceList.SelectedNode = null;
            }

            // The label is set directly here instead of being left to the AfterSelect handler.
            btnAddModule.Text = AddButtonText;
        }
        #endregion

        #region Form Event Handlers
        private void FormBuildTableByVirtualList_Load(object sender, EventArgs e)
        {
            BuildTableByVirtualListLoad?.Invoke();
        }

        private void FormBuildTableByVirtualList_FormClosed(object sender, FormClosedEventArgs e)
        {
            BuildTableByVirtualListClosed?.Invoke();
        }
        #endregion

        #region Tree View Management
        /// <summary>
        /// Must be called once before TreeViewBeginUpdate/EndUpdate, which dereference the two tree
        /// fields; a second call would add another pair of trees to the tab pages.
        /// </summary>
        public void Init(Aga.Controls.Tree.TreeModel treeModelCoil, Aga.Controls.Tree.TreeModel treeModelReg)
        {
            // Coil (0x)
            InitModbusTreeViewAdv(treeModelCoil, out m_treeViewAdvCoil);
            tabPageFixCoil.Controls.Add(m_treeViewAdvCoil);
            // These trees did not exist when the constructor attached the reset handlers, so they
            // are hooked here.
            m_treeViewAdvCoil.Click += ResetAddButtonMode_Click;

            // Reg (4x)
            InitModbusTreeViewAdv(treeModelReg, out m_treeViewAdvReg);
            tabPageFixReg.Controls.Add(m_treeViewAdvReg);
            m_treeViewAdvReg.Click += ResetAddButtonMode_Click;
        }

        // This function will create a treeViewAdv from a TreeModel.
        // The treeViewAdv will have 3 columns and 3 node controls
        // Column 0 will be device name
        // Column 1 will be modbus address
        // Column 2 will be modbus data length
        private void InitModbusTreeViewAdv(TreeModel model, out TreeViewAdv treeViewAdv)
        {
            // Fills its tab page and displays the supplied model; the columns and node controls
            // below define how each model node is shown.
            treeViewAdv = new TreeViewAdv
            {
                Dock = DockStyle.Fill,
                Model = model
            };

            TreeColumn column;

            // Name column
            column = new TreeColumn("Name", 260);
            treeViewAdv.Columns.Add(column);

            // Modbus address column
            column = new TreeColumn("Modbus Address", 100);
            treeViewAdv.Columns.Add(column);

            // Modbus data length column
            column = new TreeColumn("Modbus Length", 100);
            treeViewAdv.Columns.Add(column);

            // DataPropertyName values are looked up by name on the model's node objects, so these
            // strings must match the property names exposed by the nodes the subscriber puts into
            // the model.
            NodeTextBox nodeTextBox;

            // Set for column 0 (name)
            nodeTextBox = new NodeTextBox
            {
                DataPropertyName = "DeviceName",
                Column = 0
            };
            treeViewAdv.NodeControls.Add(nodeTextBox);

            // Set for column 1 (modbus address)
            nodeTextBox = new NodeTextBox
            {
                DataPropertyName = "DataOffset",
                Column = 1
            };
            treeViewAdv.NodeControls.Add(nodeTextBox);

            // Set for column 2 (modbus data length)
            nodeTextBox = new NodeTextBox
            {
                DataPropertyName = "DataLength",
                Column = 2
            };
            treeViewAdv.NodeControls.Add(nodeTextBox);

            // Without UseColumns the three TreeColumn headers above are not used for layout.
            treeViewAdv.UseColumns = true;
            treeViewAdv.FullRowSelect = true;

            // Set the context menu and event handlers
            ContextMenuStrip menu = new ContextMenuStrip();
            treeViewAdv.ContextMenuStrip = menu;
            ToolStripMenuItem item = new ToolStripMenuItem("Expand All");
            ToolStripMenuItem item2 = new ToolStripMenuItem("Collapse All");
            item.Click += modbusTreeViewAdv_ExpandAllClick;
            item2.Click += modbusTreeViewAdv_CollapseAllClick;
            menu.Items.Add(item);
            menu.Items.Add(item2);
            // Both trees share these handlers; the handlers find their tree from the menu's
            // SourceControl or the event sender.
            treeViewAdv.MouseDown += modbusTreeViewAdv_MouseDown;
        }

        private void modbusTreeViewAdv_ExpandAllClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            try
            {
                // SourceControl tells which of the two trees opened the menu; any failure in the
                // cast chain is shown as a message instead of thrown.
                TreeViewAdv owner = (TreeViewAdv)((ContextMenuStrip)item.GetCurrentParent()).SourceControl;
                owner.ExpandAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void modbusTreeViewAdv_CollapseAllClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            try
            {
                TreeViewAdv owner = (TreeViewAdv)((ContextMenuStrip)item.GetCurrentParent()).SourceControl;
                owner.CollapseAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void modbusTreeViewAdv_MouseDown(object sender, MouseEventArgs e)
        {
            TreeViewAdv treeViewAdv = (TreeViewAdv)sender;
            // Only a right click opens the menu here.
            if (e.Button == MouseButtons.Right)
            {
                treeViewAdv.ContextMenuStrip.Show();
            }
        }
        #endregion

        #region UI Drop Down Management
        /// <summary>
        /// Item of the name combobox; ToString is what the dropdown shows.
        /// </summary>
        private sealed class ModuleNameItem
        {
            public string ProductType;
            public string Description;

            public override string ToString()
            {
                // Example: ProductType "P" with Description "D" is shown as "P - D"; an empty or
                // null description shows just "P".
                if (!string.IsNullOrEmpty(Description))
                {
                    return string.Format("{0} - {1}", ProductType, Description);
                }
                return ProductType;
            }
        }

        // Item of the version combobox: a product code/revision pair.
        private sealed class ModuleVersionItem
        {
            public ECatModuleArg Arg;

            public override string ToString()
            {
                // Example: ProductCode "C1" and Revision "R2" are shown as "C1/R2".
                return string.Format("{0}/{1}", Arg.ProductCode, Arg.Revision);
            }
        }

        // Module held by a node of the virtual device list.
        private sealed class VirtualModuleEntry
        {
            /// <summary>
            /// ProductType is kept beside Arg because the node text and the JSON export both need
            /// it, and it is not read from Arg anywhere in this form.
            /// </summary>
            public string ProductType;
            public ECatModuleArg Arg;
        }

        /// <summary>
        /// Options are sorted by key with the default string comparer; duplicate keys are both
        /// added, and an empty list leaves nothing selected, so Add refuses to run.
        /// </summary>
        public void SetModuleNameOptions(List<KeyValuePair<string, string>> options)
        {
            cbxModuleName.Items.Clear();
            foreach (KeyValuePair<string, string> kv in options.OrderBy(kv => kv.Key))
            {
                cbxModuleName.Items.Add(new ModuleNameItem { ProductType = kv.Key, Description = kv.Value });
            }

            if (cbxModuleName.Items.Count > 0)
            {
                // Selecting the first item raises SelectedIndexChanged, which leads to
                // ModuleNameChanged and so to a fresh version list.
                cbxModuleName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Versions keep the order given; the first one is selected so Add can work straight away.
        /// </summary>
        public void SetModuleVersionOptions(List<ECatModuleArg> options)
        {
            cbxModuleVersion.Items.Clear();
            foreach (ECatModuleArg arg in options)
            {
                cbxModuleVersion.Items.Add(new ModuleVersionItem { Arg = arg });
            }

            if (cbxModuleVersion.Items.Count > 0)
            {
                cbxModuleVersion.SelectedIndex = 0;
            }
        }

        private void cbxModuleName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The per-entry Disable Output PDO setting is reset whenever another
            // product type is selected.
            cbxDisableOutputPDO.Checked = false;

            // After Items.Clear the index is -1 and SelectedItem is null, so no ModuleNameChanged
            // is raised for an empty combobox.
            ModuleNameItem name = cbxModuleName.SelectedItem as ModuleNameItem;
            if (name == null)
            {
                return;
            }

            ModuleNameChanged?.Invoke(name.ProductType);
        }
        #endregion

        #region Virtual Module List Events
        private void treeViewVirtualDeviceList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Highlight selected -> Add button becomes Insert (insert before the highlighted module).
            // Nothing selected -> Add button is back to Add (append to end).
            btnAddModule.Text = (treeViewVirtualDeviceList.SelectedNode != null)
                ? InsertButtonText
                : AddButtonText;
        }

        /// <summary>
        /// Builds a new node from the selected name and version plus optional overrides, then
        /// appends it or inserts it before the highlighted node.
        /// </summary>
        private void btnAddModule_Click(object sender, EventArgs e)
        {
            ModuleNameItem selectedName = cbxModuleName.SelectedItem as ModuleNameItem;
            ModuleVersionItem selectedVersion = cbxModuleVersion.SelectedItem as ModuleVersionItem;
            // Both a name and a version must be selected; otherwise nothing is added.
            if (selectedName == null || selectedVersion == null)
            {
                MessageBox.Show("Please select a module and a version first.", "Build Table By Virtual List");
                return;
            }

            // Copy out of the dropdown's item so later edits below
            // do not also change the dropdown entry.
            ECatModuleArg arg = selectedVersion.Arg;

            // Some product types need a Group ID supplied by the user at add time.
            if (selectedName.ProductType.Contains(Amax5074ProductNameKeyWord))
            {
                int? groupId = PromptForGroupId();
                if (groupId == null)
                {
                    return; // user cancelled the add operation
                }
                // The Group ID is stored on the entry and shown as " [Group n]" in the node text.
                arg.OverrideCouplerGroupId = groupId.Value;
            }

            // Only capture the per-entry Disable Output PDO override when the
            // Amax5070 "Disable Output PDO" support has been applied.
            if (cbxDisableOutputPDO.Visible)
            {
                // The checkbox means "disable" while the override means "enabled", hence the
                // negation: checked gives false. While the checkbox is hidden, the override keeps
                // whatever value the dropdown's arg carried.
                arg.OverrideOutPdoEnabled = !cbxDisableOutputPDO.Checked;
            }

            TreeNode node = new TreeNode(BuildNodeText(selectedName.ProductType, arg))
            {
                Tag = new VirtualModuleEntry
                {
                    ProductType = selectedName.ProductType,
                    Arg = arg
                }
            };

            TreeNode selected = treeViewVirtualDeviceList.SelectedNode;
            if (selected != null)
            {
                // Insert before the currently highlighted module (at the highlighted module's old index).
                int index = treeViewVirtualDeviceList.Nodes.IndexOf(selected);
                treeViewVirtualDeviceList.Nodes.Insert(index, node);
            }
            else
            {
                // Nothing highlighted -> Add button is in plain Add mode, so append to the end.
                treeViewVirtualDeviceList.Nodes.Add(node);
            }

            // Finished with the insert operation, drop the highlight and reset the button label.
            treeViewVirtualDeviceList.SelectedNode = null;
            btnAddModule.Text = AddButtonText;
        }

        private void btnDeleteModule_Click(object sender, EventArgs e)
        {
            TreeNode selected = treeViewVirtualDeviceList.SelectedNode;
            if (selected == null)
            {
                MessageBox.Show("Please select a module to delete first.", "Build Table By Virtual List");
                return;
            }

            // Nodes.Remove is enough because every module node is top-level.
            treeViewVirtualDeviceList.Nodes.Remove(selected);
            btnAddModule.Text = AddButtonText;
        }

        private void btnClearAllDeviceNode_Click(object sender, EventArgs e)
        {
            // An empty list returns without a confirmation prompt.
            if (treeViewVirtualDeviceList.Nodes.Count == 0)
            {
                return; // nothing to clear, no confirmation needed.
            }

            if (MessageBox.Show(
                    "Clear every module from the virtual device list?",
                    "Build Table By Virtual List",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            treeViewVirtualDeviceList.Nodes.Clear();
            btnAddModule.Text = AddButtonText;
        }

        private void btnRefreshTable_Click(object sender, EventArgs e)
        {
            // Collect the modules of the virtual device list in their order.
            List<ECatModuleArg> selections = new List<ECatModuleArg>();
            foreach (TreeNode node in treeViewVirtualDeviceList.Nodes)
            {
                // Every node in the list is built by this form with a VirtualModuleEntry Tag, so
                // the direct cast holds.
                VirtualModuleEntry entry = (VirtualModuleEntry)node.Tag;
                selections.Add(entry.Arg);
            }

            // The subscriber builds the Modbus table from this ordered list; the order of the list
            // decides the order of the modules passed on.
            RefreshTableClick?.Invoke(selections);
        }

        private void btnExportModbusTable_Click(object sender, EventArgs e)
        {
            // Only raises the event; choosing the file and writing the table are left to the
            // subscriber.
            ExportTableClick?.Invoke();
        }

        /// <summary>
        /// Cases: applied on and now unchecked with overrides present asks first, and No restores
        /// the checkbox and leaves every flag, override and listener untouched; applied off and now
        /// checked gives every entry an explicit override; otherwise no override changes.
        /// </summary>
        private void btnApplyAmax5070ModbusFunc_Click(object sender, EventArgs e)
        {
            bool shouldSupportDisableOutputPdo = cbxSupportDisableOutputPDO.Checked;

            // Turning off the parent support checkbox after it was previously applied
            // clears every entry's override after a confirmation.
            bool isTurningOffDisableOutputPdoSupport = m_isDisableOutputPdoSupportApplied && !shouldSupportDisableOutputPdo;
            // When support is turned off but no entry holds an override, the dialog is skipped and
            // the code falls through with no override changes.
            if (isTurningOffDisableOutputPdoSupport && HasAnyOutputPdoOverride())
            {
                if (MessageBox.Show(
                        "Turning off \"Disable Output PDO\" support will clear the individual Disable Output PDO setting on every module in the virtual list. Continue?",
                        "Build Table By Virtual List",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    // Restore the checkbox so it matches the previously applied (checked) state.
                    cbxSupportDisableOutputPDO.Checked = true;
                    return;
                }

                ClearAllOutputPdoOverrides();
            }
            else if (!m_isDisableOutputPdoSupportApplied && shouldSupportDisableOutputPdo)
            {
                // Give every entry without an override an explicit one.
                BackfillOutputPdoOverrides();
            }

            // The flags are stored before RefreshAllNodeTexts because BuildNodeText reads
            // m_isDisableOutputPdoSupportApplied.
            m_isDiCounterSupportApplied = cbxSupportDiCounter.Checked;
            m_isDoPulseOutSupportApplied = cbxSupportDoPulseOut.Checked;
            m_isDisableOutputPdoSupportApplied = shouldSupportDisableOutputPdo;

            // Reveal the per-entry checkbox once the parent support has been applied.
            cbxDisableOutputPDO.Visible = m_isDisableOutputPdoSupportApplied;
            // Unchecking the hidden checkbox makes it start unchecked the next time it is shown.
            if (!m_isDisableOutputPdoSupportApplied)
            {
                cbxDisableOutputPDO.Checked = false;
            }

            // Node labels are rebuilt so the output PDO suffix appears or disappears with the new
            // support state.
            RefreshAllNodeTexts();

            ApplyModbusFuncSupportClick?.Invoke(
                m_isDiCounterSupportApplied,
                m_isDoPulseOutSupportApplied,
                m_isDisableOutputPdoSupportApplied);
        }

        /// <summary>
        /// Stops at the first entry that holds a value; an empty list gives false.
        /// </summary>
        private bool HasAnyOutputPdoOverride()
        {
            foreach (TreeNode node in treeViewVirtualDeviceList.Nodes)
            {
                VirtualModuleEntry entry = (VirtualModuleEntry)node.Tag;
                if (entry.Arg.OverrideOutPdoEnabled.HasValue)
                {
                    return true;
                }
            }
            return false;
        }

        private void ClearAllOutputPdoOverrides()
        {
            foreach (TreeNode node in treeViewVirtualDeviceList.Nodes)
            {
                VirtualModuleEntry entry = (VirtualModuleEntry)node.Tag;
                if (entry.Arg.OverrideOutPdoEnabled.HasValue)
                {
                    // The local is changed and written back to entry.Arg, which is what stores the
                    // cleared value on the entry.
                    ECatModuleArg arg = entry.Arg;
                    arg.OverrideOutPdoEnabled = null;
                    entry.Arg = arg;
                }
            }
        }

        // Sets OverrideOutPdoEnabled to true on every list entry that has no override yet.
        private void BackfillOutputPdoOverrides()
        {
            // True means outputs enabled, shown as "Disable Output PDO: No"; entries already
            // holding false keep it.
            foreach (TreeNode node in treeViewVirtualDeviceList.Nodes)
            {
                VirtualModuleEntry entry = (VirtualModuleEntry)node.Tag;
                if (!entry.Arg.OverrideOutPdoEnabled.HasValue)
                {
                    ECatModuleArg arg = entry.Arg;
                    arg.OverrideOutPdoEnabled = true;
                    entry.Arg = arg;
                }
            }
        }

        // Regenerate every module node's text from its current tag (e.g. after
        // an Apply changes "Disable Output PDO" support or a per-entry override),
        // so the visible label always reflects the current flags.
        private void RefreshAllNodeTexts()
        {
            foreach (TreeNode node in treeViewVirtualDeviceList.Nodes)
            {
                VirtualModuleEntry entry = (VirtualModuleEntry)node.Tag;
                node.Text = BuildNodeText(entry.ProductType, entry.Arg);
            }
        }
        #endregion

        #region Tree View Control
        /// <summary>
        /// HoldRegister selects the 4x tree and every other command type the 0x tree; each call
        /// should be paired with TreeViewEndUpdate for the same type, and both need Init to have
        /// run.
        /// </summary>
        public void TreeViewBeginUpdate(ModbusCommandType modbusType)
        {
            if (modbusType == ModbusCommandType.HoldRegister)
            {
                m_treeViewAdvReg.BeginUpdate();
            }
            else
            {
                m_treeViewAdvCoil.BeginUpdate();
            }
        }

        public void TreeViewEndUpdate(ModbusCommandType modbusType)
        {
            if (modbusType == ModbusCommandType.HoldRegister)
            {
                m_treeViewAdvReg.EndUpdate();
            }
            else
            {
                m_treeViewAdvCoil.EndUpdate();
            }
        }
        #endregion

        #region UI Message Management
        /// <summary>
        /// The icon is the only difference between error and information messages; the caption is
        /// the same for both.
        /// </summary>
        public void ShowMessage(string msg, bool isError)
        {
            if (isError)
            {
                MessageBox.Show(msg, "Build Table By Virtual List", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(msg, "Build Table By Virtual List", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        // Display name of a virtual module: product type plus its product code/revision,
        // followed by the Group ID and Disable Output PDO overrides when present.
        private string BuildNodeText(string productType, ECatModuleArg arg)
        {
            // Example: productType "P", code "C1", revision "R2", Group ID 3 and
            // OverrideOutPdoEnabled false with support applied give "P (C1/R2) [Group 3] [Disable
            // Output PDO: Yes]".
            string nodeText = string.Format(
                "{0} ({1}/{2})",
                productType,
                arg.ProductCode,
                arg.Revision);

            if (arg.OverrideCouplerGroupId.HasValue)
            {
                nodeText += string.Format(" [Group {0}]", arg.OverrideCouplerGroupId.Value);
            }

            // A stored override, for example one loaded from a file, stays hidden in the label
            // while support is not applied.
            if (m_isDisableOutputPdoSupportApplied && arg.OverrideOutPdoEnabled.HasValue)
            {
                // The label shows the inverse of the stored value: enabled true reads as "No",
                // false as "Yes".
                nodeText += string.Format(" [Disable Output PDO: {0}]",
                    arg.OverrideOutPdoEnabled.Value ? "No" : "Yes");
            }

            return nodeText;
        }

        // Small dialog asking for the Group ID; returns null when cancelled.
        private int? PromptForGroupId()
        {
            // The using block disposes the dialog and its controls after the value has been read.
            using (Form dialog = new Form())
            {
                dialog.Width = 280;
                dialog.Height = 150;
                dialog.Text = "Specify Group ID for AMAX-5074";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.MaximizeBox = false;
                dialog.MinimizeBox = false;

                Label label = new Label { Left = 20, Top = 20, Width = 220, Text = "Group ID:" };
                // Limits the Group ID to 0 through 254 and starts at 0; with no decimal places the
                // decimal value casts to a whole int.
                NumericUpDown numGroupId = new NumericUpDown { Left = 20, Top = 45, Width = 220, Minimum = 0, Maximum = 254 };
                Button btnOk = new Button { Text = "OK", Left = 90, Width = 70, Top = 75, DialogResult = DialogResult.OK };
                Button btnCancel = new Button { Text = "Cancel", Left = 170, Width = 70, Top = 75, DialogResult = DialogResult.Cancel };

                dialog.Controls.Add(label);
                dialog.Controls.Add(numGroupId);
                dialog.Controls.Add(btnOk);
                dialog.Controls.Add(btnCancel);
                // Enter confirms and Esc cancels the dialog.
                dialog.AcceptButton = btnOk;
                dialog.CancelButton = btnCancel;

                // Closing through the title bar also returns Cancel, so it counts as cancelling
                // the add.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return null;
                }

                return (int)numGroupId.Value;
            }
        }
        #endregion

        #region Import / Export Virtual Device List
        /// <summary>
        /// Shape of the saved JSON file; Newtonsoft serializes these public fields by name, so
        /// renaming a field changes the file format.
        /// </summary>
        private sealed class VirtualDeviceListFile
        {
            public bool SupportDiCounter;
            public bool SupportDoPulseOut;
            public bool SupportDisableOutputPdo;
            public List<VirtualModuleEntryDto> Modules;

            public VirtualDeviceListFile()
            {
                // A file with no Modules key keeps this empty list and imports as an empty virtual
                // list.
                Modules = new List<VirtualModuleEntryDto>();
            }
        }

        private sealed class VirtualModuleEntryDto
        {
            public string ProductType;
            public string VendorId;
            public string ProductCode;
            public string Revision;
            public int? OverrideCouplerGroupId;
            /// <summary>
            /// Nullable so that an entry without an override is written as null and read back as no
            /// override.
            /// </summary>
            public bool? OverrideOutPdoEnabled;
        }

        private void btnImportDeviceList_Click(object sender, EventArgs e)
        {
            string filter = "JSON files (*.json)|*.json";
            string result;
            // Any result other than FILE_ERROR_SUCCESS ends the import without changing anything.
            if (ClassBasicFcn.OpenFileProcessYN("Load virtual device list from json file", "Open file?", filter, out result) != ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                return;
            }

            VirtualDeviceListFile model;
            // A read error, a parse error and JSON that yields null all end as model == null,
            // which produces a single error message.
            try
            {
                string json = File.ReadAllText(result);
                model = JsonConvert.DeserializeObject<VirtualDeviceListFile>(json);
            }
            catch
            {
                model = null;
            }

            if (model == null)
            {
                MessageBox.Show("File can't be opened!", "Build Table By Virtual List");
                return;
            }

            // Unlike Apply, import takes the checkbox states over as applied at once, with no
            // confirmation and no backfill; overrides come from the file as they are.
            cbxSupportDiCounter.Checked = model.SupportDiCounter;
            cbxSupportDoPulseOut.Checked = model.SupportDoPulseOut;
            cbxSupportDisableOutputPDO.Checked = model.SupportDisableOutputPdo;

            // The imported support flags are taken over as "applied".
            m_isDiCounterSupportApplied = model.SupportDiCounter;
            m_isDoPulseOutSupportApplied = model.SupportDoPulseOut;
            m_isDisableOutputPdoSupportApplied = model.SupportDisableOutputPdo;

            cbxDisableOutputPDO.Visible = m_isDisableOutputPdoSupportApplied;
            if (!m_isDisableOutputPdoSupportApplied)
            {
                cbxDisableOutputPDO.Checked = false;
            }

            // Replaces the whole list; no existing entries are merged.
            treeViewVirtualDeviceList.Nodes.Clear();
            foreach (VirtualModuleEntryDto dto in model.Modules)
            {
                // Fields of ECatModuleArg that the file does not carry keep their default values.
                ECatModuleArg arg = new ECatModuleArg
                {
                    VendorId = dto.VendorId,
                    ProductCode = dto.ProductCode,
                    Revision = dto.Revision,
                    OverrideCouplerGroupId = dto.OverrideCouplerGroupId,
                    OverrideOutPdoEnabled = dto.OverrideOutPdoEnabled
                };

                VirtualModuleEntry entry = new VirtualModuleEntry
                {
                    ProductType = dto.ProductType,
                    Arg = arg
                };

                // Built after the flags are set, so the output PDO suffix matches the imported
                // support state.
                TreeNode node = new TreeNode(BuildNodeText(entry.ProductType, entry.Arg))
                {
                    Tag = entry
                };
                treeViewVirtualDeviceList.Nodes.Add(node);
            }

            // Nodes.Clear also drops any highlight, so the button goes back to Add.
            btnAddModule.Text = AddButtonText;

            // Notify listeners of the imported support flags.
            ApplyModbusFuncSupportClick?.Invoke(
                m_isDiCounterSupportApplied,
                m_isDoPulseOutSupportApplied,
                m_isDisableOutputPdoSupportApplied);
        }

        /// <summary>
        /// Saves the applied flags rather than the current checkbox states, so checkbox changes
        /// made without Apply are not written.
        /// </summary>
        private void btnExportDeviceList_Click(object sender, EventArgs e)
        {
            string filter = "JSON files (*.json)|*.json";
            string result;
            if (ClassBasicFcn.SaveFileProcessYN("Save virtual device list to json file", "Save file?", filter, out result) != ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                return;
            }

            VirtualDeviceListFile model = new VirtualDeviceListFile
            {
                SupportDiCounter = m_isDiCounterSupportApplied,
                SupportDoPulseOut = m_isDoPulseOutSupportApplied,
                SupportDisableOutputPdo = m_isDisableOutputPdoSupportApplied
            };

            // Modules are written in list order, which import restores by appending them in the
            // same order.
            foreach (TreeNode node in treeViewVirtualDeviceList.Nodes)
            {
                VirtualModuleEntry entry = (VirtualModuleEntry)node.Tag;
                model.Modules.Add(new VirtualModuleEntryDto
                {
                    ProductType = entry.ProductType,
                    VendorId = entry.Arg.VendorId,
                    ProductCode = entry.Arg.ProductCode,
                    Revision = entry.Arg.Revision,
                    OverrideCouplerGroupId = entry.Arg.OverrideCouplerGroupId,
                    OverrideOutPdoEnabled = entry.Arg.OverrideOutPdoEnabled
                });
            }

            // A serialization or write failure shows the same message as a failed import and
            // leaves no other trace.
            try
            {
                string json = JsonConvert.SerializeObject(model, Formatting.Indented);
                File.WriteAllText(result, json);
            }
            catch
            {
                MessageBox.Show("File can't be opened!", "Build Table By Virtual List");
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// components is disposed only when it is non-null; the child controls are disposed by the
        /// base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and wiring: btnBuildTable's Click goes to btnRefreshTable_Click, while
        /// the support checkboxes and cbxDisableOutputPDO get no handlers here and are only read
        /// when Apply or Add is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelVirtualDeviceList = new System.Windows.Forms.Label();
            this.treeViewVirtualDeviceList = new System.Windows.Forms.TreeView();
            this.btnAddModule = new System.Windows.Forms.Button();
            this.labelModuleName = new System.Windows.Forms.Label();
            this.labelModuleVersion = new System.Windows.Forms.Label();
            this.cbxModuleName = new System.Windows.Forms.ComboBox();
            this.cbxModuleVersion = new System.Windows.Forms.ComboBox();
            this.btnExportModbusTable = new System.Windows.Forms.Button();
            this.btnDeleteModule = new System.Windows.Forms.Button();
            this.labelFixedModeModbusTable = new System.Windows.Forms.Label();
            this.btnBuildTable = new System.Windows.Forms.Button();
            this.btnImportDeviceList = new System.Windows.Forms.Button();
            this.btnExportDeviceList = new System.Windows.Forms.Button();
            this.tabControlFixModeModbus = new System.Windows.Forms.TabControl();
            this.tabPageFixCoil = new System.Windows.Forms.TabPage();
            this.tabPageFixReg = new System.Windows.Forms.TabPage();
            this.gbxAmax5070ModbusFuncSupport = new System.Windows.Forms.GroupBox();
            this.cbxSupportDisableOutputPDO = new System.Windows.Forms.CheckBox();
            this.cbxSupportDoPulseOut = new System.Windows.Forms.CheckBox();
            this.cbxSupportDiCounter = new System.Windows.Forms.CheckBox();
            this.btnApplyAmax5070ModbusFunc = new System.Windows.Forms.Button();
            this.cbxDisableOutputPDO = new System.Windows.Forms.CheckBox();
            this.btnClearAllDeviceNode = new System.Windows.Forms.Button();
            this.tabControlFixModeModbus.SuspendLayout();
            this.gbxAmax5070ModbusFuncSupport.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelVirtualDeviceList
            // 
            this.labelVirtualDeviceList.AutoSize = true;
            this.labelVirtualDeviceList.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVirtualDeviceList.Location = new System.Drawing.Point(13, 57);
            this.labelVirtualDeviceList.Name = "labelVirtualDeviceList";
            this.labelVirtualDeviceList.Size = new System.Drawing.Size(94, 14);
            this.labelVirtualDeviceList.TabIndex = 0;
            this.labelVirtualDeviceList.Text = "Virtual Device List";
            // 
            // treeViewVirtualDeviceList
            // 
            this.treeViewVirtualDeviceList.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeViewVirtualDeviceList.Location = new System.Drawing.Point(12, 72);
            this.treeViewVirtualDeviceList.Name = "treeViewVirtualDeviceList";
            this.treeViewVirtualDeviceList.Size = new System.Drawing.Size(346, 428);
            this.treeViewVirtualDeviceList.TabIndex = 1;
            // 
            // btnAddModule
            // 
            this.btnAddModule.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddModule.Location = new System.Drawing.Point(684, 125);
            this.btnAddModule.Name = "btnAddModule";
            this.btnAddModule.Size = new System.Drawing.Size(75, 23);
            this.btnAddModule.TabIndex = 2;
            this.btnAddModule.Text = AddButtonText;
            this.btnAddModule.UseVisualStyleBackColor = true;
            this.btnAddModule.Click += new System.EventHandler(this.btnAddModule_Click);
            // 
            // labelModuleName
            // 
            this.labelModuleName.AutoSize = true;
            this.labelModuleName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModuleName.Location = new System.Drawing.Point(378, 82);
            this.labelModuleName.Name = "labelModuleName";
            this.labelModuleName.Size = new System.Drawing.Size(44, 14);
            this.labelModuleName.TabIndex = 3;
            this.labelModuleName.Text = "Module:";
            // 
            // labelModuleVersion
            // 
            this.labelModuleVersion.AutoSize = true;
            this.labelModuleVersion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModuleVersion.Location = new System.Drawing.Point(378, 105);
            this.labelModuleVersion.Name = "labelModuleVersion";
            this.labelModuleVersion.Size = new System.Drawing.Size(119, 14);
            this.labelModuleVersion.TabIndex = 3;
            this.labelModuleVersion.Text = "Product Code/Revision:";
            // 
            // cbxModuleName
            // 
            this.cbxModuleName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxModuleName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxModuleName.FormattingEnabled = true;
            this.cbxModuleName.Location = new System.Drawing.Point(503, 74);
            this.cbxModuleName.Name = "cbxModuleName";
            this.cbxModuleName.Size = new System.Drawing.Size(418, 22);
            this.cbxModuleName.TabIndex = 4;
            // 
            // cbxModuleVersion
            // 
            this.cbxModuleVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxModuleVersion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxModuleVersion.FormattingEnabled = true;
            this.cbxModuleVersion.Location = new System.Drawing.Point(503, 100);
            this.cbxModuleVersion.Name = "cbxModuleVersion";
            this.cbxModuleVersion.Size = new System.Drawing.Size(418, 22);
            this.cbxModuleVersion.TabIndex = 4;
            // 
            // btnExportModbusTable
            // 
            this.btnExportModbusTable.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportModbusTable.Location = new System.Drawing.Point(846, 506);
            this.btnExportModbusTable.Name = "btnExportModbusTable";
            this.btnExportModbusTable.Size = new System.Drawing.Size(75, 23);
            this.btnExportModbusTable.TabIndex = 2;
            this.btnExportModbusTable.Text = "Export";
            this.btnExportModbusTable.UseVisualStyleBackColor = true;
            this.btnExportModbusTable.Click += new System.EventHandler(this.btnExportModbusTable_Click);
            // 
            // btnDeleteModule
            // 
            this.btnDeleteModule.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteModule.Location = new System.Drawing.Point(765, 125);
            this.btnDeleteModule.Name = "btnDeleteModule";
            this.btnDeleteModule.Size = new System.Drawing.Size(75, 23);
            this.btnDeleteModule.TabIndex = 2;
            this.btnDeleteModule.Text = "Delete";
            this.btnDeleteModule.UseVisualStyleBackColor = true;
            this.btnDeleteModule.Click += new System.EventHandler(this.btnDeleteModule_Click);
            // 
            // labelFixedModeModbusTable
            // 
            this.labelFixedModeModbusTable.AutoSize = true;
            this.labelFixedModeModbusTable.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFixedModeModbusTable.Location = new System.Drawing.Point(378, 171);
            this.labelFixedModeModbusTable.Name = "labelFixedModeModbusTable";
            this.labelFixedModeModbusTable.Size = new System.Drawing.Size(134, 14);
            this.labelFixedModeModbusTable.TabIndex = 3;
            this.labelFixedModeModbusTable.Text = "Fixed mode Modbus Table:";
            // 
            // btnBuildTable
            // 
            this.btnBuildTable.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBuildTable.Location = new System.Drawing.Point(765, 166);
            this.btnBuildTable.Name = "btnBuildTable";
            this.btnBuildTable.Size = new System.Drawing.Size(156, 23);
            this.btnBuildTable.TabIndex = 2;
            this.btnBuildTable.Text = "Build Modbus Table";
            this.btnBuildTable.UseVisualStyleBackColor = true;
            this.btnBuildTable.Click += new System.EventHandler(this.btnRefreshTable_Click);
            // 
            // btnImportDeviceList
            // 
            this.btnImportDeviceList.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportDeviceList.Location = new System.Drawing.Point(200, 506);
            this.btnImportDeviceList.Name = "btnImportDeviceList";
            this.btnImportDeviceList.Size = new System.Drawing.Size(75, 23);
            this.btnImportDeviceList.TabIndex = 2;
            this.btnImportDeviceList.Text = "Import";
            this.btnImportDeviceList.UseVisualStyleBackColor = true;
            this.btnImportDeviceList.Click += new System.EventHandler(this.btnImportDeviceList_Click);
            // 
            // btnExportDeviceList
            // 
            this.btnExportDeviceList.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportDeviceList.Location = new System.Drawing.Point(281, 506);
            this.btnExportDeviceList.Name = "btnExportDeviceList";
            this.btnExportDeviceList.Size = new System.Drawing.Size(75, 23);
            this.btnExportDeviceList.TabIndex = 2;
            this.btnExportDeviceList.Text = "Export";
            this.btnExportDeviceList.UseVisualStyleBackColor = true;
            this.btnExportDeviceList.Click += new System.EventHandler(this.btnExportDeviceList_Click);
            // 
            // tabControlFixModeModbus
            // 
            this.tabControlFixModeModbus.Controls.Add(this.tabPageFixCoil);
            this.tabControlFixModeModbus.Controls.Add(this.tabPageFixReg);
            this.tabControlFixModeModbus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlFixModeModbus.Location = new System.Drawing.Point(378, 192);
            this.tabControlFixModeModbus.Name = "tabControlFixModeModbus";
            this.tabControlFixModeModbus.SelectedIndex = 0;
            this.tabControlFixModeModbus.Size = new System.Drawing.Size(543, 308);
            this.tabControlFixModeModbus.TabIndex = 6;
            // 
            // tabPageFixCoil
            // 
            this.tabPageFixCoil.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPageFixCoil.Location = new System.Drawing.Point(4, 23);
            this.tabPageFixCoil.Name = "tabPageFixCoil";
            this.tabPageFixCoil.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFixCoil.Size = new System.Drawing.Size(535, 281);
            this.tabPageFixCoil.TabIndex = 0;
            this.tabPageFixCoil.Text = "0x";
            this.tabPageFixCoil.UseVisualStyleBackColor = true;
            // 
            // tabPageFixReg
            // 
            this.tabPageFixReg.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPageFixReg.Location = new System.Drawing.Point(4, 23);
            this.tabPageFixReg.Name = "tabPageFixReg";
            this.tabPageFixReg.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFixReg.Size = new System.Drawing.Size(535, 281);
            this.tabPageFixReg.TabIndex = 1;
            this.tabPageFixReg.Text = "4x";
            this.tabPageFixReg.UseVisualStyleBackColor = true;
            // 
            // gbxAmax5070ModbusFuncSupport
            // 
            this.gbxAmax5070ModbusFuncSupport.Controls.Add(this.cbxSupportDisableOutputPDO);
            this.gbxAmax5070ModbusFuncSupport.Controls.Add(this.cbxSupportDoPulseOut);
            this.gbxAmax5070ModbusFuncSupport.Controls.Add(this.cbxSupportDiCounter);
            this.gbxAmax5070ModbusFuncSupport.Controls.Add(this.btnApplyAmax5070ModbusFunc);
            this.gbxAmax5070ModbusFuncSupport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxAmax5070ModbusFuncSupport.Location = new System.Drawing.Point(13, 13);
            this.gbxAmax5070ModbusFuncSupport.Name = "gbxAmax5070ModbusFuncSupport";
            this.gbxAmax5070ModbusFuncSupport.Size = new System.Drawing.Size(917, 41);
            this.gbxAmax5070ModbusFuncSupport.TabIndex = 7;
            this.gbxAmax5070ModbusFuncSupport.TabStop = false;
            this.gbxAmax5070ModbusFuncSupport.Text = "Amax5070 Modbus Function Support";
            // 
            // cbxSupportDisableOutputPDO
            // 
            this.cbxSupportDisableOutputPDO.AutoSize = true;
            this.cbxSupportDisableOutputPDO.Location = new System.Drawing.Point(312, 19);
            this.cbxSupportDisableOutputPDO.Name = "cbxSupportDisableOutputPDO";
            this.cbxSupportDisableOutputPDO.Size = new System.Drawing.Size(120, 18);
            this.cbxSupportDisableOutputPDO.TabIndex = 0;
            this.cbxSupportDisableOutputPDO.Text = "Disable Output PDO";
            this.cbxSupportDisableOutputPDO.UseVisualStyleBackColor = true;
            // 
            // cbxSupportDoPulseOut
            // 
            this.cbxSupportDoPulseOut.AutoSize = true;
            this.cbxSupportDoPulseOut.Location = new System.Drawing.Point(168, 19);
            this.cbxSupportDoPulseOut.Name = "cbxSupportDoPulseOut";
            this.cbxSupportDoPulseOut.Size = new System.Drawing.Size(105, 18);
            this.cbxSupportDoPulseOut.TabIndex = 0;
            this.cbxSupportDoPulseOut.Text = "DO Pulse Output";
            this.cbxSupportDoPulseOut.UseVisualStyleBackColor = true;
            // 
            // cbxSupportDiCounter
            // 
            this.cbxSupportDiCounter.AutoSize = true;
            this.cbxSupportDiCounter.Location = new System.Drawing.Point(30, 19);
            this.cbxSupportDiCounter.Name = "cbxSupportDiCounter";
            this.cbxSupportDiCounter.Size = new System.Drawing.Size(76, 18);
            this.cbxSupportDiCounter.TabIndex = 0;
            this.cbxSupportDiCounter.Text = "DI Counter";
            this.cbxSupportDiCounter.UseVisualStyleBackColor = true;
            // 
            // btnApplyAmax5070ModbusFunc
            // 
            this.btnApplyAmax5070ModbusFunc.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApplyAmax5070ModbusFunc.Location = new System.Drawing.Point(833, 12);
            this.btnApplyAmax5070ModbusFunc.Name = "btnApplyAmax5070ModbusFunc";
            this.btnApplyAmax5070ModbusFunc.Size = new System.Drawing.Size(75, 23);
            this.btnApplyAmax5070ModbusFunc.TabIndex = 2;
            this.btnApplyAmax5070ModbusFunc.Text = "Apply";
            this.btnApplyAmax5070ModbusFunc.UseVisualStyleBackColor = true;
            this.btnApplyAmax5070ModbusFunc.Click += new System.EventHandler(this.btnApplyAmax5070ModbusFunc_Click);
            // 
            // cbxDisableOutputPDO
            // 
            this.cbxDisableOutputPDO.AutoSize = true;
            this.cbxDisableOutputPDO.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDisableOutputPDO.Location = new System.Drawing.Point(381, 130);
            this.cbxDisableOutputPDO.Name = "cbxDisableOutputPDO";
            this.cbxDisableOutputPDO.Size = new System.Drawing.Size(120, 18);
            this.cbxDisableOutputPDO.TabIndex = 0;
            this.cbxDisableOutputPDO.Text = "Disable Output PDO";
            this.cbxDisableOutputPDO.UseVisualStyleBackColor = true;
            // 
            // btnClearAllDeviceNode
            // 
            this.btnClearAllDeviceNode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearAllDeviceNode.Location = new System.Drawing.Point(846, 125);
            this.btnClearAllDeviceNode.Name = "btnClearAllDeviceNode";
            this.btnClearAllDeviceNode.Size = new System.Drawing.Size(75, 23);
            this.btnClearAllDeviceNode.TabIndex = 2;
            this.btnClearAllDeviceNode.Text = "Clear All";
            this.btnClearAllDeviceNode.UseVisualStyleBackColor = true;
            this.btnClearAllDeviceNode.Click += new System.EventHandler(this.btnClearAllDeviceNode_Click);
            // 
            // FormBuildTableByVirtualListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(937, 538);
            this.Controls.Add(this.cbxDisableOutputPDO);
            this.Controls.Add(this.gbxAmax5070ModbusFuncSupport);
            this.Controls.Add(this.tabControlFixModeModbus);
            this.Controls.Add(this.cbxModuleVersion);
            this.Controls.Add(this.cbxModuleName);
            this.Controls.Add(this.labelFixedModeModbusTable);
            this.Controls.Add(this.labelModuleVersion);
            this.Controls.Add(this.labelModuleName);
            this.Controls.Add(this.btnBuildTable);
            this.Controls.Add(this.btnExportModbusTable);
            this.Controls.Add(this.btnExportDeviceList);
            this.Controls.Add(this.btnClearAllDeviceNode);
            this.Controls.Add(this.btnDeleteModule);
            this.Controls.Add(this.btnImportDeviceList);
            this.Controls.Add(this.btnAddModule);
            this.Controls.Add(this.treeViewVirtualDeviceList);
            this.Controls.Add(this.labelVirtualDeviceList);
            this.Name = "FormBuildTableByVirtualListView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Build Fixed Mode Modbus Table By Virtual Device List";
            this.tabControlFixModeModbus.ResumeLayout(false);
            this.gbxAmax5070ModbusFuncSupport.ResumeLayout(false);
            this.gbxAmax5070ModbusFuncSupport.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
