// Stand-in for Aga.Controls.Tree.Node: a node of a TreeModel, with text, check state, tag and
// child nodes. Changes are reported to the model the node belongs to.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Aga.Controls.Tree
{
    public class Node
    {
        private class NodeCollection : Collection<Node>
        {
            private readonly Node _owner;

            public NodeCollection(Node owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// A null node throws NullReferenceException here, because item.Parent is read before
            /// anything else, unlike Aga.Controls, whose node collection throws
            /// ArgumentNullException.
            /// </summary>
            protected override void InsertItem(int index, Node item)
            {
                if (item.Parent != null)
                    item.Parent.Nodes.Remove(item);
                item._parent = _owner;
                base.InsertItem(index, item);
                _owner.OnStructureChanged();
            }

            protected override void RemoveItem(int index)
            {
                this[index]._parent = null;
                base.RemoveItem(index);
                _owner.OnStructureChanged();
            }

            protected override void SetItem(int index, Node item)
            {
                this[index]._parent = null;
                if (item.Parent != null)
                    item.Parent.Nodes.Remove(item);
                item._parent = _owner;
                base.SetItem(index, item);
                _owner.OnStructureChanged();
            }

            protected override void ClearItems()
            {
                foreach (Node node in this)
                    node._parent = null;
                base.ClearItems();
                _owner.OnStructureChanged();
            }
        }

        private readonly NodeCollection _nodes;
        private Node _parent;
        private string _text;
        private CheckState _checkState;

        internal TreeModel Model { get; set; }

        public Node() : this(string.Empty)
        {
        }

        public Node(string text)
        {
            _text = text;
            _nodes = new NodeCollection(this);
        }

        public Collection<Node> Nodes
        {
            get { return _nodes; }
        }

        /// <summary>
        /// Parent is read-only in this stub, unlike Aga.Controls, where setting Parent removes the
        /// node from its old parent's Nodes and adds it to the new parent's.
        /// </summary>
        public Node Parent
        {
            get { return _parent; }
        }

        public int Index
        {
            get { return _parent == null ? -1 : _parent.Nodes.IndexOf(this); }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    NotifyModel();
                }
            }
        }

        public object Tag { get; set; }

        public CheckState CheckState
        {
            get { return _checkState; }
            set
            {
                if (_checkState != value)
                {
                    _checkState = value;
                    NotifyModel();
                }
            }
        }

        public bool IsChecked
        {
            get { return CheckState != CheckState.Unchecked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public virtual bool IsLeaf
        {
            get { return false; }
        }

        public override string ToString()
        {
            return Text;
        }

        private TreeModel FindModel()
        {
            Node node = this;
            while (node._parent != null)
                node = node._parent;
            return node.Model;
        }

        /// <summary>Tells the model that a value shown for this node has changed.</summary>
        protected void NotifyModel()
        {
            TreeModel model = FindModel();
            if (model != null && _parent != null)
                model.OnNodesChanged(this);
        }

        private void OnStructureChanged()
        {
            TreeModel model = FindModel();
            if (model != null)
                model.OnStructureChanged(this);
        }
    }
}
