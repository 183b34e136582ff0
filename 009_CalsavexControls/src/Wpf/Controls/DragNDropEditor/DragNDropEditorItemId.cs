using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace Calsavex.Controls.Wpf.Controls.DragNDropEditor;

/// <summary>
/// The "nq" specifier makes the debugger show this text without surrounding quotes.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct DragNDropEditorItemId :
    IEquatable<DragNDropEditorItemId>,
    IGuidBasedId
{
    /// <inheritdoc />
    public Guid Guid { get; }

    /// <inheritdoc />
    public DragNDropEditorItemId(Guid guid)
    {    
        Guid = guid;
        // Computed once here because the struct is readonly and Guid never changes, so GetHashCode
        // can return the stored value.
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <inheritdoc />
    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    /// <inheritdoc />
    public override int GetHashCode() => _cachedHashCode;

    /// <inheritdoc />
    public override bool Equals(object? obj) => 
        obj is DragNDropEditorItemId id && 
            Equals(id);

    /// <inheritdoc />
    public bool Equals(DragNDropEditorItemId other)
    {
        // Equal GUIDs always yield equal hash codes, so a mismatch already proves the ids differ.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }
        // Equal hash codes can still come from different GUIDs, so the full comparison decides.
        return Guid.Equals(other.Guid);
    }

    /// <summary>
    /// Determines whether this instance and a specified <c>DragNDropEditorItemId</c> object are equal.
    /// </summary>
    /// <param name="a">The current instance.</param>
    /// <param name="b">A <c>DragNDropEditorItemId</c> object to compare to this current instance.</param>
    /// <returns>true if <paramref name="b" /> and the current instance are equal; otherwise, false.</returns>
    public static bool operator ==(DragNDropEditorItemId a, DragNDropEditorItemId b) => a.Equals(b);

    /// <summary>
    /// Determines whether this instance and a specified <c>DragNDropEditorItemId</c> object are not equal.
    /// </summary>
    /// <param name="a">The current instance.</param>
    /// <param name="b">A <c>DragNDropEditorItemId</c> object to compare to this current instance.</param>
    /// <returns>true if <paramref name="b" /> and the current instance are not equal; otherwise, false.</returns>
    public static bool operator !=(DragNDropEditorItemId a, DragNDropEditorItemId b) => !a.Equals(b);
        
    #region Internals

    /// <summary>
    /// Uses ToString, so the debugger shows the same upper-case braced form.
    /// </summary>
    internal string DebuggerDisplay => ToString();
    private readonly int _cachedHashCode;

    #endregion
}
