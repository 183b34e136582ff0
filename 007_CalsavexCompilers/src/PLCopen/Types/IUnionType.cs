namespace Calsavex.Compilers.PLCopen.Types;

/// <summary>
/// A struct whose members share one storage.
/// </summary>
public interface IUnionType : IStructType
{
}
