/*
 * Captures a function block's inheritance settings: the final and abstract flags, an optional base
 * function block and the implemented interfaces.
 */
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;

internal class Inheritance
{
    public Inheritance(bool isFinal = false, bool isAbstract = false, IFunctionBlockType? extends = null,
        IEnumerable<IInterfaceType>? implements = null)
    {
        // Final and abstract exclude each other; if both are true the constructor throws before
        // any property is set.
        if (isFinal & isAbstract)
            throw new InvalidFunctionBlockDefinitionException();

        IsFinal = isFinal;
        IsAbstract = isAbstract;
        Super = extends;
        // A null list becomes an empty array; otherwise the list is copied.
        ImplementedInterfaces = (implements ?? Enumerable.Empty<IInterfaceType>()).ToArray();
    }

    public bool IsFinal { get; }
    public bool IsAbstract { get; }
    public IFunctionBlockType? Super { get; }
    public IEnumerable<IInterfaceType> ImplementedInterfaces { get; }
}
