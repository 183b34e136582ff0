namespace Bridelor.Core.PlcOpen
{
    // The parts of the PLCopen TC6 (tc6_0201) variable model that the legacy drivers keep: the names follow the
    // schema's element names, as the driver files (PLCopen XML) are read into them.

    /// <summary>Elementary types of the schema's dataType choice, plus "derived" for a user type (ANY: any other).</summary>
    public enum ItemChoiceType1
    {
        BOOL, BYTE, WORD, DWORD, LWORD, SINT, INT, DINT, LINT, USINT, UINT, UDINT, ULINT, REAL, LREAL, TIME, @string, wstring,
        ANY, ANY_NUM, ANY_INT, derived,
    }

    /// <summary>A variable of a POU interface.</summary>
    public class varListPlainVariable
    {
        public string name { get; set; }
        public dataType type { get; set; }
        public value initialValue { get; set; }
        public formattedText documentation { get; set; }
    }

    /// <summary>Type of a variable: the kind in ItemElementName, details (derived name, string length) in Item.</summary>
    public class dataType
    {
        public object Item { get; set; }
        public ItemChoiceType1 ItemElementName { get; set; }
    }

    public class dataTypeDerived
    {
        public string name { get; set; }
    }

    public class dataTypeString
    {
        public string length { get; set; }
    }

    public class value
    {
        public object Item { get; set; }
    }

    public class valueSimpleValue
    {
        public string value { get; set; }
    }

    /// <summary>Documentation text of a variable or POU.</summary>
    public class formattedText
    {
        public string InnerText { get; set; }
    }
}
