// Stand-in for a secure-mode module's HTTPS service: TLS 1.3 only (BouncyCastle's TLS server,
// Org.BouncyCastle.Tls, from the served package BouncyCastle.Cryptography), with the module's own
// self-signed certificate, and HTTP/1.1 on top as the program's client (HttpClientTls13.cs)
// speaks it: one kept-alive connection, requests with Content-Length bodies, every reply with
// Content-Length. What a request asks is answered by SecureModule.Handle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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

namespace AdamDeviceSim
{
    /// <summary>One HTTP request as the service reads it.</summary>
    class HttpRequest
    {
        public string Method, Path, Cookie, Body, Authorization;
        public byte[] Data;   // the body as sent
    }

    /// <summary>One HTTP reply: status, body and, after a login, the session cookie to set.</summary>
    class HttpReply
    {
        public int Status = 200;
        public string Body = "", SetCookie, Challenge;   // Challenge: WWW-Authenticate of a 401
    }

    /// <summary>A key pair with its certificate (DER), as the module makes and serves them.</summary>
    class KeyCertificate
    {
        private static readonly SecureRandom s_random = new SecureRandom();
        public AsymmetricCipherKeyPair Key;
        public byte[] Der;

        /// <summary>A new RSA key and a certificate for it, signed with itself or with the issuer's key.</summary>
        public static KeyCertificate Make(string subject, int days, KeyCertificate issuer = null)
        {
            RsaKeyPairGenerator gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(s_random, 2048));
            KeyCertificate made = new KeyCertificate { Key = gen.GenerateKeyPair() };
            X509Name name = new X509Name(subject);
            X509V3CertificateGenerator cert = new X509V3CertificateGenerator();
            cert.SetSerialNumber(BigInteger.ProbablePrime(64, s_random));
            cert.SetIssuerDN(issuer == null ? name : X509CertificateStructure.GetInstance(issuer.Der).Subject);
            cert.SetSubjectDN(name);
            cert.SetNotBefore(DateTime.UtcNow.AddMinutes(-5));
            cert.SetNotAfter(DateTime.UtcNow.AddDays(Math.Max(1, days)));
            cert.SetPublicKey(made.Key.Public);
            made.Der = cert.Generate(new Asn1SignatureFactory("SHA256WITHRSA", (issuer ?? made).Key.Private, s_random)).GetEncoded();
            return made;
        }

        private static string Pem(string label, byte[] der)
        {
            StringBuilder sb = new StringBuilder("-----BEGIN " + label + "-----\n");
            string b64 = Convert.ToBase64String(der);
            for (int i = 0; i < b64.Length; i += 64)
                sb.Append(b64, i, Math.Min(64, b64.Length - i)).Append('\n');
            return sb.Append("-----END " + label + "-----\n").ToString();
        }

