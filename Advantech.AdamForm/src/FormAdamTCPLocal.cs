/*
 * Backs the local TCP configuration form's event-trigger mask, password, and firmware/HTML/JAR
 * upload pages. Every handler works on the module selected by adamList[m_iIndex], through the
 * shared adamUDP connection or, for enhanced passwords, m_AdamEnhancedPswd. Errors from background
 * reads are appended to status-bar item 2, which RefreshChangePassword and RefreshFirmware clear
 * before refilling. Enhanced-password changes follow a fixed sequence: read the current state,
 * write the new one, then either force a password change or roll back. HTML editing downloads the
 * module's page, saves a local copy, edits it in a designer and saves it again.
 */
namespace Advantech.AdamForm
{
    using Advantech.Adam;
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Web;
    using System.Windows.Forms;

    public partial class FormAdamTCPLocal : Form
    {
        /// <summary>
        /// Reads the trigger mask for the event type chosen in the combo box and hands it to
        /// UpdateEventMask. A failed read or a too-short reply only leaves a note in the status
        /// bar.
        /// </summary>
        private void cbxEventType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A ComboBox reports -1 when nothing is selected, so no device read happens until a
            // real choice is made.
            if (this.cbxEventType.SelectedIndex >= 0)
            {
                Adam_EventType eventType;
                string strEventMask;
                // Index 0 to 2 map to their own event types, and every higher index falls to
                // DI_COUNT_MATCH_SAME_DO. btnApplyEvent_Click repeats this mapping, so both must
                // change together.
                if (this.cbxEventType.SelectedIndex == 0)
                {
                    eventType = Adam_EventType.DI_Changed;
                }
                else if (this.cbxEventType.SelectedIndex == 1)
                {
                    eventType = Adam_EventType.DI_OnOff;
                }
                else if (this.cbxEventType.SelectedIndex == 2)
                {
                    eventType = Adam_EventType.DI_COUNT_MATCH;
                }
                else
                {
                    eventType = Adam_EventType.DI_COUNT_MATCH_SAME_DO;
                }
                // 0x20 is 32 characters, the same as the eight 4-character boxes that
                // btnApplyEvent_Click joins. The length is tested only after the call succeeded,
                // because && short-circuits.
                if (this.adamUDP.Configuration().GetEventTriggerMask(eventType, out strEventMask) && (strEventMask.Length >= 0x20))
                {
                    this.UpdateEventMask(strEventMask);
                }
                else
                {
                    // The note is appended rather than assigned, so several failures collect in
                    // one status line until a Refresh method clears it.
                    this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + "GetEventTriggerMask() failed;";
                }
            }
        }

