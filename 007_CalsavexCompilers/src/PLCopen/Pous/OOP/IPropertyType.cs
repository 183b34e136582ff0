/*
 * Describes a property member with optional getter and setter, whose single Name serves every
 * inherited name.
 */
namespace Calsavex.Compilers.PLCopen.Pous.OOP;

public interface IPropertyType : IMember, Types.IType, IOverwriteable
{
    bool HasGetter { get; }
    bool HasSetter { get; }
    Types.IType? ReturnType { get; }

    string Name { get; }

    /// <summary>
    /// A property without a setter counts as read-only.
    /// </summary>
    bool IMember.IsReadOnly => !HasSetter;

    string IMember.Name => Name;

    string Types.IType.Name => Name;

    string IOverwriteable.Name => Name;
}
