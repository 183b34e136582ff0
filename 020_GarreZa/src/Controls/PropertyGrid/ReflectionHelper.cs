namespace GarreZa.Controls.PropertyGrid;

/// <summary>
/// Reads the bool properties that the enable and visible binding attributes name.
/// </summary>
internal static class ReflectionHelper
{
    /// <summary>
    /// The named property's value; true when the object has no such bool property.
    /// </summary>
    internal static bool GetEnableValue(object? target, string propertyName) => GetBool(target, propertyName);

    internal static bool GetVisibleValue(object? target, string propertyName) => GetBool(target, propertyName);

    private static bool GetBool(object? target, string propertyName) =>
        target?.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
            ?.GetValue(target) is not false;
}
