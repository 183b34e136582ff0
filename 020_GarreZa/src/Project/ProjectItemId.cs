/*
 * Typed identifier for project items that wraps a Guid. The hash code is cached at construction
 * and reused by GetHashCode and Equals, and ToString gives the braced upper-case Guid form.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Project
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct ProjectItemId : IEquatable<ProjectItemId>, IGuidBasedId
    {
        /// <summary>
        /// Equals compares this value first and only checks the full Guid when it matches, so
        /// unequal ids usually fail fast.
        /// </summary>
        private readonly int _cachedHashCode;
        public Guid Guid { get; }

        public ProjectItemId(Guid guid)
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
            return other is ProjectItemId equalsOther && Equals(equalsOther);
        }

        public bool Equals(ProjectItemId other)
        {
            return _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
        }

        public static bool operator ==(ProjectItemId a, ProjectItemId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ProjectItemId a, ProjectItemId b)
        {
            return !a.Equals(b);
        }

        #region internal

        internal string DebuggerDisplay => ToString();

        #endregion internal
    }
}
