/*
 * Batches any sequence into lists of collectionSize items and tests sequences or collections for
 * emptiness, treating null as empty.
 */
namespace Calsavex.Shared.Types.Extensions.Collection;

public static class IEnumerableExtension
{
    public  static IEnumerable<IEnumerable<T>> SplitIntoBatches<T>(this IEnumerable<T> items, int collectionSize)
    {
        var batch = new List<T>(collectionSize);
        foreach (var item in items)
        {
            batch.Add(item);
            if (batch.Count >= collectionSize)
            {
                yield return batch;
                // A fresh list per batch, so callers may keep earlier batches.
                batch = new List<T>();
            }
        }

        if (batch.Count > 0)
        {
            // With 5 items and size 2, this last list holds the single fifth item.
            batch.TrimExcess();
            yield return batch;
        }
    }
    
    public static bool HasElement<T>(this IEnumerable<T> items)
    {
        return !items.HasNoElement();
    }

    public static bool HasElement<T>(this ICollection<T> collection)
    {
        return !collection.HasNoElement();
    }

    /// <summary>
    /// Uses Count without enumerating; a List&lt;T&gt; argument picks this overload over the
    /// IEnumerable one.
    /// </summary>
    public static bool HasNoElement<T>(this ICollection<T> collection)
    {
        return collection == null || collection.Count == 0;
    }

    public static bool HasNoElement<T>(this IEnumerable<T> items)
    {
        // Any reads at most the first element.
        return items == null || !items.Any();
    }
}
