/*
 * Wraps a device's sensor REST endpoints: the sensor profile, per-channel and bulk DI and DO
 * values and configuration, the general DO configuration, and a combined data snapshot. Every
 * method builds its URL as urlPrefix plus host plus a path, so Initialize must run first. Reads
 * GET a cfg path and deserialize the body with Newtonsoft.Json; writes serialize the given object
 * and POST it to the matching ctl path. Results come back through out parameters. An unsuccessful
 * response, an empty body on a read, a parse error and a thrown exception are all reported only as
 * false.
 */
using Advantech.Adam.Restful;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /* 
    * REST API 20240812_1452
    * URL格式      : http://ip/api/v1/cfg/sensor/profile
    * URL格式      : http://ip/api/v1/ctl/sensor/di_value/ch
    */
    public class SensorService
    {
        private string m_urlPrefix;
        private string m_host;
        /// <summary>
        /// A single client is set once in the constructor and shared by every request.
        /// </summary>
        private IAdvHttpClient m_advHttpClient;

        public SensorService(IAdvHttpClient iadvHttpClient)
        {
            m_advHttpClient = iadvHttpClient;
        }

        public void Initialize(string host, string urlPrefix)
        {
            // Both values are stored as given and reused unchanged for every URL.
            m_host = host;
            m_urlPrefix = urlPrefix;
        }

        /// <summary>
        /// 取得Sensor Profile設定
        /// </summary>
        /// <param name="profileJson">成功時取得的Profile的Json字串</param>
        /// <returns></returns>
        public bool GetProfileSettings(out JsonProfile profileJson)
        {
            // The out value is cleared first so it stays null on every failure path.
            profileJson = null;
            string urlsubfix = "/cfg/sensor/profile";
            // A single GET of the profile resource; no channel is involved.
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                // Both an unsuccessful status and an empty body count as failure before any
                // parsing is attempted.
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    // No null check follows, so a body holding the JSON literal null yields true
                    // with a null profile. The same holds for the other single-object reads; only
                    // the bulk reads below reject a null result.
                    profileJson = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonProfile>(response.Content);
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
        /// 取得DI_Value設定
        /// </summary>
        /// <param name="channel">DI頻道編號</param>
        /// <param name="jsonDiValue">成功時取得的DI頻道編號的Json字串</param>
        /// <returns></returns>
        public bool GetDiValue(int channel, out JsonDiValue jsonDiValue)
        {
            jsonDiValue = null;
            // The channel number is inserted as given, with no range check: channel 2 gives
            // /cfg/sensor/di_value/di2.
            string urlsubfix = string.Format("/cfg/sensor/di_value/di{0}", channel);
            // The path begins with a slash, and urlPrefix and host are joined with nothing between
            // them.
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    jsonDiValue = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDiValue>(response.Content);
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
        /// 設定DI_Value設定
        /// </summary>
        /// <param name="jsonDiValue">欲設定的DI頻道編號的Json字串</param>
        /// <returns></returns>
        public bool SetDiValue(JsonDiValue jsonDiValue)
        {
            // The channel comes from the object and is read before the try, so a null argument
            // throws NullReferenceException rather than returning false.
            string urlsubfix = string.Format("/ctl/sensor/di_value/di{0}", jsonDiValue.ChannelNumber);
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                // The request body is the serialized object, and the URL is built from the same
                // object's channel number.
                string diValueJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiValue);
                var response = m_advHttpClient.Post(setting_url, diValueJson);
                // Only the response status is checked; its body is ignored.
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

        /// <summary>
        /// 設定DI_Value設定
        /// </summary>
        /// <param name="jsonDiValueStartCnt">欲設定的DI頻道編號的Json字串</param>
        /// <returns></returns>
        public bool SetDiValue(JsonDiValueStartCnt jsonDiValueStartCnt)
        {
            // Posts to the same endpoint as the JsonDiValue overload. Which fields are sent
            // depends only on the type being serialized, here JsonDiValueStartCnt.
            string urlsubfix = string.Format("/ctl/sensor/di_value/di{0}", jsonDiValueStartCnt.ChannelNumber);
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                string diValueJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiValueStartCnt);
                var response = m_advHttpClient.Post(setting_url, diValueJson); ;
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

        /// <summary>
        /// 設定DI_Value設定
        /// </summary>
        /// <param name="jsonDiValueClearCntAndLatch">欲設定的DI頻道編號的Json字串</param>
        /// <returns></returns>
        public bool SetDiValue(JsonDiValueClearCntAndLatch jsonDiValueClearCntAndLatch)
        {
            // Posts to the same endpoint again, this time with a JsonDiValueClearCntAndLatch body.
            // As in the other overloads, a null argument throws before the try.
            string urlsubfix = string.Format("/ctl/sensor/di_value/di{0}", jsonDiValueClearCntAndLatch.ChannelNumber);
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                string diValueJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiValueClearCntAndLatch);
                var response = m_advHttpClient.Post(setting_url, diValueJson);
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

        /// <summary>
        /// 取得DO_Value設定
        /// </summary>
        /// <param name="channel">DO頻道編號</param>
        /// <param name="jsonDoValue">成功時取得的DO頻道編號的Json字串</param>
        /// <returns></returns>
        public bool GetDoValue(int channel, out JsonDoValue jsonDoValue)
        {
            jsonDoValue = null;
            // DO channels use the do prefix: channel 0 gives /cfg/sensor/do_value/do0.
            string urlsubfix = string.Format("/cfg/sensor/do_value/do{0}", channel);
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    jsonDoValue = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDoValue>(response.Content);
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
        /// 設定DO_Value設定
        /// </summary>
        /// <param name="jsonDoValue">欲設定的DO頻道編號的Json字串</param>
        /// <returns></returns>
        public bool SetDoValue(JsonDoValue jsonDoValue)
        {
            // The channel is read outside the try, so a null argument throws rather than returning
            // false, as with the DI setters.
            string urlsubfix = string.Format("/ctl/sensor/do_value/do{0}", jsonDoValue.ChannelNumber);
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                string doValueJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDoValue);
                var response = m_advHttpClient.Post(setting_url, doValueJson);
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

        /// <summary>
        /// 設定DI_Config設定
        /// </summary>
        /// <param name="jsonDiChCfg">欲設定的DI頻道編號的Json字串</param>
        /// <returns></returns>
        public bool SetDiConfig(JsonDiChCfg jsonDiChCfg)
        {
            // Posts to di_config rather than di_value, with the channel taken from the object.
            string urlsubfix = string.Format("/ctl/sensor/di_config/di{0}", jsonDiChCfg.ChannelNumber);
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                string diChCfgJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDiChCfg);
                var response = m_advHttpClient.Post(setting_url, diChCfgJson);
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

        /// <summary>
        /// 取得DI_Config設定
        /// </summary>
        /// <param name="channel">DI頻道編號</param>
        /// <param name="jsonDiChCfg">成功時取得的DI頻道編號的Json字串</param>
        /// <returns></returns>
        public bool GetDiConfig(int channel, out JsonDiChCfg jsonDiChCfg)
        {
            jsonDiChCfg = null;
            // This is the per-channel counterpart of GetDiConfigAll and reads the same di_config
            // resource family that SetDiConfig writes.
            string urlsubfix = string.Format("/cfg/sensor/di_config/di{0}", channel);
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    jsonDiChCfg = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDiChCfg>(response.Content);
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
        /// 設定DO_Config設定
        /// </summary>
        /// <param name="jsonDoChCfg">欲設定的DO頻道編號的Json字串</param>
        /// <returns></returns>
        public bool SetDoConfig(JsonDoChCfg jsonDoChCfg)
        {
            // The channel is taken from the object before the try, so a null argument throws.
            string urlsubfix = string.Format("/ctl/sensor/do_config/do{0}", jsonDoChCfg.ChannelNumber);
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                string doConfigJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDoChCfg);
                var response = m_advHttpClient.Post(setting_url, doConfigJson);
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

        /// <summary>
        /// 取得DI_Config設定
        /// </summary>
        /// <param name="jsonDiChCfgList">成功時取得的DI頻道編號的Json字串</param>
        /// <returns></returns>
        public bool GetDiConfigAll(out List<JsonDiChCfg> jsonDiChCfgList)
        {
            // The list starts empty rather than null, so callers never receive null: they get an
            // empty list on failure and the device's list on success.
            jsonDiChCfgList = new List<JsonDiChCfg>();
            // A single request returns every DI channel's configuration.
            string urlsubfix = "/cfg/sensor/di_config/all";
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    var diResult = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDiConfigAll>(response.Content);
                    // The response wraps the channels. Success requires both the wrapper and its
                    // Channels list, and that list is handed out as is, not copied.
                    if (diResult != null && diResult.Channels != null)
                    {
                        jsonDiChCfgList = diResult.Channels;
                        return true;
                    }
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
        /// 取得DO_Config設定
        /// </summary>
        /// <param name="jsonDoConfigAll">成功時取得的DO頻道編號的Json字串</param>
        /// <returns></returns>
        public bool GetDoConfigAll(out JsonDoConfigAll jsonDoConfigAll)
        {
            // Unlike GetDiConfigAll, the whole wrapper is returned, and it is null on failure.
            jsonDoConfigAll = null;
            string urlsubfix = "/cfg/sensor/do_config/all";
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    var doResult = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDoConfigAll>(response.Content);
                    // A null result, such as one from a body holding the literal null, counts as
                    // failure here.
                    if (doResult != null)
                    {
                        jsonDoConfigAll = doResult;
                        return true;
                    }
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
        /// 取得DO_Config設定
        /// </summary>
        /// <param name="channel">DO頻道編號</param>
        /// <param name="jsonDoChCfg">成功時取得的DO頻道編號的Json字串</param>
        /// <returns></returns>
        public bool GetDoConfig(int channel, out JsonDoChCfg jsonDoChCfg)
        {
            jsonDoChCfg = null;
            // The per-channel form: channel 3 gives /cfg/sensor/do_config/do3.
            string urlsubfix = string.Format("/cfg/sensor/do_config/do{0}", channel);
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    jsonDoChCfg = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDoChCfg>(response.Content);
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
        /// 設定DO_GeneralConfig設定
        /// </summary>
        /// <param name="jsonDoGenCfg">欲設定的DO general config的Json字串</param>
        /// <returns></returns>
        public bool SetDoGeneralConfig(JsonDoGenCfg jsonDoGenCfg)
        {
            // The general DO settings live at one path for all channels, so no channel number is
            // involved.
            string urlsubfix = "/ctl/sensor/do_genconfig";
            string setting_url = m_urlPrefix + m_host + urlsubfix; ;
            try
            {
                string doGenCfgJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonDoGenCfg);
                var response = m_advHttpClient.Post(setting_url, doGenCfgJson);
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

        /// <summary>
        /// 取得DO_GeneralConfig設定
        /// </summary>
        /// <param name="jsonDoGenCfg">成功時取得的DO general config的Json字串</param>
        /// <returns></returns>
        public bool GetDoGeneralConfig(out JsonDoGenCfg jsonDoGenCfg)
        {
            jsonDoGenCfg = null;
            // Reads, under the cfg prefix, the same do_genconfig resource that SetDoGeneralConfig
            // writes.
            string urlsubfix = "/cfg/sensor/do_genconfig";
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    jsonDoGenCfg = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDoGenCfg>(response.Content);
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
        /// Fetches the combined data snapshot from /data and passes the raw body to the
        /// AdamJsonAllDataPayload constructor, which does the parsing. Any exception it throws is
        /// treated as a parse failure, giving false and a null payload.
        /// </summary>
        public bool GetAllData(out AdamJsonAllDataPayload dataPayload)
        {
            dataPayload = null;
            string urlsubfix = "/data";
            string cfgUrl = m_urlPrefix + m_host + urlsubfix;
            try
            {
                var response = m_advHttpClient.Get(cfgUrl);
                if (response.IsSuccess == false || string.IsNullOrEmpty(response.Content))
                {
                    return false;
                }
                try
                {
                    dataPayload = new AdamJsonAllDataPayload(response.Content);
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
    }
}
