using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;

/// <summary>
/// Represents the id of a <see cref="PlantInfoDto"/>.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct PlantId : IEquatable<PlantId>, IGuidBasedId
{

    /// <summary>
    /// Computed once in the constructor so hashing and the inequality check in Equals cost nothing;
    /// default(PlantId) holds the empty Guid with hash zero.
    /// </summary>
    private readonly int _cachedHashCode;

    /// <summary>
    /// Initializes a new instance of type <see cref="PlantId"/>.
    /// </summary>
    /// <param name="guid">The global unique identifier of the plant.</param>
    public PlantId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }


    /// <summary>
    /// Gets the already generated id.
    /// </summary>
    public Guid Guid { get; }

    /// <summary>
    /// Gets the id as a string.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Braced "B" format upper-cased with the invariant culture, so the same Guid always prints
        // identically regardless of locale.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    #region Generated Code

    /// <summary>
    /// Gets an int hashcode representing the current <see cref="PlantId " /> instance.
    /// </summary>
    /// <returns>An integer representing the current <see cref="PlantId" />.</returns>
    public override int GetHashCode() => _cachedHashCode;

    /// <summary>
    /// Checks if an object is equal to the current <see cref="PlantId" />.
    /// </summary>
    /// <param name="obj">An object to check for equality against.</param>
    /// <returns>The result of the equality</returns>
    public override bool Equals(object? obj) => obj is PlantId other && Equals(other);

    /// <summary>
    /// Checks if a <see cref="PlantId" /> instance is equal to the current <see cref="PlantId" />.
    /// </summary>
    /// <param name="other">An object to check for equality against.</param>
    /// <returns>The result of the equality</returns>
    public bool Equals(PlantId other)
    {
        // Different hash codes mean different Guids, so this rejects most mismatches early; equal
        // hashes still need the full Guid comparison below.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    #region Equality and Comparison Operators

    /// <summary>
    /// Value equality by Guid; both operators route through Equals so they cannot disagree.
    /// </summary>
    public static bool operator ==(PlantId a, PlantId b) => a.Equals(b);

    public static bool operator !=(PlantId a, PlantId b) => !a.Equals(b);

    #endregion

    #endregion

    /// <summary>
    /// Used by the DebuggerDisplay attribute so the debugger shows the same braced upper-case form
    /// as ToString.
    /// </summary>
    internal string DebuggerDisplay => ToString();
}
