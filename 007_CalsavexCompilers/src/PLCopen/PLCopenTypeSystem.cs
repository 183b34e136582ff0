/*
 * Creates the PLCopen types. Every property and method builds a new object on each access, so two
 * reads of the same type are separate instances, and code that compares them needs value equality.
 * Numeric types carry their range and their size in bytes; unsigned types use ulong and signed
 * types use long. Arrays, pointers, references and aliases are checked here before they are built.
 * Structs, functions, programs and the other named types are only forwarded to their builders.
 */
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types;
using AliasType = Calsavex.Compilers.Implementations.PLCopen.Types.AliasType;
using ArrayType = Calsavex.Compilers.Implementations.PLCopen.Types.ArrayType;
using PointerType = Calsavex.Compilers.Implementations.PLCopen.Types.PointerType;
using ReferenceType = Calsavex.Compilers.Implementations.PLCopen.Types.ReferenceType;
using UndefinedType = Calsavex.Compilers.Implementations.PLCopen.Types.UndefinedType;

namespace Calsavex.Compilers.PLCopen;

public static class PLCopenTypeSystem
{
    /// <summary>
    /// Internal only; each read returns a fresh UndefinedType.
    /// </summary>
    internal static UndefinedType Undefined
        => new();

    public static IType AutoResolvedType(string name)
        => new AutoResolvedType(name);

    public static IType Void
        => new BaseType("");

    public static IType Bit
        => new PrimitiveType("bit", 1);

    public static IType Bool
        => new PrimitiveType("bool", 1);

    /// <summary>
    /// Byte and Usint share the range 0..255 and a size of 1 byte, and differ only in name.
    /// Word/Uint, Dword/Udint and Lword/Ulint are paired the same way.
    /// </summary>
    public static INumericType<ulong> Byte
        => new NumericType<ulong>("byte", byte.MinValue, byte.MaxValue, 1);

    public static INumericType<ulong> Word
        => new NumericType<ulong>("word", ushort.MinValue, ushort.MaxValue, 2);

    public static INumericType<ulong> Dword
        => new NumericType<ulong>("dword", uint.MinValue, uint.MaxValue, 4);

    public static INumericType<ulong> Lword
        => new NumericType<ulong>("lword", ulong.MinValue, ulong.MaxValue, 8);

    public static INumericType<ulong> Usint
        => new NumericType<ulong>("usint", byte.MinValue, byte.MaxValue, 1);

    public static INumericType<ulong> Uint
        => new NumericType<ulong>("uint", ushort.MinValue, ushort.MaxValue, 2);

    public static INumericType<ulong> Udint
        => new NumericType<ulong>("udint", uint.MinValue, uint.MaxValue, 4);

    public static INumericType<ulong> Ulint
        => new NumericType<ulong>("ulint", ulong.MinValue, ulong.MaxValue, 8);

    public static INumericType<long> Sint
        => new NumericType<long>("sint", sbyte.MinValue, sbyte.MaxValue, 1);

    public static INumericType<long> Int
        => new NumericType<long>("int", short.MinValue, short.MaxValue, 2);

    public static INumericType<long> Dint
        => new NumericType<long>("dint", int.MinValue, int.MaxValue, 4);

    public static INumericType<long> Lint
        => new NumericType<long>("lint", long.MinValue, long.MaxValue, 8);

    /// <summary>
    /// float.MinValue is the most negative finite float, not the smallest positive one. The range
    /// therefore runs from the most negative to the most positive float.
    /// </summary>
    public static INumericType<float> Real
        => new NumericType<float>("real", float.MinValue, float.MaxValue, 4);

    public static INumericType<double> Lreal
        => new NumericType<double>("lreal", double.MinValue, double.MaxValue, 8);

    /// <summary>
    /// The short date and time types take 4 bytes and the "l" forms take 8.
    /// </summary>
    public static IType Date
        => new PrimitiveType("date", 4);

    public static IType DateAndTime
        => new PrimitiveType("date_and_time", 4);

    public static IType TimeOfDay
        => new PrimitiveType("time_of_day", 4);

