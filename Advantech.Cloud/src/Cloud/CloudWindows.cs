/*
 * Keeps the broker used for finding cloud devices in the registry and lets the user edit it. It
 * then searches that broker for devices that publish a status topic, lists them in the tree and
 * appends each one to the shared cloud list. It reads and writes one device's settings over UDP
 * port 1025, and sends a configuration file to the checked devices, either through the hub library
 * or from a local HTTP listener the devices are told to fetch from. CloudMqttSettings.Load
 * supplies the MqttClientConfig every search and file send connects with. Each MqttDeviceInfo that
 * ParseStatus builds is stored in the cloud list, and a tree node's Tag holds its index there.
 * FormCloudGroupConfig is a passive view: a CloudGroupConfigPst must be built on it before
 * ShowDialog to wire its buttons, and disposing the presenter stops the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud.CommonConfigForm.TabFirmware;
using Advantech.EdgeHub.Library;
using Advantech.IOUserCtl;
using Mqtt_managedClient;
using Newtonsoft.Json.Linq;

namespace Advantech.Cloud
{
    /// <summary>The user's MQTT broker for cloud devices, kept in the utility's registry key.</summary>
    public static class CloudMqttSettings
    {
        /// <summary>
        /// All four stored values live under this one key: Save writes them and Read reads them
        /// back by item name.
        /// </summary>
        public const string RegistryKey = "SOFTWARE\\Advantech\\Adam.NET Utility\\Cloud";

        /// <summary>
        /// Builds a fresh config on every call. Only host, user name, password and protocol come
        /// from the registry; the remaining fields are fixed here.
        /// </summary>
        public static MqttClientConfig Load()
        {
            MqttClientConfig config = new MqttClientConfig();
            config.Host = Read("Host", "");
            config.UserName = Read("UserName", "");
            config.Password = Read("Password", "");
            int protocol;
            // The protocol is stored as text. "1" gives 1 (TLS in the page's combo order), while a
            // missing or non-numeric value such as "abc" gives 0 (TCP).
            config.Protocol = int.TryParse(Read("Protocol", "0"), out protocol) ? protocol : 0;
            // The client id depends only on the machine name, so a machine named LAB01 always
            // connects as "AdamNET-LAB01".
            config.ClientId = "AdamNET-" + Environment.MachineName;
            config.ClientName = config.ClientId;
            config.KeepAlive = 60;
            config.ConnTimeout = 10000;   // ms, as the EdgeHub configuration (EdgeHubHelpFunc) gives it
            config.CleanSession = true;
            return config;
        }

        public static bool Save(MqttClientConfig config)
        {
            // The && chain stops at the first failed write and returns false, so values written
            // before that failure stay changed. Null strings are stored as empty.
            return ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "Host", config.Host ?? "")
                && ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "UserName", config.UserName ?? "")
                && ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "Password", config.Password ?? "")
                && ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "Protocol", config.Protocol.ToString());
        }

        /// <summary>
        /// Returns the stored value, even when it is empty, if the registry read reports success;
        /// otherwise it returns the given fallback.
        /// </summary>
        private static string Read(string item, string fallback)
        {
            string value = string.Empty;
            return ClassBasicFcn.GetRegistryKeyContext(RegistryKey, item, ref value) ? value : fallback;
        }
    }

    /// <summary>Page of the User Cloud root: the broker the cloud devices are searched on.</summary>
    public class FormCloudMqttSetting : Form
    {
        private TextBox txtHost, txtUser, txtPassword;
        private ComboBox cbxProtocol;

        public FormCloudMqttSetting()
        {
            BackColor = SystemColors.Control;
            // Pre-fills the fields from what is stored, so opening the page shows the current
            // broker.
            MqttClientConfig config = CloudMqttSettings.Load();
            // top is the running vertical position. Each AddField call moves it down 30, so the
            // four rows sit at 12, 42, 72 and 102, and the button at 138.
            int top = 12;
            txtHost = AddField("Broker (host:port)", new TextBox(), ref top);
            txtHost.Text = config.Host;
            cbxProtocol = AddField("Connection", new ComboBox(), ref top);
            cbxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxProtocol.Items.AddRange(new object[] { "TCP", "TLS (user name and password)" });
            // Any stored protocol other than 1, including an out-of-range value such as 2, shows
            // as TCP.
            cbxProtocol.SelectedIndex = config.Protocol == 1 ? 1 : 0;
            txtUser = AddField("User name", new TextBox(), ref top);
            txtUser.Text = config.UserName;
            txtPassword = AddField("Password", new TextBox(), ref top);
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Text = config.Password;
            Button btnApply = new Button();
            btnApply.SetBounds(156, top + 6, 100, 28);
            btnApply.Text = "Apply";
            btnApply.Click += new EventHandler(btnApply_Click);
            Controls.Add(btnApply);
        }

        /// <summary>
        /// Puts the label in the left column and the control at x 156 on the same row, then
        /// advances top. The control is returned with its own type, so callers can set its
        /// properties without a cast.
        /// </summary>
        private T AddField<T>(string label, T control, ref int top) where T : Control
        {
            Label lbl = new Label();
            lbl.SetBounds(12, top + 3, 140, 20);
            lbl.Text = label;
            control.SetBounds(156, top, 260, 24);
            Controls.Add(lbl);
            Controls.Add(control);
            top += 30;
            return control;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // the host as the module's MQTT page takes it: a host name or address, before any ':'
            if (Uri.CheckHostName(txtHost.Text.Trim().Split(':')[0]) == UriHostNameType.Unknown)
            {
                // Reached when the text before the first ':' is not a host name or address, for
                // example an empty box or "my host"; nothing is saved then.
                MessageBox.Show("The Host is not valid.");
                return;
            }
            // Loaded again so that the fixed fields are rebuilt; only the four editable values
            // reach the registry anyway.
            MqttClientConfig config = CloudMqttSettings.Load();
            config.Host = txtHost.Text.Trim();
            // The combo's index is the stored protocol number: 0 for TCP, 1 for TLS.
            config.Protocol = cbxProtocol.SelectedIndex;
            config.UserName = txtUser.Text.Trim();
            // Unlike the user name, the password is not trimmed, so leading or trailing spaces are
            // kept.
            config.Password = txtPassword.Text;
            if (!CloudMqttSettings.Save(config))
                MessageBox.Show("Saving the broker setting failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Searches the broker for cloud devices: every device publishes its state on
    /// "Advantech/(MAC)/Device_Status"; those seen within the timeout are listed under the User
    /// Cloud root and kept in the cloud list (node Tag = index in the list).
    /// </summary>
    public class FormCloudSearch : Form
    {
        /// <summary>
        /// The '+' single-level wildcard matches any one MAC segment; ParseStatus applies the same
        /// three-part shape to each arriving topic.
        /// </summary>
        public const string StatusTopic = "Advantech/+/Device_Status";

        private readonly TreeView m_tree;
        private readonly ArrayList m_cloudList;
        private readonly int m_iTimeout;
        private readonly Label lblState;
        public TreeNode MacNode = null;

        public FormCloudSearch(ref TreeView tree, ref ArrayList cloudList, int i_iTimeout)
        {
            m_tree = tree;
            m_cloudList = cloudList;
            // The search waits at least one second; a timeout of 300 ms becomes 1000.
            m_iTimeout = Math.Max(i_iTimeout, 1000);
            Text = "Search Cloud Devices";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 80);
            lblState = new Label();
            lblState.Dock = DockStyle.Fill;
            lblState.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblState);
        }

        /// <summary>The device of one status message: MAC from the topic, name and state from the JSON payload when it has them.</summary>
        public static MqttDeviceInfo ParseStatus(string topic, string payload, MqttClientConfig config)
        {
            // Only a topic of exactly three segments, whose first and last match StatusTopic's
            // fixed parts and whose middle is not empty, is a device; anything else gives null and
            // is dropped by the caller.
            string[] parts = topic.Split('/');
            if (parts.Length != 3 || parts[0] != "Advantech" || parts[2] != "Device_Status" || parts[1].Length == 0)
                return null;
            // These defaults remain for a payload that is not JSON. The MAC also serves as the
            // user-defined name.
            MqttDeviceInfo info = new MqttDeviceInfo();
            info.MacId = parts[1];
            info.DeviceName = "ADAM";
            info.UserDefinedName = parts[1];
            info.MqttClientConf = config;
            try
            {
                // A missing "name" keeps the default module name, and a missing "ipaddr" leaves
                // the address null. If parsing fails part way, the fields set before the failure
                // are kept.
                JObject json = JObject.Parse(payload);
                info.DeviceName = (string)json["name"] ?? info.DeviceName;
                info.IpAddress = (string)json["ipaddr"];
                string status = (string)json["status"];
                JObject profile = json["profile"] as JObject;
                if (profile != null)
                    info.Profile = profile.ToObject<JsonProfile>();
                // A device counts as connected unless its status contains "disconnect" in any
                // case: "Disconnected" gives false, "connected" gives true, and no status at all
                // gives true.
                info.Connected = status == null || status.IndexOf("disconnect", StringComparison.OrdinalIgnoreCase) < 0;
            }
            catch (Exception)
            {
                // A payload that is not JSON gets the same "disconnect" test on its raw text.
                info.Connected = payload.IndexOf("disconnect", StringComparison.OrdinalIgnoreCase) < 0;
            }
            return info;
        }

        /// <summary>
        /// The whole search runs on the UI thread once the dialog is visible; DoEvents in the wait
        /// loop keeps the window painting.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            MqttClientConfig config = CloudMqttSettings.Load();
            // With no broker stored, the dialog closes without touching the tree, so the previous
            // list stays.
            if (string.IsNullOrEmpty(config.Host))
            {
                Close();
                return;
            }
            lblState.Text = "Searching " + config.Host + " ...";
            // Paints the status text now, because the loop below blocks the thread.
            Refresh();
            // Keyed by MAC, so repeated messages from one device replace each other and the last
            // one wins. The lock guards the map shared by the callback and the listing below.
            Dictionary<string, MqttDeviceInfo> found = new Dictionary<string, MqttDeviceInfo>();
            AdamMqttClient client = new AdamMqttClient(config);
            client.OnSubscribedTopicArrived += (topic, payload, retain) =>
            {
                // Only the segment's own bytes, from its offset for its count, are decoded.
                MqttDeviceInfo info = ParseStatus(topic, Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count), config);
                if (info != null)
                    lock (found) { found[info.MacId] = info; }
            };
            // If connecting or subscribing fails there is no wait, found stays empty, and the root
            // below is still cleared, which empties the list.
            if (client.Connect() && client.SubscribeTopic(new List<string> { StatusTopic }))
            {
                // The loop waits out the full timeout however many devices have already answered.
                DateTime end = DateTime.Now.AddMilliseconds(m_iTimeout);
                while (DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            // Disconnecting before the listing stops new messages from changing found while it is
            // read.
            client.Disconnect();
            // The sixth root node of the tree is taken as the User Cloud root, so the tree must
            // have at least six roots.
            TreeNode root = m_tree.Nodes[5];
            // Only the tree is cleared. Earlier entries stay in m_cloudList and new ones are
            // appended after them, so every Tag stays a valid index into the whole list.
            root.Nodes.Clear();
            lock (found)
            {
                foreach (MqttDeviceInfo info in found.Values)
                {
                    TreeNode node = new TreeNode(info.DeviceName + "(" + info.MacId + ")", 53, 53);
                    // ArrayList.Add returns the new entry's index: with 4 entries already in the
                    // list, the first device found gets Tag 4.
                    node.Tag = m_cloudList.Add(info);
                    root.Nodes.Add(node);
                }
            }
            root.Expand();
            Close();
        }
    }

    /// <summary>
    /// Settings page of one cloud device (User Cloud or EdgeHub): a tab for each group of options its
    /// capability header names (bit 0 Cloud, 1 Device, 2 MQTT, 3 OPC UA, 4 REST), read from the
    /// module at its address and written back to it (ASCII commands on UDP 1025, as the EdgeHub bind
    /// dialogs do). Applying the cloud service or the MQTT settings turns the chosen service on last,
    /// so the module connects with them; then the EdgeHub device list is read again and the device
    /// selected again (the user cloud is searched again). An EdgeHub session found expired logs out.
    /// </summary>
    public class FormCloudDeviceSetting : Form
    {
        /// <summary>
        /// These events are raised only by RefreshDeviceList; the owner attaches the handlers that
        /// refresh or reselect in its tree or log out.
        /// </summary>
        public delegate void EventHandler_CloudNetworkSettingChanged();
        public delegate void EventHandler_EdgeHubRefreshDeviceList(string org, bool expendTree);
        public delegate void EventHandler_EdgeHubSelectDeviceNode(string MacId);
        public delegate void EventHandler_SwithToLogoutState();
        public event EventHandler_CloudNetworkSettingChanged CloudNetworkSettingChanged;
        public event EventHandler_EdgeHubRefreshDeviceList EdgeHubRefreshDeviceList;
        public event EventHandler_EdgeHubSelectDeviceNode EdgeHubSelectDeviceNode;
        public event EventHandler_SwithToLogoutState SwithToLogoutState;

        /// <summary>
        /// These names serve both as combo items and as the keys Enable dispatches on.
        /// </summary>
        private const string ServiceDisabled = "Disabled", ServiceAdamMqtt = "ADAM MQTT", ServiceEdgeHub = "EdgeHub", ServiceAzure = "Azure";
        /// <summary>
        /// A group's index here is its capability bit, and the text is both the tab's Name and its
        /// caption, which Apply and the ContainsKey checks rely on.
        /// </summary>
        private static readonly string[] s_groups = { "Cloud", "Device", "MQTT", "OPC UA", "REST" };

        private readonly MqttDeviceInfo m_deviceInfo;
        private readonly IEdgeHubLib m_edgeHubLib;
        private readonly bool m_bEdgeHub;
        /// <summary>
        /// Opened in the constructor and disconnected in Dispose.
        /// </summary>
        private readonly AdamSocket m_adamUDP = new AdamSocket();
        /// <summary>
        /// Stays null when the module does not answer. Every use of it sits after the early return
        /// or behind an enabled Apply button.
        /// </summary>
        private readonly AdamMqttConfig m_mqttConfig;
        private readonly TabControl tabControlSetting = new TabControl();
        private readonly ComboBox cboService = new ComboBox();
        private readonly TextBox txtBroker = new TextBox(), txtUserName = new TextBox(), txtPassword = new TextBox();
        private readonly NumericUpDown numKeepAlive = new NumericUpDown(), numInterval = new NumericUpDown(), numWebPort = new NumericUpDown();
        private readonly CheckBox chkWebServer = new CheckBox();

        public FormCloudDeviceSetting(MqttDeviceInfo deviceInfo, uint i_uiCapability, bool i_bEdgeHub, IEdgeHubLib edgeHubLib)
        {
            m_deviceInfo = deviceInfo;
            m_edgeHubLib = edgeHubLib;
            m_bEdgeHub = i_bEdgeHub;
            BackColor = SystemColors.Control;
            tabControlSetting.SetBounds(12, 12, 520, 230);
            // For example, a capability of 0x15 has bits 0, 2 and 4 set, which gives the Cloud,
            // MQTT and REST tabs. A capability of 0 gives no tabs.
            for (int i = 0; i < s_groups.Length; i++)
                if ((i_uiCapability & (1u << i)) != 0)
                    tabControlSetting.TabPages.Add(s_groups[i], s_groups[i]);
            Button btnApply = new Button();
            btnApply.SetBounds(12, 250, 100, 28);
            btnApply.Text = "Apply";
            btnApply.Click += delegate { Apply(); };
            Button btnRefresh = new Button();
            btnRefresh.SetBounds(124, 250, 140, 28);
            btnRefresh.Text = "Search again";
            btnRefresh.Click += delegate { RefreshDeviceList(); };
            Label lblStatus = new Label();
            lblStatus.SetBounds(12, 286, 520, 20);
            Controls.AddRange(new Control[] { tabControlSetting, btnApply, btnRefresh, lblStatus });

            // One second for each timeout, so a silent module costs about a second per command.
            m_adamUDP.SetTimeout(1000, 1000, 1000);
            string fw = string.Empty;
            // The module counts as answering only when the UDP connect and the firmware query both
            // succeed; otherwise fw stays empty.
            bool answers = m_adamUDP.Connect(deviceInfo.IpAddress, System.Net.Sockets.ProtocolType.Udp, 1025) && m_adamUDP.Configuration().GetFirmwareVer(out fw);
            if (answers)
                m_mqttConfig = new AdamMqttConfig(m_adamUDP);
            else
                lblStatus.Text = "The module does not answer at " + deviceInfo.IpAddress + ": its settings cannot be read.";
            // Apply writes the Cloud, MQTT and REST tabs; the Device and OPC UA tabs only show
            EventHandler applicable = delegate
            {
                // With no tabs, SelectedTab is null and Apply stays disabled. The tab check
                // matches the tab Name, which is the group text.
                btnApply.Enabled = answers && tabControlSetting.SelectedTab != null && Array.IndexOf(new string[] { "Cloud", "MQTT", "REST" }, tabControlSetting.SelectedTab.Name) >= 0;
            };
            tabControlSetting.SelectedIndexChanged += applicable;
            // Run once by hand, because no SelectedIndexChanged fires for the tab that is first
            // shown.
            applicable(this, EventArgs.Empty);
            // The Device tab is built even when the module does not answer, from what the search
            // found and the profile.
            if (tabControlSetting.TabPages.ContainsKey("Device"))
                ShowDevice(tabControlSetting.TabPages["Device"], fw);
            // The other tabs stay empty for a silent module.
            if (!answers)
                return;
            bool enabled;
            cboService.DropDownStyle = ComboBoxStyle.DropDownList;
            cboService.Items.Add(ServiceDisabled);
            // Disabled stays selected unless a service reports itself on. If several are on, the
            // last one added wins, in the order ADAM MQTT, hub, Azure.
            cboService.SelectedIndex = 0;
            // A service is added to the combo only when the module answers its query, so
            // ApplyService later switches only services this module reports.
            if (m_mqttConfig.GetAdamMqttEnable(0, out enabled))
                Service(ServiceAdamMqtt, enabled);
            if (m_mqttConfig.GetWisePaaSPmbEnable(0, out enabled))
                Service(ServiceEdgeHub, enabled);
            if (m_mqttConfig.GetAzureHubEnable(0, out enabled))
                Service(ServiceAzure, enabled);
            if (tabControlSetting.TabPages.ContainsKey("Cloud"))
                Row(tabControlSetting.TabPages["Cloud"], 0, "Cloud service", cboService);
            if (tabControlSetting.TabPages.ContainsKey("MQTT"))
                ShowMqtt(tabControlSetting.TabPages["MQTT"]);
            if (tabControlSetting.TabPages.ContainsKey("OPC UA"))
                ShowOpcUa(tabControlSetting.TabPages["OPC UA"]);
            if (tabControlSetting.TabPages.ContainsKey("REST"))
            {
                int port;
                chkWebServer.Text = "Enabled";
                // The box is checked only when the read succeeds and reports the server on.
                chkWebServer.Checked = m_adamUDP.Configuration().GetWebServerEnable(out enabled) && enabled;
                // Maximum is raised before Value is set, because the default Maximum of 100 would
                // reject a port such as 502 with an exception.
                numWebPort.Maximum = 65535;
                // A failed port read shows 80.
                numWebPort.Value = m_adamUDP.Configuration().GetWebServerPort(out port) ? port : 80;
                Row(tabControlSetting.TabPages["REST"], 0, "Web server (REST)", chkWebServer);
                Row(tabControlSetting.TabPages["REST"], 1, "Port", numWebPort);
            }
        }

        private void Service(string name, bool enabled)
        {
            cboService.Items.Add(name);
            if (enabled)
                cboService.SelectedItem = name;
        }

        /// <summary>
        /// Row n puts its label at y 18+30n and its field at 15+30n: row 2 gives 78 and 75. The
        /// field goes at x 170 with width 300.
        /// </summary>
        private static void Row(TabPage page, int row, string label, Control field)
        {
            Label lbl = new Label();
            lbl.SetBounds(12, 18 + 30 * row, 150, 20);
            lbl.Text = label;
            field.SetBounds(170, 15 + 30 * row, 300, 24);
            page.Controls.AddRange(new Control[] { field, lbl });
        }

        /// <summary>What the cloud lists of the device, with the firmware the module reports.</summary>
        private void ShowDevice(TabPage page, string fw)
        {
            ListView list = new ListView();
            list.View = View.Details;
            list.GridLines = true;
            list.Columns.Add("Item", 160);
            list.Columns.Add("Value", 320);
            list.Dock = DockStyle.Fill;
            JsonProfile profile = m_deviceInfo.Profile;
            // The firmware the module reports wins. The profile's FwVer is shown only when that
            // report is empty and a profile exists, and the channel row stays blank without a
            // profile.
            string[][] rows =
            {
                new string[] { "Name", m_deviceInfo.UserDefinedName }, new string[] { "Module", m_deviceInfo.DeviceName },
                new string[] { "MAC", m_deviceInfo.MacId }, new string[] { "IP address", m_deviceInfo.IpAddress },
                new string[] { "Firmware", !string.IsNullOrEmpty(fw) || profile == null ? fw : profile.FwVer },
                new string[] { "State", m_deviceInfo.Connected ? "Connected" : "Disconnected" },
                new string[] { "Broker", m_deviceInfo.MqttClientConf != null ? m_deviceInfo.MqttClientConf.Host : "" },
                new string[] { "Through", m_bEdgeHub ? "EdgeHub" : "User cloud" },
                new string[] { "Channels", profile == null ? "" : string.Format("DI {0}, DO {1}, AI {2}, AO {3}", profile.DIn, profile.DOn, profile.AIn, profile.AOn) },
            };
            foreach (string[] row in rows)
                list.Items.Add(new ListViewItem(row));
            page.Controls.Add(list);
        }

        private void ShowMqtt(TabPage page)
        {
            string value;
            uint interval;
            // Each value the module does not return shows empty.
            txtBroker.Text = m_mqttConfig.GetDomainName(0, out value) ? value : "";
            txtUserName.Text = m_mqttConfig.GetUserName(0, out value) ? value : "";
            txtPassword.Text = m_mqttConfig.GetPassword(0, out value) ? value : "";
            txtPassword.PasswordChar = '*';
            numKeepAlive.Maximum = 65535;
            // The keep-alive time comes back as hexadecimal text, so "3C" shows as 60. Maximum is
            // set first for the same reason as the port.
            numKeepAlive.Value = m_mqttConfig.GetKeepAliveTime(0, out value) ? Convert.ToInt32(value, 16) : 0;
            numInterval.Maximum = int.MaxValue;
            // The uint interval is shown through the int-sized Maximum set above.
            numInterval.Value = m_mqttConfig.GetPublishInterval(0, out interval) ? interval : 0;
            Row(page, 0, "Broker (host:port)", txtBroker);
            Row(page, 1, "User name", txtUserName);
            Row(page, 2, "Password", txtPassword);
            Row(page, 3, "Keep alive (s)", numKeepAlive);
            Row(page, 4, "Publish interval (ms)", numInterval);
        }

        /// <summary>The module's OPC UA server, as it reports it (the library sets none of it).</summary>
        private void ShowOpcUa(TabPage page)
        {
            int port;
            bool security;
            // A failed port query is taken to mean the module has no OPC UA server, and only a
            // note is shown.
            if (!m_adamUDP.Adam6300().GetOpcuaConnectPort(out port))
            {
                Row(page, 0, "OPC UA server", new Label { Text = "This module has no OPC UA server." });
                return;
            }
            Row(page, 0, "Endpoint", new Label { Text = "opc.tcp://" + m_deviceInfo.IpAddress + ":" + port });
            Row(page, 1, "Security", new Label { Text = m_adamUDP.Adam6300().GetOpcUaSecurityStatus(out security) && security ? "Enabled" : "Disabled" });
        }

        /// <summary>Writes the options of the tab shown to the module.</summary>
        private void Apply()
        {
            // Apply runs only through the button, which is enabled only on the Cloud, MQTT or REST
            // tab, so SelectedTab is set here.
            string group = tabControlSetting.SelectedTab.Name;
            // Only the MQTT tab is validated before writing; a rejected value writes nothing.
            if (group == "MQTT" && !CheckMqtt())
                return;
            Cursor = Cursors.WaitCursor;
            bool done;
            // Each branch is an && chain that stops at its first failed command. MQTT writes
            // broker, user, password, keep alive and interval, then the service last. The Cloud
            // tab writes only the service.
            if (group == "REST")
                done = m_adamUDP.Configuration().SetWebServerEnable(chkWebServer.Checked) && m_adamUDP.Configuration().SetWebServerPort((int)numWebPort.Value);
            else if (group == "MQTT")
                done = m_mqttConfig.SetDomainName(0, txtBroker.Text) && m_mqttConfig.SetUserName(0, txtUserName.Text) && m_mqttConfig.SetPassword(0, txtPassword.Text)
                    && m_mqttConfig.SetKeepAliveTime(0, (int)numKeepAlive.Value) && m_mqttConfig.SetPublishInterval(0, (int)numInterval.Value) && ApplyService();
            else
                done = ApplyService();
            Cursor = Cursors.Default;
            MessageBox.Show(done ? "Change " + group + " settings done!" : "Change " + group + " settings failed!", done ? "Information" : "Error",
                MessageBoxButtons.OK, done ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            // REST changes do not touch the broker connection, so only the other groups wait and
            // refresh the device list.
            if (done && group != "REST")
            {
                // the module reconnects to its broker with what was written before it is listed again
                Thread.Sleep(2000);
                RefreshDeviceList();
            }
        }

        /// <summary>The module Cloud tab's limits: keep alive 5 to 600 s; the interval from 50 ms (60000 under
        /// EdgeHub) to 60000 ms, or to 4294967295 where the module reads it, 0 where it may be disabled.</summary>
        private bool CheckMqtt()
        {
            // The minimum follows the service chosen in the combo, which may not have been written
            // yet: 60000 ms for the hub, otherwise 50 ms.
            uint interval, min = (string)cboService.SelectedItem == ServiceEdgeHub ? 60000u : 50u;
            string disable;
            // The upper limit is 4294967295 when the module answers the interval query and 60000
            // otherwise.
            uint max = m_mqttConfig.GetPublishInterval(0, out interval) ? 0xFFFFFFFF : 60000u;
            // For example, keep alive 3 is rejected, and an interval of 30 with ADAM MQTT chosen
            // is rejected. An interval of 0 passes only when the module answers the
            // disable-support query.
            if (numKeepAlive.Value < 5 || numKeepAlive.Value > 600)
                MessageBox.Show("The Heartbeat : Must be between 5 to 600.");
            else if ((numInterval.Value < min || numInterval.Value > max) && !(numInterval.Value == 0 && m_mqttConfig.GetPublishIntervalSupportDisable(out disable)))
                MessageBox.Show(string.Format("The Interval : Must be between {0} to {1}.", min, max));
            else
                return true;
            // Reached after either message, so Apply stops without writing.
            return false;
        }

        /// <summary>The services not chosen off, then the chosen one on.</summary>
        private bool ApplyService()
        {
            string chosen = (string)cboService.SelectedItem;
            bool done = true;
            // Only services present in the combo are switched off. The &= does not short-circuit,
            // so every off command is tried even after one fails.
            foreach (string service in new string[] { ServiceAdamMqtt, ServiceEdgeHub, ServiceAzure })
                if (service != chosen && cboService.Items.Contains(service))
                    done &= Enable(service, false);
            // The chosen service is switched on only if every off command succeeded. With Disabled
            // chosen, the offs are all that is sent.
            return done && (chosen == ServiceDisabled || Enable(chosen, true));
        }

        private bool Enable(string service, bool on)
        {
            if (service == ServiceAdamMqtt)
                return m_mqttConfig.SetAdamMqttEnable(0, on);
            // Any name other than ADAM MQTT or the hub goes to the Azure command; callers pass
            // only the three service names.
            return service == ServiceEdgeHub ? m_mqttConfig.SetWisePaaSPmbEnable(0, on) : m_mqttConfig.SetAzureHubEnable(0, on);
        }

        /// <summary>EdgeHub's device list read again and this device selected again; the user cloud searched again.</summary>
        private void RefreshDeviceList()
        {
            // For a user-cloud device, the owner is only told that the settings changed, and it
            // runs the search again.
            if (!m_bEdgeHub)
            {
                if (CloudNetworkSettingChanged != null)
                    CloudNetworkSettingChanged();
                return;
            }
            // An expired session is detected only when the profile fetch fails and the token has
            // expired. A failed fetch with a valid token still goes on to refresh.
            if (!m_edgeHubLib.HttpGetDeviceProfile(m_deviceInfo.EdgeHubDeviceId) && m_edgeHubLib.IsTokenExpired())
            {
                m_edgeHubLib.Logout();
                MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (SwithToLogoutState != null)
                    SwithToLogoutState();
                return;
            }
            List<string> orgs;
            // The list is refreshed for the first organisation, or for an empty name when there is
            // none, and expanded. The device is then reselected by MAC.
            m_edgeHubLib.GetOrgList(out orgs);
            if (EdgeHubRefreshDeviceList != null)
                EdgeHubRefreshDeviceList(orgs.Count > 0 ? orgs[0] : string.Empty, true);
            if (EdgeHubSelectDeviceNode != null)
                EdgeHubSelectDeviceNode(m_deviceInfo.MacId);
        }

        /// <summary>
        /// Closes the UDP connection opened in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_adamUDP.Disconnect();
            base.Dispose(disposing);
        }
    }
}

namespace Advantech.Cloud.CloudGroupConfig
{
    /// <summary>
    /// Group configuration of the cloud (or EdgeHub) devices: a configuration file (.cfg, chosen
    /// with FormAddFile) is sent to the checked devices, which fetch it; search again; close.
    /// </summary>
    public class FormCloudGroupConfig : Form
    {
        /// <summary>
        /// ReSearch asks the owner to search again; SwithToLogoutState passes the presenter's
        /// logout on to the main window.
        /// </summary>
        public delegate void EventHandler_ReSearch();
        public delegate void EventHandler_SwithToLogoutState();
        public event EventHandler_ReSearch ReSearch;
        public event EventHandler_SwithToLogoutState SwithToLogoutState;

        /// <summary>
        /// The device list is shared with the owner. The presenter reads each checked box's index
        /// as the index of the device in this list.
        /// </summary>
        public readonly ArrayList DeviceList;
        public readonly bool IsEdgeHub;
        public readonly CheckedListBox listDevices;
        public readonly Label lblFile;
        public readonly Button btnAddFile, btnSend;

        public FormCloudGroupConfig(ref ArrayList deviceList, bool i_bEdgeHub)
        {
            DeviceList = deviceList;
            IsEdgeHub = i_bEdgeHub;
            Text = i_bEdgeHub ? "EdgeHub Group Configuration" : "Cloud Group Configuration";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 370);
            listDevices = new CheckedListBox();
            listDevices.CheckOnClick = true;
            listDevices.SetBounds(12, 12, 396, 250);
            lblFile = new Label();
            lblFile.SetBounds(12, 270, 396, 20);
            lblFile.Text = "Configuration file: (none)";
            btnAddFile = new Button();
            btnAddFile.SetBounds(12, 295, 120, 28);
            btnAddFile.Text = "Add File...";
            btnSend = new Button();
            btnSend.SetBounds(144, 295, 264, 28);
            btnSend.Text = "Send to the checked devices";
            Button btnSearch = new Button();
            btnSearch.SetBounds(12, 332, 120, 28);
            btnSearch.Text = "Search again";
            // ReSearch is raised before the view closes, so the owner searches while the dialog is
            // still open.
            btnSearch.Click += delegate { if (ReSearch != null) ReSearch(); Close(); };
            Button btnClose = new Button();
            btnClose.SetBounds(288, 332, 120, 28);
            btnClose.Text = "Close";
            btnClose.Click += delegate { Close(); };
            // Esc closes the dialog through the Close button.
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { listDevices, lblFile, btnAddFile, btnSend, btnSearch, btnClose });
        }

        /// <summary>The EdgeHub session has ended: the view closes and the main window returns to its login page.</summary>
        public void OnSwithToLogoutState()
        {
            // The view closes before the event is raised, so the owner switches to its login page
            // after the dialog is gone.
            Close();
            if (SwithToLogoutState != null)
                SwithToLogoutState();
        }
    }

    /// <summary>
    /// Presenter of the cloud group configuration: fills the view with the devices and sends the
    /// chosen configuration file to the checked ones. Through EdgeHub the file goes to its cloud
    /// storage and the devices are told to download it; a user cloud's devices fetch it from this
    /// computer's Cloud I/O file server port (Setup > Cloud I/O File Server Port Setting), as told
    /// on their ".../set/ota" topic.
    /// </summary>
    public class CloudGroupConfigPst : IDisposable
    {
        /// <summary>
        /// m_file keeps the chosen FormAddFile for its path, name and description. m_fileServer is
        /// created on the first user-cloud send and reused after that. m_served is the response
        /// body, replaced on each send.
        /// </summary>
        private readonly FormCloudGroupConfig m_view;
        private readonly IEdgeHubLib m_edgeHubLib;
        private FormAddFile m_file;
        private System.Net.HttpListener m_fileServer;
        private byte[] m_served;

        public CloudGroupConfigPst(FormCloudGroupConfig view, bool i_bEdgeHub, IEdgeHubLib edgeHubLib)
        {
            m_view = view;
            m_edgeHubLib = edgeHubLib;
            // Only MqttDeviceInfo entries are listed; any other object in the list adds no box.
            foreach (object item in view.DeviceList)
            {
                MqttDeviceInfo info = item as MqttDeviceInfo;
                if (info != null)
                    view.listDevices.Items.Add(info.UserDefinedName + " (" + info.DeviceName + ", " + info.MacId + ")");
            }
            view.btnAddFile.Click += delegate { AddFile(); };
            view.btnSend.Click += delegate { Send(); };
        }

        public DialogResult ShowDialog()
        {
            return m_view.ShowDialog();
        }

        private void AddFile()
        {
            FormAddFile form = new FormAddFile();
            form.ShowDialog(m_view);
            // A cancelled file dialog leaves the previously chosen file in place.
            if (!string.IsNullOrEmpty(form.FilePath))
            {
                m_file = form;
                m_view.lblFile.Text = "Configuration file: " + form.FileName + " (" + form.Description + ")";
            }
        }

        private void Send()
        {
            List<MqttDeviceInfo> devices = new List<MqttDeviceInfo>();
            // Each checked index is used directly as an index into DeviceList.
            foreach (int index in m_view.listDevices.CheckedIndices)
                devices.Add((MqttDeviceInfo)m_view.DeviceList[index]);
            if (m_file == null || devices.Count == 0)
            {
                MessageBox.Show("Please add a configuration file and check the devices to send it to.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The file is read when sending, not when it is added, so edits made on disk in
            // between are sent.
            byte[] content = System.IO.File.ReadAllBytes(m_file.FilePath);
            m_view.Cursor = Cursors.WaitCursor;
            bool sent = m_view.IsEdgeHub ? SendThroughEdgeHub(devices, content) : SendFromFileServer(devices, content);
            m_view.Cursor = Cursors.Default;
            // Only the hub path checks the token. A failed user-cloud send just reports failure.
            if (m_view.IsEdgeHub && !sent && m_edgeHubLib.IsTokenExpired())
            {
                m_edgeHubLib.Logout();
                MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_view.OnSwithToLogoutState();
                return;
            }
            MessageBox.Show(sent ? "The configuration file was sent to " + devices.Count + " device(s)." : "Sending the configuration file failed.",
                "Group Configuration", MessageBoxButtons.OK, sent ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        private bool SendThroughEdgeHub(List<MqttDeviceInfo> devices, byte[] content)
        {
            List<EdgeHubConfigurationFileInfo> files;
            // The file is uploaded once, under the first checked device's module name. The last
            // entry of that device's configuration list is taken as the uploaded file, and an
            // empty list counts as failure.
            if (!m_edgeHubLib.HttpUloadConfigureFileByUser(devices[0].DeviceName, m_file.FileName, content.Length, Convert.ToBase64String(content), m_file.Description)
                || !m_edgeHubLib.HttpGetDeviceConfigurationList(devices[0].EdgeHubDeviceId, out files) || files.Count == 0)
                return false;
            // The same file id is sent to every checked device in one notification.
            return m_edgeHubLib.HttpNotifyDeviceToDownloadConfigurationFile(devices.ConvertAll(d => d.EdgeHubDeviceId).ToArray(), files[files.Count - 1].Id, 1, 0);
        }

        private bool SendFromFileServer(List<MqttDeviceInfo> devices, byte[] content)
        {
            string port = FileTransferHelper.Port;
            // The body is JSON holding the file name, the description and the file in base64. It
            // is replaced before any request can be served, so later requests get the newest file.
            m_served = Encoding.UTF8.GetBytes(new JObject { { "fileName", m_file.FileName }, { "comments", m_file.Description }, { "file", Convert.ToBase64String(content) } }.ToString());
            if (m_fileServer == null)
            {
                m_fileServer = new System.Net.HttpListener();
                // The '*' prefix makes the listener take requests for any host name on that port.
                // It is started once; later sends only swap m_served.
                m_fileServer.Prefixes.Add("http://*:" + port + "/");
                m_fileServer.Start();
                // The thread captures this local copy, so it keeps serving the listener it was
                // started with.
                System.Net.HttpListener server = m_fileServer;
                // A background thread does not keep the process alive after the windows close.
                new Thread(() => ServeFile(server)) { IsBackground = true }.Start();
            }
            bool all = true;
            foreach (MqttDeviceInfo device in devices)
            {
                AdamMqttClient client = new AdamMqttClient(device.MqttClientConf);
                // The URL uses this computer's address on the route to the device's broker. The
                // path is the file name, although every request gets the same body.
                string url = "http://" + LocalAddressTowards(device.MqttClientConf.Host) + ":" + port + "/" + m_file.FileName;
                byte[] ack;
                // Each device gets its own connection to its own broker. The &= keeps going after
                // a failure, so every device is tried and any failure makes the send fail.
                all &= client.Connect() && client.PublishWithAck("Advantech/" + device.MacId + "/set/ota",
                    new JObject { { "cmd", 1 }, { "url", url }, { "cfg_id", "ota" } }.ToString(), "ota", out ack);
                client.Disconnect();
            }
            return all;
        }

        /// <summary>Answers every request on the file server port with the configuration file.</summary>
        private void ServeFile(System.Net.HttpListener server)
        {
            try
            {
                while (true)
                {
                    System.Net.HttpListenerContext ctx = server.GetContext();
                    // m_served is read once per request, so a send that swaps it mid-response
                    // cannot mix two files.
                    byte[] served = m_served;
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(served, 0, served.Length);
                    ctx.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>This computer's address on the way to the broker ("host:port").</summary>
        private static string LocalAddressTowards(string broker)
        {
            string[] hostPort = broker.Split(':');
            using (System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp))
            {
                socket.Connect(hostPort[0], hostPort.Length > 1 ? int.Parse(hostPort[1]) : 1883);
                return ((System.Net.IPEndPoint)socket.LocalEndPoint).Address.ToString();
            }
        }

        /// <summary>
        /// Closing the listener also ends the ServeFile thread.
        /// </summary>
        public void Dispose()
        {
            if (m_fileServer != null)
                m_fileServer.Close();
        }
    }
}
