/*
 * Runs an OPC UA client inside the module window and also drives the module's password, firmware
 * upload, network mode and Modbus table pages. Connecting creates one session and one
 * subscription, kept in m_session and m_subscription; browsing, attribute reading and
 * drag-to-monitor all read these and do nothing while they are null. The browse tree is filled
 * lazily: each object node carries a blank placeholder child until it is first expanded. A failed
 * keep-alive hands the session to a reconnect handler, whose completion swaps the new session in.
 * Callbacks from library threads are re-posted to the UI thread with BeginInvoke before they touch
 * controls.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.Library;
using Opc.Ua;
using Opc.Ua.Client;
using Opc.Ua.Configuration;

namespace Advantech.OpcUa
{
    /// <summary>
    /// The window's state, and its OPC UA client: a session to the module's server, the browse
    /// tree, the attributes of the selected node and the items dragged into the monitored list.
    /// </summary>
    public partial class FormOpcUa : Form
    {
        /// <summary>
        /// Raised after a successful upload with a six-byte MAC copied from the selected module
        /// entry.
        /// </summary>
        public delegate void EventHandler_NetworkSettingChanged(byte[] byMac);

        public event EventHandler_NetworkSettingChanged NetworkSettingChanged;

        private const string DefaultUserName = "root";
        /// <summary>
        /// Milliseconds between reconnect attempts given to SessionReconnectHandler, so 10000
        /// retries every 10 seconds.
        /// </summary>
        private const int ReconnectPeriod = 10000;

        private StatusStrip m_statusBarMain;
        private TreeView m_tcpTree;
        /// <summary>
        /// Holds AdamInformation entries; m_iIndex picks the one that the password and upload
        /// handlers cast and use.
        /// </summary>
        private ArrayList m_adamList;
        private AdamSocket m_adamUDP;
        private int[] m_iTimeout;
        private int m_iIndex;
        private string m_szIpAddr;
        private bool m_bIsSecurityPolicySupported;
        private bool m_bCanChangeMac;
        private Adam6000Type m_Adam6000Type;
        private EthernetMode m_EthernetMode;
        private bool m_bIsDhcpMode;
        private string m_IPAddress;
        private string m_SubnetAddress;
        private string m_DefaultGateway;
        private DragTreeViewToListView DragTreeView;
        private SettingCertificate m_settingCertificate;
        private Advantech.AdamForm.AdamRestfulLib.SettingCertificatePres m_settingCertificatePres;
        /// <summary>
        /// Set once in the constructor to a folder under the user's local application data;
        /// IsKeyContainerPathWritable probes it.
        /// </summary>
        private readonly string m_storePathBase;

        private readonly ApplicationConfiguration m_configuration;
        /// <summary>
        /// Null while disconnected or after a failed connect, and replaced by the handler's session
        /// after a reconnect.
        /// </summary>
        private Session m_session;
        private Subscription m_subscription;
        /// <summary>
        /// Non-null only while a reconnect runs, which stops a second keep-alive failure from
        /// starting another reconnect.
        /// </summary>
        private SessionReconnectHandler m_reconnectHandler;
        private EventHandler m_ConnectComplete;
        /// <summary>
        /// Read by ConnectOpcServer to choose between an anonymous login and DefaultUserName with
        /// the given password.
        /// </summary>
        private bool m_bUseSecurityCK;
        private string m_defaultConnectPassword = "";

        public FormOpcUa()
        {
            InitializeComponent();
            m_storePathBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Advantech", "OpcUa", "CertificateStores");

            // Only the name and type are set on the configuration here; ConnectOpcServer creates
            // the session from it.
            ApplicationInstance application = new ApplicationInstance();
            application.ApplicationName = "AdamNET OPC UA Client";
            application.ApplicationType = ApplicationType.Client;
            application.ApplicationConfiguration = new ApplicationConfiguration
            {
                ApplicationName = application.ApplicationName,
                ApplicationType = application.ApplicationType
            };
            m_configuration = application.ApplicationConfiguration;
        }

        /// <summary>
        /// True when the folder that keeps the client's certificates can be created and written;
        /// otherwise says so in a message box.
        /// </summary>
        public bool IsKeyContainerPathWritable
        {
            get
            {
                try
                {
                    Directory.CreateDirectory(m_storePathBase);
                    // A random file name avoids overwriting an existing file, and writing then
                    // deleting an empty file proves write access, not just that the directory
                    // exists.
                    string probe = Path.Combine(m_storePathBase, Path.GetRandomFileName());
                    File.WriteAllText(probe, string.Empty);
                    File.Delete(probe);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // Only IO and access errors are caught; any other exception goes to the
                    // caller.
                    MessageBox.Show("Cannot write to " + m_storePathBase + ": " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
        }

        /// <summary>
        /// Creates the session (anonymous, or as DefaultUserName with the password when security
        /// is used) and its subscription, and shows the server's Objects folder in the tree.
        /// Returns null, after showing why, when it fails.
        /// </summary>
        private Session ConnectOpcServer(ConfiguredEndpoint endpoint, string password)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // With security the user name is always DefaultUserName; only the password varies.
                IUserIdentity identity = m_bUseSecurityCK ? new UserIdentity(DefaultUserName, password) : new UserIdentity();
                // False skips updating the endpoint before connecting, and 60000 is the session
                // timeout in milliseconds.
                m_session = Session.Create(m_configuration, endpoint, false, m_configuration.ApplicationName, 60000, identity, null);
                // Keep-alive results feed Session_KeepAlive, which starts reconnecting on a bad
                // status.
                m_session.KeepAlive += Session_KeepAlive;

                // Starts from the session's default subscription settings and publishes every 1000
                // ms; Create runs after AddSubscription, so the subscription is made on this
                // session.
                m_subscription = new Subscription(m_session.DefaultSubscription);
                m_subscription.PublishingInterval = 1000;
                m_session.AddSubscription(m_subscription);
                m_subscription.Create();

                // Clears views left over from an earlier session before showing the new server's
                // tree.
                BrowseNodesTV.Nodes.Clear();
                AttributesLV.Items.Clear();
                MonitoredItemsLV.Items.Clear();
                TreeNode root = new TreeNode("Objects");
                root.Tag = new ReferenceDescription
                {
                    NodeId = new ExpandedNodeId(ObjectIds.ObjectsFolder),
                    BrowseName = new QualifiedName("Objects", 0),
                    DisplayName = new LocalizedText("Objects"),
                    NodeClass = NodeClass.Object
                };
                // The blank, Tag-less child makes the node expandable and is the placeholder that
                // BrowseNodesTV_BeforeExpand replaces with real children.
                root.Nodes.Add(new TreeNode());
                BrowseNodesTV.Nodes.Add(root);
                // Expanding raises BeforeExpand, so the Objects folder's children are fetched at
                // once.
                root.Expand();

                UpdateStatus(false, DateTime.UtcNow, "Connected to " + endpoint.Description.EndpointUrl);
                DoConnectComplete(new ConnectionEventArgs("Connect"));
                return m_session;
            }
            catch (Exception ex)
            {
                // Closes and clears whatever session m_session holds, so the later handlers see
                // null and skip server calls.
                if (m_session != null)
                {
                    m_session.Close(0);
                    m_session = null;
                }
                UpdateStatus(true, DateTime.UtcNow, "Connect failed: " + ex.Message);
                ShowOpcUaExceptionMessage(ex);
                return null;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>Adds one line to the status box; may be called from any thread.</summary>
        private void UpdateStatus(bool error, DateTime time, string status)
        {
            // Calls from other threads are re-posted to the UI thread, and are dropped once the
            // form is disposed.
            if (InvokeRequired)
            {
                if (!IsDisposed)
                {
                    BeginInvoke(new Action<bool, DateTime, string>(UpdateStatus), error, time, status);
                }
                return;
            }
            // Example: an error at 14:03:05 local time appends "14:03:05 Error: Connect failed: …"
            // on its own line.
            rtBxStatus.AppendText(string.Format("{0:HH:mm:ss} {1}{2}\n", time.ToLocalTime(), error ? "Error: " : "", status));
        }

        /// <summary>A failed keep-alive starts the reconnect handler, which retries every ReconnectPeriod ms.</summary>
        private void Session_KeepAlive(Session session, KeepAliveEventArgs e)
        {
            if (InvokeRequired)
            {
                if (!IsDisposed)
                {
                    BeginInvoke(new KeepAliveEventHandler(Session_KeepAlive), session, e);
                }
                return;
            }
            // Ignores keep-alives from a replaced session, good statuses, and failures while a
            // reconnect is already running.
            if (session != m_session || !ServiceResult.IsBad(e.Status) || m_reconnectHandler != null)
            {
                return;
            }
            UpdateStatus(true, e.CurrentTime, "Connection lost (" + e.Status + "), reconnecting...");
            m_reconnectHandler = new SessionReconnectHandler();
            m_reconnectHandler.BeginReconnect(m_session, ReconnectPeriod, Server_ReconnectComplete);
        }

        private void Server_ReconnectComplete(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                if (!IsDisposed)
                {
                    BeginInvoke(new EventHandler(Server_ReconnectComplete), sender, e);
                }
                return;
            }
            // Only the completion of the current handler is taken; any other sender is ignored.
            if (sender != m_reconnectHandler)
            {
                return;
            }
            // The handler's session is taken before it is disposed; this method leaves the tree
            // and the monitored list as they are.
            m_session = m_reconnectHandler.Session;
            m_reconnectHandler.Dispose();
            m_reconnectHandler = null;
            UpdateStatus(false, DateTime.UtcNow, "Reconnected");
            DoConnectComplete(new ConnectionEventArgs("Reconnect"));
        }

        /// <summary>Fills an object's children in the first time it is expanded.</summary>
        private void BrowseNodesTV_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Fetches only when the single child is the Tag-less placeholder; a filled node,
            // including one with a single real child, is left alone.
            if (m_session == null || e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
            {
                return;
            }
            try
            {
                ReferenceDescription parent = (ReferenceDescription)e.Node.Tag;
                ReferenceDescriptionCollection references = m_session.FetchReferences((NodeId)parent.NodeId);
                e.Node.Nodes.Clear();
                foreach (ReferenceDescription reference in references)
                {
                    TreeNode child = new TreeNode(reference.DisplayName.Text);
                    child.Tag = reference;
                    // Only objects get a placeholder, so variables and other node classes show no
                    // expand box.
                    if (reference.NodeClass == NodeClass.Object)
                    {
                        child.Nodes.Add(new TreeNode());
                    }
                    e.Node.Nodes.Add(child);
                }
            }
            catch (ServiceResultException ex)
            {
                UpdateStatus(true, DateTime.UtcNow, "Browse failed: " + ex.Result);
                // Cancelling leaves the placeholder in place, because Clear runs only after a
                // successful fetch, so the next expand tries again.
                e.Cancel = true;
            }
        }

        /// <summary>Shows the selected node's attributes, with its value for a variable.</summary>
        private void BrowseNodesTV_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The placeholder has no Tag, so selecting it only clears the list.
            ReferenceDescription reference = e.Node.Tag as ReferenceDescription;
            AttributesLV.Items.Clear();
            if (m_session == null || reference == null)
            {
                return;
            }
            try
            {
                Node node = m_session.ReadNode((NodeId)reference.NodeId);
                AddAttribute("NodeId", node.NodeId.ToString());
                AddAttribute("NodeClass", node.NodeClass.ToString());
                AddAttribute("BrowseName", node.BrowseName.ToString());
                AddAttribute("DisplayName", node.DisplayName.Text);
                AddAttribute("Description", node.Description.Text);
                if (node.NodeClass == NodeClass.Variable)
                {
                    DataValue value = m_session.ReadValue(node.NodeId);
                    AddAttribute("Value", Convert.ToString(value.Value));
                    // Shows the .NET type name of the value that was read, not the node's DataType
                    // attribute, and is empty for a null value.
                    AddAttribute("DataType", value.Value == null ? "" : value.Value.GetType().Name);
                    AddAttribute("StatusCode", value.StatusCode.ToString());
                    AddAttribute("SourceTimestamp", value.SourceTimestamp.ToLocalTime().ToString());
                }
            }
            catch (ServiceResultException ex)
            {
                UpdateStatus(true, DateTime.UtcNow, "Read failed: " + ex.Result);
            }
        }

        private void AddAttribute(string name, string value)
        {
            ListViewItem item = new ListViewItem(name);
            item.SubItems.Add(value);
            AttributesLV.Items.Add(item);
        }

        /// <summary>A variable dropped on the monitored list is monitored, once.</summary>
        private void EventHandler_DragTreeView_DragFinish(object sender, DragFinishEventArgs e)
        {
            ReferenceDescription reference = e.Node.Tag as ReferenceDescription;
            // Only variables can be monitored; dropping any other node class is ignored.
            if (m_subscription == null || m_session == null || reference == null || reference.NodeClass != NodeClass.Variable)
            {
                return;
            }
            NodeId nodeId = (NodeId)reference.NodeId;
            // Each row's Tag holds its MonitoredItem, so a node that is already listed is not
            // added twice.
            foreach (ListViewItem listed in MonitoredItemsLV.Items)
            {
                if (((MonitoredItem)listed.Tag).StartNodeId.Equals(nodeId))
                {
                    return;
                }
            }

            MonitoredItem monitoredItem = new MonitoredItem(m_subscription.DefaultItem);
            monitoredItem.StartNodeId = nodeId;
            monitoredItem.DisplayName = reference.DisplayName.Text;
            monitoredItem.AttributeId = Attributes.Value;
            monitoredItem.SamplingInterval = 1000;
            monitoredItem.Notification += MonitoredItem_Notification;

            ListViewItem item = new ListViewItem(monitoredItem.DisplayName);
            item.SubItems.Add(nodeId.ToString());
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.Tag = monitoredItem;
            // The row is added before the server call so that a failure can be shown in its Status
            // column, index 3.
            MonitoredItemsLV.Items.Add(item);
            try
            {
                m_subscription.AddItem(monitoredItem);
                // ApplyChanges sends the new item to the server; a per-item rejection comes back
                // in Status.Error rather than as an exception.
                m_subscription.ApplyChanges();
                if (monitoredItem.Status.Error != null)
                {
                    item.SubItems[3].Text = monitoredItem.Status.Error.StatusCode.ToString();
                }
            }
            catch (ServiceResultException ex)
            {
                item.SubItems[3].Text = ex.Result.StatusCode.ToString();
                UpdateStatus(true, DateTime.UtcNow, "Monitoring " + nodeId + " failed: " + ex.Result);
            }
        }

        private void MonitoredItem_Notification(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            if (InvokeRequired)
            {
                if (!IsDisposed)
                {
                    BeginInvoke(new MonitoredItemNotificationEventHandler(MonitoredItem_Notification), monitoredItem, e);
                }
                return;
            }
            // Other notification kinds, such as event field lists, are ignored.
            MonitoredItemNotification notification = e.NotificationValue as MonitoredItemNotification;
            if (notification == null)
            {
                return;
            }
            // Matches rows by the MonitoredItem reference in their Tag; columns 2, 3 and 4 hold
            // value, status and source time.
            foreach (ListViewItem item in MonitoredItemsLV.Items)
            {
                if (item.Tag == monitoredItem)
                {
                    item.SubItems[2].Text = Convert.ToString(notification.Value.Value);
                    item.SubItems[3].Text = notification.Value.StatusCode.ToString();
                    item.SubItems[4].Text = notification.Value.SourceTimestamp.ToLocalTime().ToString("HH:mm:ss.fff");
                }
            }
        }

        /// <summary>Fills a grid with the module's 0X or 4X Modbus table ("description,length,address" rows).</summary>
        private void ModbusTableInit(DataGridView grid, ModbusTableType type, string cpuFwVer, string ioFwVer)
        {
            // The table's contents depend on the module type and on both firmware versions.
            Adam63XXModbusTable table = new Adam63XXModbusTable(m_Adam6000Type, cpuFwVer, ioFwVer);
            string[] rows = type == ModbusTableType.Table_0X ? table.GetModbusTable_0X() : table.GetModbusTable_4X();
            // Columns and grid options are set up only on the first fill; later calls only replace
            // the rows.
            if (grid.Columns.Count == 0)
            {
                grid.Columns.Add("Address", "Address");
                grid.Columns.Add("Length", "Length");
                grid.Columns.Add("Description", "Description");
                grid.AllowUserToAddRows = false;
                grid.ReadOnly = true;
                grid.RowHeadersVisible = false;
            }
            grid.Rows.Clear();
            foreach (string row in rows)
            {
                string[] cells = row.Split(',');
                // Each source row must have at least three comma-separated parts and is shown
                // address first with the table prefix. Example: "Coil,1,00017" in the 0X table
                // becomes the row "000017", "1", "Coil".
                grid.Rows.Add((type == ModbusTableType.Table_0X ? "0" : "4") + cells[2], cells[1], cells[0]);
            }
        }

        /// <summary>
        /// Entry of the upload combo box: the display name (ToString) plus the command, file
        /// filter, post-download reset delay in milliseconds, and kind of download.
        /// </summary>
        protected class ComboItem
        {
            protected string m_Name;
            protected string m_Command;
            protected string m_FileFilter;
            /// <summary>
            /// Milliseconds that btnUpgrade_Click waits in FormWait after a successful download.
            /// </summary>
            protected int m_ResetMilliSecond;
            protected DownloadType m_DownloadType;

            public ComboItem(string name, string command, string fileFilter, int milliSecond, DownloadType downloadType)
            {
                m_Name = name;
                m_Command = command;
                m_FileFilter = fileFilter;
                m_ResetMilliSecond = milliSecond;
                m_DownloadType = downloadType;
            }

            public override string ToString()
            {
                return m_Name;
            }

            public string GetFileFilter()
            {
                return m_FileFilter;
            }

            public int GetResetMilliSecond()
            {
                return m_ResetMilliSecond;
            }
        }

        // Module information, password and firmware: the module page's own (FormAdamTCPLocal2).

        private void btnEnableLocate_Click(object sender, EventArgs e)
        {
            FormAdamTCPLocal2.LocateModule(m_adamUDP, btnEnableLocate);
        }

        private void btnApplyPassword_Click(object sender, EventArgs e)
        {
            if (!FormAdamTCPLocal2.IsPasswordInputValid(txtOldPassword, txtNewPassword, txtVerifyPassword))
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            // m_iIndex must be a valid index into m_adamList, and its entry must be an
            // AdamInformation.
            FormAdamTCPLocal2.ChangePasswordProcedure(m_adamUDP, (AdamInformation)m_adamList[m_iIndex], txtOldPassword, txtNewPassword);
            Cursor.Current = Cursors.Default;
        }

        private void btnResetPassword_Click(object sender, EventArgs e)
        {
            FormAdamTCPLocal2.ResetModulePassword(m_adamUDP);
        }

        private void btnLoadFirmware_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The item's filter goes to the dialog unchanged, so it must follow the
                // "label|patterns" pair format.
                dialog.Filter = ((ComboItem)cbxUploadType.SelectedItem).GetFileFilter();
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtFirmware.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Sends the chosen file, of a type the listed item names, to the module's ROM monitor
        /// (the OPC UA module's firmware item has no init command), after the password; then
        /// waits the item's reset time and has the module found again, as the module page's
        /// upload does after firmware.
        /// </summary>
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            ComboItem item = (ComboItem)cbxUploadType.SelectedItem;
            // The filter alternates labels and patterns, so odd indexes hold ";"-separated
            // patterns. Example: "Firmware (*.bin)|*.bin" gives the pattern "*.bin"; the file
            // "fw.BIN" has the extension ".BIN", which "*.bin" ends with when case is ignored, so
            // the file is listed.
            string[] filter = item.GetFileFilter().Split('|');
            string extension = Path.GetExtension(txtFirmware.Text);
            bool listed = false;
            for (int i = 1; i < filter.Length; i += 2)
            {
                foreach (string pattern in filter[i].Split(';'))
                {
                    // A file with no extension never matches, because an empty extension is
                    // rejected before EndsWith.
                    listed |= extension.Length > 0 && pattern.EndsWith(extension, StringComparison.OrdinalIgnoreCase);
                }
            }
            if (!File.Exists(txtFirmware.Text) || !listed)
            {
                // Index 0 of the split filter is its first label, shown to name the expected file
                // type.
                MessageBox.Show("Please select a file to download (" + item.GetFileFilter().Split('|')[0] + ")!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show(this, "Download file(s)?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            string password = "";
            // The password is filled in by reference; a cancelled prompt returns silently, and
            // other failures show the utility's last error.
            if (!UtPasswordUtility.Tool_VerifyPassword(m_adamUDP.AdamSeriesType, m_adamUDP.GetIP(), ref password))
            {
                if (!UtPasswordUtility.isCancelled())
                {
                    MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }
            using (FormDownload2 download = new FormDownload2(txtFirmware.Text, m_adamUDP.GetIP(), true, 0))
            {
                download.ShowDialog();
                // Stops here unless the download dialog reports success, so no wait or
                // notification follows a failed download.
                if (!download.Succeed)
                {
                    return;
                }
            }
            // Waits the item's reset time before the module is looked for again.
            using (FormWait wait = new FormWait(item.GetResetMilliSecond()))
            {
                wait.ShowDialog();
            }
            // The MAC goes into a new six-byte array, so listeners get their own copy rather than
            // the module entry's array.
            byte[] mac = new byte[6];
            Array.Copy(((AdamInformation)m_adamList[m_iIndex]).Mac, mac, 6);
            // With no subscribers, nothing is raised.
            NetworkSettingChanged?.Invoke(mac);
        }

        private void rdobtEthernetMode_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the radio button being unchecked as well as for the one
            // being checked; the chain reads whichever is now checked and leaves m_EthernetMode
            // unchanged if none is.
            if (rdobtStatic.Checked)
            {
                m_EthernetMode = EthernetMode.Static;
            }
            else if (rdobtDhcp.Checked)
            {
                m_EthernetMode = EthernetMode.DHCP;
            }
            else if (rdobtApipa.Checked)
            {
                m_EthernetMode = EthernetMode.AutoIP;
            }
            UpdateNetworkPanelEnableStatus();
        }

        /// <summary>The addresses can be typed only in static mode.</summary>
        private void UpdateNetworkPanelEnableStatus()
        {
            // DHCP and AutoIP both disable the three address boxes.
            bool bStatic = m_EthernetMode == EthernetMode.Static;
            txtIPAddress.Enabled = bStatic;
            txtSubnetAddress.Enabled = bStatic;
            txtDefaultGateway.Enabled = bStatic;
        }
    }
}