        /// <summary>
        /// Joins the eight 4-character boxes into one mask and writes it for the selected event
        /// type. The guard checks only that each box holds exactly 4 characters; the text itself is
        /// passed on as typed.
        /// </summary>
        private void btnApplyEvent_Click(object sender, EventArgs e)
        {
            if ((((this.txtEventMaskS0.Text.Length != 4) || (this.txtEventMaskS1.Text.Length != 4)) || ((this.txtEventMaskS2.Text.Length != 4) || (this.txtEventMaskS3.Text.Length != 4))) || (((this.txtEventMaskS4.Text.Length != 4) || (this.txtEventMaskS5.Text.Length != 4)) || ((this.txtEventMaskS6.Text.Length != 4) || (this.txtEventMaskS7.Text.Length != 4))))
            {
                MessageBox.Show("Mask value must be 4 HEX long!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                Adam_EventType eventType;
                // Boxes are joined in order S0 to S7, so S0 supplies the first four characters.
                // For example, eight boxes of "0000" give a 32-character string of zeros.
                string newEventMask = ((((((this.txtEventMaskS0.Text + this.txtEventMaskS1.Text) + this.txtEventMaskS2.Text) + this.txtEventMaskS3.Text) + this.txtEventMaskS4.Text) + this.txtEventMaskS5.Text) + this.txtEventMaskS6.Text) + this.txtEventMaskS7.Text;
                if (this.cbxEventType.SelectedIndex == 0)
                {
                    eventType = Adam_EventType.DI_Changed;
                }
                else if (this.cbxEventType.SelectedIndex == 1)
                {
                    eventType = Adam_EventType.DI_OnOff;
                }
                else if (this.cbxEventType.SelectedIndex == 2)
                {
                    eventType = Adam_EventType.DI_COUNT_MATCH;
                }
                else
                {
                    eventType = Adam_EventType.DI_COUNT_MATCH_SAME_DO;
                }
                // The wait cursor covers only the device write and is reset after either outcome.
                Cursor.Current = Cursors.WaitCursor;
                if (this.adamUDP.Configuration().SetEventTriggerMask(eventType, newEventMask))
                {
                    MessageBox.Show("Change Event trigger mask done!", "Information");
                    // Cleared only after the device accepted the new mask; a failed write leaves
                    // the flag as it was.
                    this.m_bIsRefreshStreamEvent = false;
                }
                else
                {
                    MessageBox.Show("Change Event trigger mask failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Resets the password page for the current module. The three password boxes are emptied
        /// and limited to 8 characters, or 16 when the device reports enhanced mode on. The reset
        /// button is shown according to DeviceID[0], and the enhanced-mode controls are loaded from
        /// the device.
        /// </summary>
        private void RefreshChangePassword()
        {
            int passwordLength = 8;
            int extendedPasswordLength = 0x10;
            AdamInformation adamObject = (AdamInformation)this.adamList[this.m_iIndex];
            bool isUseEnhancedPassword = false;
            // Clearing the status text first means the "failed;" notes below describe only this
            // refresh.
            this.m_statusBarMain.Items[2].Text = string.Empty;
            this.txtOldPassword.Text = "";
            this.txtOldPassword.MaxLength = passwordLength;
            this.txtNewPassword.Text = "";
            this.txtNewPassword.MaxLength = passwordLength;
            this.txtVerifyPassword.Text = "";
            this.txtVerifyPassword.MaxLength = passwordLength;
            // The suffix is stripped before it may be added back, so repeated refreshes never
            // stack " (Enhanced Mode)" on the group title.
            gbxPwd.Text = gbxPwd.Text.Replace(" (Enhanced Mode)","").Trim();

            // A first DeviceID byte of 0x50 hides the reset button; btnResetPassword_Click is
            // therefore reachable only for other modules.
            if (adamObject.DeviceID[0] == 0x50)
            {
                this.btnResetPassword.Visible = false;
            }
            else
            {
                this.btnResetPassword.Visible = true;
            }

            // When enhanced passwords are unsupported, the checkbox and numeric limits are left
            // exactly as they were.
            if(m_bIsSupportEnhancedPswd)
            {
                bool bResult = false;
                if (m_AdamEnhancedPswd.GetEnhancedPswdEnabled(out bResult))
                {
                    isUseEnhancedPassword = bResult;

                    chbxEnhancedPasswordEnable.Checked = isUseEnhancedPassword;
                    if (isUseEnhancedPassword)
                    {
                        this.txtOldPassword.MaxLength = extendedPasswordLength;
                        this.txtNewPassword.MaxLength = extendedPasswordLength;
                        this.txtVerifyPassword.MaxLength = extendedPasswordLength;
                        if (!gbxPwd.Text.Contains(" (Enhanced Mode)"))
                            gbxPwd.Text += " (Enhanced Mode)";
                    }

                    // The five limits are editable only while enhanced mode is reported on. If the
                    // query fails, they keep their previous enabled state.
                    nudMinPasswordLen.Enabled = isUseEnhancedPassword;
                    nudMinLowerCase.Enabled = isUseEnhancedPassword;
                    nudMinUpperCase.Enabled = isUseEnhancedPassword;
                    nudMinNumChar.Enabled = isUseEnhancedPassword;
                    nudMinSpecialChar.Enabled = isUseEnhancedPassword;
                }
                else
                {
                    this.m_statusBarMain.Items[2].Text += "GetEnhancedPswdEnabled() failed;";
                }

                // The format is read even when the enable query failed, so the limits can still
                // show device values.
                PasswordFormat pswdFormat;
                if (m_AdamEnhancedPswd.GetPasswordFormat(out pswdFormat))
                {
                    // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside
                    // its Minimum..Maximum, so the controls' ranges must cover whatever the device
                    // returns.
                    this.nudMinPasswordLen.Value = pswdFormat.MinLength;
                    this.nudMinUpperCase.Value = pswdFormat.MinUpperCase;
                    this.nudMinLowerCase.Value = pswdFormat.MinLowerCase;
                    this.nudMinNumChar.Value = pswdFormat.MinDigits;
                    this.nudMinSpecialChar.Value = pswdFormat.MinSpecialChars;
                }
                else
                {
                    this.m_statusBarMain.Items[2].Text += "GetPasswordFormat() failed;";
                }
            }
        }

        /// <summary>
        /// Applies the enhanced-password checkbox and limits after the user re-enters the device
        /// password. Before writing, it reads the current enabled state and format so both can be
        /// restored. When enabling, it may force a password change through FormEnhancedPswdInit,
        /// and rolls back if that dialog is cancelled. RefreshChangePassword runs at the end to
        /// show what the device now holds, except after the early returns below.
        /// </summary>
        private void btnApplyEnhancedPswd_Click(object sender, EventArgs e)
        {
            string password = "";
            if(UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref password))
            {
                Cursor.Current = Cursors.WaitCursor;
                // NumericUpDown values are decimals and are truncated to int for the device
                // format.
                PasswordFormat newPasswordFormat = new PasswordFormat { MinLength = (int)nudMinPasswordLen.Value, MinUpperCase = (int)nudMinUpperCase.Value, MinLowerCase = (int)nudMinLowerCase.Value, MinDigits = (int)nudMinNumChar.Value, MinSpecialChars = (int)nudMinSpecialChar.Value };
                bool currentStatus = false;
                // These two reads capture the rollback values; an early return here also skips the
                // closing RefreshChangePassword.
                if (!m_AdamEnhancedPswd.GetEnhancedPswdEnabled(out currentStatus))
                {
                    MessageBox.Show("Failed to get the current enhanced password enable status, please check the connection and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }
                PasswordFormat oldPasswordFormat;
                if (!m_AdamEnhancedPswd.GetPasswordFormat(out oldPasswordFormat))
                {
                    MessageBox.Show("Failed to get the current enhanced password format, please check the connection and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }
                // The enabled flag is written before the format, so a later failure has to restore
                // currentStatus explicitly.
                if (!m_AdamEnhancedPswd.SetEnhancedPswdEnabled(this.chbxEnhancedPasswordEnable.Checked))
                {
                    MessageBox.Show("Failed to update enhanced password enable status!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }

                if (chbxEnhancedPasswordEnable.Checked)
                {
                    bool bCurrentPasswordIsInitial = false;
                    bool bPasswordFormatChanged = IsPasswordFormatChanged(newPasswordFormat, oldPasswordFormat);
                    bool bShowSuccess = true;
                    string strHintMessage = string.Empty;

                    // This hint assumes the format changed; it is replaced below when the format
                    // is unchanged but the password is still the initial one.
                    strHintMessage = "Since the password format requirement is changed, it's required to change the password to meet the new password format requirement.";
                    // An unchanged format is not rewritten. The device is only asked whether it
                    // still accepts the initial password, which alone would force a change.
                    if (!bPasswordFormatChanged)
                    {
                        string initialPassword = "00000000";
                        if (m_AdamEnhancedPswd.VerifyPassword(initialPassword))
                        {
                            bCurrentPasswordIsInitial = true;
                            strHintMessage = "Since the current password is the initial password, it's required to change the password to meet the enhanced password format requirement.";
                        }
                    }
                    else if (!m_AdamEnhancedPswd.SetPasswordFormat(newPasswordFormat))
                    {
                        MessageBox.Show("Failed to update enhanced password format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        if (!m_AdamEnhancedPswd.SetEnhancedPswdEnabled(currentStatus))
                        {
                            MessageBox.Show("Failed to disable enhanced password after failing to update password format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        bShowSuccess = false;
                    }
                    // The dialog appears only after a successful write and when a change is
                    // required. For example, an unchanged format with a non-initial password skips
                    // it and goes straight to the success message.
                    if (bShowSuccess && (bCurrentPasswordIsInitial || bPasswordFormatChanged))
                    {
                        FormEnhancedPswdInit dialog = new FormEnhancedPswdInit();
                        dialog.HintMessage = strHintMessage;
                        // The dialog reports the typed passwords through this callback, which
                        // forwards them to the device.
                        dialog.ApplyPassword += FormEnhancedPswdInit_ApplyPassword;
                        dialog.ShowDialog();
                        // Disposed here, as the other dialogs are: left to the finalizer, the closed
                        // dialog takes the program down under Mono.
                        dialog.Dispose();
                        // Cancelling undoes both writes: the old format is written back, which is
                        // a plain rewrite when it never changed, and the enabled flag returns to
                        // its earlier value.
                        if (dialog.LastResult == PasswordResult.PasswordCancel)
                        {
                            if (!this.m_AdamEnhancedPswd.SetPasswordFormat(oldPasswordFormat))
                            {
                                MessageBox.Show("Failed to update enhanced password format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                            if (!m_AdamEnhancedPswd.SetEnhancedPswdEnabled(currentStatus))
                            {
                                MessageBox.Show("Failed to disable enhanced password after failing to update password format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                            bShowSuccess = false;
                        }
                    }
                    if (bShowSuccess)
                    {
                        MessageBox.Show("Apply setting successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    // Turning enhanced mode off writes only the flag; the stored format is left on
                    // the device.
                    MessageBox.Show("Apply setting successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }

                Cursor.Current = Cursors.Default;
            }
            else if(!UtPasswordUtility.isCancelled())
            {
                MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Runs after success, failure or cancel, so the page always reloads from the device.
            RefreshChangePassword();
        }

        /// <summary>
        /// Reports whether any of the five minimums differ. The same reference, including both
        /// null, gives false, while exactly one null gives true. For example, MinLength 8 against
        /// 10 with all else equal returns true.
        /// </summary>
        public bool IsPasswordFormatChanged(PasswordFormat format1, PasswordFormat format2)
        {
            if (object.ReferenceEquals(format1, format2))
                return false;
            if (format1 == null || format2 == null)
                return true;

            bool bChanged = false;
            if (format1.MinLength != format2.MinLength)
                bChanged = true;
            if (format1.MinUpperCase != format2.MinUpperCase)
                bChanged = true;
            if (format1.MinLowerCase != format2.MinLowerCase)
                bChanged = true;
            if (format1.MinDigits != format2.MinDigits)
                bChanged = true;
            if (format1.MinSpecialChars != format2.MinSpecialChars)
                bChanged = true;

            return bChanged;
        }

        /// <summary>
        /// The dialog supplies (new, current) but ChangePassword takes (current, new), so the
        /// arguments are swapped here on purpose.
        /// </summary>
        private bool FormEnhancedPswdInit_ApplyPassword(string newPassword, string currentPassword)
        {
            return m_AdamEnhancedPswd.ChangePassword(currentPassword, newPassword);
        }

        /// <summary>
        /// Checks in order for an empty old password, an empty new password, then a mismatched
        /// confirmation, and stops at the first problem. It then changes the password through the
        /// enhanced API when that mode is on, or otherwise over a separate TCP connection.
        /// </summary>
        private void btnApplyPassword_Click(object sender, EventArgs e)
        {
            AdamInformation adamObject;
            if (this.txtOldPassword.Text.Length == 0)
            {
                MessageBox.Show("The old password cannot be empty!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else if (this.txtNewPassword.Text.Length == 0)
            {
                MessageBox.Show("The new password cannot be empty!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else if (this.txtNewPassword.Text != this.txtVerifyPassword.Text)
            {
                MessageBox.Show("The verify password is different from new password!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                bool bIsEnhancedPswdEnabled = false;
                // A failed query is treated as enhanced mode off, which sends the change down the
                // older path.
                if (!m_AdamEnhancedPswd.GetEnhancedPswdEnabled(out bIsEnhancedPswdEnabled))
                    bIsEnhancedPswdEnabled = false;
                if (bIsEnhancedPswdEnabled)
                {
                    // The old password is verified first, so a wrong one is reported separately
                    // from a failed change.
                    if (m_AdamEnhancedPswd.VerifyPassword(this.txtOldPassword.Text))
                    {
                        if (this.m_AdamEnhancedPswd.ChangePassword(this.txtOldPassword.Text, this.txtNewPassword.Text))
                        {
                            MessageBox.Show("Change password done!", "Information");
                        }
                        else
                        {
                            MessageBox.Show("Change password failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Password verification failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    adamObject = (AdamInformation)this.adamList[this.m_iIndex];
                    // A fresh socket is opened for this change to the same series and IP as
                    // adamUDP, rather than using adamUDP itself.
                    AdamSocket testUdp = new AdamSocket();
                    if (testUdp.Connect(this.adamUDP.AdamSeriesType, this.adamUDP.GetIP(), System.Net.Sockets.ProtocolType.Tcp))
                    {
                        // Both calls take the module's PasswordMaxLength from the stored device
                        // information.
                        if (testUdp.Configuration().IsValidPasswordEx(this.txtOldPassword.Text, adamObject.PasswordMaxLength))
                        {
                            if (testUdp.Configuration().ChangePasswordEx(this.txtOldPassword.Text, this.txtNewPassword.Text, adamObject.PasswordMaxLength))
                            {
                                MessageBox.Show("Change password done!", "Information");
                            }
                            else
                            {
                                MessageBox.Show("Change password failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Password verification failed!\nIt might caused by the invalid password or anything would cause network communication jam! Ex. GCL communication.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        // Disconnect is reached only after a successful Connect; a failed connect
                        // just drops the object.
                        testUdp.Disconnect();
                    }
                    else
                    {
                        MessageBox.Show("Failed to connect module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    testUdp = null;
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks the module over a short-lived TCP connection to reset its password. The connection
        /// is closed before the result is shown, and on success the user is told to power the
        /// module off within the time stated.
        /// </summary>
        private void btnResetPassword_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            bool bResult = false;
            AdamSocket testUdp = new AdamSocket();
            if (testUdp.Connect(this.adamUDP.AdamSeriesType, this.adamUDP.GetIP(), System.Net.Sockets.ProtocolType.Tcp))
            {
                bResult = testUdp.Configuration().ResetPassword();
                testUdp.Disconnect();
                if (bResult)
                {
                    MessageBox.Show("Please poweroff the module within 10 seconds...", "Information");
                }
                else
                {
                    MessageBox.Show("Reset password failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                MessageBox.Show("Failed to connect module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            testUdp = null;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shows or hides the HTML/JAR panel and the edit-HTML button from the module's DeviceID
        /// and HardwareType bytes. A first byte of 0x50, or 0x60 followed by 0x22 or 0x24, hides
        /// the panel. Seven listed 0x60 pairs show the panel but normally hide the button. Any
        /// other module shows the panel, with the button visible when HardwareType[1] is 2.
        /// </summary>
        private void RefreshFirmware01(AdamInformation adamObject)
        {
            if (adamObject.DeviceID[0] == 0x50)
            {
                this.panelHtmlJar.Visible = false;
            }
            else if ((((((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x15)) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x17))) || (((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x18)) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x50)))) || (((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x51)) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x52)))) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x60)))
            {
                this.panelHtmlJar.Visible = true;
                this.btnEditHtml.Visible = false;
                // Decimal 80 is the same value as 0x50. The button therefore returns only for the
                // 0x60 pairs 0x50, 0x51 and 0x60, the three cases that btnEditHtml_Click and
                // WriteHTML handle.
                if ((adamObject.HardwareType[1] == 2) && ((((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 80)) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x51))) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x60))))
                {
                    this.btnEditHtml.Visible = true;
                }
            }
            else if (((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x22)) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x24)))
            {
                this.panelHtmlJar.Visible = false;
            }
            else
            {
                this.panelHtmlJar.Visible = true;
                if (adamObject.HardwareType[1] == 2)
                {
                    this.btnEditHtml.Visible = true;
                }
                else
                {
                    this.btnEditHtml.Visible = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the upload-type list with four entries: firmware, JAR, HTML and module
        /// information, each with its own command string, file filter and DownloadType, and selects
        /// the first. Clearing first keeps repeated calls from duplicating entries.
        /// </summary>
        private void RefreshFirmware02(AdamInformation adamObject)
        {
            this.cbxUploadType.Items.Clear();
            this.cbxUploadType.Items.Add(new ComboItem("Firmware File", "$01D\r", "Firmware files (*.bin)|*.bin|Core firmware files(*.hex)|*.hex", 0x1388, DownloadType.Firmware));
            this.cbxUploadType.Items.Add(new ComboItem("JAR File", "$01D1\r", "Jar files (*.jar)|*.jar", 0, DownloadType.Jar));
            this.cbxUploadType.Items.Add(new ComboItem("HTML File", "$01D2\r", "Html files (*.htm;*.html)|*.htm;*.html", 0, DownloadType.Html));
            this.cbxUploadType.Items.Add(new ComboItem("Module Information", "$01DI\r", "XML files (*.xml)|*.xml", 0x1388, DownloadType.ModuleInfo));
            this.cbxUploadType.SelectedIndex = 0;
        }

        /// <summary>
        /// Clears the status note before refreshing the panel so earlier errors do not linger.
        /// </summary>
        private void RefreshFirmware()
        {
            AdamInformation adamObject = (AdamInformation)this.adamList[this.m_iIndex];
            this.m_statusBarMain.Items[2].Text = string.Empty;
            RefreshFirmware01(adamObject);
        }

        /// <summary>
        /// Lets the user pick a firmware file and puts its path in txtFirmware. The .hex choice is
        /// offered only for the five listed 0x60 device pairs.
        /// </summary>
        private void btnLoadFirmware_Click(object sender, EventArgs e)
        {
            AdamInformation adamObject = (AdamInformation)this.adamList[this.m_iIndex];

            // A new dialog replaces the field on each click, so no earlier filter or folder
            // carries over.
            openFileDialog1 = new OpenFileDialog();
            if (((((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x15)) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x17))) || (((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x18)) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x22)))) || ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x24)))
            {
                this.openFileDialog1.Filter = "Firmware files (*.bin)|*.bin|Core firmware files(*.hex)|*.hex|All files (*.*)|*.*";
            }
            else
            {
                this.openFileDialog1.Filter = "Firmware files (*.bin)|*.bin|All files (*.*)|*.*";
            }
            // FilterIndex is 1-based, so the first filter pair is preselected.
            this.openFileDialog1.FilterIndex = 1;
            this.openFileDialog1.RestoreDirectory = true;
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtFirmware.Text = this.openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Lets the user pick an HTML page; only the chosen path is kept in txtHtml.
        /// </summary>
        private void btnLoadHtml_Click(object sender, EventArgs e)
        {
            this.openFileDialog1 = new OpenFileDialog();
            this.openFileDialog1.Filter = "Html files (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*";
            this.openFileDialog1.FilterIndex = 1;
            this.openFileDialog1.RestoreDirectory = true;
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtHtml.Text = this.openFileDialog1.FileName;
            }
        }

        private bool QueryHTML(string i_sURL, out string o_strHTML)
        {
            StreamReader p_readStream;
            o_strHTML = "";

            try
            {
                System.Net.WebRequest q = System.Net.WebRequest.Create("http://"+i_sURL);
                System.Net.WebProxy px = new System.Net.WebProxy("myproxy", 80);  //建立一個Proxy物件
                px.BypassProxyOnLocal = true;
                // Encoding.Default is the system's default code page, so the page is decoded with
                // local settings rather than any charset the response declares.
                p_readStream = new StreamReader(q.GetResponse().GetResponseStream(), Encoding.Default);
                string line = "";
                int nCount = 0;
                // ReadLine returns null at the end of the stream, which ends the loop; the null
                // itself is not appended.
                while (line != null)
                {
                    nCount++;
                    line = p_readStream.ReadLine();
                    if (line != null)
                    {
                        o_strHTML = o_strHTML + line + "\n";
                    }
                }
            }
            catch
            {
                return false;
            }
            if (p_readStream != null)
            {
                p_readStream.Close();
                p_readStream = null;
            }
           return true;
        }

        /// <summary>
        /// Saves HTML text under Application.StartupPath\Firmware in a per-model file for the 0x60
        /// pairs 0x50, 0x51 and 0x60, and returns false for any other module before touching the
        /// disk. FileMode.Create overwrites an existing file. On success the path goes into
        /// txtHtml, ready for upload. Any exception closes whatever was opened and returns false.
        /// </summary>
        private bool WriteHTML(string i_strHTML)
        {
            FileStream p_FileStream = null;
            StreamWriter p_WriteStream = null;
            string strHTML = i_strHTML;
            string strHTMLFilePath = "";

            try
            {
                AdamInformation adamObject = (AdamInformation)this.adamList[this.m_iIndex];
                if ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x50))
                {
                    strHTMLFilePath = Application.StartupPath + "\\Firmware\\ADAM6050W\\ADAM6050W.htm";
                }
                else if ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x51))
                {
                    strHTMLFilePath = Application.StartupPath + "\\Firmware\\ADAM6051W\\ADAM6051W.htm";
                }
                else if ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x60))
                {
                    strHTMLFilePath = Application.StartupPath + "\\Firmware\\ADAM6060W\\ADAM6060W.htm";
                }
                else
                {
                    return false;
                }

                if (p_FileStream == null)
                {
                    p_FileStream = new FileStream(strHTMLFilePath, FileMode.Create);
                }

                if (p_WriteStream == null)
                {
                    // The writer uses Encoding.Default, matching how QueryHTML decoded the page.
                    p_WriteStream = new StreamWriter(p_FileStream, Encoding.Default);
                }

                p_WriteStream.Write(strHTML);
                if (p_WriteStream != null)
                {
                    // The writer is closed before the file stream so buffered text is flushed into
                    // the file first.
                    p_WriteStream.Close();
                    p_WriteStream = null;
                }

                if (p_FileStream != null)
                {
                    p_FileStream.Close();
                    p_FileStream = null;
                }
                this.txtHtml.Text = strHTMLFilePath;
                return true;
            }
            catch
            {
                if (p_WriteStream != null)
                {
                    p_WriteStream.Close();
                    p_WriteStream = null;
                }

                if (p_FileStream != null)
                {
                    p_FileStream.Close();
                    p_FileStream = null;
                }
            }

            return false;
        }

        /// <summary>
        /// Downloads the selected module's web page and saves it locally. It then opens
        /// FormJavaOutlookDesign on it and, if the user confirms, saves the edited result over the
        /// same file. Only the 0x60 pairs 0x50, 0x51 and 0x60 are handled; every other module
        /// returns without a message.
        /// </summary>
        private void btnEditHtml_Click(object sender, EventArgs e)
        {
            AdamInformation adamObject = (AdamInformation)this.adamList[this.m_iIndex];
            byte[] bIP = adamObject.IP;
            // The module's four IP bytes are formatted in dotted-decimal form for QueryHTML.
            string strIP = string.Format("{0}.{1}.{2}.{3}", bIP[0], bIP[1], bIP[2], bIP[3]);
            string strHTML;
            Adam6000Type modelType;
            if ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x50))
            {
                modelType = Adam6000Type.Adam6050W;
            }
            else if ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x51))
            {
                modelType = Adam6000Type.Adam6051W;
            }
            else if ((adamObject.DeviceID[0] == 0x60) && (adamObject.DeviceID[1] == 0x60))
            {
                modelType = Adam6000Type.Adam6060W;
            }
            else
            {
                return;
            }

            if (QueryHTML(strIP, out strHTML))
            {
                // The unedited page is saved first, so txtHtml already points to a valid file even
                // if the designer is cancelled.
                if (WriteHTML(strHTML))
                {
                    FormJavaOutlookDesign dialog = new FormJavaOutlookDesign(modelType, strHTML);
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        string strModifiedHTML = dialog.GetModifiedHTML();
                        // If the edited page cannot be saved, txtHtml is cleared so the upload
                        // does not pick up a file whose content is uncertain.
                        if (!WriteHTML(strModifiedHTML))
                        {
                            this.txtHtml.Text = "";
                            MessageBox.Show("Failed to write HTML file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    dialog = null;
                }
                else
                {
                    MessageBox.Show("Failed to write HTML file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                MessageBox.Show("Failed to download HTML file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return;
        }

        /// <summary>
        /// Lets the user pick a JAR file and keeps its path in txtJar; the file itself is not read
        /// here.
        /// </summary>
        private void btnLoadJar_Click(object sender, EventArgs e)
        {
            this.openFileDialog1 = new OpenFileDialog();
            this.openFileDialog1.Filter = "Jar files (*.jar)|*.jar|All files (*.*)|*.*";
            this.openFileDialog1.FilterIndex = 1;
            this.openFileDialog1.RestoreDirectory = true;
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtJar.Text = this.openFileDialog1.FileName;
            }
        }
    }
}
