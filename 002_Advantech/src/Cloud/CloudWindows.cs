using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.AdamMqttClientHelper;
using Advantech.EdgeHub.Library;
using Advantech.IOUserCtl;
using Mqtt_managedClient;
using Newtonsoft.Json.Linq;

namespace Advantech.Cloud
{
    /// <summary>The user's MQTT broker for cloud devices, kept in the utility's registry key.</summary>
    public static class CloudMqttSettings
    {
        public const string RegistryKey = "SOFTWARE\\Advantech\\Adam.NET Utility\\Cloud";

        public static MqttClientConfig Load()
        {
            MqttClientConfig config = new MqttClientConfig();
            config.Host = Read("Host", "");
            config.UserName = Read("UserName", "");
            config.Password = Read("Password", "");
            int protocol;
            config.Protocol = int.TryParse(Read("Protocol", "0"), out protocol) ? protocol : 0;
            config.ClientId = "AdamNET-" + Environment.MachineName;
            config.ClientName = config.ClientId;
            config.KeepAlive = 60;
            config.ConnTimeout = 10000;   // ms, as the EdgeHub configuration (EdgeHubHelpFunc) gives it
            config.CleanSession = true;
            return config;
        }

        public static bool Save(MqttClientConfig config)
        {
            return ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "Host", config.Host ?? "")
                && ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "UserName", config.UserName ?? "")
                && ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "Password", config.Password ?? "")
                && ClassBasicFcn.SetRegistryKeyContext(RegistryKey, "Protocol", config.Protocol.ToString());
        }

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
            MqttClientConfig config = CloudMqttSettings.Load();
            int top = 12;
            txtHost = AddField("Broker (host:port)", new TextBox(), ref top);
            txtHost.Text = config.Host;
            cbxProtocol = AddField("Connection", new ComboBox(), ref top);
            cbxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxProtocol.Items.AddRange(new object[] { "TCP", "TLS (user name and password)" });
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
            MqttClientConfig config = CloudMqttSettings.Load();
            config.Host = txtHost.Text.Trim();
            config.Protocol = cbxProtocol.SelectedIndex;
            config.UserName = txtUser.Text.Trim();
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
            string[] parts = topic.Split('/');
            if (parts.Length != 3 || parts[0] != "Advantech" || parts[2] != "Device_Status" || parts[1].Length == 0)
                return null;
            MqttDeviceInfo info = new MqttDeviceInfo();
            info.MacId = parts[1];
            info.DeviceName = "ADAM";
            info.UserDefinedName = parts[1];
            info.MqttClientConf = config;
            try
            {
                JObject json = JObject.Parse(payload);
                info.DeviceName = (string)json["name"] ?? info.DeviceName;
                info.IpAddress = (string)json["ipaddr"];
                string status = (string)json["status"];
                info.Connected = status == null || status.IndexOf("disconnect", StringComparison.OrdinalIgnoreCase) < 0;
            }
            catch (Exception)
            {
                info.Connected = payload.IndexOf("disconnect", StringComparison.OrdinalIgnoreCase) < 0;
            }
            return info;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            MqttClientConfig config = CloudMqttSettings.Load();
            if (string.IsNullOrEmpty(config.Host))
            {
                Close();
                return;
            }
            lblState.Text = "Searching " + config.Host + " ...";
            Refresh();
            Dictionary<string, MqttDeviceInfo> found = new Dictionary<string, MqttDeviceInfo>();
            AdamMqttClient client = new AdamMqttClient(config);
            client.OnSubscribedTopicArrived += (topic, payload, retain) =>
            {
                MqttDeviceInfo info = ParseStatus(topic, Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count), config);
                if (info != null)
                    lock (found) { found[info.MacId] = info; }
            };
            if (client.Connect() && client.SubscribeTopic(new List<string> { StatusTopic }))
            {
                DateTime end = DateTime.Now.AddMilliseconds(m_iTimeout);
                while (DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            client.Disconnect();
            TreeNode root = m_tree.Nodes[5];
            root.Nodes.Clear();
            lock (found)
            {
                foreach (MqttDeviceInfo info in found.Values)
                {
                    TreeNode node = new TreeNode(info.DeviceName + "(" + info.MacId + ")", 53, 53);
                    node.Tag = m_cloudList.Add(info);
                    root.Nodes.Add(node);
                }
            }
            root.Expand();
            Close();
        }
    }

    /// <summary>Settings page of one cloud device: names, addresses, state and the broker it uses.</summary>
    public class FormCloudDeviceSetting : Form
    {
        public delegate void EventHandler_CloudNetworkSettingChanged();
        public delegate void EventHandler_EdgeHubRefreshDeviceList(string org, bool expendTree);
        public delegate void EventHandler_EdgeHubSelectDeviceNode(string MacId);
        public delegate void EventHandler_SwithToLogoutState();
        public event EventHandler_CloudNetworkSettingChanged CloudNetworkSettingChanged;
        public event EventHandler_EdgeHubRefreshDeviceList EdgeHubRefreshDeviceList;
        public event EventHandler_EdgeHubSelectDeviceNode EdgeHubSelectDeviceNode;
        public event EventHandler_SwithToLogoutState SwithToLogoutState;

        private readonly MqttDeviceInfo m_deviceInfo;
        private readonly IEdgeHubLib m_edgeHubLib;

        public FormCloudDeviceSetting(MqttDeviceInfo deviceInfo, uint i_uiCapability, bool i_bEdgeHub, IEdgeHubLib edgeHubLib)
        {
            m_deviceInfo = deviceInfo;
            m_edgeHubLib = edgeHubLib;
            BackColor = SystemColors.Control;
            ListView list = new ListView();
            list.View = View.Details;
            list.GridLines = true;
            list.Columns.Add("Item", 160);
            list.Columns.Add("Value", 320);
            list.SetBounds(12, 12, 500, 220);
            list.Items.Add(new ListViewItem(new string[] { "Name", deviceInfo.UserDefinedName }));
            list.Items.Add(new ListViewItem(new string[] { "Module", deviceInfo.DeviceName }));
            list.Items.Add(new ListViewItem(new string[] { "MAC", deviceInfo.MacId }));
            list.Items.Add(new ListViewItem(new string[] { "IP address", deviceInfo.IpAddress }));
            list.Items.Add(new ListViewItem(new string[] { "State", deviceInfo.Connected ? "Connected" : "Disconnected" }));
            list.Items.Add(new ListViewItem(new string[] { "Broker", deviceInfo.MqttClientConf != null ? deviceInfo.MqttClientConf.Host : "" }));
            list.Items.Add(new ListViewItem(new string[] { "Through", i_bEdgeHub ? "EdgeHub" : "User cloud" }));
            Controls.Add(list);
            Button btnRefresh = new Button();
            btnRefresh.SetBounds(12, 240, 140, 28);
            btnRefresh.Text = "Search again";
            btnRefresh.Click += delegate
            {
                if (i_bEdgeHub && EdgeHubRefreshDeviceList != null)
                    EdgeHubRefreshDeviceList(string.Empty, true);
                else if (!i_bEdgeHub && CloudNetworkSettingChanged != null)
                    CloudNetworkSettingChanged();
            };
            Controls.Add(btnRefresh);
        }
    }
}

