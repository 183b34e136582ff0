namespace Calsavex.Serializing.Json;

/// <summary>
/// Marks an enum whose stored JSON form is its number, so its values must not be renumbered.
/// </summary>
[AttributeUsage(AttributeTargets.Enum)]
public sealed class SerializeAsJsonValueAttribute : Attribute
{
}
