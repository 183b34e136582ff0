/*
 * Code-behind for a dialog control where the user picks a language, built from the list of
 * languages already present. OK, Cancel and a double-click on the list close the dialog by setting
 * WindowBehavior.DialogResult. The save, close, reload and command hooks do no work of their own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bridelor.Project.Model.Types;
using GarreZa.Features.Localization.ViewModel;
using GarreZa.Windows;

namespace GarreZa.Features.Localization.View;

public partial class AddLanguageView : ContainerWindowUserControl
{
    private readonly AddLanguageViewModel _vm;

    public AddLanguageView(List<LanguageCodeIdentifier> existingLanguages)
    {
        InitializeComponent();
        _vm = Initialize<AddLanguageViewModel, List<LanguageCodeIdentifier>>(existingLanguages);
    }
    /// <summary>
    /// Returns an empty list, so this control adds no buttons of its own.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    /// <summary>
    /// Any action other than OK or Cancel falls through with no effect.
    /// </summary>
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            WindowBehavior.DialogResult = true;
            return;
        }
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            return;
        }
    }

    /// <summary>
    /// A double-click on a list entry accepts the dialog just as OK does.
    /// </summary>
    private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        WindowBehavior.DialogResult = true;
    }

    public override Task OnSaveAsync()
    {
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }
    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<Shell.View.Editor.IEditorCommandResponse> OnSendCommand(Shell.View.Editor.IEditorCommand command)
    {
        return Task.FromResult(Shell.View.Editor.EditorCommandResponse.Empty());
    }
}
