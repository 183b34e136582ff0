/*
 * Wraps a Guid as a strongly typed, equatable identifier whose hash is computed once and whose
 * text form is the braced, upper-case Guid.
 */
using System;
using Calsavex.Shared.Id;

namespace GarreZa.Driver.DriverEditor.Model;

[System.Diagnostics.DebuggerDisplay( "{DebuggerDisplay,nq}" )]
public struct RelationEntryId( Guid guid ) : IEquatable<RelationEntryId>, IGuidBasedId
{
	/// <summary>
	/// Computed once at construction, so hashing and the first equality check do no Guid work.
	/// </summary>
	private readonly int _cachedHashCode = guid.GetHashCode();

	public Guid Guid { get; } = guid;

	/// <inheritdoc />
	public override String ToString() => Guid.ToString( "B" ).ToUpperInvariant();

	/// <inheritdoc />
	public override Int32 GetHashCode() => _cachedHashCode;

	/// <inheritdoc />
	public override Boolean Equals( Object other )
		=> other is RelationEntryId && Equals( (RelationEntryId)other );

	/// <inheritdoc />
	/// <remarks>This is highly optimized for performance.</remarks>
	public Boolean Equals( RelationEntryId other )
	{
		// Unequal hashes prove the Guids differ; equal hashes may still collide, so the full Guid
		// comparison follows.
		if( _cachedHashCode != other._cachedHashCode )
		{
			return false;
		}

		return Guid.Equals( other.Guid );
	}

	public static Boolean operator ==( RelationEntryId a, RelationEntryId b )
		=> a.Equals( b );

	public static Boolean operator !=( RelationEntryId a, RelationEntryId b )
		=> !a.Equals( b );
	
	internal String DebuggerDisplay => ToString();
}
