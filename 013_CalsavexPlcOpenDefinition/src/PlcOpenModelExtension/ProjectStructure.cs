using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition.PlcOpenModelExtension;

/// <summary>
/// The folder tree of the project explorer (http://www.3s-software.com/plcopenxml/projectstructure).
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
[XmlRoot("ProjectStructure", Namespace = Tc6.Namespace)]
public class projectData
{
    [XmlElement("Folder")]
    public Folder[] ProjectStructure;
}

[XmlType(Namespace = Tc6.Namespace)]
public class Folder
{
    [XmlElement("Folder")]
    public Folder[] SubFolder;

    [XmlElement("Object")]
    public FolderObject[] Object;

    [XmlAttribute]
    public string Name;
}

/// <summary>
/// A POU, data type or variable list in a folder, referenced by its object id.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class FolderObject
{
    [XmlElement("Object")]
    public FolderObjectObject[] Object;

    [XmlAttribute]
    public string Name;

    [XmlAttribute]
    public string ObjectId;
}

/// <summary>
/// An object below another object, such as a method of a function block.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
public class FolderObjectObject
{
    [XmlAttribute]
    public string Name;

    [XmlAttribute]
    public string ObjectId;
}
