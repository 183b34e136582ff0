using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition.PlcOpenModelExtension;

/// <summary>
/// One part of a global variable list whose parts carry different qualifiers or attributes.
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
[XmlRoot("globalVars", Namespace = Tc6.Namespace)]
public class globalVars : varList
{
}

/// <summary>
/// The parts of a global variable list with mixed attributes
/// (http://www.3s-software.com/plcopenxml/mixedattrsvarlist).
/// </summary>
[XmlType(Namespace = Tc6.Namespace)]
[XmlRoot("MixedAttrsVarList", Namespace = Tc6.Namespace)]
public class MixedAttrsVarList
{
    [XmlElement("globalVars")]
    public globalVars[] GlobalVars;
}
