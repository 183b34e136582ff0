using System.Windows;

namespace GarreZa;

/// <summary>
/// The studio's message boxes.
/// </summary>
internal static class BridelorMessageBox
{
    /// <summary>
    /// Shows an error that the user confirms with OK.
    /// </summary>
    public static void ShowErrorMessageToConfirm(string message, Window? owner = null)
    {
        if (owner is null)
        {
            MessageBox.Show(message, "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else
        {
            MessageBox.Show(owner, message, "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
