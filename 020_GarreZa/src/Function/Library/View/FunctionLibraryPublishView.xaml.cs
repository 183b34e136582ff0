/*
 * Lets the user publish one function library within a project configuration. The two ids create
 * the view model. Each change in the version box is forwarded to it, and the publish button awaits
 * its Publish call. A save only clears the unsaved flag, because the view keeps nothing to store.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using GarreZa.Function.Library.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;

namespace GarreZa.Function.Library.View;

public partial class FunctionLibraryPublishView : EditorElementUserControl
{
    private FunctionLibraryPublishViewModel _vm;

    public FunctionLibraryPublishView(ProjectConfigurationId projectConfigId, FunctionLibraryId libId)
    {
        InitializeComponent();
        _vm = Initialize<FunctionLibraryPublishViewModel, (ProjectConfigurationId, FunctionLibraryId)>((projectConfigId,libId));
    }

    /// <summary>
    /// This is async void, so the click returns to the UI at once and the publish continues in the
    /// background.
    /// </summary>
    private async void ButtonPublish_Click(object sender, RoutedEventArgs e)
    {
        await _vm.Publish();
    }

    /// <summary>
    /// Fires on every keystroke, so the view model sees each intermediate text, including an empty
    /// one.
    /// </summary>
    private void TextBoxVersion_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        _vm.VersionTextChanged(TextBoxVersion.Text);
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

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
