/*
 * A new name for another type; TypeInfo tests see through it.
 */
namespace Calsavex.Compilers.PLCopen.Types;

public interface IAliasType : IType
{
    IType TargetType { get; }
}
