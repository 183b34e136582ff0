using System.Windows;
using System.Windows.Controls;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.View;

/// <summary>
/// Editor for <see cref="OutputModeSelection"/>.
/// User chooses digital or analog; for analog an output parameter is chosen.
/// </summary>
public partial class OutputModeView : PropertyUserControl
{
    public OutputModeView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Propagates the current value of Item.Value up through the property grid as a change event.
    /// Uses the actual object in Item.Value directly so that property changes are always visible.
    /// </summary>
    private void RaiseChanged()
    {
        // Nothing is raised when no item is bound or Item.Value is not an OutputModeSelection.
        if (Item == null)
            return;

        if (Item.Value is OutputModeSelection selection)
        {
            // OldValue stays unset because the same object is edited in place.
            RaiseItemChangedEvent(new PropertyEditEndedEventArgs
            {
                NewValue = selection,
                PropertyName = Item.Name,
            });
        }
    }

    // ------------------------------------------------------------------------
    // Event handlers
    // ------------------------------------------------------------------------

    private void SelectDigital_Click(object sender, RoutedEventArgs e)
    {
        var selection = Item?.Value as OutputModeSelection;
        if (selection == null)
            return;
        // The mode is switched on the shared object before reporting, so the grid sees the new
        // mode.
        selection.SelectDigital();
        RaiseChanged();
    }

    private void SelectAnalog_Click(object sender, RoutedEventArgs e)
    {
        var selection = Item?.Value as OutputModeSelection;
        if (selection == null)
            return;
        selection.SelectAnalogParameter();
        RaiseChanged();
    }

    private void Parameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Reports only; this handler does not write the chosen parameter to the selection.
        RaiseChanged();
    }
}
