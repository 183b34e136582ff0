/*
 * Type whose byte size is fixed at construction and used as both its size and its pack size,
 * whatever architecture or strategy is asked for.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal class PrimitiveType : BaseType
{
	private readonly int _byteSize;

	public PrimitiveType(string name, int byteSize) : base(name) =>
		_byteSize = byteSize;

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) => _byteSize;
	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) => _byteSize;
}
