using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;

namespace Advantech.WsnForm
{
    /// <summary>
    /// Wireless sensor network tree helpers. Under a COM port the tree holds coordinators named
    /// "Name(IDh)" (or "Name(*IDh)" in initial mode), each with the folders "End Device",
    /// "Router" and "Topology", and the modules "Name(IDh)" in the first two.
    /// </summary>
    public static class WsnTree
    {
        public static readonly string[] FolderNames = { "End Device", "Router", "Topology" };

        /// <summary>The hex id in "Name(1Ah)" or "Name(*F7h)"; -1 when the text has none.</summary>
        public static int IdOf(string nodeText)
        {
            int open = nodeText.IndexOf('('), close = nodeText.IndexOf("h)", StringComparison.Ordinal);
            if (open < 0 || close <= open)
                return -1;
            string hex = nodeText.Substring(open + 1, close - open - 1).TrimStart('*');
            int id;
            return int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out id) ? id : -1;
        }

        public static string NodeText(string name, int id, bool initialMode)
        {
            return name + "(" + (initialMode ? "*" : "") + id.ToString("X2") + "h)";
        }

        /// <summary>Ids used by more than one module node under the given folders.</summary>
        public static List<int> DuplicateIds(IEnumerable<TreeNode> folders)
        {
            Dictionary<int, int> seen = new Dictionary<int, int>();
            List<int> duplicates = new List<int>();
            foreach (TreeNode folder in folders)
                foreach (TreeNode node in folder.Nodes)
                {
                    int id = IdOf(node.Text);
                    if (id < 0)
                        continue;
                    int count;
                    seen.TryGetValue(id, out count);
                    seen[id] = count + 1;
                    if (count == 1)
                        duplicates.Add(id);
                }
            return duplicates;
        }
    }

    /// <summary>Base of the wireless windows: a title and a list of modules with their ids.</summary>
    public class WsnFormBase : Form
    {
        protected StatusStrip m_statusBarMain;
        protected TreeView m_tree;
        protected AdamCom adamCom;
        protected int m_iComPort;
        protected Label lblTitle;
        protected ListView listViewModule;

        public WsnFormBase()
        {
            BackColor = SystemColors.Control;
            ClientSize = new Size(640, 480);
            lblTitle = new Label();
            lblTitle.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            lblTitle.SetBounds(12, 8, 600, 30);
            listViewModule = new ListView();
            listViewModule.View = View.Details;
            listViewModule.FullRowSelect = true;
            listViewModule.GridLines = true;
            listViewModule.Columns.Add("Module", 220);
            listViewModule.Columns.Add("ID", 80);
            listViewModule.Columns.Add("Information", 260);
            listViewModule.SetBounds(12, 44, 600, 300);
            Controls.AddRange(new Control[] { lblTitle, listViewModule });
        }

        protected void SetStatus(string text)
        {
            if (m_statusBarMain != null && m_statusBarMain.Items.Count > 2)
                m_statusBarMain.Items[2].Text = text;
        }

        protected void ListModules(TreeNode folder)
        {
            listViewModule.Items.Clear();
            if (folder == null)
                return;
            foreach (TreeNode node in folder.Nodes)
            {
                int id = WsnTree.IdOf(node.Text);
                listViewModule.Items.Add(new ListViewItem(new string[] { node.Text, id >= 0 ? id.ToString("X2") + "h" : "", "" }));
            }
        }
    }

    /// <summary>Welcome page of the wireless root.</summary>
    public class FormInformation : Form
    {
        public FormInformation()
        {
            BackColor = SystemColors.Control;
            Label label = new Label();
            label.SetBounds(12, 12, 600, 100);
            label.Text = "Wireless sensor networks (ADAM-2000): select the COM port a coordinator is connected to, " +
                "set the port and search it for coordinators. Each coordinator lists its end devices, routers and the network topology.";
            Controls.Add(label);
        }
    }

    /// <summary>A coordinator: its configuration and the end devices and routers under it.</summary>
    public class FormAdamCoordinator : WsnFormBase
    {
        private int m_iSlaveId;
        private bool m_bInitialMode;
        public bool MSP430UnderBootloderMode;

        public FormAdamCoordinator(ref StatusStrip statusBarMain, int i_iScanInterval, ref TreeView tree, int i_iComPort, int i_iSlaveId, bool i_bInitialMode, ref AdamCom i_adamCom)
        {
            m_statusBarMain = statusBarMain;
            m_tree = tree;
            m_iComPort = i_iComPort;
            m_iSlaveId = i_iSlaveId;
            m_bInitialMode = i_bInitialMode;
            adamCom = i_adamCom;
            lblTitle.Text = "Coordinator " + i_iSlaveId.ToString("X2") + "h" + (i_bInitialMode ? " (initial mode)" : "");
        }

        public int CoordinatorId
        {
            get { return m_iSlaveId; }
        }

        private TreeNode CoordinatorNode
        {
            get { return m_tree.SelectedNode; }
        }

        /// <summary>Adds the End Device, Router and Topology folders under the coordinator node when missing.</summary>
        public void InsertAdam2kFolderAndNode()
        {
            TreeNode node = CoordinatorNode;
            if (node == null)
                return;
            for (int i = 0; i < WsnTree.FolderNames.Length; i++)
            {
                if (node.Nodes.Count <= i || node.Nodes[i].Text != WsnTree.FolderNames[i])
                {
                    TreeNode folder = new TreeNode(WsnTree.FolderNames[i], 42, 43);
                    node.Nodes.Insert(i, folder);
                }
            }
        }

        /// <summary>Reads the end devices from the coordinator into its folder, lists them and records the coordinator for group configuration.</summary>
        public bool RefreshEndDeviceNode(string i_szCoordinatorId, ref ArrayList coorList)
        {
            if (!RefreshFolder(0, (int)ImageIdxMain.AdamEndDeviceModule))
                return false;
            if (!coorList.Contains(i_szCoordinatorId))
                coorList.Add(i_szCoordinatorId);
            ListModules(CoordinatorNode.Nodes[0]);
            return true;
        }

        public bool RefreshRouterNode(string i_szCoordinatorId)
        {
            return RefreshFolder(1, (int)ImageIdxMain.AdamRouter);
        }

        /// <summary>Puts the modules the coordinator reports for a folder (0 end devices, 1 routers) into it, each named as it answers.</summary>
        private bool RefreshFolder(int index, int image)
        {
            TreeNode node = CoordinatorNode;
            int[] ids;
            if (node == null || node.Nodes.Count <= index || !adamCom.Adam2000(m_iSlaveId).GetNodeIds(index, out ids))
                return false;
            node.Nodes[index].Nodes.Clear();
            foreach (int id in ids)
            {
                string name;
                if (!adamCom.Configuration(id).GetModuleName(out name))
                    name = "Module";
                node.Nodes[index].Nodes.Add(new TreeNode(WsnTree.NodeText(name.Trim(), id, m_bInitialMode), image, image));
            }
            return true;
        }

        /// <summary>Reports module ids used twice under this coordinator.</summary>
        public void CheckSlaveIdConflict()
        {
            TreeNode node = CoordinatorNode;
            if (node == null || node.Nodes.Count < 2)
                return;
            List<int> duplicates = WsnTree.DuplicateIds(new TreeNode[] { node.Nodes[0], node.Nodes[1] });
            if (duplicates.Count > 0)
                SetStatus("Slave ID conflict: " + string.Join(", ", duplicates.ConvertAll(id => id.ToString("X2") + "h").ToArray()));
        }
    }

    /// <summary>The end devices or routers of a coordinator.</summary>
    public class FormGroupModule : WsnFormBase
    {
        public FormGroupModule(ref StatusStrip statusBarMain, int i_iScanInterval, ref TreeView tree, string i_szGroupName, string i_szCoordinatorId, ref AdamCom i_adamCom)
        {
            m_statusBarMain = statusBarMain;
            m_tree = tree;
            adamCom = i_adamCom;
            lblTitle.Text = i_szGroupName + " - Coordinator " + i_szCoordinatorId + "h";
            ListModules(tree.SelectedNode);
        }
    }

    /// <summary>One end device or router: its id, firmware and input values.</summary>
    public class FormAdamEndDevice : WsnFormBase
    {
        private int m_iId;

        public FormAdamEndDevice(ref StatusStrip statusBarMain, int i_iScanInterval, ref TreeView tree, int i_iCoordinatorTag, string i_szId, ref AdamCom i_adamCom, bool i_bInitialMode)
        {
            m_statusBarMain = statusBarMain;
            m_tree = tree;
            adamCom = i_adamCom;
            int.TryParse(i_szId, System.Globalization.NumberStyles.HexNumber, null, out m_iId);
            lblTitle.Text = (tree.SelectedNode != null ? tree.SelectedNode.Text : "Module") + (i_bInitialMode ? " (initial mode)" : "");
        }

        /// <summary>Reads the module's firmware and its input values (up to 8); false when it does not answer.</summary>
        public bool InitialBeforeFormShow()
        {
            string fw;
            float[] values;
            if (adamCom == null || !adamCom.Configuration(m_iId).GetFirmwareVer(out fw))
                return false;
            listViewModule.Items.Add(new ListViewItem(new string[] { lblTitle.Text, m_iId.ToString("X2") + "h", "Firmware " + fw }));
            if (adamCom.AnalogInput(m_iId).GetValues(0, 8, out values))
                for (int i = 0; i < values.Length; i++)
                    listViewModule.Items.Add(new ListViewItem(new string[] { "AI " + i, m_iId.ToString("X2") + "h", values[i].ToString("0.000") }));
            return true;
        }
    }

    /// <summary>Drawing of the network: the coordinator in the middle, routers and end devices around it.</summary>
    public class FormAdamTopology : WsnFormBase
    {
        private readonly List<KeyValuePair<string, Color>> m_nodes = new List<KeyValuePair<string, Color>>();
        private Panel panelDraw;

        public FormAdamTopology(ref StatusStrip statusBarMain, int i_iComPort, string i_szCoordinatorId, ref AdamCom i_adamCom, bool i_bInitialMode)
        {
            m_statusBarMain = statusBarMain;
            m_iComPort = i_iComPort;
            adamCom = i_adamCom;
            lblTitle.Text = "Topology - Coordinator " + i_szCoordinatorId + "h";
            listViewModule.Visible = false;
            panelDraw = new Panel();
            panelDraw.SetBounds(12, 44, 600, 420);
            panelDraw.BackColor = Color.White;
            panelDraw.Paint += new PaintEventHandler(panelDraw_Paint);
            Controls.Add(panelDraw);
        }

        public void AddCoordinatorNode(string i_szCoordinatorId)
        {
            m_nodes.Clear();
            m_nodes.Add(new KeyValuePair<string, Color>("C " + i_szCoordinatorId + "h", Color.Orange));
        }

        public bool AddRouterNode()
        {
            return AddFolder(1, Color.SteelBlue);
        }

        public bool AddEndDeviceNode(string i_szCoordinatorId)
        {
            return AddFolder(0, Color.SeaGreen);
        }

        public void LineRelationUpdate(string i_szCoordinatorId)
        {
            panelDraw.Invalidate();
        }

        public void RedrawAllLines()
        {
            panelDraw.Refresh();
        }

        /// <summary>Adds the modules of one folder of the selected coordinator ("Topology" is selected, its parent is the coordinator).</summary>
        private bool AddFolder(int index, Color color)
        {
            TreeView tree = m_statusBarMain != null ? FindTree(m_statusBarMain.FindForm()) : null;
            TreeNode coordinator = tree != null && tree.SelectedNode != null ? tree.SelectedNode.Parent : null;
            if (coordinator == null || coordinator.Nodes.Count <= index)
                return true;
            foreach (TreeNode node in coordinator.Nodes[index].Nodes)
                m_nodes.Add(new KeyValuePair<string, Color>(node.Text, color));
            return true;
        }

        /// <summary>The device tree of the main window the status bar belongs to.</summary>
        private static TreeView FindTree(Control parent)
        {
            if (parent == null)
                return null;
            foreach (Control c in parent.Controls)
            {
                TreeView tree = c as TreeView ?? FindTree(c);
                if (tree != null)
                    return tree;
            }
            return null;
        }

        private void panelDraw_Paint(object sender, PaintEventArgs e)
        {
            if (m_nodes.Count == 0)
                return;
            Point center = new Point(panelDraw.Width / 2, panelDraw.Height / 2);
            int radius = Math.Min(panelDraw.Width, panelDraw.Height) / 2 - 50;
            for (int i = 1; i < m_nodes.Count; i++)
            {
                double angle = 2 * Math.PI * (i - 1) / (m_nodes.Count - 1);
                Point p = new Point(center.X + (int)(radius * Math.Cos(angle)), center.Y + (int)(radius * Math.Sin(angle)));
                e.Graphics.DrawLine(Pens.Gray, center, p);
                DrawNode(e.Graphics, p, m_nodes[i]);
            }
            DrawNode(e.Graphics, center, m_nodes[0]);
        }

        private void DrawNode(Graphics g, Point p, KeyValuePair<string, Color> node)
        {
            using (Brush brush = new SolidBrush(node.Value))
                g.FillEllipse(brush, p.X - 12, p.Y - 12, 24, 24);
            g.DrawString(node.Key, Font, Brushes.Black, p.X + 14, p.Y - 6);
        }
    }

    /// <summary>Searches the COM port for coordinators by id and adds them under the selected port node.</summary>
    public class FormWSNSearch : SerialSearchForm
    {
        public FormWSNSearch(ref TreeView tree, ref AdamCom i_adamCom)
            : base(tree, i_adamCom, "Search Coordinator", 1, 247)
        {
        }

        protected override string Probe(int id)
        {
            Adam2000Config config = new Adam2000Config();
            return adamCom.Adam2000(id).GetCoordinator(ref config) ? WsnTree.NodeText("Coordinator", id, false) : null;
        }

        protected override TreeNode MakeNode(int id, string text)
        {
            TreeNode node = new TreeNode(text, 41, 41);
            node.Tag = id;
            return node;
        }
    }

    /// <summary>Group configuration of the coordinators found: each coordinator with its modules.</summary>
    public class FormWsnGroupConfig : Form
    {
        public FormWsnGroupConfig(ref AdamCom i_adamCom, ref TreeView tree, ref ArrayList coorList, int i_iComPort, bool i_bModuleId)
        {
            Text = "Group Configuration - COM" + i_iComPort.ToString();
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 320);
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            foreach (object coordinator in coorList)
                list.Items.Add("Coordinator " + coordinator + "h" + (i_bModuleId ? " (initial mode)" : ""));
            Controls.Add(list);
        }
    }

    /// <summary>Shows the ids of the modules under a coordinator and which of them clash.</summary>
    public class FormAutoConfigSlaveId : Form
    {
        public FormAutoConfigSlaveId(ref TreeView tree, int i_iComPort, int i_iCoordinatorSlaveId, ref AdamCom i_adamCom)
        {
            Text = "Auto Configure Slave ID - Coordinator " + i_iCoordinatorSlaveId.ToString("X2") + "h";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 320);
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            TreeNode coordinator = tree.SelectedNode;
            if (coordinator != null)
            {
                List<TreeNode> folders = new List<TreeNode>();
                foreach (TreeNode folder in coordinator.Nodes)
                    folders.Add(folder);
                List<int> duplicates = WsnTree.DuplicateIds(folders);
                foreach (TreeNode folder in folders)
                    foreach (TreeNode node in folder.Nodes)
                        list.Items.Add(node.Text + (duplicates.Contains(WsnTree.IdOf(node.Text)) ? "  - ID conflict" : ""));
            }
            Controls.Add(list);
        }
    }
}
