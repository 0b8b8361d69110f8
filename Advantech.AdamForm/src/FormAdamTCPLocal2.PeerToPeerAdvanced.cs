/*
 * Handles the peer-to-peer and access-control pages of the form. It copies a selected advanced
 * peer-to-peer row into the editing controls, saves and loads the peer-to-peer settings as an
 * ASCII .cfg file with a checksum, copies channel 0 settings to the other channels, and reads and
 * writes the device's IP/MAC access list. Save and load share one text format: '@'-tagged lines
 * separated by '\r', closed by '@@@@ End' and an eight-digit hex byte sum. Both branch on
 * IsDioModule, and the loader rejects a file whose header is for the other kind. Loading only
 * fills the controls, and the security methods report failures by appending to the third
 * status-bar item.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Advantech.Adam;

using Advantech.Graph;
using UtClass = Advantech.Adam.Utility;
using System.Windows;
using System.Net.Mail;
using System.Net.Http;
using Newtonsoft.Json;
using System.Linq;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Advantech.Common;

namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Copies the fields of the selected advanced peer-to-peer row into the editing controls
        /// below the list, so the user can change that row and write it back.
        /// </summary>
        private void listViewP2P_Adv_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only when a row is selected and the source-channel combo has an entry at that
            // row's index, so the SelectedIndex assignment below cannot go out of range.
            if (listViewP2P_Adv.Items.Count > 0 && listViewP2P_Adv.SelectedItems.Count > 0 && cbxChFromP2P_Adv.Items.Count > listViewP2P_Adv.SelectedItems[0].Index)
            {
                // The source channel combo follows the list position, so row N is always treated
                // as channel N.
                cbxChFromP2P_Adv.SelectedIndex = listViewP2P_Adv.SelectedItems[0].Index;
                // Any exception in this block, such as a non-numeric cell or a value outside a
                // NumericUpDown's range, is swallowed by the empty catch. Controls already set
                // keep their new values and the rest keep their old ones.
                try
                {
                    int index = listViewP2P_Adv.SelectedItems[0].Index;
                    // Cells are looked up by column name rather than position, so this keeps
                    // working if the two analog-only columns are inserted before the IP column.
                    txtIPToP2P_Adv.Text = listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToIp"].Index].Text;
                    // Only the exact text "Yes" checks the box. "No", an empty cell or any other
                    // text unchecks it.
                    if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvCOS"].Index].Text == "Yes")
                    {
                        chbxStateP2P_Adv.Checked = true;
                    }
                    else
                    {
                        chbxStateP2P_Adv.Checked = false;
                    }
                    // Convert.ToInt32 throws on an empty or non-numeric period cell, which ends
                    // the whole block through the outer catch.
                    numUDPeriodP2P_Adv.Value = Convert.ToInt32(listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvPeroidTime"].Index].Text);
                    // Digital and analog modules offer different target-module lists, so the
                    // text-to-index mapping depends on the module type.
                    if (IsDioModule())
                    {
                        try
                        {
                            // A target-channel cell that is not a number falls back to channel 0
                            // instead of aborting the rest of the copy.
                            cbxChToP2P_Adv.SelectedIndex = Convert.ToInt32(listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToCh"].Index].Text);
                        }
                        catch
                        {
                            cbxChToP2P_Adv.SelectedIndex = 0;
                        }
                        // Each module name string maps to a fixed combo index from 0 to 8, so this
                        // chain must follow the order of cbxNameP2P_Adv's items. A name that
                        // matches none of them leaves the previous selection unchanged.
                        if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6050/W")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 0;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6051/W")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 1;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6052")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 2;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6060/W")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 3;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6066")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 4;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6250")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 5;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6256")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 6;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6260")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 7;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6266")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 8;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Same fallback to channel 0 as in the digital branch when the cell
                            // cannot be parsed.
                            cbxChToP2P_Adv.SelectedIndex = Convert.ToInt32(listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToCh"].Index].Text);
                        }
                        catch
                        {
                            cbxChToP2P_Adv.SelectedIndex = 0;
                        }
                        // The analog target list has two entries, indexes 0 and 1, and an
                        // unmatched name again leaves the combo as it was.
                        if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6024")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 0;
                        }
                        else if (listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvMapToModule"].Index].Text == "ADAM-6224")
                        {
                            cbxNameP2P_Adv.SelectedIndex = 1;
                        }
                        // Only analog rows carry a deviation value. A non-numeric cell ends the
                        // block here, but the earlier fields are already filled by then.
                        numUDDevRateP2P_Adv.Value = Convert.ToInt32(listViewP2P_Adv.Items[index].SubItems[listViewP2P_Adv.Columns["columnAdvDeviationValue"].Index].Text);
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Writes the peer-to-peer settings currently shown on the form (not read back from the
        /// device) to a .cfg file that btnConfP2PLoad_Click can read back.
        /// </summary>
        private void btnConfP2PSave_Click(object sender, EventArgs e)
        {
            // The module's two ID bytes go into the default file name and into the file body. The
            // loader compares them against the device it is loading into.
            AdamInformation adam = (AdamInformation)this.adamList[m_iIndex];
            Adam6000Type adamType = m_adam6000Type;

            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.Filter = "Config file (*.cfg)|*.cfg";
            fileDlg.RestoreDirectory = true;
            if (this.IsDioModule())
            {
                // Each ID byte is written as two uppercase hex digits; for example, bytes 0x12 and
                // 0x34 give "P2P_Conf_DIO_1234".
                fileDlg.FileName = "P2P_Conf_DIO_" + adam.DeviceID[0].ToString("X02") + adam.DeviceID[1].ToString("X02");
            }
            else
            {
                fileDlg.FileName = "P2P_Conf_AI_" + adam.DeviceID[0].ToString("X02") + adam.DeviceID[1].ToString("X02");
            }
            FileStream cfgFile = null;
            BinaryWriter binWriter = null;

            string fileName = "";
            string strInfo = "";
            byte[] bWrite;
            // iMask is used twice: first as the basic-mode channel enable mask, then (reset to 0)
            // as the byte checksum.
            int iMask = 0;

            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                fileName = fileDlg.FileName;
                try
                {
                    if (cfgFile == null)
                        cfgFile = new FileStream(fileName, FileMode.Create);
                    if (binWriter == null)
                        binWriter = new BinaryWriter(cfgFile);
                    if (this.IsDioModule())
                    {
                        // The loader searches for this header text to tell digital files from
                        // analog ones, so the wording must not change, including the space in
                        // "(Analog )".
                        strInfo += "@@ Peer to peer config (Digital) file:V1.00.23\r";
                    }
                    else
                    {
                        strInfo += "@@ Peer to peer config (Analog ) file:V1.00.23\r";
                    }
                    // The loader reads exactly two characters after "ModuleID0:" and "ModuleID1:",
                    // which matches the two-digit "X02" format.
                    strInfo += "@ ModuleID0:" + adam.DeviceID[0].ToString("X02") + "\r";
                    strInfo += "@ ModuleID1:" + adam.DeviceID[1].ToString("X02") + "\r";
                    // The loader reads a single character after "Mode:", so the mode values must
                    // stay single-digit.
                    strInfo += "@ Mode:" + m_byP2PMode.ToString() + "\r";
                    // Mode 1 writes the basic fields. The loader cuts each value from its tag up
                    // to the "\r" before the next tag, so the order period, change of state,
                    // deviation, IP, mask must stay as it is.
                    if (m_byP2PMode == 1)
                    {
                        strInfo += "@@ Basic setting\r";
                        strInfo += "@ Period time:" + numUDPeriodP2P_Basic.Value.ToString() + "\r";
                        strInfo += "@ Change of state:" + chbxStateP2P_Basic.Checked.ToString() + "\r";
                        strInfo += "@ Deviation rate:" + numUDDevRateP2P_Basic.Value.ToString() + "\r";
                        strInfo += "@ Map to IP:" + txtIPToP2P_Basic.Text + "\r";
                        // Bit i of the mask is set when row i's enable box is checked; for
                        // example, rows 0 and 2 checked give 1 + 4 = 5, written as "00000005".
                        for (int i = 0; i < dgViewP2P_Basic.Rows.Count; i++)
                        {
                            if (((bool)dgViewP2P_Basic.Rows[i].Cells["ColumnBasicEnable"].Value))
                            {
                                iMask += (1 << i);
                            }
                        }
                        strInfo += "@ Map to mask:" + iMask.ToString("X08") + "\r";
                        strInfo += "@@ Basic end\r";
                        strInfo += "@@ Advanced setting\r";
                        // An empty advanced section still carries a count, "00", so every file has
                        // the same layout.
                        strInfo += "@@ Advanced end:00\r";
                    }
                    else if (m_byP2PMode == 2)
                    {
                        // These are the SubItems positions written for each advanced row. The
                        // defaults 0 to 6 match the column order that the loader builds.
                        Byte bByte_Start = 0;
                        Byte bBTYE1 = 1;
                        Byte bByte1 = 2;
                        Byte bByte2 = 3;
                        Byte bByte3 = 4;
                        Byte bByte4 = 5;
                        Byte bByte5 = 6;
                        // For the two module types tested here, the list has two extra columns,
                        // range and bipolar-to-unipolar, at positions 3 and 4. IP and the later
                        // fields therefore move to 5 to 8, and those two columns are not saved.
                        if (adamType == Adam6000Type.Adam6017 || adamType == Adam6000Type.Adam6217)
                        {
                            bByte2 = 5;
                            bByte3 = 6;
                            bByte4 = 7;
                            bByte5 = 8;
                        }
                        strInfo += "@@ Basic setting\r";
                        strInfo += "@@ Basic end\r";
                        strInfo += "@@ Advanced setting\r";
                        for (int i = 0; i < listViewP2P_Adv.Items.Count; i++)
                        {
                            // Each record is "@CH#n" followed by tab-ended fields CS, PT, IP, MC,
                            // MM and DR. Because DR is also tab-ended, a record ends in "\t\r",
                            // which the loader uses to find the end of the DR value.
                            strInfo += "@";
                            strInfo += "CH#" + (listViewP2P_Adv.Items[i].SubItems[bByte_Start]).Text + "\t";
                            strInfo += "CS#" + (listViewP2P_Adv.Items[i].SubItems[bBTYE1]).Text + "\t";
                            strInfo += "PT#" + (listViewP2P_Adv.Items[i].SubItems[bByte1]).Text + "\t";
                            strInfo += "IP#" + (listViewP2P_Adv.Items[i].SubItems[bByte2]).Text + "\t";
                            strInfo += "MC#" + (listViewP2P_Adv.Items[i].SubItems[bByte3]).Text + "\t";
                            strInfo += "MM#" + (listViewP2P_Adv.Items[i].SubItems[bByte4]).Text + "\t";
                            strInfo += "DR#" + (listViewP2P_Adv.Items[i].SubItems[bByte5]).Text + "\t";
                            strInfo += "\r";
                        }
                        // The row count is written as exactly two hex digits, for example 12 rows
                        // give "0C", and the loader parses those two digits to learn how many
                        // "@CH#" records to read.
                        strInfo += "@@ Advanced end:" + listViewP2P_Adv.Items.Count.ToString("X02") + "\r";
                    }
                    else
                    {
                        // When peer-to-peer is disabled, the file keeps empty basic and advanced
                        // sections so the loader's tag searches still find their markers.
                        strInfo += "@@ Basic setting\r";
                        strInfo += "@@ Basic end\r";
                        strInfo += "@@ Advanced setting\r";
                        strInfo += "@@ Advanced end:00\r";
                    }
                    // Everything up to and including this terminator is covered by the checksum,
                    // and the loader looks for this text to split the body from the sum.
                    strInfo += "@@@@ End";

                    // The checksum is the plain sum of all ASCII byte values. For the terminator
                    // alone, 4×64 + 32 + 69 + 110 + 100 = 567, written as "00000237".
                    bWrite = Encoding.ASCII.GetBytes(strInfo);
                    iMask = 0;
                    for (int i = 0; i < bWrite.Length; i++)
                    {
                        iMask += bWrite[i];
                    }
                    // The sum is appended as eight uppercase hex digits with no line ending. The
                    // loader takes everything after "@@@@ End" and compares it to the same format.
                    strInfo += iMask.ToString("X08");
                    bWrite = Encoding.ASCII.GetBytes(strInfo);

                    // The body is written as raw ASCII bytes. BinaryWriter.Write(byte[]) adds no
                    // length prefix, so the file is the text exactly.
                    binWriter.Write(bWrite);
                    if (binWriter != null)
                    {
                        binWriter.Close();
                        binWriter = null;
                    }
                    if (cfgFile != null)
                    {
                        cfgFile.Close();
                        cfgFile = null;
                    }
                    MessageBox.Show("Save config file successfully!", "Information",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1);
                }
                catch
                {
                    // On any exception, the writer and stream are closed before the error message,
                    // so the file handle is not left open.
                    if (binWriter != null)
                    {
                        binWriter.Close();
                        binWriter = null;
                    }
                    if (cfgFile != null)
                    {
                        cfgFile.Close();
                        cfgFile = null;
                    }
                    MessageBox.Show("Fail to save config file", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Reads a .cfg file written by btnConfP2PSave_Click and fills the basic grid or the
        /// advanced list with it. The device is not changed.
        /// </summary>
        private void btnConfP2PLoad_Click(object sender, EventArgs e)
        {
            AdamInformation adam = (AdamInformation)this.adamList[m_iIndex];
            Adam6000Type adamType = m_adam6000Type;
            byte bData;
            string strData = string.Empty;
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Filter = "Config file (*.cfg)|*.cfg";
            fileDlg.RestoreDirectory = true;
            FileStream cfgFile = null;
            BinaryReader binReader = null;

            string fileName = "";
            string strInfo = "";
            byte[] bRead;
            int iSize = 0;
            bool isCheckOk = true;

            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                fileName = fileDlg.FileName;
                try
                {
                    if (cfgFile == null)
                        cfgFile = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    if (binReader == null)
                        binReader = new BinaryReader(cfgFile);

                    FileInfo cfgFileInfo = new FileInfo(fileName);
                    // The whole file is read at once, using its length from FileInfo as the byte
                    // count.
                    iSize = Convert.ToInt32(cfgFileInfo.Length);
                    bRead = new Byte[iSize];
                    bRead = binReader.ReadBytes(iSize);
                    strInfo = Encoding.ASCII.GetString(bRead);
                    if (this.IsDioModule())
                    {
                        // A file whose header is for the other kind of module is rejected before
                        // any field is read.
                        if (strInfo.IndexOf("@@ Peer to peer config (Digital)") == -1)
                        {
                            MessageBox.Show("The file is not digital config file!", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1);
                            isCheckOk = false;
                        }
                    }
                    else
                    {
                        if (strInfo.IndexOf("@@ Peer to peer config (Analog )") == -1)
                        {
                            MessageBox.Show("The file is not analog config file!", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1);
                            isCheckOk = false;
                        }
                    }
                    if (isCheckOk)
                    {
                        string strModId0 = adam.DeviceID[0].ToString("X02");
                        string strModId1 = adam.DeviceID[1].ToString("X02");
                        // The offset +10 skips the 10-character "ModuleID0:" and "ModuleID1:" tags
                        // to reach the two hex digits, which must match this device's ID bytes
                        // exactly.
                        if (strModId0 != strInfo.Substring(strInfo.IndexOf("ModuleID0:") + 10, 2) ||
                            strModId1 != strInfo.Substring(strInfo.IndexOf("ModuleID1:") + 10, 2))
                        {
                            MessageBox.Show("The module ID is illegal!", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1);
                            isCheckOk = false;
                        }
                        // The sum is computed again over the text up to and including "@@@@ End"
                        // (8 characters, hence +8), in the same way the saver computes it.
                        byte[] bByte = Encoding.ASCII.GetBytes(strInfo.Substring(0, strInfo.IndexOf("@@@@ End") + 8));
                        int iChk = 0;
                        for (int i = 0; i < bByte.Length; i++)
                        {
                            iChk += bByte[i];
                        }
                        // This check runs even when the module ID already failed, so a file
                        // failing both shows two messages. Any extra character after the eight hex
                        // digits, such as a trailing newline, makes the comparison fail.
                        if (iChk.ToString("X08") != strInfo.Substring(strInfo.IndexOf("@@@@ End") + 8))
                        {
                            MessageBox.Show("The checksum is illegal!", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1);
                            isCheckOk = false;
                        }
                    }
                    if (isCheckOk)
                    {
                        // The analog-only grid columns are hidden first and shown again below only
                        // for the two module types that have them.
                        dgViewP2P_Basic.Columns["ColumnBasicRange"].Visible = false;
                        dgViewP2P_Basic.Columns["ColumnBasicBipolarToUnipolar"].Visible = false;
                        // Reads the single mode digit after "Mode:". A file whose mode is neither
                        // "1" nor "2" is treated as disabled.
                        string strMode = strInfo.Substring(strInfo.IndexOf("Mode:") + 5, 1);
                        if (strMode == "1")//basic mode
                        {
                            rbtnBasicP2P.Checked = true;
                            rbtnAdvP2P.Checked = false;
                            rbtnDisableP2P.Checked = false;
                            gbxP2P_Basic.Visible = true;

                            //period time
                            string strTime = strInfo.Substring(strInfo.IndexOf("@ Period time:"), (strInfo.IndexOf("\r@ Change of state:"))
                                            - strInfo.IndexOf("@ Period time:"));
                            // Substring(14) skips the 14-character "@ Period time:" tag. A value
                            // outside the NumericUpDown range throws and ends in the outer catch.
                            numUDPeriodP2P_Basic.Value = Convert.ToInt32(strTime.Substring(14));
                            //change of state
                            if (strInfo.IndexOf("@ Change of state:True") != -1)
                            {
                                chbxStateP2P_Basic.Checked = true;
                            }
                            else
                            {
                                chbxStateP2P_Basic.Checked = false;
                            }
                            //deviation rate
                            string strDev = strInfo.Substring(strInfo.IndexOf("@ Deviation rate:")
                                            , (strInfo.IndexOf("\r@ Map to IP:")) - strInfo.IndexOf("@ Deviation rate:"));
                            // Substring(17) skips the "@ Deviation rate:" tag.
                            numUDDevRateP2P_Basic.Value = Convert.ToInt32(strDev.Substring(17));
                            //map to IP
                            string strIp = strInfo.Substring(strInfo.IndexOf("@ Map to IP:"), (strInfo.IndexOf("\r@ Map to mask:")
                                        - strInfo.IndexOf("@ Map to IP:")));
                            // Substring(12) skips the "@ Map to IP:" tag. The text is taken as is,
                            // without checking that it is an IP address.
                            txtIPToP2P_Basic.Text = strIp.Substring(12);
                            // The mask text after the 14-character tag is parsed as hex; for
                            // example, "00000005" gives 5, which enables channels 0 and 2.
                            int iMask = Convert.ToInt32(strInfo.Substring(strInfo.IndexOf("@ Map to mask:"), (strInfo.IndexOf("\r@@ Basic end")
                                        - strInfo.IndexOf("@ Map to mask:"))).Substring(14), 16);
                            // For these two types, range and bipolar flags are not stored in the
                            // file. They are read from the device, and bData holds one bit per
                            // channel.
                            if (adamType == Adam6000Type.Adam6017 || adamType == Adam6000Type.Adam6217)
                            {
                                dgViewP2P_Basic.Columns["ColumnBasicRange"].Visible = true;
                                dgViewP2P_Basic.Columns["ColumnBasicBipolarToUnipolar"].Visible = true;
                                if (!adamUDP.Configuration().GetP2PValueStatus(out bData))
                                {
                                    m_statusBarMain.Items[2].Text += "GetP2PValueStatus failed;";
                                }
                                // The status byte becomes an 8-character binary string. For
                                // example, bData = 5 gives "00000101", so channels 0 and 2 read
                                // '1'.
                                strData = Convert.ToString(bData, 2).PadLeft(8, '0');
                            }
                            // Mask
                            dgViewP2P_Basic.Enabled = true;
                            // The rows are rebuilt from scratch. Their number comes from the
                            // module type's channel count, not from the file, so mask bits above
                            // that count are ignored.
                            dgViewP2P_Basic.Rows.Clear();
                            int iChannelTotal = DigitalInput.GetChannelTotal(adamType);
                            for (int i = 0; i < iChannelTotal; i++)
                            {
                                DataGridViewRow dgRow = new DataGridViewRow();
                                DataGridViewCell dgCell = new DataGridViewTextBoxCell();
                                dgCell.Value = (i).ToString();
                                dgCell.Style.BackColor = Color.LightGray;
                                dgRow.Cells.Add(dgCell);
                                dgCell = new DataGridViewCheckBoxCell();
                                // Bit i of the saved mask sets the enable box of channel i.
                                if (((iMask >> i) & 0x01) > 0)
                                {
                                    dgCell.Value = true;
                                }
                                else
                                {
                                    dgCell.Value = false;
                                }
                                dgRow.Cells.Add(dgCell);
                                if (adamType == Adam6000Type.Adam6017 || adamType == Adam6000Type.Adam6217)
                                {
                                    dgCell = new DataGridViewTextBoxCell();
                                    ushort range;
                                    // The range is queried from the device for each channel. If
                                    // the query fails, the cell shows a placeholder text.
                                    if (adamUDP.AnalogInput().GetInputRange(i, out range))
                                    {
                                        dgCell.Value = AnalogInput.GetRangeName(range);
                                    }
                                    else
                                    {
                                        dgCell.Value = "unkown";
                                    }
                                    dgCell.Style.BackColor = Color.LightGray;
                                    dgRow.Cells.Add(dgCell);
                                    dgCell = new DataGridViewCheckBoxCell();
                                    dgRow.Cells.Add(dgCell);

                                    // Characters in strData are read from the right, so position
                                    // Length-i-1 holds bit i.
                                    if ((strData.Substring((strData.Length - i - 1), 1)) == "1")
                                    {
                                        dgCell.Value = true;
                                    }
                                    else
                                    {
                                        dgCell.Value = false;
                                    }
                                    // The bipolar-to-unipolar box can be edited only when the
                                    // range name contains "+/-". All other ranges show it
                                    // read-only and greyed.
                                    if (!AnalogInput.GetRangeName(range).Contains("+/-"))
                                    {
                                        dgCell.ReadOnly = true;
                                        dgCell.Style.BackColor = Color.LightGray;
                                    }
                                    else
                                    {
                                        dgCell.ReadOnly = false;
                                    }
                                }
                                dgViewP2P_Basic.Rows.Add(dgRow);
                            }
                            // After the rows are rebuilt, the grid's enabled state follows the
                            // mask checkbox, overriding the Enabled = true set before the loop.
                            if (chbxP2PBasicMask.Checked == true)
                            {
                                dgViewP2P_Basic.Enabled = true;
                            }
                            else
                            {
                                dgViewP2P_Basic.Enabled = false;
                            }
                        }
                        else if (strMode == "2")// advanced mode
                        {
                            rbtnBasicP2P.Checked = false;
                            rbtnAdvP2P.Checked = true;
                            rbtnDisableP2P.Checked = false;
                            gbxP2P_Basic.Visible = false;
                            // The two hex digits after the 16-character "@@ Advanced end:" tag
                            // give the number of "@CH#" records to read.
                            int iChann = Convert.ToInt32(strInfo.Substring(strInfo.IndexOf("@@ Advanced end:"), (strInfo.IndexOf("\r@@@@ End"))
                                        - strInfo.IndexOf("@@ Advanced end:")).Substring(16,2),16);
                            // m_usRange is sized to the file's record count, and each channel's
                            // device range is cached in it below.
                            if (adamType == Adam6000Type.Adam6017 || adamType == Adam6000Type.Adam6217)
                            {
                                m_usRange = new ushort[iChann];
                                if (!adamUDP.Configuration().GetP2PValueStatus(out bData))
                                {
                                    m_statusBarMain.Items[2].Text += "GetP2PValueStatus failed;";
                                }
                                strData = Convert.ToString(bData, 2).PadLeft(8, '0');
                            }
                            listViewP2P_Adv.Items.Clear();
                            for (int i = 0; i < iChann; i++)
                            {
                                string strLabel;
                                // Each record's text runs from its own "@CH#i" to the next one,
                                // and the last record runs up to the "@@ Advanced end:" tag.
                                // Records must therefore appear in channel order from 0.
                                if (i == (iChann - 1))
                                {
                                    strLabel = strInfo.Substring(strInfo.IndexOf("@CH#" + i.ToString()), (strInfo.IndexOf("@@ Advanced end:")) - strInfo.IndexOf("@CH#" + i.ToString()));
                                }
                                else
                                {
                                    strLabel = strInfo.Substring(strInfo.IndexOf("@CH#" + i.ToString()), (strInfo.IndexOf("@CH#" + (i + 1).ToString()) - strInfo.IndexOf("@CH#" + i.ToString())));
                                }
                                // SubItems are appended in column order: channel, change of state,
                                // period, the two analog-only columns when present, IP, module
                                // channel, module, deviation. The saver's index constants depend
                                // on this order.
                                listViewP2P_Adv.Items.Add(i.ToString());
                                if (strLabel.IndexOf("\tCS#Yes") != -1)
                                {
                                    listViewP2P_Adv.Items[i].SubItems.Add("Yes");
                                }
                                else
                                {
                                    listViewP2P_Adv.Items[i].SubItems.Add("No");
                                }
                                // The period is the text between "PT#" and "\tIP#", and
                                // Substring(3) removes the tag. The later fields are cut the same
                                // way.
                                string strPT = strLabel.Substring(strLabel.IndexOf("PT#"), ((strLabel.IndexOf("\tIP#")) - strLabel.IndexOf("PT#")));
                                listViewP2P_Adv.Items[i].SubItems.Add(strPT.Substring(3));

                                if (adamType == Adam6000Type.Adam6017 || adamType == Adam6000Type.Adam6217)
                                {
                                    ushort srange;
                                    if (adamUDP.AnalogInput().GetInputRange(i, out srange))
                                    {
                                        listViewP2P_Adv.Items[i].SubItems.Add(AnalogInput.GetRangeName(srange));
                                        m_usRange[i] = srange;
                                    }
                                    else
                                    {
                                        listViewP2P_Adv.Items[i].SubItems.Add("Unkown");
                                        // 65535 is stored in m_usRange when the device range
                                        // cannot be read.
                                        m_usRange[i] = 65535;
                                    }
                                    // A non-bipolar range gets an empty flag cell. A bipolar one
                                    // shows "True" or "False" from bit i of the status byte.
                                    if (!AnalogInput.GetRangeName(srange).Contains("+/-"))
                                    {
                                        listViewP2P_Adv.Items[i].SubItems.Add(string.Empty);
                                    }
                                    else
                                    {
                                        if ((strData.Substring((strData.Length - i - 1), 1)) == "1")
                                        {
                                            listViewP2P_Adv.Items[i].SubItems.Add("True");
                                        }
                                        else if ((strData.Substring((strData.Length - i - 1), 1)) == "0")
                                        {
                                            listViewP2P_Adv.Items[i].SubItems.Add("False");
                                        }
                                    }

                                }

                                string strIP = strLabel.Substring(strLabel.IndexOf("IP#"), ((strLabel.IndexOf("\tMC#")) - strLabel.IndexOf("IP#")));
                                listViewP2P_Adv.Items[i].SubItems.Add(strIP.Substring(3));
                                string strMC = strLabel.Substring(strLabel.IndexOf("MC#"), ((strLabel.IndexOf("\tMM#")) - strLabel.IndexOf("MC#")));
                                listViewP2P_Adv.Items[i].SubItems.Add(strMC.Substring(3));
                                string strMM = strLabel.Substring(strLabel.IndexOf("MM#"), ((strLabel.IndexOf("\tDR#")) - strLabel.IndexOf("MM#")));
                                listViewP2P_Adv.Items[i].SubItems.Add(strMM.Substring(3));
                                // The deviation field ends at the "\t\r" that closes every saved
                                // record.
                                string strDR = strLabel.Substring(strLabel.IndexOf("DR#"), ((strLabel.IndexOf("\t\r")) - strLabel.IndexOf("DR#")));
                                listViewP2P_Adv.Items[i].SubItems.Add(strDR.Substring(3));
                            }
                        }
                        else// disable
                        {
                            // In disabled mode only the radio buttons change. Both the grid and
                            // the list keep their current contents.
                            rbtnBasicP2P.Checked = false;
                            rbtnAdvP2P.Checked = false;
                            rbtnDisableP2P.Checked = true;
                            gbxP2P_Basic.Visible = true;
                        }
                        // Loading only fills the controls. The message tells the user that a
                        // separate apply step sends the settings to the device.
                        MessageBox.Show("Load config file successfully!\r If you would like to apply the configuration, please push the 'Apply list' button.\rOtherwise, you could reset to the current setting.", "Information",
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                        MessageBoxDefaultButton.Button1);
                    }
                    // The reader and stream are closed on the success path, including when a check
                    // failed.
                    if (binReader != null)
                    {
                        binReader.Close();
                        binReader = null;
                    }
                    if (cfgFile != null)
                    {
                        cfgFile.Close();
                        cfgFile = null;
                    }
                    // When a check failed, RefreshP2PInfo is called so the page again shows data
                    // other than the rejected file.
                    if (!isCheckOk)
                    {
                        RefreshP2PInfo();
                    }
                }
                catch
                {
                    if (binReader != null)
                    {
                        binReader.Close();
                        binReader = null;
                    }
                    if (cfgFile != null)
                    {
                        cfgFile.Close();
                        cfgFile = null;
                    }
                    // Any exception, such as a missing tag making Substring throw, is reported
                    // here, and RefreshP2PInfo runs as for a failed check.
                    MessageBox.Show("Fail to load config file", "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button1);
                    RefreshP2PInfo();
                }

            }

        }

        /// <summary>
        /// Returns true only for the listed pairs of device ID bytes. Any other first byte, or a
        /// second byte outside its branch's list, returns false and the module is treated as
        /// analog.
        /// </summary>
        bool IsDioModule()
        {
            AdamInformation adam = (AdamInformation)this.adamList[m_iIndex];
            if (adam.DeviceID[0] == 0x60)
            {
                if (adam.DeviceID[1] == 0x50 || adam.DeviceID[1] == 0x51 || adam.DeviceID[1] == 0x52 || adam.DeviceID[1] == 0x60 || adam.DeviceID[1] == 0x66)
                {
                    return true;
                }
            }
            else if (adam.DeviceID[0] == 0x61)
            {
                if (adam.DeviceID[1] == 0x50 || adam.DeviceID[1] == 0x51 || adam.DeviceID[1] == 0x56 || adam.DeviceID[1] == 0x60 || adam.DeviceID[1] == 0x66)
                {
                    return true;
                }
            }
            else if (adam.DeviceID[0] == 0x62)
            {
                if (adam.DeviceID[1] == 0x50 || adam.DeviceID[1] == 0x51 || adam.DeviceID[1] == 0x56 || adam.DeviceID[1] == 0x60 || adam.DeviceID[1] == 0x66)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies channel 0's peer-to-peer settings to every other channel in the active mode. Row
        /// 0 itself is never changed, and with one row or none the loop does nothing.
        /// </summary>
        private void btnP2PAdvFollowCh0_Click(object sender, EventArgs e)
        {
            if (m_byP2PMode == 1)
            {
                if (dgViewP2P_Basic.Rows.Count > 0)
                {
                    for (int i = 1; i < dgViewP2P_Basic.Rows.Count; i++)
                    {
                        // In basic mode, only the enable checkbox is copied. A null cell value
                        // would throw on the bool cast.
                        dgViewP2P_Basic.Rows[i].Cells["ColumnBasicEnable"].Value = (bool)dgViewP2P_Basic.Rows[0].Cells["ColumnBasicEnable"].Value;
                    }
                }
            }
            else if (m_byP2PMode == 2)
            {
                if (listViewP2P_Adv.Items.Count > 0)
                {
                    for (int i = 1; i < listViewP2P_Adv.Items.Count; i++)
                    {
                        // In advanced mode, SubItems 1 and 2 are change of state and period, so
                        // only those two fields are copied. Target IP, module and channel stay per
                        // row.
                        listViewP2P_Adv.Items[i].SubItems[1].Text = listViewP2P_Adv.Items[0].SubItems[1].Text;
                        listViewP2P_Adv.Items[i].SubItems[2].Text = listViewP2P_Adv.Items[0].SubItems[2].Text;
                    }
                }
            }
        }

        private void btnP2P_CopyTo_Click(object sender, EventArgs e)
        {
            try
            {
                // Both controls are passed by ref to the copy dialog, which can change the list's
                // rows directly. Any exception while building or showing the dialog shows a
                // generic error.
                FormP2PAdvCopyTo dlg = new FormP2PAdvCopyTo(ref listViewP2P_Adv, ref cbxChFromP2P_Adv);
                dlg.ShowDialog();
            }
            catch
            {
                MessageBox.Show("Failed to load information.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
        }

        #region Security

        /// <summary>
        /// Reloads the access-control page from the device: it sets which controls are visible,
        /// checks that the module and firmware are supported, reads the mode from entry 0, then
        /// reads all eight IP/MAC entries.
        /// </summary>
        private void RefreshSecurity()
        {
            // Nothing on the page is touched when CheckAccessControl returns false.
            if (!CheckAccessControl())
            {
                return;
            }

            AdamInformation adam = ((AdamInformation)this.adamList[m_iIndex]);
            // The status text is cleared so it shows only the failures from this refresh.
            m_statusBarMain.Items[2].Text = string.Empty;

            // reset control
            if (adam.HardwareType[1] == 2 || ((adam.DeviceID[0] == 0x60 && adam.DeviceID[1] == 0x24 && !UtClass.IsM4AdamHwardware(m_iHardwareType)) ||
                (adam.DeviceID[0] == 0x60 && adam.DeviceID[1] == 0x22)))
            {
                // For hardware type byte 2, and for the two listed ID pairs (the first only when
                // IsM4AdamHwardware is false), the MAC option and the reset and apply-mode buttons
                // are hidden.
                rbtnSecMAC.Visible = false;
                btnSecReset.Visible = false;
                btnSecApplyMode.Visible = false;
            }
            else
            {
                rbtnSecMAC.Visible = true;
                btnSecReset.Visible = true;
                btnSecApplyMode.Visible = true;
            }

            // reset table
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // All 8 rows × 6 boxes are cleared before any check, so an unsupported module
                    // leaves an empty table rather than stale entries.
                    m_txtSec[i][j].Text = "";
                }
            }            

            // check module
            if ((adam.DeviceID[0] != 0x60 && adam.DeviceID[0] != 0x61 && adam.DeviceID[0] != 0x62 && adam.DeviceID[0] != 0x25))
            {
                // A first ID byte outside the four listed values disables both group boxes and
                // stops the refresh.
                m_statusBarMain.Items[2].Text = "Not support.";
                gbxSecMode.Enabled = false;
                gbxSecIPMac.Enabled = false;
                return;
            }

            // check module
            if ((adam.DeviceID[1] != 0x50 && adam.DeviceID[1] != 0x51 && adam.DeviceID[1] != 0x52 && adam.DeviceID[1] != 0x60 && adam.DeviceID[1] != 0x66 && adam.DeviceID[1] != 0x15 && adam.DeviceID[1] != 0x17 && adam.DeviceID[1] != 0x18 && adam.DeviceID[1] != 0x24 && adam.DeviceID[1] != 0x22 && adam.DeviceID[1] != 0x56 && adam.DeviceID[1] != 0x65 && adam.DeviceID[1] != 0xF1 && adam.DeviceID[1] != 0x68))
            {
                // A second ID byte outside the listed set is rejected in the same way.
                m_statusBarMain.Items[2].Text = "Not support.";
                gbxSecMode.Enabled = false;
                gbxSecIPMac.Enabled = false;
                return;
            }

            // check fw filter
            if(adam.DeviceID[0] == 0x60 && Advantech.AdamForm.UtClass.ChkFwSup(ref adamUDP, 3.01f) != 1)
            {
                // Only modules with first ID byte 0x60 get the firmware check. Any ChkFwSup result
                // other than 1 disables the page.
                m_statusBarMain.Items[2].Text = "Above Ver 3.01 support.";
                gbxSecMode.Enabled = false;
                gbxSecIPMac.Enabled = false;
                return;
            }

            gbxSecMode.Enabled = true;
            gbxSecIPMac.Enabled = true;

            // get access control info
            bool bActive = false;
            int iMode = -1;
            byte[] bIpMac = null;

            // Entry 0 is read first only to learn the mode, which decides the separators and input
            // lengths for all eight rows.
            if (adamUDP.Configuration().GetAccessControl_Config(0, out bActive, out iMode, out bIpMac))
            {
                if (iMode == 0)
                {
                    panelSecurityMac.Visible = false;
                    rbtnSecIP.Checked = true;

                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            // Each row has five separator labels between its six boxes. IP mode
                            // shows dots aligned to the bottom.
                            m_labSec[i][j].Text = ".";
                            m_labSec[i][j].TextAlign = ContentAlignment.BottomCenter;
                        }
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            // In IP mode each box holds a decimal octet, so three characters are
                            // enough for values up to 255.
                            m_txtSec[i][j].MaxLength = 3;
                        }
                    }
                }
                else
                {
                    panelSecurityMac.Visible = true;
                    rbtnSecMAC.Checked = true;

                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            m_labSec[i][j].Text = "-";
                            m_labSec[i][j].TextAlign = ContentAlignment.MiddleCenter;
                        }
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            // In MAC mode each box holds one byte as two hex digits.
                            m_txtSec[i][j].MaxLength = 2;
                        }
                    }
                }
            }
            else
            {
                // If the mode read fails, the separators and lengths keep their previous settings,
                // but the entries are still read below.
                m_statusBarMain.Items[2].Text += "GetAccessControl_Config(Mode) failed;";
            }

            for (int i = 0; i < 8; i++)
            {
                // Each entry is read separately. A failure adds its index to the status text and
                // moves on, so several failures can be listed together.
                if (adamUDP.Configuration().GetAccessControl_Config(i, out bActive, out iMode, out bIpMac))
                {
                    m_chbxSec[i].Checked = bActive;
                    // The number of boxes filled follows the returned array's length. Boxes past
                    // it stay empty from the clearing above.
                    for (int j = 0; j < bIpMac.Length; j++)
                    {
                        if (iMode == 0)
                        {
                            // The format uses the mode returned by this entry's own call: decimal
                            // for IP, two uppercase hex digits for MAC.
                            m_txtSec[i][j].Text = bIpMac[j].ToString();
                        }
                        else
                        {
                            m_txtSec[i][j].Text = bIpMac[j].ToString("X02");
                        }
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GetAccessControl_Config(Index:" + i.ToString() + ") failed;";
                }
            }
        }

        /// <summary>
        /// Discards any unapplied edits by reading the whole page from the device again.
        /// </summary>
        private void btnSecReset_Click(object sender, EventArgs e)
        {
            RefreshSecurity();
        }

        private void btnSecApplyMode_Click(object sender, EventArgs e)
        {
            // Once a password check passes, m_SecPwdPass stays true, so later clicks do not ask
            // again.
            if (!m_SecPwdPass)
            {
                m_SecPwdPass = VerifyPasswordRegardingToSecurityMode();
            }
            if (m_SecPwdPass)
            {
                bool bActive = false;
                int iMode = -1;
                byte[] bIpMac = null;

                if (rbtnSecIP.Checked)
                {
                    iMode = 0;
                }
                else
                {
                    iMode = 1;
                }
                // Only the mode is sent: index 0xff rather than an entry 0 to 7, an inactive flag
                // and no address data. On success the page is reloaded so the separators and box
                // lengths match the new mode.
                if (adamUDP.Configuration().SetAccessControl_Config(0xff, bActive, iMode, bIpMac))
                {
                    MessageBox.Show("Apply setting successfully.", "Information",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                            MessageBoxDefaultButton.Button1);
                    RefreshSecurity();
                }
                else
                {
                    MessageBox.Show("Failed to apply setting.", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);
                }
            }
        }
        #endregion Security        
    }
}
