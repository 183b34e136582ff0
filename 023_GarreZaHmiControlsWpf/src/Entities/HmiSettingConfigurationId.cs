/*
 * Wraps a Guid as a readonly setting-configuration identifier whose hash is computed once, so
 * equality, hashing and the braced uppercase text form all derive from that single Guid.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Hmi.Controls.Wpf.Entities
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public readonly struct HmiSettingConfigurationId : IEquatable<HmiSettingConfigurationId>, IGuidBasedId
    {
        readonly int _cachedHashCode;

        public Guid Guid { get; }

        public HmiSettingConfigurationId(Guid guid)
        {
            Guid = guid;
            _cachedHashCode = Guid.GetHashCode();
        }
        /// <summary>
        /// Format "B" gives the Guid in braces with hyphens and lowercase hex, and uppercasing
        /// makes one canonical text, which the debugger also shows.
        /// </summary>
        public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

        public override int GetHashCode() => _cachedHashCode;

        /// <summary>
        /// Null or any other type, even a GroupInfoId holding the same Guid, compares unequal.
        /// </summary>
        public override bool Equals(object? other) => other is HmiSettingConfigurationId && Equals((HmiSettingConfigurationId)other);

        public bool Equals(HmiSettingConfigurationId other)
        {
            if (_cachedHashCode != other._cachedHashCode)
                return false;

            return Guid.Equals(other.Guid);
        }

        public static bool operator ==(HmiSettingConfigurationId a, HmiSettingConfigurationId b) => a.Equals(b);

        public static bool operator !=(HmiSettingConfigurationId a, HmiSettingConfigurationId b) => !a.Equals(b);


        internal string DebuggerDisplay => ToString();
    }
}
