/*
 * Reads and writes the device's user-defined Modbus address settings over HTTP through the
 * injected client. Initialize must run first, because both URLs are the stored prefix followed
 * directly by the host and then the path.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Provides user definition modbus service.
    /// </summary>
    public class UserDefModbusService
    {
        private string m_urlPrefix;
        private string m_host;
        private IAdvHttpClient m_advHttpClient;

        public UserDefModbusService(IAdvHttpClient iadvHttpClient)
        {
            m_advHttpClient = iadvHttpClient;
        }

        public void Initialize(string host, string urlPrefix)
        {
            m_host = host;
            m_urlPrefix = urlPrefix;
        }

        /// <summary>
        /// Returns true only when the GET succeeds and its body converts to a flat string
        /// dictionary; the out value stays null on each failure, and exceptions from the request or
        /// parsing become false.
        /// </summary>
        public bool GetUserDefModbusSettings(out Dictionary<string, string> userDefModbusJson)
        {
            userDefModbusJson = null;

            string url = $"{m_urlPrefix}{m_host}/cfg/UserDefMBAddr";
            try
            {
                var response = m_advHttpClient.Get(url);

                if (!response.IsSuccess || string.IsNullOrEmpty(response.Content))
                    return false;

                try
                {
                    userDefModbusJson = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content);
                    return true;
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        public bool SetUserDefModbusSettings(JObject userDefModbusJson)
        {
            // Settings are written to the ctl path, while reads use the cfg path.
            string url = $"{m_urlPrefix}{m_host}/ctl/UserDefMBAddr";
            try
            {
                string body = JsonConvert.SerializeObject(userDefModbusJson);
                var response = m_advHttpClient.Post(url, body);
                // Success depends only on the HTTP result; the response body is not examined.
                if (!response.IsSuccess) return false;
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
