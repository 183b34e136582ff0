using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.Overlay;

/// <summary>
/// A message laid over a document with one button that dismisses it.
/// </summary>
public partial class OverlayView : UserControl
{
    public OverlayView(string message, string buttonText)
    {
        InitializeComponent();
        TextBlockMessage.Text = message;
        ButtonAction.Content = buttonText;
    }

    public event EventHandler? ButtonClicked;

    private void ButtonAction_Click(object sender, RoutedEventArgs e) => ButtonClicked?.Invoke(this, EventArgs.Empty);
}
