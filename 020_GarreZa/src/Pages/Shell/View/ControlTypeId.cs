/*
 * Strongly typed control-type identifier wrapping a Guid, so it cannot be mixed up with other
 * Guid-based ids. The hash code is computed once in the constructor and reused both by GetHashCode
 * and as a quick mismatch test in Equals before the Guids are compared.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Pages.Shell.View
{
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public struct ControlTypeId : IEquatable<ControlTypeId>, IGuidBasedId
    {
        /// <summary>
        /// Set only in the constructor; it must stay in step with Guid, since Equals rejects on a
        /// differing value.
        /// </summary>
        private readonly int _cachedHashCode;

        public Guid Guid { get; }

        public ControlTypeId(Guid guid)
        {
            Guid = guid;
            _cachedHashCode = Guid.GetHashCode();
        }

        public override string ToString()
        {
            // Format "B" gives the 32 hex digits with hyphens inside braces, upper-cased.
            return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        public override int GetHashCode()
        {
            return this._cachedHashCode;
        }

        public override bool Equals(object other)
        {
            // Returns false for null or for any object that is not a ControlTypeId.
            return other is ControlTypeId && Equals((ControlTypeId)other);
        }

        public bool Equals(ControlTypeId other)
        {
            if (this._cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return this.Guid.Equals(other.Guid);
        }

        public static bool operator ==(ControlTypeId a, ControlTypeId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ControlTypeId a, ControlTypeId b)
        {
            return !(a == b);
        }


        internal string DebuggerDisplay => ToString();
    }
}
