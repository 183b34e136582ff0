using System.Collections.ObjectModel;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal static class PropertySelectionHelper
{
    /// <summary>
    /// Replaces the entries of a bound selection list in place, so the editors that hold the list
    /// keep it and show the new entries.
    /// </summary>
    internal static void RefreshInstances<T>(ObservableCollection<T> instances, IEnumerable<T> newInstances)
    {
        var items = newInstances.ToList();
        instances.Clear();
        foreach (var item in items)
        {
            instances.Add(item);
        }
    }
}
