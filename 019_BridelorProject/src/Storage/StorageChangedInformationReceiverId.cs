/*
 * Identifies a storage-change receiver by a single Guid, as an immutable value type whose
 * equality, hash code and text form all come from that Guid. The hash is computed once in the
 * constructor and checked first in Equals, then the Guids are compared.
 */
using System;
using System.Globalization;
using System.Diagnostics;
using Calsavex.Shared.Id;

#nullable enable
namespace Bridelor.Project.Storage
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public readonly struct StorageChangedInformationReceiverId : IEquatable<StorageChangedInformationReceiverId>, IGuidBasedId
    {
        private readonly int _cachedHashCode;

        public Guid Guid {get;}

        public StorageChangedInformationReceiverId(Guid guid)
        {
            Guid = guid;
            // Stored once so that GetHashCode and Equals reuse it instead of rehashing the Guid on
            // every call.
            _cachedHashCode = Guid.GetHashCode();
        }

        /// <summary>
        /// Format "B" gives the braced, hyphenated form, and uppercasing gives one stable spelling,
        /// e.g. {3F2504E0-4F89-11D3-9A0C-0305E82C3301}.
        /// </summary>
        public override string ToString() => 
            Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

        public override int GetHashCode() => 
            _cachedHashCode;

        public override bool Equals(object? other) => 
            other is StorageChangedInformationReceiverId id && Equals(id);

        public bool Equals(StorageChangedInformationReceiverId other)
        {
            // Different hashes prove the Guids differ. Equal hashes can still collide, so the full
            // Guid comparison below decides.
            if(_cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return Guid.Equals(other.Guid);
        }

        public static bool operator ==(StorageChangedInformationReceiverId a, StorageChangedInformationReceiverId b) =>
            a.Equals(b);

        public static bool operator !=(StorageChangedInformationReceiverId a, StorageChangedInformationReceiverId b) =>
            !a.Equals(b);

        internal string DebuggerDisplay => 
            ToString();
    }
}
