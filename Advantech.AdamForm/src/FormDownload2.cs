using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Transfers a file or a block of bytes between this computer and a module over the ROM
    /// monitor protocol (momcom2), after the module was put into transfer mode with a UDP
    /// command. Upload sends HELLO, DOWNLOAD_INIT, the data in 1 KB DOWNLOAD_UPDATE packets and
    /// DOWNLOAD_FINAL; download receives the same sequence from the module. m_Result is 0 while
    /// nothing finished, 1 after success, and negative after a failure (-1 send, -2 receive,
    /// -4 connect, -3 any other protocol error).
    /// </summary>
    public class FormDownload2 : Form
    {
        /// <summary>
        /// TCP port of the module's ROM monitor service.
        /// </summary>
        public const int RomMonPort = 5050;
        private const int ChunkSize = 1024;

        public delegate void SetProgressBarMaximumCallback(int iMax);
        public delegate void progressBarCallback(int iVal);
        public delegate void labPercentCallback(int iVal);

        public SetProgressBarMaximumCallback SetExternalProgressBarMaximumUpdate;
        public progressBarCallback UpdateExternalProgressBar;
        public labPercentCallback UpdateExternalLabPercent;

        public int m_Result;

        private readonly string m_szIP;
        private readonly bool m_bUpload;
        private readonly string m_szFilePath;
        private readonly byte[] m_byData;
        private readonly int m_iStartIndex;
        private bool m_bFwIgnoreCheck;

        private byte[] m_byReceived;
        private AdamSocket m_adamSocket;
        private readonly ProgressBar progressBar;
        private readonly Label lblStatus;

        public bool Succeed { get { return m_Result > 0; } }

        /// <summary>Download from the module into memory (GetXmlModbusAddrTable).</summary>
        public FormDownload2(string i_szIP, bool i_bUpload) : this(null, null, i_szIP, i_bUpload, 0)
        {
        }

        public FormDownload2(string i_szFilePath, string i_szIP, bool i_bUpload, int i_iStartIndex)
            : this(i_szFilePath, null, i_szIP, i_bUpload, i_iStartIndex)
        {
        }

        public FormDownload2(string i_szIP, bool i_bUpload, string i_szFilePath, int i_iStartIndex)
            : this(i_szFilePath, null, i_szIP, i_bUpload, i_iStartIndex)
        {
        }

        public FormDownload2(byte[] i_byData, string i_szIP, bool i_bUpload) : this(null, i_byData, i_szIP, i_bUpload, 0)
        {
        }

        private FormDownload2(string filePath, byte[] data, string ip, bool upload, int startIndex)
        {
            m_szFilePath = filePath;
            m_byData = data;
            m_szIP = ip;
            m_bUpload = upload;
            m_iStartIndex = startIndex;

            Text = upload ? "Upload" : "Download";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 80);
            lblStatus = new Label { Text = "Connecting " + ip + "...", Location = new Point(12, 12), Size = new Size(316, 20) };
            progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(316, 22) };
            Controls.Add(lblStatus);
            Controls.Add(progressBar);
            Shown += FormDownload2_Shown;
        }

        /// <summary>
        /// Skips the check that the file suits the module; the module then decides alone.
        /// </summary>
        public void SetFwIgnoreCheck(bool ignore)
        {
            m_bFwIgnoreCheck = ignore;
        }

        private void FormDownload2_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();
            bool result = false;
            if (m_bUpload)
            {
                UpgradeInfoToDevice(ref result, m_byData != null ? TransferMode.ByteArray : TransferMode.FileStream);
            }
            else
            {
                result = Receive();
                if (result && !string.IsNullOrEmpty(m_szFilePath))
                {
                    File.WriteAllBytes(m_szFilePath, m_byReceived);
                }
            }
            MessageBox.Show(result ? "Transfer done!" : "Transfer failed! " + ErrorText(m_Result), result ? "Information" : "Error",
                MessageBoxButtons.OK, result ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            Close();
        }

        private static string ErrorText(int result)
        {
            switch (result)
            {
                case -1: return "Send data failed!";
                case -2: return "Receive data failed!";
                case -4: return "Connect module failed!";
                default: return "Upload data failed!";
            }
        }

        /// <summary>
        /// Sends the file (FileStream) or the byte block (ByteArray) to the module.
        /// </summary>
        public void UpgradeInfoToDevice(ref bool o_bResult, TransferMode mode)
        {
            o_bResult = false;
            m_Result = 0;
            byte[] data = mode == TransferMode.ByteArray ? m_byData : File.ReadAllBytes(m_szFilePath);
            int chunks = (data.Length + ChunkSize - 1) / ChunkSize;
            SetExternalProgressBarMaximumUpdate?.Invoke(chunks);
            SetProgress(0, chunks);

            momcom2 mon = new momcom2();
            EVA_ROMMON_CTX2 ctx = new EVA_ROMMON_CTX2();
            if (!Connect())
            {
                m_Result = -4;
                return;
            }
            try
            {
                mon.AdvRomMonInit(ref ctx, m_adamSocket);
                int ret = Step(mon, ref ctx, mon.AdvRomMonCmdSetHelloA(ref ctx));
                if (ret == 0)
                    ret = Step(mon, ref ctx, mon.AdvRomMonCmdSetDownloadInit(ref ctx, (uint)m_iStartIndex, (uint)data.Length));
                for (int i = 0; ret == 0 && i < chunks; i++)
                {
                    int len = Math.Min(ChunkSize, data.Length - i * ChunkSize);
                    byte[] chunk = new byte[len];
                    Array.Copy(data, i * ChunkSize, chunk, 0, len);
                    ret = Step(mon, ref ctx, mon.AdvRomMonCmdSetDownloadUpdate(ref ctx, chunk, (ushort)len));
                    SetProgress(i + 1, chunks);
                }
                if (ret == 0)
                    ret = Step(mon, ref ctx, mon.AdvRomMonCmdSetDownloadFinal(ref ctx));
                mon.AdvRomMonFinal(ref ctx);
                m_Result = ret == 0 ? 1 : (ret == -2 ? -1 : (ret == (int)AdvRomMonErr.ADVROMMON_ERR_RECV ? -2 : -3));
                o_bResult = ret == 0;
            }
            finally
            {
                Clear();
            }
        }

        /// <summary>
        /// Sends the packet the set-up call built, unless building it failed.
        /// </summary>
        private static int Step(momcom2 mon, ref EVA_ROMMON_CTX2 ctx, int setResult)
        {
            return setResult != 0 ? setResult : mon.AdvRomMonSend(ref ctx);
        }

        /// <summary>
        /// Receives one transfer from the module; the module's Modbus address table comes this way.
        /// </summary>
        private bool Receive()
        {
            m_Result = 0;
            m_byReceived = null;
            if (!Connect())
            {
                m_Result = -4;
                return false;
            }
            try
            {
                momcom2 mon = new momcom2();
                EVA_ROMMON_CTX2 ctx = new EVA_ROMMON_CTX2();
                mon.AdvRomMonInit(ref ctx, m_adamSocket);
                int ret;
                do
                {
                    ret = mon.AdvRomMonRecv(ref ctx, ref m_byReceived);
                    if (ret == 0 && ctx.pkg0_command == (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL)
                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_DONE;
                } while (ret == 0);
                mon.AdvRomMonFinal(ref ctx);
                m_Result = ret == (int)AdvRomMonErr.ADVROMMON_ERR_DONE && m_byReceived != null ? 1 : (ret == -2 ? -2 : -3);
                return m_Result == 1;
            }
            finally
            {
                Clear();
            }
        }

        /// <summary>
        /// The module's Modbus address table as XML text, or "" when the transfer failed.
        /// </summary>
        public string GetXmlModbusAddrTable()
        {
            if (!Receive())
                return string.Empty;
            return Encoding.UTF8.GetString(m_byReceived).TrimEnd('\0');
        }

        private bool Connect()
        {
            m_adamSocket = new AdamSocket();
            m_adamSocket.SetTimeout(5000, 5000, 5000);
            return m_adamSocket.Connect(m_szIP, ProtocolType.Tcp, RomMonPort);
        }

        private void SetProgress(int done, int total)
        {
            UpdateExternalProgressBar?.Invoke(done);
            UpdateExternalLabPercent?.Invoke(done);
            if (IsHandleCreated && !InvokeRequired)
            {
                progressBar.Maximum = Math.Max(total, 1);
                progressBar.Value = Math.Min(done, progressBar.Maximum);
                lblStatus.Text = string.Format("{0} / {1} KB", done, total);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Closes the connection to the module, if one is open.
        /// </summary>
        public void Clear()
        {
            if (m_adamSocket != null)
            {
                m_adamSocket.Disconnect();
                m_adamSocket = null;
            }
        }
    }
}
