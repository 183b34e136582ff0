using Calsavex.Compilers.PLCopen.Pous.OOP;

namespace Calsavex.Compilers.PLCopen.Pous.Common;

/// <summary>
/// A type whose members are reached with the '.' operator.
/// </summary>
public interface IAccessable : Types.IType
{
    IEnumerable<IMember> Members { get; }
}
