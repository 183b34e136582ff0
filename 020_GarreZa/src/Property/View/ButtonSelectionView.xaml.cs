/*
 * Code-behind for a property-grid editor control that only loads its XAML layout in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using GarreZa.Controls.PropertyGrid.Editor;

namespace GarreZa.Property.View;

/// <summary>
/// Interaction logic for ButtonSelectionView.xaml
/// </summary>
public partial class ButtonSelectionView : PropertyUserControl
{
    public ButtonSelectionView()
    {
        InitializeComponent();
    }
}
