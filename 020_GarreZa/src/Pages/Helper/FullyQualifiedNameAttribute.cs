namespace GarreZa.Pages.Helper;

/// <summary>
/// Marks the property that holds a PLC variable name, whose fully qualified form is shown beside it.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class FullyQualifiedNameAttribute : Attribute
{
}
