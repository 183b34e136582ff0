/*
 * Code-behind for an error list editor view that hands search, filter and entry changes to its
 * ErrorListViewModel and raises SelectedItemDoubleClick for the selected grid entry. The
 * constructor creates the view model, subscribes to delayed search input, and registers the view
 * with an error list controller when the service adapter returns one. Save, reload and command
 * handling only clear the unsaved flag or return completed, empty results.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Controls.ErrorList.ViewModel;
using GarreZa.Features.ErrorHandling;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Controls.ErrorList.View;

public partial class ErrorListView
{
    private readonly ErrorListViewModel _vm;
    private IErrorListController? _errorListController;

    public ErrorListView()
    {
        InitializeComponent();
        _vm = Initialize<ErrorListViewModel>();

        SearchTextBox.TextInputDelayElapsed += SearchTextBox_TextInputDelayElapsed;

        // If no controller is returned, the view still works but is not registered with any
        // controller.
        _errorListController = ServiceAdapter.GetUiController<IErrorListController>();

        if(_errorListController != null)
        {
            _errorListController.RegisterErrorView(this);
        }
    }

    internal event EventHandler<ErrorListEntry>? SelectedItemDoubleClick;

    private string _currentSearchText = string.Empty;

    private void SearchTextBox_TextInputDelayElapsed(object? sender, string e)
    {
        // Stores the latest search text and refreshes the view model with it each time the delayed
        // text event fires.
        _currentSearchText = e;
        _vm.RefreshSearchText(_currentSearchText);
    }

    private void ButtonResetFilters_Click(object sender, RoutedEventArgs e)
    {
        _vm.ResetSeverityFilters();
    }

    private void ToggleButton_Click(object sender, RoutedEventArgs e)
    {
        _vm.RefreshEntries();
    }

    internal void ClearEntries()
    {
        _vm.ClearEntries();
    }

    internal void AddEntries(List<ErrorListEntry> entries, bool ignoreDuplicated = false)
    {
        _vm.AddEntries(entries, ignoreDuplicated);
    }

    internal void AddEntry(ErrorListEntry entry, bool ignoreDuplicated = false)
    {
        _vm.AddEntry(entry, ignoreDuplicated);
    }

    internal void RemoveAll(params ProjectItemTypeId[] typesToRemove)
    {
        _vm.RemoveAll(typesToRemove);
    }

    internal void Replace(ProjectItemTypeId type, List<ErrorListEntry> entries)
    {
        // All entries of the given type are removed before the new list is added, so that type's
        // entries are swapped while other types stay untouched. ignoreDuplicated keeps its default
        // of false here.
        _vm.RemoveAll(type);
        AddEntries(entries);
    }

    private void RadGridViewItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // A double-click with no selected entry raises no event.
        if(_vm.SelectedItem != null)
        {
            SelectedItemDoubleClick?.Invoke(sender, _vm.SelectedItem);
        }
    }

    public override Task OnSaveAsync()
    {
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        // Detaches the handler attached in the constructor.
        SearchTextBox.TextInputDelayElapsed -= SearchTextBox_TextInputDelayElapsed;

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
