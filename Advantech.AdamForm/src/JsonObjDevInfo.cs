/*
 * Plain data shapes for JSON with no logic: a device's identity, and a credential key that nests
 * MQTT connection settings under protocols. The key names are taken straight from the property
 * names.
 */
namespace Advantech.AdamForm
{
    /// <summary>
    /// Property names are lowercase so that Json.NET writes these exact keys.
    /// </summary>
    public class JsonObjDevInfo
    {
        public string name { get; set; }
        public string description { get; set; }
        public string mac { get; set; }
        public string type { get; set; }
    }

    public class JsonObjCredentialKey
    {
        /// <summary>
        /// Holds only an mqtt entry, the single protocol these shapes describe.
        /// </summary>
        public JsonObjProtocols protocols { get; set; }
        public int devId { get; set; }
        public string name { get; set; }
        public string mac { get; set; }
        public string type { get; set; }    
    }

    public class JsonObjProtocols
    {
        public JsonObjMqtt mqtt { get; set; }
    }

    public class JsonObjMqtt
    {
        public string type { get; set; }
        public string host { get; set; }
        /// <summary>
        /// An int, so a missing key leaves 0 when Json.NET reads the object.
        /// </summary>
        public int port { get; set; }
        public bool ssl { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }
}
