/*
 * Splits an array into consecutive arrays of collectionSize elements, produced lazily while the
 * result is enumerated.
 */
namespace Calsavex.Shared.Types.Extensions.Collection;

public static class ArrayExtension
{
    public static IEnumerable<T[]> SplitIntoBatches<T>(this T[] items, int collectionSize)
    {
        var batch = new T[collectionSize];
        var currBatchIdx = 0;

        for (int i = 0; i < items.Length; i++)
        {
            batch[currBatchIdx] = items[i];
            currBatchIdx++;

            if (currBatchIdx > collectionSize-1)
            {
                yield return batch;
                // A new array after each yield keeps batches already handed out from being
                // overwritten.
                batch = new T[collectionSize];
                currBatchIdx = 0;
            }
        }

        if (currBatchIdx > 0)
        {
            // Shrinks the last partial batch: 5 items with size 2 yield [0,1], [2,3], [4].
            Array.Resize(ref batch, currBatchIdx);
            yield return batch;
        }
    }
}
