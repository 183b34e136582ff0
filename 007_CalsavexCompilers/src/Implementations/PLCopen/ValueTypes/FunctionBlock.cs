/*
 * An immutable function block instance value that holds its type and a map of explicitly set
 * member values. Reading a member resolves it through the type's variable definitions. A stored
 * value is preferred, then the definition's initial value, then the default for the member's type.
 * Equality and hashing compare the type together with the stored values.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverter;

#pragma warning disable CS0659, S1206

namespace Calsavex.Compilers.Implementations.PLCopen.ValueTypes
{
    internal readonly struct FunctionBlock: IFunctionBlock
    {
        /// <summary>
        /// Keys are upper-cased on construction, so MemberValue can upper-case the requested name
        /// and match it regardless of case.
        /// </summary>
        private readonly Dictionary<string, object> _memberValues;

        public FunctionBlock(IFunctionBlockType type, IReadOnlyDictionary<string, object>? memberValues = null)
        {
            Type = type;
            // Two input keys that differ only in case would map to the same key, and ToDictionary
            // throws ArgumentException.
            _memberValues = memberValues?.ToDictionary(kp => kp.Key.ToUpper(), kp => kp.Value) ?? new();
        }

        public IFunctionBlockType Type { get; }

        public bool HasMember(string memberName)
        {
            return Type.VariableDefinitions.Any(vd => vd.Definitions.Any(v => memberName.Equals(v.Name, StringComparison.OrdinalIgnoreCase)));
        }

        public IExpression MemberValue(string memberName, AluArchitectureType architectureType, AlignmentStrategy strategy)
        {
            // Blocks are searched in order, and the first definition whose name matches, ignoring
            // case, is used. A name found in no block throws MemberNotFoundException.
            foreach (var varDef in Type.VariableDefinitions)
            {
                var definition = varDef.Definitions.FirstOrDefault(v => memberName.Equals(v.Name, StringComparison.OrdinalIgnoreCase));
                if (definition != null)
                {
                    // The stored value is wrapped in a new Expression typed by the definition. An
                    // entry that is present, even one holding null, wins over the initial value.
                    if (_memberValues.TryGetValue(memberName.ToUpper(), out object? value))
                    { 
                        return new Expression(true, definition.Type, value);
                    }
                    else if (definition.InitialValue?.Expression != null)
                    {
                        return definition.InitialValue.Expression;   
                    }
                    else
                    {
                        return new Expression(true, definition.Type, DefaultValueOf(definition.Type, architectureType, strategy));
                    }
                }
            }

            throw new MemberNotFoundException(memberName, Type);
        }

        public override bool Equals(object? obj)
            => obj is IFunctionBlock other && Equals(other);

        public bool Equals(IFunctionBlock? other)
        {
            if (other is FunctionBlock fb)
            {
                // Only another FunctionBlock can be equal, and the key-value pairs are compared in
                // each dictionary's enumeration order.
                return Type.Equals(other.Type) && _memberValues.SequenceEqual(fb._memberValues);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only the values feed the hash, not the keys, combined in enumeration order with
        /// CombinedHashCode.
        /// </summary>
        public override int GetHashCode()
            => HashCode.Combine(Type, _memberValues.Values.CombinedHashCode());

        public override string ToString() => "<<FUNCTION_BLOCK>>";
    }
}
