/*
 * Code-behind for the function import editor element. UI events are forwarded to
 * FunctionImportViewModel, which holds the chosen format, file and library. Browse opens a file
 * dialog for the currently selected format. Import runs asynchronously. The checkboxes recompute
 * whether import is enabled. LoadData and GetData expose the view model's library collection
 * through IFunctionDataProvider. The editor lifecycle overrides are empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Driver.DriverEditor.ViewModel;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Driver.DriverEditor.View;

public partial class FunctionImportView : EditorElementUserControl, IFunctionDataProvider
{
    private readonly FunctionImportViewModel _vm;
        
    public FunctionImportView(ObservableCollection<FunctionLibraryDto> libraries)
    {
        InitializeComponent();
        _vm = Initialize<FunctionImportViewModel, ObservableCollection<FunctionLibraryDto>>(libraries);
    }
        
    /// <summary>
    /// Passes the view model's own SelectedFormat back into it, so the dialog uses whatever format
    /// is selected at the moment of the click.
    /// </summary>
    private void ButtonBrowse_Click(object sender, RoutedEventArgs e)
    {
        _vm.OpenFileDialog(_vm.SelectedFormat);
    }
        
    /// <summary>
    /// An async void handler is required by the event signature, so an exception from Import
    /// surfaces on the UI thread's context instead of being awaited by a caller.
    /// </summary>
    private async void ButtonImport_Click(object sender, RoutedEventArgs e)
    {
        await _vm.Import();
    }
        
    /// <summary>
    /// Unchecked and Checked trigger the same recompute of the import button state.
    /// </summary>
    private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
    {
        _vm.SetImportButtonIsEnabled();
    }

    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
        _vm.SetImportButtonIsEnabled();
    }

    public void LoadData(ObservableCollection<FunctionLibraryDto> libraries)
    {
        _vm.LoadData(libraries);
    }

    public ObservableCollection<FunctionLibraryDto> GetData()
    {
        return _vm.GetData();
    }

    /// <summary>
    /// Only records the new id/name pair, and removes and non-matching items are ignored; unlike
    /// the export view, it does not refresh entries here.
    /// </summary>
    private void ComboboxLibraries_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.Count > 0)
        {
            if (e.AddedItems[0] is KeyValuePair<FunctionLibraryId, string> selectedLibrary)
            {
                _vm.LastSelectedLibrary = selectedLibrary;
            }
        }
    }

    /// <summary>
    /// No save, close, reload or command handling is needed; OnSendCommand answers every command
    /// with an empty response.
    /// </summary>
    public override Task OnSaveAsync()
    {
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
