// Stand-in for an Ethernet module's web service on HTTP port 80 (every module not in secure mode,
// not a coupler): HTTP/1.1 with kept-alive connections (SecureHttps.Read/Write). A WISE module's "/"
// is its web page (Wise.cs); another module's "/" is its page, as the Firmware tab's Edit (HTML) reads it
// without credentials: the HTML file last uploaded to it, else a page of its own. A request must carry
// Basic authorization with root and the module's password (--password), else it gets 401 with a Basic
// challenge, but for the EdgeHub binding's requests, which the program sends with none (s_unchallenged):
//   POST /file_xfer      a group configuration's file (FormGroupConfig.HttpUploadFileHelper), multipart
//                        form data: "length" (the file's size), "type" (0 firmware, 1 or 10
//                        configuration, 4 configuration with its IP settings, 2 HTML) and the
//                        file: kept as what it is (400 when the type is unknown or the size differs)
//   the certificate service, as the secure module's (SecureModule.cs: /PKIinfo, /SetCertProfile,
//   /GenKeyCert, /Gen_Status, /GetCert, /AddTrustCert, /?DIR(...) ...), whose modes include
//   registration by a CSR (0x04), and for it and the EdgeHub binding:
//     GET  /GenKeyCSR      a new key and its certificate signing request for the profile set, made in
//                          the background (/Gen_Status: PKI_Task 1 while busy, 2 with PKI_Status 1
//                          once made)
//     GET  /GetCSR         the request's base64 (DER), in lines of 64, without the PEM lines
//     POST /SetCert        the module's certificate (base64 DER) for that key
//     POST /AddB<n>TrustCert   broker n's CA certificate, a file (PEM) in multipart form data: trusted
//     POST /SetB<n>URLAPI      broker n's API address
// (the program's network page's Certificate tab on a module of hardware type CC 45, --hwtype CC45,
// the EdgeHub bind dialog's X.509 panel and group configuration's file jobs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;

namespace AdamDeviceSim
{
    static partial class Program
    {
        private static void StartWeb(Module eth)
        {
            Start("http " + WebPort, () => new WebService(eth).Run());   // its keys are made first
        }
    }

    /// <summary>The module's web service on port 80.</summary>
    class WebService
    {
        private static readonly Dictionary<string, string> s_fileTypes = new Dictionary<string, string>
        {
            { "0", "firmware" }, { "1", "configuration" }, { "10", "configuration" }, { "4", "configuration (with its IP settings)" }, { "2", "HTML file" },
        };
        // The EdgeHub bind dialogs' certificate steps and the device page's key read: the program's own
        // requests without credentials (FormEdgeHubCreateDevice, ConfigureX509Helper, FormMain's private key).
        private static readonly Regex s_unchallenged = new Regex(@"^/(PKIinfo|SetCertProfile|GenKeyCSR|Gen_Status|GetCSR|SetCert|GetKey|AddB\d+TrustCert|SetB\d+URLAPI)$");
        private readonly Module m_module;
        private readonly SecureModule m_pki;   // its certificates, as a secure module keeps them

        public WebService(Module module)
        {
            m_module = module;
            m_pki = new SecureModule(module);
            m_pki.PkiModes |= 0x04;
        }

        public void Run()
        {
            TcpListener listener = new TcpListener(IPAddress.Any, Program.WebPort);
            listener.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            string peer = client.Client.RemoteEndPoint.ToString();
            using (client)
            {
                try
                {
                    HttpRequest request;
                    while ((request = SecureHttps.Read(client.GetStream())) != null)
                    {
                        HttpReply reply = Handle(request);
                        Program.Log("http 80 from " + peer + ": " + request.Method + " " + request.Path + " -> " + reply.Status);
                        SecureHttps.Write(client.GetStream(), reply);
                    }
                }
                catch (Exception ex)
                {
                    Program.Log("http 80: " + peer + " " + ex.GetType().Name + ": " + ex.Message);
                }
            }
        }

        private HttpReply Handle(HttpRequest r)
        {
            if (m_module.ApSsid != null && (r.Path == "/" || r.Path.StartsWith("/?do")))
                return new HttpReply { Body = Program.WisePage(m_module, r.Path) };
            if (r.Path == "/" && r.Method == "GET")
                return new HttpReply { Body = Page() };
            string expected = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("root:" + m_module.Password));
            if (r.Authorization == null ? !s_unchallenged.IsMatch(r.Path) : r.Authorization != expected)
                return new HttpReply { Status = 401, Body = "Unauthorized", Challenge = "Basic realm=\"" + m_module.Name + "\"" };
            if (r.Path == "/file_xfer" && r.Method == "POST")
                return FileTransfer(r);
            return m_pki.WebCertificates(r);
        }

        /// <summary>The module's web page: the HTML file last uploaded, else its own.</summary>
        private string Page()
        {
            byte[] html;
            lock (m_module)
                if (m_module.Downloads.TryGetValue("HTML file", out html))
                    return Encoding.UTF8.GetString(html);
            return "<html>\n<head><title>" + m_module.Name + "</title></head>\n<body>\n<h1>" + m_module.Name + "</h1>\n<p>" + m_module.Description
                + "</p>\n<p>Firmware " + m_module.Firmware + "</p>\n</body>\n</html>\n";
        }

