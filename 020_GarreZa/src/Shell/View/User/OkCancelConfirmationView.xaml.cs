/*
 * Asks an OK/Cancel question in a container window and reports the choice through DialogResult,
 * which ShowDialog hands back to UserInformer.AskUserOkCancelQuestion. The constructor loads the
 * XAML, gets an OkCancelConfirmationViewModel from the base class and sets its Message to the
 * question.
 */
using System.Windows;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using GarreZa.Shell.ViewModel.User;
using GarreZa.Shell.View.Editor;

namespace GarreZa.Shell.View.User;

public partial class OkCancelConfirmationView : ContainerWindowUserControl
{
    private readonly OkCancelConfirmationViewModel _vm;

    public OkCancelConfirmationView(string question)
    {
        InitializeComponent();
        _vm = Initialize<OkCancelConfirmationViewModel>();
        _vm.Message = question;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        // OK yields DialogResult true and Cancel yields false; any other UI action is ignored and
        // leaves the window open.
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            WindowBehavior.Tag = true;
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }

        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            // DialogResult false makes ShowDialog return false, so the caller's Answer sees a
            // refusal; Tag is left unset on this path.
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    public override Task OnSaveAsync()
    {
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        WindowBehavior.DialogResult = false;
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
