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
            if (folder != null)
                AddModules(folder, "");
        }

        /// <summary>A row for each module of a folder, with the information given.</summary>
        protected void AddModules(TreeNode folder, string information)
        {
            foreach (TreeNode node in folder.Nodes)
            {
                int id = WsnTree.IdOf(node.Text);
                listViewModule.Items.Add(new ListViewItem(new string[] { node.Text, id >= 0 ? id.ToString("X2") + "h" : "", information }));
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

        /// <summary>A coordinator whose radio (MSP430) runs its boot loader, as the main window found, lists no modules: it only takes a firmware update.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!MSP430UnderBootloderMode)
                return;
            lblTitle.Text += " - boot loader mode";
            listViewModule.Items.Clear();
            listViewModule.Items.Add(new ListViewItem(new string[] { "Coordinator", m_iSlaveId.ToString("X2") + "h", "Boot loader runs: firmware update only, no end devices or routers" }));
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

        /// <summary>Reads the end devices from the coordinator into its folder and records the coordinator for group configuration.</summary>
        public bool RefreshEndDeviceNode(string i_szCoordinatorId, ref ArrayList coorList)
        {
            if (!RefreshFolder(0, (int)ImageIdxMain.AdamEndDeviceModule))
                return false;
            if (!coorList.Contains(i_szCoordinatorId))
                coorList.Add(i_szCoordinatorId);
            return true;
        }

        /// <summary>Reads the routers into their folder, then lists the coordinator with its configuration
        /// (firmware, baud rate, checksum), its end devices and its routers.</summary>
        public bool RefreshRouterNode(string i_szCoordinatorId)
        {
            if (!RefreshFolder(1, (int)ImageIdxMain.AdamRouter))
                return false;
            string fw;
            Adam4000Config config;
            string information = (adamCom.Configuration(m_iSlaveId).GetFirmwareVer(out fw) ? "Firmware " + fw : "")
                + (adamCom.Configuration(m_iSlaveId).GetModuleConfig(out config) ? ", " + config.Baudrate + " bps, checksum " + config.Checksum : "");
            listViewModule.Items.Clear();
            listViewModule.Items.Add(new ListViewItem(new string[] { CoordinatorNode.Text, m_iSlaveId.ToString("X2") + "h", information }));
            AddModules(CoordinatorNode.Nodes[0], WsnTree.FolderNames[0]);
            AddModules(CoordinatorNode.Nodes[1], WsnTree.FolderNames[1]);
            return true;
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

    /// <summary>One end device or router: its id, firmware and input values, read again at the scan interval.</summary>
    public class FormAdamEndDevice : WsnFormBase
    {
        private int m_iId;
        private readonly Timer m_timer = new Timer();

        public FormAdamEndDevice(ref StatusStrip statusBarMain, int i_iScanInterval, ref TreeView tree, int i_iCoordinatorTag, string i_szId, ref AdamCom i_adamCom, bool i_bInitialMode)
        {
            m_statusBarMain = statusBarMain;
            m_tree = tree;
            adamCom = i_adamCom;
            int.TryParse(i_szId, System.Globalization.NumberStyles.HexNumber, null, out m_iId);
            lblTitle.Text = (tree.SelectedNode != null ? tree.SelectedNode.Text : "Module") + (i_bInitialMode ? " (initial mode)" : "");
            m_timer.Interval = i_iScanInterval > 0 ? i_iScanInterval : 1000;
            m_timer.Tick += delegate { RefreshValues(); };
            FormClosing += delegate { m_timer.Enabled = false; };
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
            m_timer.Enabled = true;
            return true;
        }

        /// <summary>The input values read again into their rows (after the firmware's).</summary>
        private void RefreshValues()
        {
            float[] values;
            if (adamCom.AnalogInput(m_iId).GetValues(0, 8, out values))
                for (int i = 0; i < values.Length && i + 1 < listViewModule.Items.Count; i++)
                    listViewModule.Items[i + 1].SubItems[2].Text = values[i].ToString("0.000");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_timer.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Drawing of the network as the coordinator reports it (GetNodeIds, GetNodeParents): the
    /// coordinator in the middle, its routers around it, the end devices outside, each joined by a
    /// line to the router or coordinator it links to; the links are listed under the drawing.
    /// </summary>
    public class FormAdamTopology : WsnFormBase
    {
        private class TopologyNode
        {
            public int Id, Parent, Ring;
            public string Label;
            public Color Color;
            public Point Position;
        }

        private readonly List<TopologyNode> m_nodes = new List<TopologyNode>();
        private readonly int m_iCoordinatorId;
        private readonly bool m_bInitialMode;
        private Panel panelDraw;

        public FormAdamTopology(ref StatusStrip statusBarMain, int i_iComPort, string i_szCoordinatorId, ref AdamCom i_adamCom, bool i_bInitialMode)
        {
            m_statusBarMain = statusBarMain;
            m_iComPort = i_iComPort;
            adamCom = i_adamCom;
            m_bInitialMode = i_bInitialMode;
            int.TryParse(i_szCoordinatorId, System.Globalization.NumberStyles.HexNumber, null, out m_iCoordinatorId);
            lblTitle.Text = "Topology - Coordinator " + i_szCoordinatorId + "h";
            listViewModule.Columns[2].Text = "Linked to";
            listViewModule.SetBounds(12, 470, 600, 160);
            panelDraw = new Panel();
            panelDraw.SetBounds(12, 44, 600, 420);
            panelDraw.BackColor = Color.White;
            panelDraw.Paint += new PaintEventHandler(panelDraw_Paint);
            Controls.Add(panelDraw);
            ClientSize = new Size(640, 640);
        }

        public void AddCoordinatorNode(string i_szCoordinatorId)
        {
            m_nodes.Clear();
            m_nodes.Add(new TopologyNode { Id = m_iCoordinatorId, Parent = -1, Ring = 0, Label = WsnTree.NodeText("Coordinator", m_iCoordinatorId, m_bInitialMode), Color = Color.Orange });
        }

        public bool AddRouterNode()
        {
            return AddNodes(1, Color.SteelBlue);
        }

        public bool AddEndDeviceNode(string i_szCoordinatorId)
        {
            return AddNodes(0, Color.SeaGreen);
        }

        /// <summary>Adds the end devices (type 0, outer ring) or routers (type 1, inner ring) with the ids they link to; false when the coordinator does not answer.</summary>
        private bool AddNodes(int type, Color color)
        {
            int[] ids, parents;
            if (adamCom == null || !adamCom.Adam2000(m_iCoordinatorId).GetNodeIds(type, out ids) || !adamCom.Adam2000(m_iCoordinatorId).GetNodeParents(type, out parents) || parents.Length != ids.Length)
                return false;
            for (int i = 0; i < ids.Length; i++)
            {
                string name;
                if (!adamCom.Configuration(ids[i]).GetModuleName(out name))
                    name = "Module";
                m_nodes.Add(new TopologyNode { Id = ids[i], Parent = parents[i], Ring = type == 1 ? 1 : 2, Label = WsnTree.NodeText(name.Trim(), ids[i], m_bInitialMode), Color = color });
            }
            return true;
        }

        /// <summary>Spreads each ring's nodes evenly around the coordinator and lists every node with the one it links to.</summary>
        public void LineRelationUpdate(string i_szCoordinatorId)
        {
            Point center = new Point(panelDraw.Width / 2, panelDraw.Height / 2);
            int step = (Math.Min(panelDraw.Width, panelDraw.Height) / 2 - 40) / 2;
            listViewModule.Items.Clear();
            foreach (TopologyNode node in m_nodes)
            {
                List<TopologyNode> ring = m_nodes.FindAll(n => n.Ring == node.Ring);
                double angle = 2 * Math.PI * ring.IndexOf(node) / Math.Max(1, ring.Count) + node.Ring * 0.4;
                node.Position = new Point(center.X + (int)(node.Ring * step * Math.Cos(angle)), center.Y + (int)(node.Ring * step * Math.Sin(angle)));
                TopologyNode parent = m_nodes.Find(n => n.Id == node.Parent && n.Ring < node.Ring);
                listViewModule.Items.Add(new ListViewItem(new string[] { node.Label, node.Id.ToString("X2") + "h", parent != null ? parent.Label : "" }));
            }
            panelDraw.Invalidate();
        }

        public void RedrawAllLines()
        {
            panelDraw.Refresh();
        }

        private void panelDraw_Paint(object sender, PaintEventArgs e)
        {
            foreach (TopologyNode node in m_nodes)
            {
                TopologyNode parent = m_nodes.Find(n => n.Id == node.Parent && n.Ring < node.Ring);
                if (parent != null)
                    e.Graphics.DrawLine(Pens.Gray, node.Position, parent.Position);
            }
            foreach (TopologyNode node in m_nodes)
            {
                using (Brush brush = new SolidBrush(node.Color))
                    e.Graphics.FillEllipse(brush, node.Position.X - 12, node.Position.Y - 12, 24, 24);
                e.Graphics.DrawString(node.Label, Font, Brushes.Black, node.Position.X + 14, node.Position.Y - 6);
            }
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

    /// <summary>
    /// Group configuration of the wireless modules: every end device and router of the coordinators
    /// read so far (coorList, their ids in hex) with its name, firmware and module configuration
    /// (baud rate, checksum) as it answers through the coordinator; Apply gives the checked modules
    /// the chosen baud rate and checksum (SetModuleConfig) and reads them back.
    /// </summary>
    public class FormWsnGroupConfig : Form
    {
        private static readonly int[] s_baudRates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        private readonly AdamCom m_adamCom;
        private readonly ListView m_list = new ListView();
        private readonly ComboBox m_cbxBaud = new ComboBox(), m_cbxChecksum = new ComboBox();

        public FormWsnGroupConfig(ref AdamCom i_adamCom, ref TreeView tree, ref ArrayList coorList, int i_iComPort, bool i_bModuleId)
        {
            m_adamCom = i_adamCom;
            // the caller hands the selected coordinator's id; its port is the parent node's
            TreeNode coordinator = tree != null ? tree.SelectedNode : null;
            Text = "Group Configuration - COM" + (coordinator != null && coordinator.Parent != null ? Convert.ToString(coordinator.Parent.Tag) : "?")
                + ", Coordinator " + i_iComPort.ToString("X2") + "h" + (i_bModuleId ? " (initial mode)" : "");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(660, 380);
            m_list.View = View.Details;
            m_list.CheckBoxes = true;
            m_list.FullRowSelect = true;
            foreach (string column in new[] { "Coordinator", "Type", "ID", "Module", "Firmware", "Baud rate", "Checksum", "Status" })
                m_list.Columns.Add(column, column == "Coordinator" ? 90 : 72);
            m_list.SetBounds(12, 12, 636, 300);
            foreach (object id in coorList)
                AddModules(Convert.ToInt32(Convert.ToString(id), 16));
            m_cbxBaud.DropDownStyle = m_cbxChecksum.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbxBaud.Items.AddRange(Array.ConvertAll(s_baudRates, b => (object)b.ToString()));
            m_cbxBaud.SelectedItem = "9600";
            m_cbxChecksum.Items.AddRange(new object[] { Adam_Checksum.Disable, Adam_Checksum.Enable });
            m_cbxChecksum.SelectedIndex = 0;
            Label lblBaud = new Label { Text = "Baud rate", Bounds = new Rectangle(12, 332, 64, 20) };
            m_cbxBaud.SetBounds(78, 328, 90, 24);
            Label lblChecksum = new Label { Text = "Checksum", Bounds = new Rectangle(180, 332, 64, 20) };
            m_cbxChecksum.SetBounds(246, 328, 90, 24);
            Button btnApply = new Button { Text = "Apply", Bounds = new Rectangle(462, 326, 90, 30) };
            btnApply.Click += delegate { Apply(); };
            Button btnClose = new Button { Text = "Close", Bounds = new Rectangle(558, 326, 90, 30), DialogResult = DialogResult.Cancel };
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { m_list, lblBaud, m_cbxBaud, lblChecksum, m_cbxChecksum, btnApply, btnClose });
        }

        /// <summary>A row for each end device and router of one coordinator, read from the modules.</summary>
        private void AddModules(int coordinatorId)
        {
            for (int type = 0; type < 2; type++)
            {
                int[] ids;
                if (m_adamCom == null || !m_adamCom.Adam2000(coordinatorId).GetNodeIds(type, out ids))
                    continue;
                foreach (int id in ids)
                {
                    string name, fw;
                    ListViewItem item = new ListViewItem(new string[] { coordinatorId.ToString("X2") + "h", WsnTree.FolderNames[type], id.ToString("X2") + "h",
                        m_adamCom.Configuration(id).GetModuleName(out name) ? name.Trim() : "", m_adamCom.Configuration(id).GetFirmwareVer(out fw) ? fw : "", "", "", "" });
                    item.Tag = id;
                    m_list.Items.Add(item);
                    ShowConfig(item);
                }
            }
        }

        private bool ShowConfig(ListViewItem item)
        {
            Adam4000Config config;
            if (!m_adamCom.Configuration((int)item.Tag).GetModuleConfig(out config))
                return false;
            item.SubItems[5].Text = config.Baudrate.ToString();
            item.SubItems[6].Text = config.Checksum.ToString();
            return true;
        }

        /// <summary>Writes the chosen baud rate and checksum to each checked module and reads its configuration back.</summary>
        private void Apply()
        {
            foreach (ListViewItem item in m_list.CheckedItems)
            {
                Adam4000Config config;
                bool done = m_adamCom.Configuration((int)item.Tag).GetModuleConfig(out config);
                if (done)
                {
                    config.Baudrate = int.Parse(m_cbxBaud.Text);
                    config.Checksum = (Adam_Checksum)m_cbxChecksum.SelectedItem;
                    done = m_adamCom.Configuration((int)item.Tag).SetModuleConfig(config) && ShowConfig(item);
                }
                item.SubItems[7].Text = done ? "Done" : "Failed";
            }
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
