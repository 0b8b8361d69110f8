/*
 * Sets up a settings form for one networked I/O module picked from a shared device list, then
 * fills its pages with values read back from the module. ReInitialize stores the status bar, tree,
 * list, socket and timeouts that the caller passes in. It works out the model type, hardware word
 * and firmware string from the list entry and hands off to one of three family routines, which
 * trim tabs, columns and captions and decide whether the cloud page stays. It then asks the module
 * for each port and enable setting, records which ones answered in support flags, and hides the
 * panels of those that did not. The refresh routines later read only the settings whose flags are
 * set. The rest are port-apply handlers, numeric key filters, an access check and the module-info
 * and network refreshers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace Advantech.AdamForm
{
    using Advantech.Adam;
    using AdamForm;
    using Advantech.AdamForm.AdamRestfulLib;
    using Advantech.Common;
    using System.Net.Http;

    public partial class FormAdamTCPLocal2 : System.Windows.Forms.Form
    {
        #region Method
        /// <summary>
        /// Expects i_iIndex to be a valid index into adamList and that entry to be an
        /// AdamInformation. The fields are assigned first because the family routines,
        /// SetupCertificateManagement and the refresh methods all read adamUDP, adamList, m_iIndex
        /// and m_statusBarMain through the fields, not through the parameters.
        /// </summary>
        public void ReInitialize(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, int[] i_iTimeout)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Only ReInitializeAdam6000 and ReInitializeAdam6200 can set this to true, and
            // boot-loader mode forces it back to false. The cloud page therefore survives only
            // when a family routine allowed it and the module is not in boot-loader mode.
            bool bMqtt = false;

            this.m_statusBarMain = statusBarMain;
            this.tcpTree = tree;
            this.adamList = adamList;
            this.adamUDP = adamUDP;

            this.m_iTimeout = i_iTimeout;

            this.m_iIndex = i_iIndex;

            // Indexes TabPages[1], so tabControlInfo must hold at least two pages when this runs.
            // The RS485 page is removed for every module.
            tabControlInfo.TabPages.Remove(tabControlInfo.TabPages[1]);
            tabControlMain.TabPages.Remove(tabPageRS485); // Remove RS485_WDT

            AdamInformation info = (AdamInformation)adamList[m_iIndex];
            // Replaces DeviceName on the entry with the string returned by GetModuleDisplayName
            // before any page shows it.
            info.DeviceName = UtClass.GetModuleDisplayName(info.DeviceName);

            // BitConverter reads the two hardware bytes in the machine's byte order; on a
            // little-endian machine bytes {0xCC, 0x45} become 0x45CC. IsM4AdamHwardware is later
            // checked against this value.
            m_iHardwareType = BitConverter.ToInt16(info.HardwareType, 0);
            m_adam6000Type = UtClass.GetAdam6000Type(info.DeviceID[0], info.DeviceID[1], info.HardwareType[0], info.HardwareType[1]);
            // The family routines compare m_moduleFwVersion against firmware thresholds, so this
            // read must come before them. The boolean result is ignored, so on failure the string
            // is whatever the out parameter received.
            adamUDP.Configuration().GetFirmwareVer(out m_moduleFwVersion);
            if (info.HardwareType[0] == 0xF4 && info.HardwareType[1] == 0x45) m_bootLoaderMode = true;

            // The first device-ID byte selects the family. 0x60 and 0x61 have their own routines,
            // and every other value, 0x62 included, goes to ReInitializeAdam6200. The 0x61 routine
            // takes no bMqtt, so the cloud page is never kept for it.
            if (info.DeviceID[0] == 0x60)
            {
                ReInitializeAdam6000(m_adam6000Type, ref bMqtt);
            }
            else if (info.DeviceID[0] == 0x61)
            {
                ReInitializeAdam6100();
            }
            else
            {
                ReInitializeAdam6200(m_adam6000Type, ref bMqtt);
            }

            string tempStr;
            // This refinement runs after the family routine, so that routine saw plain Adam6018.
            // The tab, certificate and cloud decisions below, and the cloud control itself, use
            // the type derived from the module name. It is applied only when GetModuleName
            // succeeds.
            if (m_adam6000Type == Adam6000Type.Adam6018 && adamUDP.Configuration().GetModuleName(out tempStr))
                m_adam6000Type = UtClass.GetAdam6000Type(tempStr);

            // For these types both the stream/event page and the P2P page are dropped, whatever
            // firmware the module reports.
            if (m_adam6000Type == (Adam6000Type)16266 ||
                m_adam6000Type == (Adam6000Type)16268 ||
                m_adam6000Type == (Adam6000Type)6265 ||
                m_adam6000Type == (Adam6000Type)2501 ||
                m_adam6000Type == Adam6000Type.Adam6251E)
            {
                tabControlMain.TabPages.Remove(tabPageStreamEvent);
                tabControlMain.TabPages.Remove(tabP2P);
            }

            // Only these types, or hardware bytes {0xCC, 0x45}, keep the certificate page. Keeping
            // it builds the REST session and presenter now; for every other module the page is
            // removed and no client is created.
            if (m_adam6000Type == Adam6000Type.Adam6251E ||
                m_adam6000Type == Adam6000Type.Adam6250E ||
                (info.HardwareType[0] == 0xCC && info.HardwareType[1] == 0x45) ||
                m_adam6000Type == Adam6000Type.Adam6253E)// secure module
            {
                SetupCertificateManagement();
            }
            else
            {
                tabControlMain.TabPages.Remove(tabPageCertificate);
            }

            // Boot-loader mode overrides what the family routine decided: five pages go and the
            // cloud page is cancelled, even if a firmware check above set bMqtt.
            if (m_bootLoaderMode)
            {
                tabControlMain.TabPages.Remove(tabPageStreamEvent);
                tabControlMain.TabPages.Remove(tabPagePassword);
                tabControlMain.TabPages.Remove(tabP2P);
                tabControlMain.TabPages.Remove(tabSecurity);
                tabControlMain.TabPages.Remove(tabPageFlexibleModbus);
                bMqtt = false;
            }

            if (bMqtt)
            {
                // The cloud control shares this form's socket, type, list index, device list and
                // timeouts. Its password requests are routed to AdamTCPLocal2Cloud_VerifyPassword,
                // which caches a success for the life of the form.
                m_adamTCPLocal2Cloud = new AdamTCPLocal2Cloud(adamUDP, m_adam6000Type, ref m_statusBarMain, m_iIndex, ref adamList, m_iTimeout);
                m_adamTCPLocal2Cloud.VerifyPassword += AdamTCPLocal2Cloud_VerifyPassword;
                tabPageCloud.Controls.Add(m_adamTCPLocal2Cloud);
            }
            else
            {
                tabControlMain.TabPages.Remove(tabPageCloud);
            }

            // The SNMP version group appears only if the family routine left the event sub-tab in
            // place and the socket-based ChkFwSup returns 1 for 6.11.
            if (tabControlStream.TabPages.Contains(tabPageEvent) && UtClass.ChkFwSup(ref adamUDP, 6.11F) == 1)
                gpBoxSnmpVersion.Visible = true;

            int iModTcpPort;
            // Each setting is probed with a Get call whose value is thrown away. Success sets a
            // support flag that RefreshGenericNetworkSettings later uses to decide whether to read
            // the setting again. Failure hides the panel and leaves the flag as it was.
            if (adamUDP.Configuration().GetModbusTcpPort(out iModTcpPort))
            {
                m_SupportChangeModbusTcpPort = true;
            }
            else
            {
                panelModbusTcpPortSetting.Visible = false;
            }

            // For these two types the five panels are hidden without any probe. Their support
            // flags are not set here, so RefreshGenericNetworkSettings skips them unless something
            // else sets them.
            if (m_adam6000Type == (Adam6000Type)16266 ||
                m_adam6000Type == (Adam6000Type)16268)
            {
                panelWebServerPortSetting.Visible = false;
                panelModbusTcpEnableSetting.Visible = false;
                panelWebSrvEnSetting.Visible = false;
                panelP2pGclPortSetting.Visible = false;
                panelDataStreamPortSetting.Visible = false;
            }
            else
            {
                int iWebSvrPort;
                if (adamUDP.Configuration().GetWebServerPort(out iWebSvrPort))
                {
                    m_SupportChangeWebServerPort = true;
                }
                else
                {
                    panelWebServerPortSetting.Visible = false;
                }

                bool bWebSvrEn;
                // bWebSvrEn is only a scratch out target, reused by both the Modbus TCP enable
                // probe and the web server enable probe.
                if (adamUDP.Configuration().GetModbusTcpEnable(out bWebSvrEn))
                {
                    m_SupportChangeModbusTcpEnable = true;
                }
                else
                {
                    panelModbusTcpEnableSetting.Visible = false;
                }

                if (adamUDP.Configuration().GetWebServerEnable(out bWebSvrEn))
                {
                    m_SupportChangeWebServerEnable = true;
                }
                else
                {
                    panelWebSrvEnSetting.Visible = false;
                }

                // Unlike the other settings, P2P/GCL port support comes from IsSupportP2pGclPort
                // rather than from a Get call here.
                m_SupportChangeP2PGCLPort = IsSupportP2pGclPort();
                if (!m_SupportChangeP2PGCLPort)
                {
                    panelP2pGclPortSetting.Visible = false;
                }

                int iDataStreamPort;
                if (adamUDP.Configuration().GetDatastreamPort(out iDataStreamPort))
                {
                    m_SupportChangeDatastreamPort = true;
                }
                else
                {
                    panelDataStreamPortSetting.Visible = false;
                }
            }

            // The network diagnostics controls are made visible for every module; whether they get
            // data depends on RefreshNetwork.
            chbxNetworkDiag.Visible = true;
            btnApplyNetworkDiag.Visible = true;

            // Only the page selected at this moment is filled. Any page not in this chain,
            // including the info page, falls through to RefreshModuleInfo.
            if (tabControlMain.SelectedTab == tabPageNetwork) RefreshNetwork();
            else if (tabControlMain.SelectedTab == tabPageRS485) RefreshRS485WDT();
            else if (tabControlMain.SelectedTab == tabPageStreamEvent) RefreshStreamTrap();
            else if (tabControlMain.SelectedTab == tabPagePassword) RefreshChangePassword();
            else if (tabControlMain.SelectedTab == tabPageFirmware) RefreshFirmware();
            else if (tabControlMain.SelectedTab == tabP2P) RefreshP2PInfo();
            else if (tabControlMain.SelectedTab == tabSecurity) RefreshSecurity();
            else if (tabControlMain.SelectedTab == tabPageFlexibleModbus) RefreshModbusAddress();
            else if (tabControlMain.SelectedTab == tabPageCloud) RefreshCloud();
            else RefreshModuleInfo(); // info

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// A successful check is stored in m_SecPwdPass, so later requests return true without
        /// asking again. A failed check stores false, and the next request asks again.
        /// </summary>
        private bool AdamTCPLocal2Cloud_VerifyPassword()
        {
            if (!m_SecPwdPass)
            {
                m_SecPwdPass = VerifyPasswordRegardingToSecurityMode();
            }

            return m_SecPwdPass;
        }

        private void SetupCertificateManagement()
        {
            // Builds an HTTP-based client to the module's IP, keyed by its MAC. For example, MAC
            // bytes {0x0A,0x1B,0x2C,0x3D,0x4E,0x5F} become "0A-1B-2C-3D-4E-5F" from
            // BitConverter.ToString and then "0A:1B:2C:3D:4E:5F". The same string is used as the
            // session key and passed to the presenter, so the presenter finds the session created
            // here.
            AdvHttpClient advHttpClient = new AdvHttpClient();
            string ip = adamUDP.GetIP();
            string info = BitConverter.ToString(((AdamInformation)adamList[m_iIndex]).Mac)
                .Replace("-", ":");
            AdamRestfulClient adamRestfulClient = new AdamRestfulClient(ip, info, advHttpClient, false);
            DeviceSessionManager deviceSessionManager = new DeviceSessionManager();
            deviceSessionManager.CreateSession(info, ip, adamRestfulClient, 0);

            // The view is docked to fill the certificate tab. The presenter flags that follow
            // require authentication, ignore restart, and allow self-signed and CA certificates
            // but not local certificates or adding them to the trust list.
            m_settingCertificate = new SettingCertificate("", m_statusBarMain);
            tabPageCertificate.Controls.Add(m_settingCertificate);
            m_settingCertificate.Dock = DockStyle.Fill;
            m_settingCertificatePres = new SettingCertificatePres(m_settingCertificate, deviceSessionManager, info);
            m_settingCertificatePres.CerManageNeedAuth = true;
            m_settingCertificatePres.CerManageIgnoreRestart = true;
            m_settingCertificatePres.CerManageSelfSignSupported = true;
            m_settingCertificatePres.CerManageLocalCertSupported = false;
            m_settingCertificatePres.CerManageLocalCertAddToTrustListSupported = false;
            m_settingCertificatePres.CerManageCaCertSupported = true;
        }

        /// <summary>
        /// Handles the 0x60 family in four independent steps: P2P advanced columns, the stream tab
        /// caption and event sub-tab, the MQTT flag, and DNS support. Example: an Adam6050 for
        /// which ChkFwSup rejects 5.06 gets the caption "Stream", loses the event sub-tab and keeps
        /// bMqtt false, because the MQTT step also needs 5.07.
        /// </summary>
        private void ReInitializeAdam6000(Adam6000Type adam6kType, ref bool bMqtt)
        {
            if (adam6kType != Adam6000Type.Adam6017)
            {
                // Any exception from removing the two columns is swallowed, so setup carries on
                // even if they cannot be removed.
                try
                {
                    this.listViewP2P_Adv.Columns.Remove(columnAdvRange);
                    this.listViewP2P_Adv.Columns.Remove(columnAdvOnlyPositiveValid);
                }
                catch
                { }
                chbxUpperHelfValueSetting.Visible = false;
            }

            // An Adam6017 that fails the 5.04 check does not match the list below, so it ends in
            // the last else with "Stream" and no event sub-tab. The 6018 and 6024 entries count
            // only on hardware accepted by IsM4AdamHwardware.
            if (adam6kType == Adam6000Type.Adam6017 && UtClass.ChkFwSup(m_moduleFwVersion, 5.04f))
            {
                tabPageStreamEvent.Text = "Stream/SNMP";
            }
            else
			if( adam6kType == Adam6000Type.Adam6050 ||
			    adam6kType == Adam6000Type.Adam6051 ||
			    adam6kType == Adam6000Type.Adam6052 ||
			    adam6kType == Adam6000Type.Adam6060 ||
			    adam6kType == Adam6000Type.Adam6066 ||
			    (adam6kType == Adam6000Type.Adam6018 && UtClass.IsM4AdamHwardware(m_iHardwareType)) ||
			    (adam6kType == Adam6000Type.Adam6024 && UtClass.IsM4AdamHwardware(m_iHardwareType))
			)
			{
                if( UtClass.ChkFwSup( m_moduleFwVersion, 5.06f ) )
				{
					tabPageStreamEvent.Text = "Stream/SNMP";
				}
                else
                {
                    tabPageStreamEvent.Text = "Stream";
                    // Removing the event sub-tab also keeps the SNMP version group hidden, because
                    // ReInitialize shows that group only while tabControlStream still contains
                    // tabPageEvent.
                    tabControlStream.Controls.Remove(tabPageEvent);
                }
            }
            else
            {
                tabPageStreamEvent.Text = "Stream";
                tabControlStream.Controls.Remove(tabPageEvent);
            }

            // MQTT needs 5.03 for 6017 and 6018, and 5.07 for the digital types and M4 6024. Any
            // other type leaves bMqtt as the caller set it.
            if (adam6kType == Adam6000Type.Adam6017 && UtClass.ChkFwSup(m_moduleFwVersion, 5.03f))
            {
                bMqtt = true;
            }
            else if (adam6kType == Adam6000Type.Adam6018 && UtClass.ChkFwSup(m_moduleFwVersion, 5.03f))
            {
                bMqtt = true;
            }
            else
            if( adam6kType == Adam6000Type.Adam6050 ||
                adam6kType == Adam6000Type.Adam6051 ||
                adam6kType == Adam6000Type.Adam6052 ||
                adam6kType == Adam6000Type.Adam6060 ||
                adam6kType == Adam6000Type.Adam6066 ||
                (adam6kType == Adam6000Type.Adam6024 && UtClass.IsM4AdamHwardware(m_iHardwareType))
            )
			{
                if( UtClass.ChkFwSup( m_moduleFwVersion, 5.07f ) )
				{
					bMqtt = true;
                    // The safety-value group and the longer watchdog text appear only for M4 6024
                    // that passes the 5.07 check and also the detailed "6.04 B10" check.
                    // RefreshNetwork then refreshes the WDT settings whenever this group is
                    // visible.
                    if (adam6kType == Adam6000Type.Adam6024 && UtClass.IsM4AdamHwardware(m_iHardwareType) && UtClass.ChkFwDetailVersionSupport(m_moduleFwVersion, "6.04 B10"))
                    {
                        gbxSafetyValueSetting.Visible = true;
                        lblWdtInfo.Text = "The safety value of each AO/DO channel will be set \r\n" +
                                          "when Communication or P2P/GCL WDT gets triggered.\r\n" +
                                          "Please notice to enable Safety Function in AO/DO menu\r\n" +
                                          "before you apply this function.";
                    }
                }
            }

            // m_SupportDnsSetting controls whether RefreshNetwork loads the DNS group or hides it.
            // Here it is set only for these digital types with a detailed version accepted against
            // "6.15 B24".
            if (adam6kType == Adam6000Type.Adam6050 ||
                adam6kType == Adam6000Type.Adam6051 ||
                adam6kType == Adam6000Type.Adam6052 ||
                adam6kType == Adam6000Type.Adam6060 ||
                adam6kType == Adam6000Type.Adam6066)
            {
                if (UtClass.ChkFwDetailVersionSupport(m_moduleFwVersion, "6.15 B24"))
                {
                    m_SupportDnsSetting = true;
                }
            }
        }

        /// <summary>
        /// The 0x61 family always strips the advanced P2P columns, hides the checkbox, drops the
        /// event sub-tab and removes the cloud page. It never sets DNS support.
        /// </summary>
        private void ReInitializeAdam6100()
        {
            try
            {
                this.listViewP2P_Adv.Columns.Remove(columnAdvRange);
                this.listViewP2P_Adv.Columns.Remove(columnAdvOnlyPositiveValid);
            }
            catch
            { }
            chbxUpperHelfValueSetting.Visible = false;
            tabControlStream.Controls.Remove(tabPageEvent);
            tabControlMain.TabPages.Remove(tabPageCloud);
        }

        /// <summary>
        /// In the 0x62 family only the 6217 keeps the advanced P2P columns. Unlike the 0x60
        /// routine, this one only sets the caption and never removes the event sub-tab. A module
        /// labelled "Stream" still keeps that sub-tab, and with it the chance of showing the SNMP
        /// version group.
        /// </summary>
        private void ReInitializeAdam6200(Adam6000Type adam6kType, ref bool bMqtt)
        {
            if (adam6kType != Adam6000Type.Adam6217)
            {
                try
                {
                    this.listViewP2P_Adv.Columns.Remove(columnAdvRange);
                    this.listViewP2P_Adv.Columns.Remove(columnAdvOnlyPositiveValid);
                }
                catch
                { }
                chbxUpperHelfValueSetting.Visible = false;
            }

            if( adam6kType == Adam6000Type.Adam6224 )
			{
                // The 6224 shows the safety-value group without any firmware check.
                gbxSafetyValueSetting.Visible = true;
			}
            if (adam6kType == Adam6000Type.Adam6217 || adam6kType == Adam6000Type.Adam6224)
            {
                // The 6217 and 6224 need 1.07 for the "Stream/SNMP" caption, while the listed
                // 625x/626x types need only 1.06.
                if (UtClass.ChkFwSup(m_moduleFwVersion, 1.07f))
                {
                    tabPageStreamEvent.Text = "Stream/SNMP";
                }
                else
                {
                    tabPageStreamEvent.Text = "Stream";
                }
            }
            else
            {
                if (adam6kType == Adam6000Type.Adam6250 ||
                    adam6kType == Adam6000Type.Adam6251 ||
                    adam6kType == Adam6000Type.Adam6256 ||
                    adam6kType == Adam6000Type.Adam6260 ||
                    adam6kType == Adam6000Type.Adam6253E ||
                    adam6kType == Adam6000Type.Adam6250E ||
                    adam6kType == Adam6000Type.Adam6266)
                {
                    if (UtClass.ChkFwSup(m_moduleFwVersion, 1.06f))
                    {
                        tabPageStreamEvent.Text = "Stream/SNMP";
                    }
                    else
                    {
                        tabPageStreamEvent.Text = "Stream";
                    }
                }
                else
                {
                    tabPageStreamEvent.Text = "Stream";
                }
            }

            // The 6217 and the listed types need 1.06 for MQTT. Type 2501 gets it with no firmware
            // check at all, and any other type leaves bMqtt unchanged.
            if (adam6kType == Adam6000Type.Adam6217 && UtClass.ChkFwSup(m_moduleFwVersion, 1.06f))
            {
                bMqtt = true;
            }
            else
            if( adam6kType == Adam6000Type.Adam6250 ||
                adam6kType == Adam6000Type.Adam6251 ||
                adam6kType == Adam6000Type.Adam6256 ||
                adam6kType == Adam6000Type.Adam6260 ||
                adam6kType == Adam6000Type.Adam6266 ||
                adam6kType == Adam6000Type.Adam6224 ||
                adam6kType == Adam6000Type.Adam6251E ||
                adam6kType == Adam6000Type.Adam6253E ||
                adam6kType == Adam6000Type.Adam6250E ||
                (adam6kType== Adam6000Type.Adam6224 && UtClass.IsM4AdamHwardware(m_iHardwareType))
            )
            {
                if (UtClass.ChkFwSup(m_moduleFwVersion, 1.06f))
                {
                    bMqtt = true;
                }
			}
			else if( adam6kType == (Adam6000Type)2501 )
			{
				bMqtt = true;
			}

            // The digital 625x/626x types use the detailed version check against "6.15 B24". The
            // two E models use the socket-based ODM check against "6.15 B15", which must return 1.
            // That branch reads the field m_adam6000Type, which equals adam6kType when called from
            // ReInitialize.
            if (adam6kType == Adam6000Type.Adam6250 ||
                adam6kType == Adam6000Type.Adam6251 ||
                adam6kType == Adam6000Type.Adam6256 ||
                adam6kType == Adam6000Type.Adam6260 ||
                adam6kType == Adam6000Type.Adam6266)
            {
                if (UtClass.ChkFwDetailVersionSupport(m_moduleFwVersion, "6.15 B24"))
                {
                    m_SupportDnsSetting = true;
                }
            }
            else if (m_adam6000Type == Adam6000Type.Adam6253E || m_adam6000Type == Adam6000Type.Adam6250E)
            {
                if (UtClass.ChkFwODMVersionSupport(ref adamUDP, "6.15 B15") == 1)
                {
                    m_SupportDnsSetting = true;
                }
            }
        }

        public void DisableButtonsOnNetworkTab()
        {
            // Only disables the buttons; nothing in this file enables them again, except that
            // RefreshNetwork sets btnWireless.Enabled from the hardware byte.
            btnApplyNetwork.Enabled = false;
            btnWireless.Enabled = false;
        }

        private void RefreshModbusTcpPort()
        {
            int port;
            // On failure the message is appended to status item 2 instead of replacing it.
            // RefreshModuleInfo and RefreshNetwork clear that item first, so one refresh can
            // collect several failure notes. The status strip must have at least three items.
            if (adamUDP.Configuration().GetModbusTcpPort(out port))
            {
                txtModbusTcpPort.Text = port.ToString();
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetModbusTcpPort() failed! ";
            }
        }

        private void RefreshModbusTcpEnable()
        {
            bool enable;

            // Same read-or-report pattern as RefreshModbusTcpPort; on failure the checkbox keeps
            // its previous state.
            if (adamUDP.Configuration().GetModbusTcpEnable(out enable))
            {
                chbxModbusTcpSrvEn.Checked = enable;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetModbusTcpEnable() failed! ";
            }
        }

        private void RefreshWebServerEnable()
        {
            bool enable;

            // Same pattern; only called when the enable probe in ReInitialize succeeded.
            if (adamUDP.Configuration().GetWebServerEnable(out enable))
            {
                chbxWebSrvEn.Checked = enable;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetWebServerEnable() failed! ";
            }
        }

        private void RefreshWebServerPort()
        {
            int port;
            // Same pattern; on failure the text box keeps whatever it showed before.
            if (adamUDP.Configuration().GetWebServerPort(out port))
            {
                txtWebServerPort.Text = port.ToString();
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetWebServerPort() failed! ";
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws on empty or non-numeric text and on values outside the int range;
        /// each case shows "Invalid value!". No port range is enforced in this method.
        /// </summary>
        private void btnApplyModbusTcpPort_Click(object sender, EventArgs e)
        {
            try
            {
                // If the text does not parse, the error box is shown and nothing is written.
                int inputPort = 502;
                try
                {
                    inputPort = Convert.ToInt32(txtModbusTcpPort.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid value!", "Error");
                    return;
                }

                // The current port is read first and the write happens only if the value differs.
                // Entering the port already in use (502 on a module set to 502) writes nothing and
                // shows no message. If the read fails, oldValue holds whatever the out parameter
                // received.
                int oldValue = 0;
                adamUDP.Configuration().GetModbusTcpPort(out oldValue);
                if (oldValue != inputPort)
                {
                    if (adamUDP.Configuration().SetModbusTcpPort(inputPort))
                    {
                        MessageBox.Show("Set ModbusTcp port done!", "Information");
                    }
                    else
                    {
                        MessageBox.Show("SetModbusTcpPort() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch
            {
                // Any exception from the Get or Set calls ends up here, so the user sees an error
                // box instead of an unhandled exception.
                MessageBox.Show("SetModbusTcpPort(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnApplyWebServerPort_Click(object sender, EventArgs e)
        {
            try
            {
                // If the text does not parse, the error box is shown and nothing is written.
                int inputPort = 80;
                try
                {
                    inputPort = Convert.ToInt32(txtWebServerPort.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid value!", "Error");
                    return;
                }

                int oldValue = 0;
                // Same compare-before-write rule as the Modbus TCP port handler, so an unchanged
                // entry is silent.
                adamUDP.Configuration().GetWebServerPort(out oldValue);
                if (oldValue != inputPort)
                {
                    if (adamUDP.Configuration().SetWebServerPort(inputPort))
                    {
                        MessageBox.Show("Set Web Server port done!", "Information");
                    }
                    else
                    {
                        MessageBox.Show("Set Web Server port failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch
            {
                MessageBox.Show("Set Web Server port(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #region Method Assign Control
        /// <summary>
        /// Maps the designer controls into index-addressed arrays, in row and column order: 8 rows
        /// of 6 text boxes, 8 checkboxes, and 8 rows of 5 labels. This must run before any code
        /// indexes m_txtSec, m_chbxSec or m_labSec, or those arrays are null.
        /// </summary>
        private void SecurityAssignCtl()
        {
            m_txtSec = new TextBox[8][];
            for (int i = 0; i < 8; i++)
            {
                m_txtSec[i] = new TextBox[6];
            }
            m_txtSec[0][0] = txtSec00;
            m_txtSec[0][1] = txtSec01;
            m_txtSec[0][2] = txtSec02;
            m_txtSec[0][3] = txtSec03;
            m_txtSec[0][4] = txtSec04;
            m_txtSec[0][5] = txtSec05;

            m_txtSec[1][0] = txtSec10;
            m_txtSec[1][1] = txtSec11;
            m_txtSec[1][2] = txtSec12;
            m_txtSec[1][3] = txtSec13;
            m_txtSec[1][4] = txtSec14;
            m_txtSec[1][5] = txtSec15;

            m_txtSec[2][0] = txtSec20;
            m_txtSec[2][1] = txtSec21;
            m_txtSec[2][2] = txtSec22;
            m_txtSec[2][3] = txtSec23;
            m_txtSec[2][4] = txtSec24;
            m_txtSec[2][5] = txtSec25;

            m_txtSec[3][0] = txtSec30;
            m_txtSec[3][1] = txtSec31;
            m_txtSec[3][2] = txtSec32;
            m_txtSec[3][3] = txtSec33;
            m_txtSec[3][4] = txtSec34;
            m_txtSec[3][5] = txtSec35;

            m_txtSec[4][0] = txtSec40;
            m_txtSec[4][1] = txtSec41;
            m_txtSec[4][2] = txtSec42;
            m_txtSec[4][3] = txtSec43;
            m_txtSec[4][4] = txtSec44;
            m_txtSec[4][5] = txtSec45;

            m_txtSec[5][0] = txtSec50;
            m_txtSec[5][1] = txtSec51;
            m_txtSec[5][2] = txtSec52;
            m_txtSec[5][3] = txtSec53;
            m_txtSec[5][4] = txtSec54;
            m_txtSec[5][5] = txtSec55;

            m_txtSec[6][0] = txtSec60;
            m_txtSec[6][1] = txtSec61;
            m_txtSec[6][2] = txtSec62;
            m_txtSec[6][3] = txtSec63;
            m_txtSec[6][4] = txtSec64;
            m_txtSec[6][5] = txtSec65;

            m_txtSec[7][0] = txtSec70;
            m_txtSec[7][1] = txtSec71;
            m_txtSec[7][2] = txtSec72;
            m_txtSec[7][3] = txtSec73;
            m_txtSec[7][4] = txtSec74;
            m_txtSec[7][5] = txtSec75;

            // Tab order runs row by row from 50 to 97: row i, column j gets 50 + 6*i + j, so
            // txtSec23 gets 50 + 12 + 3 = 65.
            int tabCnt = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    m_txtSec[i][j].TabIndex = 50 + tabCnt;
                    tabCnt++;
                }
            }

            m_chbxSec = new CheckBox[8];
            m_chbxSec[0] = chbxSec0;
            m_chbxSec[1] = chbxSec1;
            m_chbxSec[2] = chbxSec2;
            m_chbxSec[3] = chbxSec3;
            m_chbxSec[4] = chbxSec4;
            m_chbxSec[5] = chbxSec5;
            m_chbxSec[6] = chbxSec6;
            m_chbxSec[7] = chbxSec7;

            // Each label row has one element fewer than its text-box row (5 against 6), so a row
            // index shared between the two arrays is safe but a column index of 5 exists only for
            // the text boxes.
            m_labSec = new Label[8][];
            for (int i = 0; i < 8; i++)
            {
                m_labSec[i] = new Label[5];
            }
            m_labSec[0][0] = labSec00;
            m_labSec[0][1] = labSec01;
            m_labSec[0][2] = labSec02;
            m_labSec[0][3] = labSec03;
            m_labSec[0][4] = labSec04;

            m_labSec[1][0] = labSec10;
            m_labSec[1][1] = labSec11;
            m_labSec[1][2] = labSec12;
            m_labSec[1][3] = labSec13;
            m_labSec[1][4] = labSec14;

            m_labSec[2][0] = labSec20;
            m_labSec[2][1] = labSec21;
            m_labSec[2][2] = labSec22;
            m_labSec[2][3] = labSec23;
            m_labSec[2][4] = labSec24;

            m_labSec[3][0] = labSec30;
            m_labSec[3][1] = labSec31;
            m_labSec[3][2] = labSec32;
            m_labSec[3][3] = labSec33;
            m_labSec[3][4] = labSec34;

            m_labSec[4][0] = labSec40;
            m_labSec[4][1] = labSec41;
            m_labSec[4][2] = labSec42;
            m_labSec[4][3] = labSec43;
            m_labSec[4][4] = labSec44;

            m_labSec[5][0] = labSec50;
            m_labSec[5][1] = labSec51;
            m_labSec[5][2] = labSec52;
            m_labSec[5][3] = labSec53;
            m_labSec[5][4] = labSec54;

            m_labSec[6][0] = labSec60;
            m_labSec[6][1] = labSec61;
            m_labSec[6][2] = labSec62;
            m_labSec[6][3] = labSec63;
            m_labSec[6][4] = labSec64;

            m_labSec[7][0] = labSec70;
            m_labSec[7][1] = labSec71;
            m_labSec[7][2] = labSec72;
            m_labSec[7][3] = labSec73;
            m_labSec[7][4] = labSec74;
        }
        #endregion

        #region KeyPress Event
        /// <summary>
        /// Setting Handled to true drops the typed character. Digits, backspace (char 8), '.' and
        /// ',' pass through, which suits dotted or comma-separated address input. The method is
        /// internal static, so it does not depend on any form instance.
        /// </summary>
        internal static void txtAddress_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
            {
                e.Handled = false;
            }
            else if ((e.KeyChar == (char)8) || (e.KeyChar == '.') || (e.KeyChar == ',')) //back key
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Like txtAddress_KeyPress but without '.' and ',', so only whole non-negative numbers can
        /// be typed.
        /// </summary>
        private void txtTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
            {
                e.Handled = false;
            }
            else if (e.KeyChar == (char)8) //back key
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when VerifyAccessControl itself succeeds and reports true. A failed
        /// call and a false answer both lead to the same message box and false.
        /// </summary>
        private bool CheckAccessControl()
        {
            bool bAccessControl;
            bool bAccess = false;

            if (adamUDP.Configuration().VerifyAccessControl(out bAccessControl))
            {
                if (bAccessControl == true)
                    bAccess = true;
            }

            if (bAccess == false)
            {
                MessageBox.Show("This computer does not have the permission to use the module. If you have forgotten the settings for \"Access Control\", please use \"Reset to Factory Defaults\" to restore to the initial settings.",
                        "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        #endregion

        #region Method Refresh
        /// <summary>
        /// Restores the wide firmware box and clears status item 2 before reading, so the narrow
        /// layout and earlier failure notes do not carry over from a previous refresh. It also
        /// stores the freshly read firmware string in m_moduleFwVersion.
        /// </summary>
        private void RefreshModuleInfo()
        {
            bool bSupportAio = false;
            bool bOldFwVer = false;
            string ver = "";
            string txt = "";
            float f;
            int i;

            txtFwVersion.Width = 390;
            m_statusBarMain.Items[2].Text = string.Empty;

            if (adamUDP.Configuration().GetFirmwareVer(out ver))
            {
                m_moduleFwVersion = ver;
                // ParseVersion takes ver by ref, so the box shows the string as ParseVersion
                // leaves it. f is its numeric part; a value below 6 marks old firmware, which is
                // needed for the AIO firmware display.
                Configuration.ParseVersion(ref ver, out txt, out f, out i);
                txtFwVersion.Text = ver;
                if (f < 6) bOldFwVer = true;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }

            AdamInformation info = (AdamInformation)adamList[m_iIndex];
            byte[] arraryIP = info.IP;
            string strIP = string.Format("{0}.{1}.{2}.{3}", arraryIP[0], arraryIP[1], arraryIP[2], arraryIP[3]);
            Bitmap bitmap = UtClass.ToQrBitmap(new com.google.zxing.MultiFormatWriter().encode("http://" + strIP, com.google.zxing.BarcodeFormat.QR_CODE, picBoxQrCodeImg.Height, picBoxQrCodeImg.Height));

            picBoxQrCodeImg.Image = bitmap;
            picBoxQrCodeImg.Tag = "http://" + strIP;
            txtName.Text = info.DeviceName;
            txtDescription.Text = info.Description;

            labelSupport5kModule.Visible = false;
            rtbSupport5kModule.Visible = false;

            // The AIO firmware field is used only for the six listed model names, and only with
            // old firmware. The name "6018P" is shown as "6018+". The list view gets one row: an
            // empty first column, then the name and the description for m_adam6000Type.
            if (adamUDP.Configuration().GetModuleName(out string typeStr))
            {
                if (typeStr == "6015" ||
                    typeStr == "6017" ||
                    typeStr == "6018" ||
                    typeStr == "6217" ||
                    typeStr == "6218" ||
                    typeStr == "6224")
                {
                    if (bOldFwVer == true)
                    {
                        bSupportAio = true;
                    }
                }
                else
                {
                    if (typeStr == "6018P")
                    {
                        typeStr = "6018+";
                    }
                    bSupportAio = false;
                }

                m_statusBarMain.Items[0].Text = "ADAM-" + typeStr + ":";

                listView1.Items.Clear();
                listView1.Items.Add(new ListViewItem());
                listView1.Items[0].SubItems.Add(typeStr);
                string typeDesc = UtClass.GetAdam6000Description(m_adam6000Type);
                listView1.Items[0].SubItems.Add(typeDesc);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetModuleName() failed;";
            }

			// Generic network settings are supported for device-ID byte 0x62, or for 0x60 when
			// FwVer[1] is at least 5. Otherwise the flag is cleared and the locate button's
			// caption is left as it was.
			if( info.DeviceID[0] == 0x62 )
            {
                m_bSupportGenericNetwork = true;
                btnEnableLocate.Text = "Enable";
            }
			else if( info.DeviceID[0] == 0x60 && info.FwVer[1] >= 5 ) 
            {
                m_bSupportGenericNetwork = true;
                btnEnableLocate.Text = "Enable";
            }
			else
			{
                m_bSupportGenericNetwork = false;
            }

			// In the AIO case the main firmware box shrinks to 130 to make room. A failed AIO read
			// appends the same "GetFirmwareVer() failed;" note as a failed main read.
			if( bSupportAio == true )
			{
				txtFwVersion.Width = 130;
				labelAioFwVer.Visible = true;
				txtAioFwVersion.Visible = true;

                if(adamUDP.Configuration().GetAIOFirmwareVer(out ver))
				{
					Configuration.ParseVersion(ref ver, out txt, out f, out i);
					txtAioFwVersion.Text = ver;
				}
				else
				{
					m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
				}
			}
        }

        /// <summary>
        /// Reads the network values from the cached list entry, not from the module, except where
        /// the WDT, generic, diagnostics and DNS refresh routines read the module themselves.
        /// </summary>
        private void RefreshNetwork()
        {
            byte[] Ary;
            AdamInformation adamInformation = (AdamInformation)adamList[m_iIndex];

            m_statusBarMain.Items[2].Text = string.Empty;

            if (gbxSafetyValueSetting.Visible)
            {
                RefreshWDT();
            }

            //advance network
            #region IP Method
            //MAC
            Ary = adamInformation.Mac;
            // Each MAC byte is formatted as two uppercase hex digits joined by dashes, for example
            // {0x0A,0x1B,0x2C,0x3D,0x4E,0x5F} gives "0A-1B-2C-3D-4E-5F". The IP, subnet and
            // gateway below use plain decimal octets.
            txtMacAddress.Text = ((Ary[0].ToString("X02") + "-" + Ary[1].ToString("X02") + "-") + Ary[2].ToString("X02") + "-");
            txtMacAddress.Text += Ary[3].ToString("X02") + "-" + Ary[4].ToString("X02") + "-" + Ary[5].ToString("X02");

            //Ethernet
            m_EthernetMode = (EthernetMode)adamInformation.EthernetMode;
            // A mode outside these three leaves the radio buttons as they were, and m_bIsDhcpMode
            // is then taken from whatever the DHCP button already shows.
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

            m_bIsDhcpMode = rdobtDhcp.Checked;

            //IP
            Ary = adamInformation.IP;
            txtIPAddress.Text = (Ary[0] + "." + Ary[1] + "." + Ary[2] + "." + Ary[3]);
            m_IPAddress = txtIPAddress.Text;

            //Subnet
            Ary = adamInformation.Subnet;
            txtSubnetAddress.Text = (Ary[0] + "." + Ary[1] + "." + Ary[2] + "." + Ary[3]);
            m_SubnetAddress = txtSubnetAddress.Text;

            //Gateway
            Ary = adamInformation.Gateway;
            txtDefaultGateway.Text = (Ary[0] + "." + Ary[1] + "." + Ary[2] + "." + Ary[3]);
            m_DefaultGateway = txtDefaultGateway.Text;

            // Called after the three address fields and the radio buttons are loaded, so it works
            // on this module's current values.
            ChangeIpConfigOption();
            #endregion

            #region Host Idle
            // Host-idle data is shown only when the entry reports HostIdle and the device-ID byte
            // is not 0x50. Otherwise the box is emptied and made read-only.
            if (adamInformation.HostIdle == true && adamInformation.DeviceID[0] != 0x50)
            {
                txtHostIdle.Text = string.Format("{0}", adamInformation.HostIdleTime);
				//HostIdle
				if(adamInformation.SupportHostIdleTimeMs == true)
				{
					// The seconds and milliseconds are combined. For example, HostIdleTime 5 and
					// HostIdleTimeMsPart 250 give 5 + 0.25 = 5.25, shown as "5.25". numUD_KeyPress
					// is then detached from the box, so that filter no longer applies to it.
					double fHostIdle = adamInformation.HostIdleTime + ((double)adamInformation.HostIdleTimeMsPart / 1000);
					txtHostIdle.Text = fHostIdle.ToString("0.00");

					txtHostIdle.KeyPress -= new KeyPressEventHandler(this.numUD_KeyPress);
				}
				else
				{
					txtHostIdle.Text = string.Format("{0}", adamInformation.HostIdleTime);
					
					// Without millisecond support, a host-idle time of 0 changes the label and
					// shows the turn-on button; a non-zero time leaves both as they were.
					if(adamInformation.HostIdleTime == 0)
					{
						this.labHostIdleTurnOff.Text = "HostIdle Turn Off (0)";
						btnHostIdleTurnOn.Visible = true;
					}
				}

                txtHostIdle.ReadOnly = false;

                // In this branch generic settings and diagnostics are refreshed only for
                // non-wireless hardware (second hardware byte not 0x02). The no-host-idle branch
                // below refreshes generic settings whatever the hardware, skips diagnostics and
                // leaves the DNS group untouched.
                if (m_bSupportGenericNetwork)
                {
                    if (adamInformation.HardwareType[1] != 0x02)
                    {
                        RefreshGenericNetworkSettings();
                        RefreshNetworkDiag();
                    }
                }
                else
                {
                    gbxGenericNetwork.Visible = false;
                }

                if (m_SupportDnsSetting)
                {
                    RefreshDnsSettings();
                }
                else
                {
                    gbxDnsSettings.Visible = false;
                }
            }
            else
            {
                txtHostIdle.Text = "";
                txtHostIdle.ReadOnly = true;
                if (m_bSupportGenericNetwork)
                {
                    RefreshGenericNetworkSettings();
                }
                else
                {
                    gbxGenericNetwork.Visible = false;
                }
            }

			// A second hardware byte of 0x02 enables the wireless button. Any other value disables
			// and hides it, so it stays hidden even if a later refresh is for a wireless module,
			// since nothing here makes it visible again.
			if( adamInformation.HardwareType[1] == 0x02 ) //wireless module
			{
                btnWireless.Enabled = true;
			}
			else
			{
				btnWireless.Enabled = false;
				btnWireless.Visible = false;
			}

			#endregion
        }

        /// <summary>
        /// Each read runs only if its probe succeeded in ReInitialize. The reads do not depend on
        /// each other, and any failures add up as notes in status item 2.
        /// </summary>
        private void RefreshGenericNetworkSettings()
        {
            if (m_SupportChangeDatastreamPort)
            {
                RefreshDatastreamPort();
            }
            if (m_SupportChangeP2PGCLPort)
            {
                RefreshP2pGclPort();
            }
            if (m_SupportChangeModbusTcpPort)
            {
                RefreshModbusTcpPort();
            }
            if (m_SupportChangeModbusTcpEnable)
            {
                RefreshModbusTcpEnable();
            }
            if (m_SupportChangeWebServerEnable)
            {
                RefreshWebServerEnable();
            }
            if (m_SupportChangeWebServerPort)
            {
                RefreshWebServerPort();
            }
        }
        #endregion
    }
}
