/*
 * Resolves the type reached at each step of an assignable expression: the leading identifier, then
 * member or bit access, dereference, call and index steps. Each step takes the type reached so far
 * and returns the next one. Every helper returns null when its step cannot be applied to the given
 * type, and that null is how a caller detects a target that cannot be resolved or written to.
 * Member and identifier names are compared without regard to case.
 */
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Pous.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types.Common;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;

internal static class LValueHelper
{
    public static IType? HandleInitialIdent(PlcOpenStructureTextParser.ValueContext context, VisitorManager manager)
    {
        // A value that does not begin with an identifier has no starting type here.
        if (context.GetChild(0) is not PlcOpenStructureTextParser.IdentifierContext identNode)
            return null;

        // The name is lowercased before every lookup below, and the context name is lowercased
        // too.
        string name = identNode.Ident().Symbol.Text.ToLower();

        // Identifier is a variable
        if (manager.Variables.TryGetValue(name, out IVariableDefinition? var))
        {
            // A constant variable yields null. Because the else branch is skipped, such a name is
            // never retried as a type or as the current context.
            if (!var.IsConstant)
            {
                return var.Type;
            }
        }
        // Identifier is a type (or this context)
        else
        {
            // Identifier form an existing type
            if (manager.Types.TryGetValue(name, out IType? type))
            {
                return type;
            }
            // Identifier forms current context
            // (e.g. this._val[i] or FuncBlockName.staticMem[i])
            else if (manager.CreatingContext?.Name?.ToLower() == name)
            {
                return manager.CreatingContext;
            }
        }

        return null;
    }

    /// <summary>
    /// An access carrying neither an identifier nor decimal digits resolves to null.
    /// </summary>
    public static IType? HandleAccess(PlcOpenStructureTextParser.AccessContext accessContext, IType type)
    {
        // access is member access with identifier name
        if (accessContext.identifier() is not null)
            return HandleIdentAccess(accessContext, type);

        // access is fixed bit-width element access
        if (accessContext.DecimalDigits() is not null)
            return HandleBitAccess(type);

        return null;
    }

    public static IType? HandleDeref(IType structureItem)
    {
        if (structureItem is IPointerType ptr)
        {
            return ptr.ElementType;
        }

        return null;
    }

    /// <summary>
    /// A call whose return type is a reference resolves to the referenced element type. A pointer
    /// return is accepted only when the call is not the last step, and the pointer type itself is
    /// returned so that a following dereference or index can continue. As the last step, only
    /// reference returns qualify.
    /// </summary>
    public static IType? HandleCall(IType type, bool isLast)
    {
        if (type is ICallable callable)
        {
            if (callable.ReturnType is IReferenceType r)
            {
                return r.ElementType;
            }
            else if (!isLast)
            {
                // Return type is pointer, continue while evaluating 'isLast' context
                if (callable.ReturnType is IPointerType p)
                {
                    return p;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Arrays and pointers can both be indexed, and each yields its element type.
    /// </summary>
    public static IType? HandleIndex(IType type)
    {
        if (type is IArrayType arr)
        {
            return arr.ElementType;
        }
        else if (type is IPointerType p)
        {
            return p.ElementType;
        }

        return null;
    }

    public static IType? HandleIdentAccess(PlcOpenStructureTextParser.AccessContext accessContext, IType type)
    {
        if (type is IAccessable access)
        {
            // The first member whose name equals the identifier ignoring case is used.
            IMember? member = access.Members.FirstOrDefault(
                m => m.Name.Equals(accessContext.identifier().GetText(), StringComparison.OrdinalIgnoreCase));
            if (member is not null)
            {
                return member.Type;
            }
            else
            {
                // Type has no such member
                return null;
            }
        }

        return null;
    }

    public static IType? HandleBitAccess(IType structureItem)
    {
        // bit access on an integer value yields a bool
        if (structureItem is INumericType<ulong> || structureItem is INumericType<long>)
        {
            return PLCopenTypeSystem.Bool;
        }
        return null;
    }
}
