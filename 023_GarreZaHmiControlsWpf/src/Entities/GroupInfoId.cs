/*
 * Wraps a Guid as a strongly typed group identifier with value equality, computing the hash once
 * at construction so that hashing and the early mismatch check in equality both reuse it.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Hmi.Controls.Wpf.Entities
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public readonly struct GroupInfoId : IEquatable<GroupInfoId>, IGuidBasedId
    {
        readonly int _cachedHashCode;

        public Guid Guid { get; }

        public GroupInfoId(Guid guid)
        {
            Guid = guid;
            // Caching is sound because the struct is readonly, so Guid cannot change after this
            // point.
            _cachedHashCode = Guid.GetHashCode();
        }
        public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

        public override int GetHashCode() => _cachedHashCode;

        public override bool Equals(object? other) => other is GroupInfoId && Equals((GroupInfoId)other);

        public bool Equals(GroupInfoId other)
        {
            // Different hashes prove different Guids, so the full comparison is skipped; equal
            // hashes still need it.
            if (_cachedHashCode != other._cachedHashCode)
                return false;

            return Guid.Equals(other.Guid);
        }

        public static bool operator ==(GroupInfoId a, GroupInfoId b) => a.Equals(b);

        public static bool operator !=(GroupInfoId a, GroupInfoId b) => !a.Equals(b);


        internal string DebuggerDisplay => ToString();
    }
}
