/*
 * Implements bitwise AND on integer values and logical AND on booleans, both with the & operator,
 * through the hooks of BitstringOperatorBase.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Bitstring
{
    using Calsavex.Compilers.PLCopen;

    internal class AndOperator : BitstringOperatorBase
    {
        public override string Symbol => "AND";

        protected override object? GetIntegerResult(IExpression lhs, IExpression rhs)
        {
            switch (lhs.Value)
            {
                case long l when rhs.Value is long r:
                    return l & r;
                // Mixed-sign pairs are computed as long by casting the unsigned side, which keeps
                // its bits; any other combination, such as a missing value, gives null.
                case long l when rhs.Value is ulong r:
                    return l & (long)r;
                case ulong l when rhs.Value is long r:
                    return (long)l & r;
                case ulong l when rhs.Value is ulong r:
                    return l & r;
            }

            return null;
        }

        protected override object? GetBooleanResult(IExpression lhs, IExpression rhs)
        {
            switch (lhs.Value)
            {
                case bool l when rhs.Value is bool r:
                    return l & r;
            }

            return null;
        }
    }
}
