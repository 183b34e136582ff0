/*
 * Holds helpers for dragging items of an ItemsControl such as a TreeView: finding the data item
 * under a point and refusing a drop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;

namespace Calsavex.Controls.Wpf.Controls.DragNDropModificationTreeView;

/// <summary>
/// Base specification of DragAndDrop behavior for TreeView items.
/// </summary>
public class TreeViewDragDropBehavior
{
    private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
    }

    private static object GetDataFromSourceControl(ItemsControl source, Point point)
    {
        // Walks up the visual tree from the hit element until ItemFromContainer maps an element to
        // its data item. Reaching the source control yields null, and the check runs before the
        // source is looked up; a point that hits nothing also gives null.
        var element = source.InputHitTest(point) as UIElement;
        if (element != null)
        {
            object data = DependencyProperty.UnsetValue;
            while (data == DependencyProperty.UnsetValue)
            {
                data = source.ItemContainerGenerator.ItemFromContainer(element);
                if (data == DependencyProperty.UnsetValue)
                {
                    element = VisualTreeHelper.GetParent(element) as UIElement;
                }
                if (element == source)
                {
                    return null;
                }
            }

            if (data != DependencyProperty.UnsetValue)
            {
                return data;
            }
        }

        return null;
    }

    private void Tv_Drop(object sender, DragEventArgs e)
    {
        if (sender is TreeView view)
        {
            // A drop on a TreeView is marked handled with no effect, so nothing is dropped and no
            // later handler acts on it.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }
    }
}
