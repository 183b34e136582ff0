/*
 * Shows one function instance of a function collection as an editor panel. Each connection point
 * of the instance gets a control in a panel chosen by its point type, and the user can map points,
 * remove mappings and link parameter points to parameters. After construction, InitContent loads
 * the sequence info, builds the mapping handler that every later change goes through, fills the
 * panels and stores the first undo checkpoint. The add, remove and link events of each control
 * write through that handler, update the per-point info held in _connectionViewConfigs and record
 * a copy of that dictionary in the undo cache. Undo and redo compare a stored copy with the
 * current infos and replay only the differences.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Driver.Instance.Model;
using GarreZa.Driver.Instance.ViewModel;
using GarreZa.Driver.Services;
using GarreZa.Features.UndoRedo;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

namespace GarreZa.Driver.Instance.View;

public partial class FunctionInstanceView : EditorElementUserControl
{
    /// <summary>
    /// Capacity the undo cache is created with; each entry holds the info of every registered
    /// point.
    /// </summary>
    private const int UndoRedoCacheCapacity = 8;
    
    private readonly ILog _log = Log.Create<FunctionInstanceView>();     
    
    private readonly FunctionInstanceId _functionInstanceId;
    private readonly FunctionCollectionProjectInfo _collectionInfo;
    private readonly IFunctionInstanceService _functionInstanceService;
    private readonly IShellUiService _shellService;
    private readonly IParameterService _parameterService;
    private readonly ISequenceInfoService _sequenceInfoService;
    private readonly IDriverConnectionPointMappingService _functionConnectionPointMappingService;
    private readonly ICmzService _cmzService;
    private readonly IZoneService _zoneService;
    private readonly IFunctionReferenceProjectService _functionReferenceService;
    private readonly IFunctionRelationService _functionRelationService;
    private readonly ISolutionExplorerController _solutionExplorerController;
    private readonly FunctionInstanceViewModel _vm;
    /// <summary>
    /// Holds copies of _connectionViewConfigs taken after each completed change; Undo and Redo move
    /// through these copies.
    /// </summary>
    private UndoRedoCache<Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo>> _undoRedoCache = new (UndoRedoCacheCapacity);
    
    /// <summary>
    /// Maps each connection point to the control created for it; SetToPanel adds entries, and
    /// Unregister walks it to detach the event handlers.
    /// </summary>
    private Dictionary<FunctionConnectionPointId, FunctionConnectionControl> _connectionViews = [];    
    /// <summary>
    /// Latest info per connection point, kept in step with the controls by UpdateInfo; undo copies
    /// and the SetData comparisons are taken from this dictionary.
    /// </summary>
    private Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo> _connectionViewConfigs = [];
    /// <summary>
    /// Set while a change is being written through the handler; the async void handlers return
    /// early while it is set, because they could otherwise start again while an earlier one waits
    /// on an await.
    /// </summary>
    private bool _internalProcessRunning = false;
    private SequenceInfoDto _sequenceInfo;
    /// <summary>
    /// Stays unassigned when no sequence info is found for the collection; every mapping and link
    /// change goes through it.
    /// </summary>
    private FunctionInstanceMappingHandler _connectionMapper;
    private bool _infoVisible = false;
    /// <summary>
    /// True only while ApplyUndoRedoData runs; it stops new checkpoints and the cascade to related
    /// points.
    /// </summary>
    private bool _undoRedoOperation = false;
    
    public FunctionInstanceView(FunctionInstanceId functionInstanceId, FunctionCollectionProjectInfo collectionInfo)
    {
        _functionInstanceId = functionInstanceId;
        _collectionInfo = collectionInfo;

        _functionInstanceService = ServiceAdapter.GetSharedService<IFunctionInstanceService>();
        _shellService = ServiceAdapter.GetUiController<IShellUiService>();
        _parameterService = ServiceAdapter.GetSharedService<IParameterService>();
        _sequenceInfoService = ServiceAdapter.GetSharedService<ISequenceInfoService>();
        _functionConnectionPointMappingService = ServiceAdapter.GetUiController<IDriverConnectionPointMappingService>();
        _cmzService = ServiceAdapter.GetSharedService<ICmzService>();
        _zoneService = ServiceAdapter.GetSharedService<IZoneService>();
        _functionReferenceService = ServiceAdapter.GetSharedService<IFunctionReferenceProjectService>();
        _functionRelationService = ServiceAdapter.GetSharedService<IFunctionRelationService>();
        _solutionExplorerController = ServiceAdapter.GetUiController<ISolutionExplorerController>();

        // The view model is initialized before InitContent, which reads _vm.Connections;
        // InitContent is async void, so the constructor returns before the panels are filled.
        InitializeComponent();
        SetInfoGridVisible(false);
        _vm = Initialize<FunctionInstanceViewModel, (FunctionInstanceId, FunctionCollectionProjectInfo)>((functionInstanceId, collectionInfo));
        InitContent();
    }
    
    /// <summary>
    /// Reads the stored DTO first and replaces only name, description and template id with the view
    /// model values, so the other stored fields, such as the connection point links, stay as
    /// stored.
    /// </summary>
    public async Task UpdateInstanceInStorage()
    {
        var functionInstanceDto = await _functionInstanceService.Get(_collectionInfo.CollectionId, _functionInstanceId) with {
            Name = _vm.InstanceName, 
            Description = _vm.InstanceDescription,
            TemplateId = _vm.TemplateId
        };
        
        await _functionInstanceService.Update(_collectionInfo.CollectionId, functionInstanceDto);
    }
    
    private async void InitContent()
    {
        // Returns at once while a change is being written, so the panels are not rebuilt
        // underneath it.
        if(_internalProcessRunning)
            return;

        var sequenceInfo = await _sequenceInfoService.Find(_collectionInfo.CollectionId);
        if (sequenceInfo.HasValue)
        {
            _sequenceInfo = sequenceInfo.Value;
            _connectionMapper = new FunctionInstanceMappingHandler(
                _functionInstanceId, 
                _collectionInfo.CollectionId, 
                _sequenceInfo, 
                _parameterService, 
                _cmzService, 
                _zoneService,
                _functionInstanceService, 
                _functionConnectionPointMappingService,
                _functionRelationService);
        }
        else
        {
            // Without sequence info there is no mapper, so no connections are shown.
            return;
        }

        // The panels are emptied before the points are added again; the checkpoint afterwards
        // records the loaded state as the first undo entry.
        CleanupPanels();
        await SetupConnections(_vm.Connections);
        SetUndoRedoCheckpoint();
    }
    
    private async Task SetupConnections(List<FunctionConnectionPointDefinitionDto> connections)
    {
        // The stored instance supplies the template id and the parameter links; when no template
        // is found, the panels stay empty.
        var instance = await _functionInstanceService.Get(_collectionInfo.CollectionId, _functionInstanceId);
        var template = await _functionReferenceService.Get(instance.TemplateId);
        if (template == null)
            return;

        var mappings = await _connectionMapper.GetAllMappings(_functionInstanceId);
        // Both lookups are keyed by connection point id; ToDictionary throws if the handler
        // returns two mappings, or the instance holds two links, for the same point.
        var existingMappingsLookup = mappings.ToDictionary(item => item.ConnectionPointId);
        var linksLookup = instance.ConnectionPointLinks.ToDictionary(x => x.ConnectionPointId);

        // Only the points passed in are placed; their order sets the order of the controls inside
        // each panel.
        foreach (var connectionPoint in connections)
        {
            // An In connection point goes to the out-zones panel with the SignalOut mapping type, and
            // an Out point goes to the in-zones panel with the SignalIn mapping type. InOut, Parameter and
            // Cmz keep their own kind. Points of any other type get no control.
            if(connectionPoint.Type.Equals(WellKnownFunctionConnectionPointTypeId.In))
            {
                SetToPanel(StackPanelOutZones, Map(connectionPoint, existingMappingsLookup, FunctionConnectionPointMappingItemType.SignalOut, _functionInstanceId));
                continue;
            }
            
            if(connectionPoint.Type.Equals(WellKnownFunctionConnectionPointTypeId.Out))
            {
                SetToPanel(StackPanelInZones, Map(connectionPoint, existingMappingsLookup, FunctionConnectionPointMappingItemType.SignalIn, _functionInstanceId));
                continue;
            }
            
            if(connectionPoint.Type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
            {
                SetToPanel(StackPanelInOutZones, Map(connectionPoint, existingMappingsLookup, FunctionConnectionPointMappingItemType.SignalInOut, _functionInstanceId));
                continue;
            }
            
            if(connectionPoint.Type.Equals(WellKnownFunctionConnectionPointTypeId.Parameter))
            {
                // Only parameter points receive the link lookup, so only they can come up as
                // linked.
                SetToPanel(StackPanelParameter, Map(connectionPoint, existingMappingsLookup, FunctionConnectionPointMappingItemType.Parameter, _functionInstanceId, linksLookup));
                continue;
            }
            
            if(connectionPoint.Type.Equals(WellKnownFunctionConnectionPointTypeId.Cmz))
            {
                SetToPanel(StackPanelCmz, Map(connectionPoint, existingMappingsLookup, FunctionConnectionPointMappingItemType.Cmz, _functionInstanceId));
            }
        }
    }
    

    private static FunctionConnectionControlInfo Map(FunctionConnectionPointDefinitionDto connectionPoint,
        Dictionary<FunctionConnectionPointId, FunctionConnectionPointMappingDto> existingMappingsLookup,
        FunctionConnectionPointMappingItemType mappingType,
        FunctionInstanceId instanceId,
        Dictionary<FunctionConnectionPointId, FunctionConnectionLinkDto>? existingLinks = null)
    {
        // A point counts as connected when the handler has any mapping for it, whatever the
        // mapping type passed in.
        var isConnected = existingMappingsLookup.ContainsKey(connectionPoint.Id);
        var isLinked = existingLinks?.ContainsKey(connectionPoint.Id) ?? false;
        var linkedItem = new FunctionConnectionLinkTargetId(Guid.Empty);
        // LinkedItem takes the link's target only when a link exists for the point; without a link
        // lookup, as for every non-parameter point, isLinked stays false.
        if (existingLinks?.ContainsKey(connectionPoint.Id) == true)
        {
            isLinked = true;
            linkedItem = existingLinks[connectionPoint.Id].LinkTarget;
        }
        
        return new FunctionConnectionControlInfo
        {
            ConnectionPointId = connectionPoint.Id,
            MappingType = mappingType,
            Description = connectionPoint.Description,
            Name = connectionPoint.Name,
            ConnectionPointDefinition = connectionPoint,
            IsConnected = isConnected,
            IsLinked = isLinked,
            InstanceId = instanceId.Guid,
            LinkedItem = linkedItem
        };
    }


    /// <summary>
    /// Clears only the panels; _connectionViews and _connectionViewConfigs keep their entries.
    /// </summary>
    private void CleanupPanels()
    {
        StackPanelOutZones.Children.Clear();
        StackPanelInZones.Children.Clear();
        StackPanelInOutZones.Children.Clear();
        StackPanelParameter.Children.Clear();
        StackPanelCmz.Children.Clear();
    }
    
    private void SetToPanel(StackPanel stackPanel, FunctionConnectionControlInfo info)
    {
        // For a point that is already registered no new control is made: the stored info, not the
        // freshly built one, is pushed to the matching control, and only controls inside the given
        // panel are searched.
        if (_connectionViewConfigs.ContainsKey(info.ConnectionPointId))
        {
            FunctionConnectionControlInfo item = _connectionViewConfigs[info.ConnectionPointId];
            foreach (var control in stackPanel.Children) 
            {
                if (control is FunctionConnectionControl functionConnectionControl && functionConnectionControl.Id == info.ConnectionPointId) 
                {
                    functionConnectionControl.Update(item);
                }
            }
            
            return;
        }
        
        var connectionControl = new FunctionConnectionControl();
        connectionControl.Update(info);
        connectionControl.ItemAddClick += OnItemAddClicked;
        connectionControl.ItemRemoveClick += OnItemRemoveClicked;
        connectionControl.ItemLinkClick += OnItemLinkClicked;
        // Dictionary.Add throws if a control with the same id was already added.
        _connectionViews.Add(connectionControl.Id, connectionControl);

        // Register keeps the first info for an id, so later calls for the same point change
        // nothing there.
        Register(info.ConnectionPointId, info);
        stackPanel.Children.Add(connectionControl);
    }
    
    private void Unregister()
    {
        // Detaches the three handlers from each created control; this runs when the editor closes.
        foreach (var item in _connectionViews.Select(conv => conv.Value))
        {
            item.ItemAddClick -= OnItemAddClicked;
            item.ItemRemoveClick -= OnItemRemoveClicked;
            item.ItemLinkClick -= OnItemLinkClicked;
        }
    }
    
    private async void OnItemAddClicked(object? sender, FunctionConnectionControlInfo info)
    {
        if(_internalProcessRunning)
            return;

        // The flag is reset in finally, so a failing write does not block later clicks.
        _internalProcessRunning = true;
        try
        {
            await SetConnectionMapping(info);
            if (!_undoRedoOperation)
            {
                // Related points are mapped only for a user click, not while an undo or redo is
                // replayed.
                await SetRelatedConnectionMappings(info);
            }
        }
        finally
        {
            _internalProcessRunning = false;
        }
        
        // The checkpoint is taken after the flag is cleared, and also when SetConnectionMapping
        // found an existing mapping and wrote nothing.
        SetUndoRedoCheckpoint();
    }
    
    private async void OnItemRemoveClicked(object? sender, FunctionConnectionControlInfo info)
    {
        if(_internalProcessRunning)
            return;
        
        // Only an explicit Yes carries on with the removal. Any other action, such as closing the
        // dialog, cancels.
        var answer = _shellService.AskUserYesNoQuestion(string.Format(FunctionResource.FunctionInstanceView_RemoveConnectionTitle, info.Name), string.Format(FunctionResource.FunctionInstanceView_RemoveConnectionQuestion, info.Name));
        if (!answer.LastUiAction.Equals(WellKnownUiActionEvents.ButtonYesClicked))
            return;

        _internalProcessRunning = true;
        
        try
        {
            // When the point has no mapping, nothing changes and no checkpoint is added; on
            // success the point is shown as neither connected nor linked.
            if (await RemoveConnectionMapping(info))
            {
                UpdateInfo(info, false, default, false);
                SetUndoRedoCheckpoint();
                return;
            }
        }
        finally
        {
            _internalProcessRunning = false;
        }
    }
    
    private async void OnItemLinkClicked(object? sender, FunctionConnectionControlInfo info)
    {
        // The guard is checked only here; the flag is not set while the parameters load and the
        // dialog is open.
        if(_internalProcessRunning)
            return;

        // The dialog offers the parameters of the sequence's parameter collection, including those
        // from its parents.
        var allParams = await _parameterService.GetAllIncludingFromParents(_sequenceInfo.ParameterCollectionId);
        var instance = await _functionInstanceService.Get(_collectionInfo.CollectionId, _functionInstanceId);
        // The current link is read from the stored instance rather than from the control's info.
        var link = instance.ConnectionPointLinks.FirstOrDefault(l => l.ConnectionPointId == info.ConnectionPointId);
        var linkTarget = new FunctionConnectionLinkTargetId(Guid.Empty);
        if(link != null)
        {
            linkTarget = link.LinkTarget;
        }
        
        var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(FunctionResource.FunctionInstanceView_ParameterLinkTitle, FunctionResource.FunctionInstanceView_ParameterLinkTitle);
        var content = new ParameterLinkView();
        content.Initialize(allParams, link?.LinkTarget ?? default, info.ConnectionPointDefinition);
        var window = new ContainerWindow(config, content);
        var result = window.ShowDialog();
        // Only OK, a true result, carries on; Cancel or closing the window gives false or null and
        // nothing is written.
        if (result.HasValue && result.Value)
        {
            var selectedItem = content.GetSelectedItem();
            var removeRequested = content.IsRemoveRequested();
            _internalProcessRunning = true;
            try
            {
                // A selected parameter wins over a remove request; when neither is set, nothing is
                // written and no checkpoint is added.
                if (selectedItem != null)
                {
                    var newLinkTarget = new FunctionConnectionLinkTargetId(selectedItem.Id.Guid);
                    await _connectionMapper.ConnectLink(info, newLinkTarget);
                    // The connection state is kept as it was; only the link and its target change.
                    UpdateInfo(info, info.IsConnected, newLinkTarget, true);
                    SetUndoRedoCheckpoint();
                    return;
                }
                
                if (removeRequested)
                {
                    await _connectionMapper.RemoveLink(info);
                    if (info.IsConnected)
                    {
                        // After the link is removed, a connected point's parameter mapping is
                        // refreshed, using the stored instance name rather than the view model's.
                        await _connectionMapper.RefreshParameterMapping(info, instance.Name);
                    }
                    
                    // The point is marked unlinked but keeps its previous target as LinkedItem.
                    UpdateInfo(info, info.IsConnected, linkTarget, false);
                    SetUndoRedoCheckpoint();
                    return;
                }
            }
            finally
            {
                _internalProcessRunning = false;
            }
        }
    }
    
    private void UpdateInfo(FunctionConnectionControlInfo info, bool connected, FunctionConnectionLinkTargetId linkedItem, bool linked = false)
    {
        // `with` builds a new info, so copies taken earlier keep their old values; the stored info
        // is replaced only for a registered point, while matching controls are updated either way.
        FunctionConnectionControlInfo update = info with {IsConnected = connected, IsLinked = linked, LinkedItem = linkedItem};
        if (_connectionViewConfigs.ContainsKey(info.ConnectionPointId))
        {
            _connectionViewConfigs[info.ConnectionPointId] = update;
        }
        
        // The keys are unique, so at most one control is updated.
        foreach (var view in _connectionViews.Where(view => view.Key.Equals(info.ConnectionPointId)))
        {
            view.Value.Update(update);
        }
    }
    
    private void Register(FunctionConnectionPointId id, FunctionConnectionControlInfo item)
    {
        if (!_connectionViewConfigs.ContainsKey(id))
        {
            _connectionViewConfigs.Add(id, item);
        }
    }
    
    private async Task SetConnectionMapping(FunctionConnectionControlInfo info)
    {
        // Returns without writing when a mapping already exists, so repeated adds and cascades do
        // not map a point twice.
        FunctionConnectionPointMappingDto? mapping = await _connectionMapper.FindMapping(info);
        if (mapping != null)
            return;

        await _connectionMapper.ConnectMapping(info, _vm.InstanceName);
        // Marks the point connected and keeps its link state as it was.
        UpdateInfo(info, true, info.LinkedItem, info.IsLinked);
    }
    
    /// <summary>
    /// Removes the point's mapping, if it has one; removing a parameter mapping also drops its
    /// link. Returns whether a mapping was removed.
    /// </summary>
    private async Task<bool> RemoveConnectionMapping(FunctionConnectionControlInfo info)
    {
        var mapping = await _connectionMapper.FindMapping(info);
        if (mapping == null)
            return false;

        await _connectionMapper.RemoveMapping(info, mapping);
        // Only parameter mappings also drop their link; for the other types only the mapping is
        // removed.
        if (info.MappingType == FunctionConnectionPointMappingItemType.Parameter)
        {
            await _connectionMapper.RemoveLink(info);
        }

        return true;
    }

    private async Task SetRelatedConnectionMappings(FunctionConnectionControlInfo info)
    {
        // Goes one level only: SetConnectionMapping does not cascade, so the relations of a
        // related point are not followed.
        IEnumerable<FunctionConnectionRelationDto> relations = GetRelations(info);     
        var connectionPointIds = relations.Select(item => item.To);
        
        foreach (var id in connectionPointIds)
        {
            // Related points that have no registered info are skipped.
            if (_connectionViewConfigs.ContainsKey(id))
            {
                var item = _connectionViewConfigs[id];
                await SetConnectionMapping(item);
            }
        }
    }
    
    private IEnumerable<FunctionConnectionRelationDto> GetRelations(FunctionConnectionControlInfo info)
    {
        // Where is evaluated lazily, so the relations are read from the view model when the result
        // is iterated.
        IEnumerable<FunctionConnectionRelationDto> consistentItems = _vm.Relations.Where(rel => rel.From.Equals(info.ConnectionPointId));
        return consistentItems;
    }
    
    private void ImageInfo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Each click flips the panel between shown and hidden.
        _infoVisible = !_infoVisible;
        SetInfoGridVisible(_infoVisible);
    }
    
    private void SetInfoGridVisible(bool isVisible)
    {
        if(isVisible)
        {
            // Column 2 holds the info grid; showing it sets the column to 300 pixels, hiding it
            // sets 0 and collapses both splitter and grid.
            GridContent.ColumnDefinitions[2].Width = new System.Windows.GridLength(300);
            GridSplitterColumnContent.Visibility = Visibility.Visible;
            GridInfo.Visibility = Visibility.Visible;
        }
        else
        {
            GridContent.ColumnDefinitions[2].Width = new System.Windows.GridLength(0);
            GridSplitterColumnContent.Visibility = Visibility.Collapsed;
            GridInfo.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Saving writes name, description and template id; mappings and links are written when each
    /// change is made.
    /// </summary>
    public override Task OnSaveAsync() => UpdateInstanceInStorage();

    public override Task OnClosedAsync()
    {
        // Only the handlers are detached; the dictionaries and the undo cache stay as they are.
        Unregister();
        
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reloading does nothing; the panels are filled only from the constructor.
    /// </summary>
    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        // While a click or an earlier undo or redo is still being applied, the command is ignored,
        // so the cache index does not move.
        if (_internalProcessRunning)
            return EditorCommandResponse.Empty();

        // Undo and Redo return null when there is no entry to move to, and nothing changes; other
        // command types fall through to the empty response.
        if (command.Type == EditorCommandType.Undo)
        {
            var data = _undoRedoCache.Undo();

            if (data == null)
            {
                return EditorCommandResponse.Empty();
            }

            // SetData restores the points directly, without the add and remove handlers, so it adds
            // no checkpoints and does not cascade to related points, and an undo does not become a
            // new history entry. The flags stay set until the restore has finished.
            await ApplyUndoRedoData(data);

            // Logs the cache indices after the restore.
            LogInfo("After Undo ", _undoRedoCache);
        }
        
        if (command.Type == EditorCommandType.Redo)
        {
            var data = _undoRedoCache.Redo();

            if (data == null)
            {
                return EditorCommandResponse.Empty();
            }

            await ApplyUndoRedoData(data);

            LogInfo("After Redo ", _undoRedoCache);
        }
        
        return EditorCommandResponse.Empty();
    }
    
    private async Task ApplyUndoRedoData(Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo> data)
    {
        // Both flags are set for the whole restore and reset in finally, even if a write throws.
        _internalProcessRunning = true;
        _undoRedoOperation = true;
        try
        {
            await SetData(data);
        }
        finally
        {
            _undoRedoOperation = false;
            _internalProcessRunning = false;
        }
    }

    private async Task SetData(Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo> data)
    {
        // This is a copy taken before the loop, so each comparison uses the state from the start
        // of the restore, not one changed earlier in the loop.
        Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo> current = GetCurrentData();
        // Only points present in the stored copy are visited; any other registered point keeps its
        // state.
        foreach (var entry in data)
        {
            FunctionConnectionControlInfo currentItem = current[entry.Key];
            FunctionConnectionControlInfo itemCache = entry.Value;
            if (current.ContainsKey(entry.Key))
            {
                // Connection state is restored first. Example: a point now connected but
                // unconnected in the copy has its mapping removed (for a parameter point its link
                // too) and is shown as neither connected nor linked; the reverse case maps it
                // again through SetConnectionMapping.
                if (currentItem.IsConnected != itemCache.IsConnected)
                {
                    if (currentItem.IsConnected)
                    {
                        await RemoveConnectionMapping(itemCache);
                        UpdateInfo(itemCache, false, default, false);
                    }
                    else
                    {
                        await SetConnectionMapping(itemCache);
                    }
                }

                // Link state is compared with the state from the start of the restore, not with
                // the result of the connection step above. Example: a point linked now but
                // unlinked in the copy has its link removed, its mapping refreshed if the copy
                // shows it connected, and is marked unlinked with the copy's target.
                if (currentItem.IsLinked != itemCache.IsLinked)
                {
                    if (currentItem.IsLinked)
                    {
                        await _connectionMapper.RemoveLink(itemCache);
                        if (itemCache.IsConnected)
                        {
                            await _connectionMapper.RefreshParameterMapping(itemCache, _vm.InstanceName);
                        }

                        UpdateInfo(itemCache, itemCache.IsConnected, itemCache.LinkedItem, false);
                    }
                    else
                    {
                        // Relinking restores the copy's target and removes any mapping found for
                        // the point, while the info still takes IsConnected from the copy.
                        await _connectionMapper.ConnectLink(itemCache, itemCache.LinkedItem);
                        var mapping = await _connectionMapper.FindMapping(itemCache);
                        if (mapping != null)
                        {
                            await _connectionMapper.RemoveMapping(itemCache, mapping);
                        }

                        UpdateInfo(itemCache, itemCache.IsConnected, itemCache.LinkedItem, true);
                    }
                }
            }
        }
    }

    private Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo> GetCurrentData()
    {
        Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo> dict = new();
        foreach (var entry in _connectionViewConfigs)
        {
            // UpdateInfo replaces values rather than changing them, so this copy keeps the values
            // it was taken with.
            dict.Add(entry.Key, entry.Value);
        }

        return dict;
    }
    
    private void SetUndoRedoCheckpoint()
    {
        LogInfo("SetUndoRedoCheckpoint(Before)", _undoRedoCache);
        // While a restore runs, only the Before line is logged and nothing is added.
        if (_undoRedoOperation)
            return;
        
        _undoRedoCache.Add(GetCurrentData());
        LogInfo("SetUndoRedoCheckpoint(AFTER)", _undoRedoCache);
    }
    
    private void LogInfo(string prefix,  UndoRedoCache<Dictionary<FunctionConnectionPointId, FunctionConnectionControlInfo>> undoRedoCache)
    {
        // Reports the four counters of the cache, for tracing how checkpoints and undo or redo
        // move its indices.
        string infoMessage = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
                             $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";
        _log.Info(infoMessage);
    }
}
