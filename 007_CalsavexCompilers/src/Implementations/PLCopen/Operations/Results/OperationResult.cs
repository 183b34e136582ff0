/*
 * Holds the outcome of a type-system operation: a return code, a message and an optional resulting
 * expression. Static factories produce success, fault and three implicit-conversion warnings. The
 * warnings keep the expression, so the operation can go on with it while the message is still
 * reported. The binary and unary result classes derive from this one and add a message position.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Results;

internal class OperationResult : IOperationResult
{
    public OperationResult(OperationReturnCode returnCode = OperationReturnCode.Success, string? message = null,
        IExpression? expression = null)
    {
        ReturnCode = returnCode;
        // A null message becomes empty, so readers of Message never need a null check.
        Message = message ?? string.Empty;
        Expression = expression;
    }

    public OperationReturnCode ReturnCode { get; }
    public string Message { get; }
    /// <summary>
    /// Null for faults made through Faulted; success may also pass null.
    /// </summary>
    public IExpression? Expression { get; }

    public static IOperationResult Success(IExpression? expr)
    {
        return new OperationResult(expression: expr);
    }

    public static IOperationResult Faulted(string message)
    {
        return new OperationResult(OperationReturnCode.Faulted, message);
    }

    /// <summary>
    /// from is the signed source type and to the unsigned target; both are printed with their
    /// ToString.
    /// </summary>
    public static IOperationResult WarningLossOfSign(IExpression expr, IType from, IType to)
    {
        return new OperationResult(OperationReturnCode.Warning,
            $"implicit conversion from signed type '{from}' to unsigned type '{to}', possible loss of sign", expr);
    }

    public static IOperationResult WarningChangeOfSign(IExpression expr, IType from, IType to)
    {
        return new OperationResult(OperationReturnCode.Warning,
            $"implicit conversion from unsigned type '{from}' to signed type '{to}', possible change of sign", expr);
    }

    public static IOperationResult WarningLossOfInformation(IExpression expr, IType from, IType to)
    {
        return new OperationResult(OperationReturnCode.Warning,
            $"implicit conversion from type '{from}' to type '{to}', possible loss of information", expr);
    }
}
