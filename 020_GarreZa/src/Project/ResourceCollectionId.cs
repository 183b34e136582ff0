/*
 * A value-type id that wraps a Guid, with equality, hashing and a braced upper-case text form used
 * both by ToString and by the debugger. The Guid's hash is computed once in the constructor and
 * compared first in Equals, so mismatched hashes end the comparison without a Guid compare.
 */
using Calsavex.Shared.Id;

using System;
using System.Diagnostics;
using System.Globalization;


namespace GarreZa.Project
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public readonly struct ResourceCollectionId : IEquatable<ResourceCollectionId>, IGuidBasedId
    {
        private readonly int _cachedHashCode;


        public Guid Guid { get; }


        public ResourceCollectionId(Guid guid)
        {
            this.Guid = guid;
            this._cachedHashCode = guid.GetHashCode();
        }


        public override string ToString()
        {
            // Format "B" gives braces and hyphens, as {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}, and
            // the hex letters are then made upper case.
            return this.Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
        }


        public override int GetHashCode()
        {
            return this._cachedHashCode;
        }


        public override bool Equals(object other)
        {
            return other is ResourceCollectionId id && Equals(id);
        }


        public bool Equals(ResourceCollectionId other)
        {
            // Equal Guids always have equal hashes, so a mismatch proves inequality. A matching
            // hash still needs the full Guid compare.
            if (this._cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return this.Guid.Equals(other.Guid);
        }


        public static bool operator ==(ResourceCollectionId a, ResourceCollectionId b) => a.Equals(b);


        public static bool operator !=(ResourceCollectionId a, ResourceCollectionId b) => !a.Equals(b);


        internal string DebuggerDisplay
        {
            get
            {
                return this.ToString();
            }
        }
    }
}
