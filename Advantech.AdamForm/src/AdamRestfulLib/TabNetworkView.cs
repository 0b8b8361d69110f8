/*
 * Builds the network settings form in code as a column of caption-and-field rows and exposes each
 * field as a property that a presenter reads and writes. The Apply button raises an event that
 * carries no data, so the handler reads the values back through these properties. Choosing the IP
 * mode enables the address, subnet and gateway boxes only when static mode is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Network tab of the secure-mode window: IP mode, address, subnet, gateway and host idle time.
    /// </summary>
    public class TabNetworkView : UserControl, ITabNetworkView
    {
        public event EventHandler_TabNetwork_Apply Apply;

        private ComboBox cbxIpMode;
        private TextBox txtMac;
        private TextBox txtIp;
        private TextBox txtSubnet;
        private TextBox txtGateway;
        private NumericUpDown numHostIdle;
        private Button btnApply;

        public TabNetworkView()
        {
            cbxIpMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            cbxIpMode.Items.Add("Static");
            cbxIpMode.Items.Add("DHCP");
            cbxIpMode.SelectedIndexChanged += (s, e) => UpdateStaticFields();
            // The MAC address is display-only. The presenter fills it through MacAddr.
            txtMac = new TextBox { ReadOnly = true };
            txtIp = new TextBox();
            txtSubnet = new TextBox();
            txtGateway = new TextBox();
            numHostIdle = new NumericUpDown { Minimum = 0, Maximum = 3600 };
            btnApply = new Button { Text = "Apply" };
            btnApply.Click += btnApply_Click;

            // AddRow moves y down 30 pixels per row. Starting at 12, six rows leave y at 192,
            // which places the Apply button under the last field.
            int y = 12;
            AddRow("MAC address", txtMac, ref y);
            AddRow("IP mode", cbxIpMode, ref y);
            AddRow("IP address", txtIp, ref y);
            AddRow("Subnet mask", txtSubnet, ref y);
            AddRow("Default gateway", txtGateway, ref y);
            AddRow("Host idle (sec)", numHostIdle, ref y);
            btnApply.Location = new Point(140, y);
            Controls.Add(btnApply);
            Dock = DockStyle.Fill;
        }

        private void AddRow(string caption, Control control, ref int y)
        {
            // The caption is placed 3 pixels lower than its field so that the text lines up with
            // the input box.
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true });
            control.Location = new Point(140, y);
            control.Width = 160;
            Controls.Add(control);
            y += 30;
        }

        private void UpdateStaticFields()
        {
            // The enum value is compared with the list position, so the Static and DHCP items must
            // stay in the same order as NetworkMode.
            bool isStatic = cbxIpMode.SelectedIndex == (int)NetworkMode.StaticMode;
            txtIp.Enabled = isStatic;
            txtSubnet.Enabled = isStatic;
            txtGateway.Enabled = isStatic;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // The event carries no values. Subscribers read IpMode, IpAddr, SubnetAddr,
            // DefaultGateway and HostIdle themselves.
            Apply?.Invoke();
        }

        public string DefaultGateway { get { return txtGateway.Text; } set { txtGateway.Text = value; } }

        public int HostIdle
        {
            get { return (int)numHostIdle.Value; }
            // Clamps the value into the control's 0 to 3600 range, because NumericUpDown throws on
            // values outside it. For example, 5000 becomes 3600 and -5 becomes 0.
            set { numHostIdle.Value = Math.Max(numHostIdle.Minimum, Math.Min(numHostIdle.Maximum, value)); }
        }

        public string IpAddr { get { return txtIp.Text; } set { txtIp.Text = value; } }

        /// <summary>
        /// Returns -1 when nothing is selected. Setting the value fires SelectedIndexChanged, which
        /// enables or disables the static address fields.
        /// </summary>
        public int IpMode { get { return cbxIpMode.SelectedIndex; } set { cbxIpMode.SelectedIndex = value; } }

        public string MacAddr { get { return txtMac.Text; } set { txtMac.Text = value; } }

        public string SubnetAddr { get { return txtSubnet.Text; } set { txtSubnet.Text = value; } }

        public bool ApplyNetworkEnabled { set { btnApply.Enabled = value; } }

        public void ShowMessage(bool isError, string message)
        {
            MessageBox.Show(message, isError ? "Error" : "Information", MessageBoxButtons.OK,
                isError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
    }
}