namespace Advantech.Cloud.CloudGroupConfig
{
    /// <summary>Group configuration view of the cloud (or EdgeHub) devices: the devices to configure and a search again.</summary>
    public class FormCloudGroupConfig : Form
    {
        public delegate void EventHandler_ReSearch();
        public delegate void EventHandler_SwithToLogoutState();
        public event EventHandler_ReSearch ReSearch;
        public event EventHandler_SwithToLogoutState SwithToLogoutState;

        public readonly ArrayList DeviceList;
        public readonly bool IsEdgeHub;
        public readonly CheckedListBox listDevices;

        public FormCloudGroupConfig(ref ArrayList deviceList, bool i_bEdgeHub)
        {
            DeviceList = deviceList;
            IsEdgeHub = i_bEdgeHub;
            Text = i_bEdgeHub ? "EdgeHub Group Configuration" : "Cloud Group Configuration";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 340);
            listDevices = new CheckedListBox();
            listDevices.SetBounds(12, 12, 396, 280);
            Button btnSearch = new Button();
            btnSearch.SetBounds(12, 300, 120, 28);
            btnSearch.Text = "Search again";
            btnSearch.Click += delegate { if (ReSearch != null) ReSearch(); Close(); };
            Controls.AddRange(new Control[] { listDevices, btnSearch });
        }
    }

    /// <summary>Presenter of the cloud group configuration: fills the view with the devices and shows it.</summary>
    public class CloudGroupConfigPst : IDisposable
    {
        private readonly FormCloudGroupConfig m_view;
        private readonly IEdgeHubLib m_edgeHubLib;

        public CloudGroupConfigPst(FormCloudGroupConfig view, bool i_bEdgeHub, IEdgeHubLib edgeHubLib)
        {
            m_view = view;
            m_edgeHubLib = edgeHubLib;
            foreach (object item in view.DeviceList)
            {
                MqttDeviceInfo info = item as MqttDeviceInfo;
                if (info != null)
                    view.listDevices.Items.Add(info.UserDefinedName + " (" + info.DeviceName + ", " + info.MacId + ")");
            }
        }

        public DialogResult ShowDialog()
        {
            return m_view.ShowDialog();
        }

        public void Dispose()
        {
        }
    }
}
