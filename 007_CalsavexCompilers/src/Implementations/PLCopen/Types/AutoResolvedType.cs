/*
 * Named placeholder type that reports zero byte size and pack size, and equals only another
 * AutoResolvedType whose name matches ignoring case.
 */
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal class AutoResolvedType : BaseType
{
	public AutoResolvedType(string name) : base(name)
	{
	}

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) => 0;
	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) => 0;

	public override bool Equals(object? obj) => obj is AutoResolvedType && base.Equals(obj);
}
