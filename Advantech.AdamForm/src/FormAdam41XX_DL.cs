using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Advantech.Adam;
using Advantech.Common;

using System.Text;

using System.Threading;

namespace Advantech.AdamForm
{
    public class FormAdam41XX_DL : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtModule;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOpenfile;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnSwitchMode;
        private System.Windows.Forms.TextBox txtFirmware;
        private System.Windows.Forms.TextBox txtVersion;
        private StatusStrip m_statusBarMain;
        private TreeView m_ComTree;
        private string m_szModule;
        private bool m_Chip51;
        private string m_strFile;
        private byte[] m_byFile;
        private int m_iMaxLen;
        private int m_iAddr;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbxBaud;
        private System.Windows.Forms.Button btnBaudRefresh;
        private System.Windows.Forms.Button btnBaudUpdate;
        private AdamCom adamCom;

        public FormAdam41XX_DL(ref StatusStrip statusBarMain, ref TreeView tree, ref AdamCom adamCom, int i_iAddr)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.adamCom = adamCom;
            this.m_ComTree = tree;
            this.m_statusBarMain = statusBarMain;
            this.m_iAddr = i_iAddr;
            // Index 2 is 9600 bps, shown until RefreshConfiguration reads the real rate.
            this.cbxBaud.SelectedIndex = 2;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam41XX_DL));
            this.lblTitle = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtModule = new System.Windows.Forms.TextBox();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.txtFirmware = new System.Windows.Forms.TextBox();
            this.btnOpenfile = new System.Windows.Forms.Button();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnSwitchMode = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxBaud = new System.Windows.Forms.ComboBox();
            this.btnBaudRefresh = new System.Windows.Forms.Button();
            this.btnBaudUpdate = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(184, 24);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "ADAM-41XX Download";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 24);
            this.label3.TabIndex = 16;
            this.label3.Text = "Firmware version:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 24);
            this.label2.TabIndex = 17;
            this.label2.Text = "Module:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 24);
            this.label1.TabIndex = 18;
            this.label1.Text = "Download file:";
            // 
            // txtModule
            // 
            this.txtModule.Location = new System.Drawing.Point(120, 48);
            this.txtModule.Name = "txtModule";
            this.txtModule.ReadOnly = true;
            this.txtModule.Size = new System.Drawing.Size(192, 20);
            this.txtModule.TabIndex = 20;
            // 
            // txtVersion
            // 
            this.txtVersion.Location = new System.Drawing.Point(120, 80);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Size = new System.Drawing.Size(192, 20);
            this.txtVersion.TabIndex = 20;
            // 
            // txtFirmware
            // 
            this.txtFirmware.Location = new System.Drawing.Point(112, 16);
            this.txtFirmware.Name = "txtFirmware";
            this.txtFirmware.ReadOnly = true;
            this.txtFirmware.Size = new System.Drawing.Size(192, 20);
            this.txtFirmware.TabIndex = 20;
            // 
            // btnOpenfile
            // 
            this.btnOpenfile.BackColor = System.Drawing.SystemColors.Control;
            this.btnOpenfile.Location = new System.Drawing.Point(336, 16);
            this.btnOpenfile.Name = "btnOpenfile";
            this.btnOpenfile.Size = new System.Drawing.Size(96, 32);
            this.btnOpenfile.TabIndex = 21;
            this.btnOpenfile.Text = "Open file";
            this.btnOpenfile.UseVisualStyleBackColor = false;
            this.btnOpenfile.Click += new System.EventHandler(this.btnOpenfile_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.BackColor = System.Drawing.SystemColors.Control;
            this.btnDownload.Enabled = false;
            this.btnDownload.Location = new System.Drawing.Point(336, 56);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(96, 32);
            this.btnDownload.TabIndex = 21;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnSwitchMode
            // 
            this.btnSwitchMode.Location = new System.Drawing.Point(331, 16);
            this.btnSwitchMode.Name = "btnSwitchMode";
            this.btnSwitchMode.Size = new System.Drawing.Size(109, 32);
            this.btnSwitchMode.TabIndex = 22;
            this.btnSwitchMode.Text = "Switch to Normal";
            this.btnSwitchMode.Click += new System.EventHandler(this.btnSwitchMode_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.Controls.Add(this.btnDownload);
            this.panel1.Controls.Add(this.txtFirmware);
            this.panel1.Controls.Add(this.btnOpenfile);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(8, 184);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(440, 96);
            this.panel1.TabIndex = 23;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 112);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 24);
            this.label4.TabIndex = 16;
            this.label4.Text = "Baudrate:";
            // 
            // cbxBaud
            // 
            this.cbxBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBaud.Enabled = false;
            this.cbxBaud.Items.AddRange(new object[] {
            "2400 bps",
            "4800 bps",
            "9600 bps",
            "19200 bps",
            "38400 bps",
            "57600 bps",
            "115200 bps"});
            this.cbxBaud.Location = new System.Drawing.Point(120, 112);
            this.cbxBaud.Name = "cbxBaud";
            this.cbxBaud.Size = new System.Drawing.Size(192, 22);
            this.cbxBaud.TabIndex = 24;
            // 
            // btnBaudRefresh
            // 
            this.btnBaudRefresh.Enabled = false;
            this.btnBaudRefresh.Location = new System.Drawing.Point(331, 112);
            this.btnBaudRefresh.Name = "btnBaudRefresh";
            this.btnBaudRefresh.Size = new System.Drawing.Size(109, 32);
            this.btnBaudRefresh.TabIndex = 22;
            this.btnBaudRefresh.Text = "Refresh";
            this.btnBaudRefresh.Visible = false;
            this.btnBaudRefresh.Click += new System.EventHandler(this.btnBaudRefresh_Click);
            // 
            // btnBaudUpdate
            // 
            this.btnBaudUpdate.Enabled = false;
            this.btnBaudUpdate.Location = new System.Drawing.Point(331, 144);
            this.btnBaudUpdate.Name = "btnBaudUpdate";
            this.btnBaudUpdate.Size = new System.Drawing.Size(109, 32);
            this.btnBaudUpdate.TabIndex = 22;
            this.btnBaudUpdate.Text = "Update";
            this.btnBaudUpdate.Visible = false;
            this.btnBaudUpdate.Click += new System.EventHandler(this.btnBaudUpdate_Click);
            // 
            // FormAdam41XX_DL
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(553, 380);
            this.Controls.Add(this.cbxBaud);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnSwitchMode);
            this.Controls.Add(this.txtModule);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnBaudRefresh);
            this.Controls.Add(this.btnBaudUpdate);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam41XX_DL";
            this.Text = "FormAdam41XX_DL";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormAdam41XX_DL_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void FormAdam41XX_DL_Load(object sender, System.EventArgs e)
        {
            RefreshConfiguration();
        }
        private void RefreshConfiguration()
        {
            //Get Module Name
            m_szModule = "";
            if (this.GetModuleName(out m_szModule))
            {
                // Leading zeros are removed so that, for example, "0518" compares equal to "518"
                // in the checks below.
                m_szModule = m_szModule.TrimStart(new char[] { '0' });
                txtModule.Text = "ADAM-" + m_szModule;
                lblTitle.Text = "ADAM-" + m_szModule + " Firmware Download";
            }
            else
            {
                // Failures are appended to the third status bar item, so several messages can
                // collect there across refreshes.
                m_statusBarMain.Items[2].Text += "GetModuleName() failed;";
            }
            m_statusBarMain.Items[0].Text = txtModule.Text;

            // m_Chip51 is passed on to the download dialog and is set only for these three module
            // names.
            if (m_szModule == "4117" || m_szModule == "4118" || m_szModule == "518")
            {
                m_Chip51 = true;
            }
            else
            {
                m_Chip51 = false;
            }
            // The Tag holds the firmware type used by the open and download handlers. It stays 0
            // when the version read fails or when the version is shorter than 5 characters or does
            // not start with "A". Type 2 makes the open dialog filter for .bin files; every other
            // type filters for .hex files.
            btnDownload.Tag = 0;
            //Get Firmware Version
            string szFirmwareVersion;
            if (adamCom.Configuration(m_iAddr).GetFirmwareVer(out szFirmwareVersion))
            {
                szFirmwareVersion = szFirmwareVersion.TrimStart();
                txtVersion.Text = szFirmwareVersion;
                if (m_szModule == "518")
                {
                    btnDownload.Tag = 2;
                }
                else if (txtVersion.Text.Length >= 5)
                {
                    if (txtVersion.Text.Substring(0, 1) == "A")
                    {
                        // Only the second character of the version is compared, as a string. Any
                        // value from "4" upward takes this branch, and values from "2" up to
                        // below "4" take the next one.
                        if (txtVersion.Text.Substring(1, 1).CompareTo("4") >= 0)
                        {
                            btnDownload.Tag = 4;
                        }
                        else if (txtVersion.Text.Substring(1, 1).CompareTo("2") >= 0)
                        {
                            btnDownload.Tag = 2;
                        }
                        else
                        {
                            btnDownload.Tag = 1;
                        }
                    }
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }

            int idxBaudrate = 0;
            if (ReadConfig(ref idxBaudrate))
            {
                this.cbxBaud.SelectedIndex = idxBaudrate;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "ReadConfig_Baudrate() failed;";
            }
        }
        private bool GetModuleName(out string szModule)
        {
            string strCmd = "";
            string strReply = "";
            szModule = "";

            strCmd = "$" + m_iAddr.ToString("X02") + "2\r";
            if (adamCom.AdamTransaction(strCmd, out strReply))
            {
                if (strReply.IndexOf("!") != -1)
                {
                    // The four characters after the first one in the reply are taken as the module
                    // name. A reply that contains "!" but is shorter than 5 characters makes
                    // Substring throw.
                    szModule = strReply.Substring(1, 4);
                    return true;
                }
                else
                    return false;
            }
            return false;
        }

        private void btnSwitchMode_Click(object sender, System.EventArgs e)
        {
            string szMessage = "This action will switch the module to the normal mode.\nAre you sure to continue?";
            string szTitle = "Confirm";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            if (MessageBox.Show(this, szMessage, szTitle, buttons, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (SwitchNormalDownloadMode())
                {
                    MessageBox.Show("Please search again!", "Information");
                    // After switching modes the module must be searched for again, so this page
                    // closes.
                    this.Close();
                }
                else
                {
                    MessageBox.Show("Failed to send request! Please download again!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }
        private bool SwitchNormalDownloadMode()
        {
            string strCmd = "";
            string strReply = "";

            strCmd = "#" + m_iAddr.ToString("X02") + "OS\r";
            // The short pause before the mode-switch command is sent.
            System.Threading.Thread.Sleep(100);
            if (adamCom.AdamTransaction(strCmd, out strReply))
            {
                // Either a ">" or a "!" reply counts as accepted.
                if (strReply.IndexOf(">") != -1 || strReply.IndexOf("!") != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        private void btnOpenfile_Click(object sender, System.EventArgs e)
        {
            // The Tag is boxed as int by RefreshConfiguration, which runs on Load before this
            // button can be clicked.
            int iFWType = (int)btnDownload.Tag;
            OpenFileDialog dlg = new OpenFileDialog();
            if (iFWType == 2)
            {
                dlg.Filter = "bin files (*.bin)|*.bin|All files (*.*)|*.*";
            }
            else
            {
                dlg.Filter = "hex files (*.hex)|*.hex|All files (*.*)|*.*";
            }
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.txtFirmware.Text = dlg.FileName;
                btnDownload.Enabled = true;
            }
        }
        private void btnDownload_Click(object sender, System.EventArgs e)
        {
            string strCmd, strReply;
            string strFile = "";
            int fileLen = 0;
            int iFWType = (int)btnDownload.Tag;

            if (txtFirmware.Text.Length == 0)
            {
                MessageBox.Show("Please select the firmware file first!", "Warning");
                return;
            }
            if (!File.Exists(txtFirmware.Text))
            {
                MessageBox.Show("The firmware file does not exist!", "Warning");
                return;
            }
            if (!ReadFileContent(ref strFile, ref fileLen))
            {
                MessageBox.Show("Fail to open file!!", "Warning");
                return;
            }
            // Packet count for the file at 64 bytes per packet, rounded up, plus one; e.g. a
            // 1000-byte file gives (1000+63)/64+1 = 16+1 = 17. Files whose count exceeds 65536 are
            // refused below.
            m_iMaxLen = (m_byFile.Length + 63) / 64 + 1;
            if (m_iMaxLen > 65536)
            {
                MessageBox.Show("The firmware size is too big!", "Warning");
                return;
            }
            if(m_szModule == "518")
            {
                int iMinLen = 64;
                if (fileLen < iMinLen)
                {
                    MessageBox.Show("The firmware size is too small!", "Warning");
                    return;
                }
                // The trailer is the last 64 bytes read as ASCII: its first 10 characters are
                // taken apart from the rest, and the remaining 54 must contain the module name. A
                // file shorter than 64 bytes is rejected above, since Substring would throw on it.
                string last64Bytes = strFile.Substring(fileLen - iMinLen);
                string strValidation = last64Bytes.Substring(0, 10);
                string strFwType = last64Bytes.Substring(10);
                if (!strFwType.Contains("ADAM-518"))
                {
                    MessageBox.Show("Firmware file content error", "Warning");
                    return;
                }
            }
            // The current port timeouts are saved so they can be restored after the download
            // dialog closes, whether or not the init command was answered.
            int RT, ST, br, rc, cc;
            adamCom.GetComPortTimeout(out RT, out ST, out br, out rc, out cc);
            // Longer timeouts are set while the "D" command is sent and the download dialog runs.
            adamCom.SetComPortTimeout(2000, 2000, 0, 2000, 0);
            strCmd = "$" + m_iAddr.ToString("X02") + "D\r";
            if (adamCom.AdamTransaction(strCmd, out strReply))
            {
                FormDownload_41XX frmDl = new FormDownload_41XX(ref adamCom, (byte)m_iAddr, lblTitle.Text, m_strFile, m_iMaxLen, m_Chip51, iFWType, m_byFile);
                frmDl.ShowDialog();
                frmDl.Dispose();
            }
            else
            {
                MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            adamCom.SetComPortTimeout(RT, ST, br, rc, cc);
        }
        /// <summary>
        /// Speed up communication speed from 9600bps to a higher one
        /// </summary>
        private bool SpeedUp()
        {
            if (WriteConfig(Baudrate.BAUD_38400))
            {
                adamCom.SetComPortState(Baudrate.BAUD_38400, Databits.BITS_8, Parity.PAR_NONE, Stopbits.SBIT_1);
                adamCom.SetComPortTimeout(200, 200, 0, 200, 0);
                string strCmd, strReply;
                int i = 0;
                // The module is polled up to 101 times at the new rate, with 200 ms timeouts,
                // until it reports 38400.
                do
                {
                    i++;
                    strCmd = "$" + m_iAddr.ToString("X02") + "2\r";
                    if (adamCom.AdamTransaction(strCmd, out strReply))
                    {
                        // Characters 5 and 6 of the configuration reply hold the baud code, and
                        // "08" is the code written for 38400 by WriteConfig. A reply shorter than
                        // 7 characters makes Substring throw.
                        if (strReply.Substring(5, 2) == "08") //38400
                            return true;
                    }
                } while (i <= 100);

                return false;
            }
            return false;
        }

        private bool WriteConfig(Baudrate baud)
        {
            string strCmd = "";
            string strReply = "";
            string szCheckSum = "00";
            string szBaudrate = "0A";
            szCheckSum = "00";

            if (baud == Baudrate.BAUD_2400)
            {
                szBaudrate = "04";
            }
            else if (baud == Baudrate.BAUD_4800)
            {
                szBaudrate = "05";
            }
            else if (baud == Baudrate.BAUD_9600)
            {
                szBaudrate = "06";
            }
            else if (baud == Baudrate.BAUD_19200)
            {
                szBaudrate = "07";
            }
            else if (baud == Baudrate.BAUD_38400)
            {
                szBaudrate = "08";
            }
            else if (baud == Baudrate.BAUD_57600)
            {
                szBaudrate = "09";
            }
            else
            {
                // Any rate without a code here, 115200 included, is written as 9600 ("06").
                szBaudrate = "06";  //set 9600 as default
            }

            // Command layout: "%", the address in two hex digits, "0000", the baud code, then a
            // fixed "00".
            strCmd = "%" + m_iAddr.ToString("X02") + "0000" + szBaudrate + szCheckSum + "\r";
            if (adamCom.AdamTransaction(strCmd, out strReply))
            {
                // The reply carries the address in two hex digits, as the command does.
                if (strReply.IndexOf("!" + m_iAddr.ToString("X02")) != -1)
                    return true;
                else
                    return false;
            }
            return false;
        }

        private bool ReadConfig(ref int idxBaudrate)
        {
            //Get Module Configuration
            string strCmd = "";
            string strReply = "";
            string szCheckSum = "0A";
            strCmd = "$" + m_iAddr.ToString("X02") + "2\r";
            if (adamCom.AdamTransaction(strCmd, out strReply))
            {
                // The length check keeps Substring(5, 2) below within range.
                if (strReply.IndexOf("!") != -1 && strReply.Length > 7)
                {
                    szCheckSum = strReply.Substring(5, 2);
                    if (szCheckSum == "04")
                        idxBaudrate = 0;
                    else if (szCheckSum == "05")
                        idxBaudrate = 1;
                    else if (szCheckSum == "06")
                        idxBaudrate = 2;
                    else if (szCheckSum == "07")
                        idxBaudrate = 3;
                    else if (szCheckSum == "08")
                        idxBaudrate = 4;
                    else if (szCheckSum == "09")
                        idxBaudrate = 5;
                    else if (szCheckSum == "0A")
                        idxBaudrate = 6;
                    else
                        idxBaudrate = 3;  //set 19200 as default
                    return true;
                }
                else
                    return false;
            }
            return false;
        }
        private bool ReadFileContent(ref string strFile, ref int fileLen)
        {
            try
            {
                FileStream FileStreamIn = new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReaderIn = new BinaryReader(FileStreamIn);
                FileInfo myFileInfo = new FileInfo(txtFirmware.Text);
                fileLen = Convert.ToInt32(myFileInfo.Length);
                if (m_byFile != null)
                {
                    m_byFile = null;
                }
                // The file length is converted to int, so files of 2 GB or more throw, and the
                // catch below turns that into a false return.
                m_byFile = new byte[Convert.ToInt32(myFileInfo.Length)];

                m_byFile = binaryReaderIn.ReadBytes(fileLen);
                strFile = Encoding.ASCII.GetString(m_byFile);
                m_strFile = strFile;
                // The reader and stream are closed only on success. If an exception is thrown they
                // are left open until collected.
                if (binaryReaderIn != null) { binaryReaderIn.Close(); }
                if (FileStreamIn != null) { FileStreamIn.Close(); }
                return true;
            }
            catch (Exception exp)
            {
                exp.ToString();
                return false;
            }
        }

        private void btnBaudRefresh_Click(object sender, EventArgs e)
        {
            int idxBaudrate = 0;
            if (!ReadConfig(ref idxBaudrate))
            {
                MessageBox.Show("ReadConfig_Baudrate() failed;", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            this.cbxBaud.SelectedIndex = idxBaudrate;
        }

        private void btnBaudUpdate_Click(object sender, EventArgs e)
        {
            Baudrate br = Baudrate.BAUD_9600;
            if (this.cbxBaud.SelectedIndex == 0)
            {
                br = Baudrate.BAUD_2400;
            }
            else if (this.cbxBaud.SelectedIndex == 1)
            {
                br = Baudrate.BAUD_4800;
            }
            else if (this.cbxBaud.SelectedIndex == 2)
            {
                br = Baudrate.BAUD_9600;
            }
            else if (this.cbxBaud.SelectedIndex == 3)
            {
                br = Baudrate.BAUD_19200;
            }
            else if (this.cbxBaud.SelectedIndex == 4)
            {
                br = Baudrate.BAUD_38400;
            }
            else if (this.cbxBaud.SelectedIndex == 5)
            {
                br = Baudrate.BAUD_57600;
            }
            else
            {
                // Index 6 (115200) and no selection both fall back to 9600, matching what
                // WriteConfig would send for them.
                br = Baudrate.BAUD_9600;
            }

            if (!WriteConfig(br))
            {
                MessageBox.Show("WriteConfig_Baudrate() failed;", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            // After the module accepts the new rate, the local port is changed to the same
            // settings. Otherwise the next transaction would run at the old rate and go
            // unanswered.
            adamCom.SetComPortState(br, Databits.BITS_8, Parity.PAR_NONE, Stopbits.SBIT_1);
            adamCom.SetComPortTimeout(1000, 1000, 0, 1000, 0);
            // Gives the module and the port time to settle at the new rate.
            Thread.Sleep(500);
            MessageBox.Show("Update baudrate done!", "Information");
        }
    }
}
