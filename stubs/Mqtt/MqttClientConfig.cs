// Stand-in for the cloud MQTT helper library: MqttClientConfig, the settings one AdamMqttClient
// connects with (filled by EdgeHubHelpFunc.GetEdgeHubMqttClientConfig).
namespace Advantech.AdamMqttClientHelper
{
    public class MqttClientConfig
    {
        /// <summary>Broker as "host:port".</summary>
        public string Host { get; set; }
        public string ClientName { get; set; }
        public string ClientId { get; set; }
        /// <summary>0 plain TCP, 1 TLS with user name and password, 2 TLS with X.509 certificate and CA.</summary>
        public int Protocol { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>Base64 of the PEM client certificate.</summary>
        public string TlsCertContent { get; set; }
        /// <summary>The module's private key as read from it over REST.</summary>
        public string TlsPrivateKeyContent { get; set; }
        /// <summary>Base64 of the PEM CA certificate.</summary>
        public string TlsCAContent { get; set; }
        public int SslTlsVersion { get; set; }
        public int SslTlsCertificateType { get; set; }
        /// <summary>Milliseconds between reconnect tries after the connection drops.</summary>
        public int ReconnectPeriod { get; set; }
        /// <summary>Milliseconds to wait for the broker's answer to a connect.</summary>
        public int ConnTimeout { get; set; }
        /// <summary>Seconds.</summary>
        public int KeepAlive { get; set; }
        public int ScanInterval { get; set; }
        public bool CleanSession { get; set; }
        public string WillTopic { get; set; }
        public string WillPayload { get; set; }
        public bool WillRetain { get; set; }
        public int WillQos { get; set; }
    }
}
