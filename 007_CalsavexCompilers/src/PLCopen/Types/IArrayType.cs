using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.PLCopen.Types;

public interface IArrayType : IType
{
    IEnumerable<ArrayDimension> Dimensions { get; }

    IType ElementType { get; }

    /// <summary>
    /// True when any dimension is '*'.
    /// </summary>
    bool IsDynamic { get; }

    /// <summary>
    /// The number of elements of all dimensions together.
    /// </summary>
    ulong Capacity { get; }
}
