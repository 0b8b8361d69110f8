using System.Xml;
using System.Xml.Serialization;

namespace EthercatTool.EtherCAT.ESI
{
    /// <summary>
    /// Root of an EtherCAT slave information (ESI) file: the vendor and its descriptions.
    /// </summary>
    [XmlRoot("EtherCATInfo", Namespace = "", IsNullable = false)]
    public partial class EtherCATInfo
    {
        public EtherCATInfoVendor Vendor { get; set; }

        public EtherCATInfoDescriptions Descriptions { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class EtherCATInfoVendor
    {
        /// <summary>Vendor id as written in the file, e.g. "#x000013FE".</summary>
        public string Id { get; set; }
    }

    /// <summary>
    /// A text in one language; the text itself is the element's content.
    /// </summary>
    public partial class NameType
    {
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// An index written as hex text, e.g. "#x1A00".
    /// </summary>
    public partial class IndexType
    {
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// Vendor-defined content, kept as raw XML elements (e.g. the TwinCAT block).
    /// </summary>
    public partial class VendorSpecificType
    {
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    /// <summary>
    /// Which element the image choice of a group holds.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        Image16x14,
        ImageData16x14,
        ImageFile16x14,
    }

    /// <summary>
    /// The EEPROM description of a device.
    /// </summary>
    public partial class EepromType
    {
    }
}
