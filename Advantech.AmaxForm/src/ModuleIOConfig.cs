using System.Xml.Serialization;
using Advantech.AmaxLib.Configurations.DioModuleType;
using Advantech.AmaxLib.Utility;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// A module configuration file as ApaxModuleIOConfig reads and writes it with XmlSerializer:
    /// one flag and one section per function of the module; sections of functions the module
    /// lacks stay null.
    /// </summary>
    public class ModuleIOConfig
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsAiModule { get; set; }
        public bool IsAoModule { get; set; }
        public bool IsDiModule { get; set; }
        public bool IsDoModule { get; set; }
        public bool IsCntModule { get; set; }
        public bool IsComModule { get; set; }
        public AI Ai { get; set; }
        public AO Ao { get; set; }
        public AmaxLib.DI.DI Di { get; set; }
        public DO Do { get; set; }
        public CNT Cnt { get; set; }
        public COM Com { get; set; }
        public ModuleIOConfig() { }
    }

    /// <summary>
    /// Serial-port section of a module configuration file, one setting per port.
    /// </summary>
    public class COM
    {
        public int ComTotal { get; set; }
        [XmlElement("ComPortSetting", typeof(ComPortSetting))]
        public ComPortSetting[] ComPortSetting { get; set; }
        public COM() { }
    }

    public class ComPortSetting
    {
        public int ComPortInterfaceId { get; set; }
        public int BaudrateId { get; set; }
        public int DataFrameId { get; set; }
        public bool TerminalResistor { get; set; }
        public int ReceiveTimeout { get; set; }
        public ushort ModbusRtuPort { get; set; }
    }
}
