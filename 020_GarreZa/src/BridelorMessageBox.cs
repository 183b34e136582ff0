using System.Windows;

namespace GarreZa;

/// <summary>
/// The answers of <see cref="BridelorMessageBox.ShowYesNoCancelMessage"/>.
/// </summary>
internal enum BridelorMessageBoxResult
{
    Yes,
    No,
    Cancel
}

/// <summary>
/// The studio's message boxes.
/// </summary>
internal static class BridelorMessageBox
{
    private const string Caption = "GarreZa";

    /// <summary>
    /// The owner may be a window or an element inside one (a dialog's content); without one the
    /// main window owns the box.
    /// </summary>
    private static MessageBoxResult Show(string message, MessageBoxButton buttons, MessageBoxImage image, DependencyObject? owner = null, string caption = Caption)
    {
        Window? window = (owner is null ? null : Window.GetWindow(owner)) ?? Application.Current?.MainWindow;
        return window is null
            ? MessageBox.Show(message, caption, buttons, image)
            : MessageBox.Show(window, message, caption, buttons, image);
    }

    /// <summary>
    /// Shows an error that the user confirms with OK.
    /// </summary>
    public static void ShowErrorMessageToConfirm(string message, DependencyObject? owner = null) =>
        Show(message, MessageBoxButton.OK, MessageBoxImage.Error, owner);

    public static void ShowErrorMessageToConfirm(string caption, string message) =>
        Show(message, MessageBoxButton.OK, MessageBoxImage.Error, caption: caption);

    public static void ShowAlertMessage(string message, DependencyObject? owner = null) =>
        Show(message, MessageBoxButton.OK, MessageBoxImage.Exclamation, owner);

    /// <summary>
    /// Shows the message with the exception's message below it.
    /// </summary>
    public static void ShowAlertMessage(string message, Exception exception) =>
        ShowAlertMessage(message + Environment.NewLine + Environment.NewLine + exception.Message);

    public static void ShowInfoMessage(string message) =>
        Show(message, MessageBoxButton.OK, MessageBoxImage.Information);

    public static void ShowInformationMessage(string message) => ShowInfoMessage(message);

    public static void ShowSuccessMessage(string message, DependencyObject? owner = null) =>
        Show(message, MessageBoxButton.OK, MessageBoxImage.Information, owner);

    public static void ShowWarningMessage(string message) =>
        Show(message, MessageBoxButton.OK, MessageBoxImage.Warning);

    public static MessageBoxResult ShowOkCancelMessage(string message) =>
        Show(message, MessageBoxButton.OKCancel, MessageBoxImage.Question);

    public static MessageBoxResult ShowYesNoMessage(string message) =>
        Show(message, MessageBoxButton.YesNo, MessageBoxImage.Question);

    /// <summary>
    /// True when the user answers Yes.
    /// </summary>
    public static bool ShowMessageConfirmYesNo(string message) => ShowYesNoMessage(message) == MessageBoxResult.Yes;

    public static BridelorMessageBoxResult ShowYesNoCancelMessage(string message) =>
        Show(message, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) switch
        {
            MessageBoxResult.Yes => BridelorMessageBoxResult.Yes,
            MessageBoxResult.No => BridelorMessageBoxResult.No,
            _ => BridelorMessageBoxResult.Cancel
        };
}
