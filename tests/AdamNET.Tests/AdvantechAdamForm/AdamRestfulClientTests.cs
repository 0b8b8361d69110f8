/*
 * Exercises AdamRestfulClient in two ways. Most tests give it a RecordingHttpClient, which answers
 * with a set status and body and logs each request as method, URL and any body. A test can then
 * check both the resource addressed and how the reply is parsed. The last three tests run
 * HttpClientTls13 against a real TLS 1.3 server on loopback built with BouncyCastle. They check
 * how replies are read after a timeout, across several reads and with multi-byte UTF-8.
 * AnExpiredSessionIsReportedOnce borrows its session setup from SecureIoPagesTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AdamForm.SecureMode;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tls;
using Org.BouncyCastle.Tls.Crypto;
using Org.BouncyCastle.Tls.Crypto.Impl.BC;
using Org.BouncyCastle.X509;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class AdamRestfulClientTests
    {
        private static AdamRestfulClient NewClient(RecordingHttpClient http)
        {
            return new AdamRestfulClient("127.0.0.1", "00:D0:C9:00:00:01", http, false);
        }

        // The module's HTTPS side on loopback: TLS 1.3 with a self-signed RSA certificate.
        private class ModuleTls : DefaultTlsServer
        {
            /// <summary>
            /// Static initializers run in textual order, so s_random must come before Key, which
            /// NewKey builds with it, and Key must come before s_der, which SelfSign signs with it;
            /// reordering them would hand those methods null.
            /// </summary>
            private static readonly SecureRandom s_random = new SecureRandom();
            /// <summary>
            /// One 2048-bit RSA pair is made once and shared by every connection, so its generation
            /// cost is paid a single time.
            /// </summary>
            public static readonly AsymmetricCipherKeyPair Key = NewKey();
            private static readonly byte[] s_der = SelfSign();

            public ModuleTls() : base(new BcTlsCrypto(s_random)) { }

            private static AsymmetricCipherKeyPair NewKey()
            {
                var keys = new RsaKeyPairGenerator();
                keys.Init(new KeyGenerationParameters(s_random, 2048));
                return keys.GenerateKeyPair();
            }

            private static byte[] SelfSign()
            {
                var cert = new X509V3CertificateGenerator();
                cert.SetSerialNumber(BigInteger.One);
                cert.SetIssuerDN(new X509Name("CN=module"));
                cert.SetSubjectDN(new X509Name("CN=module"));
                // The certificate is valid from a day before it is made until a day after, so
                // small clock differences do not put the test outside that window.
                cert.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                cert.SetNotAfter(DateTime.UtcNow.AddDays(1));
                cert.SetPublicKey(Key.Public);
                // Issuer and subject are the same name and the private key signs its own public
                // half, which makes the certificate self-signed.
                return cert.Generate(new Asn1SignatureFactory("SHA256WITHRSA", Key.Private, s_random)).GetEncoded();
            }

            /// <summary>
            /// Only TLS 1.3 is offered, so the handshake fails unless the client negotiates 1.3.
            /// </summary>
            public override ProtocolVersion[] GetProtocolVersions() { return ProtocolVersion.TLSv13.Only(); }

            public override TlsCredentials GetCredentials()
            {
                // The request context is empty, as TLS 1.3 uses for a server certificate, and the
                // chain holds just the self-signed DER.
                var chain = new Certificate(TlsUtilities.EmptyBytes, new[] { new CertificateEntry(Crypto.CreateCertificate(s_der), null) });
                // TLS 1.3 signs the handshake with RSA-PSS rather than PKCS#1 v1.5, hence
                // rsa_pss_rsae_sha256 for an RSA key.
                return new BcDefaultTlsCredentialedSigner(new TlsCryptoParameters(m_context), (BcTlsCrypto)Crypto, Key.Private, chain, SignatureAndHashAlgorithm.rsa_pss_rsae_sha256);
            }
        }

        // Gets as many replies as bodies from the module on loopback, through HttpClientTls13 with a
        // 2 s read timeout and its certificate prompt answered Yes. Each request, on whichever
        // connection, is answered with the next body, the first after firstDelay ms.
        private static string[] GetOverTls(int firstDelay, params string[] bodies)
        {
            // Port 0 lets the system pick a free port, which the URL below reads back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // This counter covers requests on all connections and indexes bodies, so the n-th
            // request gets the n-th body whichever connection carries it.
            int served = 0;
            Assert.NotNull(ModuleTls.Key);   // made now, not while the client's handshake waits
            Task.Run(() =>
            {
                // The loop runs until listener.Stop at the end, when AcceptTcpClient throws and
                // this task ends.
                while (true)
                {
                    TcpClient peer = listener.AcceptTcpClient();
                    // Each connection gets its own task, so a new connection can be served while
                    // an earlier one still sleeps through firstDelay.
                    Task.Run(() =>
                    {
                        var tls = new TlsServerProtocol(peer.GetStream());
                        tls.Accept(new ModuleTls());
                        var reader = new StreamReader(tls.Stream, Encoding.ASCII);
                        // The request line and headers are skipped, and the blank line that ends
                        // the head triggers the reply. This serves bodiless requests such as GET,
                        // several in a row on one connection.
                        for (string line; (line = reader.ReadLine()) != null; )
                        {
                            if (line.Length > 0)
                                continue;
                            // Interlocked is used because handlers of different connections may
                            // increment at once, and subtracting 1 makes n zero-based. With
                            // firstDelay 3000 and bodies "first","second", request 0 waits 3 s and
                            // request 1 is answered at once.
                            int n = Interlocked.Increment(ref served) - 1;
                            Thread.Sleep(n == 0 ? firstDelay : 0);
                            byte[] body = Encoding.UTF8.GetBytes(bodies[n]);
                            // Content-Length counts UTF-8 bytes, not characters: "Zähler.der" is
                            // 10 characters but 11 bytes.
                            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n").Concat(body).ToArray();
                            tls.Stream.Write(reply, 0, reply.Length);
                        }
                    });
                }
            });
            var client = new HttpClientTls13();
            // The private read timeout is set to 2000 through reflection; the field name must
            // match exactly, or GetField returns null and this line throws.
            typeof(HttpClientTls13).GetField("m_readTimeout", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(client, 2000);
            // A WinForms timer fires from this thread's message loop, which a modal prompt shown
            // from here keeps running, so it can answer the prompt while client.Get waits.
            var yes = new System.Windows.Forms.Timer { Interval = 50 };
            // The open forms are copied with ToList first, since setting DialogResult closes a
            // modal form and changes Application.OpenForms during the loop.
            yes.Tick += delegate { foreach (Form f in Application.OpenForms.OfType<FormCertificateValidation>().ToList()) f.DialogResult = DialogResult.Yes; };
            yes.Start();
            string url = "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            // Requests go one after another in body order, and each result reads as status code, a
            // space, then content, e.g. "200 second".
            string[] got = bodies.Select(b => { HttpResponse r = client.Get(url); return (int)r.StatusCode + " " + r.Content; }).ToArray();
            yes.Stop();
            client.Dispose();
            listener.Stop();
            return got;
        }

        [Fact]
        public void ProfileIsReadFromTheSensorProfileResource()
        {
            var http = new RecordingHttpClient { Body = "{\"Id\":\"ADAM-6250\",\"FwVer\":\"6.01 B02\",\"DIn\":8,\"DOn\":7}" };

            Assert.True(NewClient(http).Sensor.GetProfileSettings(out JsonProfile profile));

            // The recorder logs method and URL, so this checks that profile settings come from
            // /cfg/sensor/profile.
            Assert.Equal("GET http://127.0.0.1/cfg/sensor/profile", http.Requests[0]);
            Assert.Equal("ADAM-6250", profile.Id);
            Assert.Equal(8, profile.DIn);
            Assert.Equal(7, profile.DOn);
        }

        [Fact]
        public void ProfileReadFailsOnErrorStatusOrBadJson()
        {
            // A 500 must fail the read even though the body is valid JSON; next, a 200 with
            // unparsable text must fail too and leave the out value null.
            var http = new RecordingHttpClient { Status = 500, Body = "{\"DIn\":8}" };
            Assert.False(NewClient(http).Sensor.GetProfileSettings(out _));

            http = new RecordingHttpClient { Body = "not json" };
            Assert.False(NewClient(http).Sensor.GetProfileSettings(out JsonProfile profile));
            Assert.Null(profile);
        }

        [Fact]
        public void NetworkSettingsArePostedToTheControlResource()
        {
            var http = new RecordingHttpClient();
            var client = NewClient(http);

            // A POST is logged with its JSON body after the URL, separated by a space.
            Assert.True(client.NetworkSetting.SetNetworkSettings("{\"ipMd\":1}"));
            Assert.Equal("POST http://127.0.0.1/ctl/NetworkSetting {\"ipMd\":1}", http.Requests[0]);

            // The same client then meets a 401 and must report failure.
            http.Status = 401;
            Assert.False(client.NetworkSetting.SetNetworkSettings("{\"ipMd\":1}"));
        }

        [Fact]
        public void CertificateListIsSplitByLine()
        {
            // The listing ends in a line break and a blank line, and the two expected names show
            // that empty lines are dropped.
            var http = new RecordingHttpClient { Body = "a.der\r\nb.der\r\n\r\n" };

            Assert.True(NewClient(http).Certificate.GetCertificationList(CertificationStatus.Rejected, out string[] names));

            Assert.Equal(new[] { "a.der", "b.der" }, names);
            // CertificationStatus.Rejected selects the rejected certs folder of the default
            // application group in the DIR query.
            Assert.Contains("/?DIR(//pki/DefaultApplicationGroup/rejected/certs/)", http.Requests[0]);
        }

        [Fact]
        public void AccessControlSettingsRoundTripAsJson()
        {
            var http = new RecordingHttpClient { Body = "{\"CtlMd\":1,\"EN0\":1,\"MAC0\":\"00D0C9000001\"}" };
            var client = NewClient(http);

            Assert.True(client.AccessControl.GetAccessControlSettings(out JsonAccessCtrlCfg cfg));
            Assert.Equal(1, cfg.CtlMd);
            Assert.Equal("00D0C9000001", cfg.MAC0);
            Assert.True(client.AccessControl.SetAccessControlSettings("{\"CtlMd\":0}"));
            // The POST is at index 1 because the GET before it took index 0.
            Assert.Equal("POST http://127.0.0.1/ctl/AccessControl {\"CtlMd\":0}", http.Requests[1]);
        }

        [Fact]
        public void AnExpiredSessionIsReportedOnce()
        {
            // The module answers 401 once the login has lapsed; a call that then fails marks the session expired.
            var http = new RecordingHttpClient { Status = 401 };
            // This registers a session for the same MAC, whose client sends through this recorder.
            DeviceSessionManager sessions = SecureIoPagesTests.Sessions(http);
            int reported = 0;
            sessions.SessionExpired += (s, e) => reported++;

            // The call must throw SessionExpiredException and raise SessionExpired exactly once.
            Assert.Throws<SessionExpiredException>(() => sessions.ExecuteWithSession("00:D0:C9:00:00:01", c =>
            {
                c.Sensor.GetProfileSettings(out JsonProfile profile);
                return profile.Id;
            }));
            Assert.Equal(1, reported);
        }

        [Fact]
        public void ARequestAfterATimedOutOneGetsItsOwnReply()
        {
            // The first reply comes after the read has timed out; it must not answer the second request.
            Assert.Equal("200 second", GetOverTls(3000, "first", "second")[1]);
        }

        [Fact]
        public void AReplyLargerThanOneReadIsReadWhole()
        {
            // The 600 lines take 13 to 15 bytes each, 8890 bytes in all, more than one 8192-byte
            // read; the expected content lacks the final line break.
            string list = string.Concat(Enumerable.Range(0, 600).Select(i => "client" + i + ".der\r\n"));
            Assert.Equal("200 " + list.TrimEnd(), GetOverTls(0, list)[0]);
        }

        [Fact]
        public void AReplyWithNonAsciiTextIsReadWhole()
        {
            // 41 bytes of head, then the body: its "ü" is split between the first read of 8192 bytes and the next.
            string split = new string('a', 8150) + "ü";
            // The head is 17 + 22 + 2 = 41 bytes, and 41 + 8150 = 8191, so the first byte of the
            // two-byte "ü" ends the first read. The short "Zähler.der" checks a plain UTF-8 body
            // before that.
            Assert.Equal(new[] { "200 Zähler.der", "200 " + split }, GetOverTls(0, "Zähler.der", split));
        }
    }
}
