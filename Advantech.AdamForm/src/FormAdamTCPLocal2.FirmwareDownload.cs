/*
 * Validates, rebuilds and sends firmware images to a networked I/O module, and reads that module's
 * Modbus address layout for display. In the TCP path, the chosen files are checked first. Then the
 * first free numbered backup name is found and the stored image is copied there. The stored image
 * is rebuilt from the chosen firmware, with web and Java blobs patched in at fixed offsets and a
 * refreshed trailing checksum. Finally an init command goes over adamUDP and a download dialog
 * sends the rebuilt file. The other upgrade methods vary the size limits, command strings and
 * firmware types, and each asks VerifyPasswordRegardingToSecurityMode before sending anything to
 * the device. The Modbus part reads the mode, then eight slot entries into m_iStartAddr,
 * m_iEndAddr and m_idxLen, which the button handler copies into the list view.
 */
#region Using Directives

using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Advantech.Adam;
using Advantech.Common;
using Newtonsoft.Json.Linq;

#endregion

namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal2 : Form
    {
        #region Firmware Download

        /// <summary>
        /// Returns true when the JAR box is empty, so an unused JAR path never blocks an upgrade.
        /// Otherwise the file must exist and be no larger than i_lSize bytes; each failure shows
        /// its own error box before returning false.
        /// </summary>
        bool IsValidJarFile(int i_lSize)
        {
            if (0 < txtJar.Text.Length)
            {
                FileInfo fi = new FileInfo(txtJar.Text);
                if (fi.Exists)
                {
                    // The test is strict: with a limit of 100, a 100-byte file passes and a
                    // 101-byte file is rejected.
                    if (i_lSize < fi.Length)
                    {
                        MessageBox.Show("The JAR file size '" + fi.Length.ToString() + "' exceeds size limit '" + i_lSize.ToString() + "'!",
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop,
                            MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show("The file '" + txtJar.Text + "' does not exist!", 
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the inputs, backs up the stored image, rebuilds it through RebuildFirmware, then
        /// sends "$01D\r" and downloads the rebuilt szTarget with AUTO_DETECT. On success it resets
        /// the device and shows a wait form. Each early return has already shown its own message,
        /// except a declined password check, which returns silently.
        /// </summary>
        private void Upgrade6000TCPFirmware(string i_szModuleName)
        {
            bool bIsNewAddedRecord = false;

            string szTarget, szTargetBackup, szTargetBackupName;
			string szSend, szRecv;

            // The record at m_iIndex is only used for the reset call after a successful download.
            AdamInformation info = (AdamInformation)adamList[m_iIndex];

            // Any subset of the three boxes is accepted; when the firmware box is empty, the
            // stored image is used as the firmware source further down.
            if (0 == txtFirmware.Text.Length && 0 == txtHtml.Text.Length && 0 == txtJar.Text.Length)
            {
                MessageBox.Show("Please select a file to download!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            // Short-circuit evaluation means the HTML and JAR limits are checked only after the
            // bin check passes, so at most one error box appears.
            if (!IsValidBinFile(m_Adam6000TCPSize) || !IsValidHtmlFile(m_Adam6000TCPHtmlLimit) || !IsValidJarFile(m_Adam6000TCPJarLimit))
            {
                return;
            }

            // szTarget is the stored image under the startup path's Firmware folder. It is both
            // the fallback firmware source and the file RebuildFirmware overwrites.
            szTarget = Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + ".bin";

            //Backup latest version for rollback! >> 
            szTargetBackup = "";

            //Backup original version for later restore! >>
            for (int i = 0; i < 1000; i++)
            {
                // Probes ".000", ".001" and onward, and stops at the first name that does not
                // exist: if .000 and .001 exist, szTargetBackup ends as the ".002" name. If all
                // 1000 exist, the loop ends on ".999", which the later File.Copy overwrites.
                string szExt = "." + i.ToString("000");
                szTargetBackupName = Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + szExt;
                szTargetBackup = szTargetBackupName;

                FileInfo fiTest = new FileInfo(szTargetBackupName);
                if (!fiTest.Exists)
                {
                    break;
                }
            }
            //Backup original version for later restore! <<

            //Backup latest version for rollback! <<

            FileInfo fi = new FileInfo(szTarget);

            // Here bIsNewAddedRecord only records that a stored image exists and must be copied to
            // the backup name before it is overwritten.
            if (fi.Exists)
            {
                bIsNewAddedRecord = true;
            }
            else
            {
                // Without a stored image, the upgrade can go on only if a firmware file was chosen
                // to rebuild from.
                if (0 == txtFirmware.Text.Length)
                {
                    MessageBox.Show("Failed to find original firmware! " + szTarget,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                else
                {
                    bIsNewAddedRecord = false;
                }
            }

            // No backup, rebuild or device command happens until this check passes.
            if (VerifyPasswordRegardingToSecurityMode())
            {
                if (0 == txtFirmware.Text.Length)
                {
                    // Web-only or Java-only updates thus rebuild on top of the stored image. The
                    // size check is repeated because this path was never validated above.
                    txtFirmware.Text = szTarget;

                    if (!IsValidBinFile(m_Adam6000TCPSize))
                    {
                        return;
                    }
                }

                if (bIsNewAddedRecord)
                {
                    // The copy must precede RebuildFirmware, which replaces szTarget; otherwise
                    // the previous stored image would be lost rather than kept under the numbered
                    // name.
                    File.Copy(szTarget, szTargetBackup, true);
                }

                // RebuildFirmware reports its own errors, so a false result just ends the upgrade.
                if (!RebuildFirmware(i_szModuleName, szTarget))
                {
                    return;
                }

                szSend = "$01D\r";

                // The download dialog opens only if the device answers the init command, and it
                // sends szTarget, not the file the user picked.
                if (adamUDP.AdamTransaction(szSend, out szRecv))
                {
                    FormDownload formDownload = new FormDownload(szTarget, adamUDP.GetIP(), Adam_FirmwareType.AUTO_DETECT);
                    formDownload.ShowDialog();

                    if (formDownload.Succeed)
                    {
                        // A reset is requested only after a successful download; on failure the
                        // dialog is disposed with no reset and no further message here.
                        UtClass.SetAdamInformationEx(AdamInfoType.Reset, 1000, info);

                        FormWait waitForm = new FormWait(10000);
                        waitForm.ShowDialog();
                        waitForm.Dispose();
                    }
                    formDownload.Dispose();
                }
                else
                {
                    MessageBox.Show("Failed to send init command!", 
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
            }
        }

        /// <summary>
        /// Adds every byte except the last four into a UInt32 that starts at 0x3fc. The total is
        /// then stored most-significant byte first. Example: data {1, 2, 9, 9, 9, 9} sums only 1
        /// and 2, giving 0x3ff, so byChecksum is 00 00 03 FF. The last four bytes are left out
        /// because callers keep the checksum there and either compare against it or overwrite it.
        /// An array of four bytes or fewer skips the loop and yields 00 00 03 FC.
        /// </summary>
        private void GetChecksum(byte[] byData, out byte[] byChecksum)
        {
            UInt32 uiTotal = 0x000003fc;
            int iCount=0;

            byChecksum = new byte[4];

            for(iCount=0; iCount<byData.Length-4; iCount++)
            {
                uiTotal += byData[iCount];
            }

            byte[] byBuf = BitConverter.GetBytes(uiTotal);
            // BitConverter.GetBytes returns the bytes in machine order, lowest first on
            // little-endian machines, so copying them in reverse gives big-endian order.
            byChecksum[0] = byBuf[3];
            byChecksum[1] = byBuf[2];
            byChecksum[2] = byBuf[1];
            byChecksum[3] = byBuf[0];
        }

        /// <summary>
        /// Reads the chosen firmware, checks the device version and the image's checksum and module
        /// name, and patches the HTML and JAR blobs in. Each blob goes into two regions, each
        /// preceded by a 4-byte big-endian length. The method then refreshes the checksum and
        /// writes m_Adam6000TCPSize bytes to szTarget. It returns true only when that write
        /// completes; every failure shows a message, and any exception lands in the catch.
        /// </summary>
        private bool RebuildFirmware(string szModuleName, string szTarget)
        {
            bool bResult = false;

            int iLength;
            string szName;
            DialogResult result = DialogResult.Yes;

            string szOldVersion = "";
            float fVersion = 0.0F;
            int iEthernetType = 0;

            byte[] byRead, byChecksum, byData, byWeb, byJava;
            byte[] byBuffer = new byte[4];

            try
            {
                //Read original firmware
                FileStream fsRead = new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fsRead);

                // ReadBytes stops at m_Adam6000TCPSize or at end of file. iLength is the real
                // count, so trailer indexes follow the actual end, while the patch offsets and the
                // final write assume a full-size image. A shorter image throws there and is
                // reported as a read failure.
                byRead = reader.ReadBytes(m_Adam6000TCPSize);

                reader.Close();
                fsRead.Close();

                iLength = byRead.Length;

                // The device's own version string is fetched first; if it cannot be read, the
                // rebuild stops before the image is touched.
                if (adamUDP.Configuration().GetFirmwareVer(out szOldVersion))
                {
                    // ParseVersion fills szName, fVersion and iEthernetType from the reply; szName
                    // is reused below for the image's module name.
                    Advantech.Adam.Configuration.ParseVersion(ref szOldVersion, out szName, out fVersion, out iEthernetType);

                    if (szName == "")
                    {
                        // With an empty parsed name and a device at version 2.02 or later, the
                        // image is refused when the four bytes nine to twelve from its end equal
                        // these fixed values.
                        if (fVersion >= 2.02f && byRead[iLength - 9] == 0x32 && byRead[iLength - 10] == 0x30 && byRead[iLength - 11] == 0x21 && byRead[iLength - 12] == 0x32) //RoHS marker
                        {
                            MessageBox.Show("ROHS module can not download with non-ROHS firmware!",
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop,
                                MessageBoxDefaultButton.Button1);
                            return false;
                        }
                    }
                    else
                    {
                        // When the parsed name is non-empty, no bytes are tested; the user must
                        // confirm, and No aborts with false.
                        if (MessageBox.Show("Note:RoHS h/w can't download non-RoHS firmware!\nAre you sure to continue?",
                            "Information",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Check rohs download error!",
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1);
                    return false;
                }

                //Verify checksum
                GetChecksum(byRead, out byChecksum);

                // The image is edited only when its stored trailer equals the computed sum, so a
                // damaged file is never patched or written.
                if (byChecksum[0] == byRead[iLength - 4] &&
                    byChecksum[1] == byRead[iLength - 3] &&
                    byChecksum[2] == byRead[iLength - 2] &&
                    byChecksum[3] == byRead[iLength - 1])
                {
                    //Verify module name
                    byBuffer[0] = byRead[258040];
                    // The module name is the four ASCII bytes at 258040 to 258043. A mismatch only
                    // asks the user, and Yes continues as if they matched.
                    byBuffer[1] = byRead[258041];
                    byBuffer[2] = byRead[258042];
                    byBuffer[3] = byRead[258043];
                    szName = Encoding.ASCII.GetString(byBuffer, 0, 4);

                    result = DialogResult.Yes;

                    if (szName != szModuleName)
                    {
                        result = MessageBox.Show("The firmware module '" + szName + "' does not match the target device '" + szModuleName + "'!\nContinue anyway?",
                            "Confirm",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                    }

                    if (result == DialogResult.Yes)
                    {
                        //Read Web
                        if (0 != txtHtml.Text.Length)
                        {
                            FileStream fsRead2 = new FileStream(txtHtml.Text, FileMode.Open, FileAccess.Read);
                            BinaryReader reader2 = new BinaryReader(fsRead2);

                            // Reading stops at m_Adam6000TCPHtmlLimit bytes, so byWeb.Length never
                            // exceeds that limit.
                            byWeb = reader2.ReadBytes(m_Adam6000TCPHtmlLimit);

                            reader2.Close();
                            fsRead2.Close();
                        
                            //Fill Backup Web size
                            byData = BitConverter.GetBytes(byWeb.Length);
                            // The length goes in big-endian, like the checksum: a 1500-byte page
                            // (0x5DC) is stored as 00 00 05 DC at 94208 to 94211, and its data
                            // starts right after, at 94212.
                            byRead[94208] = byData[3];
                            byRead[94209] = byData[2];
                            byRead[94210] = byData[1];
                            byRead[94211] = byData[0];

                            //Fill Backup Web data
                            byWeb.CopyTo(byRead, 94212);

                            //Fill Web size
                            byRead[223232] = byData[3];
                            // The same length is written again at 223232 for the second copy,
                            // whose data starts at 223236. There are 2044 bytes from 94212 to
                            // 96256 and from 223236 to 225280, so a larger page runs into the Java
                            // regions.
                            byRead[223233] = byData[2];
                            byRead[223234] = byData[1];
                            byRead[223235] = byData[0];
                        
                            //Fill Web data
                            byWeb.CopyTo(byRead, 223236);
                        }

                        //Read Java
                        if (0 != txtJar.Text.Length)
                        {
                            FileStream fsRead2 = new FileStream(txtJar.Text, FileMode.Open, FileAccess.Read);
                            BinaryReader reader2 = new BinaryReader(fsRead2);

                            byJava = reader2.ReadBytes(m_Adam6000TCPJarLimit);

                            reader2.Close();
                            fsRead2.Close();

                            //Fill Backup Java size
                            byData = BitConverter.GetBytes(byJava.Length);
                            // The Java length uses the same big-endian layout at 96256 and 225280,
                            // with data at 96260 and 225284. HTML is patched first and Java
                            // second, so where regions overlap the Java bytes win.
                            byRead[96256] = byData[3];
                            byRead[96257] = byData[2];
                            byRead[96258] = byData[1];
                            byRead[96259] = byData[0];

                            //Fill Backup Java data
                            byJava.CopyTo(byRead, 96260);

                            //Fill Java size
                            byRead[225280] = byData[3];
                            byRead[225281] = byData[2];
                            byRead[225282] = byData[1];
                            byRead[225283] = byData[0];
                        
                            //Fill Java data
                            byJava.CopyTo(byRead, 225284);
                        }

                        //Update checksum
                        if (0 != txtHtml.Text.Length || 0 != txtJar.Text.Length)
                        {
                            // Recomputed only when something was patched, and it must follow both
                            // patches because the sum covers every byte but the trailer; otherwise
                            // the verified trailer is still valid.
                            GetChecksum(byRead, out byChecksum);

                            byRead[iLength - 4] = byChecksum[0];
                            byRead[iLength - 3] = byChecksum[1];
                            byRead[iLength - 2] = byChecksum[2];
                            byRead[iLength - 1] = byChecksum[3];
                        }

                        //Write it to the target file
                        FileStream fsWrite = new FileStream(szTarget, FileMode.Create, FileAccess.Write);
                        BinaryWriter writer = new BinaryWriter(fsWrite);

                        // FileMode.Create replaces szTarget. When the firmware box points at
                        // szTarget itself, the whole file has already been read and closed, so
                        // overwriting it here is fine.
                        writer.Write(byRead, 0, m_Adam6000TCPSize);
                        writer.Close();
                        fsWrite.Close();

                        bResult = true;
                    }
                    else
                    {
                        MessageBox.Show("Update cancelled!",
                            "Information");
                    }
                }
                else
                {
                    // szModuleName is reused to hold the mismatch text, e.g. computed 000003FF
                    // against stored 00000400 gives "(0x000003FF != 0x00000400)".
                    szModuleName = "(0x" + byChecksum[0].ToString("X02") + byChecksum[1].ToString("X02") + byChecksum[2].ToString("X02") + byChecksum[3].ToString("X02")
                        + " != 0x"
                        + byRead[iLength - 4].ToString("X02") + byRead[iLength - 3].ToString("X02") + byRead[iLength - 2].ToString("X02") + byRead[iLength - 1].ToString("X02") + ")";

                    MessageBox.Show("Firmware checksum is invalid! " + szModuleName,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1);
                }
            }
            catch
            {
                // Any exception in the try ends here: an open failure, an index past the array end
                // or a write error all return false with this same message.
                MessageBox.Show("Failed to read file!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1);
            }

            return bResult;
        }

        /// <summary>
        /// Reads the whole firmware file and verifies its trailing checksum before asking for the
        /// password. Then it sends "$01DA1\r" and downloads the chosen file with the ADAM6060 type.
        /// Nothing is backed up or rebuilt. There is no try block, so file errors go to the caller.
        /// </summary>
        private void Upgrade6000ADUFirmware()
        {
			FileInfo fi = new FileInfo(txtFirmware.Text);
			// Convert.ToInt32 throws for files larger than int.MaxValue, and the trailer indexes
			// below need at least four bytes.
			int iLength = Convert.ToInt32(fi.Length);
			FileStream fs = new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
			BinaryReader reader = new BinaryReader(fs);
            string szSend, szRecv;

            byte[] byRead = reader.ReadBytes(iLength);

            reader.Close();
            fs.Close();

            byte[] byChecksum;

            GetChecksum(byRead, out byChecksum);

            if (byChecksum[0] == byRead[iLength - 4] &&
                byChecksum[1] == byRead[iLength - 3] &&
                byChecksum[2] == byRead[iLength - 2] &&
                byChecksum[3] == byRead[iLength - 1])
            {
                if (VerifyPasswordRegardingToSecurityMode())
                {
                    szSend = "$01DA1\r";

                    if (adamUDP.AdamTransaction(szSend, out szRecv))
                    {
                        FormDownload formDownload = new FormDownload(txtFirmware.Text, adamUDP.GetIP(), Adam_FirmwareType.ADAM6060);

                        formDownload.ShowDialog();

                        // Succeed is copied before Dispose so the result is still available
                        // afterwards.
                        bool bSucceed = formDownload.Succeed;

                        formDownload.Dispose();

                        if(!bSucceed)
                        {
                            // This follow-up command is sent only when the download failed, and
                            // its reply is not checked.
                            szSend = "$01DA0\r";
                            adamUDP.AdamTransaction(szSend, out szRecv);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Failed to send init command!",
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
            }
            else
            {
                string szChecksum = "(0x" + byChecksum[0].ToString("X02") + byChecksum[1].ToString("X02") + byChecksum[2].ToString("X02") + byChecksum[3].ToString("X02")
                    + " != 0x"
                    + byRead[iLength - 4].ToString("X02") + byRead[iLength - 3].ToString("X02") + byRead[iLength - 2].ToString("X02") + byRead[iLength - 1].ToString("X02") + ")";

                MessageBox.Show("Firmware checksum is invalid! " + szChecksum,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Requires a firmware file, backs up the stored image the same way as the TCP path, then
        /// sends "$01D\r". It requests a reset and waits one second before downloading the chosen
        /// file with the ADAM6000EVA type. After a successful download it resets again and shows
        /// the wait form. No HTML or JAR is involved, and szTarget is never rewritten here.
        /// </summary>
        private void Upgrade6000EVAFirmware(string i_szModuleName)
        {
            bool bIsNewAddedRecord = false;

            string szTarget = "", szTargetBackup = "", szTargetBackupName;
			string szSend, szRecv;

            AdamInformation info = (AdamInformation)adamList[m_iIndex];

            if (0 == txtFirmware.Text.Length)
            {
                MessageBox.Show("Please select a file to download!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            if (!IsValidBinFile(m_Adam6000EVASize))
            {
                return;
            }

            // The empty case returned above, so this block always runs and both szTarget and
            // szTargetBackup get set.
            if (0 != txtFirmware.Text.Length)
            {
                szTarget = Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + ".bin";
                szTargetBackup = "";

                //Backup original version for later restore! >>
                for (int i = 0; i < 1000; i++)
                {
                    string szExt = "." + i.ToString("000");
                    szTargetBackupName = Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + szExt;
                    szTargetBackup = szTargetBackupName;

                    FileInfo fiTest = new FileInfo(szTargetBackupName);
                    if (!fiTest.Exists)
                    {
                        break;
                    }
                }
                //Backup original version for later restore! <<

                FileInfo fi = new FileInfo(szTarget);

                if (fi.Exists)
                {
                    bIsNewAddedRecord = true;
                }
                else
                {
                    if (0 == txtFirmware.Text.Length)
                    {
                        MessageBox.Show("Failed to find original firmware! " + szTarget,
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }
                    else
                    {
                        bIsNewAddedRecord = false;
                    }
                }
            }

            if (VerifyPasswordRegardingToSecurityMode())
            {
                if (0 == txtFirmware.Text.Length)
                {
                    txtFirmware.Text = szTarget;

                    if (!IsValidBinFile(m_Adam6000EVASize))
                    {
                        return;
                    }
                }

                if (bIsNewAddedRecord)
                {
                    // Only the copy happens here; the numbered backup is the sole change to the
                    // Firmware folder.
                    File.Copy(szTarget, szTargetBackup, true);
                }

                szSend = "$01D\r";

                if (adamUDP.AdamTransaction(szSend, out szRecv))
                {
                    // The first reset is sent right after the init command. Thread.Sleep then
                    // blocks the UI thread for 1000 ms before the download dialog opens.
                    UtClass.SetAdamInformationEx(AdamInfoType.Reset, 1000, info);
                    Thread.Sleep(1000);

                    // Unlike the TCP path, the user's file is downloaded directly rather than a
                    // rebuilt copy.
                    FormDownload formDownload = new FormDownload(txtFirmware.Text, adamUDP.GetIP(), Adam_FirmwareType.ADAM6000EVA);

                    formDownload.ShowDialog();

                    if (formDownload.Succeed)
                    {
                        UtClass.SetAdamInformationEx(AdamInfoType.Reset, 1000, info);

                        FormWait waitForm = new FormWait(10000);
                        waitForm.ShowDialog();
                        waitForm.Dispose();
                    }
                    formDownload.Dispose();
                }
                else
                {
                    MessageBox.Show("Failed to send init command!", 
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
            }
        }

        /// <summary>
        /// Sends firmware, HTML and JAR as separate downloads. Each has its own init command
        /// ("$01D0\r", "$01D2\r", "$01D1\r") and firmware type. A chosen firmware file must pass
        /// the size range, the checksum and a 5-character module-name match before anything is
        /// sent. bFileOK records whether any init command was accepted, which drives the final
        /// confirmation box.
        /// </summary>
        private void Upgrade6000WFirmware(string i_szModuleName)
        {
            bool bIsNewAddedRecord = false;
            bool bFileOK = false;
            string szTarget = "", szTargetBackup = "", szTargetBackupName;
			string szSend, szRecv;

            AdamInformation info = (AdamInformation)adamList[m_iIndex];

            if (0 == txtFirmware.Text.Length && 0 == txtHtml.Text.Length && 0 == txtJar.Text.Length)
            {
                MessageBox.Show("Please select a file to download!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            // The bin file is checked against a minimum and a maximum; HTML and JAR only against
            // upper limits, and only when their boxes are filled.
            if (!IsValidBinFile(m_Adam6000WireMinSize, m_Adam6000WireMaxSize) || !IsValidHtmlFile(m_Adam6000WireHtmlLimit) || !IsValidJarFile(m_Adam6000WireJarLimit))
            {
                return;
            }

            if (0 != txtFirmware.Text.Length)
            {
                // CheckFirmwareCheckSum(true) shows its own mismatch or read-error box, so a false
                // result just ends the upgrade.
                if (!CheckFirmwareCheckSum(true))
                {
                    return;
                }

                FileInfo fi = new FileInfo(txtFirmware.Text);
                int iLength = Convert.ToInt32(fi.Length);
                FileStream fs = new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fs);

                byte[] byRead = reader.ReadBytes(iLength);
                byte[] byBuffer = new byte[5];
                fs.Close();
                reader.Close();

                // The name is the five ASCII bytes just before the 4-byte checksum, at iLength-9
                // to iLength-5; in a 1000-byte file those are bytes 991 to 995.
                byBuffer[0] = byRead[iLength - 1 - 4 - 4];
                byBuffer[1] = byRead[iLength - 1 - 4 - 3];
                byBuffer[2] = byRead[iLength - 1 - 4 - 2];
                byBuffer[3] = byRead[iLength - 1 - 4 - 1];
                byBuffer[4] = byRead[iLength - 1 - 4];

                string szName = Encoding.ASCII.GetString(byBuffer, 0, 5);
                // Unlike the TCP path, a mismatch here only informs the user and always aborts.
                if (szName != i_szModuleName)
                {
                    MessageBox.Show("The firmware module '" + szName + "' does not match the target device '" + i_szModuleName + "'!",
                        "Confirm",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // The backup probe runs only with a firmware file; for HTML or JAR-only runs, szTarget
            // stays empty and bIsNewAddedRecord stays false, so no backup is made.
            if (0 != txtFirmware.Text.Length)
            {
                szTarget = Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + ".bin";
                szTargetBackup = "";

                //Backup original version for later restore! >>
                for (int i = 0; i < 1000; i++)
                {
                    string szExt = "." + i.ToString("000");
                    szTargetBackupName = Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + szExt;
                    szTargetBackup = szTargetBackupName;

                    FileInfo fiTest = new FileInfo(szTargetBackupName);
                    if (!fiTest.Exists)
                    {
                        break;
                    }
                }
                //Backup original version for later restore! <<

                FileInfo fi = new FileInfo(szTarget);

                if (fi.Exists)
                {
                    bIsNewAddedRecord = true;
                }
                else
                {
                    if (0 == txtFirmware.Text.Length)
                    {
                        MessageBox.Show("Failed to find original firmware! " + szTarget,
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }
                    else
                    {
                        bIsNewAddedRecord = false;
                    }
                }
            }

            if (VerifyPasswordRegardingToSecurityMode())
            {
                // Repaints the form after the password dialog closes, before the modal downloads
                // start.
                this.Update();

                if (0 == txtFirmware.Text.Length)
                {
                    txtFirmware.Text = szTarget;

                    if (!IsValidBinFile(m_Adam6000WireMinSize, m_Adam6000WireMaxSize))
                    {
                        return;
                    }
                }

                if (bIsNewAddedRecord)
                {
                    File.Copy(szTarget, szTargetBackup, true);
                }

                // The three downloads run in a fixed order: firmware, then HTML, then JAR. A
                // failed init command shows an error but does not stop the later ones.
                if (0 != txtFirmware.Text.Length || 0 != txtJar.Text.Length || 0 != txtHtml.Text.Length)
                {
                    if (0 != txtFirmware.Text.Length)
                    {
                        szSend = "$01D0\r";

                        if (adamUDP.AdamTransaction(szSend, out szRecv))
                        {
                            FormDownload formDownload = new FormDownload(txtFirmware.Text, adamUDP.GetIP(), Adam_FirmwareType.WIRE_OS);
                            formDownload.ShowDialog();

                            if (formDownload.Succeed)
                            {
                                // Only the firmware download triggers a reset and the wait form,
                                // and only when the dialog reports success.
                                UtClass.SetAdamInformationEx(AdamInfoType.Reset, 1000, info);

                                FormWait waitForm = new FormWait(10000);
                                waitForm.ShowDialog();
                                waitForm.Dispose();
                            }

                            formDownload.Dispose();
                            // bFileOK is set once the init command was accepted, whether or not
                            // formDownload.Succeed is true.
                            bFileOK = true;
                        }
                        else
                        {
                            MessageBox.Show("Firmware file failed to send init command!",
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop,
                                MessageBoxDefaultButton.Button1);
                        }
                    }

                    if (0 != txtHtml.Text.Length)
                    {
                        szSend = "$01D2\r";

                        if (adamUDP.AdamTransaction(szSend, out szRecv))
                        {
                            // The HTML and JAR dialogs are not checked for success and are
                            // followed by no reset.
                            FormDownload formDownload = new FormDownload(txtHtml.Text, adamUDP.GetIP(), Adam_FirmwareType.WIRE_HTML);
                            formDownload.ShowDialog();
                            formDownload.Dispose();
                            bFileOK = true;
                        }
                        else
                        {
                            MessageBox.Show("Html file failed to send init command!",
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop,
                                MessageBoxDefaultButton.Button1);
                        }
                    }

                    if (0 != txtJar.Text.Length)
                    {
                        szSend = "$01D1\r";

                        if (adamUDP.AdamTransaction(szSend, out szRecv))
                        {
                            FormDownload formDownload = new FormDownload(txtJar.Text, adamUDP.GetIP(), Adam_FirmwareType.WIRE_JAVA);
                            formDownload.ShowDialog();
                            formDownload.Dispose();
                            bFileOK = true;
                        }
                        else
                        {
                            MessageBox.Show("Java file failed to send init command!",
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop,
                                MessageBoxDefaultButton.Button1);
                        }
                    }

                    // Shown if at least one init command was accepted, even when the others failed
                    // with their own error boxes.
                    if (bFileOK)
                    {
                        MessageBox.Show("Download file to " + adamUDP.GetIP() + " done!",
                            "Information",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the whole firmware file and compares its last four bytes with GetChecksum.
        /// bShowMsg controls only the mismatch box; a read failure always shows "Failed to read
        /// file!". Returns true only on a match.
        /// </summary>
        private bool CheckFirmwareCheckSum(bool bShowMsg)
        {
            bool bResult = false;

            try
            {
                FileInfo fi = new FileInfo(txtFirmware.Text);
                int iLength = Convert.ToInt32(fi.Length);
                FileStream fs = new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fs);

                byte[] byRead = reader.ReadBytes(iLength);

                reader.Close();
                fs.Close();

                // iLength is reset to the bytes actually read, so the trailer indexes follow the
                // array rather than the size reported earlier.
                iLength = byRead.Length;

                byte[] byChecksum;

                GetChecksum(byRead, out byChecksum);

                if (byChecksum[0] == byRead[iLength - 4] &&
                    byChecksum[1] == byRead[iLength - 3] &&
                    byChecksum[2] == byRead[iLength - 2] &&
                    byChecksum[3] == byRead[iLength - 1])
                {
                    bResult = true;
                }
                else
                {
                    if (bShowMsg)
                    {
                        string szChecksum = "(0x" + byChecksum[0].ToString("X02") + byChecksum[1].ToString("X02") + byChecksum[2].ToString("X02") + byChecksum[3].ToString("X02")
                            + " != 0x"
                            + byRead[iLength - 4].ToString("X02") + byRead[iLength - 3].ToString("X02") + byRead[iLength - 2].ToString("X02") + byRead[iLength - 1].ToString("X02") + ")";

                        MessageBox.Show("Firmware checksum is invalid! " + szChecksum,
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop,
                            MessageBoxDefaultButton.Button1);
                    }
                    bResult = false;
                }
            }
            catch
            {
                MessageBox.Show("Failed to read file!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1);
                bResult = false;
            }

            return bResult;
        }
        #endregion

        #region Tree View
        //to change the unknown module name for tree. such as ADAM-6060 to 6060, then in treeview, will display 6060 and add image.
        //the following will change the name for its string type
        private string ChangeUnknownNameForTree(string strName)
        {
            // Keeps the text after the first occurrence of the five-character prefix and drops
            // everything before it: prefix plus "6060" gives "6060". Names without the prefix come
            // back unchanged.
            if (strName.IndexOf("ADAM-") != -1)
            {
                return strName.Substring(strName.IndexOf("ADAM-") + 5);
            }
            return strName;
        }
        #endregion

        #region Modbus Address
        /// <summary>
        /// Sends "$01PN", the slot as two hex digits and "FF"; slot 2 gives "$01PN02FF\r". On a
        /// reply containing "&gt;", it parses four hex digits from index 3 as the start address and
        /// the rest from index 7 as the length code. A reply of "&gt;01001003" gives start 0x10 =
        /// 16 and code 3. A reply that is too short or not hex throws to the caller.
        /// </summary>
        private bool ReadModAddr(int iSlot, ref int iFourDigits, ref int iLen)
        {
            string strSend = "";
            string strRecv = "";
            string strData = "";

            strSend = "$01PN" + iSlot.ToString("X02") + "FF" + "\r";
            if (adamUDP.AdamTransaction(strSend, out strRecv))
            {
                //get the response data
                if (strRecv.IndexOf(">") != -1)
                {
                    //parse four digit start address
                    strData = strRecv.Substring(3, 4);
                    iFourDigits = int.Parse(strData, System.Globalization.NumberStyles.HexNumber);

                    //parse the length
                    strData = strRecv.Substring(7);
                    iLen = int.Parse(strData, System.Globalization.NumberStyles.HexNumber);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends "$01PD\r" and reads the single character at index 3 of the reply: "1" sets mode 1,
        /// "0" sets mode 0, and anything else returns false with iModbusMode unchanged.
        /// </summary>
        private bool ReadModType(ref int iModbusMode)
        {
            string strSend = "";
            string strRecv = "";
            string strData = "";

            strSend = "$01PD" + "\r";
            if (adamUDP.AdamTransaction(strSend, out strRecv))
            {
                strData = strRecv.Substring(3, 1);
                if (strData == "1")
                {
                    iModbusMode = 1;
                }
                else if (strData == "0")
                {
                    iModbusMode = 0;
                }
                else
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allocates the three 8-entry arrays on first use and sets the button from the mode: mode
        /// 1 enables it as "Setting", any other mode disables it as "Fixed". It then reads slots 0
        /// to 7 in order and returns false at the first failed read, leaving earlier slots filled.
        /// szSlots needs at least eight entries.
        /// </summary>
        private bool GetModbusAddr(ref string[] szSlots)
        {
            int i;
            int iFourDigits = 0;
            int iLen = 0;
            int iModbusType = 0;
            if (m_iStartAddr == null)
            {
                m_iStartAddr = new int[8];
            }
            if (m_iEndAddr == null)
            {
                m_iEndAddr = new int[8];
            }
            if (m_idxLen == null)
            {
                m_idxLen = new int[8];
            }
            if (ReadModType(ref iModbusType))
            {
                if (iModbusType == 1)
                {
                    btnModAddrSet.Enabled = true;
                    btnModAddrSet.Text = "Setting" ;
                }
                else
                {
                    btnModAddrSet.Enabled = false;
                    btnModAddrSet.Text = "Fixed";
                }
            }
            else
            {
                return false;
            }
            for (i = 0; i < 8; i++)
            {
                if (ReadModAddr(i, ref iFourDigits, ref iLen))
                {
                    // The raw length code is kept even for empty slots, whose start and end are
                    // forced to 0.
                    m_idxLen[i] = iLen;
                    
                        if (szSlots[i].Length > 0)
                        {
                            // Code n from 1 to 7 gives end = start + 2^(n-1) - 1: start 40 with
                            // code 4 gives 40 to 47. Code 0 or anything above 7 gives 0 and 0.
                            m_iStartAddr[i] = iFourDigits;
                            if (iLen == 0)
                            {
                                m_iStartAddr[i] = 0;
                                m_iEndAddr[i] = 0;
                            }
                            else if (iLen == 1)
                            {
                                m_iEndAddr[i] = m_iStartAddr[i];
                            }
                            else if (iLen == 2)
                            {
                                m_iEndAddr[i] = m_iStartAddr[i] + 1;
                            }
                            else if (iLen == 3)
                            {
                                m_iEndAddr[i] = m_iStartAddr[i] + 3;
                            }
                            else if (iLen == 4)
                            {
                                m_iEndAddr[i] = m_iStartAddr[i] + 7;
                            }
                            else if (iLen == 5)
                            {
                                m_iEndAddr[i] = m_iStartAddr[i] + 15;
                            }
                            else if (iLen == 6)
                            {
                                m_iEndAddr[i] = m_iStartAddr[i] + 31;
                            }
                            else if (iLen == 7)
                            {
                                m_iEndAddr[i] = m_iStartAddr[i] + 63;
                            }
                            else
                            {
                                // exception
                                m_iStartAddr[i] = 0;
                                m_iEndAddr[i] = 0;
                            }
                        }
                        else
                        {
                            m_iStartAddr[i] = 0;
                            m_iEndAddr[i] = 0;
                        }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the address-setting dialog modally, then repaints and reads slot information. It
        /// waits 500 ms before re-reading the Modbus addresses, then writes them into the list
        /// view. Failures are appended to status bar item 2, and any exception, including a parse
        /// error inside GetModbusAddr, becomes a single message box.
        /// </summary>
        private void btnModAddrSet_Click(object sender, EventArgs e)
        {
            try
            {
                FormModAdrSet5000 form = new FormModAdrSet5000(ref adamUDP);
                form.ShowDialog();
                form.Dispose();
                this.Update();
                string[] szSlots;
                if (adamUDP.Configuration().GetSlotInfo(out szSlots))
                {
                    // Waiting the slot status to set, then call the UI to get modbus address.
                    Thread.Sleep(500);
                    if (GetModbusAddr(ref szSlots))
                    {
                        // Writes one row per slot, with start and end in columns 2 and 3 as
                        // five-digit numbers: start 16 shows as "00016".
                        for (int j = 0; j < szSlots.Length; j++)
                        {
                            listViewModbusAddr.Items[j].SubItems[2].Text = m_iStartAddr[j].ToString("00000");
                            listViewModbusAddr.Items[j].SubItems[3].Text = m_iEndAddr[j].ToString("00000");
                        }
                    }
                    else
                    {
                        // The text is appended with +=, so repeated failures accumulate in the
                        // status bar.
                        m_statusBarMain.Items[2].Text += "GetModbusAddr() failed;";
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GetSlotInfo() failed;";
                }
            }
            catch
            {
                MessageBox.Show("FormModAdrSet5000() failed !",
                    "Information",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }
                     
        /// <summary>
        /// Runs only when the second tab is selected and the device's first DeviceID byte equals
        /// 0x50. It then shows a notice when the firmware version box is empty or parses below
        /// 1.41. Parse exceptions are swallowed silently. The return only ends the handler; the tab
        /// stays selected.
        /// </summary>
        private void tabControlInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlInfo.SelectedIndex == 1)
            {
                string szLongVersion = "";
                string szAveVersion = "";
                float fWanVer = 0;
                int iWanType = 0;
                if (((AdamInformation)adamList[m_iIndex]).DeviceID[0] == 0x50)
                {
                    if (this.txtFwVersion.Text.Length > 0)
                    {
                        try
                        {
                            szLongVersion = this.txtFwVersion.Text;
                            Advantech.Adam.Configuration.ParseVersion(ref szLongVersion, out szAveVersion, out fWanVer, out iWanType);
                            // A parsed version of 1.40 shows the notice; 1.41 and above pass
                            // silently.
                            if (fWanVer < 1.41f)
                            {
                                MessageBox.Show("Flexible modbus address is not supported! \nPlease update firmware above '1.410'!",
                                "Information",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                                return;
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        MessageBox.Show("Flexible modbus address is not supported! \nPlease update firmware above '1.410'!",
                            "Information",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Asks for the password first, then sends the caller's command string unchanged. If the
        /// device answers, it waits 1000 ms and downloads the file named in txtSavePath through
        /// FormDownload2. AddExternalHeaderInfo runs after the dialog closes, whatever its outcome.
        /// </summary>
        private void Download6000_6200TCPFirmware(string i_szCommandSet)
        {
            string szSend, szRecv;
            AdamInformation info = (AdamInformation)adamList[m_iIndex];

            if(!VerifyPasswordRegardingToSecurityMode())
            {
                return;
            }

            szSend = i_szCommandSet;

            if(adamUDP.AdamTransaction(szSend, out szRecv))
            {
                Thread.Sleep(1000);

                FormDownload2 formDownload = new FormDownload2(txtSavePath.Text, adamUDP.GetIP(), false, 0);
                formDownload.ShowDialog();
                formDownload.Dispose();

                AddExternalHeaderInfo(info);
            }
            else
            {
                MessageBox.Show("Failed to send init command!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1);
            }
        }
    }
}
