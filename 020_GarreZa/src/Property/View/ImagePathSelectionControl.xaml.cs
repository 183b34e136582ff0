using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Property.View;

/// <summary>
/// Interaction logic for ImagePathSelectionControl.xaml
/// </summary>
public partial class ImagePathSelectionControl : UserControl
{
    /// <summary>
    /// A plain UserControl rather than a PropertyUserControl, so it raises no grid change events
    /// itself.
    /// </summary>
    public ImagePathSelectionControl()
    {
        InitializeComponent();
    }
}
