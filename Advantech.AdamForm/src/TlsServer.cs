/*
 * Runs the TLS side of the password exchange on a dedicated thread. ServiceThread makes a
 * certificate, listens on ServicePort and serves one module connection at a time until Stop closes
 * the listener. Another thread registers the pending exchange with SetResponser; each connection
 * takes a snapshot of it, answers the module's connect request with a password packet built from
 * it, and on a result packet finishes it and unregisters it. The registered responser is the only
 * state both threads share, and m_lock guards it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System.Text;

namespace Advantech.AdamForm
{
    /// <summary>
    /// TLS server of the utility for the security-mode password exchange. After the utility sends
    /// a SEC command over UDP, the module connects here over TLS, asks what to do, gets the
    /// password data of the registered responser and reports a TlsTransationResult.
    /// Packets on the TLS stream are [command byte][payload length, 2 bytes big-endian][payload].
    /// </summary>
    public class TlsServer
    {
        /// <summary>
        /// TCP port the modules connect back to.
        /// </summary>
        public const int ServicePort = 5048;

        /// <summary>
        /// Guards m_responser, which the UI side writes and the service thread reads and clears.
        /// </summary>
        private readonly object m_lock = new object();
        private TcpListener m_listener;
        private X509Certificate2 m_certificate;
        private CmdProcessContext m_responser;
        /// <summary>
        /// Volatile so that the accept loop sees a Stop set from another thread.
        /// </summary>
        private volatile bool m_stop;

        /// <summary>
        /// Written only by the service thread; true from a successful listen until the loop ends.
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Registers the exchange that the next module connection answers.
        /// </summary>
        public void SetResponser(ref CmdProcessContext cmd)
        {
            // Replaces any exchange still registered; the replaced one is not finished here.
            lock (m_lock)
            {
                m_responser = cmd;
            }
        }

        /// <summary>
        /// Listens until Stop. Only the first utility instance gets the port; in any other,
        /// IsStarted stays false.
        /// </summary>
        public void ServiceThread()
        {
            try
            {
                // The certificate is made before listening, so a failure here also leaves
                // IsStarted false.
                m_certificate = CreateCertificate();
                // Listens on all local interfaces.
                m_listener = new TcpListener(IPAddress.Any, ServicePort);
                m_listener.Start();
                IsStarted = true;
            }
            catch (Exception)
            {
                IsStarted = false;
                return;
            }

            // Clients are served one after another; the next accept waits until HandleClient
            // returns.
            while (!m_stop)
            {
                TcpClient client;
                try
                {
                    // Blocks until a module connects; Stop closes the listener, which makes this
                    // throw and ends the loop.
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    break;
                }
                try
                {
                    HandleClient(client);
                }
                catch (Exception)
                {
                    // A broken exchange leaves the responser unfinished; its waiter times out.
                }
                finally
                {
                    // The connection is always closed, whether the exchange finished, was refused
                    // or threw.
                    client.Close();
                }
            }
            IsStarted = false;
        }

        public void Stop()
        {
            // The flag is set before the listener is closed so that the loop ends instead of
            // accepting again.
            m_stop = true;
            try
            {
                m_listener?.Stop();
            }
            catch (Exception)
            {
            }
        }

        private void HandleClient(TcpClient client)
        {
            // A module silent for 5000 ms makes the pending read throw, which ends that
            // connection.
            client.ReceiveTimeout = 5000;
            client.SendTimeout = 5000;
            // leaveInnerStreamOpen is false, so disposing the SslStream also disposes the network
            // stream.
            using (SslStream ssl = new SslStream(client.GetStream(), false))
            {
                // Asks for no client certificate, allows only TLS 1.2 and skips the revocation
                // check.
                ssl.AuthenticateAsServer(m_certificate, false, SslProtocols.Tls12, false);
                CmdProcessContext responser;
                // Takes a snapshot so that a SetResponser during the exchange does not switch
                // exchanges midway.
                lock (m_lock)
                {
                    responser = m_responser;
                }
                // A module may send connect requests more than once before it sends its result.
                while (true)
                {
                    byte[] payload;
                    TlsCmd cmd = ReadPacket(ssl, out payload);
                    if (cmd == TlsCmd.CmdTlsConnect)
                    {
                        // With nothing registered, the connection is closed without sending an
                        // answer.
                        if (responser == null)
                            return;
                        WritePacket(ssl, responser);
                    }
                    else if (cmd == TlsCmd.CmdResult)
                    {
                        // The result is the first payload byte; an empty payload counts as
                        // PacketInvalid.
                        int result = payload.Length > 0 ? payload[0] : (int)TlsTransationResult.PacketInvalid;
                        if (responser != null)
                        {
                            responser.Finish(result);
                            // The slot is cleared only if it still holds this responser, so a
                            // newer exchange registered meanwhile stays.
                            lock (m_lock)
                            {
                                if (m_responser == responser)
                                    m_responser = null;
                            }
                        }
                        return;
                    }
                    else
                    {
                        // Any other command ends the connection.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Check: the password. Set: the current and the new password, each ended by a zero byte.
        /// </summary>
        public static byte[] BuildPacket(CmdProcessContext responser)
        {
            // For a check with data ["abc"], the text is "abc\0" (4 bytes) and the packet is
            // [CmdGetPassword, 0x00, 0x04, 'a', 'b', 'c', 0]. Missing data items become empty
            // strings.
            object[] data = responser.GetData();
            TlsCmd cmd;
            string text;
            if (responser.ResponserType == TlsCmdResponserType.CmdSetPasswordResponser)
            {
                cmd = TlsCmd.CmdSetPassword;
                text = Convert.ToString(data.Length > 0 ? data[0] : "") + "\0" + Convert.ToString(data.Length > 1 ? data[1] : "") + "\0";
            }
            else
            {
                cmd = TlsCmd.CmdGetPassword;
                text = Convert.ToString(data.Length > 0 ? data[0] : "") + "\0";
            }
            // Encoding.ASCII turns every non-ASCII character into '?'.
            byte[] payload = Encoding.ASCII.GetBytes(text);
            byte[] packet = new byte[3 + payload.Length];
            packet[0] = (byte)cmd;
            // High byte first: a 300-byte payload gives 0x01 and 0x2C.
            packet[1] = (byte)(payload.Length >> 8);
            packet[2] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, packet, 3, payload.Length);
            return packet;
        }

        private static void WritePacket(Stream stream, CmdProcessContext responser)
        {
            byte[] packet = BuildPacket(responser);
            stream.Write(packet, 0, packet.Length);
            // Flushed so that the packet goes out at once rather than staying in a buffer.
            stream.Flush();
        }

        private static TlsCmd ReadPacket(Stream stream, out byte[] payload)
        {
            byte[] header = ReadExactly(stream, 3);
            // The length is read big-endian, so it is 0 to 65535; a length of 0 reads nothing and
            // gives an empty payload.
            payload = ReadExactly(stream, (header[1] << 8) | header[2]);
            return (TlsCmd)header[0];
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int offset = 0;
            // Read may return fewer bytes than asked for, so it loops until exactly count bytes
            // have arrived.
            while (offset < count)
            {
                int read = stream.Read(buffer, offset, count - offset);
                // A closed connection returns 0; it becomes EndOfStreamException instead of a
                // short buffer.
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
            return buffer;
        }

        /// <summary>
        /// A self-signed RSA certificate made with BouncyCastle, which also works where the
        /// framework has no CertificateRequest (Mono).
        /// </summary>
        private static X509Certificate2 CreateCertificate()
        {
            // A new 2048-bit key pair is made on every start, so the certificate changes each time
            // the service starts.
            var random = new SecureRandom();
            var keyGenerator = new RsaKeyPairGenerator();
            keyGenerator.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair keyPair = keyGenerator.GenerateKeyPair();

            var name = new X509Name("CN=AdamNET TLS Server");
            var generator = new X509V3CertificateGenerator();
            // The serial number is a random 120-bit probable prime, so it is positive and differs
            // on every run.
            generator.SetSerialNumber(BigInteger.ProbablePrime(120, random));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            // Validity starts a day early so that a module whose clock is slightly behind still
            // accepts it, and it ends ten years later.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(10));
            generator.SetPublicKey(keyPair.Public);
            Org.BouncyCastle.X509.X509Certificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private, random));

            // The key and certificate go through a PKCS#12 store so that the resulting
            // X509Certificate2 carries the private key AuthenticateAsServer needs.
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("server", new AsymmetricKeyEntry(keyPair.Private), new[] { new X509CertificateEntry(certificate) });
            using (var pfx = new MemoryStream())
            {
                store.Save(pfx, new char[0], random);
                return new X509Certificate2(pfx.ToArray(), "", X509KeyStorageFlags.Exportable);
            }
        }
    }
}
