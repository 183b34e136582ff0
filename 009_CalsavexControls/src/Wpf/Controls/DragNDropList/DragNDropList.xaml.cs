/*
 * A WPF list whose entries can be dragged and dropped back into it. A left-button mouse move on an
 * item starts a move drag carrying that item's data context. A drop inserts the dragged data
 * before the item under the mouse. Leaving the control while a drag is flagged removes the
 * selected item. SetDraggingState keeps the blue border and the _isDragging flag in step.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

namespace Calsavex.Controls.Wpf.Controls.DragNDropList;

public partial class DragNDropList
{
    public DragNDropList()
    {
        InitializeComponent();
    }

    public void Add(string item)
    {
        ListViewContent.Items.Add(item);
    }

    /// <summary>
    /// Read by Root_MouseLeave to decide whether the selected item is removed.
    /// </summary>
    private bool _isDragging;

    private void ListViewItem_MouseMove(object sender, MouseEventArgs e)
    {
        if (e.LeftButton != MouseButtonState.Pressed) return;
        if (sender is not FrameworkElement fe) return;
        SetDraggingState(true);
        // The DataContext becomes the drag payload that ListView_Drop reads back.
        DragDrop.DoDragDrop(fe, fe.DataContext, DragDropEffects.Move);
    }

    private void ListView_Drop(object sender, DragEventArgs e)
    {
        // Find the item we need to insert our dragged item at.
        var index = 0;
        // Stops at the first item whose container has the mouse over it. With three items and the
        // mouse on the second, index is 1. If no item matches, index equals Items.Count and the
        // drop appends.
        foreach (var item in ListViewContent.Items)
        {
            if (ListViewContent.ItemContainerGenerator.ContainerFromItem(item) is ListViewItem listViewItem &&
                listViewItem.IsMouseOver)
            {
                break;
            }

            index++;
        }

        // Takes the payload in the first format the data object reports.
        var arrFormats = e.Data.GetFormats(); var dropData = e.Data.GetData(arrFormats[0]);

        // The dragged entry is not removed at its old position here.
        ListViewContent.Items.Insert(index, dropData);

        ListViewContent.BorderBrush = Brushes.Transparent;
        _isDragging = false;
    }

    private void ListView_DragOver(object sender, DragEventArgs e) {}

    private void ListViewContent_DragLeave(object sender, DragEventArgs e)
    {
        SetDraggingState(false);
    }

    private void ListViewContent_DragEnter(object sender, DragEventArgs e)
    {
        SetDraggingState(true);
    }

    private void Root_MouseLeave(object sender, MouseEventArgs e)
    {
        if (ListViewContent is not null &&
            ListViewContent.SelectedItem is not null &&
            _isDragging)
        {
            // Runs only when a drag is flagged and an item is selected.
            ListViewContent.Items.Remove(ListViewContent.SelectedItem);
        }

        SetDraggingState(false);
    }

    private void SetDraggingState(bool isDragging)
    {
        if(isDragging)
        {
            ListViewContent.BorderBrush = Brushes.Blue;
        }
        else
        {
            ListViewContent.BorderBrush = Brushes.Transparent;
        }
        
        _isDragging = isDragging;
    }
}
