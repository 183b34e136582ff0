namespace Calsavex.Shared.Property;

/// <summary>
/// A property value stored under its key.
/// </summary>
public interface IProperty
{
    PropertyKey Key { get; }
}
