namespace Calsavex.Shared.Attributes;

/// <summary>
/// Marks a DTO whose content is checked by the validators. A plain marker: nothing reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ValidateAttribute : Attribute
{
}
