using System.Xml.Serialization;

namespace Advantech.AmaxLib.DI
{
    /// <summary>
    /// Digital-input section of a module configuration file: the filter, and per channel the soft
    /// counter settings (only on modules with soft DI counters, otherwise CntSetting stays null).
    /// </summary>
    public class DI
    {
        public int DiTotal { get; set; }
        public ushort DiFilterTime { get; set; }
        public bool DiFilterEnable { get; set; }
        [XmlElement("DiCntSetting", typeof(DiCntSetting))]
        public DiCntSetting[] CntSetting { get; set; }
        public DI() { }
    }

    public class DiCntSetting
    {
        public uint DiCntStartupValue { get; set; }
        public uint DiCntBoundary { get; set; }
        public byte DiMode { get; set; }
    }
}
