/*
 * Gives variables the same Guid-wrapping id struct: value equality and operators, a hash cached at
 * construction, and uppercase braced Guid text that the debugger display reuses.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Project.Storage
{
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public readonly struct VariableId : IEquatable<VariableId>, IGuidBasedId
	{
		// optimize for common Equals cases when used in dictionary/hashset lookups
		private readonly int _cachedHashCode;

		public Guid Guid { get; }

		public VariableId(Guid guid)
		{
			Guid = guid;
			_cachedHashCode = Guid.GetHashCode();
		}

		public override string ToString() =>
			Guid
				.ToString("B", CultureInfo.InvariantCulture)
				.ToUpperInvariant();

		public override int GetHashCode() => _cachedHashCode;

		/// <summary>
		/// Null and boxed values of any other type return false.
		/// </summary>
		public override bool Equals(object other) =>
			other is VariableId && Equals((VariableId)other);

		public bool Equals(VariableId other)
		{
			// Unequal cached hashes prove that the Guids differ, but equal hashes may collide, so
			// the full Guid comparison still decides.
			if (_cachedHashCode != other._cachedHashCode)
				return false;

			return Guid.Equals(other.Guid);
		}

		public static bool operator==(VariableId a, VariableId b) => a.Equals(b);
		public static bool operator!=(VariableId a, VariableId b) => !a.Equals(b);

		internal string DebuggerDisplay => ToString();
	}
}
