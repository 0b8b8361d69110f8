using System.Windows.Forms;

namespace Advantech.Wise
{
    using System;
    using System.Drawing;
    using System.Net;
    using System.Net.NetworkInformation;

    /// <summary>
    /// AP configuration helper: a WISE module in access point mode is reached by joining its
    /// wireless network; this lists the PC's wireless interfaces, their state and addresses.
    /// </summary>
    public class WiseScanner : Form
    {
        private ListView listViewAdapter;

        public WiseScanner()
        {
            Text = "WISE AP Configuration";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 300);
            listViewAdapter = new ListView();
            listViewAdapter.View = View.Details;
            listViewAdapter.FullRowSelect = true;
            listViewAdapter.Dock = DockStyle.Fill;
            listViewAdapter.Columns.Add("Adapter", 200);
            listViewAdapter.Columns.Add("Status", 80);
            listViewAdapter.Columns.Add("Address", 240);
            Controls.Add(listViewAdapter);
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Wireless80211)
                    continue;
                string addresses = string.Empty;
                foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                    addresses += (addresses.Length > 0 ? ", " : "") + ip.Address;
                listViewAdapter.Items.Add(new ListViewItem(new string[] { nic.Name, nic.OperationalStatus.ToString(), addresses }));
            }
            if (listViewAdapter.Items.Count == 0)
                listViewAdapter.Items.Add(new ListViewItem(new string[] { "No wireless adapter found", "", "" }));
        }
    }

    /// <summary>Network monitoring: pings every address of a range and shows which devices answer and how fast.</summary>
    public class WiseTopology : Form
    {
        private TextBox txtFrom;
        private TextBox txtTo;
        private Button btnScan;
        private ListView listViewResult;

        public WiseTopology()
        {
            Text = "WISE Network Monitoring";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 360);
            txtFrom = new TextBox();
            txtFrom.SetBounds(8, 8, 140, 24);
            txtFrom.Text = "192.168.1.1";
            txtTo = new TextBox();
            txtTo.SetBounds(156, 8, 140, 24);
            txtTo.Text = "192.168.1.254";
            btnScan = new Button();
            btnScan.SetBounds(304, 6, 90, 26);
            btnScan.Text = "Scan";
            btnScan.Click += new EventHandler(btnScan_Click);
            listViewResult = new ListView();
            listViewResult.View = View.Details;
            listViewResult.SetBounds(8, 40, 504, 312);
            listViewResult.Columns.Add("Address", 200);
            listViewResult.Columns.Add("Round trip (ms)", 120);
            Controls.AddRange(new Control[] { txtFrom, txtTo, btnScan, listViewResult });
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            IPAddress from, to;
            if (!IPAddress.TryParse(txtFrom.Text, out from) || !IPAddress.TryParse(txtTo.Text, out to))
            {
                MessageBox.Show("Invalid address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            byte[] a = from.GetAddressBytes(), b = to.GetAddressBytes();
            if (a.Length != 4 || b.Length != 4 || a[0] != b[0] || a[1] != b[1] || a[2] != b[2] || a[3] > b[3])
            {
                MessageBox.Show("The range must lie within one /24 network.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            listViewResult.Items.Clear();
            Cursor = Cursors.WaitCursor;
            using (Ping ping = new Ping())
            {
                for (int last = a[3]; last <= b[3]; last++)
                {
                    IPAddress address = new IPAddress(new byte[] { a[0], a[1], a[2], (byte)last });
                    try
                    {
                        PingReply reply = ping.Send(address, 200);
                        if (reply.Status == IPStatus.Success)
                            listViewResult.Items.Add(new ListViewItem(new string[] { address.ToString(), reply.RoundtripTime.ToString() }));
                    }
                    catch (PingException)
                    {
                    }
                    Application.DoEvents();
                }
            }
            Cursor = Cursors.Default;
        }
    }
}
