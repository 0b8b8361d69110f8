using System.Xml.Serialization;

namespace Advantech.AmaxLib.Configurations.DioModuleType
{
    /// <summary>
    /// Digital-output section of a module configuration file: per channel the safety value and
    /// the pulse output mode and timing.
    /// </summary>
    public class DO
    {
        public int DoTotal { get; set; }
        [XmlElement("DoChannelStatus", typeof(DoChannelStatus))]
        public DoChannelStatus[] ChannelStatus { get; set; }
        public DO() { }
    }

    public class DoChannelStatus
    {
        public int ChannelNum { get; set; }
        public bool SafetyFunctionEnable { get; set; }
        public bool SafetyValue { get; set; }
        public byte DoMode { get; set; }
        public uint PulseHighWidth { get; set; }
        public uint PulseLowWidth { get; set; }
        public uint PulseCount { get; set; }
    }
}
