using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition.PlcOpenModelExtension;

/// <summary>
/// Pragma attributes of a variable, variable list or POU, written as vendor data
/// (http://www.3s-software.com/plcopenxml/attributes).
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
[XmlRoot("Attributes", Namespace = Tc6.Namespace)]
public class Attributes
{
    [XmlElement("Attribute")]
    public Attribute[] Attribute;
}

/// <summary>
/// One pragma attribute, e.g. Name "symbol" with Value "readwrite".
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class Attribute
{
    [XmlAttribute]
    public string Name;

    [XmlAttribute]
    public string Value;
}

/// <summary>
/// The object id of a POU or data type (http://www.3s-software.com/plcopenxml/objectid).
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
[XmlRoot("ObjectId", Namespace = Tc6.Namespace)]
public class ObjectId
{
    [XmlText]
    public string Text;
}
