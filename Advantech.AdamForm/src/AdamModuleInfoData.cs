/*
 * Hosts a caller-supplied setting control above a two-column Name/Value tree of channel data and
 * keeps the tree's values current. The constructor must run InitializeComponent first, because
 * AddSettingControl and InitColumnTreeViewColumns work on the designer-built split containers and
 * tree. Callers add one root per group with InitColumnTreeViewNode, then write values by root
 * index or by root name. Data slot 0 of a node holds its name and slot 1 its value; a collapsed
 * root mirrors one row's value in its own slot 1 and is cleared when it expands. Selecting any
 * node raises CboTreeViewChInfo_SelectedIndexChanged with the index of that node's top-level root.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Advantech.IOUserCtl;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    public partial class AdamModuleInfoData : UserControl, IAdamModuleInfoData
    {
        public delegate void DataListViewCallback(int idxColumn, string[] strVal);
        public delegate void EventHandler_CboTreeViewChInfo_SelectedIndexChanged(int idxSel);

        /// <summary>
        /// Has the same signature as UpdateChannelInfoListView, so that method can be assigned to
        /// it.
        /// </summary>
        public DataListViewCallback UpdateDataListView;

        private bool m_bCheckStatusChanged;

        public event EventHandler_CboTreeViewChInfo_SelectedIndexChanged CboTreeViewChInfo_SelectedIndexChanged;

        public TreeListViewEx DataListTreeView { get { return this.columnTreeViewChInfo; } }

        /// <summary>
        /// Returns the control added by AddSettingControl, which is the only child of the upper
        /// panel, or null when that panel is empty.
        /// </summary>
        public Control SettingControl
        {
            get { if (this.splitContainerMain.Panel1.Controls.Count > 0)
                {
                    return this.splitContainerMain.Panel1.Controls[0];
                }
                else
                {
                    return null;
                }

            }
        }
        public AdamModuleInfoData(Control settingCtl, AdamType adamType)
        {
            InitializeComponent();

            m_bCheckStatusChanged = false;
            AddSettingControl(settingCtl);
            this.InitColumnTreeViewColumns(adamType);
        }

        /// <summary>
        /// Appends a new root named root, with one child per entry of DataAreaColumnNames in order
        /// and every value null. Calling it twice with the same name creates two roots, and the
        /// name-based update then finds only the first.
        /// </summary>
        public void InitColumnTreeViewNode(string root, string[] DataAreaColumnNames)
        {
            this.columnTreeViewChInfo.BeginUpdate();
            NodeCollection pNodes = this.columnTreeViewChInfo.Nodes;
            Node rootNode = new Node(new object[2] { root, null});
            pNodes.Add(rootNode);
            for(int i = 0; i < DataAreaColumnNames.Length; i++)
            {
                Node channel   = new Node(new object[2] { DataAreaColumnNames[i], null });
                rootNode.Nodes.Add(channel);
            }
            
            this.columnTreeViewChInfo.EndUpdate();
        }

        /// <summary>
        /// Finds the first root whose slot-0 text equals root and overwrites each child's data with
        /// the matching row array, row i going to child i. Nothing changes when the name is not
        /// found, when the row count differs from the child count, or when the root is collapsed,
        /// so children of a collapsed group keep their previous values.
        /// </summary>
        public void UpdateColumnTreeViewNode(string root, string[][] rowsDataArray)
        {
            this.columnTreeViewChInfo.BeginUpdate();

            Node pNode = null;
            NodeCollection pNodes = this.columnTreeViewChInfo.Nodes;
            for(int i = 0; i < pNodes.Count; i++)
            {
                if(Convert.ToString(pNodes[i].GetDataByIdx(0)) == root)
                {
                    pNode = pNodes[i];
                    break;
                }
            }
            // Every early exit calls EndUpdate to balance the BeginUpdate above.
            if (pNode == null) { this.columnTreeViewChInfo.EndUpdate(); return; }

            NodeCollection rowNodes = pNode.Nodes;
            if (rowNodes.Count != rowsDataArray.Length) { this.columnTreeViewChInfo.EndUpdate(); return; }

            if (pNode.Expanded)
            {
                
                for(int i = 0; i < rowNodes.Count; i++)
                {
                    Node node       = rowNodes[i];
                    object[] data   = rowsDataArray[i];

                    node.SetData(data);
                }
            }

            this.columnTreeViewChInfo.EndUpdate();
        }

        /// <summary>
        /// Writes one cell without Begin/EndUpdate bracketing. Indexes past the end are ignored,
        /// and rootIdx and rowIdx are expected to be non-negative.
        /// </summary>
        public void UpdateColumnTreeViewNode(int rootIdx, int columnIdx, int rowIdx, string data)
        {
            NodeCollection pNodes = this.columnTreeViewChInfo.Nodes;
            if (rootIdx >= pNodes.Count) return;
            NodeCollection rowNodes = pNodes[rootIdx].Nodes;
            if (rowIdx >= rowNodes.Count) return;
            rowNodes[rowIdx].SetDataByIdx(columnIdx, data);
        }
        /// <summary>
        /// Writes a cell, then refreshes the root's own value: an expanded root's slot 1 is
        /// cleared, and a collapsed root copies slot 1 of the updated row. With root 0 collapsed,
        /// setting row 2 to "12.5" in column 1 makes root 0 show "12.5". The copy always takes slot
        /// 1, whichever columnIdx was written.
        /// </summary>
        public void UpdateColumnTreeViewNodeMainData(int rootIdx, int columnIdx, int rowIdx, string data)
        {
            NodeCollection pNodes = this.columnTreeViewChInfo.Nodes;
            if (rootIdx >= pNodes.Count) return;
            NodeCollection rowNodes = pNodes[rootIdx].Nodes;
            if (rowIdx >= rowNodes.Count) return;

            rowNodes[rowIdx].SetDataByIdx(columnIdx, data);
            if (pNodes[rootIdx].Expanded)
            {
                Node n = pNodes[rootIdx];
                ColumnTreeViewNodeClearData(ref n);
            }
            else
            {
                Node src    = rowNodes[rowIdx];
                Node dest   = pNodes[rootIdx];
                ColumnTreeViewNodeCopyData(ref src, ref dest);
            }
        }

        /// <summary>
        /// Empties slot 1 of a root; an index past the end is ignored.
        /// </summary>
        public void ClearColumnTreeViewRootData(int rootIdx)
        {
            NodeCollection pNodes = this.columnTreeViewChInfo.Nodes;
            if (rootIdx >= pNodes.Count) return;
            Node rootNode = pNodes[rootIdx];
            ColumnTreeViewNodeClearData(ref rootNode);
        }
        private void ColumnTreeViewNodeClearData(ref Node node)
        {
            if (node != null) node.SetDataByIdx(1, null);
        }

        /// <summary>
        /// Copies only slot 1, so the root shows the row's value but keeps its own name. src must
        /// be non-null whenever dest is.
        /// </summary>
        private void ColumnTreeViewNodeCopyData(ref Node src, ref Node dest)
        {
            if(dest != null)
            {
                int idxData = 1;
                dest.SetDataByIdx(idxData, src.GetDataByIdx(idxData));
            }
        }

        /// <summary>
        /// Adds a child whose slots come from dataArray; parentNode must be non-null.
        /// </summary>
        private void AddChannelInfoNode(ref Node parentNode, string[] dataArray)
        {
            Node node = new Node(dataArray);
            parentNode.Nodes.Add(node);
        }
        /// <summary>
        /// Adds the Name and Value columns and hooks the selection and expand handlers. Running it
        /// again would add the columns and handlers a second time, so only the constructor calls
        /// it.
        /// </summary>
        private void InitColumnTreeViewColumns(AdamType adamType)
        {
            TreeListColumn treeCol_channel = new TreeListColumn("name", "Name");
            TreeListColumn treeCol_value = new TreeListColumn("value", "Value");
            treeCol_channel.AutoSizeMinSize = 100;
            treeCol_channel.Width = 164;
            treeCol_value.AutoSizeMinSize = 100;
            treeCol_value.CellFormat.TextAlignment = ContentAlignment.MiddleLeft;
            treeCol_value.HeaderFormat.TextAlignment = ContentAlignment.MiddleLeft;
            treeCol_value.Width = 200;

            // 
            // columnTreeViewChInfo.Columns[]s
            //
            this.columnTreeViewChInfo.Columns.AddRange(new TreeListColumn[] { treeCol_channel, treeCol_value });
            this.columnTreeViewChInfo.Cursor = Cursors.Arrow;
            this.columnTreeViewChInfo.Images = null;
            this.columnTreeViewChInfo.Location = new System.Drawing.Point(3, 33);
            this.columnTreeViewChInfo.Size = new System.Drawing.Size(610, 239);
            this.columnTreeViewChInfo.TabIndex = 0;
            this.columnTreeViewChInfo.ViewOptions.BorderStyle = BorderStyle.FixedSingle;
            this.columnTreeViewChInfo.AfterSelect += new TreeViewEventHandler(this.columnTreeViewChInfo_SelectedIndexChanged);
            this.columnTreeViewChInfo.NotifyBeforeExpand += new TreeListView.NotifyBeforeExpandHandler(this.columnTreeViewChInfo_NotifyBeforeExpand);
        }
        /// <summary>
        /// Clears a group node's summary value before it expands, so an open group shows values
        /// only on its rows. isExpanding is not read, and leaf nodes are left alone.
        /// </summary>
        private void columnTreeViewChInfo_NotifyBeforeExpand(Node node, bool isExpanding)
        {
            if(node.HasChildren)
            {
                ColumnTreeViewNodeClearData(ref node);
            }
        }

        #region Methods for setting control

        /// <summary>
        /// Sets the splitter to the control's current height before docking it Fill, so the upper
        /// panel takes the control's designed height. Any previous setting control is removed
        /// first, and settingCtl must be non-null.
        /// </summary>
        public void AddSettingControl(Control settingCtl)
        {
            this.splitContainerMain.SplitterDistance = settingCtl.Size.Height;
            settingCtl.Dock = DockStyle.Fill;

            this.splitContainerMain.Panel1.Controls.Clear();
            this.splitContainerMain.Panel1.Controls.Add(settingCtl);

        }
        #endregion Methods for setting control

        /// <summary>
        /// Checking the box collapses the upper panel and gives the channel tree the whole area;
        /// unchecking restores the panel.
        /// </summary>
        private void chbxHide_CheckedChanged(object sender, EventArgs e)
        {
            this.splitContainerMain.Panel1Collapsed = chbxHide.Checked;
        }

        private void listViewChInfo_DoubleClick(object sender, EventArgs e)
        {
        }

        private void columnTreeViewChInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Casts sender to Node, so the tree must raise AfterSelect with the selected node as
            // sender; any other sender throws InvalidCastException.
            Node node = (Node)sender;
            // Climbs to the top-level ancestor so that a row and its group report the same index;
            // picking any row under the second root raises 1.
            while ( node.Parent != null )
            {
                node = node.Parent;
            }

            int idxSelRoot = node.NodeIndex;

            if (this.CboTreeViewChInfo_SelectedIndexChanged != null)
                CboTreeViewChInfo_SelectedIndexChanged(idxSelRoot);
        }

        private void listViewChInfo_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// strVal is indexed by root: for each root i, row idxColumn gets strVal[i] in slot 1. With
        /// two roots, idxColumn 3 and {"1","0"}, row 3 of root 0 shows "1" and row 3 of root 1
        /// shows "0". strVal needs an entry for every root, and every root needs at least idxColumn
        /// + 1 rows, or the exception leaves EndUpdate uncalled.
        /// </summary>
        public void UpdateChannelInfoListView(int idxColumn, string[] strVal)
        {
            if (strVal == null) return;

            this.columnTreeViewChInfo.BeginUpdate();

            NodeCollection pNodes = this.columnTreeViewChInfo.Nodes;
            for (int i = 0; i < pNodes.Count; i++)
            {
                pNodes[i].Nodes[idxColumn].SetDataByIdx(1, strVal[i]);
            }
            this.columnTreeViewChInfo.EndUpdate();
        }


        public void AdjustListViewColumns()
        {
        }

        /// <summary>
        /// Always -1; selection is reported through SelectedRootNodeIndex instead.
        /// </summary>
        public int SelectedListIndex
        { get { return -1; } }

        public int SelectedRootNodeIndex
        {
            get
            {
                // Returns -1 when no node has focus, otherwise the index of the focused node's
                // top-level root.
                Node node = this.columnTreeViewChInfo.FocusedNode;
                if (node == null)
                    return -1;

                while ( node.Parent != null )
                {
                    node = node.Parent;
                }
                return node.NodeIndex;
            }
            set
            {
                NodeCollection pNodes = this.columnTreeViewChInfo.Nodes;
                // Values at or past the root count are ignored. The setter focuses the root
                // itself, not one of its rows.
                if (value < pNodes.Count)
                    this.columnTreeViewChInfo.FocusedNode = pNodes[value];
            }
        }

        private void listViewChInfo_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
        }

        private void chbxShowRawData_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Plain flag that is false after construction; this control only stores it for callers.
        /// </summary>
        public bool CheckStatusChanged
        {
            get
            {
                return this.m_bCheckStatusChanged;
            }
            set
            {
                this.m_bCheckStatusChanged = value;
            }
        }

        #region Methods Of Editing -----------------------------------------------------
        /// <summary>
        /// Acts only on true. Checking the box also fires chbxHide_CheckedChanged, which collapses
        /// the panel, and the next line sets the same state again; false leaves the panel as it is.
        /// </summary>
        public void Hide(bool bchbxHide)
        {
            if(bchbxHide)
            {
                this.chbxHide.Checked = true;
                this.splitContainerMain.Panel1Collapsed = this.chbxHide.Checked;
            }
        }

        /// <summary>
        /// Only enables or disables the checkbox; the panel keeps its current collapsed state.
        /// </summary>
        public void EnableShowSettingPanel(bool bIsEnable)
        {
            this.chbxHide.Enabled = bIsEnable;
        }
        /// <summary>
        /// Collapsing hides the top strip that holds the checkbox and leaves only the settings and
        /// tree area.
        /// </summary>
        public void CollapseSplitContainerSetting(bool bIsCollapse)
        {
            this.splitContainerSetting.Panel1Collapsed = bIsCollapse;
        }
        public void SetDockingModeFill()
        {
            this.Dock = DockStyle.Fill;
        }
        #endregion

    }
}
