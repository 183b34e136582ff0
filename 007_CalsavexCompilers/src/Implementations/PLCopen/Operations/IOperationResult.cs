using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations;

/// <summary>
/// The outcome of a conversion, an operator or a literal parse: a code, a message for the
/// non-successful codes and the resulting expression, if any.
/// </summary>
internal interface IOperationResult
{
    OperationReturnCode ReturnCode { get; }

    string Message { get; }

    IExpression? Expression { get; }
}

internal interface IUnaryOperationResult : IOperationResult
{
    UnaryMessagePosition MessagePosition { get; }
}

internal interface IBinaryOperationResult : IOperationResult
{
    BinaryMessagePosition MessagePosition { get; }
}

/// <summary>
/// The outcome of an operation; Ok is the same as Success.
/// </summary>
internal enum OperationReturnCode
{
    Success,
    Ok = Success,
    Warning,
    Faulted
}

/// <summary>
/// Where a unary operation's message is shown.
/// </summary>
internal enum UnaryMessagePosition
{
    None,
    Operator,
    Expression,
    Both
}

/// <summary>
/// Where a binary operation's message is shown.
/// </summary>
internal enum BinaryMessagePosition
{
    None,
    LeftHandSide,
    Operator,
    RightHandSide,
    All
}
