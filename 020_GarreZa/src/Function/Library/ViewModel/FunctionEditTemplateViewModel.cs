/*
 * Backs the editor for one function template: it loads the template and the interface list from
 * the project services, builds the code editor, variable tree and relations controls from that
 * data, and assembles a fresh template DTO back from those controls when saving, taking undo
 * checkpoints or regenerating the variable declaration. InitializeAsync must run before the other
 * members, because GetViewData and the event handlers read the controls, the property helper and
 * the cached interface collection that SetData creates. Tree-view events, property-grid edits and
 * the relations dialog feed changes back into the controls. OnClose detaches the tree-view
 * handlers and disposes the property-grid subscriptions.
 */
#region

using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.CheckedItemsControl.Model;
using GarreZa.Controls.RelationsControl.Model;
using GarreZa.Controls.RelationsControl.View;
using GarreZa.Driver;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.Model.Mapping;
using GarreZa.Driver.DriverEditor.View;
using GarreZa.Driver.DriverEditor.View.PropertyViews;
using GarreZa.Features.FunctionComposition.View;
using GarreZa.Features.UndoRedo;
using GarreZa.Icons;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;

#endregion

namespace GarreZa.Function.Library.ViewModel;

internal class FunctionEditTemplateViewModel(
    Bridelor.Project.Model.Service.IFunctionTemplateService functionTemplateService,
    IPropertyGridUiController propertyGridUiController,
    Bridelor.Project.Model.Service.IGroupInfoService groupInfoService,
    Bridelor.Project.Model.Service.IFunctionInterfaceService functionInterfaceService,
    IShellUiService shellUiService) : ViewModelInitDataBase<(
        Bridelor.Project.Model.Ids.FunctionTemplateCollectionId ,Bridelor.Project.Model.Ids.FunctionTemplateId ,
        Bridelor.Project.Model.Ids.GroupInfoCollectionId ,Bridelor.Project.Model.Ids.FunctionInterfaceCollectionId
        )>
{
    /// <summary>
    /// Passed to the undo/redo cache on construction; checkpoints are whole template DTOs.
    /// </summary>
    private const int UndoRedoCacheCapacity = 15;

    private readonly Bridelor.Project.Model.Service.IFunctionTemplateService _functionTemplateService = functionTemplateService;
    private readonly IPropertyGridUiController _propertyGridUiController = propertyGridUiController;
    /// <summary>
    /// Handed on, as it is, to the property helper built in SetData.
    /// </summary>
    private readonly Bridelor.Project.Model.Service.IGroupInfoService? _groupInfoService = groupInfoService;
    private readonly Bridelor.Project.Model.Service.IFunctionInterfaceService _functionInterfaceService = functionInterfaceService;
    private readonly IShellUiService _shellUiService = shellUiService;
    private Bridelor.Project.Model.Ids.FunctionTemplateCollectionId _functionTemplateCollectionId;
    private Bridelor.Project.Model.Ids.GroupInfoCollectionId _groupCollectionId;
    private Bridelor.Project.Model.Ids.FunctionInterfaceCollectionId _functionInterfaceCollectionId;
    private Bridelor.Project.Model.Ids.FunctionTemplateId _functionTemplateId;
    /// <summary>
    /// Built in SetData, so it stays null until InitializeAsync has run. GetViewData and
    /// ConnectionSelectionChanged dereference it without a check.
    /// </summary>
    private FunctionTemplatePropertyHelper? _functionTemplatePropertyHelper;
    /// <summary>
    /// One entry is added for each single-item selection in the variable tree. All of them are
    /// disposed together in OnClose.
    /// </summary>
    private readonly List<IDisposable> _subscriptions = [];
    /// <summary>
    /// Cached by InitializeAsync so that the one-argument SetData overload can rebuild the
    /// interface combo box without reloading.
    /// </summary>
    private Bridelor.Project.Model.Dto.FunctionInterfaceCollectionDto _interfaceCollection;
    
    /// <summary>
    /// Raised with the generated variable declaration text whenever the variable list changes, or
    /// when NotifyChangeVariableDeclaration is called directly.
    /// </summary>
    public EventHandler<string>? ChangeForVariableDeclaration;
    public UndoRedoCache<Bridelor.Project.Model.Dto.FunctionTemplateDto> UndoRedoCache {
        get => field;
        private set {
            // Raises a change notification only when a different cache instance is assigned, not
            // when entries are added to the current one.
            if (Equals(field, value))
                return;

            field = value;
            OnPropertyChanged(nameof(UndoRedoCache));
        }
    } = new(UndoRedoCacheCapacity);

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public string Name { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public string Description { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public UserControl SyntaxEditorDeclaration { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public UserControl SyntaxEditor { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public UserControl Variables { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public UserControl FunctionRelationsOverview { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public bool UseGlobalIf { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public bool UseHwzIf { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public bool UseSequenceIf { get; set; }
    
    [Calsavex.Aspects.Metalama.Notification.Notify]
    public ObservableCollection<ComboBoxEntry> AvailableInterfaces { get; set; }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public ComboBoxEntry? SelectedInterface { get; set; }

    /// <summary>
    /// Disposing the view model runs the same teardown as closing the editor.
    /// </summary>
    public override void Dispose() => OnClose();

    public override void Initialize()
    {
    }

    /// <summary>
    /// The ids are copied out of InitData before the service calls because those calls need them.
    /// GetViewData also reuses them later to re-read the stored template.
    /// </summary>
    public override async Task InitializeAsync()
    {
        _functionTemplateId = InitData.Item2;
        _functionTemplateCollectionId = InitData.Item1;
        _groupCollectionId = InitData.Item3;
        _functionInterfaceCollectionId = InitData.Item4;
        var template = await _functionTemplateService.Get(_functionTemplateCollectionId, _functionTemplateId);
        _interfaceCollection = await _functionInterfaceService.Get(_functionInterfaceCollectionId);
        
        SetData(template, _interfaceCollection);
        // Taken after SetData so that the first undo entry holds the state just loaded.
        // GetViewData needs the controls that SetData creates.
        SetUndoRedoCheckpoint();
    }

    /// <summary>
    /// Reuses the interface collection cached by InitializeAsync, so it is only meaningful after
    /// that has completed.
    /// </summary>
    public void SetData(Bridelor.Project.Model.Dto.FunctionTemplateDto template)
    {
        SetData(template, _interfaceCollection);
    }

    /// <summary>
    /// Replaces every control with a new instance on each call. The relation, interface and
    /// property state shown afterwards comes entirely from the given template.
    /// </summary>
    public void SetData(Bridelor.Project.Model.Dto.FunctionTemplateDto template, Bridelor.Project.Model.Dto.FunctionInterfaceCollectionDto interfaceCollection)
    {
        Name = template.Name;
        Description = template.Description;
        UseGlobalIf = template.UseGlobalIf;
        UseHwzIf = template.UseHwzIf;
        UseSequenceIf = template.UseSequenceIf;

        // The mapped table entry supplies both the code editor content and the connection points
        // that the tree view and the relations overview use.
        var templateTableEntry = FunctionMapper.Map(template);
        var variableDeclarationView = new FunctionSyntaxEditorView(templateTableEntry);
        SyntaxEditor = variableDeclarationView;

        var variableTreeView = new FunctionTemplateVariableTreeView();
        variableTreeView.Register();
        variableTreeView.SelectionChanged += ConnectionSelectionChanged;
        variableTreeView.SetAllConnections(templateTableEntry.ConnectionPoints);
        variableTreeView.ContextMenuAddRelationClicked += OnContextMenuAddRelationClicked;
        variableTreeView.ConnectionsChanged += ConnectionsChanged;
        Variables = variableTreeView;
        // Queued at Loaded priority so that focus is requested once the new tree view is part of
        // the layout, rather than before it is shown.
        _ = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => Variables.Focus()));

        // The helper is keyed to this view model instance, so property content it creates belongs
        // to this editor.
        var owner = new PropertyOwnerId(InstanceId.Guid);
        _functionTemplatePropertyHelper = new FunctionTemplatePropertyHelper(owner, _functionTemplateCollectionId,
            _functionTemplateId, _propertyGridUiController, _functionTemplateService, _groupCollectionId, _groupInfoService);
        // Relations that point at a connection id missing from the template's connection points
        // are dropped by Map and never shown.
        var relations = Map(template.Relations, templateTableEntry.ConnectionPoints);
        SetRelations(relations);
        
        // The "None" entry carries Guid.Empty, the same id GetViewData writes when nothing is
        // selected, so a stored empty interface id selects "None" again on reload.
        AvailableInterfaces = [];
        AvailableInterfaces.Add(new ComboBoxEntry
        {
            Id = Guid.Empty,
            DisplayText = "None",
        });
        foreach (var @interface in interfaceCollection.Items)
        {
            var entry = new ComboBoxEntry
            {
                Id = @interface.Id.Guid,
                DisplayText = @interface.Name,
            };
            AvailableInterfaces.Add(entry);
        }
        SelectedInterface = GetSelected(template, AvailableInterfaces);
    }

    /// <summary>
    /// Only the first interface id of the template is considered. The method returns null when the
    /// template has no interface ids or when that id matches no entry.
    /// </summary>
    private static ComboBoxEntry? GetSelected(
        Bridelor.Project.Model.Dto.FunctionTemplateDto template,
        ObservableCollection<ComboBoxEntry> availableInterfaces)
    {
        if (template.InterfaceIds.Count > 0)
        {
            var interfaceId = template.InterfaceIds[0];
            foreach (var available in availableInterfaces)
            {
                if (available.Id.Equals(interfaceId.Guid))
                    return available;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Any change to the connection list records an undo step first, then regenerates the
    /// declaration text for listeners.
    /// </summary>
    private void ConnectionsChanged(object? sender,
        List<Bridelor.Project.Model.Dto.FunctionConnectionPointDefinitionDto> e)
    {
        SetUndoRedoCheckpoint();
        NotifyChangeVariableDeclaration();
    }

    /// <summary>
    /// Declared async void, so callers cannot await it, and the event is raised only after the view
    /// data has been assembled.
    /// </summary>
    public async void NotifyChangeVariableDeclaration()
    {
        var content = await GetVariableDeclaration();
        ChangeForVariableDeclaration?.Invoke(this, content);
    }

    /// <summary>
    /// The checkpoint is added once GetViewData completes. Two quick calls may therefore finish in
    /// a different order than they were started.
    /// </summary>
    public async void SetUndoRedoCheckpoint()
    {
        UndoRedoCache.Add(await GetViewData());
    }

    /// <summary>
    /// Re-reads the stored template and overlays the current view state with a with-expression, so
    /// fields this editor does not show keep their stored values.
    /// </summary>
    private async Task<Bridelor.Project.Model.Dto.FunctionTemplateDto> GetViewData()
    {
        var connections = new List<Bridelor.Project.Model.Dto.FunctionConnectionPointDefinitionDto>();
        var variableView = GetVariableView();
        var variableConnections = variableView.GetAllConnections();
        
        foreach (var variableConnection in variableConnections)
        {
            // For each connection in the tree, an edited version held by the property helper
            // replaces the tree's copy; untouched connections are passed through unchanged.
            var updatedConnection = _functionTemplatePropertyHelper.FindModifiedData(variableConnection);
            if (updatedConnection.HasValue)
                connections.Add(updatedConnection.Value);
            else
                connections.Add(variableConnection);
        }

        var content = GetCodeAsText();

        var functionTemplateDto = await _functionTemplateService.Get(_functionTemplateCollectionId, _functionTemplateId);
        
        var relations = GetRelations();

        // Always yields exactly one interface id: Guid.Empty when no entry is selected, otherwise
        // the selected entry's id, which is also Guid.Empty for "None".
        var interfaceId = (SelectedInterface == null)
            ? new Bridelor.Project.Model.Ids.FunctionInterfaceId(Guid.Empty)
            : new Bridelor.Project.Model.Ids.FunctionInterfaceId(SelectedInterface.Id);
        
        return functionTemplateDto with
        {
            Name = Name,
            Description = Description,
            UseGlobalIf = UseGlobalIf,
            UseHwzIf = UseHwzIf,
            UseSequenceIf = UseSequenceIf,
            ConnectionPoints = connections,
            Relations = relations,
            SourceCode = content,
            InterfaceIds =
            [
                interfaceId
            ]
        };
    }
    
    /// <summary>
    /// Runs the PLC code generator on the current, unsaved view state rather than on the stored
    /// template.
    /// </summary>
    public async Task<string> GetVariableDeclaration()
    {
        var templateDto = await GetViewData();
        return Bridelor.CodeGeneration.Plc.Function.FunctionTemplateToFbPou.GetVariableDeclarationsFunctionBlock(templateDto);
    }

    private async void OnContextMenuAddRelationClicked(object? sender,
        Bridelor.Project.Model.Ids.FunctionConnectionPointId connId)
    {
        // Only the variable tree raises this event; any other sender is ignored.
        if(sender is not FunctionTemplateVariableTreeView variableTreeView)
            return;
        
        var connections = variableTreeView.GetAllConnections();
        // ToDictionary throws if two connections share an id. An id that is not in the tree ends
        // the handler without opening the dialog.
        var connectionDictionary = connections.ToDictionary(item => item.Id);

        if (!connectionDictionary.ContainsKey(connId))
            return;

        var connection = connectionDictionary[connId];

        var windowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
            DriversResource.FunctionRelationsView_TitlePrefix + connection.Name,
            DriversResource.FunctionRelationsView_TitlePrefix + connection.Name);

        // Every other connection is offered as a possible target; a connection cannot relate to
        // itself.
        var items = connections.Where(x => x.Id != connection.Id);

        var checkedItems = CheckedItemsMapper.Map(items);

        var templates = GetRelations();
        foreach (var checkedItem in checkedItems)
        {
            // A target is pre-checked when a relation from the clicked connection to it already
            // exists. Relations in the opposite direction do not pre-check it.
            var relation = templates.Exists(
                rel => rel.From.Equals(connection.Id) && rel.To.Equals(new Bridelor.Project.Model.Ids.FunctionConnectionPointId(checkedItem.InstanceId.Guid)));

            if (relation)
                checkedItem.IsChecked = true;
        }

        var relationsView = new FunctionRelationsView();
        relationsView.SetItems(checkedItems);

        var window = new ContainerWindow(windowConfig, relationsView);
        // ShowDialog returns a nullable bool, so cancelling or closing the window leaves the
        // relations and the undo history untouched.
        var dialogResult = window.ShowDialog();
        if (dialogResult == true)
        {
            var selectedItems = relationsView.GetItems();

            var allRelations = MergeToExisting(connection, templates, selectedItems);
            // The relations control is rebuilt from the merged list, using the connections read
            // when the dialog opened.
            SetRelations(Map(allRelations, connections));
            SetUndoRedoCheckpoint();
        }
    }

    /// <summary>
    /// Updates only relations that start at the given connection; relations from other points are
    /// copied over unchanged. Example: existing A→B, A→C and X→B with B unchecked and D checked
    /// returns A→C, X→B and a new A→D.
    /// </summary>
    private static List<Bridelor.Project.Model.Dto.FunctionConnectionRelationDto> MergeToExisting(
        Bridelor.Project.Model.Dto.FunctionConnectionPointDefinitionDto connection,
        List<Bridelor.Project.Model.Dto.FunctionConnectionRelationDto> allRelations,
        IEnumerable<CheckedTreeViewItemInfo> selectedItems)
    {
        var relationList = new List<Bridelor.Project.Model.Dto.FunctionConnectionRelationDto>(allRelations);

        foreach (var item in selectedItems)
        {
            if (item.IsChecked)
            {
                // Checking a target that already has a relation keeps the existing relation and
                // its id instead of adding a duplicate.
                var isAlreadyDefined = relationList.Any(rel => rel.From.Equals(connection.Id) &&
                                                               rel.To.Equals(new Bridelor.Project.Model.Ids.FunctionConnectionPointId(item.InstanceId.Guid)));
                if (!isAlreadyDefined)
                {
                    // New relations get a fresh random id and an empty string constructor
                    // argument, the same as relations rebuilt in GetRelations.
                    var dto = new Bridelor.Project.Model.Dto.FunctionConnectionRelationDto(string.Empty)
                    {
                        Id = new Bridelor.Project.Model.Ids.FunctionRelationId(Guid.NewGuid()),
                        From = connection.Id,
                        To = new Bridelor.Project.Model.Ids.FunctionConnectionPointId(item.InstanceId.Guid)
                    };
                    relationList.Add(dto);
                }
            }
            else
            {
                // Unchecked targets remove every relation from this connection to them, including
                // duplicates.
                relationList.RemoveAll(rel => rel.From.Equals(connection.Id) && rel.To.Equals(new Bridelor.Project.Model.Ids.FunctionConnectionPointId(item.InstanceId.Guid)));
            }
        }

        return relationList;
    }

    private async void ConnectionSelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        // The property grid is filled only when exactly one connection is newly selected.
        // Deselection or a multi-item change clears the grid.
        if (e.AddedItems.Count == 1)
        {
            var connection = (Bridelor.Project.Model.Dto.FunctionConnectionPointDefinitionDto)e.AddedItems[0];
            var propContent = await _functionTemplatePropertyHelper.CreatePropertyContent(connection);
            await propContent.RefreshContent();
            _propertyGridUiController.Open(propContent);
            // Grid edits are routed to OnPropertyChanged so the tree shows renamed connections and
            // new data types straight away.
            var subscription = propContent.EventPropertyEditChange.Subscribe(OnPropertyChanged);
            _subscriptions.Add(subscription);
            return;
        }

        _propertyGridUiController.SetEmptyGrid();
    }

    /// <summary>
    /// The property content id is the connection's guid, so it can be turned back into a connection
    /// id for the tree updates.
    /// </summary>
    private void OnPropertyChanged(PropertyChangedInfo info)
    {
        var connectionId = new Bridelor.Project.Model.Ids.FunctionConnectionPointId(info.PropertyContent.Id.Guid);
        // Only Name edits holding a string and PlcType edits holding a data-type selection are
        // mirrored into the tree; every other property change is ignored here.
        if (info.SourcePropertyName.Equals(nameof(Bridelor.Project.Model.Dto.FunctionConnectionPointDefinitionDto.Name)) &&
            info.NewValue is string newName)
        {
            var variableView = GetVariableView();
            variableView.UpdateName(connectionId, newName);
        }

        if (info.SourcePropertyName.Equals(nameof(FunctionConnectionPropertyViewParameter.PlcType)) &&
            info.NewValue is SelectionValue<Bridelor.Project.Model.Types.FunctionConnectionDataTypes> newValueFromProperty)
        {
            var variableView = GetVariableView();
            variableView.UpdateDataType(connectionId, newValueFromProperty.Value);
        }
    }

    /// <summary>
    /// Saves the assembled view state, then renames the editor tab after the saved name, keyed by
    /// the template id.
    /// </summary>
    internal async Task Save()
    {
        var functionTemplateDto = await GetViewData();
        await _functionTemplateService.Update(_functionTemplateCollectionId, functionTemplateDto);
        _shellUiService.RenameDocument(new EditorElementId(functionTemplateDto.Id.Guid), functionTemplateDto.Name);
    }

    internal void OnClose()
    {
        // Throws InvalidOperationException if SetData never ran, because Variables is then not a
        // tree view.
        var variableView = GetVariableView();
        
        variableView.SelectionChanged -= ConnectionSelectionChanged;
        variableView.UnRegister();
        variableView.ConnectionsChanged -= ConnectionsChanged;

        foreach (var subscription in _subscriptions) subscription.Dispose();
    }

    /// <summary>
    /// Creates a new RelationsControl on each call instead of updating the existing one; assigning
    /// it raises the change notification for the overview.
    /// </summary>
    private void SetRelations(List<Relation> relations)
    {
        var relationControl = new RelationsControl();
        relationControl.SetItems(relations);
        FunctionRelationsOverview = relationControl;
    }

    /// <summary>
    /// Turns relation DTOs into display relations, From on the left and To on the right, each with
    /// its name and type icon. Relations with either end missing from connectionPoints are skipped.
    /// </summary>
    private static List<Relation> Map(IReadOnlyList<Bridelor.Project.Model.Dto.FunctionConnectionRelationDto> relations,
        List<Bridelor.Project.Model.Dto.FunctionConnectionPointDefinitionDto> connectionPoints)
    {
        var connectionPointDictionary = connectionPoints.ToDictionary(item => item.Id);
        var result = new List<Relation>();
        foreach (var connectionRelationDto in relations)
        {
            if (connectionPointDictionary.ContainsKey(connectionRelationDto.From) &&
                connectionPointDictionary.ContainsKey(connectionRelationDto.To))
            {
                var from = connectionPointDictionary[connectionRelationDto.From];
                var to = connectionPointDictionary[connectionRelationDto.To];
                var relation = new Relation
                {
                    Id = new RelationId(connectionRelationDto.Id.Guid),
                    Left = new RelationEntry
                    {
                        Id = new RelationEntryId(from.Id.Guid),
                        Name = from.Name,
                        Icon = GetIcon(from.Type),
                    },
                    Right = new RelationEntry
                    {
                        Id = new RelationEntryId(to.Id.Guid),
                        Name = to.Name,
                        Icon = GetIcon(to.Type),
                    },
                    Direction = RelationDirection.LeftToRight,
                };
                result.Add(relation);
            }
        }
        return result;
    }

    /// <summary>
    /// Types not listed here fall back to the same icon as Out.
    /// </summary>
    private static Canvas GetIcon(Bridelor.Project.Model.Ids.FunctionConnectionPointTypeId type)
    {
        if (type == Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.In)
            return TreeViewIcons.ZoneOut;
        
        if (type == Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Out)
            return TreeViewIcons.ZoneIn;
        
        if (type == Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.InOut)
            return TreeViewIcons.ZoneInOut;
        
        if (type == Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Parameter)
            return TreeViewIcons.SequenceParameter;
        
        if (type == Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Cmz)
            return TreeViewIcons.CMZ;
        
        return TreeViewIcons.ZoneIn;
    }

    /// <summary>
    /// Returns an empty list when the overview control has no content. Otherwise it assumes the
    /// overview is a RelationsControl and rebuilds one DTO per displayed relation with its original
    /// id.
    /// </summary>
    private List<Bridelor.Project.Model.Dto.FunctionConnectionRelationDto> GetRelations()
    {
        if (FunctionRelationsOverview.Content == null)
            return [];

        var relationsOverview = (RelationsControl)FunctionRelationsOverview;
        var relations = relationsOverview.GetItems();

        var result = new List<Bridelor.Project.Model.Dto.FunctionConnectionRelationDto>();
        foreach (var relation in relations)
        {
            var dto = new Bridelor.Project.Model.Dto.FunctionConnectionRelationDto(string.Empty)
            {
                Id = new Bridelor.Project.Model.Ids.FunctionRelationId(relation.Id.Guid),
                From = new Bridelor.Project.Model.Ids.FunctionConnectionPointId(relation.Left.Id.Guid),
                To = new Bridelor.Project.Model.Ids.FunctionConnectionPointId(relation.Right.Id.Guid)
            };
            result.Add(dto);
        }
        return result;
    }

    /// <summary>
    /// Shared guard for every member that needs the tree: anything other than a
    /// FunctionTemplateVariableTreeView, null included, throws InvalidOperationException.
    /// </summary>
    private FunctionTemplateVariableTreeView GetVariableView()
    {
        if (Variables is FunctionTemplateVariableTreeView variableView)
            return variableView;
        
        throw new InvalidOperationException("Variables must be from type FunctionTemplateVariableTreeView");
    }
    
    /// <summary>
    /// Reads the source text straight from the editor control, so unsaved typing is included in
    /// checkpoints and saves.
    /// </summary>
    private string GetCodeAsText()
    {
        if (SyntaxEditor is FunctionSyntaxEditorView syntaxEditor)
        {
            return syntaxEditor.GetCodeAsText();
        }
        throw new InvalidOperationException("SyntaxEditor must be from type FunctionSyntaxEditorView");
    }
}
