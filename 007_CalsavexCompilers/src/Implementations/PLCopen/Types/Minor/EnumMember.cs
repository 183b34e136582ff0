using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Types.Minor;

/// <summary>
/// A named enum value; HasValue is false for a member written without '= value'.
/// </summary>
internal class EnumMember<T> : IEnumMember<T> where T : IComparable<T>
{
	public EnumMember(string name)
		=> Name = name;

	public EnumMember(string name, T value)
		=> (Name, Value, HasValue) = (name, value, true);

	public string Name { get; }

	public T Value { get; } = default!;

	public bool HasValue { get; }

	public override bool Equals(object? obj)
		=> obj is EnumMember<T> other && other.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) && Equals(other.Value, Value);

	public override int GetHashCode() => Name.ToLower().GetHashCode();

	public override string ToString() => Name;
}
