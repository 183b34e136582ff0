namespace GarreZa.Controls.Grid;

/// <summary>
/// How an auto-generated grid column shows a property: the key of the cell template resource, and
/// the name of a row property that makes the cell read-only.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class GridFormatAttribute : Attribute
{
    public string? TemplateName { get; set; }

    public string? ReadOnlyPropertyBindingName { get; set; }
}
