/*
 * Static helpers that turn EdgeHub data objects into the types used by the Adam MQTT client and
 * device forms. GetEdgeHubMqttClientConfig builds a client configuration from a device credential,
 * using a new random client ID on each call. GetEdgeHubDeviceProfile copies the first channel of a
 * device profile into a JsonProfile.
 */
namespace Advantech.EdgeHub.Library
{
    using Advantech.AdamForm;
    using Advantech.AdamMqttClientHelper;
    using Advantech.Common;
    using System.Security.Cryptography;

    public class EdgeHubHelpFunc
    {
        /// <summary>
        /// Protocol mode follows the credential: 0 without SSL, 1 with SSL and a non-empty username
        /// (the password is sent too), and 2 with SSL and an empty username (the X509 client
        /// certificate and CA are sent instead). The timing values, clean session and empty will
        /// fields are the same for every credential.
        /// </summary>
        public static MqttClientConfig GetEdgeHubMqttClientConfig(EdgeHubCredential deviceCredential)
        {
            MqttClientConfig mqttClientCfg = new MqttClientConfig();
            Mqtt mqtt = deviceCredential.Protocols.Mqtt;

            mqttClientCfg.Host = string.Format("{0}:{1}", mqtt.Host, mqtt.Port);
            // Both ClientName and ClientId get this one value, so a second call for the same
            // credential gives a different identity.
            string clientId = GenerateRandomID(15);
            mqttClientCfg.ClientName = clientId;
            mqttClientCfg.ClientId = clientId;
            if (mqtt.Ssl)
            {
                if (!string.IsNullOrEmpty(mqtt.Username)) //user/password mode
                {
                    mqttClientCfg.Protocol = 1;
                    mqttClientCfg.UserName = mqtt.Username;
                    mqttClientCfg.Password = mqtt.Password;
                }
                else //X509 mode
                {
                    mqttClientCfg.Protocol = 2;
                    mqttClientCfg.TlsCertContent = deviceCredential.X509.MqttCert;
                    mqttClientCfg.TlsCAContent = deviceCredential.X509.Ca;
                }
            }
            else
            {
                mqttClientCfg.Protocol = 0;
            }

            mqttClientCfg.SslTlsVersion = 0;
            mqttClientCfg.SslTlsCertificateType = 0;

            mqttClientCfg.ReconnectPeriod = 4000;
            mqttClientCfg.ConnTimeout = 30000;
            mqttClientCfg.KeepAlive = 10;
            mqttClientCfg.ScanInterval = 3000;

            mqttClientCfg.CleanSession = true;

            //disable LWT
            mqttClientCfg.WillTopic = "";
            mqttClientCfg.WillPayload = "";
            mqttClientCfg.WillRetain = false;
            mqttClientCfg.WillQos = 0;

            return mqttClientCfg;
        }

        /// <summary>
        /// Fills length bytes from the cryptographic RNG and maps each byte onto the 62-character
        /// alphabet by remainder. Example: byte 200 gives 200 % 62 = 14, which is 'O'. The result
        /// always has exactly length characters.
        /// </summary>
        private static string GenerateRandomID(int length)
        {
            string alphanumeric = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            using (RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider())
            {
                byte[] dataRandomByte = new byte[length];
                rngCsp.GetBytes(dataRandomByte);
                char[] newKey = new char[length];

                for (int i = 0; i < length; i++)
                {
                    newKey[i] = alphanumeric[dataRandomByte[i] % alphanumeric.Length];
                }
                return new string(newKey);
            }
        }

        /// <summary>
        /// Only Channel[0] is read, so the profile needs at least one channel or indexing throws.
        /// Source RLAn maps to target RLAN.
        /// </summary>
        public static JsonProfile GetEdgeHubDeviceProfile(EdgeHubDeviceProfile edgeHubDeviceProfile)
        {
            return new JsonProfile()
            {
                IId = edgeHubDeviceProfile.Channel[0].IId,
                MCh = edgeHubDeviceProfile.Channel[0].MCh,
                SL = edgeHubDeviceProfile.Channel[0].SL,
                DFS = edgeHubDeviceProfile.Channel[0].DFS,
                Id = edgeHubDeviceProfile.Channel[0].Id,
                DIn = edgeHubDeviceProfile.Channel[0].DIn,
                DOn = edgeHubDeviceProfile.Channel[0].DOn,
                RLAN = edgeHubDeviceProfile.Channel[0].RLAn,
                AIn = edgeHubDeviceProfile.Channel[0].AIn,
                UIn = edgeHubDeviceProfile.Channel[0].UIn,
                AOn = edgeHubDeviceProfile.Channel[0].AOn,
                Cntn = edgeHubDeviceProfile.Channel[0].Cntn,
                RL = edgeHubDeviceProfile.Channel[0].RL,
                FwVer = edgeHubDeviceProfile.Channel[0].FwVer,
                BVer = edgeHubDeviceProfile.Channel[0].BVer,
                FCS = edgeHubDeviceProfile.Channel[0].FCS
            };
        }
    }
}
