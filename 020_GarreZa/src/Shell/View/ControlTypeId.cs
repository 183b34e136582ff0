/*
 * Wraps a Guid as a distinct identifier type for control types, with value equality, operators and
 * an uppercase braced string form shared by ToString and the debugger view. The Guid's hash is
 * computed once in the constructor and reused by GetHashCode and by Equals.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Shell.View;

[ExcludeFromCodeCoverage]
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ControlTypeId : IEquatable<ControlTypeId>, IGuidBasedId {
    
    public Guid   Guid { get; }
    
    public ControlTypeId(Guid guid) {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }
    
    public override string ToString() {
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    private readonly int _cachedHashCode;

    public override int GetHashCode() {
        return _cachedHashCode;
    }

    public override bool Equals(object? other) {
        return other is ControlTypeId other1 && Equals(other1);
    }

    public bool Equals(ControlTypeId other) {
        // Different cached hashes mean different Guids, so this rejects most mismatches cheaply;
        // equal hashes still need the full Guid comparison below.
        if (_cachedHashCode != other._cachedHashCode) {
            return false;
        }

        return Guid.Equals(other.Guid               );
    }


    public static bool operator ==(ControlTypeId a, ControlTypeId b) {
        return a.Equals(b);
    }

    public static bool operator !=(ControlTypeId a, ControlTypeId b) {
        return !a.Equals(b);
    }
    
    
    internal string DebuggerDisplay => ToString();
}
