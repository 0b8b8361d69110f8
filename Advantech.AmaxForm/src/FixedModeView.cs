/*
 * Hosts two column tree views of Modbus address mappings: the holding-register model goes on the
 * "4x" tab and the coil model on the "0x" tab. Init must run before TreeViewBeginUpdate or
 * TreeViewEndUpdate, because those use tree fields that are null until Init sets them. The
 * control's Load and the Export button click are passed on as parameterless events to whatever
 * subscribes. Each tree gets its own Expand All / Collapse All context menu, and ShowMessage shows
 * results in message boxes.
 */
using System;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Advantech.AmaxLib.Config;
using Advantech.AmaxLib.Protocol;

namespace Advantech.AmaxForm
{
    public partial class FixedModeView : UserControl, IFixedModeView
    {
        public FixedModeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set only by Init through the out parameter; null before Init runs.
        /// </summary>
        private TreeViewAdv m_treeViewAdvReg;
        private TreeViewAdv m_treeViewAdvCoil;

        /// <summary>
        /// Builds a tree bound to the model and adds its columns and its own context menu; the
        /// caller must still add the returned tree to a tab page.
        /// </summary>
        private void InitFixedModeTreeViewAdv(TreeModel model, out TreeViewAdv treeViewAdv)
        {
            treeViewAdv = new TreeViewAdv()
            {
                Dock = DockStyle.Fill,
                Model = model,
            };

            this.InitModbusColumnTreeViewAdvColumns(treeViewAdv);
            ContextMenuStrip ctms = new ContextMenuStrip();
            treeViewAdv.ContextMenuStrip = ctms;
            var menuExpandAll = new ToolStripMenuItem("Expand All");
            var menuCollapseAll = new ToolStripMenuItem("Collapse All");
            menuExpandAll.Click += new EventHandler(btnExpandAll_Click);
            menuCollapseAll.Click += new EventHandler(btnCollapseAll_Click);
            ctms.Items.Add(menuExpandAll);
            ctms.Items.Add(menuCollapseAll);
            // A right-button press shows the tree's context menu explicitly.
            treeViewAdv.MouseDown += new MouseEventHandler(treeViewModbus_MouseDown);

        }

        /// <summary>
        /// Both trees share this handler, so the target tree is taken from the clicked item: menu
        /// item, then its ContextMenuStrip, then the control that opened it. Any failure in that
        /// chain of casts or in the expand is caught and its message shown.
        /// </summary>
        private void btnExpandAll_Click(object sender, EventArgs e)
        {
            var menu = (ToolStripMenuItem) sender;
            try
            {
                ((TreeViewAdv)((ContextMenuStrip)menu.GetCurrentParent()).SourceControl).ExpandAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Finds the tree the same way as btnExpandAll_Click and collapses every node in it.
        /// </summary>
        private void btnCollapseAll_Click(object sender, EventArgs e)
        {
            var menu = (ToolStripMenuItem)sender;
            try
            {
                ((TreeViewAdv)((ContextMenuStrip)menu.GetCurrentParent()).SourceControl).CollapseAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void treeViewModbus_MouseDown(object sender, MouseEventArgs e)
        {
            var treeView = (TreeViewAdv)sender;
            if (e.Button == MouseButtons.Right)
            {
                treeView.ContextMenuStrip.Show();
            }
        }

        /// <summary>
        /// Builds the register tree first, then the coil tree. Calling it again replaces the fields
        /// and adds more trees to the tabs.
        /// </summary>
        public void Init(TreeModel treeModelReg, TreeModel treeModelCoil)
        {
            this.InitFixedModeTreeViewAdv(treeModelReg, out m_treeViewAdvReg);
            tabPageFixReg.Controls.Add(m_treeViewAdvReg);

            this.InitFixedModeTreeViewAdv(treeModelCoil, out m_treeViewAdvCoil);
            tabPageFixCoil.Controls.Add(m_treeViewAdvCoil);
        }

        /// <summary>
        /// The TreeColumn indexes 0, 1 and 2 must match the Column values of the three NodeTextBox
        /// controls below, or cells land under the wrong header.
        /// </summary>
        private void InitModbusColumnTreeViewAdvColumns(TreeViewAdv treeViewAdv)
        {
            var c1 = new TreeColumn("Name", 330);
            treeViewAdv.Columns.Add(c1);

            var c2 = new TreeColumn("Modbus Address", 100);
            treeViewAdv.Columns.Add(c2);

            var c3 = new TreeColumn("Modbus Length", 100);
            treeViewAdv.Columns.Add(c3);

            NodeTextBox node1 = new NodeTextBox();
            // Cell text comes from the node data property named here, so the model's node objects
            // must expose DeviceName, DataOffset and DataLength.
            node1.DataPropertyName = "DeviceName";
            node1.Column = 0;
            treeViewAdv.NodeControls.Add(node1);

            NodeTextBox node2 = new NodeTextBox();
            node2.DataPropertyName = "DataOffset";
            node2.Column = 1;
            treeViewAdv.NodeControls.Add(node2);

            NodeTextBox node3 = new NodeTextBox();
            node3.DataPropertyName = "DataLength";
            node3.Column = 2;
            treeViewAdv.NodeControls.Add(node3);

            treeViewAdv.UseColumns = true;
            treeViewAdv.FullRowSelect = true;
        }
        public delegate void EventHandler_AmaxModbusAddressSetting_Load();
        public event EventHandler_AmaxModbusAddressSetting_Load AmaxModbusAddressSettingLoad;
        /// <summary>
        /// Passes the control's Load on to subscribers; with none attached it does nothing.
        /// </summary>
        private void AmaxModbusAddressSetting_Load(object sender, EventArgs e)
        {
            if (this.AmaxModbusAddressSettingLoad != null)
            {
                this.AmaxModbusAddressSettingLoad();
            }
        }
        public delegate void EventHandler_SaveClick();
        public event EventHandler_SaveClick ExportCsv;
        /// <summary>
        /// The null-conditional call makes the click a no-op when nothing is subscribed to
        /// ExportCsv.
        /// </summary>
        private void btnExportCsv_Click(object sender, EventArgs e)
        {
            this.ExportCsv?.Invoke();
        }

        /// <summary>
        /// Only HoldRegister selects the register tree; every other command type goes to the coil
        /// tree. Pair each call with TreeViewEndUpdate of the same type.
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

        /// <summary>
        /// isError changes only the icon; the caption, the OK button and the default button stay
        /// the same.
        /// </summary>
        public void ShowMessage(string msg, bool isError)
        {
            if (isError)
            {
                MessageBox.Show(
                    msg, 
                    "Modbus Mapping", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error, 
                    MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(
                    msg, 
                    "Modbus Mapping", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information, 
                    MessageBoxDefaultButton.Button1);
            }
        }
    }
}
