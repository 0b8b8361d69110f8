// Stand-in for Aga.Controls.Tree.TreeNodeAdv: the row a TreeViewAdv keeps for one model node
// (its level, expansion and children as shown).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    public class TreeNodeAdv
    {
        private readonly List<TreeNodeAdv> _children = new List<TreeNodeAdv>();
        private bool _isExpanded;

        internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, object tag)
        {
            Tree = tree;
            Parent = parent;
            Tag = tag;
        }

        public TreeViewAdv Tree { get; private set; }

        public TreeNodeAdv Parent { get; private set; }

        /// <summary>The model node this row shows.</summary>
        public object Tag { get; private set; }

        internal List<TreeNodeAdv> ChildList
        {
            get { return _children; }
        }

        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get { return _children.AsReadOnly(); }
        }

        /// <summary>0 for the hidden root, 1 for the top-level nodes.</summary>
        public int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        public int Index
        {
            get { return Parent == null ? -1 : Parent._children.IndexOf(this); }
        }

        public bool IsLeaf
        {
            get { return _children.Count == 0; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Setting this only refreshes the rows in this stub; the library's TreeViewAdv also
            // raises its Expanding/Expanded and Collapsing/Collapsed events around the change.
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    Tree.OnExpandedChanged();
                }
            }
        }

        internal void SetExpandedSilently(bool value)
        {
            _isExpanded = value;
        }

        public void Expand()
        {
            IsExpanded = true;
        }

        public void Collapse()
        {
            IsExpanded = false;
        }
    }
}
