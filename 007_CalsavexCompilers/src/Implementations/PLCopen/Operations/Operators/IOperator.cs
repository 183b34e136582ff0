using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators;

/// <summary>
/// An operator with two operands, found by its Symbol.
/// </summary>
internal interface IBinaryOperator
{
    string Symbol { get; }

    IBinaryOperationResult ApplyOn(IExpression lhs, IExpression rhs);

    bool CanBeAppliedOn(IType lhs, IType rhs);
}

/// <summary>
/// An operator with one operand.
/// </summary>
internal interface IUnaryOperator
{
    string Symbol { get; }

    IUnaryOperationResult ApplyOn(IExpression expr);

    bool CanBeAppliedOn(IType type);
}
