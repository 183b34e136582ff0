/*
 * Shows an editor panel listing the names of every function composition in one collection, loaded
 * asynchronously once at construction. The save, close, reload and command hooks do no work beyond
 * clearing the unsaved-changes flag.
 */
using System.Windows.Controls;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Function.Library.View;

public partial class FunctionCompositionOverview
    : EditorElementUserControl
{
    private IFunctionCompositionService _functionCompositionService;

    public FunctionCompositionOverview(FunctionCompositionCollectionId id)
    {
        InitializeComponent();
        _functionCompositionService = ServiceAdapter.GetSharedService<IFunctionCompositionService>();
        // Init is async void, so the constructor returns before the list is filled, and exceptions
        // from the service call do not reach the constructor's caller.
        Init(id);
    }

    private async void Init(FunctionCompositionCollectionId id)
    {
        var data = await _functionCompositionService.Get(id);
        var names = new List<string>();
        foreach (var item in data.Items)
        {
            names.Add(item.Name);
        }

        // The names keep the order of data.Items, and duplicates are listed as often as they
        // occur.
        ListBoxItems.ItemsSource = names;
    }

    public override Task OnSaveAsync()
    {
        // Saving writes nothing and only marks the editor as having no unsaved changes.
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
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
