using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

/// <summary>
/// A UNION: every member starts at offset 0, so its size is that of the largest member, padded to
/// the union's alignment.
/// </summary>
internal sealed class UnionType : StructType, IUnionType
{
	public UnionType(string name, IEnumerable<IStructMember> members) : base(name, members, null, PackMode.Default)
	{
	}

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy)
	{
		var size = StructMembers.Select(m => m.Type.ByteSize(osType, strategy)).DefaultIfEmpty(0).Max();
		var alignment = PackSize(osType, strategy);
		return alignment == 0 || size % alignment == 0 ? size : size + alignment - size % alignment;
	}
}
