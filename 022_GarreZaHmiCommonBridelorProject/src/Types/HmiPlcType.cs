namespace GarreZa.Hmi.Common.BridelorProject.Types;

/// <summary>
/// Herhangi bir değeri ifade eden tipler
/// </summary>
public enum HmiPlcType
{
    NONE = 0,

    BYTE = 1,

    INT = 2,

    DINT = 3,

    /// <summary>
    /// Numbers do not follow declaration order: LINT is 20 while REAL is 4, so always match codes
    /// by value.
    /// </summary>
    LINT = 20,

    REAL = 4,

    LREAL = 5,

    SINT = 16,

    USINT = 17,

    UINT = 18,

    UDINT = 19,
    
    ULINT = 21,

    TIME = 22,

    STRING = 30,

    BOOL = 33,

    WORD = 40,

    DWORD = 41,
}
