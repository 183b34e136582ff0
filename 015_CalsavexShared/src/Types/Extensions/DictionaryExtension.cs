/*
 * Merges two dictionaries into a new one, leaving both inputs unchanged.
 */
namespace Calsavex.Shared.Types.Extensions;

public static class DictionaryExtension
{
    public static Dictionary<TKey, TValue> Merge<TKey, TValue>(this Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> toMerge) where TKey : notnull
    {
        var returnDictionary = new Dictionary<TKey, TValue>(source);
        foreach (var kvp in toMerge)
        {
            // Add throws ArgumentException when a key of toMerge already exists in source.
            returnDictionary.Add(kvp.Key, kvp.Value);
        }
        return returnDictionary;
    }
}
