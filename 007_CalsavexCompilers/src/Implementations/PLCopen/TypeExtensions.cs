using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen;

internal static class TypeExtensions
{
    /// <summary>
    /// The type an alias, or a chain of aliases, stands for; any other type itself.
    /// </summary>
    public static IType Resolved(this IType type) => AliasType.Resolved(type);
}
