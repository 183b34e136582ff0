using System.Xml;
using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition;

/// <summary>
/// The XML namespace of the PLCopen TC6 schema, version 2.01.
/// </summary>
internal static class Tc6
{
    public const string Namespace = "http://www.plcopen.org/xml/tc6_0201";
}

/// <summary>
/// Root element of a PLCopen XML file: header, types (data types and POUs), instances and
/// vendor data.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
[XmlRoot("project", Namespace = Tc6.Namespace)]
public class project
{
    public projectFileHeader fileHeader;

    public projectContentHeader contentHeader;

    public projectTypes types;

    public projectInstances instances;

    [XmlArrayItem("data", IsNullable = false)]
    public addDataData[] addData;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectFileHeader
{
    [XmlAttribute]
    public string companyName;

    [XmlAttribute(DataType = "anyURI")]
    public string companyURL;

    [XmlAttribute]
    public string productName;

    [XmlAttribute]
    public string productVersion;

    [XmlAttribute]
    public DateTime creationDateTime;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeader
{
    public projectContentHeaderCoordinateInfo coordinateInfo;

    [XmlArrayItem("data", IsNullable = false)]
    public addDataData[] addData;

    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public DateTime modificationDateTime;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeaderCoordinateInfo
{
    public projectContentHeaderCoordinateInfoFbd fbd;

    public projectContentHeaderCoordinateInfoLD ld;

    public projectContentHeaderCoordinateInfoSfc sfc;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeaderCoordinateInfoFbd
{
    public projectContentHeaderCoordinateInfoFbdScaling scaling;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeaderCoordinateInfoFbdScaling
{
    [XmlAttribute]
    public decimal x;

    [XmlAttribute]
    public decimal y;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeaderCoordinateInfoLD
{
    public projectContentHeaderCoordinateInfoLDScaling scaling;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeaderCoordinateInfoLDScaling
{
    [XmlAttribute]
    public decimal x;

    [XmlAttribute]
    public decimal y;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeaderCoordinateInfoSfc
{
    public projectContentHeaderCoordinateInfoSfcScaling scaling;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectContentHeaderCoordinateInfoSfcScaling
{
    [XmlAttribute]
    public decimal x;

    [XmlAttribute]
    public decimal y;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectTypes
{
    [XmlArrayItem("dataType", IsNullable = false)]
    public projectTypesDataType[] dataTypes;

    [XmlArrayItem("pou", IsNullable = false)]
    public projectTypesPou[] pous;
}

/// <summary>
/// A user data type (struct, enum ...) declared in the project.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class projectTypesDataType
{
    public dataType baseType;

    [XmlArrayItem("data", IsNullable = false)]
    public addDataData[] addData;

    [XmlAttribute]
    public string name;
}

/// <summary>
/// A program organisation unit: program, function or function block.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class projectTypesPou
{
    public projectTypesPouInterface @interface;

    [XmlElement("body")]
    public body[] body;

    [XmlArrayItem("data", IsNullable = false)]
    public addDataData[] addData;

    /// <summary>
    /// The formatted text content, an xhtml element, written inside documentation.
    /// </summary>
    public XmlElement documentation;

    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public pouType pouType;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectTypesPouInterface
{
    public dataType returnType;

    /// <summary>
    /// The variable blocks of the interface; the element name follows the block's class.
    /// </summary>
    [XmlElement("localVars", typeof(projectTypesPouInterfaceLocalVars))]
    [XmlElement("inputVars", typeof(projectTypesPouInterfaceInputVars))]
    [XmlElement("outputVars", typeof(projectTypesPouInterfaceOutputVars))]
    [XmlElement("inOutVars", typeof(projectTypesPouInterfaceInOutVars))]
    public varList[] Items;

    [XmlArrayItem("data", IsNullable = false)]
    public addDataData[] addData;

    public XmlElement documentation;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectTypesPouInterfaceLocalVars : varList
{
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectTypesPouInterfaceInputVars : varList
{
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectTypesPouInterfaceOutputVars : varList
{
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectTypesPouInterfaceInOutVars : varList
{
}

/// <summary>
/// The implementation of a POU. Item holds the content of the language element named by
/// ItemElementName; for ST this is the xhtml element with the code text.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class body
{
    [XmlElement("ST", typeof(XmlElement))]
    [XmlChoiceIdentifier(nameof(ItemElementName))]
    public object Item;

    [XmlIgnore]
    public ItemChoiceType ItemElementName;
}

[XmlType(Namespace = Tc6.Namespace, IncludeInSchema = false)]
public enum ItemChoiceType
{
    ST,
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectInstances
{
    [XmlArrayItem("configuration", IsNullable = false)]
    public projectInstancesConfiguration[] configurations;
}

[XmlType(Namespace = Tc6.Namespace)]
public class projectInstancesConfiguration
{
}
