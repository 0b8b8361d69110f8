using System;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /*
    * URL格式      : http://ip/api/v1/cfg/AccessControl
    * URL格式      : http://ip/api/v1/ctl/AccessControl
    */
    /// <summary>
    /// Reads and writes the module's access control (IP/MAC allow list) over the REST API.
    /// </summary>
    public class AccessControlService
    {
        private string m_urlPrefix;
        private string m_host;
        private IAdvHttpClient m_advHttpClient;

        public AccessControlService(IAdvHttpClient iadvHttpClient)
        {
            m_advHttpClient = iadvHttpClient;
        }

        public void Initialize(string host, string urlPrefix)
        {
            m_host = host;
            m_urlPrefix = urlPrefix;
        }

        public bool GetAccessControlSettings(out JsonAccessCtrlCfg accessCtrlCfg)
        {
            accessCtrlCfg = null;
            string cfgUrl = m_urlPrefix + m_host + "/cfg/AccessControl";
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    accessCtrlCfg = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonAccessCtrlCfg>(response.Content);
                    return accessCtrlCfg != null;
                }
                catch (Exception)//parsing error
                {
                }
            }
            catch (Exception)//network error
            {
            }
            return false;
        }

        public bool SetAccessControlSettings(string accessCtrlJson)
        {
            string settingUrl = m_urlPrefix + m_host + "/ctl/AccessControl";
            try
            {
                var response = m_advHttpClient.Post(settingUrl, accessCtrlJson);
                return response.IsSuccess;
            }
            catch (Exception)//network error
            {
            }
            return false;
        }
    }
}