    public static IType Time
        => new PrimitiveType("time", 4);

    public static IType Ldate
        => new PrimitiveType("ldate", 8);

    public static IType LdateAndTime
        => new PrimitiveType("ldate_and_time", 8);

    public static IType LtimeOfDay
        => new PrimitiveType("ltime_of_day", 8);

    public static IType Ltime
        => new PrimitiveType("ltime", 8);

    /// <summary>
    /// When no size is given it defaults to 80. String uses Character elements and Wstring uses
    /// WildCharacter elements.
    /// </summary>
    public static IStringType String(int size = 80)
        => new StringType(StringElementType.Character, size);

    public static IStringType Wstring(int size = 80)
        => new StringType(StringElementType.WildCharacter, size);

    public static IArrayType ArrayOf(IType type, ValueTypes.ArrayDimension dimension)
        => new ArrayType(dimension, type);

    /// <summary>
    /// Rejects a reference as the element type but accepts a pointer, for example an array of
    /// POINTER TO INT.
    /// </summary>
    public static IArrayType ArrayOf(IType type, IEnumerable<ValueTypes.ArrayDimension> dimensions)
    {
        if (type is IReferenceType)
            throw new ArgumentException("Arrays are not allowed to have a reference as element type.");
        return new ArrayType(dimensions, type);
    }

    /// <summary>
    /// Only a reference target is rejected, so a pointer to a pointer can be built.
    /// </summary>
    public static IPointerType PointerTo(IType baseType)
    {
        if (baseType is IReferenceType)
            throw new ArgumentException("Pointers are not allowed to have a reference as target type.");
        return new PointerType(baseType);
    }

    /// <summary>
    /// The bit check compares against a fresh Bit instance with Equals, so it depends on the type's
    /// value equality rather than identity. Bool is also 1 byte but is not rejected here.
    /// </summary>
    public static IReferenceType ReferenceTo(IType baseType)
    {
        if (baseType is IReferenceType)
            throw new ArgumentException("References are not allowed to have a reference as target type.");
        if (baseType.Equals(Bit))
            throw new ArgumentException("References to type 'bit' are not allowed.");
        return new ReferenceType(baseType);
    }

    /// <summary>
    /// The names are compared ignoring case. With a target whose Name is "int", both "INT" and
    /// "Int" throw.
    /// </summary>
    public static IAliasType AliasOf(string name, IType type)
    {
        if (type.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            throw new ArgumentException("Can not make an alias type with the same name as the target type.");
        return new AliasType(name, type);
    }

    /// <summary>
    /// Each Create call starts a separate builder for the given name; this class adds no checks of
    /// its own.
    /// </summary>
    public static Builders.EnumBuilder CreateEnum(string name)
        => Builders.EnumBuilder.Create(name);

    public static Builders.StructBuilder CreateStruct(string name)
        => Builders.StructBuilder.Create(name);

    public static Builders.UnionBuilder CreateUnion(string name)
        => Builders.UnionBuilder.Create(name);

    public static Builders.FunctionBlockBuilder CreateFunctionBlock(string name)
        => Builders.FunctionBlockBuilder.Create(name);

    /// <summary>
    /// A function needs its return type up front, just as properties and variables need their type.
    /// </summary>
    public static Builders.FunctionBuilder CreateFunction(string name, IType returnType)
        => Builders.FunctionBuilder.Create(name, returnType);

    public static Builders.InterfaceBuilder CreateInterface(string name)
        => Builders.InterfaceBuilder.Create(name);

    public static Builders.ProgramBuilder CreateProgram(string name)
        => Builders.ProgramBuilder.Create(name);

    public static Builders.MethodBuilder CreateMethod(string name)
        => Builders.MethodBuilder.Create(name);

    public static Builders.PropertyBuilder CreateProperty(string name, IType type)
        => Builders.PropertyBuilder.Create(name, type);

    public static Builders.VariableBuilder CreateVariable(string name, IType type)
        => Builders.VariableBuilder.Create(name, type);
}
