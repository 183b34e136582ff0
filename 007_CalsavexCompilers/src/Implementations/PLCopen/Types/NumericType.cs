/*
 * Primitive type that also carries lower and upper bounds and reports itself numeric. Equality
 * checks the name and both bounds but not the byte size.
 */
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal class NumericType<T> : PrimitiveType, INumericType<T> where T : IComparable<T>
{
	public NumericType(string name, T lowerBound, T upperBound, int byteSize) : base(name, byteSize) =>
		(LowerBound, UpperBound) = (lowerBound, upperBound);

	public T LowerBound { get; }

	public T UpperBound { get; }

	public override bool IsNumeric => true;

	public override bool Equals(object? obj) =>
		obj is NumericType<T> other &&
		base.Equals(other) &&
		other.LowerBound.Equals(LowerBound) &&
		other.UpperBound.Equals(UpperBound);
}
