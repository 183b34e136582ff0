/*
 * Wraps a Guid as a value-type identity for a plugin dll file, hashing the Guid once at
 * construction so GetHashCode and Equals reuse it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Model.Plugin
{
    /// <summary>
    /// Identity of the plugin dll. This is the identity of the plugin dll file within the HMI.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct HmiPluginDllId : IEquatable<HmiPluginDllId>, IGuidBasedId
    {
        private readonly int _cachedHashCode;

        public Guid Guid { get; }

        public HmiPluginDllId(Guid guid)
        {
            Guid = guid;
            _cachedHashCode = Guid.GetHashCode();
        }

        /// <summary>
        /// Format "B" puts the hyphenated hex digits in braces, and the uppercasing makes the
        /// letters a to f capital whatever the culture.
        /// </summary>
        public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

        public override int GetHashCode() => _cachedHashCode;

        public override bool Equals(object other) => other is HmiPluginDllId id && Equals(id);

        public bool Equals(HmiPluginDllId other)
        {
            // Equal Guids always give equal hashes, so a mismatch proves inequality cheaply; a
            // match still needs the full Guid check, since distinct Guids can share a hash.
            if (_cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return Guid.Equals(other.Guid);
        }

        public static bool operator ==(HmiPluginDllId a, HmiPluginDllId b) => a.Equals(b);

        public static bool operator !=(HmiPluginDllId a, HmiPluginDllId b) => !a.Equals(b);

        internal string DebuggerDisplay => ToString();
    }
}
