/*
 * Typed identifier wrapping a Guid, kept as a type distinct from the other Guid-based ids. The
 * hash code is computed once in the constructor and reused by GetHashCode and Equals, and ToString
 * yields the braced upper-case Guid text.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Project.Storage
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct HardwareZoneId : IEquatable<HardwareZoneId>, IGuidBasedId
    {
        /// <summary>
        /// Checked first in Equals as a cheap filter: different hashes mean different Guids, while
        /// equal hashes still fall through to the full Guid comparison.
        /// </summary>
        private readonly int _cachedHashCode;
        public Guid Guid { get; }

        public HardwareZoneId(Guid guid)
        {
            Guid = guid;
            _cachedHashCode = Guid.GetHashCode();
        }

        public override string ToString()
        {
            // For example, the Guid 3f2504e0-4f89-11d3-9a0c-0305e82c3301 prints as
            // {3F2504E0-4F89-11D3-9A0C-0305E82C3301}.
            return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        public override int GetHashCode()
        {
            return _cachedHashCode;
        }

        public override bool Equals(object? other)
        {
            return other is HardwareZoneId equalsOther && Equals(equalsOther);
        }

        public bool Equals(HardwareZoneId other)
        {
            return _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
        }

        public static bool operator ==(HardwareZoneId a, HardwareZoneId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(HardwareZoneId a, HardwareZoneId b)
        {
            return !a.Equals(b);
        }

        #region internal

        internal string DebuggerDisplay => ToString();

        #endregion internal
    }
}
