/*
 * Hosts the editor for one stored logic diagram: it loads the diagram DTO, maps it into the graph
 * control, and maps the graph back to a DTO for saving, undo snapshots and validation. Ribbon
 * buttons, drag sources and menu items edit the graph; most edits are followed by a full snapshot
 * in the undo cache. Selecting a step builds property-grid content through the shared property
 * view helper, and edits made in that grid flow back into the graph by property name. Saving
 * stores the mapped DTO, replaces the error list with fresh validation issues, and clears the
 * unsaved-changes flag. Closing releases the property and event subscriptions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Controls.OrderedGraph.Graph;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Features.ErrorHandling;
using GarreZa.Features.LogicDiagram;
using GarreZa.Features.LogicDiagram.View;
using GarreZa.Features.ProcessLayer.Model;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Features.LogicDiagram.ViewModel;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Windows;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Amarok.Events;
using GarreZa.Features.UndoRedo;
using GarreZa.Property.View.Service;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop;

namespace GarreZa.Features.ProcessLayer.View;

public partial class EditLogicView : EditorElementUserControl
{
    private readonly ILog _log = Log.Create<LogicLayerView>();

    /// <summary>
    /// Holds whole-diagram DTO snapshots, one per checkpoint, which undo and redo map back into the
    /// graph.
    /// </summary>
    private UndoRedoCache<LogicDiagramDto> _undoRedoCache;
    /// <summary>
    /// Capacity passed to the undo cache on creation, in both constructors.
    /// </summary>
    private const int UndoRedoCacheCapacity = 15;

    private readonly LogicLayerViewModel _vm = null!;
    private readonly LogicDiagramId _id;
    private readonly StepCollectionId _stepCollectionId;
    private readonly IPropertyGridUiController _propertyGridUiController = null!;
    private readonly ILogicLayerStorageService _logicLayerStorageService;
    private readonly IStepService _stepService = null!;
    private readonly IErrorListController _errorListController = null!;
    private readonly ProjectConfigurationId _projectConfigurationId;

    private IGroupInfoService? _groupInfoService;
    private IParameterService? _parameterService;

    /// <summary>
    /// Disposed one by one in OnClosedAsync; the shown code fills it with nothing after creating it
    /// empty.
    /// </summary>
    private List<IDisposable> _subscriptions = null!;

    /// <summary>
    /// Subscription to the edit events of the property content currently in the grid; it is
    /// replaced on each refresh so that only the latest panel's edits reach OnPropertyChanged.
    /// </summary>
    private IDisposable? _currentPropertySubscription;
    /// <summary>
    /// Builds property content for a step and is also handed to the storage service on save.
    /// </summary>
    private readonly LogicDiagramPropertyViewHelper _propertyViewHelper = null!;

    /// <summary>
    /// Set when the stored diagram could not be loaded; the view then holds no copy of it and
    /// must not store over it.
    /// </summary>
    private bool _loadFailed;

    /// <summary>
    /// Builds only the visual tree and an empty undo cache; the services and helpers stay unset, so
    /// the editing and saving paths rely on the other constructor.
    /// </summary>
    public EditLogicView()
    {
        InitializeComponent();
        this._undoRedoCache = new UndoRedoCache<LogicDiagramDto>(UndoRedoCacheCapacity);
    }

    internal void SetData(GraphDataSet<ShapeInfo> stepDataSet)
    {
        LogicDiagram.SetData(stepDataSet);
    }

    public EditLogicView(
        LogicDiagramId id,
        StepCollectionId stepCollectionId,
        ParameterCollectionId parameterCollectionId,
        GroupInfoCollectionId groupInfoCollectionId,
        ProjectConfigurationId projectConfigurationId)
    {
        InitializeComponent();

        // Assigned before Init runs, because Init calls the storage service's Get synchronously
        // before its first await.
        _logicLayerStorageService = ServiceAdapter.GetUiController<ILogicLayerStorageService>();
        _id = id;
        // Init is async void, so the load finishes later; any failure is logged and only sets
        // _loadFailed, and the constructor never sees it.
        Init(_id);

        _subscriptions = [];
        _vm = base.Initialize<LogicLayerViewModel>();
        this._undoRedoCache = new UndoRedoCache<LogicDiagramDto>(UndoRedoCacheCapacity);


        this._stepCollectionId = stepCollectionId;
        // The view model's instance Guid is the owner id under which this view's property content
        // is registered.
        var propertyOwnerViewId = new PropertyOwnerId(_vm.InstanceId.Guid);


        _propertyGridUiController = ServiceAdapter.GetUiController<IPropertyGridUiController>();
        _stepService = ServiceAdapter.GetSharedService<IStepService>();
        _groupInfoService = ServiceAdapter.GetSharedService<IGroupInfoService>();
        _parameterService = ServiceAdapter.GetSharedService<IParameterService>();
        _errorListController = ServiceAdapter.GetUiController<IErrorListController>();
        _projectConfigurationId = projectConfigurationId;

        var crossSequenceController = ServiceAdapter.GetUiController<ICrossSequenceController>();

        this._propertyViewHelper = new LogicDiagramPropertyViewHelper(
            propertyOwnerViewId,
            this._stepCollectionId,
            parameterCollectionId,
            groupInfoCollectionId,
            this._propertyGridUiController,
            this._stepService,
            this._groupInfoService,
            this._parameterService,
            crossSequenceController);

        // Each drag source carries its own step type, so a drop on the diagram receives that
        // StepType as the drag data.
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddStep,
            (_, args) => { this.OnDragAddStep(StepType.Step, args); });
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddTimer,
            (_, args) => { this.OnDragAddStep(StepType.Timer, args); });
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddDecision,
            (_, args) => { this.OnDragAddStep(StepType.Decision, args); });
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddJumpCond,
            (_, args) => { this.OnDragAddStep(StepType.Jump, args); });
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddLoop,
            (_, args) => { this.OnDragAddStep(StepType.Repeater, args); });
        DragDropManager.AddDragInitializeHandler(RadMenuItemAddSenderStep,
            (_, args) => { this.OnDragAddStep(StepType.CrossSequenceSender, args); });
        DragDropManager.AddDragInitializeHandler(RadMenuItemAddReceiverStep,
            (_, args) => { this.OnDragAddStep(StepType.CrossSequenceReceiver, args); });

        LogicDiagram.SelectionChanged += this.StepSelectionChanged;
        LogicDiagram.ConnectionPerMouseChanged += this.OnConnectionPerMouseChanged;
        LogicDiagram.StepDataEdited += this.OnStepDataEdited;
    }


    /// <summary>
    /// Only the first newly selected item matters; a deselection with nothing added, or an item
    /// that is not a Node&lt;ShapeInfo&gt;, leaves the property panel as it is.
    /// </summary>
    private async void StepSelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems == null) return;
        if (e.AddedItems.Count <= 0) return;

        var selectedItem = e.AddedItems[0] as Node<ShapeInfo>;

        if (selectedItem == null) return;

        await this.RefreshPropertyPanel(selectedItem);
    }

    /// <summary>
    /// Builds a ShapeInfo from the node's type, text and ids. A node counts as the first step when
    /// its Order is 0. The helper receives every node of the graph with it. The content is
    /// refreshed before it is opened in the grid.
    /// </summary>
    private async Task RefreshPropertyPanel(Node<ShapeInfo> selectedNode)
    {
        var stepType = StepToGraphMapper.GetStepType(selectedNode.Type);
        var selectedShapeInfo = new ShapeInfo
        {
            StepType = stepType,
            Name = selectedNode.Text,
            StepId = new StepId(selectedNode.RelatedId),
            MappedStepId = new StepId(selectedNode.MappedId)
        };

        var graphNodes = LogicDiagram.GraphData.NodesAsMap.Values.ToList();

        var isFirstStep = selectedNode.Order == 0;

        var propContent = await _propertyViewHelper.CreatePropertyContent(
            selectedShapeInfo,
            isFirstStep,
            selectedNode.HmiDisplayText, graphNodes);
        await propContent.RefreshContent();
        _propertyGridUiController.Open(propContent);
        // Dispose the old subscription before subscribing to the new content, so edits in a panel
        // that was replaced no longer update the diagram.
        _currentPropertySubscription?.Dispose();
        _currentPropertySubscription = propContent.EventPropertyEditChange.Subscribe(OnPropertyChanged);
    }

    /// <summary>
    /// Builds and refreshes property content for the source node of a connection drawn with the
    /// mouse, without opening it in the grid or subscribing to it.
    /// </summary>
    private async void OnConnectionPerMouseChanged(object? sender, NodeEventArgs<ShapeInfo> e)
    {
        var nodeFrom = e.NodeFrom;

        var stepType = StepToGraphMapper.GetStepType(nodeFrom.Type);
        var selectedShapeInfo = new ShapeInfo
        {
            StepType = stepType,
            Name = nodeFrom.Text,
            StepId = new StepId(nodeFrom.RelatedId),
            MappedStepId = new StepId(nodeFrom.MappedId)
        };

        var graphNodes = LogicDiagram.GraphData.NodesAsMap.Values.ToList();
        var isFirstStep = nodeFrom.Order == 0;
        var propContent = await _propertyViewHelper.CreatePropertyContent(
            selectedShapeInfo,
            isFirstStep,
            nodeFrom.HmiDisplayText, graphNodes);
        await propContent.RefreshContent();
    }

    /// <summary>
    /// Like the connection handler, this rebuilds and refreshes property content for the edited
    /// node, without opening it in the grid or changing the subscription.
    /// </summary>
    private async void OnStepDataEdited(object? sender, NodeEditedEventArgs<ShapeInfo> e)
    {
        var node = e.Node;
        var stepType = StepToGraphMapper.GetStepType(node.Type);
        var selectedShapeInfo = new ShapeInfo
        {
            StepType = stepType,
            Name = node.Text,
            StepId = new StepId(node.RelatedId),
            MappedStepId = new StepId(node.MappedId)
        };

        var graphNodes = LogicDiagram.GraphData.NodesAsMap.Values.ToList();

        var isFirstStep = node.Order == 0;
        var propContent = await _propertyViewHelper.CreatePropertyContent(
            selectedShapeInfo,
            isFirstStep,
            node.HmiDisplayText, graphNodes);
        await propContent.RefreshContent();
    }

    /// <summary>
    /// The property content's Id Guid is taken as the step id. Only string values for Name or
    /// DisplayText, and step selections for the three jump or repeater target properties, change
    /// the diagram; any other property name or value type is ignored.
    /// </summary>
    private void OnPropertyChanged(PropertyChangedInfo info)
    {
        var stepId = new StepId(info.PropertyContent.Id.Guid);

        // Check for string type
        if (info.NewValue is string stringValue)
        {
            if (info.SourcePropertyName.Equals("Name"))
            {
                LogicDiagram.UpdateStepName(stepId, stringValue);
            }
            else if (info.SourcePropertyName.Equals("DisplayText"))
            {
                LogicDiagram.UpdateStepHmiDisplayText(stepId, stringValue);
            }
        }

        // Check for SelectionValue<StepId> type
        if (info.NewValue is SelectionValue<StepId> stepValue)
        {
            if (info.SourcePropertyName.Equals("JumpStep") || info.SourcePropertyName.Equals("RepeaterTargetStep")
                                                           || info.SourcePropertyName.Equals("AbsoluteJumpStep"))
            {
                // Passes the newly chosen target step, not the edited step, so the diagram can
                // redraw the link to that target.
                LogicDiagram.RefreshNodeTarget(stepValue.Value);
            }
        }
    }

    #region Drag Add Buttons

    /// <summary>
    /// Scroll, Copy and Move are all allowed as drop effects.
    /// </summary>
    private void OnDragAddStep(StepType stepType, DragInitializeEventArgs args)
    {
        args.AllowedEffects = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
        args.Data = stepType;

        ImageSource? image;
        // Ribbon buttons show their own large image; for a menu item, the drag image is taken from
        // the large image of the drop-down button that contains it.
        if (args.OriginalSource is RadRibbonButton radRibbonButton)
        {
            image = radRibbonButton.LargeImage;
        }
        else
        {
            var radMenuItem = args.OriginalSource as RadMenuItem;
            image = radMenuItem.GetVisualParent<RadRibbonDropDownButton>().LargeImage;
        }

        // A fixed 40 by 40 copy of the button image follows the pointer during the drag.
        args.DragVisual = new Image { Source = image, Width = 40, Height = 40 };
    }

    #endregion

    /// <summary>
    /// Loads the stored diagram, shows it, then takes the first undo checkpoint so that undo has a
    /// baseline to return to. If anything fails, _loadFailed makes OnSaveAsync skip storing, so a
    /// diagram that never loaded is not overwritten by an empty one.
    /// </summary>
    private async void Init(LogicDiagramId id)
    {
        try
        {
            var diagram = await _logicLayerStorageService.Get(id);
            await RefreshDiagram(diagram);
            SetUndoRedoCheckpoint();
        }
        catch (Exception ex)
        {
            _log.Error("Error during Init()", ex);
            _loadFailed = true;
        }
    }

    /// <summary>
    /// Mapping and SetData run through the Dispatcher, so the graph control is always changed on
    /// its own thread, whatever thread the awaiting caller resumes on. Init, undo and redo all use
    /// this path.
    /// </summary>
    private async Task RefreshDiagram(LogicDiagramDto diagram)
    {
        await Dispatcher.InvokeAsync(() =>
        {
            var stepDataSet = StepToGraphMapper.Map<ShapeInfo>(diagram);

            LogicDiagram.SetData(stepDataSet);
        });
    }

    /// <summary>
    /// A diagram with no steps yields an empty issue list without calling the validator, so an
    /// empty layer reports no errors.
    /// </summary>
    private List<ProjectValidationIssue> Validate(LogicDiagramDto diagram)
    {
        return diagram.Steps.Count == 0
            ? []
            : LogicDiagramValidator.Validate(diagram).ValidationIssues;
    }

    /// <summary>
    /// Each add button inserts after the current selection and then snapshots the whole diagram, so
    /// a single undo removes the insertion.
    /// </summary>
    private void RadRibbonButtonAddStep_Click(object sender, RoutedEventArgs e)
    {
        this.LogicDiagram.AddStepAfterSelected();
        this.SetUndoRedoCheckpoint();
    }

    private void RadRibbonButtonAddTimer_Click(object sender, RoutedEventArgs e)
    {
        this.LogicDiagram.AddDelayAfterSelected();
        this.SetUndoRedoCheckpoint();
    }

    private void RadRibbonButtonAddDecision_Click(object sender, RoutedEventArgs e)
    {
        this.LogicDiagram.AddDecisionAfterSelected();
        this.SetUndoRedoCheckpoint();
    }

    private void RadRibbonButtonAddJumpCond_Click(object sender, RoutedEventArgs e)
    {
        this.LogicDiagram.AddJumpAfterSelected();
        this.SetUndoRedoCheckpoint();
    }

    private void RadRibbonButtonAddLoop_Click(object sender, RoutedEventArgs e)
    {
        this.LogicDiagram.AddRepeaterAfterSelected();
        this.SetUndoRedoCheckpoint();
    }

    private void RadRibbonComboBoxZoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The item text holds a percentage, e.g. "150%" gives a zoom of 1.5. Other selection
        // changes, such as clearing the selection, leave the zoom as it is.
        if (e.AddedItems?.Count == 1 && e.AddedItems[0] is RadComboBoxItem item)
        {
            // The item Content must be a string holding a number, with or without a trailing
            // percent sign, written in invariant culture (a dot as the decimal mark). The scale is
            // set as a LayoutTransform, so scroll extents follow the zoomed size.
            var zoom = double.Parse(((string)item.Content).TrimEnd('%'), CultureInfo.InvariantCulture) / 100;
            LogicDiagram.CanvasGraph.LayoutTransform = new ScaleTransform(zoom, zoom);
        }
    }

    /// <summary>
    /// Selecting the 100% item raises the zoom combo box's SelectionChanged, which sets the scale
    /// back to 1.
    /// </summary>
    private void RadRibbonButtonResetZoom100_Click(object sender, RoutedEventArgs e) => RadRibbonComboBoxItemZoom100.IsSelected = true;


    /// <summary>
    /// The diagram is copied as an image of its full size at 100%, whatever the zoom.
    /// </summary>
    private void RadRibbonButtonCopyToClipboard_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // The canvas is painted into a DrawingVisual through a VisualBrush. At 96 DPI one
            // device-independent unit becomes one pixel, and the int cast truncates the size, so
            // 800.6 by 600.2 gives an 800 by 600 bitmap.
            var canvas = LogicDiagram.CanvasGraph;
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(canvas), null, new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight));
            }

            var bitmap = new RenderTargetBitmap((int)canvas.ActualWidth, (int)canvas.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            Clipboard.SetImage(bitmap);
        }
        catch (Exception ex)
        {
            // Any rendering or clipboard failure is logged here and not passed on.
            _log.Error("Error while copying the logic diagram to the clipboard", ex);
        }
    }

    private void RadRibbonButtontPrint_Click(object sender, RoutedEventArgs e)
    {
        var printDialog = new PrintDialog();
        // ShowDialog returns null or false when the dialog is cancelled, and then nothing is
        // printed.
        if (printDialog.ShowDialog() == true)
        {
            printDialog.PrintVisual(LogicDiagram.CanvasGraph, "Logic diagram");
        }
    }

    /// <summary>
    /// Both grid toggle handlers pass the state of both buttons, so each click reapplies the page
    /// grid and the grid together.
    /// </summary>
    private void RadRibbonToggleButtonPageGrid_Click(object sender, RoutedEventArgs e) =>
        LogicDiagram.ShowGrids(RadRibbonToggleButtonPageGrid.IsChecked == true, RadRibbonToggleButtonGrid.IsChecked == true);

    private void RadRibbonToggleButtonGrid_Click(object sender, RoutedEventArgs e) =>
        LogicDiagram.ShowGrids(RadRibbonToggleButtonPageGrid.IsChecked == true, RadRibbonToggleButtonGrid.IsChecked == true);

    private void RadRibbonButtonDelete_Click(object sender, RoutedEventArgs e)
    {
        LogicDiagram.DeleteSelected();
        this.SetUndoRedoCheckpoint();
    }

    private void RadRibbonButtonReplace_Click(object sender, RoutedEventArgs e)
    {
        // Nothing happens with no selection, or when NodeManipulator refuses to replace the
        // selected step in the current graph.
        var selectedNode = LogicDiagram.GraphSteps.SelectedNode;
        if (selectedNode == null) return;
        if (!NodeManipulator.CanReplaceStep(LogicDiagram.GraphSteps.GraphData, selectedNode))
        {
            return;
        }

        var stepType = StepToGraphMapper.GetStepType(selectedNode.Type);

        var containerWindowConfig =
            ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                ProcessLayerDiagramResource.ReplaceStepView_Title);
        var content = new ReplaceStepView(stepType, selectedNode.Text);

        var windowContainer = new ContainerWindow(containerWindowConfig, content);
        var result = windowContainer.ShowDialog();

        // Only an OK result with a true value applies the chosen type and name.
        if (result.HasValue && result.Value)
        {
            LogicDiagram.ReplaceSelectedStepType(content.SelectedStepType, content.ResultName);

            // The node is fetched again by the same Id after the replacement, so the property
            // panel is built from its new type and text; the map must still hold that Id.
            var selectedShapeInfo = LogicDiagram.GraphSteps.GraphData.NodesAsMap[selectedNode.Id];

            // The refresh is not awaited, so the checkpoint below is taken without waiting for the
            // panel.
            _ = RefreshPropertyPanel(selectedShapeInfo);

            this.SetUndoRedoCheckpoint();
        }
    }

    private void RadMenuItemAddSenderStep_Click(object sender, RadRoutedEventArgs e)
    {
        this.LogicDiagram.AddCrossSequenceSenderAfterSelected();
        this.SetUndoRedoCheckpoint();
    }

    private void RadMenuItemAddReceiverStep_Click(object sender, RadRoutedEventArgs e)
    {
        this.LogicDiagram.AddCrossSequenceReceiverAfterSelected();
        this.SetUndoRedoCheckpoint();
    }

    public override async Task OnSaveAsync()
    {
        // No store, validation or clearing of the unsaved flag happens when the initial load
        // failed.
        if (_loadFailed)
        {
            return;
        }

        _log.Debug("Start saving Logic Layer");

        // Store diagram
        var diagramData = LogicDiagram.GraphData;
        var contentAsDto = StepToGraphMapper.Map((GraphDataSet<ShapeInfo>)diagramData);
        var cntStep = contentAsDto.Steps.Count;
        var cntConn = contentAsDto.Connections.Count;

        // Counts are taken from the DTO before storing only for the debug log line below.
        await _logicLayerStorageService.Store(contentAsDto, _propertyViewHelper);

        _log.Debug($"Finished saving Logic Layer. Count steps :: {cntStep}/ Count connections :: {cntConn}");

        // Validation and the error list update run on the Dispatcher. The list is replaced, not
        // appended to, so issues from the previous save disappear.
        await Dispatcher.InvokeAsync(() =>
        {
            var result = Validate(contentAsDto);
            _errorListController.Replace(ErrorListHelper.MapToErrorListEntries(_projectConfigurationId, result));
        });

        HasUnsavedChanges = false;
    }

    /// <summary>
    /// Detaches the selection handler, disposes the property subscription and the stored
    /// subscriptions, then unregisters the diagram. The method completes synchronously.
    /// </summary>
    public override Task OnClosedAsync()
    {
        LogicDiagram.SelectionChanged -= this.StepSelectionChanged;
        _currentPropertySubscription?.Dispose();
        foreach (var subscription in _subscriptions)
        {
            subscription.Dispose();
        }

        LogicDiagram.Unregister();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Reload does nothing and completes at once.
    /// </summary>
    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }


    #region Undo Redo

    /// <summary>
    /// A null snapshot from Undo or Redo means there is nothing to step to, and the diagram is left
    /// as it is. Any other command type does nothing. Every path returns an empty response.
    /// </summary>
    public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        if (command.Type is EditorCommandType.Undo)
        {
            var prevCheckpoint = _undoRedoCache.Undo();
            if (prevCheckpoint == null)
            {
                return EditorCommandResponse.Empty();
            }

            await RefreshDiagram(prevCheckpoint);
            LogInfo("After Undo ", _undoRedoCache);
        }

        if (command.Type is EditorCommandType.Redo)
        {
            var prevCheckpoint = _undoRedoCache.Redo();
            if (prevCheckpoint == null)
            {
                return EditorCommandResponse.Empty();
            }

            await RefreshDiagram(prevCheckpoint);
            LogInfo("After Redo ", _undoRedoCache);
        }

        return EditorCommandResponse.Empty();
    }

    /// <summary>
    /// Maps the whole current graph to a DTO and adds it to the cache, so each checkpoint is a full
    /// copy, not a diff. With no graph data yet, no checkpoint is taken.
    /// </summary>
    private void SetUndoRedoCheckpoint()
    {
        this.LogInfo("SetUndoRedoCheckpoint(Before)", this._undoRedoCache);

        var diagramData = LogicDiagram.GraphData;
        if (diagramData == null)
        {
            return;
        }

        var contentAsDto = StepToGraphMapper.Map((GraphDataSet<ShapeInfo>)diagramData);
        this._undoRedoCache.Add(contentAsDto);

        this.LogInfo("SetUndoRedoCheckpoint(AFTER)", this._undoRedoCache);
    }


    /// <summary>
    /// Writes the cache's start, current and end indexes and its entry count at info level, so that
    /// checkpoint, undo and redo moves can be traced.
    /// </summary>
    private void LogInfo(string prefix, UndoRedoCache<LogicDiagramDto> undoRedoCache)
    {
        var logMessage = $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
                         $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";
        this._log.Info(logMessage);
    }

    #endregion
}
