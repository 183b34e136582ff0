/*
 * Describes a property member: its name, its value type (held in ReturnType), Accessability, which
 * accessors exist and whether it is abstract. Like a method, it is its own type and reports zero
 * size.
 */
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;

internal sealed class PropertyType : IPropertyType
{
    public PropertyType(string name, IType type, Accessability accessability, bool hasGetter, bool hasSetter, 
        bool isAbstract)
    {
        Name = name;
        ReturnType = type;
        HasGetter = hasGetter;
        HasSetter = hasSetter;
        Accessability = accessability;
        IsAbstract = isAbstract;
    }
    public string Name { get; }
    public IType Type => this;
    public bool HasGetter { get; }
    public bool HasSetter { get; }


    public IType ReturnType { get; set; }

    public Accessability Accessability { get; }
    public bool IsNumeric => false;
    public bool IsAbstract { get; }

    /// <summary>
    /// An override must be concrete and match the name ignoring case, both accessor flags and the
    /// value type. For example, a getter-only property cannot be overridden by one with both a
    /// getter and a setter.
    /// </summary>
    public bool CanBeOverwrittenBy(IOverwriteable other)
    {
        return other is IPropertyType property &&
               !property.IsAbstract &&
               property.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) &&
               property.HasGetter == HasGetter &&
               property.HasSetter == HasSetter &&
               property.ReturnType.Equals(ReturnType);
    }

    /// <summary>
    /// Compares the abstract flag, name, accessors and Accessability; ReturnType is not part of
    /// this comparison.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is PropertyType other &&
            other.IsAbstract == IsAbstract &&
            other.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) &&
            other.HasSetter == HasSetter &&
            other.Accessability == Accessability &&
            other.HasGetter == HasGetter;
    }

    /// <summary>
    /// The hash uses the lowercased name, matching the case-insensitive name test in Equals.
    /// </summary>
    public override int GetHashCode() => Name.ToLower().GetHashCode();

    public int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) => 0;
    public int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) => 0;
    public override string ToString() => Name;
}
