/*
 * Content for a message-only warning dialog. The constructor builds the XAML, gets its view model
 * through Initialize and sets the message on it. Only an OK action closes the window with a true
 * result.
 */
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using GarreZa.Shell.ViewModel.User;

namespace GarreZa.Shell.View.User;

/// <summary>
/// Interaction logic for WarningView.xaml
/// </summary>
public partial class WarningView : ContainerWindowUserControl
{
    private readonly WarningViewModel _vm;

    public WarningView(string message)
    {
        InitializeComponent();
        _vm = Initialize<WarningViewModel>();

        // Set data
        _vm.Message = message;
    }

    /// <summary>
    /// Supplies no button configs to the hosting window.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        // No buttons needed
        return new List<WindowButtonConfig>();
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            // Tag and DialogResult are both set before Close so the caller can read a positive
            // answer afterwards.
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
        // Any close path ends by setting DialogResult to false.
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
