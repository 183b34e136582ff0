/*
 * Describes an array type by its dimensions and element type, deriving the name, total element
 * count and dynamic flag once in the constructor. Byte size is that count times the element's byte
 * size, and alignment follows the element alone.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal class ArrayType : BaseType, IArrayType
{
	public ArrayType(IEnumerable<ArrayDimension> dimensions, IType elementType) :
		base($"ARRAY[{string.Join(", ", dimensions)}] OF {elementType}")
	{
		Dimensions = dimensions;
		ElementType = elementType;
		// Capacity is the product of all dimension lengths, with a missing length counted as 0, so
		// dimensions of lengths 3 and 4 give 12, but one dynamic dimension makes the whole product
		// 0.
		Capacity = DimensionsTotalCount(dimensions);
		IsDynamic = dimensions.Any(dim => dim.IsDynamic);
	}

	public ArrayType(ArrayDimension bounds, IType elementType) :
		base($"ARRAY[{bounds}] OF {elementType}")
	{
		Dimensions = new[] {bounds};
		ElementType = elementType;
		// A bound with no length counts as 0 and makes the array dynamic.
		Capacity = bounds.Length.GetValueOrDefault();
		IsDynamic = bounds.IsDynamic;
	}

	public IEnumerable<ArrayDimension> Dimensions { get; }
	public IType ElementType { get; }
	public bool IsDynamic { get; }
	public ulong Capacity { get; }

	public override string ToString() => $"ARRAY[{string.Join(", ", Dimensions)}] OF {ElementType}";

	/// <summary>
	/// Equality needs the same name, element type, capacity and dimension sequence.
	/// </summary>
	public override bool Equals(object? obj) =>
		obj is ArrayType other &&
		base.Equals(other) &&
		other.ElementType.Equals(ElementType) &&
		other.Capacity == Capacity &&
		other.Dimensions.SequenceEqual(Dimensions);

	private static ulong DimensionsTotalCount(IEnumerable<ArrayDimension> dimensions) =>
		dimensions.Aggregate(1UL, (sumProd, next) => sumProd * next.Length.GetValueOrDefault());

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) =>
		(int) ((long) Capacity * ElementType.ByteSize(osType, strategy));

	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) =>
		ElementType.PackSize(osType, strategy);
}
