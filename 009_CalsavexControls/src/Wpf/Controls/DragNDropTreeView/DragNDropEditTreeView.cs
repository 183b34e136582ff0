using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Calsavex.Controls.Wpf.Controls.DragNDropTreeView
{
    /// <summary>
    /// Der DragNDropEditTreeView ist ein erweiterter TreeView der Drag & Drop in einer Listenansicht bietet durch das 
    /// dazugehörige TreeViewItem DragNDropTreeViewItem. Es ist auch möglich einzelne Inhalte innerhalb einer Liste zu
    /// bearbeiten, wird der Inhalt mehrmals Betätigt so wird die Ansicht des Feldes von Inhalt auf ein TextFeld gewechselt,
    /// das es ermöglicht den aktuellen Inhalt zu ändern. Die Änderung wird mit Enter oder wenn man woanders den Fokus setzt 
    /// übernommen.
    /// </summary>
    public class DragNDropEditTreeView : TreeView
    {
        /// <summary>
        /// Set once a drag has started. It blocks a second DoDragDrop until the left button is seen
        /// released in OnMouseMove, or the drag leaves or drops.
        /// </summary>
        private bool _isDragging = false;
        private TreeViewItem? _draggedItem;

        public DragNDropEditTreeView()
        {
            // By default every move is allowed. Assign a predicate to restrict moves; it gets the
            // dragged item's Info and the target's Info.
            CanDrop = items => true;
            MouseMove += OnMouseMove;
            DragOver += OnDragOver;
            DragLeave += OnDragLeave;
            DragEnter += OnDragEnter;
            Drop += OnDrop;
            AllowDrop = true;
        }

        /// <summary>
        /// Boolean Wert der eine Verschiebung verbietet wenn auf false gesetzt. Initiciell auf true gesetzt.
        /// Mit einem Delegat kann die Bedingung festgelegt werden. 
        /// </summary>
        public Predicate<(IItemInfo itemToMove, IItemInfo to)> CanDrop { get; set; }

        private void OnMouseMove(object sender, MouseEventArgs e)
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
                    var item = FindAncestor<TreeViewItem>((DependencyObject)e.OriginalSource);
                    if (item != null)
                    {
                        // An item in edit mode is never dragged, so mouse moves inside its text
                        // box start no drag.
                        if (item is DragNDropModificationTreeView.EditableTreeViewItem eItem && eItem.IsInEditMode)
                        {
                            return;
                        }

                        _draggedItem = item;
                        // DoDragDrop runs a modal loop and returns only when the drag ends. So
                        // _isDragging becomes true afterwards and stays true until the mouse
                        // button is released.
                        DragDrop.DoDragDrop(item, item.Header, DragDropEffects.Move);
                        _draggedItem = null;
                        _isDragging = true;
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            var parent = FindAncestor<DragNDropTreeViewItem>((DependencyObject)e.OriginalSource);
            if (parent != null)
            {
                parent.Background = Brushes.LightGray;
            }
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
            var parent = FindAncestor<DragNDropTreeViewItem>((DependencyObject)e.OriginalSource);
            if (parent != null)
            {
                parent.Background = Brushes.Transparent;
            }

            _isDragging = false;
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            _isDragging = true;
            var to = FindAncestor<DragNDropTreeViewItem>((DependencyObject)e.OriginalSource);
            // Move is offered only when both the dragged item and the target are
            // DragNDropTreeViewItems and CanDrop agrees; anything else shows None.
            if (_draggedItem is DragNDropTreeViewItem item && to != null && CanDrop((item.Info, to.Info)))
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            var to = FindAncestor<DragNDropTreeViewItem>((DependencyObject)e.OriginalSource)!;
            if (to != null && _draggedItem is not null)
            {
                // The rule is checked again on drop because the effect set in OnDragEnter does not
                // prevent Drop. A dragged item that is not a DragNDropTreeViewItem skips the rule.
                if (_draggedItem is DragNDropTreeViewItem item && !CanDrop((item.Info, to.Info)))
                {
                    return;
                }

                // FindAncestor starts at the visual parent, so this yields the item that contains
                // the dragged one, not the dragged item itself.
                var parent = FindAncestor<DragNDropTreeViewItem>(_draggedItem);
                if (parent != null)
                {
                    // A drop onto the item's own parent or onto the item itself changes nothing.
                    if (parent != to && parent != _draggedItem && to != _draggedItem && !IsChildOf(_draggedItem, to))
                    {
                        // The item is removed first: an element can belong to only one
                        // ItemsControl, so adding it while it is still in another one throws.
                        parent.Items.Remove(_draggedItem);
                        to.Items.Add(_draggedItem);
                        to.ExpandSubtree();
                        return;
                    }
                }
                else
                {
                    // With no enclosing item, the dragged item sits at the top level and is taken
                    // from the tree view's own Items.
                    var treeView = FindAncestor<TreeView>(_draggedItem);
                    if (treeView != null && to != _draggedItem && !IsChildOf(_draggedItem, to))
                    {
                        treeView.Items.Remove(_draggedItem);
                        to.Items.Add(_draggedItem);
                        to.ExpandSubtree();
                        return;
                    }
                }
            }

            // This is reached only when no move happened; every successful move returns earlier.
            _isDragging = false;
        }

        private bool IsChildOf(ItemsControl itemToRemove, ItemsControl to)
        {
            foreach (var item in itemToRemove.Items)
            {
                if (item == to)
                {
                    return true;
                }

                if (item is ItemsControl inItem && IsChildOf(inItem, to))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// The search starts at the parent of current, never at current itself. It returns null
        /// when the root is reached without a match.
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
    }

    /// <summary>
    /// Das DragNDropTreeViewItem ist das dazugehörige TreeViewItem für den DragNDropEditTreeView. Es enthält eine Info Eigenschaft
    /// die an die Funktionen Drop und OnDragEnter Übergeben wird. 
    /// </summary>
    public class DragNDropTreeViewItem: TreeViewItem 
    {
        /// <summary>
        /// Info is fixed at construction and is what CanDrop receives for this item.
        /// </summary>
        public DragNDropTreeViewItem(IItemInfo itemInfo)
        {
            Info = itemInfo;
        }

        public IItemInfo Info { get; }
    }
}
