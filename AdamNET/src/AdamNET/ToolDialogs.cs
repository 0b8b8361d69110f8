using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;

namespace AdamNET
{
    /// <summary>Small dialog frame: a grid of labelled fields and OK / Cancel at the bottom.</summary>
    public class SimpleDialog : Form
    {
        protected int m_iNextTop = 12;
        protected Button btnOK;
        protected Button btnCancel;

        public SimpleDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 120);
            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Click += delegate { if (Accept()) { DialogResult = DialogResult.OK; Close(); } };
            btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        protected T AddField<T>(string label, T control) where T : Control
        {
            Label lbl = new Label();
            lbl.SetBounds(12, m_iNextTop + 3, 120, 20);
            lbl.Text = label;
            control.SetBounds(136, m_iNextTop, 230, 24);
            Controls.Add(lbl);
            Controls.Add(control);
            m_iNextTop += 30;
            ClientSize = new Size(380, m_iNextTop + 48);
            btnOK.SetBounds(196, m_iNextTop + 10, 80, 28);
            btnCancel.SetBounds(286, m_iNextTop + 10, 80, 28);
            return control;
        }

        protected static ComboBox EnumCombo(Type enumType, object selected)
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (object value in Enum.GetValues(enumType))
                if (!combo.Items.Contains(value))
                    combo.Items.Add(value);
            combo.SelectedItem = selected;
            if (combo.SelectedIndex < 0 && combo.Items.Count > 0)
                combo.SelectedIndex = 0;
            return combo;
        }

        /// <summary>Checks and takes over the entries; false keeps the dialog open.</summary>
        protected virtual bool Accept()
        {
            return true;
        }
    }

    /// <summary>Name of a new favourite group, or the new name of one (szTitle, bAddGroup).</summary>
    public class FormNewGroup : SimpleDialog
    {
        private TextBox txtName;
        public string szTitle;
        public bool bAddGroup = false;

        public FormNewGroup(string i_szTitle) : this(i_szTitle, false)
        {
        }

        public FormNewGroup(string i_szTitle, bool i_bModify)
        {
            Text = i_bModify ? "Modify Group" : "New Group";
            szTitle = i_szTitle;
            txtName = AddField("Group name", new TextBox());
            txtName.Text = i_szTitle;
        }

        protected override bool Accept()
        {
            szTitle = txtName.Text.Trim();
            bAddGroup = szTitle.Length > 0;
            return true;
        }
    }

    /// <summary>Adds a COM port node (Tag = port number) under the serial, ADAM-4500/5510 and wireless roots.</summary>
    public class FormNewComNode : SimpleDialog
    {
        private readonly TreeView m_tree;
        private NumericUpDown numPort;

        public FormNewComNode(ref TreeView tree)
        {
            m_tree = tree;
            Text = "Add COM Port";
            numPort = AddField("COM port", new NumericUpDown());
            numPort.Minimum = 1;
            numPort.Maximum = 255;
        }

        protected override bool Accept()
        {
            int port = (int)numPort.Value;
            foreach (int root in new int[] { TreeIndex.Local, TreeIndex.Wireless, TreeIndex.Wsn })
            {
                foreach (TreeNode existing in m_tree.Nodes[root].Nodes)
                {
                    if (existing.Tag is int && (int)existing.Tag == port)
                    {
                        MessageBox.Show("COM" + port.ToString() + " is already in the list.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
            }
            foreach (int root in new int[] { TreeIndex.Local, TreeIndex.Wireless, TreeIndex.Wsn })
            {
                TreeNode node = new TreeNode("COM" + port.ToString(), Advantech.AdamForm.Image.Serial, Advantech.AdamForm.Image.Serial_selected);
                node.Tag = port;
                m_tree.Nodes[root].Nodes.Add(node);
            }
            return true;
        }
    }

    /// <summary>A device entered by hand into a favourite group, or the settings of one (ref row).</summary>
    public class FormNewDeviceAdam : SimpleDialog
    {
        public bool bAddDevice = false;
        public AdamType m_AdamType;
        public string m_Title = "";
        public string m_ModuleType = "";
        public string m_IP = "";
        public string m_Password = "";
        public string m_Protocol = "ADVANTECH";
        public int m_Timeout0 = 2000, m_Timeout1 = 2000, m_Timeout2 = 2000, m_Timeout3 = 1000;
        public int m_ComPort = 1, m_Address = 1, m_AccountType = 0;
        public Baudrate m_Baudrate = Baudrate.Baud_9600;
        public Parity m_Parity = Parity.Parity_None;
        public Databits m_Databits = Databits.Bits_8;
        public Stopbits m_Stopbits = Stopbits.OneBit;

        private ComboBox cbxType, cbxModule, cbxProtocol, cbxBaud, cbxParity, cbxData, cbxStop;
        private TextBox txtTitle, txtIP, txtPassword;
        private NumericUpDown numCom, numAddr, numTimeout, numScan;

        public FormNewDeviceAdam()
        {
            Text = "New Device";
            Build();
        }

        public FormNewDeviceAdam(ref DataRow row)
        {
            Text = "Modify Device";
            Enum.TryParse(row["AdamType"].ToString(), out m_AdamType);
            m_Title = row["Title"].ToString();
            m_ModuleType = row["ModuleType"].ToString();
            m_IP = row["IP"].ToString();
            m_Password = row["Password"].ToString();
            m_Protocol = row["Protocol"].ToString();
            int.TryParse(row["Timeout0"].ToString(), out m_Timeout0);
            int.TryParse(row["Timeout1"].ToString(), out m_Timeout1);
            int.TryParse(row["Timeout2"].ToString(), out m_Timeout2);
            int.TryParse(row["Timeout3"].ToString(), out m_Timeout3);
            int.TryParse(row["ComPort"].ToString(), out m_ComPort);
            int.TryParse(row["Address"].ToString(), out m_Address);
            Enum.TryParse(row["Baudrate"].ToString(), out m_Baudrate);
            Enum.TryParse(row["Parity"].ToString(), out m_Parity);
            Enum.TryParse(row["Databits"].ToString(), out m_Databits);
            Enum.TryParse(row["Stopbits"].ToString(), out m_Stopbits);
            Build();
        }

        private void Build()
        {
            cbxType = AddField("Device type", EnumCombo(typeof(AdamType), m_AdamType));
            cbxType.Items.Remove(AdamType.None);
            if (cbxType.SelectedIndex < 0)
                cbxType.SelectedIndex = 0;
            txtTitle = AddField("Title", new TextBox());
            txtTitle.Text = m_Title;
            cbxModule = AddField("Module", new ComboBox());
            cbxType.SelectedIndexChanged += delegate { ShowModuleNames(); };
            ShowModuleNames();
            cbxModule.SelectedItem = m_ModuleType;
            if (cbxModule.DropDownStyle == ComboBoxStyle.DropDown)
                cbxModule.Text = m_ModuleType;
            txtIP = AddField("IP address", new TextBox());
            txtIP.Text = m_IP;
            txtPassword = AddField("Password", new TextBox());
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Text = m_Password;
            cbxProtocol = AddField("Protocol", new ComboBox());
            cbxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxProtocol.Items.AddRange(new object[] { "ADVANTECH", "ADVANTECH-CS", "MODBUS" });
            cbxProtocol.SelectedItem = m_Protocol;
            if (cbxProtocol.SelectedIndex < 0)
                cbxProtocol.SelectedIndex = 0;
            numCom = AddField("COM port", new NumericUpDown());
            numCom.Maximum = 255;
            numCom.Value = Math.Max(0, Math.Min(255, m_ComPort));
            numAddr = AddField("Address", new NumericUpDown());
            numAddr.Maximum = 255;
            numAddr.Value = Math.Max(0, Math.Min(255, m_Address));
            cbxBaud = AddField("Baud rate", EnumCombo(typeof(Baudrate), m_Baudrate));
            cbxParity = AddField("Parity", EnumCombo(typeof(Parity), m_Parity));
            cbxData = AddField("Data bits", EnumCombo(typeof(Databits), m_Databits));
            cbxStop = AddField("Stop bits", EnumCombo(typeof(Stopbits), m_Stopbits));
            numTimeout = AddField("Timeout (ms)", new NumericUpDown());
            numTimeout.Maximum = 60000;
            numTimeout.Value = Math.Max(0, Math.Min(60000, m_Timeout0));
            numScan = AddField("Scan interval (ms)", new NumericUpDown());
            numScan.Maximum = 60000;
            numScan.Value = Math.Max(0, Math.Min(60000, m_Timeout3));
        }

        protected override bool Accept()
        {
            if (txtTitle.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a title.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            m_AdamType = (AdamType)cbxType.SelectedItem;
            m_Title = txtTitle.Text.Trim();
            m_ModuleType = cbxModule.Text.Trim();
            m_IP = txtIP.Text.Trim();
            m_Password = txtPassword.Text;
            m_Protocol = cbxProtocol.Text;
            m_ComPort = (int)numCom.Value;
            m_Address = (int)numAddr.Value;
            m_Baudrate = (Baudrate)cbxBaud.SelectedItem;
            m_Parity = (Parity)cbxParity.SelectedItem;
            m_Databits = (Databits)cbxData.SelectedItem;
            m_Stopbits = (Stopbits)cbxStop.SelectedItem;
            m_Timeout0 = m_Timeout1 = m_Timeout2 = (int)numTimeout.Value;
            m_Timeout3 = (int)numScan.Value;
            bAddDevice = true;
            return true;
        }

        /// <summary>
        /// The module names the main window reads for the chosen type (a 4000's or a 500's model, as
        /// Add Devices to Group writes them, "ADAM-4050", "ADAM-4017+"), one of them to choose; free
        /// text for a type whose name it does not read.
        /// </summary>
        private void ShowModuleNames()
        {
            cbxModule.Items.Clear();
            if ((AdamType)cbxType.SelectedItem == AdamType.Adam4000)
                AddModuleNames(typeof(Adam4000Type), name => FormMain.Get4000ModuleType_Group(name));
            else if ((AdamType)cbxType.SelectedItem == AdamType.Adam500)
                AddModuleNames(typeof(Adam500Type), name => FormMain.Get500ModuleType_Group(name));
            cbxModule.DropDownStyle = cbxModule.Items.Count > 0 ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            if (cbxModule.Items.Count > 0)
                cbxModule.SelectedIndex = 0;
        }

        private void AddModuleNames(Type models, Func<string, object> read)
        {
            foreach (string model in Enum.GetNames(models))
            {
                int digit = model.IndexOfAny("0123456789".ToCharArray());
                object value = Enum.Parse(models, model);
                if (digit < 0 || Convert.ToInt32(value) == 0)     // 0: a name the reader does not know
                    continue;
                string name = "ADAM-" + model.Substring(digit);
                if (name.EndsWith("P") && read(name.TrimEnd('P') + "+").Equals(value))
                    name = name.TrimEnd('P') + "+";
                if (read(name).Equals(value) && !cbxModule.Items.Contains(name))
                    cbxModule.Items.Add(name);
            }
        }
    }

    /// <summary>Searches the selected COM port for modules at each address.</summary>
    public class FormCOMSearch : SerialSearchForm
    {
        public FormCOMSearch(ref TreeView tree, ref AdamCom adamCom)
            : base(tree, adamCom, "Search Device", 0, 255)
        {
        }
    }

    /// <summary>
    /// Time server (SNTP, UDP 123) on the network adapter chosen in the tree, running while the
    /// dialog is open: each time request is answered with this computer's clock, and listed
    /// with who asked and the time given.
    /// </summary>
    public class FormNtpServer : SimpleDialog
    {
        private const int NtpPort = 123;
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly string m_szAdapter;
        private UdpClient m_server;
        private Label lblStatus;
        private ListBox lstRequests;

        public FormNtpServer(string i_szAdapter)
        {
            Text = "NTP Server";
            m_szAdapter = i_szAdapter;
            lblStatus = AddField("Network Interface", new Label());
            lblStatus.Text = i_szAdapter;
            lstRequests = new ListBox();
            lstRequests.SetBounds(12, m_iNextTop, 354, 160);
            Controls.Add(lstRequests);
            ClientSize = new Size(380, m_iNextTop + 214);
            btnOK.SetBounds(286, m_iNextTop + 172, 80, 28);
            btnOK.Text = "Close";
            btnCancel.Visible = false;
            CancelButton = btnOK;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IPAddress address;
            if (!IPAddress.TryParse(m_szAdapter, out address))
            {
                lblStatus.Text = m_szAdapter + " has no address to serve on";
                return;
            }
            try
            {
                m_server = new UdpClient(new IPEndPoint(address, NtpPort));
            }
            catch (SocketException ex)
            {
                lblStatus.Text = "UDP " + NtpPort + " on " + m_szAdapter + ": " + ex.Message;
                return;
            }
            lblStatus.Text = "Serving on " + m_szAdapter + ":" + NtpPort;
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (m_server != null)
                m_server.Close();
            base.OnFormClosed(e);
        }

        /// <summary>Answers each client request (mode 3) until the dialog closes the socket.</summary>
        private void Serve()
        {
            IPEndPoint from = null;
            while (true)
            {
                byte[] request;
                try
                {
                    request = m_server.Receive(ref from);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    if (m_server.Client == null)
                        return;
                    continue;
                }
                DateTime received = DateTime.UtcNow;
                if (request.Length < 48 || (request[0] & 7) != 3)
                    continue;
                byte[] reply = new byte[48];
                reply[0] = (byte)((request[0] & 0x38) | 4);     // no leap warning, the client's version, mode 4 (server)
                reply[1] = 1;                                   // stratum 1: this computer's own clock
                reply[2] = request[2];                          // poll interval as asked
                reply[3] = 0xEC;                                // precision 2^-20 s
                Encoding.ASCII.GetBytes("LOCL", 0, 4, reply, 12);
                PutTimestamp(reply, 16, received);              // reference
                Array.Copy(request, 40, reply, 24, 8);          // originate: the client's transmit time
                PutTimestamp(reply, 32, received);              // receive
                DateTime sent = DateTime.UtcNow;
                PutTimestamp(reply, 40, sent);                  // transmit
                try
                {
                    m_server.Send(reply, reply.Length, from);
                }
                catch (SocketException)
                {
                    continue;
                }
                string line = from + " asked, given " + sent.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff");
                BeginInvoke((MethodInvoker)delegate { lstRequests.Items.Add(line); });
            }
        }

        /// <summary>An NTP timestamp: seconds since 1900 and their fraction, 32 bits each, big-endian.</summary>
        private static void PutTimestamp(byte[] packet, int offset, DateTime utc)
        {
            ulong ticks = (ulong)(utc - NtpEpoch).Ticks;
            ulong seconds = ticks / TimeSpan.TicksPerSecond;
            ulong fraction = (ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond;
            ulong value = seconds << 32 | fraction;
            for (int i = 0; i < 8; i++)
                packet[offset + i] = (byte)(value >> (56 - 8 * i));
        }
    }

    /// <summary>About the utility: name, version and the system it runs on.</summary>
    public class FormHelpAdvantech : SimpleDialog
    {
        public FormHelpAdvantech()
        {
            Text = "About";
            UtClass utility = new UtClass();
            Label lbl = AddField("Utility", new Label());
            lbl.Text = utility.GetHelpTitle();
            Label ver = AddField("Version", new Label());
            ver.Text = utility.Version;
            Label os = AddField("System", new Label());
            os.Text = Environment.OSVersion.ToString();
            btnCancel.Visible = false;
        }
    }

    /// <summary>Logs in to a device in secure mode with a user name and password.</summary>
    public class FormLoginInSecureMode : SimpleDialog
    {
        private readonly AdamRestfulClient m_client;
        private TextBox txtUser, txtPassword;
        public bool NeedToReLoginAgain = false;

        public FormLoginInSecureMode(AdamRestfulClient client, int[] i_iTimeout)
        {
            m_client = client;
            Text = "Login";
            txtUser = AddField("User name", new TextBox());
            txtPassword = AddField("Password", new TextBox());
            txtPassword.UseSystemPasswordChar = true;
        }

        protected override bool Accept()
        {
            string seed;
            // 0 is the code of a good first login; a failed seed request leaves "unknown code".
            int status = (int)AuthStatus.AUTH_UNKNOWN_CODE;
            // Login is true when the device answered; only IsLogin says the account was accepted.
            if (m_client.UserAccount.GetLoginSeedData(out seed) && m_client.UserAccount.Login(seed, txtUser.Text.Trim(), txtPassword.Text, out status)
                && m_client.IsLogin)
                return true;
            NeedToReLoginAgain = MessageBox.Show("Login failed (" + status.ToString() + "). Try another user name or password?", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
            if (!NeedToReLoginAgain)
                DialogResult = DialogResult.Cancel;
            return NeedToReLoginAgain;
        }
    }
}
