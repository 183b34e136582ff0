using System.Collections;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Lets the user reorder the rows of a grid by dragging a row onto another: the dragged item
    /// moves to the place of the item it is dropped on, in the grid's items source.
    /// </summary>
    internal class RowReorderBehavior
    {
        /// <summary>
        /// Raised after a row was moved, by any grid that has the behaviour.
        /// </summary>
        public static event EventHandler<DropIndicationDetails> DropEvent;

        public RadGridView AssociatedObject { get; set; }

        public static void SetIsEnabled(RadGridView grid, bool isEnabled)
        {
            if (isEnabled)
            {
                new RowReorderBehavior { AssociatedObject = grid }.Initialize();
            }
        }

        public void Initialize()
        {
            DragDropManager.AddDragInitializeHandler(AssociatedObject, OnDragInitialize);
            DragDropManager.AddDropHandler(AssociatedObject, OnDrop);
        }

        private void OnDragInitialize(object sender, DragInitializeEventArgs e)
        {
            e.Data = AssociatedObject.SelectedItem;
            e.AllowedEffects = DragDropEffects.Move;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (AssociatedObject.ItemsSource is not IList items || e.Data.GetFormats().FirstOrDefault() is not string format)
            {
                return;
            }

            object dragged = e.Data.GetData(format);
            object target = (e.OriginalSource as FrameworkElement)?.DataContext;
            int dropIndex = items.IndexOf(target);
            if (dragged == null || dropIndex < 0 || !items.Contains(dragged) || ReferenceEquals(dragged, target))
            {
                return;
            }

            items.Remove(dragged);
            items.Insert(dropIndex, dragged);
            AssociatedObject.SelectedItem = dragged;
            DropEvent?.Invoke(AssociatedObject, new DropIndicationDetails(dragged, dropIndex));
        }
    }

    /// <summary>
    /// The moved item and the index it was moved to.
    /// </summary>
    internal class DropIndicationDetails(object currentDraggedItem, int dropIndex) : EventArgs
    {
        public object CurrentDraggedItem { get; } = currentDraggedItem;

        public int DropIndex { get; } = dropIndex;
    }
}
