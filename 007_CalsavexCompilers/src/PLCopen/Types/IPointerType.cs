/*
 * A pointer type; ElementType is the type of the value pointed to.
 */
namespace Calsavex.Compilers.PLCopen.Types;

public interface IPointerType : IType
{
    IType ElementType { get; }
}
