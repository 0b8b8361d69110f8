// Stand-in for the EdgeHub cloud service: the HTTP API that the EdgeHub library calls
// (Advantech.Cloud/src/EdgeHub/Library/EdgeHubLib.cs), answered from what it was told. One account
// (--user, --password) with one tenant and one organisation; a login sets a session cookie that
// every later call must carry (401 without it). Devices are created, listed, deleted and given
// credentials that point at the broker (--broker host:port, --broker-user, --broker-password). A
// device's status, address and profile are what the module itself publishes on the broker
// ("Advantech/<MAC>/Device_Status"). Configuration files uploaded to the group configuration are
// kept; notifying devices publishes "Advantech/<MAC>/set/ota" with the file's download address
// (GET /connect/device/groupconfig/file/<id>), and each module's answer on ".../ack/set/ota" is logged.
// A firmware upgrade (of the firmware it was told it holds) is recorded per device as an OTA task.
// A device created with X.509 (useX509, its certificate signing request in x509CsrRmq) gets a
// certificate for the request's key, signed by the service's own CA; its credential's x509 then
// carries status 1, the CA and the certificate (base64 of PEM), else status 0. The certificate
// profile a module's request is made for: GET /connect/cert/profile (the organisation, vhost "edgehub").
// Usage: mono EdgeHubSim.exe [--port 8080] [--user user@example.com] [--password edgehub]
//        [--tenant Plant] [--org "Line A"] [--broker 10.77.0.2:1883] [--address 10.77.0.2]
//        [--device name,ADAM-6017,MAC (a device created before)] [--firmware id,id (firmware it holds)]
// One line per request goes to stdout; it stops on Ctrl+C or when its standard input closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Advantech.AdamMqttClientHelper;
using Mqtt_managedClient;
using Newtonsoft.Json.Linq;

namespace EdgeHubSim
{
    static class Program
    {
        private static readonly Dictionary<string, string> s_opt = new Dictionary<string, string>
        {
            { "port", "8080" }, { "user", "user@example.com" }, { "password", "edgehub" }, { "tenant", "Plant" }, { "org", "Line A" },
            { "broker", "10.77.0.2:1883" }, { "broker-user", "" }, { "broker-password", "" }, { "address", "10.77.0.2" },
        };
        private const int OrgId = 1;
        // The products the service can bind (catalogue "ADAM").
        private static readonly int[] s_products = { 6017, 6018, 6024, 6050, 6051, 6052, 6060, 6066, 6217, 6224, 6250, 6251, 6256, 6260, 6266 };
        private static readonly List<JObject> s_devices = new List<JObject>();
        private static readonly Dictionary<string, JObject> s_status = new Dictionary<string, JObject>();
        private static readonly List<JObject> s_configs = new List<JObject>();
        private static readonly List<JObject> s_ota = new List<JObject>();
        private static readonly HashSet<string> s_sessions = new HashSet<string>();
        private static int s_nextId = 1;
        private static MqttConnection s_broker;

        internal static void Log(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
        }

        private static string ProductName(int number)
        {
            return "ADAM-" + number + (number == 6018 ? "P" : "");
        }

        private static JObject Credential(JObject device)
        {
            string[] broker = s_opt["broker"].Split(':');
            return new JObject
            {
                { "devId", device["devid"] },
                { "protocols", new JObject { { "mqtt", new JObject { { "host", broker[0] }, { "port", int.Parse(broker[1]) }, { "ssl", false },
                    { "username", s_opt["broker-user"] }, { "password", s_opt["broker-password"] } } } } },
                { "x509", device["x509"] ?? new JObject { { "status", 0 } } },
            };
        }

        /// <summary>The device as listed: its status and address as the module last published them.</summary>
        private static JObject Listed(JObject device)
        {
            JObject listed = (JObject)device.DeepClone();
            JObject status;
            lock (s_status)
                s_status.TryGetValue((string)device["mac"], out status);
            listed["active"] = status != null && (string)status["status"] == "connect" ? 1 : 0;
            listed["ipAddr"] = status != null ? status["ipaddr"] : "";
            return listed;
        }

        private static JObject DeviceById(string id)
        {
            lock (s_devices)
                return s_devices.FirstOrDefault(d => (string)d["devid"] == id);
        }

