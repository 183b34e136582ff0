#region Using Directives

using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

#endregion Using Directives

namespace GarreZa.Pages.EditorDocument
{
    /// <summary>
    /// Represents the id of an editor element.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct EditorElementId : IEquatable<EditorElementId>, IGuidBasedId
    {
        private readonly int _cachedHashCode;

        /// <summary>
        /// Gets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public Guid Guid { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorElementId"/> struct.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        public EditorElementId(Guid guid)
        {
            Guid = guid;
            // The hash is computed once because the GUID never changes after construction.
            _cachedHashCode = Guid.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance with a invariant culture format.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents this instance.</returns>
        public override string ToString()
        {
            // The "B" format gives the braced form, upper-cased so the text is the same in every
            // culture.
            return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return _cachedHashCode;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object? other)
        {
            // A boxed id of another type, or null, is never equal.
            return other is EditorElementId &&
                   Equals((EditorElementId)other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="EditorElementId"/>, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="EditorElementId"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="EditorElementId"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(EditorElementId other)
        {
            // Different hashes mean different GUIDs, so this cheap test rejects most non-matches
            // before the full compare; equal hashes still need the GUID check.
            if (_cachedHashCode != other._cachedHashCode)
            {
                return false;
            }

            return Guid.Equals(other.Guid);
        }

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(EditorElementId a, EditorElementId b)
        {
            return a.Equals(b);
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(EditorElementId a, EditorElementId b)
        {
            return !a.Equals(b);
        }

        internal string DebuggerDisplay => ToString();
    }
}
