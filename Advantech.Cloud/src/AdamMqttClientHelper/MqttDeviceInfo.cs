using Advantech.AdamForm;

namespace Advantech.AdamMqttClientHelper
{
    /// <summary>
    /// A cloud device as the device tree lists it: names, addresses, the broker settings to reach
    /// it and its profile. Kept here beside the cloud pages rather than with the MQTT client
    /// (stubs/Mqtt), because the profile is the program's JsonProfile (Advantech.AdamForm).
    /// </summary>
    public class MqttDeviceInfo
    {
        public string UserDefinedName { get; set; }
        public string DeviceName { get; set; }
        public string MacId { get; set; }
        public int EdgeHubDeviceId { get; set; }
        public string IpAddress { get; set; }
        public bool Connected { get; set; }
        public MqttClientConfig MqttClientConf { get; set; }
        public JsonProfile Profile { get; set; }
    }
}
