/*
 * Shows a system-layer table whose columns are zones and whose rows are steps with operand values,
 * and lets the user add, invert, delete and move zones, filter which zones are visible, undo and
 * redo edits, and save. Data is loaded through the storage service and turned into a table data
 * set. Each edit goes back into the table, usually through a filtered redraw that also records a
 * decoupled snapshot in the undo cache. Update notifications from the step, zone and zone-operand
 * services clear the undo history and reload the table by merging storage data with the table's
 * local zones. Save sets _isSaving so that these notifications are ignored while the view stores
 * its own data, and OnClosedAsync disposes every subscription made in the constructor and on zone
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using Calsavex.Logging;
using Calsavex.Shared.Types.Extensions;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Nothing;
using GarreZaStyling.Service;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Common;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Driver.Services;
using GarreZa.Features.LogicDiagram.ViewModel;
using GarreZa.Features.SystemLayer.View.Filter;
using GarreZa.Features.SystemLayer.View.Property;
using GarreZa.Features.TestValues;
using GarreZa.Features.UndoRedo;
using GarreZa.Project.Service;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Telerik.Windows.Controls;

namespace GarreZa.Features.SystemLayer.View
{
    public partial class SystemLayerMainView : EditorElementUserControl
    {
        /// <summary>
        /// Passed to the UndoRedoCache constructor as its capacity; this class does not decide what
        /// happens to snapshots beyond that count.
        /// </summary>
        private const int UndoRedoCacheCapacity = 10;
        
        private readonly ILog _log = Log.Create<SystemLayerMainView>();

        /// <summary>
        /// Holds the decoupled table snapshots recorded by SetUndoRedoCheckpoint. It is cleared
        /// after each initial load and each external-change reload, so undo never returns to data
        /// that predates the reload.
        /// </summary>
        private UndoRedoCache<OperandTableDataSet> _undoRedoCache;
        private LogicLayerViewModel _vm;
        
        /// <summary>
        /// The current filter settings. Filtered redraws and undo/redo reapply them, so restored
        /// snapshots keep the user's visibility choices; the initial load and RefreshTable draw
        /// without them.
        /// </summary>
        private SystemLayerFilterInfo _filterInfo = new SystemLayerFilterInfo();
        
        /// <summary>
        /// These ids select the storage collections that this view loads and stores; the change
        /// handlers ignore update notifications that carry any other id.
        /// </summary>
        private ZoneCollectionId _zoneCollectionId;
        private readonly ZoneOperandCollectionId _zoneOperandCollectionId;
        private readonly StepCollectionId _stepCollectionId;
        private readonly ParameterCollectionId _parameterCollectionId;
        private readonly ProjectConfigurationId _projectConfigurationId;
        private readonly LogicDiagramId _diagramId;

        

        /// <summary>
        /// Disposables for the service and table observers, plus one property-edit subscription
        /// added on every zone selection; Unsubscribe disposes them all.
        /// </summary>
        private List<IDisposable> _subscriptions;

        
        private IZoneService _zoneService;
        private IStepService _stepService;
        private IZoneOperandService _zoneOperandService;
        private ITestValueService _testValueService;
        private IGroupInfoService _groupInfoService;
        private IParameterService _parameterService;
        private IFunctionReferenceProjectService _functionReferenceProjectService;
        private IProjectVariableService _projectVariableService;
        private ISystemLayerStorageService _systemLayerStorageService;
        private IStudioStyleService _styleService;
        private ISequenceInfoService _sequenceInfoService;
        private readonly IPropertyGridUiController _propertyGridUiController;

        /// <summary>
        /// Builds the property-grid content for the selected zone, is handed to Store during save,
        /// and is cleaned up on close.
        /// </summary>
        private SystemLayerPropertyViewHelper _propertyViewHelper;

        /// <summary>
        /// Counts move clicks since the last timer elapsed; the elapsed handler moves the zone by
        /// this many positions at once and then resets it to zero.
        /// </summary>
        private int _currentMoveCount;
        
        /// <summary>
        /// The zone column to reselect after undo or redo. Every filtered redraw overwrites it, and
        /// an empty Guid means no column is selected.
        /// </summary>
        private ZoneId _zoneToSelect = new ZoneId(Guid.Empty);
        
        
        
        
        
        
        #region [ctor]

        /// <summary>
        /// The order of steps matters. The view model and undo cache must exist before InitTable
        /// runs, and the property helper needs the services fetched just above. Because InitTable
        /// is async void, the storage load finishes after the constructor has returned.
        /// </summary>
        public SystemLayerMainView(ZoneCollectionId collectionId, ZoneOperandCollectionId zoneOperandCollectionId,
            StepCollectionId stepCollectionId, LogicDiagramId diagramId,
            ParameterCollectionId parameterCollectionId, GroupInfoCollectionId groupInfoCollectionId,
            ProjectConfigurationId projectConfigurationId)
        {
            InitializeComponent();
            // The handler replaces _filterInfo and redraws the current table through the new
            // filter, which also records an undo checkpoint.
            SystemLayerFilterViewItem.FilterInfoChanged += SystemLayerFilterViewItem_FilterInfoChanged;

            this._vm = Initialize<LogicLayerViewModel>();
            
            _undoRedoCache = new UndoRedoCache<OperandTableDataSet>(UndoRedoCacheCapacity);
            
            _zoneCollectionId = collectionId;
            _zoneOperandCollectionId = zoneOperandCollectionId;
            _stepCollectionId = stepCollectionId;
            _parameterCollectionId = parameterCollectionId;
            _projectConfigurationId = projectConfigurationId;
            _diagramId = diagramId;
            
            // The property owner is keyed by the view model's instance Guid, which ties
            // property-grid content to this editor instance.
            PropertyOwnerId propertyOwnerId = new PropertyOwnerId(this._vm.InstanceId.Guid);


            _propertyGridUiController = ServiceAdapter.GetUiController<IPropertyGridUiController>();
            _zoneService = ServiceAdapter.GetSharedService<IZoneService>();
            _stepService = ServiceAdapter.GetSharedService<IStepService>();
            _zoneOperandService = ServiceAdapter.GetSharedService<IZoneOperandService>();
            _testValueService = ServiceAdapter.GetSharedService<ITestValueService>();
            _groupInfoService = ServiceAdapter.GetSharedService<IGroupInfoService>();
            _parameterService = ServiceAdapter.GetSharedService<IParameterService>();
            _styleService = ServiceAdapter.GetUiController<IStudioStyleService>();
            _sequenceInfoService = ServiceAdapter.GetSharedService<ISequenceInfoService>();
            _functionReferenceProjectService = ServiceAdapter.GetSharedService<IFunctionReferenceProjectService>();
            _projectVariableService = ServiceAdapter.GetSharedService<IProjectVariableService>();
            _systemLayerStorageService = ServiceAdapter.GetUiController<ISystemLayerStorageService>();

            _propertyViewHelper =
                new SystemLayerPropertyViewHelper(propertyOwnerId, _zoneCollectionId, _parameterCollectionId,
                groupInfoCollectionId, _propertyGridUiController, _zoneService, _groupInfoService, _parameterService, _styleService, _sequenceInfoService, _projectVariableService);
            // This starts the async storage load without awaiting it; the table is filled and the
            // undo history is reset when the load completes.
            InitTable();

            // Passing true as the last argument makes OperandsTable_KeyDown run even for key
            // events the table has already marked handled.
            OperandsTable.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(OperandsTable_KeyDown),
                true);
            
            // Subscribe also attaches the two move timers' Elapsed handlers, so Unsubscribe must
            // detach both of them as well.
            _subscriptions = Subscribe(OperandsTable, _stepService, _zoneService, _zoneOperandService);
            
            // This snapshot records whatever the table holds before the async load completes;
            // InitTable later clears the cache and records the loaded state.
            SetUndoRedoCheckpoint(GetCurrentDataFromTable());
            
            SubscribeKeyCombinations();
        }
        #endregion

        
        
        
        #region[Keyboard]

        

        private void SubscribeKeyCombinations()
        {
        }

        /// <summary>
        /// Space deletes the selected zone through the same path as the Delete button. Marking the
        /// event handled stops further processing of the key.
        /// </summary>
        private void OperandsTable_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                    DeleteSelectedZone();
                    e.Handled = true;
                    break;
            }
        }
        #endregion

        #region [Filter]
        
        /// <summary>
        /// Redraws the table's current data rather than reloading from storage, so unsaved edits
        /// stay, and the filtered result becomes a new undo checkpoint.
        /// </summary>
        private void SystemLayerFilterViewItem_FilterInfoChanged(object sender, SystemLayerFilterInfo filterInfo)
        {
            _filterInfo = filterInfo;
            OperandTableDataSet dataSet = GetCurrentDataFromTable();
            RedrawFilteredTableEntries(dataSet, _filterInfo);
        }
        
        /// <summary>
        /// Sets IsVisible on each ZoneInfo in place and returns the same data set. Branch order
        /// decides the result: an empty or switched-off filter shows everything, then the type
        /// exclusions hide zones, then the name search shows a remaining zone only if its
        /// HeaderText contains SearchZoneName. Example: with the filter on, FilterInZonesOut set
        /// and the search text "Door", an In zone "Door1" is hidden by the type branch, an Out zone
        /// "Door2" is shown and an Out zone "Lamp" is hidden.
        /// </summary>
        private OperandTableDataSet FilterOut(OperandTableDataSet entries, SystemLayerFilterInfo filterInfo)
        {
            foreach (ZoneInfo zoneInfo in entries.ZoneInfos)
            {
                if (filterInfo.IsEmpty || !filterInfo.FilterIsOn)
                {
                    zoneInfo.IsVisible = true;
                }
                else if (filterInfo.FilterSystemZonesOut &&
                         zoneInfo.SystemType != SystemZoneType.None && zoneInfo.SystemType != SystemZoneType.Function)
                {
                    zoneInfo.IsVisible = false;
                }
                else if (filterInfo.FilterFunctionSystemZonesOut && zoneInfo.SystemType == SystemZoneType.Function)
                {
                    zoneInfo.IsVisible = false;
                }
                else if (filterInfo.FilterInZonesOut && zoneInfo.Type == ZoneType.In)
                {
                    zoneInfo.IsVisible = false;
                }
                else if (filterInfo.FilterInOutZonesOut && zoneInfo.Type == ZoneType.InOut)
                {
                    zoneInfo.IsVisible = false;
                }
                else if (filterInfo.FilterOutZonesOut && zoneInfo.Type == ZoneType.Out)
                {
                    zoneInfo.IsVisible = false;
                }
                else if (filterInfo.FilterMemoryZonesOut && zoneInfo.Type == ZoneType.MemorySet)
                {
                    zoneInfo.IsVisible = false;
                }
                else if (!filterInfo.IsEmpty && zoneInfo.HeaderText.Contains(filterInfo.SearchZoneName))
                {
                    zoneInfo.IsVisible = true;
                }
                else
                {
                    zoneInfo.IsVisible = false;
                }
            }

            return entries;
        }
        #endregion

        #region [Subscriptions]

        /// <summary>
        /// Gathers the disposables for the three service update streams and the two table streams
        /// into one list that the caller keeps for Unsubscribe.
        /// </summary>
        private List<IDisposable> Subscribe(SystemLayerTableView operandsTable, IStepService stepService,
            IZoneService zoneService, IZoneOperandService zoneOperandService)
        {
            List<IDisposable> subscriptions = new List<IDisposable>();
            subscriptions.Add(stepService.ItemUpdated.Subscribe(OnStepCollectionChanged));
            subscriptions.Add(zoneService.ItemUpdated.Subscribe(OnZoneCollectionChanged));
            subscriptions.Add(zoneOperandService.ItemUpdated.Subscribe(OnZoneOperandCollectionChanged));

            subscriptions.Add(operandsTable.ZoneSelectionChanged.Subscribe(ZoneSelectionChanged));
            subscriptions.Add(operandsTable.OperandChanged.Subscribe(ZoneOperandChanged));

            _countDownMr.Elapsed += CountDownMoveRight_Elapsed;
            _countDownMl.Elapsed += CountDownMoveLeft_Elapsed;
            return subscriptions;
        }
        
        /// <summary>
        /// Every operand edit made in the table records a full snapshot of the table for undo.
        /// </summary>
        private void ZoneOperandChanged(Nothing nothing)
        {
            SetUndoRedoCheckpoint(GetCurrentDataFromTable());
        }

        /// <summary>
        /// Disposes the base control first, then every collected subscription, including the
        /// property-edit subscriptions added on each selection, and finally detaches the timer
        /// handlers attached in Subscribe.
        /// </summary>
        public void Unsubscribe()
        {
            base.Dispose();
            foreach (IDisposable subscription in _subscriptions)
            {
                subscription.Dispose();
            }

            _countDownMr.Elapsed -= CountDownMoveRight_Elapsed;
            _countDownMl.Elapsed -= CountDownMoveLeft_Elapsed;
        }

        /// <summary>
        /// Ignores updates for other step collections and updates that arrive while Save is
        /// storing. This keeps the view's own Store call from clearing the undo history and
        /// reloading the table.
        /// </summary>
        private void OnStepCollectionChanged(StepCollectionDto dto)
        {
            _log.Info("OnStepCollectionChanged");

            if (dto.Id != _stepCollectionId)
            {
                return;
            }
            
            if (_isSaving)
            {
                return;
            }

            // An overlay appears only when a step the table uses is missing from the update. In
            // every case that is not ignored, the undo history is cleared and the table is
            // reloaded from storage.
            var hasChanges = HasRelevantChanges(dto);
            
            if (hasChanges)
            {
                ParentDocument.ShowOverlay("Step has been modified on another side. View will be reloaded.", "Ok");
            }

            _undoRedoCache.Clear();
            RefreshTable();
        }

        /// <summary>
        /// This follows the step handler's pattern. Its HasRelevantChanges overload returns false,
        /// so it only clears the undo history and reloads, with no overlay.
        /// </summary>
        private void OnZoneCollectionChanged(ZoneCollectionDto dto)
        {
            _log.Info("OnZoneCollectionChanged");

            if (dto.Id != _zoneCollectionId)
            {
                return;
            }
            
            if (_isSaving)
            {
                return;
            }

            var hasChanges = HasRelevantChanges(dto);
            
            if (hasChanges)
            {
                ParentDocument.ShowOverlay("Zones has been modified on another side. View will be reloaded.", "Ok");
            }

            _undoRedoCache.Clear();
            RefreshTable();
        }
        
        /// <summary>
        /// Same pattern as the zone handler, keyed on the zone-operand collection id.
        /// </summary>
        private void OnZoneOperandCollectionChanged(ZoneOperandCollectionDto dto)
        {
            _log.Info("OnZoneOperandCollectionChanged");

            if (dto.Id != _zoneOperandCollectionId)
            {
                return;
            }
            
            if (_isSaving)
            {
                return;
            }

            var hasChanges = HasRelevantChanges(dto);
            
            if (hasChanges)
            {
                ParentDocument.ShowOverlay("Zones has been modified on another side. View will be reloaded.", "Ok");
            }

            _undoRedoCache.Clear();
            RefreshTable();
        }

        /// <summary>
        /// Counts the step ids in the update that are also among the table's used steps. A count
        /// below the used-step total means at least one used step is gone. Example: the table uses
        /// A, B and C and the update has A, C and D, so the count is 2, which is less than 3, and
        /// the method returns true.
        /// </summary>
        private bool HasRelevantChanges(StepCollectionDto dto)
        {
            int existingIdCount = 0;
            foreach (var step in dto.Steps)
            {
                if (OperandsTable.UsedStepInfo.Contains(step.Id))
                {
                    existingIdCount++;
                }
            }

            if (existingIdCount < OperandsTable.UsedStepInfo.Count)
            {
                return true;
            }

            return false;
        }

        private bool HasRelevantChanges(ZoneCollectionDto dto)
        {
            return false;
        }
        
        private bool HasRelevantChanges(ZoneOperandCollectionDto dto)
        {
            return false;
        }

        
        
        #endregion

        #region [Property]
        
        /// <summary>
        /// This is an async void handler, so it has to reach the UI thread through the dispatcher.
        /// With a selection, it builds the property content from the zone, all table zones, the
        /// function-lite templates and the project variables, then opens and refreshes the grid. It
        /// keeps the edit subscription in _subscriptions and sets the ribbon buttons for that zone.
        /// </summary>
        private async void ZoneSelectionChanged(Maybe<ZoneValue> mbZoneValue)
        {
            await Dispatcher.InvokeAsync(async () =>
            {
                if (mbZoneValue.HasValue)
                {
                    var zoneValue = mbZoneValue.Value;

                    var propContent =
                        await _propertyViewHelper.CreatePropertyContent(zoneValue.ZoneInfo,
                            OperandsTable.ZoneInfos, await GetAllFunctionLiteTemplates(), await GetProjectVariables());
                    _propertyGridUiController.Open(propContent);

                    await propContent.RefreshContent();

                    var subscription = propContent.EventPropertyEditChange.Subscribe(OnPropertyChanged);
                    _subscriptions.Add(subscription);

                    // Add-inverted is enabled only for In or InOut zones without a Mapped value.
                    // Delete is enabled only for non-system zones, matching the check in
                    // DeleteSelectedZone.
                    var btnEnabled = CanAddInvertedZone(zoneValue.ZoneInfo);
                    RadRibbonButtonAddZoneInverted.IsEnabled = btnEnabled;
                    RadRibbonButtonDelete.IsEnabled = zoneValue.ZoneInfo.SystemType == SystemZoneType.None;
                }
                else
                {
                    // With no selection, the grid is emptied and add-inverted is disabled. Delete
                    // stays enabled because DeleteSelectedZone itself returns when nothing is
                    // selected.
                    _propertyGridUiController.SetEmptyGrid();
                    RadRibbonButtonAddZoneInverted.IsEnabled = false;
                    RadRibbonButtonDelete.IsEnabled = true;
                }
            });
        }

        private async Task<IReadOnlyList<ProjectVariableDescription>> GetProjectVariables()
        {
            return await _projectVariableService.GetVariables(_projectConfigurationId);
        }

        /// <summary>
        /// Keeps only the service results whose Type is FunctionLite, in the order the service
        /// returned them.
        /// </summary>
        private async Task<List<FunctionTemplateDto>> GetAllFunctionLiteTemplates()
        {
            List<FunctionTemplateDto> flTemplates = new List<FunctionTemplateDto>();
            
            var allFunctions = await _functionReferenceProjectService.GetAllFunctionLiteTemplates(_projectConfigurationId);
            
            foreach (var function in allFunctions)
            {
                if (function.Type == FunctionType.FunctionLite)
                {
                    flTemplates.Add(function);
                }
            }
            
            return flTemplates;
        }
        
        /// <summary>
        /// Only two edits change the table: ZoneName renames the column and OutputExtension
        /// refreshes its extension to the chosen zone id; all others are ignored here. The zone id
        /// is rebuilt from the property content id's Guid, and the as-casts skip null or wrongly
        /// typed values.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedInfo info)
        {
            ZoneId zoneId = new ZoneId(info.PropertyContent.Id.Guid);
            if (info.SourcePropertyName.Equals("ZoneName"))
            {
                var newValue = info.NewValue as string;
                if (newValue != null)
                {
                    OperandsTable.RenameZone(zoneId, newValue);    
                }
            } 
            
            if (info.SourcePropertyName.Equals("OutputExtension"))
            {
                var newValue = info.NewValue as SelectionValue<ZoneId>;
                if (newValue != null)
                {
                    OperandsTable.RefreshExtension(zoneId, newValue.Value);
                }
            } 
            
        }

        /// <summary>
        /// Example: an In zone with no Mapped value returns true, an InOut zone that already has
        /// one returns false, and Out or MemorySet zones always return false.
        /// </summary>
        private bool CanAddInvertedZone(ZoneInfo zoneInfo)
        {
            if (zoneInfo.Type == ZoneType.In || zoneInfo.Type == ZoneType.InOut)
            {
                if (zoneInfo.Mapped.HasNoValue)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region [UI Action Handling]

        /// <summary>
        /// Loads all storage entries, converts them into a table data set and draws it unfiltered.
        /// It then clears the undo history so the first checkpoint is the loaded state and not the
        /// empty table from the constructor.
        /// </summary>
        private async void InitTable()
        {
            
            var allStorageEntries = await _systemLayerStorageService.Get(_zoneCollectionId, _zoneOperandCollectionId,
                _stepCollectionId, _diagramId);
            
            OperandTableDataSet dataSet = TableDataHelper.Create(allStorageEntries);
            RedrawTableEntries(dataSet);
            _undoRedoCache.Clear();
            SetUndoRedoCheckpoint(GetCurrentDataFromTable());
        }
        
        /// <summary>
        /// Reloads storage but keeps the user's unsaved non-system zones and their operands. Zones
        /// are merged by MergeZones, and the table operands are merged with the stored operand
        /// collection. The result is drawn without the filter and without an undo checkpoint.
        /// </summary>
        private async void RefreshTable()
        {
            var allStorageEntries = await _systemLayerStorageService.Get(_zoneCollectionId, _zoneOperandCollectionId,
                _stepCollectionId, _diagramId);
            var zoneInfosEntries = GetCurrentDataFromTable();
            
            // The table data is read after the await, so any edits made while the load was running
            // are included in the merge.
            var mergedZones = MergeZones(allStorageEntries, zoneInfosEntries.ZoneInfos);
            var operandCollection = allStorageEntries.Operands;

            var opTableEntries = TableDataHelper.GetOperands(zoneInfosEntries);
            var mergedOperands = TableDataHelper.MergeOperands(opTableEntries, operandCollection);

            var mergedTableEntries = TableDataHelper.Replace(mergedZones, mergedOperands);
            
            RedrawTableEntries(mergedTableEntries);
        }

        /// <summary>
        /// Merges the zones from the storage and remaining artifical inverted zones
        /// </summary>
        private SequenceProcessItems MergeZones(SequenceProcessItems storageEntries, List<ZoneInfo> zoneInfos)
        {
            var storageZones = storageEntries.Zones.Zones.Where(z => z.SystemZoneType != SystemZoneType.None);
            
            var zonesAsDic = storageZones.ToDictionary(z => z.Id);

            foreach (ZoneInfo zoneInfo in zoneInfos)
            {
                if (zoneInfo.SystemType == SystemZoneType.None && !zonesAsDic.ContainsKey(zoneInfo.ZoneId) && zoneInfo.SystemType != SystemZoneType.Function)
                {
                    ZoneDto zoneDto = ZoneValueHelper.Convert(zoneInfo);
                    zonesAsDic.Add(zoneInfo.ZoneId, zoneDto);
                }
            }

            // The with expressions build new instances with only Zones replaced, leaving
            // storageEntries itself unchanged.
            ZoneCollectionDto dto = storageEntries.Zones with { Zones = zonesAsDic.Values.ToList() };

            return storageEntries with { Zones = dto };
        }
        
        /// <summary>
        /// Passes an empty zone id, so no column is selected after the redraw and _zoneToSelect is
        /// reset.
        /// </summary>
        private void RedrawFilteredTableEntries(OperandTableDataSet entries, SystemLayerFilterInfo filterInfo)
        {
            ZoneId zoneToSelect = new ZoneId(Guid.Empty);
            RedrawFilteredTableEntries(entries, filterInfo,  zoneToSelect);
        }
        
        /// <summary>
        /// The checkpoint is taken before FilterOut, which changes IsVisible on these same objects.
        /// The snapshot is decoupled, so it keeps the incoming visibility, and undo reapplies the
        /// filter anyway.
        /// </summary>
        private void RedrawFilteredTableEntries(OperandTableDataSet entries, SystemLayerFilterInfo filterInfo, ZoneId zoneToSelect)
        {
            _zoneToSelect = zoneToSelect;
            SetUndoRedoCheckpoint(entries);
            OperandTableDataSet filteredDataSet = FilterOut(entries, filterInfo);
            RedrawTableEntries(filteredDataSet, zoneToSelect);
        }
        
        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke, so callers such as async continuations
        /// can use it from any thread. A column is selected only when the given id's Guid is not
        /// empty.
        /// </summary>
        private void RedrawTableEntries(OperandTableDataSet entries, ZoneId zoneToSelect = default)
        {
            Dispatcher.Invoke(() =>
            {
                OperandsTable.Initialize(entries.TableEntries, entries.ZoneInfos); 
                
                if(!zoneToSelect.Guid.IsEmpty())
                {
                    OperandsTable.SelectColumn(zoneToSelect);    
                }
            });
        }
        
        /// <summary>
        /// Every add-zone button adds a column through HandleAddNewZone and then records a
        /// checkpoint. No filter is applied to the new column.
        /// </summary>
        private void RadRibbonButtonAddZoneIn_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonAddZoneIn_Click");
            HandleAddNewZone(ZoneType.In);
            SetUndoRedoCheckpoint(GetCurrentDataFromTable());
        }

        private void RadRibbonButtonAddZoneInOut_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonAddZoneInOut_Click");
            HandleAddNewZone(ZoneType.InOut);
            SetUndoRedoCheckpoint(GetCurrentDataFromTable());
        }

        private void RadRibbonButtonAddZoneOut_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonAddZoneOut_Click");
            HandleAddNewZone(ZoneType.Out);
            SetUndoRedoCheckpoint(GetCurrentDataFromTable());
        }

        private void RadRibbonButtonAddZoneMem_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonAddZoneMem_Click");
            HandleAddNewZone(ZoneType.MemorySet);
            SetUndoRedoCheckpoint(GetCurrentDataFromTable());
        }

        /// <summary>
        /// Inserts the new column right after the selected zone if there is one, otherwise through
        /// AddNewColumn, and then selects the new column.
        /// </summary>
        private void HandleAddNewZone(ZoneType zoneType)
        {
            ZoneId insertedColumnZoneId;
            
            if (OperandsTable.CurrentlySelectedZone.HasValue)
            {
                var selectedZoneValue = OperandsTable.CurrentlySelectedZone.Value.ZoneInfo.ZoneId;
                insertedColumnZoneId = OperandsTable.AddNewColumnAfter(zoneType, selectedZoneValue);
            }
            else
            {
                insertedColumnZoneId = OperandsTable.AddNewColumn(zoneType);
            }

            OperandsTable.SelectColumn(insertedColumnZoneId);
        }

        /// <summary>
        /// Requires a selection. The modified data goes through RedrawFilteredTableEntries, which
        /// records the checkpoint and clears the column to reselect.
        /// </summary>
        private void RadRibbonButtonAddZoneInverted_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonAddZoneInverted_Click");

            if(!OperandsTable.CurrentlySelectedZone.HasValue)
                return;

            var currentData = GetCurrentDataFromTable();
            var selectedZoneValue = OperandsTable.CurrentlySelectedZone.Value;
            var modifiedData = TableDataModificationHelper.AddInvertedZone(currentData, selectedZoneValue);

            RadRibbonButtonAddZoneInverted.IsEnabled = false;
            
            RedrawFilteredTableEntries(modifiedData, _filterInfo);
        }

        private void RadRibbonButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonDelete_Click");

            DeleteSelectedZone();
        }

        /// <summary>
        /// System zones are never deleted. For an InputInverted zone, the zone mapped to it first
        /// has its mapping removed and then the inverted zone is removed; if no zone maps to it,
        /// the zone is simply removed. Any other type is removed together with its mapped zone.
        /// Every path redraws through the filter and records a checkpoint.
        /// </summary>
        private void DeleteSelectedZone()
        {
            if(!OperandsTable.CurrentlySelectedZone.HasValue)
                return;

            var currentData = GetCurrentDataFromTable();
            var selectedZoneValue = OperandsTable.CurrentlySelectedZone.Value;

            if (selectedZoneValue.ZoneInfo.SystemType != SystemZoneType.None)
            {
                return;
            } 


            if (selectedZoneValue.ZoneInfo.Type == ZoneType.InputInverted)
            {
                var mappedZone = TableDataModificationHelper.FindMappedZone(currentData, selectedZoneValue);

                if (mappedZone.HasValue)
                {
                    var modifiedData = TableDataModificationHelper.RemoveZoneMapping(currentData, mappedZone.Value.ZoneId);
                    var finalData = TableDataModificationHelper.RemoveZone(modifiedData, selectedZoneValue);
                    RedrawFilteredTableEntries(finalData, _filterInfo);
                }
                else
                {
                    var modifiedData = TableDataModificationHelper.RemoveZone(currentData, selectedZoneValue);
                    RedrawFilteredTableEntries(modifiedData, _filterInfo);
                }
            }
            else
            {
                var modifiedData = TableDataModificationHelper.RemoveZoneIncludingMapped(currentData, selectedZoneValue);
                RedrawFilteredTableEntries(modifiedData, _filterInfo);
            }
            
            
            
        }
        #endregion

        #region [Timer Methods Move left right zones]

        /// <summary>
        /// A click does not move anything right away. It counts the click, snapshots the table and
        /// restarts the 350 ms timer, so a run of clicks becomes one move. Example: three clicks
        /// 100 ms apart move the zone three positions about 350 ms after the last click. Since the
        /// table has not changed yet, the last snapshot still has the original layout.
        /// </summary>
        private void RadRibbonButtonMoveLeft_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonMoveLeft_Click");
            if (!OperandsTable.CurrentlySelectedZone.HasValue)
                return;

            _currentMoveCount++;

            OperandTableDataSet dataSet = GetCurrentDataFromTable();
            _refreshData = dataSet;

            _countDownMl.Stop();
            _countDownMl.Start();
        }

        /// <summary>
        /// Same debounce as MoveLeft, using the right-move timer; both directions share
        /// _currentMoveCount and _refreshData.
        /// </summary>
        private void RadRibbonButtonMoveRight_Click(object sender, RoutedEventArgs e)
        {
            _log.Info("UI Event RadRibbonButtonMoveRight_Click");
            if (!OperandsTable.CurrentlySelectedZone.HasValue)
                return;

            _currentMoveCount++;

            OperandTableDataSet dataSet = GetCurrentDataFromTable();
            _refreshData = dataSet;

            _countDownMr.Stop();
            _countDownMr.Start();
        }
        
        // Needed to start the table refresh only after some delay when button is held down, but only the last one is valid
        private System.Timers.Timer _countDownMl = new System.Timers.Timer(RefreshIntervalRedrawMs);
        private System.Timers.Timer _countDownMr = new System.Timers.Timer(RefreshIntervalRedrawMs);
        private const int RefreshIntervalRedrawMs = 350;
        /// <summary>
        /// The snapshot taken by the most recent move click; it stays null until the first click.
        /// </summary>
        private OperandTableDataSet _refreshData;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default, so
        /// Stop makes it fire once and the table is re-initialized through Dispatcher.Invoke. The
        /// moved zone is reselected afterwards, and moves record no undo checkpoint.
        /// </summary>
        private void CountDownMoveLeft_Elapsed(object sender, ElapsedEventArgs e)
        {
            _log.Info("Timer Event CountDownMoveLeft_Elapsed");

            _countDownMl.Stop(); //One Shot only
            
            if (_refreshData == null)
                return;

            if (!OperandsTable.CurrentlySelectedZone.HasValue)
                return;
            
            var selectedZone = OperandsTable.CurrentlySelectedZone.Value;

            var modifiedData = TableDataModificationHelper.MoveLeft(_refreshData, selectedZone, _currentMoveCount);
            _currentMoveCount = 0;
            Dispatcher.Invoke(() =>
            {
                OperandsTable.Initialize(modifiedData.TableEntries, modifiedData.ZoneInfos);
                OperandsTable.SelectColumn(selectedZone.ZoneInfo.ZoneId);
            });
        }

        
        /// <summary>
        /// Mirrors CountDownMoveLeft_Elapsed, applying MoveRight with the accumulated count.
        /// </summary>
        private void CountDownMoveRight_Elapsed(object sender, ElapsedEventArgs e)
        {
            _log.Info("Timer Event CountDownMoveRight_Elapsed");

            _countDownMr.Stop(); //One shot only

            if (_refreshData == null)
                return;

            if (!OperandsTable.CurrentlySelectedZone.HasValue)
                return;

            var selectedZone = OperandsTable.CurrentlySelectedZone.Value;

            var modifiedData = TableDataModificationHelper.MoveRight(_refreshData, selectedZone, _currentMoveCount);
            _currentMoveCount = 0;
            Dispatcher.Invoke(() =>
            {
                OperandsTable.Initialize(modifiedData.TableEntries, modifiedData.ZoneInfos);
                OperandsTable.SelectColumn(selectedZone.ZoneInfo.ZoneId);
            });
        }

        #endregion
        
        
        
        
        
        #region [Core]

        /// <summary>
        /// The table control is the single source of the current data for snapshots, filtering,
        /// edits and saving.
        /// </summary>
        private OperandTableDataSet GetCurrentDataFromTable()
        {
            return OperandsTable.GetCurrentData();
        }

        /// <summary>
        /// Set only around the Store call in Save; the three collection-change handlers return
        /// early while it is true.
        /// </summary>
        public bool _isSaving = false;

        #endregion

        #region [Editor Contract]

        /// <summary>
        /// HasUnsavedChanges is cleared only after Save completes. If Store throws, the exception
        /// propagates and the flag is left unchanged.
        /// </summary>
        public override async Task OnSaveAsync()
        {
            await Save();
            HasUnsavedChanges = false;
        }

        /// <summary>
        /// The finally block resets _isSaving even if Store throws, so later external updates are
        /// not ignored forever.
        /// </summary>
        private async Task Save()
        {
            try
            {
                _isSaving = true;

                OperandTableDataSet dataSet = GetCurrentDataFromTable();
                await _systemLayerStorageService.Store(_zoneCollectionId, dataSet, _zoneOperandCollectionId,
                    _stepCollectionId, _propertyViewHelper);
            }
            finally
            {
                _isSaving = false;
            }
        }

        /// <summary>
        /// Cleans up the property helper first, then disposes all subscriptions and detaches the
        /// timer handlers.
        /// </summary>
        public override Task OnClosedAsync()
        {
            _propertyViewHelper.Cleanup();
            Unsubscribe();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns a completed task at once, while the async void RefreshTable keeps loading and
        /// redraws later.
        /// </summary>
        public override Task ReloadAsync()
        {
            RefreshTable();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Undo and redo restore a snapshot, reapply the current filter to it in place and reselect
        /// _zoneToSelect. A null from the cache means there is nothing to restore and yields an
        /// empty response. Restoring records no new checkpoint. Delete uses the same path as the
        /// Delete button.
        /// </summary>
        public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            if (command.Type == EditorCommandType.Undo)
            {
                OperandTableDataSet? dataSet = _undoRedoCache.Undo();
                if (dataSet == null)
                {
                    return EditorCommandResponse.Empty();
                }

                OperandTableDataSet filteredData = FilterOut(dataSet, _filterInfo);
                RedrawTableEntries(filteredData, _zoneToSelect);
                
                LogInfo("After Undo ", _undoRedoCache);
            }

            if (command.Type == EditorCommandType.Redo)
            {
                OperandTableDataSet? dataSet = _undoRedoCache.Redo();
                if (dataSet == null)
                {
                    return EditorCommandResponse.Empty();
                }
                
                OperandTableDataSet filteredData = FilterOut(dataSet, _filterInfo);
                RedrawTableEntries(filteredData, _zoneToSelect);
                
                LogInfo("After Redo ", _undoRedoCache);
            }
            
            if (command.Type == EditorCommandType.Delete)
            {
                DeleteSelectedZone();
            }
            
            return EditorCommandResponse.Empty();
        }

        private void LogInfo(string prefix, UndoRedoCache<OperandTableDataSet> undoRedoCache)
        {
            string stateInfo = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
                             $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";
            _log.Info(stateInfo);
        }

        /// <summary>
        /// Deep-copies the data before storing it. Each ZoneInfo goes through ZoneInfo.Decouple,
        /// and each ZoneValue and OperandTableEntry is rebuilt, so later in-place changes such as
        /// FilterOut's IsVisible updates or table edits cannot alter stored history. The copy is
        /// built on the calling thread, and the Add runs on the UI thread through
        /// Dispatcher.Invoke.
        /// </summary>
        private void SetUndoRedoCheckpoint(OperandTableDataSet data)
        {
            LogInfo("SetUndoRedoCheckpoint(BEFORE)", _undoRedoCache);
            
            List<OperandTableEntry> decoupledEntries = new List<OperandTableEntry>();
            
            
            foreach (OperandTableEntry tableEntry in data.TableEntries)
            {
                List<ZoneValue> decoupledZoneValues = new List<ZoneValue>();
                foreach (ZoneValue zoneValue in tableEntry.ZoneValues)
                {
                    ZoneValue v = new ZoneValue()
                    {
                        ZoneInfo = ZoneInfo.Decouple(zoneValue.ZoneInfo),
                        Value = zoneValue.Value,
                        HeaderText = zoneValue.HeaderText
                    };
                    decoupledZoneValues.Add(v);
                }
                
                OperandTableEntry decoupledEntry = new OperandTableEntry()
                {
                    StepId = tableEntry.StepId,
                    Number = tableEntry.Number,
                    StepName = tableEntry.StepName,
                    InfoText = tableEntry.InfoText,
                    ZoneValues = new ObservableCollection<ZoneValue>(decoupledZoneValues)
                };
                decoupledEntries.Add(decoupledEntry);
            }

            List<ZoneInfo> decoupledZoneInfos = new List<ZoneInfo>();
            
            foreach (ZoneInfo zoneInfo in data.ZoneInfos)
            {
                decoupledZoneInfos.Add(ZoneInfo.Decouple(zoneInfo));
            }
            
            
            Dispatcher.Invoke(() =>
            {
                OperandTableDataSet dataSetCopy = new OperandTableDataSet(
                    entries: new List<OperandTableEntry>(decoupledEntries), 
                    zoneInfos: new List<ZoneInfo>(decoupledZoneInfos)
                ); 

               _undoRedoCache.Add(dataSetCopy);
            });
            
            LogInfo("SetUndoRedoCheckpoint(AFTER)", _undoRedoCache);
        }
        #endregion
    }
}
