/*
 * Handles maintenance work on a networked I/O module selected from adamList at m_iIndex: it stamps
 * a header into a saved file, downloads firmware, configuration, web and Java files, and loads the
 * module's peer-to-peer (P2P) settings into the form. Each download method follows the same order:
 * check the local file(s), check the password for the current security mode, send an init command
 * string through adamUDP.AdamTransaction, then open a modal download dialog and, on success, wait
 * for the module to restart. RefreshP2PInfo reads the P2P configuration over the same adamUDP
 * connection. It leaves the chosen mode in m_byP2PMode (0 while loading, 1 basic, 2 advanced, 3
 * disabled) and the per-channel input ranges in m_usRange for other handlers of the form. Results
 * and partial failures are appended to the third status-bar item instead of being thrown.
 */
namespace Advantech.AdamForm
{
    using Advantech.Adam;
    using Advantech.Common;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public partial class FormAdamTCPLocal2 : Form
    {
        /// <summary>
        /// Rewrites the file named in txtSavePath in place, writing a header into its first bytes.
        /// Byte 4 is set to 1, and bytes 6 and 7 hold the current year as a ushort in
        /// BitConverter's machine byte order. Bytes 8 to 12 hold month, day, hour, minute and
        /// second, bytes 13 and 14 the device ID, and bytes 15 and 16 the hardware type. Byte 17
        /// holds the firmware version length, followed by its ASCII text from byte 18. A CRC16 over
        /// everything after byte 1 is then stored in bytes 0 and 1.
        /// </summary>
        private void AddExternalHeaderInfo(AdamInformation adamObject)
        {
            DateTime now;
            string path = string.Empty;
            string fieldValue = string.Empty;
            int length;
            byte[] buffer2 = null;
            byte[] buffer = null;
            byte[] dst = null;
            // If the firmware version cannot be read, only a status message is added; the header
            // is still written, and bytes 17 onward keep whatever the file already had.
            if (adamUDP.Configuration().GetFirmwareVer(out fieldValue))
            {
                buffer2 = Encoding.ASCII.GetBytes(fieldValue);
            }
            else
            {
                this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + "GetFirmwareVer() failed;";
            }
            path = this.txtSavePath.Text.ToString().Trim();
            FileInfo info = new FileInfo(path);
            // The whole file is read into memory at once; Convert.ToInt32 throws OverflowException
            // for a file longer than int.MaxValue bytes.
            length = Convert.ToInt32(info.Length);
            FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(input);
            buffer = reader.ReadBytes(length);
            reader.Close();
            input.Close();
            // A file of 128 bytes or fewer is refused with a message and left untouched. The size
            // check guarantees that all the fixed header offsets used below exist.
            if ((buffer != null) && (buffer.Length > 0x80))
            {
                buffer[4] = 1;
                now = DateTime.Now;
                byte[] bytes = BitConverter.GetBytes((ushort) now.Year);
                buffer[6] = bytes[0];
                buffer[7] = bytes[1];
                buffer[8] = (byte) now.Month;
                buffer[9] = (byte) now.Day;
                buffer[10] = (byte) now.Hour;
                buffer[0xb] = (byte) now.Minute;
                buffer[12] = (byte) now.Second;
                // DeviceID and HardwareType must each have at least two bytes, or indexing throws.
                buffer[13] = adamObject.DeviceID[0];
                buffer[14] = adamObject.DeviceID[1];
                buffer[15] = adamObject.HardwareType[0];
                buffer[0x10] = adamObject.HardwareType[1];
                if (buffer2 != null)
                {
                    // The length is stored as a single byte just before the version text, so a
                    // reader can find where the text ends.
                    buffer[0x11] = (byte) buffer2.Length;
                    Array.Copy(buffer2, 0, buffer, 0x12, buffer2.Length);
                }
            }
            else
            {
                MessageBox.Show("Failed to append header message!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The CRC covers the buffer minus its first two bytes, which are the CRC slot itself.
            // It must be computed after every header field is set, or the stored CRC would not
            // match. For example, a 1000-byte file gives a 998-byte dst.
            dst = new byte[buffer.Length - 2];
            Array.Copy(buffer, 2, dst, 0, dst.Length);
            byte[] crc = null;
            Tool.CRC16(dst, dst.Length, out crc);
            buffer[0] = crc[0];
            buffer[1] = crc[1];
            // FileMode.Open with write access overwrites from offset 0. Because buffer has the
            // same length as the file, every byte is replaced and the length is unchanged.
            FileStream output = new FileStream(path, FileMode.Open, FileAccess.Write);
            BinaryWriter writer = new BinaryWriter(output);
            writer.Write(buffer);
            writer.Close();
            output.Close();
        }

        /// <summary>
        /// Sends i_szCommandSet as the init command, then downloads txtFirmware through
        /// FormDownload2. The last constructor argument is 0x80 when the combo selects a
        /// configuration file and 0 otherwise. A positive i_resetMilliSecond adds a modal wait of
        /// that many milliseconds after a successful download.
        /// </summary>
        private void Upgrade6000_6200TCPFirmware(string i_szCommandSet, int i_resetMilliSecond)
        {
            string str;
            string fieldValue;
            AdamInformation o = (AdamInformation) this.adamList[this.m_iIndex];
            // When the password check fails, nothing is sent and this method shows no message of
            // its own.
            if (this.VerifyPasswordRegardingToSecurityMode())
            {
                str = i_szCommandSet;
                if (this.adamUDP.AdamTransaction(str, out fieldValue))
                {
                    // Pauses 1000 ms (0x3e8) between the accepted init command and opening the
                    // download dialog.
                    Thread.Sleep(0x3e8);
                    FormDownload2 download2 = null;
                    if (((FormAdamTCPLocal2.ComboItem) this.cbxUploadType.SelectedItem).GetDownloadType() == FormAdamTCPLocal2.DownloadType.ConfigurationFile)
                    {
                        download2 = new FormDownload2(this.txtFirmware.Text, this.adamUDP.GetIP(), true, 0x80);
                    }
                    else
                    {
                        download2 = new FormDownload2(this.txtFirmware.Text, this.adamUDP.GetIP(), true, 0);
                        // Only for device ID bytes 0x60, 0x15, and only when
                        // ChkFwDetailVersionSupport returns 1 for "6.01 B10", is the dialog told
                        // to skip its firmware check.
                        if (((o.DeviceID[0] == 0x60) && (o.DeviceID[1] == 0x15)) && (UtClass.ChkFwDetailVersionSupport(ref this.adamUDP, "6.01 B10") == 1))
                        {
                            download2.SetFwIgnoreCheck(true);
                        }
                    }
                    // ShowDialog blocks until the download dialog closes; Succeed is read only
                    // after that.
                    download2.ShowDialog();
                    if (download2.Succeed)
                    {
                        if (i_resetMilliSecond > 0)
                        {
                            FormWait wait = new FormWait(i_resetMilliSecond);
                            wait.ShowDialog();
                            wait.Dispose();
                        }
                        // After a successful configuration-file or firmware download, the dialog
                        // is disposed here, and the method returns early so the shared dispose
                        // below is not reached a second time.
                        if ((((FormAdamTCPLocal2.ComboItem) this.cbxUploadType.SelectedItem).GetDownloadType() == FormAdamTCPLocal2.DownloadType.ConfigurationFile) || (((FormAdamTCPLocal2.ComboItem) this.cbxUploadType.SelectedItem).GetDownloadType() == FormAdamTCPLocal2.DownloadType.Firmware))
                        {
                            download2.Dispose();
                            download2 = null;
                            // Copies the module's MAC into a new six-byte array before handing it
                            // to NetworkSettingChanged; Array.Copy throws if o.Mac has fewer than
                            // six bytes.
                            byte[] buffer = new byte[6];
                            Array.Copy(o.Mac, buffer, 6);
                            this.NetworkSettingChanged(buffer);
                            return;
                        }
                    }
                    // Reached after a failed download or another download type; the dialog is
                    // disposed either way.
                    download2.Dispose();
                    download2 = null;
                }
                else
                {
                    MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Downloads up to three files in a fixed order: firmware from txtFirmware, then HTML from
        /// txtHtml, then Java from txtJar. Each nonempty box gets its own init command and
        /// FormDownload type code: 1 or 0 for firmware depending on i_bResetAfterDownload, 2 for
        /// HTML and 3 for Java. At least one box must be filled.
        /// </summary>
        private void Upgrade6000TCPFirmware_NewStyle(string i_szModuleName, bool i_bResetAfterDownload)
        {
            string str;
            string fieldValue;
            bool flag2 = false;
            AdamInformation o = (AdamInformation) this.adamList[this.m_iIndex];
            if (((this.txtFirmware.Text.Length == 0) && (this.txtHtml.Text.Length == 0)) && (this.txtJar.Text.Length == 0))
            {
                MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            // The checks short-circuit left to right, so the first failing validator stops the
            // run. The method returns without a message of its own here.
            if (!this.IsValidBinFile(m_Adam6000TCPSize_NewStyle) || !this.IsValidHtmlFile(m_Adam6000TCPHtmlLimit) || !this.IsValidJarFile(m_Adam6000TCPJarLimit))
            {
                return;
            }
            // The firmware image is checked and its module name read before any password prompt,
            // so a wrong file is caught before anything is sent.
            if (this.txtFirmware.Text.Length != 0)
            {
                if (!this.CheckFirmwareCheckSum(true))
                {
                    return;
                }
                FileStream input = new FileStream(this.txtFirmware.Text, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(input);
                // At most m_Adam6000TCPSize_NewStyle bytes are read from the firmware file.
                byte[] image = reader.ReadBytes(m_Adam6000TCPSize_NewStyle);
                byte[] moduleId = new byte[4];
                input.Close();
                reader.Close();
                // Four bytes at offset 240632 are read as an ASCII module name; Array.Copy throws
                // if the image is shorter than 240636 bytes.
                Array.Copy(image, 240632, moduleId, 0, 4);
                string fileModuleName = Encoding.ASCII.GetString(moduleId, 0, 4);
                // result defaults to Yes, so a matching name continues without a prompt; only a
                // mismatch asks the user.
                DialogResult result = DialogResult.Yes;
                if (fileModuleName != i_szModuleName)
                {
                    result = MessageBox.Show("The firmware module '" + fileModuleName + "' does not match the target device '" + i_szModuleName + "'!\nContinue anyway?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if (result == DialogResult.No)
                {
                    return;
                }
            }
            if (this.VerifyPasswordRegardingToSecurityMode())
            {
                if ((this.txtFirmware.Text.Length != 0) || ((this.txtJar.Text.Length != 0) || (this.txtHtml.Text.Length != 0)))
                {
                    if (this.txtFirmware.Text.Length != 0)
                    {
                        str = "$01D\r";
                        if (this.adamUDP.AdamTransaction(str, out fieldValue))
                        {
                            FormDownload download;
                            if (i_bResetAfterDownload)
                            {
                                download = new FormDownload(this.txtFirmware.Text, this.adamUDP.GetIP(), Adam_FirmwareType.AdamFwType_6000, 1);
                            }
                            else
                            {
                                download = new FormDownload(this.txtFirmware.Text, this.adamUDP.GetIP(), Adam_FirmwareType.AdamFwType_6000, 0);
                            }
                            download.ShowDialog();
                            if (download.Succeed)
                            {
                                // After a successful firmware download, this sends the reboot
                                // information with 1000 (0x3e8) and then blocks the user in a
                                // 10,000 ms (0x2710) wait dialog. The HTML and Java steps below
                                // only begin after that wait.
                                UtClass.SetAdamInformationEx(AdamInfoType.Adam_FWF_Reboot, 0x3e8, o);
                                FormWait wait = new FormWait(0x2710);
                                wait.ShowDialog();
                                wait.Dispose();
                            }
                            download.Dispose();
                            download = null;
                        }
                        else
                        {
                            MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    // The HTML step runs whether or not the firmware step succeeded. flag2 is set
                    // as soon as its init command is accepted; the dialog's Succeed value is not
                    // checked.
                    if (this.txtHtml.Text.Length != 0)
                    {
                        str = "$01D2\r";
                        if (this.adamUDP.AdamTransaction(str, out fieldValue))
                        {
                            FormDownload download2 = new FormDownload(this.txtHtml.Text, this.adamUDP.GetIP(), Adam_FirmwareType.AdamFwType_6000, 2);
                            download2.ShowDialog();
                            download2.Dispose();
                            download2 = null;
                            flag2 = true;
                        }
                        else
                        {
                            MessageBox.Show("Html file failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    // The Java step likewise runs regardless of the earlier steps and sets flag2
                    // once its init command is accepted.
                    if (this.txtJar.Text.Length != 0)
                    {
                        str = "$01D1\r";
                        if (this.adamUDP.AdamTransaction(str, out fieldValue))
                        {
                            FormDownload download3 = new FormDownload(this.txtJar.Text, this.adamUDP.GetIP(), Adam_FirmwareType.AdamFwType_6000, 3);
                            download3.ShowDialog();
                            download3.Dispose();
                            download3 = null;
                            flag2 = true;
                        }
                        else
                        {
                            MessageBox.Show("Java file failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    // The completion message appears only when the HTML or Java init command was
                    // accepted; a firmware-only run shows none here.
                    if (flag2)
                    {
                        MessageBox.Show("Download file to " + this.adamUDP.GetIP() + " done!\n", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        /// <summary>
        /// A firmware-only variant of the new-style upgrade. It checks the file against
        /// m_Adam6000TCPSize, reads the module name at offset 258040 instead of 240632, and
        /// downloads with type code 4. It then performs the same reboot and 10,000 ms wait on
        /// success.
        /// </summary>
        private void Upgrade6000TCPFirmware_BackDoor(string i_szModuleName)
        {
            string str;
            string fieldValue;
            AdamInformation o = (AdamInformation) this.adamList[this.m_iIndex];
            if (this.txtFirmware.Text.Length == 0)
            {
                MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            // Returns without its own message when the bin-file check fails.
            if (!this.IsValidBinFile(m_Adam6000TCPSize))
            {
                return;
            }
            if (this.txtFirmware.Text.Length != 0)
            {
                if (!this.CheckFirmwareCheckSum(true))
                {
                    return;
                }
                FileStream input = new FileStream(this.txtFirmware.Text, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(input);
                byte[] image = reader.ReadBytes(m_Adam6000TCPSize);
                byte[] moduleId = new byte[4];
                input.Close();
                reader.Close();
                // Array.Copy throws if the image read is shorter than 258044 bytes.
                Array.Copy(image, 258040, moduleId, 0, 4);
                string fileModuleName = Encoding.ASCII.GetString(moduleId, 0, 4);
                DialogResult result = DialogResult.Yes;
                if (fileModuleName != i_szModuleName)
                {
                    result = MessageBox.Show("The firmware module '" + fileModuleName + "' does not match the target device '" + i_szModuleName + "'!\nContinue anyway?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if (result == DialogResult.No)
                {
                    return;
                }
            }
            // The password is checked only after the file and module-name checks, so a refused
            // file never triggers a password prompt.
            if (this.VerifyPasswordRegardingToSecurityMode() && (this.txtFirmware.Text.Length != 0))
            {
                if (this.txtFirmware.Text.Length != 0)
                {
                    str = "$01D\r";
                    if (this.adamUDP.AdamTransaction(str, out fieldValue))
                    {
                        FormDownload download = new FormDownload(this.txtFirmware.Text, this.adamUDP.GetIP(), Adam_FirmwareType.AdamFwType_6000, 4);
                        download.ShowDialog();
                        if (download.Succeed)
                        {
                            UtClass.SetAdamInformationEx(AdamInfoType.Adam_FWF_Reboot, 0x3e8, o);
                            FormWait wait = new FormWait(0x2710);
                            wait.ShowDialog();
                            wait.Dispose();
                        }
                        download.Dispose();
                    }
                    else
                    {
                        MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the P2P page for the selected module. Support is decided by DeviceID[0] (0x60,
        /// 0x61 or 0x62) and an allowed list of DeviceID[1] values; any other pair disables every
        /// P2P panel with "Not support.". Channel 0xff is read first to choose the mode: a target
        /// type other than 0xff means disabled. Otherwise a nonzero period means basic and a zero
        /// period means advanced, and advanced then reads each channel separately.
        /// </summary>
        private void RefreshP2PInfo()
        {
            if (this.CheckAccessControl())
            {
                try
                {
                    // m_byP2PMode stays 0 if the method returns early or the module-wide read
                    // fails.
                    this.m_byP2PMode = 0;
                    AdamInformation o = (AdamInformation) this.adamList[this.m_iIndex];
                    this.m_statusBarMain.Items[2].Text = string.Empty;
                    // str stays empty unless the P2P value status byte is read below.
                    byte data = 0;
                    string str = string.Empty;
                    this.gbxP2P_Basic.BringToFront();
                    // The range and bipolar-to-unipolar columns are hidden by default and shown
                    // only for DeviceID[1] 0x17 in the 0x60 and 0x62 families.
                    this.dgViewP2P_Basic.Columns["ColumnBasicRange"].Visible = false;
                    this.dgViewP2P_Basic.Columns["ColumnBasicBipolarToUnipolar"].Visible = false;
                    if (o.DeviceID[0] == 0x60)
                    {
                        if (((((o.DeviceID[1] != 80) && (o.DeviceID[1] != 81)) && ((o.DeviceID[1] != 0x52) && (o.DeviceID[1] != 0x60))) && (((o.DeviceID[1] != 0x66) && (o.DeviceID[1] != 0x15)) && ((o.DeviceID[1] != 0x17) && (o.DeviceID[1] != 0x18)))))
                        {
                            this.m_statusBarMain.Items[2].Text = "Not support.";
                            this.gbxP2P_Basic.Visible = true;
                            this.gbxP2P_Basic.Enabled = false;
                            this.gbxP2P_Advanced.Enabled = false;
                            this.gbxP2P_Mode.Enabled = false;
                            this.panelConfigP2P.Enabled = false;
                            return;
                        }
                        // For the 0x60 family, P2P also requires ChkFwSup to report firmware 3.01
                        // or above (return value 1).
                        if (UtClass.ChkFwSup(ref this.adamUDP, 3.01f) != 1)
                        {
                            this.m_statusBarMain.Items[2].Text = "Above Ver 3.01 support.";
                            this.gbxP2P_Basic.Visible = true;
                            this.gbxP2P_Basic.Enabled = false;
                            this.gbxP2P_Advanced.Enabled = false;
                            this.gbxP2P_Mode.Enabled = false;
                            this.panelConfigP2P.Enabled = false;
                            return;
                        }
                        if (o.DeviceID[1] == 0x17)
                        {
                            this.dgViewP2P_Basic.Columns["ColumnBasicRange"].Visible = true;
                            this.dgViewP2P_Basic.Columns["ColumnBasicBipolarToUnipolar"].Visible = true;
                            if (!this.adamUDP.Configuration().GetP2PValueStatus(out data))
                            {
                                this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + "GetP2PValueStatus failed;";
                            }
                            // The status byte becomes an eight-character binary string with
                            // leading zeros, for example 5 becoming "00000101". Channel i reads
                            // the character at str.Length - 1 - i, so channel 0 is the rightmost
                            // bit; here channel 2 reads index 5, which is '1'.
                            str = Convert.ToString(data, 2).PadLeft(8, '0');
                            this.chbxUpperHelfValueSetting.Visible = true;
                        }
                    }
                    else if (o.DeviceID[0] == 0x61)
                    {
                        if ((((o.DeviceID[1] != 80) && (o.DeviceID[1] != 81)) && (o.DeviceID[1] != 0x66)) && ((o.DeviceID[1] != 0x17) && (o.DeviceID[1] != 0x18)))
                        {
                            this.m_statusBarMain.Items[2].Text = "Not support.";
                            this.gbxP2P_Basic.Visible = true;
                            this.gbxP2P_Basic.Enabled = false;
                            this.gbxP2P_Advanced.Enabled = false;
                            this.gbxP2P_Mode.Enabled = false;
                            this.panelConfigP2P.Enabled = false;
                            return;
                        }
                    }
                    else if (o.DeviceID[0] == 0x62)
                    {
                        if ((((o.DeviceID[1] != 80) && (o.DeviceID[1] != 81)) && (o.DeviceID[1] != 0x66)) && ((o.DeviceID[1] != 0x17) && (o.DeviceID[1] != 0x18)))
                        {
                            this.m_statusBarMain.Items[2].Text = "Not support.";
                            this.gbxP2P_Basic.Visible = true;
                            this.gbxP2P_Basic.Enabled = false;
                            this.gbxP2P_Advanced.Enabled = false;
                            this.gbxP2P_Mode.Enabled = false;
                            this.panelConfigP2P.Enabled = false;
                            return;
                        }
                        if (o.DeviceID[1] == 0x17)
                        {
                            this.dgViewP2P_Basic.Columns["ColumnBasicRange"].Visible = true;
                            this.dgViewP2P_Basic.Columns["ColumnBasicBipolarToUnipolar"].Visible = true;
                            if (!this.adamUDP.Configuration().GetP2PValueStatus(out data))
                            {
                                this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + "GetP2PValueStatus failed;";
                            }
                            str = Convert.ToString(data, 2).PadLeft(8, '0');
                            this.chbxUpperHelfValueSetting.Visible = true;
                        }
                    }
                    else
                    {
                        this.m_statusBarMain.Items[2].Text = "Not support.";
                        this.gbxP2P_Basic.Visible = true;
                        this.gbxP2P_Basic.Enabled = false;
                        this.gbxP2P_Advanced.Enabled = false;
                        this.gbxP2P_Mode.Enabled = false;
                        this.panelConfigP2P.Enabled = false;
                        return;
                    }
                    // The target-model list depends on IsDioModule: nine digital model names or
                    // two analog ones, with the first selected.
                    this.cbxNameP2P_Adv.Items.Clear();
                    if (this.IsDioModule())
                    {
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6050/W");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6051/W");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6052");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6060/W");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6066");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6250");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6256");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6260");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6266");
                    }
                    else
                    {
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6024");
                        this.cbxNameP2P_Adv.Items.Add("ADAM-6224");
                    }
                    this.cbxNameP2P_Adv.SelectedIndex = 0;
                    this.gbxP2P_Basic.Enabled = true;
                    this.gbxP2P_Advanced.Enabled = true;
                    this.gbxP2P_Mode.Enabled = true;
                    this.panelConfigP2P.Enabled = true;
                    this.listViewP2P_Adv.BackColor = SystemColors.Window;
                    // Digital modules hide the deviation controls and turn label16 into a red
                    // warning that a period of 0 disables P2P for a channel. Analog modules
                    // restore the deviation label and controls.
                    if (this.IsDioModule())
                    {
                        this.label21.Enabled = false;
                        this.numUDDevRateP2P_Basic.Enabled = false;
                        this.label16.Enabled = true;
                        this.numUDDevRateP2P_Adv.Enabled = false;
                        this.label59.Enabled = false;
                        this.label60.Enabled = false;
                        this.label21.Visible = false;
                        this.numUDDevRateP2P_Basic.Visible = false;
                        this.label16.Visible = true;
                        this.label16.Text = "Period=0 => Disable P2P of the channel";
                        this.label16.ForeColor = Color.Red;
                        this.numUDDevRateP2P_Adv.Visible = false;
                        this.label59.Visible = false;
                        this.label60.Visible = false;
                        this.chbxStateP2P_Basic.Text = "Enable Change of State";
                        this.chbxStateP2P_Adv.Text = "Enable Change of State";
                    }
                    else
                    {
                        this.label21.Enabled = true;
                        this.numUDDevRateP2P_Basic.Enabled = true;
                        this.label16.Enabled = true;
                        this.numUDDevRateP2P_Adv.Enabled = true;
                        this.label59.Enabled = true;
                        this.label60.Enabled = true;
                        this.label21.Visible = true;
                        this.numUDDevRateP2P_Basic.Visible = true;
                        this.label16.Visible = true;
                        this.label16.Text = "Deviation Value:";
                        this.label16.ForeColor = Color.Black;
                        this.numUDDevRateP2P_Adv.Visible = true;
                        this.label59.Visible = true;
                        this.label60.Visible = true;
                        this.chbxStateP2P_Basic.Text = "Deviation enable";
                        this.chbxStateP2P_Adv.Text = "Deviation enable";
                    }
                    // The module's own IP fills both "from" boxes. The iP variable is reused below
                    // as an out parameter, where it receives the destination IP.
                    byte[] iP = o.IP;
                    this.txtIPFromP2P_Basic.Text = string.Format("{0}.{1}.{2}.{3}", new object[] { iP[0], iP[1], iP[2], iP[3] });
                    this.txtIPFromP2P_Adv.Text = this.txtIPFromP2P_Basic.Text;
                    this.txtNameP2P_Adv.Text = o.DeviceName;
                    Adam6000Type adam6000Type = this.m_adam6000Type;
                    int channelTotal = 0;
                    // Channel count: digital modules use the digital-input total, plus the counter
                    // total for the two 6051 types. Analog modules use the analog-input total and
                    // allocate m_usRange to match, which the advanced branch fills.
                    if (this.IsDioModule())
                    {
                        if ((adam6000Type == Adam6000Type.Adam6051) || (adam6000Type == Adam6000Type.Adam26051))
                        {
                            channelTotal = DigitalInput.GetChannelTotal(adam6000Type) + Advantech.Adam.Counter.GetChannelTotal(adam6000Type);
                        }
                        else
                        {
                            channelTotal = DigitalInput.GetChannelTotal(adam6000Type);
                        }
                    }
                    else
                    {
                        channelTotal = AnalogInput.GetChannelTotal(adam6000Type);
                        this.m_usRange = new ushort[channelTotal];
                    }
                    bool flag2;
                    int num7;
                    int num2;
                    byte num3;
                    bool[] flagArray;
                    // num10 starts at 5 because the digital overload below does not return a
                    // deviation. In basic mode a digital module therefore shows 5 in the hidden
                    // deviation box.
                    int num10 = 5;
                    bool flag = false;
                    if (this.IsDioModule())
                    {
                        // Channel 0xff asks for the module-wide setting; the period, IP, target
                        // type and channel mask from this call drive the mode choice below.
                        flag = this.adamUDP.Configuration().GetP2P_Config(0xff, out flag2, out num7, out iP, out num2, out num3, out flagArray);
                    }
                    else
                    {
                        flag = this.adamUDP.Configuration().GetP2P_Config(0xff, out flag2, out num7, out iP, out num2, out num3, out flagArray, out num10);
                    }
                    if (flag)
                    {
                        int index;
                        // Any target type other than 0xff from the module-wide read means P2P is
                        // disabled (mode 3).
                        if (num3 != 0xff)
                        {
                            this.m_byP2PMode = 3;
                            this.rbtnBasicP2P.Checked = false;
                            this.rbtnAdvP2P.Checked = false;
                            this.rbtnDisableP2P.Checked = true;
                            this.gbxP2P_Basic.Visible = true;
                            this.gbxP2P_Basic.Enabled = false;
                            this.gbxP2P_Advanced.Enabled = false;
                        }
                        else
                        {
                            this.gbxP2P_Basic.Enabled = true;
                            this.gbxP2P_Advanced.Enabled = true;
                            if (num7 != 0)
                            {
                                this.m_byP2PMode = 1;
                                this.rbtnBasicP2P.Checked = true;
                                this.rbtnAdvP2P.Checked = false;
                                this.rbtnDisableP2P.Checked = false;
                                this.gbxP2P_Basic.Visible = true;
                                this.chbxStateP2P_Basic.Checked = flag2;
                                // Assigning NumericUpDown.Value throws ArgumentOutOfRangeException
                                // when the device value lies outside the control's range. The
                                // outer catch then shows the message, leaving the page partly
                                // filled.
                                this.numUDDevRateP2P_Basic.Value = num10;
                                this.numUDPeriodP2P_Basic.Value = num7;
                                this.txtIPToP2P_Basic.Text = string.Format("{0}.{1}.{2}.{3}", new object[] { iP[0], iP[1], iP[2], iP[3] });
                                this.dgViewP2P_Basic.Enabled = true;
                                this.dgViewP2P_Basic.Rows.Clear();
                                // One grid row per channel: a gray channel-number cell, then a
                                // checkbox taken from flagArray[index]. flagArray must have at
                                // least channelTotal entries.
                                for (index = 0; index < channelTotal; index++)
                                {
                                    DataGridViewRow row = new DataGridViewRow();
                                    DataGridViewCell cell = new DataGridViewTextBoxCell();
                                    cell.Value = index.ToString();
                                    cell.Style.BackColor = Color.LightGray;
                                    row.Cells.Add(cell);
                                    cell = new DataGridViewCheckBoxCell();
                                    if (flagArray[index])
                                    {
                                        cell.Value = true;
                                    }
                                    else
                                    {
                                        cell.Value = false;
                                    }
                                    row.Cells.Add(cell);
                                    // The two 6017 types add a range-name cell and a
                                    // bipolar-to-unipolar checkbox. The checkbox is editable only
                                    // when the range name contains "+/-".
                                    if ((adam6000Type == Adam6000Type.Adam6017) || (adam6000Type == Adam6000Type.Adam6217))
                                    {
                                        ushort num8;
                                        cell = new DataGridViewTextBoxCell();
                                        if (this.adamUDP.AnalogInput().GetInputRange(index, out num8))
                                        {
                                            cell.Value = AnalogInput.GetRangeName(num8);
                                        }
                                        else
                                        {
                                            cell.Value = "Unkown";
                                        }
                                        cell.Style.BackColor = Color.LightGray;
                                        row.Cells.Add(cell);
                                        cell = new DataGridViewCheckBoxCell();
                                        // The checkbox cell is added to the row before its value
                                        // is set; the row holds the same cell object, so the later
                                        // value still shows.
                                        row.Cells.Add(cell);
                                        if (str.Substring((str.Length - index) - 1, 1) == "1")
                                        {
                                            cell.Value = true;
                                        }
                                        else
                                        {
                                            cell.Value = false;
                                        }
                                        if (!AnalogInput.GetRangeName(num8).Contains("+/-"))
                                        {
                                            cell.ReadOnly = true;
                                            cell.Style.BackColor = Color.LightGray;
                                        }
                                        else
                                        {
                                            cell.ReadOnly = false;
                                        }
                                    }
                                    this.dgViewP2P_Basic.Rows.Add(row);
                                }
                                // Grid editing follows the mask checkbox, which is cleared at the
                                // end of this method and so normally leaves the grid disabled.
                                this.dgViewP2P_Basic.Enabled = this.chbxP2PBasicMask.Checked;
                                bool state = false;
                                // The period-time info box is shown only when the state query
                                // succeeds and reports false; a failed query hides it.
                                if (this.GetP2P_PeriodTimeState(out state))
                                {
                                    if (state)
                                    {
                                        this.gbxPeriodTimeInfo.Visible = false;
                                    }
                                    else
                                    {
                                        this.gbxPeriodTimeInfo.Visible = true;
                                    }
                                }
                                else
                                {
                                    this.gbxPeriodTimeInfo.Visible = false;
                                }
                            }
                            else
                            {
                                this.m_byP2PMode = 2;
                                this.rbtnBasicP2P.Checked = false;
                                this.rbtnAdvP2P.Checked = true;
                                this.rbtnDisableP2P.Checked = false;
                                this.gbxP2P_Basic.Visible = false;
                                this.listViewP2P_Adv.Items.Clear();
                                this.cbxChFromP2P_Adv.Items.Clear();
                                // Advanced mode lists each channel in the source-channel combo and
                                // the list view, then reads that channel's own configuration with
                                // (byte)index.
                                for (index = 0; index < channelTotal; index++)
                                {
                                    this.cbxChFromP2P_Adv.Items.Add(index.ToString());
                                    this.listViewP2P_Adv.Items.Add(index.ToString());
                                    if (this.IsDioModule())
                                    {
                                        flag = this.adamUDP.Configuration().GetP2P_Config((byte) index, out flag2, out num7, out iP, out num2, out num3, out flagArray);
                                    }
                                    else
                                    {
                                        flag = this.adamUDP.Configuration().GetP2P_Config((byte) index, out flag2, out num7, out iP, out num2, out num3, out flagArray, out num10);
                                    }
                                    if (flag)
                                    {
                                        // The per-channel target type num3 is mapped to an
                                        // Adam6000Type, whose display name is added further down;
                                        // unmatched types show "Illegal ID".
                                        Adam6000Type aType = this.GetAdam6000Type(num3);
                                        if (flag2)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("Yes");
                                        }
                                        else
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("No");
                                        }
                                        // Subitems are appended in column order: enabled, period,
                                        // the two range columns for 6017 types only, destination
                                        // IP, offset channel, target model, then deviation.
                                        this.listViewP2P_Adv.Items[index].SubItems.Add(num7.ToString());
                                        if ((adam6000Type == Adam6000Type.Adam6017) || (adam6000Type == Adam6000Type.Adam6217))
                                        {
                                            ushort num12;
                                            if (this.adamUDP.AnalogInput().GetInputRange(index, out num12))
                                            {
                                                this.listViewP2P_Adv.Items[index].SubItems.Add(AnalogInput.GetRangeName(num12));
                                                // m_usRange keeps each channel's range code, or
                                                // 0xffff when the range read fails.
                                                this.m_usRange[index] = num12;
                                            }
                                            else
                                            {
                                                this.listViewP2P_Adv.Items[index].SubItems.Add("Unkown");
                                                this.m_usRange[index] = 0xffff;
                                            }
                                            // Non-bipolar ranges get an empty subitem, which keeps
                                            // the later columns aligned.
                                            if (!AnalogInput.GetRangeName(num12).Contains("+/-"))
                                            {
                                                this.listViewP2P_Adv.Items[index].SubItems.Add(string.Empty);
                                            }
                                            else if (str.Substring((str.Length - index) - 1, 1) == "1")
                                            {
                                                this.listViewP2P_Adv.Items[index].SubItems.Add("True");
                                            }
                                            else if (str.Substring((str.Length - index) - 1, 1) == "0")
                                            {
                                                this.listViewP2P_Adv.Items[index].SubItems.Add("False");
                                            }
                                        }
                                        this.listViewP2P_Adv.Items[index].SubItems.Add(string.Format("{0}.{1}.{2}.{3}", new object[] { iP[0], iP[1], iP[2], iP[3] }));
                                        // The raw channel number is shown relative to a base of 17
                                        // (0x11) for digital modules and 11 for analog ones. For
                                        // example, a raw 20 shows as 3 and 9 respectively.
                                        if (this.IsDioModule())
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add((num2 - 0x11).ToString());
                                        }
                                        else
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add((num2 - 11).ToString());
                                        }
                                        if (aType == Adam6000Type.Adam6050)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6050/W");
                                        }
                                        else if (aType == Adam6000Type.Adam6051)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6051/W");
                                        }
                                        else if (aType == Adam6000Type.Adam6052)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6052");
                                        }
                                        else if (aType == Adam6000Type.Adam6060)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6060/W");
                                        }
                                        else if (aType == Adam6000Type.Adam6066)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6066");
                                        }
                                        else if (aType == Adam6000Type.Adam6024)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6024");
                                        }
                                        else if (aType == Adam6000Type.Adam16024)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6024D");
                                        }
                                        else if (aType == Adam6000Type.Adam6250)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6250");
                                        }
                                        else if (aType == Adam6000Type.Adam6256)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6256");
                                        }
                                        else if (aType == Adam6000Type.Adam6260)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6260");
                                        }
                                        else if (aType == Adam6000Type.Adam6266)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6266");
                                        }
                                        else if (aType == Adam6000Type.Adam6224)
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("ADAM-6224");
                                        }
                                        else
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("Illegal ID");
                                        }
                                        // Digital modules have no deviation, so the column shows a
                                        // placeholder instead of num10.
                                        if (this.IsDioModule())
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add("*****");
                                        }
                                        else
                                        {
                                            this.listViewP2P_Adv.Items[index].SubItems.Add(num10.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // A channel whose read fails keeps only its number in the
                                        // list view, and the status bar collects one message per
                                        // failed channel.
                                        this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + "GetP2P_Config(Advanced:" + index.ToString() + ") failed;";
                                    }
                                }
                                // Selecting index 0 throws when channelTotal is 0; the outer catch
                                // reports it.
                                this.cbxChFromP2P_Adv.SelectedIndex = 0;
                            }
                        }
                    }
                    else
                    {
                        // A failed module-wide read disables all P2P panels but still falls
                        // through to the common reset below.
                        this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + "GetP2P_Config(Basic) failed;";
                        this.gbxP2P_Basic.Visible = true;
                        this.gbxP2P_Basic.Enabled = false;
                        this.gbxP2P_Advanced.Enabled = false;
                        this.gbxP2P_Mode.Enabled = false;
                        this.panelConfigP2P.Enabled = false;
                    }
                    // These resets run after every path that does not return early: the mask is
                    // cleared and the upper-half value controls are hidden.
                    this.chbxP2PBasicMask.Checked = false;
                    this.chbxEnableUpperHelfValue.Visible = false;
                    this.btnApplyUpperHalfValue.Visible = false;
                }
                catch (Exception exception)
                {
                    // Exceptions are only shown to the user, not rethrown, so the page keeps
                    // whatever was filled in before the failure.
                    MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Lets the user edit the basic-mode channel grid only while the mask box is checked. The
        /// Control background color marks the grid as not editable.
        /// </summary>
        private void chbxP2PBasicMask_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chbxP2PBasicMask.Checked)
            {
                this.dgViewP2P_Basic.Enabled = true;
                this.dgViewP2P_Basic.BackColor = SystemColors.Window;
            }
            else
            {
                this.dgViewP2P_Basic.Enabled = false;
                this.dgViewP2P_Basic.BackColor = SystemColors.Control;
            }
        }
    }
}
