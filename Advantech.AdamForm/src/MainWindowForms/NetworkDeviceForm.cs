using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.IOUserCtl;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Page of an Ethernet device found by the search that has no page of its own (outside the
    /// local subnet, another product, reached by web page only): what the search learnt about it
    /// (address, MAC, name, firmware) and, when a UDP socket is given, its module name and
    /// firmware read from the device. A page made with its network settings (the pages the main
    /// window subscribes to NetworkSettingChanged) lets the user change the device's address mode,
    /// IP address, subnet mask and gateway through the search port, as the module's own network
    /// page does (its boxes take the keys that page's take, and it asks the module's password
    /// first); NetworkSettingChanged then tells the main window, with the device's MAC, to
    /// search again.
    /// </summary>
    public class NetworkDeviceForm : Form
    {
        public delegate void EventHandler_NetworkSettingChanged(byte[] byMac);
        public event EventHandler_NetworkSettingChanged NetworkSettingChanged;

        protected StatusStrip m_statusBarMain;
        protected TreeView m_tree;
        protected ArrayList m_adamList;
        protected AdamSocket adamUDP;
        protected int m_iIndex;
        protected int[] m_iTimeout;
        protected Label lblTitle;
        protected ListView listViewInfo;
        private NetworkSettingsGroup m_networkSettings;

        public NetworkDeviceForm()
        {
            BackColor = SystemColors.Control;
            ClientSize = new Size(640, 480);
            lblTitle = new Label();
            lblTitle.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            lblTitle.SetBounds(12, 8, 600, 30);
            listViewInfo = new ListView();
            listViewInfo.View = View.Details;
            listViewInfo.FullRowSelect = true;
            listViewInfo.GridLines = true;
            listViewInfo.Columns.Add("Item", 160);
            listViewInfo.Columns.Add("Value", 300);
            listViewInfo.SetBounds(12, 44, 480, 260);
            Controls.AddRange(new Control[] { lblTitle, listViewInfo });
        }

        /// <summary>Lets the user of this page change the device's network settings (before ReInitialize fills them).</summary>
        protected void AddNetworkSettings()
        {
            m_networkSettings = new NetworkSettingsGroup();
            m_networkSettings.SetBounds(12, 344, 480, 140);
            m_networkSettings.NetworkSettingChanged += new EventHandler_NetworkSettingChanged(OnNetworkSettingChanged);
            Controls.Add(m_networkSettings);
            ClientSize = new Size(640, 500);
        }

        public void SetTlsServer(ref TlsServer tlsServer)
        {
            if (m_networkSettings != null)
                m_networkSettings.SetTlsServer(ref tlsServer);
        }

        public void ReInitialize(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket i_adamUDP, int[] i_iTimeout)
        {
            adamUDP = i_adamUDP;
            ReInitialize(ref statusBarMain, ref tree, i_iIndex, ref adamList, i_iTimeout);
        }

        public void ReInitialize(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, int[] i_iTimeout)
        {
            m_statusBarMain = statusBarMain;
            m_tree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;
            m_iTimeout = i_iTimeout;
            ShowInformation();
        }

        /// <summary>Rows of what is known about the device, the search's answer first.</summary>
        protected void ShowInformation()
        {
            listViewInfo.Items.Clear();
            AdamInformation info = (m_adamList != null && m_iIndex >= 0 && m_iIndex < m_adamList.Count) ? m_adamList[m_iIndex] as AdamInformation : null;
            if (info != null)
            {
                AddRow("IP address", info.IP != null && info.IP.Length >= 4 ? string.Format("{0}.{1}.{2}.{3}", info.IP[0], info.IP[1], info.IP[2], info.IP[3]) : "");
                AddRow("MAC address", info.Mac != null ? BitConverter.ToString(info.Mac) : "");
                AddRow("Device name", Convert.ToString(info.DeviceName));
                AddRow("Firmware", VersionText(info.FwVer));
                AddRow("Type", info.Type.ToString());
                lblTitle.Text = Convert.ToString(info.DeviceName);
                if (m_networkSettings != null)
                    m_networkSettings.ShowSettings(m_adamList, m_iIndex, adamUDP, m_iTimeout);
            }
            string value;
            if (adamUDP != null && adamUDP.Configuration().GetModuleName(out value))
                AddRow("Module name", value);
            if (adamUDP != null && adamUDP.Configuration().GetFirmwareVer(out value))
                AddRow("Module firmware", value);
            if (m_statusBarMain != null && m_statusBarMain.Items.Count > 0)
                m_statusBarMain.Items[0].Text = lblTitle.Text + ":";
        }

        /// <summary>A version kept as bytes { major, minor } reads "major.minor"; anything else as its text.</summary>
        public static string VersionText(object version)
        {
            byte[] bytes = version as byte[];
            if (bytes != null)
                return bytes.Length >= 2 ? bytes[1].ToString("X") + "." + bytes[0].ToString("X2") : BitConverter.ToString(bytes);   // [minor, major], as the program reads FwVer[1]
            return Convert.ToString(version);
        }

        protected void AddRow(string item, string value)
        {
            listViewInfo.Items.Add(new ListViewItem(new string[] { item, value }));
        }

        /// <summary>Tells the main window the device's network settings changed.</summary>
        protected void OnNetworkSettingChanged(byte[] byMac)
        {
            if (NetworkSettingChanged != null)
                NetworkSettingChanged(byMac);
        }
    }

    /// <summary>
    /// A device's network settings (address mode, IP address, subnet mask, gateway) with their
    /// Apply, as the device pages have them: the boxes take the keys the module's network page's
    /// take, and Apply asks the module's password first. NetworkSettingChanged gives the device's
    /// MAC once the device took them.
    /// </summary>
    public class NetworkSettingsGroup : GroupBox
    {
        public event NetworkDeviceForm.EventHandler_NetworkSettingChanged NetworkSettingChanged;

        private ArrayList m_adamList;
        private int m_iIndex;
        private AdamSocket adamUDP;
        private TlsServer m_tlsServerRef;
        private int[] m_iTimeout;
        private RadioButton rdobtStatic, rdobtDhcp;
        private TextBox txtIPAddress, txtSubnetAddress, txtDefaultGateway;

        public NetworkSettingsGroup()
        {
            Text = "Network";
            rdobtStatic = new RadioButton();
            rdobtStatic.Text = "Static IP";
            rdobtStatic.SetBounds(10, 18, 100, 24);
            rdobtDhcp = new RadioButton();
            rdobtDhcp.Text = "DHCP";
            rdobtDhcp.SetBounds(124, 18, 100, 24);
            rdobtStatic.CheckedChanged += delegate { txtIPAddress.Enabled = txtSubnetAddress.Enabled = txtDefaultGateway.Enabled = rdobtStatic.Checked; };
            Controls.AddRange(new Control[] { rdobtStatic, rdobtDhcp });
            int top = 48;
            txtIPAddress = AddNetworkField("IP address", ref top);
            txtSubnetAddress = AddNetworkField("Subnet mask", ref top);
            txtDefaultGateway = AddNetworkField("Default gateway", ref top);
            rdobtStatic.Checked = true;
            Button btnApplyNetwork = new Button();
            btnApplyNetwork.Text = "Apply";
            btnApplyNetwork.SetBounds(370, 100, 100, 28);
            btnApplyNetwork.Click += new EventHandler(btnApplyNetwork_Click);
            Controls.Add(btnApplyNetwork);
        }

        private TextBox AddNetworkField(string label, ref int top)
        {
            Label lbl = new Label();
            lbl.SetBounds(10, top + 3, 110, 20);
            lbl.Text = label;
            TextBox box = new TextBox();
            box.SetBounds(124, top, 150, 24);
            box.KeyPress += new KeyPressEventHandler(FormAdamTCPLocal2.txtAddress_KeyPress);
            Controls.AddRange(new Control[] { lbl, box });
            top += 28;
            return box;
        }

        public void SetTlsServer(ref TlsServer tlsServer)
        {
            m_tlsServerRef = tlsServer;
        }

        /// <summary>Shows the settings the search found for adamList[i_iIndex]; i_adamUDP (null: none) is the page's socket of it.</summary>
        public void ShowSettings(ArrayList adamList, int i_iIndex, AdamSocket i_adamUDP, int[] i_iTimeout)
        {
            m_adamList = adamList;
            m_iIndex = i_iIndex;
            adamUDP = i_adamUDP;
            m_iTimeout = i_iTimeout;
            AdamInformation info = (AdamInformation)adamList[i_iIndex];
            // the module's mode codes: 0 static, 1 DHCP (2 AutoIP shows as static)
            rdobtDhcp.Checked = info.EthernetMode == 1;
            rdobtStatic.Checked = info.EthernetMode != 1;
            txtIPAddress.Text = new IPAddress(info.IP).ToString();
            txtSubnetAddress.Text = new IPAddress(info.Subnet).ToString();
            txtDefaultGateway.Text = new IPAddress(info.Gateway).ToString();
        }

        /// <summary>
        /// Checks the entries (in static mode), asks the module's password as its network page
        /// does, sends them with the device's MAC and password through the search port, saves
        /// them on the device, waits for it to restart and has the main window search again (through NetworkSettingChanged).
        /// </summary>
        private void btnApplyNetwork_Click(object sender, EventArgs e)
        {
            AdamInformation adamInfo = (AdamInformation)m_adamList[m_iIndex];
            AdamInformation adamInfo2 = new AdamInformation();
            adamInfo.CopyTo(ref adamInfo2);
            adamInfo2.EthernetMode = rdobtDhcp.Checked ? 1 : 0;
            if (rdobtStatic.Checked)
            {
                if (!UtClass.IsValidIP(txtIPAddress.Text, ref adamInfo2))
                {
                    MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (!UtClass.IsValidSubnet(txtSubnetAddress.Text, ref adamInfo2))
                {
                    MessageBox.Show("The subnet address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (!ClassBasicFcn.IsValidIPClassWithYesNoQuestion(txtIPAddress.Text, txtSubnetAddress.Text))
                    return;
                if (!UtClass.IsValidGateway(txtDefaultGateway.Text, ref adamInfo2))
                {
                    MessageBox.Show("The default gateway is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            if (adamUDP == null)
            {
                // a page given no socket of the module (a web page module, a coupler's tab) asks it at its address
                adamUDP = new AdamSocket();
                adamUDP.Connect(adamInfo.Type, new IPAddress(adamInfo.IP).ToString(), System.Net.Sockets.ProtocolType.Udp);
            }
            if (!UtPasswordUtility.VerifyPasswordRegardingToSecurityMode(ref m_tlsServerRef, ref adamUDP, adamInfo))
                return;
            int iTimeout = m_iTimeout != null ? m_iTimeout[2] : 1000;
            Cursor.Current = Cursors.WaitCursor;
            if (!UtClass.SetAdamInformationEx(AdamInfoType.Network, iTimeout, adamInfo2))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Change network failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            UtClass.SetAdamInformationEx(AdamInfoType.SaveConfig, iTimeout, adamInfo2);
            using (FormWait formWait = new FormWait(8000))
                formWait.ShowDialog();
            Cursor.Current = Cursors.Default;
            MessageBox.Show("Network settings updated!", "Information");
            byte[] newMac = new byte[6];
            Array.Copy(adamInfo.Mac, newMac, 6);
            if (NetworkSettingChanged != null)
                NetworkSettingChanged(newMac);
        }

    }

    public class FormAdamTCPOther : NetworkDeviceForm
    {
    }

    public class FormAdamTCPOther2 : NetworkDeviceForm
    {
        public FormAdamTCPOther2()
        {
            AddNetworkSettings();
        }
    }

    public class FormAdamTCPOther3 : NetworkDeviceForm
    {
        public FormAdamTCPOther3()
        {
            AddNetworkSettings();
        }
    }

    public class FormAdamTCPLocalSimple : NetworkDeviceForm
    {
        public FormAdamTCPLocalSimple()
        {
            AddNetworkSettings();
        }
    }
}
