using Newtonsoft.Json;
using System.Collections.Generic;

namespace Advantech.AdamForm
{
    public class JsonAiChCfg
    {
        [JsonProperty(propertyName: "Inited")]
        public int Inited { get; set; }

        /// <summary>
        /// Channel numbers are passed through unchanged and are not checked against the module's
        /// channel count here.
        /// </summary>
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "En")]
        public int ChannelEnable { get; set; } //Enable/disable AI channel

        [JsonProperty(propertyName: "Rng")]
        public int InputRange { get; set; } //Set or read a specific channel’s input range

        [JsonProperty(propertyName: "EnLA")]
        public int EnableLowAlarm { get; set; } //Set or read the status of a specific channel low alarm

        [JsonProperty(propertyName: "EnHA")]
        public int EnableHighAlarm { get; set; } //Set or read the status of a specific channel high alarm

        [JsonProperty(propertyName: "LAMd")]
        public int AlarmLowMode { get; set; } //Set or read the alarm type for a specific channel low alarm (latching/momentary)

        [JsonProperty(propertyName: "HAMd")]
        public int AlarmHighMode { get; set; } //Set or read the alarm type for a specific channel high alarm (latching/momentary)

        /// <summary>
        /// This is a string, not a number, so the value is passed through exactly as the module
        /// formats it. JsonAiValue reads the same key as an int status.
        /// </summary>
        [JsonProperty(propertyName: "LoA")]
        public string LowAlarmValue { get; set; } //Set or read a specific channel low alarm value

        [JsonProperty(propertyName: "HiA")]
        public string HighAlarmValue { get; set; } //Set or read a specific channel high alarm value

        [JsonProperty(propertyName: "Tag")]
        public string TagName { get; set; } //Set or read DO/DI tagname

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class JsonAiValue
    {
        [JsonProperty(propertyName: "Inited")]
        public int Inited { get; set; }

        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "Rng")]
        public int InputRange { get; set; } //Set or read a specific channel’s input range

        [JsonProperty(propertyName: "En")]
        public int ChannelEnable { get; set; } //Enable/disable AI channel

        [JsonProperty(propertyName: "EnLA")]
        public int EnableLowAlarm { get; set; } //Set or read the status of a specific channel low alarm

        [JsonProperty(propertyName: "EnHA")]
        public int EnableHighAlarm { get; set; } //Set or read the status of a specific channel high alarm

        [JsonProperty(propertyName: "Val")]
        public int ChannelRawValue { get; set; } //Set or read the current u32Value of the selected AI channel

        [JsonProperty(propertyName: "Evt")]
        public int ChannelEventStatus { get; set; } //Set or read the channel event status when this read AI channel u32Value (zero means no event)

        /// <summary>
        /// "LoA" and "HiA" are the same JSON keys that JsonAiChCfg maps to string alarm values.
        /// Here they map to int alarm statuses. The key alone does not tell which meaning applies;
        /// the class the payload is read into does.
        /// </summary>
        [JsonProperty(propertyName: "LoA")]
        public int LowAlarmStatus { get; set; } //Set or read the low alarm status

        [JsonProperty(propertyName: "HiA")]
        public int HighAlarmStatus { get; set; } //Set or read the high alarm status

        [JsonProperty(propertyName: "HVal")]
        public int MaximumAIRawValue { get; set; } //Set or read the maximum u32Value of the selected AI channel

        [JsonProperty(propertyName: "LVal")]
        public int MinimumAIRawValue { get; set; } //Set or read the minimum u32Value of the selected AI channel

        [JsonProperty(propertyName: "EgF")]
        public float ChannelEngineeringData { get; set; } //Set or read Engineering data of the selected AI channel

        [JsonProperty(propertyName: "HEgF")]
        public float MaximumAIEngineeringData { get; set; } //Set or read Maximum engineering data of the selected AI channel

        [JsonProperty(propertyName: "LEgF")]
        public float MinimumAIEngineeringData { get; set; } //Set or read Minimum engineering data of the selected AI channel

        [JsonProperty(propertyName: "Uni")]
        public string MappingUnit { get; set; } //Set or read AI mapping Unit of the selected channel

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    /// <summary>
    /// This class and the other small message classes carry only the fields for one command. With
    /// default Newtonsoft.Json settings every property is written, so an int left unset goes out as
    /// 0. Using a full class such as JsonAiValue for a single command would also send zeros for
    /// every other field.
    /// </summary>
    public class Json6017AiValueLowAlarm
    {
        [JsonProperty(propertyName: "LoA")]
        public int LowAlarmStatus { get; set; } //Set or read the low alarm status

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class Json6017AiValueHighAlarm
    {
        [JsonProperty(propertyName: "HiA")]
        public int HighAlarmStatus { get; set; } //Set or read the high alarm status

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class Json6017AiMaxValueClear
    {
        [JsonProperty(propertyName: "ClrH")]
        public int ClearMaximumValue { get; set; } //Clear the maximum u32Value of the selected AI channel

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class Json6017AiMinValueClear
    {
        [JsonProperty(propertyName: "ClrL")]
        public int ClearMinimumValue { get; set; } //Clear the minimum u32Value of the selected AI channel

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class JsonAoChCfg
    {
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "Rng")]
        public int OutputRange { get; set; }

        [JsonProperty(propertyName: "AoIV")]
        public int StartupValue { get; set; }

        [JsonProperty(propertyName: "SV")]
        public int SafetyValue { get; set; }

        [JsonProperty(propertyName: "SR")]
        public int SlewRate { get; set; }

        [JsonProperty(propertyName: "Tag")]
        public string TagName { get; set; }

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class JsonAoGenCfg
    {
        [JsonProperty(propertyName: "Res")]
        public int Resolution { get; set; } //Set resolution

        [JsonProperty(propertyName: "EnSV")]
        public int EnableSafetyValue { get; set; }

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class JsonAoValue
    {
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read the current AO channel Number

        [JsonProperty(propertyName: "En")]
        public int ChannelEnable { get; set; } //Enable/disable current AO channel

        [JsonProperty(propertyName: "Rng")]
        public int OutputRange { get; set; } //Set or read current AO channel’s output range

        [JsonProperty(propertyName: "Val")]
        public int ChannelRawValue { get; set; } //Set or read current AO channel’s u32Value

        [JsonProperty(propertyName: "Eg")]
        public float ChannelEngineeringData { get; set; } //Set or read current AO channel’s Engineering data

        [JsonProperty(propertyName: "Evt")]
        public int ChannelEventStatus { get; set; } //Set or read current AO channel’s event status

        [JsonProperty(propertyName: "Uni")]
        public string MappingUnit { get; set; } //Set or read AO mapping Unit of the selected channel

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class Json6024AoValue
    {
        [JsonProperty(propertyName: "Eg")]
        public float ChannelEngineeringData { get; set; } //Set or read current AO channel’s Engineering data

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    /// <summary>
    /// Unlike the other value classes, this one has no "cfg_id" property. Serializing it never
    /// writes that key, and CopyJsonDiValue has nothing of that kind to copy.
    /// </summary>
    public class JsonDiValue
    {
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "En")]
        public int ChannelEnable { get; set; } //Enable/disable DI channel

        [JsonProperty(propertyName: "Md")]
        public int Mode { get; set; } //Set or read DI channel’s mode

        [JsonProperty(propertyName: "Stat")]
        public int SignalLogicStatus { get; set; } //Set or read DI channel’s signal logic

        /// <summary>
        /// This is a double here, while the DO "Val" in JsonDoValue is an int. A fractional DI
        /// value survives deserialization, but the same value in a DO message would fail to
        /// convert.
        /// </summary>
        [JsonProperty(propertyName: "Val")]
        public double ChannelValue { get; set; } //Set or read current DI channel’s value

        [JsonProperty(propertyName: "Cnting")]
        public int StartCounter { get; set; } //Set Start/Stop Counter

        /// <summary>
        /// Only the value 1 has the clear meaning stated here. The default of 0 is still serialized
        /// with every JsonDiValue that is sent.
        /// </summary>
        [JsonProperty(propertyName: "ClrCnt")]
        public int ClearCounter { get; set; } //Set or read clear counter(s). Write 1 means clear counter value;You need to wait at least 100 ms before reading the value.

        [JsonProperty(propertyName: "OvLch")]
        public int CounterOverflowOrLatchStatus { get; set; } //Read counter overflow of latch status

        /// <summary>
        /// This is an int, while "Fq" below is a double. A frequency read through this key loses
        /// any fractional part.
        /// </summary>
        [JsonProperty(propertyName: "CtFq")]
        public int CounterValue { get; set; } //Set or read the counter value or the frequency value of the DI channel.

        [JsonProperty(propertyName: "Fq")]
        public double FrequencyValue { get; set; } //Set or read the frequency value of the DI channel.

        [JsonProperty(propertyName: "Lch")]
        public int L2HLatchStatus { get; set; } //Read L->H latch status of the DI channel.

        [JsonProperty(propertyName: "Hch")]
        public int H2LLatchStatus { get; set; } //Read H->L latch status of the DI channel.
    }

    // Write 1 to Clear counter, latch status by JSON
    public class JsonDiValueClearCntAndLatch
    {
        /// <summary>
        /// The channel number travels with the clear flags, so one message clears the counter or
        /// latch of one channel only.
        /// </summary>
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "ClrCnt")]
        public int ClearCounter { get; set; } //Set or read clear counter(s). Write 1 means clear counter value;You need to wait at least 100 ms before reading the value.

        [JsonProperty(propertyName: "OvLch")]
        public int CounterOverflowOrLatchStatus { get; set; } //Read counter overflow of latch status

        [JsonProperty(propertyName: "Lch")]
        public int L2HLatchStatus { get; set; } //Read L->H latch status of the DI channel.

        [JsonProperty(propertyName: "Hch")]
        public int H2LLatchStatus { get; set; } //Read H->L latch status of the DI channel.

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    /// <summary>
    /// Cnting is an int, so the start and stop commands are sent as numbers; an unset instance
    /// sends 0.
    /// </summary>
    public class JsonDiValueStartCnt
    {
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "Cnting")]
        public int StartCounter { get; set; } //Set Start/Stop Counter

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    /// <summary>
    /// The list key is "CH" in upper case, while each element uses "Ch". Serialization writes these
    /// names exactly as given, so changing either one changes the message the module receives.
    /// </summary>
    public class JsonDiConfigAll
    {
        [JsonProperty(propertyName: "CH")]
        public List<JsonDiChCfg> Channels { get; set; }
    }

    public class JsonDiChCfg //JSON command: DI CFG ALL
    {
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "Md")]
        public int Mode { get; set; } //Set or read DI channel’s mode

        [JsonProperty(propertyName: "Inv")]
        public int InvertSignal { get; set; } //Set or read DI channel’s signal logic

        [JsonProperty(propertyName: "Fltr")]
        public int DigitalFilter { get; set; } //Set or read DI channel’s debounce time

        /// <summary>
        /// This is a uint: a negative number in incoming JSON fails conversion instead of wrapping.
        /// The same applies to the other uint widths and delay times.
        /// </summary>
        [JsonProperty(propertyName: "FtLo")]
        public uint MinLowSignalWidth { get; set; } //Set or read DI channel’s low limit signal width

        [JsonProperty(propertyName: "FtHi")]
        public uint MinHighSignalWidth { get; set; } //Set or read DI channel’s high limit signal width

        [JsonProperty(propertyName: "FqP")]
        public int FrequencyPrecise { get; set; } //Set or read DI channel’s precise frequency

        [JsonProperty(propertyName: "CntKp")]
        public int KeepCounterValueWhenPoweroff { get; set; } //Set or read DI channel’s if save count value when power off

        [JsonProperty(propertyName: "Tag")]
        public string TagName { get; set; } //Set or read DI channel’s tag name

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class JsonDoValue
    {
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "En")]
        public int ChannelEnable { get; set; } //Enable/disable DO channel

        [JsonProperty(propertyName: "Md")]
        public int Mode { get; set; } //Set or read DO channel’s mode

        [JsonProperty(propertyName: "Stat")]
        public int SignalLogicStatus { get; set; } //Set or read DO channel’s signal single logic

        [JsonProperty(propertyName: "Val")]
        public int ChannelValue { get; set; } //Set or read DO channel’s value

        [JsonProperty(propertyName: "PsCtn")]
        public int PulseOutputContinueState { get; set; } //Set Start continuous pulse output

        [JsonProperty(propertyName: "PsStop")]
        public int StopPulseOutput { get; set; } //Stop pulse output

        [JsonProperty(propertyName: "PsIV")]
        public int IncrementalPulseOutputValue { get; set; } //Get incremental pulse output totalcount value (ADAM-6060 series product only).

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class Json6024DoValue
    {
        [JsonProperty(propertyName: "Val")]
        public int ChannelValue { get; set; } //Set or read DO channel’s value
        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    /// <summary>
    /// The general settings are a list under "GEN", not a single object, so the payload wraps them
    /// in a JSON array even when there is only one entry.
    /// </summary>
    public class JsonDoConfigAll
    {
        #region Supported commands

        [JsonProperty(propertyName: "GEN")]
        public List<JsonDoGenCfg> General { get; set; }

        [JsonProperty(propertyName: "CH")]
        public List<JsonDoChCfg> Channels { get; set; }

        #endregion Supported commands
    }

    public class JsonDoChCfg
    {
        [JsonProperty(propertyName: "Ch")]
        public int ChannelNumber { get; set; } //Set or read current channel number

        [JsonProperty(propertyName: "Md")]
        public int Mode { get; set; } //Set or read DO channel’s mode (Low/High/Pulse)

        [JsonProperty(propertyName: "FSV")]
        public int FailSafetyValue { get; set; } //Set or read DO channel's safety value

        [JsonProperty(propertyName: "PsLo")]
        public uint LowSignalWidth { get; set; } //Set or read DO channel's pulse output low time width

        [JsonProperty(propertyName: "PsHi")]
        public uint HighSignalWidth { get; set; } //Set or read DO channel's pulse output high time width

        [JsonProperty(propertyName: "HDT")]
        public uint HighToLowDelayTime { get; set; } //Set or read DO channel's delay time from high to low

        [JsonProperty(propertyName: "LDT")]
        public uint LowToHighDelayTime { get; set; } //Set or read DO channel's delay time from low to high

        [JsonProperty(propertyName: "LKp")]
        public int KeepLastDOValue { get; set; } //Set or read DO channel’s flag of saving DO value to Flash if in case of power loss.

        [JsonProperty(propertyName: "ACh")]
        public int AiChDrivingAlarm { get; set; } //Set or read DO channel’s AI channel number selection for alarm setting.

        [JsonProperty(propertyName: "AMd")]
        public int DrivingAlarmMode { get; set; } //Set or read DO channel’s selected AI channel alarm mode for DO settings

        [JsonProperty(propertyName: "Tag")]
        public string TagName { get; set; } //Set or read DO/DI tagname

        [JsonProperty(propertyName: "cfg_id")]
        public string ConfigId { get; set; }
    }

    public class JsonDoGenCfg
    {
        [JsonProperty(propertyName: "WDT")]
        public int CommunicationWdtEnable { get; set; }

        [JsonProperty(propertyName: "HI")]
        public int HostIdle { get; set; }

        /// <summary>
        /// The property is named cfg_id instead of ConfigId as in the other classes. Code that
        /// copies or sets the config id must use this name for this type.
        /// </summary>
        [JsonProperty(propertyName: "cfg_id")]
        public string cfg_id { get; set; }
    }

    #region GCL, GWL config commands

    /// <summary>
    /// These names build JSON keys at run time for messages not modelled by a class above.
    /// </summary>
    public class JsonFieldDef
    {
        /// <summary>
        /// These are plain static fields and can be reassigned, which changes every key built from
        /// them afterwards.
        /// </summary>
        public static string CfgId = "cfg_id";
        public static string CtlMd = "CtlMd";

        /// <summary>
        /// The key is the prefix followed by the index in decimal with no padding. For example, an
        /// index of 3 gives "EN3" and an index of 12 gives "EN12". The index is not range-checked
        /// here.
        /// </summary>
        public static string GetAccessCtrlEnableString(int index) { return string.Format("EN{0}", index); }

        public static string GetAccessCtrlIpString(int index) { return string.Format("IP{0}", index); }

        public static string GetAccessCtrlMacString(int index) { return string.Format("MAC{0}", index); }
    }

    #endregion GCL, GWL commands

    /// <summary>
    /// Each helper builds a new object and assigns field by field. The string fields share the same
    /// instances, which is harmless because strings are immutable, and lists are not involved. A
    /// null argument throws NullReferenceException on the first field read.
    /// </summary>
    public class AdamMqttJsonCopyHelper
    {
        /// <summary>
        /// The returned object keeps the source cfg_id, so a copy sent back to the module carries
        /// the same config id as the original.
        /// </summary>
        public static JsonDoGenCfg CopyJsonDoGenCfg(JsonDoGenCfg org)
        {
            var doGenCfg = new JsonDoGenCfg
            {
                CommunicationWdtEnable = org.CommunicationWdtEnable,
                HostIdle = org.HostIdle,
                cfg_id = org.cfg_id
            };
            return doGenCfg;
        }

        /// <summary>
        /// Only the properties listed in the initializer are carried over. Any property left out
        /// keeps its default in the copy (null for strings), and with default serializer settings
        /// it is written as null.
        /// </summary>
        public static JsonDoChCfg CopyJsonDoChCfg(JsonDoChCfg org)
        {
            var doChCfg = new JsonDoChCfg
            {
                ChannelNumber = org.ChannelNumber,
                Mode = org.Mode,
                FailSafetyValue = org.FailSafetyValue,
                HighToLowDelayTime = org.HighToLowDelayTime,
                LowToHighDelayTime = org.LowToHighDelayTime,
                HighSignalWidth = org.HighSignalWidth,
                LowSignalWidth = org.LowSignalWidth,
                AiChDrivingAlarm = org.AiChDrivingAlarm,
                DrivingAlarmMode = org.DrivingAlarmMode,
                KeepLastDOValue = org.KeepLastDOValue,
                TagName = org.TagName,
                ConfigId = org.ConfigId
            };
            return doChCfg;
        }

        /// <summary>
        /// The pulse fields are copied as well. A copy sent as a write therefore carries PsCtn and
        /// PsStop with whatever values the source held, not cleared values.
        /// </summary>
        public static JsonDoValue CopyJsonDoValue(JsonDoValue org)
        {
            var doValue = new JsonDoValue
            {
                ChannelNumber = org.ChannelNumber,
                ChannelValue = org.ChannelValue,
                ChannelEnable = org.ChannelEnable,
                PulseOutputContinueState = org.PulseOutputContinueState,
                StopPulseOutput = org.StopPulseOutput,
                Mode = org.Mode,
                IncrementalPulseOutputValue = org.IncrementalPulseOutputValue,
                SignalLogicStatus = org.SignalLogicStatus,
                ConfigId = org.ConfigId
            };
            return doValue;
        }

        public static JsonDiChCfg CopyJsonDiChCfg(JsonDiChCfg org)
        {
            var diChCfg = new JsonDiChCfg
            {
                ChannelNumber = org.ChannelNumber,
                Mode = org.Mode,
                InvertSignal = org.InvertSignal,
                DigitalFilter = org.DigitalFilter,
                MinLowSignalWidth = org.MinLowSignalWidth,
                MinHighSignalWidth = org.MinHighSignalWidth,
                FrequencyPrecise = org.FrequencyPrecise,
                KeepCounterValueWhenPoweroff = org.KeepCounterValueWhenPoweroff,
                TagName = org.TagName,
                ConfigId = org.ConfigId
            };
            return diChCfg;
        }

        /// <summary>
        /// There is no ConfigId to copy because JsonDiValue has none. The counter-clear flag is
        /// copied, so a copy of a message with ClrCnt set to 1 clears the counter again if it is
        /// sent.
        /// </summary>
        public static JsonDiValue CopyJsonDiValue(JsonDiValue org)
        {
            var diValue = new JsonDiValue
            {
                ChannelNumber = org.ChannelNumber,
                ChannelEnable = org.ChannelEnable,
                Mode = org.Mode,
                SignalLogicStatus = org.SignalLogicStatus,
                ChannelValue = org.ChannelValue,
                StartCounter = org.StartCounter,
                ClearCounter = org.ClearCounter,
                CounterOverflowOrLatchStatus = org.CounterOverflowOrLatchStatus,
                CounterValue = org.CounterValue,
                FrequencyValue = org.FrequencyValue,
                L2HLatchStatus = org.L2HLatchStatus,
                H2LLatchStatus = org.H2LLatchStatus
            };
            return diValue;
        }
    }
}
