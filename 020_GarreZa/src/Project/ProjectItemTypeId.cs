/*
 * Typed identifier for project item types that wraps a Guid. The hash code is computed once in the
 * constructor and reused by GetHashCode and Equals, and ToString gives the braced upper-case Guid
 * form.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Project
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct ProjectItemTypeId : IEquatable<ProjectItemTypeId>, IGuidBasedId
    {
        /// <summary>
        /// Compared first in Equals as a cheap filter; equal hashes still fall through to the full
        /// Guid comparison.
        /// </summary>
        private readonly int _cachedHashCode;
        public Guid Guid { get; }

        public ProjectItemTypeId(Guid guid)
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
            return other is ProjectItemTypeId equalsOther && Equals(equalsOther);
        }

        public bool Equals(ProjectItemTypeId other)
        {
            return _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
        }

        public static bool operator ==(ProjectItemTypeId a, ProjectItemTypeId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ProjectItemTypeId a, ProjectItemTypeId b)
        {
            return !a.Equals(b);
        }

        #region internal

        internal string DebuggerDisplay => ToString();

        #endregion internal
    }
}
