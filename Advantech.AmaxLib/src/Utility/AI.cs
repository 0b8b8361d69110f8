using System.Xml.Serialization;

namespace Advantech.AmaxLib.Utility
{
    /// <summary>
    /// Analog-input section of a module configuration file: sample rate, wind-flow filter and per
    /// channel the range and burnout setting.
    /// </summary>
    public class AI
    {
        public int AiTotal { get; set; }
        public ushort SampleRateValue { get; set; }
        public bool EnableWindFlow { get; set; }
        [XmlElement("AiChannelStatus", typeof(AiChannelStatus))]
        public AiChannelStatus[] ChannelStatus { get; set; }
        public AI() { }
    }

    public class AiChannelStatus
    {
        public int ChannelNum { get; set; }
        public int RangeCode { get; set; }
        public bool EnableBurnout { get; set; }
        public int BurnoutMode { get; set; }
    }
}
