/*
 * Converts a dictionary to and from a list of key/value item objects, so Newtonsoft.Json writes
 * and reads it as a list of items rather than as a JSON object.
 */
using Newtonsoft.Json;

namespace Calsavex.Shared.Types.Json;


[JsonObject]
public class DictionarySerializer<TKey, TValue>
{

    /// <summary>
    /// Chosen by Newtonsoft.Json when deserializing; it starts with an empty list, and Items is
    /// then read from the JSON.
    /// </summary>
    [JsonConstructor]
    public DictionarySerializer()
    {
        Items = new List<DictionarySerializerItem<TKey, TValue>>();
    }

    public DictionarySerializer(Dictionary<TKey, TValue> dictionary)
    {
        Items = new List<DictionarySerializerItem<TKey, TValue>>();

        foreach (var kvp in dictionary)
        {
            Items.Add(new()
            {
                ItemKey = kvp.Key,
                ItemValue = kvp.Value
            });
        }
    }

    public List<DictionarySerializerItem<TKey, TValue>> Items { get; set; }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        var retDict = new Dictionary<TKey, TValue>();

        foreach (var item in Items)
        {
            // Add throws ArgumentException on a duplicate key, so repeated ItemKey values in Items
            // make this fail.
            retDict.Add(item.ItemKey, item.ItemValue);
        }

        return retDict;
    }
}

[JsonObject]
public class DictionarySerializerItem<TKey, TValue>
{
    public TKey ItemKey { get; set; }
    public TValue ItemValue { get; set; }
}
