using System.Collections.Generic;
using Advantech.AdamForm.SecureMode.IoSettingPage;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Local copy of a module's channel configs and values, one list entry per channel, as the
    /// IO pages fill it from the device.
    /// </summary>
    public class CloudIoCfg
    {
        public List<JsonDiChCfg> DiChCfg { get; set; } = new List<JsonDiChCfg>();
        public List<JsonDiValue> DiValue { get; set; } = new List<JsonDiValue>();
        public List<IoInitValueUpdateState> DiValueOrCfgInited { get; set; } = new List<IoInitValueUpdateState>();

        public List<JsonDoChCfg> DoChCfg { get; set; } = new List<JsonDoChCfg>();
        public List<JsonDoValue> DoValue { get; set; } = new List<JsonDoValue>();
        public List<IoInitValueUpdateState> DoValueOrCfgInited { get; set; } = new List<IoInitValueUpdateState>();
        public JsonDoGenCfg DoGenCfg { get; set; }

        public List<JsonAiChCfg> AiChCfg { get; set; } = new List<JsonAiChCfg>();
        public List<JsonAiValue> AiValue { get; set; } = new List<JsonAiValue>();
        public List<IoInitValueUpdateState> AiValueOrCfgInited { get; set; } = new List<IoInitValueUpdateState>();
        public JsonAiGenCfg AiGenCfg { get; set; }

        public List<JsonAoChCfg> AoChCfg { get; set; } = new List<JsonAoChCfg>();
        public List<JsonAoValue> AoValue { get; set; } = new List<JsonAoValue>();
        public List<IoInitValueUpdateState> AoValueOrCfgInited { get; set; } = new List<IoInitValueUpdateState>();
        public JsonAoGenCfg AoGenCfg { get; set; }
    }
}
