/*
 * A WinForms user control that shows EtherNet/IP mapping data in two tree views: a checkable one
 * for flexible mode and a plain one for fixed mode, each hosted in a panel on its own tab page.
 * Button clicks and tab changes are passed on as events (GenerateEdsFile,
 * UpdateEthernetIpMapToDevice, CheckTopology, ApplyMappingMode, Mode_SelectedChanged) for a
 * listener to handle. The listener calls back into the public methods to fill or clear the trees,
 * set the topology status text, show messages and select the mode tab. Mode travels as an int,
 * with 1 meaning flexible and 0 meaning fixed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls; 
using AmaxLib;
using Advantech.AmaxForm.Properties;
using AdamForm;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IOUserCtl;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Security.Policy;

namespace Advantech.AmaxForm.ConfigPages
{
    public partial class EthernetIpMappingView : UserControl, IEthernetIpMappingView
    {
        /// <summary>
        /// Tree and model for flexible mode. They are created with check boxes so the user can pick
        /// items.
        /// </summary>
        TreeViewAdv m_treeViewFlex;
        TreeModel m_treeViewModelFlex;

        /// <summary>
        /// Tree for fixed mode, which is created without check boxes.
        /// </summary>
        TreeViewAdv m_treeViewFixed;

        TreeModel m_treeViewModelFixed;

        public event EventHandler_Mode_SelectedChanged Mode_SelectedChanged;
        public event EventHandler_CheckTopology CheckTopology;
        public event EventHandler_ApplyMappingMode ApplyMappingMode;

        /// <summary>
        /// The designer code uses these texts as the labels of the two mode radio buttons.
        /// </summary>
        const string FixedModeText = "Fixed Mode";
        const string FlexibleModeText = "Flexible Mode";
        public EthernetIpMappingView()
        {
            // This must run first, because it creates the panels that the trees are added to
            // below.
            InitializeComponent();

            InitTreeViewAdv(out m_treeViewFlex, out m_treeViewModelFlex, true);
            panelFlexibleMode.Controls.Add(m_treeViewFlex);

            InitTreeViewAdv(out m_treeViewFixed, out m_treeViewModelFixed, false);
            panelFixedMode.Controls.Add(m_treeViewFixed);
        }

        #region CheckTree
        /// <summary>
        /// Keeps check states consistent between a parent and its children in the flexible tree.
        /// With a path of length 2, the clicked node's state is copied to all of its children. With
        /// a path of length 3, the parent at FullPath[1] becomes checked if at least one child is
        /// checked. For example, checking one child under an all-unchecked parent checks the
        /// parent, and unchecking the last checked child unchecks it. Longer paths are ignored.
        /// </summary>
        private void CheckStateChanged(object sender, TreePathEventArgs args)
        {
            if (args.Path.FullPath.Length == 2)
            {
                var parent = (ExtendNode)args.Path.LastNode;

                foreach (var childNode in parent.Nodes)
                {
                    childNode.IsChecked = parent.IsChecked;
                }
            }
            else if (args.Path.FullPath.Length == 3)
            {
                var parent = (ExtendNode)args.Path.FullPath[1];

                bool anyChildChecked = false;
                foreach (var childNode in parent.Nodes)
                {
                    if (childNode.IsChecked)
                    {
                        anyChildChecked = true;
                    }
                }

                parent.IsChecked = anyChildChecked;
            }
        }

        public void TreeViewFlexClearNodes()
        {
            m_treeViewModelFlex.Nodes.Clear();
        }

        /// <summary>
        /// BeginUpdate and EndUpdate hold back redrawing while nodes are added one by one.
        /// Afterwards only nodes at Level 1 are expanded, so their children become visible while
        /// deeper levels keep their state. Nodes already in the model are kept, so call
        /// TreeViewFlexClearNodes first to replace the contents.
        /// </summary>
        public void TreeViewFlexAppendNodes(Collection<Node> nodes)
        {
            m_treeViewFlex.BeginUpdate();

            foreach (var node in nodes)
            {
                m_treeViewModelFlex.Nodes.Add(node);
            }

            //展开所有
            foreach (var node in m_treeViewFlex.AllNodes)
            {
                if (node.Level == 1)
                {
                    node.IsExpanded = true;
                }
            }

            m_treeViewFlex.EndUpdate();
        }

        /// <summary>
        /// Hands out the model's own collection by reference, so any change the caller makes to it
        /// also changes what the tree holds.
        /// </summary>
        public void TreeViewFlexGetNodes(ref Collection<Node> nodes)
        {
            nodes = m_treeViewModelFlex.Nodes;
        }

        public void TreeViewFixedClearNodes()
        {
            m_treeViewModelFixed.Nodes.Clear();
        }

        /// <summary>
        /// Works the same way as TreeViewFlexAppendNodes but on the fixed tree. Existing nodes stay
        /// unless TreeViewFixedClearNodes was called first.
        /// </summary>
        public void TreeViewFixedAppendNodes(Collection<Node> nodes)
        {
            m_treeViewFixed.BeginUpdate();

            foreach (var node in nodes)
            {
                m_treeViewModelFixed.Nodes.Add(node);  
            }

            // expanded all
            foreach (var node in m_treeViewFixed.AllNodes)
            {
                if (node.Level == 1)
                {
                    node.IsExpanded = true;
                }
            }

            m_treeViewFixed.EndUpdate();
        }

        /// <summary>
        /// Finds the target tree through the SourceControl of the menu that owns the clicked item,
        /// so one handler serves both trees. Any exception is shown to the user instead of being
        /// thrown on.
        /// </summary>
        private void btnExpandAll_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
            try
            {
                TreeViewAdv treeViewAdv = (TreeViewAdv)((ContextMenuStrip)toolStripMenuItem.GetCurrentParent()).SourceControl;
                treeViewAdv.ExpandAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCollapseAll_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
            try
            {
                TreeViewAdv treeViewAdv = (TreeViewAdv)((ContextMenuStrip)toolStripMenuItem.GetCurrentParent()).SourceControl;
                treeViewAdv.CollapseAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a tree with its model, an Expand All / Collapse All context menu, a right-click
        /// handler and the columns. The tree and model are returned through out parameters, which
        /// the constructor stores in the fields.
        /// </summary>
        private void InitTreeViewAdv(out TreeViewAdv treeViewAdv, out TreeModel treeViewModel, bool isCheckable)
        {
            treeViewAdv = new TreeViewAdv();
            treeViewAdv.Dock = DockStyle.Fill;

            treeViewModel = new TreeModel();
            treeViewAdv.Model = treeViewModel;
            treeViewModel.NodesChanged += NodeChanged;

            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            treeViewAdv.ContextMenuStrip = contextMenuStrip;
            ToolStripMenuItem expandAll = new ToolStripMenuItem("Expand All");
            ToolStripMenuItem collapseAll = new ToolStripMenuItem("Collapse All");
            expandAll.Click += new EventHandler(btnExpandAll_Click);
            collapseAll.Click += new EventHandler(btnCollapseAll_Click);
            contextMenuStrip.Items.Add(expandAll);
            contextMenuStrip.Items.Add(collapseAll);

            treeViewAdv.MouseDown += treeViewModbus_MouseDown;

            InitTreeViewAdvColumns(treeViewAdv, isCheckable);
        }

        private void NodeChanged(object sender, TreeModelEventArgs args)
        {
            // Nothing to do, but this method is required by Aga.Control.Treeview		
        }

        /// <summary>
        /// Adds three columns: name, data size and offset. Text controls bind to node properties by
        /// DataPropertyName, so the nodes added later must expose DeviceName, DataLength and
        /// DataOffset.
        /// </summary>
        private void InitTreeViewAdvColumns(TreeViewAdv treeViewAdv, bool isCheckable)
        {
            TreeColumn tcol;
            tcol = new TreeColumn("Name", 330);
            treeViewAdv.Columns.Add(tcol);
            tcol = new TreeColumn("Data Size(Bytes)", 100);
            treeViewAdv.Columns.Add(tcol);
            tcol = new TreeColumn("Offset", 100);
            treeViewAdv.Columns.Add(tcol);

            if(isCheckable)
            {
                // ThreeState is turned off, so a box is only ever checked or unchecked, never
                // indeterminate. The parent state in CheckStateChanged follows the same rule.
                NodeCheckBox checkBoxControl = new NodeCheckBoxEx("CheckState", 2, 3);
                checkBoxControl.ThreeState = false;
                treeViewAdv.NodeControls.Add(checkBoxControl);
                checkBoxControl.CheckStateChanged += CheckStateChanged;
            }

            NodeTextBox nodeText1 = new NodeTextBox();
            nodeText1.DataPropertyName = "DeviceName";
            nodeText1.Column = 0;

            treeViewAdv.NodeControls.Add(nodeText1);

            NodeTextBox nodeText2 = new NodeTextBox();
            nodeText2.DataPropertyName = "DataLength";
            nodeText2.Column = 1;

            treeViewAdv.NodeControls.Add(nodeText2);

            NodeTextBox nodeText3 = new NodeTextBox();
            nodeText3.DataPropertyName = "DataOffset";
            nodeText3.Column = 2;

            treeViewAdv.NodeControls.Add(nodeText3);

            treeViewAdv.UseColumns = true;
            treeViewAdv.FullRowSelect = true;
        }

        /// <summary>
        /// Opens the tree's context menu on a right mouse button press.
        /// </summary>
        private void treeViewModbus_MouseDown(object sender, MouseEventArgs e)
        {
            TreeViewAdv source = (TreeViewAdv)sender;
            if (e.Button == MouseButtons.Right)
            {
                source.ContextMenuStrip.Show();
            }
        }
        #endregion

        /// <summary>
        /// Shrinks the tab strip to a height of 1 and covers it with a panel that has the same back
        /// color. The panel is as wide as the tab control and 4 + 1 = 5 pixels high, and
        /// BringToFront puts it above the headers. Once the headers are hidden, tabs can only
        /// change through code such as ShowMappingMode.
        /// </summary>
        private void HideTabHeaders(TabControl tabControl)
        {
            //在TabControl的上面添加一个panel，把tabcontrol的标签遮住
            int height_tabItem = 1;
            tabControl.ItemSize = new System.Drawing.Size(0, height_tabItem);
            System.Windows.Forms.Panel panel_cover = new System.Windows.Forms.Panel();
            panel_cover.Location = tabControl.Location;
            int tab_gap = 4;
            panel_cover.Size = new System.Drawing.Size(tabControl.Size.Width, tab_gap + tabControl.ItemSize.Height);
            panel_cover.BackColor = tabControl.BackColor;
            this.Controls.Add(panel_cover);
            panel_cover.BringToFront();
        }

        private void btnGenerateEds_Click(object sender, EventArgs e)
        {
            if(GenerateEdsFile != null)
            {
                GenerateEdsFile();
            }
        }

        /// <summary>
        /// The tab headers are hidden when the control loads.
        /// </summary>
        private void EthernetIpMapping_Load(object sender, EventArgs e)
        {
            HideTabHeaders(tabCtlMode);
        }

        /// <summary>
        /// The caption and icon are both chosen from isError.
        /// </summary>
        public void ShowMessageBox(bool isError, string message)
        {
            string caption;
            MessageBoxIcon messageBoxIcon;
            if (isError)
            {
                caption = "Error";
                messageBoxIcon = MessageBoxIcon.Error;
            }
            else
            {
                caption = "Infomation";
                messageBoxIcon = MessageBoxIcon.Information;
            }

            MessageBox.Show(message, caption, MessageBoxButtons.OK, messageBoxIcon);
        }

        /// <summary>
        /// The caller picks the icon, but the caption still depends only on isError.
        /// </summary>
        public void ShowMessageBox(bool isError, string message, MessageBoxIcon icon)
        {
            string caption;

            if (isError)
            {
                caption = "Error";
            }
            else
            {
                caption = "Infomation";
            }

            MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Fills the read-only status box next to the Topology Status label.
        /// </summary>
        public void SetFlexibleModeStatus(string status)
        {
            txtFlexibleModeStatus.Text = status;
        }

        /// <summary>
        /// Mode 1 selects the flexible tab and radio button; any other value selects the fixed
        /// ones. If this changes the selected tab, tabCtlMode_SelectedIndexChanged runs and raises
        /// Mode_SelectedChanged.
        /// </summary>
        public void ShowMappingMode(int mode)
        {
            if(mode == 1)
            {
                tabCtlMode.SelectedTab = tabPageFlexibleMode;
                rdoFlexibleMode.Checked = true;
            }
            else
            {
                tabCtlMode.SelectedTab = tabPageFixedMode;
                rdoFixedMode.Checked = true;
            }
        }

        /// <summary>
        /// Reads the mode from the radio buttons, not from the tab shown: 1 if Flexible is checked,
        /// otherwise 0. Nothing happens when no handler is attached.
        /// </summary>
        private void btnModeApply_Click(object sender, EventArgs e)
        {
            int mode = 0; // fixed

            if(rdoFlexibleMode.Checked)
            {
                mode = 1;
            }

            if (ApplyMappingMode != null)
            {
                ApplyMappingMode(mode);
            }
        }

        /// <summary>
        /// Reports the mode of the tab now shown: 1 for the flexible page, 0 otherwise. When no
        /// handler is attached, the change is not reported.
        /// </summary>
        private void tabCtlMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            int mode = 0;

            if (Mode_SelectedChanged != null)
            {
                if(tabCtlMode.SelectedTab == tabPageFlexibleMode)
                {
                    mode = 1;
                }

                Mode_SelectedChanged(mode);
            }           
        }

        /// <summary>
        /// Asks the listener to send the topology to the device.
        /// </summary>
        private void btnUpdateJsonToDevice_Click(object sender, EventArgs e)
        {
            if (UpdateEthernetIpMapToDevice != null)
            {
                UpdateEthernetIpMapToDevice();
            }
        }

        /// <summary>
        /// Asks the listener to check the topology. The result is expected to come back through
        /// SetFlexibleModeStatus or ShowMessageBox.
        /// </summary>
        private void btnCheckTopology_Click(object sender, EventArgs e)
        {
            if(CheckTopology != null)
            {
                CheckTopology();
            }
        }
    }
}
