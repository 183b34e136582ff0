/*
 * Strongly typed alarm identifier wrapping a Guid, with value equality, a hash cached at
 * construction, and an uppercase braced text form for display and debugging.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.Alarms.Model.Ids
{
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public struct AlarmId : IEquatable<AlarmId>, IGuidBasedId
	{
		private readonly int _cachedHashCode;

		public Guid Guid { get; }

		public AlarmId(Guid guid)
		{
			Guid = guid;
			// The hash is computed once here, so Equals can first reject mismatched hashes
			// cheaply; equal Guids always give equal hashes, so this never rejects a true match.
			_cachedHashCode = Guid.GetHashCode();
		}

		/// <summary>
		/// Format "B" yields hyphenated hex inside braces, which is then uppercased.
		/// </summary>
		public override string ToString() 
			=> Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

		public override int GetHashCode() 
			=> _cachedHashCode;

		public override bool Equals(object other) 
			=> other is AlarmId alarmId && Equals(alarmId);

		public bool Equals(AlarmId other)
		{
			if (_cachedHashCode != other._cachedHashCode)
			{
				return false;
			}

			return Guid.Equals(other.Guid);
		}

		public static bool operator == (AlarmId a, AlarmId b) 
			=> a.Equals(b);

		public static bool operator != (AlarmId a, AlarmId b) 
			=> !a.Equals(b);

		internal string DebuggerDisplay => ToString();
	}
}
