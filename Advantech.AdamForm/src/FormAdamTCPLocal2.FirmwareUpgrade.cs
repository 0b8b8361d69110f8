/*
 * Handles the file side of upgrading and editing a module from this form. It picks local HTML or
 * JAR paths, fetches the module's web page over HTTP, saves it under a per-model folder in the
 * application directory, lets the user edit it and writes the result back. Before an upload, it
 * checks the file named in txtFirmware by extension and, for firmware, configuration and
 * module-info files, by content: embedded type strings, a CRC or an XML module id. It then asks
 * for confirmation and hands off to Upgrade6000_6200TCPFirmware. Shared state is the device at
 * adamList[m_iIndex], m_adam6000Type, and m_iAiTotal/m_iAoTotal, which VerifyFwFile sets and
 * passes to its helper checks.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Advantech.Graph;
using System.Globalization;
using System.Text;
using System.Configuration;
using Advantech.Common;
using Advantech.Adam;
using System.Xml;

namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal2 : Form
    {
        /// <summary>
        /// Replaces the openFileDialog1 field with a new dialog on each click. The path is copied
        /// to txtHtml only on OK, so cancelling keeps the previous path.
        /// </summary>
        private void btnLoadHtml_Click(object sender, EventArgs e)
        {
            openFileDialog1 = new OpenFileDialog();

            // The filter has two entries. FilterIndex is 1-based, so the value 1 below preselects
            // the HTML entry.
            openFileDialog1.Filter = "Html files (*.htm;*.html)|*.htm;*.html|" +
                "All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            // RestoreDirectory puts the process current directory back after the dialog closes, so
            // a folder the user browsed to does not change how relative paths resolve elsewhere.
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtHtml.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Fetches the page at the host string i_sURL and returns the whole body in o_strHTML, with
        /// each line ended by "\n". Any exception during the request, response or read returns
        /// false, and o_strHTML then holds whatever lines were read before the failure.
        /// </summary>
        bool QueryHTML(string i_sURL, out string o_strHTML)
        {
            o_strHTML = "";

            System.Net.WebRequest oWr;
            System.Net.WebProxy oProxy;
            System.IO.StreamReader oReader = null;
            string temp = "";
            int count = 0;

            try
            {
                // i_sURL carries only the host part (btnEditHtml_Click passes a dotted decimal
                // string), so the scheme is prepended here.
                oWr = System.Net.WebRequest.Create("http://" + i_sURL);
                oProxy = new System.Net.WebProxy("myproxy", 80);

                oProxy.BypassProxyOnLocal = true;

                // Encoding.Default is also what WriteHTML uses, so text read here is written back
                // to disk in the same code page.
                oReader = new System.IO.StreamReader(oWr.GetResponse().GetResponseStream(),
                System.Text.Encoding.Default);

                // ReadLine returns null at end of stream; the null check keeps that final null
                // from being appended. CRLF and LF endings both come out as "\n", so the saved
                // file may differ byte for byte from the device's copy.
                while (temp != null)
                {
                    count++;
                    temp = oReader.ReadLine();
                    if (temp != null) o_strHTML += temp + "\n";
                }
            }
            catch
            {
                return false;
            }

            // The reader is closed here on the success path only.
            if (oReader != null)
            {
                oReader.Close();
                oReader = null;
            }

            return true;
        }

        /// <summary>
        /// Saves i_strHTML to a fixed file chosen from the current device's two ID bytes. Only the
        /// three ID pairs below have a target; any other pair returns false without touching disk.
        /// On success, txtHtml is pointed at the written file. Any exception closes whatever
        /// streams are open and returns false.
        /// </summary>
        bool WriteHTML(string i_strHTML)
        {
            FileStream oFs = null;
            StreamWriter sw = null;
            string strHTML = i_strHTML;
            string path = "";

            try
            {
                // An out-of-range m_iIndex or an entry that is not AdamInformation throws here,
                // which the catch turns into a false result.
                AdamInformation device = (AdamInformation)adamList[m_iIndex];

                if (device.DeviceID[0] == 0x60 && device.DeviceID[1] == 0x50)
                {
                    path = Application.StartupPath + "\\Firmware\\ADAM6050W\\ADAM6050W.htm";
                }
                else if (device.DeviceID[0] == 0x60 && device.DeviceID[1] == 0x51)
                {
                    path = Application.StartupPath + "\\Firmware\\ADAM6051W\\ADAM6051W.htm";
                }
                else if (device.DeviceID[0] == 0x60 && device.DeviceID[1] == 0x60)
                {
                    path = Application.StartupPath + "\\Firmware\\ADAM6060W\\ADAM6060W.htm";
                }
                else
                {
                    return false;
                }

                // Both references are still null at this point, so these checks always create the
                // stream and writer. FileMode.Create truncates an existing file before anything is
                // written.
                if (oFs == null) oFs = new FileStream(path, FileMode.Create);
                // The writer wraps oFs, so closing sw also closes the file stream; the later
                // oFs.Close then acts on an already closed stream, which FileStream tolerates.
                if (sw == null) sw = new StreamWriter(oFs, System.Text.Encoding.Default);

                sw.Write(strHTML);

                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
                if (oFs != null)
                {
                    oFs.Close();
                    oFs = null;
                }

                // After a successful write, later uploads of the HTML file take this saved copy
                // rather than an earlier user selection.
                this.txtHtml.Text = path;

                return true;
            }
            catch
            {
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
                if (oFs != null)
                {
                    oFs.Close();
                    oFs = null;
                }
            }

            // Only reached after an exception, so a false result here always means the write was
            // attempted and failed.
            return false;
        }

        /// <summary>
        /// Builds the device's host string, downloads its page, saves that original copy, opens the
        /// design dialog on it and, if the dialog returns OK, saves the edited HTML over the same
        /// file. The original is saved before editing, so even a cancelled edit leaves txtHtml
        /// pointing at the device's current page.
        /// </summary>
        private void btnEditHtml_Click(object sender, EventArgs e)
        {
            AdamInformation device = (AdamInformation)adamList[m_iIndex];

            Byte[] addr = device.IP;
            // Formats the first four IP bytes in decimal, joined by dots; the device's IP array
            // must hold at least four bytes.
            string strURL = string.Format("{0}.{1}.{2}.{3}", addr[0], addr[1], addr[2], addr[3]);
            string strHTML;
            Adam6000Type type;

            // These three ID pairs must match the ones in WriteHTML. A model added here but not
            // there would download correctly and then fail with "Failed to write HTML file!".
            if (device.DeviceID[0] == 0x60 && device.DeviceID[1] == 0x50)
            {
                type = Adam6000Type.Adam6050W;
            }
            else if (device.DeviceID[0] == 0x60 && device.DeviceID[1] == 0x51)
            {
                type = Adam6000Type.Adam6051W;
            }
            else if (device.DeviceID[0] == 0x60 && device.DeviceID[1] == 0x60)
            {
                type = Adam6000Type.Adam6060W;
            }
            else
            {
                // Unsupported devices return silently, with no message to the user.
                return;
            }

            if (QueryHTML(strURL, out strHTML))
            {
                if (WriteHTML(strHTML))
                {
                    FormJavaOutlookDesign frmOutlookDesign = new FormJavaOutlookDesign(type, strHTML);

                    if (frmOutlookDesign.ShowDialog() == DialogResult.OK)
                    {
                        string strHTMLModified = frmOutlookDesign.GetModifiedHTML();

                        // FileMode.Create may already have truncated the file before the failure,
                        // so txtHtml is cleared to keep that partial file from being chosen for
                        // upload.
                        if (WriteHTML(strHTMLModified) == false)
                        {
                            this.txtHtml.Text = "";
                            MessageBox.Show("Failed to write HTML file!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    frmOutlookDesign = null;
                }
                else
                {
                    MessageBox.Show("Failed to write HTML file!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Failed to download HTML file!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same dialog pattern as btnLoadHtml_Click, but filtered for JAR files and writing the
        /// chosen path to txtJar.
        /// </summary>
        private void btnLoadJar_Click(object sender, EventArgs e)
        {
            openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Filter = "Jar files (*.jar)|*.jar|" +
                "All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtJar.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Checks that txtSavePath is filled and ends in .cfg, then starts the download with the
        /// command carried by the selected cbxDownloadType item.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (txtSavePath.Text.Length == 0)
            {
                MessageBox.Show("Please specify save location while downloading configuration file!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // FileInfo throws ArgumentException for an empty path or one with illegal
                // characters, and only that exception is caught below. Other exceptions from
                // FileInfo propagate to the caller.
                FileInfo fi = new FileInfo(txtSavePath.Text);

                // Extension includes the leading dot and is lower-cased first, so "backup.CFG"
                // passes and "backup.cfg.txt" does not.
                if (fi.Extension.ToLower() != ".cfg")
                {
                    MessageBox.Show("Please specify a Configuration file (*.cfg) to download!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (System.ArgumentException)
            {
                MessageBox.Show("Invalid file path!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The cast requires cbxDownloadType to have a ComboItem selected.
            Download6000_6200TCPFirmware(((ComboItem)cbxDownloadType.SelectedItem).GetCommand());
        }

        /// <summary>
        /// Reads the text of /ADAM/module/id and parses it as a decimal int, using only the first
        /// four characters when the text is longer. For example, "6050W" gives 6050 and "62" gives
        /// 62. It returns false only when the node is missing. Non-numeric text throws
        /// FormatException out of this method, which btnUpgrade_Click catches.
        /// </summary>
        bool GetXmlModuleId(XmlDocument xmlDoc, out int i_intModuleId)
        {
            bool blnRet = false;
            int iModuleIDLength = 4;
            i_intModuleId = 0;

            string strXmlPath = "/ADAM/module/id";


            // The XPath is absolute, so the document's root element must be named ADAM for the
            // node to be found.
            XmlNode xmlNode = xmlDoc.SelectSingleNode(strXmlPath);

            if (xmlNode != null)
            {
                if (xmlNode.InnerText.Length > iModuleIDLength)
                {
                    i_intModuleId = int.Parse(xmlNode.InnerText.Substring(0, iModuleIDLength));
                }
                else
                {
                    i_intModuleId = int.Parse(xmlNode.InnerText);
                }

                blnRet = true;
            }

            return blnRet;
        }

        /// <summary>
        /// Reads the whole file named in txtFirmware and accepts it only if all three checks pass.
        /// The file must be longer than 128 bytes. Bytes 13 to 16 must map, through
        /// UtClass.GetAdam6000Type, to the expected type. The first two bytes must equal the CRC16
        /// of everything after them. Read errors also give false.
        /// </summary>
        private bool VerifyConfigFile(Adam6000Type a6type)
        {
            string strError = string.Empty;
            int iSize;
            bool blnRet = false;
            byte[] byFwData = null;
            byte[] headData = null;

            try
            {
                string strFilePath = this.txtFirmware.Text.ToString().Trim();
                FileInfo fileInfo = new FileInfo(strFilePath);

                // Convert.ToInt32 throws OverflowException for files larger than int.MaxValue
                // bytes; the catch below turns that into false.
                iSize = Convert.ToInt32(fileInfo.Length);

                FileStream myFileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(myFileStream);

                byFwData = br.ReadBytes(iSize);

                br.Close();
                myFileStream.Close();
            }
            catch
            {
                return blnRet;
            }

            // A length above 128 guarantees that indices 13 to 16 and the two checksum bytes
            // exist.
            if (byFwData == null || byFwData.Length <= 128)
            {
                return blnRet;
            }

            Adam6000Type checkType = UtClass.GetAdam6000Type(byFwData[13], byFwData[14], byFwData[15], byFwData[16]);
            // Adam6018Plus is compared as Adam6018, so a Plus module accepts configuration files
            // whose header names the plain 6018 type.
            if (a6type == Adam6000Type.Adam6018Plus)
                a6type = Adam6000Type.Adam6018;

            if (checkType != a6type)
            {
                return blnRet;
            }

            // The CRC covers everything after the two-byte checksum; for a 1000-byte file that is
            // 998 bytes copied from offset 2.
            headData = new byte[byFwData.Length - 2];
            Array.Copy(byFwData, 2, headData, 0, headData.Length);

            byte[] crc;
            Tool.CRC16(headData, headData.Length, out crc);

            // crc[0] is compared with byte 0 and crc[1] with byte 1, so the byte order Tool.CRC16
            // produces must match the file's checksum layout.
            if (crc[0] != byFwData[0] || crc[1] != byFwData[1])
            {
                return blnRet;
            }

            blnRet = true;
            return blnRet;
        }

        /// <summary>
        /// Splits a fixed-layout version string into three parts. Character 0 is the prefix,
        /// characters 1 to 4 are a float read with the en-US '.' separator whatever the user's
        /// culture, and characters 6 and 7 are the build number. For "x1.05-12" this gives "x",
        /// 1.05 and 12. On any parse failure the remaining outputs keep their defaults, so a bad
        /// version reads as 0.0.
        /// </summary>
        private void ParseVer(ref string i_szVer, out string o_szPrefix, out float o_fMainVer, out int o_iBuildNum)
        {
            o_szPrefix = "";
            o_fMainVer = 0.0f;
            o_iBuildNum = 0;

            NumberFormatInfo numFormat = new CultureInfo("en-US", false).NumberFormat;
            try
            {
                o_szPrefix = i_szVer.Substring(0, 1);
                o_fMainVer = Convert.ToSingle(i_szVer.Substring(1, 4), numFormat);
                o_iBuildNum = Convert.ToInt32(i_szVer.Substring(6, 2));
            }
            catch { }
        }

        /// <summary>
        /// Accepts the embedded type string only when the module has no analog input or output
        /// channels and the string contains "6000WD".
        /// </summary>
        private bool VerifyFwFileAdam25Z1(string strHideInfo, int iAiTotal, int iAoTotal)
        {
            if (iAiTotal == 0 && iAoTotal == 0 && strHideInfo.Contains("6000WD"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the second device ID byte is zero, any string containing "6200" passes. Otherwise a
        /// module with no analog channels needs "6200D" and one with analog channels needs "6200A".
        /// Contains is a substring test, so "6200D" and "6200A" also satisfy the first branch.
        /// </summary>
        private bool VerifyFwFileAdam6200M3(byte DeviceID_b1, string strHideInfo, int iAiTotal, int iAoTotal)
        {
            if (DeviceID_b1 == 0x00)
            {
                if (strHideInfo.Contains("6200"))
                {
                    return true;
                }
            }
            else
            {
                if (iAiTotal == 0 && iAoTotal == 0)
                {
                    if (strHideInfo.Contains("6200D"))
                    {
                        return true;
                    }
                }
                else
                {
                    if (strHideInfo.Contains("6200A"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same rules as VerifyFwFileAdam6200M3, applied to the "6000" family strings.
        /// </summary>
        private bool VerifyFwFileAdam6000(byte DeviceID_b1, string strHideInfo, int iAiTotal, int iAoTotal)
        {
            if (DeviceID_b1 == 0x00)
            {
                if (strHideInfo.Contains("6000"))
                {
                    return true;
                }
            }
            else
            {
                if (iAiTotal == 0 && iAoTotal == 0)
                {
                    if (strHideInfo.Contains("6000D"))
                    {
                        return true;
                    }
                }
                else
                {
                    if (strHideInfo.Contains("6000A"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check used for devices whose HardwareType bytes are C1 00. It reads the whole file,
        /// takes its last 64 bytes as ASCII and drops the first 10 characters. It passes only for
        /// device ID 62 68 when the rest starts with one of two markers. The "B2" marker also sets
        /// isBootLoaderFw. Files of 64 bytes or fewer, other devices and other markers return false
        /// with szError left empty.
        /// </summary>
        private bool VerifyFwFileV2(ref bool isBootLoaderFw, out string szError)
        {
            string strError = string.Empty;

            AdamInformation device;
            string strType = string.Empty;
            string strAdam6000Type = string.Empty;
            string strCaption = string.Empty;
            int iSize;

            byte[] fw_data = null;
            byte[] fw_type_temp = new byte[8];
            szError = "";

            device = (AdamInformation)adamList[m_iIndex];

            //檢查檔案內容
            try
            {
                string strFilePath = this.txtFirmware.Text.ToString().Trim();
                FileInfo fileInfo = new FileInfo(strFilePath);

                iSize = Convert.ToInt32(fileInfo.Length);

                FileStream myFileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(myFileStream);
                fw_data = br.ReadBytes(iSize);

                br.Close();
                myFileStream.Close();
            }
            catch
            {
                szError = "Read file failed";
                return false;
            }

            try
            {
                int checkSize = 64;
                byte[] checkBuffer = new byte[checkSize];

                if (iSize > checkSize)
                {
                    // For a 5000-byte file, bytes 4936 to 4999 are taken; after Substring(10), a
                    // 54-character string must start with the marker.
                    Array.Copy(fw_data, iSize - checkSize, checkBuffer, 0, checkSize);
                    strType = System.Text.Encoding.ASCII.GetString(checkBuffer);
                    strType = strType.Substring(10);

                    if ((device.HardwareType[0] == 0xC1 && device.HardwareType[1] == 0x00) &&
                        (device.DeviceID[0] == 0x62 && device.DeviceID[1] == 0x68))
                    {
                        if (strType.StartsWith("ZENTETOR6268AP"))
                        {
                            return true;
                        }
                        else if (strType.StartsWith("ZENTETOR6268B2"))
                        {
                            isBootLoaderFw = true;
                            return true;
                        }
                    }
                }
                // szError stays empty on this path, and btnUpgrade_Click shows a fixed message
                // rather than szError for this check.
                return false;
            }
            catch
            {
                szError = "Firmware file content error";
                return false;
            }
        }

        /// <summary>
        /// Validates the firmware file in one of two modes. With isVeifyFwFile true, it reads a
        /// 4-byte little-endian offset from a pointer slot chosen by hardware type, takes 20 ASCII
        /// bytes at that offset as the type string, and matches it against the device's ID family.
        /// With it false (the AIO case), it reads 20 bytes at a fixed offset chosen by
        /// m_adam6000Type and expects the type's last four characters to appear there. szError
        /// holds the reason whenever the result is false.
        /// </summary>
        private bool VerifyFwFile(bool isVeifyFwFile, out string szError)
        {
            string strError = string.Empty;

            AdamInformation device;
            string strType = string.Empty;
            string strAdam6000Type = string.Empty;
            string strCaption = string.Empty;
            int iSize;

            byte[] fw_data = null;
            byte[] fw_type = new byte[20];
            byte[] fw_type_temp = new byte[8];

            UInt16 iDI_DO_Index = 0;
            string tempVer = "";
            string szPrefix = "";
            float fMainVer = 0.0f;
            int iBuildNum = 0;
            UInt32 Adam6000TypeAddress = 0;

            //檢查檔案內容

            try
            {
                string strFilePath = this.txtFirmware.Text.ToString().Trim();
                FileInfo fileInfo = new FileInfo(strFilePath);

                iSize = Convert.ToInt32(fileInfo.Length);

                FileStream myFileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(myFileStream);
                fw_data = br.ReadBytes(iSize);

                br.Close();
                myFileStream.Close();
            }
            catch
            {
                szError = "Read file failed";
                return false;
            }

            szError = "";
            device = (AdamInformation)adamList[m_iIndex];
            // These channel counts come from m_adam6000Type rather than from the file. They are
            // stored in fields before any check, even if verification later fails.
            m_iAiTotal = AnalogInput.GetChannelTotal(m_adam6000Type);
            m_iAoTotal = AnalogOutput.GetChannelTotal(m_adam6000Type);

            if (isVeifyFwFile)
            {
                // These five hardware type pairs keep their type-string pointer at 0x0204; every
                // other hardware type uses 0xF4.
                if ((device.HardwareType[0] == 0x44 && device.HardwareType[1] == 0x45) ||
                    (device.HardwareType[0] == 0xC4 && device.HardwareType[1] == 0x45) ||
                    (device.HardwareType[0] == 0xCC && device.HardwareType[1] == 0x45) ||
                    (device.HardwareType[0] == 0xF4 && device.HardwareType[1] == 0x45) ||
                    (device.HardwareType[0] == 0xCC && device.HardwareType[1] == 0xC5))
                {
                    iDI_DO_Index = 0x0204;
                }
                else
                {
                    //其他型號
                    iDI_DO_Index = 0xf4;
                }

                // The guard keeps the 4-byte pointer read inside the file; with index 0xF4 (244),
                // the file must exceed 272 bytes. It does not bound the pointer's target, so a
                // target past the end makes Array.Copy throw, and that exception's message becomes
                // szError.
                if (fw_data.Length > iDI_DO_Index + 28)
                {
                    try
                    {
                        // The pointer is assembled little-endian: bytes 10 20 00 00 give 0x2010.
                        Adam6000TypeAddress += fw_data[iDI_DO_Index];
                        Adam6000TypeAddress += Convert.ToUInt32(fw_data[iDI_DO_Index + 1]) << 8;
                        Adam6000TypeAddress += Convert.ToUInt32(fw_data[iDI_DO_Index + 2]) << 16;
                        Adam6000TypeAddress += Convert.ToUInt32(fw_data[iDI_DO_Index + 3]) << 24;

                        Array.Copy(fw_data, Adam6000TypeAddress, fw_type, 0, fw_type.Length);
                        strType = System.Text.Encoding.ASCII.GetString(fw_type);
                    }
                    catch (Exception ex)
                    {
                        szError = ex.Message;
                        return false;
                    }

                    // The same group as the 0x0204 list except C4 45, which has its own branch
                    // below.
                    if ((device.HardwareType[0] == 0x44 && device.HardwareType[1] == 0x45) ||
                        (device.HardwareType[0] == 0xF4 && device.HardwareType[1] == 0x45) ||
                        (device.HardwareType[0] == 0xCC && device.HardwareType[1] == 0x45) ||
                        (device.HardwareType[0] == 0xCC && device.HardwareType[1] == 0xC5))
                    {
                        if (device.DeviceID[0] == 0x60)
                        {
                            if (VerifyFwFileAdam6000(device.DeviceID[1], strType, m_iAiTotal, m_iAoTotal))
                            {
                                return true;
                            }
                            else { szError = "Firmware type is invalid"; }
                        }
                        else if (device.DeviceID[0] == 0x62)
                        {
                            // The eight bytes starting 21 past the type string hold the version
                            // text. ParseVer then reads it, and a main version below 1.02,
                            // including a failed parse that leaves 0.0, is rejected.
                            Array.Copy(fw_data, Adam6000TypeAddress + 21, fw_type_temp, 0, fw_type_temp.Length);
                            tempVer = System.Text.Encoding.ASCII.GetString(fw_type_temp);
                            ParseVer(ref tempVer, out szPrefix, out fMainVer, out iBuildNum);

                            // "1.02" parses to the same float as the literal 1.02f, so exactly
                            // version 1.02 passes.
                            if (fMainVer >= 1.02f)
                            {
                                if (VerifyFwFileAdam6000(device.DeviceID[1], strType, m_iAiTotal, m_iAoTotal))
                                {
                                    return true;
                                }
                                else { szError = "Firmware type is invalid"; }
                            }
                            else { szError = "Firmware version is invalid"; }
                        }
                        else if (device.DeviceID[0] == 0x25)
                        {
                            if (VerifyFwFileAdam25Z1(strType, m_iAiTotal, m_iAoTotal))
                            {
                                return true;
                            }
                            else { szError = "Firmware type is invalid"; }
                        }
                        else { szError = "Device ID is invalid"; }
                    }
                    else if (device.HardwareType[0] == 0xC4 && device.HardwareType[1] == 0x45)
                    {
                        // For C4 45 hardware only ID family 62 is accepted. It needs no analog
                        // channels and a type string containing "6000T".
                        if (device.DeviceID[0] == 0x62)
                        {
                            if (m_iAiTotal == 0 && m_iAoTotal == 0 && strType.Contains("6000T"))
                            {
                                return true;
                            }
                            else { szError = "Firmware type is invalid"; }
                        }
                        else { szError = "Device ID is invalid"; }
                    }
                    else if (device.DeviceID[0] == 0x60)
                    {
                        if (VerifyFwFileAdam6000(device.DeviceID[1], strType, m_iAiTotal, m_iAoTotal))
                        {
                            return true;
                        }
                        else { szError = "Firmware type is invalid"; }
                    }
                    else if (device.DeviceID[0] == 0x62)
                    {
                        // ID family 62 on those other hardware types uses the 6200 string rules
                        // rather than the 6000 ones.
                        if (VerifyFwFileAdam6200M3(device.DeviceID[1], strType, m_iAiTotal, m_iAoTotal))
                        {
                            return true;
                        }
                        else { szError = "Firmware type is invalid"; }
                    }
                    else { szError = "Device ID is invalid"; }
                }
                else { szError = "Firmware size is invalid"; }
            }
            else//if (isVeifyFwFile)
            {
                // Continues only when the first byte is not 0x44 and the second is not 0x45.
                // Hardware C4 45 therefore gets "Hardware type is invalid" because its second byte
                // is 0x45.
                if (device.HardwareType[0] != 0x44 && device.HardwareType[1] != 0x45)
                {
                    // Only three types have a fixed offset: 0x36 for Adam6017 and Adam6217, and
                    // 0xB8 for Adam6224. Every other type gets 0 and ends with "Firmware size is
                    // invalid".
                    if (m_adam6000Type == Adam6000Type.Adam6017)
                    {
                        Adam6000TypeAddress = 0x36;
                    }
                    else if (m_adam6000Type == Adam6000Type.Adam6217)
                    {
                        Adam6000TypeAddress = 0x36;
                    }
                    else if (m_adam6000Type == Adam6000Type.Adam6224)
                    {
                        Adam6000TypeAddress = 0xB8;
                    }
                    else
                    {
                        Adam6000TypeAddress = 0;
                    }

                    // The length test guarantees the 20-byte read at the offset fits in the file.
                    if (Adam6000TypeAddress > 0 && fw_data.Length > Adam6000TypeAddress + 20)
                    {
                        strAdam6000Type = m_adam6000Type.ToString();
                        // Takes the last four characters of the enum name, so Adam6224 gives
                        // "6224", which must occur somewhere in the 20-byte window.
                        strAdam6000Type = strAdam6000Type.Substring(strAdam6000Type.Length - 4);
                        try
                        {
                            Array.Copy(fw_data, Adam6000TypeAddress, fw_type, 0, fw_type.Length);
                            strType = System.Text.Encoding.ASCII.GetString(fw_type);

                            if (strType.Contains(strAdam6000Type))
                            {
                                return true;
                            }
                            else { szError = "Firmware type is invalid"; }
                        }
                        catch (Exception ex)
                        {
                            szError = ex.Message;
                        }
                    }
                    else { szError = "Firmware size is invalid"; }
                }
                else { szError = "Hardware type is invalid"; }
            }

            return false;
        }

        /// <summary>
        /// Reads the command from the selected cbxUploadType item, then checks the file named in
        /// txtFirmware. Each DownloadType gets an extension check, and some also get a content
        /// check. The user must confirm, and GetFirmwareVer must succeed, before
        /// Upgrade6000_6200TCPFirmware runs with that command and the item's reset delay. Any
        /// failed check shows an error and returns without sending anything.
        /// </summary>
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            string title = "Download file(s)?";
            string caption = "Confirm";
            MessageBoxButtons messageBoxButton = MessageBoxButtons.YesNo;
            string resetCommand = "";
            string strError = "";

            // The command is fixed before validation; only the bootloader case below replaces it.
            string command = ((ComboItem)cbxUploadType.SelectedItem).GetCommand();
            AdamInformation device = (AdamInformation)adamList[m_iIndex];

            if (txtFirmware.Text.Length == 0)
            {
                MessageBox.Show("Please select a file to download!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                FileInfo fi = new FileInfo(txtFirmware.Text);
                DownloadType downloadType = ((ComboItem)cbxUploadType.SelectedItem).GetDownloadType();

                switch (downloadType)
                {
                    case DownloadType.Firmware:
                        // Extensions are compared lower-cased, so .BIN and .HEX are accepted too.
                        if (fi.Extension.ToLower() != ".bin" && fi.Extension.ToLower() != ".hex")
                        {
                            MessageBox.Show("Please select a firmware file (*.bin | *.hex) to download!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        {
                            try
                            {
                                // C1 00 hardware uses the trailer-marker check; all other hardware
                                // uses the pointer-table mode of VerifyFwFile.
                                if (device.HardwareType[0] == 0xC1 && device.HardwareType[1] == 0x00)
                                {
                                    bool isBootLoaderFw = false;

                                    if (!VerifyFwFileV2(ref isBootLoaderFw, out strError))
                                    {
                                        MessageBox.Show("Failed to verify firmware file.",
                                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }

                                    if (isBootLoaderFw == true)
                                    {
                                        // Only a file carrying the bootloader marker swaps in this
                                        // fixed command string; any other file keeps the selected
                                        // item's command.
                                        command = "$01DB2\r";
                                    }
                                }
                                else
                                {
                                    if (!VerifyFwFile(true, out strError))
                                    {
                                        MessageBox.Show(strError,
                                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                }
                            }
                            catch
                            {
                                // Catches exceptions thrown by either verifier, such as a failed
                                // device lookup or cast, and reports them as an invalid file.
                                MessageBox.Show("The firmware file is invalid!",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        break;


                    case DownloadType.AIO_Firmware:
                        if (fi.Extension.ToLower() != ".bin")
                        {
                            MessageBox.Show("Please select a firmware file (*.bin) to download!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        {
                            try
                            {
                                // AIO firmware uses the fixed-offset mode of VerifyFwFile, which
                                // depends on m_adam6000Type.
                                if (!VerifyFwFile(false, out strError))
                                {
                                    MessageBox.Show(strError,
                                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            catch
                            {
                                MessageBox.Show("The AIO firmware file is invalid!",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        break;

                    case DownloadType.Jar:
                        // JAR, JavaScript, HTML, XML and certificate uploads are checked by
                        // extension only; their content is never opened here.
                        if (fi.Extension.ToLower() != ".jar")
                        {
                            MessageBox.Show("Please select a JAR file (*.jar) to download!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        break;

                    case DownloadType.JavaScript:
                        if (fi.Extension.ToLower() != ".js")
                        {
                            MessageBox.Show("Please select a JavaScript file (*.js) to download!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        break;

                    case DownloadType.Html:
                        if (fi.Extension.ToLower() != ".htm" && fi.Extension.ToLower() != ".html")
                        {
                            MessageBox.Show("Please select a Html file (*.htm | *.html) to download!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        break;

                    case DownloadType.ConfigurationFile:
                        if (fi.Extension.ToLower() != ".cfg")
                        {
                            MessageBox.Show("Please select a configuration file (*cfg) to setting!",
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        // The configuration header must name the same type as m_adam6000Type, with
                        // Adam6018Plus treated as Adam6018.
                        if (!VerifyConfigFile(m_adam6000Type))
                        {
                            MessageBox.Show("The configuration file is invalid!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        break;

                    case DownloadType.ModuleInfo:
                        #region --- ModuleInfo ---
                        {

                            if (fi.Extension.ToLower() != ".xml")
                            {
                                MessageBox.Show("Please select a Xml file (*.xml) to download!",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            FileStream fsExsited;

                            try
                            {
                                // FileMode.Open without an access argument opens for read and
                                // write, so a read-only XML file fails here with "Open Xml file
                                // (*.xml) failed!".
                                fsExsited = new FileStream(this.txtFirmware.Text.ToString().Trim(), FileMode.Open);
                            }
                            catch
                            {
                                MessageBox.Show("Open Xml file (*.xml) failed!",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            XmlDocument xmlDocNew = new XmlDocument();

                            int iNewModuleId;

                            try
                            {
                                xmlDocNew.Load(fsExsited);
                            }
                            catch
                            {
                                // fsExsited is closed on each exit path once it has been opened.
                                fsExsited.Close();

                                MessageBox.Show("Invalid xml content!",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            bool blnIdFound;

                            try
                            {
                                // A non-numeric id raises FormatException inside GetXmlModuleId;
                                // it is handled the same as a missing id node.
                                blnIdFound = GetXmlModuleId(xmlDocNew, out iNewModuleId);
                            }
                            catch (FormatException)
                            {
                                iNewModuleId = 0;
                                blnIdFound = false;
                            }

                            if (!blnIdFound)
                            {
                                fsExsited.Close();

                                MessageBox.Show("Invalid xml content!",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            fsExsited.Close();

                            // Each ID byte is written as two hex digits and the result parsed as
                            // decimal. Bytes 60 50 give "6050", which equals the XML id 6050.
                            int iCurModuleId = int.Parse(device.DeviceID[0].ToString("X02") + device.DeviceID[1].ToString("X02"));

                            if (iNewModuleId != iCurModuleId)
                            {
                                // A mismatched id is still accepted whenever the device's first ID
                                // byte prints as "62" or "60". The checks for 6200 and 6000 are
                                // already covered by those, so only other ID families reject a
                                // mismatch.
                                if (!(iCurModuleId == 6200 ||
                                      device.DeviceID[0].ToString("X02") == "62" ||
                                      iCurModuleId == 6000 ||
                                      device.DeviceID[0].ToString("X02") == "60"))
                                {
                                    MessageBox.Show("Invalid xml content!",
                                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                        #endregion
                        break;

                    case DownloadType.XML:
                        if (fi.Extension.ToLower() != ".xml")
                        {
                            MessageBox.Show("Please select a Xml file (*.xml) to download!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        break;

                    case DownloadType.TlsCertificate:
                        // Any of the three certificate extensions is accepted; the content is not
                        // inspected.
                        if ((fi.Extension.ToLower() != ".crt")
                            && (fi.Extension.ToLower() != ".pem")
                            && (fi.Extension.ToLower() != ".der"))
                        {
                            MessageBox.Show("Please select a Crt/Pem/Der file (*.crt/*.pem/*.der) to download!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        break;
                }

            }
            catch (System.ArgumentException)
            {
                // Raised by FileInfo for an empty or malformed path in txtFirmware.
                MessageBox.Show("Invalid file path!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The confirmation comes after every check, so the user is asked only about a file
            // that passed; any answer other than Yes aborts.
            DialogResult dr = MessageBox.Show(this, title, caption, messageBoxButton, MessageBoxIcon.Question);

            if (dr != DialogResult.Yes)
            {
                return;
            }

            // GetFirmwareVer must succeed before the upgrade starts; the reset delay passed on
            // comes from the selected combo item.
            if (adamUDP.Configuration().GetFirmwareVer(out resetCommand))
            {
                Upgrade6000_6200TCPFirmware(command, ((ComboItem)cbxUploadType.SelectedItem).GetResetMilliSecond());
            }
            else
            {
                MessageBox.Show("GetFirmwareVer() failed;",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// An empty txtFirmware returns true without any check. A missing file shows a message and
        /// returns false. A size differing from i_lSize returns false, but the message appears only
        /// when i_lSize is neither m_Adam6000TCPSize nor m_Adam6000TCPSize_NewStyle; for those two
        /// sizes the mismatch is silent.
        /// </summary>
        private bool IsValidBinFile(int i_lSize)
        {
            if (txtFirmware.Text.Length > 0)
            {
                FileInfo fi = new FileInfo(txtFirmware.Text);
                if (fi.Exists)
                {
                    if (i_lSize != fi.Length)
                    {
                        if (i_lSize != m_Adam6000TCPSize && i_lSize != m_Adam6000TCPSize_NewStyle)
                        {
                            MessageBox.Show("The file size '" + fi.Length.ToString() + "' does not equal to the legal size '" + i_lSize.ToString() + "'!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show("The file '" + txtFirmware.Text + "' does not exist!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The range is inclusive: with bounds 100 and 200, a 200-byte file passes and a 201-byte
        /// file is rejected. An empty path returns true without checking.
        /// </summary>
        private bool IsValidBinFile(int i_MinSize, int i_MaxSize)
        {
            if (txtFirmware.Text.Length > 0)
            {
                FileInfo fi = new FileInfo(txtFirmware.Text);
                if (fi.Exists)
                {
                    if ((i_MinSize > fi.Length) || (i_MaxSize < fi.Length))
                    {
                        MessageBox.Show("The file size '" + fi.Length.ToString() + "' does not in the legal range '" + i_MinSize.ToString() + "~" + i_MaxSize.ToString() + "!",
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show("The file '" + txtFirmware.Text + "' does not exist!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only an upper bound is enforced, and a file exactly i_lSize bytes long passes. An empty
        /// txtHtml returns true; a missing file returns false with a message.
        /// </summary>
        private bool IsValidHtmlFile(int i_lSize)
        {
            if (txtHtml.Text.Length > 0)
            {
                FileInfo fi = new FileInfo(txtHtml.Text);
                if (fi.Exists)
                {
                    if (i_lSize < fi.Length)
                    {
                        MessageBox.Show("The HTML file size '" + fi.Length.ToString() + "' exceeds size limit '" + i_lSize.ToString() + "'!",
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show("The file '" + txtHtml.Text + "' does not exist!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }
    }
}
