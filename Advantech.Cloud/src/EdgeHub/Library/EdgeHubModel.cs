/*
 * Data objects for EdgeHub web API JSON, read and written with Newtonsoft.Json. Classes with
 * JsonProperty attributes bind to the exact wire names given there. Classes without them use their
 * property names as written, which Newtonsoft matches case-insensitively when reading and emits
 * unchanged when writing. Mqtt, Protocols and X509Info together describe a device credential that
 * the helper classes turn into MQTT settings and client configurations.
 */
namespace Advantech.EdgeHub.Library
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The lowercase and underscored property names are the JSON keys themselves.
    /// </summary>
    public class Station
    {
        public string name { get; set; }
        public string url { get; set; }
        public string url_apidm { get; set; }
    }

    public class StationList
    {
        public List<Station> stationList { get; set; }
    }

    /// <summary>
    /// Keys are language codes: English, Traditional Chinese, Simplified Chinese and Japanese.
    /// </summary>
    public class Description
    {
        [JsonProperty("en")]
        public string En { get; set; }

        [JsonProperty("zh_tw")]
        public string ZhTw { get; set; }

        [JsonProperty("zh_cn")]
        public string ZhCn { get; set; }

        [JsonProperty("ja")]
        public string Ja { get; set; }
    }

    public class Tenant
    {
        [JsonProperty("tenantId")]
        public string TenantId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("desc")]
        public Description Desc { get; set; }

        [JsonProperty("org")]
        public List<Org> Org { get; set; }
    }

    /// <summary>
    /// ExpiresIn is a long, like the same field in SsoTokenInfo and X509Info.
    /// </summary>
    public class LoginResponse
    {
        [JsonProperty("tokenType")]
        public string TokenType { get; set; }

        [JsonProperty("accessToken")]
        public string AccessToken { get; set; }

        [JsonProperty("expiresIn")]
        public long ExpiresIn { get; set; }

        [JsonProperty("tenant")]
        public List<Tenant> Tenant { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class AdvDevice
    {
        public int Devid { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Mac { get; set; }
        public string Deviceserial { get; set; }
        public int Active { get; set; }
        public string Model { get; set; }
        public string ipAddr { get; set; }
    }

    /// <summary>
    /// Request body for device creation. Property names are serialized as written, so prod_id and
    /// x509CsrRmq appear in the JSON exactly like that.
    /// </summary>
    public class CreateDeviceBody
    {
        /// <summary>
        /// An array, so one body can carry several product IDs.
        /// </summary>
        public int[] prod_id { get; set; }
        public int nameLangId { get; set; }
        public int orgId { get; set; }
        public DeviceName name { get; set; }
        public int descLangId { get; set; }
        public DeviceDesc desc { get; set; }
        public string img { get; set; }
        public string type { get; set; }
        public string serialNo { get; set; }
        public int protocolType { get; set; }
        public bool isSystemTimestamp { get; set; }
        public int mode { get; set; }
        public bool useX509 { get; set; }
        public int useX509Csr { get; set; }
        public string x509CsrRmq { get; set; }
        public string x509CsrHub { get; set; }
    }

    /// <summary>
    /// Same language keys as Description, here bound by property name instead of attributes.
    /// </summary>
    public class DeviceName
    {
        public string en { get; set; }
        public string zh_cn { get; set; }
        public string zh_tw { get; set; }
        public string ja { get; set; }
    }

    /// <summary>
    /// Identical in shape to DeviceName and kept as its own type for the description field.
    /// </summary>
    public class DeviceDesc
    {
        public string en { get; set; }
        public string zh_cn { get; set; }
        public string zh_tw { get; set; }
        public string ja { get; set; }
    }

    public class Product
    {
        /// <summary>
        /// Bound from "_id" in the JSON.
        /// </summary>
        [JsonProperty("_id")]
        public int Id { get; set; }
        public string Name { get; set; }
        public int Protocoltype { get; set; }
        public List<int> SlotCatId { get; set; }
        public int SlotNum { get; set; }
    }

    public class Category
    {
        public int CatId { get; set; }
        public string Name { get; set; }
        public int Producttype { get; set; }
        public List<Product> Products { get; set; }
    }

    /// <summary>
    /// A credential can carry MQTT and IoT Hub endpoints side by side; the MQTT helpers read only
    /// Mqtt.
    /// </summary>
    public class Protocols
    {
        [JsonProperty("mqtt")]
        public Mqtt Mqtt { get; set; }

        [JsonProperty("iothub")]
        public Iothub Iothub { get; set; }
    }

    /// <summary>
    /// Host and Port are joined as "host:port" for both device and client settings. Ssl with a
    /// non-empty Username selects user/password mode; Ssl with an empty Username selects X509 mode.
    /// </summary>
    public class Mqtt
    {
        [JsonProperty("host")]
        public string Host { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        [JsonProperty("ssl")]
        public bool Ssl { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }

    public class Iothub
    {
        [JsonProperty("host")]
        public string Host { get; set; }

        [JsonProperty("connectionStr")]
        public string ConnectionStr { get; set; }
    }

    public class SsoTokenInfo
    {
        [JsonProperty("accessToken")]
        public string AccessToken { get; set; }

        [JsonProperty("expiresIn")]
        public long ExpiresIn { get; set; }

        [JsonProperty("tokenType")]
        public string TokenType { get; set; }
    }

    public class X509Info
    {
        /// <summary>
        /// The device setup reads any non-zero Status as "enable the TLS certificate".
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("ca")]
        public string Ca { get; set; }

        [JsonProperty("expiresIn")]
        public long ExpiresIn { get; set; }

        /// <summary>
        /// MqttCert and Ca are passed as certificate content, not file paths, into the X509-mode
        /// client configuration.
        /// </summary>
        [JsonProperty("mqttCert")]
        public string MqttCert { get; set; }

        [JsonProperty("mqttCertSerial")]
        public string MqttCertSerial { get; set; }

        [JsonProperty("revokeUrl")]
        public string RevokeUrl { get; set; }
    }
}
