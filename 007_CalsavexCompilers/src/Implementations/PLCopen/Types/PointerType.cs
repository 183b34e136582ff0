/*
 * Pointer to an element type, sized and aligned as (int)osType bytes so it follows the target
 * architecture, with the whole ulong range as its bounds.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal sealed class PointerType : BaseType, INumericType<ulong>, IPointerType
{
	/// <summary>
	/// The base constructor upper-cases this, so a pointer to INT is named POINTER TO INT.
	/// </summary>
	public PointerType(IType elementType) : base($"pointer to {elementType}") => ElementType = elementType;

	public IType ElementType { get; }

	public ulong LowerBound => 0UL;
	public ulong UpperBound => ulong.MaxValue;

	public override bool Equals(object? obj) =>
		obj is PointerType other && base.Equals(other) && other.ElementType.Equals(ElementType);

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) => (int) osType;
	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) => (int) osType;
}
