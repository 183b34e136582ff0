/*
 * Implements unary +, which accepts any type and returns the operand expression itself as a
 * successful result with no message.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Unary
{
    internal class IdentityOperator : UnaryOperatorBase
    {
        public override string Symbol => "+";

        public override IUnaryOperationResult ApplyOn(IExpression expr)
            => new UnaryOperationResult(OperationReturnCode.Success, null, expr);

        public override bool CanBeAppliedOn(IType type)
           => true;
    }
}
