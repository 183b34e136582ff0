namespace Calsavex.Compilers;

/// <summary>
/// The target's word width; the value is the size of a pointer in bytes.
/// </summary>
public enum AluArchitectureType
{
    Bit32 = 4,
    Bit64 = 8,
    Int64 = Bit64
}
