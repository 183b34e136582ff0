/*
 * Models a STRUCT whose member list, size and alignment are worked out on each call from its own
 * members and its Super chain. Lookups and sizes read StructMembers, so changing Super or
 * DefinedStructMembers through their setters changes every later result. Sizes and offsets are
 * handed to TypeAlignments together with the struct's PackMode.
 */
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

/// <summary>
/// A STRUCT. The members of the base struct come first; member names compare ignoring case.
/// </summary>
internal class StructType : BaseType, IStructType
{
	public StructType(string name, IEnumerable<IStructMember>? members, IStructType? super, PackMode packMode) : base(name)
	{
		// Copies the given members into an array, so later changes to the caller's sequence have
		// no effect; null gives no members.
		DefinedStructMembers = members?.ToArray() ?? Enumerable.Empty<IStructMember>();
		Super = super;
		PackMode = packMode;
	}

	public IStructType? Super { get; set; }

	public PackMode PackMode { get; set; }

	public IEnumerable<IStructMember> DefinedStructMembers { get; set; }

	public IEnumerable<IStructMember> StructMembers =>
		(Super?.StructMembers ?? Enumerable.Empty<IStructMember>()).Concat(DefinedStructMembers);

	public IEnumerable<IMember> Members => StructMembers;

	public bool HasMember(string name) =>
		StructMembers.Any(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

	/// <summary>
	/// With duplicate names the first match wins, and that is the base struct's member.
	/// </summary>
	public IType GetMemberType(string name) =>
		StructMembers.FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.Type
		?? throw new MemberNotFoundException(name, this);

	public (int byteOffset, int bitOffset) MemberOffset(string name, AluArchitectureType osType, AlignmentStrategy strategy) =>
		TypeAlignments.MemberOffset(this, name, osType, strategy);

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) =>
		TypeAlignments.PackedSizeOf(StructMembers.Select(m => m.Type), osType, strategy, PackMode);

	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy)
	{
		if (!StructMembers.Any())
			return 0;
		var packSize = (int) PackModeCreate.FromSize(StructMembers.Max(m => m.Type.PackSize(osType, strategy)), strategy);
		// If the largest member value maps to 8 and PackMode is Byte4, the result is Math.Min(8,
		// 4) = 4.
		return PackMode == PackMode.Default ? packSize : Math.Min(packSize, (int) PackMode);
	}
}
