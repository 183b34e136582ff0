/*
 * Single-operand counterpart of the binary result. It carries the same code, message and
 * expression plus a UnaryMessagePosition telling where the message applies. Factories cover
 * success, warnings, failed conversions and wrapping a plain OperationResult.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Results;

internal class UnaryOperationResult : OperationResult, IUnaryOperationResult
{
    public UnaryOperationResult(OperationReturnCode returnCode = OperationReturnCode.Success, string? message = null,
        IExpression? result = null, UnaryMessagePosition messagePosition = UnaryMessagePosition.None) : base(
        returnCode, message, result)
    {
        MessagePosition = messagePosition;
    }

    public UnaryMessagePosition MessagePosition { get; }


    /// <summary>
    /// The wording depends on how many target names are given. With one, e.g. types = {"INT"}, it
    /// reads "can not convert type X to INT". With two or more they follow "any of ", joined by ",
    /// ". With none, FirstOrDefault yields null and the target text is empty.
    /// </summary>
    public static IUnaryOperationResult CannotConvert(IType type, UnaryMessagePosition messagePosition,
        params string[] types)
    {
        return new UnaryOperationResult(OperationReturnCode.Faulted,
            $"can not convert type {type} to {(types.Length <= 1 ? types.FirstOrDefault() : "any of " + string.Join(", ", types))}",
            messagePosition: messagePosition);
    }

    public static IUnaryOperationResult Success(IExpression expression)
    {
        return new UnaryOperationResult(result: expression);
    }

    /// <summary>
    /// Unlike the binary version, this keeps opResult's own expression.
    /// </summary>
    public static IUnaryOperationResult UnaryFromOperationResult(IOperationResult opResult,
        UnaryMessagePosition messagePosition)
    {
        return new UnaryOperationResult(opResult.ReturnCode, opResult.Message, opResult.Expression, messagePosition);
    }

    public static IUnaryOperationResult Warning(string message, UnaryMessagePosition messagePosition, IExpression expr)
    {
        return new UnaryOperationResult(OperationReturnCode.Warning, message, expr, messagePosition);
    }
}
