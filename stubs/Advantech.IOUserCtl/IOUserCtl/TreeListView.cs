// Stand-in for the tree list of the outside user-control library (Advantech.IOUserCtl.TreeListView,
// TreeListViewEx, Node, NodeCollection, TreeListColumn): a tree whose rows carry one value per
// column. The module information pages list channels under a root node with their values beside
// them. Drawn with GDI+; click the box (or double-click the row) to expand or collapse, click a row
// to select it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.IOUserCtl
{
    /// <summary>One row of a TreeListView: a value per column and child rows.</summary>
    public class Node
    {
        private object[] m_data;
        private bool m_expanded;

        public Node() : this(new object[0]) { }

        public Node(object[] data)
        {
            m_data = data ?? new object[0];
            Nodes = new NodeCollection(this);
        }

        public NodeCollection Nodes { get; private set; }

        public Node Parent { get; internal set; }

        internal NodeCollection Owner { get; set; }

        /// <summary>Position of this node among its siblings, -1 when it is in no collection.</summary>
        public int NodeIndex
        {
            get { return Owner == null ? -1 : Owner.IndexOf(this); }
        }

        public bool HasChildren
        {
            get { return Nodes.Count > 0; }
        }

        public bool Expanded
        {
            get { return m_expanded; }
            set { m_expanded = value; Changed(); }
        }

        /// <summary>Replaces all column values.</summary>
        public void SetData(object[] data)
        {
            m_data = data ?? new object[0];
            Changed();
        }

        /// <summary>Sets the value of column idx, growing the row when needed.</summary>
        public void SetDataByIdx(int idx, object value)
        {
            if (idx < 0) return;
            if (idx >= m_data.Length)
            {
                object[] grown = new object[idx + 1];
                Array.Copy(m_data, grown, m_data.Length);
                m_data = grown;
            }
            m_data[idx] = value;
            Changed();
        }

        /// <summary>Value of column idx, null when the row has none.</summary>
        public object GetDataByIdx(int idx)
        {
            return (idx >= 0 && idx < m_data.Length) ? m_data[idx] : null;
        }

        internal TreeListView TreeView
        {
            get
            {
                Node n = this;
                while (n.Parent != null) n = n.Parent;
                return n.Owner == null ? null : n.Owner.TreeView;
            }
        }

        internal int Level
        {
            get { int level = 0; for (Node n = Parent; n != null; n = n.Parent) level++; return level; }
        }

        private void Changed()
        {
            TreeListView tree = TreeView;
            if (tree != null) tree.NodesChanged();
        }

        /// <summary>Text of the first column.</summary>
        public override string ToString()
        {
            return (m_data.Length > 0 && m_data[0] != null) ? m_data[0].ToString() : string.Empty;
        }
    }

    /// <summary>The child rows of a node, or the root rows of a TreeListView.</summary>
    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> m_list = new List<Node>();
        private readonly Node m_owner;

        internal NodeCollection(Node owner) { m_owner = owner; }

        internal NodeCollection(TreeListView tree) { TreeView = tree; }

        internal TreeListView TreeView { get; private set; }

        public int Count { get { return m_list.Count; } }

        public Node this[int index] { get { return m_list[index]; } }

        public void Add(Node node)
        {
            node.Parent = m_owner;
            node.Owner = this;
            m_list.Add(node);
            Changed();
        }

        public void Remove(Node node)
        {
            if (m_list.Remove(node))
            {
                node.Parent = null;
                node.Owner = null;
                Changed();
            }
        }

        public void Clear()
        {
            foreach (Node n in m_list) { n.Parent = null; n.Owner = null; }
            m_list.Clear();
            Changed();
        }

        public int IndexOf(Node node) { return m_list.IndexOf(node); }

        public IEnumerator<Node> GetEnumerator() { return m_list.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }

        private void Changed()
        {
            TreeListView tree = TreeView ?? (m_owner == null ? null : m_owner.TreeView);
            if (tree != null) tree.NodesChanged();
        }
    }

    /// <summary>Text placement of a column's cells or header.</summary>
    public class CellFormat
    {
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
    }

    /// <summary>A column of a TreeListView.</summary>
    public class TreeListColumn
    {
        public TreeListColumn(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        public string FieldName { get; private set; }

        public string Caption { get; set; }

        public int Width { get; set; } = 100;

        /// <summary>Smallest width the last column is shrunk to when it fills the rest of the view.</summary>
        public int AutoSizeMinSize { get; set; }

        public CellFormat CellFormat { get; } = new CellFormat();

        public CellFormat HeaderFormat { get; } = new CellFormat();
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> m_list = new List<TreeListColumn>();
        private readonly TreeListView m_tree;

        internal TreeListColumnCollection(TreeListView tree) { m_tree = tree; }

        public int Count { get { return m_list.Count; } }

        public TreeListColumn this[int index] { get { return m_list[index]; } }

        public void Add(TreeListColumn column) { m_list.Add(column); m_tree.NodesChanged(); }

        public void AddRange(TreeListColumn[] columns) { m_list.AddRange(columns); m_tree.NodesChanged(); }

        public void Clear() { m_list.Clear(); m_tree.NodesChanged(); }

        public IEnumerator<TreeListColumn> GetEnumerator() { return m_list.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>Look of a TreeListView.</summary>
    public class ViewOptions
    {
        private readonly TreeListView m_tree;
        private BorderStyle m_borderStyle = BorderStyle.FixedSingle;

        internal ViewOptions(TreeListView tree) { m_tree = tree; }

        public BorderStyle BorderStyle
        {
            get { return m_borderStyle; }
            set { m_borderStyle = value; m_tree.Invalidate(); }
        }
    }

    public class TreeListView : Control, ISupportInitialize
    {
        public delegate void NotifyBeforeExpandHandler(Node node, bool isExpanding);

        private const int Indent = 16;
        private readonly VScrollBar m_scroll = new VScrollBar();
        private readonly List<Node> m_rows = new List<Node>();
        private Node m_focused;
        private int m_updateDepth;

        public TreeListView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Nodes = new NodeCollection(this);
            Columns = new TreeListColumnCollection(this);
            ViewOptions = new ViewOptions(this);
            m_scroll.Dock = DockStyle.Right;
            m_scroll.Visible = false;
            m_scroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(m_scroll);
        }

        /// <summary>Raised with the node as sender when a row is selected.</summary>
        public event TreeViewEventHandler AfterSelect;

        /// <summary>Raised before a node is expanded or collapsed.</summary>
        public event NotifyBeforeExpandHandler NotifyBeforeExpand;

        public NodeCollection Nodes { get; private set; }

        public TreeListColumnCollection Columns { get; private set; }

        public ViewOptions ViewOptions { get; private set; }

        public ImageList Images { get; set; }

        /// <summary>The selected row, null when none is.</summary>
        public Node FocusedNode
        {
            get { return m_focused; }
            set
            {
                if (m_focused == value) return;
                m_focused = value;
                Invalidate();
                if (value != null && AfterSelect != null)
                    AfterSelect(value, new TreeViewEventArgs(null, TreeViewAction.Unknown));
            }
        }

        public void BeginUpdate() { m_updateDepth++; }

        public void EndUpdate()
        {
            if (m_updateDepth > 0) m_updateDepth--;
            if (m_updateDepth == 0) NodesChanged();
        }

        public void BeginInit() { BeginUpdate(); }

        public void EndInit() { EndUpdate(); }

        internal void NodesChanged()
        {
            if (m_updateDepth > 0) return;
            if (InvokeRequired)
            {
                if (IsHandleCreated) BeginInvoke((MethodInvoker)NodesChanged);
                return;
            }
            BuildRows();
            Invalidate();
        }

        private int RowHeight { get { return Font.Height + 4; } }

        private int HeaderHeight { get { return Font.Height + 6; } }

        private void BuildRows()
        {
            m_rows.Clear();
            AddRows(Nodes);
            int visible = Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight);
            if (m_rows.Count > visible)
            {
                m_scroll.Maximum = m_rows.Count - 1;
                m_scroll.LargeChange = visible;
                if (m_scroll.Value > m_rows.Count - visible) m_scroll.Value = m_rows.Count - visible;
                m_scroll.Visible = true;
            }
            else
            {
                m_scroll.Value = 0;
                m_scroll.Visible = false;
            }
        }

        private void AddRows(NodeCollection nodes)
        {
            foreach (Node n in nodes)
            {
                m_rows.Add(n);
                if (n.Expanded) AddRows(n.Nodes);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            BuildRows();
        }

        private int ColumnWidth(int index, int available)
        {
            TreeListColumn col = Columns[index];
            if (index < Columns.Count - 1) return col.Width;
            // The last column fills the rest of the view, but not below its own width or min size.
            int used = 0;
            for (int i = 0; i < index; i++) used += Columns[i].Width;
            return Math.Max(Math.Max(col.Width, col.AutoSizeMinSize), available - used);
        }

        private static StringFormat Format(ContentAlignment a)
        {
            StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.LineAlignment = StringAlignment.Center;
            switch (a)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    sf.Alignment = StringAlignment.Center; break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    sf.Alignment = StringAlignment.Far; break;
                default:
                    sf.Alignment = StringAlignment.Near; break;
            }
            return sf;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int width = ClientSize.Width - (m_scroll.Visible ? m_scroll.Width : 0);
            int x;

            // Header
            Rectangle header = new Rectangle(0, 0, width, HeaderHeight);
            g.FillRectangle(SystemBrushes.Control, header);
            x = 0;
            for (int c = 0; c < Columns.Count; c++)
            {
                int w = ColumnWidth(c, width);
                Rectangle cell = new Rectangle(x, 0, w, HeaderHeight);
                using (StringFormat sf = Format(Columns[c].HeaderFormat.TextAlignment))
                    g.DrawString(Columns[c].Caption, Font, SystemBrushes.ControlText, Rectangle.Inflate(cell, -3, 0), sf);
                g.DrawLine(SystemPens.ControlDark, x + w - 1, 0, x + w - 1, HeaderHeight);
                x += w;
            }
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, width, HeaderHeight - 1);

            // Rows
            int first = m_scroll.Visible ? m_scroll.Value : 0;
            int y = HeaderHeight;
            for (int r = first; r < m_rows.Count && y < ClientSize.Height; r++, y += RowHeight)
            {
                Node node = m_rows[r];
                Rectangle row = new Rectangle(0, y, width, RowHeight);
                bool selected = node == m_focused;
                if (selected) g.FillRectangle(SystemBrushes.Highlight, row);
                Brush text = selected ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
                x = 0;
                int columns = Math.Max(1, Columns.Count);
                for (int c = 0; c < columns; c++)
                {
                    int w = Columns.Count == 0 ? width : ColumnWidth(c, width);
                    Rectangle cell = new Rectangle(x, y, w, RowHeight);
                    if (c == 0)
                    {
                        int indent = node.Level * Indent;
                        if (node.HasChildren)
                        {
                            Rectangle box = new Rectangle(indent + 4, y + (RowHeight - 9) / 2, 8, 8);
                            g.FillRectangle(SystemBrushes.Window, box);
                            g.DrawRectangle(SystemPens.ControlDark, box);
                            g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                            if (!node.Expanded)
                                g.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                        }
                        cell = new Rectangle(x + indent + Indent, y, Math.Max(0, w - indent - Indent), RowHeight);
                    }
                    object value = node.GetDataByIdx(c);
                    if (value != null)
                    {
                        ContentAlignment a = Columns.Count == 0 ? ContentAlignment.MiddleLeft : Columns[c].CellFormat.TextAlignment;
                        using (StringFormat sf = Format(a))
                            g.DrawString(value.ToString(), Font, text, Rectangle.Inflate(cell, -2, 0), sf);
                    }
                    x += w;
                }
            }

            if (ViewOptions.BorderStyle != BorderStyle.None)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        private Node RowAt(int y)
        {
            if (y < HeaderHeight) return null;
            int r = (y - HeaderHeight) / RowHeight + (m_scroll.Visible ? m_scroll.Value : 0);
            return r < m_rows.Count ? m_rows[r] : null;
        }

        private void Toggle(Node node)
        {
            if (!node.HasChildren) return;
            bool expanding = !node.Expanded;
            if (NotifyBeforeExpand != null) NotifyBeforeExpand(node, expanding);
            node.Expanded = expanding;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Node node = RowAt(e.Y);
            if (node == null) return;
            int indent = node.Level * Indent;
            if (node.HasChildren && e.X >= indent && e.X < indent + Indent)
                Toggle(node);
            else
                FocusedNode = node;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Node node = RowAt(e.Y);
            if (node != null && e.X >= node.Level * Indent + Indent) Toggle(node);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!m_scroll.Visible) return;
            int v = m_scroll.Value - Math.Sign(e.Delta) * 3;
            m_scroll.Value = Math.Max(0, Math.Min(m_scroll.Maximum - m_scroll.LargeChange + 1, v));
        }
    }

    /// <summary>The tree list the module information pages show their channel values in.</summary>
    public class TreeListViewEx : TreeListView
    {
    }
}