        /// <summary>The answer to one request: status code and JSON body.</summary>
        private static Tuple<int, JToken> Answer(HttpListenerRequest req, HttpListenerResponse resp, JToken body)
        {
            string path = req.Url.AbsolutePath;
            string[] parts = path.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            Func<string, JToken> error = message => new JObject { { "message", message } };
            if (path.EndsWith("/connect/login") && req.HttpMethod == "POST")
            {
                if ((string)body["username"] != s_opt["user"] || (string)body["password"] != s_opt["password"])
                    return Tuple.Create(400, error("Incorrect user name or password"));
                string token = Guid.NewGuid().ToString("N");
                lock (s_sessions)
                    s_sessions.Add(token);
                resp.AppendCookie(new Cookie("EIToken", token, "/"));
                JArray org = new JArray { new JObject { { "orgId", OrgId }, { "name", s_opt["org"] } } };
                JArray tenant = new JArray { new JObject { { "tenantId", "T-1" }, { "name", s_opt["tenant"] }, { "org", org } } };
                return Tuple.Create(200, (JToken)new JObject { { "tokenType", "Bearer" }, { "accessToken", token }, { "expiresIn", 3600 }, { "tenant", tenant } });
            }
            if (path.EndsWith("/connect/device/groupconfig/file/" + last) && req.HttpMethod == "GET")
            {
                JObject file;
                lock (s_configs)
                    file = s_configs.FirstOrDefault(c => (string)c["_id"] == last);
                return file == null ? Tuple.Create(404, error("no such file")) : Tuple.Create(200, (JToken)file);
            }
            Cookie cookie = req.Cookies["EIToken"];
            lock (s_sessions)
                if (cookie == null || !s_sessions.Contains(cookie.Value))
                    return Tuple.Create(401, error("Token expired"));
            string[] after = parts.SkipWhile(p => p != "connect").Skip(1).ToArray();
            string route = req.HttpMethod + " " + string.Join("/", after.Take(after.Length - (last.All(char.IsDigit) ? 1 : 0)));
            switch (route)
            {
                case "GET cert/profile":
                    return Tuple.Create(200, (JToken)new JObject { { "organization", s_opt["org"] }, { "vhost", "edgehub" } });
                case "POST set/tenant":
                    return (string)body["tenant"] == "T-1" ? Tuple.Create(200, (JToken)new JObject()) : Tuple.Create(400, error("no such tenant"));
                case "POST token/refresh":
                    return Tuple.Create(200, (JToken)new JObject());
                case "GET product/list":
                    JArray products = new JArray(s_products.Select(n => new JObject { { "_id", n }, { "name", ProductName(n) }, { "protocoltype", 4 } }));
                    return Tuple.Create(200, (JToken)new JArray { new JObject { { "catId", 1 }, { "name", "ADAM" }, { "producttype", 1 }, { "products", products } } });
                case "GET device/list":
                    string[] types = (req.QueryString["type"] ?? "").Split(',');
                    lock (s_devices)
                        return Tuple.Create(200, (JToken)new JArray(s_devices.Where(d => (string)d["orgId"] == req.QueryString["orgId"] && types.Contains((string)d["type"])).Select(Listed)));
                case "POST device/create":
                    int product = ((JArray)body["prod_id"]).Select(p => (int)p).FirstOrDefault();
                    string name = (string)body["name"]["en"], mac = (string)body["serialNo"];
                    lock (s_devices)
                    {
                        if (!s_products.Any(n => n == product))
                            return Tuple.Create(400, error("unknown product"));
                        if (string.IsNullOrWhiteSpace(name))
                            return Tuple.Create(400, (JToken)new JObject { { "code", 4004 }, { "result", "Device name is empty" } });
                        if (s_devices.Any(d => (string)d["mac"] == mac))
                            return Tuple.Create(400, (JToken)new JObject { { "code", 4001 }, { "result", "MAC address repeated" } });
                        if (s_devices.Any(d => (string)d["name"] == name))
                            return Tuple.Create(400, (JToken)new JObject { { "code", 4002 }, { "result", "Device name repeated" } });
                        JObject device = new JObject { { "devid", s_nextId++ }, { "name", name }, { "type", ProductName(product) }, { "mac", mac },
                            { "deviceserial", mac }, { "model", ProductName(product) }, { "orgId", (int)body["orgId"] } };
                        if ((bool?)body["useX509"] == true)
                            device["x509"] = X509.Sign((string)body["x509CsrRmq"]);   // X509.cs
                        s_devices.Add(device);
                        return Tuple.Create(200, (JToken)new JObject { { "devId", device["devid"] } });
                    }
                case "POST device/credential":
                    JObject owner;
                    lock (s_devices)
                        owner = s_devices.FirstOrDefault(d => (string)d["mac"] == (string)body["deviceMac"] && (int)d["orgId"] == (int)body["orgId"]);
                    return owner == null ? Tuple.Create(404, error("no such device")) : Tuple.Create(200, (JToken)Credential(owner));
                case "POST device/credential/list":
                    IEnumerable<JObject> known = body["id"].Select(id => DeviceById((string)id)).Where(d => d != null);
                    return Tuple.Create(200, (JToken)new JArray(known.Select(Credential)));
                case "GET device/profile":
                    JObject profiled = DeviceById(last);
                    JObject reported = null;
                    if (profiled != null)
                        lock (s_status)
                            reported = s_status.ContainsKey((string)profiled["mac"]) ? (JObject)s_status[(string)profiled["mac"]]["profile"] : null;
                    return reported == null ? Tuple.Create(404, error("no profile reported")) :
                        Tuple.Create(200, (JToken)new JObject { { "channel", new JArray { reported } }, { "ioConfig", new JArray { new JObject() } } });
                case "DELETE device/delete":
                    lock (s_devices)
                        return s_devices.RemoveAll(d => (string)d["devid"] == last) > 0 ? Tuple.Create(200, (JToken)new JObject()) : Tuple.Create(404, error("no such device"));
                case "POST device/groupconfig":
                    JObject config = (JObject)body.DeepClone();
                    lock (s_configs)
                    {
                        config["_id"] = "cfg-" + (s_configs.Count + 1);
                        s_configs.Add(config);
                    }
                    return Tuple.Create(200, (JToken)new JObject { { "_id", config["_id"] } });
                case "GET device/groupconfig":
                    lock (s_configs)
                        return Tuple.Create(200, (JToken)new JArray(s_configs.Select(c => new JObject { { "_id", c["_id"] }, { "fileName", c["fileName"] }, { "module", c["module"] } })));
                case "DELETE device/groupconfig":
                    lock (s_configs)
                        s_configs.RemoveAll(c => body["filters"].Any(f => (string)f == (string)c["_id"]));
                    return Tuple.Create(200, (JToken)new JObject());
                case "POST device/groupconfig/ota":
                    string url = "http://" + s_opt["address"] + ":" + s_opt["port"] + "/connect/device/groupconfig/file/" + body["groupconfig"];
                    foreach (JToken id in body["id"])
                    {
                        JObject target = DeviceById((string)id);
                        if (target != null)
                            s_broker.Publish("Advantech/" + target["mac"] + "/set/ota",
                                Encoding.UTF8.GetBytes(new JObject { { "cmd", body["cmd"] }, { "url", url }, { "cfg_id", "ota-" + id } }.ToString()), 0, false, 0);
                    }
                    return Tuple.Create(200, (JToken)new JObject());
                case "GET device/firmware/dev":
                    return Tuple.Create(200, (JToken)new JArray((s_opt.ContainsKey("firmware") ? s_opt["firmware"].Split(',') : new string[0])
                        .Select(f => new JObject { { "_id", f } })));
                case "POST device/firmware/ota":
                    JArray otaIds = new JArray();
                    lock (s_ota)
                        foreach (JToken id in body["id"])
                        {
                            s_ota.Add(new JObject { { "_id", "fw-ota-" + (s_ota.Count + 1) }, { "devId", id }, { "firmware", body["firmware"] }, { "cmd", body["cmd"] } });
                            otaIds.Add(s_ota[s_ota.Count - 1]["_id"]);
                        }
                    return Tuple.Create(200, (JToken)new JObject { { "_id", otaIds } });
                case "GET device/firmware/ota/dev":
                    lock (s_ota)
                        return Tuple.Create(200, (JToken)new JObject { { "data", new JArray(s_ota.Where(o => (string)o["devId"] == last)) } });
            }
            return Tuple.Create(404, error("no route " + req.HttpMethod + " " + path));
        }

