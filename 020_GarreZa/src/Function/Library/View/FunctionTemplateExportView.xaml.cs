/*
 * Offers export of the function templates in one collection. The collection id creates the view
 * model, and the export button calls its Export. Checking or unchecking a checkbox wired to these
 * handlers asks the view model to recompute whether export is enabled. A save only clears the
 * unsaved flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using GarreZa.Function.Library.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Function.Library.View;

public partial class FunctionTemplateExportView : EditorElementUserControl
{
    private FunctionTemplateExportViewModel _vm;

    public FunctionTemplateExportView(FunctionTemplateCollectionId id)
    {
        InitializeComponent();
        _vm = Initialize<FunctionTemplateExportViewModel, FunctionTemplateCollectionId>(id);
    }

    private void ButtonExport_Click(object sender, RoutedEventArgs e)
    {
        _vm.Export();
    }

    /// <summary>
    /// Checked and unchecked lead to the same recompute, so the enabled state follows the current
    /// selection either way.
    /// </summary>
    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
        _vm.RefreshExportEnableState();
    }

    private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
    {
        _vm.RefreshExportEnableState();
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

    /// <summary>
    /// Every editor command gets an empty response, since this view has no undo state.
    /// </summary>
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
