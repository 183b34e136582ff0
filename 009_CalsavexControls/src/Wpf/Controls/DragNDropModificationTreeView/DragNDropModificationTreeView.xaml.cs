/*
 * Hosts a tree view that starts with nine entries, lets F2 switch an editable item into edit mode,
 * and moves items between parents by drag and drop. A left-button mouse move starts a drag and
 * stores the item in _draggedItem. DoDragDrop blocks until the drag ends, so the drag-over, leave
 * and drop handlers run while that field is set. Drop removes the item from its current container
 * and adds it to the target, falling back to the root when either side has no parent item. Text
 * changes reported by items are forwarded through the OnItemTextChanged event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Calsavex.Controls.Wpf.Controls.DragNDropModificationTreeView
{
    /// <summary>
    /// Interaktionslogik für DragNDropModificationTreeView.xaml
    /// </summary>
    public partial class DragNDropModificationTreeView : UserControl
    {
        public DragNDropModificationTreeView()
        {
            InitializeComponent();
            InitTestData();
        }

        /// <summary>
        /// Fills the root with nine entries, each built by CreateItem.
        /// </summary>
        private void InitTestData()
        {
            TreeViewRoot.Items.Add(CreateItem("Test"));
            TreeViewRoot.Items.Add(CreateItem("Test1"));
            TreeViewRoot.Items.Add(CreateItem("Test2"));
            TreeViewRoot.Items.Add(CreateItem("Test3"));
            TreeViewRoot.Items.Add(CreateItem("Test4", true));
            TreeViewRoot.Items.Add(CreateItem("Test5"));
            TreeViewRoot.Items.Add(CreateItem("Test6", true));
            TreeViewRoot.Items.Add(CreateItem("Test7"));
            TreeViewRoot.Items.Add(CreateItem("Test8"));
        }

        private object CreateItem(string info, bool useIcon = false)
        {
            return "test";
        }

        /// <summary>
        /// Only a sender that implements IEditableTreeViewItem and the F2 key start editing; all
        /// other keys and senders are ignored.
        /// </summary>
        private void ItemKeyDown(object sender, KeyEventArgs e)
        {
            var item = (sender as IEditableTreeViewItem);
            if(item != null && e.Key == Key.F2)
            {
                item.ActivateEdit();
            }
        }

        /// <summary>
        /// Set after a drag completes and cleared when the button is released, so one press starts
        /// at most one drag.
        /// </summary>
        private bool _isDragging = false;
        /// <summary>
        /// Non-null only during the blocking DoDragDrop call, which is when the drop handlers read
        /// it.
        /// </summary>
        private TreeViewItem? _draggedItem;

        private void TreeViewRoot_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    _isDragging = false;
                    return;
                }

                if (!_isDragging)
                {
                    var item = FindAncestor<EditableTreeViewItem>((DependencyObject)e.OriginalSource);
                    if (item != null)
                    {
                        // An item in edit mode never starts a drag.
                        if (item.IsInEditMode)
                        {
                            return;
                        }

                        _draggedItem = item;
                        // DoDragDrop returns only after the drop or cancel, so clearing
                        // _draggedItem here leaves it valid for TreeViewRoot_Drop.
                        DragDrop.DoDragDrop(item, item.Header, DragDropEffects.Move);
                        _draggedItem = null;
                        _isDragging = true;
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void TreeViewRoot_DragOver(object sender, DragEventArgs e)
        {
            var parent = FindAncestor<EditableTreeViewItem>((DependencyObject)e.OriginalSource);
            if (parent != null)
            {
                parent.Background = Brushes.LightGray;
            }

            // Move is offered only when the payload is a string; any other data shows no drop.
            if (e.Data.GetDataPresent(typeof(string)))
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private void TreeViewRoot_Drop(object sender, DragEventArgs e)
        {
            var to = FindAncestor<EditableTreeViewItem>((DependencyObject)e.OriginalSource);//Ziel
            // Looks for the editable item that contains the dragged item, which is its parent in
            // the tree, or null for a top-level item.
            var current = FindAncestor<EditableTreeViewItem>(_draggedItem);// von wo kommt das Item

            if (to != null)
            {
                to.Background = Brushes.Transparent;
            }

            if (_draggedItem != null && to != _draggedItem)
            {
                ItemsControl? removeItemsCon = current;
                ItemsControl? destItemCon = to;
                bool isCurrentNotNull = current != null;

                // Dropping outside any item targets the root. For example, a top-level item
                // dropped on blank space gets the root as both source and destination, so it is
                // removed and re-added at the end.
                if (to == null)
                {
                    if (isCurrentNotNull)
                    {
                        destItemCon = TreeViewRoot;
                    }
                    else
                    {
                        removeItemsCon = TreeViewRoot;
                        destItemCon = TreeViewRoot;
                    }
                }

                if (!isCurrentNotNull)
                {
                    removeItemsCon = TreeViewRoot;
                }

                // Refuses a drop into the dragged item's own subtree, which would make it its own
                // descendant; this early return leaves _isDragging unchanged.
                var added = IsChildOf(_draggedItem, destItemCon!);
                if (added)
                {
                    return;
                }

                removeItemsCon?.Items.Remove(_draggedItem);
                destItemCon?.Items.Add(_draggedItem);
            }

            _isDragging = false;
        }

        /// <summary>
        /// Walks the Items depth first and compares by reference, returning true at the first match
        /// at any depth and false for an empty subtree.
        /// </summary>
        private bool IsChildOf(ItemsControl itemToRemove, ItemsControl to)
        {
            foreach (var item in itemToRemove.Items)
            {
                if (item == to)
                {
                    return true;
                }

                if(item is ItemsControl inItem && IsChildOf(inItem, to))
                {
                    return true;
                }
            }

            return false;
        }

        private void TreeViewRoot_DragLeave(object sender, DragEventArgs e)
        {
            var parent = FindAncestor<EditableTreeViewItem>((DependencyObject)e.OriginalSource);
            if (parent != null)
            {
                parent.Background = Brushes.Transparent;
            }
            _isDragging = false;
        }

        private void TreeViewRoot_DragEnter(object sender, DragEventArgs e)
        {
            _isDragging = true;
        }

        /// <summary>
        /// Moves the item only when both the target and the dragged item's parent are
        /// TreeViewItems; a top-level item is left in place.
        /// </summary>
        private void TreeView_Drop(object sender, DragEventArgs e)
        {
            var to = FindAncestor<TreeViewItem>((DependencyObject)e.OriginalSource);
            if (to != null && _draggedItem is not null)
            {
                var parent = FindAncestor<TreeViewItem>(_draggedItem);
                if (parent != null)
                {
                    parent.Items.Remove(_draggedItem);
                    to.Items.Add(_draggedItem);
                }
            }

            _isDragging = false;
        }

        /// <summary>
        /// Starts from the parent of current, so current itself is never returned; returns null
        /// when no ancestor of type T exists.
        /// </summary>
        private static T? FindAncestor<T>(DependencyObject current)
        where T : DependencyObject
        {
            while (current != null)
            {
                current = VisualTreeHelper.GetParent(current);
                if (current is T)
                {
                    return current as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Raised with the new text and this control as sender whenever an item reports a change.
        /// </summary>
        public event EventHandler<string> OnItemTextChanged;

        private void OnTreeViewItemTextChanged(object sender, String changedText)
        {
            RaiseTextChanged(changedText);
        }

        private void RaiseTextChanged(string changedText)
        {
            OnItemTextChanged?.Invoke(this, changedText);
        }

        /// <summary>
        /// Registers a bubbling routed event under the same name as the CLR event, using the
        /// RoutedEventHandler signature.
        /// </summary>
        public static readonly RoutedEvent OnItemTextChangedEvent = EventManager.RegisterRoutedEvent("OnItemTextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DragNDropModificationTreeView));
    }
}
