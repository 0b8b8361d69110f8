using System.Xml.Serialization;

namespace EthercatTool.EtherCAT.ESI
{
    /// <summary>
    /// A device profile; its Item is the object dictionary (or the name of a dictionary file).
    /// </summary>
    public partial class ProfileType
    {
        [XmlElement("Dictionary", typeof(DictionaryType))]
        [XmlElement("DictionaryFile", typeof(string))]
        public object Item { get; set; }
    }

    /// <summary>
    /// The object dictionary: data types and objects.
    /// </summary>
    public partial class DictionaryType
    {
        [XmlArrayItem("DataType", IsNullable = false)]
        public DataTypeType[] DataTypes { get; set; }

        [XmlArrayItem("Object", IsNullable = false)]
        public ObjectType[] Objects { get; set; }
    }

    /// <summary>
    /// A data type; Items holds its sub items (a record) or its enum values.
    /// </summary>
    public partial class DataTypeType
    {
        public string Name { get; set; }

        public string BaseType { get; set; }

        public int BitSize { get; set; }

        [XmlElement("SubItem", typeof(SubItemType))]
        [XmlElement("EnumInfo", typeof(EnumInfoType))]
        public object[] Items { get; set; }
    }

    public partial class SubItemType
    {
        public string SubIdx { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public int BitSize { get; set; }

        public int BitOffs { get; set; }

        public SubItemTypeFlags Flags { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class SubItemTypeFlags
    {
        public AccessType Access { get; set; }
    }

    /// <summary>
    /// Access right as text: "ro", "rw" or "wo".
    /// </summary>
    public partial class AccessType
    {
        [XmlText]
        public string Value { get; set; }
    }

    public partial class EnumInfoType
    {
        [XmlElement("Text")]
        public NameType[] Text { get; set; }

        public int Enum { get; set; }
    }

    /// <summary>
    /// An object of the dictionary. Info lists its sub items with their default data.
    /// </summary>
    public partial class ObjectType
    {
        public IndexType Index { get; set; }

        [XmlElement("Name")]
        public NameType[] Name { get; set; }

        public string Type { get; set; }

        public int BitSize { get; set; }

        public ObjectTypeInfo Info { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class ObjectTypeInfo
    {
        [XmlElement("SubItem")]
        public ObjectInfoTypeSubItem[] Items { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public partial class ObjectInfoTypeSubItem
    {
        public string Name { get; set; }

        public ObjectInfoType Info { get; set; }
    }

    /// <summary>
    /// The default data of one sub item, as bytes in file order (little-endian values).
    /// </summary>
    public partial class ObjectInfoType
    {
        [XmlElement("DefaultData", typeof(byte[]), DataType = "hexBinary")]
        public object[] Items { get; set; }
    }
}
