namespace Advantech.EdgeHub.Library
{
    using System.Collections.Generic;

    /// <summary>
    /// Builds the payload of a device's MQTT communication configuration from the I/O config and
    /// the parameter message that the service holds for it.
    /// </summary>
    public static class EdgeHubIoCfgHelper
    {
        /// <summary>
        /// Key/value content of the MQTT communication configuration.
        /// </summary>
        public class MqttCfgPayload : Dictionary<string, object>
        {
        }

        /// <summary>
        /// The I/O config entries first; a parameter with the same key replaces the entry.
        /// </summary>
        public static MqttCfgPayload ConvertToMqttPayload(EdgeHubIoConfig ioConfig, EdgeHubParameterMessage parameter)
        {
            MqttCfgPayload payload = new MqttCfgPayload();
            foreach (KeyValuePair<string, object> item in ioConfig)
            {
                payload[item.Key] = item.Value;
            }
            foreach (KeyValuePair<string, object> item in parameter)
            {
                payload[item.Key] = item.Value;
            }
            return payload;
        }
    }
}
