/*
 * Relates PLCopen expressions and types during compilation: Convert retypes an expression to an
 * expected type, DefaultValueOf builds the starting value of a type, and ResultTypeOf picks the
 * common type of two operands. Each resolves alias types first and then tests type families in a
 * fixed order where the first match wins. Numeric and boolean conversions are handed to the
 * IntConverter, RealConverter and BoolConverter helpers. Merges of integers compare signedness and
 * byte size, while merges of reals, times and dates go through ExpectPrior and PreferredMerge,
 * which pick an operand by equality and byte size.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions
{
    using global::System;
    using System.Linq;
    using Calsavex.Compilers.PLCopen;
    using Calsavex.Compilers.PLCopen.Types;
    using Calsavex.Compilers.PLCopen.ValueTypes;
    using Calsavex.Compilers.PLCopen.Pous;
    using Types.Common;
    using Initialization;
    using Results;
    using Types;
    using ValueTypes;

    internal static class TypeConverter
    {
        /// <summary>
        /// Date types ordered from the long date-and-time down to the plain time of day;
        /// MergeAnyDates takes the first entry equal to either operand, so mixing DATE and
        /// TIME_OF_DAY projects onto DATE because DATE comes earlier.
        /// </summary>
        private static readonly IType[] s_datePriorities =
        {
            PLCopenTypeSystem.LdateAndTime,
            PLCopenTypeSystem.Ldate,
            PLCopenTypeSystem.LtimeOfDay,
            PLCopenTypeSystem.DateAndTime,
            PLCopenTypeSystem.Date,
            PLCopenTypeSystem.TimeOfDay,
        };

        public static IOperationResult Convert(IExpression expr, IType expected)
        {
            // Both sides are compared after alias resolution, so an alias counts as equal to its
            // target type and needs no conversion.
            expected = expected.Resolved();

            if (expr.Type is IAliasType alias)
            {
                // The expression is rebuilt with the resolved type but keeps its constness, value
                // and explicit-typing flag.
                expr = new Expression(expr.IsConstant, alias.Resolved(), expr.Value, expr.IsExplicitlyTyped);
            }

            if (expected.Equals(expr.Type))
            {
                return Conversion.Success(expr);
            }

            // Dispatch is by the expected type's value representation: long and ulong backed types
            // go to the IntConverter, double and float backed types to the RealConverter.
            if (expected is INumericType<long> signedIntType)
            {
                return TypeConverters.IntConverter.Convert(expr, signedIntType);
            }

            if (expected is INumericType<ulong> unsignedIntType)
            {
                return TypeConverters.IntConverter.Convert(expr, unsignedIntType);
            }

            if (expected is INumericType<double> floatType)
            {
                return TypeConverters.RealConverter.Convert(expr, floatType);
            }

            if (expected is INumericType<float> realType)
            {
                return TypeConverters.RealConverter.Convert(expr, realType);
            }

            if (TypeInfo.IsBoolish(expected))
            {
                return TypeConverters.BoolConverter.Convert(expr);
            }

            // Strings only convert within the same kind, STRING to STRING or WSTRING to WSTRING,
            // as judged by TypeInfo.
            if (BothAreEqualStringTypes(expr.Type, expected))
            {
                // A source whose Size is at least the expected Size is kept with its own type; a
                // smaller one is retyped to the expected type and marked not explicitly typed, so
                // a Size 10 string expected as Size 80 becomes Size 80.
                if (((IStringType)expr.Type).Size >= ((IStringType)expected).Size)
                {
                    return Conversion.Success(expr);
                }
                else
                {
                    return Conversion.Success(new Expression(expr.IsConstant, expected, expr.Value, false));
                }
            }

            // Any other pair, including strings of different kinds, gives a faulted cannot-convert
            // result.
            return Conversion.CannotConvert(expr.Type, expected);
        }

        /// <summary>
        /// Returns a variable's starting value as a boxed object: false for boolish types, a zero
        /// of the matching width for numbers, an empty string, an array, union, struct or function
        /// block built from the type, a date or time default, or null for a null, IAnyType or
        /// unmatched type.
        /// </summary>
        public static object? DefaultValueOf(IType type, AluArchitectureType architectureType, AlignmentStrategy strategy)
        {
            if (type is IAliasType aliasType)
            {
                return DefaultValueOf(aliasType.TargetType.Resolved(), architectureType, strategy);
            }

            if (type is null or IAnyType)
            {
                return null;
            }

            if (TypeInfo.IsBoolish(type))
            {
                return false;
            }

            // Enum checks come before the numeric ones, so a type matching both an enum and a
            // numeric interface gets its enum default rather than zero.
            if (type is IEnumType<long> longEnumType)
            {
                return DefaultEnumValue(longEnumType);
            }

            if (type is IEnumType<ulong> ulongEnumType)
            {
                return DefaultEnumValue(ulongEnumType);
            }

            if (type is INumericType<long>)
            {
                return 0L;
            }

            if (type is INumericType<ulong>)
            {
                return 0UL;
            }

            if (type is INumericType<float>)
            {
                return 0F;
            }

            if (type is INumericType<double>)
            {
                return 0D;
            }

            if (type is IStringType)
            {
                return string.Empty;
            }

            if (type is IArrayType arrayType)
            {
                return new ValueTypes.Array(arrayType.Dimensions, arrayType.ElementType);
            }

            if (type is IUnionType unionType)
            {
                return DefaultUnionValue(unionType, architectureType, strategy);
            }

            if (type is IStructType structType)
            {
                return DefaultStructValue(structType);
            }

            if (type is IFunctionBlockType functionBlockType)
            {
                return DefaultFunctionBlockValue(functionBlockType);
            }

            // Types not matched above fall through to the date and time defaults.
            return DefaultValueOfDateAndTimeTypes(type);
        }

        /// <summary>
        /// Strings of the same kind give the one with the larger Size, a on a tie; a non-primitive
        /// a wins over anything, then a non-primitive b; then reals beat integers, integers beat
        /// times, times beat dates, and BOOL is the fallback. Example: for INT and REAL, IsReal
        /// matches, MergeReals finds no LREAL, and ExpectPrior(INT, REAL, REAL) returns REAL.
        /// </summary>
        public static IType ResultTypeOf(IType a, IType b)
        {
            a = a.Resolved();
            b = b.Resolved();

            if (BothAreEqualStringTypes(a, b))
            {
                if (((IStringType)a).Size < ((IStringType)b).Size)
                {
                    return b;
                }

                return a;
            }

            if (!TypeInfo.IsPrimitive(a))
            {
                return a;
            }

            if (!TypeInfo.IsPrimitive(b))
            {
                return b;
            }

            if (AnyOf(a, b, TypeInfo.IsReal))
            {
                return MergeReals(a, b);
            }

            if (AnyOf(a, b, TypeInfo.IsInteger))
            {
                return MergeInts(a, b);
            }

            if (AnyOf(a, b, TypeInfo.IsTime))
            {
                return MergeAnyTimes(a, b);
            }

            if (AnyOf(a, b, TypeInfo.IsAnyDate))
            {
                return MergeAnyDates(a, b);
            }

            return PLCopenTypeSystem.Bool;
        }

        /// <summary>
        /// Time-like types get default struct values and date-like ones their parameterless
        /// constructors; any type not listed gives null.
        /// </summary>
        private static object? DefaultValueOfDateAndTimeTypes(IType type)
        {
            if (type.Equals(PLCopenTypeSystem.Time))
            {
                return default(Time);
            }

            if (type.Equals(PLCopenTypeSystem.Date))
            {
                return new Date();
            }

            if (type.Equals(PLCopenTypeSystem.TimeOfDay))
            {
                return default(TimeOfDay);
            }

            if (type.Equals(PLCopenTypeSystem.DateAndTime))
            {
                return new DateAndTime();
            }

            if (type.Equals(PLCopenTypeSystem.Ltime))
            {
                return default(LongTime);
            }

            if (type.Equals(PLCopenTypeSystem.Ldate))
            {
                return new LongDate();
            }

            if (type.Equals(PLCopenTypeSystem.LtimeOfDay))
            {
                return default(LongTimeOfDay);
            }

            if (type.Equals(PLCopenTypeSystem.LdateAndTime))
            {
                return new LongDateAndTime();
            }

            return null;
        }

        private static object? DefaultUnionValue(IUnionType unionType, AluArchitectureType architectureType, AlignmentStrategy strategy)
        {
            // The buffer is sized for the given architecture and alignment strategy, and all
            // members share this one byte block.
            var bytes = new byte[unionType.ByteSize(architectureType, strategy)];
            // The last member with a non-null initial value is written at offset 0; when no member
            // has one, the bytes stay zero.
            var initializedMember = unionType.StructMembers.LastOrDefault(m => m.InitialValue?.Expression?.Value is not null);
            if (initializedMember is not null)
            {
                Bytes.WriteType(
                    bytes,
                    initializedMember.Type,
                    initializedMember.InitialValue?.Expression?.Value,
                    architectureType,
                    strategy,
                    0,
                    0);
            }

            return new Union(unionType, bytes);
        }

        private static object? DefaultFunctionBlockValue(IFunctionBlockType functionBlockType)
        {
            // Initial values from every variable block are flattened into one name-to-value map
            // holding only variables with an initial expression; a name that appears twice makes
            // ToDictionary throw ArgumentException.
            var initialValues = functionBlockType.DefinedVariableDefinitions
                .SelectMany(vdb => vdb.Definitions)
                .Where(v => v.InitialValue?.Expression is not null)
                .ToDictionary(v => v.Name, v => v.InitialValue?.Expression?.Value);

            return new FunctionBlock(functionBlockType, initialValues);
        }

        private static object? DefaultStructValue(IStructType structType)
        {
            // Only members with an initial expression get a StructMemberValue, which carries the
            // plain-text initial value next to the expression.
            var initialValues = structType.StructMembers
                .Where(m => m.InitialValue?.Expression is not null)
                .Select(m => new StructMemberValue(
                    name: m.Name,
                    originalValue: m.InitialValueAsPlainText,
                    expression: m.InitialValue?.Expression));
            
            return new Struct(structType, initialValues);
        }

        /// <summary>
        /// Prefers the declared initial member's value, then 0 when the enum has no members, else
        /// the smallest member value, so members 3, 1 and 7 give 1.
        /// </summary>
        private static object? DefaultEnumValue(IEnumType<long> enumType)
        {
            var initialValue = enumType.InitialMember?.Value;
            if (initialValue is not null)
            {
                return enumType.InitialMember!.Value;
            }

            if (!enumType.Members.Any())
            {
                return 0L;
            }

            return enumType.Members.Min(m => m.Value);
        }

        /// <summary>
        /// Same rule as the signed overload, with 0UL for an enum without members.
        /// </summary>
        private static object? DefaultEnumValue(IEnumType<ulong> enumType)
        {
            var initialValue = enumType.InitialMember?.Value;
            if (initialValue is not null)
            {
                return enumType.InitialMember!.Value;
            }

            if (!enumType.Members.Any())
            {
                return 0UL;
            }

            return enumType.Members.Min(m => m.Value);
        }

        private static bool BothAreEqualStringTypes(IType a, IType b)
        {
            return TypeInfo.IsString(a) && TypeInfo.IsString(b)
                || TypeInfo.IsWString(a) && TypeInfo.IsWString(b);
        }

        /// <summary>
        /// A non-integer operand yields the other one. Equal signedness keeps the larger ByteSize,
        /// a on a tie; mixed signedness gives the signed type of the larger byte size, so a 1-byte
        /// unsigned and a 2-byte signed give the 2-byte signed type.
        /// </summary>
        private static IType MergeInts(IType a, IType b)
        {
            if (!TypeInfo.IsInteger(b))
            {
                return a;
            }

            if (!TypeInfo.IsInteger(a))
            {
                return b;
            }

            if (IntsHaveEqualSign(a, b))
            {
                if (a.ByteSize() < b.ByteSize())
                {
                    return b;
                }

                return a;
            }
            else
            {
                return TypeConverters.IntConverter.SignedIntFromByteSize(Math.Max(a.ByteSize(), b.ByteSize()));
            }
        }

        private static bool IntsHaveEqualSign(IType a, IType b)
        {
            return (TypeInfo.IsUnsignedInteger(a) && TypeInfo.IsUnsignedInteger(b))
                || (TypeInfo.IsSignedInteger(a) && TypeInfo.IsSignedInteger(b));
        }

        private static bool AnyEquals(IType a, IType b, IType expected)
        {
            return a.Equals(expected) || b.Equals(expected);
        }

        private static bool AnyOf(IType a, IType b, Predicate<IType> pred)
        {
            return pred(a) || pred(b);
        }

        /// <summary>
        /// LREAL wins when either operand is LREAL, otherwise REAL is the expected type;
        /// MergeAnyTimes applies the same rule with LTIME and TIME.
        /// </summary>
        private static IType MergeReals(IType a, IType b)
        {
            if (AnyEquals(a, b, PLCopenTypeSystem.Lreal))
            {
                return ExpectPrior(a, b, PLCopenTypeSystem.Lreal);
            }

            return ExpectPrior(a, b, PLCopenTypeSystem.Real);
        }

        private static IType MergeAnyTimes(IType a, IType b)
        {
            if (AnyEquals(a, b, PLCopenTypeSystem.Ltime))
            {
                return ExpectPrior(a, b, PLCopenTypeSystem.Ltime);
            }

            return ExpectPrior(a, b, PLCopenTypeSystem.Time);
        }

        private static IType MergeAnyDates(IType a, IType b)
        {
            // Never empty here, since at least one operand is a date type found in
            // s_datePriorities.
            var projection = s_datePriorities.First(t => AnyEquals(a, b, t));

            return ExpectPrior(a, b, projection);
        }

        /// <summary>
        /// Returns other only when it passes otherPred and is either larger than knownType, or the
        /// same size with preferOther set; in every other case knownType is kept.
        /// </summary>
        private static IType PreferredMerge(IType knownType, IType other, Predicate<IType> otherPred, bool preferOther = false)
        {
            if (!otherPred(other))
            {
                return knownType;
            }

            if (preferOther && knownType.ByteSize() == other.ByteSize())
            {
                return other;
            }

            if (knownType.ByteSize() < other.ByteSize())
            {
                return other;
            }

            return knownType;
        }

        /// <summary>
        /// The predicate matches only expected, so the operand equal to expected is returned: if a
        /// equals it, b can only replace it when b also equals it and is larger; otherwise b
        /// becomes the known type and a fails the predicate.
        /// </summary>
        private static IType ExpectPrior(IType a, IType b, IType expected)
        {
            if (a.Equals(expected))
            {
                return PreferredMerge(a, b, t => t.Equals(expected), false);
            }

            return PreferredMerge(b, a, t => t.Equals(expected), true);
        }
    }
}
