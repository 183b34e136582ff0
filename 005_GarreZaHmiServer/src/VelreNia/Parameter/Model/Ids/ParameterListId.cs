using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Parameter.Model.Ids;

/// <summary>
///     Identifier of <see cref="ParameterList" />
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ParameterListId : IEquatable<ParameterListId>, IGuidBasedId
{
    /// <summary>
    /// Computed once in the constructor from the wrapped Guid, so GetHashCode and the early-out in
    /// Equals never rehash it; default(ParameterListId) carries the hash of an all-zero Guid field
    /// computed as zero, not Guid.Empty's hash.
    /// </summary>
    private readonly int _cachedHashCode;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ParameterListId" /> struct.
    /// </summary>
    /// <param name="guid">The to be associated global unique identifier.</param>
    public ParameterListId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    ///     Gets the wrapped <see cref="Guid" />.
    /// </summary>
    /// <value>The global unique identifier.</value>
    public Guid Guid { get; }

    internal string DebuggerDisplay => ToString();

    /// <inheritdoc />
    public override string ToString()
    {
        // Format "B" wraps the Guid in braces and ToUpperInvariant makes the hex digits uppercase,
        // so the same id always prints identically regardless of culture.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (obj is ParameterListId id) return Equals(id);
        return false;
    }

    /// <inheritdoc />
    public bool Equals(ParameterListId other)
    {
        // Differing cached hashes prove inequality cheaply; equal hashes still need the full Guid
        // comparison because distinct Guids can collide.
        if (_cachedHashCode != other._cachedHashCode) return false;
        return Guid.Equals(other.Guid);
    }

    /// <summary>
    ///     Compare two instances for equality.
    /// </summary>
    /// <param name="a">Instance A</param>
    /// <param name="b">Instance B</param>
    /// <returns>True of both are equal.</returns>
    public static bool operator ==(ParameterListId a, ParameterListId b)
    {
        return a.Equals(b);
    }

    /// <summary>
    ///     Compare two instances for equality.
    /// </summary>
    /// <param name="a">Instance A</param>
    /// <param name="b">Instance B</param>
    /// <returns>True if the given instances are not equal, false otherwise.</returns>
    public static bool operator !=(ParameterListId a, ParameterListId b)
    {
        return !a.Equals(b);
    }
}