        private HttpReply FileTransfer(HttpRequest r)
        {
            Dictionary<string, byte[]> form = Form(r.Data);
            string type = form.ContainsKey("type") ? Encoding.ASCII.GetString(form["type"]) : "", kind;
            byte[] file;
            if (!s_fileTypes.TryGetValue(type, out kind) || !form.TryGetValue("file", out file) || !form.ContainsKey("length")
                || Encoding.ASCII.GetString(form["length"]) != file.Length.ToString())
            {
                Program.Log("http 80: file transfer of type '" + type + "' refused");
                return new HttpReply { Status = 400, Body = "Bad Request" };
            }
            lock (m_module)
                m_module.Downloads[kind] = file;
            Program.Log("http 80: " + kind + " received, " + file.Length + " bytes, kept");
            return new HttpReply { Body = "Done" };
        }

        /// <summary>The parts of multipart form data by name (the boundary is its first line).</summary>
        public static Dictionary<string, byte[]> Form(byte[] data)
        {
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(data);   // one char a byte
            Match first = Regex.Match(text, "--[^\r\n]+");
            if (!first.Success)
                return parts;
            string boundary = first.Value;
            foreach (string part in text.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int end = part.IndexOf("\r\n\r\n");
                Match name = Regex.Match(part, "name=\"([^\"]*)\"");
                if (end < 0 || !name.Success || name.Index > end)
                    continue;
                string value = part.Substring(end + 4);
                if (value.EndsWith("\r\n"))
                    value = value.Substring(0, value.Length - 2);
                parts[name.Groups[1].Value] = Encoding.GetEncoding("ISO-8859-1").GetBytes(value);
            }
            return parts;
        }
    }

    partial class SecureModule
    {
        public int PkiModes = 0x01 | 0x02;   // the certificate modes offered (CertificateModeBitMap)
        private AsymmetricCipherKeyPair m_csrKey;
        private byte[] m_csr;
        private readonly Dictionary<string, string> m_brokerApis = new Dictionary<string, string>();

        /// <summary>The certificate service as the module's web service offers it (WebService.cs): no session.</summary>
        public HttpReply WebCertificates(HttpRequest r)
        {
            lock (this)
            {
                bool post = r.Method == "POST";
                Match broker = Regex.Match(r.Path, @"^/(AddB|SetB)(\d)(TrustCert|URLAPI)$");
                if (r.Path.StartsWith("/?"))
                    return Command(r.Path.Substring(2));
                if (r.Path == "/GenKeyCSR")
                    return MakeCsr();
                if (r.Path == "/GetCSR")
                    return m_csr == null ? new HttpReply { Status = 404, Body = "Not found" }
                        : Text(string.Concat(Regex.Matches(Convert.ToBase64String(m_csr), ".{1,64}").Cast<Match>().Select(m => m.Value + "\n")));
                if (r.Path == "/SetCert" && post && m_csrKey != null)
                {
                    byte[] der = Convert.FromBase64String(r.Body.Trim());
                    Identity = new KeyCertificate { Key = m_csrKey, Der = der };
                    Program.Log("web: certificate " + X509CertificateStructure.GetInstance(der).Subject + " set for the CSR's key");
                    return Text("Done");
                }
                if (broker.Success && post && broker.Groups[1].Value == "AddB")
                {
                    byte[] pem = WebService.Form(r.Data).Values.FirstOrDefault();   // the one part, a file
                    if (pem == null)
                        return new HttpReply { Status = 400, Body = "Bad Request" };
                    byte[] der = Convert.FromBase64String(string.Concat(Encoding.ASCII.GetString(pem).Split('\n').Where(l => !l.StartsWith("-----")).Select(l => l.Trim())));
                    string name = "broker" + broker.Groups[2].Value + "-ca.der";
                    m_certs[1][name] = der;
                    Program.Log("web: broker " + broker.Groups[2].Value + " CA " + X509CertificateStructure.GetInstance(der).Subject + " trusted as " + name);
                    return Text("Done");
                }
                if (broker.Success && post)
                {
                    m_brokerApis[broker.Groups[2].Value] = r.Body.Trim();
                    Program.Log("web: broker " + broker.Groups[2].Value + " API address " + r.Body.Trim());
                    return Text("Done");
                }
                JObject body = null;
                try { body = r.Body.TrimStart().StartsWith("{") ? JObject.Parse(r.Body) : null; }
                catch (JsonException) { }
                return Certificates(post, r.Path, r.Body, body ?? new JObject());
            }
        }

        /// <summary>A new key and its signing request for the profile set, made in the background as a certificate is.</summary>
        private HttpReply MakeCsr()
        {
            if (m_pkiTask == 1)
                return Text("Busy");
            m_pkiTask = 1;
            string subject = ProfileSubject();
            new Thread(() =>
            {
                AsymmetricCipherKeyPair key = KeyCertificate.Make(subject, 1).Key;
                byte[] csr = new Pkcs10CertificationRequest("SHA256WITHRSA", new X509Name(subject), key.Public, null, key.Private).GetEncoded();
                lock (this)
                {
                    m_csrKey = key;
                    m_csr = csr;
                    m_pkiTask = 2;
                    m_pkiStatus = 1;
                }
                Program.Log("web: new key and certificate signing request " + subject);
            }) { IsBackground = true }.Start();
            return Text("Done");
        }
    }
}
