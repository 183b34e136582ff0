/*
 * Hosts the logic diagram editor. The constructor resolves the storage, step, group-info and
 * parameter services, starts loading the stored diagram and connects the ribbon buttons, drag
 * sources and diagram drop target to the diagram control. New steps reach the diagram either by a
 * click, which integrates the shape through the control, or by dropping a StepType onto the
 * diagram content at the pointer position. When exactly one step is selected, its property content
 * opens in the shared property grid, and EndOfCycle edits flow back to the diagram. Saving stores
 * the current diagram DTO and validates it again, unless the initial load failed; closing disposes
 * the property subscriptions and unsubscribes the diagram events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Features.LogicDiagram.Model.Svg;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Features.LogicDiagram.ViewModel;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;
using Calsavex.Logging;
using Calsavex.Wpf;
using Calsavex.Wpf.Services;
using Calsavex.Wpf.View;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.DragDrop;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Nothing;

namespace GarreZa.Features.LogicDiagram.View;

/// <summary>
/// Interaction logic for LogicLayerView.xaml
/// </summary>
public partial class LogicLayerView : EditorElementUserControl
{
    private readonly ILog _log = Calsavex.Logging.Log.Create<LogicLayerView>();
    private readonly LogicLayerViewModel _vm;

    private readonly LogicDiagramId _id;
    private readonly StepCollectionId _stepCollectionId;

    
    private readonly IPropertyGridUiController _propertyGridUiController;
    private readonly ILogicLayerStorageService _logicLayerStorageService;
    private readonly IStepService _stepService;
    private IGroupInfoService _groupInfoService;
    private IParameterService _parameterService;
    private readonly LogicDiagramPropertyViewHelper _propertyViewHelper;
    /// <summary>
    /// Holds one subscription for each property content opened by StepSelectionChanged; they are
    /// disposed in OnClosedAsync.
    /// </summary>
    private readonly List<IDisposable> _subscriptions = new();

    /// <summary>
    /// Set when the stored diagram could not be loaded; the view then holds no copy of it and
    /// must not store over it.
    /// </summary>
    private bool _loadFailed;
    public LogicLayerView(
        LogicDiagramId id,
        StepCollectionId stepCollectionId,
        ParameterCollectionId parameterCollectionId,
        GroupInfoCollectionId groupInfoCollectionId)
    {
        InitializeComponent();

        _vm = Initialize<LogicLayerViewModel>();
        _id = id;
        _stepCollectionId = stepCollectionId;
        // The view model's instance Guid identifies this editor as the owner of the property
        // contents that the helper builds.
        var ownerId = new PropertyOwnerId(_vm.InstanceId.Guid);
        _propertyGridUiController = ServiceAdapter.GetUiController<IPropertyGridUiController>();
        _logicLayerStorageService = ServiceAdapter.GetUiController<ILogicLayerStorageService>();
        _stepService = ServiceAdapter.GetSharedService<IStepService>();
        _groupInfoService = ServiceAdapter.GetSharedService<IGroupInfoService>();
        _parameterService = ServiceAdapter.GetSharedService<IParameterService>();
        var crossCtrl = ServiceAdapter.GetUiController<ICrossSequenceController>();
        _propertyViewHelper = new LogicDiagramPropertyViewHelper(ownerId, _stepCollectionId, parameterCollectionId, groupInfoCollectionId,
            _propertyGridUiController, _stepService, _groupInfoService, _parameterService, crossCtrl);

        // The Delete key combination leads to the same dependency-aware deletion as the ribbon
        // delete button.
        KeyCombinationDetected.Subscribe(HandleKeyCombiDetected);

        // Init is async void and returns at its first pending await, so the wiring below runs
        // while the stored diagram may still be loading.
        Init(_id);

        LogicDiagram.StepSelectionChanged.Subscribe(StepSelectionChanged);

        //Radribbon
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddStep, (_, args) => OnDragAddStep(StepType.Step, args));
        // Each drag source puts the StepType value itself into the drag data, which OnDiagramDrop
        // reads back by that type.
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddTimer, (_, args) => OnDragAddStep(StepType.Timer, args));
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddDecision, (_, args) => OnDragAddStep(StepType.Decision, args));
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddJumpCond, (_, args) => OnDragAddStep(StepType.Jump, args));
        DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddLoop, (_, args) => OnDragAddStep(StepType.Repeater, args));
        DragDropManager.AddDragInitializeHandler(RadMenuItemAddSenderStep, (_, args) => OnDragAddStep(StepType.CrossSequenceSender, args));
        DragDropManager.AddDragInitializeHandler(RadMenuItemAddReceiverStep, (_, args) => OnDragAddStep(StepType.CrossSequenceReceiver, args));
        // The drop handler is attached to the diagram content element, which is also the element
        // OnDiagramDrop uses to measure the drop position.
        DragDropManager.AddDropHandler(LogicDiagram.GetDiagramContent(), OnDiagramDrop);
        // Paired with UnSubscribeEvents in OnClosedAsync.
        LogicDiagram.SubscribeEvents();
    }

    /// <summary>
    /// Runs its body on the Dispatcher because it reads the diagram's selection and opens UI
    /// content in the property grid.
    /// </summary>
    private async void StepSelectionChanged(Maybe<ShapeInfo> mbShapeInfo)
    {
        // check first if shape is at least one and steps so on
        // in case no step is selected . show empty PropertyGrid.Content view
        await Dispatcher.InvokeAsync(async () =>
        {
            // An empty Maybe or a selection of more than one item empties the grid instead of
            // showing a single step's properties.
            if (mbShapeInfo.HasValue && LogicDiagram.IsOnlyOneStepSelected())
            {
                var shape = LogicDiagram.GetSelectedShape();
                if (shape is RadDiagramShape dShape)
                {
                    // The shape's Id string must hold a Guid, because Guid.Parse throws a
                    // FormatException for any other text.
                    var stepId = new LogicDiagramStepId(Guid.Parse(dShape.Id));
                    var info = mbShapeInfo.Value;
                    // Tells the helper whether this step is the diagram's start step, so the
                    // property content can reflect that role.
                    var isStartStep = stepId == LogicDiagram.StartShapeId;

                    var propContent = await _propertyViewHelper.CreatePropertyContent(info, isStartStep, string.Empty, new List<Node<ShapeInfo>>());
                    // The content is refreshed before it opens, so the grid first shows current
                    // values.
                    await propContent.RefreshContent();
                    _propertyGridUiController.Open(propContent);

                    // Each selection that opens content adds another subscription; all of them
                    // stay active until the view closes.
                    var sub = propContent.EventPropertyEditChange.Subscribe(OnPropertyChanged);
                    _subscriptions.Add(sub);
                }
            }
            else
            {
                _propertyGridUiController.SetEmptyGrid();
            }
        });
    }

    private void OnPropertyChanged(PropertyChangedInfo info)
    {
        // The property content's Id Guid is reused as the StepId, so the content and the step
        // share one identity.
        var stepId = new StepId(info.PropertyContent.Id.Guid);
        switch (info.NewValue)
        {
            // Only a bool value for the EndOfCycle property is acted on; any other property or
            // value type is ignored.
            case bool bVal when info.SourcePropertyName.Equals("EndOfCycle"):
                LogicDiagram.UpdateEoc(stepId, bVal);
                break;
        }
    }

    // drag and drop
    private void OnDragAddStep(StepType stepType, DragInitializeEventArgs args)
    {
        // The drag source allows both Move and Copy, so the drop target may accept either effect.
        args.AllowedEffects = DragDropEffects.Move | DragDropEffects.Copy;
        args.Data = stepType;

        // Ribbon buttons show their own large image while dragging; the sender and receiver menu
        // items use the large image of their enclosing drop-down button. The cast throws if the
        // source is neither kind.
        ImageSource iSrc = args.OriginalSource is RadRibbonButton btn
            ? btn.LargeImage
            : ((RadMenuItem)args.OriginalSource)!.GetVisualParent<RadRibbonDropDownButton>()!.LargeImage;
        args.DragVisual = new Image { Source = iSrc, Width = 40, Height = 40 };
    }

    private void OnDragInitialize(object sender, DragInitializeEventArgs args)
    {
        args.AllowedEffects = DragDropEffects.Move | DragDropEffects.Copy;

        // The exact type is compared, so a subclass of RadRibbonButton takes the menu-item branch.
        if (args.OriginalSource.GetType() == typeof(RadRibbonButton))
        {
            var btn = args.OriginalSource as RadRibbonButton;
            var iSrc = btn.LargeImage;
            args.DragVisual = new Image { Source = iSrc, Width = 40, Height = 40 };
        }
        else
        {
            var menuItem = args.OriginalSource as RadMenuItem;
            var dropDown = menuItem.GetVisualParent<RadRibbonDropDownButton>();
            var iSrc = dropDown.LargeImage;
            args.DragVisual = new Image { Source = iSrc, Width = 40, Height = 40 };
        }

    }
    private void OnDiagramDrop(object sender, DragEventArgs e)
    {
        if (e.Data is DataObject dataObject)
        {
            // Drops that carry no StepType, such as other drag data, fall through and change
            // nothing.
            var obj = dataObject.GetData(typeof(StepType));
            if (obj is StepType type)
            {
                // The pointer position is taken relative to the diagram content and then
                // transformed into diagram coordinates, so the new step lands where it was
                // released.
                var dropPosition = LogicDiagram.GetDiagramContent().GetTransformedPoint((e.GetPosition(LogicDiagram.GetDiagramContent())));
                // Dropped shapes come straight from ShapeCreator, without going through this
                // view's CreateStep start-step check.
                var shape = ShapeCreator.CreateStep(type);
                LogicDiagram.SetNewStep(shape, dropPosition);
            }
        }
    }

    private void HandleKeyCombiDetected(IKeyCombinationInformation information)
    {
        // Only the Delete combination is handled; other key combinations are ignored.
        if (information.Id.Equals(WellKnownKeyCombinationIds.Delete))
        {
            LogicDiagram.DeleteSelectedItemsIncludingDependencies();
        }
    }

    /// <summary>
    /// Load and validation run on the Dispatcher because they touch the diagram control. An
    /// exception is logged and not rethrown, since a rethrow in async void would crash the
    /// application; when the load itself failed, the view then stores nothing.
    /// </summary>
    private async void Init(LogicDiagramId id)
    {
        // Set only after LoadDiagram returns, so a failure during the later validation step still
        // leaves saving enabled.
        var loaded = false;
        try
        {
            // The fetch is awaited before the Dispatcher call, so only the diagram work runs on
            // the UI thread.
            var diagram = await _logicLayerStorageService.Get(id);
            await Dispatcher.InvokeAsync(() =>
            {
                LogicDiagram.LoadDiagram(diagram);
                loaded = true;
                // Validates the DTO read back from the control rather than the fetched diagram, so
                // the result matches what the control actually shows.
                var issues = Validate(LogicDiagram.GetCurrentDiagram(id));
                LogicDiagram.RefreshValidation(issues);
            });
        }

        catch (Exception e)
        {
            _log.Error($"Error during Init()", e);
            // For example, if Get throws, loaded is still false and _loadFailed becomes true; if
            // only the validation throws, _loadFailed stays false.
            _loadFailed = !loaded;
        }
    }

    private List<ProjectValidationIssue> Validate(LogicDiagramDto diagram)
    {
        // An empty diagram produces no issues and skips the validator, so a new diagram shows no
        // errors.
        if (diagram.Steps.Count == 0)
            return new List<ProjectValidationIssue>();

        return LogicDiagramValidator.Validate(diagram).ValidationIssues;
    }

    private void RadRibbonButtonAddStep_Click(object sender, RoutedEventArgs e)
    {
        var shape = CreateStep(StepType.Step);
        // Plain steps, timers, jumps and repeaters use IntegrateNewStep; decisions use
        // IntegrateNewDecision, and comments and cross-sequence steps have their own integration
        // calls.
        LogicDiagram.IntegrateNewStep(shape);
    }

    private void RadRibbonButtonAddTimer_Click(object sender, RoutedEventArgs e)
    {
        var shape = CreateStep(StepType.Timer);
        LogicDiagram.IntegrateNewStep(shape);
    }

    private void RadRibbonButtonAddDecision_Click(object sender, RoutedEventArgs e)
    {
        var shape = CreateStep(StepType.Decision);
        LogicDiagram.IntegrateNewDecision(shape);
    }

    private void RadRibbonButtonAddJumpCond_Click(object sender, RoutedEventArgs e)
    {
        var shape = CreateStep(StepType.Jump);
        LogicDiagram.IntegrateNewStep(shape);
    }

    private void RadRibbonButtonAddLoop_Click(object sender, RoutedEventArgs e)
    {
        var shape = CreateStep(StepType.Repeater);
        LogicDiagram.IntegrateNewStep(shape);
    }

    private void RadRibbonButtonAutoFit_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonButtonAddComment_Click(object sender, RoutedEventArgs e)
    {
        // A comment shape starts with the text "comment".
        var shape = ShapeCreator.CreateComment("comment");
        LogicDiagram.IntegrateNewComment(shape);
    }

    private void RadRibbonButtonAddImage_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonButtonUndo_Click(object sender, RoutedEventArgs e)
    {

    }

    private void RadRibbonButtonRedo_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonButtonFitIntoView_Click(object sender, RoutedEventArgs e)
    {
        LogicDiagram.FitShapeContentIntoView();
    }


    private void RadRibbonToggleButtonStepID_Checked(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonComboBoxZoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }

    private void RadRibbonButtonResetZoom100_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonButtonCopyToClipboard_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonButtontPrint_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonToggleButtonPageGrid_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadRibbonToggleButtonGrid_Click(object sender, RoutedEventArgs e)
    {
    }


    private void RadRibbonToggleButtonMoreDetails_Unchecked(object sender, RoutedEventArgs e)
    {
    }


    private void RadRibbonToggleButtonStepID_Unchecked(object sender, RoutedEventArgs e)
    {
    }


    private void RadRibbonButtonAlignColumnRaster_Click(object sender, RoutedEventArgs e)
    {
        LogicDiagram.AlignSelectedStepsToColumnRaster();
    }

    private void RadRibbonButtonAlignRowRaster_Click(object sender, RoutedEventArgs e)
    {
        LogicDiagram.AlignSelectedStepsToRowRaster();
    }

    private void RadRibbonButtonDelete_Click(object sender, RoutedEventArgs e)
    {
        LogicDiagram.DeleteSelectedItemsIncludingDependencies();

    }

    #region cross sequence

    private void RadMenuItemAddSenderStep_Click(object sender, RadRoutedEventArgs e)
    {
        // Two fresh Guids are made: the step's own id and the mapped id that links a sender to its
        // receiver.
        var stepId = new StepId(Guid.NewGuid());
        var mapped = new StepId(Guid.NewGuid());
        var shape = CreateStep(stepId, mapped, StepType.CrossSequenceSender);
        // The same two ids are passed to the diagram, so it can record the sender-receiver link
        // apart from the shape.
        LogicDiagram.IntegrateNewCsSender(shape, stepId, mapped);
    }

    private void RadMenuItemAddReceiverStep_Click(object sender, RadRoutedEventArgs e)
    {
        var stepId = new StepId(Guid.NewGuid());
        var mapped = new StepId(Guid.NewGuid());
        var shape = CreateStep(stepId, mapped, StepType.CrossSequenceReceiver);
        // Mirrors the sender path, with the receiver integration call.
        LogicDiagram.IntegrateNewCsReceiver(shape, stepId, mapped);
    }

    /// <summary>
    /// create a Cross sequence sender/ receiver step
    /// with an id and a mapped step id (the sender & receiver are linked together in this way)
    /// 
    /// </summary>
    /// <param name="stepId"></param>
    /// <param name="mapped"></param>
    /// <param name="stepType"></param>
    /// <returns></returns>
    internal RadDiagramShape CreateStep(StepId stepId, StepId mapped, StepType stepType)
    {
        var shape = ShapeCreator.CreateStep(stepId, mapped, stepType);

        // if no steps are present mark first step to be the start
        if (!LogicDiagram.HasDiagramAStep()) LogicDiagram.MarkAsStartStep(shape);
        return shape;
    }

    internal RadDiagramShape CreateStep(StepType stepType)
    {
        var shape = ShapeCreator.CreateStep(stepType);

        // if no steps are present mark first step to be the start
        if (!LogicDiagram.HasDiagramAStep()) LogicDiagram.MarkAsStartStep(shape);

        return shape;
    }
    #endregion

    public override async Task OnSaveAsync()
    {
        // A failed load leaves nothing valid to store, so the method returns early and
        // HasUnsavedChanges is not cleared.
        if (_loadFailed)
        {
            return;
        }

        _log.Debug("Start saving Logic Layer");
        // One DTO snapshot feeds the store call, the logged counts, the validation and the SVG
        // mapping, so all of them see the same content.
        var contentAsDto = LogicDiagram.GetCurrentDiagram(_id);
        var cntStep = contentAsDto.Steps.Count;
        var cntConn = contentAsDto.Connections.Count;
        
        _log.Debug("Get current diagram");

        // The property view helper is passed along with the DTO.
        await _logicLayerStorageService.Store(contentAsDto, _propertyViewHelper);

        _log.Debug($"Finished saving Logic Layer. Count steps :: {cntStep}/ Count connections :: {cntConn}");
        // Validation runs on the Dispatcher because RefreshValidation updates the diagram control.
        await Dispatcher.InvokeAsync(() =>
        {
             var issues = Validate(contentAsDto);
             LogicDiagram.RefreshValidation(issues);
        });
        
        var svg = DiagramSvgMapper.ToHtml(contentAsDto);
        // Cleared only after the store and validation have completed, so an exception from Store
        // leaves the editor marked as unsaved.
        HasUnsavedChanges = false;
    }

    public override Task OnClosedAsync()
    {
        foreach (var disp in _subscriptions)
        {
            // Ends the property-edit subscriptions collected in StepSelectionChanged.
            disp.Dispose();
        }
        LogicDiagram.UnSubscribeEvents();
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        // Reloading does nothing and completes at once.
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        // Every command gets an empty response without being inspected.
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
