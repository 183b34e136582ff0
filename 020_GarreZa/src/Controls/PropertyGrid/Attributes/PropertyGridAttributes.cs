namespace GarreZa.Controls.PropertyGrid.Attributes;

/// <summary>
/// The property grid enables the property's row only while the named bool property of the object is true.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ComponentEnableBindingAttribute(string bindingName) : Attribute
{
    public string BindingName { get; } = bindingName;
}

/// <summary>
/// The property grid shows the property's row only while the named bool property of the object is true.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ComponentVisibleBindingAttribute(string bindingName) : Attribute
{
    public string BindingName { get; } = bindingName;
}

/// <summary>
/// The property grid shows the property's editor without its name.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class HideDisplayNameAttribute : Attribute
{
}
