/*
 * Models a fixed or dynamic multi-dimensional array value whose dimensions, element type and
 * initializers are fixed at construction. The constructor expands repetition initializers into one
 * flat list of element expressions. Reads go either through ElementAt, which checks the index
 * count and bounds and maps the indices to a flat position, or through ElementAtFlattened, which
 * takes that flat position directly. Positions the initializers do not reach read as the element
 * type's default value. Equality and hashing use the array type and the flattened values.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Initialization;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;

using System.Text;

namespace Calsavex.Compilers.Implementations.PLCopen.ValueTypes;

internal readonly struct Array : IArray
{
	private readonly List<IInitialization>?    _initialization;
	private readonly List<IExpression>?        _values;
	private readonly ArrayType _type;
	private readonly ulong     _size;
	private readonly bool      _isDynamic;

	public Array(IEnumerable<ArrayDimension> dimensions, IType elementType, IEnumerable<IInitialization>? initialization)
	{
		if (!dimensions.Any())
			throw new ArgumentException($"array constructor argument '{nameof(dimensions)}' must not be empty");

		// A single dynamic dimension makes the whole array dynamic, which forbids initializers
		// here and element access in ElementAt.
		_isDynamic = dimensions.Any(dim => dim.IsDynamic);

		if (_isDynamic && initialization is not null && initialization.Any())
			throw new DynamicArrayCannotBeInitializedException();

		_type = new(dimensions, elementType);

		// Size is the product of all dimension lengths, and a dimension without a length counts as
		// 0. For example, lengths 2 and 3 give 6, while any missing length gives 0, which
		// ElementAt rejects.
		_size = dimensions.Aggregate(1ul, (sum, dim) => sum * dim.Length.GetValueOrDefault());

		_initialization = initialization?.ToList();
		// Flattens the initializers in order: a repetition contributes all of its Values and any
		// other entry its single Expression. Element reads index into this list.
		_values         = initialization?.SelectMany(v => v is IValueRepitition r ? r.Values : new[] { v.Expression }).ToList();
	}

	/// <summary>
	/// Each raw object becomes a SingleValue whose Expression carries the array's element type.
	/// </summary>
	public Array(IEnumerable<ArrayDimension> dimensions, IType elementType, IEnumerable<object> initialization) :
		this(dimensions, elementType, initialization.Select(o => new PLCopen.Initialization.SingleValue(new Expression(false, elementType, o))))
	{ }

	public Array(ArrayDimension dimension, IType elementType, IEnumerable<IInitialization>? initialization) :
		this(new[] { dimension }, elementType, initialization)
	{ }

	public Array(IEnumerable<ArrayDimension> dimensions, IType elementType) :
		this(dimensions, elementType, Enumerable.Empty<IInitialization>())
	{ }

	public Array(ArrayDimension dimension, IType elementType) :
		this(new[] { dimension }, elementType)
	{ }

	public IType    ElementType    => _type.ElementType ?? PLCopenTypeSystem.Void;
	public IArrayType Type           => _type;
	public IEnumerable<IInitialization> Initialization => _initialization ?? Enumerable.Empty<IInitialization>();
	public IEnumerable<IExpression> Values         => _values         ?? Enumerable.Empty<IExpression>();
	public IEnumerable<ArrayDimension> Dimensions       => _type.Dimensions ?? Enumerable.Empty<ArrayDimension>();
	public bool     IsDynamic      => _isDynamic;
	public ulong    Size           => _size;

	public IExpression ElementAt(IEnumerable<long> indicies, AluArchitectureType architectureType, AlignmentStrategy strategy)
	{
		if (_isDynamic)
			throw new DynamicArrayCannotBeIndexedException(_type);

		if (_size == 0)
			throw new ArraySizeNotDefinedException();

		long[] idxs = indicies.ToArray();
		if (idxs.Length != Dimensions.Count())
			throw new InvalidNumberOfIndiciesException(_type, Dimensions.Count());
		else
			CheckDimensions(idxs);

		ulong elementIdx = EvaluateSingleDimensionalIndex(idxs);

		// A flat position past the supplied values but inside Size reads as the element type's
		// default, so a partly initialized array returns defaults for its tail.
		if (elementIdx >= (ulong)(_values?.Count ?? 0) && elementIdx < _size)
			return new Expression(false, ElementType, TypeConverter.DefaultValueOf(ElementType, architectureType, strategy));
		else
			return (_values ?? new())[(int)elementIdx];
	}

	/// <summary>
	/// Computes a row-major flat position in which the last dimension varies fastest. With
	/// dimensions 1..2 and 0..2 (lengths 2 and 3), indices (2, 1) give (1-0)*1 + (2-1)*3 = 4.
	/// </summary>
	private ulong EvaluateSingleDimensionalIndex(IList<long> indicies)
	{
		ulong nextCountFactor = 1;
		ulong sdIdx = 0;
		int idx = indicies.Count - 1;
		foreach (ArrayDimension dim in Dimensions.Reverse())
		{
			sdIdx += (NormalizeIndex(indicies[idx], dim) * nextCountFactor);
			nextCountFactor *= dim.Length!.Value;
			--idx;
		}

		return sdIdx;
	}

	/// <summary>
	/// Makes an index zero-based within its dimension. Callers check bounds first, so idx is never
	/// below LowerBound here.
	/// </summary>
	private static ulong NormalizeIndex(long idx, ArrayDimension dim) => (ulong)(idx - dim.LowerBound!.Value);

	private void CheckDimensions(IList<long> indicies)
	{
		int i = 0;
		foreach (ArrayDimension dim in Dimensions)
		{
			if (IndexIsOutOfBounds(dim, indicies[i]))
				throw new IndexOutOfBoundsException(dim, indicies[i]);

			++i;
		}
	}

	private static bool IndexIsOutOfBounds(ArrayDimension dim, long idx)
	{
		if (idx < dim.LowerBound)
			return true;

		if (idx > dim.UpperBound)
			return true;

		return false;
	}

	/// <summary>
	/// Compares the array type and the flattened values as (Value, Type) pairs. Arrays written with
	/// a repetition or with the same values listed out therefore compare equal.
	/// </summary>
	public override bool Equals(object? obj)
	{
		if (obj is Array a)
		{
			if (Type.Equals(a.Type))
			{
				return Values
				.Select(e => (e.Value, e.Type))
				.SequenceEqual(a.Values.Select(e => (e.Value, e.Type)));
			}
		}

		return false;
	}

	public override int GetHashCode() => HashCode.Combine(_type.GetHashCode(), _values?.CombinedHashCode());

	/// <summary>
	/// Prints the initializers as written, so repetitions stay unexpanded.
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new("[");
		bool first = true;
		if (_initialization is not null)
		{
			foreach (IInitialization init in _initialization)
			{
				if (first)
					first = false;
				else
					sb.Append(", ");

				sb.Append(init.ToString());
			}
		}
		sb.Append(']');

		return sb.ToString();
	}

	/// <summary>
	/// Here idx is a zero-based flat position checked against Size rather than per-dimension
	/// bounds. Unfilled positions return a default-valued Expression.
	/// </summary>
	public IExpression ElementAtFlattened(long idx, AluArchitectureType architectureType, AlignmentStrategy strategy)
	{
		if (idx < 0 || idx >= (long)_size)
			throw new IndexOutOfBoundsException(idx);

		if (_values is null || _values.Count <= idx)
			return new Expression(true, ElementType, TypeConverter.DefaultValueOf(ElementType, architectureType, strategy));
		else
			return _values[(int)idx];
	}

	public static bool operator ==(Array left, Array right) => left.Equals(right);
	public static bool operator !=(Array left, Array right) => !(left == right);
}
