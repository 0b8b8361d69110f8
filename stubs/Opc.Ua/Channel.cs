// Stand-in for the OPC UA stack's transport (Opc.Ua): instead of the OPC UA binary protocol, the
// stand-in speaks a plain protocol of its own over TCP to the address the user gives
// (opc.tcp://host:port). It neither signs nor encrypts: a "secured" endpoint only means that the
// server asks for a user name and password.
//
// Each message is one line of UTF-8 JSON. The client sends {"op":"<service>", ...arguments} and the
// server answers with one line {"status":<uint status code>, "info":"<text>", ...results}.
// Services: GetEndpoints, CreateSession, CloseSession, KeepAlive, Browse, Read, CreateSubscription,
// DeleteSubscription, CreateMonitoredItems, DeleteMonitoredItems, Publish (see stubs/OpcUaServerSim).
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Opc.Ua
{
    internal sealed class UaChannel : IDisposable
    {
        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        private readonly object m_lock = new object();
        private TcpClient m_client;
        private StreamReader m_reader;
        private StreamWriter m_writer;

        private UaChannel()
        {
        }

        public static UaChannel Open(Uri url, int operationTimeout)
        {
            if (url == null || url.Scheme != Utils.UriSchemeOpcTcp)
            {
                throw new ServiceResultException(StatusCodes.BadNotSupported, "Only opc.tcp addresses are supported: " + url);
            }
            UaChannel channel = new UaChannel();
            try
            {
                channel.m_client = new TcpClient();
                IAsyncResult connect = channel.m_client.BeginConnect(url.DnsSafeHost, url.Port == -1 ? 4840 : url.Port, null, null);
                if (!connect.AsyncWaitHandle.WaitOne(operationTimeout))
                {
                    throw new ServiceResultException(StatusCodes.BadTimeout, "Connecting to " + url + " timed out.");
                }
                channel.m_client.EndConnect(connect);
                channel.m_client.ReceiveTimeout = operationTimeout;
                channel.m_client.SendTimeout = operationTimeout;
                NetworkStream stream = channel.m_client.GetStream();
                channel.m_reader = new StreamReader(stream, new UTF8Encoding(false));
                channel.m_writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                return channel;
            }
            catch (Exception ex) when (ex is SocketException || ex is IOException)
            {
                channel.Dispose();
                throw new ServiceResultException(StatusCodes.BadNotConnected, "Cannot connect to " + url + ": " + ex.Message, ex);
            }
            catch
            {
                channel.Dispose();
                throw;
            }
        }

        /// <summary>Sends one request and returns the server's answer; a bad status is thrown.</summary>
        public JObject Call(string op, JObject arguments = null)
        {
            JObject request = arguments ?? new JObject();
            request["op"] = op;
            string line;
            lock (m_lock)
            {
                if (m_client == null)
                {
                    throw new ServiceResultException(StatusCodes.BadNotConnected, "The channel is closed.");
                }
                try
                {
                    m_writer.WriteLine(request.ToString(Formatting.None));
                    line = m_reader.ReadLine();
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
                {
                    throw new ServiceResultException(StatusCodes.BadCommunicationError, op + " failed: " + ex.Message, ex);
                }
            }
            if (line == null)
            {
                throw new ServiceResultException(StatusCodes.BadCommunicationError, op + " failed: the server closed the connection.");
            }
            JObject response;
            try
            {
                response = JsonConvert.DeserializeObject<JObject>(line, s_settings);
            }
            catch (JsonException ex)
            {
                throw new ServiceResultException(StatusCodes.BadDecodingError, op + ": " + ex.Message, ex);
            }
            uint status = response.Value<uint?>("status") ?? StatusCodes.BadDecodingError;
            if (StatusCode.IsBad(status))
            {
                throw new ServiceResultException(status, (string)response["info"]);
            }
            return response;
        }

        public static DataValue ToDataValue(JObject value)
        {
            JToken token = value["value"];
            return new DataValue
            {
                Value = token == null || token.Type == JTokenType.Null ? null : token.ToObject<object>(),
                StatusCode = value.Value<uint?>("statusCode") ?? StatusCodes.Good,
                SourceTimestamp = ToDateTime((string)value["sourceTimestamp"]),
                ServerTimestamp = ToDateTime((string)value["serverTimestamp"])
            };
        }

        public static DateTime ToDateTime(string text)
        {
            return text == null ? DateTime.MinValue : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public void Dispose()
        {
            lock (m_lock)
            {
                if (m_client != null)
                {
                    m_client.Close();
                    m_client = null;
                }
            }
        }
    }

    /// <summary>Asks a server which endpoints it offers.</summary>
    public sealed class DiscoveryClient : IDisposable
    {
        private readonly Uri m_url;
        private readonly EndpointConfiguration m_configuration;

        private DiscoveryClient(Uri url, EndpointConfiguration configuration)
        {
            m_url = url;
            m_configuration = configuration ?? EndpointConfiguration.Create();
        }

        /// <summary>
        /// Nothing connects here, so a bad or unreachable address only fails later, in
        /// GetEndpoints. In the library, Create already opens the discovery channel.
        /// </summary>
        public static DiscoveryClient Create(Uri discoveryUrl, EndpointConfiguration configuration)
        {
            return new DiscoveryClient(discoveryUrl, configuration);
        }

        /// <summary>All the server's endpoints; profileUris is not used to filter here.</summary>
        public EndpointDescriptionCollection GetEndpoints(System.Collections.Generic.IList<string> profileUris)
        {
            EndpointDescriptionCollection endpoints = new EndpointDescriptionCollection();
            using (UaChannel channel = UaChannel.Open(m_url, m_configuration.OperationTimeout))
            {
                JObject response = channel.Call("GetEndpoints");
                foreach (JObject endpoint in (JArray)response["endpoints"])
                {
                    MessageSecurityMode mode;
                    Enum.TryParse((string)endpoint["securityMode"], out mode);
                    endpoints.Add(new EndpointDescription
                    {
                        EndpointUrl = (string)endpoint["endpointUrl"],
                        SecurityMode = mode,
                        SecurityPolicyUri = (string)endpoint["securityPolicyUri"]
                    });
                }
            }
            return endpoints;
        }

        /// <summary>
        /// This does nothing in this stub, because every GetEndpoints call opens its own channel
        /// and disposes it before returning. The library's DiscoveryClient keeps one channel open
        /// for its lifetime, and Dispose closes that channel.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
