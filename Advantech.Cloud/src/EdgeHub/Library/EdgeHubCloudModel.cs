namespace Advantech.EdgeHub.Library
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// An organisation of a tenant; devices are listed and created per organisation.
    /// </summary>
    public class Org
    {
        [JsonProperty("orgId")]
        public int OrgId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The broker settings and certificates one device connects with.
    /// </summary>
    public class EdgeHubCredential
    {
        [JsonProperty("devId")]
        public int DevId { get; set; }

        [JsonProperty("protocols")]
        public Protocols Protocols { get; set; }

        [JsonProperty("x509")]
        public X509Info X509 { get; set; }
    }

    /// <summary>
    /// X509Info.Status values. A credential whose status is not Available carries certificates that
    /// must be written to the module before its MQTT settings.
    /// </summary>
    public static class X509Status
    {
        public const int Available = 0;
    }

    /// <summary>
    /// The device profile kept by the service: one entry per channel group, and the I/O
    /// configuration.
    /// </summary>
    public class EdgeHubDeviceProfile
    {
        [JsonProperty("channel")]
        public List<EdgeHubProfileChannel> Channel { get; set; }

        [JsonProperty("ioConfig")]
        public List<EdgeHubIoConfig> IoConfig { get; set; }
    }

    /// <summary>
    /// The same fields as the module's own profile (JsonProfile).
    /// </summary>
    public class EdgeHubProfileChannel
    {
        public string Id { get; set; }
        public string IId { get; set; }
        public string FwVer { get; set; }
        public string BVer { get; set; }
        public int MCh { get; set; }
        public int SL { get; set; }
        public int DFS { get; set; }
        public int FCS { get; set; }
        public int DIn { get; set; }
        public int DOn { get; set; }
        public int AIn { get; set; }
        public int AOn { get; set; }
        public int UIn { get; set; }
        public int Cntn { get; set; }
        public int RL { get; set; }
        public int RLAn { get; set; }
    }

    /// <summary>
    /// The I/O configuration of a device as the service stores it, kept as read.
    /// </summary>
    public class EdgeHubIoConfig : Dictionary<string, object>
    {
    }

    /// <summary>
    /// One parameter message of a device as the service stores it, kept as read.
    /// </summary>
    public class EdgeHubParameterMessage : Dictionary<string, object>
    {
    }

    /// <summary>
    /// Certificate profile of a module type: the organisation and virtual host that the CSR subject
    /// is built from.
    /// </summary>
    public class EdgeHubCertProfile
    {
        [JsonProperty("organization")]
        public string Organization { get; set; }

        [JsonProperty("vhost")]
        public string Vhost { get; set; }
    }

    public class EdgeHubFirmwareInfo
    {
        [JsonProperty("_id")]
        public string Id { get; set; }
    }

    public class EdgeHubConfigurationFileInfo
    {
        [JsonProperty("_id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// One firmware OTA task of a device; Id is the OTA id returned when the task was started.
    /// </summary>
    public class OtaRecord
    {
        [JsonProperty("_id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// A page of OTA records.
    /// </summary>
    public class EdgeHubOtaRecords
    {
        [JsonProperty("data")]
        public List<OtaRecord> Data { get; set; }
    }

    /// <summary>
    /// Request body that registers an account with its tenant.
    /// </summary>
    public class AccountInfo
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("job")]
        public string Job { get; set; }
        [JsonProperty("company")]
        public string Company { get; set; }
        [JsonProperty("contactNo")]
        public string ContactNo { get; set; }
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("region")]
        public string Region { get; set; }
        [JsonProperty("tenantId")]
        public string TenantId { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("industry")]
        public string Industry { get; set; }
        [JsonProperty("purpose")]
        public string Purpose { get; set; }
        [JsonProperty("salesMail")]
        public string SalesMail { get; set; }
        [JsonProperty("additionalUsers")]
        public string AdditionalUsers { get; set; }
        [JsonProperty("deviceLimit")]
        public int DeviceLimit { get; set; }
        [JsonProperty("paramLimit")]
        public int ParamLimit { get; set; }
    }

    /// <summary>
    /// Answer to a registration; its content is not used.
    /// </summary>
    public class RegisteredInfo
    {
    }
}
