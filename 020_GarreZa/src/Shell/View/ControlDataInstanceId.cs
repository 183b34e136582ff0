/*
 * Typed identifier for a control's data instance, wrapping one Guid and used as the optional
 * instance id of ControlInformation. The Guid's hash is cached when the struct is built;
 * GetHashCode returns it and Equals checks it first, falling back to a Guid comparison only when
 * the hashes match. The == and != operators delegate to Equals.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Shell.View
{
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public struct ControlDataInstanceId : IEquatable<ControlDataInstanceId>, IGuidBasedId
    {
        private readonly int _cachedHashCode;

        public Guid Guid { get; }

        public ControlDataInstanceId(Guid guid)
        {
            Guid = guid;
            // Computed once so repeated dictionary lookups and equality checks skip rehashing the
            // Guid.
            _cachedHashCode = Guid.GetHashCode();
        }

        public override string ToString()
        {
            return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        public override int GetHashCode()
        {
            return this._cachedHashCode;
        }

        public override bool Equals(object other)
        {
            // Null or an object of another type yields false instead of throwing.
            return other is ControlDataInstanceId && Equals((ControlDataInstanceId)other);
        }

        public bool Equals(ControlDataInstanceId other)
        {
            if (this._cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return this.Guid.Equals(other.Guid);
        }

        public static bool operator ==(ControlDataInstanceId a, ControlDataInstanceId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ControlDataInstanceId a, ControlDataInstanceId b)
        {
            // Defined as the negation of == so the two operators always agree.
            return !(a == b);
        }


        internal string DebuggerDisplay => ToString();
    }
}
