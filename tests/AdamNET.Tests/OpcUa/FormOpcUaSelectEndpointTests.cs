/*
 * Tests FormOpcUa.SelectEndpoint against a loopback TCP server that answers one line-based request
 * with a JSON endpoint list. The tests check that the endpoint of the asked security is chosen and
 * that its URL becomes the typed address. Asking for security a server does not offer must throw.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Advantech.OpcUa;
using Opc.Ua;
using Xunit;

namespace AdamNET.Tests.OpcUa
{
    /// <summary>Which of the endpoints a server lists the OPC UA window connects to.</summary>
    public class FormOpcUaSelectEndpointTests
    {
        private const string Secured = "{\"endpointUrl\":\"opc.tcp://module:4840\",\"securityMode\":\"SignAndEncrypt\",\"securityPolicyUri\":\"http://opcfoundation.org/UA/SecurityPolicy#Basic128Rsa15\"}";
        private const string Plain = "{\"endpointUrl\":\"opc.tcp://module:4840\",\"securityMode\":\"None\",\"securityPolicyUri\":\"http://opcfoundation.org/UA/SecurityPolicy#None\"}";

        /// <summary>A loopback server that answers one GetEndpoints request with the given endpoints.</summary>
        private static string ServeEndpoints(string endpoints)
        {
            // Port 0 lets the system pick a free port, which LocalEndpoint reports back for the
            // returned URL.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" })
                {
                    // The request's content is read and ignored; any one line gets the same list.
                    reader.ReadLine();
                    writer.WriteLine("{\"status\":0,\"endpoints\":[" + endpoints + "]}");
                }
                // Only one connection is served, so every SelectEndpoint call needs its own
                // ServeEndpoints.
                listener.Stop();
            });
            return "opc.tcp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void Takes_the_endpoint_of_the_asked_security_at_the_typed_address()
        {
            // The two cases list the endpoints in opposite orders, so the choice cannot come from
            // position alone.
            string plainUrl = ServeEndpoints(Secured + "," + Plain);
            EndpointDescription plain = FormOpcUa.SelectEndpoint(plainUrl, false);
            Assert.Equal(MessageSecurityMode.None, plain.SecurityMode);
            // The listed URL host module is replaced by the typed address, with a trailing slash
            // added.
            Assert.Equal(plainUrl + "/", plain.EndpointUrl);

            string securedUrl = ServeEndpoints(Plain + "," + Secured);
            EndpointDescription secured = FormOpcUa.SelectEndpoint(securedUrl, true);
            Assert.Equal(MessageSecurityMode.SignAndEncrypt, secured.SecurityMode);
            Assert.Equal(securedUrl + "/", secured.EndpointUrl);
        }

        [Fact]
        public void Asking_for_security_from_a_server_without_it_is_rejected()
        {
            string url = ServeEndpoints(Plain);
            ServiceResultException ex = Assert.Throws<ServiceResultException>(() => FormOpcUa.SelectEndpoint(url, true));
            // The refusal comes as a ServiceResultException carrying BadSecurityModeRejected, not
            // as a null result.
            Assert.Equal(StatusCodes.BadSecurityModeRejected, ex.StatusCode);
        }
    }
}
