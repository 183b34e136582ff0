/*
 * Hosts an editor pane that lists CMZ entries in a grouped tree, with a details pane for the
 * selected entry and snapshot-based undo and redo. Each edit event from the tree is passed to the
 * view model, and most then end in SetItemsWithUndoRedoCheckpoint, which stores the view model's
 * current DTOs as a new cache entry and rebuilds the tree. Undo and Redo commands take a stored
 * snapshot back out of the cache and load it into the view model with SetData. They then rebuild
 * the tree and the details pane without adding a checkpoint. A CmzsUpdated event from the view
 * model clears the cache and starts a fresh history from the current data.
 */
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.View;
using GarreZa.Features.CMZ.Model;
using GarreZa.Features.CMZ.ViewModel;
using GarreZa.Features.UndoRedo;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.CMZ.View;

public partial class CmzView : EditorElementUserControl
{
    /// <summary>
    /// Passed to UndoRedoCache as its capacity; what happens to older snapshots once it is full is
    /// up to that class.
    /// </summary>
    private const int UndoRedoCacheCapacity = 15;

    private readonly ILog _log = Log.Create<CmzView>();
    private readonly CmzViewModel _vm;
    private readonly GroupInfoCollectionId _groupInfoCollectionId;
    private GroupedItemsControl _groupedItemsControl;
    private UndoRedoCache<IEnumerable<CmzDto>> _undoRedoCache;

    public CmzView(
        GroupInfoCollectionId groupInfoCollectionId,
        CmzCollectionId collectionId,
        string headerTitle,
        string headerDescription)
    {
        InitializeComponent();

        _groupInfoCollectionId = groupInfoCollectionId;
        _vm = Initialize<CmzViewModel, (CmzCollectionId, GroupInfoCollectionId)>((collectionId, _groupInfoCollectionId));
        _vm.HeaderTitle = headerTitle;
        _vm.HeaderDescription = headerDescription;

        Init();
    }

    private void Init()
    {
        _undoRedoCache = new UndoRedoCache<IEnumerable<CmzDto>>(UndoRedoCacheCapacity);

        _groupedItemsControl = new GroupedItemsControl(GroupedItemsControlConfig.Default());

        GroupedItemsUserControl.Content = _groupedItemsControl;

        // Runs before any tree handler is attached, so the loaded state becomes the first snapshot
        // in the cache.
        SetItemsWithUndoRedoCheckpoint();

        _groupedItemsControl.SelectionChanged += GroupedItemsControl_SelectionChanged;
        _groupedItemsControl.AddNewItemClicked += GroupedItemsControl_AddNewItemClicked;
        _groupedItemsControl.ItemRenamed += GroupedItemsControl_RenameClicked;
        _groupedItemsControl.ItemsDeleted += GroupedItemsControl_DeleteClicked;
        _groupedItemsControl.ItemsCopied += GroupedItemsControl_Copy;
        _groupedItemsControl.ItemsPasted += GroupedItemsControl_Paste;

        // A bulk update in the view model makes earlier snapshots obsolete, so the history is
        // emptied and the current data is added as its new starting entry.
        _vm.CmzsUpdated += delegate
        {
            _undoRedoCache.Clear();
            SetItemsWithUndoRedoCheckpoint();
        };
    }

    private IEnumerable<CmzDto> GetData()
    {
        return _vm.GetCmz();
    }

    private void SetItems(IEnumerable<CmzTableEntry> cmzs)
    {
        var groupedItems = GroupedItemsMapper.Map(cmzs, _vm.Groups);
        _groupedItemsControl.SetItems(groupedItems);
    }

    private void GroupedItemsControl_Copy(object? sender, List<GroupedTreeViewItemInfo> e)
    {
        // The clipboard is emptied first so it holds only this copy's items rather than adding to
        // earlier ones.
        _vm.ClearClipboard();

        foreach (var item in e)
        {
            _vm.Copy(item);
        }
    }

