// Stand-in for Aga.Controls.Tree.TreeViewAdv: a tree view with columns, drawn from a TreeModel.
// Each row shows a model node through the NodeControls (check box, bound texts); rows expand and
// collapse with the +/- glyph or a double click, and the view follows the model's changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    public class TreeViewAdv : ScrollableControl
    {
        private const int Indent = 16;

        private class NodeControlCollection : Collection<NodeControl>
        {
            private readonly TreeViewAdv _tree;

            public NodeControlCollection(TreeViewAdv tree)
            {
                _tree = tree;
            }

            protected override void InsertItem(int index, NodeControl item)
            {
                item.Parent = _tree;
                base.InsertItem(index, item);
                _tree.Invalidate();
            }
        }

        private class ColumnCollection : Collection<TreeColumn>
        {
            private readonly TreeViewAdv _tree;

            public ColumnCollection(TreeViewAdv tree)
            {
                _tree = tree;
            }

            protected override void InsertItem(int index, TreeColumn item)
            {
                base.InsertItem(index, item);
                _tree.UpdateScrollSize();
            }
        }

        private TreeModel _model;
        private TreeNodeAdv _root;
        private readonly List<TreeNodeAdv> _rows = new List<TreeNodeAdv>();
        private readonly Collection<NodeControl> _nodeControls;
        private readonly Collection<TreeColumn> _columns;
        private bool _structureDirty = true;
        private int _updateCount;
        private bool _useColumns;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            AutoScroll = true;
            _nodeControls = new NodeControlCollection(this);
            _columns = new ColumnCollection(this);
            _root = new TreeNodeAdv(this, null, null);
        }

        /// <summary>
        /// This stub takes the concrete TreeModel and listens to only two of its events; the
        /// library's Model property is typed ITreeModel, so any model implementation can be set
        /// there.
        /// </summary>
        public TreeModel Model
        {
            get { return _model; }
            set
            {
                if (_model == value)
                    return;
                if (_model != null)
                {
                    _model.NodesChanged -= OnModelNodesChanged;
                    _model.StructureChanged -= OnModelStructureChanged;
                }
                _model = value;
                if (_model != null)
                {
                    _model.NodesChanged += OnModelNodesChanged;
                    _model.StructureChanged += OnModelStructureChanged;
                }
                _structureDirty = true;
                RefreshView();
            }
        }

        public Collection<TreeColumn> Columns
        {
            get { return _columns; }
        }

        public Collection<NodeControl> NodeControls
        {
            get { return _nodeControls; }
        }

        public bool UseColumns
        {
            get { return _useColumns; }
            set
            {
                _useColumns = value;
                UpdateScrollSize();
                Invalidate();
            }
        }

        public bool FullRowSelect { get; set; }

        /// <summary>
        /// This is a plain property in this stub, so setting it raises no SelectionChanged event,
        /// unlike the library's setter.
        /// </summary>
        public TreeNodeAdv SelectedNode { get; set; }

        /// <summary>The hidden root row; its children are the model's top-level nodes.</summary>
        public TreeNodeAdv Root
        {
            get
            {
                EnsureStructure();
                return _root;
            }
        }

        /// <summary>Every row of the tree, expanded or not, parents before their children.</summary>
        public IEnumerable<TreeNodeAdv> AllNodes
        {
            get
            {
                EnsureStructure();
                var list = new List<TreeNodeAdv>();
                CollectAll(_root, list);
                return list;
            }
        }

        private int RowHeight
        {
            get { return Math.Max(Font.Height + 4, 18); }
        }

        private int HeaderHeight
        {
            get { return UseColumns && _columns.Count > 0 ? RowHeight + 2 : 0; }
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            if (_updateCount == 0)
                RefreshView();
        }

        public void ExpandAll()
        {
            foreach (TreeNodeAdv node in AllNodes)
                node.SetExpandedSilently(true);
            OnExpandedChanged();
        }

        public void CollapseAll()
        {
            foreach (TreeNodeAdv node in AllNodes)
                node.SetExpandedSilently(false);
            OnExpandedChanged();
        }

        public TreePath GetPath(TreeNodeAdv node)
        {
            var stack = new Stack<object>();
            while (node != null && node != _root)
            {
                stack.Push(node.Tag);
                node = node.Parent;
            }
            return new TreePath(stack.ToArray());
        }

        internal void OnExpandedChanged()
        {
            if (_updateCount == 0)
                RefreshView();
        }

        private void OnModelNodesChanged(object sender, TreeModelEventArgs e)
        {
            if (_updateCount == 0)
                Invalidate();
        }

        private void OnModelStructureChanged(object sender, TreePathEventArgs e)
        {
            _structureDirty = true;
            if (_updateCount == 0)
                RefreshView();
        }

        private static void CollectAll(TreeNodeAdv node, List<TreeNodeAdv> list)
        {
            foreach (TreeNodeAdv child in node.ChildList)
            {
                list.Add(child);
                CollectAll(child, list);
            }
        }

        /// <summary>Builds the rows again from the model, keeping the expansion of known nodes.</summary>
        private void EnsureStructure()
        {
            if (!_structureDirty)
                return;
            _structureDirty = false;
            var expanded = new Dictionary<object, bool>();
            var old = new List<TreeNodeAdv>();
            CollectAll(_root, old);
            foreach (TreeNodeAdv node in old)
                expanded[node.Tag] = node.IsExpanded;
            object selected = SelectedNode == null ? null : SelectedNode.Tag;
            SelectedNode = null;

            _root = new TreeNodeAdv(this, null, _model == null ? null : _model.Root);
            if (_model != null)
                BuildChildren(_root, _model.Root, expanded, selected);
        }

        private void BuildChildren(TreeNodeAdv parent, Node node, Dictionary<object, bool> expanded, object selected)
        {
            foreach (Node child in node.Nodes)
            {
                var row = new TreeNodeAdv(this, parent, child);
                bool isExpanded;
                if (expanded.TryGetValue(child, out isExpanded))
                    row.SetExpandedSilently(isExpanded);
                if (child == selected)
                    SelectedNode = row;
                parent.ChildList.Add(row);
                BuildChildren(row, child, expanded, selected);
            }
        }

        private void RefreshView()
        {
            EnsureStructure();
            _rows.Clear();
            AddVisibleRows(_root);
            UpdateScrollSize();
            Invalidate();
        }

        private void AddVisibleRows(TreeNodeAdv node)
        {
            foreach (TreeNodeAdv child in node.ChildList)
            {
                _rows.Add(child);
                if (child.IsExpanded)
                    AddVisibleRows(child);
            }
        }

        private int ContentWidth
        {
            get
            {
                int width = 0;
                if (UseColumns)
                {
                    foreach (TreeColumn column in _columns)
                        width += column.Width;
                }
                return width;
            }
        }

        private void UpdateScrollSize()
        {
            AutoScrollMinSize = new Size(ContentWidth, HeaderHeight + _rows.Count * RowHeight);
        }

        /// <summary>Left edge and width of a column, in content coordinates.</summary>
        private Rectangle GetColumnBounds(int column, int y)
        {
            if (!UseColumns || _columns.Count == 0)
                return new Rectangle(0, y, Math.Max(ClientSize.Width, ContentWidth), RowHeight);
            int x = 0;
            for (int i = 0; i < column && i < _columns.Count; i++)
                x += _columns[i].Width;
            int width = column < _columns.Count ? _columns[column].Width : 0;
            return new Rectangle(x, y, width, RowHeight);
        }

        private int ColumnCount
        {
            get { return UseColumns && _columns.Count > 0 ? _columns.Count : 1; }
        }

        private Rectangle GetGlyphBounds(TreeNodeAdv node, int y)
        {
            Rectangle column = GetColumnBounds(0, y);
            return new Rectangle(column.X + (node.Level - 1) * Indent, y, Indent, RowHeight);
        }

        /// <summary>Where each node control of a row is drawn, in content coordinates.</summary>
        private List<KeyValuePair<NodeControl, Rectangle>> LayoutRow(TreeNodeAdv node, int y)
        {
            var result = new List<KeyValuePair<NodeControl, Rectangle>>();
            for (int column = 0; column < ColumnCount; column++)
            {
                Rectangle bounds = GetColumnBounds(column, y);
                int x = bounds.X + 2;
                if (column == 0)
                    x = GetGlyphBounds(node, y).Right;
                foreach (NodeControl control in _nodeControls)
                {
                    if ((UseColumns && _columns.Count > 0 ? control.Column : 0) != column)
                        continue;
                    Size size = control.MeasureSize(node);
                    if (size.Width <= 0)
                        continue;
                    int width = control is NodeTextBox ? Math.Max(bounds.Right - x, 0) : size.Width;
                    result.Add(new KeyValuePair<NodeControl, Rectangle>(control, new Rectangle(x, y, width, RowHeight)));
                    x += width + 2;
                }
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            EnsureStructure();
            Graphics g = e.Graphics;
            int rowHeight = RowHeight;
            int headerHeight = HeaderHeight;
            Point offset = AutoScrollPosition;
            int width = Math.Max(ClientSize.Width, ContentWidth);

            g.TranslateTransform(offset.X, offset.Y);
            int first = Math.Max(0, -offset.Y / rowHeight - 1);
            int last = Math.Min(_rows.Count - 1, (-offset.Y + ClientSize.Height) / rowHeight + 1);
            using (var linePen = new Pen(SystemColors.ControlDark))
            {
                for (int i = first; i <= last; i++)
                {
                    TreeNodeAdv node = _rows[i];
                    int y = headerHeight + i * rowHeight;
                    if (node == SelectedNode)
                    {
                        Rectangle selection = FullRowSelect ? new Rectangle(0, y, width, rowHeight) : GetColumnBounds(0, y);
                        g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.Control, selection);
                    }
                    if (!node.IsLeaf)
                    {
                        Rectangle glyph = GetGlyphBounds(node, y);
                        var box = new Rectangle(glyph.X + 3, glyph.Y + (rowHeight - 9) / 2, 8, 8);
                        g.FillRectangle(SystemBrushes.Window, box);
                        g.DrawRectangle(linePen, box);
                        g.DrawLine(Pens.Black, box.X + 2, box.Y + 4, box.X + 6, box.Y + 4);
                        if (!node.IsExpanded)
                            g.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Y + 6);
                    }
                    foreach (KeyValuePair<NodeControl, Rectangle> item in LayoutRow(node, y))
                    {
                        Rectangle column = GetColumnBounds(item.Key.Column, y);
                        Region clip = g.Clip;
                        g.SetClip(Rectangle.Intersect(item.Value, UseColumns && _columns.Count > 0 ? column : item.Value));
                        item.Key.Draw(node, g, item.Value);
                        g.Clip = clip;
                    }
                }
            }
            g.ResetTransform();

            // The headers are only drawn in this stub; they cannot be clicked or dragged to resize
            // their columns, as the library's column headers can.
            if (headerHeight > 0)
            {
                int x = offset.X;
                foreach (TreeColumn column in _columns)
                {
                    var cell = new Rectangle(x, 0, column.Width, headerHeight);
                    ControlPaint.DrawButton(g, cell, ButtonState.Flat);
                    g.FillRectangle(SystemBrushes.Control, cell);
                    g.DrawRectangle(SystemPens.ControlDark, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                    TextRenderer.DrawText(g, column.Header, Font, Rectangle.Inflate(cell, -3, 0), SystemColors.ControlText,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += column.Width;
                }
            }
        }

        private TreeNodeAdv GetRowAt(Point location, out int y)
        {
            int contentY = location.Y - AutoScrollPosition.Y - HeaderHeight;
            y = 0;
            if (location.Y < HeaderHeight || contentY < 0)
                return null;
            int index = contentY / RowHeight;
            if (index >= _rows.Count)
                return null;
            y = HeaderHeight + index * RowHeight;
            return _rows[index];
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            int y;
            TreeNodeAdv node = GetRowAt(e.Location, out y);
            if (node != null)
            {
                SelectedNode = node;
                if (e.Button == MouseButtons.Left)
                {
                    var point = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
                    if (!node.IsLeaf && GetGlyphBounds(node, y).Contains(point))
                    {
                        node.IsExpanded = !node.IsExpanded;
                    }
                    else
                    {
                        foreach (KeyValuePair<NodeControl, Rectangle> item in LayoutRow(node, y))
                        {
                            if (item.Value.Contains(point))
                            {
                                item.Key.MouseClick(node);
                                break;
                            }
                        }
                    }
                }
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            int y;
            TreeNodeAdv node = GetRowAt(e.Location, out y);
            var point = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
            // A double click on the glyph was already handled by its two single clicks.
            if (node != null && !node.IsLeaf && e.Button == MouseButtons.Left && !GetGlyphBounds(node, y).Contains(point))
                node.IsExpanded = !node.IsExpanded;
            base.OnMouseDoubleClick(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }
    }
}
