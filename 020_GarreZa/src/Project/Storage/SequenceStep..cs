/*
 * A property-based entity for one sequence step, with name, description, version and lists of
 * incoming and outgoing connections. It also defines Guid-backed ids for steps and for step
 * connections, which cache their hash and compare by Guid.
 */
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Calsavex.Shared.Storage;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;
public class SequenceStep : PropertyBasedEntity
{
    public SequenceStepId Id { get; set; }

    public string LastUpdateDateAsString { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Defaults to "1.0.0" for a new step.
    /// </summary>
    public string Version { get; set; } = "1.0.0";

    /// <summary>
    /// In and Out start null, so callers must assign lists before adding connections.
    /// </summary>
    public List<SequenceStepConnection> In { get; set; }
    public List<SequenceStepConnection> Out { get; set; }
}

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct SequenceStepId(Guid guid) : IEquatable<SequenceStepId>, IGuidBasedId
{
    /// <summary>
    /// The hash is computed once from the Guid, and GetHashCode returns it without recomputing.
    /// </summary>
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    /// <summary>
    /// A boxed SequenceStepId is unboxed and compared; anything else, null included, gives false.
    /// </summary>
    public override bool Equals(object other) =>
        other is SequenceStepId && Equals((SequenceStepId)other);

    public bool Equals(SequenceStepId other)
    {
        // Unequal hashes mean unequal Guids, so the Guid comparison runs only when the hashes
        // match.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(SequenceStepId a, SequenceStepId b) =>
        a.Equals(b);

    public static bool operator !=(SequenceStepId a, SequenceStepId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct SequenceStepConnectionId(Guid guid) : IEquatable<SequenceStepConnectionId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    /// <summary>
    /// Prints as the upper-case "B" form: hex groups with hyphens inside braces.
    /// </summary>
    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    public override bool Equals(object other) =>
        other is SequenceStepConnectionId && Equals((SequenceStepConnectionId)other);

    public bool Equals(SequenceStepConnectionId other)
    {
        // The same fast reject as for step ids runs before the full Guid comparison.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(SequenceStepConnectionId a, SequenceStepConnectionId b) =>
        a.Equals(b);

    public static bool operator !=(SequenceStepConnectionId a, SequenceStepConnectionId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
