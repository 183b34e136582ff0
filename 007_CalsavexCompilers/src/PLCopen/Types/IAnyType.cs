namespace Calsavex.Compilers.PLCopen.Types;

/// <summary>
/// Marks a type that stands for any type, so it has no size or default value of its own.
/// </summary>
public interface IAnyType : IType
{
}
