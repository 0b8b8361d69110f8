using System.Xml.Serialization;

namespace EthercatTool.EtherCAT.ESI
{
    /// <summary>
    /// One device of an ESI file: identity, sync managers, PDOs, mailbox and object dictionary.
    /// </summary>
    public partial class DeviceType
    {
        public DeviceTypeType Type { get; set; }

        [XmlElement("Name")]
        public NameType[] Name { get; set; }

        [XmlElement(DataType = "hexBinary")]
        public byte[] ImageData16x14 { get; set; }

        [XmlElement("Sm")]
        public SmType[] Sm { get; set; }

        public DeviceTypeSlots Slots { get; set; }

        /// <summary>
        /// Empty, never null, when the device has no receive PDO.
        /// </summary>
        [XmlElement("RxPdo")]
        public PdoType[] RxPdo { get { return rxPdoField ?? new PdoType[0]; } set { rxPdoField = value; } }

        /// <summary>
        /// Empty, never null, when the device has no transmit PDO.
        /// </summary>
        [XmlElement("TxPdo")]
        public PdoType[] TxPdo { get { return txPdoField ?? new PdoType[0]; } set { txPdoField = value; } }

        private PdoType[] rxPdoField;

        private PdoType[] txPdoField;

        public MailboxType Mailbox { get; set; }

        public DeviceTypeEeprom Eeprom { get; set; }

        [XmlElement("Profile")]
        public ProfileType[] Profile { get; set; }

        public VendorSpecificType VendorSpecific { get; set; }
    }

    /// <summary>
    /// The device type name, with product code and revision as hex text ("#x...").
    /// </summary>
    [XmlType(AnonymousType = true)]
    public partial class DeviceTypeType
    {
        [XmlAttribute]
        public string ProductCode { get; set; }

        [XmlAttribute]
        public string RevisionNo { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// A sync manager; its content names its use: MBoxOut, MBoxIn, Outputs or Inputs.
    /// </summary>
    public partial class SmType
    {
        [XmlText]
        public string Value { get; set; }
    }

    public partial class MailboxType
    {
        public MailboxTypeCoE CoE { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class MailboxTypeCoE
    {
    }

    /// <summary>
    /// The slots of a modular device. PDO indexes of slot n are moved by n times SlotPdoIncrement.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public partial class DeviceTypeSlots
    {
        [XmlElement("Slot")]
        public DeviceTypeSlotsSlot[] Slot { get; set; }

        [XmlAttribute]
        public string SlotPdoIncrement { get; set; }
    }

    /// <summary>
    /// A slot lists the modules it accepts by ident, or by module class.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public partial class DeviceTypeSlotsSlot
    {
        [XmlElement("Name")]
        public NameType[] Name { get; set; }

        [XmlElement(DataType = "hexBinary")]
        public byte[] ImageData16x14 { get; set; }

        [XmlElement("ModuleIdent")]
        public DeviceTypeSlotsSlotModuleIdent[] ModuleIdent { get; set; }

        [XmlElement("ModuleClass")]
        public DeviceTypeSlotsSlotModuleClass[] ModuleClass { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class DeviceTypeSlotsSlotModuleIdent
    {
        [XmlAttribute]
        public bool Default { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class DeviceTypeSlotsSlotModuleClass
    {
        [XmlAttribute]
        public string Class { get; set; }
    }

    /// <summary>
    /// A module that can sit in a slot, named by its ident and class.
    /// </summary>
    public partial class ModuleType
    {
        public ModuleTypeType Type { get; set; }

        [XmlElement("Name")]
        public NameType[] Name { get; set; }

        [XmlElement(DataType = "hexBinary")]
        public byte[] ImageData16x14 { get; set; }

        [XmlElement("RxPdo")]
        public PdoType[] RxPdo { get; set; }

        [XmlElement("TxPdo")]
        public PdoType[] TxPdo { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class ModuleTypeType
    {
        [XmlAttribute]
        public string ModuleIdent { get; set; }

        [XmlAttribute]
        public string ModuleClass { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
