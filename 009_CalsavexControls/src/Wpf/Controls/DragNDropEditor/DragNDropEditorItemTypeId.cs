using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace Calsavex.Controls.Wpf.Controls.DragNDropEditor;

/// <summary>
/// The "nq" specifier drops the quotes the debugger would otherwise put around this string.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct DragNDropEditorItemTypeId :
    IEquatable<DragNDropEditorItemTypeId>,
    IGuidBasedId
{
    /// <inheritdoc />
    public Guid Guid { get; }

    /// <inheritdoc />
    public DragNDropEditorItemTypeId(Guid guid)
    {    
        Guid = guid;
        // Stored once because the struct is readonly and Guid never changes; GetHashCode only
        // reads this field.
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <inheritdoc />
    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    /// <inheritdoc />
    public override int GetHashCode() => _cachedHashCode;

    /// <inheritdoc />
    public override bool Equals(object? obj) => 
        obj is DragNDropEditorItemTypeId id && 
            Equals(id);

    /// <inheritdoc />
    public bool Equals(DragNDropEditorItemTypeId other)
    {
        // The hash comparison is a cheap early exit, since equal GUIDs always produce equal hash
        // codes.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }
        // Hash codes can collide, so only the GUID comparison confirms equality.
        return Guid.Equals(other.Guid);
    }

    /// <summary>
    /// Determines whether this instance and a specified <c>DragNDropEditorItemTypeId</c> object are equal.
    /// </summary>
    /// <param name="a">The current instance.</param>
    /// <param name="b">A <c>DragNDropEditorItemTypeId</c> object to compare to this current instance.</param>
    /// <returns>true if <paramref name="b" /> and the current instance are equal; otherwise, false.</returns>
    public static bool operator ==(DragNDropEditorItemTypeId a, DragNDropEditorItemTypeId b) => a.Equals(b);

    /// <summary>
    /// Determines whether this instance and a specified <c>DragNDropEditorItemTypeId</c> object are not equal.
    /// </summary>
    /// <param name="a">The current instance.</param>
    /// <param name="b">A <c>DragNDropEditorItemTypeId</c> object to compare to this current instance.</param>
    /// <returns>true if <paramref name="b" /> and the current instance are not equal; otherwise, false.</returns>
    public static bool operator !=(DragNDropEditorItemTypeId a, DragNDropEditorItemTypeId b) => !a.Equals(b);

    #region Internals

    /// <summary>
    /// Routed through ToString, so debugger output matches printed ids.
    /// </summary>
    internal string DebuggerDisplay => ToString();
    private readonly int _cachedHashCode;

    #endregion
}
