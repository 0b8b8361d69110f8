using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using Advantech.AdamForm;

namespace Advantech.EdgeHub.Library
{
    /// <summary>
    /// <para>Namespace is Advantech.EdgeHub.Library.</para>
    /// <para>This library is a toolkit of EdgeHub web API.</para>
    /// <para>Right now, this library plans to support Tenant/Station management.</para>
    /// </summary>
    public class EdgeHubLib : IEdgeHubLib
    {
        /// <summary>
        /// Error code defined in EdgeHub/IoT-Cloud Cluster. Some of them are unused in Adam Utility
        /// </summary>
        public enum EdgeHubErrorCode
        {
            /// <summary>
            /// These values are server error codes, not HTTP statuses; they appear in the error
            /// content returned by GetLastErrorContent.
            /// </summary>
            User_NoPermission = 4000,
            MAC_Repeated = 4001,
            DeviceName_Repeated=4002,
            DeviceQuota_Reached=4003,
            DeviceInGroup =4101,
            DeviceBoundInObject=4102,
            UserAccountIsInactive = 4200
        };

        private IAdvHttpClient m_advHttpClient;
        private HttpStatusCode m_lastErrorStatus;
        private string m_lastErrorContent;
        private bool m_isTokenExpired;
        private string m_userName = "";

        /// <summary>
        /// Login account name.
        /// </summary>
        public string UserName { get { return m_userName; } }

        private string m_password = "";

        /// <summary>
        /// Login account Password.
        /// </summary>
        public string Password { get { return m_password; } }

        /// <summary>
        /// Login Status
        /// </summary>
        public bool IsLogin { get; private set; }

        /// <summary>
        /// Stations List
        /// </summary>
        private List<Station> m_stationList = new List<Station>();

        public const int DefaultOrgenziationIndex = 0;
        private List<Category> m_supportedProductList;
        private EdgeHubCredential m_currentDevCredential;
        private EdgeHubCertProfile m_currentDevCertProfile;
        private EdgeHubCredential[] m_currentDevCredentialList;
        private EdgeHubDeviceProfile m_retrivedDeviceProfile;
        private List<EdgeHubParameterMessage> m_retrivedDeviceParameter;
        private List<EdgeHubFirmwareInfo> m_edgeHubFirmwareInfo;
        private List<EdgeHubConfigurationFileInfo> m_edgeHubConfigurationFileInfo;
        private string[] m_otaId;
        private OtaRecord m_otaRecord;
        private IRefreshTimer m_refreshTimer;
        /// <summary>
        /// EdgeHub tenant(s) related to this account.
        /// </summary>
        private List<Tenant> m_tenant = new List<Tenant>();

        /// <summary>
        /// Devices list for selected tenant::organization.
        /// </summary>
        private List<AdvDevice> m_deviceList = new List<AdvDevice>();

        /// <summary>
        /// Selected tenant index in Tenant list.
        /// </summary>
        /// <remarks>If this value is equal -1, it means no tenant is selected.</remarks>
        private int m_selctedTenantIndex = -1;

        /// <summary>
        /// String of EdgeHub API URL. 
        /// </summary>
        private string m_apiUrlBase;

        /// <summary>
        /// Get API Url
        /// </summary>
        public string ApiUrlBase { get { return m_apiUrlBase; } }

        /// <summary>
        /// String of EdgeHub Host URL.
        /// </summary>
        private string m_hostUrl;

        /// <summary>
        /// Get Host Url
        /// </summary>
        public string HostUrl { get { return m_hostUrl; } }

        public EdgeHubCredential CurrentDevCredential { get { return m_currentDevCredential;} }
        public EdgeHubDeviceProfile RetrivedDeviceProfile { get { return m_retrivedDeviceProfile;} }
        public List<EdgeHubParameterMessage> RetrivedDeviceParameter { get { return m_retrivedDeviceParameter; } }
        public EdgeHubCertProfile CurrentCertProfile { get { return m_currentDevCertProfile; } }

        /// <summary>
        /// <para>Constructor.</para>
        /// </summary>
        public EdgeHubLib() : this(new AdvHttpClient(), new RefreshTimer(9 * 60 * 1000))
        {
        }
        public EdgeHubLib(IAdvHttpClient httpClient, IRefreshTimer refreshTimer)
        {
            if (httpClient == null)
            {
                throw new System.ArgumentNullException("httpClient");
            }
            if (refreshTimer == null)
            {
                throw new System.ArgumentNullException("refreshTimer");
            }

            IsLogin = false;
            m_advHttpClient = httpClient;
            m_refreshTimer = refreshTimer;
            // The handler is attached once here and the timer starts disabled; only a successful
            // synchronous HttpLogin enables it. HttpLoginAsync alone never starts refreshing.
            m_refreshTimer.Tick += OnRefreshToken;
            m_refreshTimer.Enabled = false;
        }

        /// <summary>
        /// Runs on every timer tick while logged in. The default constructor sets a 9-minute
        /// interval, so the session is refreshed before it lapses. Failures only record error state
        /// through UpdateErrorStatus; they do not stop the timer.
        /// </summary>
        private void OnRefreshToken(object sender, EventArgs e)
        {
            HttpRfreshToken();
        }

        /// <summary>
        /// Stops the refresh timer first so no tick fires against the cleared state. Cached device
        /// data such as credentials, profiles and firmware lists is not cleared here.
        /// </summary>
        public void Logout()
        {
            m_refreshTimer.Enabled = false;
            IsLogin = false;
            m_userName = "";
            m_password = "";
            m_hostUrl = "";
            m_tenant.Clear();
            m_selctedTenantIndex = -1;
            m_deviceList.Clear();
            m_supportedProductList = null;

            m_advHttpClient.ClearCookies();
        }

