// Stand-in for a module's OPC UA server: answers the OPC UA stand-in's line-per-message JSON
// protocol (see stubs/Opc.Ua/Channel.cs) over TCP. It keeps a small node tree (the module's name, its
// digital inputs DI_nn and outputs DO_nn, a clock) whose values it takes from the module every half
// second (ModuleLink.cs: the device stand-in at --module, by default the server's own address), and serves
// GetEndpoints, sessions (anonymous on the plain endpoint, user name and password on the "secured"
// one, which is neither signed nor encrypted), Browse, Read, subscriptions and Publish.
//
// Usage: OpcUaServerSim [--address 127.0.0.1] [--port 4840] [--user root] [--password password]
//                       [--max-sessions 10] [--module 127.0.0.1]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OpcUaServerSim
{
    internal static class StatusCodes
    {
        public const uint Good = 0x00000000;
        public const uint BadDecodingError = 0x80070000;
        public const uint BadServiceUnsupported = 0x800B0000;
        public const uint BadIdentityTokenInvalid = 0x80200000;
        public const uint BadIdentityTokenRejected = 0x80210000;
        public const uint BadSessionIdInvalid = 0x80250000;
        public const uint BadSubscriptionIdInvalid = 0x80280000;
        public const uint BadNodeIdInvalid = 0x80330000;
        public const uint BadNodeIdUnknown = 0x80340000;
        public const uint BadAttributeIdInvalid = 0x80350000;
        public const uint BadTooManySessions = 0x80560000;
    }

    internal class UaException : Exception
    {
        public UaException(uint status, string message)
            : base(message)
        {
            Status = status;
        }

        public uint Status { get; }
    }

    internal class SimNode
    {
        public string NodeId;
        public string NodeClass;
        public string BrowseName;
        public string DisplayName;
        public string Description;
        public readonly List<SimNode> Children = new List<SimNode>();
        // Variables only:
        public object Value;
        public DateTime SourceTimestamp;
        public long Version;
    }

    internal class AddressSpace
    {
        private readonly object m_lock = new object();
        private readonly Dictionary<string, SimNode> m_nodes = new Dictionary<string, SimNode>();
        private readonly ModuleLink m_module;
        private readonly SimNode m_device;

        public AddressSpace(ModuleLink module)
        {
            m_module = module;
            SimNode objects = Add(null, "i=85", "Object", "Objects", "Objects", "The objects folder");
            SimNode server = Add(objects, "i=2253", "Object", "Server", "Server", "The server object");
            // The clock's value is an ISO 8601 string ("o" format) here, and Tick writes it the
            // same way. In a real OPC UA server, CurrentTime (i=2258) holds a UtcTime (DateTime)
            // value.
            Add(server, "i=2258", "Variable", "CurrentTime", "CurrentTime", "The server's clock (UTC)", DateTime.UtcNow.ToString("o"));
            m_device = Add(objects, "ns=2;s=Device", "Object", "2:Device", "Device", "The module");
        }

        /// <summary>The module's own channels, once it has told what it is.</summary>
        private void AddChannels()
        {
            Add(m_device, "ns=2;s=Device/ModuleName", "Variable", "2:ModuleName", "ModuleName", "Module name", m_module.Name);
            SimNode di = Add(m_device, "ns=2;s=Device/DI", "Object", "2:DI", "DI", "Digital inputs");
            for (int ch = 0; ch < m_module.DiCount; ch++)
            {
                Add(di, "ns=2;s=Device/DI/DI_" + ch.ToString("00"), "Variable", "2:DI_" + ch.ToString("00"), "DI_" + ch.ToString("00"), "Digital input channel " + ch, false);
            }
            SimNode dout = Add(m_device, "ns=2;s=Device/DO", "Object", "2:DO", "DO", "Digital outputs");
            for (int ch = 0; ch < m_module.DoCount; ch++)
            {
                Add(dout, "ns=2;s=Device/DO/DO_" + ch.ToString("00"), "Variable", "2:DO_" + ch.ToString("00"), "DO_" + ch.ToString("00"), "Digital output channel " + ch, false);
            }
        }

        private SimNode Add(SimNode parent, string nodeId, string nodeClass, string browseName, string displayName, string description, object value = null)
        {
            SimNode node = new SimNode
            {
                NodeId = nodeId,
                NodeClass = nodeClass,
                BrowseName = browseName,
                DisplayName = displayName,
                Description = description,
                Value = value,
                SourceTimestamp = DateTime.UtcNow
            };
            m_nodes.Add(nodeId, node);
            if (parent != null)
            {
                parent.Children.Add(node);
            }
            return node;
        }

        /// <summary>Takes the module's channels as they are now (every half second).</summary>
        public void Tick()
        {
            bool[] di = null, dout = null;
            bool described;
            lock (m_module)   // one tick at a time asks the module
            {
                described = m_module.Name != null || m_module.Describe();
                di = described ? m_module.ReadCoils(m_module.DiStart, m_module.DiCount) : null;
                dout = described ? m_module.ReadCoils(m_module.DoStart, m_module.DoCount) : null;
            }
            lock (m_lock)
            {
                DateTime now = DateTime.UtcNow;
                Set("i=2258", now.ToString("o"), now);
                if (described && m_device.Children.Count == 0)
                {
                    AddChannels();
                }
                for (int ch = 0; di != null && ch < di.Length; ch++)
                {
                    Set("ns=2;s=Device/DI/DI_" + ch.ToString("00"), di[ch], now);
                }
                for (int ch = 0; dout != null && ch < dout.Length; ch++)
                {
                    Set("ns=2;s=Device/DO/DO_" + ch.ToString("00"), dout[ch], now);
                }
            }
        }

        private void Set(string nodeId, object value, DateTime now)
        {
            SimNode node = m_nodes[nodeId];
            if (Equals(node.Value, value) && node.Version > 0)
            {
                return;
            }
            node.Value = value;
            node.SourceTimestamp = now;
            node.Version++;
        }

        public SimNode Find(string nodeId)
        {
            SimNode node;
            if (nodeId == null || (!nodeId.StartsWith("i=") && !nodeId.StartsWith("ns=")))
            {
                throw new UaException(StatusCodes.BadNodeIdInvalid, "Invalid node id: " + nodeId);
            }
            if (!m_nodes.TryGetValue(nodeId, out node))
            {
                throw new UaException(StatusCodes.BadNodeIdUnknown, "Unknown node: " + nodeId);
            }
            return node;
        }

        /// <summary>The variable's value fields, and its version, read together.</summary>
        public JObject ReadValue(SimNode node, out long version)
        {
            lock (m_lock)
            {
                version = node.Version;
                return new JObject
                {
                    ["value"] = node.Value == null ? JValue.CreateNull() : JToken.FromObject(node.Value),
                    ["statusCode"] = StatusCodes.Good,
                    ["sourceTimestamp"] = node.SourceTimestamp.ToString("o"),
                    ["serverTimestamp"] = DateTime.UtcNow.ToString("o")
                };
            }
        }
    }

    internal class Options
    {
        public string Address = "127.0.0.1";
        public int Port = 4840;
        public string User = "root";
        public string Password = "password";
        public int MaxSessions = 10;
        public string Module;   // the module stand-in's address; the server's own by default
    }

    internal class MonitoredItem
    {
        public SimNode Node;
        public long LastSentVersion = -1;
    }

    internal class Connection
    {
        private readonly TcpClient m_client;
        private readonly Server m_server;
        private readonly Dictionary<uint, Dictionary<uint, MonitoredItem>> m_subscriptions = new Dictionary<uint, Dictionary<uint, MonitoredItem>>();
        private string m_sessionId;
        private uint m_lastSubscriptionId;

        public Connection(TcpClient client, Server server)
        {
            m_client = client;
            m_server = server;
        }

        public void Run()
        {
            EndPoint remote = m_client.Client.RemoteEndPoint;
            try
            {
                using (m_client)
                using (NetworkStream stream = m_client.GetStream())
                using (StreamReader reader = new StreamReader(stream, new UTF8Encoding(false)))
                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        JObject response;
                        bool close = false;
                        try
                        {
                            JObject request = JsonConvert.DeserializeObject<JObject>(line, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                            response = Handle(request, out close);
                            response["status"] = StatusCodes.Good;
                        }
                        catch (UaException ex)
                        {
                            response = new JObject { ["status"] = ex.Status, ["info"] = ex.Message };
                        }
                        catch (JsonException ex)
                        {
                            response = new JObject { ["status"] = StatusCodes.BadDecodingError, ["info"] = ex.Message };
                        }
                        writer.WriteLine(response.ToString(Formatting.None));
                        if (close)
                        {
                            break;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                if (m_sessionId != null)
                {
                    m_server.EndSession();
                    Console.WriteLine("Session {0} from {1} closed.", m_sessionId, remote);
                }
            }
        }

        private JObject Handle(JObject request, out bool close)
        {
            close = false;
            string op = (string)request["op"];
            if (op == "GetEndpoints")
            {
                return new JObject { ["endpoints"] = m_server.Endpoints() };
            }
            if (op == "CreateSession")
            {
                return CreateSession(request);
            }
            if (m_sessionId == null)
            {
                throw new UaException(StatusCodes.BadSessionIdInvalid, "No session has been created on this connection.");
            }
            switch (op)
            {
                // Here CloseSession also ends the TCP connection, because Run stops reading once
                // close is set. In OPC UA, closing a session leaves the secure channel open until
                // the client closes it separately.
                case "CloseSession":
                    close = true;
                    return new JObject();
                case "KeepAlive":
                    return new JObject { ["state"] = "Running", ["currentTime"] = DateTime.UtcNow.ToString("o") };
                case "Browse":
                    return Browse(m_server.Space.Find((string)request["nodeId"]));
                case "Read":
                    return Read(m_server.Space.Find((string)request["nodeId"]));
                case "CreateSubscription":
                    m_subscriptions.Add(++m_lastSubscriptionId, new Dictionary<uint, MonitoredItem>());
                    return new JObject { ["subscriptionId"] = m_lastSubscriptionId };
                case "DeleteSubscription":
                    Subscription(request);
                    m_subscriptions.Remove((uint)request["subscriptionId"]);
                    return new JObject();
                case "CreateMonitoredItems":
                    return CreateMonitoredItems(Subscription(request), (JArray)request["items"]);
                case "DeleteMonitoredItems":
                    Dictionary<uint, MonitoredItem> items = Subscription(request);
                    foreach (JToken handle in (JArray)request["clientHandles"])
                    {
                        items.Remove((uint)handle);
                    }
                    return new JObject();
                case "Publish":
                    return Publish(Subscription(request));
                default:
                    throw new UaException(StatusCodes.BadServiceUnsupported, "Unknown service: " + op);
            }
        }

        private JObject CreateSession(JObject request)
        {
            string userName = (string)request["userName"];
            string password = (string)request["password"];
            bool secured = (string)request["securityMode"] != "None";
            if (userName == null && secured)
            {
                throw new UaException(StatusCodes.BadIdentityTokenInvalid, "The secured endpoint needs a user name and password.");
            }
            if (userName != null && (userName != m_server.Options.User || password != m_server.Options.Password))
            {
                throw new UaException(StatusCodes.BadIdentityTokenRejected, "Wrong user name or password.");
            }
            if (m_sessionId == null && !m_server.BeginSession())
            {
                throw new UaException(StatusCodes.BadTooManySessions, "Too many sessions.");
            }
            m_sessionId = m_sessionId ?? Guid.NewGuid().ToString("N");
            Console.WriteLine("Session {0} ({1}, {2}) from {3}.", m_sessionId, (string)request["sessionName"], userName ?? "anonymous", m_client.Client.RemoteEndPoint);
            return new JObject { ["sessionId"] = m_sessionId };
        }

        /// <summary>
        /// Every child is returned, as forward references only. Unlike the OPC UA Browse service,
        /// there is no reference-type, direction or node-class filter, no result limit or
        /// continuation point, and no inverse reference to the parent.
        /// </summary>
        private static JObject Browse(SimNode node)
        {
            JArray references = new JArray();
            foreach (SimNode child in node.Children)
            {
                references.Add(new JObject
                {
                    ["nodeId"] = child.NodeId,
                    ["browseName"] = child.BrowseName,
                    ["displayName"] = child.DisplayName,
                    ["nodeClass"] = child.NodeClass
                });
            }
            return new JObject { ["references"] = references };
        }

        private JObject Read(SimNode node)
        {
            JObject response = new JObject
            {
                ["nodeId"] = node.NodeId,
                ["nodeClass"] = node.NodeClass,
                ["browseName"] = node.BrowseName,
                ["displayName"] = node.DisplayName,
                ["description"] = node.Description
            };
            if (node.NodeClass == "Variable")
            {
                long version;
                response.Merge(m_server.Space.ReadValue(node, out version));
            }
            else
            {
                response["statusCode"] = StatusCodes.BadAttributeIdInvalid;
            }
            return response;
        }

        private Dictionary<uint, MonitoredItem> Subscription(JObject request)
        {
            Dictionary<uint, MonitoredItem> items;
            uint? id = (uint?)request["subscriptionId"];
            if (id == null || !m_subscriptions.TryGetValue(id.Value, out items))
            {
                throw new UaException(StatusCodes.BadSubscriptionIdInvalid, "Unknown subscription: " + id);
            }
            return items;
        }

        private JObject CreateMonitoredItems(Dictionary<uint, MonitoredItem> items, JArray requests)
        {
            JArray results = new JArray();
            foreach (JObject item in requests)
            {
                try
                {
                    SimNode node = m_server.Space.Find((string)item["nodeId"]);
                    if (node.NodeClass != "Variable" || (uint)item["attributeId"] != 13)
                    {
                        throw new UaException(StatusCodes.BadAttributeIdInvalid, node.NodeId + " has no value to monitor.");
                    }
                    items[(uint)item["clientHandle"]] = new MonitoredItem { Node = node };
                    results.Add(new JObject { ["status"] = StatusCodes.Good });
                }
                catch (UaException ex)
                {
                    results.Add(new JObject { ["status"] = ex.Status, ["info"] = ex.Message });
                }
            }
            return new JObject { ["results"] = results };
        }

        /// <summary>The values that changed since the last publish (all of them the first time).</summary>
        private JObject Publish(Dictionary<uint, MonitoredItem> items)
        {
            JArray notifications = new JArray();
            foreach (KeyValuePair<uint, MonitoredItem> item in items)
            {
                long version;
                JObject value = m_server.Space.ReadValue(item.Value.Node, out version);
                if (version != item.Value.LastSentVersion)
                {
                    item.Value.LastSentVersion = version;
                    value["clientHandle"] = item.Key;
                    notifications.Add(value);
                }
            }
            return new JObject { ["notifications"] = notifications };
        }
    }

    internal class Server
    {
        private int m_sessions;

        public Server(Options options)
        {
            Options = options;
            Space = new AddressSpace(new ModuleLink(options.Module ?? options.Address));
        }

        public Options Options { get; }

        public AddressSpace Space { get; }

        public JArray Endpoints()
        {
            string url = string.Format("opc.tcp://{0}:{1}", Options.Address, Options.Port);
            // Both endpoints carry the same plain JSON lines. The advertised securityMode and
            // policy only matter in CreateSession, where any mode other than "None" requires a
            // user name. A real SignAndEncrypt endpoint signs and encrypts its messages.
            return new JArray
            {
                new JObject { ["endpointUrl"] = url, ["securityMode"] = "None", ["securityPolicyUri"] = "http://opcfoundation.org/UA/SecurityPolicy#None" },
                new JObject { ["endpointUrl"] = url, ["securityMode"] = "SignAndEncrypt", ["securityPolicyUri"] = "http://opcfoundation.org/UA/SecurityPolicy#Basic128Rsa15" }
            };
        }

        public bool BeginSession()
        {
            if (Interlocked.Increment(ref m_sessions) > Options.MaxSessions)
            {
                Interlocked.Decrement(ref m_sessions);
                return false;
            }
            return true;
        }

        public void EndSession()
        {
            Interlocked.Decrement(ref m_sessions);
        }
    }

    internal static class Program
    {
        private static Timer s_tick;

        private static int Main(string[] args)
        {
            Options options = new Options();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--address": options.Address = args[i + 1]; break;
                    case "--port": options.Port = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    case "--user": options.User = args[i + 1]; break;
                    case "--password": options.Password = args[i + 1]; break;
                    case "--max-sessions": options.MaxSessions = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    case "--module": options.Module = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Unknown option " + args[i]);
                        return 2;
                }
            }

            Server server = new Server(options);
            s_tick = new Timer(state => server.Space.Tick(), null, 0, 500);
            TcpListener listener = new TcpListener(IPAddress.Parse(options.Address), options.Port);
            listener.Start();
            Console.WriteLine("OPC UA stand-in server listening on opc.tcp://{0}:{1}", options.Address, options.Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Connection connection = new Connection(client, server);
                new Thread(connection.Run) { IsBackground = true }.Start();
            }
        }
    }
}
