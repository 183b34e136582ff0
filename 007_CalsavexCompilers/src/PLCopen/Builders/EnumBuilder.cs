/*
 * Collects an enum's name, optional integer base type, optional initial member and an ordered
 * member list through chained calls, then Build turns them into an IEnumType. Build validates
 * everything first and only then picks a long or ulong representation, depending on whether the
 * base type is signed. Member values are worked out in BigInteger and then converted to that
 * representation, so one numbering routine serves both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Types.Minor;
using Calsavex.Compilers.Implementations.PLCopen.Util;

namespace Calsavex.Compilers.PLCopen.Builders
{
    public class EnumBuilder
    {
        private readonly string _name;
        private IType _baseType;
        private string _initialValue;

        /// <summary>
        /// Members are kept in insertion order, which decides the implicit numbering; a value is
        /// stored only when the caller gave one.
        /// </summary>
        private readonly List<EnumMember<BigInteger>> _members = new List<EnumMember<BigInteger>>();

        private EnumBuilder(string name)
        {
            _name = name;
        }

        public static EnumBuilder Create(string name) => new(name);

        public EnumBuilder HasBaseType(IType type)
        {
            _baseType = type;
            
            return this;
        }

        public EnumBuilder HasInitialValue(string memberName)
        {
            _initialValue = memberName;
            
            return this;
        }

        public EnumBuilder AddMember(string memberName)
        {
            // The member gets no value here; Build assigns one from its position.
            _members.Add(new EnumMember<BigInteger>(memberName));
            
            return this;
        }
        
        public EnumBuilder AddMember(string memberName, ulong value)
        {
            // Both overloads widen to BigInteger, so the full signed and unsigned 64-bit ranges
            // can be stored before bounds are checked.
            _members.Add(new EnumMember<BigInteger>(memberName, value));
            
            return this;
        }
        
        public EnumBuilder AddMember(string memberName, long value)
        {
            _members.Add(new EnumMember<BigInteger>(memberName, value));
            
            return this;
        }

        public IEnumType Build()
        {
            Validate();
            // With no base type given, INT is used, and IsExplicitlyTyped on the result stays
            // false.
            var baseType = _baseType ?? PLCopenTypeSystem.Int;

            // The casts below assume signed base types implement INumericType<long> and the rest
            // INumericType<ulong>; ValidateMembers uses the same split.
            if (baseType.IsSignedInteger())
                return BuildEnum(BuildMembers(v => (long) v), (INumericType<long>) baseType);
            
            return BuildEnum(BuildMembers(v => (ulong) v), (INumericType<ulong>) baseType);
        }

        /// <summary>
        /// Converts the BigInteger working value into the chosen element type, keeping BuildMembers
        /// independent of signedness.
        /// </summary>
        private delegate T Transformation<out T>(BigInteger value);
        
        private IEnumType<T> BuildEnum<T>(IEnumerable<IEnumMember<T>> members, INumericType<T> type)
            where T : IComparable<T>
        {
            // Names match case-insensitively; with no initial value set nothing matches, so null
            // is passed on.
            var initial = members.FirstOrDefault(m => m.Name.Equals(_initialValue, StringComparison.OrdinalIgnoreCase));
            
            return new EnumType<T>(_name, type, members, initial!)
            {
                IsExplicitlyTyped = _baseType is not null
            };
        }
        
        /// <summary>
        /// The result is produced lazily, so each enumeration of it recomputes the members from the
        /// current list.
        /// </summary>
        private IEnumerable<IEnumMember<T>> BuildMembers<T>(Transformation<T> trans)
            where T : IComparable<T>
        {
            // Unvalued members continue from the previous value plus one, starting at 0: A, B=5, C
            // yields 0, 5, 6.
            BigInteger value = 0;
            foreach (var member in _members)
            {
                if (member.HasValue)
                    value = member.Value;

                yield return new EnumMember<T>(member.Name, trans(value));
                value++;
            }
        }

        private void Validate()
        {
            _name.ValidatePlcOpenCompliantName();

            // Throws unless an explicitly given base type is one of the listed integer types; a
            // null base type skips this check and defaults later.
            if (_baseType is not null && !_baseType.EqualsAnyOf(
                PLCopenTypeSystem.Int, PLCopenTypeSystem.Dint, PLCopenTypeSystem.Uint, 
                PLCopenTypeSystem.Udint, PLCopenTypeSystem.Word, PLCopenTypeSystem.Dword,
                PLCopenTypeSystem.Sint, PLCopenTypeSystem.Byte, PLCopenTypeSystem.Usint,
                PLCopenTypeSystem.Lint, PLCopenTypeSystem.Ulint, PLCopenTypeSystem.Lword))
                throw new ArgumentException("Base type needs to be an integer type.");
            
            // The initial value must name an existing member, compared without regard to case.
            if (_initialValue is not null && !_members.Any(m => m.Name.Equals(_initialValue, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("Initial value must be a member name.");
            
            ValidateMembers();
        }

        private void ValidateMembers()
        {
            if (!_members.Any())
                throw new ArgumentException("Enum types must define members.");
            
            // Lower-cased names are compared, so "Red" and "RED" count as duplicates.
            if (_members.Select(m => m.Name.ToLower()).Distinct().Count() != _members.Count)
                throw new ArgumentException("Member names must be unique.");

            _members.ForEach(m => m.Name.ValidatePlcOpenCompliantName());
            
            var baseType = _baseType ?? PLCopenTypeSystem.Int;
            BigInteger minValue;
            BigInteger maxValue;
            if (baseType.IsSignedInteger())
            {
                var signedType = (INumericType<long>)baseType;
                minValue = signedType.LowerBound;
                maxValue = signedType.UpperBound;
            }
            else
            {
                var unsignedType = (INumericType<ulong>)baseType;
                minValue = unsignedType.LowerBound;
                maxValue = unsignedType.UpperBound;
            }
            
            // The count is compared with the width of the range; bounds 0 and 255 allow at most
            // 255 members.
            if (_members.Count > (maxValue - minValue))
                throw new ArgumentException($"Too many members for type '{baseType}'");

            // Only explicitly given values are range-checked here.
            if (_members.Any(m => m.HasValue && (m.Value < minValue || m.Value > maxValue)))
                throw new ArgumentException($"At least one member value is out of bounds of type '{baseType}'.");
        }
    }
}
