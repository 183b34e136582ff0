/*
 * Root of the type classes: it keeps an upper-cased name, compares by that name ignoring case and
 * by the numeric flag, and reports zero size and pack size unless a subclass overrides them.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal class BaseType : IType
{
	public BaseType(string name) => Name = name.ToUpper();

	public string Name { get; protected init; }

	public virtual bool IsNumeric => false;

	public override string ToString() => Name;

	public override bool Equals(object? obj) =>
		obj is BaseType other && other.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) && other.IsNumeric == IsNumeric;

	public override int GetHashCode() => Name.GetHashCode();

	/// <summary>
	/// These defaults apply only when the call goes through a BaseType reference, since overrides
	/// declare none.
	/// </summary>
	public virtual int ByteSize(AluArchitectureType osType = AluArchitectureType.Int64, AlignmentStrategy strategy = AlignmentStrategy.UnformattedCompilerDefault) => 0;
	public virtual int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) => 0;
}
