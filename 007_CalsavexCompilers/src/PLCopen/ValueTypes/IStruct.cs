using Calsavex.Compilers.PLCopen.Initialization;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// The value of a struct; members without an initial value take their default.
/// </summary>
public interface IStruct : IEquatable<IStruct>
{
    IStructType Type { get; }

    IEnumerable<IStructMemberValue> Initialization { get; }

    bool HasMember(string memberName);

    IExpression MemberValue(string memberName, AluArchitectureType architectureType, AlignmentStrategy strategy);
}
