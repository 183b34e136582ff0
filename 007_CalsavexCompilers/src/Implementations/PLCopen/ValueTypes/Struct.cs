/*
 * An immutable struct value made of a struct type and an ordered list of explicit member
 * initializations. A member read checks the type first, then uses the matching initialization. It
 * falls back to the default of the member's type when no initialization exists or its value is
 * null. Equality, hashing and ToString all follow the list's order.
 */
using System;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Initialization;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverter;

#pragma warning disable CS0659, S1206

namespace Calsavex.Compilers.Implementations.PLCopen.ValueTypes
{
    internal readonly struct Struct: IStruct
    {
        private readonly List<IStructMemberValue> _initialization;

        public Struct(IStructType type, IEnumerable<IStructMemberValue>? initialization = null)
        {
            Type = type;
            // ToList builds a new list, so later changes to the caller's sequence do not reach
            // this value.
            _initialization = initialization?.ToList() ?? new();
        }

        public IStructType Type { get; }
        public IEnumerable<IStructMemberValue> Initialization => _initialization;

        public bool HasMember(string memberName)
        {
            return Type.HasMember(memberName);
        }

        public IExpression MemberValue(string memberName, AluArchitectureType architectureType, AlignmentStrategy strategy)
        {
            // Checking the type first means an initialization for a name the type lacks is never
            // returned.
            if (!Type.HasMember(memberName))
            {
                throw new MemberNotFoundException(memberName, Type);
            }

            // Find returns the first match ignoring case, so among duplicate names the earlier
            // entry wins.
            var initialization = _initialization.Find(mv => mv.Name.Equals(memberName, StringComparison.OrdinalIgnoreCase))?.Expression;
            // Both a missing entry and one whose expression value is null fall back to
            // DefaultValueOf for the member's type.
            if (initialization?.Value == null)
            {
                var memberType = Type.GetMemberType(memberName);
                initialization = new Expression(true, memberType, DefaultValueOf(memberType, architectureType, strategy));
            }

            return initialization;
        }

        public override string ToString()
        {
            // Renders a parenthesized, comma-separated list of each entry's ToString: two entries
            // give "(a, b)" and none give "()".
            var builder = new StringBuilder("(");
            var first = true;
            foreach (var mv in _initialization)
            {
                if (!first)
                    builder.Append(", ");
                first = false;
                builder.Append(mv.ToString());
            }
            builder.Append(')');
            return builder.ToString();
        }

        public override bool Equals(object? obj)
            => obj is IStruct other && Equals(other);

        public bool Equals(IStruct? other)
        {
            // Requires the concrete Struct type and an order-sensitive match, so the same entries
            // in a different order compare unequal.
            return other is Struct && Type?.Equals(other?.Type) == true && _initialization.SequenceEqual(other!.Initialization);
        }

        public override int GetHashCode()
            => HashCode.Combine(Type, _initialization.CombinedHashCode());
    }
}
