/*
 * STRING or WSTRING type built as a single-dimension array from 0 to size, holding BYTE or WORD
 * elements. It is printed with its size instead of as an array.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal sealed class StringType : ArrayType, IStringType
{
	public const int DefaultStringSize = 80;
	public const int MaxSize = 255;

	public StringType(StringElementType stringKind, int size = DefaultStringSize) :
		base(new ArrayDimension(0, size), TypeFromKind(stringKind))
	{
		Size = size;
		// Replaces the ARRAY[...] OF ... name set by the base constructor through its protected
		// init. The default size prints as STRING(80).
		Name = NameFromKind(stringKind);
	}

	public int Size { get; }

	public override string ToString() => $"{Name}({Size})";

	public override bool Equals(object? obj) =>
		obj is StringType other && base.Equals(other) && other.Size == Size;

	private static string NameFromKind(StringElementType type) =>
		type switch
		{
			StringElementType.Character => "STRING",
			StringElementType.WildCharacter => "WSTRING",
			_ => throw new UnexpectedEnumValueException<StringElementType>(type)
		};

	private static IType TypeFromKind(StringElementType type) =>
		type switch
		{
			StringElementType.Character => PLCopenTypeSystem.Byte,
			StringElementType.WildCharacter => PLCopenTypeSystem.Word,
			_ => throw new UnexpectedEnumValueException<StringElementType>(type)
		};
}
