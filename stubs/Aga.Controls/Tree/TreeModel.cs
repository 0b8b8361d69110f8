// Stand-in for Aga.Controls.Tree.TreeModel: a tree of Node objects under a hidden root, which
// reports changes to the views showing it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    public class TreeModel
    {
        private readonly Node _root;

        /// <summary>
        /// Only NodesChanged and StructureChanged exist in this stub; the library's TreeModel also
        /// raises NodesInserted and NodesRemoved when nodes are added or removed.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreePathEventArgs> StructureChanged;

        public TreeModel()
        {
            _root = new Node();
            _root.Model = this;
        }

        public Node Root
        {
            get { return _root; }
        }

        public Collection<Node> Nodes
        {
            get { return _root.Nodes; }
        }

        public TreePath GetPath(Node node)
        {
            if (node == _root)
                return TreePath.Empty;
            var stack = new Stack<object>();
            while (node != null && node != _root)
            {
                stack.Push(node);
                node = node.Parent;
            }
            return new TreePath(stack.ToArray());
        }

        internal void OnNodesChanged(Node node)
        {
            if (NodesChanged != null)
            {
                TreePath parentPath = GetPath(node.Parent);
                NodesChanged(this, new TreeModelEventArgs(parentPath, new int[] { node.Index }, new object[] { node }));
            }
        }

        internal void OnStructureChanged(Node node)
        {
            if (StructureChanged != null)
                StructureChanged(this, new TreePathEventArgs(GetPath(node)));
        }
    }
}
