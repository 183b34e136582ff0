using Calsavex.Compilers.PLCopen.Pous.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;

namespace Calsavex.Compilers.PLCopen.Pous;

/// <summary>
/// An INTERFACE: methods and properties, its own and those of the interfaces it extends.
/// </summary>
public interface IInterfaceType : IAccessable
{
    IEnumerable<IInterfaceType> Extends { get; }

    IEnumerable<IMethodType> DefinedMethods { get; }

    IEnumerable<IPropertyType> DefinedProperties { get; }

    IEnumerable<IMethodType> Methods { get; }

    IEnumerable<IPropertyType> Properties { get; }
}
