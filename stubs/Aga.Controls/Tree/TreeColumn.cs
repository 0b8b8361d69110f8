// Stand-in for Aga.Controls.Tree.TreeColumn: a column of a TreeViewAdv (header text and width).
namespace Aga.Controls.Tree
{
    public class TreeColumn
    {
        public TreeColumn() : this(string.Empty, 50)
        {
        }

        public TreeColumn(string header, int width)
        {
            Header = header;
            Width = width;
        }

        public string Header { get; set; }

        public int Width { get; set; }
    }
}
