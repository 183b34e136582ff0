/*
 * Describes a named, typed POU argument with its argument kind. The name is lowercased on
 * construction, and equality also compares the type and the kind.
 */
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types.Common;

namespace Calsavex.Compilers.Implementations.PLCopen.Pous.Common;

internal class Argument : IArgument
{
    public Argument(string name, IType type, ArgumentType argumentType)
    {
        Name = name.ToLower();
        Type = type;
        ArgumentType = argumentType;
    }

    public string Name { get; }
    public IType Type { get; }
    public ArgumentType ArgumentType { get; }

    public override bool Equals(object? obj)
    {
        if(obj is not Argument arg)
            return false;
        return arg.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) && arg.Type.Equals(Type) && 
            arg.ArgumentType.Equals(ArgumentType);
    }

    /// <summary>
    /// Hashes only the name, which is already lowercase, so arguments that compare equal share a
    /// hash.
    /// </summary>
    public override int GetHashCode() => Name.GetHashCode();

    public override string ToString() => Name;
}
