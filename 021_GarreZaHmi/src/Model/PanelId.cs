/*
 * Typed identifier that wraps a Guid; equality and hashing depend only on that Guid, whose hash is
 * computed once in the constructor and reused.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct PanelId : IEquatable<PanelId>, IGuidBasedId
{
  public PanelId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  public Guid Guid { get; }

  public override string ToString()
  {
    // "B" puts the hyphenated hex digits in braces, and uppercasing makes one Guid always print
    // the same text.
    return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
  }

  #region Equality members

  public override int GetHashCode()
  {
    return _cachedHashCode;
  }

  public override bool Equals(object obj)
  {
    return obj is PanelId id && Equals(id);
  }

  public bool Equals(PanelId other)
  {
    // Differing cached hashes prove the Guids differ, but equal hashes can collide, so the Guid
    // comparison still decides.
    if (_cachedHashCode != other._cachedHashCode) return false;
    return Guid.Equals(other.Guid);

  }


  public static bool operator ==(PanelId a, PanelId b)
  {
    return a.Equals(b);
  }

  public static bool operator !=(PanelId a, PanelId b)
  {
    return !a.Equals(b);
  }
  #endregion

  #region Private Members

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
