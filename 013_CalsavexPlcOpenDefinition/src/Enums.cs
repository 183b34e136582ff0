using System;
using System.Xml.Serialization;

namespace Calsavex.PlcOpen.Definition;

/// <remarks/>
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[Serializable]
public enum pouType
{
    /// <remarks/>
    function,
    /// <remarks/>
    functionBlock,
    /// <remarks/>
    program,
}


/// <remarks/>
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[Serializable]
public enum storageModifierType
{
    /// <remarks/>
    none,
    /// <remarks/>
    set,
    /// <remarks/>
    reset,
}
