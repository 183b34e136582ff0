namespace GarreZa.Hmi.Common.WellKnownDataTypes;

/// <summary>The PLC data types of the HMI, named as HmiPlcType names them.</summary>
public static class WellKnownDataTypes
{
    public const string Boolean = "BOOL";
    public const string Byte = "BYTE";
    public const string Word = "WORD";
    public const string DoubleWord = "DWORD";
    public const string ShortInteger = "SINT";
    public const string UnsignedShortInteger = "USINT";
    public const string Integer = "INT";
    public const string UnsignedInteger = "UINT";
    public const string DoubleInteger = "DINT";
    public const string UnsignedDoubleInteger = "UDINT";
    public const string LongInteger = "LINT";
    public const string UnsignedLongInteger = "ULINT";
    public const string Real = "REAL";
    public const string LongReal = "LREAL";
    public const string Time = "TIME";
    public const string String = "STRING";
}

/// <summary>A data type as a selection entry: its member name and its PLC type name.</summary>
public record WellKnownDataTypesDropdownDTO(string Name, string Value);
