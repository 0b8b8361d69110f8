// Stand-in for the MQTT transport under the cloud MQTT helper library: one MQTT 3.1.1 session
// (CONNECT, PUBLISH at QoS 0/1, SUBSCRIBE, UNSUBSCRIBE, PINGREQ, DISCONNECT) over TCP or TLS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Advantech.AdamMqttClientHelper;

namespace Mqtt_managedClient
{
    /// <summary>
    /// Open connects to the broker, sends CONNECT and waits up to the connect timeout for a CONNACK
    /// with return code 0, then starts a background reader thread and, when KeepAlive is set, a
    /// timer that sends PINGREQ every KeepAlive seconds. Publish, Subscribe and Unsubscribe share
    /// SendAndWait: a packet with an id registers an event under that id, and the reader thread
    /// sets it when the matching PUBACK, SUBACK or UNSUBACK arrives, so the call blocks until that
    /// ack or its timeout. Writes from callers, the timer and the reader go through one lock. If
    /// the read loop ends while still connected, it closes the connection and raises
    /// ConnectionLost.
    /// </summary>
    public class MqttConnection
    {
        private readonly MqttClientConfig m_config;
        private TcpClient m_tcp;
        private Stream m_stream;
        private readonly object m_writeLock = new object();
        private readonly Dictionary<ushort, ManualResetEvent> m_pendingAcks = new Dictionary<ushort, ManualResetEvent>();
        private int m_nextPacketId;
        private Timer m_pingTimer;
        private volatile bool m_connected;

        /// <summary>topic, payload, retain</summary>
        public event Action<string, ArraySegment<byte>, bool> MessageReceived;
        public event Action ConnectionLost;

        public bool IsConnected { get { return m_connected; } }

        public MqttConnection(MqttClientConfig config)
        {
            m_config = config;
        }

        public bool Open()
        {
            string host = m_config.Host ?? "";
            int port = m_config.Protocol == 0 ? 1883 : 8883;
            int colon = host.LastIndexOf(':');
            if (colon > 0)
            {
                port = int.Parse(host.Substring(colon + 1));
                host = host.Substring(0, colon);
            }
            int timeout = m_config.ConnTimeout > 0 ? m_config.ConnTimeout : 30000;

            m_tcp = new TcpClient();
            if (!m_tcp.ConnectAsync(host, port).Wait(timeout))
            {
                m_tcp.Close();
                return false;
            }
            m_tcp.ReceiveTimeout = 0;
            Stream stream = m_tcp.GetStream();
            if (m_config.Protocol != 0)
            {
                SslStream ssl = new SslStream(stream, false, ValidateServerCertificate);
                X509CertificateCollection clientCerts = new X509CertificateCollection();
                if (m_config.Protocol == 2 && !string.IsNullOrEmpty(m_config.TlsCertContent))
                {
                    clientCerts.Add(PemToCertificate(m_config.TlsCertContent));
                }
                ssl.AuthenticateAsClient(host, clientCerts, System.Security.Authentication.SslProtocols.Tls12, false);
                stream = ssl;
            }
            m_stream = stream;

            Write(BuildConnect());
            m_stream.ReadTimeout = timeout;
            byte header;
            byte[] body;
            if (!ReadPacket(out header, out body) || (header >> 4) != 2 || body.Length < 2 || body[1] != 0)
            {
                Close();
                return false;
            }
            m_stream.ReadTimeout = Timeout.Infinite;
            m_connected = true;

            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start();
            if (m_config.KeepAlive > 0)
            {
                int period = m_config.KeepAlive * 1000;
                m_pingTimer = new Timer(o => { try { Write(new byte[] { 0xC0, 0x00 }); } catch (Exception) { } }, null, period, period);
            }
            return true;
        }

        public void Close()
        {
            bool wasConnected = m_connected;
            m_connected = false;
            if (m_pingTimer != null)
            {
                m_pingTimer.Dispose();
                m_pingTimer = null;
            }
            try
            {
                if (wasConnected)
                {
                    Write(new byte[] { 0xE0, 0x00 });
                }
            }
            catch (Exception) { }
            if (m_stream != null)
            {
                m_stream.Close();
            }
            if (m_tcp != null)
            {
                m_tcp.Close();
            }
        }

        public bool Publish(string topic, byte[] payload, int qos, bool retain, int timeout)
        {
            List<byte> body = new List<byte>();
            AddString(body, topic);
            ushort id = 0;
            if (qos > 0)
            {
                id = NextPacketId();
                body.Add((byte)(id >> 8));
                body.Add((byte)id);
            }
            body.AddRange(payload);
            byte header = (byte)(0x30 | ((qos > 0 ? 1 : 0) << 1) | (retain ? 1 : 0));
            return SendAndWait(header, body, id, timeout);
        }

        public bool Subscribe(IList<string> topics, int timeout)
        {
            List<byte> body = new List<byte>();
            ushort id = NextPacketId();
            body.Add((byte)(id >> 8));
            body.Add((byte)id);
            foreach (string topic in topics)
            {
                AddString(body, topic);
                body.Add(0);
            }
            return SendAndWait(0x82, body, id, timeout);
        }

        public bool Unsubscribe(IList<string> topics, int timeout)
        {
            List<byte> body = new List<byte>();
            ushort id = NextPacketId();
            body.Add((byte)(id >> 8));
            body.Add((byte)id);
            foreach (string topic in topics)
            {
                AddString(body, topic);
            }
            return SendAndWait(0xA2, body, id, timeout);
        }

