/*
 * Checks three static helpers the cloud pages rely on. They build an MQTT client config from a
 * credential, flatten a device profile into the JSON profile type, and find an enum member by its
 * description text. Every input is built in memory, so no network is touched.
 */
using System;
using System.Linq;
using Advantech.AdamForm;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud.CloudIoPage.Cloud6x17Series;
using Advantech.EdgeHub.Library;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    public class CloudHelpersTests
    {
        /// <summary>
        /// Only the SSL flag and username vary, while host, port, password and both certificate
        /// strings stay fixed, so the asserts can show which fields each protocol copies.
        /// </summary>
        private static EdgeHubCredential Credential(bool ssl, string user)
        {
            return new EdgeHubCredential
            {
                Protocols = new Protocols { Mqtt = new Mqtt { Host = "broker.test", Port = 8883, Ssl = ssl, Username = user, Password = "pw" } },
                X509 = new X509Info { Status = 1, Ca = "Q0E=", MqttCert = "Q0VSVA==" },
            };
        }

        [Fact]
        public void MqttClientConfig_PicksProtocolFromCredential()
        {
            // The three inputs are no SSL, SSL with a username, and SSL with an empty username,
            // which the asserts expect to yield protocols 0, 1 and 2.
            MqttClientConfig plain = EdgeHubHelpFunc.GetEdgeHubMqttClientConfig(Credential(false, "u"));
            MqttClientConfig password = EdgeHubHelpFunc.GetEdgeHubMqttClientConfig(Credential(true, "u"));
            MqttClientConfig x509 = EdgeHubHelpFunc.GetEdgeHubMqttClientConfig(Credential(true, ""));

            // Host and port are joined, e.g. broker.test and 8883 give broker.test:8883.
            Assert.Equal("broker.test:8883", plain.Host);
            Assert.Equal(0, plain.Protocol);
            Assert.Null(plain.UserName);
            Assert.Equal(1, password.Protocol);
            Assert.Equal("u", password.UserName);
            Assert.Equal("pw", password.Password);
            Assert.Equal(2, x509.Protocol);
            Assert.Equal("Q0VSVA==", x509.TlsCertContent);
            Assert.Equal("Q0E=", x509.TlsCAContent);
            // The client id is expected to be 15 letters or digits and to be reused as the client
            // name.
            Assert.Equal(15, x509.ClientId.Length);
            Assert.True(x509.ClientId.All(char.IsLetterOrDigit));
            Assert.Equal(x509.ClientId, x509.ClientName);
            // Equal usernames still give different ids, so ids are generated per call.
            Assert.NotEqual(plain.ClientId, password.ClientId);
        }

        [Fact]
        public void DeviceProfile_TakesFirstChannelEntry()
        {
            // Two entries are given to show that only the first is read.
            EdgeHubDeviceProfile profile = new EdgeHubDeviceProfile
            {
                Channel = new System.Collections.Generic.List<EdgeHubProfileChannel>
                {
                    new EdgeHubProfileChannel { Id = "ADAM-6051", FwVer = "6.15 B07", DIn = 14, DOn = 2, Cntn = 2, RLAn = 3 },
                    new EdgeHubProfileChannel { Id = "other", DIn = 1 },
                },
            };

            JsonProfile json = EdgeHubHelpFunc.GetEdgeHubDeviceProfile(profile);

            Assert.Equal("ADAM-6051", json.Id);
            Assert.Equal("6.15 B07", json.FwVer);
            Assert.Equal(14, json.DIn);
            Assert.Equal(2, json.DOn);
            Assert.Equal(3, json.RLAN);
        }

        [Fact]
        public void EnumHelper_FindsMemberByDescription()
        {
            Assert.Equal(AiFilterMode.Hz50, EnumHelper.GetEnumValueFromDescription<AiFilterMode>("50 Hz"));
            Assert.Equal(AiBurnOutScaleMode.UpScale, EnumHelper.GetEnumValueFromDescription<AiBurnOutScaleMode>("Up Scale"));
            // Matching is case-sensitive: a description differing only in case throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => EnumHelper.GetEnumValueFromDescription<AiFilterMode>("50 hz"));
        }
    }
}
