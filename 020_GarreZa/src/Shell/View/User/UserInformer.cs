/*
 * Opens modal message boxes and questions built from the container-window views, each owned by and
 * centred on the application's main window. The three Inform methods pick a title resource and a
 * view and discard the result, while the three Ask methods take a caller's title and return an
 * Answer. All six go through OpenContainerWindow, which blocks until the dialog closes and pairs
 * the ShowDialog result with the last UI action the window recorded.
 */
using System.Windows;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Shell.View.Service;
using GarreZa.Shell.View.User;
using GarreZa.Windows;

namespace GarreZa.Shell.View.User;

internal static class UserInformer
{
    public static void InformUserForInformation(string message)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkButtonResizeByContent(UserResource.TitleInformation, "");
        var view = new InformationView(message);

        OpenContainerWindow(containerWindowConfig, view);
    }

    public static void InformUserForWarning(string message)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkButtonResizeByContent(UserResource.TitleWarning, "");
        var view = new WarningView(message);

        OpenContainerWindow(containerWindowConfig, view);
    }

    public static void InformUserForError(string message)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkButtonResizeByContent(UserResource.TitleError, "");
        var view = new ErrorView(message);

        OpenContainerWindow(containerWindowConfig, view);
    }

    public static Answer AskUserYesNoQuestion(string title, string question)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithYesNoButtonResizeByContent(title, "");
        var view = new YesNoConfirmationView(question);
        return OpenContainerWindow(containerWindowConfig, view);
    }

    public static Answer AskUserYesNoWarning(string title, string question)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithYesNoButtonResizeByContent(title, "");
        var view = new YesNoWarningView(question);
        return OpenContainerWindow(containerWindowConfig, view);
    }

    public static Answer AskUserOkCancelQuestion(string title, string question)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(title, "");
        var view = new OkCancelConfirmationView(question);
        return OpenContainerWindow(containerWindowConfig, view);
    }

    /// <summary>
    /// For example, if the user clicks Cancel in an OkCancelConfirmationView, the view sets
    /// DialogResult to false, so showDialog is false and, when the window recorded that click, the
    /// Answer carries ButtonCancelClicked taken from the last entry of DetectedUiActions; with no
    /// recorded action the second part is Maybe.Nothing.
    /// </summary>
    private static Answer OpenContainerWindow(ContainerWindowConfig containerWindowConfig, ContainerWindowUserControl view)
    {
        var containerWindow = new ContainerWindow(containerWindowConfig, view)
        {
            Owner = Application.Current.MainWindow,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };

        var showDialog = containerWindow.ShowDialog();

        if (containerWindow.DetectedUiActions.Any())
        {
            return Answer.Create(showDialog,
                Maybe.From(containerWindow.DetectedUiActions[containerWindow.DetectedUiActions.Count - 1].UiAction)
            );
        }
        else
        {
            return Answer.Create(showDialog, Maybe.Nothing<UiActionId>());
        }
    }
}