        public string CertificatePem { get { return Pem("CERTIFICATE", Der); } }
    }

    /// <summary>The TLS side: TLS 1.3 only, the module's current certificate, RSA-PSS signatures.</summary>
    class SimTlsServer : DefaultTlsServer
    {
        private readonly KeyCertificate m_identity;

        public SimTlsServer(TlsCrypto crypto, KeyCertificate identity) : base(crypto)
        {
            m_identity = identity;
        }

        public override ProtocolVersion[] GetProtocolVersions()
        {
            return ProtocolVersion.TLSv13.Only();
        }

        public override TlsCredentials GetCredentials()
        {
            Certificate chain = new Certificate(TlsUtilities.EmptyBytes,
                new[] { new CertificateEntry(Crypto.CreateCertificate(m_identity.Der), null) });
            return new BcDefaultTlsCredentialedSigner(new TlsCryptoParameters(m_context), (BcTlsCrypto)Crypto,
                m_identity.Key.Private, chain, SignatureAndHashAlgorithm.rsa_pss_rsae_sha256);
        }
    }

    static class SecureHttps
    {
        public const int Port = 443;

        /// <summary>Accepts connections on TCP 443; each gets a thread, a TLS 1.3 handshake and then requests.</summary>
        public static void Run(SecureModule module)
        {
            TcpListener listener = new TcpListener(IPAddress.Any, Port);
            listener.Start();
            BcTlsCrypto crypto = new BcTlsCrypto(new SecureRandom());
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread t = new Thread(() => Serve(module, crypto, client));
                t.IsBackground = true;
                t.Start();
            }
        }

        private static void Serve(SecureModule module, BcTlsCrypto crypto, TcpClient client)
        {
            string peer = client.Client.RemoteEndPoint.ToString();
            using (client)
            {
                try
                {
                    TlsServerProtocol tls = new TlsServerProtocol(client.GetStream());
                    tls.Accept(new SimTlsServer(crypto, module.Identity));
                    Program.Log("tcp 443: " + peer + " TLS 1.3 handshake done");
                    HttpRequest request;
                    while ((request = Read(tls.Stream)) != null)
                    {
                        HttpReply reply = module.Handle(request);
                        Program.Log("tcp 443 from " + peer + ": " + request.Method + " " + request.Path + " -> " + reply.Status);
                        Write(tls.Stream, reply);
                    }
                }
                catch (Exception ex)
                {
                    Program.Log("tcp 443: " + peer + " " + ex.GetType().Name + ": " + ex.Message);
                }
            }
            Program.Log("tcp 443: " + peer + " closed");
        }

        /// <summary>Sends one reply on a kept-alive connection.</summary>
        internal static void Write(Stream s, HttpReply reply)
        {
            byte[] body = Encoding.UTF8.GetBytes(reply.Body);
            string head = "HTTP/1.1 " + reply.Status + " " + (reply.Status == 200 ? "OK" : reply.Status == 401 ? "Unauthorized" : reply.Status == 400 ? "Bad Request" : "Not Found") + "\r\n" +
                "Content-Type: " + (reply.Body.StartsWith("{") ? "application/json" : reply.Body.StartsWith("<") ? "text/html" : "text/plain") + "\r\n" +
                "Content-Length: " + body.Length + "\r\n" +
                (reply.SetCookie == null ? "" : "Set-Cookie: " + reply.SetCookie + "; Path=/; Secure; HttpOnly\r\n") +
                (reply.Challenge == null ? "" : "WWW-Authenticate: " + reply.Challenge + "\r\n") +
                "Connection: keep-alive\r\n\r\n";
            byte[] bytes = new byte[Encoding.ASCII.GetByteCount(head) + body.Length];
            Encoding.ASCII.GetBytes(head, 0, head.Length, bytes, 0);
            Array.Copy(body, 0, bytes, bytes.Length - body.Length, body.Length);
            s.Write(bytes, 0, bytes.Length);
            s.Flush();
        }

        /// <summary>The next request on the connection: request line, headers, Content-Length bytes of body; null at its end.
        /// Lines may end in a bare LF, as the client's AppendLine gives them under Mono. A client that
        /// waits for "100 Continue" before its body gets it.</summary>
        internal static HttpRequest Read(Stream s)
        {
            List<byte> head = new List<byte>();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                head.Add((byte)b);
                int n = head.Count;
                if (b == '\n' && (n >= 2 && head[n - 2] == '\n' || n >= 3 && head[n - 2] == '\r' && head[n - 3] == '\n'))
                    break;
            }
            if (b < 0)
                return null;
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string[] first = lines[0].Split(' ');
            HttpRequest request = new HttpRequest { Method = first[0], Path = first.Length > 1 ? first[1] : "/", Body = "" };
            int length = 0;
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                string key = colon > 0 ? line.Substring(0, colon).Trim().ToLowerInvariant() : "";
                string value = colon > 0 ? line.Substring(colon + 1).Trim() : "";
                if (key == "content-length")
                    int.TryParse(value, out length);
                else if (key == "cookie")
                    request.Cookie = value;
                else if (key == "authorization")
                    request.Authorization = value;
                else if (key == "expect" && value.ToLowerInvariant() == "100-continue")
                {
                    byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                    s.Write(go, 0, go.Length);
                }
            }
            byte[] body = new byte[length];
            for (int got = 0, n; got < length; got += n)
                if ((n = s.Read(body, got, length - got)) <= 0)
                    return null;
            request.Data = body;
            request.Body = Encoding.UTF8.GetString(body);
            return request;
        }
    }
}
