using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using System;

namespace Calsavex.Compilers.Implementations.PLCopen
{
    internal class Expression : IExpression
    {
        public Expression(bool isConstant, IType type, object value = null, bool isExplicitlyTyped = false)
        {
            IsConstant = isConstant;
            Type = type;
            Value = value;

            IsExplicitlyTyped = isExplicitlyTyped;
        }

        public bool IsConstant { get; }
        public IType Type { get; }
        public object Value { get; }
        public bool IsExplicitlyTyped { get; }

        public override string ToString()
            => (IsConstant ? "const " : "") +
                $"expression {{type: {Type?.ToString() ?? "null"}, value: {Value?.ToString() ?? "null"}, .net type: {Value?.GetType().Name ?? "null"}}}";
        public override bool Equals(object obj)
        {
            if (obj is Expression o && o.IsConstant == IsConstant && o.IsExplicitlyTyped == IsExplicitlyTyped && o.Type.Equals(Type))
            {
                if (o.Value == null && Value == null || o.Value?.Equals(Value) == true)
                {
                    return true;
                }
            }

            return false;
        }

        public override int GetHashCode() => HashCode.Combine(IsConstant, Type, Value, IsExplicitlyTyped);
    }

    internal class Expression<T> : Expression, IExpression<T>
    {
        public Expression(bool isConstant, IType type, T value, bool isExplicitlyTyped = false) : base(isConstant, type, value, isExplicitlyTyped)
        {
            Value = value;
        }

        public new T Value { get; }
    }
}
