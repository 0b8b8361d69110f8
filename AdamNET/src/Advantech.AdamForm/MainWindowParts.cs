/*
 * Declares the main window's toolbar function tags and tree icon positions, plus two settings
 * pages built in code. FormComPort and FormTCPIP each add a label and a control per row, moving a
 * shared `top` coordinate down the form. Each control starts from the value passed in. Nothing is
 * written back until Apply is clicked, and Apply then writes straight into the objects and arrays
 * the caller handed over.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>Functions of the main tool bar buttons (the Tag of each button).</summary>
    internal static class FunctionType
    {
        /// <summary>
        /// Each constant is one toolbar function, numbered 0 through 8 with no repeats, so a Tag
        /// value maps to exactly one function.
        /// </summary>
        public const int OpenFile = 0;
        public const int SaveFile = 1;
        public const int Search = 2;
        public const int AddDeviceToGroup = 3;
        public const int Commander = 4;
        public const int GroupConfigurate = 5;
        public const int DataStream = 6;
        public const int PrintScreen = 7;
        public const int ChangeWifiSetting = 8;
    }

    /// <summary>Positions in the main window's tree image list of the port and adapter icons.</summary>
    internal static class Image
    {
        /// <summary>
        /// Each selected icon sits at the index right after its plain one (5/6, 7/8, 9/10).
        /// </summary>
        public const int Serial = 5;
        public const int Serial_selected = 6;
        public const int Computer = 7;
        public const int Computer_selected = 8;
        public const int Otherothers = 9;
        public const int Otherothers_selected = 10;
    }

    /// <summary>Page of a COM port: its line settings, timeout and scan interval (kept in the port's ComSetting).</summary>
    public class FormComPort : Form
    {
        /// <summary>
        /// The ComSetting handed in; Apply writes the chosen values into it.
        /// </summary>
        private readonly ComSetting m_setting;
        private ComboBox cbxBaud, cbxData, cbxParity, cbxStop;
        private NumericUpDown numTimeout, numScan;

        public FormComPort(int i_iPort, ref ComSetting comSetting)
        {
            m_setting = comSetting;
            BackColor = SystemColors.Control;
            Label title = new Label();
            title.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            title.SetBounds(12, 8, 400, 30);
            title.Text = "COM" + i_iPort.ToString();
            Controls.Add(title);
            // Y coordinate of the next row; every AddCombo/AddNumber call moves it down 30 pixels
            // through the ref parameter.
            int top = 48;
            cbxBaud = AddCombo("Baud rate", typeof(Baudrate), comSetting.Baudrate, ref top);
            cbxData = AddCombo("Data bits", typeof(Databits), comSetting.Databits, ref top);
            cbxParity = AddCombo("Parity", typeof(Parity), comSetting.Parity, ref top);
            cbxStop = AddCombo("Stop bits", typeof(Stopbits), comSetting.Stopbits, ref top);
            numTimeout = AddNumber("Timeout (ms)", comSetting.Timeout, ref top);
            numScan = AddNumber("Scan interval (ms)", comSetting.ScanInterval, ref top);
            Button btnApply = new Button();
            btnApply.SetBounds(152, top + 6, 100, 28);
            btnApply.Text = "Apply";
            btnApply.Click += new EventHandler(btnApply_Click);
            Controls.Add(btnApply);
        }

        private ComboBox AddCombo(string label, Type enumType, object value, ref int top)
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            // Enum.GetValues gives one entry per named member, so two names with the same value
            // would appear twice; the Contains check (enum Equals compares values) keeps each
            // value once.
            foreach (object item in Enum.GetValues(enumType))
                if (!combo.Items.Contains(item))
                    combo.Items.Add(item);
            // If the current value is not in the list, nothing is selected; Apply then keeps the
            // old setting for this field.
            combo.SelectedItem = value;
            AddRow(label, combo, ref top);
            return combo;
        }

        private NumericUpDown AddNumber(string label, int value, ref int top)
        {
            NumericUpDown number = new NumericUpDown();
            number.Maximum = 60000;
            // NumericUpDown throws when Value is outside Minimum (0 by default) to Maximum, so the
            // value is clamped first: 70000 becomes 60000 and -5 becomes 0.
            number.Value = Math.Max(0, Math.Min(60000, value));
            AddRow(label, number, ref top);
            return number;
        }

        /// <summary>
        /// Puts the label at x 12 and the control at x 152 on the same row, then moves `top` down
        /// for the next row.
        /// </summary>
        private void AddRow(string label, Control control, ref int top)
        {
            Label lbl = new Label();
            lbl.SetBounds(12, top + 3, 136, 20);
            lbl.Text = label;
            control.SetBounds(152, top, 180, 24);
            Controls.Add(lbl);
            Controls.Add(control);
            top += 30;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // A combo with no selection leaves that field unchanged; the others are still applied.
            if (cbxBaud.SelectedItem != null) m_setting.Baudrate = (Baudrate)cbxBaud.SelectedItem;
            if (cbxData.SelectedItem != null) m_setting.Databits = (Databits)cbxData.SelectedItem;
            if (cbxParity.SelectedItem != null) m_setting.Parity = (Parity)cbxParity.SelectedItem;
            if (cbxStop.SelectedItem != null) m_setting.Stopbits = (Stopbits)cbxStop.SelectedItem;
            // The boxes are limited to 0–60000, so these casts to int cannot overflow.
            m_setting.Timeout = (int)numTimeout.Value;
            m_setting.ScanInterval = (int)numScan.Value;
        }
    }

    /// <summary>
    /// Page of the Ethernet root or of one network adapter: the adapters, the connect, send,
    /// receive timeouts and scan interval every Ethernet module uses, the super password every
    /// password check tries before asking (szSuperPwd[0]), and the local port device search may
    /// be fixed to.
    /// </summary>
    public class FormTCPIP : Form
    {
        /// <summary>
        /// The caller's array, changed in place by Apply: entries 0–3 hold the connect, send and
        /// receive timeouts and the scan interval, matching the four boxes.
        /// </summary>
        private readonly int[] m_iTimeout;
        /// <summary>
        /// Only element 0 is read and written, as the super password.
        /// </summary>
        private readonly string[] m_szSuperPwd;
        private readonly UserAssignedLocalPort m_userAssignedPort;
        /// <summary>
        /// One box for each of the four labels in `names`, in the same order.
        /// </summary>
        private NumericUpDown[] numTimeout = new NumericUpDown[4];
        private TextBox txtSuperPwd;
        private CheckBox chkLocalPort;
        private NumericUpDown numLocalPort;
        private RichTextBox rtbInfo;

        public FormTCPIP(string i_szAdapters, bool i_bRoot, ref int[] i_iTimeout, ref string[] i_szSuperPwd, UserAssignedLocalPort userAssignedPort)
        {
            m_iTimeout = i_iTimeout;
            m_szSuperPwd = i_szSuperPwd;
            m_userAssignedPort = userAssignedPort;
            BackColor = SystemColors.Control;
            Label title = new Label();
            title.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            title.SetBounds(12, 8, 600, 26);
            title.Text = i_bRoot ? "Ethernet" : i_szAdapters;
            Controls.Add(title);
            int top = 40;
            string[] names = { "Connect timeout (ms)", "Send timeout (ms)", "Receive timeout (ms)", "Scan interval (ms)" };
            for (int i = 0; i < names.Length; i++)
            {
                Label lbl = new Label();
                lbl.SetBounds(12, top + 3, 150, 20);
                lbl.Text = names[i];
                numTimeout[i] = new NumericUpDown();
                numTimeout[i].Maximum = 60000;
                numTimeout[i].SetBounds(166, top, 120, 24);
                // If the array is null or shorter than four, the remaining boxes stay at 0, and
                // Apply skips them too.
                if (i_iTimeout != null && i < i_iTimeout.Length)
                    numTimeout[i].Value = Math.Max(0, Math.Min(60000, i_iTimeout[i]));
                Controls.Add(lbl);
                Controls.Add(numTimeout[i]);
                top += 30;
            }
            Label lblSuperPwd = new Label();
            lblSuperPwd.SetBounds(12, top + 3, 150, 20);
            lblSuperPwd.Text = "Super password";
            txtSuperPwd = new TextBox();
            txtSuperPwd.UseSystemPasswordChar = true;
            txtSuperPwd.SetBounds(166, top, 120, 24);
            // A null or empty array leaves the text box blank.
            if (i_szSuperPwd != null && i_szSuperPwd.Length > 0)
                txtSuperPwd.Text = i_szSuperPwd[0];
            Controls.Add(lblSuperPwd);
            Controls.Add(txtSuperPwd);
            top += 30;
            chkLocalPort = new CheckBox();
            chkLocalPort.SetBounds(12, top, 200, 24);
            chkLocalPort.Text = "Search from local port";
            chkLocalPort.Checked = userAssignedPort != null && userAssignedPort.enabled;
            numLocalPort = new NumericUpDown();
            numLocalPort.Maximum = 65535;
            numLocalPort.SetBounds(216, top, 90, 24);
            // Maximum is 65535, so a stored port outside 0–65535 would make this assignment throw.
            numLocalPort.Value = userAssignedPort != null ? userAssignedPort.port : 0;
            Controls.Add(chkLocalPort);
            Controls.Add(numLocalPort);
            top += 34;
            Button btnApply = new Button();
            btnApply.SetBounds(166, top, 100, 28);
            btnApply.Text = "Apply";
            btnApply.Click += new EventHandler(btnApply_Click);
            Controls.Add(btnApply);
            top += 40;
            rtbInfo = new RichTextBox();
            rtbInfo.ReadOnly = true;
            rtbInfo.SetBounds(12, top, 600, 120);
            rtbInfo.Text = "Network adapters: " + i_szAdapters;
            Controls.Add(rtbInfo);
            // The local port controls start hidden; only a later
            // ShowUserSpecifiedLocalPortRegistrySetting(true) shows them.
            ShowUserSpecifiedLocalPortRegistrySetting(false);
        }

        /// <summary>Text shown in the information box (a customer's support information).</summary>
        public string CustomRtbInfoText
        {
            get { return rtbInfo.Text; }
            set { rtbInfo.Text = value; }
        }

        /// <summary>Shows or hides the local port setting.</summary>
        public void ShowUserSpecifiedLocalPortRegistrySetting(bool show)
        {
            chkLocalPort.Visible = show;
            numLocalPort.Visible = show;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // The loop stops at the shorter of the box count and the array length. Because it
            // writes into the caller's array, anyone holding that array sees the new values.
            for (int i = 0; i < numTimeout.Length && m_iTimeout != null && i < m_iTimeout.Length; i++)
                m_iTimeout[i] = (int)numTimeout[i].Value;
            if (m_szSuperPwd != null && m_szSuperPwd.Length > 0)
                m_szSuperPwd[0] = txtSuperPwd.Text;
            // The local port is saved only while its controls are visible, so a hidden setting
            // leaves both the object and the registry as they were.
            if (m_userAssignedPort != null && chkLocalPort.Visible)
            {
                m_userAssignedPort.enabled = chkLocalPort.Checked;
                m_userAssignedPort.port = (int)numLocalPort.Value;
                // The same values go to the object and to the registry, so both hold the same
                // enabled flag and port.
                UserAssignedLocalPort.SetEnableUserSpecifiedLocalPortRegistrySetting(m_userAssignedPort.enabled);
                UserAssignedLocalPort.SetUserSpecifiedLocalPortValueRegistrySetting(m_userAssignedPort.port);
            }
        }
    }
}
