/*
 * Sorts the collection in place by moving each item to its sorted position, so bound views receive
 * move notifications rather than a reset.
 */
using System.Collections.ObjectModel;

namespace Bridelor.Core
{
    /// <summary>An observable collection that can be put in order in place.</summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort(IComparer<T> comparer)
        {
            var sorted = Items.OrderBy(item => item, comparer).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                // For [c,a,b]: i=0 moves a from 1 to 0, giving [a,c,b]; i=1 moves b from 2 to 1.
                var index = IndexOf(sorted[i]);
                if (index != i)
                {
                    Move(index, i);
                }
            }
        }
    }
}