        /// <summary>
        /// <para>Send http request, GET /stationList, to retrieve EdgeHub Station list.</para>
        /// </summary>
        /// <remarks>
        /// <para>
        /// If success, stationList is saved in m_stationList, and caller can call GetStationList to get it.
        /// </para>
        /// </remarks>
        /// <returns>True for success, And false for failed. </returns>
        public bool HttpGetStationList()
        {
            return AsyncHelpers.RunSync<bool>(() => HttpGetStationListAsync());
        }

        /// <summary>
        /// <para>Send http request, GET /stationList, to retrieve EdgeHub Station list.</para>
        /// </summary>
        /// <remarks>
        /// <para>
        /// If success, stationList is saved in m_stationList, and caller can call GetStationList to get it.
        /// </para>
        /// </remarks>
        /// <returns>True for success, And false for failed. </returns>
        public async Task<bool> HttpGetStationListAsync()
        {
            // The station list comes from a fixed URL, not from m_apiUrlBase, so it can be fetched
            // before login.
            string strStationListApiUrl = "https://stations.example/api/stationList";

            var result = await m_advHttpClient.GetAsync(strStationListApiUrl);
            if (result.IsSuccess)
            {
                try
                {
                    // A response that fails to parse returns false but keeps the previous station
                    // list and leaves the error fields unchanged.
                    m_stationList = Newtonsoft.Json.JsonConvert.DeserializeObject<StationList>(result.Content).stationList;
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            else
            {
                m_lastErrorStatus = result.StatusCode;
                m_lastErrorContent = result.Content;
                return false;
            }
        }


        /// <summary>
        /// <para>
        /// Get the station list, if Http request "HttpGetStationList" is success.
        /// </para>
        /// </summary>
        /// <param name="stationList"> Stationl list, returning the distribution center name array. </param>
        public void GetStationList(out List<Station> stationList)
        {
            // Returns a shallow copy, so callers can change their list without altering the cached
            // one. GetDeviceList and GetTenantList follow the same rule.
            stationList = new List<Station>();
            foreach (Station element in m_stationList)
            {
                stationList.Add(element);
            }
        }

        /// <summary>
        /// <para>Send http request to login using user account/password.</para>
        /// </summary>
        /// <returns>True for login sucess. And false for login fail. </returns>
        public bool HttpLogin(string userName, string password, string hostUrl, string apiUrl)
        {
            var result = AsyncHelpers.RunSync<bool>(() => HttpLoginAsync(userName, password, hostUrl, apiUrl));
            if (result)
            {
                // Enables the refresh only on success. Calling HttpLoginAsync directly leaves the
                // timer off.
                m_refreshTimer.Enabled = true;
            }
            return result;
        }

        public async Task<bool> HttpLoginAsync(string userName, string password, string hostUrl, string apiUrl)
        {
            // The URLs and credentials are stored before the request, so they reflect the latest
            // attempt even if login fails. The password is kept in memory because
            // HttpGetDeviceCredentialAsync resends it.
            m_apiUrlBase = apiUrl;
            m_userName = userName;
            m_password = password;
            m_hostUrl = hostUrl;
            string apiUrlLogin = m_apiUrlBase + "/connect/login";
            var userInfo = new { username = m_userName, password = m_password };
            var result = await m_advHttpClient.PostAsync(apiUrlLogin, userInfo, null);
            if (result.IsSuccess)
            {
                try
                {
                    // A body that fails to deserialize makes the call return false without
                    // updating the last error status or content.
                    LoginResponse accoutInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginResponse>(result.Content);
                    m_tenant = accoutInfo.Tenant;
                    IsLogin = true;
                    m_isTokenExpired = false;
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            else
            {
                UpdateErrorStatus(result);

                return false;
            }
        }
        /// <summary>
        /// <para>
        /// Get last error content.
        /// </para>
        /// </summary>
        /// <returns>Last error content</returns>
        public string GetLastErrorContent()
        {
            return m_lastErrorContent;
        }
        /// <summary>
        /// <para>
        /// Get last HTTP status code.
        /// </para>
        /// </summary>
        /// <returns>HTTP status code retrived from All HTTP request discribed above.</returns>
        public HttpStatusCode GetLastErrorStatus()
        {
            return m_lastErrorStatus;
        }
        /// <summary>
        /// <para>
        /// Check if token is expired.
        /// </para>
        /// </summary>
        /// <returns> True for token is expired, otherwise false.</returns>
        public bool IsTokenExpired()
        {
            return m_isTokenExpired;
        }

        /// <summary>
        /// <para>
        /// Get the tenant list, if login is success.
        /// </para>
        /// <para>A string list of tenant names is returned, not a tenant list. </para>
        /// </summary>
        /// <param name="tenantList"> tenant list, returning the tenant name array. </param>
        public void GetTenantList(out List<string> tenantList)
        {
            tenantList = new List<string>();
            foreach (Tenant element in m_tenant)
            {
                tenantList.Add(element.Name);
            }
        }

        /// <summary>
        /// <para>
        /// If the org list has been retrieved, get org list.
        /// </para>
        /// </summary>
        /// <param name="orgList"> Organization list, returning the org name array. </param>
        public void GetOrgList(out List<string> orgList)
        {
            orgList = new List<string>();
            // With no tenant selected, the result is an empty list and no exception is thrown.
            if (m_selctedTenantIndex >= 0)
            {
                foreach (Org org in m_tenant[m_selctedTenantIndex].Org)
                {
                    orgList.Add(org.Name);
                }
            }
        }

        /// <summary>
        /// Get selected tenant index, which is equal to -1 if no tenant is selected.
        /// </summary>
        /// <returns> The selected tenant index. </returns>
        public int GetSelectedTenantIdx()
        {
            return m_selctedTenantIndex;
        }
        /// <summary>
        /// <para>
        /// Send http request to login using tenant.
        /// </para>
        /// </summary>
        /// <param name="tenantIdx">The tenant index</param>
        /// <returns>True for sucess. And false for failed. </returns>
        public bool HttpSetTenant(int tenantIdx)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpSetTenantAsync(tenantIdx));
        }

        public async Task<bool> HttpSetTenantAsync(int tenantIdx)
        {
            // An index outside the tenant list, negative or too large, is rejected before
            // anything is stored in m_selctedTenantIndex.
            if (tenantIdx < 0 || tenantIdx >= m_tenant.Count)
            {
                return false;
            }
            // The selection is stored before the request is sent, so it stays changed even when
            // the server rejects the tenant.
            m_selctedTenantIndex = tenantIdx;
            string apiUrlSetTenant = m_apiUrlBase + "/connect/set/tenant";
            var setTenantInfo = new { tenant = m_tenant[m_selctedTenantIndex].TenantId };
            var result = await m_advHttpClient.PostAsync(apiUrlSetTenant, setTenantInfo, null);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);

                return false;
            }
        }


