/*
 * Edits a collection of group info entries in a grouped items control, passing add, rename and
 * delete events to the view model and storing a snapshot of its data in an undo/redo cache after
 * each change. The constructor builds the view model, then Init creates a cache with capacity 15
 * and the control, records the loaded state as the first checkpoint, and only then subscribes to
 * the control's events. Undo and redo commands take a snapshot from the cache, push it into the
 * view model and redraw the control without adding a checkpoint. OK saves through the view model,
 * while Cancel only sets the dialog result.
 */
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.View;
using GarreZa.Features.Group.Model;
using GarreZa.Features.Group.ViewModel;
using GarreZa.Features.UndoRedo;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace GarreZa.Features.Group.View;
public partial class GroupInfoView : ContainerWindowUserControl
{
    const int UndoRedoCacheCapacity = 15;

    private readonly ILog _log = Log.Create<GroupInfoView>();
    private readonly GroupInfoViewModel _vm;
    private GroupedItemsControl _groupedItemsControl;
    private UndoRedoCache<IEnumerable<Bridelor.Project.Model.Dto.GroupInfoDto>> _undoRedoCache;

    public Bridelor.Project.Model.Ids.GroupInfoId SelectedGroupInfoId { get; private set; }

    public GroupInfoView(Bridelor.Project.Model.Ids.GroupInfoCollectionId id, Bridelor.Project.Model.Types.GroupInfoType type)
    {
        InitializeComponent();
        _vm = Initialize<GroupInfoViewModel, (Bridelor.Project.Model.Ids.GroupInfoCollectionId, Bridelor.Project.Model.Types.GroupInfoType)>((id, type));
        Init();
    }

    private void Init()
    {
        _undoRedoCache = new UndoRedoCache<IEnumerable<Bridelor.Project.Model.Dto.GroupInfoDto>>(UndoRedoCacheCapacity);
        _groupedItemsControl = new GroupedItemsControl(GroupedItemsControlConfig.OnlyGroups(recGrpIdx: 0));
        GroupedItemsUserControl.Content = _groupedItemsControl;
        SetItemsWithUndoRedoCheckpoint();

        // Handlers are attached after the initial items are set, so any event the control raises
        // during that first SetItems call does not reach them.
        _groupedItemsControl.SelectionChanged += GroupedItemsControl_SelectionChanged;
        _groupedItemsControl.AddNewItemClicked += GroupedItemsControl_AddNewItemClicked;
        _groupedItemsControl.ItemRenamed += GroupedItemsControl_RenameClicked;
        _groupedItemsControl.ItemsDeleted += GroupedItemsControl_DeleteClicked;

    }

    private void SetItems(ObservableCollection<GroupInfoEntry> items)
    {
        _groupedItemsControl.SetItems(GroupedItemsMapper.Map(items));
    }
    /// <summary>
    /// Handlers call this after they have already changed the view model, so each cache entry holds
    /// the state after an edit, not before it.
    /// </summary>
    private void SetItemsWithUndoRedoCheckpoint()
    {
        LogInfo("SetItemsWithUndoRedoCheckpoint(Before)", _undoRedoCache);
        var data = this.GetData();
        _undoRedoCache.Add(data);
        SetItems(_vm.Items);
        // Only an empty list resets the selection to an empty Guid; otherwise the id last set by
        // SelectionChanged stays, even if that entry is no longer present.
        if (!_vm.Items.Any())
        {
            SelectedGroupInfoId = new Bridelor.Project.Model.Ids.GroupInfoId(System.Guid.Empty);
        }
        LogInfo("SetItemsWithUndoRedoCheckpoint(AFTER)", _undoRedoCache);
    }

    private void LogInfo(string prefix, UndoRedoCache<IEnumerable<Bridelor.Project.Model.Dto.GroupInfoDto>> undoRedoCache)
    {
        // Writes the cache's start, current and end indices and its entry count so undo and redo
        // steps can be followed in the log.
        var log = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
            $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";
        _log.Info(log);
    }

    private IEnumerable<Bridelor.Project.Model.Dto.GroupInfoDto> GetData()
    {
        return _vm.GetData();
    }

    #region GroupedItemsControl Event Handler
    private void GroupedItemsControl_AddNewItemClicked(object sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        _vm.Add(e);
        SetItemsWithUndoRedoCheckpoint();
    }
    /// <summary>
    /// Each selected item is deleted in turn, but only one checkpoint follows, so a multi-item
    /// delete is recorded as a single cache entry.
    /// </summary>
    private void GroupedItemsControl_DeleteClicked(object sender, List<GroupedTreeViewItemInfo> e)
    {
        foreach (var item in e)
        {
            _vm.Delete(item);
        }
        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_RenameClicked(object sender, GroupedTreeViewItemInfo e)
    {
        _vm.Rename(e);
        SetItemsWithUndoRedoCheckpoint();
    }

    private void GroupedItemsControl_SelectionChanged(object sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        // An empty selection leaves SelectedGroupInfoId unchanged.
        if (e.HasValue)
        {
            var data = e.Value;
            this.SelectedGroupInfoId = new Bridelor.Project.Model.Ids.GroupInfoId(data.InstanceId.Guid);
        }
    }
    #endregion GroupedItemsControl Event Handler
    #region ContainerWindowUserControl Override 

    /// <summary>
    /// An empty list means this view supplies no custom window buttons.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    /// <summary>
    /// OK sets the dialog result to true and then saves through the view model; Cancel sets it to
    /// false and saves nothing; any other action is ignored.
    /// </summary>
    public override async void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            WindowBehavior.DialogResult = true;
            _vm.Save();
        }
        else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
        }
    }

    /// <summary>
    /// Closing, saving and reloading need no work here, so each returns an already completed task.
    /// </summary>
    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task OnSaveAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Undo and Redo restore a cached snapshot into the view model and redraw the control without
    /// calling SetItemsWithUndoRedoCheckpoint, so no new cache entry is added. A null result from
    /// the cache means there is no step to take, and nothing changes. Every path returns an empty
    /// response.
    /// </summary>
    public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        if (command.Type == EditorCommandType.Undo)
        {
            var data = _undoRedoCache.Undo();
            if (data is null)
            {
                return EditorCommandResponse.Empty();
            }
            _vm.SetData(data);
            SetItems(_vm.Items);
            LogInfo("After Undo ", _undoRedoCache);
        }

        if (command.Type == EditorCommandType.Redo)
        {
            var data = _undoRedoCache.Redo();
            if (data is null)
            {
                return EditorCommandResponse.Empty();
            }
            _vm.SetData(data);
            SetItems(_vm.Items);
            LogInfo("After Redo ", _undoRedoCache);
        }

        return EditorCommandResponse.Empty();
    }

    #endregion ContainerWindowUserControl Override 
}
