// Stand-in for a module in secure mode (the 63xx family; --secure 1): its search reply carries
// bit 0x02 in byte 71 (module status), it answers the secure UDP search of the program's own code
// (SecureModeApi.cs) and serves its REST API over HTTPS on TCP 443 (SecureHttps.cs), keeping what
// it is told in memory:
//   secure search (UDP 5048, packets starting "UCES", command in bytes 52-53, size in 54-55):
//     0x6000 key exchange: 56-59 55 AA 55 AA, 60-63 00 00 01 00, 65 key length, 66- the program's
//       X25519 public key (DER). The AES-128 key is the first 16 bytes of SHA-256 of the shared
//       secret; the acknowledgement carries 0 in bytes 60-63.
//     0x6010 query: 60-71 nonce, 72-87 tag, 88- the plain 60-byte query in AES-CCM; the answer is
//       the plain reply (network, module, serial) in AES-CCM, laid out the same way.
//   HTTPS (the account service and all else need the cookie adamsessionid of a login, else 401):
//     GET /account/login (a one-time seed), POST /account/login {seeddata, UN, PW} -> {status}
//       (1 admin, 2 user, 5 no such account, 6 wrong password, 17 unknown seed); /account/logout,
//       /account/list {Levels: [{Level, Accs: [{ID, UN, ED}]}]}, POST /account/create, update,
//       delete -> {status} (AuthStatus), GET/POST /account/SNTPsync
//     /cfg/NetworkSetting, /ctl/NetworkSetting (the same state as the search's), /cfg/sensor/profile
//       (the module's I/O: SecureIo.cs),
//       /cfg|ctl/UserDefMBAddr, /cfg|ctl/AccessControl: a POST changes the keys it carries
//     certificates: /PKIinfo, /SetCertProfile, /GenKeyCert, /GenNextKeyCert[/rsa_sha256] (a new
//       key and self-signed certificate, made in the background: /Gen_Status and
//       /pki/generation-status give PKI_Task 1 while busy, 2 when ready, PKI_Status 2 once made),
//       /GetCert (PEM), /AddTrustCert, and the commands
//       /?DIR|GETCERTIFI|UNLINK|TRUSTED(//pki/DefaultApplicationGroup/<trusted|rejected>/certs/<name>)
//     event log: /eventlog/query?offset=&limit= (newest first, 32 hex digits a record),
//       /eventlog/delete (a task), /task/<id> (status 1 running, 2 done). A record: 0-7 the time
//       (Windows file time, big-endian), 8 event id, 9 user id << 4 | 0x08 on success, 10-13
//       remark, 14-15 CRC-16 (Modbus) over the first 14 bytes with the time in little-endian order,
//       as EventLogParser.CheckCrc computes it.
// Accounts: admin (level Admin, ID 1) with the module's password (--password, 00000000).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace AdamDeviceSim
{
    partial class ConfigService
    {
        private byte[] m_aesKey;   // of the last key exchange

        /// <summary>The answer to a secure search packet, or null (none from a module not in secure mode).</summary>
        private byte[] SecureRequest(byte[] b, int n, EndPoint from)
        {
            if ((m_module.ModuleStatus[1] & 0x02) == 0)
                return null;
            int command = (b[52] << 8) | b[53], size = Math.Min(n, 56 + ((b[54] << 8) | b[55]));
            if (command == 0x6000 && size >= 66 + b[65])
            {
                byte[] der = b.Skip(66).Take(b[65]).ToArray();
                byte[] secret = SubjectPublicKeyInfo.GetInstance(Asn1Object.FromByteArray(der)).PublicKey.GetBytes();
                // The program agrees on its key with the fixed peer key u = 9, the curve's base
                // point (SecureModeApi.RefreshAes), so the secret it derives is its own public key.
                using (SHA256 sha = SHA256.Create())
                    m_aesKey = sha.ComputeHash(secret).Take(16).ToArray();
                Program.Log("udp 5048 from " + from + ": secure key exchange -> acknowledged");
                return SecureHeader(command, 64);
            }
            if (command == 0x6010 && m_aesKey != null && size > 88)
            {
                byte[] query;
                try
                {
                    query = Ccm(false, b.Skip(60).Take(12).ToArray(), b.Skip(88).Take(size - 88).Concat(b.Skip(72).Take(16)).ToArray());
                }
                catch (Exception)
                {
                    Program.Log("udp 5048 from " + from + ": secure query that does not decrypt, ignored");
                    return null;
                }
                byte[] info = query.Length >= 56 ? Info(query[53]) : null;
                Program.Log("udp 5048 from " + from + ": secure query " + (query.Length >= 56 ? query[53] : -1) + " -> " + (info == null ? "no answer" : info.Length + " bytes"));
                if (info == null)
                    return null;
                byte[] nonce = Guid.NewGuid().ToByteArray().Take(12).ToArray();
                byte[] sealedInfo = Ccm(true, nonce, info);
                byte[] reply = SecureHeader(command, 88 + info.Length);
                Array.Copy(nonce, 0, reply, 60, 12);
                Array.Copy(sealedInfo, info.Length, reply, 72, 16);
                Array.Copy(sealedInfo, 0, reply, 88, info.Length);
                return reply;
            }
            return null;
        }

        private byte[] SecureHeader(int command, int size)
        {
            byte[] p = Header(size, (byte)command);
            Array.Copy(Encoding.ASCII.GetBytes("UCES"), p, 4);
            Array.Clear(p, 20, 8);
            p[52] = (byte)(0x80 | command >> 8);
            p[56] = p[58] = 0x55;
            p[57] = p[59] = 0xAA;
            return p;
        }

        /// <summary>AES-128-CCM with a 16-byte tag after the ciphertext.</summary>
        private byte[] Ccm(bool encrypt, byte[] nonce, byte[] input)
        {
            CcmBlockCipher ccm = new CcmBlockCipher(new AesEngine());
            ccm.Init(encrypt, new AeadParameters(new KeyParameter(m_aesKey), 128, nonce, null));
            byte[] output = new byte[ccm.GetOutputSize(input.Length)];
            int len = ccm.ProcessBytes(input, 0, input.Length, output, 0);
            len += ccm.DoFinal(output, len);
            return output.Take(len).ToArray();
        }
    }

    static partial class Program
    {
        private static void StartSecure(Module eth)
        {
            eth.ModuleStatus[1] |= 0x02;
            SecureModule secure = new SecureModule(eth);
            Log("secure mode: tcp 443 (TLS 1.3), account admin");
            Start("tcp 443", () => SecureHttps.Run(secure));
        }
    }

    /// <summary>The REST services of a module in secure mode and what they keep.</summary>
    partial class SecureModule
    {
        private class Account
        {
            public int Id, Level;   // 1 admin, 2 user
            public string Name, Password;
            public DateTime Expiry = DateTime.Now.AddDays(180);
        }

        private const int MaxAccounts = 8;
        private readonly Module m_module;
        private readonly List<Account> m_accounts = new List<Account>();
        private readonly Dictionary<string, Account> m_sessions = new Dictionary<string, Account>();
        private readonly HashSet<string> m_seeds = new HashSet<string>();
        private readonly List<byte[]> m_events = new List<byte[]>();   // oldest first
        private readonly Dictionary<string, DateTime> m_tasks = new Dictionary<string, DateTime>();
        private readonly JObject m_accessControl = new JObject { ["CtlMd"] = 0 };
        private readonly JObject m_modbusAddresses = new JObject();
        private readonly JObject m_sntp = new JObject { ["Host"] = "pool.ntp.org", ["Interval"] = 3600 };
        private readonly Dictionary<string, byte[]>[] m_certs = { new Dictionary<string, byte[]>(), new Dictionary<string, byte[]>() };   // rejected, trusted
        private JObject m_certProfile = new JObject { ["CN"] = "module", ["Day"] = 365 };
        private int m_pkiMode = 0x02, m_pkiTask = 2, m_pkiStatus;
        private int m_enLocate;
        public KeyCertificate Identity;   // the module's key and certificate, which TLS presents

        public SecureModule(Module module)
        {
            m_module = module;
            m_accounts.Add(new Account { Id = 1, Level = 1, Name = "admin", Password = module.Password });
            for (int i = 0; i < 8; i++)
            {
                m_accessControl["EN" + i] = 0;
                m_accessControl["IP" + i] = "0.0.0.0";
                m_accessControl["MAC" + i] = "00:00:00:00:00:00";
            }
            // The module's own table: its coil items, then its register items, one after another,
            // each in blocks of 16.
            int[] next = { 1, 1 };
            Model model = module.Model;
            foreach (var item in new[] { Tuple.Create("0x_DIStatus", model.Di), Tuple.Create("0x_DOStatus", model.Do),
                Tuple.Create("4x_AIVal", model.Ai), Tuple.Create("4x_DIStatus", model.Di), Tuple.Create("4x_DOStatus", model.Do) })
            {
                int k = item.Item1[0] == '0' ? 0 : 1;
                if (item.Item2 == 0)
                    continue;
                m_modbusAddresses[item.Item1] = item.Item1.Substring(0, 2) + next[k].ToString("0000");
                next[k] += (item.Item2 + 15) / 16 * 16;
            }
            string name = "ADAM-" + model.Number;
            Identity = KeyCertificate.Make("CN=" + name + ", O=Module", 365);
            KeyCertificate ca = KeyCertificate.Make("CN=Plant CA, O=Plant", 3650);
            m_certs[1]["plant-ca.der"] = ca.Der;
            m_certs[0]["client01.der"] = KeyCertificate.Make("CN=client01, O=Plant", 365, ca).Der;
            Record(0x20, 0, true, 0);
            Record(0x21, 0, true, 0);
        }

        /// <summary>Appends an event log record (see the top of this file).</summary>
        private void Record(byte eventId, int userId, bool ok, params byte[] remark)
        {
            byte[] r = new byte[16];
            byte[] time = BitConverter.GetBytes((ulong)DateTime.UtcNow.ToFileTimeUtc());   // little-endian
            for (int i = 0; i < 8; i++)
                r[i] = time[7 - i];
            r[8] = eventId;
            r[9] = (byte)(userId << 4 | (ok ? 0x08 : 0));
            Array.Copy(remark, 0, r, 10, Math.Min(4, remark.Length));
            ushort crc = Program.Crc16(time.Concat(r.Skip(8).Take(6)).ToArray(), 14);
            r[14] = (byte)(crc >> 8);
            r[15] = (byte)crc;
            m_events.Add(r);
        }

        private static HttpReply Json(object o)
        {
            return new HttpReply { Body = JsonConvert.SerializeObject(o, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii }) };
        }

        private static HttpReply Status(int status) { return Json(new { status }); }

        private static HttpReply Text(string text) { return new HttpReply { Body = text }; }

        private static string Random16() { return Guid.NewGuid().ToString("N"); }

        private static void Merge(JObject into, JObject from)
        {
            foreach (var p in from.Properties().Where(p => p.Name != "cfg_id"))
                into[p.Name] = p.Value;
        }

        public HttpReply Handle(HttpRequest r)
        {
            lock (this)
            {
                JObject body = null;
                try { body = r.Body.TrimStart().StartsWith("{") ? JObject.Parse(r.Body) : null; }
                catch (JsonException) { }
                bool post = r.Method == "POST";
                if (r.Path == "/account/login")
                    return post ? Login(body) : Seed();
                Account user = null;
                string cookie = (r.Cookie ?? "").Split(';').Select(c => c.Trim()).FirstOrDefault(c => c.StartsWith("adamsessionid="));
                if (cookie == null || !m_sessions.TryGetValue(cookie.Substring(14), out user))
                    return new HttpReply { Status = 401, Body = "{\"status\":16}" };
                string path = r.Path, query = "";
                if (path.StartsWith("/?"))
                    return Command(path.Substring(2));
                if (path.Contains("?"))
                {
                    query = path.Substring(path.IndexOf('?') + 1);
                    path = path.Substring(0, path.IndexOf('?'));
                }
                body = body ?? new JObject();
                switch (path)
                {
                    case "/account/logout":
                        m_sessions.Remove(cookie.Substring(14));
                        Record(0x04, user.Id, true, (byte)user.Id);
                        return Status(8);
                    case "/account/list":
                        return Json(new { Levels = new[] { 1, 2 }.Select(level => new { Level = level == 1 ? "Admin" : "User",
                            Accs = m_accounts.Where(a => a.Level == level).Select(a => new { ID = a.Id, UN = a.Name, ED = a.Expiry.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) }) }) });
                    case "/account/create":
                        return CreateAccount(user, body);
                    case "/account/update":
                        return UpdateAccount(user, body);
                    case "/account/delete":
                        return DeleteAccount(user, body);
                    case "/account/SNTPsync":
                        if (post)
                        {
                            Merge(m_sntp, body);
                            return Status(0);
                        }
                        JObject sntp = (JObject)m_sntp.DeepClone();
                        sntp["Time"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                        return Json(sntp);
                    case "/cfg/NetworkSetting":
                        return Json(NetworkSetting());
                    case "/ctl/NetworkSetting":
                        return SetNetworkSetting(user, body);
                    case "/cfg/sensor/profile":
                        Model m = m_module.Model;
                        return Json(new { Id = "ADAM-" + m.Number, FwVer = m_module.Firmware, MCh = m.Di + m.Do + m.Ai + m.Ao, DIn = m.Di, DOn = m.Do, AIn = m.Ai, AOn = m.Ao });
                    case "/cfg/UserDefMBAddr":
                        return Json(m_modbusAddresses);
                    case "/ctl/UserDefMBAddr":
                        Merge(m_modbusAddresses, body);
                        Program.Log("secure: Modbus addresses now " + m_modbusAddresses.ToString(Formatting.None));
                        return Status(0);
                    case "/cfg/AccessControl":
                        return Json(m_accessControl);
                    case "/ctl/AccessControl":
                        Merge(m_accessControl, body);
                        Program.Log("secure: access control now " + m_accessControl.ToString(Formatting.None));
                        return Status(0);
                    case "/eventlog/query":
                        return QueryEvents(query);
                    case "/eventlog/delete":
                        string id = Random16();
                        m_tasks[id] = DateTime.Now;
                        return Json(new { status = 1, taskId = id, statusUrl = "/task/" + id, pollInterval = 1 });
                }
                if (path.StartsWith("/task/"))
                    return DeleteTask(user, path.Substring(6));
                if (path == "/data" || path.StartsWith("/cfg/sensor/") || path.StartsWith("/ctl/sensor/"))
                    return Sensor(post, path, body);   // SecureIo.cs
                return Certificates(post, path, r.Body, body);
            }
        }

        private HttpReply Seed()
        {
            string seed = Random16();
            m_seeds.Add(seed);
            return Json(new { seeddata = seed });
        }

        private HttpReply Login(JObject body)
        {
            string seed = (string)body?["seeddata"], name = (string)body?["UN"], password = (string)body?["PW"];
            Account a = m_accounts.FirstOrDefault(x => x.Name == name);
            int status = seed == null || !m_seeds.Remove(seed) ? 17 : a == null ? 5 : a.Password != password ? 6 : a.Level;
            Record(0x03, a == null ? 0 : a.Id, status <= 2, (byte)(a == null ? 0 : a.Id));
            Program.Log("secure: login '" + name + "' -> status " + status);
            HttpReply reply = Status(status);
            if (status <= 2)
            {
                string session = Random16();
                m_sessions[session] = a;
                reply.SetCookie = "adamsessionid=" + session;
            }
            return reply;
        }

        private HttpReply CreateAccount(Account user, JObject body)
        {
            string name = (string)body["New_UN"], password = (string)body["New_PW"];
            int level = (int?)body["Level"] ?? 2;
            int status = user.Level != 1 ? 16 : m_accounts.Any(a => a.Name == name) ? 10 : m_accounts.Count >= MaxAccounts ? 11
                : string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password) || password != (string)body["Re_PW"] || level < 1 || level > 2 ? 14 : 9;
            if (status == 9)
            {
                Account a = new Account { Id = m_accounts.Max(x => x.Id) + 1, Level = level, Name = name, Password = password };
                m_accounts.Add(a);
                Record(0x01, user.Id, true, (byte)a.Id, (byte)level);
            }
            Program.Log("secure: create account '" + name + "' -> status " + status);
            return Status(status);
        }

        private HttpReply UpdateAccount(Account user, JObject body)
        {
            Account a = m_accounts.FirstOrDefault(x => x.Name == (string)body["UN"]);
            string newName = (string)body["New_UN"], password = (string)body["New_PW"];
            int status = a == null ? 5 : a != user && user.Level != 1 ? 16 : a.Password != (string)body["PW"] ? 13
                : string.IsNullOrEmpty(newName) || string.IsNullOrEmpty(password) || password != (string)body["Re_PW"]
                  || newName != a.Name && m_accounts.Any(x => x.Name == newName) ? 14 : 12;
            if (status == 12)
            {
                a.Name = newName;
                a.Password = password;
                a.Expiry = DateTime.Now.AddDays(180);
            }
            if (a != null)
                Record(0x05, user.Id, status == 12, (byte)a.Id);
            Program.Log("secure: update account '" + (string)body["UN"] + "' -> status " + status);
            return Status(status);
        }

        private HttpReply DeleteAccount(Account user, JObject body)
        {
            Account a = m_accounts.FirstOrDefault(x => x.Name == (string)body["UN"]);
            string password = (string)body["PW"];
            int status = a == null ? 5 : a != user && user.Level != 1 ? 16 : password != a.Password && password != user.Password ? 6
                : a.Level == 1 && m_accounts.Count(x => x.Level == 1) == 1 ? 16 : 15;
            if (status == 15)
            {
                m_accounts.Remove(a);
                foreach (string s in m_sessions.Where(kv => kv.Value == a).Select(kv => kv.Key).ToList())
                    m_sessions.Remove(s);
            }
            if (a != null)
                Record(0x02, user.Id, status == 15, (byte)a.Id);
            Program.Log("secure: delete account '" + (string)body["UN"] + "' -> status " + status);
            return Status(status);
        }

        private JObject NetworkSetting()
        {
            Module m = m_module;
            return new JObject
            {
                ["ipMd"] = m.EthernetMode, ["ipaddr"] = new IPAddress(m.Ip).ToString(), ["subnet"] = new IPAddress(m.Subnet).ToString(),
                ["gateway"] = new IPAddress(m.Gateway).ToString(), ["hostIdle"] = m.HostIdle, ["devName"] = m.Name,
                ["devDesc"] = m.Description, ["EnLocate"] = m_enLocate, ["reset2FacDef"] = 0,
            };
        }

        /// <summary>Applies the keys the request carries to the module's state (the search reports the same).</summary>
        private HttpReply SetNetworkSetting(Account user, JObject body)
        {
            Module m = m_module;
            lock (m)
            {
                byte[][] fields = { m.Ip, m.Subnet, m.Gateway };
                string[] keys = { "ipaddr", "subnet", "gateway" };
                IPAddress address;
                string bad = keys.FirstOrDefault(k => body[k] != null && !IPAddress.TryParse((string)body[k], out address));
                if (bad != null)   // a value that is no address is refused, and nothing is applied
                {
                    Program.Log("secure: network setting refused, " + bad + " " + body[bad]);
                    return new HttpReply { Status = 400, Body = "{\"status\":1}" };
                }
                for (int i = 0; i < 3; i++)
                {
                    if (body[keys[i]] == null || !IPAddress.TryParse((string)body[keys[i]], out address))
                        continue;
                    byte[] value = address.GetAddressBytes();
                    if (value.SequenceEqual(fields[i]))
                        continue;
                    Array.Copy(value, fields[i], 4);
                    Record((byte)(0x40 + i), user.Id, true, value);
                }
                m.EthernetMode = (byte?)body["ipMd"] ?? m.EthernetMode;
                m.HostIdle = (int?)body["hostIdle"] ?? m.HostIdle;
                m.Name = (string)body["devName"] ?? m.Name;
                m.Description = (string)body["devDesc"] ?? m.Description;
                m_enLocate = (int?)body["EnLocate"] ?? m_enLocate;
            }
            Program.Log("secure: network setting now " + NetworkSetting().ToString(Formatting.None) + " (kept in memory)");
            return Status(0);
        }

        private HttpReply QueryEvents(string query)
        {
            Dictionary<string, int> q = query.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => { int v; int.TryParse(p[1], out v); return v; });
            int offset = q.ContainsKey("offset") ? q["offset"] : 0, limit = q.ContainsKey("limit") ? q["limit"] : 100;
            IEnumerable<byte[]> newestFirst = Enumerable.Reverse(m_events);
            return Json(new
            {
                metadata = new { total = m_events.Count, offset, limit },
                logs = newestFirst.Skip(offset).Take(limit).Select(r => string.Concat(r.Select(b => b.ToString("X2")))),
            });
        }

        /// <summary>A delete task runs for a second; when done the log holds only the record of its clearing.</summary>
        private HttpReply DeleteTask(Account user, string id)
        {
            DateTime started;
            if (!m_tasks.TryGetValue(id, out started))
                return new HttpReply { Status = 404, Body = "{\"status\":3}" };
            bool done = started == DateTime.MaxValue || DateTime.Now - started >= TimeSpan.FromSeconds(1);
            if (done && started != DateTime.MaxValue)
            {
                m_events.Clear();
                Record(0x50, user.Id, true, 0);
                Program.Log("secure: event log cleared");
                m_tasks[id] = DateTime.MaxValue;
            }
            return Json(new { metadata = new { }, task = new { taskId = id, status = done ? 2 : 1, error = 0 } });
        }

        /// <summary>"DIR(//pki/DefaultApplicationGroup/trusted/certs/)" and the like.</summary>
        private HttpReply Command(string command)
        {
            int open = command.IndexOf('(');
            string verb = open > 0 ? command.Substring(0, open) : command;
            string[] parts = command.Substring(open + 1).TrimEnd(')').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // pki, DefaultApplicationGroup, trusted|rejected, certs[, name]
            if (parts.Length < 4)
                return new HttpReply { Status = 404, Body = "Not found" };
            Dictionary<string, byte[]> list = m_certs[parts[2] == "trusted" ? 1 : 0];
            string name = parts.Length > 4 ? Uri.UnescapeDataString(parts[4]) : null;
            byte[] der;
            switch (verb)
            {
                case "DIR":
                    return Text(string.Join("\r\n", list.Keys));
                case "GETCERTIFI":
                    return name != null && list.TryGetValue(name, out der) ? Text(Convert.ToBase64String(der)) : new HttpReply { Status = 404, Body = "Not found" };
                case "UNLINK":
                case "TRUSTED":
                    if (name == null || !list.TryGetValue(name, out der))
                        return new HttpReply { Status = 404, Body = "Not found" };
                    list.Remove(name);
                    if (verb == "TRUSTED")
                        m_certs[1][name] = der;
                    Program.Log("secure: certificate " + name + (verb == "TRUSTED" ? " trusted" : " removed"));
                    return Text("Done");
            }
            return new HttpReply { Status = 404, Body = "Not found" };
        }

        /// <summary>The subject of the certificate profile set ("CN=..., O=...").</summary>
        private string ProfileSubject()
        {
            return string.Join(", ", new[] { "CN", "OU", "O", "L", "ST", "C" }
                .Where(k => !string.IsNullOrEmpty((string)m_certProfile[k])).Select(k => k + "=" + (string)m_certProfile[k]));
        }

        private HttpReply Certificates(bool post, string path, string text, JObject body)
        {
            switch (path)
            {
                case "/PKIinfo":
                    if (!post)
                        return Json(new { SupSer = PkiModes, Md = m_pkiMode });
                    m_pkiMode = (int?)body["Md"] ?? m_pkiMode;
                    return Text("Done");
                case "/SetCertProfile":
                    m_certProfile = body;
                    return Text("Done");
                case "/GenKeyCert":
                case "/GenNextKeyCert":
                case "/GenNextKeyCert/rsa_sha256":
                    if (m_pkiTask == 1)
                        return Text("Busy");
                    m_pkiTask = 1;
                    string subject = ProfileSubject();
                    int days = (int?)m_certProfile["Day"] ?? 365;
                    new Thread(() =>
                    {
                        KeyCertificate made = KeyCertificate.Make(subject, days);
                        lock (this)
                        {
                            Identity = made;
                            m_pkiTask = 2;
                            m_pkiStatus = 2;
                        }
                        Program.Log("secure: new key and certificate " + subject);
                    }) { IsBackground = true }.Start();
                    return Text("Done");
                case "/Gen_Status":
                case "/pki/generation-status":
                    return Json(new { PKI_Task = m_pkiTask, PKI_Status = m_pkiStatus });
                case "/GetCert":
                case "/GetCert/rsa_sha256":
                    return Text(Identity.CertificatePem);
                case "/AddTrustCert":
                    // a certificate file in base64: DER, or PEM whose own base64 is taken; any other file is refused
                    byte[] der;
                    string name;
                    try
                    {
                        der = Convert.FromBase64String(text.Trim());
                        string pem = Encoding.ASCII.GetString(der);
                        if (pem.StartsWith("-----BEGIN"))
                            der = Convert.FromBase64String(string.Concat(pem.Split('\n').Where(l => !l.StartsWith("-----")).Select(l => l.Trim())));
                        name = X509CertificateStructure.GetInstance(der).Subject.GetValueList(X509Name.CN).FirstOrDefault() ?? "certificate";
                    }
                    catch (Exception e)
                    {
                        Program.Log("secure: add certificate refused, not a certificate (" + e.GetType().Name + ")");
                        return new HttpReply { Status = 400, Body = "Failed" };
                    }
                    m_certs[1][name + ".der"] = der;
                    Program.Log("secure: certificate " + name + ".der added to the trusted list");
                    return Text("Done");
            }
            return new HttpReply { Status = 404, Body = "Not found" };
        }
    }
}
