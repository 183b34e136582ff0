/*
 * Faulted results for duration literals: values too big for TIME or for every time type, a unit
 * that cannot be applied to a value, and tokens that are not TIME.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class TimeLiteralMessages
{
    public static IOperationResult TooBigForTime(string token) => new OperationResult(OperationReturnCode.Faulted,
        $"value '{token}' is too big for type time");

    public static IOperationResult TooBigForAnyTime(string token) => new OperationResult(OperationReturnCode.Faulted,
        $"value '{token}' is too big for any time type");

    /// <summary>
    /// The unit is quoted first and the token after it, the reverse of the parameter order.
    /// </summary>
    public static IOperationResult CannotApplyToUnit(string token, string unit) => new OperationResult(
        OperationReturnCode.Faulted,
        $"value at unit '{unit}' can not be applied at value '{token}'");

    public static IOperationResult NoTime(string token, IType type) => Commons.NotOfType(token, type);
    public static IOperationResult NoTime(string token) => Commons.NotOfType(token, "TIME");
}
