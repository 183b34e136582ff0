using System.Xml;
using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition;

/// <summary>
/// One vendor specific data entry: any element, named by a URI, with what a reader that does not
/// know it must do.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class addDataData
{
    [XmlAnyElement]
    public XmlElement Any;

    [XmlAttribute(DataType = "anyURI")]
    public string name;

    [XmlAttribute]
    public addDataDataHandleUnknown handleUnknown;
}

[XmlType(Namespace = Tc6.Namespace)]
public enum addDataDataHandleUnknown
{
    preserve,
    discard,
    implementation,
}
