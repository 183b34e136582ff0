/*
 * Stores property values as JSON strings keyed by the property's GUID. Set serializes a value, Get
 * deserializes it, and Get falls back to the key's fallback value when the GUID is absent. Merge
 * copies entries from another bag, and the incoming value replaces any existing one with the same
 * GUID.
 */
using Newtonsoft.Json;

namespace Calsavex.Shared.Property;

public class PropertyCollection
{
    [JsonProperty]
    public string Version { get; set; } = "1.0.0";

    [JsonConstructor]
    internal PropertyCollection( Dictionary<Guid, string> propertiesSerialized)
    {
        PropertiesSerialized = propertiesSerialized;
    }

    [JsonProperty]
    public Dictionary<Guid, string> PropertiesSerialized {get; set;}


    public T Get<T>(PropertyKey key)
    {
        // When the entry is missing, FallbackValue is cast to T, so a fallback of another type,
        // for example a boxed int read as long, throws InvalidCastException.
        if (PropertiesSerialized.ContainsKey(key.Id.Guid))
        {
            var serialized = PropertiesSerialized[key.Id.Guid];
            return JsonConvert.DeserializeObject<T>(serialized)!;
        }
        else
        {
            return (T) key.FallbackValue;
        }
    }

    public object Get(Type targetType, PropertyKey key)
    {
        if (PropertiesSerialized.ContainsKey(key.Id.Guid))
        {
            var serialized = PropertiesSerialized[key.Id.Guid];
            return JsonConvert.DeserializeObject(serialized, targetType)!;
        }
        else
        {
            return key.FallbackValue;
        }
    }
        
    public void Set<T>(PropertyKey key, T value)
    {
        // The indexer adds or replaces, so setting the same key twice keeps only the last
        // serialized value.
        PropertiesSerialized[key.Id.Guid] = JsonConvert.SerializeObject(value);
    }

    /// <summary>
    /// Both branches end with the other bag's value stored, so on duplicate GUIDs the incoming bag
    /// wins.
    /// </summary>
    internal void Merge(IPropertyBag other)
    {
        foreach (var item in other.Properties.PropertiesSerialized)
        {
            if (!PropertiesSerialized.ContainsKey(item.Key))
            {
                PropertiesSerialized.Add(item.Key, item.Value);
            }
            else
            {
                //PropertyGuid should be unique, this should not happen
                PropertiesSerialized[item.Key] = item.Value;
            }
        }
    }
}
