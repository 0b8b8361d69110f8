/*
 * Check-box node control for an Aga tree view that shows its box only on nodes whose depth lies
 * within a configured inclusive level range; every other node gets a zero size, so no box appears
 * there.
 */
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.MDIO;
using Advantech.AmaxLib.Utility;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    public class NodeCheckBoxEx : Aga.Controls.Tree.NodeControls.NodeCheckBox
    {
        private int checkableNodeLevelStart;
        private int checkableNodeLevelEnd;

        /// <summary>
        /// With a range of 1 to 3, a node at level 2 gets 13×13 pixels, while levels 0 and 4 get
        /// 0×0 and take no space.
        /// </summary>
        public override Size MeasureSize(Aga.Controls.Tree.TreeNodeAdv node)
        {
            if (node.Level < checkableNodeLevelStart || node.Level > checkableNodeLevelEnd)
            {
                Size ErrSize = new Size(0, 0);
                return ErrSize;
            }
            Size normalsize = new Size(13, 13);
            return normalsize;
        }

        public NodeCheckBoxEx(string propertyName, int levelStart, int levelEnd) : base(propertyName)
        {
            checkableNodeLevelStart = levelStart;
            checkableNodeLevelEnd = levelEnd;
        }
       
    }
}
