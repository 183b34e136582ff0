/*
 * Converts between typed PLCopen values and their packed form in a flat byte buffer. ReadType and
 * WriteType are the entry points. Each one unwraps aliases and then dispatches on the type:
 * integers, strings, reals, bits and the date and time types are handled directly, while arrays,
 * structs, unions and function blocks recurse through member offsets. Sizes and offsets come from
 * ByteSize and MemberOffset for the given architecture and alignment strategy, so readers and
 * writers must be called with the same pair to agree on layout. Writes leave the buffer untouched
 * when the value's runtime type does not match the target type, and a null value clears the slot.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Compilers.Implementations.PLCopen.Initialization;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using BinaryPrimitives = System.Buffers.Binary.BinaryPrimitives;

namespace Calsavex.Compilers.Implementations.PLCopen.ValueTypes;

/// <summary>
/// Holds no state beyond the two lookup tables below, so its methods need no setup before use.
/// </summary>
internal static class Bytes
{
    private delegate object ReadFun(byte[] source, int byteOffset); 
    
    /// <summary>
    /// Maps fixed-size primitive types to their readers; ReadType consults it only after integers
    /// and strings are ruled out. Each entry is a lambda rather than a method group because
    /// delegate return-type variance does not apply to value types, so a method returning bool or
    /// float cannot bind to ReadFun directly. Lookup uses the IType keys' equality, so a type must
    /// compare equal to the PLCopenTypeSystem instance to be found.
    /// </summary>
    private static readonly Dictionary<IType, ReadFun> s_primitiveReads = new()
    {
        [PLCopenTypeSystem.Bool] = (byte[] source, int byteOffset) => ReadBool(source, byteOffset),
        
        [PLCopenTypeSystem.Real] = (byte[] source, int byteOffset) => ReadSingle(source, byteOffset),
        [PLCopenTypeSystem.Lreal] = (byte[] source, int byteOffset) => ReadDouble(source, byteOffset),
        
        [PLCopenTypeSystem.Date] = (byte[] source, int byteOffset) => ReadDate(source, byteOffset),
        [PLCopenTypeSystem.TimeOfDay] = (byte[] source, int byteOffset) => ReadTimeOfDay(source, byteOffset),
        [PLCopenTypeSystem.DateAndTime] = (byte[] source, int byteOffset) => ReadDateAndTime(source, byteOffset),
        [PLCopenTypeSystem.Time] = (byte[] source, int byteOffset) => ReadTime(source, byteOffset),
        [PLCopenTypeSystem.Ldate] = (byte[] source, int byteOffset) => ReadLongDate(source, byteOffset),
        [PLCopenTypeSystem.LtimeOfDay] = (byte[] source, int byteOffset) => ReadLongTimeOfDay(source, byteOffset),
        [PLCopenTypeSystem.LdateAndTime] = (byte[] source, int byteOffset) => ReadLongDateAndTime(source, byteOffset),
        [PLCopenTypeSystem.Ltime] = (byte[] source, int byteOffset) => ReadLongTime(source, byteOffset)
    };
    
    private delegate void WriteFun(byte[] destination, object value, int byteOffset);

    /// <summary>
    /// Writer counterpart of s_primitiveReads. Method groups bind directly here because every
    /// WriteSafe method already takes object.
    /// </summary>
    private static readonly Dictionary<IType, WriteFun> s_primitiveWrites = new()
    {
        [PLCopenTypeSystem.Bool] = WriteSafeBool,
        
        [PLCopenTypeSystem.Real] = WriteSafeSingle,
        [PLCopenTypeSystem.Lreal] = WriteSafeDouble,
        
        [PLCopenTypeSystem.Date] = WriteSafeDate,
        [PLCopenTypeSystem.TimeOfDay] = WriteSafeTimeOfDay,
        [PLCopenTypeSystem.DateAndTime] = WriteSafeDateAndTime,
        [PLCopenTypeSystem.Time] = WriteSafeTime,
        [PLCopenTypeSystem.Ldate] = WriteSafeLongDate,
        [PLCopenTypeSystem.LtimeOfDay] = WriteSafeLongTimeOfDay,
        [PLCopenTypeSystem.LdateAndTime] = WriteSafeLongDateAndTime,
        [PLCopenTypeSystem.Ltime] = WriteSafeLongTime
    };

    /// <summary>
    /// Returns a new array holding the range from byteOffset up to, but not including, byteOffset +
    /// length; a range past the end of source throws rather than padding. Example: offset 2 and
    /// length 3 yield source[2], source[3] and source[4].
    /// </summary>
    public static byte[] ReadBytes(byte[] source, int length, int byteOffset = 0) => source[byteOffset..(byteOffset + length)];

    /// <summary>
    /// Copies all of value starting at byteOffset; destination needs value.Length bytes free there,
    /// or the loop throws partway with the earlier bytes already written.
    /// </summary>
    public static void WriteBytes(byte[] destination, byte[] value, int byteOffset = 0)
    {
        for (int i = 0; i < value.Length; i++)
            destination[byteOffset + i] = value[i];
    }

    /// <summary>
    /// Zero-fills length bytes from byteOffset; WriteType uses it to clear the slot of a null
    /// value.
    /// </summary>
    public static void DeleteBytes(byte[] destination, int length, int byteOffset = 0)
    {
        for (int i = byteOffset; i < byteOffset + length; i++)
            destination[i] = 0;
    }

    /// <summary>
    /// Returns the boxed value stored at byteOffset, or null when the type matches no branch.
    /// bitOffset is used only for Bit, and struct and function block reads forward each member's
    /// own bit offset here.
    /// </summary>
    public static object? ReadType(byte[] source, IType type, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset = 0, int bitOffset = 0)
    {
        // Aliases are resolved first and keep both offsets, so an alias of Bit still reads a
        // single bit.
        if (type is IAliasType alias) return ReadType(source, alias.TargetType, architectureType, strategy, byteOffset, bitOffset);
        
        // Integers are read at the type's own byte size, so one routine covers widths from one to
        // eight bytes; signed types are sign-extended in ReadInt.
        if (type is INumericType<ulong>) return ReadUInt(source, type.ByteSize(architectureType, strategy), byteOffset);
        if (type is INumericType<long>) return ReadInt(source, type.ByteSize(architectureType, strategy), byteOffset);

        if (type is IStringType stringType) return ReadAnyString(source, stringType, byteOffset);
        
        // Only types without a dedicated interface reach the table: bool, the two reals, and the
        // date and time types.
        if (s_primitiveReads.TryGetValue(type, out var readValType)) return readValType(source, byteOffset);
        // Elements come lazily from ReadArrayValues and are passed, with the dimensions and
        // element type, to the Array constructor.
        if (type is IArrayType arrayType)
            return new Array(arrayType.Dimensions, arrayType.ElementType,
                ReadArrayValues(source, arrayType, architectureType, strategy, byteOffset));
        
        if (type.Equals(PLCopenTypeSystem.Bit)) return ReadBit(source, byteOffset, bitOffset);

        // Unions are tested before structs because a union type is also accepted as an
        // IStructType, as the call to WriteUnion shows. Swapping the order would read a union
        // member by member instead of as raw bytes.
        if (type is IUnionType unionType) return ReadUnion(source, unionType, architectureType, strategy, byteOffset);
        if (type is IStructType structType) return ReadStruct(source, structType, architectureType, strategy, byteOffset);
        if (type is IFunctionBlockType functionBlockType) return ReadFunctionBlock(source, functionBlockType, architectureType, strategy, byteOffset);

        return null;
    }

    /// <summary>
    /// Uses the same dispatch as ReadType. A value of the wrong runtime type, or a type that
    /// matches no branch, leaves destination unchanged.
    /// </summary>
    public static void WriteType(byte[] destination, IType type, object? value, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset = 0, int bitOffset = 0)
    {
        if (type is IAliasType alias)
        {
            WriteType(destination, alias.TargetType, value, architectureType, strategy, byteOffset, bitOffset);
            return;
        }
        
        // Bit is handled separately so that only its one bit is cleared, leaving any neighbouring
        // Bit members in the same byte intact. Every other type is zeroed over its full ByteSize.
        if (value == null)
        {
            if (type.Equals(PLCopenTypeSystem.Bit)) WriteBit(false, destination, byteOffset, bitOffset);
            else DeleteBytes(destination, type.ByteSize(architectureType, strategy), byteOffset);
            return;
        }
        
        // Integers must arrive boxed as exactly ulong or long; an int or uint fails the helper's
        // pattern match and nothing is written. Example: a two-byte signed type given (long)-2
        // writes 0xFE, 0xFF on a little-endian machine.
        if (type is INumericType<ulong> u) WriteSafeUnsigned(destination, value, u.ByteSize(architectureType, strategy), byteOffset);
        else if (type is INumericType<long> i) WriteSafeSigned(destination, value, i.ByteSize(architectureType, strategy), byteOffset);
        
        else if (s_primitiveWrites.TryGetValue(type, out var write)) write(destination, value, byteOffset);
        else if (type.Equals(PLCopenTypeSystem.Bit)) WriteSafeBit(destination, value, byteOffset, bitOffset);
        
        else if (type is IStringType stringType) WriteAnyString(destination, stringType, value, byteOffset);
        else if (type is IArrayType arrayType) WriteArray(destination, arrayType, value, architectureType, strategy, byteOffset);

        else if (type is IUnionType unionType) WriteUnion(destination, unionType, value, byteOffset);
        else if (type is IStructType structType) WriteStruct(destination, structType, value, architectureType, strategy, byteOffset);
        else if (type is IFunctionBlockType functionBlockType) WriteFunctionBlock(destination, functionBlockType, value, architectureType, strategy, byteOffset);
    }

    /// <summary>
    /// Every WriteSafe helper follows one pattern: test the boxed value's runtime type, return
    /// without writing on a mismatch, and otherwise call the typed writer.
    /// </summary>
    private static void WriteSafeUnsigned(byte[] destination, object value, int size, int byteOffset)
    {
        if (value is not ulong intValue) return;
        WriteUInt(intValue, destination, size, byteOffset);
    }

    private static void WriteSafeSigned(byte[] destination, object value, int size, int byteOffset)
    {
        if (value is not long intValue) return;
        WriteInt(intValue, destination, size, byteOffset);
    }

    private static void WriteSafeSingle(byte[] destination, object value, int byteOffset)
    {
        if (value is not float floatValue) return;
        WriteSingle(floatValue, destination, byteOffset);
    }

    private static void WriteSafeDouble(byte[] destination, object value, int byteOffset)
    {
        if (value is not double doubleValue) return;
        WriteDouble(doubleValue, destination, byteOffset);
    }

    private static void WriteSafeBool(byte[] destination, object value, int byteOffset)
    {
        if (value is not bool boolValue) return;
        WriteBool(boolValue, destination, byteOffset);
    }

    private static void WriteSafeBit(byte[] destination, object value, int byteOffset, int bitOffset)
    {
        if (value is not bool boolValue) return;
        WriteBit(boolValue, destination, byteOffset, bitOffset);
    }

    private static void WriteSafeTime(byte[] destination, object value, int byteOffset)
    {
        if (value is not Time timeValue) return;
        WriteTime(timeValue, destination, byteOffset);
    }

    private static void WriteSafeDate(byte[] destination, object value, int byteOffset)
    {
        if (value is not Date dateValue) return;
        WriteDate(dateValue, destination, byteOffset);
    }

    private static void WriteSafeTimeOfDay(byte[] destination, object value, int byteOffset)
    {
        if (value is not TimeOfDay timeOfDayValue) return;
        WriteTimeOfDay(timeOfDayValue, destination, byteOffset);
    }

    private static void WriteSafeDateAndTime(byte[] destination, object value, int byteOffset)
    {
        if (value is not DateAndTime dateAndTimeValue) return;
        WriteDateAndTime(dateAndTimeValue, destination, byteOffset);
    }

    private static void WriteSafeLongTime(byte[] destination, object value, int byteOffset)
    {
        if (value is not LongTime longTime) return;
        WriteLongTime(longTime, destination, byteOffset);
    }

    private static void WriteSafeLongDate(byte[] destination, object value, int byteOffset)
    {
        if (value is not LongDate longDate) return;
        WriteLongDate(longDate, destination, byteOffset);
    }

    private static void WriteSafeLongTimeOfDay(byte[] destination, object value, int byteOffset)
    {
        if (value is not LongTimeOfDay longTimeOfDay) return;
        WriteLongTimeOfDay(longTimeOfDay, destination, byteOffset);
    }

    private static void WriteSafeLongDateAndTime(byte[] destination, object value, int byteOffset)
    {
        if (value is not LongDateAndTime longDateAndTime) return;
        WriteLongDateAndTime(longDateAndTime, destination, byteOffset);
    }

    /// <summary>
    /// Copies the union's stored bytes verbatim, but only when the value's type equals the target.
    /// The number of bytes written is the length of unionValue.Value, not the type's ByteSize.
    /// </summary>
    private static void WriteUnion(byte[] destination, IStructType type, object value, int byteOffset)
    {
        if (value is not IUnion unionValue) return;
        if (!unionValue.Type.Equals(type)) return;
        
        WriteBytes(destination, unionValue.Value, byteOffset);
    }
    
    /// <summary>
    /// Places each member at byteOffset plus its MemberOffset and recurses through WriteType, so
    /// nested structs, arrays and Bit members are all handled. A value of a different struct type
    /// is skipped entirely.
    /// </summary>
    private static void WriteStruct(byte[] destination, IStructType type, object value, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset)
    {
        if (value is not IStruct structValue) return;
        if (!structValue.Type.Equals(type)) return;
        
        foreach (var member in structValue.Type.StructMembers)
        {
            // Member values are resolved with the same architecture and strategy; a null member
            // value zero-fills that member's slot.
            var memberValue = structValue.MemberValue(member.Name, architectureType, strategy);
            var (memberByteOffset, memberBitOffset) = structValue.Type.MemberOffset(member.Name, architectureType, strategy);
            WriteType(destination, member.Type, memberValue, architectureType, strategy, byteOffset + memberByteOffset, memberBitOffset);
        }
    }

    /// <summary>
    /// Follows the same scheme as WriteStruct, but the members are the variable definitions of
    /// every variable block, taken block by block.
    /// </summary>
    private static void WriteFunctionBlock(byte[] destination, IFunctionBlockType type, object value, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset)
    {
        if (value is not IFunctionBlock functionBlockValue) return;
        if (!functionBlockValue.Type.Equals(type)) return;
        
        foreach (var member in functionBlockValue.Type.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
        {
            var memberValue = functionBlockValue.MemberValue(member.Name, architectureType, strategy);
            // The member bit offset is passed through so Bit members share bytes correctly.
            var (memberByteOffset, memberBitOffset) = functionBlockValue.Type.MemberOffset(member.Name, architectureType, strategy);
            WriteType(destination, member.Type, memberValue, architectureType, strategy, byteOffset + memberByteOffset, memberBitOffset);
        }
    }

    /// <summary>
    /// Writes Capacity elements back to back, each at byteOffset + i * elementSize; with four-byte
    /// elements, index 2 lands at byteOffset + 8. A null element from ElementAtFlattened becomes a
    /// null value, which WriteType turns into a zeroed slot.
    /// </summary>
    private static void WriteArray(byte[] destination, IArrayType type, object value, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset = 0)
    {
        if (value is not Calsavex.Compilers.PLCopen.ValueTypes.IArray arrayValue) return;
        if (!arrayValue.Type.Equals(type)) return;
        
        var elementSize = arrayValue.Type.ElementType.ByteSize(architectureType, strategy);
        // Capacity is cast to long for the comparison, while the offset i * elementSize is still
        // computed in int arithmetic.
        for (int i = 0; i < (long)arrayValue.Type.Capacity; i++)
        {
            WriteType(destination, arrayValue.Type.ElementType,
                arrayValue.ElementAtFlattened(i, architectureType, strategy)?.Value, architectureType, strategy,
                byteOffset + i * elementSize);
        }
    }

    /// <summary>
    /// A type name starting with s or S selects the one-byte-per-character layout, and any other
    /// name the two-byte layout; ReadAnyString applies the same rule, so both directions agree.
    /// </summary>
    private static void WriteAnyString(byte[] destination, IStringType type, object value, int byteOffset)
    {
        if (value is not string stringValue) return;
        if (type.Name.StartsWith("s", StringComparison.OrdinalIgnoreCase)) WriteString(stringValue, type.Size, destination, byteOffset);
        else WriteWString(stringValue, type.Size, destination, byteOffset);
    }

    private static string ReadAnyString(byte[] source, IStringType type, int byteOffset)
    {
        if (type.Name.StartsWith("s", StringComparison.OrdinalIgnoreCase)) return ReadString(source, type.Size, byteOffset);
        return ReadWString(source, type.Size, byteOffset);
    }
    
    /// <summary>
    /// The union is kept as an uninterpreted copy of its ByteSize bytes, which WriteUnion later
    /// copies back unchanged.
    /// </summary>
    private static IUnion ReadUnion(byte[] source, IUnionType unionType, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset)
    {
        var bytes = ReadBytes(source, unionType.ByteSize(architectureType, strategy), byteOffset);
        return new Union(unionType, bytes);
    }

    /// <summary>
    /// Reads each variable definition at its member offset and collects the results by name.
    /// Dictionary.Add throws if two definitions in the flattened blocks share a name.
    /// </summary>
    private static IFunctionBlock ReadFunctionBlock(byte[] source, IFunctionBlockType fbType, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset)
    {
        Dictionary<string, object?> definedValues = new();
        foreach (var definition in fbType.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
        {
            // The read likewise passes the bit offset, which matches the write side.
            var (memberByteOffset, memberBitOffset) = fbType.MemberOffset(definition.Name, architectureType, strategy);
            // A null result from ReadType is stored under the name like any other value.
            var definedValue = ReadType(source, definition.Type, architectureType, strategy, byteOffset + memberByteOffset, memberBitOffset);
            definedValues.Add(definition.Name, definedValue);
        }

        return new FunctionBlock(fbType, definedValues);
    }
    
    /// <summary>
    /// Reads each member at byteOffset plus its offset and wraps the value in an Expression of the
    /// member's type before storing it under the member's name.
    /// </summary>
    private static IStruct ReadStruct(byte[] source, IStructType structType, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset)
    {
        List<StructMemberValue> structMembers = new();
        foreach (IMember member in structType.Members)
        {
            var (memberByteOffset, memberBitOffset) = structType.MemberOffset(member.Name, architectureType, strategy);
            var memberValue = ReadType(source, member.Type, architectureType, strategy, byteOffset + memberByteOffset, memberBitOffset);
            structMembers.Add(new StructMemberValue(member.Name, new Expression(true, member.Type, memberValue)));
        }
        return new Struct(structType, structMembers);
    }

    /// <summary>
    /// Because this is an iterator, nothing is read until the sequence is enumerated, and source
    /// must still hold the data at that point. Element i sits at byteOffset + i * element size.
    /// </summary>
    private static IEnumerable<object?> ReadArrayValues(byte[] source, IArrayType arrT, AluArchitectureType architectureType, AlignmentStrategy strategy, int byteOffset = 0)
    {
        var offset = arrT.ElementType.ByteSize(architectureType, strategy);
        for ( int i = 0; i < (long)arrT.Capacity; i++) 
            yield return ReadType(source, arrT.ElementType, architectureType, strategy, byteOffset + i * offset);
    }
    
    /// <summary>
    /// Assembles size bytes least significant first, which fixes a little-endian layout on any
    /// platform. Example: size 2 with bytes 0x34, 0x12 gives 0x1234. The expected range of size is
    /// 1 to 8, since C# masks a ulong shift count to six bits.
    /// </summary>
    private static ulong ReadUInt(byte[] source, int size, int byteOffset = 0)
    {
        ulong value = source[byteOffset];
        for (int i = 1; i < size; i++) 
            value |= (ulong)source[byteOffset + i] << 8 * i;
        return value;
    }
    
    /// <summary>
    /// Reads like ReadUInt, then sign-extends from the top bit of the last byte read. Example: size
    /// 2 with bytes 0xFE, 0xFF gives 0xFFFE; bit 15 is set, so bytes 2 to 7 become 0xFF and the
    /// result is -2. At size 8 the value is already full width, so no extension is done.
    /// </summary>
    private static long ReadInt(byte[] source, int size, int byteOffset = 0)
    {
        long value = source[byteOffset];
        for (int i = 1; i < size; i++)
            value |= (long)source[byteOffset + i] << 8 * i;
        
        if (size < 8 && (value & (1L << (8 * size - 1))) != 0) // Wenn das erste Bit 1 ist, wird die Zahl negativ -> alle höheren Bits auf 1 setzen
            for (int i = size; i < 8; i++)
                value |= 0xFFL << 8 * i;
        
        return value;
    }
    
    /// <summary>
    /// BitConverter decodes in the platform's byte order, whereas the integer readers fix
    /// little-endian.
    /// </summary>
    private static float ReadSingle(byte[] source, int byteOffset = 0) => BitConverter.ToSingle(source, byteOffset);
    
    private static double ReadDouble(byte[] source, int byteOffset = 0) => BitConverter.ToDouble(source, byteOffset);
    
    /// <summary>
    /// Tests one bit of one byte; bitOffset 3 checks the mask 0x08.
    /// </summary>
    private static bool ReadBit(byte[] source, int byteOffset = 0, int bitOffset = 0) => (source[byteOffset] & (0x1 << bitOffset)) != 0;
    
    /// <summary>
    /// A BOOL reads only bit 0 of its byte, so the 0 or 1 that WriteBool stores reads back as false
    /// or true.
    /// </summary>
    private static bool ReadBool(byte[] source, int byteOffset = 0) => ReadBit(source, byteOffset);
        
    /// <summary>
    /// The long date and time types are read as eight-byte unsigned little-endian integers, and the
    /// plain ones below as four-byte integers.
    /// </summary>
    private static LongDate ReadLongDate(byte[] source, int byteOffset = 0) => new(ReadUInt(source, 8, byteOffset));
        
    private static LongTime ReadLongTime(byte[] source, int byteOffset = 0) => new(ReadUInt(source, 8, byteOffset));
        
    private static LongTimeOfDay ReadLongTimeOfDay(byte[] source, int byteOffset = 0) => new(ReadUInt(source, 8, byteOffset));
        
    private static LongDateAndTime ReadLongDateAndTime(byte[] source, int byteOffset = 0) => new(ReadUInt(source, 8, byteOffset));
        
    private static Date ReadDate(byte[] source, int byteOffset = 0) => new((uint)ReadUInt(source, 4, byteOffset));
        
    private static Time ReadTime(byte[] source, int byteOffset = 0) => new((uint)ReadUInt(source, 4, byteOffset));
        
    private static TimeOfDay ReadTimeOfDay(byte[] source, int byteOffset = 0) => new((uint)ReadUInt(source, 4, byteOffset));
        
    private static DateAndTime ReadDateAndTime(byte[] source, int byteOffset = 0) => new((uint)ReadUInt(source, 4, byteOffset));

    /// <summary>
    /// Layout is one length byte followed by one byte per character. The stored length is capped at
    /// length, the type's size, so the read never goes beyond the declared capacity. Example: size
    /// 10 with prefix 3 reads the three bytes after the prefix. Each byte becomes the char with the
    /// same code, so bytes above 127 map to U+0080 through U+00FF.
    /// </summary>
    private static string ReadString(byte[] source, int length, int byteOffset = 0)
    {
        length = Math.Min(length, source[byteOffset]); // Erstes Byte ist die Länge
        byteOffset++;
        char[] chars = new char[length];
        for (int i = 0; i < length; i++)
            chars[i] = (char)source[i + byteOffset];
        
        return new string(chars);
    }

    /// <summary>
    /// A two-byte little-endian length comes first, then that many two-byte code units, unit i at 2
    /// + 2 * i past the start. The length is capped at the type size, as in ReadString.
    /// </summary>
    private static string ReadWString(byte[] source, int length, int byteOffset = 0)
    {
        length = Math.Min(length, (int)ReadUInt(source, 2, byteOffset));
        byteOffset += 2; // Erste zwei Bytes sind die Länge
        char[] chars = new char[length];
        for (int i = 0; i < length; i++)
            chars[i] = (char)ReadUInt(source, 2, i * 2 + byteOffset);
        
        return new string(chars);
    }

    /// <summary>
    /// Copies the first size bytes of BitConverter's eight-byte encoding. On a little-endian
    /// machine these are the low-order bytes, so size 2 with 0x1234 writes 0x34, 0x12. Higher bytes
    /// are dropped without any range check.
    /// </summary>
    private static void WriteUInt(ulong value, byte[] destination, int size, int offset = 0)
    {
        var bytes = BitConverter.GetBytes(value);
        for (int i = 0; i < size; i++)
            destination[i + offset] = bytes[i];
    }

    /// <summary>
    /// Truncates in the same way; the kept two's-complement low bytes still carry the sign, which
    /// ReadInt restores by sign extension.
    /// </summary>
    private static void WriteInt(long value, byte[] destination, int size, int offset = 0)
    {
        var bytes = BitConverter.GetBytes(value);
        for (int i = 0; i < size; i++)
            destination[i + offset] = bytes[i];
    }

    /// <summary>
    /// Writes four bytes for a float, and WriteDouble writes eight, both in the platform's byte
    /// order.
    /// </summary>
    private static void WriteSingle(float value, byte[] destination, int offset = 0)
    {
        var bytes = BitConverter.GetBytes(value);
        for (int i = 0; i < bytes.Length; i++)
            destination[offset + i] = bytes[i];
    }

    private static void WriteDouble(double value, byte[] destination, int offset = 0)
    {
        var bytes = BitConverter.GetBytes(value);
        for (int i = 0; i < bytes.Length; i++)
            destination[offset + i] = bytes[i];
    }
    
    /// <summary>
    /// Sets or clears a single bit and leaves the byte's other seven bits untouched, which is what
    /// lets several Bit members share one byte. Example: bitOffset 3 ORs in 0x08 for true and ANDs
    /// with 0xF7 for false.
    /// </summary>
    private static void WriteBit(bool value, byte[] destination, int byteOffset = 0, int bitOffset = 0)
    {
        if (value) destination[byteOffset] |= (byte)(0x1 << bitOffset);
        else destination[byteOffset] &= (byte)~(0x1 << bitOffset);
    }
    
    /// <summary>
    /// Overwrites the whole byte, unlike WriteBit.
    /// </summary>
    private static void WriteBool(bool value, byte[] destination, int byteOffset = 0)
    {
        destination[byteOffset] = value ? (byte)0x1 : (byte)0;
    }
        
    /// <summary>
    /// Converts the value to ulong and writes eight bytes; the four plain date and time writers
    /// below convert to uint and write four.
    /// </summary>
    private static void WriteLongDate(LongDate value, byte[] destination, int byteOffset = 0) => WriteUInt((ulong)value, destination, 8, byteOffset);
        
    private static void WriteLongTime(LongTime value, byte[] destination, int byteOffset = 0) => WriteUInt((ulong)value, destination, 8, byteOffset);
        
    private static void WriteLongTimeOfDay(LongTimeOfDay value, byte[] destination, int byteOffset = 0) => WriteUInt((ulong)value, destination, 8, byteOffset);
        
    private static void WriteLongDateAndTime(LongDateAndTime value, byte[] destination, int byteOffset = 0) => WriteUInt((ulong)value, destination, 8, byteOffset);
        
    private static void WriteDate(Date value, byte[] destination, int byteOffset = 0) => WriteUInt((uint)value, destination, 4, byteOffset);
        
    private static void WriteTime(Time value, byte[] destination, int byteOffset = 0) => WriteUInt((uint)value, destination, 4, byteOffset);
        
    private static void WriteTimeOfDay(TimeOfDay value, byte[] destination, int byteOffset = 0) => WriteUInt((uint)value, destination, 4, byteOffset);
        
    private static void WriteDateAndTime(DateAndTime value, byte[] destination, int byteOffset = 0) => WriteUInt((uint)value, destination, 4, byteOffset);

    /// <summary>
    /// Writes a length byte equal to the smaller of the text length and size, then exactly size
    /// character bytes, zero-padded after the text. The slot therefore always takes size + 1 bytes,
    /// and text longer than size is cut. Example: "abc" with size 5 writes 3, 'a', 'b', 'c', 0, 0.
    /// </summary>
    private static void WriteString(string value, int size, byte[] destination, int byteOffset = 0)
    {
        destination[byteOffset] = (byte)Math.Min(value.Length, size);
        byteOffset++;
        for (int i = 0; i < size; i++)
        {
            var t = i < value.Length ? value[i] : 0;
            // Casting to byte keeps the low eight bits of each char, so a character above U+00FF
            // loses its high byte.
            var c = (byte)t;
            destination[i + byteOffset] = c;
        }
    }
    
    /// <summary>
    /// The wide counterpart writes a two-byte length, then size two-byte code units padded with
    /// zeros, 2 + 2 * size bytes in all. A surrogate pair counts as two units toward both the
    /// length and the size.
    /// </summary>
    private static void WriteWString(string value, int size, byte[] destination, int byteOffset = 0)
    {
        WriteUInt((ushort)Math.Min(value.Length, size), destination, 2, byteOffset);
        byteOffset += 2;
        for (int i = 0; i < size; i++)
            WriteUInt((ushort)(i < value.Length ? value[i] : 0), destination, 2, i * 2 + byteOffset);
    }
}
