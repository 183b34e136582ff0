/*
 * Builds the operation results used by type conversion: a success result that wraps the converted
 * expression, and faulted results whose messages name the source and target types, or the rejected
 * value and the enum type.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions
{
    using System;
    using Calsavex.Compilers.PLCopen;
    using Calsavex.Compilers.PLCopen.Types;
    using ValueTypes;
    using Results;

    internal static class Conversion
    {
        public static IOperationResult Success(IExpression expression)
        {
            return OperationResult.Success(expression);
        }

        /// <summary>
        /// Used when no conversion rule links the two types; both types appear in the message
        /// through their string form.
        /// </summary>
        public static IOperationResult CannotConvert(IType source, IType target)
        {
            return new OperationResult(
                OperationReturnCode.Faulted,
                $"can not convert type '{source}' to type '{target}'");
        }

        public static IOperationResult CannotConvertTypedValue(IType source, IType target)
        {
            return new OperationResult(
                            OperationReturnCode.Faulted,
                            $"can not convert typed value of type '{source}' to type '{target}'");
        }

        public static IOperationResult EnumValueNotValid<T>(object value, IEnumType<T> type) where T : IComparable<T>
        {
            return new OperationResult(
                OperationReturnCode.Faulted,
                $"'{value}' is no valid value for enum type '{type}'");
        }
    }
}
