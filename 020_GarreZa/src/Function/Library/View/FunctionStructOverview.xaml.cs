/*
 * Shows the names of the function structs in one collection as a plain list. The constructor gets
 * the shared struct service and starts loading, and the list is filled in item order once Get
 * completes. A save only clears the unsaved flag, and the close, reload and command callbacks do
 * no work.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading.Tasks;
using Calsavex.Logging;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Function.Library.View;

public partial class FunctionStructOverview : EditorElementUserControl
{
    private Bridelor.Project.Model.Service.IFunctionStructService _functionStructService;

    public FunctionStructOverview(FunctionStructCollectionId id)
    {
        InitializeComponent();
        _functionStructService = ServiceAdapter.GetSharedService<Bridelor.Project.Model.Service.IFunctionStructService>();
        Init(id);
    }

    /// <summary>
    /// This is async void, so the constructor returns before the list is filled, and ListBoxItems
    /// stays empty until Get completes.
    /// </summary>
    private async void Init(FunctionStructCollectionId id)
    {
        Bridelor.Project.Model.Dto.FunctionStructCollectionDto data = await _functionStructService.Get(id);
        List<string> templateNameStrings = new List<string>();
        foreach (Bridelor.Project.Model.Dto.FunctionStructDto item in data.Items)
        {
            templateNameStrings.Add(item.Name);
        }
        // A new List<string> is assigned, so later changes to the collection do not show until the
        // list is loaded again.
        ListBoxItems.ItemsSource = templateNameStrings;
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
