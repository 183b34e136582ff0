/*
 * Wraps a Guid as a value-type document element identifier that compares by Guid, reuses a hash
 * computed once in the constructor, and prints as upper-case braced text.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using Calsavex.Shared.Id;

namespace Calsavex.Documentation.Document
{
  [DebuggerDisplay("{DebuggerDisplay,nq}")]
  public struct IDocumentElementId : IEquatable<IDocumentElementId>, IGuidBasedId
  {
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public IDocumentElementId(Guid guid)
    {
      Guid = guid;
      _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Format "B" yields braces and hyphens, then invariant upper-casing gives a
    /// culture-independent form.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object other) =>
      other is IDocumentElementId && Equals((IDocumentElementId)other);

    public bool Equals(IDocumentElementId other)
    {
      // Different cached hashes prove the Guids differ, so the full Guid comparison runs only when
      // hashes match.
      if (_cachedHashCode != other._cachedHashCode)
      {
        return false;
      }
      return Guid.Equals(other.Guid);
    }

    public static bool operator ==(IDocumentElementId a, IDocumentElementId b) => a.Equals(b);

    public static bool operator !=(IDocumentElementId a, IDocumentElementId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
  }
}
