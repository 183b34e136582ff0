namespace GarreZa.Pages.Properties.Model;

/// <summary>
/// The value type of a property.
/// </summary>
public enum PropertyType
{
    /// <summary>
    /// Stored by ordinal, since no attribute sets the values; reordering would change saved data.
    /// </summary>
    Integer = 0,
    Real = 1,
    Bool = 2,
    ComboBox = 3
}
