/*
 * Shows the names of the function interfaces in one collection as a plain list. The constructor
 * gets the shared interface service and starts loading, and the list is filled in item order once
 * Get completes. The view holds nothing editable, so a save only clears the unsaved flag, and the
 * other editor callbacks finish at once.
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

public partial class FunctionInterfaceOverview : EditorElementUserControl
{
    private Bridelor.Project.Model.Service.IFunctionInterfaceService _functionInterfaceService;

    public FunctionInterfaceOverview(FunctionInterfaceCollectionId id)
    {
        InitializeComponent();
        _functionInterfaceService = ServiceAdapter.GetSharedService<Bridelor.Project.Model.Service.IFunctionInterfaceService>();
        Init(id);
    }

    /// <summary>
    /// This is async void, so the constructor returns before the list is filled, and ListBoxItems
    /// has no ItemsSource until Get completes.
    /// </summary>
    private async void Init(FunctionInterfaceCollectionId id)
    {
        Bridelor.Project.Model.Dto.FunctionInterfaceCollectionDto data = await _functionInterfaceService.Get(id);
        List<string> templateNameStrings = new List<string>();
        foreach (Bridelor.Project.Model.Dto.FunctionInterfaceDto item in data.Items)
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

    /// <summary>
    /// Every command, undo and redo included, gets an empty response.
    /// </summary>
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
