using Calsavex.Compilers.PLCopen.Pous.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calsavex.Compilers.PLCopen.Pous;

public interface IFunctionBlockType : IPouType, Types.Common.ICallable, Types.IType, IAccessable
{
    bool IsAbstract { get; }
    bool IsFinal { get; }

    FunctionBlockVisibility Visibility { get; }

    /// <summary>
    /// Defined collections hold only what this block declares itself, while Methods, Properties and
    /// ImplementedInterfaces may include those of Super.
    /// </summary>
    IEnumerable<IVariableDefinitionsBlock> DefinedVariableDefinitions { get; }
    IEnumerable<IMethodType> DefinedMethods { get; }
    IEnumerable<IMethodType> Methods { get; }

    IEnumerable<IPropertyType> DefinedProperties { get; }
    IEnumerable<IPropertyType> Properties { get; }

    IEnumerable<IInterfaceType> DefinedImplementedInterfaces { get; }
    IEnumerable<IInterfaceType> ImplementedInterfaces { get; }

    IFunctionBlockType? Super { get; }

    /// <param name="name">can also be namespaced name</param>
    /// <returns>
    /// {0}: offset from the start of the variableDefinition\record.<br/>
    /// {1}: number of bits that the member will take
    /// </returns>
    /// <exception cref="Implementations.PLCopen.Types.Major.MemoryLayout.MemberNameNotFoundException">thrown if member name could not be found</exception>
    /// <exception cref="ArgumentNullException">thrown if it could not find a suitable type to layout the struct</exception>
    (int offsetInBytes, int sizeInBits) MemberOffset(string name, AluArchitectureType osType, AlignmentStrategy strategy);

    /// <inheritdoc />
    PouType IPouType.Type => PouType.FunctionBlock;
}
