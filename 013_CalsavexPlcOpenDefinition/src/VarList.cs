using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition;

/// <summary>
/// A list of variable declarations, as used for struct members.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class varListPlain
{
    [XmlElement("variable")]
    public varListPlainVariable[] variable;

    [XmlArrayItem("data", IsNullable = false)]
    public addDataData[] addData;

    public XmlElement documentation;
}

/// <summary>
/// A named variable block with its qualifiers. Written on its own (for example as vendor data of
/// a global variable list), it is a globalVars element.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
[XmlRoot("globalVars", Namespace = Tc6.Namespace)]
public class varList : varListPlain
{
    [XmlAttribute]
    public string name;

    [XmlAttribute]
    [DefaultValue(false)]
    public bool constant;

    [XmlAttribute]
    [DefaultValue(false)]
    public bool retain;

    [XmlAttribute]
    [DefaultValue(false)]
    public bool persistent;
}

[XmlType(Namespace = Tc6.Namespace)]
public class varListPlainVariable
{
    public dataType type;

    public value initialValue;

    [XmlArrayItem("data", IsNullable = false)]
    public addDataData[] addData;

    public XmlElement documentation;

    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public string address;
}

/// <summary>
/// An initial value; Item holds a <see cref="valueSimpleValue"/>.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class value
{
    [XmlElement("simpleValue", typeof(valueSimpleValue))]
    public object Item;
}

[XmlType(Namespace = Tc6.Namespace)]
public class valueSimpleValue
{
    [XmlAttribute]
    public string value;
}
