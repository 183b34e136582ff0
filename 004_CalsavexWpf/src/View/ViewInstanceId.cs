/*
 * Value-type identifier for a view instance that wraps a Guid. The Guid's hash is computed once in
 * the constructor and reused both for hashing and as a quick inequality check.
 */
using Calsavex.Shared.Id;

using System;
using System.Diagnostics;
using System.Globalization;

namespace Calsavex.Wpf.View
{
   /// <summary>
   /// Defines the id for a view instance.
   /// </summary>
   [DebuggerDisplay($"{{{nameof(DebuggerDisplay)},nq}}")]
   public struct ViewInstanceId : IEquatable<ViewInstanceId>, IGuidBasedId
   {
      private readonly int _cachedHashCode;

      public Guid Guid { get; }

      public ViewInstanceId(Guid guid)
      {
         this.Guid = guid;
         _cachedHashCode = this.Guid.GetHashCode();
      }

      public override string ToString()
      {
         // Format B wraps the hyphenated 32 hex digits in braces, and the result is upper-cased so
         // the text does not depend on culture or casing.
         return this.Guid
                    .ToString("B", CultureInfo.InvariantCulture)
                    .ToUpperInvariant();
      }

      public override int GetHashCode()
      {
         return _cachedHashCode;
      }

      public override bool Equals(object obj)
      {
         return ((obj is ViewInstanceId) && Equals((ViewInstanceId)obj));
      }

      public bool Equals(ViewInstanceId other)
      {
         // Different cached hashes prove the ids differ; equal hashes can still collide, so the
         // Guids are then compared in full.
         if (this._cachedHashCode != other._cachedHashCode)
         {
            return false;
         }

         return this.Guid.Equals(other.Guid);
      }

      public static bool operator ==(ViewInstanceId a, ViewInstanceId b)
      {
         return a.Equals(b);
      }

      public static bool operator !=(ViewInstanceId a, ViewInstanceId b)
      {
         return !a.Equals(b);
      }

      internal string DebuggerDisplay => this.ToString();
   }
}
