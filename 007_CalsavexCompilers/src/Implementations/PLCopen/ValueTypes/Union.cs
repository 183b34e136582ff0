/*
 * An immutable union value that keeps one byte array and decodes it per member on each read, so
 * every member is a different typed view of the same storage.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using System;
using System.Linq;

#pragma warning disable CS0659, S1206

namespace Calsavex.Compilers.Implementations.PLCopen.ValueTypes
{
    internal readonly struct Union : IUnion
    {
        /// <summary>
        /// The array is kept by reference, so the caller's later changes to it show through this
        /// value.
        /// </summary>
        public Union(IUnionType type, byte[] value)
        {
            Type = type;
            Value = value;
        }

        public IUnionType Type { get; }

        public byte[] Value { get; }

        public bool HasMember(string memberName) => Type.HasMember(memberName);

        /// <summary>
        /// The member's type decides how Bytes.ReadType decodes the shared array; an unknown name
        /// fails in GetMemberType rather than here.
        /// </summary>
        public IExpression MemberValue(string memberName, AluArchitectureType architectureType, AlignmentStrategy strategy)
        {
            var type = Type.GetMemberType(memberName);
            return new Expression(true, type, Bytes.ReadType(Value, type, architectureType, strategy, 0, 0));
        }

        public bool Equals(IUnion? other)
        {
            // Bytes are compared element by element, not by array reference.
            if (other is Union u)
                return Type.Equals(u.Type) && Value.SequenceEqual(u.Value);
            return false;
        }

        public override bool Equals(object? obj)
            => obj is IUnion other && Equals(other);

        /// <summary>
        /// Hashes the type together with the byte contents, matching the content-based Equals.
        /// </summary>
        public override int GetHashCode()
            => HashCode.Combine(Type, Value.CombinedHashCode());
    }
}
