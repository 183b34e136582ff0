/*
 * Builds Structured Text parsers. Each call returns a new StructureTextParser, created either from
 * the given configuration or with no configuration at all.
 */
using Calsavex.Compilers.Implementations.PLCopen;

namespace Calsavex.Compilers;

public static class CompilerFactory
{
    public static PLCopen.IStructureTextParser GetStructureTextParser(PLCopen.StructureTextParserConfig config)
        => new StructureTextParser(config);

    public static PLCopen.IStructureTextParser GetStructureTextParser()
        => new StructureTextParser();
}
