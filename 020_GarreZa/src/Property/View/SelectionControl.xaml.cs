/*
 * A combo box editor that reports a selection change as a PropertyEditEndedEventArgs for the bound
 * Item. The constructor sets _isLoading and the Loaded handler clears it, so selections made while
 * the control initializes are not reported.
 */
using GarreZa.Controls.PropertyGrid.Editor;
using System.Windows;

namespace GarreZa.Property.View;

/// <summary>
/// Interaction logic for SelectionControl.xaml
/// </summary>
public partial class SelectionControl : PropertyUserControl
{
    private bool _isLoading;
    public SelectionControl()
    {
        _isLoading = true;
        InitializeComponent();
    }

    private void ComboBoxSelection_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        if (_isLoading)
        {
            return;
        }

        if (Item == null)
        {
            return; 
        }

        object? oldValue = null;
        // Only the first removed and first added items are used. If none exists, the value stays
        // null; for example, a first selection from an empty box reports OldValue null.
        if (e.RemovedItems.Count > 0)
        {
            oldValue = e.RemovedItems[0];
        }

        object? newValue = null;
        if (e.AddedItems.Count > 0)
        {
            newValue = e.AddedItems[0];
        }

        PropertyEditEndedEventArgs eventArgs = new PropertyEditEndedEventArgs()
        {
            OldValue = oldValue,
            NewValue = newValue,
            PropertyName = Item.Name,
        };

        RaiseItemChangedEvent(eventArgs);
    }

    private void PropertyUserControl_Loaded(object sender, RoutedEventArgs e)
    {
        _isLoading = false;
    }
}