        private bool SendAndWait(byte header, List<byte> body, ushort id, int timeout)
        {
            if (!m_connected)
            {
                return false;
            }
            ManualResetEvent acked = null;
            if (id != 0)
            {
                acked = new ManualResetEvent(false);
                lock (m_pendingAcks)
                {
                    m_pendingAcks[id] = acked;
                }
            }
            try
            {
                Write(Packet(header, body));
                return acked == null || acked.WaitOne(timeout);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (acked != null)
                {
                    lock (m_pendingAcks)
                    {
                        m_pendingAcks.Remove(id);
                    }
                }
            }
        }

        private void ReadLoop()
        {
            try
            {
                byte header;
                byte[] body;
                while (m_connected && ReadPacket(out header, out body))
                {
                    int type = header >> 4;
                    if (type == 3)
                    {
                        int qos = (header >> 1) & 3;
                        int topicLength = (body[0] << 8) | body[1];
                        string topic = Encoding.UTF8.GetString(body, 2, topicLength);
                        int offset = 2 + topicLength;
                        if (qos > 0)
                        {
                            Write(new byte[] { 0x40, 0x02, body[offset], body[offset + 1] });
                            offset += 2;
                        }
                        Action<string, ArraySegment<byte>, bool> handler = MessageReceived;
                        if (handler != null)
                        {
                            handler(topic, new ArraySegment<byte>(body, offset, body.Length - offset), (header & 1) == 1);
                        }
                    }
                    else if (type == 4 || type == 9 || type == 11)
                    {
                        // PUBACK, SUBACK, UNSUBACK carry the packet id first.
                        ushort id = (ushort)((body[0] << 8) | body[1]);
                        lock (m_pendingAcks)
                        {
                            ManualResetEvent acked;
                            if (m_pendingAcks.TryGetValue(id, out acked))
                            {
                                acked.Set();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            if (m_connected)
            {
                Close();
                Action lost = ConnectionLost;
                if (lost != null)
                {
                    lost();
                }
            }
        }

        private byte[] BuildConnect()
        {
            bool hasUser = !string.IsNullOrEmpty(m_config.UserName);
            bool hasPassword = m_config.Password != null && hasUser;
            bool hasWill = !string.IsNullOrEmpty(m_config.WillTopic);
            byte flags = 0;
            if (hasUser) flags |= 0x80;
            if (hasPassword) flags |= 0x40;
            if (hasWill)
            {
                flags |= 0x04;
                flags |= (byte)((m_config.WillQos & 3) << 3);
                if (m_config.WillRetain) flags |= 0x20;
            }
            if (m_config.CleanSession) flags |= 0x02;

            List<byte> body = new List<byte>();
            AddString(body, "MQTT");
            body.Add(4);
            body.Add(flags);
            body.Add((byte)(m_config.KeepAlive >> 8));
            body.Add((byte)m_config.KeepAlive);
            AddString(body, m_config.ClientId ?? "");
            if (hasWill)
            {
                AddString(body, m_config.WillTopic);
                AddString(body, m_config.WillPayload ?? "");
            }
            if (hasUser) AddString(body, m_config.UserName);
            if (hasPassword) AddString(body, m_config.Password);
            return Packet(0x10, body);
        }

        private bool ReadPacket(out byte header, out byte[] body)
        {
            body = null;
            int first = m_stream.ReadByte();
            header = (byte)first;
            if (first < 0)
            {
                return false;
            }
            int length = 0;
            int multiplier = 1;
            int digit;
            do
            {
                digit = m_stream.ReadByte();
                if (digit < 0)
                {
                    return false;
                }
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);

            body = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = m_stream.Read(body, read, length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private void Write(byte[] packet)
        {
            lock (m_writeLock)
            {
                m_stream.Write(packet, 0, packet.Length);
                m_stream.Flush();
            }
        }

        private ushort NextPacketId()
        {
            int id = Interlocked.Increment(ref m_nextPacketId) & 0xFFFF;
            return (ushort)(id == 0 ? Interlocked.Increment(ref m_nextPacketId) & 0xFFFF : id);
        }

        private static byte[] Packet(byte header, List<byte> body)
        {
            List<byte> packet = new List<byte>(body.Count + 5);
            packet.Add(header);
            int length = body.Count;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                if (length > 0) digit |= 0x80;
                packet.Add(digit);
            } while (length > 0);
            packet.AddRange(body);
            return packet.ToArray();
        }

        private static void AddString(List<byte> body, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            body.Add((byte)(bytes.Length >> 8));
            body.Add((byte)bytes.Length);
            body.AddRange(bytes);
        }

        private static X509Certificate2 PemToCertificate(string base64Pem)
        {
            string pem = Encoding.UTF8.GetString(Convert.FromBase64String(base64Pem));
            string body = pem.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "").Replace("\r", "").Replace("\n", "").Trim();
            return new X509Certificate2(Convert.FromBase64String(body));
        }

        /// <summary>
        /// With a CA given, a server chain that ends in that CA is accepted even when the machine
        /// does not trust the CA itself.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            if (string.IsNullOrEmpty(m_config.TlsCAContent) || errors != SslPolicyErrors.RemoteCertificateChainErrors)
            {
                return false;
            }
            X509Certificate2 ca = PemToCertificate(m_config.TlsCAContent);
            X509Chain caChain = new X509Chain();
            caChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            caChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            caChain.ChainPolicy.ExtraStore.Add(ca);
            if (!caChain.Build(new X509Certificate2(certificate)))
            {
                return false;
            }
            X509ChainElement root = caChain.ChainElements[caChain.ChainElements.Count - 1];
            return root.Certificate.Thumbprint == ca.Thumbprint;
        }
    }
}