        /// <summary>
        /// Every failed request funnels through here, so the last status and content always
        /// describe the most recent failure. A 401 marks the token as expired; the flag is cleared
        /// only by a later successful login.
        /// </summary>
        private void UpdateErrorStatus(HttpResponse httpResponse)
        {
            m_lastErrorStatus = httpResponse.StatusCode;
            m_lastErrorContent = httpResponse.Content;
            if (m_lastErrorStatus == System.Net.HttpStatusCode.Unauthorized)
            {
                m_isTokenExpired = true;
            }
        }

        /// <summary>
        /// <para>
        /// Send http request to retrieve device list from EdgeHub web site.
        /// After HTTP request is success, call GetDeviceList to get device list.
        /// </para>
        /// <param name="orgIdx">The org index</param>
        /// <returns>True for sucess. And false for failed. </returns>
        /// </summary>
        public bool HttpGetDeviceList(int orgIdx)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpGetDeviceListAsync(orgIdx));
        }
        public async Task<bool> HttpGetDeviceListAsync(int orgIdx)
        {
            if (m_selctedTenantIndex == -1)
            {
                return false;
            }

            // An orgIdx outside the Org list, negative or too large, returns false. The same
            // applies in HttpGetDeviceCredentialAsync and HttpCreateDeviceAsync.
            if (orgIdx < 0 || orgIdx >= m_tenant[m_selctedTenantIndex].Org.Count)
            {
                return false;
            }

            //Get catalog name first
            string catalogName = "ADAM-6050";
            // Without a retrieved support list the request filters on the single default type;
            // once HttpGetAdamSupportList has succeeded, every supported product name is sent as a
            // comma-separated type filter.
            if (m_supportedProductList != null && m_supportedProductList.Count>0)
            {
                catalogName = "";
                foreach (Category item in m_supportedProductList)
                {
                    foreach (Product productItem in item.Products)
                    {
                        catalogName = catalogName + productItem.Name + ",";
                    }
                }
                // Drops the trailing comma left by the loop. Example: products "ADAM-6050" and
                // "ADAM-6051" build "ADAM-6050,ADAM-6051," and become "ADAM-6050,ADAM-6051". The
                // outer count check does not ensure any category has products; if every category's
                // product list is empty, catalogName is "" here and Remove(-1) throws
                // ArgumentOutOfRangeException.
                catalogName = catalogName.Remove(catalogName.Length - 1);
            }
            string apiUrlGetDeviceList = string.Format("/connect/device/list?orgId={0}&page=1&type={1}",
                m_tenant[m_selctedTenantIndex].Org[orgIdx].OrgId, catalogName);
            string requestUrl = m_apiUrlBase + apiUrlGetDeviceList;
            var result = await m_advHttpClient.GetAsync(requestUrl);
            if (result.IsSuccess)
            {
                m_deviceList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<AdvDevice>>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        public bool HttpUloadConfigureFileByUser(string moduleName, string fileName, int fileSize, string base64FileContent, string fileComments)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpUloadConfigureFileByUserAsync(moduleName, fileName, fileSize, base64FileContent,fileComments));
        }
        private async Task<bool> HttpUloadConfigureFileByUserAsync(string moduleName, string cfgFileName, int cfgFileSize, string base64FileContent,string fileComments)
        {
            string apiUrlGroupUserConfiguration = "/connect/device/groupconfig";
            string requestUrlGroupConfiguration = m_apiUrlBase + apiUrlGroupUserConfiguration;
            var userInfo = new {module=moduleName,fileName= cfgFileName, fileSize = cfgFileSize, file= base64FileContent, comments= fileComments };
            var result = await m_advHttpClient.PostAsync(requestUrlGroupConfiguration, userInfo, null);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        /// <summary>
        /// <para>
        /// Notify specific devices to provision configuration data.
        /// </para>
        /// <param name="deviceId">array of device id</param>
        /// <param name="groupCfgId">The id of group configuration file</param>
        /// <param name="cmd">Command, 1: Download, 99: Reset</param>
        /// <param name="type">otaType, reserved field, not used</param>
        /// <returns>True for success, and false for not.</returns>
        /// </summary>
        public bool HttpNotifyDeviceToDownloadConfigurationFile(int[] deviceId, string groupCfgId,
            int cmd, int type )
        {
            return AsyncHelpers.RunSync<bool>(() => HttpNotifyDeviceToDownloadConfigurationFileAsync(deviceId, groupCfgId, cmd,type));
        }
        private async Task<bool> HttpNotifyDeviceToDownloadConfigurationFileAsync(int[] deviceId, 
            string groupCfgId, int otaCmd, int type )
        {
            string apiUrlGroupConfigurationOta = "/connect/device/groupconfig/ota";
            string requestUrlGroupConfigurationOta = m_apiUrlBase + apiUrlGroupConfigurationOta;
            var cfgOtaInfo = new { id = deviceId, groupconfig = groupCfgId, cmd = otaCmd, type = type };
            var result = await m_advHttpClient.PostAsync(requestUrlGroupConfigurationOta, cfgOtaInfo, null);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        /// <summary>
        /// <para>
        /// Notify specific devices to Upgrade firmware.
        /// </para>
        /// <param name="deviceId">array of device id</param>
        /// <param name="fwId">The firmware Id</param>
        /// <param name="cmd">Command, 1: Start OTA,99: cancel OTA</param>
        /// <returns>True for success, and false for not.</returns>
        /// </summary>
        public bool HttpNotifyDeviceToUpgradeFw(int[] deviceId, string fwId,
            int cmd, out string[] otaId)
        {
            // otaId is set only on success; on failure it stays null.
            otaId = null;
            var result =  AsyncHelpers.RunSync<bool>(() => HttpNotifyDeviceToUpgradeFwAsync(deviceId, fwId, cmd));
            if(result)
            {
                otaId = m_otaId;
            }
            return result;
        }
        private async Task<bool> HttpNotifyDeviceToUpgradeFwAsync(int[] deviceId, string fwId,
            int otaCmd)
        {
            string apiUrlFirmwareOta = "/connect/device/firmware/ota";
            string requestUrlFirmwareOta = m_apiUrlBase + apiUrlFirmwareOta;
            var fwOtaInfo = new { id = deviceId, firmware = fwId, cmd = otaCmd };
            var result = await m_advHttpClient.PostAsync(requestUrlFirmwareOta, fwOtaInfo, null);
            if (result.IsSuccess)
            {
                Newtonsoft.Json.Linq.JObject jsonObj = Newtonsoft.Json.Linq.JObject.Parse(result.Content);
                // The response must contain an "_id" array; one OTA id is returned per entry, in
                // server order. If the field is missing or malformed, an exception propagates from
                // the synchronous wrapper.
                int otaCount = jsonObj["_id"].Count();
                m_otaId = new string[otaCount];
                for(int idx = 0; idx< otaCount; idx ++)
                {
                    m_otaId[idx] = jsonObj["_id"][idx].ToString();
                }
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public bool HttpGetDeviceFwOtaRecord(int deviceId, string otaId, out OtaRecord otaRecord)
        {
            otaRecord = null;
            var result = AsyncHelpers.RunSync<bool>(() => HttpGetDeviceFwOtaRecordAsync(deviceId,otaId));
            if (result)
            {
                otaRecord = m_otaRecord;
            }
            return result;
        }
        private async Task<bool> HttpGetDeviceFwOtaRecordAsync(int deviceId, string otaId)
        {
            string apiUrlFirmwareOtaRecord = string.Format("/connect/device/firmware/ota/dev/{0}",deviceId);
            string requestUrlFirmwareOtaRecord = m_apiUrlBase + apiUrlFirmwareOtaRecord;
            // Only the first page of 10 records, sorted by set time, is searched. An OTA id older
            // than that page is reported as not found (false) even though the request succeeded.
            string strQueryString = "?page=1&perpage=10&sortby=settime";
            requestUrlFirmwareOtaRecord = requestUrlFirmwareOtaRecord + strQueryString;
            var result = await m_advHttpClient.GetAsync(requestUrlFirmwareOtaRecord);
            if (result.IsSuccess)
            {
                var otaRecords = Newtonsoft.Json.JsonConvert.DeserializeObject<EdgeHubOtaRecords>(result.Content).Data;

                foreach (OtaRecord item in otaRecords)
                {
                    if(item.Id == otaId)
                    {
                        m_otaRecord = item;
                        return true;
                    }
                }
                // False here does not touch the error status, so GetLastErrorStatus still reports
                // an earlier failure.
                return false;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        public bool HttpGetDeviceConfigurationList(int deviceId, out List<EdgeHubConfigurationFileInfo> edgeHubConfigInfo)
        {
            edgeHubConfigInfo = new List<EdgeHubConfigurationFileInfo>();
            // deviceId is ignored; the list of group configurations is not tied to a device.
            var result = AsyncHelpers.RunSync<bool>(() => HttpGetDeviceConfigurationListAsync());
            if (result)
            {
                foreach (EdgeHubConfigurationFileInfo item in m_edgeHubConfigurationFileInfo)
                {
                    edgeHubConfigInfo.Add(item);
                }
            }
            return result;
        }
        private async Task<bool> HttpGetDeviceConfigurationListAsync()
        {
            //The group configuration list is not bound to a single device,
            //therefore no device id is needed in the request.
            string apiUrlConfiguration = "/connect/device/groupconfig";
            string requestUrlConfiguration = m_apiUrlBase + apiUrlConfiguration;
            var result = await m_advHttpClient.GetAsync(requestUrlConfiguration);
            if (result.IsSuccess)
            {
                m_edgeHubConfigurationFileInfo= Newtonsoft.Json.JsonConvert.DeserializeObject
                    <List<EdgeHubConfigurationFileInfo>>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        /// <summary>
        /// <para>
        /// Get the Firmware list of a device specified by device id.
        /// </para>
        /// <param name="deviceId">device id</param>
        /// <param name="edgeHubFirmwareInfo">The content of firmware list of a device</param>
        /// <returns>True for success, and false for not.</returns>
        /// </summary>
        public bool HttpGetDeviceFirmwareList(int deviceId, out List<EdgeHubFirmwareInfo> edgeHubFirmwareInfo)
        {
            edgeHubFirmwareInfo = new List<EdgeHubFirmwareInfo>();
            var result = AsyncHelpers.RunSync<bool>(() => HttpGetDeviceFirmwareListAsync(deviceId));
            if (result)
            {
                foreach (EdgeHubFirmwareInfo item in m_edgeHubFirmwareInfo)
                {
                    edgeHubFirmwareInfo.Add(item);
                }
            }
            return result;
        }
        public async Task<bool> HttpGetDeviceFirmwareListAsync(int deviceId)
        {
            string apiUrlfirmware = string.Format("/connect/device/firmware/dev/{0}", deviceId);
            string requestUrlfirmware = m_apiUrlBase + apiUrlfirmware;
            var result = await m_advHttpClient.GetAsync(requestUrlfirmware);
            if (result.IsSuccess)
            {
                m_edgeHubFirmwareInfo =
                    Newtonsoft.Json.JsonConvert.DeserializeObject<List<EdgeHubFirmwareInfo>>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        public bool HttpGetDeviceProfile(int deviceId)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpGetDeviceProfileAsync(deviceId));
        }
        public async Task<bool> HttpGetDeviceProfileAsync(int deviceId)
        {
            string apiUrlProfile = string.Format("/connect/device/profile/{0}",deviceId);
            string requestUrlProfile = m_apiUrlBase + apiUrlProfile;
            var result = await m_advHttpClient.GetAsync(requestUrlProfile);
            if (result.IsSuccess)
            {
                m_retrivedDeviceProfile = Newtonsoft.Json.JsonConvert.DeserializeObject<EdgeHubDeviceProfile>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public bool HttpDeleteDevice(int deviceId)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpDeleteDeviceAsync(deviceId));
        }

        public async Task<bool> HttpDeleteDeviceAsync(int deviceId)
        {
            string apiUrlProfile = string.Format("/connect/device/delete/{0}", deviceId);
            string requestUrlProfile = m_apiUrlBase + apiUrlProfile;
            var result = await m_advHttpClient.DeleteAsync(requestUrlProfile);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public bool HttpGetDeviceParameter(int deviceId)
        {
            return AsyncHelpers.RunSync<bool>(()=> HttpGetDeviceParameterAsync(deviceId));
        }
        public async Task<bool> HttpGetDeviceParameterAsync(int deviceId)
        {
            string strApiUrlParam = string.Format("/connect/device/param/{0}", deviceId);
            string strRequestUrlParam = m_apiUrlBase + strApiUrlParam;
            var result = await m_advHttpClient.GetAsync(strRequestUrlParam);
            if (result.IsSuccess)
            {
                m_retrivedDeviceParameter = Newtonsoft.Json.JsonConvert.DeserializeObject<List<EdgeHubParameterMessage>>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        /// <summary>
        /// <para>
        /// Get the device list.
        /// HttpGetDeviceList should be called before this API.
        /// </para>
        /// <param name="deviceList">The output device list</param>
        /// </summary>
        public void GetDeviceList(out List<AdvDevice> deviceList)
        {
            deviceList = new List<AdvDevice>();
            foreach (AdvDevice element in m_deviceList)
            {
                deviceList.Add(element);
            }
        }
        public void GetDeviceCredentialList(out List<EdgeHubCredential> deviceCredentialList)
        {
            deviceCredentialList = new List<EdgeHubCredential>();
            // HttpGetDeviceCredentialList must have succeeded first, otherwise the array is null
            // and this throws.
            foreach (EdgeHubCredential element in m_currentDevCredentialList)
            {
                deviceCredentialList.Add(element);
            }
        }
        /// <summary>
        /// <para>
        /// Send http request to get EdgeHub device condential.
        /// After HTTP request is success, read CurrentDevCredential to get device credential.
        /// </para>
        /// <param name="orgIdx">The org index</param>
        /// <param name="macAddress">The MAC address of device</param>
        /// <returns>True for sucess. And false for failed. </returns>
        /// </summary>
        public bool HttpGetDeviceCredential(int orgIdx, string macAddress)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpGetDeviceCredentialAsync(orgIdx, macAddress));
        }
        public bool HttpGetCertProfile(string module_name)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpGetCertProfileAsync(module_name));
        }
        public bool HttpRfreshToken()
        {
            return AsyncHelpers.RunSync<bool>(() => HttpRfreshTokenAsync());
        }
        private async Task<bool> HttpRfreshTokenAsync()
        {
            string apiUrlrefreshToken = "/connect/token/refresh";
            string requestUrlrefreshToken = m_apiUrlBase + apiUrlrefreshToken;
            // A null body is posted, and the 2-second timeout keeps a timer tick from blocking
            // long on the synchronous wrapper.
            var result = await m_advHttpClient.PostAsync(requestUrlrefreshToken, null, TimeSpan.FromSeconds(2));
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public bool HttpGetDeviceCredentialList(int[] deviceIdList)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpGetDeviceCredentialListAsync(deviceIdList));
        }
        private async Task<bool> HttpGetDeviceCredentialListAsync(int[] deviceIdList)
        {
            string apiUrlCredentialList = "/connect/device/credential/list";
            string requestUrlCredentialList = m_apiUrlBase + apiUrlCredentialList;
            var idListInfo = new { id = deviceIdList};
            HttpResponse result;
            // Only in the credential, certificate-profile and registration calls are transport
            // exceptions caught and turned into false. Other requests let them propagate. A caught
            // exception leaves the last error status unchanged.
            try
            {
                result = await m_advHttpClient.PostAsync(requestUrlCredentialList, idListInfo, null);
            }
            catch (System.Exception)
            {
                return false;
            }
            if (result.IsSuccess)
            {
                m_currentDevCredentialList = Newtonsoft.Json.JsonConvert.DeserializeObject<EdgeHubCredential[]>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public async Task<bool> HttpGetDeviceCredentialAsync(int orgIdx, string macAddress)
        {
            if (m_selctedTenantIndex == -1)
            {
                return false;
            }

            if (orgIdx < 0 || orgIdx >= m_tenant[m_selctedTenantIndex].Org.Count)
            {
                return false;
            }

            int orgId = m_tenant[m_selctedTenantIndex].Org[orgIdx].OrgId;

            string apiUrlDeviceCredential = "/connect/device/credential";
            string requestUrlDeviceCredential = m_apiUrlBase + apiUrlDeviceCredential;

            var macInfo = new { username = m_userName, password = m_password, deviceMac = macAddress, orgId=orgId };
            HttpResponse result;
            try
            {
                result = await m_advHttpClient.PostAsync(requestUrlDeviceCredential, macInfo, null);
            }
            catch (System.Exception)
            {
                return false;
            }
            if (result.IsSuccess)
            {
                m_currentDevCredential = Newtonsoft.Json.JsonConvert.DeserializeObject<EdgeHubCredential>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        public async Task<bool> HttpGetCertProfileAsync(string module_name)
        {
            string apiUrlCertProfile = "/connect/cert/profile?module=" + module_name;
            string requestUrlCertProfile = m_apiUrlBase + apiUrlCertProfile;
            HttpResponse result;
            try
            {
                result = await m_advHttpClient.GetAsync(requestUrlCertProfile);
            }
            catch (System.Exception)
            {
                return false;
            }
            if (result.IsSuccess)
            {
                m_currentDevCertProfile = Newtonsoft.Json.JsonConvert.DeserializeObject<EdgeHubCertProfile>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public async Task<bool> HttpCreateAccountAndTenantAsync(string apiUrl, string firstName, string lastName,
            string email, string tenantName)
        {
            string apiUrlRegister = "/connect/subscription/bi";
            // Registration, activation and password-reset calls take their base URL as a parameter
            // instead of using m_apiUrlBase, so they work before login.
            string requestUrlRegister = apiUrl + apiUrlRegister;
            var registerInfo = new AccountInfo
            {
                FirstName= firstName,
                LastName= lastName,
                Job= "",
                Company= "",
                ContactNo= "",
                ParentId= "",
                Email= email,
                Region= "",
                TenantId= "",
                Name= tenantName,
                Industry= "",
                Purpose= "",
                SalesMail= "",
                AdditionalUsers= "",
                DeviceLimit=0,
                ParamLimit= 0
            };

            HttpResponse result;
            try
            {
                result = await m_advHttpClient.PostAsync(requestUrlRegister, registerInfo, null);
            }
            catch (System.Exception)
            {
                return false;
            }
            if (result.IsSuccess)
            {
                // The parsed registration result is not kept; success depends only on the HTTP
                // status.
                RegisteredInfo regInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RegisteredInfo>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        /// <summary>
        /// Get Edgehub Service Agreement URL.
        /// </summary>
        /// <param name="hostUrl">The new Host Url. Usually, it is same format as "https://api_name.azurewebsites.net" </param>
        /// <returns>Alwasy return a valid URL. If URL is incorrect, the page will show error.</returns>
        public string GetAgreementUrl(string hostUrl)
        {
            // The agreement page is reached by swapping the host-name segment. A hostUrl without
            // that segment is used as is, so the returned URL is always well-formed but may point
            // to an error page.
            return hostUrl.Replace("pivot-api-hub", "portal-dataconnect") + "/#/subscribe/print?pnType=null";
        }
        /// <summary>
        /// Register Edgehub Account.
        /// </summary>
        /// <param name="apiUrl">The new Api Url. Usually, it is in format "https://api_name.azurewebsites.net/api" </param>
        /// <param name="firstName">The first name of the user </param>
        /// <param name="lastName">The last name of the user </param>
        /// <param name="email">The email address of the user. This is the user account</param>
        /// <param name="tenantName">Typically, this name will be used for company name.</param>
        /// <returns>True for Success. And false for failed.</returns>
        public bool HttpCreateAccountAndTenant(string apiUrl, string firstName, string lastName,
            string email, string tenantName)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpCreateAccountAndTenantAsync(apiUrl, firstName, lastName,
                email, tenantName));
        }

        ///<summary>
        ///Create Device to a specific organization in EdgeHub.
        ///</summary>
        /// <param name="orgIdx"> Device will be created in this organization.</param>
        /// <param name="catalog"> Catalog is the category name,like ADAM </param>
        /// <param name="productType">Product type is the one of product row defined in ADAM web page </param>
        /// <param name="deviceName"> Eye-readable device name</param>
        /// <param name="macAddress">Only MAC address content is allowed, such as "ABCDEF012345"</param>
        /// <param name="imageString">Base64 string for image file</param>
        /// <param name="bUseX509">Enable X509 certificate method if the value is true. Will affect device credential content</param>
        /// <param name="csrStr">Base64 string certificate signing request</param>
        ///<returns>True for sucess. And false for failed. </returns>
        public bool HttpCreateDevice(int orgIdx, string catalog, string productType, string deviceName, string macAddress,
            string imageString,bool bUseX509, string csrStr)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpCreateDeviceAsync(orgIdx, catalog, productType, deviceName, macAddress,
            imageString, bUseX509, csrStr));
        }
        public async Task<bool> HttpCreateDeviceAsync(int orgIdx, string catalog, string productType, string deviceName, string macAddress,
            string imageString, bool bUseX509, string csrStr)
        {
            if (m_selctedTenantIndex == -1)
            {
                return false;
            }

            if (orgIdx < 0 || orgIdx >= m_tenant[m_selctedTenantIndex].Org.Count)
            {
                return false;
            }

            int orgId = m_tenant[m_selctedTenantIndex].Org[orgIdx].OrgId;
            int productId;
            if (catalog == null)
            {
                // With no catalog, the first product matching the name in any category is used.
                // Both lookups return -1 when nothing matches, and -1 is still sent to the server.
                productId = GetProductId(productType);
            }
            else
            {
                productId = GetProductId(catalog, productType);
            }
            string apiUrlCreateDevice = "/connect/device/create";
            string requestUrlCreateDevice = m_apiUrlBase + apiUrlCreateDevice;
            //Convert cert string "-----BEGIN CERTIFICATE REQUEST-----" + csrStr-----END CERTIFICATE REQUEST-----
            string completeCsrStr = "-----BEGIN CERTIFICATE REQUEST-----" + "\r\n" + csrStr + "-----END CERTIFICATE REQUEST-----" + "\r\n";
            string byteCsrStr = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(completeCsrStr));
            var creatDevicetInfo = new CreateDeviceBody
            {
                prod_id = new[] { productId},
                nameLangId = -1,
                orgId = orgId,
                name = new DeviceName { en = deviceName, zh_cn = deviceName, zh_tw = deviceName, ja = deviceName },
                descLangId = -1,
                desc = new DeviceDesc { en = "", zh_cn = "", zh_tw = "", ja = "" },
                type = productType,
                serialNo = macAddress,
                protocolType = 4,//IoT Hub
                isSystemTimestamp=false,
                mode = 1, //Real Mode
                useX509 = bUseX509, //Use Certificate File
                useX509Csr= 2,// CSR_RMQCERT
                x509CsrRmq= byteCsrStr
            };
            // A null image leaves img unset. The data URI always claims PNG, whatever the actual
            // image format.
            if (imageString != null)
            {
                creatDevicetInfo.img = "data:image/png;base64," + imageString;
            }
            var result = await m_advHttpClient.PostAsync(requestUrlCreateDevice, creatDevicetInfo, null);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        private int GetProductId(string catalog, string product)
        {
            int idx = -1;
            // Throws NullReferenceException if the support list has not been retrieved, unlike the
            // single-argument overload. The break exits only the product loop, so a later category
            // with the same name overrides an earlier match.
            foreach (Category category in m_supportedProductList)
            {
                if(category.Name == catalog)
                {
                    foreach (Product prod in category.Products)
                    {
                        if(prod.Name == product)
                        {
                            idx = prod.Id;
                            break;// break Product loops
                        }
                    }
                }
            }
            return idx;
        }


        /// <summary>
        ///Get ProductId if it match with previously retrieved ADAM support list.
        ///</summary>
        /// <param name="product"> Prouct name,such as ADAM-6051</param>
        /// <returns>-1 if product is not supported. </returns> 
        public int GetProductId(string product)
        {
            int idx = -1;
            if(m_supportedProductList != null)
            {
                foreach (Category category in m_supportedProductList)
                {
                    foreach (Product prod in category.Products)
                    {
                        if (prod.Name == product)
                        {
                            idx = prod.Id;
                            // The break exits only the inner loop; if a name appears under several
                            // categories, the last match wins.
                            break;// break Product loops
                        }
                    }
                }
            }
            return idx;
        }

        /// <summary>
        /// <para>
        /// Send http request to get EdgeHub ADAM product CatalogId and ProductId
        /// After HTTP request is success, call GetAdamSupportList to get the support list.
        /// </para>
        /// <returns>True for sucess. And false for failed. </returns>
        /// </summary>
        public bool HttpGetAdamSupportList()
        {
            return AsyncHelpers.RunSync<bool>(() => HttpGetAdamSupportListAsync());
        }
        public async Task<bool> HttpGetAdamSupportListAsync()
        {
            //获取产品catIds参数
            string apiUrlProductCatIds = "/connect/product/list?type=ADAM";
            string requestUrlProductCatIds = m_apiUrlBase + apiUrlProductCatIds;
            //通过Http获取ADAM所有产品信息
            var result = await m_advHttpClient.GetAsync(requestUrlProductCatIds);
            if (result.IsSuccess)
            {
                m_supportedProductList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Category>>(result.Content);
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        /// <summary>
        /// <para>
        /// Get the adam product support list.
        /// </para>
        /// <param name="supportList">The Catalog/Product format prouct name list</param>
        /// </summary>
        public void GetAdamSupportList(out List<string> supportList)
        {
            supportList = new List<string>();
            // HttpGetAdamSupportList must have succeeded first, otherwise m_supportedProductList
            // is null and this throws.
            foreach (Category category in m_supportedProductList)
            {
                foreach (Product prod in category.Products)
                {
                    supportList.Add(category.Name + "/" + prod.Name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// Get the MQTT com configuration payload after retriving specific device profile and parameter
        /// </para>
        /// <param name="edgeHubDeviceId">The targeting device id</param>
        /// <param name="mqttPayload">The MQTT payload content in MQTT com configuration</param>
        /// <returns>True for operation success, and false if otherwise</returns>
        /// </summary>
        public bool GetMqttCfgPayload(int edgeHubDeviceId, out EdgeHubIoCfgHelper.MqttCfgPayload mqttPayload)
        {
            mqttPayload = null;
            // Both requests must succeed, and in this order, because the payload is built from the
            // cached profile and parameter that these calls store.
            if (!HttpGetDeviceProfile(edgeHubDeviceId))
            {
                return false;
            }
            if (!HttpGetDeviceParameter(edgeHubDeviceId))
            {
                return false;
            }
            List<EdgeHubIoConfig> profileList = RetrivedDeviceProfile.IoConfig;
            List<EdgeHubParameterMessage> parameterList = RetrivedDeviceParameter;

            // Only the first I/O config and first parameter message are used. Empty lists from the
            // server throw ArgumentOutOfRangeException here.
            mqttPayload = EdgeHubIoCfgHelper.ConvertToMqttPayload(profileList[0], parameterList[0]);
            return true;
        }
        public bool HttpDeleteConfigurationFile(string id)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpDeleteConfigurationFileAsync(id));
        }
        private async Task<bool> HttpDeleteConfigurationFileAsync(string id)
        {
            string apiUrlConfiguration = "/connect/device/groupconfig";
            string requestUrlConfiguration = m_apiUrlBase + apiUrlConfiguration;
            // The configuration id is sent as a single-element filter list in the DELETE body.
            var idInfo = new { filters = new string[] { id } };
            var result = await m_advHttpClient.DeleteAsync(requestUrlConfiguration, idInfo);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        public bool HttpRequestPasswordResetEmail(string apiUrl, string emailAddress)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpRequestPasswordResetEmailAsync(apiUrl, emailAddress));
        }

        private async Task<bool> HttpRequestPasswordResetEmailAsync(string apiUrl, string emailAddress)
        {
            // The email address is concatenated into the path without escaping. The same applies
            // to the other SSO user URLs below.
            string apiUrlResetEmail = "/connect/sso/users/"+ emailAddress + "/pwdresetemail";
            string requestUrlResetEmail = apiUrl + apiUrlResetEmail;
            var result = await m_advHttpClient.GetAsync(requestUrlResetEmail);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public bool HttpVerifyPasswordResetCode(string hostUrl, string username,string code)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpVerifyPasswordResetCodeAsync(hostUrl, username, code));
        }

        private async Task<bool> HttpVerifyPasswordResetCodeAsync(string hostUrl, string username, string code)
        {
            // The code check uses hostUrl as the base, not an API URL as the neighbouring reset
            // calls do.
            string apiUrl = hostUrl + "/connect/sso/users/password/codevalide";
            var registerInfo = new
            {
                username = username,
                code = code
            };

            var result = await m_advHttpClient.PostAsync(apiUrl, registerInfo, null);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public bool HttpResetPassword(string apiUrl,string email,string activationCode, string newPassword)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpResetPasswordAsync(apiUrl, email, activationCode, newPassword));
        }

        private async Task<bool> HttpResetPasswordAsync(string apiUrl, string email, string activationCode, string newPassword)
        {
            // The activation code is placed in the query string without escaping, so it must
            // already be URL-safe.
            string apiUrlResetPassword = "/connect/sso/users/" + email + "/password" + "?mode=reset"+"&activationCode="+ activationCode;
            string requestUrlResetPassword = apiUrl + apiUrlResetPassword;
            var userInfo = new { password = newPassword };
            var result = await m_advHttpClient.PatchAsync(requestUrlResetPassword, userInfo);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
        public bool HttpActivateUserAccount(string apiUrl, string emailAddress,string activeCode)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpActivateUserAccountAsync(apiUrl, emailAddress,activeCode));
        }

        private async Task<bool> HttpActivateUserAccountAsync(string apiUrl, string emailAddress, string activeCode)
        {
            string apiUrlActiveUserAccount = "/connect/sso/users/" + emailAddress + "/active";
            string requestUrlActiveUserAccount = apiUrl + apiUrlActiveUserAccount;
            var activeCodeInfo = new { active_code = activeCode};
            var result = await m_advHttpClient.PutAsync(requestUrlActiveUserAccount, activeCodeInfo);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }

        public bool HttpSendActivationCodeToUserEmail(string apiUrl, string emailAddress)
        {
            return AsyncHelpers.RunSync<bool>(() => HttpSendActivationCodeToUserEmailAsync(apiUrl, emailAddress));
        }

        private async Task<bool> HttpSendActivationCodeToUserEmailAsync(string apiUrl, string emailAddress)
        {
            string apiUrlResendActiveCode = "/connect/sso/users/" + emailAddress + "/active-code?mode=email";
            string requestUrlResendActiveCode = apiUrl + apiUrlResendActiveCode;
            var result = await m_advHttpClient.GetAsync(requestUrlResendActiveCode);
            if (result.IsSuccess)
            {
                return true;
            }
            else
            {
                UpdateErrorStatus(result);
                return false;
            }
        }
    }
}
