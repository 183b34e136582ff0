namespace Calsavex.Shared.Property;

/// <summary>
/// Holds a property value together with its default value and key.
/// </summary> 
internal class Property<T> : IProperty 
{
    public T Value { get; }
    public T DefaultValue { get; }
    public PropertyKey Key { get; }
 
    private Property(T value, T defaultValue, PropertyKey key) 
    {
        Value = value;
        DefaultValue = defaultValue;
        Key = key;
    }

    /// <summary>
    /// Note the parameter order: key comes first here but last in the constructor.
    /// </summary>
    public static Property<T> Create(PropertyKey key, T value, T defaultValue)
    {
        return new Property<T>(value, defaultValue, key);
    }    
}
