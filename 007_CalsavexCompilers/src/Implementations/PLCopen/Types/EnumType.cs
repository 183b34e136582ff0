/*
 * Enumeration type whose bounds and byte size are copied from its numeric base type. With no
 * initial member given, the first member serves as the initial value, while IsInitialized stays
 * false.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal sealed class EnumType<T> : NumericType<T>, IEnumType<T> where T : IComparable<T>
{
	private readonly IEnumMember<T>? _initialMember;

	public EnumType(string name, INumericType<T> baseType, IEnumerable<IEnumMember<T>> members, IEnumMember<T>? initialMember = null)
		: base(name, baseType.LowerBound, baseType.UpperBound, baseType.ByteSize(default, default)) =>
		(BaseType, Members, _initialMember) = (baseType, members, initialMember);

	public IEnumerable<IEnumMember<T>> Members { get; }
	public INumericType<T> BaseType { get; }
	public IEnumMember<T>? InitialMember => _initialMember ?? Members.FirstOrDefault();
	public bool IsExplicitlyTyped { get; init; }
	public bool IsInitialized => _initialMember is not null;

	public override bool Equals(object? obj) =>
		obj is EnumType<T> other && base.Equals(other) && other.BaseType.Equals(BaseType) &&
		other.Members.SequenceEqual(Members);
}
