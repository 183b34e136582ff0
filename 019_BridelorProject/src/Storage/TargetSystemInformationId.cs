/*
 * Immutable value-type identifier for target system information, wrapping one Guid. Equality,
 * hashing, operators and the debugger text all derive from that Guid. The hash is cached at
 * construction and used as an early mismatch test.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

#nullable enable
namespace Bridelor.Project.Storage
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public readonly struct TargetSystemInformationId : IEquatable<TargetSystemInformationId>, IGuidBasedId
    {
        private readonly int _cachedHashCode;

        public Guid Guid { get; }

        public TargetSystemInformationId(Guid guid)
        {
            Guid = guid;
            // Cached here because the struct is readonly and the Guid cannot change afterwards.
            _cachedHashCode = Guid.GetHashCode();
        }

        /// <summary>
        /// Braced uppercase form, so the same Guid always prints identically under any culture.
        /// </summary>
        public override string ToString() =>
            Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

        public override int GetHashCode() =>
            _cachedHashCode;

        public override bool Equals(object? other) =>
            other is TargetSystemInformationId id && Equals(id);

        public bool Equals(TargetSystemInformationId other)
        {
            // A hash mismatch means inequality, so the Guid comparison is skipped in that case.
            if (_cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return Guid.Equals(other.Guid);
        }

        public static bool operator ==(TargetSystemInformationId a, TargetSystemInformationId b) =>
            a.Equals(b);

        public static bool operator !=(TargetSystemInformationId a, TargetSystemInformationId b) =>
            !a.Equals(b);

        internal string DebuggerDisplay =>
            ToString();
    }
}
