/*
 * Pairs a property ID with a fallback value and the full name of the type it was created for;
 * PropertyCollection returns that fallback when no value is stored.
 */
using Newtonsoft.Json;

namespace Calsavex.Shared.Property;

public class PropertyKey
{
    public PropertyId Id {get; private set;}  //UniqueName
    public string PropertyTypeInfo {get; private set;}

    public object FallbackValue { get; private set; }

    [JsonConstructor]    
    private PropertyKey(PropertyId id, object fallbackValue, string propertyTypeInfo)
    {
        Id = id;
        PropertyTypeInfo = propertyTypeInfo;
        FallbackValue = fallbackValue;
    }

    public static PropertyKey Create<T>(PropertyId id, T fallbackValue)
    {
        // Rejects a null fallback, so keys built through Create always carry a non-null
        // FallbackValue.
        ArgumentNullException.ThrowIfNull(fallbackValue);

        var type = typeof(T);
        // Stays empty when Type.FullName is null.
        var typeInfo = string.Empty;
        if (type.FullName != null)
        {
            typeInfo = type.FullName;
        }

        return new PropertyKey(id, fallbackValue, typeInfo);
    }
}
