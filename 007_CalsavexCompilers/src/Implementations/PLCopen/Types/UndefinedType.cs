using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

/// <summary>
/// The type of an initialisation whose expected type is unknown: it stands for any type and has
/// no members, size or default value.
/// </summary>
internal sealed class UndefinedType : StructType, IAnyType
{
	public UndefinedType() : base("undefined", null, null, PackMode.Default)
	{
	}
}
