/*
 * Three readonly struct identifiers each wrap one Guid and compute its hash once, in the
 * constructor. Equality compares the cached hashes first and only compares the Guids when the
 * hashes match. The == and != operators and the object overload all route to the typed Equals.
 * ToString and the debugger display both give the Guid in braced, uppercase, culture-invariant
 * form. Equals(object) returns false when given an identifier of a different one of these types,
 * even if it wraps the same Guid.
 */
using System.Diagnostics;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

/// <summary>
/// An identifier for a hmi setting instance.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct HmiSettingInstanceId : IEquatable<HmiSettingInstanceId>, IGuidBasedId
{
	/// <summary>
	/// Set only in the constructor, so GetHashCode is a field read rather than a recomputation.
	/// </summary>
	private readonly int _cachedHashCode;

	/// <inheritdoc />
	public Guid Guid { get; }

	/// <inheritdoc cref="HmiSettingInstanceId"/>
	public HmiSettingInstanceId(Guid guid)
	{
		Guid = guid;
		// Guid is assigned first because the hash is computed from the property just set.
		_cachedHashCode = Guid.GetHashCode();
	}

	/// <inheritdoc />
	public override string ToString() => Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();

	/// <inheritdoc />
	public override int GetHashCode() => _cachedHashCode;

	/// <inheritdoc />
	public override bool Equals(object? other) => other is HmiSettingInstanceId entityId && Equals(entityId);

	/// <inheritdoc />
	public bool Equals(HmiSettingInstanceId other)
	{
		// Different hashes prove the Guids differ, so most unequal ids are rejected without a full
		// 16-byte compare.
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}
		// Matching hashes can still come from different Guids, so the full comparison decides.
		return Guid.Equals(other.Guid);
	}

  /// <inheritdoc />
  public static bool operator ==(HmiSettingInstanceId a, HmiSettingInstanceId b) => a.Equals(b);

  /// <inheritdoc />
  public static bool operator !=(HmiSettingInstanceId a, HmiSettingInstanceId b) => !a.Equals(b);

	/// <summary>
	/// Used by the DebuggerDisplay attribute with nq, so the debugger shows the braced text without
	/// surrounding quotes.
	/// </summary>
	internal string DebuggerDisplay => ToString();
}

/// <summary>
/// An identifier for a hmi setting.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct HmiSettingId : IEquatable<HmiSettingId>, IGuidBasedId
{
	private readonly int _cachedHashCode;

	/// <inheritdoc />
	public Guid Guid { get; }

	/// <inheritdoc cref="HmiSettingId"/>
	public HmiSettingId(Guid guid)
	{
		Guid = guid;
		_cachedHashCode = Guid.GetHashCode();
	}

	/// <inheritdoc />
	public override string ToString() => Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();

	/// <inheritdoc />
	public override int GetHashCode() => _cachedHashCode;

	/// <inheritdoc />
	public override bool Equals(object? other) => other is HmiSettingId entityId && Equals(entityId);

	/// <inheritdoc />
	public bool Equals(HmiSettingId other)
	{
		// Same early hash rejection as the other identifiers; keep these three structs in step
		// when changing one.
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}
		return Guid.Equals(other.Guid);
	}

  /// <inheritdoc />
  public static bool operator ==(HmiSettingId a, HmiSettingId b) => a.Equals(b);

  /// <inheritdoc />
  public static bool operator !=(HmiSettingId a, HmiSettingId b) => !a.Equals(b);

	internal string DebuggerDisplay => ToString();
}

/// <summary>
/// An identifier for a hmi setting type.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct HmiSettingTypeId : IEquatable<HmiSettingTypeId>, IGuidBasedId
{
	/// <summary>
	/// Cached like the others; a value built with default instead of the constructor skips this
	/// assignment.
	/// </summary>
	private readonly int _cachedHashCode;

	/// <inheritdoc />
	public Guid Guid { get; }

	/// <inheritdoc cref="HmiSettingTypeId"/>
	public HmiSettingTypeId(Guid guid)
	{
		Guid = guid;
		_cachedHashCode = Guid.GetHashCode();
	}

	/// <inheritdoc />
	public override string ToString() => Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();

	/// <inheritdoc />
	public override int GetHashCode() => _cachedHashCode;

	/// <inheritdoc />
	public override bool Equals(object? other) => other is HmiSettingTypeId entityId && Equals(entityId);

	/// <inheritdoc />
	public bool Equals(HmiSettingTypeId other)
	{
		if (_cachedHashCode != other._cachedHashCode)
		{
			return false;
		}
		return Guid.Equals(other.Guid);
	}

  /// <inheritdoc />
  public static bool operator ==(HmiSettingTypeId a, HmiSettingTypeId b) => a.Equals(b);

  /// <inheritdoc />
  public static bool operator !=(HmiSettingTypeId a, HmiSettingTypeId b) => !a.Equals(b);

	/// <summary>
	/// Gives the same uppercase braced text as ToString, for example {0A1B2C3D-...} with 32 hex
	/// digits.
	/// </summary>
	internal string DebuggerDisplay => ToString();
}
