namespace Calsavex.Compilers;

/// <summary>
/// The largest alignment in bytes that members are padded to; the values match PackMode.
/// </summary>
public enum AlignmentStrategy
{
    Byte1 = 1,
    Byte2 = 2,
    Byte4 = 4,
    Byte8 = 8,
    UnformattedCompilerDefault = Byte8
}
