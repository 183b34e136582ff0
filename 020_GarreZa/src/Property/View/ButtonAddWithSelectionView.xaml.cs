/*
 * Code-behind for a property-grid editor with a combo box; its remove handler clears the combo
 * box's current selection.
 */
using System.Windows;
using System.Windows.Controls;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.View;

/// <summary>
/// Interaction logic for ButtonAddWithSelectionView.xaml
/// </summary>
public partial class ButtonAddWithSelectionView : PropertyUserControl
{
    public ButtonAddWithSelectionView()
    {
        InitializeComponent();
    }

    private void ButtonOpenWindow_Click(object sender, RoutedEventArgs e)
    {
        
    }

    private void ButtonRemoveSelectedItem_Click(object sender, RoutedEventArgs e)
    {
        // The null check skips clearing when the named combo box has not been created.
        if (ComboBoxSelectedItem != null)
        {
            ComboBoxSelectedItem.SelectedItem = null;
        }
    }
}
