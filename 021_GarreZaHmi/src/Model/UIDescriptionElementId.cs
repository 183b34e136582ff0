/*
 * Wraps a Guid the same way PanelId does, but as its own type, so these ids cannot be passed or
 * compared where a PanelId is expected.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct UIDescriptionElementId : IEquatable<UIDescriptionElementId>, IGuidBasedId
{
  public UIDescriptionElementId(Guid guid)
  {
    Guid = guid;
    // Caching is sound because the struct is immutable, so the Guid's hash never changes after
    // construction.
    _cachedHashCode = Guid.GetHashCode();
  }

  public Guid Guid { get; }

  public override string ToString()
  {
    return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
  }

  #region Equality members

  public override int GetHashCode()
  {
    return _cachedHashCode;
  }

  public override bool Equals(object other)
  {
    // A boxed value of any other type, including a PanelId holding the same Guid, is unequal here.
    return other is UIDescriptionElementId id && Equals(id);
  }

  public bool Equals(UIDescriptionElementId other)
  {
    if (_cachedHashCode != other._cachedHashCode) return false;
    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(UIDescriptionElementId a, UIDescriptionElementId b)
  {
    return a.Equals(b);
  }

  public static bool operator !=(UIDescriptionElementId a, UIDescriptionElementId b)
  {
    return !a.Equals(b);
  }
  #endregion

  #region Private Members

  /// <summary>
  /// The DebuggerDisplay attribute reads this with nq, so the debugger shows the braced uppercase
  /// Guid without quotes.
  /// </summary>
  internal string DebuggerDisplay
  {
    get
    {
      return ToString();
    }
  }

  private readonly Int32 _cachedHashCode;
  #endregion

}
