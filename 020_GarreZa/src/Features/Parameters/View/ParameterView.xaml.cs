/*
 * Hosts the parameter editor: a grouped tree of parameters plus a details pane for the selected
 * one, both driven by a ParameterViewModel. Every tree edit (add, rename, delete, paste) and every
 * details change is applied to the view model first. A snapshot of the view model's parameter DTOs
 * is then added to an undo/redo cache, and the tree is rebuilt from the view model. Undo and Redo
 * editor commands take a snapshot back out, hand it to the view model and rebuild the tree and
 * details pane without adding a checkpoint. OnClosedAsync detaches the handlers that Init
 * attaches.
 */
using Calsavex.Aspects;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.View;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Features.Parameters.ViewModel;
using GarreZa.Features.UndoRedo;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace GarreZa.Features.Parameters.View
{
    /// <summary>
    /// Interaction logic for ParameterView.xaml
    /// </summary>
    public partial class ParameterView : EditorElementUserControl
    {
        /// <summary>
        /// Capacity handed to the UndoRedoCache constructor in Init; each checkpoint adds one entry
        /// to that cache.
        /// </summary>
        private const int UndoRedoCacheCapacity = 15;
        
        private readonly ParameterViewModel _vm;
        private readonly ILog _log = Log.Create<ParameterView>();
        /// <summary>
        /// Kept so each new ParameterDetailsView is built against the same group collection the
        /// view model was initialised with.
        /// </summary>
        private readonly Bridelor.Project.Model.Ids.GroupInfoCollectionId _groupCollectionId;
        private GroupedItemsControl _groupedItemsControl;
        /// <summary>
        /// Holds whole-list snapshots of the view model's parameter DTOs, one per checkpoint; it is
        /// cleared when the view model reports replaced parameters.
        /// </summary>
        private UndoRedoCache<IEnumerable<Bridelor.Project.Model.Dto.ParameterDto>> _undoRedoCache;

        /// <summary>
        /// Init runs last because it reads _vm, which must already exist and carry the header
        /// texts.
        /// </summary>
        public ParameterView(Bridelor.Project.Model.Ids.GroupInfoCollectionId groupCollectionId, Bridelor.Project.Model.Ids.ParameterCollectionId parameterCollectionId, string headerTitle, string headerDescription)
        {
            this.InitializeComponent();
            _groupCollectionId = groupCollectionId;
            _vm = this.Initialize<ParameterViewModel, (Bridelor.Project.Model.Ids.ParameterCollectionId, Bridelor.Project.Model.Ids.GroupInfoCollectionId)>((parameterCollectionId, groupCollectionId));
            _vm.HeaderTitle = headerTitle;
            _vm.HeaderDescription = headerDescription;
            Init();
        }

        private void Init()
        {
            // The cache must exist before SetItemsWithUndoRedoCheckpoint below, which adds the
            // starting state as its first entry.
            _undoRedoCache =  new UndoRedoCache<IEnumerable<Bridelor.Project.Model.Dto.ParameterDto>>(UndoRedoCacheCapacity);
            
            // The control is placed into the host before it is filled, and the first fill doubles
            // as the first checkpoint.
            _groupedItemsControl = new GroupedItemsControl(GroupedItemsControlConfig.Default());
            this.GroupedItemsUserControl.Content = _groupedItemsControl;
            SetItemsWithUndoRedoCheckpoint();
            
            // Each subscription here is removed again in OnClosedAsync, so an event wired here
            // needs a matching removal there.
            _groupedItemsControl.SelectionChanged += GroupedItemsControl_SelectionChanged;
            _groupedItemsControl.AddNewItemClicked += GroupedItemsControl_AddNewItemClicked;
            _groupedItemsControl.ItemRenamed += GroupedItemsControl_RenameClicked;
            _groupedItemsControl.ItemsDeleted += GroupedItemsControl_DeleteClicked;
            _groupedItemsControl.ItemsCopied += GroupedItemsControl_Copy;
            _groupedItemsControl.ItemsPasted += GroupedItemsControl_Paste;
            _vm.ParametersUpdated += ParametersUpdated;

        }

        /// <summary>
        /// The view model has replaced its parameters, so older snapshots no longer apply and the
        /// history is dropped. The reloaded state is the new first checkpoint.
        /// </summary>
        private void ParametersUpdated(object? sender, System.EventArgs e)
        {
            _undoRedoCache.Clear();
            SetItemsWithUndoRedoCheckpoint();
        }

        /// <summary>
        /// Callers apply their change to the view model first, so each snapshot is the state after
        /// an edit; the tree is then rebuilt from the view model's table entries, not from the
        /// snapshot.
        /// </summary>
        private void SetItemsWithUndoRedoCheckpoint()
        {
            LogInfo("SetItemsWithUndoRedoCheckpoint(Before)", _undoRedoCache);
            var parameters = GetData();
            _undoRedoCache.Add(parameters);
            SetItems(_vm.Parameters);
            LogInfo("SetItemsWithUndoRedoCheckpoint(AFTER)", _undoRedoCache);
        }

        /// <summary>
        /// Logs the cache's start, current and end indices and entry count, which traces how
        /// checkpoints, undo and redo move them.
        /// </summary>
        private void LogInfo(string prefix, UndoRedoCache<IEnumerable<Bridelor.Project.Model.Dto.ParameterDto>> undoRedoCache)
        {
            var txt = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}," +
                      $" EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";
            _log.Info(txt);
        }

        private IEnumerable<Bridelor.Project.Model.Dto.ParameterDto> GetData()
        {
            return _vm.GetParameters();
        }

        private void SetItems(IEnumerable<ParameterTableEntry> parameters)
        {
            // The mapper combines the flat parameter entries with the view model's groups into the
            // items the grouped control shows.
            _groupedItemsControl.SetItems(GarreZa.Controls.GroupedItemsControl.Model.GroupedItemsMapper.Map(parameters, _vm.Groups));
        }
        
        private void RefreshParameterDetailsView()
        {
            // The previous details view is unhooked and disposed first, so a discarded view can no
            // longer raise DetailsUpdated into this view.
            if (this.ParameterDetailsView.Content is ParameterDetailsView view)
            {
                view.DetailsUpdated -= DetailsUpdated;
                view.Dispose();
            }
            
            if (_vm.SelectedParameter == null)
            {
                this.ParameterDetailsView.Content = null;
                return;
            }

            var parameterDetailsView = new ParameterDetailsView(_groupCollectionId, _vm. SelectedParameter, _vm.Parameters);
            this.ParameterDetailsView.Content = parameterDetailsView;
            
            parameterDetailsView.DetailsUpdated += DetailsUpdated;
        }

        /// <summary>
        /// Copy replaces the clipboard rather than extending it: the clipboard is cleared and
        /// refilled with exactly the items in this event, and no checkpoint is taken because data
        /// is unchanged.
        /// </summary>
        private void  GroupedItemsControl_Copy(object? sender, List<GroupedTreeViewItemInfo> e)
        {
            _vm.ClearClipboard();
            foreach (var groupedTreeViewItemInfo in e)
            {
                _vm.Copy(groupedTreeViewItemInfo);
            }
        }

        private void GroupedItemsControl_Paste(object? sender, (GroupedTreeViewItemInfo target, List<GroupedTreeViewItemInfo> clipboard) e)
        {
            // The clipboard is rebuilt from the list the control sends with the paste, so the
            // paste uses that list whatever the view model held before; since pasting changes
            // data, it ends with a checkpoint.
            _vm.ClearClipboard();
            foreach (var groupedTreeViewItemInfo in e.clipboard)
            {
                _vm.Copy(groupedTreeViewItemInfo);
            }
            _vm.Paste(e.target);
            SetItemsWithUndoRedoCheckpoint();
        }

        private void GroupedItemsControl_AddNewItemClicked(object? sender, Maybe<GroupedTreeViewItemInfo> e)
        {
            _vm.Add(e);
            SetItemsWithUndoRedoCheckpoint();
        }

        private void GroupedItemsControl_DeleteClicked(object? sender, System.Collections.Generic.List<GroupedTreeViewItemInfo> e)
        {
            foreach (var groupedTreeViewItemInfo in e)
            {
                _vm.Delete(groupedTreeViewItemInfo);
            }
            
            // The details pane is emptied because the parameter it shows may be among the deleted
            // items.
            this.ParameterDetailsView.Content = null;
            SetItemsWithUndoRedoCheckpoint();
        }

        private void GroupedItemsControl_RenameClicked(object? sender, GroupedTreeViewItemInfo e)
        {
            _vm.Rename(e);
            SetItemsWithUndoRedoCheckpoint();
        }

        private void GroupedItemsControl_SelectionChanged(object? sender, Maybe<GroupedTreeViewItemInfo> e)
        {
            // Only item nodes open the details pane; selecting a group node empties it, and an
            // empty selection leaves the pane as it is.
            if (e.HasValue)
            {
                var groupTreeViewInfo = e.Value;
                if (groupTreeViewInfo.Type.Equals(GroupedItemType.Item))
                {
                    _vm.SetSelectedParameter(groupTreeViewInfo);
                    RefreshParameterDetailsView();
                    return;
                }

                this.ParameterDetailsView.Content = null;
            }
        }

        /// <summary>
        /// Async void because it is an event handler; the group reload is awaited before the
        /// checkpoint, so the rebuilt tree uses the reloaded groups.
        /// </summary>
        private async void DetailsUpdated(object? sender, ParameterTableEntry e)
        {
            await _vm.RefreshGroups();
            SetItemsWithUndoRedoCheckpoint();
        }

        /// <inheritdoc />
        public override async Task OnSaveAsync()
        {
            await _vm.Save();
        }

        /// <inheritdoc />
        public override Task OnClosedAsync()
        {
            // Removes every handler attached in Init plus the current details view's handler; the
            // details view itself is not disposed here.
            _groupedItemsControl.SelectionChanged -= GroupedItemsControl_SelectionChanged;
            _groupedItemsControl.AddNewItemClicked -= GroupedItemsControl_AddNewItemClicked;
            _groupedItemsControl.ItemRenamed -= GroupedItemsControl_RenameClicked;
            _groupedItemsControl.ItemsDeleted -= GroupedItemsControl_DeleteClicked;
            _groupedItemsControl.ItemsCopied -= GroupedItemsControl_Copy;
            _groupedItemsControl.ItemsPasted -= GroupedItemsControl_Paste;
            _vm.ParametersUpdated -= ParametersUpdated;

            if (this.ParameterDetailsView.Content is ParameterDetailsView parameterDetailsView)
            {
                parameterDetailsView.DetailsUpdated -= DetailsUpdated;
            }
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task ReloadAsync()
        {
            // Nothing to reload; an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            // Undo and Redo follow the same path: a null snapshot means there is nothing to step
            // to and an empty response is returned; otherwise the snapshot goes to the view model
            // and the tree and details pane are rebuilt without a new checkpoint, so stepping adds
            // no cache entries.
            if (command.Type == EditorCommandType.Undo)
            {
                var parameterDtos = _undoRedoCache.Undo();
                if (parameterDtos == null) return EditorCommandResponse.Empty();
                await _vm.SetData(parameterDtos);
                SetItems(_vm.Parameters);
                RefreshParameterDetailsView();
                LogInfo("After Undo ", _undoRedoCache);
            }
            
            if (command.Type == EditorCommandType.Redo)
            {
                 var parameterDtos = _undoRedoCache.Redo();
                if (parameterDtos == null) return EditorCommandResponse.Empty();
                await _vm.SetData(parameterDtos);
                SetItems(_vm.Parameters);
                RefreshParameterDetailsView();
                LogInfo("After Redo ", _undoRedoCache);
            }
            
            // Commands other than Undo and Redo are ignored, and every path answers with an empty
            // response.
            return EditorCommandResponse.Empty();
        }
    }
}
