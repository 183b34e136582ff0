using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Types.Minor;

/// <summary>
/// A variable of a function block or an enum value, as reached with the '.' operator.
/// </summary>
internal class Member : IMember
{
	public Member(string name, IType type, Accessability accessability, bool isReadOnly)
	{
		Name = name;
		Type = type;
		Accessability = accessability;
		IsReadOnly = isReadOnly;
	}

	public string Name { get; }

	public IType Type { get; }

	public Accessability Accessability { get; }

	public bool IsReadOnly { get; }

	public override string ToString() => Name;
}
