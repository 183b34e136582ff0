namespace Calsavex.PlcOpen.Types;

/// <summary>
/// The elementary PLC data types a parameter, CMZ or function connection can have.
/// UNKNOWN (0) is the value of a type not yet chosen.
/// </summary>
public enum PlcOpenSimpleDataTypes
{
    UNKNOWN = 0,
    BOOL,
    BYTE,
    WORD,
    DWORD,
    LWORD,
    SINT,
    USINT,
    INT,
    UINT,
    DINT,
    UDINT,
    LINT,
    ULINT,
    REAL,
    LREAL,
    TIME,
    LTIME,
    DATE,
    DATETIME,
    STRING,
    WSTRING,
}
