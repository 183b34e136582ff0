/*
 * Reference to an element type that occupies and aligns to (int)osType bytes, like a pointer. It
 * is equal only to another reference whose name and element type both match.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal sealed class ReferenceType : BaseType, IReferenceType
{
	public ReferenceType(IType baseType) : base($"reference to {baseType}") => ElementType = baseType;

	public IType ElementType { get; }

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) => (int) osType;
	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) => (int) osType;

	public override bool Equals(object? obj) =>
		obj is ReferenceType other && base.Equals(other) && other.ElementType.Equals(ElementType);
}
