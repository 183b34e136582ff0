/*
 * Wraps a Guid in its own immutable struct, so these ids get value equality, hashing and a fixed
 * text form without being mixed up with other Guid-based id types. The constructor computes the
 * Guid's hash once. GetHashCode returns that stored hash, and Equals uses it as a quick reject
 * before comparing the Guids.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Project.Storage
{
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public readonly struct TargetSystemInformationId : IEquatable<TargetSystemInformationId>, IGuidBasedId
	{
		// optimize for common Equals cases when used in dictionary/hashset lookups
		private readonly int _cachedHashCode;

		public Guid Guid { get; }

		public TargetSystemInformationId(Guid guid)
		{
			Guid = guid;
			_cachedHashCode = Guid.GetHashCode();
		}

		/// <summary>
		/// Format "B" gives braced, hyphenated hex, and upper-casing makes the text the same in
		/// every culture.
		/// </summary>
		public override string ToString() =>
			Guid
				.ToString("B", CultureInfo.InvariantCulture)
				.ToUpperInvariant();

		public override int GetHashCode() => _cachedHashCode;

		public override bool Equals(object other) =>
			other is TargetSystemInformationId && Equals((TargetSystemInformationId)other);

		public bool Equals(TargetSystemInformationId other)
		{
			if (_cachedHashCode != other._cachedHashCode)
				return false;

			return Guid.Equals(other.Guid);
		}

		public static bool operator==(TargetSystemInformationId a, TargetSystemInformationId b) => a.Equals(b);
		public static bool operator!=(TargetSystemInformationId a, TargetSystemInformationId b) => !a.Equals(b);

		internal string DebuggerDisplay => ToString();
	}
}
