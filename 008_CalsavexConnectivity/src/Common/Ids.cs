/*
 * Five readonly struct wrappers around a Guid give distinct id types, so one kind of id cannot be
 * passed where another is expected. Each struct follows the same pattern: the constructor stores
 * the Guid and caches its hash code. Equality checks the cached hashes first and then compares the
 * Guids. ToString and the debugger view print the Guid in an uppercase, braced form. Two ids of
 * different struct types never compare equal through Equals(Object), even when they hold the same
 * Guid.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace Calsavex.Connectivity.Common;

/// <summary>
/// The nq specifier drops the surrounding quotes, so the debugger shows the braced id exactly as
/// ToString returns it.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ProcessDataControllerId : IEquatable<ProcessDataControllerId>, IGuidBasedId
{
	public Guid Guid { get; }

	public ProcessDataControllerId(Guid guid)
	{
		Guid = guid;
		// Guid must be assigned before this line because the hash is taken from it. A
		// default-constructed instance skips the constructor, so its cached hash is simply 0.
		_cachedHashCode = Guid.GetHashCode();
	}

	public override string ToString()
	{
		// Format "B" gives 32 hex digits in hyphenated groups inside braces,
		// {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}. Uppercasing makes the text the same whatever the
		// case of the hex letters.
		return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
	}

	#region Equality members

	private readonly Int32 _cachedHashCode;

	public override Int32 GetHashCode()
	{
		return _cachedHashCode;
	}

	public override Boolean Equals(Object? other)
	{
		// The pattern match fails for null and for any other id struct, so those return false
		// without comparing Guids.
		return other is ProcessDataControllerId id &&
			Equals(id);
	}

	public Boolean Equals(ProcessDataControllerId other)
	{
		// Different cached hashes prove the ids differ, which saves the full Guid compare. Equal
		// hashes prove nothing, so the Guid check below is still required.
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}

		return Guid.Equals(other.Guid);
	}

	/// <summary>
	/// Both operators delegate to Equals, so they keep the same hash-then-Guid order.
	/// </summary>
	public static Boolean operator ==(ProcessDataControllerId a, ProcessDataControllerId b)
	{
		return a.Equals(b);
	}

	public static Boolean operator !=(ProcessDataControllerId a, ProcessDataControllerId b)
	{
		return !a.Equals(b);
	}

	#endregion

	#region Implementation detail

	internal String DebuggerDisplay => ToString();

	#endregion
}

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ProcessDataWatcherId : IEquatable<ProcessDataWatcherId>, IGuidBasedId
{
	public Guid Guid { get; }

	public ProcessDataWatcherId(Guid guid)
	{
		Guid = guid;
		// Same caching rule as the other ids: the hash follows the already assigned Guid.
		_cachedHashCode = Guid.GetHashCode();
	}

	public override string ToString()
	{
		return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
	}

	#region Equality members

	private readonly Int32 _cachedHashCode;

	public override Int32 GetHashCode()
	{
		return _cachedHashCode;
	}

	public override Boolean Equals(Object? other)
	{
		// A ProcessDataControllerId holding the same Guid still fails this type test.
		return other is ProcessDataWatcherId id &&
			Equals(id);
	}

	public Boolean Equals(ProcessDataWatcherId other)
	{
		// The hash shortcut only rejects; a match falls through to the exact Guid comparison.
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}

		return Guid.Equals(other.Guid);
	}

	public static Boolean operator ==(ProcessDataWatcherId a, ProcessDataWatcherId b)
	{
		return a.Equals(b);
	}

	public static Boolean operator !=(ProcessDataWatcherId a, ProcessDataWatcherId b)
	{
		return !a.Equals(b);
	}

	#endregion

	#region Implementation detail

	internal String DebuggerDisplay => ToString();

	#endregion
}

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ProcessValueId : IEquatable<ProcessValueId>, IGuidBasedId
{
	public Guid Guid { get; }

	public ProcessValueId(Guid guid)
	{
		Guid = guid;
		// The cached value feeds both GetHashCode and the equality shortcut, so it must stay in
		// step with Guid.
		_cachedHashCode = Guid.GetHashCode();
	}

	public override string ToString()
	{
		return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
	}

	#region Equality members

	private readonly Int32 _cachedHashCode;

	public override Int32 GetHashCode()
	{
		return _cachedHashCode;
	}

	public override Boolean Equals(Object? other)
	{
		return other is ProcessValueId id &&
			Equals(id);
	}

	/// <summary>
	/// Equality here is value equality on the wrapped Guid, which makes these ids usable as
	/// dictionary keys.
	/// </summary>
	public Boolean Equals(ProcessValueId other)
	{
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}

		return Guid.Equals(other.Guid);
	}

	public static Boolean operator ==(ProcessValueId a, ProcessValueId b)
	{
		return a.Equals(b);
	}

	public static Boolean operator !=(ProcessValueId a, ProcessValueId b)
	{
		return !a.Equals(b);
	}

	#endregion

	#region Implementation detail

	internal String DebuggerDisplay => ToString();

	#endregion
}

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct SimulationStorageEntryId : IEquatable<SimulationStorageEntryId>, IGuidBasedId
{
	public Guid Guid { get; }

	public SimulationStorageEntryId(Guid guid)
	{
		Guid = guid;
		_cachedHashCode = Guid.GetHashCode();
	}

	public override string ToString()
	{
		// Produces the same braced uppercase text as the other id types, so the type cannot be
		// told from the string alone.
		return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
	}

	#region Equality members

	private readonly Int32 _cachedHashCode;

	public override Int32 GetHashCode()
	{
		return _cachedHashCode;
	}

	public override Boolean Equals(Object? other)
	{
		// Ids of other struct types, and null, fall out here as not equal.
		return other is SimulationStorageEntryId id &&
			Equals(id);
	}

	public Boolean Equals(SimulationStorageEntryId other)
	{
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}

		return Guid.Equals(other.Guid);
	}

	public static Boolean operator ==(SimulationStorageEntryId a, SimulationStorageEntryId b)
	{
		return a.Equals(b);
	}

	public static Boolean operator !=(SimulationStorageEntryId a, SimulationStorageEntryId b)
	{
		return !a.Equals(b);
	}

	#endregion

	#region Implementation detail

	internal String DebuggerDisplay => ToString();

	#endregion
}

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct SimulationStorageId : IEquatable<SimulationStorageId>, IGuidBasedId
{
	public Guid Guid { get; }

	public SimulationStorageId(Guid guid)
	{
		Guid = guid;
		// Assigned once in the constructor; the readonly struct cannot change it later.
		_cachedHashCode = Guid.GetHashCode();
	}

	public override string ToString()
	{
		return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
	}

	#region Equality members

	private readonly Int32 _cachedHashCode;

	public override Int32 GetHashCode()
	{
		return _cachedHashCode;
	}

	public override Boolean Equals(Object? other)
	{
		return other is SimulationStorageId id &&
			Equals(id);
	}

	public Boolean Equals(SimulationStorageId other)
	{
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}

		// Reached only when the cached hashes match, and decides the result.
		return Guid.Equals(other.Guid);
	}

	public static Boolean operator ==(SimulationStorageId a, SimulationStorageId b)
	{
		return a.Equals(b);
	}

	public static Boolean operator !=(SimulationStorageId a, SimulationStorageId b)
	{
		return !a.Equals(b);
	}

	#endregion

	#region Implementation detail

	/// <summary>
	/// Backs the DebuggerDisplay attribute and simply reuses ToString.
	/// </summary>
	internal String DebuggerDisplay => ToString();

	#endregion
}
