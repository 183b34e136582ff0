using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Types.Common;

/// <summary>
/// Classifies types. Every test looks through aliases first, so an alias of INT is an integer.
/// </summary>
internal static class TypeInfo
{
	public static bool IsBoolish(this IType type) =>
		type.Resolved().EqualsAny(PLCopenTypeSystem.Bool, PLCopenTypeSystem.Bit);

	public static bool IsSignedInteger(this IType type) => type.Resolved() is INumericType<long>;

	public static bool IsUnsignedInteger(this IType type) => type.Resolved() is INumericType<ulong>;

	public static bool IsInteger(this IType type) => type.IsSignedInteger() || type.IsUnsignedInteger();

	public static bool IsReal(this IType type) => type.Resolved() is INumericType<float> or INumericType<double>;

	public static bool IsNumeric(this IType type) => type.IsInteger() || type.IsReal();

	public static bool IsString(this IType type) =>
		type.Resolved() is IStringType stringType && stringType.Name.Equals("string", StringComparison.OrdinalIgnoreCase);

	public static bool IsWString(this IType type) =>
		type.Resolved() is IStringType stringType && stringType.Name.Equals("wstring", StringComparison.OrdinalIgnoreCase);

	public static bool IsTime(this IType type) =>
		type.Resolved().EqualsAny(PLCopenTypeSystem.Time, PLCopenTypeSystem.Ltime);

	public static bool IsAnyDate(this IType type) =>
		type.Resolved().EqualsAny(PLCopenTypeSystem.Date, PLCopenTypeSystem.Ldate, PLCopenTypeSystem.DateAndTime,
			PLCopenTypeSystem.LdateAndTime, PLCopenTypeSystem.TimeOfDay, PLCopenTypeSystem.LtimeOfDay);

	/// <summary>
	/// An elementary type: BIT, BOOL, an integer, a real, a time or a date. Enums, strings,
	/// pointers and user types are not.
	/// </summary>
	public static bool IsPrimitive(this IType type) => type.Resolved() is PrimitiveType and not IEnumType;

	private static bool EqualsAny(this IType type, params IType[] others) => others.Any(type.Equals);
}
