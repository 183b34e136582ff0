using System.Windows;
using System.Windows.Controls;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.View;

/// <summary>
/// Editor for <see cref="InputModeSelection"/>.
/// User picks digital or analog mode via radio buttons, then selects an analog function,
/// a parameter and optional window limits.
/// </summary>
public partial class InputModeView : PropertyUserControl
{
    public InputModeView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Propagates the current value of Item.Value up through the property grid as a change event.
    /// Uses the actual object in Item.Value directly so that property changes are always visible.
    /// </summary>
    private void RaiseChanged()
    {
        if (Item == null)
            return;

        if (Item.Value is InputModeSelection selection)
        {
            // OldValue is left unset because the selection is edited in place; old and new would
            // be the same object.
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
        var selection = Item?.Value as InputModeSelection;
        if (selection == null)
            return;
        selection.SelectDigital();
        RaiseChanged();
    }

    private void SelectAnalog_Click(object sender, RoutedEventArgs e)
    {
        var selection = Item?.Value as InputModeSelection;
        if (selection == null)
            return;
        // Analog parameter mode is the only analog mode these handlers ever choose.
        selection.SelectAnalogParameter();
        RaiseChanged();
    }

    private void AnalogFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selection = Item?.Value as InputModeSelection;
        // Reapplies analog parameter mode only when it is already active, so a function change
        // never moves a digital selection to analog.
        if (selection != null && selection.IsAnalogParameter)
            selection.SelectAnalogParameter();
        // Reported in both cases, even when the selection was left untouched.
        RaiseChanged();
    }

    private void Parameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The parameter and window combos only report here; these handlers never write to the
        // selection object.
        RaiseChanged();
    }

    private void WindowLow_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        RaiseChanged();
    }

    private void WindowHigh_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        RaiseChanged();
    }
}
