/*
 * Shows an error message in a container window: the constructor loads the XAML, obtains an
 * ErrorViewModel from the base class and sets its Message, and clicking OK marks the dialog as
 * accepted and closes it. The other overrides only fulfil the base contract: nothing is saved,
 * reloaded or handled as a command.
 */
using System.Windows;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using GarreZa.Shell.ViewModel.User;
using GarreZa.Shell.View.Editor;

namespace GarreZa.Shell.View.User;

public partial class ErrorView : ContainerWindowUserControl
{
    private readonly ErrorViewModel _vm;

    public ErrorView(string message)
    {
        InitializeComponent();
        _vm = Initialize<ErrorViewModel>();
        _vm.Message = message;
    }

    /// <summary>
    /// Adds no buttons of its own; UserInformer opens this view with a config built by
    /// DefaultWithOkButtonResizeByContent.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            WindowBehavior.Tag = true;
            WindowBehavior.DialogResult = true;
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
