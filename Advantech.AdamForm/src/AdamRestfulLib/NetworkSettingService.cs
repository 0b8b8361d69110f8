/*
 * Reads and writes a device's network settings over its REST interface through the injected
 * IAdvHttpClient. Initialize must run before either call, because each request URL is built as
 * urlPrefix plus host plus a fixed path. GetNetworkSettings issues a GET on the cfg path and
 * deserializes the body with Newtonsoft.Json, while SetNetworkSettings POSTs a caller-supplied
 * JSON string to the ctl path. Both report every failure, including thrown exceptions, only as a
 * false return.
 */
using Advantech.Adam.Restful;
using System;
using System.Net.Http;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /* 
    * REST API 20240812_1452
    * URL格式      : http://ip/api/v1/cfg/NetworkSetting
    * URL格式      : http://ip/api/v1/ctl/NetworkSetting        
    */
    public class NetworkSettingService
    {
        private string m_urlPrefix;
        private string m_host;
        private IAdvHttpClient m_advHttpClient;

        public NetworkSettingService(IAdvHttpClient iadvHttpClient)
        {
            m_advHttpClient = iadvHttpClient;
        }

        public void Initialize(string host, string urlPrefix)
        {
            m_host = host;
            m_urlPrefix = urlPrefix;
        }

        /// <summary>
        /// 取得NetworkSetting設定
        /// </summary>
        /// <param name="networkSettingsJson">成功時取得的NetworkSettingCfg的Json字串</param>
        /// <returns></returns>
        public bool GetNetworkSettings(out JsonNetworkSettingCfg networkSettingsJson)
        {
            networkSettingsJson = null;
            string urlsubfix = "/cfg/NetworkSetting";
            // Before Initialize both fields are null, and C# concatenates them as empty strings,
            // leaving just the path.
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                // An empty body counts as failure even when the status is successful.
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    // A body holding the JSON literal null deserializes to null, yet this still
                    // returns true.
                    networkSettingsJson = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonNetworkSettingCfg>(response.Content);
                    return true;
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

        /// <summary>
        /// 設定NetworkSetting設定
        /// </summary>
        /// <param name="networkSettingsJson">欲設定的NetworkSetting的Json字串</param>
        /// <returns></returns>
        public bool SetNetworkSettings(string networkSettingsJson)
        {
            string urlsubfix = "/ctl/NetworkSetting";
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                // The string is sent exactly as given, with no validation or serialization here.
                // Only the success flag of the response is checked, not its body.
                var response = m_advHttpClient.Post(setting_url, networkSettingsJson);
                if (response.IsSuccess == false)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)//network error
            {
            }
            return false;
        }
    }
}
