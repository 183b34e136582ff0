using System.Windows;
using System.Windows.Controls;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.View;

/// <summary>
/// Decision-path editor: mode selector (Zone / Parameter / Variable), entity combo,
/// and an invert checkbox. Raises an ItemChanged so the grid propagates to the
/// underlying DecisionPathSelection.
/// </summary>
public partial class DecisionPathView : PropertyUserControl
{
    public DecisionPathView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// This sends the selection object the grid already holds as NewValue, with no OldValue. The
    /// grid is told the object changed in place, not that it was replaced. Nothing is raised when
    /// there is no item or the value has another type.
    /// </summary>
    private void RaiseChanged()
    {
        if (Item == null)
            return;

        if (Item.Value is DecisionPathSelection selection)
        {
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

    private void PathType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selection = Item?.Value as DecisionPathSelection;
        if (selection == null)
            return;

        // Read the new path type directly from the combobox — do not rely on the
        // selection's CurrentPathType which may still hold the old value at this point.
        DecisionPathSelectionSource newType;
        // Returns without switching or reporting when the combo has no value or one of another
        // type, for example while its list is cleared.
        if (((ComboBox)sender).SelectedValue is DecisionPathSelectionSource src)
            newType = src;
        else
            return;

        // Switch to the chosen mode
        if (newType == DecisionPathSelectionSource.Zone)
            selection.SelectZone();
        else if (newType == DecisionPathSelectionSource.Parameter)
            selection.SelectParameter();
        else if (newType == DecisionPathSelectionSource.Variable)
            selection.SelectVariable();

        // Reported after the mode switch, so the grid receives the selection already in its new
        // mode.
        RaiseChanged();
    }

    /// <summary>
    /// These handlers do not write to the selection. They only report the current object to the
    /// grid.
    /// </summary>
    private void Zone_SelectionChanged(object sender, SelectionChangedEventArgs e) => RaiseChanged();
    private void Parameter_SelectionChanged(object sender, SelectionChangedEventArgs e) => RaiseChanged();
    private void Variable_SelectionChanged(object sender, SelectionChangedEventArgs e) => RaiseChanged();
    private void Inverted_Click(object sender, RoutedEventArgs e) => RaiseChanged();
}
