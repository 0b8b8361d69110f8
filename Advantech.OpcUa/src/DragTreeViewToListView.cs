/*
 * Connects a Windows Forms tree view to a list view for drag and drop. Dragging a tree node starts
 * a copy drag that carries the node, the list view accepts only data that holds a TreeNode, and a
 * drop raises DragFinish with that node. The constructor wires all three handlers, so each
 * instance handles one pair of controls.
 */
using System;
using System.Windows.Forms;

namespace Advantech.OpcUa
{
    public class DragFinishEventArgs : EventArgs
    {
        public DragFinishEventArgs(TreeNode node)
        {
            Node = node;
        }

        /// <summary>The tree node dropped on the list.</summary>
        public TreeNode Node { get; }
    }

    /// <summary>
    /// Lets the user drag a node of the tree view onto the list view, and raises DragFinish when it
    /// is dropped there.
    /// </summary>
    public class DragTreeViewToListView
    {
        private readonly TreeView m_treeView;
        private readonly ListView m_listView;

        public event EventHandler<DragFinishEventArgs> DragFinish;

        public DragTreeViewToListView(TreeView treeView, ListView listView)
        {
            m_treeView = treeView;
            m_listView = listView;
            // Without AllowDrop the list view gets neither DragEnter nor DragDrop.
            m_listView.AllowDrop = true;
            m_treeView.ItemDrag += TreeView_ItemDrag;
            m_listView.DragEnter += ListView_DragEnter;
            m_listView.DragDrop += ListView_DragDrop;
        }

        private void TreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            m_treeView.DoDragDrop(e.Item, DragDropEffects.Copy);
        }

        private void ListView_DragEnter(object sender, DragEventArgs e)
        {
            // Any other data gets None, so the list view refuses the drop.
            e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void ListView_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
            // With no subscriber, a drop does nothing.
            if (node != null && DragFinish != null)
            {
                DragFinish(this, new DragFinishEventArgs(node));
            }
        }
    }
}
