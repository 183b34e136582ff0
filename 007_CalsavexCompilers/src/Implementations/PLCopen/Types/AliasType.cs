using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal class AliasType : BaseType, IAliasType
{
	internal AliasType(string name, IType targetType) : base(name) =>
		TargetType = targetType;

	public IType TargetType { get; set; }

	// The same instance is equal at once, so an alias whose target leads back to itself is not
	// compared endlessly.
	public override bool Equals(object? obj) =>
		ReferenceEquals(this, obj) ||
		obj is AliasType other && base.Equals(other) && TargetType.Equals(other.TargetType);

	/// <summary>
	/// Follows chains of aliases until it reaches a type that is not an alias; a cycle of aliases
	/// never ends.
	/// </summary>
	public static IType Resolved(IType type)
	{
		while (type is IAliasType alias)
			type = alias.TargetType;
		return type;
	}

	/// <summary>
	/// An alias takes its size and alignment from its target.
	/// </summary>
	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) =>
		TargetType.ByteSize(osType, strategy);

	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) =>
		TargetType.PackSize(osType, strategy);
}
