/*
 * Edits one process value connection collection through a tree of connections and a details pane
 * for the selected one. Each add, rename, delete or paste in the tree, and each edit the details
 * pane reports, first changes the view model, then stores the view model's data in a bounded undo
 * cache and redraws the tree. The number of cached entries decides the unsaved-changes flag. Undo
 * and Redo commands load a stored snapshot back into the view model and redraw both panes without
 * storing a new entry.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.View;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Features.ProcessValues.ViewModel;
using GarreZa.Features.UndoRedo;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.ProcessValues.View;

/// <summary>
/// The editor of a process value connection collection: the connections on the left, the selected
/// one on the right. Each change is a checkpoint for undo and redo.
/// </summary>
public partial class ProcessValueConnectionView : EditorElementUserControl
{
    private const int UndoRedoCacheCapacity = 15;

    private readonly ProcessValueConnectionViewModel _vm;
    private readonly GroupedItemsControl _groupedItemsControl = new(GroupedItemsControlConfig.Default());
    private readonly UndoRedoCache<IEnumerable<ProcessValueConnectionDto>> _undoRedoCache = new(UndoRedoCacheCapacity);

    public ProcessValueConnectionView(ProcessValueConnectionCollectionId collectionId)
    {
        InitializeComponent();
        GroupedItemsUserControl.Content = _groupedItemsControl;
        // The view model is created for the collection id, and the callback it gets records a
        // checkpoint and redraws the tree.
        _vm = Initialize<ProcessValueConnectionViewModel, ProcessValueConnectionCollectionId>(collectionId, _ => SetItemsWithUndoRedoCheckpoint());

        _groupedItemsControl.SelectionChanged += GroupedItemsControl_SelectionChanged;
        _groupedItemsControl.AddNewItemClicked += GroupedItemsControl_AddNewItemClicked;
        _groupedItemsControl.ItemRenamed += GroupedItemsControl_RenameClicked;
        _groupedItemsControl.ItemsDeleted += GroupedItemsControl_DeleteClicked;
        _groupedItemsControl.ItemsCopied += GroupedItemsControl_Copy;
        _groupedItemsControl.ItemsPasted += GroupedItemsControl_Paste;
    }

    private void SetItems() => _groupedItemsControl.SetItems(GroupedItemsMapper.Map(_vm.Connections));

    private void SetItemsWithUndoRedoCheckpoint()
    {
        // The snapshot is taken after the view model already holds the change, so each entry is
        // the state after one edit.
        _undoRedoCache.Add(_vm.GetData());
        SetItems();
        // A single entry counts as unchanged. For example, after the first checkpoint the count is
        // 1 and the flag is false; after one rename it is 2 and the flag turns true.
        HasUnsavedChanges = _undoRedoCache.CountEntries > 1;
    }

    private void GroupedItemsControl_AddNewItemClicked(object? sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        _vm.Add();
        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_DeleteClicked(object? sender, List<GroupedTreeViewItemInfo> e)
    {
        foreach (var item in e)
        {
            _vm.Delete(item);
        }

        // The pane may show a connection that was just deleted, so it is emptied.
        DetailsUserControl.Content = null;
        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_RenameClicked(object? sender, GroupedTreeViewItemInfo e)
    {
        _vm.Rename(e);
        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_Copy(object? sender, List<GroupedTreeViewItemInfo> e)
    {
        // Clearing first makes each copy replace the view model's clipboard instead of adding to
        // it.
        _vm.ClearClipboard();
        foreach (var item in e)
        {
            _vm.Copy(item);
        }
    }

    private void GroupedItemsControl_Paste(object? sender, (GroupedTreeViewItemInfo target, List<GroupedTreeViewItemInfo> copiedItems) e)
    {
        // The clipboard is refilled from the items the control hands over, so the paste uses them
        // and not an earlier copy.
        _vm.ClearClipboard();
        foreach (var item in e.copiedItems)
        {
            _vm.Copy(item);
        }

        _vm.Paste();
        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_SelectionChanged(object? sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        if (e.HasValue)
        {
            _vm.SetSelectedConnection(e.Value);
            RefreshDetailsView();
        }
    }

    private void RefreshDetailsView()
    {
        if (DetailsUserControl.Content is ProcessValueConnectionDetailsView view)
        {
            // The old pane is detached and disposed before it is replaced, so its later updates
            // record no checkpoints.
            view.DetailsUpdated -= DetailsUpdated;
            view.Dispose();
        }

        DetailsUserControl.Content = null;
        if (_vm.SelectedConnection is null) return;

        var detailsView = new ProcessValueConnectionDetailsView(_vm.SelectedConnection, _vm.Connections);
        detailsView.DetailsUpdated += DetailsUpdated;
        DetailsUserControl.Content = detailsView;
    }

    private void DetailsUpdated(object? sender, ProcessValueConnectionTableEntry e) => SetItemsWithUndoRedoCheckpoint();

    public override async Task OnSaveAsync()
    {
        await _vm.OnSaveAsync();
        HasUnsavedChanges = false;
    }

    public override Task OnClosedAsync()
    {
        _groupedItemsControl.SelectionChanged -= GroupedItemsControl_SelectionChanged;
        _groupedItemsControl.AddNewItemClicked -= GroupedItemsControl_AddNewItemClicked;
        _groupedItemsControl.ItemRenamed -= GroupedItemsControl_RenameClicked;
        _groupedItemsControl.ItemsDeleted -= GroupedItemsControl_DeleteClicked;
        _groupedItemsControl.ItemsCopied -= GroupedItemsControl_Copy;
        _groupedItemsControl.ItemsPasted -= GroupedItemsControl_Paste;
        return Task.CompletedTask;
    }

    public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        // Other command types give null, as does any Undo or Redo the cache answers with null, and
        // then nothing changes.
        var data = command.Type == EditorCommandType.Undo ? _undoRedoCache.Undo()
            : command.Type == EditorCommandType.Redo ? _undoRedoCache.Redo()
            : null;
        if (data is not null)
        {
            // A restored snapshot is not added to the cache, so stepping through history creates
            // no entries. The details pane is rebuilt because the selected connection's data may
            // differ.
            await _vm.SetData(data);
            SetItems();
            RefreshDetailsView();
        }

        return EditorCommandResponse.Empty();
    }
}
