/*
 * One named, typed parameter of a callable, with its passing direction.
 */
namespace Calsavex.Compilers.PLCopen.Types.Common;

public interface IArgument
{
    string Name { get; }

    IType Type { get; }

    ArgumentType ArgumentType { get; }
}
