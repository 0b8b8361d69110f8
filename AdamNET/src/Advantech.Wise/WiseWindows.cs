using System.Windows.Forms;

namespace Advantech.Wise
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using System.Text.RegularExpressions;
    using Advantech.Adam;
    using Advantech.AdamForm;

    /// <summary>
    /// AP Scanner: the access points of the WISE modules in access point mode that this PC's Wi-Fi
    /// sees (their SSID starts with "WISE-"), through the desktop's Wi-Fi tool, NetworkManager's
    /// nmcli; joining one reaches its module.
    /// </summary>
    public class WiseScanner : Form
    {
        private ListView listViewAp;

        public WiseScanner()
        {
            Text = "WISE AP Scanner";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 300);
            listViewAp = new ListView();
            listViewAp.View = View.Details;
            listViewAp.FullRowSelect = true;
            listViewAp.SetBounds(8, 8, 544, 248);
            foreach (string column in new string[] { "SSID", "BSSID", "Channel", "Signal", "Security" })
                listViewAp.Columns.Add(column, column == "SSID" ? 200 : column == "BSSID" ? 130 : 65);
            Button btnScan = new Button();
            btnScan.SetBounds(8, 264, 90, 28);
            btnScan.Text = "Scan";
            btnScan.Click += delegate { Scan(); };
            Button btnClose = new Button();
            btnClose.SetBounds(462, 264, 90, 28);
            btnClose.Text = "Close";
            btnClose.Click += delegate { Close(); };
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { listViewAp, btnScan, btnClose });
            Scan();
        }

        private void Scan()
        {
            listViewAp.Items.Clear();
            string output;
            try
            {
                ProcessStartInfo start = new ProcessStartInfo("nmcli", "-t -f SSID,BSSID,CHAN,SIGNAL,SECURITY device wifi list");
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                start.CreateNoWindow = true;
                using (Process process = Process.Start(start))
                {
                    output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                }
            }
            catch (Win32Exception ex)
            {
                MessageBox.Show("Scanning for access points needs NetworkManager's nmcli: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // nmcli's terse lines: fields split by ':', a ':' inside a field written "\:"
            foreach (string line in output.Split('\n'))
            {
                string[] fields = Regex.Split(line.TrimEnd('\r'), @"(?<!\\):");
                if (fields.Length < 5 || !fields[0].StartsWith("WISE-"))
                    continue;
                fields = Array.ConvertAll(fields, f => f.Replace("\\:", ":"));
                if (fields[4].Length == 0)
                    fields[4] = "Open";
                listViewAp.Items.Add(new ListViewItem(fields));
            }
            if (listViewAp.Items.Count == 0)
                listViewAp.Items.Add("No WISE access point found");
        }
    }

    /// <summary>
    /// Topology: searches the network for WISE modules (as the main window's search does) and
    /// draws each access point with the modules reached through it. A module in access point mode
    /// (wireless mode 0) is an access point of its own; a station (1) hangs under the access point
    /// it joined; a module without Wi-Fi hangs under the LAN.
    /// </summary>
    public class WiseTopology : Form
    {
        private readonly List<KeyValuePair<string, List<string>>> m_groups = new List<KeyValuePair<string, List<string>>>();
        private Panel panelDraw;

        public WiseTopology()
        {
            Text = "WISE Topology";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(720, 420);
            Button btnSearch = new Button();
            btnSearch.SetBounds(8, 6, 90, 26);
            btnSearch.Text = "Search";
            btnSearch.Click += new EventHandler(btnSearch_Click);
            Button btnClose = new Button();
            btnClose.SetBounds(622, 6, 90, 26);
            btnClose.Text = "Close";
            btnClose.Click += delegate { Close(); };
            CancelButton = btnClose;
            panelDraw = new Panel();
            panelDraw.SetBounds(8, 40, 704, 372);
            panelDraw.BackColor = Color.White;
            panelDraw.BorderStyle = BorderStyle.FixedSingle;
            panelDraw.Paint += new PaintEventHandler(panelDraw_Paint);
            Controls.AddRange(new Control[] { btnSearch, btnClose, panelDraw });
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // the tree the search fills: the Ethernet root with this PC's adapters and "Others"
            TreeView tree = new TreeView();
            TreeNode ethernet = tree.Nodes.Add(MainNodeID.EthernetNode.ToString(), "Ethernet");
            string[] adapters;
            if (AdamSocket.GetLocalNetwork(out adapters) && adapters != null)
                foreach (string adapter in adapters)
                    ethernet.Nodes.Add(adapter);
            ethernet.Nodes.Add("Others");
            ArrayList modules = new ArrayList(), netList = new ArrayList();
            using (FormUDPSearch search = new FormUDPSearch(ref tree, ref modules, ref netList, 1000, SearchType.UDPSearch, null, 0))
                search.ShowDialog();
            ShowModules(modules);
        }

        /// <summary>Groups the WISE modules found (device ID 0x6A-0x6C or 0x42) by the access point they are reached through.</summary>
        public void ShowModules(ArrayList adamList)
        {
            m_groups.Clear();
            foreach (AdamInformation adam in adamList)
            {
                if (adam.DeviceID[0] != 0x6a && adam.DeviceID[0] != 0x6b && adam.DeviceID[0] != 0x6c && adam.DeviceID[0] != 0x42)
                    continue;
                string ap = "LAN";
                if (adam.HardwareType[1] == 0x02)
                    ap = "Access point " + Encoding.ASCII.GetString(adam.WirelessMode == 0 ? adam.WiseWirelessInformation.ApModeSSID : adam.WiseWirelessInformation.InfrastructureModeSSID);
                int i = m_groups.FindIndex(g => g.Key == ap);
                if (i < 0)
                {
                    m_groups.Add(new KeyValuePair<string, List<string>>(ap, new List<string>()));
                    i = m_groups.Count - 1;
                }
                m_groups[i].Value.Add(adam.DeviceName + "  " + string.Join(".", Array.ConvertAll(adam.IP, b => b.ToString())) + "\n" + BitConverter.ToString(adam.Mac));
            }
            panelDraw.Invalidate();
        }

        /// <summary>Each access point a box in a column, its modules boxes below it, joined by lines.</summary>
        private void panelDraw_Paint(object sender, PaintEventArgs e)
        {
            if (m_groups.Count == 0)
            {
                e.Graphics.DrawString("Search to find the WISE modules.", Font, Brushes.Gray, 10, 10);
                return;
            }
            for (int g = 0; g < m_groups.Count; g++)
            {
                Rectangle ap = new Rectangle(10 + 230 * g, 10, 210, 36);
                e.Graphics.FillRectangle(Brushes.LightSteelBlue, ap);
                e.Graphics.DrawRectangle(Pens.Black, ap);
                e.Graphics.DrawString(m_groups[g].Key, Font, Brushes.Black, ap);
                for (int m = 0; m < m_groups[g].Value.Count; m++)
                {
                    Rectangle module = new Rectangle(ap.X + 20, 70 + 50 * m, 190, 36);
                    e.Graphics.DrawLine(Pens.Black, ap.X + 10, ap.Bottom, ap.X + 10, module.Y + module.Height / 2);
                    e.Graphics.DrawLine(Pens.Black, ap.X + 10, module.Y + module.Height / 2, module.X, module.Y + module.Height / 2);
                    e.Graphics.FillRectangle(Brushes.LightYellow, module);
                    e.Graphics.DrawRectangle(Pens.Black, module);
                    e.Graphics.DrawString(m_groups[g].Value[m], Font, Brushes.Black, module);
                }
            }
        }
    }
}
