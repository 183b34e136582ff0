/*
 * Content for a yes/no question dialog. The constructor builds the XAML, gets its view model
 * through Initialize and sets the question as its message. Yes closes with DialogResult and Tag
 * true; No closes with DialogResult false and leaves Tag unset; other actions do nothing.
 */
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using GarreZa.Shell.ViewModel.User;

namespace GarreZa.Shell.View.User;

/// <summary>
/// Interaction logic for YesNoConfirmationView.xaml
/// </summary>
public partial class YesNoConfirmationView : ContainerWindowUserControl
{
    private YesNoConfirmationViewModel _vm;

    public YesNoConfirmationView(string question)
    {
        InitializeComponent();
        _vm = Initialize<YesNoConfirmationViewModel>();

        // Set data
        _vm.Message = question;
    }

    /// <summary>
    /// Returns no button configs for the hosting window.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonYesClicked))
        {
            WindowBehavior.Tag = true;
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }

        // A separate if rather than else-if; one action cannot equal both Yes and No, so at most
        // one branch runs.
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
