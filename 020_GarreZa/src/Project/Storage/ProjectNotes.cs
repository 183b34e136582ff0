/*
 * A property-based storage entity for project notes that holds name, description, version, type
 * and content text and reports its typed Id as the storage id. ProjectNotesId is the Guid-backed
 * id it uses.
 */
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Calsavex.Shared.Storage;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;

internal class ProjectNotes : PropertyBasedEntity
{
    public ProjectNotesId Id { get; set; }

    public string LastUpdateDateAsString { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// New notes start at version "1.0.0" unless a caller or initializer sets another.
    /// </summary>
    public string Version { get; set; } = "1.0.0";

    public int NotesType { get; set; }

    public string Content { get; set; }

    /// <summary>
    /// The struct Id is boxed into IGuidBasedId on each read.
    /// </summary>
    public override IGuidBasedId InternalStorageId => Id;
}

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct ProjectNotesId(Guid guid) : IEquatable<ProjectNotesId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    public override bool Equals(object other) =>
        other is ProjectNotesId && Equals((ProjectNotesId)other);

    public bool Equals(ProjectNotesId other)
    {
        // A hash mismatch means the Guids differ, so only equal hashes fall through to the full
        // Guid comparison.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ProjectNotesId a, ProjectNotesId b) =>
        a.Equals(b);

    public static bool operator !=(ProjectNotesId a, ProjectNotesId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
