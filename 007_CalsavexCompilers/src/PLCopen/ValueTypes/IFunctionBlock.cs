using Calsavex.Compilers.PLCopen.Pous;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// The value of a function block instance: the values of its variables.
/// </summary>
public interface IFunctionBlock : IEquatable<IFunctionBlock>
{
    IFunctionBlockType Type { get; }

    bool HasMember(string memberName);

    IExpression MemberValue(string memberName, AluArchitectureType architectureType, AlignmentStrategy strategy);
}
