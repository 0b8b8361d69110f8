// Stand-in for the module communication library: a connection to an Ethernet module.
//   Connect(ip, ProtocolType.Tcp, 502): Modbus/TCP. Each request is a 7-byte MBAP header
//     (transaction id, protocol 0, length, unit id) and the PDU; the reply echoes the header.
//   Connect(ip, ProtocolType.Udp, 1025): ASCII commands. One datagram carries one command line
//     ("$01M\r"); the module answers with one datagram holding the reply line ("!01...\r").
//     A Modbus request on it (a 6300 module's channel windows) is the Modbus/TCP frame, one datagram each way.
//   Connect(AdamType, ip, protocol): the same with the port of the protocol (TCP 502, UDP 1025).
// The search and setup on the configuration port (UDP 5048) are in AdamSocket.Search.cs.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Advantech.Adam
{
    public partial class AdamSocket : AdamBase
    {
        private const int ModbusTcpPort = 502;
        private const int AsciiUdpPort = 1025;

        private Socket m_socket;
        private string m_ip = string.Empty;
        private int m_port;
        private ProtocolType m_protocol;
        private int m_connectTimeout = 2000, m_sendTimeout = 2000, m_receiveTimeout = 2000;
        private ushort m_transactionId;
        private Pid m_pid;

        public AdamSocket()
        {
        }

        public AdamSocket(AdamType type)
        {
            AdamSeriesType = type;
        }

        public AdamType AdamSeriesType { get; set; }

        public bool Connected { get { return m_socket != null && (m_protocol == ProtocolType.Udp || m_socket.Connected); } }

        public string GetIP() { return m_ip; }

        public int GetPort() { return m_port; }

        /// <summary>Connect, send and receive time-outs in milliseconds.</summary>
        public void SetTimeout(int connectTimeout, int sendTimeout, int receiveTimeout)
        {
            m_connectTimeout = connectTimeout;
            m_sendTimeout = sendTimeout;
            m_receiveTimeout = receiveTimeout;
            if (m_socket != null)
            {
                m_socket.SendTimeout = m_sendTimeout;
                m_socket.ReceiveTimeout = m_receiveTimeout;
            }
        }

        public bool Connect(AdamType type, string ip, ProtocolType protocol)
        {
            AdamSeriesType = type;
            return Connect(ip, protocol, protocol == ProtocolType.Tcp ? ModbusTcpPort : AsciiUdpPort);
        }

        public bool Connect(string ip, ProtocolType protocol, int port)
        {
            Disconnect();
            m_ip = ip;
            m_port = port;
            m_protocol = protocol;
            try
            {
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ip), port);
                if (protocol == ProtocolType.Tcp)
                {
                    Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IAsyncResult ar = s.BeginConnect(ep, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(m_connectTimeout) || !s.Connected)
                    {
                        s.Close();
                        LastError = ErrorCode.SOCKET_TIMEOUT;
                        return false;
                    }
                    s.EndConnect(ar);
                    s.NoDelay = true;
                    m_socket = s;
                }
                else
                {
                    m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    m_socket.Connect(ep);
                }
                m_socket.SendTimeout = m_sendTimeout;
                m_socket.ReceiveTimeout = m_receiveTimeout;
                LastError = ErrorCode.SOCKET_CONNECT_SUCCESSFULLY;
                return true;
            }
            catch (Exception)
            {
                m_socket = null;
                LastError = ErrorCode.SOCKET_NOT_READY;
                return false;
            }
        }

        public void Disconnect()
        {
            if (m_socket != null)
            {
                try { m_socket.Close(); } catch (Exception) { }
                m_socket = null;
            }
        }

        /// <summary>Sends the first count bytes as they are.</summary>
        public bool Send(byte[] data, int count)
        {
            if (m_socket == null)
            {
                LastError = ErrorCode.SOCKET_NOT_READY;
                return false;
            }
            try
            {
                if (m_socket.Send(data, 0, count, SocketFlags.None) == count)
                    return true;
            }
            catch (Exception) { }
            LastError = ErrorCode.SOCKET_SEND_ERROR;
            return false;
        }

        /// <summary>Receives what arrives next (one datagram on UDP) into the buffer.</summary>
        public bool Receive(byte[] buffer, out int count)
        {
            count = 0;
            if (m_socket == null)
            {
                LastError = ErrorCode.SOCKET_NOT_READY;
                return false;
            }
            try
            {
                count = m_socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                return count > 0;
            }
            catch (Exception e)
            {
                // a receive time-out: TimedOut on Windows, WouldBlock under Mono
                LastError = (e as SocketException)?.SocketErrorCode is SocketError.TimedOut or SocketError.WouldBlock ? ErrorCode.SOCKET_TIMEOUT : ErrorCode.SOCKET_RECV_ERROR;
                return false;
            }
        }

        /// <summary>Drops what arrived after an earlier request had given up waiting.</summary>
        private void DropLateReplies()
        {
            try
            {
                byte[] buf = new byte[1024];
                while (m_socket != null && m_socket.Available > 0)
                    m_socket.Receive(buf);
            }
            catch (Exception) { }
        }

        public override bool AdamTransaction(string cmd, out string reply)
        {
            reply = "";
            byte[] buf = new byte[1024];
            byte[] line = Ascii(FrameCommand(cmd));
            DropLateReplies();
            if (!Send(line, line.Length))
                return false;
            StringBuilder sb = new StringBuilder();
            do
            {
                int n;
                if (!Receive(buf, out n))
                    return false;
                sb.Append(Latin1.GetString(buf, 0, n));
            }
            while (m_protocol == ProtocolType.Tcp && sb.ToString().IndexOf('\r') < 0);
            string text = sb.ToString();
            // A datagram is one whole reply, binary payload and all: only its last '\r' ends it.
            int cr = m_protocol == ProtocolType.Tcp ? text.IndexOf('\r') : text.LastIndexOf('\r');
            return UnframeReply(cr >= 0 ? text.Substring(0, cr) : text, out reply);
        }

        internal override bool ModbusRequest(int unit, byte[] pdu, out byte[] reply)
        {
            reply = null;
            ushort id = ++m_transactionId;
            byte[] frame = new byte[7 + pdu.Length];
            frame[0] = (byte)(id >> 8);
            frame[1] = (byte)id;
            frame[4] = (byte)((pdu.Length + 1) >> 8);
            frame[5] = (byte)(pdu.Length + 1);
            frame[6] = (byte)unit;
            Array.Copy(pdu, 0, frame, 7, pdu.Length);
            DropLateReplies();
            if (!Send(frame, frame.Length))
                return false;
            byte[] header = new byte[7], datagram = new byte[1024];
            int got = 0;
            // On UDP (a 6300 module's socket) the reply is one datagram, header and all
            if (m_protocol == ProtocolType.Udp ? !Receive(datagram, out got) || got < 7 : !ReadExactly(header, 7))
                return false;
            if (got > 0)
                Array.Copy(datagram, header, 7);
            int length = (header[4] << 8) | header[5];
            if (header[0] != frame[0] || header[1] != frame[1] || length < 2)
            {
                LastError = ErrorCode.INVALID_REPLY;
                return false;
            }
            reply = new byte[length - 1];
            if (got == 0)
                return ReadExactly(reply, reply.Length);
            Array.Copy(datagram, 7, reply, 0, Math.Min(reply.Length, got - 7));
            return got - 7 == reply.Length;
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            if (m_socket == null)
            {
                LastError = ErrorCode.SOCKET_NOT_READY;
                return false;
            }
            int got = 0;
            try
            {
                while (got < count)
                {
                    int n = m_socket.Receive(buffer, got, count - got, SocketFlags.None);
                    if (n <= 0)
                        break;
                    got += n;
                }
            }
            catch (Exception) { }
            if (got == count)
                return true;
            LastError = ErrorCode.SOCKET_RECV_ERROR;
            return false;
        }

        public Modbus Modbus() { return new Modbus(this, 1); }
        public Modbus Modbus(int unit) { return new Modbus(this, unit); }
        public AnalogInput AnalogInput() { return new AnalogInput(this, 1); }
        public AnalogOutput AnalogOutput() { return new AnalogOutput(this, 1); }
        public DigitalInput DigitalInput() { return new DigitalInput(this, 1); }
        public DigitalOutput DigitalOutput() { return new DigitalOutput(this, 1); }
        public Counter Counter() { return new Counter(this, 1); }
        public Configuration Configuration() { return new Configuration(this, 1); }
        public Alarm Alarm() { return new Alarm(this, 1); }
        public Pid Pid() { return m_pid ?? (m_pid = new Pid(this, 1)); }
        public Adam6300 Adam6300() { return new Adam6300(this, 1); }

        /// <summary>The firmware version of the module's signal processor: "$01?DSPFWVer" (empty when it fails).</summary>
        public void GetDSPFWVer(ref string version)
        {
            string[] f;
            if (new Configuration(this, 1).Query("DSPFWVer", out f))
                version = string.Join(",", f);
        }

        /// <summary>Makes the coupler scan its I/O modules again: "$01=RefreshIOInfo".</summary>
        public bool RefreshIOInfo()
        {
            return new Configuration(this, 1).Command("RefreshIOInfo");
        }
    }
}
