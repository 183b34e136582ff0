using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition;

/// <summary>
/// A PLCopen data type. ItemElementName names the type element; Item holds its content: an empty
/// object for elementary types, or the type's own class (string, array, derived, enum, struct,
/// pointer).
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class dataType
{
    [XmlElement("BOOL", typeof(object))]
    [XmlElement("BYTE", typeof(object))]
    [XmlElement("WORD", typeof(object))]
    [XmlElement("DWORD", typeof(object))]
    [XmlElement("LWORD", typeof(object))]
    [XmlElement("SINT", typeof(object))]
    [XmlElement("INT", typeof(object))]
    [XmlElement("DINT", typeof(object))]
    [XmlElement("LINT", typeof(object))]
    [XmlElement("USINT", typeof(object))]
    [XmlElement("UINT", typeof(object))]
    [XmlElement("UDINT", typeof(object))]
    [XmlElement("ULINT", typeof(object))]
    [XmlElement("REAL", typeof(object))]
    [XmlElement("LREAL", typeof(object))]
    [XmlElement("TIME", typeof(object))]
    [XmlElement("DATE", typeof(object))]
    [XmlElement("DT", typeof(object))]
    [XmlElement("TOD", typeof(object))]
    [XmlElement("CHAR", typeof(object))]
    [XmlElement("WCHAR", typeof(object))]
    [XmlElement("string", typeof(dataTypeString))]
    [XmlElement("wstring", typeof(dataTypeString))]
    [XmlElement("array", typeof(dataTypeArray))]
    [XmlElement("derived", typeof(dataTypeDerived))]
    [XmlElement("enum", typeof(dataTypeEnum))]
    [XmlElement("struct", typeof(varListPlain))]
    [XmlElement("pointer", typeof(dataTypePointer))]
    [XmlChoiceIdentifier(nameof(ItemElementName))]
    public object Item;

    [XmlIgnore]
    public ItemChoiceType1 ItemElementName;
}

/// <summary>
/// The element names of <see cref="dataType"/>. STRING and WSTRING are written as the schema's
/// string and wstring elements. NONE stands for "no data type" and is never written.
/// </summary>
[XmlType(Namespace = Tc6.Namespace, IncludeInSchema = false)]
public enum ItemChoiceType1
{
    NONE,
    BOOL,
    BYTE,
    WORD,
    DWORD,
    LWORD,
    SINT,
    INT,
    DINT,
    LINT,
    USINT,
    UINT,
    UDINT,
    ULINT,
    REAL,
    LREAL,
    TIME,
    DATE,
    DT,
    TOD,
    CHAR,
    WCHAR,
    [XmlEnum("string")]
    STRING,
    [XmlEnum("wstring")]
    WSTRING,
    array,
    derived,
    @enum,
    @struct,
    pointer,
}

[XmlType(Namespace = Tc6.Namespace)]
public class dataTypeString
{
    [XmlAttribute]
    public string length;
}

[XmlType(Namespace = Tc6.Namespace)]
public class dataTypeArray
{
    [XmlElement("dimension")]
    public rangeSigned[] dimension;

    public dataType baseType;
}

[XmlType(Namespace = Tc6.Namespace)]
public class rangeSigned
{
    [XmlAttribute]
    public string lower;

    [XmlAttribute]
    public string upper;
}

/// <summary>
/// Reference to a user type by its name.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class dataTypeDerived
{
    [XmlAttribute]
    public string name;
}

[XmlType(Namespace = Tc6.Namespace)]
public class dataTypePointer
{
    public dataType baseType;
}

[XmlType(Namespace = Tc6.Namespace)]
public class dataTypeEnum
{
    public dataTypeEnumValues values;
}

[XmlType(Namespace = Tc6.Namespace)]
public class dataTypeEnumValues
{
    [XmlElement("value")]
    public dataTypeEnumValuesValue[] value;
}

[XmlType(Namespace = Tc6.Namespace)]
public class dataTypeEnumValuesValue
{
    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public string value;
}
