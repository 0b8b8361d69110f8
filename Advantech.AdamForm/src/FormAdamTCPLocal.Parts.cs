/*
 * Holds the entry points the main window uses to aim this window at one module from the shared
 * module list, and the helpers its tab pages use. ReInitialize must run first: it stores the
 * status strip, tree, list, socket, timeouts and index that every other method reads, decides
 * which features the module supports, then refreshes the selected page. Each page is refreshed
 * when it is selected. The upgrade paths check the chosen files and the password before sending
 * anything, and all module traffic goes over the shared adamUDP socket.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The entry points the main window calls and the helpers the window's pages call.
    /// </summary>
    public partial class FormAdamTCPLocal
    {
        /// <summary>
        /// Points the window at the module adamList[i_iIndex] and refreshes the selected page; the
        /// other pages refresh when they are selected.
        /// </summary>
        public void ReInitialize(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, int[] i_iTimeout)
        {
            // The caller's objects are kept as they are, and the index selects the module in
            // adamList for every later call, so the list must not be reordered while this window
            // uses it.
            Cursor.Current = Cursors.WaitCursor;
            this.m_statusBarMain = statusBarMain;
            this.tcpTree = tree;
            this.adamList = adamList;
            this.adamUDP = adamUDP;
            this.m_iTimeout = i_iTimeout;
            this.m_iIndex = i_iIndex;

            AdamInformation info = (AdamInformation)adamList[m_iIndex];
            // Generic network support takes either of two paths: a first device ID byte that alone
            // qualifies, or a first byte of 0x60 together with a second firmware byte of at least
            // 5.
            m_bSupportGenericNetwork = (info.DeviceID[0] == 0x62) || (info.DeviceID[0] == 0x60 && info.FwVer[1] >= 5);
            m_AdamEnhancedPswd = new AdamEnhancedPswd(adamUDP);
            bool bEnabled;
            // The enabled flag read here is discarded; only whether the query succeeds marks the
            // feature as supported. When the first device ID byte is 0x50, the short-circuit means
            // the module is never queried.
            m_bIsSupportEnhancedPswd = info.DeviceID[0] != 0x50 && m_AdamEnhancedPswd.GetEnhancedPswdEnabled(out bEnabled);
            gbxEnhancedPswd.Visible = m_bIsSupportEnhancedPswd;
            // ADAM-5000/TCP has neither event trigger masks nor peer to peer.
            if (info.DeviceID[0] == 0x50)
            {
                tabControlMain.TabPages.Remove(tabPageStreamEvent);
                tabControlMain.TabPages.Remove(tabP2P);
            }
            // Firmware-page data is prepared before the page refresh, so that refresh sees the new
            // module.
            RefreshFirmware02(info);
            RefreshSelectedPage();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>The Network tab's Apply changed the module's network settings (its MAC given): the main window searches again.</summary>
        public event NetworkDeviceForm.EventHandler_NetworkSettingChanged NetworkSettingChanged
        {
            add { networkSettings.NetworkSettingChanged += value; }
            remove { networkSettings.NetworkSettingChanged -= value; }
        }

        /// <summary>
        /// Only switches the visible tab; RefreshSelectedPage then loads the password page through
        /// SelectedIndexChanged.
        /// </summary>
        public void SetAccessControlTabPage()
        {
            tabControlMain.SelectedTab = tabPagePassword;
        }

        public void DisableButtonsOnNetworkTab()
        {
            // Only direct children of networkSettings are visited. ButtonBase also matches check
            // boxes and radio buttons, so those are disabled as well.
            foreach (Control ctl in networkSettings.Controls)
            {
                if (ctl is ButtonBase)
                    ctl.Enabled = false;
            }
        }

        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSelectedPage();
        }

        private void RefreshSelectedPage()
        {
            // Tab changes can arrive before ReInitialize has stored the list, and without this
            // guard adamList[m_iIndex] would be read from a null list.
            if (adamList == null)
                return;
            Cursor.Current = Cursors.WaitCursor;
            TabPage page = tabControlMain.SelectedTab;
            if (page == tabPageNetwork)
            {
                AdamInformation info = (AdamInformation)adamList[m_iIndex];
                // The IP bytes are joined with dots, and BitConverter.ToString turns the MAC into
                // hyphen-separated hex pairs, for example bytes {0x0A, 0x1B} become "0A-1B".
                labModuleInfo.Text = "Module: " + info.DeviceName + "\r\n" +
                    string.Format("IP: {0}.{1}.{2}.{3}\r\n", info.IP[0], info.IP[1], info.IP[2], info.IP[3]) +
                    "MAC: " + BitConverter.ToString(info.Mac) + "\r\n" +
                    "Firmware: " + NetworkDeviceForm.VersionText(info.FwVer);
                RefreshRs485RtuCheckSum();
                networkSettings.ShowSettings(adamList, m_iIndex, adamUDP, m_iTimeout);
            }
            else if (page == tabPageFirmware)
                RefreshFirmware();
            else if (page == tabPagePassword)
                RefreshChangePassword();
            else if (page == tabPageStreamEvent)
            {
                // The event page loads only on its first visit. Setting SelectedIndex to the value
                // it already has raises no SelectedIndexChanged, so when index 0 is already chosen
                // the handler is called directly.
                if (!m_bIsRefreshStreamEvent)
                {
                    m_bIsRefreshStreamEvent = true;
                    if (cbxEventType.SelectedIndex == 0)
                        cbxEventType_SelectedIndexChanged(cbxEventType, EventArgs.Empty);
                    else
                        cbxEventType.SelectedIndex = 0;
                }
            }
            else if (page == tabP2P)
                RefreshP2PInfo();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>Shows a 32-digit hex mask as eight groups of four digits.</summary>
        private void UpdateEventMask(string i_strEventMask)
        {
            // The groups are taken in order: group i gets characters i*4 to i*4+3, so group 0
            // shows 0 to 3 and group 7 shows 28 to 31. A string shorter than 32 characters makes
            // Substring throw ArgumentOutOfRangeException.
            TextBox[] txtMasks = { txtEventMaskS0, txtEventMaskS1, txtEventMaskS2, txtEventMaskS3, txtEventMaskS4, txtEventMaskS5, txtEventMaskS6, txtEventMaskS7 };
            for (int i = 0; i < txtMasks.Length; i++)
                txtMasks[i].Text = i_strEventMask.Substring(i * 4, 4);
        }

        private bool GetRs485RtuChecksumEnable(out bool o_bEnable)
        {
            return adamUDP.Configuration().GetRs485RtuChecksumEnable(out o_bEnable);
        }

        private bool IsDioModule()
        {
            // The first device ID byte selects a group, and only the listed second-byte values in
            // that group count as DIO. Any other first byte gives false.
            AdamInformation adam = (AdamInformation)this.adamList[m_iIndex];
            if (adam.DeviceID[0] == 0x60)
                return adam.DeviceID[1] == 0x50 || adam.DeviceID[1] == 0x51 || adam.DeviceID[1] == 0x52 || adam.DeviceID[1] == 0x60 || adam.DeviceID[1] == 0x66;
            if (adam.DeviceID[0] == 0x61 || adam.DeviceID[0] == 0x62)
                return adam.DeviceID[1] == 0x50 || adam.DeviceID[1] == 0x51 || adam.DeviceID[1] == 0x56 || adam.DeviceID[1] == 0x60 || adam.DeviceID[1] == 0x66;
            return false;
        }

        /// <summary>"$01SaFFFFGGG": the fourth reply character is "1" when the P2P period time is on.</summary>
        private bool GetP2P_PeriodTimeState(out bool o_bTon_Foff)
        {
            string szRes;
            // The output stays false whenever the method returns false. The length test keeps
            // Substring(3, 1) from throwing on a short reply.
            o_bTon_Foff = false;
            if (adamUDP.AdamTransaction("$01SaFFFFGGG\r", out szRes) && szRes.Length >= 4)
            {
                o_bTon_Foff = szRes.Substring(3, 1) == "1";
                return true;
            }
            return false;
        }

        private void RefreshUpperHalfValue()
        {
            bool bEnable;
            // On failure the message is appended, so earlier text in status item 2 is kept; the
            // strip needs at least three items.
            if (adamUDP.Configuration().GetP2PValueStatus(out bEnable))
                chbxEnableUpperHelfValue.Checked = bEnable;
            else
                m_statusBarMain.Items[2].Text += "GetP2PValueStatus() failed! ";
        }

        /// <summary>Sets the 6017's P2P upper half value as checked and reads it back (shown only for a 6017).</summary>
        private void btnApplyUpperHalfValue_Click(object sender, EventArgs e)
        {
            try
            {
                if (adamUDP.Configuration().SetP2PValueStatus(chbxEnableUpperHelfValue.Checked))
                {
                    MessageBox.Show("Set P2P upper helf value valid enable done!", "Information");
                    // Reads the value back, so the check box shows what the module reports and not
                    // what was requested.
                    RefreshUpperHalfValue();
                }
                else
                    MessageBox.Show("SetP2PValueStatus() failed! Support version: V4.05", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            catch
            {
                MessageBox.Show("SetP2PValueStatus(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private byte[] ReadFirmwareFile(string i_szPath)
        {
            // Reads the whole file in one call. File errors propagate, and the two callers that
            // read the path from txtFirmware catch them and show "Failed to read file!".
            using (FileStream fs = new FileStream(i_szPath, FileMode.Open, FileAccess.Read))
            using (BinaryReader reader = new BinaryReader(fs))
                return reader.ReadBytes((int)fs.Length);
        }

        /// <summary>The last four bytes of the firmware file hold its checksum (GetChecksum).</summary>
        private bool CheckFirmwareCheckSum(bool bShowMsg)
        {
            byte[] byRead;
            try
            {
                byRead = ReadFirmwareFile(txtFirmware.Text);
            }
            catch
            {
                MessageBox.Show("Failed to read file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                return false;
            }
            return CheckFileChecksum(byRead, bShowMsg);
        }

        private bool CheckFileChecksum(byte[] i_byRead, bool bShowMsg)
        {
            int iLength = i_byRead.Length;
            byte[] byChecksum;
            // A file too short to hold the checksum is refused without a message.
            if (iLength < 4)
                return false;
            // The checksum that GetChecksum computes is compared byte by byte with the file's last
            // four bytes. For a 100-byte file, byChecksum[0..3] is checked against bytes 96 to 99,
            // and the first mismatch ends the check.
            GetChecksum(i_byRead, out byChecksum);
            for (int i = 0; i < 4; i++)
            {
                if (byChecksum[i] != i_byRead[iLength - 4 + i])
                {
                    if (bShowMsg)
                        MessageBox.Show("Firmware checksum is invalid! (0x" + BitConverter.ToString(byChecksum).Replace("-", "") + " != 0x" +
                                        BitConverter.ToString(i_byRead, iLength - 4, 4).Replace("-", "") + ")",
                                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A firmware file whose trailer carries, before its checksum, the firmware version
        /// (as many bytes as the module's FwVer). Gives that version; a version older than the
        /// module's is refused.
        /// </summary>
        private bool CheckFirmwareVersionAndCheckSum(bool bShowMsg, out byte[] o_byFwVer)
        {
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
            o_byFwVer = new byte[adamInfo.FwVer.Length];
            byte[] byRead;
            try
            {
                byRead = ReadFirmwareFile(txtFirmware.Text);
            }
            catch
            {
                MessageBox.Show("Failed to read file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                return false;
            }
            // The file must hold both the version and the 4-byte checksum. With a 2-byte FwVer and
            // a 100-byte file, the version is bytes 94 and 95 and the checksum is bytes 96 to 99.
            if (byRead.Length < 4 + o_byFwVer.Length || !CheckFileChecksum(byRead, bShowMsg))
                return false;
            Array.Copy(byRead, byRead.Length - 4 - o_byFwVer.Length, o_byFwVer, 0, o_byFwVer.Length);
            // Versions are compared byte by byte from the first byte, and the first byte that
            // differs decides. Module {4, 10} against file {4, 12}: byte 1 is higher, the loop
            // breaks, true. File {4, 8}: lower, refused. An equal version passes, so reinstalling
            // is allowed.
            for (int i = 0; i < o_byFwVer.Length; i++)
            {
                if (o_byFwVer[i] != adamInfo.FwVer[i])
                {
                    if (o_byFwVer[i] > adamInfo.FwVer[i])
                        break;
                    if (bShowMsg)
                        MessageBox.Show("User can not downgrade the older firmware! Please contact with Application Engineer support.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>The "Download file" of the download type chosen, with that type's filter.</summary>
        private void btnLoadFile_Click(object sender, EventArgs e)
        {
            // A new dialog is made on each click. The chosen path goes to txtFirmware2, which
            // UpgradeDownloadFile sends.
            openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = ((ComboItem)cbxUploadType.SelectedItem).GetFileFilter();
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtFirmware2.Text = openFileDialog1.FileName;
        }

        /// <summary>
        /// A download type other than firmware (JAR, HTML, module information) sends the "Download
        /// file" with that type's command; false leaves Update to the firmware paths.
        /// </summary>
        private bool UpgradeDownloadFile()
        {
            ComboItem item = (ComboItem)cbxUploadType.SelectedItem;
            // Firmware is left to the module-specific paths that read txtFirmware.
            if (item.GetDownloadType() == DownloadType.Firmware)
                return false;
            if (txtFirmware2.Text.Length == 0)
                MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                Upgrade6000_6200TCPFirmware(item.GetCommand(), item.GetResetMilliSecond());
            // True even when no file was chosen, so the caller does not continue into a firmware
            // upgrade.
            return true;
        }

        private bool VerifyPassword()
        {
            string szMessage = "";
            if (UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref szMessage))
                return true;
            // A password prompt the user cancelled ends quietly; only a real failure shows the
            // last error.
            if (!UtPasswordUtility.isCancelled())
                MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Sends the init command (if any) and then the file; true when the download succeeded.
        /// </summary>
        private bool DownloadFile(string i_szCmd, string i_szFile, Adam_FirmwareType i_type, int i_iMode, string i_szWhat)
        {
            string szRecv;
            // With a null command nothing is sent first, for callers that sent their own init
            // command earlier.
            if (i_szCmd != null && !adamUDP.AdamTransaction(i_szCmd, out szRecv))
            {
                MessageBox.Show(i_szWhat + " failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                return false;
            }
            // A negative mode selects the FormDownload constructor without a mode argument.
            FormDownload formDownload = i_iMode < 0 ? new FormDownload(i_szFile, adamUDP.GetIP(), i_type)
                                                    : new FormDownload(i_szFile, adamUDP.GetIP(), i_type, i_iMode);
            formDownload.ShowDialog();
            // Succeed is read before Dispose, while the dialog object is still valid.
            bool bSucceed = formDownload.Succeed;
            formDownload.Dispose();
            return bSucceed;
        }

        private void WaitAfterReset(AdamInfoType i_resetType)
        {
            // The module list entry for this index is passed with the reset type and 1000, and
            // then a modal wait dialog blocks the window until it closes.
            UtClass.SetAdamInformationEx(i_resetType, 1000, (AdamInformation)adamList[m_iIndex]);
            FormWait waitForm = new FormWait(10000);
            waitForm.ShowDialog();
            waitForm.Dispose();
        }

        /// <summary>Firmware, HTML and JAR files of the newer firmware layout (one fixed size).</summary>
        private void Upgrade6000TCPFirmware_NewStyle(string i_szModuleName, bool i_bResetAfterDownload)
        {
            // Any mix of the three files is accepted, but at least one of them is required.
            if (txtFirmware.Text.Length == 0 && txtHtml.Text.Length == 0 && txtJar.Text.Length == 0)
            {
                MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            // All three size checks run before any transfer, so one file that fails them stops the
            // whole download.
            if (!IsValidBinFile(m_Adam6000TCPSize_NewStyle) || !IsValidHtmlFile(m_Adam6000TCPHtmlLimit) || !IsValidJarFile(m_Adam6000TCPJarLimit))
                return;
            if (txtFirmware.Text.Length != 0)
            {
                if (!CheckFirmwareCheckSum(true))
                    return;
                // The module name (4 characters) sits 8 bytes before the end of the image.
                string szFileModule = Encoding.ASCII.GetString(ReadFirmwareFile(txtFirmware.Text), m_Adam6000TCPSize_NewStyle - 8, 4);
                // A name that does not match only asks for confirmation, and "Yes" continues the
                // download.
                if (szFileModule != i_szModuleName &&
                    MessageBox.Show("The firmware module '" + szFileModule + "' does not match the target device '" + i_szModuleName + "'!\nContinue anyway?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }
            if (!VerifyPassword())
                return;
            bool bFileOK = false;
            // Mode 1 or 0 tells the download whether the module resets afterwards. The reboot wait
            // runs only when the firmware download succeeded, and it runs before the HTML and JAR
            // files are sent.
            if (txtFirmware.Text.Length != 0 && DownloadFile("$01D\r", txtFirmware.Text, Adam_FirmwareType.AdamFwType_6000, i_bResetAfterDownload ? 1 : 0, "Firmware file"))
                WaitAfterReset(AdamInfoType.Adam_FWF_Reboot);
            if (txtHtml.Text.Length != 0)
            {
                // The HTML file uses mode 2 and the JAR file mode 3. bFileOK is set whatever
                // DownloadFile returns, so "done" appears once either file was tried.
                DownloadFile("$01D2\r", txtHtml.Text, Adam_FirmwareType.AdamFwType_6000, 2, "Html file");
                bFileOK = true;
            }
            if (txtJar.Text.Length != 0)
            {
                DownloadFile("$01D1\r", txtJar.Text, Adam_FirmwareType.AdamFwType_6000, 3, "Java file");
                bFileOK = true;
            }
            if (bFileOK)
                MessageBox.Show("Download file to " + adamUDP.GetIP() + " done!\n", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>An ADuC-824 core image (.hex): checksum-checked and sent as it is.</summary>
        private void Upgrade6000ADUFirmware()
        {
            // The checksum is checked before the password prompt, so a bad file never asks for a
            // password.
            if (!CheckFirmwareCheckSum(true) || !VerifyPassword())
                return;
            string szRecv;
            // When the download does not succeed, a second command is sent and its reply is
            // ignored.
            if (!DownloadFile("$01DA1\r", txtFirmware.Text, Adam_FirmwareType.ADAM6060, -1, "Firmware file"))
                adamUDP.AdamTransaction("$01DA0\r", out szRecv);
        }

        /// <summary>ADAM-6022/6024 firmware: one fixed image size.</summary>
        private void Upgrade6000EVAFirmware(string i_szModuleName)
        {
            if (txtFirmware.Text.Length == 0)
            {
                MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                return;
            }
            // The same size is passed as minimum and maximum, so only an image of exactly that
            // size is accepted.
            if (!IsValidBinFile(m_Adam6000EVASize, m_Adam6000EVASize) || !VerifyPassword())
                return;
            string szRecv;
            // The init command goes out here and not through DownloadFile. Its null command below
            // keeps it from being sent twice.
            if (adamUDP.AdamTransaction("$01D\r", out szRecv))
            {
                UtClass.SetAdamInformationEx(AdamInfoType.Reset, 1000, (AdamInformation)adamList[m_iIndex]);
                // Pauses one second after the reset notice before the transfer starts.
                Thread.Sleep(1000);
                if (DownloadFile(null, txtFirmware.Text, Adam_FirmwareType.ADAM6000EVA, -1, "Firmware file"))
                    WaitAfterReset(AdamInfoType.Reset);
            }
            else
                MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
        }

        /// <summary>Firmware, HTML and JAR files of the wireless (W) modules.</summary>
        private void Upgrade6000WFirmware(string i_szModuleName)
        {
            if (txtFirmware.Text.Length == 0 && txtHtml.Text.Length == 0 && txtJar.Text.Length == 0)
            {
                MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                return;
            }
            // Firmware size may fall within a range here, while HTML and JAR each have a limit of
            // their own.
            if (!IsValidBinFile(m_Adam6000WireMinSize, m_Adam6000WireMaxSize) || !IsValidHtmlFile(m_Adam6000WireHtmlLimit) || !IsValidJarFile(m_Adam6000WireJarLimit))
                return;
            if (txtFirmware.Text.Length != 0)
            {
                if (!CheckFirmwareCheckSum(true))
                    return;
                // The module name (5 characters) sits just before the 4-byte checksum.
                byte[] byRead = ReadFirmwareFile(txtFirmware.Text);
                // The name is read from the end of the file. For a 1000-byte file, bytes 991 to
                // 995 are the name and 996 to 999 the checksum.
                string szName = Encoding.ASCII.GetString(byRead, byRead.Length - 9, 5);
                // Unlike the newer-layout path, a name that does not match stops the download with
                // no option to continue.
                if (szName != i_szModuleName)
                {
                    MessageBox.Show("The firmware module '" + szName + "' does not match the target device '" + i_szModuleName + "'!", "Confirm", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            if (!VerifyPassword())
                return;
            bool bFileOK = false;
            if (txtFirmware.Text.Length != 0)
            {
                // The reset wait follows only a successful firmware download, but bFileOK is set
                // either way, so the final message still appears.
                if (DownloadFile("$01D0\r", txtFirmware.Text, Adam_FirmwareType.WIRE_OS, -1, "Firmware file"))
                    WaitAfterReset(AdamInfoType.Reset);
                bFileOK = true;
            }
            if (txtHtml.Text.Length != 0)
            {
                // HTML and JAR use their own firmware types and no mode, and they are sent after
                // any firmware reset wait has ended.
                DownloadFile("$01D2\r", txtHtml.Text, Adam_FirmwareType.WIRE_HTML, -1, "Html file");
                bFileOK = true;
            }
            if (txtJar.Text.Length != 0)
            {
                DownloadFile("$01D1\r", txtJar.Text, Adam_FirmwareType.WIRE_JAVA, -1, "Java file");
                bFileOK = true;
            }
            if (bFileOK)
                MessageBox.Show("Download file to " + adamUDP.GetIP() + " done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
