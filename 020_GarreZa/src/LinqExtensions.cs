/*
 * Adds an extension method that copies any sequence into a new ObservableCollection.
 */
using System.Collections.Generic;

namespace GarreZa
{
    public static class LinqExtensions
    {
        /// <summary>
        /// The elements are copied when this is called, so later changes to the source sequence do
        /// not show up in the result.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(
            this IEnumerable<T> _LinqResult)
        {
            return new System.Collections.ObjectModel.ObservableCollection<T>(_LinqResult);
        }
    }
}
