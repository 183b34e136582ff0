/*
 * Gives binary operators an identity based only on their symbol: Equals, GetHashCode and ToString
 * all use Symbol, so two IBinaryOperator instances with the same symbol compare equal whatever
 * their class. Subclasses supply the evaluation and the type checks.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary
{
    internal abstract class BinaryOperatorBase : IBinaryOperator
    {
        public abstract string Symbol { get; }

        public abstract IBinaryOperationResult ApplyOn(IExpression lhs, IExpression rhs);

        public abstract bool CanBeAppliedOn(IType lhs, IType rhs);

        public override bool Equals(object? obj)
            => obj is IBinaryOperator op && op.Symbol == Symbol;

        public override int GetHashCode()
            => Symbol.GetHashCode();

        public override string ToString()
            => Symbol;

        /// <summary>
        /// The rhs type is only tested when the lhs type passes, because &amp;&amp; short-circuits.
        /// </summary>
        protected static bool BothFulfill(IExpression lhs, IExpression rhs, TypePredicate predicate)
            => predicate(lhs.Type) && predicate(rhs.Type);

        protected static bool BothFulfill(IType lhsType, IType rhsType, TypePredicate predicate)
            => predicate(lhsType) && predicate(rhsType);

        protected delegate bool TypePredicate(IType expression);
    }
}
