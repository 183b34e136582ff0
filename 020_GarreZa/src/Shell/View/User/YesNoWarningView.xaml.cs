/*
 * Content for a yes/no warning dialog. The constructor builds the XAML, gets its view model
 * through Initialize and sets the message. A Yes action closes with DialogResult and Tag true, a
 * No action closes with DialogResult false and no Tag, and other actions are ignored.
 */
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using GarreZa.Shell.ViewModel.User;

namespace GarreZa.Shell.View.User;

/// <summary>
/// Interaction logic for YesNoWarningView.xaml
/// </summary>
public partial class YesNoWarningView : ContainerWindowUserControl
{
    private readonly YesNoWarningViewModel _vm;

    public YesNoWarningView(string message)
    {
        InitializeComponent();
        _vm = Initialize<YesNoWarningViewModel>();

        // Set data
        _vm.Message = message;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonYesClicked))
        {
            // Tag set to true marks a Yes answer; the No branch leaves Tag untouched.
            WindowBehavior.Tag = true;
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }

        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonNoClicked))
        {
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