    private void GroupedItemsControl_Paste(object? sender, (GroupedTreeViewItemInfo selectedGroup, List<GroupedTreeViewItemInfo> copiedItems) e)
    {
        // The pasted items arrive with the event, so the clipboard is refilled from them and
        // whatever an earlier copy left there is discarded before Paste places them into the
        // selected group.
        _vm.ClearClipboard();

        foreach (var item in e.copiedItems)
        {
            _vm.Copy(item);
        }

        _vm.Paste(e.selectedGroup);

        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_AddNewItemClicked(object? sender, Calsavex.Shared.Types.Maybe.Maybe<GroupedTreeViewItemInfo> e)
    {
        // e is passed through as it is, including when it holds no item.
        _vm.Add(e);

        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_DeleteClicked(object? sender, List<GroupedTreeViewItemInfo> e)
    {
        foreach (var group in e)
        {
            _vm.Delete(group);
        }

        // The details pane may be showing an entry that was just deleted, so it is emptied.
        CmzDetailsUserControl.Content = null;

        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_RenameClicked(object? sender, GroupedTreeViewItemInfo e)
    {
        _vm.Rename(e);

        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_SelectionChanged(object? sender, Calsavex.Shared.Types.Maybe.Maybe<GroupedTreeViewItemInfo> e)
    {
        // An empty selection leaves the details pane unchanged.
        if (!e.HasValue)
        {
            return;
        }

        var selectedItem = e.Value;

        // Only leaf items open details; selecting a group node empties the pane.
        if (selectedItem.Type.Equals(GroupedItemType.Item))
        {
            _vm.SetSelectedCmz(selectedItem);

            RefreshCmzDetailsView();
        }
        else
        {
            CmzDetailsUserControl.Content = null;
        }
    }

    private void RefreshCmzDetailsView()
    {
        // The previous details view is detached from DetailsUpdated and disposed before a new one
        // is built, so an old view cannot keep triggering checkpoints.
        if (CmzDetailsUserControl.Content is CmzDetailsView view)
        {
            view.DetailsUpdated -= CmzDetails_DetailsUpdated;

            view.Dispose();
        }

        if (_vm.SelectedCmz == null)
        {
            CmzDetailsUserControl.Content = null;
            return;
        }

        var cmzDetailsView = new CmzDetailsView(_groupInfoCollectionId, _vm.SelectedCmz, _vm.Cmzs);

        CmzDetailsUserControl.Content = cmzDetailsView;

        cmzDetailsView.DetailsUpdated += CmzDetails_DetailsUpdated;
    }

    /// <summary>
    /// Groups are reloaded before the checkpoint so the tree is mapped against the current group
    /// list, for example after the entry was moved to another group.
    /// </summary>
    private async void CmzDetails_DetailsUpdated(object? sender, CmzTableEntry e)
    {
        await _vm.RefreshGroups();

        SetItemsWithUndoRedoCheckpoint();
    }

    /// <summary>
    /// Add, rename, delete, paste and detail edits all end here, so each of them yields exactly one
    /// undo step; copy does not change data and adds none.
    /// </summary>
    private void SetItemsWithUndoRedoCheckpoint()
    {
        LogInfo("SetItemsWithUndoRedoCheckpoint(Before)", _undoRedoCache);

        var data = GetData();
        _undoRedoCache.Add(data);
        SetItems(_vm.Cmzs);

        LogInfo("SetItemsWithUndoRedoCheckpoint(AFTER)", _undoRedoCache);
    }

    private void LogInfo(string prefix, UndoRedoCache<IEnumerable<CmzDto>> undoRedoCache)
    {
        // Logging the cache's index window before and after each change makes the undo position
        // traceable.
        var message = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
                      $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";

        _log.Info(message);
    }

    public override async Task OnSaveAsync()
    {
        await _vm.Save();
    }

    public override Task OnClosedAsync()
    {
        // Detaches the six tree handlers attached in Init.
        _groupedItemsControl.SelectionChanged -= GroupedItemsControl_SelectionChanged;
        _groupedItemsControl.AddNewItemClicked -= GroupedItemsControl_AddNewItemClicked;
        _groupedItemsControl.ItemRenamed -= GroupedItemsControl_RenameClicked;
        _groupedItemsControl.ItemsDeleted -= GroupedItemsControl_DeleteClicked;
        _groupedItemsControl.ItemsCopied -= GroupedItemsControl_Copy;
        _groupedItemsControl.ItemsPasted -= GroupedItemsControl_Paste;
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        if (command.Type == EditorCommandType.Undo)
        {
            // Undo returns null when there is nothing to go back to; the command then returns an
            // empty response without touching state.
            var value = _undoRedoCache.Undo();
            if (value is null)
            {
                return EditorCommandResponse.Empty();
            }

            // The snapshot is loaded with the view model's current AllParameters, and no
            // checkpoint is added, so the position Undo moved to stays in place for further undo
            // or redo.
            await _vm.SetData(value, _vm.AllParameters);
            SetItems(_vm.Cmzs);
            RefreshCmzDetailsView();

            LogInfo("After Undo ", _undoRedoCache);
        }

        if (command.Type == EditorCommandType.Redo)
        {
            // Redo mirrors the undo path but moves forward in the cache.
            var value = _undoRedoCache.Redo();
            if (value is null)
            {
                return EditorCommandResponse.Empty();
            }

            await _vm.SetData(value, _vm.AllParameters);
            SetItems(_vm.Cmzs);
            RefreshCmzDetailsView();

            LogInfo("After Redo ", _undoRedoCache);
        }

        // Commands other than Undo and Redo, and both of those after they succeed, end with an
        // empty response.
        return EditorCommandResponse.Empty();
    }
}
