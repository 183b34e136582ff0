using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// The value of an array: its initial entries, flattened; missing entries take the default.
/// </summary>
public interface IArray
{
    IArrayType Type { get; }

    IType ElementType { get; }

    IEnumerable<IInitialization> Initialization { get; }

    IEnumerable<IExpression> Values { get; }

    IEnumerable<ArrayDimension> Dimensions { get; }

    bool IsDynamic { get; }

    ulong Size { get; }

    IExpression ElementAt(IEnumerable<long> indicies, AluArchitectureType architectureType, AlignmentStrategy strategy);

    IExpression ElementAtFlattened(long idx, AluArchitectureType architectureType, AlignmentStrategy strategy);
}
