/*
 * Handles the module's system-settings controls, each by calling the shared adamUDP socket and
 * reporting the result in a message box or the third status-bar item. Factory reset, locate,
 * restart and TLS security mode are sent as raw ASCII command strings through AdamTransaction;
 * watchdog flags go through DigitalOutput(), and DNS, Modbus TCP and web-server flags go through
 * Configuration(). Most apply handlers re-read the device afterwards (RefreshWDT,
 * RefreshDnsSettings, ReflashTlsSecurityMode and the like), so the controls show what the module
 * holds rather than what was typed. The security-mode path reads the current mode, prompts through
 * UtPasswordUtility, writes the new mode, then refreshes, and needs SetTlsServer to have been
 * called first. Device details come from adamList[m_iIndex].
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using Advantech.Adam;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;


namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Signature for handlers that receive a module's MAC address as a byte array.
        /// </summary>
        public delegate void EventHandler_NetworkSettingChanged(byte[] byMac);

        /// <summary>
        /// Two gates run before anything is sent: the confirmation dialog, then the security-mode
        /// password check. Cancelling or failing either one returns without contacting the module.
        /// </summary>
        private void btnResetFactoryDefault_Click(object sender, System.EventArgs e)
        {
            FormResetConfirm formResetConfirm = new FormResetConfirm();
            if (formResetConfirm.ShowDialog() == DialogResult.Cancel){
                return;
            }
            if (!VerifyPasswordRegardingToSecurityMode()) {
                return;
            }
            string stCommnad;
            string stResponse;
            // The Modbus address is formatted as two uppercase hex digits, so address 1 gives
            // "#01FZFD\r". The trailing carriage return ends the ASCII command.
            stCommnad = "#" + adamUDP.Modbus().Address.ToString("X02") + "FZFD\r";
            Cursor.Current = Cursors.WaitCursor;

            if (adamUDP.AdamTransaction(stCommnad, out stResponse))
            {
                // On success the user must power-cycle the module and search for it again. The
                // default cursor is put back after this message is closed.
                MessageBox.Show("Please poweroff the module within 10 seconds, and search device again.", "Information");
            }
            else
            {
                MessageBox.Show("Reset settings to factory default failed !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Delegates to the shared static LocateModule, passing this form's socket and button.
        /// </summary>
        private void btnEnableLocate_Click(object sender, System.EventArgs e)
        {
            LocateModule(adamUDP, btnEnableLocate);
        }

        /// <summary>Turns the module's locate on or off as the button's caption says; the OPC UA
        /// window's Locate button does the same.</summary>
        public static void LocateModule(AdamSocket adamUDP, Button btnEnableLocate)
        {
            string stCommnad;
            string stResponse;
            // Base command with the address, e.g. "#01FQ"; a "1" or "0" is appended below
            // according to the button caption.
            stCommnad = "#" + adamUDP.Modbus().Address.ToString("X02") + "FQ";
            // The caption doubles as the state. "Enable" means locate is off, so "1" is sent. The
            // caption flips only when the transaction succeeds, so after a failure it still
            // matches the last confirmed state.
            if (btnEnableLocate.Text == "Enable")
            {
                stCommnad += "1\r";
                if (adamUDP.AdamTransaction(stCommnad, out stResponse))
                {
                    btnEnableLocate.Text = "Disable";
                }
                else
                {
                    MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // Any caption other than "Enable" is treated as "locate is on", so "0" is sent.
                stCommnad += "0\r";
                if (adamUDP.AdamTransaction(stCommnad, out stResponse))
                {
                    btnEnableLocate.Text = "Enable";
                }
                else
                {
                    MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Keeps the two watchdog checkboxes mutually exclusive while still allowing both to be
        /// clear. Clearing the other box raises its handler, but that handler sees its own box
        /// unchecked and does nothing, so the two handlers don't loop.
        /// </summary>
        private void chbxCommWDT_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chbxCommWDT.Checked && chbxPtoPWDT.Checked)
            {
                chbxPtoPWDT.Checked = false;
            }
        }

        private void chbxPtoPWDT_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chbxPtoPWDT.Checked && chbxCommWDT.Checked)
            {
                chbxCommWDT.Checked = false;
            }
        }

        /// <summary>
        /// Reads both watchdog flags from the module and overwrites the checkboxes. Setting them
        /// raises the exclusivity handlers above.
        /// </summary>
        private void RefreshWDT()
        {
            bool bCommFSV;
            bool bPtoPFSV;
            if (adamUDP.DigitalOutput().GetWDT(out bCommFSV, out bPtoPFSV)){
                chbxCommWDT.Checked = bCommFSV;
                chbxPtoPWDT.Checked = bPtoPFSV;
                return;
            }
            // Failure text is appended to the status item instead of replacing it, so several
            // failed reads build up one line.
            m_statusBarMain.Items[2].Text += "GetWDTMask() failed;";		
        }

        /// <summary>
        /// Adam6224 modules take the flags directly through SetWDT. Every other type goes through
        /// the read-then-write mask path in ApplyAdam6024WDT_Click.
        /// </summary>
        private void btnSettingWDT_Click(object sender, System.EventArgs e)
        {
            if (m_adam6000Type == Adam.Adam6000Type.Adam6224){
                ApplyAdam6224WDT_Click(chbxCommWDT.Checked, chbxPtoPWDT.Checked, true);
                return;				
            }else{
                ApplyAdam6024WDT_Click(chbxCommWDT.Checked, chbxPtoPWDT.Checked, true);
                return;
            }
        }

        /// <summary>
        /// bShowOk only controls the success box; failure is always reported. A successful write is
        /// followed by RefreshWDT, so the boxes show what the module reports back.
        /// </summary>
        private void ApplyAdam6224WDT_Click(bool bCommFSV, bool bPtoPFSV, bool bShowOk)
        {
            if (adamUDP.DigitalOutput().SetWDT(bCommFSV, bPtoPFSV))
            {
                if (bShowOk){
                    MessageBox.Show("Set WDT done!", "Information");				
                }
                RefreshWDT();				
            }else{
                MessageBox.Show("Set WDT failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);				
            }
        }

        /// <summary>
        /// Read-modify-write. The current mask is read first so its time-offset array can be
        /// written back unchanged. The pair and dual values read here are not used; the checkbox
        /// values take their place. If the readback fails, nothing is written.
        /// </summary>
        private void ApplyAdam6024WDT_Click(bool bCommFSV, bool bPtoPFSV, bool bShowOk)
        {
            bool bPairConnection;
            bool bDualWatchdog;
            bool[] bTimeOffsetArray;
            if (!adamUDP.DigitalOutput().GetWDTMask(out bPairConnection, out bDualWatchdog, out bTimeOffsetArray))
            {
                MessageBox.Show("Readback WDT failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            if (adamUDP.DigitalOutput().SetWDTMask(bCommFSV, bPtoPFSV, bTimeOffsetArray))
            {
                if (bShowOk){
                    MessageBox.Show("Set WDT done!", "Information");	
                }
                RefreshWDT();				
            }else{
                MessageBox.Show("Set WDT failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);				
            }
        }

        private void btnSystemReset_Click(object sender, System.EventArgs e)
        {
            if (!VerifyPasswordRegardingToSecurityMode()){
                return;
            }
            string stCommnad;
            string stResponse;
            stCommnad = "@" + adamUDP.Modbus().Address.ToString("X02") + "RESTART\r";
            Cursor.Current = Cursors.WaitCursor;

            if (adamUDP.AdamTransaction(stCommnad, out stResponse))
            {
                MessageBox.Show("System restart complete.", "Information");

                // After a successful restart a modal wait dialog blocks the form until it closes;
                // it is disposed straight away.
                FormWait formWait = new FormWait(5000);
                formWait.ShowDialog();
                formWait.Dispose();
            }
            else
            {
                MessageBox.Show("System restart failed !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            Cursor.Current = Cursors.Default;
        }

        private void picBoxQrCodeImg_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Tag holds the module's page, opened in the desktop's browser. A null Tag or a
                // failed start is caught and ignored.
                Tool.OpenPage(picBoxQrCodeImg.Tag.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the display text of the list box's selected entry. When m_lstBox is null, nothing
        /// is copied.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_lstBox != null)
            {
                Clipboard.SetText(m_lstBox.GetItemText(m_lstBox.SelectedItem));
            }
        }

        // Get TCP Security Mode Enable Function
        private bool GetTlsSecurityModeEnable(ref Advantech.Adam.AdamSocket adamUDP, out TlsSecurityMode securityMode)
        {
            // The command string is fixed and carries no formatted address. The out value starts
            // as Disable, so a failed transaction reports Disable together with false.
            string stCommand = "%01GETSECEN\r";
            securityMode = TlsSecurityMode.Disable;
            string stReceive;
            bool bStatus = adamUDP.AdamTransaction(stCommand, out stReceive);

            if (bStatus == false)
            {
                return false;
            }

            // The two characters after the first reply character are parsed as one hex byte. A
            // reply starting ">01" gives 1, which is cast straight to TlsSecurityMode, so values
            // outside the enum pass through unchanged.
            stReceive = stReceive.Substring(1, 2);
            securityMode = (TlsSecurityMode)Convert.ToByte(stReceive, 16);
            return bStatus;
        }

        private bool SetTlsSecurityModeEnable(ref Advantech.Adam.AdamSocket adamUDP, bool enabled)
        {
            // Convert.ToByte(bool) gives 1 or 0, formatted as "01" or "00"; enabling therefore
            // sends "%01SETSECEN01\r".
            string stCommand = "%01SETSECEN" + Convert.ToByte(enabled).ToString("X02") + "\r";
            string stResponse = null;
            bool bStatus = adamUDP.AdamTransaction(stCommand, out stResponse);

            if (bStatus)
            {
                // A delivered reply still counts as failure unless its first three characters are
                // ">01". A failed transaction and a rejected reply show the same message box.
                stResponse = stResponse.Substring(0, 3);

                if (stResponse != ">01")
                {
                    bStatus = false;
                }
            }
            if (bStatus == false)
            {
                MessageBox.Show("Set Security Mode Enable Fail");
            }
            return bStatus;
        }

        /// <summary>
        /// First sets the three password boxes' length limits from the selected module's info. If
        /// the mode can't be read, the security controls are hidden and those limits stay.
        /// </summary>
        private void ReflashTlsSecurityMode()
        {
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
            txtOldPassword.MaxLength = adamInfo.PasswordMaxLength;
            txtNewPassword.MaxLength = adamInfo.PasswordMaxLength;
            txtVerifyPassword.MaxLength = adamInfo.PasswordMaxLength;

            TlsSecurityMode securityMode = TlsSecurityMode.Disable;
            if (GetTlsSecurityModeEnable(ref adamUDP, out securityMode) == false)
            {
                gbxSecurityMode.Visible = false;
                chbSecurityMode.Visible = false;
                btnApplySecurityMode.Visible = false;
                return;
            }

            // Both the not-yet-set mode and a raw 0 clear the box, and Enable checks it. Any other
            // value leaves the checkbox as it was.
            if (securityMode == TlsSecurityMode.SecurityPasswordNotSetYet
                || securityMode == 0 /* Legacy FW   */ )
            {
                chbSecurityMode.Checked = false;
            }
            else if (securityMode == TlsSecurityMode.Enable)
            {
                chbSecurityMode.Checked = true;
            }
            int maxPwdLenInSecureMode = 32;
            // Visible is false whenever the checkbox or a parent isn't shown, so the fixed
            // 32-character limit replaces the module's limit only while the checkbox is shown and
            // checked.
            if (chbSecurityMode.Visible && chbSecurityMode.Checked == true)
            {
                txtOldPassword.MaxLength = maxPwdLenInSecureMode;
                txtNewPassword.MaxLength = maxPwdLenInSecureMode;
                txtVerifyPassword.MaxLength = maxPwdLenInSecureMode;
            }
        }

        /// <summary>
        /// The checkbox is the wanted state, and the mode read back from the module picks the path.
        /// Checked with password not set: verify, set a TLS password, then enable. Checked with 0:
        /// verify, then enable. Checked with Enable: TLS verify only. Unchecked with not set or 0:
        /// verify only. Unchecked with Enable: TLS verify, then disable. isNewPasswordValid carries
        /// success through each step.
        /// </summary>
        private void btnApplySecurityMode_Click(object sender, System.EventArgs e)
        {
            bool isNewPasswordValid = false;
            bool chbcheckedPrevious = chbSecurityMode.Checked;
            TlsSecurityMode originalSecurityMode = TlsSecurityMode.Disable;
            string oldPassword = "";

            // m_tlsServerRef comes from SetTlsServer and must be set before this handler runs.
            if (m_tlsServerRef.IsStarted == false)
            {
                MessageBox.Show("Because of security issues, security mode is only supported in the utility that is opened for the first time.", "Error");
                return;
            }

            // If the mode read fails, isNewPasswordValid stays false, so no prompt appears; only
            // the refresh below runs.
            isNewPasswordValid = GetTlsSecurityModeEnable(ref adamUDP, out originalSecurityMode);

            if (isNewPasswordValid == true)
            {
                if (chbcheckedPrevious == true)
                {

                    if (originalSecurityMode == TlsSecurityMode.SecurityPasswordNotSetYet)
                    {
                        /* Verify Password */
                        isNewPasswordValid = UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref oldPassword);
                        if (isNewPasswordValid == false)
                        {
                            // A cancelled prompt fails quietly; only a real error shows its last
                            // message.
                            if (!UtPasswordUtility.isCancelled())
                            {
                                MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            /* Enable button Press - Security Mode Enable Function */
                            isNewPasswordValid = UtPasswordUtility.SetTlsSecurityModePassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref m_tlsServerRef);
                            if (isNewPasswordValid == false)
                            {
                                if (!UtPasswordUtility.isCancelled())
                                {
                                    MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                isNewPasswordValid = SetTlsSecurityModeEnable(ref adamUDP, true);
                            }
                        }
                    }
                    else if (originalSecurityMode == 0)
                    {   /* Legacy FW   */
                        /* Verify Password */
                        isNewPasswordValid = UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref oldPassword);
                        if (isNewPasswordValid == false)
                        {
                            if (!UtPasswordUtility.isCancelled())
                            {
                                MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {

                            isNewPasswordValid = SetTlsSecurityModeEnable(ref adamUDP, true);
                        }
                    }
                    else if (originalSecurityMode == TlsSecurityMode.Enable)
                    {
                        isNewPasswordValid = UtPasswordUtility.Tool_TlsVerifyPassword(ref m_tlsServerRef, adamUDP.AdamSeriesType, adamUDP.GetIP(), ref oldPassword, true);
                        if (isNewPasswordValid == false && !UtPasswordUtility.isCancelled())
                        {
                            MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    if (originalSecurityMode == TlsSecurityMode.SecurityPasswordNotSetYet || originalSecurityMode == 0)
                    {   /* Legacy FW   */
                        isNewPasswordValid = UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref oldPassword);
                        if (isNewPasswordValid == false && !UtPasswordUtility.isCancelled())
                        {
                            MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else if (originalSecurityMode == TlsSecurityMode.Enable)
                    {
                        isNewPasswordValid = UtPasswordUtility.Tool_TlsVerifyPassword(ref m_tlsServerRef, adamUDP.AdamSeriesType, adamUDP.GetIP(), ref oldPassword, true);
                        if (isNewPasswordValid == false)
                        {
                            if (!UtPasswordUtility.isCancelled())
                            {
                                MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            isNewPasswordValid = SetTlsSecurityModeEnable(ref adamUDP, false);
                        }
                    }
                }
            }

            // The refresh always runs, so the checkbox and password limits are reset from the
            // module whether the apply succeeded or not.
            ReflashTlsSecurityMode();

            if (isNewPasswordValid == true)
            {
                MessageBox.Show("Set Security Mode Done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Keeps the caller's TLS server object, whose IsStarted gates the security-mode apply
        /// handler.
        /// </summary>
        public void SetTlsServer(ref TlsServer tlsServer)
        {
            m_tlsServerRef = tlsServer;
        }


        /// <summary>
        /// Values start at 1, so a default (zero) value matches none of the named states.
        /// </summary>
        private enum SnmpStatusCheckEnum
        {
            NotChecked = 1,
            Enabled = 2,
            Disabled = 3,
        }

        // Dns Settings
        private void RefreshDnsSettings()
        {
            // If the auto-DNS flag can't be read, the method returns before the IP reads, and the
            // address boxes keep their old text.
            bool bAutoDns;
            if (!adamUDP.Configuration().GetAutoDns(out bAutoDns))
            {
                m_statusBarMain.Items[2].Text += "GetAutoDns() failed! ";
                return;
            }
            else
            {
                if (bAutoDns)
                {
                    rdbObtainDnsAuto.Checked = true;
                    gbxUseAssignedDnsServer.Enabled = false;
                }
                else
                {
                    rdbUseTheFollowingDns.Checked = true;
                    gbxUseAssignedDnsServer.Enabled = true;
                }
                // Outside DHCP mode the automatic radio button is disabled, but its checked state
                // set just above is kept.
                if (m_bIsDhcpMode == false)
                {
                    rdbObtainDnsAuto.Enabled = false;
                }
            }

            string stDnsIP;
            string stDnsSecondaryIP;

            // Each of the two IP reads is independent: a failed read leaves its box unchanged and
            // appends to the status text, and the next read still runs.
            if (!adamUDP.Configuration().GetDnsIP(out stDnsIP))
            {
                m_statusBarMain.Items[2].Text += "GetDnsIP() failed! ";
            }
            else
            {
                tbxPreferredDnsServer.Text = stDnsIP;
            }

            if (!adamUDP.Configuration().GetDnsSecondaryIP(out stDnsSecondaryIP))
            {
                m_statusBarMain.Items[2].Text += "GetDnsSecondaryIP() failed! ";
            }
            else
            {
                tbxAlternateDnsServer.Text = stDnsSecondaryIP;
            }
        }

        /// <summary>
        /// Enables the manual address group exactly when the manual radio is selected; it serves as
        /// the handler for either button of the pair.
        /// </summary>
        private void rdbObtainDnsAuto_CheckedChanged(object sender, System.EventArgs e)
        {
            gbxUseAssignedDnsServer.Enabled = rdbUseTheFollowingDns.Checked;
        }

        private void btnApplyDnsSettings_Click(object sender, System.EventArgs e)
        {
            // Addresses are checked only in manual mode. In automatic mode the boxes are neither
            // validated nor written.
            bool bAutoDns;
            bAutoDns = rdbObtainDnsAuto.Checked;
            if (bAutoDns == false)
            {
                if (!UtClass.IsValidIP(tbxPreferredDnsServer.Text))
                {
                    MessageBox.Show("The preferred DNS server address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // An empty alternate address is allowed and skipped both here and below, so no
                // secondary write is sent.
                if (tbxAlternateDnsServer.Text.Length > 0)
                {
                    if (!UtClass.IsValidIP(tbxAlternateDnsServer.Text))
                    {
                        MessageBox.Show("The alternate DNS server address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            bool bSetState;
            bSetState = true;

            // The writes go in order: flag, preferred address, alternate address. bSetState stops
            // the later writes once one fails, so a failed flag write sends no addresses.
            if (!adamUDP.Configuration().SetAutoDns(bAutoDns))
            {
                m_statusBarMain.Items[2].Text += "SetAutoDns() failed! ";
                bSetState = false;
            }

            if (bSetState && bAutoDns == false)
            {
                if (!adamUDP.Configuration().SetDnsIP(tbxPreferredDnsServer.Text))
                {
                    m_statusBarMain.Items[2].Text += "SetDnsIP() failed! ";
                    bSetState = false;
                }

                if (bSetState && tbxAlternateDnsServer.Text.Length > 0)
                {
                    if (!adamUDP.Configuration().SetDnsSecondaryIP(tbxAlternateDnsServer.Text))
                    {
                        m_statusBarMain.Items[2].Text += "SetDnsSecondaryIP() failed! ";
                        bSetState = false;
                    }
                }
            }

            if (bSetState)
            {
                MessageBox.Show("Set DNS settings done!", "Information");				
            }
            else
            {
                MessageBox.Show("Set DNS settings failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);				
            }
            // The refresh runs after success or failure, so the form shows whatever the module now
            // reports.
            RefreshDnsSettings();
        }

        private void btnCopyInfoToClipboard_Click(object sender, System.EventArgs e)
        {
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
            var macByArr = adamInfo.Mac;
            // The six MAC bytes become twelve hex digits with no separators; bytes 0A 1B 2C 3D 4E
            // 5F give "0A1B2C3D4E5F".
            string stMac = macByArr[0].ToString("X02") + macByArr[1].ToString("X02") + macByArr[2].ToString("X02") + macByArr[3].ToString("X02") + macByArr[4].ToString("X02") + macByArr[5].ToString("X02");
            string stModelAlias;
            string stModuleType;
            // "ADAM-" is prefixed only when the name read succeeds. Then every '+' becomes 'P', so
            // "6017+" becomes "ADAM-6017P".
            if (adamUDP.Configuration().GetModuleName(out stModuleType)){
                stModuleType = "ADAM-" + stModuleType;
            }
            stModuleType = stModuleType.Replace('+', 'P');
            // A first DeviceID byte of 0x62 selects the "ADAM-6200;" prefix; any other value gives
            // "ADAM-6000;".
            if (adamInfo.DeviceID[0] == 0x62){
                stModelAlias = "ADAM-6200;" + stModuleType; 
            }
            else{
                stModelAlias = "ADAM-6000;" + stModuleType; ;
            }
            var jsonData = new JsonObjDevInfo() { name = adamInfo.DeviceName, description = adamInfo.Description, mac = stMac, type = stModelAlias };
            // The object is serialized as indented JSON with Newtonsoft.Json and placed on the
            // clipboard as text.
            String strJsonUIData = Newtonsoft.Json.JsonConvert.SerializeObject(jsonData, Newtonsoft.Json.Formatting.Indented);
            Clipboard.SetDataObject(strJsonUIData);
        }

        /// <summary>
        /// Members are numbered 1 through 9, so a default (zero) value matches none of them.
        /// </summary>
        protected enum DownloadType
        {
            Firmware = 1,
            AIO_Firmware = 2,
            Jar = 3,
            Html = 4,
            ModuleInfo = 5,
            XML = 6,
            ConfigurationFile = 7,
            JavaScript = 8,
            TlsCertificate = 9
        };

        /// <summary>
        /// Holds one selectable entry: a display name, a command, a file-dialog filter, a reset
        /// delay in milliseconds and a download type. The fields are set only in the constructor,
        /// and the getters return them unchanged.
        /// </summary>
        protected class ComboItem
        {
            protected string m_Name;
            protected string m_Command;
            protected string m_FileFilter;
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

            public DownloadType GetDownloadType()
            {
                return m_DownloadType;
            }

            public int GetResetMilliSecond()
            {
                return m_ResetMilliSecond;
            }

            public string GetCommand()
            {
                return m_Command;
            }

            public string GetFileFilter()
            {
                return m_FileFilter;
            }

            /// <summary>
            /// Returns the display name, which is the text a list or combo box shows for the item.
            /// </summary>
            public override string ToString()
            {
                return m_Name;
            }
        };

        /// <summary>
        /// A successful Modbus TCP flag write is followed by a modal wait dialog, then the success
        /// message and a re-read. A failed write skips all three.
        /// </summary>
        private void btnModbusTcpEnSetting_Click(object sender, EventArgs e)
        {
            if (adamUDP.Configuration().SetModbusTcpEnable(chbxModbusTcpSrvEn.Checked))
            {
                FormWait formWait = new FormWait(5000);
                formWait.ShowDialog();
                formWait.Dispose();

                MessageBox.Show("Set modbus tcp enable flag done!", "Information");
                RefreshModbusTcpEnable();
            }
            else
            {
                MessageBox.Show("SetModbusTcpEnable() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);				
            }
        }

        /// <summary>
        /// Unlike the Modbus TCP handler, a successful web-server flag write shows its message and
        /// re-reads at once, without a wait dialog.
        /// </summary>
        private void btnWebSrvEnSetting_Click(object sender, EventArgs e)
        {
            if (adamUDP.Configuration().SetWebServerEnable(chbxWebSrvEn.Checked))
            {
                MessageBox.Show("Set web server enable flag done!", "Information");
                RefreshWebServerEnable();
            }
            else
            {
                MessageBox.Show("SetWebServerEnable() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);				
            }
        }
    }
}
