/*
 * Declares the client contract for an EdgeHub cloud service, covering login and token handling,
 * tenant and station selection, device management, firmware and configuration delivery, and
 * account and password setup. Most request methods return only a bool and come in sync and async
 * pairs. Failure detail is read back through GetLastErrorContent and GetLastErrorStatus. Fetched
 * data is read through getters with out parameters or through the Retrived properties.
 */
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Advantech.EdgeHub.Library
{
    public interface IEdgeHubLib
    {
        #region //*** Properties ***
        bool IsLogin { get; }
        string UserName { get; }
        string Password { get; }
        string ApiUrlBase { get; }
        string HostUrl { get; }
        /// <summary>
        /// Every property is get-only on this interface, so callers can read this state but cannot
        /// assign it through the contract.
        /// </summary>
        EdgeHubCredential CurrentDevCredential { get; }
        EdgeHubDeviceProfile RetrivedDeviceProfile { get; }
        List<EdgeHubParameterMessage> RetrivedDeviceParameter { get; }
        EdgeHubCertProfile CurrentCertProfile { get; }
        #endregion

        #region //*** Login & Logout ***
        void Logout();
        /// <summary>
        /// The login takes both a host URL and an API URL, which correspond to the HostUrl and
        /// ApiUrlBase properties.
        /// </summary>
        bool HttpLogin(string userName, string password, string hostUrl, string apiUrl);
        Task<bool> HttpLoginAsync(string userName, string password, string hostUrl, string apiUrl);
        bool HttpRfreshToken();
        /// <summary>
        /// HttpStatusCode is the System.Net enum of HTTP status codes, so callers get a typed
        /// status next to the raw error text.
        /// </summary>
        string GetLastErrorContent();
        HttpStatusCode GetLastErrorStatus();
        bool IsTokenExpired();
        #endregion

        #region //*** Http to Edgehub.Service ***
        bool HttpGetStationList();
        Task<bool> HttpGetStationListAsync();
        void GetStationList(out List<Station> stationList);

        /// <summary>
        /// Tenants and organizations are chosen by integer index, while GetTenantList and
        /// GetOrgList return plain strings.
        /// </summary>
        bool HttpSetTenant(int tenantIdx);
        Task<bool> HttpSetTenantAsync(int tenantIdx);
        void GetTenantList(out List<string> tenantList);
        void GetOrgList(out List<string> orgList);
        int GetSelectedTenantIdx();
        #endregion
        #region //*** Http to IMS service ***
        //IMS service
        bool HttpGetDeviceList(int orgIdx);
        Task<bool> HttpGetDeviceListAsync(int orgIdx);
        void GetDeviceList(out List<AdvDevice> deviceList);

        bool HttpGetDeviceProfile(int deviceId);
        Task<bool> HttpGetDeviceProfileAsync(int deviceId);

        bool HttpGetDeviceParameter(int deviceId);
        Task<bool> HttpGetDeviceParameterAsync(int deviceId);

        bool HttpDeleteDevice(int deviceId);
        Task<bool> HttpDeleteDeviceAsync(int deviceId);

        bool HttpCreateDevice(int orgIdx, string catalog, string productType, string deviceName, string macAddress, string imageString, bool bUseX509, string csrStr);
        Task<bool> HttpCreateDeviceAsync(int orgIdx, string catalog, string productType, string deviceName, string macAddress, string imageString, bool bUseX509, string csrStr);

        /// <summary>
        /// A credential is looked up by organization index and MAC address rather than by device
        /// id.
        /// </summary>
        bool HttpGetDeviceCredential(int orgIdx, string macAddress);
        Task<bool> HttpGetDeviceCredentialAsync(int orgIdx, string macAddress);
        /// <summary>
        /// This batch lookup takes an array of device ids and, unlike most requests here, has no
        /// async variant.
        /// </summary>
        bool HttpGetDeviceCredentialList(int[] deviceIdList);
        void GetDeviceCredentialList(out List<EdgeHubCredential> deviceCredentialList);

        bool HttpGetCertProfile(string module_name);
        Task<bool>HttpGetCertProfileAsync(string module_name);
        #endregion
        #region //*** Http to Firmware service ***
        /// <summary>
        /// C# async methods cannot declare out parameters, so the async variant returns only the
        /// bool.
        /// </summary>
        bool HttpGetDeviceFirmwareList(int deviceId, out List<EdgeHubFirmwareInfo> edgeHubFirmwareInfo);
        Task<bool> HttpGetDeviceFirmwareListAsync(int deviceId);
        /// <summary>
        /// Devices are passed as an array and the OTA ids come back as an array; each id fits the
        /// otaId parameter of HttpGetDeviceFwOtaRecord.
        /// </summary>
        bool HttpNotifyDeviceToUpgradeFw(int[] deviceId, string fwId, int cmd, out string[] otaId);
        bool HttpGetDeviceFwOtaRecord(int deviceId, string otaId, out OtaRecord otaRecord);
        /// <summary>
        /// The file size is passed separately because Base64 text is longer than the data, for
        /// example a 3-byte file becomes 4 characters.
        /// </summary>
        bool HttpUloadConfigureFileByUser(string moduleName, string fileName, int fileSize, string base64FileContent, string fileComments);
        bool HttpGetDeviceConfigurationList(int deviceId, out List<EdgeHubConfigurationFileInfo> edgeHubConfigInfo);
        bool HttpNotifyDeviceToDownloadConfigurationFile(int[] deviceId, string groupCfgId, int cmd, int type);
        bool HttpDeleteConfigurationFile(string id);
        #endregion        
        #region //*** Http to OTA service ***
        bool HttpGetAdamSupportList();
        Task<bool> HttpGetAdamSupportListAsync();
        void GetAdamSupportList(out List<string> supportList);
        int GetProductId(string product);
        /// <summary>
        /// Unlike the session requests, these account calls take their host or API URL as an
        /// argument.
        /// </summary>
        bool HttpCreateAccountAndTenant(string hostUrl, string firstName, string lastName, string email, string tenantName);
        Task<bool> HttpCreateAccountAndTenantAsync(string hostUrl, string firstName, string lastName, string email, string tenantName);
        string GetAgreementUrl(string hostUrl);
        bool HttpActivateUserAccount(string hostUrl, string emailAddress, string activeCode);
        bool HttpSendActivationCodeToUserEmail(string apiUrl, string emailAddress);
        /// <summary>
        /// The name has no Http prefix, yet it returns a bool and fills a payload type nested in
        /// EdgeHubIoCfgHelper.
        /// </summary>
        bool GetMqttCfgPayload(int edgeHubDeviceId, out EdgeHubIoCfgHelper.MqttCfgPayload mqttPayload);
        bool HttpResetPassword(string hostUrl, string email, string activationCode, string newPassword);

        // "Forgot password" recovery (forgot → code → reset)
        bool HttpVerifyPasswordResetCode(string hostUrl, string username, string code);
        bool HttpRequestPasswordResetEmail(string hostUrl, string emailAddress);
        #endregion
    }
}
