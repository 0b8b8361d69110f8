/*
 * Handles the OPC UA client session and the device configuration tabs of the module settings form.
 * ReInitialize stores the shared status bar, device tree, device list, UDP socket and timeouts. It
 * then builds the certificate view and refreshes whichever tab is selected. Later tab switches
 * call the same Refresh methods, which read settings from the module over the UDP socket and
 * report failed reads in status bar item 2. The Connect button picks a discovery endpoint before
 * connecting. Apply on the Network tab validates, writes and restarts the module, then rebuilds
 * the tree if the IP changed.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing;
using Advantech.Adam;
using Advantech.AdamForm;
using com.google.zxing;
using com.google.zxing.common;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.Graph;
using Opc.Ua;
using Opc.Ua.Client;
using System.Threading;
using Opc.Ua.Configuration;
using Advantech.OpcUa;
using static Advantech.AdamForm.UtClass;
using Advantech.IOUserCtl;

namespace Advantech.OpcUa
{
    public partial class FormOpcUa : Form
    {
        /// <summary>
        /// Turns a connection failure into a message box. Only a ServiceResultException with a
        /// Result gets a specific text: three identity or session status codes get fixed wording,
        /// and any other code shows the inner result if present, otherwise the result itself. Every
        /// other exception, including one whose Result is null, falls through to the generic
        /// failure message.
        /// </summary>
        public void ShowOpcUaExceptionMessage(Exception ex)
        {
            // The as-cast yields null for any other exception type, which sends it to the generic
            // message below.
            ServiceResultException opcUaEx = ex as ServiceResultException;
            if (opcUaEx != null && opcUaEx.Result != null)
            {
                StatusCode statusCode = opcUaEx.Result.StatusCode;

                if (statusCode == 0x80200000) // 0x80200000 = BadIdentityTokenInvalid
                {
                    MessageBox.Show(
                        "User Identity Token is Invalid",
                        "OPCUA Connection Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand
                    );
                }
                else if (statusCode == 0x80210000) // 0x80210000 = BadIdentityTokenRejected
                {
                    MessageBox.Show(
                        "User identity token is valid but the server has rejected it",
                        "OPCUA Connection Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand
                    );
                }
                else if (statusCode == 0x80560000) // 0x80560000 = BadTooManySessions
                {
                    MessageBox.Show(
                        "The server has reached its maximum number of sessions",
                        "OPCUA Connection Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand
                    );
                }
                else if (opcUaEx.Result != null && opcUaEx.Result.InnerResult != null)
                {
                    MessageBox.Show(
                        opcUaEx.Result.InnerResult.ToString(),
                        "OPCUA Connection Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand
                    );
                }
                else
                {
                    MessageBox.Show(
                        opcUaEx.Result.ToString(),
                        "OPCUA Connection Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand
                    );
                }
                // Returning here keeps the generic message below from also being shown.
                return;
            }
            MessageBox.Show(
                "Connect to OPCUA Server failed!",
                "OPCUA Connection",
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand
            );
            return;
        }
        /// <summary>
        /// Tears down the session and raises the completion event with a "Disconnect" argument.
        /// Each resource is checked for null and cleared after release, so a second call only
        /// updates the status and raises the event again. The reconnect handler is released before
        /// the session is closed, and the close waits up to 3000 ms.
        /// </summary>
        public void Disconnect()
        {
            if (m_reconnectHandler != null)
            {
                m_reconnectHandler.Dispose();
                m_reconnectHandler = null;
            }

            if (m_session != null)
            {
                m_session.Close(3000);
                m_session = null;
            }
            UpdateStatus(false, DateTime.UtcNow, "Disconnected");
            DoConnectComplete(new ConnectionEventArgs("Disconnect"));
        }
        /// <summary>
        /// Asks the server's discovery endpoint for its endpoints and returns one whose URL scheme
        /// matches the discovery URL and whose security mode fits useSecurity, with None meaning
        /// unsecured. If no endpoint matches on both, it takes the first endpoint that has
        /// security, or simply the first one when security is off. It throws
        /// BadSecurityModeRejected when security was requested and none is offered. The host and
        /// port of the result are then rewritten to those of the discovery URL.
        /// </summary>
        public static EndpointDescription SelectEndpoint(string discoveryUrl, bool useSecurity)
        {
            // needs to add the '/discovery' back onto non-UA TCP URLs.
            if (!discoveryUrl.StartsWith(Utils.UriSchemeOpcTcp) && !discoveryUrl.EndsWith("/discovery"))
            {
                discoveryUrl += "/discovery";
            }

            // parse the selected URL.
            Uri uri = new Uri(discoveryUrl);

            // Connect to the server's discovery endpoint and find the available configuration.
            EndpointConfiguration configuration = EndpointConfiguration.Create();
            EndpointDescription endpointDescription = null;

            using (DiscoveryClient client = DiscoveryClient.Create(uri, configuration))
            {
                // GetEndpoints with a null profile list requests every endpoint the server offers.
                EndpointDescriptionCollection endpoints = client.GetEndpoints(null);

                for (int ii = 0; ii < endpoints.Count; ii++)
                {
                    EndpointDescription endpoint = endpoints[ii];

                    // match scheme.
                    if (!endpoint.EndpointUrl.StartsWith(uri.Scheme))
                    {
                        continue;
                    }

                    // check for a match on the security mode.
                    if (useSecurity)
                    {
                        if (endpoint.SecurityMode == MessageSecurityMode.None)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (endpoint.SecurityMode != MessageSecurityMode.None)
                        {
                            continue;
                        }
                    }

                    // pick the first available endpoint by default.
                    if (endpointDescription == null)
                    {
                        endpointDescription = endpoint;
                    }
                }

                // fall back to the first endpoint with the requested security if none matched.
                if (endpointDescription == null && endpoints.Count > 0)
                {
                    for (int ii = 0; ii < endpoints.Count; ii++)
                    {
                        if (!useSecurity || endpoints[ii].SecurityMode != MessageSecurityMode.None)
                        {
                            endpointDescription = endpoints[ii];
                            break;
                        }
                    }
                }

                if (endpointDescription == null && useSecurity)
                {
                    throw new ServiceResultException(StatusCodes.BadSecurityModeRejected, "The server does not offer a secure endpoint.");
                }
            }

            // if a server is behind a firewall it may return URLs that are not accessible to the client.
            // This problem can be avoided by assuming that the domain in the URL used to call 
            // GetEndpoints can be used to access any of the endpoints. This code makes that conversion.
            // Note that the conversion only makes sense if discovery uses the same protocol as the endpoint.
            Uri endpointUrl = Utils.ParseUri(endpointDescription.EndpointUrl);

            // Rewriting only when the schemes match keeps a discovery port from being put on an
            // endpoint of another protocol. For example, if discovery was called on host A port P
            // and the server reports host B, the returned URL uses host A and port P.
            if (endpointUrl != null && endpointUrl.Scheme == uri.Scheme)
            {
                UriBuilder builder = new UriBuilder(endpointUrl);

                builder.Host = uri.DnsSafeHost;
                builder.Port = uri.Port;
                endpointDescription.EndpointUrl = builder.ToString();
            }

            return endpointDescription;
        }
        /// <summary>
        /// Raises m_ConnectComplete on the UI thread. When called from another thread it re-queues
        /// itself through BeginInvoke with the same state and returns, so the handler runs once, on
        /// the form's thread. The state must be an EventArgs, because it is cast before the handler
        /// is called.
        /// </summary>
        private void DoConnectComplete(object state)
        {
            if (m_ConnectComplete != null)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new WaitCallback(this.DoConnectComplete), state);
                    return;
                }
                m_ConnectComplete(this, (EventArgs)state);
            }
            return;
        }
        /// <summary>
        /// Besides closing the session, clears the browse tree, the attribute list and the
        /// monitored item list, and re-enables the connect controls that btnConnect_Click disables.
        /// </summary>
        private void btnDisConnect_Click(object sender, EventArgs e)
        {
            Disconnect();
            BrowseNodesTV.Nodes.Clear();
            AttributesLV.Items.Clear();
            MonitoredItemsLV.Items.Clear();
            btnConnect.Enabled = true;
            cbxUseSecurity.Enabled = true;
        }

        /// <summary>
        /// Connection is done in two stages. Endpoint selection and the optional credential dialog
        /// run inside the try, so discovery failures are shown by ShowOpcUaExceptionMessage. The
        /// actual connect runs after it.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            ConfiguredEndpoint endpoint = null;
            try
            {
                // The checkbox value is kept in a field so that later code reads the same choice
                // that was used for endpoint selection.
                m_bUseSecurityCK = cbxUseSecurity.Checked;
                EndpointDescription endpointDescription = SelectEndpoint(txtOpcUaServer.Text, m_bUseSecurityCK);
                EndpointConfiguration endpointConfiguration = EndpointConfiguration.Create(m_configuration);
                endpoint = new ConfiguredEndpoint(null, endpointDescription, endpointConfiguration);

                if (m_bUseSecurityCK)
                {
                    // The dialog is given the chosen endpoint's security policy and is pre-filled
                    // with the last accepted password, which is kept in m_defaultConnectPassword
                    // across connects.
                    FormOpcuaUserPwd form = new FormOpcuaUserPwd(endpoint.Description.SecurityPolicyUri, DefaultUserName, m_defaultConnectPassword);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        m_defaultConnectPassword = form.m_szPassword;
                    }
                    else
                    {
                        // Cancelling the credential dialog aborts the connect with no message.
                        return;
                    }
                }
            }
            catch (Exception exception)
            {
                ShowOpcUaExceptionMessage(exception);
                return;
            }

            // The connect controls are locked only when ConnectOpcServer returns non-null and a
            // session exists. Otherwise they stay enabled so the user can retry.
            if (ConnectOpcServer(endpoint, m_defaultConnectPassword) != null)
            {
                if (m_session != null)
                {
                    btnConnect.Enabled = false;
                    cbxUseSecurity.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Only reports a session that exists but is no longer connected. With no session at all,
        /// nothing happens.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if ((m_session != null) && (!m_session.Connected))
            {
                MessageBox.Show("Session is closed", "Error");
            }
        }

        /// <summary>
        /// Moves the caret to the end and scrolls there, so the newest status text stays in view as
        /// text is added.
        /// </summary>
        private void rtBxStatus_TextChanged(object sender, EventArgs e)
        {
            rtBxStatus.SelectionStart = rtBxStatus.TextLength;
            rtBxStatus.ScrollToCaret();
        }
        /// <summary>
        /// Closing the form ends any open session through the same path as the Disconnect button.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Disconnect();
        }

        /// <summary>
        /// Binds the form to the device at i_iIndex in adamList and refreshes the current tab. The
        /// references are stored in fields that every other method reads, so this must run before
        /// any tab refresh. i_iTimeout needs at least three entries, because ApplyNetwork uses
        /// index 2. Any exception shows "Initialize Failed!".
        /// </summary>
        public void ReInitialize(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, int[] i_iTimeout)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                m_statusBarMain = statusBarMain;
                m_tcpTree = tree;
                m_adamList = adamList;
                m_adamUDP = adamUDP;
                m_iTimeout = i_iTimeout;
                m_iIndex = i_iIndex;
                byte[] IP = ((AdamInformation)m_adamList[m_iIndex]).IP;
                string strIP = String.Format("{0}.{1}.{2}.{3}", IP[0], IP[1], IP[2], IP[3]);
                m_szIpAddr = strIP;
                // The security policy group is shown only when the firmware meets the minimum
                // detail version, and the flag set here also enables the policy read in
                // RefreshNetwork. Nothing in this method sets it back to false.
                if (UtClass.ChkFwDetailVersionSupport(ref m_adamUDP, "1.21 B12") == 1)
                {
                    m_bIsSecurityPolicySupported = true;
                    gbxOpcuaSecurityPolicy.Visible = true;
                }
                // Runs before the tab refresh so that RefreshCertManagement finds the presenter if
                // the Cert tab is the selected one.
                SetupCertificateManagement();
                if (tabControlMain.SelectedTab == tabPageNetwork)
                {
                    RefreshNetwork();
                }
                else if (tabControlMain.SelectedTab == tabPageOpcUa)
                {
                    RefreshOpcUa();
                }
                else if (tabControlMain.SelectedTab == tabPagePassword)
                {
                    RefreshChangePassword();
                }
                else if (tabControlMain.SelectedTab == tabPageFirmware)
                {
                    RefreshFirmware();
                }
                else if (tabControlMain.SelectedTab == tabPageCert)
                {
                    RefreshCertManagement();
                }
                else
                {
                    RefreshModuleInfo();
                }

                UtClass.SetToolTip(pbxSecurityModelInfo, 
                    "Security Policy Information", 
                    "If security is enabled, the utility will use the Basic128 security policy for the connection.");
                Cursor.Current = Cursors.Default;

            }
            catch (Exception)
            {
                MessageBox.Show("Initialize Failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Attached to the certificate view's RestartModule event. It returns whether the module
        /// accepted the restart command.
        /// </summary>
        private bool RestartModule()
        {
            return m_adamUDP.Adam6300().ModuleRestart();
        }
        /// <summary>
        /// Builds a REST session keyed by the module MAC, in colon-separated form such as
        /// 00:D0:C9:11:22:33, and attaches a certificate view to the Cert tab. Each call replaces
        /// the previous view on the tab, so repeated ReInitialize calls keep a single view.
        /// </summary>
        private void SetupCertificateManagement()
        {
            // Both values are filled by ParseVersion below and are only read after it has
            // succeeded.
            int iQuoFw;
            float fVFwR;

            // A new REST client and session manager are created on each call, keyed by the
            // module's UDP address and MAC, and handed to the presenter created below.
            AdvHttpClient advHttpClient = new AdvHttpClient();
            string mUdpIp = m_adamUDP.GetIP();
            string mMacAddress = BitConverter.ToString(((AdamInformation)m_adamList[m_iIndex]).Mac).Replace("-", ":");
            var adamRestfulClient = new AdamRestfulClient(mUdpIp, mMacAddress, advHttpClient, false);
            var adamRestfulSessMgr = new DeviceSessionManager();
            adamRestfulSessMgr.CreateSession(mMacAddress, mUdpIp, adamRestfulClient, 0);

            // Unhooking the event and disposing the old view before adding the new one keeps the
            // old control from still calling RestartModule.
            if (m_settingCertificate != null)
            {
                m_settingCertificate.RestartModule -= RestartModule;
                tabPageCert.Controls.Remove(m_settingCertificate);
                m_settingCertificate.Dispose();
            }
            m_settingCertificate = new SettingCertificate(m_storePathBase, m_statusBarMain);
            m_settingCertificate.RestartModule += RestartModule;
            tabPageCert.Controls.Add(m_settingCertificate);
            m_settingCertificate.Dock = DockStyle.Fill;
            m_settingCertificatePres = new SettingCertificatePres(m_settingCertificate, adamRestfulSessMgr, mMacAddress);

            string szFw;
            string strQuotiety;
            if (m_adamUDP.Configuration().GetFirmwareVer(out szFw))
            {
                Adam.Configuration.ParseVersion(ref szFw, out strQuotiety, out fVFwR, out iQuoFw);
            }
            else
            {
                // If the firmware version cannot be read, the view and presenter exist but none of
                // the capability flags below are set. The presenter then keeps whatever its own
                // defaults are.
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
                return;
            }

            m_settingCertificatePres.CerManageLocalCertSupported = true;
            m_settingCertificatePres.CerManageCaCertSupported = false;
            // Both the parsed release value and the build number must reach their thresholds. For
            // example, a release of 1.21 with build 7 turns on authentication, ignore-restart,
            // self-signing and add-to-trust-list, but not certificate type selection, which needs
            // build 9 or later.
            if (fVFwR >= 1.21 && iQuoFw >= 5)
            {
                m_settingCertificatePres.CerManageNeedAuth = true;
                m_settingCertificatePres.CerManageIgnoreRestart = true;
                m_settingCertificatePres.CerManageSelfSignSupported = true;
                m_settingCertificatePres.CerManageLocalCertAddToTrustListSupported = true;
            }
            if (fVFwR >= 1.21 && iQuoFw >= 9)
            {
                m_settingCertificatePres.CerManageCertTypeSelectSupported = true;
            }

        }
        /// <summary>
        /// Does nothing until SetupCertificateManagement has created the presenter. When the
        /// firmware needs authentication, the user must first pass the password check, and the
        /// password they entered is given to the presenter with DefaultUserName. A failed check
        /// shows the error and leaves the views uninitialized. The views are initialized before the
        /// presenter refreshes them.
        /// </summary>
        private void RefreshCertManagement()
        {
            if (m_settingCertificatePres != null)
            {
                if (m_settingCertificatePres.CerManageNeedAuth)
                {
                    string strPassword = "";
                    if (!UtPasswordUtility.Tool_VerifyPassword(m_adamUDP.AdamSeriesType, m_adamUDP.GetIP(), ref strPassword))
                    {
                        MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "! Operations related to the module's certificate cannot be performed.", "Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        return;
                    }
                    m_settingCertificatePres.SetAuthorization(DefaultUserName, strPassword);
                }

                m_settingCertificate.InitializeCertificateViews();
                m_settingCertificatePres.RefreshCertManagement();
            }
        }
        /// <summary>
        /// Fills the Module Info tab from separate module queries. Each failed query adds its own
        /// "...failed;" note to status bar item 2, which is cleared first, and the remaining
        /// queries still run. The module name decides the type text and m_Adam6000Type, and also
        /// sets up the drag view and the two Modbus tables.
        /// </summary>
        private void RefreshModuleInfo()
        {
            string strAdamType = null;
            string strType = null;
            string strFWVer = "";
            string strIOFWVer = "";
            string strRTC = "";
            string strQuotiety = "";
            float fVFwR = 0;
            int iQuoFw = 0;
            string strIP = null;

            txtFwVersion.Width = 400;

            m_statusBarMain.Items[2].Text = string.Empty;
            if (m_adamUDP.Configuration().GetFirmwareVer(out strFWVer))
            {
                // ParseVersion takes the string by ref, so the text shown in the box is the string
                // as ParseVersion leaves it.
                Adam.Configuration.ParseVersion(ref strFWVer, out strQuotiety, out fVFwR, out iQuoFw);
                txtFwVersion.Text = strFWVer;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }

            if (m_adamUDP.Configuration().GetAIOFirmwareVer(out strIOFWVer))
            {
                txtAioFwVersion.Text = strIOFWVer;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetIOFirmwareVer() failed;";
            }

            if (m_adamUDP.Configuration().GetSntpTime(out strRTC))
            {
                txtRTC.Text = strRTC;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetRTC() failed;";
            }

            AdamInformation aInfo = (AdamInformation)m_adamList[m_iIndex];
            byte[] IP = aInfo.IP;
            strIP = String.Format("{0}.{1}.{2}.{3}", IP[0], IP[1], IP[2], IP[3]);
            ByteMatrix bmQrcode = new com.google.zxing.MultiFormatWriter().encode("http://" + strIP,
                                                                                  BarcodeFormat.QR_CODE,
                                                                                  picBoxQrCodeImg.Height,
                                                                                  picBoxQrCodeImg.Height);
            System.Drawing.Bitmap bmQrcodeBitmap = ToQrBitmap(bmQrcode);
            picBoxQrCodeImg.Image = (Image)bmQrcodeBitmap;
            picBoxQrCodeImg.Tag = "http://" + strIP;

            txtName.Text = aInfo.DeviceName;
            txtDescription.Text = aInfo.Description;
            labelSupport5kModule.Visible = false;
            rtbSupport5kModule.Visible = false;


            if (m_adamUDP.Configuration().GetModuleName(out strAdamType))
            {
                strAdamType = UtClass.GetModuleDisplayName(strAdamType);
                // The specific prefixes are checked before the generic "63" branch, because "63"
                // also matches every one of them. A name outside these prefixes gets "Others" and
                // leaves m_Adam6000Type unchanged.
                if (strAdamType.StartsWith("6317"))
                {
                    strType = "ADAM-6317: 8AI/11DI/10DO Isolated IoT OPC UA Ethernet Remote I/O";
                    m_Adam6000Type = Adam6000Type.Adam6317;
                }

                else if (strAdamType.StartsWith("6315"))
                {
                    strType = "ADAM-6315: 8AI/6DI/8DO Isolated IoT OPC UA Ethernet Remote I/O";
                    m_Adam6000Type = Adam6000Type.Adam6315;
                }

                else if (strAdamType.StartsWith("6350"))
                {
                    // On this model the Modbus table tab is removed when the firmware is below the
                    // minimum detail version.
                    if (UtClass.ChkFwDetailVersionSupport(ref m_adamUDP, "1.20 B01") != 1)
                    {
                        tabControlMain.TabPages.Remove(tabPageModbusTable);
                    }
                    strType = "ADAM-6350: 18DI/18DO Isolated IoT OPC UA Ethernet Remote I/O";
                    m_Adam6000Type = Adam6000Type.Adam6350;
                }
                else if (strAdamType.StartsWith("6360D"))
                {
                    strType = "ADAM-6360D: 8 SSR Relay/14DI/6DO Isolated IoT OPC UA Ethernet Remote I/O";
                    m_Adam6000Type = Adam6000Type.Adam6360D;
                }
                else if (strAdamType.StartsWith("6366"))
                {
                    strType = "ADAM-6366: 6 Relay/18DI/6DO Isolated IoT OPC UA Ethernet Remote I/O";
                    m_Adam6000Type = Adam6000Type.Adam6366;
                }
                else if (strAdamType.StartsWith("63"))
                {
                    strType = "ADAM-6300 OPCUA module";
                    m_Adam6000Type = Adam6000Type.Non;
                }
                else
                {
                    strType = "Others";
                }

                // The drag helper links the browse tree to the monitored item list, and DragFinish
                // reports each completed drag.
                DragTreeView = new DragTreeViewToListView(BrowseNodesTV, MonitoredItemsLV);
                DragTreeView.DragFinish += EventHandler_DragTreeView_DragFinish;

                // The firmware strings passed here are empty if their reads failed above.
                ModbusTableInit(dataGridView0X, ModbusTableType.Table_0X, strFWVer, strIOFWVer);
                ModbusTableInit(dataGridView4X, ModbusTableType.Table_4X, strFWVer, strIOFWVer);

                // The summary list is rebuilt as a single row, so repeated refreshes do not add
                // rows.
                m_statusBarMain.Items[0].Text = "ADAM-" + strAdamType + ":";
                listView1.Items.Clear();
                listView1.Items.Add(new ListViewItem());
                listView1.Items[0].SubItems.Add(strAdamType);
                listView1.Items[0].SubItems.Add(strType);

            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetModuleName() failed;";
            }

            btnEnableLocate.Text = "Enable";

            // An RTC reply that begins with "B" is treated as an IO board failure. The user is
            // told to upgrade the IO firmware.
            if (strRTC.StartsWith("B"))
            {
                MessageBox.Show("IO board function error. Please upgrade IO firmware.", "Error");
            }
        }

        /// <summary>
        /// Fills the Network tab from the cached device entry, then queries the module for its OPC
        /// UA security, Modbus server and OPC UA port settings. The values shown are also saved in
        /// the m_ fields so the last applied state is known. Each query that fails hides only its
        /// own panel. The application settings group is shown if at least one of them succeeded.
        /// </summary>
        private void RefreshNetwork()
        {
            byte[] addr;
            AdamInformation aInfo;
            aInfo = (AdamInformation)m_adamList[m_iIndex];
            m_statusBarMain.Items[2].Text = string.Empty;

            addr = aInfo.Mac;
            // Each of the six MAC bytes is written as two uppercase hex digits joined by hyphens.
            // ApplyNetwork later splits this text on '-' to rebuild the MAC.
            txtMacAddress.Text = addr[0].ToString("X02") + "-" + addr[1].ToString("X02") + "-" +
                                 addr[2].ToString("X02") + "-" + addr[3].ToString("X02") + "-" +
                                 addr[4].ToString("X02") + "-" + addr[5].ToString("X02");

            m_EthernetMode = (EthernetMode)aInfo.EthernetMode;

            // Only the three known modes select a radio button. Any other value leaves the buttons
            // as they were.
            switch (m_EthernetMode)
            {
                case EthernetMode.Static:
                    rdobtStatic.Checked = true;
                    break;
                case EthernetMode.DHCP:
                    rdobtDhcp.Checked = true;
                    break;
                case EthernetMode.AutoIP:
                    rdobtApipa.Checked = true;
                    break;
            }

            // Saved from the radio button, not from m_EthernetMode, so an unknown mode keeps the
            // previous button state.
            m_bIsDhcpMode = rdobtDhcp.Checked;

            addr = aInfo.IP;
            txtIPAddress.Text = string.Format("{0}.{1}.{2}.{3}", addr[0], addr[1], addr[2], addr[3]);
            m_IPAddress = txtIPAddress.Text;

            addr = aInfo.Subnet;
            txtSubnetAddress.Text = string.Format("{0}.{1}.{2}.{3}", addr[0], addr[1], addr[2], addr[3]);
            m_SubnetAddress = txtSubnetAddress.Text;

            addr = aInfo.Gateway;
            txtDefaultGateway.Text = string.Format("{0}.{1}.{2}.{3}", addr[0], addr[1], addr[2], addr[3]);
            m_DefaultGateway = txtDefaultGateway.Text;

            UpdateNetworkPanelEnableStatus();

            if (aInfo.HostIdle)
            {
                if (txtHostIdle.Visible == false)
                {
                    txtHostIdle.Visible = true;
                    label12.Visible = true;
                    label10.Visible = true;
                }

                // The idle time is seconds plus a millisecond part, so 5 seconds and 250 ms gives
                // 5.25, shown as "5.25".
                double dtimespan = 1.0 * aInfo.HostIdleTime + aInfo.HostIdleTimeMsPart / 1000.0;
                txtHostIdle.Text = dtimespan.ToString("0.00");

                txtHostIdle.ReadOnly = false;
            }

            bool bSupport6K = false;

            bool bEnable;
            if (m_adamUDP.Adam6300().GetOpcUaSecurityStatus(out bEnable))
            {
                cbxOpcEnableSec.Checked = bEnable;
                bSupport6K = true;
            }
            else
            {
                panelSecurityConnect.Visible = false;
            }

            bool bModbusServerEnable;
            if (m_adamUDP.Adam6300().GetModbusServerEnable(out bModbusServerEnable))
            {
                cbxEnableModbusSrv.Checked = bModbusServerEnable;
                bSupport6K = true;
            }
            else
            {
                panelEnableModbusServer.Visible = false;
            }

            int iOpcuaPort;
            if (m_adamUDP.Adam6300().GetOpcuaConnectPort(out iOpcuaPort))
            {
                txtOpcuaPortNum.Text = iOpcuaPort.ToString();
                bSupport6K = true;
            }
            else
            {
                panelSetOpcuaPort.Visible = false;
            }

            if (m_bIsSecurityPolicySupported)
            {
                RefreshOpcuaSecurityPolicy();
            }

            gpxAppNetworkSetting.Visible = bSupport6K;
        }

        /// <summary>
        /// Resets the upload choices to a single firmware entry. The entry allows .bin or .hex
        /// files and uses a 10000 timeout value and DownloadType.Firmware.
        /// </summary>
        private void RefreshFirmware()
        {
            m_statusBarMain.Items[2].Text = string.Empty;

            cbxUploadType.Items.Clear();
            cbxUploadType.Items.Add(new ComboItem("System or IO Firmware File", "$NotUsed\r", "Firmware files (*.bin)|*.bin|Core firmware files(*.hex)|*.hex", 10000, DownloadType.Firmware));
            cbxUploadType.SelectedIndex = 0;
        }

        private void RefreshChangePassword()
        {
            m_statusBarMain.Items[2].Text = string.Empty;
            txtOldPassword.Text = "";
            txtNewPassword.Text = "";
            txtVerifyPassword.Text = "";
            btnResetPassword.Visible = true;
        }

        /// <summary>
        /// Builds the server URL from the cached device IP and the module's OPC UA port. The port
        /// falls back to 4840 when it cannot be read. If a session already exists, Connect stays
        /// disabled so a second session is not opened from this tab.
        /// </summary>
        private void RefreshOpcUa()
        {
            byte[] IP = ((AdamInformation)m_adamList[m_iIndex]).IP;
            string strIP = String.Format("{0}.{1}.{2}.{3}", IP[0], IP[1], IP[2], IP[3]);
            int iPort;
            if (!m_adamUDP.Adam6300().GetOpcuaConnectPort(out iPort))
            {
                iPort = 4840;
            }
            txtOpcUaServer.Text = String.Format("opc.tcp://{0}:{1}", strIP, iPort);
            m_szIpAddr = strIP;
            if (m_session != null)
            {
                btnConnect.Enabled = false;
            }
        }

        /// <summary>
        /// Each bit of the policy byte drives one checkbox: 0x01 None, 0x02 Basic128Rsa15 sign,
        /// 0x04 Aes256Sha256RsaPss sign, 0x08 Basic128Rsa15 encrypt, 0x10 Aes256Sha256RsaPss
        /// encrypt. For example 0x0B, which is 0x01|0x02|0x08, checks None and both Basic128Rsa15
        /// boxes.
        /// </summary>
        private void RefreshOpcuaSecurityPolicy()
        {
            byte bSecurityPolicy = 0;
            if (m_adamUDP.Adam6300().GetOpcUaSecurityPolicy(ref bSecurityPolicy))
            {
                chbxPolicyNone.Checked = (bSecurityPolicy & 0x01) > 0;
                chbxPolicyBasic128Rsa15_Sign.Checked = (bSecurityPolicy & 0x02) > 0;
                chbxPolicyBasic128Rsa15_Encrypt.Checked = (bSecurityPolicy & 0x08) > 0;
                chbxPolicyAes256Sha256RsaPss_Sign.Checked = (bSecurityPolicy & 0x04) > 0;
                chbxPolicyAes256Sha256RsaPss_Encrypt.Checked = (bSecurityPolicy & 0x10) > 0;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetOpcUaSecurityPolicy() failed;";
            }
        }

        public void DisableButtonsOnNetworkTab()
        {
            btnApplyNetwork.Enabled = false;
        }

        /// <summary>
        /// Refreshes the newly selected tab from the module, with the wait cursor shown during
        /// device I/O. Any exception is caught and reported with the name of the refresh that
        /// failed. A failure on the OPC UA tab or on a tab not listed shows no message.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            m_statusBarMain.Items[2].Text = string.Empty;
            try
            {
                if (tabControlMain.SelectedTab == tabPageModuleInfo)
                {
                    RefreshModuleInfo();
                }
                else if (tabControlMain.SelectedTab == tabPageNetwork)
                {
                    RefreshNetwork();
                }
                else if (tabControlMain.SelectedTab == tabPageOpcUa)
                {
                    RefreshOpcUa();
                }
                else if (tabControlMain.SelectedTab == tabPageFirmware)
                {
                    RefreshFirmware();
                }
                else if (tabControlMain.SelectedTab == tabPageCert)
                {
                    RefreshCertManagement();
                }
                else if (tabControlMain.SelectedTab == tabPagePassword)
                {
                    RefreshChangePassword();
                }
            }
            catch
            {
                if (tabControlMain.SelectedTab == tabPageModuleInfo)
                    MessageBox.Show("RefreshModuleInfo() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageNetwork)
                    MessageBox.Show("RefreshNetwork() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPagePassword)
                    MessageBox.Show("RefreshChangePassword() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageFirmware)
                    MessageBox.Show("RefreshFirmware() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageCert)
                    MessageBox.Show("RefreshCertManagement() failed!", "Information");

            }
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// The host idle text is normalized to the supported decimal precision before it is
        /// applied, so the text written to the module and the text parsed afterwards match. After a
        /// successful apply, the applied values become the new saved state. The MAC is copied and
        /// passed to NetworkSettingChanged for DHCP. Otherwise, when host idle is editable, the
        /// list entry's idle time is updated from the text.
        /// </summary>
        private void btnApplyNetwork_Click(object sender, EventArgs e)
        {
            if (((AdamInformation)m_adamList[m_iIndex]).HostIdle)
            {
                string txtContent = txtHostIdle.Text;
                Advantech.AdamForm.UtClass.HostIdleTimeHelper.ValidateDecimalPrecision(ref txtContent);
                txtHostIdle.Text = txtContent;
            }

            if (ApplyNetwork(txtIPAddress.Text, txtSubnetAddress.Text, txtDefaultGateway.Text, txtHostIdle.Text, txtHostIdle.ReadOnly))
            {
                m_bIsDhcpMode = rdobtDhcp.Checked;
                m_IPAddress = txtIPAddress.Text;
                m_SubnetAddress = txtSubnetAddress.Text;
                m_DefaultGateway = txtDefaultGateway.Text;

                if (rdobtDhcp.Checked || (m_bIsDhcpMode != rdobtDhcp.Checked))
                {
                    AdamInformation aInfo = (AdamInformation)m_adamList[m_iIndex];
                    byte[] addr = new byte[6];
                    Array.Copy(aInfo.Mac, addr, 6);
                    NetworkSettingChanged(addr);
                }
                else
                {
                    if (!txtHostIdle.ReadOnly)
                    {
                        int sec = 0;
                        int mSec = 0;
                        // Splits the decimal text into whole seconds and milliseconds, so "5.25"
                        // gives 5 and 250, matching the way RefreshNetwork builds the display.
                        Advantech.AdamForm.UtClass.HostIdleTimeHelper.ParseDecimalString(txtHostIdle.Text.ToString(), ref sec, ref mSec);
                        ((AdamInformation)m_adamList[m_iIndex]).HostIdleTime = sec;
                        ((AdamInformation)m_adamList[m_iIndex]).HostIdleTimeMsPart = mSec;
                    }
                }
            }
        }
        /// <summary>
        /// Validates the new settings on a copy of the device entry, writes them to the module
        /// after a password check, then restarts the module and waits. It returns true only if the
        /// write succeeded. If the IP changed, the device tree is rebuilt and the UDP socket is
        /// reconnected.
        /// </summary>
        private bool ApplyNetwork(string strIP, string strSubnet, string strGateway, string strHostIdle, bool bHostIdleReadOnly)
        {
            int i;
            bool bSuccessed = true;
            AdamInformation aInfo = (AdamInformation)m_adamList[m_iIndex];
            AdamInformation nInfo = new AdamInformation();
            AdamInformation am;
            AdamType adamType;
            string[] IP;
            string strOldIP;

            string[] value = txtMacAddress.Text.Split('-');

            // All edits go to nInfo, a copy, so the cached entry is only overwritten after the
            // module accepts the change.
            aInfo.CopyTo(ref nInfo);
            strOldIP = strIP;

            // Addresses are only validated in static mode. Each later check runs only if every
            // earlier one passed, so the user sees just the first error. The IP class check asks
            // its own yes/no question and shows no error box here.
            if (m_EthernetMode == EthernetMode.Static)
            {
                if (!IsValidIP(strIP, ref nInfo))
                {
                    MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    bSuccessed = false;
                }
                if (bSuccessed && !IsValidSubnet(strSubnet, ref nInfo))
                {
                    MessageBox.Show("The subnet address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    bSuccessed = false;
                }
                if (bSuccessed && (!ClassBasicFcn.IsValidIPClassWithYesNoQuestion(strIP, strSubnet)))
                {
                    bSuccessed = false;
                }
                if (bSuccessed && !IsValidGateway(strGateway, ref nInfo))
                {
                    MessageBox.Show("The default gateway is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    bSuccessed = false;
                }
            }

            // Stores the mode code the device expects: 0 for static, 1 for DHCP, 2 for AutoIP.
            switch (m_EthernetMode)
            {
                case EthernetMode.Static:
                    nInfo.EthernetMode = 0x00;
                    break;
                case EthernetMode.DHCP:
                    nInfo.EthernetMode = 0x01;
                    break;
                case EthernetMode.AutoIP:
                    nInfo.EthernetMode = 0x02;
                    break;
            }

            if (nInfo.HostIdle)
            {
                // This helper can set bSuccessed to false, which then skips the write below.
                Advantech.AdamForm.UtClass.HostIdleTimeHelper.ApplyHostIdleTimeWithDecimal(strHostIdle, ref nInfo, ref bSuccessed);
            }

            if (m_bCanChangeMac)
            {
                byte[] strMac = new byte[6];
                // Each hyphen-separated hex pair from the MAC text box becomes one byte.
                for (i = 0; i < value.Length; i++)
                {
                    strMac[i] = Convert.ToByte(value[i], 16);
                }
                nInfo.NewMac = strMac;
                strMac = null;
            }

            if (bSuccessed)
            {
                // Reset so that any path that does not reach a successful write returns false.
                bSuccessed = false;

                string password = "";
                bool bPwVerified = UtPasswordUtility.Tool_VerifyPassword(m_adamUDP.AdamSeriesType, m_adamUDP.GetIP(), ref password);
                if (bPwVerified)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The network write and the restart command both use the third timeout value.
                    bSuccessed = UtClass.SetAdamInformationEx(AdamInfoType.NetWork, m_iTimeout[2], nInfo);
                    if (bSuccessed)
                    {
                        UtClass.SetAdamInformationEx(AdamInfoType.RestartModule, m_iTimeout[2], nInfo);
                        // FormWait is shown modally for 8000 so the module has time to restart
                        // before the tree and socket are touched.
                        FormWait formWait = new FormWait(8000);
                        formWait.ShowDialog();
                        formWait.Dispose();
                        MessageBox.Show("Change network done!", "Information");
                        // Only a change in one of the four IP bytes requires the tree rebuild and
                        // socket reconnect. Otherwise the entry is just updated.
                        if (nInfo.IP[0] != aInfo.IP[0] ||
                            nInfo.IP[1] != aInfo.IP[1] ||
                            nInfo.IP[2] != aInfo.IP[2] ||
                            nInfo.IP[3] != aInfo.IP[3])
                        {
                            nInfo.CopyTo(ref aInfo);

                            m_tcpTree.BeginUpdate();

                            // Every node is reinserted from m_adamList, and BeginUpdate and
                            // EndUpdate keep the tree from redrawing for each one.
                            FormUDPSearch.ClearNodes(ref m_tcpTree);
                            for (i = 0; i < m_adamList.Count; i++)
                            {
                                am = (AdamInformation)m_adamList[i];
                                FormUDPSearch.InsertNode(ref m_tcpTree, i, am);
                            }
                            m_tcpTree.EndUpdate();

                            adamType = m_adamUDP.AdamSeriesType;
                            m_adamUDP.Disconnect();
                            // strOldIP holds the strIP argument, so the socket reconnects with the
                            // same series type to the address given in strIP.
                            m_adamUDP.Connect(adamType, strOldIP, ProtocolType.Udp);
                        }
                        else
                        {
                            nInfo.CopyTo(ref aInfo);
                        }
                        bSuccessed = true;
                    }
                    else
                    {
                        bSuccessed = false;
                        MessageBox.Show("Change network failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    // No error is shown if the user cancelled the password prompt.
                    if (!UtPasswordUtility.isCancelled())
                    {
                        MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                }
            }
            nInfo = null;

            return bSuccessed;
        }
    }
}
