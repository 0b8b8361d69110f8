using System.Xml.Serialization;

namespace EthercatTool.EtherCAT.ESI
{
    /// <summary>
    /// A receive or transmit PDO. Sm is the sync manager it is assigned to by default; SmSpecified
    /// tells whether the file gives one.
    /// </summary>
    public partial class PdoType
    {
        public IndexType Index { get; set; }

        [XmlElement("Name")]
        public NameType[] Name { get; set; }

        [XmlElement("Exclude")]
        public IndexType[] Exclude { get; set; }

        [XmlElement("Entry")]
        public PdoTypeEntry[] Entry { get; set; }

        [XmlAttribute]
        public int Sm { get; set; }

        [XmlIgnore]
        public bool SmSpecified { get; set; }
    }

    /// <summary>
    /// One mapped object of a PDO; padding entries have no name and no data type.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public partial class PdoTypeEntry
    {
        public IndexType Index { get; set; }

        public string SubIndex { get; set; }

        public int BitLen { get; set; }

        [XmlElement("Name")]
        public NameType[] Name { get; set; }

        public PdoTypeEntryDataType DataType { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class PdoTypeEntryDataType
    {
        [XmlText]
        public string Value { get; set; }
    }
}
