namespace Calsavex.Compilers.Implementations.PLCopen.Util;

/// <summary>
/// The packing of a struct in bytes; Default follows the alignment strategy. The values match
/// AlignmentStrategy.
/// </summary>
public enum PackMode
{
    Default = 0,
    Byte1 = 1,
    Byte2 = 2,
    Byte4 = 4,
    Byte8 = 8
}
