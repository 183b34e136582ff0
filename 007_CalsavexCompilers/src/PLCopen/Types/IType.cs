namespace Calsavex.Compilers.PLCopen.Types;

/// <summary>
/// A data type. Sizes depend on the target architecture and the alignment strategy.
/// </summary>
public interface IType
{
    string Name { get; }

    bool IsNumeric { get; }

    /// <summary>
    /// Without arguments, the size on a 64-bit target with the compiler's default packing, which is
    /// all an elementary type needs.
    /// </summary>
    int ByteSize(AluArchitectureType osType = AluArchitectureType.Int64, AlignmentStrategy strategy = AlignmentStrategy.UnformattedCompilerDefault);

    int PackSize(AluArchitectureType osType, AlignmentStrategy strategy);
}
