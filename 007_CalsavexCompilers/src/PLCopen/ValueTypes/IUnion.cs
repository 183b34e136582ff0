using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// The value of a union, held as the bytes its members share.
/// </summary>
public interface IUnion : IEquatable<IUnion>
{
    IUnionType Type { get; }

    byte[] Value { get; }

    bool HasMember(string memberName);

    IExpression MemberValue(string memberName, AluArchitectureType architectureType, AlignmentStrategy strategy);
}
