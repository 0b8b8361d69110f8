/*
 * Runs an MQTT broker for tests. The constructor starts listening and hands the connection to a
 * background thread running Serve, which reads packets one at a time and answers each by type.
 * Meanwhile the test thread reads the recorded lists and pushes its own messages with Send. Both
 * threads write to the one stream, so every outgoing packet goes through Write and its lock. Serve
 * signals two events the tests wait on: one after a SUBSCRIBE and one when the connection ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdamNET.Tests.Cloud
{
    /// <summary>
    /// A one-client MQTT 3.1.1 broker on a free loopback port, playing the cloud module: it
    /// accepts the connect and subscriptions, keeps every PUBLISH it gets, answers a publish to a
    /// ".../set/..." topic on the ".../ack/set/..." topic with the same payload, and sends the
    /// client any message the test asks for.
    /// </summary>
    internal sealed class LoopbackBroker : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; Host reads the port actually bound once Start
        /// has run.
        /// </summary>
        private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Topic and payload of each PUBLISH in arrival order. It is locked on itself because Serve
        /// adds to it while tests read it.
        /// </summary>
        private readonly List<Tuple<string, string>> m_published = new List<Tuple<string, string>>();
        private readonly List<string> m_subscriptions = new List<string>();
        private readonly ManualResetEvent m_subscribed = new ManualResetEvent(false);
        /// <summary>
        /// Set whenever Serve returns: at end of stream, on any exception, or after Dispose closes
        /// the listener or stream.
        /// </summary>
        private readonly ManualResetEvent m_closed = new ManualResetEvent(false);
        private readonly object m_writeLock = new object();
        /// <summary>
        /// Assigned by Serve once the client connects. Send and Write use it, so a message can only
        /// be sent after the client has connected.
        /// </summary>
        private Stream m_stream;

        public LoopbackBroker()
        {
            m_listener.Start();
            Thread thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public string Host { get { return "127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

        public List<Tuple<string, string>> Published
        {
            // Returns a copy taken under the lock, so callers can enumerate it while Serve keeps
            // adding.
            get { lock (m_published) { return new List<Tuple<string, string>>(m_published); } }
        }

        public List<string> Subscriptions
        {
            get { lock (m_subscriptions) { return new List<string>(m_subscriptions); } }
        }

        public bool WaitSubscribed()
        {
            // False if no SUBSCRIBE was answered within five seconds; the event is never reset.
            return m_subscribed.WaitOne(5000);
        }

        /// <summary>Waits until the client closes its connection.</summary>
        public bool WaitClosed()
        {
            return m_closed.WaitOne(5000);
        }

        public void Send(string topic, string payload)
        {
            List<byte> body = new List<byte>();
            AddString(body, topic);
            body.AddRange(Encoding.UTF8.GetBytes(payload));
            // 0x30 is a QoS 0 PUBLISH, so no packet identifier follows the topic and the client
            // sends no acknowledgement.
            Write(0x30, body);
        }

        private void Serve()
        {
            try
            {
                using (TcpClient client = m_listener.AcceptTcpClient())
                {
                    m_stream = client.GetStream();
                    while (true)
                    {
                        // First byte of the fixed header: packet type in the high four bits, flags
                        // in the low four. A value of -1 means the client closed the connection.
                        int header = m_stream.ReadByte();
                        if (header < 0)
                        {
                            return;
                        }
                        byte[] body = ReadBody();
                        // CONNECT gets an accepted CONNACK, UNSUBSCRIBE an UNSUBACK echoing its
                        // packet identifier, and PINGREQ a PINGRESP. Other types, DISCONNECT among
                        // them, are read and ignored, and the loop runs until the stream ends.
                        switch (header >> 4)
                        {
                            case 1: Write(0x20, new List<byte> { 0, 0 }); break;
                            case 8: OnSubscribe(body); break;
                            case 10: Write(0xB0, new List<byte> { body[0], body[1] }); break;
                            case 12: Write(0xD0, new List<byte>()); break;
                            case 3: OnPublish(header, body); break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_closed.Set();
            }
        }

        private void OnSubscribe(byte[] body)
        {
            // The body starts with a two-byte packet identifier. Each filter is then a two-byte
            // length, the text and one QoS byte, so each step is length + 3: the loop's 3 plus the
            // i += length below.
            for (int i = 2; i < body.Length; i += 3)
            {
                int length = (body[i] << 8) | body[i + 1];
                lock (m_subscriptions)
                {
                    m_subscriptions.Add(Encoding.UTF8.GetString(body, i + 2, length));
                }
                i += length;
            }
            // The SUBACK repeats the packet identifier and carries a single return code of 0.
            Write(0x90, new List<byte> { body[0], body[1], 0 });
            m_subscribed.Set();
        }

        private void OnPublish(int header, byte[] body)
        {
            int topicLength = (body[0] << 8) | body[1];
            string topic = Encoding.UTF8.GetString(body, 2, topicLength);
            int offset = 2 + topicLength;
            // Header bits 1-2 are the QoS. Above 0, a two-byte packet identifier follows the
            // topic; it is acknowledged with a PUBACK and skipped before the payload is read.
            if (((header >> 1) & 3) > 0)
            {
                Write(0x40, new List<byte> { body[offset], body[offset + 1] });
                offset += 2;
            }
            string payload = Encoding.UTF8.GetString(body, offset, body.Length - offset);
            lock (m_published)
            {
                m_published.Add(Tuple.Create(topic, payload));
            }
            // Example: "a/dev/set/do0" has "/set/" at index 5, so it is answered on "a/dev" +
            // "/ack" + "/set/do0". A topic already containing "/ack/" gets no answer, so an
            // acknowledgement is never acknowledged again.
            int set = topic.IndexOf("/set/");
            if (set >= 0 && topic.IndexOf("/ack/") < 0)
            {
                Send(topic.Substring(0, set) + "/ack" + topic.Substring(set), payload);
            }
        }

        private byte[] ReadBody()
        {
            // Decodes the remaining length seven bits per byte, lowest group first, for as long as
            // the top bit is set. For example, 0xC1 0x02 gives 65 + 2 * 128 = 321.
            int length = 0, multiplier = 1, digit;
            do
            {
                digit = m_stream.ReadByte();
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            byte[] body = new byte[length];
            int read = 0;
            // Read may return fewer bytes than asked for, so it is repeated until the whole body
            // has arrived.
            while (read < length)
            {
                read += m_stream.Read(body, read, length - read);
            }
            return body;
        }

        private void Write(byte header, List<byte> body)
        {
            List<byte> packet = new List<byte> { header };
            int length = body.Count;
            // Encodes the length the way ReadBody decodes it: 321 becomes 0xC1 (65 with the
            // continuation bit) followed by 0x02.
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                packet.Add(length > 0 ? (byte)(digit | 0x80) : digit);
            } while (length > 0);
            packet.AddRange(body);
            // Serve's replies and the test's Send calls run on different threads; the lock stops
            // their packets from interleaving on the stream.
            lock (m_writeLock)
            {
                m_stream.Write(packet.ToArray(), 0, packet.Count);
            }
        }

        private static void AddString(List<byte> body, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            body.Add((byte)(bytes.Length >> 8));
            body.Add((byte)bytes.Length);
            body.AddRange(bytes);
        }

        public void Dispose()
        {
            // Stopping the listener ends a pending accept, and closing the stream ends a pending
            // read. Serve then leaves through its catch and sets m_closed.
            m_listener.Stop();
            if (m_stream != null)
            {
                m_stream.Close();
            }
        }
    }
}
