using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Listens on a local UDP port and lists every message that arrives (time, sender, bytes in
    /// hex and the printable text), optionally only from one address: the data stream, event
    /// and GCL messages modules send to this PC.
    /// </summary>
    public class UdpMonitorForm : Form
    {
        private readonly string m_szFilterIP;
        private UdpClient m_udp;
        private NumericUpDown numPort;
        private Button btnListen;
        private Button btnStop;
        protected TextBox txtLog;

        public UdpMonitorForm()
            : this("UDP Monitor", string.Empty, 5168)
        {
        }

        protected UdpMonitorForm(string title, string filterIP, int port)
        {
            m_szFilterIP = filterIP ?? string.Empty;
            Text = title;
            BackColor = SystemColors.Control;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(600, 400);
            Label lblPort = new Label();
            lblPort.SetBounds(8, 11, 70, 20);
            lblPort.Text = "Local port";
            numPort = new NumericUpDown();
            numPort.Maximum = 65535;
            numPort.Value = port;
            numPort.SetBounds(80, 8, 90, 24);
            btnListen = new Button();
            btnListen.SetBounds(178, 6, 90, 26);
            btnListen.Text = "Listen";
            btnListen.Click += new EventHandler(btnListen_Click);
            btnStop = new Button();
            btnStop.SetBounds(274, 6, 90, 26);
            btnStop.Text = "Stop";
            btnStop.Enabled = false;
            btnStop.Click += delegate { StopListening(); };
            txtLog = new TextBox();
            txtLog.Multiline = true;
            txtLog.ScrollBars = ScrollBars.Vertical;
            txtLog.ReadOnly = true;
            txtLog.Font = new Font(FontFamily.GenericMonospace, 9f);
            txtLog.SetBounds(8, 40, 584, 352);
            txtLog.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            Controls.AddRange(new Control[] { lblPort, numPort, btnListen, btnStop, txtLog });
        }

        /// <summary>One line of the log: the sender, the bytes in hex and their printable characters.</summary>
        public static string FormatMessage(DateTime time, IPEndPoint from, byte[] data)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in data)
                text.Append(b >= 32 && b < 127 ? (char)b : '.');
            return time.ToString("HH:mm:ss.fff") + " " + from + " [" + data.Length.ToString() + "] " + BitConverter.ToString(data) + "  " + text;
        }

        private void btnListen_Click(object sender, EventArgs e)
        {
            try
            {
                StopListening();
                m_udp = new UdpClient((int)numPort.Value);
                m_udp.BeginReceive(OnReceive, m_udp);
                btnListen.Enabled = false;
                btnStop.Enabled = true;
            }
            catch (SocketException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void StopListening()
        {
            if (m_udp != null)
            {
                m_udp.Close();
                m_udp = null;
            }
            btnListen.Enabled = true;
            btnStop.Enabled = false;
        }

        private void OnReceive(IAsyncResult ar)
        {
            UdpClient udp = (UdpClient)ar.AsyncState;
            IPEndPoint from = null;
            byte[] data;
            try
            {
                data = udp.EndReceive(ar, ref from);
                udp.BeginReceive(OnReceive, udp);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (SocketException)
            {
                return;
            }
            if (m_szFilterIP.Length > 0 && from.Address.ToString() != m_szFilterIP)
                return;
            DateTime time = DateTime.Now;
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke((MethodInvoker)delegate { ShowMessage(time, from, data); });
        }

        /// <summary>Shows one message that arrived: a line of the log.</summary>
        protected virtual void ShowMessage(DateTime time, IPEndPoint from, byte[] data)
        {
            txtLog.AppendText(FormatMessage(time, from, data) + Environment.NewLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_udp != null)
            {
                m_udp.Close();
                m_udp = null;
            }
            base.Dispose(disposing);
        }
    }
}
