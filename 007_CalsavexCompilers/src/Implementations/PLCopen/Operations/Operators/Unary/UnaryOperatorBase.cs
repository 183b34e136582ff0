/*
 * Base for unary operators whose identity is their symbol: Equals, GetHashCode and ToString all
 * use Symbol, so IUnaryOperator instances with equal symbols compare equal whatever their class.
 * Subclasses supply the evaluation and the type checks.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Unary
{
    internal abstract class UnaryOperatorBase : IUnaryOperator
    {
        public abstract string Symbol { get; }

        public abstract IUnaryOperationResult ApplyOn(IExpression expr);

        public abstract bool CanBeAppliedOn(IType type);

        public override bool Equals(object? obj)
            => obj is IUnaryOperator op && op.Symbol == Symbol;

        public override int GetHashCode()
            => Symbol.GetHashCode();

        public override string ToString()
            => Symbol.ToString();
    }
}
