/*
 * Holds the error list entries apart from the view, so entries reported before a view registers
 * are shown once it does. Each change updates the stored list first and then, if a view is
 * registered, updates that view on its dispatcher. Double clicking an entry opens its project item
 * through the shell service.
 */
using Bridelor.Project.Model.Ids;
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Controls.ErrorList.View;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Shell.View.Service;

namespace GarreZa.Features.ErrorHandling;

/// <summary>
/// Keeps the entries of the error list, so the list shows them whenever it is opened, and opens the
/// project item of an entry that is double clicked.
/// </summary>
internal class ErrorListController : IErrorListController
{
    private readonly IShellUiService _shellUiService;
    private readonly List<ErrorListEntry> _entries = [];
    private ErrorListView? _view;

    public ErrorListController(IShellUiService shellUiService)
    {
        _shellUiService = shellUiService;
    }

    public void RegisterErrorView(ErrorListView errorListView)
    {
        _view = errorListView;
        _view.SelectedItemDoubleClick += (_, entry) => _shellUiService.OpenProjectItem(new TreeViewItemInfo
        {
            ProjectConfigurationId = entry.ProjectId,
            TypeId = entry.TypeId,
            InstanceId = new TreeViewItemInstanceId(entry.InstanceId.Guid),
            Name = entry.ErrorSource
        });
        // ToList passes a copy, so the view does not share the stored list.
        _view.AddEntries(_entries.ToList());
    }

    void IErrorListController.Replace(ProjectItemTypeId type, List<ErrorListEntry> entries)
    {
        // Only entries of the given item type are swapped; for example, replacing type A keeps
        // every type B entry.
        _entries.RemoveAll(entry => entry.TypeId.Equals(type));
        _entries.AddRange(entries);
        OnView(view => view.Replace(type, entries));
    }

    void IErrorListController.Replace(List<ErrorListEntry> entries)
    {
        _entries.Clear();
        _entries.AddRange(entries);
        OnView(view =>
        {
            view.ClearEntries();
            view.AddEntries(entries);
        });
    }

    void IErrorListController.Clear()
    {
        _entries.Clear();
        OnView(view => view.ClearEntries());
    }

    private void OnView(Action<ErrorListView> action)
    {
        if (_view is { } view)
        {
            // Invoke runs the action synchronously on the view's UI thread, so entries can be
            // reported from other threads.
            view.Dispatcher.Invoke(() => action(view));
        }
    }
}
