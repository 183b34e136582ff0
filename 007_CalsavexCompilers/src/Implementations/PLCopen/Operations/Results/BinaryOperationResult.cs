/*
 * Builds the results of two-operand operations. Each factory fixes a return code, a message, an
 * optional result expression and which part of the binary expression the message belongs to: left
 * side, right side, operator or none. The Faulted, DivisionByZero and NotApplicable factories
 * leave the result expression null, while Success and the warning factory carry one.
 * BinaryFromOperationResult lifts a plain OperationResult into this form, which is how
 * WarningChangeOfSign reuses the base warning text.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Operators;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Results;

internal class BinaryOperationResult : OperationResult, IBinaryOperationResult
{
    public BinaryOperationResult(OperationReturnCode returnCode = OperationReturnCode.Success,
        string? message = null, IExpression? result = null,
        BinaryMessagePosition messagePosition = BinaryMessagePosition.None) : base(returnCode, message, result)
    {
        MessagePosition = messagePosition;
    }

    public BinaryMessagePosition MessagePosition { get; }

    public static IBinaryOperationResult DivisionByZero()
    {
        return new BinaryOperationResult(OperationReturnCode.Faulted, "division by zero", null,
            BinaryMessagePosition.RightHandSide);
    }

    public static IBinaryOperationResult Success(IExpression result)
    {
        return new BinaryOperationResult(result: result);
    }

    /// <summary>
    /// Copies the code and message from opResult but takes the result expression from the argument,
    /// so opResult.Expression is not used.
    /// </summary>
    public static IBinaryOperationResult BinaryFromOperationResult(IOperationResult opResult,
        BinaryMessagePosition messagePosition, IExpression result)
    {
        return new BinaryOperationResult(opResult.ReturnCode, opResult.Message, result, messagePosition);
    }

    public static IBinaryOperationResult Faulted(string message, BinaryMessagePosition messagePosition)
    {
        return new BinaryOperationResult(OperationReturnCode.Faulted, message, messagePosition: messagePosition);
    }

    /// <summary>
    /// The fault is reported at the operator rather than at either operand, since no single operand
    /// is to blame.
    /// </summary>
    public static IBinaryOperationResult NotApplicable(IBinaryOperator op, IType lhs, IType rhs)
    {
        return new BinaryOperationResult(OperationReturnCode.Faulted,
            message: $"operator '{op}' not applicable to type {lhs} and type {rhs}",
            messagePosition: BinaryMessagePosition.Operator);
    }


    /// <summary>
    /// Passes target and source straight on as the base method's from and to, so target is the type
    /// named after 'from' in the message.
    /// </summary>
    public static IBinaryOperationResult WarningChangeOfSign(BinaryMessagePosition messagePosition, 
        IExpression expression, IType target, IType source)
    {
        return BinaryFromOperationResult(WarningChangeOfSign(expression, target, source),
            messagePosition, expression);
    }
}
