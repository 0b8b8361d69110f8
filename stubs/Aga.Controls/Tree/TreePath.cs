// Stand-in for Aga.Controls.Tree.TreePath: the nodes from the top level down to one node (the
// model's hidden root is not part of it).
namespace Aga.Controls.Tree
{
    public class TreePath
    {
        public static readonly TreePath Empty = new TreePath();

        private readonly object[] _path;

        public TreePath()
        {
            _path = new object[0];
        }

        public TreePath(object node)
        {
            _path = new object[] { node };
        }

        public TreePath(object[] path)
        {
            _path = path;
        }

        public object[] FullPath
        {
            get { return _path; }
        }

        public object FirstNode
        {
            get { return _path.Length > 0 ? _path[0] : null; }
        }

        public object LastNode
        {
            get { return _path.Length > 0 ? _path[_path.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return _path.Length == 0;
        }
    }

    public class TreePathEventArgs : System.EventArgs
    {
        private readonly TreePath _path;

        public TreePathEventArgs()
        {
            _path = new TreePath();
        }

        public TreePathEventArgs(TreePath path)
        {
            _path = path;
        }

        public TreePath Path
        {
            get { return _path; }
        }
    }

    public class TreeModelEventArgs : TreePathEventArgs
    {
        private readonly object[] _children;
        private readonly int[] _indices;

        public TreeModelEventArgs(TreePath parent, object[] children) : this(parent, null, children)
        {
        }

        public TreeModelEventArgs(TreePath parent, int[] indices, object[] children) : base(parent)
        {
            // A null children array becomes an empty one in this stub, unlike Aga.Controls, which
            // throws ArgumentNullException; the stub also skips the check that indices, when
            // given, match children in length.
            _children = children ?? new object[0];
            _indices = indices;
        }

        public object[] Children
        {
            get { return _children; }
        }

        public int[] Indices
        {
            get { return _indices; }
        }
    }
}
