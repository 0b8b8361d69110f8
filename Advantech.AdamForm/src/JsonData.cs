/*
 * Plain property classes that Newtonsoft.Json maps to and from JSON objects for network,
 * access-control, OTA and analog-input settings. Any of them can be passed as the body object to
 * AdvHttpClient's Put, Post, Patch or Delete, which serialize it with JsonConvert. Without
 * attributes the property name is the JSON key, so renaming a property changes the key sent or
 * read.
 */
using IOUserCtl;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;


namespace Advantech.AdamForm
{
    public class JsonData {
        public Boolean v { get; set; }
    }

    public class JsonNetworkSettingCfg
    {
        public int ipMd { get; set; }
        public string ipaddr { get; set; }
        public string subnet { get; set; }
        public string gateway { get; set; }
        public int hostIdle { get; set; }
        public string devName { get; set; }
        public string devDesc { get; set; }
        public int EnLocate { get; set; }
        public int reset2FacDef { get; set; }
    }

    public class JsonNetworkSettingCtlStatic {
        public string cfg_id { get; set; }
        public int ipMd { get; set; }
        public string ipaddr { get; set; }
        public string subnet { get; set; }
        public string gateway { get; set; }
        public int hostIdle { get; set; }
    }

    /// <summary>
    /// Carries only cfg_id, ipMd and hostIdle, so a body serialized from it has no ipaddr, subnet
    /// or gateway keys, unlike the Static class.
    /// </summary>
    public class JsonNetworkSettingCtlDhcp
    {
        public string cfg_id { get; set; }
        public int ipMd { get; set; }
        public int hostIdle { get; set; }
    }

    public class JsonOtaCfg
    {
        public string cfg_id { get; set; }
        public int otastatus { get; set; }
        public int progress { get; set; }
        public string error { get; set; }
    }

    /// <summary>
    /// Eight numbered slots, 0 to 7, each an EN, IP and MAC triple. Unset strings serialize as null
    /// under default settings.
    /// </summary>
    public class JsonAccessCtrlCfg
    {
        public int CtlMd { get; set; }
        public int EN0 { get; set; }
        public string IP0 { get; set; }
        public string MAC0 { get; set; }
        public int EN1 { get; set; }
        public string IP1 { get; set; }
        public string MAC1 { get; set; }
        public int EN2 { get; set; }
        public string IP2 { get; set; }
        public string MAC2 { get; set; }
        public int EN3 { get; set; }
        public string IP3 { get; set; }
        public string MAC3 { get; set; }
        public int EN4 { get; set; }
        public string IP4 { get; set; }
        public string MAC4 { get; set; }
        public int EN5 { get; set; }
        public string IP5 { get; set; }
        public string MAC5 { get; set; }
        public int EN6 { get; set; }
        public string IP6 { get; set; }
        public string MAC6 { get; set; }
        public int EN7 { get; set; }
        public string IP7 { get; set; }
        public string MAC7 { get; set; }
    }



    public class JsonOtaAck {
        public string cfg_id { get; set; }
        public int Typ { get; set; }
        public string ackstatus { get; set; }
        public int cost { get; set; }
        public string error { get; set; }
    }

    /// <summary>
    /// Same shape as JsonOtaAck without Typ and error.
    /// </summary>
    public class EdgeHubJsonOtaAck
    {
        public string cfg_id { get; set; }
        public string ackstatus { get; set; }
        public int cost { get; set; }
    }

    /// <summary>
    /// JsonProperty attributes map the readable property names to short keys. For example,
    /// Resolution is written and read as "Res", and ConfigId as "cfg_id".
    /// </summary>
    public class JsonAiGenCfg
    {
        [JsonProperty("Res")]
        public int Resolution { get; set; }
        [JsonProperty("BMd")]
        public int BurnOutMode { get; set; }
        [JsonProperty("EnB")]
        public int BurnOutEnable { get; set; }
        [JsonProperty("AiT")]
        public int AiFilterMode { get; set; }
        [JsonProperty("cfg_id")]
        public string ConfigId { get; set; }
    }

}
