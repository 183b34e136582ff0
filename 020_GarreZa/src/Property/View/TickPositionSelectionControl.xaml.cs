using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Property.View;

/// <summary>
/// Interaction logic for TickPositionSelectionControl.xaml
/// </summary>
public partial class TickPositionSelectionControl : UserControl
{
    /// <summary>
    /// A plain UserControl, not a PropertyUserControl, so it has no Item and raises no edit events.
    /// </summary>
    public TickPositionSelectionControl()
    {
        InitializeComponent();
    }
}
