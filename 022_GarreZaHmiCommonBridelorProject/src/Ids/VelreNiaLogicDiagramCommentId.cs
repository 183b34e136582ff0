/*
 * Wraps a Guid in its own struct type. Construction caches the Guid's hash, which GetHashCode
 * returns and Equals checks before it compares the Guids. ToString supplies the text the debugger
 * shows.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaLogicDiagramCommentId : IEquatable<VelreNiaLogicDiagramCommentId>,
  IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaLogicDiagramCommentId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  /// <summary>
  /// Format "B" gives 32 hex digits grouped 8-4-4-4-12 inside braces, and ToUpperInvariant turns
  /// the letters a to f into capitals. The text is therefore the same under every culture, e.g.
  /// {3F2C...} rather than {3f2c...}.
  /// </summary>
  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? other)
    => other is VelreNiaLogicDiagramCommentId id && Equals(id);

  public bool Equals(VelreNiaLogicDiagramCommentId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaLogicDiagramCommentId a, VelreNiaLogicDiagramCommentId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaLogicDiagramCommentId a, VelreNiaLogicDiagramCommentId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
