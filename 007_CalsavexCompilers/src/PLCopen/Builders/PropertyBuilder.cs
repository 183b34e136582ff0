using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

/// <summary>
/// provides api to create property types with fluent interface pattern.
/// </summary>
public class PropertyBuilder
{
    private readonly string _name;
    private readonly IType _type;
    /// <summary>
    /// Left at the enum default when HasAccessability is never called.
    /// </summary>
    private Accessability _accessability;
    private bool _isAbstract;
    /// <summary>
    /// Getter and setter default to enabled; only the Disable calls turn them off.
    /// </summary>
    private bool _hasGetter = true;
    private bool _hasSetter = true;

    private PropertyBuilder(string name, IType type)
    {
        _name = name;
        _type = type;
    }

    /// <summary>
    /// creates a property builder instance for the property with given name.
    /// </summary>
    /// <param name="name">name of the property</param>
    /// <param name="type">symbolic type of property</param>
    /// <returns>new property builder instance</returns>
    public static PropertyBuilder Create(string name, IType type) => new (name, type);

    /// <summary>
    /// defines the accessability status of this property.
    /// </summary>
    /// <param name="accessability">accessability status for this property</param>
    /// <returns>property builder for chaining</returns>
    public PropertyBuilder HasAccessability(Accessability accessability)
    {
        _accessability = accessability;
        return this;
    }

    /// <summary>
    /// defines whether the getter statements shall be disabled.
    /// </summary>
    /// <param name="disableGetter">optional flag whether the getter statements are disabled (default: true)</param>
    /// <returns>property builder for chaining</returns>
    public PropertyBuilder DisableGetter(bool disableGetter = true)
    {
        // The flag is inverted, so DisableGetter(false) turns the getter back on.
        _hasGetter = !disableGetter;
        return this;
    }

    /// <summary>
    /// defines whether the setter statements shall be disabled.
    /// </summary>
    /// <param name="disableSetter">optional flag whether the setter statements are disabled (default: true)</param>
    /// <returns>property builder for chaining</returns>
    public PropertyBuilder DisableSetter(bool disableSetter = true)
    {
        _hasSetter = !disableSetter;
        return this;
    }

    /// <summary>
    /// defines whether the property shall just have a signature that has to be implemented in the
    /// class or inheriting classes (make it abstract).
    /// </summary>
    /// <param name="isAbstract">optional abstract flag (default: is abstract)</param>
    /// <returns>property builder for chaining</returns>
    public PropertyBuilder MakeAbstract(bool isAbstract = true)
    {
        _isAbstract = isAbstract;
        return this;
    }

    /// <summary>
    /// builds the new property.
    /// </summary>
    /// <returns>new property type instance</returns>
    /// <exception cref="ArgumentException">
    /// if the name is not PLCopen compliant or the property type is not valid.
    /// </exception>
    public IPropertyType Build()
    {
        Validations.ValidatePlcOpenCompliantName(_name);
        // Passes false, unlike methods, so the rule for a property type differs from the rule for
        // a method return type.
        Validations.ValidateReturnType(_type, false);

        // Nothing rejects a property that has both the getter and the setter disabled.
        return new PropertyType(_name, _type, _accessability, _hasGetter, _hasSetter, _isAbstract);
    }
}
