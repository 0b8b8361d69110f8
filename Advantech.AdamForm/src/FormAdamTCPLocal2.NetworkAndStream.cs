/*
 * Refreshes each settings tab of this form when it is selected, and applies module name, network,
 * data-streaming and SNMP-trap settings to the selected module. The module being edited is
 * adamList[m_iIndex]. The module and network apply methods copy it into a scratch AdamInformation,
 * edit the copy, send it with UtClass.SetAdamInformationEx, and copy it back into the list only on
 * success. Live reads and writes of stream and trap settings go through adamUDP.Configuration(),
 * with tabControlStream index 0 meaning data streaming and any other index meaning SNMP trap.
 * Status-bar slot 2 collects read errors; the refresh routines append to it, so callers clear it
 * first.
 */
using System.Net.NetworkInformation;
using System;
using Advantech.Adam;
using Advantech.IOUserCtl;
using Advantech.Common;
using Advantech.AdamForm;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Advantech.AdamForm.Cloud;
using Advantech.AdamForm.Security;
using NLog;
using System.Data.OleDb;

namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs whenever the outer tab changes and reloads only the page that became visible, so
        /// each tab shows values read from the module when it is opened. An exception from any
        /// refresh is swallowed and reported as a message naming that refresh; the certificate tab
        /// has no such message, so its failures show nothing.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Slot 2 collects the error texts that the refresh routines append, so clearing it
            // here keeps errors from the previous tab out of the new one.
            m_statusBarMain.Items[2].Text = string.Empty;

            try
            {
                if (tabControlMain.SelectedTab == tabPageModuleInfo)
                    RefreshModuleInfo();
                else if (tabControlMain.SelectedTab == tabPageNetwork)
                    RefreshNetwork();
                else if (tabControlMain.SelectedTab == tabPageRS485)
                    RefreshRS485WDT();
                else if (tabControlMain.SelectedTab == tabPageStreamEvent)
                    RefreshStreamTrap();
                else if (tabControlMain.SelectedTab == tabPagePassword)
                    RefreshChangePassword();
                else if (tabControlMain.SelectedTab == tabPageFirmware)
                    RefreshFirmware();
                else if (tabControlMain.SelectedTab == tabP2P)
                    RefreshP2PInfo();
                else if (tabControlMain.SelectedTab == tabSecurity)
                {
                    RefreshSecurity();
                    // The flag is reset on every visit to the security tab, after RefreshSecurity
                    // has run, so whatever it held before does not carry over into this visit.
                    m_SecPwdPass = false;
                }
                else if (tabControlMain.SelectedTab == tabPageFlexibleModbus)
                    RefreshModbusAddress();
                else if (tabControlMain.SelectedTab == tabPageCloud)
                    RefreshCloud();
                else if (tabControlMain.SelectedTab == tabPageCertificate)
                    RefreshCertManagement();
            }
            catch
            {
                if (tabControlMain.SelectedTab == tabPageModuleInfo)
                    MessageBox.Show("RefreshModuleInfo() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageNetwork)
                    MessageBox.Show("RefreshNetwork() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageRS485)
                    MessageBox.Show("RefreshRS485WDT() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageStreamEvent)
                    MessageBox.Show("RefreshStreamTrap() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPagePassword)
                    MessageBox.Show("RefreshChangePassword() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageFirmware)
                    MessageBox.Show("RefreshFirmware() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabP2P)
                    MessageBox.Show("RefreshP2PInfo() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabSecurity)
                    MessageBox.Show("RefreshSecurity() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageFlexibleModbus)
                    MessageBox.Show("RefreshModbusAddress() failed!", "Information");
                else if (tabControlMain.SelectedTab == tabPageCloud)
                    MessageBox.Show("RefreshCloud() failed!", "Information");
            }
            // Reached after the catch as well, so the wait cursor ends whether or not the refresh
            // threw.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Reloads certificate management only when the presenter exists. If the presenter reports
        /// that authorization is needed, the user must first pass a password check against this
        /// module's IP. The password entered is then handed to the presenter together with
        /// DefaultUserName before the refresh.
        /// </summary>
        private void RefreshCertManagement()
        {
            if (m_settingCertificatePres != null)
            {
                if (m_settingCertificatePres.CerManageNeedAuth)
                {
                    string strPassword = "";
                    if (!UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType,adamUDP.GetIP(), ref strPassword))
                    {
                        // A cancelled prompt returns quietly. Any other failure shows the
                        // utility's last error message before returning. In both cases the
                        // certificate view is not refreshed.
                        if (!UtPasswordUtility.isCancelled())
                        {
                            MessageBox.Show($"{UtPasswordUtility.GetLastErrorMessage()}! Operations related to the module's certificate cannot be performed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        
                        return;
                    }
                    else
                    {
                        m_settingCertificatePres.SetAuthorization(DefaultUserName, strPassword);
                    }
                }
                m_settingCertificatePres.RefreshCertManagement();
            }
           
        }

        /// <summary>
        /// Sends the edited name and description to the module. The changes go into a copy of the
        /// list entry, so a failed send leaves adamList untouched. On success the copy is written
        /// back into the entry.
        /// </summary>
        private void btnApplyModule_Click(System.Object sender, System.EventArgs e)
        {
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
            AdamInformation adamInfo2 = new AdamInformation();
            adamInfo.CopyTo(ref adamInfo2);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            adamInfo2.DeviceName = txtName.Text;
            adamInfo2.Description = txtDescription.Text;

            // m_iTimeout[2] is the timeout used for every SetAdamInformationEx call in this file.
            if (UtClass.SetAdamInformationEx(AdamInfoType.Module, m_iTimeout[2], adamInfo2))
            {
                MessageBox.Show("Change device information done!", "Information");
                // The tree label embeds only the IP and the name, in the form a.b.c.d-[name], so
                // it is rewritten only when the name changed; a change to the description alone
                // leaves it as it is.
                if (adamInfo2.DeviceName != adamInfo.DeviceName)
                    tcpTree.SelectedNode.Text = $"{adamInfo2.IP[0]}.{adamInfo2.IP[1]}.{adamInfo2.IP[2]}.{adamInfo2.IP[3]}-[{adamInfo2.DeviceName}]";

                adamInfo2.CopyTo(ref adamInfo);
            }
            else
            {
                MessageBox.Show("Change device information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            adamInfo2 = null;
        }

        /// <summary>
        /// Both references are passed by ref, so the utility may replace the TLS server reference
        /// or the UDP connection that the rest of the form uses.
        /// </summary>
        private bool VerifyPasswordRegardingToSecurityMode()
        {
            return UtPasswordUtility.VerifyPasswordRegardingToSecurityMode(ref m_tlsServerRef, ref adamUDP, (AdamInformation)adamList[m_iIndex]);
        }

        /// <summary>
        /// Validates new network settings, sends them to the selected module, and returns true only
        /// if the module accepted them. Each later check is guarded by bOK, so checking stops at
        /// the first failure. IP, subnet, IP class and gateway are checked only in static mode.
        /// After a successful send the configuration is saved and a wait dialog is shown; if the IP
        /// changed, the tree is rebuilt and the UDP connection is reopened at the new address.
        /// </summary>
        private bool ApplyNetwork(string strIP, string strSubnet, string strGateway,
                                  string strHostIdle, bool bHostIdleReadOnly)
        {
            int iItem;
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
            AdamInformation adamInfo2 = new AdamInformation();
            AdamInformation _adamInfo;
            AdamType newType;
            // The MAC text is expected as dash-separated hex pairs, e.g. 00-11-22-33-44-55. It is
            // used further down only when MAC editing has been unlocked.
            string[] aMac = txtMacAddress.Text.Split(new char[] { '-' });
            string aNewIP;
            bool bOK = true;

            // Every edit below goes into adamInfo2, and adamInfo keeps the module's last known
            // state. This lets the IP comparison after the send tell whether the address changed.
            adamInfo.CopyTo(ref adamInfo2);

            // Kept for reconnecting after an IP change. In DHCP and AutoIP modes it is not
            // validated.
            aNewIP = strIP;

            if (m_EthernetMode == EthernetMode.Static)
            {
                // Check if IP address is valid, or not
                if (!UtClass.IsValidIP(strIP, ref adamInfo2))
                {
                    MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    bOK = false;
                }

                if (bOK)
                {
                    // Check if subnet is valid or not
                    if (!UtClass.IsValidSubnet(strSubnet, ref adamInfo2))
                    {
                        MessageBox.Show("The subnet address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        bOK = false;
                    }
                }

                if (bOK)
                {
                    // A false result stops the apply without any message from this method.
                    if (!ClassBasicFcn.IsValidIPClassWithYesNoQuestion(strIP, strSubnet))
                    {
                        bOK = false;
                    }
                }

                if (bOK)
                {
                    // Check if default gateway is valid or not
                    if (!UtClass.IsValidGateway(strGateway, ref adamInfo2))
                    {
                        MessageBox.Show("The default gateway is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        bOK = false;
                    }
                }
            }

            // The codes sent to the module are 0 for static, 1 for DHCP and 2 for AutoIP.
            switch (m_EthernetMode)
            {
                case EthernetMode.Static:
                    {
                        adamInfo2.EthernetMode = 0;
                        break;
                    }
                case EthernetMode.DHCP:
                    {
                        adamInfo2.EthernetMode = 1;
                        break;
                    }
                case EthernetMode.AutoIP:
                    {
                        adamInfo2.EthernetMode = 2;
                        break;
                    }
            }

            // Host idle time is skipped when its box is read-only. For modules with millisecond
            // support, the decimal value goes to HostIdleTimeHelper, which receives bOK by ref and
            // can clear it. For other modules the value must pass IsValidIdle, which the message
            // describes as 1–4095.
            if (!bHostIdleReadOnly)
            {
                // Check if host idle time is valid or not
                if (adamInfo2.SupportHostIdleTimeMs)
                {
                    UtClass.HostIdleTimeHelper.ApplyHostIdleTimeWithDecimal(strHostIdle, ref adamInfo2, ref bOK);
                }
                else if (!UtClass.IsValidIdle(strHostIdle, ref adamInfo2))
                {
                    MessageBox.Show("The host idle time must be between 1~4095!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    bOK = false;
                }
            }

            // Each dash-separated part is parsed as hex into the six-byte array. Fewer than six
            // parts leave the remaining bytes at zero.
            if (m_bCanChangeMac)
            {
                byte[] aNewMac = new byte[6];
                for (int i = 0; i < aMac.Length; i++)
                {
                    aNewMac[i] = System.Convert.ToByte(aMac[i], 16);
                }

                adamInfo2.NewMac = aNewMac;
                aNewMac = null;
            }

            if (bOK)
            {
                // The password check comes after all local validation, so the user is not prompted
                // for a password when the input has already been rejected.
                bOK = VerifyPasswordRegardingToSecurityMode();
            }

            if (bOK)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                if (UtClass.SetAdamInformationEx(AdamInfoType.Network, m_iTimeout[2], adamInfo2))
                {
                    // The result of the save step is not checked; success is judged from the
                    // network send alone.
                    UtClass.SetAdamInformationEx(AdamInfoType.SaveConfig, m_iTimeout[2], adamInfo2);
                    // The modal FormWait, constructed with 8000, holds the user here until it
                    // closes, and only then does the success message appear.
                    FormWait formWait = new FormWait(8000);
                    formWait.ShowDialog();
                    formWait.Dispose();

                    string msg = "Network settings updated!";
                    // m_bIsDhcpMode still holds the mode from before this apply, because the click
                    // handler updates it only after this method returns. So the DNS note appears
                    // only when switching into DHCP on a module that supports DNS settings.
                    if(m_SupportDnsSetting && rdobtDhcp.Checked && m_bIsDhcpMode != rdobtDhcp.Checked)
                    {
                        msg += "\n\nNote: Switching to DHCP mode has set DNS to \"Obtain DNS automatically\" by default.";
                    }
                    MessageBox.Show(msg, "Information");

                    // After an IP change, the tree labels and the UDP connection still point at
                    // the old address. So the entry is updated, all nodes are rebuilt from
                    // adamList, and the connection is reopened at aNewIP.
                    if (adamInfo2.IP[0] != adamInfo.IP[0] ||
                        adamInfo2.IP[1] != adamInfo.IP[1] ||
                        adamInfo2.IP[2] != adamInfo.IP[2] ||
                        adamInfo2.IP[3] != adamInfo.IP[3])
                    {
                        // user changes network settings...
                        adamInfo2.CopyTo(ref adamInfo);
                        // BeginUpdate and EndUpdate keep the tree from redrawing while every node
                        // is cleared and reinserted.
                        tcpTree.BeginUpdate();
                        FormUDPSearch.ClearNodes(ref tcpTree);
                        for (iItem = 0; iItem < adamList.Count; iItem++)
                        {
                            _adamInfo = (AdamInformation)adamList[iItem];
                            FormUDPSearch.InsertNode(ref tcpTree, iItem, _adamInfo);
                        }
                        tcpTree.EndUpdate();
                        // The series type is read before Disconnect so that the reconnect uses the
                        // same type.
                        newType = adamUDP.AdamSeriesType;
                        adamUDP.Disconnect();
                        adamUDP.Connect(newType, aNewIP, ProtocolType.Udp);
                    }
                    else
                    {   // update structure
                        adamInfo2.CopyTo(ref adamInfo);
                    }

                    bOK = true;
                }
                else
                {
                    bOK = false;
                    MessageBox.Show("Change network failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            adamInfo2 = null;
            return bOK;
        }
        /// <summary>
        /// Hidden unlock for MAC editing. Each double-click increments the counter until it reaches
        /// 3, and the next double-click makes the MAC box editable and lets ApplyNetwork send
        /// NewMac.
        /// </summary>
        private void label4_DoubleClick(System.Object sender, System.EventArgs e)
        {
            if (m_iMacDoubleClickCount == 3)
            {
                m_bCanChangeMac = true;
                txtMacAddress.ReadOnly = false;
            }
            else
            {
                m_iMacDoubleClickCount += 1;
            }
        }
        /// <summary>
        /// Normalizes the host idle text first for millisecond-capable modules, then applies. The
        /// cached m_ fields are updated only when ApplyNetwork returns true.
        /// </summary>
        private void btnApplyNetwork_Click(System.Object sender, System.EventArgs e)
        {
            if (((AdamInformation)adamList[m_iIndex]).SupportHostIdleTimeMs)
            {
                string host_idle_tmp = txtHostIdle.Text;
                UtClass.HostIdleTimeHelper.ValidateDecimalPrecision(ref host_idle_tmp);
                txtHostIdle.Text = host_idle_tmp;
            }

            if (ApplyNetwork(txtIPAddress.Text, txtSubnetAddress.Text, txtDefaultGateway.Text, txtHostIdle.Text, txtHostIdle.ReadOnly))
            {
                m_bIsDhcpMode = rdobtDhcp.Checked;
                m_IPAddress = txtIPAddress.Text;
                m_SubnetAddress = txtSubnetAddress.Text;
                m_DefaultGateway = txtDefaultGateway.Text;

                // m_bIsDhcpMode was just set from rdobtDhcp.Checked, so this branch is taken when
                // DHCP is selected. It raises NetworkSettingChanged with a separate six-byte copy
                // of the module MAC, so handlers do not receive the entry's own array.
                if (rdobtDhcp.Checked || m_bIsDhcpMode != rdobtDhcp.Checked)
                {
                    AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
                    byte[] newMac = new byte[6];
                    System.Array.Copy(adamInfo.Mac, newMac, 6);
                    NetworkSettingChanged.Invoke(newMac);
                }
                else
                {
                    // Otherwise the list entry's host idle time is brought in line with what was
                    // sent. For millisecond-capable modules the text is split into whole and
                    // fractional parts; for other modules it is parsed as an integer.
                    if (!txtHostIdle.ReadOnly)
                    {
                        if (((AdamInformation)adamList[m_iIndex]).SupportHostIdleTimeMs)
                        {
                            int host_idle_int = 0;
                            int host_idle_decimal_part = 0;

                            UtClass.HostIdleTimeHelper.ParseDecimalString(txtHostIdle.Text.ToString(),
                                ref host_idle_int, ref host_idle_decimal_part);

                            ((AdamInformation)adamList[m_iIndex]).HostIdleTime = host_idle_int;
                            ((AdamInformation)adamList[m_iIndex]).HostIdleTimeMsPart = host_idle_decimal_part;
                        }
                        else
                        {
                            ((AdamInformation)adamList[m_iIndex]).HostIdleTime = int.Parse(txtHostIdle.Text.ToString());
                        }
                    }

                    if(m_SupportDnsSetting)
                    {
                        RefreshDnsSettings();
                    }
                }
            }
        }
        private void btnWireless_Click(System.Object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Clears every RS-485 and watchdog control and disables the panel; no values are read from
        /// the module here.
        /// </summary>
        private void RefreshRS485WDT()
        {
            m_statusBarMain.Items[2].Text = string.Empty;
            panelRS485.Enabled = false;
            // combo boxes
            cbxBaudrate.SelectedIndex = -1;
            cbxParity.SelectedIndex = -1;
            cbxDatabits.SelectedIndex = -1;
            cbxStopbits.SelectedIndex = -1;
            // text boxes
            txtRTUTimeout.Text = "";
            txtWDTTimeout.Text = "";
            // check boxes
            chkboxWDT0.Checked = false;
            chkboxWDT1.Checked = false;
            chkboxWDT2.Checked = false;
            chkboxWDT3.Checked = false;
            chkboxWDT4.Checked = false;
            chkboxWDT5.Checked = false;
            chkboxWDT6.Checked = false;
            chkboxWDT7.Checked = false;
        }

        private void btnApplyRS485_Click(System.Object sender, System.EventArgs e)
        {
        }
        private void btnApplyModbus_Click(System.Object sender, System.EventArgs e)
        {
        }
        private void btnApplyWDT_Click(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Slots 0–7 each map to one checkbox and textbox pair; an index outside that range changes
        /// nothing.
        /// </summary>
        private void UpdateStreamIP(int i_iIndex, bool i_bMask, string i_szIP)
        {
            if (i_iIndex == 0)
            {
                chkboxIP0.Checked = i_bMask;
                txtIP0.Text = i_szIP;
            }
            else if (i_iIndex == 1)
            {
                chkboxIP1.Checked = i_bMask;
                txtIP1.Text = i_szIP;
            }
            else if (i_iIndex == 2)
            {
                chkboxIP2.Checked = i_bMask;
                txtIP2.Text = i_szIP;
            }
            else if (i_iIndex == 3)
            {
                chkboxIP3.Checked = i_bMask;
                txtIP3.Text = i_szIP;
            }
            else if (i_iIndex == 4)
            {
                chkboxIP4.Checked = i_bMask;
                txtIP4.Text = i_szIP;
            }
            else if (i_iIndex == 5)
            {
                chkboxIP5.Checked = i_bMask;
                txtIP5.Text = i_szIP;
            }
            else if (i_iIndex == 6)
            {
                chkboxIP6.Checked = i_bMask;
                txtIP6.Text = i_szIP;
            }
            else if (i_iIndex == 7)
            {
                chkboxIP7.Checked = i_bMask;
                txtIP7.Text = i_szIP;
            }
        }

        /// <summary>
        /// Splits a millisecond interval into the four boxes by repeated division. Example: 3723004
        /// gives 1 h (3600000), leaving 123004, which gives 2 min (120000), leaving 3004, which
        /// gives 3 s and 4 ms. Zero blanks all four boxes, which is also how a failed read is
        /// shown.
        /// </summary>
        private void UpdateStreamInterval(int i_iInterval)
        {
            if (i_iInterval == 0)
            {
                txtStreamHours.Text = string.Empty;
                txtStreamMins.Text = string.Empty;
                txtStreamSecs.Text = string.Empty;
                txtStreamMSecs.Text = string.Empty;
            }
            else
            {
                int _value = i_iInterval;
                int _temp = _value / 3600000;
                txtStreamHours.Text = _temp.ToString();
                _value = _value - (_temp * 3600000);
                _temp = _value / 60000;
                txtStreamMins.Text = _temp.ToString();
                _value = _value - (_temp * 60000);
                _temp = _value / 1000;
                txtStreamSecs.Text = _temp.ToString();
                _value = _value - (_temp * 1000);
                txtStreamMSecs.Text = _value.ToString();
            }
        }

        /// <summary>
        /// Zero is shown as an empty box, the same way a failed read is displayed.
        /// </summary>
        private void UpdateTrapDeadband(int i_iMillisecond)
        {
            if (i_iMillisecond == 0)
                txtDeadband.Text = string.Empty;
            else
                txtDeadband.Text = i_iMillisecond.ToString();
        }

        /// <summary>
        /// Finds the apply buttons by their caption among the group box's direct children only. Any
        /// child captioned Apply must be a Button, or the cast throws.
        /// </summary>
        private void UpdateStreamTrapApplyButton(bool bEnabled)
        {
            Control _control;
            int _count = gbxStreamData.Controls.Count;
            for (int count = 0; count < _count; count++)
            {
                _control = gbxStreamData.Controls[count];
                if (_control.Text == "Apply")
                {
                    ((Button)_control).Enabled = bEnabled;
                }
            }
        }

        /// <summary>
        /// Refreshes the Stream/Event tab once the access check passes. Apply buttons stay enabled
        /// for data streaming. For SNMP they are enabled only when there is no cloud helper or its
        /// check reports every cloud service disabled. Data is loaded before the host IPs.
        /// </summary>
        private void RefreshStreamTrap()
        {
            if (!CheckAccessControl()) {
                return;
            }

            if (tabControlStream.SelectedIndex == 0)
            {   // Data Streaming
                gbxStreamData.Text = "Hosts to receive streaming data";
                lblSnmpNotice.Visible = false;
                UpdateStreamTrapApplyButton(true);
            }
            else
            {   // SNMP
                gbxStreamData.Text = "Hosts to receive SNMP Trap";
                lblSnmpNotice.Visible = true;
                if (m_adamTCPLocal2Cloud != null)
                {
                    m_adamTCPLocal2Cloud.CheckCloudEnableStatus();
                    if (m_adamTCPLocal2Cloud.CloudStatusCheck == AdamTCPLocal2Cloud.CloudStatusCheckEnum.AllDisabled)
                    {
                        UpdateStreamTrapApplyButton(true);
                    }
                    else
                    {
                        UpdateStreamTrapApplyButton(false);
                    }
                }
                else
                {
                    UpdateStreamTrapApplyButton(true);
                }
            }

            RefreshStreamTrapData();
            RefreshStreamTrapIPs();
        }

        /// <summary>
        /// Reads the eight host slots for the inner tab in use. The mask is read first and the IP
        /// only if that succeeds; a failed slot is shown blank and unchecked. The error text is
        /// appended to the status bar at most once per call, after whatever is already there.
        /// </summary>
        private void RefreshStreamTrapIPs()
        {
            int iCount;
            int iIndex = tabControlStream.SelectedIndex;
            bool bMask = false, bError = false;

            for (iCount = 0; iCount < 8; iCount++)
            {
                string szIP;
                if (iIndex == 0)
                {   // Data Streaming
                    if (adamUDP.Configuration().GetDataStreamingMask(iCount, out bMask) &&
                        adamUDP.Configuration().GetDataStreamingIP(iCount, out szIP))
                    {
                        UpdateStreamIP(iCount, bMask, szIP);
                    }
                    else
                    {
                        UpdateStreamIP(iCount, false, "");
                        if (!bError)
                        {
                            bError = true;
                            m_statusBarMain.Items[2].Text += "GetDataStreamingMask(), GetDataStreamingIP() failed;";
                        }
                    }
                }
                else
                {   // SNMP trap
                    if (adamUDP.Configuration().GetSnmpTrapMask(iCount, out bMask) &&
                        adamUDP.Configuration().GetSnmpTrapIP(iCount, out szIP))
                    {
                        UpdateStreamIP(iCount, bMask, szIP);
                    }
                    else
                    {
                        UpdateStreamIP(iCount, false, "");
                        if (!bError)
                        {
                            bError = true;
                            m_statusBarMain.Items[2].Text += "GetSnmpTrapMask() & GetSnmpTrapIP() failed;";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the interval for data streaming, or for SNMP the enable flag, trap version,
        /// deadband and community strings. The SNMP text queries return strings that go through
        /// Convert.ToInt32, where 0 means disabled or trap version 1.
        /// </summary>
        private void RefreshStreamTrapData()
        {
            int iIndex = tabControlStream.SelectedIndex;
            int iValue;
            bool bError = false;

            if (iIndex == 0)
            {   // Data Streaming
                if (adamUDP.Configuration().GetDataStreamingInterval(out iValue))
                    UpdateStreamInterval(iValue);
                else
                {
                    UpdateStreamInterval(0);
                    if (!bError)
                    {
                        bError = true;
                        m_statusBarMain.Items[2].Text += "GetDataStreamingInterval() failed;";
                    }
                }
            }
            else
            {   // SNMP trap
                string strReturn = "";

                if (QuerySNMP("GETSNMPEN", out strReturn))
                {
                    if (Convert.ToInt32(strReturn) == 0)
                        checkBoxSnmpEnable.Checked = false;
                    else
                        checkBoxSnmpEnable.Checked = true;

                    checkBoxSnmpEnable.Enabled = true;
                }
                else
                {
                    // When the enable flag can't be read, the box is shown checked but locked, so
                    // the user can't toggle it.
                    checkBoxSnmpEnable.Checked = true;
                    checkBoxSnmpEnable.Enabled = false;
                }

                // The trap version is queried only when its group box is visible; otherwise the
                // radio buttons are left as they are.
                if (gpBoxSnmpVersion.Visible)
                {
                    strReturn = "";
                    if (QuerySNMP("GETTRAPVER", out strReturn))
                    {
                        if (Convert.ToInt32(strReturn) == 0)
                            rdBtnSnmpV1.Checked = true;
                        else
                            rdBtnSnmpV2C.Checked = true;
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "Get SNMP Trap Version failed;";
                    }
                }

                // The deadband is read through the configuration API rather than a text query;
                // zero and a failed read both show an empty box.
                if (adamUDP.Configuration().GetSnmpTrapDeadband(out iValue))
                    UpdateTrapDeadband(iValue);
                else
                {
                    UpdateTrapDeadband(0);
                    if (!bError)
                    {
                        bError = true;
                        m_statusBarMain.Items[2].Text += "GetSnmpTrapDeadband() failed;";
                    }
                }

                strReturn = "";

                if (QuerySNMP("GETSNMPCOM", out strReturn))
                {
                    txtReadCommunityStr.Text = strReturn;
                }
                else
                {
                    // Each failed community read falls back to the default shown and locks its
                    // box.
                    txtReadCommunityStr.Text = "public";
                    txtReadCommunityStr.Enabled = false;
                }

                if (QuerySNMP("GETSNMPWRCOM", out strReturn))
                {
                    txtWriteCommunityStr.Text = strReturn;
                }
                else
                {
                    txtWriteCommunityStr.Text = "private";
                    txtWriteCommunityStr.Enabled = false;
                }

                if (QuerySNMP("GETSNMPTPCOM", out strReturn))
                {
                    txtTrapCommunityStr.Text = strReturn;
                }
                else
                {
                    txtTrapCommunityStr.Text = "public";
                    txtTrapCommunityStr.Enabled = false;
                }
            }
        }

        // Executed when btn apply IP(#).Click
        private void ChangeHostInformation(int i_iIndex, bool i_bMask, string i_szIP)
        {
            // The inner tab decides whether the slot is written as a data-streaming host or an
            // SNMP trap host. The mask is sent before the IP, and the IP is not sent if the mask
            // write fails.
            int iIndex = tabControlStream.SelectedIndex;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (UtClass.IsValidIP(i_szIP))
            {

                if (iIndex == 0)
                {   // Data Streaming
                    if (adamUDP.Configuration().SetDataStreamingMask(i_iIndex, i_bMask) &&
                        adamUDP.Configuration().SetDataStreamingIP(i_iIndex, i_szIP))
                    {
                        MessageBox.Show("Change Host information done!", "Information");
                    }
                    else
                    {
                        MessageBox.Show("Change Host information failed!", "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {   // SNMP trap
                    if (adamUDP.Configuration().SetSnmpTrapMask(i_iIndex, i_bMask) &&
                        adamUDP.Configuration().SetSnmpTrapIP(i_iIndex, i_szIP))
                    {
                        MessageBox.Show("Set SNMP Host information done!", "Information");
                    }
                    else
                    {
                        MessageBox.Show("Set SNMP Host information failed!", "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            else
            {
                MessageBox.Show("Please enter a correct IP format!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            // Runs whether the write succeeded or the IP was rejected, so the SNMP enable status
            // is rechecked after every attempt.
            m_SnmpStatusCheck = SnmpStatusCheckEnum.NotChecked;     
            CheckSnmpEnableStatus();
            
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void btnApplyIP0_Click(System.Object sender, System.EventArgs e)
        {
            // Each Apply IP button passes its own slot number together with its own checkbox and
            // textbox.
            ChangeHostInformation(0, chkboxIP0.Checked, txtIP0.Text);
        }

        private void btnApplyIP1_Click(System.Object sender, System.EventArgs e)
        {
            ChangeHostInformation(1, chkboxIP1.Checked, txtIP1.Text);
        }

        private void btnApplyIP2_Click(System.Object sender, System.EventArgs e)
        {
            ChangeHostInformation(2, chkboxIP2.Checked, txtIP2.Text);
        }

        private void btnApplyIP3_Click(System.Object sender, System.EventArgs e)
        {
            ChangeHostInformation(3, chkboxIP3.Checked, txtIP3.Text);
        }

        private void btnApplyIP4_Click(System.Object sender, System.EventArgs e)
        {
            ChangeHostInformation(4, chkboxIP4.Checked, txtIP4.Text);
        }

        private void btnApplyIP5_Click(System.Object sender, System.EventArgs e)
        {
            ChangeHostInformation(5, chkboxIP5.Checked, txtIP5.Text);
        }

        private void btnApplyIP6_Click(System.Object sender, System.EventArgs e)
        {
            ChangeHostInformation(6, chkboxIP6.Checked, txtIP6.Text);
        }

        private void btnApplyIP7_Click(System.Object sender, System.EventArgs e)
        {
            ChangeHostInformation(7, chkboxIP7.Checked, txtIP7.Text);
        }

        /// <summary>
        /// Uses the same button and caption logic as RefreshStreamTrap, but without the access
        /// check and without touching lblSnmpNotice. The status bar is cleared first because both
        /// refresh calls only append to it.
        /// </summary>
        private void tabControlStream_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (tabControlStream.SelectedIndex == 0) {   // Data Streaming
                gbxStreamData.Text = "Hosts to receive streaming data";
                UpdateStreamTrapApplyButton(true);
            } else {   // SNMP
                gbxStreamData.Text = "Hosts to receive SNMP Trap";
                if (m_adamTCPLocal2Cloud != null)
                {
                    m_adamTCPLocal2Cloud.CheckCloudEnableStatus();
                    if (m_adamTCPLocal2Cloud.CloudStatusCheck == AdamTCPLocal2Cloud.CloudStatusCheckEnum.AllDisabled) {
                        UpdateStreamTrapApplyButton(true);
                    } else {
                        UpdateStreamTrapApplyButton(false);
                    }
                } else {
                    UpdateStreamTrapApplyButton(true);
                }
            }

            m_statusBarMain.Items[2].Text = string.Empty;
            RefreshStreamTrapData();
            RefreshStreamTrapIPs();
        }
        /// <summary>
        /// Validates the four interval boxes and writes the total in milliseconds. Checks run in
        /// order, and the first failure shows its message and returns: empty boxes, non-numeric
        /// text, hours over 10, minutes or seconds over 59, any extra time at 10 hours, then the
        /// total range.
        /// </summary>
        private void btnApplyStream_Click(System.Object sender, System.EventArgs e)
        {
            int iHour, iMin, iSec, iMSec, iInterval;

            if (txtStreamHours.Text.Length == 0 ||
                txtStreamMins.Text.Length == 0 ||
                txtStreamSecs.Text.Length == 0 ||
                txtStreamMSecs.Text.Length == 0)
            {
                MessageBox.Show("No value can be empty!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            if (!int.TryParse(txtStreamHours.Text, out iHour) ||
                !int.TryParse(txtStreamMins.Text, out iMin) ||
                !int.TryParse(txtStreamSecs.Text, out iSec) ||
                !int.TryParse(txtStreamMSecs.Text, out iMSec))
            {
                MessageBox.Show("Please enter numeric values!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            if (iHour > 10)
            {
                MessageBox.Show("The hours must be between 0~10!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            if (iMin > 59)
            {
                MessageBox.Show("The minutes must be between 0~59!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            if (iSec > 59)
            {
                MessageBox.Show("The seconds must be between 0~59!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            // Hour can only be 10 at maximum!
            if (iHour == 10)
            {
                if (iMin > 0 || iSec > 0 || iMSec > 0)
                {
                    MessageBox.Show("The maximum interval is 10 hours!", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            // Example: 0 h 1 min 2 s 500 ms gives 62500. 0 h 0 min 0 s 40 ms gives 40 and is
            // rejected. 10 h 0 min 0 s 0 ms gives 36000000, the largest accepted value.
            // Milliseconds have no limit of their own, so 9 h 59 min 59 s 5000 ms gives 36004000
            // and fails here.
            iInterval = iHour * 3600000 + iMin * 60000 + iSec * 1000 + iMSec;
            if (iInterval < 50 || iInterval > 36000000)
            {
                MessageBox.Show("The input value has to be between 50ms ~ 10hr!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Only the data-streaming interval is written here, whichever inner tab is selected.
            if (adamUDP.Configuration().SetDataStreamingInterval(iInterval))
            {
                MessageBox.Show("Change interval done!", "Information", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("Change interval failed!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
    }
}
