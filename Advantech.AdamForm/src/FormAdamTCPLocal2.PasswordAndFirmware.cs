/*
 * Handles several configuration pages of the form for the module selected as adamList[m_iIndex].
 * The pages cover SNMP trap settings, password change and reset, the lists of file types that can
 * be uploaded or exported, the Modbus address tables and the cloud page. Most requests are ASCII
 * command strings sent through the shared adamUDP socket's AdamTransaction. QueryMqtt, QuerySNMP,
 * SettingMqtt and SettingSNMP wrap the "%01" query and set commands; the password change and reset
 * open a second, short-lived AdamSocket to the same IP. Shared state: m_XmlContent and
 * m_ReceiveUlongId cache the last Modbus table and its id between refreshes, and m_SnmpStatusCheck
 * keeps the SNMP trap-mask result until it is reset to NotChecked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;
using System.Threading;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Data;
using System.Resources;
using System.Reflection;
using System.Xml.Serialization;
using System.Security.Permissions;

namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Checks the deadband, then sends the SNMP enable, trap version and the three community
        /// strings, each only if its control is enabled or visible, and finally the deadband. The
        /// first failed step shows a message and stops; settings sent before it stay applied on the
        /// module.
        /// </summary>
        private void btnApplyEvent_Click(object sender, EventArgs e)
        {
            //Check user input
            if (txtDeadband.Text.Length == 0)
            {
                MessageBox.Show("Data can be empty!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            int iDeadband;
            // Text that does not parse as an int becomes 0, so it fails the range check below. For
            // example "abc" → 0 → rejected, "50" passes, "1001" is rejected.
            if (!int.TryParse(txtDeadband.Text, out iDeadband))
                iDeadband = 0;
            if (iDeadband < 50 || iDeadband > 1000)
            {
                MessageBox.Show("The input value has to be between 50 ~ 1000!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            // Update
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            //SNMP Enable or Disable
            if (checkBoxSnmpEnable.Enabled)
            {
                string szEnable = "00"; //Disable
                if (checkBoxSnmpEnable.Checked)
                    szEnable = "01";    //Enable
                // SettingSNMP wraps the text as "%01SETSNMPEN01\r" (or ...00) and counts only an
                // exact ">01\r" reply as success.
                if (!SettingSNMP("SETSNMPEN" + szEnable))
                {
                    MessageBox.Show("Failed to set SNMP Enable/Disable.");
                    return;
                }
            }

            //SNMP Trap Version Setting
            if (gpBoxSnmpVersion.Visible)
            {
                // Defaults to version 1 ("00"), so the command is still sent when neither radio
                // button is checked.
                string szSnmpVesioin = "00";    //Version 1
                if (rdBtnSnmpV1.Checked)            szSnmpVesioin = "00";
                else if (rdBtnSnmpV2C.Checked) szSnmpVesioin = "01";

                if (!SettingSNMP("SETTRAPVER" + szSnmpVesioin))
                {
                    MessageBox.Show("Failed to set SNMP Trap Version.");
                    return;
                }
            }

            //SNMP Community String Setting
            if (txtReadCommunityStr.Enabled)
            {
                // The community text is appended as typed, with no length or character check; an
                // empty box sends only "SETSNMPCOM".
                if (!SettingSNMP("SETSNMPCOM" + txtReadCommunityStr.Text))
                {
                    MessageBox.Show("Failed to set SNMP Read Community String.");
                    return;
                }
            }
            if (txtWriteCommunityStr.Enabled)
            {
                if (!SettingSNMP("SETSNMPWRCOM" + txtWriteCommunityStr.Text))
                {
                    MessageBox.Show("Failed to set SNMP Write Community String.");
                    return;
                }
            }
            if (txtTrapCommunityStr.Enabled)
            {
                if (!SettingSNMP("SETSNMPTPCOM" + txtTrapCommunityStr.Text))
                {
                    MessageBox.Show("Failed to set SNMP Trap Community String.");
                    return;
                }
            }

            //Deadband Update
            if (!adamUDP.Configuration().SetSnmpTrapDeadband(iDeadband))
            {
                // The deadband goes through the library configuration call rather than a "%01"
                // command. The success message is reached only when every earlier step also
                // succeeded.
                MessageBox.Show("Change deadband failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show("Set SNMP done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Clears the three password boxes and the status text each time the page is shown, so no
        /// password typed earlier stays visible.
        /// </summary>
        private void RefreshChangePassword()
        {
            //Get AdamInformation
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];

            //Reset statusbar
            m_statusBarMain.Items[2].Text = String.Empty;

            txtOldPassword.Text = "";
            txtNewPassword.Text = "";
            txtVerifyPassword.Text = "";
            btnResetPassword.Visible = true;

            // Reloads the TLS security mode shown on the page, which ApplyPassword reads from the
            // module again when it runs.
            ReflashTlsSecurityMode();
        }

        /// <summary>
        /// Validation comes first so that no request reaches the module when the boxes are
        /// incomplete or do not match.
        /// </summary>
        private void btnApplyPassword_Click(object sender, EventArgs e)
        {
            if (!IsPasswordInputValid(txtOldPassword, txtNewPassword, txtVerifyPassword))
                return;
            ApplyPassword();
        }

        /// <summary>Old and new password given, the new one verified; else says what is wrong.
        /// The OPC UA window's password page checks its boxes the same way.</summary>
        public static bool IsPasswordInputValid(TextBox txtOldPassword, TextBox txtNewPassword, TextBox txtVerifyPassword)
        {
            //Check user input
            if (txtOldPassword.Text.Length == 0)
            {
                MessageBox.Show("The old password cannot be empty!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (txtNewPassword.Text.Length == 0)
            {
                MessageBox.Show("The new password cannot be empty!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            // An empty verify box with a non-empty new password fails here as a mismatch.
            if (txtNewPassword.Text != txtVerifyPassword.Text)
            {
                MessageBox.Show("The verify password is different from new password!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses the password path by the module's TLS security mode. The TLS procedure runs only
        /// when the mode query succeeds and reports Enable; a failed query, or any other mode, uses
        /// the plain socket procedure.
        /// </summary>
        private void ApplyPassword()
        {
            // Change Password
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            TlsSecurityMode tlsSecurityModeType = TlsSecurityMode.Disable;
            // tlsSecurityModeType is set to Disable beforehand, but the out call overwrites it in
            // any case.
            if(GetTlsSecurityModeEnable(ref adamUDP, out tlsSecurityModeType))
            {
                if(tlsSecurityModeType == TlsSecurityMode.Enable)
                {
                    TlsChangePasswordProcedure();
                }
                else
                {
                    ChangePasswordProcedure(adamUDP, (AdamInformation)adamList[m_iIndex], txtOldPassword, txtNewPassword);
                }
            }
            else
            {
                ChangePasswordProcedure(adamUDP, (AdamInformation)adamList[m_iIndex], txtOldPassword, txtNewPassword);
            }

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Changes the password over the local TLS server. The passwords are handed to a responser
        /// registered on m_tlsServerRef, and the "$01SECSETPW" command is then sent through
        /// adamUDP; success needs both the command and the finished TLS exchange.
        /// </summary>
        private void TlsChangePasswordProcedure()
        {
            if(!m_tlsServerRef.IsStarted)
            {
                MessageBox.Show("Because of security issues, security mode is only supported in the utility that is opened for the first time.", "Error");
                return;
            }

            // Only the command name travels over adamUDP; the old and new passwords are passed to
            // the responser, not put in this string.
            string szCommand = "$01SECSETPW\r";
            string szReceive = null;

            CmdProcessContext cmd = new CmdProcessContext(TlsCmdResponserType.CmdSetPasswordResponser);
            string szCurrent = txtOldPassword.Text;
            string szNewOne = txtNewPassword.Text;
            cmd.SetData(new object[] { szCurrent, szNewOne });
            // The responser must be registered before the command is sent, because the exchange
            // that the command starts is handled by the server through this responser.
            m_tlsServerRef.SetResponser(ref cmd);

            if(!adamUDP.AdamTransaction(szCommand, out szReceive))
            {
                MessageBox.Show("Change password failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            // Waits up to 3000 ms for the responser to finish and treats error code 0 as success.
            // A timeout or any other code leads to the firewall hint.
            if (cmd.WaitForFinish(3000) && cmd.GetErrorCode() == 0)
            {
                MessageBox.Show("Change password done!", "Information");
                return;
            }
            else
            {
                MessageBox.Show($"Change password failed! Unable to establish TLS transaction, please check if the utility is allowed to " +
                    $"use the selected network interface card to communicate through Windows Defender Firewall", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Logs in with the old password and changes it over a direct socket. The password is
        /// verified first, so a wrong old password is reported apart from a failed change.
        /// The OPC UA window's password page changes the password through it too.
        /// </summary>
        public static void ChangePasswordProcedure(AdamSocket adamUDP, AdamInformation adamInfo, TextBox txtOldPassword, TextBox txtNewPassword)
        {
            //Login with old password and change the new one.
            AdamSocket adam_Socket;

            // The 6200 series is reached over UDP on port 1025. Other series use TCP on the port
            // the module reports, falling back to 502, the standard Modbus TCP port, when the
            // query fails.
            int iModbusTcpPort = 0;
            ProtocolType type;
            if (adamUDP.AdamSeriesType == AdamType.Adam6200)
            {
                type = ProtocolType.Udp;
                iModbusTcpPort = 1025;
            }
            else
            {
                if (!adamUDP.Configuration().GetModbusTcpPort(out iModbusTcpPort))
                    iModbusTcpPort = 502;

                type = ProtocolType.Tcp;
            }

            // A separate socket is opened for the login so that the shared adamUDP connection is
            // left as it is; it copies the series type because the Ex2 and Ex calls differ by
            // series.
            adam_Socket = new AdamSocket();
            adam_Socket.AdamSeriesType = adamUDP.AdamSeriesType;
            if (adam_Socket.Connect(adamUDP.GetIP(), type, iModbusTcpPort))
            {
                if (adamUDP.AdamSeriesType == AdamType.Adam6200)
                {
                    // The old password is checked first, so a wrong old password shows the
                    // verification message and ChangePasswordEx2 is never called. Both calls are
                    // given adamInfo.PasswordMaxLength.
                    if (adam_Socket.Configuration().IsValidPasswordEx2(txtOldPassword.Text, adamInfo.PasswordMaxLength))
                    {
                        if (adam_Socket.Configuration().ChangePasswordEx2(txtOldPassword.Text, txtNewPassword.Text, adamInfo.PasswordMaxLength))
                            MessageBox.Show("Change password done!", "Information");
                        else
                            MessageBox.Show("Change password failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show("Password verification failed!\nIt might caused by the invalid password or anything would cause network communication jam! Ex. GCL communication.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    if (adam_Socket.Configuration().IsValidPasswordEx(txtOldPassword.Text, adamInfo.PasswordMaxLength))
                    {
                        if (adam_Socket.Configuration().ChangePasswordEx(txtOldPassword.Text, txtNewPassword.Text, adamInfo.PasswordMaxLength))
                            MessageBox.Show("Change password done!", "Information");
                        else
                            MessageBox.Show("Change password failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show("Password verification failed!\nIt might caused by the invalid password or anything would cause network communication jam! Ex. GCL communication.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                }
                // Disconnect runs only on the connected path; when Connect fails there is nothing
                // to close.
                adam_Socket.Disconnect();
            }
            else
            {
                MessageBox.Show("Failed to connect module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            adam_Socket = null;
        }

        private void btnResetPassword_Click(object sender, EventArgs e)
        {
            ResetModulePassword(adamUDP);
        }

        /// <summary>Resets the module's password (the module then wants a power cycle); the OPC UA
        /// window's Reset password does the same.</summary>
        public static void ResetModulePassword(AdamSocket adamUDP)
        {
            // Uses the same port and protocol choice as ChangePasswordProcedure: UDP on 1025 for
            // the 6200 series, otherwise TCP on the module's Modbus port or 502.
            Cursor.Current = Cursors.WaitCursor;

            //Reset password
            bool isOK;
            AdamSocket adam_Socket;
            int iModbusTcpPort = 0;
            ProtocolType type;
            if (adamUDP.AdamSeriesType == AdamType.Adam6200)
            {
                type = ProtocolType.Udp;
                iModbusTcpPort = 1025;
            }
            else
            {
                if (!adamUDP.Configuration().GetModbusTcpPort(out iModbusTcpPort))
                    iModbusTcpPort = 502;

                type = ProtocolType.Tcp;
            }

            adam_Socket = new AdamSocket();
            adam_Socket.AdamSeriesType = adamUDP.AdamSeriesType;
            if (adam_Socket.Connect(adamUDP.GetIP(), type, iModbusTcpPort))
            {
                // The reset needs no password; the result is stored so that the socket can be
                // closed before a message box blocks the thread.
                isOK = adam_Socket.Configuration().ResetPassword();

                // Disconnecting before the message means the connection is not held open while the
                // user reads the power-off prompt.
                adam_Socket.Disconnect();

                if (isOK)
                {
                    MessageBox.Show("Please poweroff the module within 10 seconds...", "Information");
                }
                else
                {
                    MessageBox.Show("Reset password failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                MessageBox.Show("Failed to connect module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }


            adam_Socket = null;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds the upload type list from the module's HardwareType, DeviceID and FwVer bytes,
        /// and shows the export group only for some device families. As an example, DeviceID 0x60
        /// 0x18 with FwVer[1] = 5 on hardware not named below lists Firmware, AIO firmware, JAR,
        /// JavaScript, HTML, Configuration and Module Information, plus the certificate when the
        /// query allows it. Export is shown for that module because 5 is at least 5 and not 0xA1.
        /// </summary>
        private void RefreshFirmware()
        {
            //Get AdamInformation
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];

            //Reset statusbar
            m_statusBarMain.Items[2].Text = String.Empty;

            // Combobox items
            cbxUploadType.Items.Clear();
            // Firmware   
            cbxUploadType.Items.Add(new ComboItem("Firmware File", "$01D\r", "Firmware files (*.bin)|*.bin|Core firmware files(*.hex)|*.hex", 15000, DownloadType.Firmware));
            
            // The Firmware entry is added and selected first, so it is the default choice and the
            // only one in boot-loader mode.
            cbxUploadType.SelectedIndex = 0;

            // In boot-loader mode only firmware can be uploaded, and nothing can be exported.
            if (m_bootLoaderMode) //BootLoader
            {
                gbxFileExport.Visible = false;
                return;
            }

            //Check module support AIO firmware download or not
            bool canContainModuleInfo = true;
            bool canContainViewFile = true;
            // These three hardware pairs get neither Module Information nor HTML entries, and they
            // skip the DeviceID checks below.
            if (((adamInfo.HardwareType[0]) == 0xC4 && (adamInfo.HardwareType[1]) == 0x45) ||
                 ((adamInfo.HardwareType[0]) == 0xCC && (adamInfo.HardwareType[1]) == 0x45) || //32-bit ARM CPU
                 ((adamInfo.HardwareType[0]) == 0xC1 && (adamInfo.HardwareType[1]) == 0x00))   //Intel CPU
            {
                canContainModuleInfo = false;
                canContainViewFile = false;
            }
            else
            {
                // DeviceID[0] picks the family. Family 0x62 always gets JavaScript; for the listed
                // second bytes, Module Information is turned off.
                if ((adamInfo.DeviceID[0]) == 0x62)
                {
                    if ((adamInfo.DeviceID[1]) == 0x00 || (adamInfo.DeviceID[1]) == 0x17 || (adamInfo.DeviceID[1]) == 0x18 || (adamInfo.DeviceID[1]) == 0x24)
                    {
                        // The AIO entry depends on FwVer[1]: it is added when that byte is 0xA1 or
                        // below 6.
                        if ((adamInfo.FwVer[1]) == 0xA1 || (adamInfo.FwVer[1]) < 6)
                            cbxUploadType.Items.Add(new ComboItem("AIO Firmware File", "$01DA1\r", "Firmware files (*.bin)|*.bin", 0, DownloadType.AIO_Firmware));

                        canContainModuleInfo = false;
                    }

                    //JavaScript
                    cbxUploadType.Items.Add(new ComboItem("JavaScript File", "$01DJS\r", "JavaScript files (*.js)|*.js", 0, DownloadType.JavaScript));
                }
                else if ((adamInfo.DeviceID[0]) == 0x60)
                {
                    // Family 0x60 always gets JAR and JavaScript. For the listed second bytes, AIO
                    // is added only when FwVer[1] is below 6, and Module Information stays
                    // allowed.
                    if ((adamInfo.DeviceID[1]) == 0x00 || (adamInfo.DeviceID[1]) == 0x15 || (adamInfo.DeviceID[1]) == 0x17 || (adamInfo.DeviceID[1]) == 0x18 || (adamInfo.DeviceID[1]) == 0x22 || (adamInfo.DeviceID[1]) == 0x24)
                    {
                        if ((adamInfo.FwVer[1]) < 6)
                            cbxUploadType.Items.Add(new ComboItem("AIO Firmware File", "$01DA1\r", "Firmware files (*.bin)|*.bin", 0, DownloadType.AIO_Firmware));
                        
                        canContainModuleInfo = true;
                    }
                    //JAR
                    cbxUploadType.Items.Add(new ComboItem("JAR File", "$01D1\r", "Jar files (*.jar)|*.jar", 0, DownloadType.Jar));
                    //JavaScript
                    cbxUploadType.Items.Add(new ComboItem("JavaScript File", "$01DJS\r", "JavaScript files (*.js)|*.js", 0, DownloadType.JavaScript));
                    
                }
            }

            // HTML
            if (canContainViewFile)
                cbxUploadType.Items.Add(new ComboItem("HTML File", "$01D2\r", "Html files (*.htm;*.html)|*.htm;*.html", 0, DownloadType.Html));

            // Configuration
            cbxUploadType.Items.Add(new ComboItem("Configuration files", "$01DGC0\r", "Configuration files (*.cfg)|*.cfg", 5000, DownloadType.ConfigurationFile));
            // Configuration is always offered on this path, but Module Information only when
            // neither the hardware check nor the 0x62 branch turned it off.
            if (canContainModuleInfo)
                cbxUploadType.Items.Add(new ComboItem("Module Information", "$01DI\r", "XML files (*.xml)|*.xml", 5000, DownloadType.ModuleInfo));

            bool containCert = false;
            string status;
            // Any "!" reply to GETMQTTCER enables the certificate entry, whatever data comes with
            // it. The two exact hardware/device pairs below then turn it off again.
            if(QueryMqtt(@"GETMQTTCER", out status))
                containCert = true;

            if (((adamInfo.HardwareType[0]) == 0xCC && (adamInfo.HardwareType[1]) == 0x45 &&
                (adamInfo.DeviceID[0]) == 0x62 && (adamInfo.DeviceID[1]) == 0x51))
                containCert = false;
            if (((adamInfo.HardwareType[0]) == 0xCC && (adamInfo.HardwareType[1]) == 0xC5 &&
                (adamInfo.DeviceID[0]) == 0x62 && (adamInfo.DeviceID[1]) == 0x50))
                containCert = false;

            if (containCert == true)
            {
                // X.509 certificate
                cbxUploadType.Items.Add(new ComboItem("X.509 Certificate", "$01DX\r", "TLS certificate files (*.crt;*.pem;*.der)|*.crt;*.pem;*.der", 5000, DownloadType.TlsCertificate));
            }
            // Export is offered for families 0x25 and 0x62, and for 0x60 when FwVer[1] is not 0xA1
            // and is at least 5. It offers only the configuration file.
            if ((adamInfo.DeviceID[0] == 0x25) || (adamInfo.DeviceID[0] == 0x62) ||
                    ((adamInfo.DeviceID[0] == 0x60) && (adamInfo.FwVer[1] != 0xa1 && adamInfo.FwVer[1] >= 0x5)))
            {
                gbxFileExport.Visible = true;

                cbxDownloadType.Items.Clear();
                cbxDownloadType.Items.Add(new ComboItem("Configuration File", "$01UGC\r", "Configuration files (*.cfg)|*.cfg", 5000, DownloadType.ConfigurationFile));

                cbxDownloadType.SelectedIndex = 0;
            }
            else
            {
                gbxFileExport.Visible = false;
            }
        }

        /// <summary>
        /// Requests "$01UMBUPLD\r" once per loop turn and appends each data package's payload to
        /// szXmlContent. Any bad reply, a package out of order, or a short reply ends the loop with
        /// false. A data reply reads "&gt;01" + 2-hex package id + 2-hex length + payload; for
        /// example "&gt;010005hello\r" adds "hello" and expects package 01 next.
        /// </summary>
        private bool UploadModbusAddrGetData(int expectedTotalLen, ref string szXmlContent)
        {
            int totalLen = 0;
            int PackageId = 0;
            int szRecvLen = 0;
            string szRecv = "";
            bool isOK = false;
            string szCommand;

            szCommand = "$01UMBUPLD\r";
            while (true)
            {
                if (adamUDP.AdamTransaction(szCommand, out szRecv))
                {
                    if (szRecv.Length > 6)
                    {
                        if (szRecv.Substring(0, 3) == ">01")
                        {
                            // "FFFF" marks the final reply. Its checksum is tested only when the
                            // summed payload lengths equal the total announced by UMBINIT;
                            // otherwise the result stays false.
                            if (szRecv.Substring(3, 4) == "FFFF")  //Last Package
                            {
                                if(totalLen != expectedTotalLen)
                                    break;
                                isOK = UploadModbusAddrVerifyCheckSum(szRecv, ref szXmlContent);
                                break;
                            }
                            else
                            {
                                // Package ids must arrive as 00, 01, 02…; a skipped or repeated id
                                // stops the download rather than being reordered.
                                if(int.Parse(szRecv.Substring(3, 2), System.Globalization.NumberStyles.HexNumber) != PackageId)
                                    break;
                                PackageId++;
                                szRecvLen = int.Parse(szRecv.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                                // The reply must be longer than 7 + payload length, which leaves
                                // room for at least one trailing character. In the example above,
                                // 13 characters exceed 12, so it passes.
                                if(szRecv.Length <= (szRecvLen + 7))
                                    break;
                                szXmlContent = szXmlContent + szRecv.Substring(7, szRecvLen);
                                totalLen = totalLen + szRecvLen;
                                continue;
                            }
                        }
                    }
                }
                break;
            }
            return isOK;
        }

        /// <summary>
        /// Compares the 4 hex digits after "&gt;01FFFF" with the byte sum of the ASCII-encoded
        /// collected content.
        /// </summary>
        private bool UploadModbusAddrVerifyCheckSum(string szRecv, ref string szXmlContent)
        {
            bool isOK = false;
            string szCheckSum = szRecv.Substring(7, 4);
            byte[] byContent = Encoding.ASCII.GetBytes(szXmlContent);
            int iSum = 0;
            for (int i = 0; i < byContent.Length; i++)
            {
                iSum = iSum + byContent[i];
            }
            // Only the last four hex digits are kept, so the sum counts modulo 0x10000. For
            // example, a sum of 0x1234A gives "1234A", and "234A" is compared.
            string szCheckSum2 = iSum.ToString("X4");
            if (szCheckSum2.Substring(szCheckSum2.Length - 4, 4) == szCheckSum)
                isOK = true;
            return isOK;
        }

        /// <summary>
        /// Fetches the Modbus address XML over UDP: UMBINIT announces the total length as 4 hex
        /// digits after "&gt;01", then UploadModbusAddrGetData collects the packages. It makes up
        /// to 3 attempts, 100 ms apart, and returns an empty string on failure.
        /// </summary>
        private string UploadModbusAddrViaUdp()
        {
            // return modbus address content
            string retString = string.Empty;

            //test if data is incomplete
            int expectedTotalLen;

            string szCommand;
            string szRecv;
            int i;
            int retryIteration = 3;

            bool isOK = false;
            szCommand = "$01UMBINIT\r";
            for (i = 0; i < retryIteration; i++)
            {
                if (adamUDP.AdamTransaction(szCommand, out szRecv))
                {
                    if (szRecv.Length > 7)
                    {
                        if (szRecv.Substring(0, 3) == ">01")
                        {
                            // For example, ">010200\r" announces 0x0200 = 512 characters of
                            // content. retString is cleared so that a retry does not append to a
                            // partial earlier result.
                            expectedTotalLen = int.Parse(szRecv.Substring(3, 4), System.Globalization.NumberStyles.HexNumber);
                            retString = string.Empty;
                            isOK = UploadModbusAddrGetData(expectedTotalLen, ref retString);
                            if(isOK)
                            {
                                break;
                            }
                        }
                    }
                }

                // No pause follows the last attempt; a failed final attempt leaves the result
                // empty.
                if (i == (retryIteration - 1))
                {
                    retString = string.Empty;
                }
                else
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            if(!isOK)
            {
                retString = string.Empty;
            }

            return retString;
        }

        /// <summary>
        /// Fallback path. After "$01UMB" is accepted, FormDownload2, built with the module IP,
        /// retrieves the XML table. Up to 3 attempts are made 100 ms apart, and the helper form is
        /// cleared and disposed right after use.
        /// </summary>
        private string UploadModbusAddrViaTcpip()
        {
            // return modbus address content
            string retString = string.Empty;

            // download form
            FormDownload2 fDownload;
            int i;

            // UDP
            string szCommand;
            string szRecv;
            int retryIteration = 3;

            szCommand = "$01UMB\r";
            for (i = 0; i < retryIteration; i++)
            {
                if (adamUDP.AdamTransaction(szCommand, out szRecv))
                {
                    // Only acceptance of the command is checked; whatever GetXmlModbusAddrTable
                    // returns, even an empty string, ends the retries.
                    fDownload = new FormDownload2(adamUDP.GetIP(), false); 
                    retString = fDownload.GetXmlModbusAddrTable();
                    fDownload.Clear();
                    fDownload.Dispose();
                    break;
                }
                if (i == (retryIteration - 1))
                {
                    retString = string.Empty;
                }
                else
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            return retString;
        }

        /// <summary>
        /// Shows the 0X and 4X Modbus address tables. It first asks the module for the current
        /// table id; the module's XML is downloaded, by UDP and then by TCP, only when that id does
        /// not match the cached one. It stops early when CheckAccessControl returns false or when
        /// the id cannot be read in 3 tries.
        /// </summary>
        private void RefreshModbusAddress()
        {
            String sRecv, szCommand;
            ulong ulTempRecvId = 0;
            int retryIteration = 3;
            bool bDatasetValid = false;

            //Reset statusbar
            m_statusBarMain.Items[2].Text = String.Empty;

            if (CheckAccessControl() == false)
                return;

            // [20160926] performance improvement : share dataset between forms
            szCommand = "$" + adamUDP.Modbus().Address.ToString("X02") + "PD\r";
            // The command uses the module's Modbus address as two hex digits, so address 1 gives
            // "$01PD\r".
            for (int i = 0; i < retryIteration; i++)
            {
                if (adamUDP.AdamTransaction(szCommand, out sRecv) && sRecv.Length >= 11 &&
                    ulong.TryParse(sRecv.Substring(3, 8), System.Globalization.NumberStyles.AllowHexSpecifier, null, out ulTempRecvId))
                {
                    // Characters 3 to 10 of the reply are the 8-hex-digit id of the module's
                    // current table. The cached m_XmlContent is reused only when this id equals
                    // the stored nonzero id.
                    // discard old dataset if it's not equal to received Id number
                    if (m_ReceiveUlongId != 0 && m_ReceiveUlongId == ulTempRecvId)
                    {
                        bDatasetValid = true;
                    }
                    else
                    {
                        // Clearing the id means a failed download below leaves no id that could
                        // later match stale m_XmlContent.
                        m_ReceiveUlongId = 0;
                    }
                    break;
                }
                if (i == (retryIteration - 1))
                {
                    MessageBox.Show("Failed to get the ID number of current Modbus address table!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
                System.Threading.Thread.Sleep(100);
            }

            // The new id is stored only after a non-empty download, so the next refresh reuses
            // this content only if the module still reports the same id.
            if (!bDatasetValid)
            {
                m_XmlContent = UploadModbusAddrViaUdp();            
                if (m_XmlContent != string.Empty)
                {
                    m_ReceiveUlongId = ulTempRecvId;
                }
                else
                {
                    m_XmlContent = UploadModbusAddrViaTcpip();
                    if (m_XmlContent != string.Empty)
                    {
                        m_ReceiveUlongId = ulTempRecvId;
                    }
                }
            }

            if (m_XmlContent != string.Empty)
            {
                // refresh datagridview in formModbusAddress
                // 0X
                System.IO.StringReader sr = new System.IO.StringReader(m_XmlContent);
                // ReadXml builds tables from the XML; the content must hold "ref0x" and "ref4x"
                // tables with at least three columns, or the DataMember and Columns[] steps below
                // fail.
                DataSet ds = new DataSet();
                ds.ReadXml(sr);
                // Both grids share one DataSet and show different tables through DataMember.
                dataGridView0X.DataSource = ds;
                dataGridView0X.DataMember = ("ref0x");

                // 4x
                dataGridView4X.DataSource = ds;
                dataGridView4X.DataMember = ("ref4x");

                // Reset grid style - Name column
                dataGridView0X.Columns[0].Width = 161;
                // Name and Address are locked and greyed; in both grids only the third (Channel)
                // column stays editable.
                dataGridView0X.Columns[0].ReadOnly = true;
                dataGridView0X.Columns[0].DefaultCellStyle.BackColor = Color.LightGray;
                dataGridView0X.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;

                // Reset grid style - Address column
                dataGridView0X.Columns[1].Width = 51;
                ((DataGridViewTextBoxColumn)dataGridView0X.Columns[1]).MaxInputLength = 4;
                dataGridView0X.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView0X.Columns[1].ReadOnly = true;
                dataGridView0X.Columns[1].DefaultCellStyle.BackColor = Color.LightGray;

                // Reset grid style - Channel column
                dataGridView0X.Columns[2].Width = 51;
                dataGridView0X.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

                // Reset grid style - Name column
                dataGridView4X.Columns[0].Width = 161;
                dataGridView4X.Columns[0].ReadOnly = true;
                dataGridView4X.Columns[0].DefaultCellStyle.BackColor = Color.LightGray;
                dataGridView4X.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;

                // Reset grid style - Address column
                dataGridView4X.Columns[1].Width = 51;
                ((DataGridViewTextBoxColumn)dataGridView4X.Columns[1]).MaxInputLength = 4;
                dataGridView4X.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView4X.Columns[1].DefaultCellStyle.BackColor = Color.LightGray;
                dataGridView4X.Columns[1].ReadOnly = true;

                // Reset grid style - Channel column
                dataGridView4X.Columns[2].Width = 51;
                dataGridView4X.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            else
            {
                MessageBox.Show("Download modbus address information failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
        }


        /// <summary>
        /// Sends "%01" + command + "\r". A reply starting with "!" counts as success, and the text
        /// between the first and last characters becomes szData. For example "!01\r" gives "01",
        /// and "!\r" gives true with empty data.
        /// </summary>
        private bool QueryMqtt(string szCommand, out string szData)
        {
            szData = "";
            string szSend = "%01" + szCommand + "\r";
            string szRecv;
            if (adamUDP.AdamTransaction(szSend, out szRecv))
            {
                if ((szRecv.Length >= 2) && szRecv.Substring(0, 1) == "!")
                {
                    if (szRecv.Length > 2)
                        szData = szRecv.Substring(1, (szRecv.Length - 2));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Success is only the exact reply "&gt;01\r"; any other text, including a "!" reply,
        /// counts as failure.
        /// </summary>
        private bool SettingMqtt(string szCommand)
        {
            string szSend = "%01" + szCommand + "\r";
            string szRecv;
            if (adamUDP.AdamTransaction(szSend, out szRecv))
            {
                if (szRecv == ">01\r")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same framing and parsing as QueryMqtt, kept for SNMP commands.
        /// </summary>
        private bool QuerySNMP(string szCommand, out string szData)
        {
            szData = "";
            string szSend = "%01" + szCommand + "\r";
            string szRecv;
            if (adamUDP.AdamTransaction(szSend, out szRecv))
            {
                if ((szRecv.Length >= 2) && szRecv.Substring(0, 1) == "!")
                {
                    if (szRecv.Length > 2)
                        szData = szRecv.Substring(1, (szRecv.Length - 2));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same exact "&gt;01\r" success rule as SettingMqtt.
        /// </summary>
        private bool SettingSNMP(string szCommand)
        {
            string szSend = "%01" + szCommand + "\r";
            string szRecv;
            if (adamUDP.AdamTransaction(szSend, out szRecv))
            {
                if (szRecv == ">01\r")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returning true marks Ctrl+Tab as handled so that no control on the form acts on it; all
        /// other keys go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Disable CTRL + TAB
            if (keyData == (Keys.Control | Keys.Tab))
                return true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        //Cloud Service
        //mqtt: status(string) = Disable,AdamMqtt,EdgeHub
        private void MqttGetCurrentService(ref int selectedIndex, out List<string> serviceList)
        {
            // Disable is always entry 0. Each service is added only when its query gets a "!"
            // reply, so list positions depend on what the module answers.
            serviceList = new List<string>();
            serviceList.Add(MqttServiceDisable);

            string status;
            //AdamMqttEnable :  GETMQTTEN   SETMQTTEN
            if (QueryMqtt(@"GETMQTTEN", out status))
            {
                serviceList.Add(MqttServiceAdamMqtt);
                // A later service with status "01" overwrites an earlier selection. For example,
                // if GETMQTTEN fails and GETWPMPEN returns "01", the list is [Disable, EdgeHub]
                // and the index is 1.
                if (status == "01")
                    selectedIndex = serviceList.IndexOf(MqttServiceAdamMqtt);
            }
            //WisePaasMqttEnable:   GETWPMPEN   SETWPMPEN
            if (QueryMqtt(@"GETWPMPEN", out status))
            {
                serviceList.Add(MqttServiceEdgeHub);
                if (status == "01")
                    selectedIndex = serviceList.IndexOf(MqttServiceEdgeHub);
            }
            //AzureHub:    GETAHEN          SETAHEN
            if (QueryMqtt(@"GETAHEN", out status))
            {
                serviceList.Add(MqttServiceAzure);
                if (status == "01")
                    selectedIndex = serviceList.IndexOf(MqttServiceAzure);
            }
            // Falls back to Disable only when the caller passed -1 and no service reported "01";
            // any other incoming value is kept.
            if (selectedIndex == -1)
                selectedIndex = serviceList.IndexOf(MqttServiceDisable);
        }

        //Cloud Service
        private void CheckSnmpEnableStatus()
        {
            // Runs only while the state is NotChecked. It reads trap masks 0 to 7 and stops at the
            // first enabled one.
            if (m_SnmpStatusCheck == SnmpStatusCheckEnum.NotChecked)
            {
                for (int i=0; i<8; i++)
                {
                    bool bEnable;
                    if (adamUDP.Configuration().GetSnmpTrapMask(i, out bEnable))
                    {
                        if (bEnable)
                        {
                            m_SnmpStatusCheck = SnmpStatusCheckEnum.Enabled;
                            return;
                        }                            
                    }
                    else
                    {
                        // A failed read is noted in the status bar and the loop goes on, so
                        // failures alone lead to Disabled.
                        m_statusBarMain.Items[2].Text += "GetSnmpTrapMask() failed;";
                    }
                }
                // Reached when no mask read reported enabled. The result is kept, so later
                // refreshes do not query again until the state returns to NotChecked.
                m_SnmpStatusCheck = SnmpStatusCheckEnum.Disabled;
            }
        }

        /// <summary>
        /// SNMP and cloud status are each queried only while NotChecked. The SNMP result must be
        /// known before the cloud button states are updated, and the settings are refreshed last.
        /// </summary>
        private void RefreshCloud()
        {
            if (m_SnmpStatusCheck == SnmpStatusCheckEnum.NotChecked)
                CheckSnmpEnableStatus();

            if (m_adamTCPLocal2Cloud.CloudStatusCheck == AdamTCPLocal2Cloud.CloudStatusCheckEnum.NotChecked)
                m_adamTCPLocal2Cloud.CheckCloudEnableStatus();

            // Passes whether any SNMP trap mask was found enabled, so the cloud helper can set its
            // SNMP-related button state.
            m_adamTCPLocal2Cloud.UpdateCloudSnmpButtonStatus(m_SnmpStatusCheck == SnmpStatusCheckEnum.Enabled);

            m_adamTCPLocal2Cloud.RefreshCloudSetting();
        }

        /// <summary>
        /// Lets the user pick a file for the selected upload type, then checks the module's current
        /// firmware against versions that must be installed first and writes a warning to
        /// lblFwDownWarning. The chosen path is kept in txtFirmware even when a warning is shown.
        /// </summary>
        private void btnLoadFirmware_Click(object sender, EventArgs e)
        {
            openFileDialog1 = new OpenFileDialog();
            // The filter comes from the selected ComboItem, so the dialog shows the file types of
            // the current upload choice; FilterIndex 1 selects its first pattern.
            openFileDialog1.Filter = ((ComboItem)cbxUploadType.SelectedItem).GetFileFilter();
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtFirmware.Text = openFileDialog1.FileName;

            //Get AdamInformation
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];

            // DeviceIDs 0x62 0x24 and 0x60 0x24, and 0x60 0x18 on hardware that passes
            // IsM4AdamHwardware, need V6.02 first when ChkFwSup reports 2 for 6.02.
            if (((adamInfo.DeviceID[0]) == 0x60 && (adamInfo.DeviceID[1]) == 0x18 && UtClass.IsM4AdamHwardware(m_iHardwareType)) ||
                ((adamInfo.DeviceID[0]) == 0x62 && (adamInfo.DeviceID[1]) == 0x24) ||
                ((adamInfo.DeviceID[0]) == 0x60 && (adamInfo.DeviceID[1]) == 0x24))
            {
                // ChkFwSup is given the shared socket and a version threshold; only its result
                // codes 1 and 2 are used here.
                if (UtClass.ChkFwSup(ref adamUDP, 6.02f) == 2)
                {
                    lblFwDownWarning.Text = "Warning: Please upgrade Firmware to V6.02 " + Environment.NewLine + "before upgrade to any verion newer than V6.02.";
                    return;
                }
            }
            else if (((adamInfo.DeviceID[0]) == 0x60 && ((adamInfo.DeviceID[1]) == 0x50 || (adamInfo.DeviceID[1]) == 0x51 || (adamInfo.DeviceID[1]) == 0x52 ||
                                                         (adamInfo.DeviceID[1]) == 0x56 || (adamInfo.DeviceID[1]) == 0x60 || (adamInfo.DeviceID[1]) == 0x66)) ||
                     ((adamInfo.DeviceID[0]) == 0x62 && ((adamInfo.DeviceID[1]) == 0x50 || (adamInfo.DeviceID[1]) == 0x51 ||
                                                         (adamInfo.DeviceID[1]) == 0x56 || (adamInfo.DeviceID[1]) == 0x60 || (adamInfo.DeviceID[1]) == 0x66)))
            {
                // Within this device group only hardware that passes IsM4AdamHwardware is checked.
                // The 6.05 warning takes priority, and 6.14 is checked only when 6.05 does not
                // report 2.
                if (UtClass.IsM4AdamHwardware(m_iHardwareType))
                {
                    if (UtClass.ChkFwSup(ref adamUDP, 6.05f) == 2)
                    {
                        lblFwDownWarning.Text = "Warning: Please upgrade Firmware to V6.05 B00" + Environment.NewLine + "before upgrade to any verion newer than V6.05.";
                        return;
                    }
                    if (UtClass.ChkFwSup(ref adamUDP, 6.14f) == 2)
                    {
                        lblFwDownWarning.Text = "Warning: Please upgrade Firmware to V6.14 B00 " + Environment.NewLine + "before upgrade to any verion newer than V6.14.";
                        return;
                    }
                }
            }
            else if (((adamInfo.DeviceID[0]) == 0x60 && (adamInfo.DeviceID[1]) == 0x17) ||
                     ((adamInfo.DeviceID[0]) == 0x62 && (adamInfo.DeviceID[1]) == 0x17))
            {
                if (UtClass.ChkFwSup(ref adamUDP, 6.12f) == 2)
                {
                    lblFwDownWarning.Text = "Warning: Please upgrade Firmware to V6.12 " + Environment.NewLine + "before upgrade to any verion newer than V6.12.";
                    return;
                }
            }
            else if (!((adamInfo.DeviceID[0]) == 0x60 && (adamInfo.DeviceID[1]) == 0x15))
            {
                // Every remaining device except 0x60 0x15 is warned when ChkFwSup reports 1 for
                // 6.01 and 2 for 6.05.
                if (UtClass.ChkFwSup(ref adamUDP, 6.01f) == 1 && UtClass.ChkFwSup(ref adamUDP, 6.05f) == 2)
                {
                    lblFwDownWarning.Text = "Warning: Please upgrade Firmware to V6.05 " + Environment.NewLine + "before upgrade to any verion newer than V6.05.";
                }
            }
        }

        /// <summary>
        /// Only records the chosen save path in txtSavePath; no data is exported from the module in
        /// this handler.
        /// </summary>
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = ((ComboItem)cbxDownloadType.SelectedItem).GetFileFilter();
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                txtSavePath.Text = saveFileDialog.FileName;
        }
    }
}
