/*
 * Wraps a Guid as a value-type identity for one plugin instance, with the hash computed once in
 * the constructor and equality, operators and text built on that Guid.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Model.Plugin
{
    /// <summary>
    /// Identity of a plugin instance within the HMI.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct HmiPluginId : IEquatable<HmiPluginId>, IGuidBasedId
    {
        private readonly int _cachedHashCode;

        public Guid Guid { get; }

        public HmiPluginId(Guid guid)
        {
            Guid = guid;
            // Caching the hash is valid because Guid is immutable after this assignment, so the
            // hash can never drift from the value.
            _cachedHashCode = Guid.GetHashCode();
        }

        public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

        public override int GetHashCode() => _cachedHashCode;

        public override bool Equals(object other) => other is HmiPluginId id && Equals(id);

        public bool Equals(HmiPluginId other)
        {
            // A differing cached hash rules out equality at once; only matching hashes fall
            // through to the full Guid comparison.
            if (_cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return Guid.Equals(other.Guid);
        }

        public static bool operator ==(HmiPluginId a, HmiPluginId b) => a.Equals(b);

        public static bool operator !=(HmiPluginId a, HmiPluginId b) => !a.Equals(b);

        internal string DebuggerDisplay => ToString();
    }

}
