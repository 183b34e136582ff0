/*
 * Typed identifier wrapping a Guid. The hash code is cached once in the constructor and reused by
 * GetHashCode and Equals, and ToString yields the braced upper-case Guid text.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Project.Storage
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct CmzId : IEquatable<CmzId>, IGuidBasedId
    {
        /// <summary>
        /// Equals compares this value before the Guid, so ids with different hashes are rejected
        /// without the full comparison.
        /// </summary>
        private readonly int _cachedHashCode;
        public Guid Guid { get; }

        public CmzId(Guid guid)
        {
            Guid = guid;
            _cachedHashCode = Guid.GetHashCode();
        }

        public override string ToString()
        {
            return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        public override int GetHashCode()
        {
            return _cachedHashCode;
        }

        public override bool Equals(object? other)
        {
            // A boxed id of any other type, or null, yields false even if it wraps the same Guid.
            return other is CmzId equalsOther && Equals(equalsOther);
        }

        public bool Equals(CmzId other)
        {
            return _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
        }

        public static bool operator ==(CmzId a, CmzId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(CmzId a, CmzId b)
        {
            return !a.Equals(b);
        }

        #region internal

        internal string DebuggerDisplay => ToString();

        #endregion internal
    }
}
