/*
 * Finds one device by its MAC address on the local network and associates it with EdgeHub by
 * writing credentials and MQTT settings to it. When shown, the form runs a modal UDP search, keeps
 * the first result whose MAC matches, lists it in the grid and opens a UDP connection that backs
 * the MQTT configuration helpers. Associate then checks for a broker conflict, fetches the device
 * credential, installs X.509 material over the device's REST interface when needed, and pushes the
 * MQTT settings. Closing the form disconnects the UDP socket.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.Adam;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.EdgeHub.Library;
using Advantech.Cloud.Library;

namespace Advantech.EdgeHub
{
	/// <summary>
	/// Summary description for FormEdgeHubAssociateDevice.
	/// </summary>
	public partial class FormEdgeHubAssociateDevice : System.Windows.Forms.Form
	{
        FormUDPSearch udpSearch = null;
        private ArrayList          m_adamList = null;
        private ArrayList          m_adamNetList = null;
        private IEdgeHubLib        m_edgeHubLib = null;
        private string             m_szAdapters = null;
        /// <summary>
        /// Both defaults are overwritten by the constructor and passed on to the UDP search.
        /// </summary>
        private int                m_iDevSearchSrcPort = 502;
        private int                m_iRecvTimeout = 1000;
        /// <summary>
        /// Organization index for the credential request; nothing here changes it from 0.
        /// </summary>
        private int                m_orgIdx = 0;
        /// <summary>
        /// Must match BitConverter.ToString output with dashes removed: uppercase hex without
        /// separators, so for a six-byte MAC 00 1A 2B 3C 4D 5E it must be 001A2B3C4D5E.
        /// </summary>
        private string             m_targetMac = null;
        private string             m_targetIP = null;
        /// <summary>
        /// Set only by the Shown handler on a MAC match, together with m_targetIP and
        /// m_edgeHubDeviceCfgHelper; Associate refuses to run while it is false.
        /// </summary>
        private bool               m_isTargetDeviceFound = false;
        /// <summary>
        /// Opened in the Shown handler and disconnected in FormClosing.
        /// </summary>
        private AdamSocket         adamUDP = null;
        AdamRestfulClient          m_adamRestfulClient = null;
        EdgeHubDeviceCfgHelper     m_edgeHubDeviceCfgHelper = null;

        public FormEdgeHubAssociateDevice(IEdgeHubLib edgeHubLib, string targetMac, int iDevSearchSrcPort, int i_iRecvTimeout)
		{
			InitializeComponent();
			StartPosition = FormStartPosition.CenterScreen;
            m_edgeHubLib = edgeHubLib;
            m_iDevSearchSrcPort = iDevSearchSrcPort;
            m_iRecvTimeout = i_iRecvTimeout;
            m_targetMac = targetMac;
            InitDataGridView();
        }

        /// <summary>
        /// Adds one item per MQTT client as decimal strings, so ClientCount 2 gives 0 and 1, and
        /// btnOk_Click converts the selected text back to the index. Preselecting the first item
        /// gives an index even when the panel stays hidden.
        /// </summary>
        private void LoadMqttClientIndexItems(AdamMqttConfig adamMqttConfig)
        {
            for (int i = 0; i < adamMqttConfig.ClientCount; i++)
            {
                cbxMqttClientIdx.Items.Add(i.ToString());
            }

            if (cbxMqttClientIdx.Items.Count > 0)
                cbxMqttClientIdx.SelectedIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (m_isTargetDeviceFound == false)
            {
                MessageBox.Show("The target device is not found.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Cursor = Cursors.WaitCursor;
            // Set on the helper before any of its calls below.
            m_edgeHubDeviceCfgHelper.MqttClientIdx = Convert.ToInt32(cbxMqttClientIdx.SelectedItem.ToString());

            // Stops if EdgeHub is already enabled on another client of a dual-broker device.
            if (m_edgeHubDeviceCfgHelper.IsServerConflictInDualBroker())
            {
                Cursor = Cursors.Default;
                MessageBox.Show(
                    $"EdgeHub service is already enabled on another client.");
                return;
            }

            // Requests the credential for the organization index and target MAC; on success it is
            // read back through CurrentDevCredential.
            if (m_edgeHubLib.HttpGetDeviceCredential(m_orgIdx, m_targetMac))
            {
                // Certificates are written to the device only when the X.509 status is not
                // Available; the REST client targets the IP found by the search, and a failed
                // configuration returns before any MQTT settings are written.
                if (m_edgeHubLib.CurrentDevCredential.X509.Status != X509Status.Available)
                {
                    AdvHttpClient adapter = new AdvHttpClient();
                    m_adamRestfulClient = new AdamRestfulClient(m_targetIP, m_targetMac, adapter, false);
                    ConfigureX509Data x509Data = new ConfigureX509Data()
                    {
                        Ca = m_edgeHubLib.CurrentDevCredential.X509.Ca,
                        MqttCert = m_edgeHubLib.CurrentDevCredential.X509.MqttCert,
                        ApiUrlBase = m_edgeHubLib.ApiUrlBase,
                    };
                    ConfigureX509Helper x509Helper = new ConfigureX509Helper(x509Data, m_adamRestfulClient);

                    if (x509Helper.ConfigureX509OnDevice(m_edgeHubDeviceCfgHelper.MqttClientIdx) == false)
                    {
                        Cursor = Cursors.Default;
                        return;
                    }
                }

                // Only a successful MQTT write closes the form; a failure leaves it open for
                // another try.
                if (m_edgeHubDeviceCfgHelper.SetupMqttSettingToDevice(m_edgeHubLib.CurrentDevCredential))
                {
                    MessageBox.Show("Associate device successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                }
                else
                    MessageBox.Show("Associate device failed.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (m_edgeHubLib.IsTokenExpired())
            {
                // After an expired-token logout the form stays open with a warning; other
                // credential failures get an error message.
                m_edgeHubLib.Logout();
                MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageBox.Show("Get device credential failed.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Reached on every path except the early returns, each of which either never set the
            // wait cursor or reset it already.
            Cursor = Cursors.Default;
        }

        #region Private functions

        /// <summary>
        /// Replaces any columns with four fixed read-only ones filled to the grid width; the Shown
        /// handler adds at most one row in this column order.
        /// </summary>
        void InitDataGridView()
        {
            dgvDeviceInfo.Rows.Clear();
            dgvDeviceInfo.Columns.Clear();

            dgvDeviceInfo.Columns.Add("DeviceName", "Device Name");
            dgvDeviceInfo.Columns.Add("DeviceModel", "Device Model");
            dgvDeviceInfo.Columns.Add("IPAddress", "IP");
            dgvDeviceInfo.Columns.Add("MacAddress", "MAC");

            foreach (DataGridViewColumn col in dgvDeviceInfo.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvDeviceInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvDeviceInfo.AllowUserToAddRows = false;
            dgvDeviceInfo.AllowUserToDeleteRows = false;
            dgvDeviceInfo.AllowUserToResizeRows = false;
            dgvDeviceInfo.AllowUserToResizeColumns = true;
            dgvDeviceInfo.AllowUserToOrderColumns = false;
            dgvDeviceInfo.ReadOnly = true;
            dgvDeviceInfo.MultiSelect = false;

            dgvDeviceInfo.RowHeadersVisible = false;
            dgvDeviceInfo.ColumnHeadersDefaultCellStyle.Font = new Font("Arial", 8, FontStyle.Regular);
            dgvDeviceInfo.RowsDefaultCellStyle.Font = new Font("Arial", 8, FontStyle.Regular);
        }

        /// <summary>
        /// Builds the tree the search form is given: Serial at index 0 and Ethernet at index 1,
        /// which is why adapters go under Nodes[1]. Each adapter node's Tag is its position in the
        /// adapter array, and a final Others node is tagged with its own text.
        /// </summary>
        void InitTreeView(TreeView treeView1)
        {
            int i, length;
            string[] adapterName;
            TreeNode lanNode, node;

            TreeNode serial = new TreeNode("Serial");
            TreeNode ethernet = new TreeNode("Ethernet");
            serial.Name = MainNodeID.SerialNode.ToString();
            ethernet.Name = MainNodeID.EthernetNode.ToString();
            treeView1.Nodes.Add(serial);
            treeView1.Nodes.Add(ethernet);

            // If the adapter lookup fails, only the two top nodes are added; a null array counts
            // as zero adapters.
            if (true == AdamSocket.GetLocalNetwork(out adapterName))
            {
                if (adapterName != null)
                    length = adapterName.Length;
                else
                    length = 0;

                for (i = 0; i < length; i++)
                {
                    // m_szAdapters starts null and concatenation treats null as empty, so adapters
                    // A and B give "A;  B".
                    if (i > 0)
                        m_szAdapters += ";  ";
                    m_szAdapters += adapterName[i];
                    lanNode = new System.Windows.Forms.TreeNode(adapterName[i]);
                    lanNode.ImageIndex = 7;
                    lanNode.SelectedImageIndex = 8;
                    lanNode.Tag = i;
                    treeView1.Nodes[1].Nodes.Add(lanNode);
                }
                node = new System.Windows.Forms.TreeNode("Others");
                node.ImageIndex = 9;
                node.SelectedImageIndex = 10;
                node.Tag = node.Text.ToString();
                treeView1.Nodes[1].Nodes.Add(node);
            }
        }

        /// <summary>
        /// ShowDialog blocks until the search form closes, after which m_adamList holds what it
        /// found.
        /// </summary>
        private void FormEdgeHubAssociateDevice_Shown(object sender, EventArgs e)
        {
            TreeView treeView = new TreeView();
            InitTreeView(treeView);

            m_adamList = new ArrayList();
            m_adamNetList = new ArrayList();
            udpSearch = new FormUDPSearch(ref treeView, ref m_adamList, ref m_adamNetList, m_iRecvTimeout,
                SearchType.Advantech, null, m_iDevSearchSrcPort);
            udpSearch.ShowDialog();
            udpSearch.Dispose();
            udpSearch = null;

            // No results at all gives a message; results without the target MAC give none and
            // leave the grid empty.
            if (m_adamList.Count == 0)
                MessageBox.Show("Unable to find a matching module.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                foreach (AdamInformation adam in m_adamList)
                {
                    // BitConverter gives uppercase pairs joined by dashes; removing the dashes
                    // yields the format m_targetMac must have.
                    string macString = BitConverter.ToString(adam.Mac).Replace("-", "");
                    if (macString == m_targetMac)
                    {
                        // Dotted form of the four IP bytes, so {192,168,1,10} becomes
                        // 192.168.1.10.
                        m_targetIP = $"{adam.IP[0]}.{adam.IP[1]}.{adam.IP[2]}.{adam.IP[3]}";
                        Adam6000Type deviceType = UtClass.GetAdam6000Type(
                            adam.DeviceID[0], adam.DeviceID[1],
                            adam.HardwareType[0], adam.HardwareType[1]);
                        // Enum.GetName returns null for an undefined value, which leaves the model
                        // cell empty.
                        string deviceModelName = Enum.GetName(typeof(Adam6000Type), deviceType);

                        dgvDeviceInfo.Rows.Add(new object[] { adam.DeviceName, deviceModelName, m_targetIP, macString });
                        m_isTargetDeviceFound = true;
                        // Only the first matching entry is used.
                        break;
                    }
                }
            }

            if (m_isTargetDeviceFound)
            {
                // Connects over UDP to port 1025 of the found IP with all three timeouts at 1000;
                // the MQTT config and helper both use this socket, so it stays open until the form
                // closes.
                adamUDP = new AdamSocket();
                adamUDP.SetTimeout(1000, 1000, 1000);
                adamUDP.Connect(m_targetIP, ProtocolType.Udp, 1025);
                AdamMqttConfig adamMqttConfig = new AdamMqttConfig(adamUDP);
                m_edgeHubDeviceCfgHelper = new EdgeHubDeviceCfgHelper(adamMqttConfig);
                LoadMqttClientIndexItems(adamMqttConfig);
                // The client index panel is shown only for dual-broker devices; otherwise the
                // preselected first index is used.
                if (adamMqttConfig.IsSupportDualBroker)
                    pnlMqtt.Visible = true;
            }
        }

        #endregion

        /// <summary>
        /// Runs on every close, including after a successful association; if no device was found
        /// there is no socket to disconnect.
        /// </summary>
        private void FormEdgeHubAssociateDevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(adamUDP != null)
                adamUDP.Disconnect();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
