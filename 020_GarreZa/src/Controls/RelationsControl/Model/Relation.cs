/*
 * Describes a link between two optional relation entries, with a direction and a Guid-based id.
 * Each new Relation gets a fresh random id and starts as RightToLeft. Icon looks up a canvas in
 * the application resources on every read, so Application.Current must hold those resource keys.
 */
using Calsavex.Shared.Id;
using GarreZa.Driver.DriverEditor.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.RelationsControl.Model;

public class Relation
{
    public Relation()
    {
        Id = new RelationId(Guid.NewGuid());
        Direction = RelationDirection.RightToLeft;
    }

    public RelationId Id { get; set; }
    public RelationEntry? Left { get; set; }
    public RelationEntry? Right { get; set; }
    public RelationDirection Direction { get; set; }
    /// <summary>
    /// Any direction other than RightToLeft, including a value outside the enum, maps to the
    /// left-to-right icon.
    /// </summary>
    public Canvas Icon => Direction switch
    {
        RelationDirection.RightToLeft => RelationIcons.RightToLeft,
        _ => RelationIcons.LeftToRight,
    };
}

[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct RelationId : IEquatable<RelationId>, IGuidBasedId
{
    private readonly int _cachedHashCode;
    public Guid Guid { get; }

    public RelationId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? other) => other is RelationId otherId && Equals(otherId);

    public bool Equals(RelationId other)
    {
        // The cached hashes are checked first, and equal hashes fall through to the Guid compare.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(RelationId a, RelationId b) => a.Equals(b);
    public static bool operator !=(RelationId a, RelationId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}

internal static class RelationIcons
{
    /// <summary>
    /// FindResource throws if the key is missing, and the cast requires the resource to be a
    /// Canvas.
    /// </summary>
    public static Canvas LeftToRight => (Canvas)Application.Current.FindResource("IconAngleDoubleRight");
    public static Canvas RightToLeft => (Canvas)Application.Current.FindResource("IconAngleDoubleLeft");
}
