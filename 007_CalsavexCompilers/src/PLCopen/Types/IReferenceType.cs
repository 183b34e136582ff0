/*
 * A reference type; ElementType is the type of the value referred to.
 */
namespace Calsavex.Compilers.PLCopen.Types;

public interface IReferenceType : IType
{
    IType ElementType { get; }
}
