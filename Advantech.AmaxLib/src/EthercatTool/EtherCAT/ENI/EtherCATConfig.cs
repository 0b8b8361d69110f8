using System.Xml.Serialization;

namespace EthercatTool.EtherCAT.ENI
{
    /// <summary>
    /// Root of an EtherCAT network information (ENI) file: the configured sub-devices.
    /// </summary>
    [XmlRoot("EtherCATConfig", Namespace = "", IsNullable = false)]
    public partial class EtherCATConfig
    {
        public EtherCATConfigConfig Config { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class EtherCATConfigConfig
    {
        [XmlElement("Slave")]
        public EtherCATConfigConfigSlave[] Slave { get; set; }
    }

    /// <summary>
    /// One configured sub-device: its identity and its assigned process data.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public partial class EtherCATConfigConfigSlave
    {
        public EtherCATConfigConfigSlaveInfo Info { get; set; }

        public EtherCATConfigConfigSlaveProcessData ProcessData { get; set; }
    }

    /// <summary>
    /// Identity numbers are written as decimal integers.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public partial class EtherCATConfigConfigSlaveInfo
    {
        public string Name { get; set; }

        public int AutoIncAddr { get; set; }

        public uint VendorId { get; set; }

        public uint ProductCode { get; set; }

        public uint RevisionNo { get; set; }
    }

    /// <summary>
    /// The PDOs assigned to the sub-device, each with its sync manager.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public partial class EtherCATConfigConfigSlaveProcessData
    {
        [XmlElement("RxPdo")]
        public PdoType[] RxPdo { get; set; }

        [XmlElement("TxPdo")]
        public PdoType[] TxPdo { get; set; }
    }

    public partial class PdoType
    {
        public string Index { get; set; }

        public string Name { get; set; }

        [XmlElement("Entry")]
        public PdoTypeEntry[] Entry { get; set; }

        [XmlAttribute]
        public int Sm { get; set; }

        [XmlIgnore]
        public bool SmSpecified { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class PdoTypeEntry
    {
        public string Index { get; set; }

        public string SubIndex { get; set; }

        public int BitLen { get; set; }

        public string Name { get; set; }

        public string DataType { get; set; }
    }
}