        private static void Serve(HttpListenerContext ctx)
        {
            string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Tuple<int, JToken> answer;
            try
            {
                answer = Answer(ctx.Request, ctx.Response, text.Trim().Length > 0 ? JToken.Parse(text) : new JObject());
            }
            catch (Exception ex)
            {
                answer = Tuple.Create(400, (JToken)new JObject { { "message", ex.Message } });
            }
            Log(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + answer.Item1);
            byte[] reply = Encoding.UTF8.GetBytes(answer.Item2.ToString(Newtonsoft.Json.Formatting.None));
            ctx.Response.StatusCode = answer.Item1;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        public static int Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
                s_opt[args[i].TrimStart('-')] = args[i + 1];
            if (s_opt.ContainsKey("device"))
            {
                string[] told = s_opt["device"].Split(',');   // a device created before: name,product,MAC
                s_devices.Add(new JObject { { "devid", s_nextId++ }, { "name", told[0] }, { "type", told[1] }, { "mac", told[2] },
                    { "deviceserial", told[2] }, { "model", told[1] }, { "orgId", OrgId } });
            }
            s_broker = new MqttConnection(new MqttClientConfig { Host = s_opt["broker"], UserName = s_opt["broker-user"], Password = s_opt["broker-password"],
                ClientId = "edgehub-sim", KeepAlive = 60, ConnTimeout = 5000, CleanSession = true });
            s_broker.MessageReceived += (topic, payload, retain) =>
            {
                string text = Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);
                string[] parts = topic.Split('/');
                if (parts.Length == 3 && parts[2] == "Device_Status")
                    lock (s_status)
                        s_status[parts[1]] = JObject.Parse(text);
                Log("mqtt " + topic + ": " + text);
            };
            for (int i = 0; ; i++)
            {
                try
                {
                    if (s_broker.Open())
                        break;
                }
                catch (Exception)
                {
                }
                if (i == 50)
                    throw new Exception("no broker at " + s_opt["broker"]);
                Thread.Sleep(200);
            }
            s_broker.Subscribe(new List<string> { "Advantech/+/Device_Status", "Advantech/+/ack/set/ota" }, 5000);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + s_opt["port"] + "/");
            listener.Start();
            Log("EdgeHub stand-in on port " + s_opt["port"] + ", account " + s_opt["user"] + ", broker " + s_opt["broker"]);
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(o => Serve(ctx));
                }
            }) { IsBackground = true }.Start();
            while (Console.In.ReadLine() != null)
            {
            }
            return 0;
        }
    }
}
