/*
 * Holds parser options that can be set only at initialization. The defaults are automatic
 * type-dependency mapping, a 64-bit architecture and 8-byte alignment.
 */
namespace Calsavex.Compilers.PLCopen;

public class StructureTextParserConfig
{
    public bool AutoMapTypeDependencies { get; init; } = true;

    public AluArchitectureType OsArchitectureType { get; init; } = AluArchitectureType.Bit64;

    public AlignmentStrategy AlignmentStrategy { get; init; } = AlignmentStrategy.Byte8;
}
