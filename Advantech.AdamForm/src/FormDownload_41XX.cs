using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Sends a firmware file to an ADAM-4100 series module on the serial port after the module
    /// was put into download mode ("$AAD"). Packet 0 announces the packet count and firmware type;
    /// packets 1 to n carry the file in 64-byte blocks as hex text. Each packet must be answered
    /// with "!AA"; the transfer stops at the first packet that is not.
    /// </summary>
    public class FormDownload_41XX : Form
    {
        private const int BlockSize = 64;

        private readonly AdamCom m_adamCom;
        private readonly byte m_byAddr;
        private readonly int m_iPacketTotal;
        private readonly bool m_bChip51;
        private readonly int m_iFwType;
        private readonly byte[] m_byFile;
        private readonly ProgressBar progressBar;
        private readonly Label lblStatus;

        public bool Succeed { get; private set; }

        public FormDownload_41XX(ref AdamCom adamCom, byte i_byAddr, string i_szTitle, string i_szFile, int i_iPacketTotal,
            bool i_bChip51, int i_iFwType, byte[] i_byFile)
        {
            m_adamCom = adamCom;
            m_byAddr = i_byAddr;
            m_iPacketTotal = i_iPacketTotal;
            m_bChip51 = i_bChip51;
            m_iFwType = i_iFwType;
            m_byFile = i_byFile;

            Text = i_szTitle + " firmware download";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 80);
            lblStatus = new Label { Text = i_szFile, Location = new Point(12, 12), Size = new Size(336, 20) };
            progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(336, 22), Maximum = Math.Max(i_iPacketTotal, 1) };
            Controls.Add(lblStatus);
            Controls.Add(progressBar);
            Shown += (s, e) => Download();
        }

        private void Download()
        {
            Application.DoEvents();
            bool ok = SendFirmware(m_adamCom, m_byAddr, m_byFile, m_iPacketTotal, m_iFwType, m_bChip51, packet =>
            {
                progressBar.Value = Math.Min(packet, progressBar.Maximum);
                lblStatus.Text = string.Format("Packet {0} / {1}", packet, m_iPacketTotal - 1);
                Application.DoEvents();
            });
            Succeed = ok;
            MessageBox.Show(ok ? "Download done!" : "Download failed!", ok ? "Information" : "Error", MessageBoxButtons.OK,
                ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            Close();
        }

        /// <summary>
        /// Sends the announcement packet and the file packets to the module at addr, which must
        /// already be in download mode; progress gets each packet number sent.
        /// </summary>
        public static bool SendFirmware(AdamCom adamCom, byte addr, byte[] file, int packetTotal, int fwType, bool chip51, Action<int> progress)
        {
            string aa = addr.ToString("X02");
            string reply;
            bool ok = adamCom.AdamTransaction(string.Format("#{0}DL0000{1:X04}{2:X02}{3}\r", aa, packetTotal, fwType, chip51 ? 1 : 0), out reply)
                && reply.StartsWith("!" + aa);
            for (int packet = 1; ok && packet < packetTotal; packet++)
            {
                int offset = (packet - 1) * BlockSize;
                int len = Math.Min(BlockSize, file.Length - offset);
                StringBuilder hex = new StringBuilder(len * 2);
                for (int i = 0; i < len; i++)
                    hex.Append(file[offset + i].ToString("X2"));
                ok = adamCom.AdamTransaction(string.Format("#{0}DL{1:X04}{2}\r", aa, packet, hex), out reply) && reply.StartsWith("!" + aa);
                progress?.Invoke(packet);
            }
            return ok;
        }
    }
}
