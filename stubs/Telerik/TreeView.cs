// Stand-in for Telerik's WPF tree view (not served): the WPF tree view with the members the studio calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);

    public class RadTreeView : TreeView
    {
        public new object SelectedItem
        {
            get => base.SelectedItem;
            set
            {
                if ((value as TreeViewItem ?? ItemContainerGenerator.ContainerFromItem(value)) is TreeViewItem item)
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Holds at most the one selected item and is a new list on every read, unlike Telerik's
        /// RadTreeView, whose SelectedItems is a live collection that can hold several items.
        /// </summary>
        public IList<object> SelectedItems => SelectedItem is null ? [] : [SelectedItem];

        public void ExpandAll() => SetExpanded(true);

        public void CollapseAll() => SetExpanded(false);

        private void SetExpanded(bool expanded)
        {
            foreach (var item in Items.OfType<RadTreeViewItem>())
            {
                if (expanded) item.ExpandAll(); else item.CollapseAll();
            }
        }

        /// <summary>
        /// Raised when the selected item changes, with the old and the new item.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent,
                e.OldValue is null ? Array.Empty<object>() : [e.OldValue], e.NewValue is null ? Array.Empty<object>() : [e.NewValue]));
        }
    }

    /// <summary>
    /// Raises Click on a left-button release and DoubleClick on a double click over the item.
    /// </summary>
    public class RadTreeViewItem : TreeViewItem
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            nameof(Click), RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadTreeViewItem));

        public static readonly RoutedEvent DoubleClickEvent = EventManager.RegisterRoutedEvent(
            nameof(DoubleClick), RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadTreeViewItem));

        public event RadRoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        public event RadRoutedEventHandler DoubleClick
        {
            add => AddHandler(DoubleClickEvent, value);
            remove => RemoveHandler(DoubleClickEvent, value);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            RaiseEvent(new RadRoutedEventArgs(DoubleClickEvent, this));
        }

        public void ExpandAll() => SetExpanded(this, true);

        public void CollapseAll() => SetExpanded(this, false);

        private static void SetExpanded(TreeViewItem item, bool expanded)
        {
            item.IsExpanded = expanded;
            foreach (var child in item.Items.OfType<TreeViewItem>())
            {
                SetExpanded(child, expanded);
            }
        }
    }

    public class RadTreeViewDragEventArgs : RadRoutedEventArgs { }

    public class RadTreeViewDragEndedEventArgs : RadRoutedEventArgs { }
}
