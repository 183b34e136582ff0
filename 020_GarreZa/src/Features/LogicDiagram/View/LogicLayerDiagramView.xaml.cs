/*
 * Code-behind for a Telerik RadDiagram control that shows and edits a logic diagram of steps,
 * comments and typed connections. LoadDiagram builds shapes and links from a DTO. The Integrate*
 * methods place new steps next to the single selected shape and splice them into its Standard
 * outgoing links. A shared name set and counter keep new step names unique. Double-click and
 * attach handlers pick each connection's type from the source step type and its sibling link,
 * using the two static tables at the end. Serialization handlers store ShapeInfo and
 * ConnectionInfo as JSON for GetCurrentDiagram. Validation issues are grouped by id and applied to
 * shapes and connections, and the start-step marking is kept where a shape has no issue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Types.Extensions;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.Diagrams.Extensions;
using Telerik.Windows.Diagrams.Core;
using Calsavex.Logging;

namespace GarreZa.Features.LogicDiagram.View;

public partial class LogicLayerDiagramView : UserControlBase
{
    private readonly ILog _log = Log.Create<LogicLayerDiagramView>();
    
    /// <summary>
    /// Raised with Maybe.Nothing whenever zero or several shapes are selected, or the single
    /// selected shape has no ShapeInfo content.
    /// </summary>
    private EventSource<Maybe<ShapeInfo?>> StepSelectionChangedSource = new EventSource<Maybe<ShapeInfo?>>();

    /// <summary>
    /// Holds the step names handed out so far, for GetNotUsedNames. InitStep and SetNewStep add to
    /// it, and only LoadDiagram replaces it. Deleting a shape or renaming a step through
    /// ShapeEndEdit does not change it.
    /// </summary>
    private HashSet<string> _usedStepNames = new HashSet<string>();

    /// <summary>
    /// Counter shared by all base names and never reset. Example: with "Step" and "Step2" taken,
    /// GetNotUsedNames("Step") raises it to 2 and then 3 and returns "Step3". A later clash on
    /// "Other" then yields "Other4".
    /// </summary>
    private int _stepNamePostfix = 1;
    
    /// <summary>
    /// Kept so that RefreshValidation() with no arguments can apply the last issue list again, for
    /// example after shapes change.
    /// </summary>
    private List<ProjectValidationIssue> _lastIssues = new();
    
    /// <summary>
    /// Guid.Empty until MarkAsStartStep runs. IsStartShape and RefreshValidationShapes compare
    /// shape ids against it.
    /// </summary>
    internal LogicDiagramStepId StartShapeId { get; private set; } = new(Guid.Empty);

    internal LogicDiagramStepId EndShapeId { get; private set; } = new(Guid.Empty);
    
    public LogicLayerDiagramView()
    {
        InitializeComponent();
        // Set minimum and maximum zooming level.
        DiagramConstants.MinimumZoom = 0.2;
        DiagramConstants.MaximumZoom = 4.0;
        
        // Allow zooming.
        RadDiagramContent.IsZoomEnabled = true;
        // Set active tool.
        RadDiagramContent.ActiveTool = MouseTool.PanTool;
        RadDiagramContent.ActiveTool = MouseTool.PointerTool;
    }
    
    /// <summary>
    /// Subscribe and UnSubscribe must be called in pairs. Subscribing twice attaches
    /// OnConnectionManipulationStarted twice.
    /// </summary>
    public void SubscribeEvents()
    {
        RadDiagramContent.ConnectionManipulationStarted += OnConnectionManipulationStarted;
        
    }
    public void UnSubscribeEvents()
    {
        RadDiagramContent.ConnectionManipulationStarted -= OnConnectionManipulationStarted;
        
    }
    
    private void RadDiagramContent_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        OnSelectionChanged();
    }

    /// <summary>
    /// Publishes the ShapeInfo only when exactly one shape is selected and its content is a
    /// ShapeInfo. Selected comments count as shapes, so a selected comment next to a step gives
    /// Nothing.
    /// </summary>
    private void OnSelectionChanged()
    {
        if (IsOnlyOneStepSelected())
        {
            var shape = GetSelectedShape();
            if (shape?.Content is ShapeInfo shapeInfo)
            {
                RaiseSelectedChanged(Maybe.From(shapeInfo));
                return;
            }
        } 
        RaiseSelectedChanged(Maybe.Nothing<ShapeInfo>());
    }


    internal Amarok.Events.Event<Maybe<ShapeInfo?>> StepSelectionChanged => StepSelectionChangedSource.Event;

    private void RaiseSelectedChanged(Maybe<ShapeInfo?> stepInfo)
    {
        StepSelectionChangedSource.Invoke(stepInfo);
    }

    /// <summary>
    /// Connections are resolved through the step dictionary built in the first loop, so all shapes
    /// must exist before any link is added. SetStep marks a step as start only while the diagram is
    /// still empty. So the first DTO step becomes the start only when the diagram had no shapes
    /// before loading.
    /// </summary>
    internal void LoadDiagram(LogicDiagramDto diagram)
    {
        _usedStepNames = new HashSet<string>();

        // Dictionary.Add throws if two steps in the DTO share an id.
        var steps = new Dictionary<LogicDiagramStepId, RadDiagramShape>();
        foreach (var step in diagram.Steps)
        {
            var shapeStep = SetStep(step);
            // InitStep selects every loaded shape, so after loading with more than one step no
            // single step counts as selected.
            InitStep(shapeStep, new Point(step.DiagramPositionX, step.DiagramPositionY));
            steps.Add(step.Id, shapeStep);
        }

       
        foreach (var connection in diagram.Connections)
        {
            // A connection missing either endpoint is still added, but without endpoints and
            // without ConnectionContent.
            if (!connection.Source.HasValue ||
                !connection.Target.HasValue)
            {
                RadDiagramContent.AddConnection(CreateConnection(null, null, connection.SourceConnectorPosition, connection.TargetConnectorPosition));
                continue;
            }
            LogicDiagramStepId sourceId = connection.Source.Value;
            LogicDiagramStepId targetId = connection.Target.Value;
            
            // Connections that point at ids not among the loaded steps are dropped silently.
            if (steps.ContainsKey(sourceId) && steps.ContainsKey(targetId))
            {
                var radDiagramConnection = CreateConnection(steps[sourceId], steps[targetId], connection.SourceConnectorPosition, connection.TargetConnectorPosition);
                radDiagramConnection = AddConnectionContent(radDiagramConnection, connection.Type);

                RadDiagramContent.AddConnection(radDiagramConnection);
            }
        }
        FitShapeContentIntoView();
    }

    /// <summary>
    /// The setter is placed like any new step. The getter goes to its right. If the setter already
    /// has a successor, for example after being spliced between two steps, its Standard links are
    /// moved to start at the getter. The result is previous -&gt; setter -&gt; getter -&gt; old
    /// successor.
    /// </summary>
    public void IntegrateNewCsSender(RadDiagramShape csSenderSetter, StepId setterId, StepId getterId)
    {
        var currentPos = IntegrateNewStep(csSenderSetter);

        var csGetter = ShapeCreator.CreateStep(getterId, setterId, StepType.CrossSequenceSenderGetter);

        // Clearing the selection first leaves only the getter selected after SetNewStep.
        UnselectSteps();
        var newPosition = DiagramHelper.CalculateNextStepPosition(currentPos, csSenderSetter.Width);
        SetNewStep(csGetter, newPosition);
        if (HasSuccessor(csSenderSetter))
        {
            ReconnectStandardConnectionIfFound(csSenderSetter, csGetter);
        }
        SetNewConnection(csSenderSetter, csGetter, DiagramConnectionType.Standard);
    }

    /// <summary>
    /// Mirrors IntegrateNewCsSender with getter and setter swapped. The new setter is placed to the
    /// right of the getter and takes over the getter's Standard outgoing links.
    /// </summary>
    public void IntegrateNewCsReceiver(RadDiagramShape csReceiverGetter, StepId getterId, StepId setterId)
    {
        var currentPos = IntegrateNewStep(csReceiverGetter);
        
        var csSetter = ShapeCreator.CreateStep(setterId, getterId,  StepType.CrossSequenceReceiverSetter);

        UnselectSteps();
        var newPosition = DiagramHelper.CalculateNextStepPosition(currentPos, csReceiverGetter.Width);
        SetNewStep(csSetter, newPosition);
        if (HasSuccessor(csReceiverGetter))
        {
            ReconnectStandardConnectionIfFound(csReceiverGetter, csSetter);
        }
        SetNewConnection(csReceiverGetter, csSetter, DiagramConnectionType.Standard);

    }

    /// <summary>
    /// Builds a diamond: the true branch goes right of the decision at width + 40, and the false
    /// branch goes one decision height lower at the same offset. The end step goes right of the
    /// true branch at width + 30. Existing Standard successors of the decision are moved onto the
    /// end step. Both branches feed the end step through Standard links.
    /// </summary>
    public void IntegrateNewDecision(RadDiagramShape decisionStep)
    {
        var currentPos = IntegrateNewStep(decisionStep);

        var shapeDecisionTrue = ShapeCreator.CreateStep(StepType.Step);
        var shapeDecisionFalse = ShapeCreator.CreateStep(StepType.Step);
        var shapeDecisionEnd = ShapeCreator.CreateStep(StepType.Step);

        var newPosTrue = DiagramHelper.CalculateNextStepPosition(currentPos, decisionStep.Width + 40);
        SetNewStep(shapeDecisionTrue, newPosTrue);
        var newPosFalse = DiagramHelper.CalculateNextStepPosition(new Point(currentPos.X,currentPos.Y + decisionStep.Height), decisionStep.Width + 40);
        SetNewStep(shapeDecisionFalse, newPosFalse);
        // SetNewStep does not clear earlier selections, so the decision and both branch steps
        // would be selected here. Clearing now leaves only the end step selected.
        UnselectSteps();
        var newPosEnde = DiagramHelper.CalculateNextStepPosition(newPosTrue, decisionStep.Width + 30);
        SetNewStep(shapeDecisionEnd, newPosEnde);
        
        if (HasSuccessor(decisionStep))
        {
            ReconnectStandardConnectionIfFound(decisionStep, shapeDecisionEnd);
        }
       
        SetNewConnection(decisionStep, shapeDecisionTrue, DiagramConnectionType.DecisionPath1);
        // The false branch leaves the decision from its bottom connector, so it does not share the
        // right-hand exit used by the true branch.
        SetNewConnectionOnBottom(decisionStep, shapeDecisionFalse, DiagramConnectionType.DecisionPath2);
        SetNewConnection(shapeDecisionTrue, shapeDecisionEnd);
        SetNewConnection(shapeDecisionFalse, shapeDecisionEnd);

    }


    /// <summary>
    /// Returns the position given to the new shape; callers use it as the anchor for follow-up
    /// shapes. An empty diagram puts the shape at the viewport's left corner. No single selection
    /// puts it at the viewport center without links. A selected shape with successors has the new
    /// one spliced in after it; otherwise the new one is appended after it.
    /// </summary>
    public Point IntegrateNewStep(RadDiagramShape shapeStep)
    {
        if (!HasDiagramAStep())
        {
            // Kein Schritt im Diagramm
            return SetLeftCornerViewPort(shapeStep);
        }

        if (!IsOnlyOneStepSelected() || !IsDiagramValid())
        {
            // Wenn nicht genau ein Schritt selektiert ist oder das Diagramm nicht valide ist
            return SetToCenterWithoutConnections(shapeStep);

        }


        // Exactly one shape was selected above, so GetSelectedShape returns non-null here.
        var selectedShape = GetSelectedShape()!;

        if (HasSuccessor(selectedShape))
        {
            return SetBetweenSteps(selectedShape, shapeStep);
        }

        return AddToEndStep(selectedShape, shapeStep);
    }


    /// <summary>
    /// With one shape selected the comment is placed relative to that shape; otherwise it goes to
    /// the viewport center.
    /// </summary>
    internal void IntegrateNewComment(RadDiagramTextShape comment)
    {
        var position = DiagramHelper.GetCenterViewPort(RadDiagramContent.Viewport);
        if (IsOnlyOneStepSelected())
        {
            var shape = GetSelectedShape();
            position = DiagramHelper.CalculateCommentPosition(shape!);
        }
        UnselectSteps();
        SetComment(comment, position);
    }

    /// <summary>
    /// The order matters. ReconnectStandardConnectionIfFound moves the selected shape's Standard
    /// outgoing links to the new shape first. Only then is the new link selected -&gt; new added,
    /// so it is not among the links being moved. In the reverse order the fresh link would be moved
    /// too and would loop from the new shape to itself.
    /// </summary>
    private Point SetBetweenSteps(IShape selectedShape, RadDiagramShape shapeToIntegrate)
    {
        var newPosition = DiagramHelper.CalculateNextPositionAvoidingCollition(selectedShape);
        ReconnectStandardConnectionIfFound(selectedShape, shapeToIntegrate);
        SetNewConnection(selectedShape, shapeToIntegrate);

        UnselectSteps();
        SetNewStep(shapeToIntegrate, newPosition);

        return newPosition;
    }

    /// <summary>
    /// Moves every Standard outgoing link of from, not only the first, so each leaves to from its
    /// right connector. Decision-path, jump and loop links stay on from.
    /// </summary>
    private static void ReconnectStandardConnectionIfFound(IShape from, IShape to)
    {
        var connections = from.OutgoingLinks;
        foreach (var connection in connections)
        {
            if (connection is RadDiagramConnection radDiagramConnection)
            {
                if (radDiagramConnection.Content is ConnectionContent content && content.Info.Type == DiagramConnectionType.Standard)
                {
                    radDiagramConnection.Source = to;
                    radDiagramConnection.SourceConnectorPosition = "right";
                }
            }
        }
    }

    /// <summary>
    /// Vertically centres the new shape on from. Example: from is 60 high and the new shape 40, so
    /// the difference is 20 and Y moves down by 10. The returned point is the uncorrected one.
    /// </summary>
    private Point AddToEndStep(IShape from, IShape shapeToAdd)
    {
        var newPosition = DiagramHelper.CalculateNextStepPosition(from.Position, from.Width);
        SetNewConnection(@from, shapeToAdd);
        UnselectSteps();
        double heightDifference = from.Height - shapeToAdd.Height;
        // The 0.001 tolerance keeps tiny floating-point differences from shifting the shape.
        if (Math.Abs(heightDifference) >= 0.001)
        {
            Point correctedPosition = new Point(newPosition.X, newPosition.Y + heightDifference / 2);
            SetNewStep(shapeToAdd, correctedPosition);
        }
        else
        { 
            SetNewStep(shapeToAdd, newPosition);
        }

        return newPosition;
    }

    private Point SetToCenterWithoutConnections(RadDiagramShape shapeStep)
    {
        var position = DiagramHelper.GetCenterViewPort(RadDiagramContent.Viewport);
        SetNewStep(shapeStep, position);
        return position;
    }

    private Point SetLeftCornerViewPort(RadDiagramShape shapeStep)
    {
        var position = DiagramHelper.GetLeftCornerViewPort(RadDiagramContent.Viewport);
        SetNewStep(shapeStep, position);
        return position;
    }

    private void SetNewConnection(IShape from, IShape to, DiagramConnectionType type = DiagramConnectionType.Standard)
    {
        var newConnection = DiagramHelper.CreateDefaultConnection(@from, to);
        newConnection.MouseDoubleClick += Connection_MouseDoubleClick;
        AddConnectionContent(newConnection, type);
        RadDiagramContent.AddConnection(newConnection);
    }

    private void SetNewConnectionOnBottom(IShape from, IShape to, DiagramConnectionType type = DiagramConnectionType.Standard)
    {
        var newConnection = DiagramHelper.CreateConnection(@from, to, "bottom", "left");
        newConnection.MouseDoubleClick += Connection_MouseDoubleClick;
        AddConnectionContent(newConnection, type);
        RadDiagramContent.AddConnection(newConnection);
    }

    /// <summary>
    /// Only looks up the set; the caller must add the returned name. The counter starts from its
    /// last value, so suffixes keep growing across calls and base names.
    /// </summary>
    internal string GetNotUsedNames(string name)
    {
        string newName = name;
        while (this._usedStepNames.Contains(newName))
        {
            _stepNamePostfix++;
            newName = $"{name}{_stepNamePostfix}";
        }

        return newName;
    }
    
    /// <summary>
    /// Used while loading: names are kept as stored and registered without the uniqueness check,
    /// and no selection event is raised.
    /// </summary>
    private void InitStep(RadDiagramShape shapeStep, Point position)
    {
        ArgumentNullException.ThrowIfNull(nameof(shapeStep));
        ArgumentNullException.ThrowIfNull(nameof(position));
        
        shapeStep.IsSelected = true;
        shapeStep.Position = position;

        if (shapeStep.Content is ShapeInfo content)
        {
            _usedStepNames.Add(content.Name);
        }
        
        shapeStep.BeginEdit += ShapeBeginEdit;
        shapeStep.EndEdit += ShapeEndEdit;
        
        RadDiagramContent.AddShape(shapeStep);
    }
    
    /// <summary>
    /// Unlike InitStep, this gives the step a free name and raises the selection event. Callers
    /// clear the selection first, because otherwise several shapes stay selected and the event
    /// carries Nothing.
    /// </summary>
    public void SetNewStep(IShape shapeStep, Point position)
    {
        ArgumentNullException.ThrowIfNull(nameof(shapeStep));
        ArgumentNullException.ThrowIfNull(nameof(position));
        
        shapeStep.IsSelected = true;
        shapeStep.Position = position;
        
        if (shapeStep is RadDiagramShape diagramShape)
        {
            if (diagramShape.Content is ShapeInfo content)
            {
                content.Name = GetNotUsedNames(content.Name);
                _usedStepNames.Add(content.Name);
            }

            diagramShape.BeginEdit += ShapeBeginEdit;
            diagramShape.EndEdit += ShapeEndEdit;
        }

        // Fügt einen Schritt ein
        RadDiagramContent.AddShape(shapeStep);
        
        OnSelectionChanged();
    }

    /// <summary>
    /// The TextBox text is read through the dispatcher at Input priority and copied into the
    /// selected shape's ShapeInfo. Selection is then raised again so listeners see the new name.
    /// The name is not checked against or added to _usedStepNames.
    /// </summary>
    private async void ShapeEndEdit(object sender, RadRoutedEditEventArgs e)
    {
        if (IsOnlyOneStepSelected())
        {
            if (e.OriginalSource is RadDiagramShape item)
            {
                var textBox = item.ChildrenOfType<TextBox>().FirstOrDefault();
                if (textBox != null)
                {
                    await this.Dispatcher.InvokeAsync((() =>
                    {
                        var text = textBox.Text;
                        var shape = GetSelectedShape();
                        if (shape?.Content is ShapeInfo content)
                        {
                            content.Name = text;
                            RaiseSelectedChanged(Maybe.From(content));
                        }
                    }), System.Windows.Threading.DispatcherPriority.Input);
                }
            }
        }
    }

    /// <summary>
    /// Deferred to the dispatcher at Input priority, then selects the whole name and gives the box
    /// keyboard focus, so typing replaces the old name.
    /// </summary>
    private async void ShapeBeginEdit(object sender, RadRoutedEventArgs e)
    {
        if (e.OriginalSource is RadDiagramShape item 
            && item.ChildrenOfType<TextBox>().FirstOrDefault() is { } textBox)
        {
            await this.Dispatcher.InvokeAsync((() =>
            {
                textBox.SelectAll();
                _ = Keyboard.Focus(textBox);
            }), System.Windows.Threading.DispatcherPriority.Input);
        }
    }

    /// <summary>
    /// Does not clear other selections or raise the selection event, and comment text is not
    /// tracked in _usedStepNames.
    /// </summary>
    public void SetComment(RadDiagramTextShape comment, Point position)
    {
        ArgumentNullException.ThrowIfNull(nameof(comment));
        ArgumentNullException.ThrowIfNull(nameof(position));
        
        comment.IsSelected = true;
        comment.Position = position;

        RadDiagramContent.AddShape(comment);
    }

    /// <summary>
    /// Checks if  there is one step selected
    /// </summary>
    /// <returns>True if there is one step selected in the diagram</returns>
    public bool IsOnlyOneStepSelected()
    {
        // Shapes also contains comments added by SetComment, so a selected comment counts here.
        var selectedShape = RadDiagramContent.Shapes.Where(s => s.IsSelected);

        return selectedShape.Count() == 1;
    }

    /// <summary>
    /// Returns all selected shapes in the diagram
    /// </summary>
    /// <returns>List of all shapes that are selected in diagram</returns>
    private IEnumerable<IShape> GetSelectedShapes()
    {
        return RadDiagramContent.Shapes.Where(s => s.IsSelected);
    }

    /// <summary>
    /// Gets the first selected shape in the diagram
    /// </summary>
    /// <returns>First selected shape in the Diagram</returns>
    internal IShape? GetSelectedShape()
    {
        // Returns null unless exactly one shape is selected, so callers get either the single
        // selection or null, never an arbitrary one of several.
        var selectedShapes = GetSelectedShapes();
        if (!IsOnlyOneStepSelected())
        {
            return null;
        }
        return selectedShapes.ElementAt(0);
    }


    private void UnselectSteps()
    {
        var steps = GetSelectedShapes();
        foreach (var step in steps)
        {
            step.IsSelected = false;
        }
    }

    internal bool HasUnsavedChanges { get; set; }

    public RadDiagram GetDiagramContent()
    {
        return RadDiagramContent;
    }

    /// <summary>
    /// Any shape counts, comments included. A null diagram or shape collection yields false.
    /// </summary>
    public bool HasDiagramAStep()
    {
        return RadDiagramContent?.Shapes?.Count > 0;
    }

    private bool IsDiagramValid()
    {
        return true;
    }

    /// <summary>
    /// Counts links of every type, so a decision with only branch links still has successors.
    /// </summary>
    private bool HasSuccessor(IShape shape)
    {
        if (shape.OutgoingLinks == null)
        {
            return false;
        }

        return shape.OutgoingLinks.Count() >= 1;
    }


    /// <summary>
    /// Items in edit mode are skipped so a shape being renamed is not removed. Selected connections
    /// go first, then each shape with all its links. If a shape's ShapeInfo has a non-empty
    /// MappedStepId, the shape whose StepId equals it is removed as well, together with its links.
    /// </summary>
    public void DeleteSelectedItemsIncludingDependencies()
    {
        var selectedItems = RadDiagramContent.SelectedItems.OfType<IDiagramItem>().Where(s => !s.IsInEditMode).ToList();

        // Delete all selected connections
        foreach (var selectedConnection in selectedItems.OfType<IConnection>())
        {
            RadDiagramContent.RemoveConnection(selectedConnection);
        }

        // Remove the selected shapes and its corresponding connections
        foreach (var selectedShape in selectedItems.OfType<IShape>())
        {
            if (selectedShape.IsInEditMode)
            {
                continue;
            }
            RemoveShapeWithConnections(selectedShape);
            if (selectedShape is RadDiagramShape diagramShape)
            { 
                if (diagramShape.Content is ShapeInfo info)
                {
                    if (!info.MappedStepId.Guid.IsEmpty())
                    {
                          
                        DeleteShape(info.MappedStepId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The start step is handed over before the links are removed, because UpdateStartStep follows
    /// the outgoing links of the shape being deleted.
    /// </summary>
    private void RemoveShapeWithConnections(IShape selectedShape)
    {
        HandleStartShapeSelectionBeforeDelete(selectedShape);

        // The link lists are copied with ToList because RemoveConnection changes them while they
        // are iterated.
        foreach (var incomingLink in selectedShape.IncomingLinks.ToList())
        {
            RadDiagramContent.RemoveConnection(incomingLink);
        }

        foreach (var outgoingLink in selectedShape.OutgoingLinks.ToList())
        {
            RadDiagramContent.RemoveConnection(outgoingLink);
        }

        RadDiagramContent.RemoveShape(selectedShape);
    }


    /// <summary>
    /// Stops at the first shape with a matching StepId. Returning right after the removal also ends
    /// the loop over the collection that was just changed.
    /// </summary>
    private void DeleteShape(StepId stepId)
    {
        foreach (var shape in RadDiagramContent.Shapes)
        {
            if (shape is RadDiagramShape diagramShape)
            {
                if (diagramShape.Content is ShapeInfo info)
                {
                    if (info.StepId.Equals(stepId))
                    {
                        RemoveShapeWithConnections(shape);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The start marking depends on the diagram being empty when this runs. LoadDiagram adds each
    /// shape right after creating it, so only the first step qualifies.
    /// </summary>
    internal RadDiagramShape SetStep(LogicDiagramStepDto step)
    {
        var diagramStep = ShapeCreator.CreateStep(step);

        if (!HasDiagramAStep())
        {
            MarkAsStartStep(diagramStep);
        }

        return diagramStep;
    }
    
    private void RegisterConnectionContent(ConnectionContent connectionContentView)
    {
    }


    
    /// <summary>
    /// The diagram's serialized layout is turned into a string and mapped to a DTO under the given
    /// id by StepDiagramXmlMapper.
    /// </summary>
    internal LogicDiagramDto GetCurrentDiagram(LogicDiagramId id)
    {
        _log.Debug("Start GetCurrentDiagram");
        var layout = RadDiagramContent.Serialize().GetString();
        _log.Debug("Serialization finished in GetCurrentDiagram");
        var diagram = StepDiagramXmlMapper.ToDiagram(layout, id);
        _log.Debug("End GetCurrentDiagram");
        return diagram;
    }

    private void RadDiagramContent_CommandExecuted(object sender, CommandRoutedEventArgs e)
    {
    }
    
    private void RadDiagramContent_DiagramLayoutComplete(object sender, RoutedEventArgs e)
    {
    }
    
    private void RadDiagramContent_KeyDown(object sender, KeyEventArgs e)
    {
    }

    private void RadDiagramContent_ShapeClicked(object sender, ShapeRoutedEventArgs e)
    {
    }

    /// <summary>
    /// Any pressed button hands the press to the panning tool. The middle button then switches to
    /// the connector tool, and left or right switches to the pointer tool. MouseUp clears the
    /// pressed flag and goes back to the pointer tool.
    /// </summary>
    private void RadDiagramContent_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.MiddleButton == MouseButtonState.Pressed ||
            e.LeftButton == MouseButtonState.Pressed ||
            e.RightButton == MouseButtonState.Pressed)
        {
            this.StartPanTool();
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                RadDiagramContent.ActiveTool = MouseTool.ConnectorTool;
            }
            else
            {
                RadDiagramContent.ActiveTool = MouseTool.PointerTool;
            }
        }
    }
    
    private void RadDiagramContent_MouseUp(object sender, MouseButtonEventArgs e)
    {
        SetMouseDown(false);
        RadDiagramContent.ActiveTool = MouseTool.PointerTool;
    }

    /// <summary>
    /// Hands the pressed mouse button to the panning tool, so that dragging moves the view.
    /// </summary>
    private void StartPanTool()
    {
        // Only works when the tool service is the concrete ToolService. The entry at index 4 is
        // used only if it is a PanningTool. It gets both the raw mouse point and the point
        // transformed into diagram coordinates.
        if (RadDiagramContent.ServiceLocator.GetService<IToolService>() is ToolService toolService)
        {
            SetMouseDown(true);
            var positionInDiagram = Mouse.GetPosition(RadDiagramContent);
            if (toolService.ToolList[4] is PanningTool panningTool)
            {
                panningTool.MouseDown(new PointerArgs(positionInDiagram, RadDiagramContent.GetTransformedPoint(positionInDiagram), false));
            }
        }
    }

    private void SetMouseDown(bool value)
    {
        var selectTool = RadDiagramContent.ServiceLocator.GetService<IToolService>() as ToolService;
        if (selectTool != null)
        {
            selectTool.IsMouseDown = value;
        }
    }
    
    /// <summary>
    /// Sorts the selection with DiagramHelper.InsertionSort. The first shape stays put, and each
    /// later one keeps its Y. Its new X comes from a running coordinate that grows by that shape's
    /// own width + 30. Example: the first shape is at X 100 and the second is 80 wide, so the shift
    /// is 110 and the running X becomes 210 for the third.
    /// </summary>
    internal void AlignSelectedStepsToColumnRaster()
    {
        var orderedShapes = DiagramHelper.InsertionSort(GetSelectedShapes().ToArray()); 
        
        if (orderedShapes.Length > 1)
        {
            Point firstPosition = orderedShapes[0].Position;
            double currentXcoordinate = firstPosition.X;
            
            for ( var i = 1; i < orderedShapes.Length; ++i )
            {
                var shape = orderedShapes[i];
                var positionShift = shape.Width + 30;
                var previousPosition = new Point(currentXcoordinate, shape.Position.Y);
                Point newPosition = DiagramHelper.CalculateNewPosition(previousPosition, positionShift, 0);
                shape.Position = newPosition;
                currentXcoordinate += positionShift;
            }
        }
    }

    /// <summary>
    /// Unlike the column version, no sorting is done. All selected shapes take the Y of whichever
    /// shape the selection enumerates first.
    /// </summary>
    internal void AlignSelectedStepsToRowRaster()
    {
        var orderedShapes = GetSelectedShapes().ToArray();
        
        if (orderedShapes.Length > 1)
        {
            Point firstPosition = orderedShapes[0].Position;
            
            for ( var i = 1; i < orderedShapes.Length; ++i )
            {
                var shape = orderedShapes[i];
                var newPosition = new Point(shape.Position.X, firstPosition.Y);
                shape.Position = newPosition;
            }
        }
    }

    public void FitShapeContentIntoView()
    {
        // Despite the variable name, this holds all diagram items, shapes and connections alike.
        // With none, the viewport is reset; otherwise their bounding area with a margin of 30 is
        // brought into view.
        IList<IDiagramItem> connections = RadDiagramContent.DiagramItems().OfType<IDiagramItem>().ToList();
 
        if (connections.Count < 1)
        {
            RadDiagramContent.ResetViewport(true);
            return;
        }
 
        Rect rect = DiagramHelper.CalculateViewPort(connections, 30);
        this.Dispatcher.Invoke(
            () =>
            {
                RadDiagramContent.BringIntoView(rect, true);
            });
    }

    /// <summary>
    /// Marks a drag of a connection attached at both ends as handled, so such links cannot be
    /// pulled off their shapes. Links with a loose end can still be moved.
    /// </summary>
    private void OnConnectionManipulationStarted(object sender, ManipulationRoutedEventArgs e)
    {
        if (e.ManipulationStatus == ManipulationStatus.Moving)
        {
            var hasSourceShape = e.Connection.Source != null;
            var hasTargetShape = e.Connection.Target != null;

            if (hasSourceShape && hasTargetShape)
            {
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// When a dragged end attaches, the link is completed to the shape and added. It then gets the
    /// double-click handler and a type derived from its source step and sibling link. Links without
    /// a source are left unadded.
    /// </summary>
    private void RadDiagramContent_ConnectionManipulationCompleted(object sender, ManipulationRoutedEventArgs e)
    {
        if (e.ManipulationStatus == ManipulationStatus.Attaching)
        {
            e.Connection.Target = e.Shape;
            if (e.Connection.Source == null || e.Connection.Source.OutgoingLinks == null)
            {
                return;
            }
            RadDiagramContent.AddConnection(e.Connection);
            if (e.Connection.Source?.Content is ShapeInfo info )
            {
                if (e.Connection is RadDiagramConnection radDiagramConnection)
                {
                    radDiagramConnection.MouseDoubleClick += Connection_MouseDoubleClick;
                    HandleContentForConnections(radDiagramConnection, info, e.Connection.Source.OutgoingLinks);
                }
            }
        }
    }

    private RadDiagramConnection CreateConnection(IShape? from, IShape? to, string sourcePosition, string targetPosition)
    {
        var connection = DiagramHelper.CreateConnection(from, to, sourcePosition, targetPosition);
        connection.MouseDoubleClick += Connection_MouseDoubleClick;
        return connection;
    }

    /// <summary>
    /// Flips a link's type when its source step has at most two outgoing links. With no sibling
    /// link, the link gets the default type for the step. Otherwise the two ConnectionContent
    /// objects are exchanged. Example: A is DecisionPath1 and B is DecisionPath2, and the user
    /// double-clicks A. A takes B's content (Path2, B's id), and B gets a new Path1 content
    /// carrying A's id.
    /// </summary>
    private void Connection_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (sender is not RadDiagramConnection connection)
        {
            return;
        }

        if (connection.Source is RadDiagramShape shape && shape.Content is ShapeInfo connInfo)
        {
            var links = shape.OutgoingLinks;
            var count = links.Count();
            if (count > 2)
            {
                return;
            }
            var content = connection.Content as ConnectionContent;
            if (content == null)
            {
                return;
            }            
            var otherContent = GetOtherConnection(content, links);
            if (otherContent.HasNoValue)
            {
                 connection.Content = CreateDefaultContent(content.Info.Id, connInfo);
                 return;
            }
            var newContent = GetOppositeConnType(otherContent.Value.Item2.Info, content.Info.Id, connInfo);
            connection.Content = otherContent.Value.Item1.Content;
            otherContent.Value.Item1.Content = newContent;
        }
    }

    /// <summary>
    /// Called right after the link is added, so links already includes it; GetOtherConnection
    /// excludes it by content id. Alone, the link takes the source step's default type. With one
    /// sibling it takes the opposite of the sibling's type, for example DecisionPath2 next to
    /// DecisionPath1. With three or more links, the Standard content set above is kept.
    /// </summary>
    private void HandleContentForConnections(RadDiagramConnection connection, ShapeInfo info,
        IEnumerable<IConnection> links)
    {
        if (connection.Content as ConnectionContent is not { } content)
        {
            // The connection Id is parsed as a GUID; a non-GUID id throws here.
            content = DiagramHelper.CreateConnectionContentView(new LogicDiagramConnectionId( Guid.Parse(connection.Id)), DiagramConnectionType.Standard);
            connection.Content = content;

        }
        var count = links.Count();
        if (count > 2)
        {
           return;
        }
        var otherContent = GetOtherConnection(content, links);
        if (otherContent.HasNoValue)
        {
            connection.Content = CreateDefaultContent(content.Info.Id, info);
            return;
        }
        var newContent = GetOppositeConnType(otherContent.Value.Item2.Info, content.Info.Id, info);
        connection.Content = newContent;
    }

    /// <summary>
    /// Returns the first link whose ConnectionContent id differs from connContent; links without
    /// such content are ignored.
    /// </summary>
    private Maybe<(RadDiagramConnection, ConnectionContent content)> GetOtherConnection(ConnectionContent connContent, IEnumerable<IConnection> links)
    {
        foreach (var con in links)
        {
            if (con is RadDiagramConnection radDiagramConn)
            {
                if (radDiagramConn.Content as ConnectionContent is { } c)
                {
                    if (!c.Info.Id.Equals(connContent.Info.Id))
                    {
                        return Maybe.From((radDiagramConn, c));
                    }
                }
            }
        }
        return Maybe.Nothing<(RadDiagramConnection, ConnectionContent)>();
    }

    /// <summary>
    /// The table is checked first: Jump and Loop turn into Standard, and decision paths swap. A
    /// Standard sibling gives Jump for a Jump step, Loop for a Repeater, and Standard otherwise.
    /// Example: a Repeater whose existing link is Loop gets Standard for the new one.
    /// </summary>
    private ConnectionContent GetOppositeConnType(ConnectionInfo connectionInfo, LogicDiagramConnectionId idOther, ShapeInfo info)
    {
        if (ConnectionOppositeTypes.ContainsKey(connectionInfo.Type))
        {
            return DiagramHelper.CreateConnectionContentView(idOther, ConnectionOppositeTypes[connectionInfo.Type]);
        }

        if (connectionInfo.Type.Equals(DiagramConnectionType.Standard))
        {
            if (info.StepType.Equals(StepType.Jump))
            {
                return DiagramHelper.CreateConnectionContentView(idOther, DiagramConnectionType.Jump);
            }

            if (info.StepType.Equals(StepType.Repeater))
            {
                return DiagramHelper.CreateConnectionContentView(idOther, DiagramConnectionType.Loop);
            }
        }
        return DiagramHelper.CreateConnectionContentView(idOther, DiagramConnectionType.Standard);
    }

    private RadDiagramConnection AddConnectionContent(RadDiagramConnection connection, DiagramConnectionType type)
    {
        // The content id is the connection's own Id parsed as a GUID, which ties validation issues
        // and serialized info to this link.
        var connectionContent = DiagramHelper.CreateConnectionContentView(new LogicDiagramConnectionId( Guid.Parse(connection.Id)), type);
        connection.Content = connectionContent;

        if(DiagramHelper.IsConnectionContentToRegister(type))
        {
            RegisterConnectionContent(connectionContent);
        }

        return connection;
    }

    private static ConnectionContent CreateDefaultContent(string id, ShapeInfo shapeInfo)
    {
        var connId = new LogicDiagramConnectionId(Guid.Parse(id));
        return CreateDefaultContent(connId, shapeInfo);
    }
    
    private static ConnectionContent CreateDefaultContent(LogicDiagramConnectionId connId, ShapeInfo shapeInfo)
    {
        return DiagramHelper.CreateConnectionContentView(connId, GetType(shapeInfo.StepType));
    }

    /// <summary>
    /// Step types absent from ConnectionTypesForStep fall back to Standard.
    /// </summary>
    private static DiagramConnectionType GetType(StepType stepType)
    {
        if (ConnectionTypesForStep.ContainsKey(stepType))
        {
            return ConnectionTypesForStep[stepType];
        }
        else
        {
            return DiagramConnectionType.Standard;
        }
    }
    
    private void RadDiagramContent_ShapeDeserialized(object sender, ShapeSerializationRoutedEventArgs e)
    {
        // ReSharper disable once HeapView.ObjectAllocation.Evident
        object content = e.SerializationInfo["Content"];
        try
        {
            JsonConvert.DeserializeObject<ShapeInfo>((string)content);
        }
        catch (Exception)
        {
        }
        
    }

    /// <summary>
    /// Only RadDiagramShapes carrying ShapeInfo get their Content replaced with ShapeInfo JSON;
    /// other shapes keep their default serialization.
    /// </summary>
    private void RadDiagramContent_ShapeSerialized(object sender, ShapeSerializationRoutedEventArgs e)
    {
        if (e.Shape is RadDiagramShape shape)
        {
            if (shape.Content is ShapeInfo shapeInfo)
            {
                e.SerializationInfo["Content"] = JsonConvert.SerializeObject(shapeInfo);
            }
        }
    }

    /// <summary>
    /// A link without ConnectionContent is written as a fresh Standard ConnectionInfo, so every
    /// serialized RadDiagramConnection carries an info object.
    /// </summary>
    private void RadDiagramContent_ConnectionSerialized(object sender, ConnectionSerializationRoutedEventArgs e)
    {
        if (e.Connection is RadDiagramConnection connection)
        {
            ConnectionInfo info = new ConnectionInfo();
            info.Type = DiagramConnectionType.Standard;
            if (connection.Content as ConnectionContent is { } content)
            {
                info = content.Info;
            }
            e.SerializationInfo["Content"] = JsonConvert.SerializeObject(info);
        }
    }

    internal void RefreshValidation()
    {
        RefreshValidationInternal(_lastIssues);
    }
    
    internal void RefreshValidation(List<ProjectValidationIssue> issues)
    {
        _lastIssues = issues;
        RefreshValidationInternal(_lastIssues);
    }

    /// <summary>
    /// Raises selection first, then groups the issues by item id. Only the first issue per step or
    /// connection is kept, and item types other than Step and LogicDiagramConnection are ignored.
    /// </summary>
    private void RefreshValidationInternal(List<ProjectValidationIssue> issues)
    {
        OnSelectionChanged();
        var issuesForStep = new Dictionary<LogicDiagramStepId, Issue>();
        var issuesForConnection = new Dictionary<LogicDiagramConnectionId, Issue>();
        foreach (var issue in issues)
        {
            if (issue.InnerItemInfo.IssueItemType.Equals(ProjectValidationIssueItemType.Step))
            {
                var stepId = new LogicDiagramStepId(issue.InnerItemInfo.IssueItemId.Guid);
                if (!issuesForStep.ContainsKey(stepId))
                {
                   issuesForStep.Add(stepId, issue.Issue); 
                }
            }

            if ( issue.InnerItemInfo.IssueItemType.Equals(ProjectValidationIssueItemType.LogicDiagramConnection))
            {
                var connId = new LogicDiagramConnectionId(issue.InnerItemInfo.IssueItemId.Guid);
                if (!issuesForConnection.ContainsKey(connId))
                {
                    issuesForConnection.Add(connId, issue.Issue);
                }
            }
        }
        RefreshValidationShapes(issuesForStep);
        RefreshValidationConnections(issuesForConnection);
    }

    /// <summary>
    /// An issue takes precedence over the start marking. The start shape without an issue is marked
    /// as start again rather than set valid, so its start look survives a refresh. Each shape Id
    /// must parse as a GUID.
    /// </summary>
    private void RefreshValidationShapes(Dictionary<LogicDiagramStepId, Issue> issuesForStep)
    {
        // Handle Shapes First.
        foreach (var shape in RadDiagramContent.Shapes)
        {
            if (shape is RadDiagramShape diagramShape)
            {
                var diagramShapeIdAsGuid = new LogicDiagramStepId(Guid.Parse(diagramShape.Id));
                if (issuesForStep.ContainsKey(diagramShapeIdAsGuid))
                {
                    var issue = issuesForStep[diagramShapeIdAsGuid];
                    this.Dispatcher.Invoke(() =>
                    {
                        DiagramHelper.SetToNotValid(diagramShape, issue.Message);
                    });
                } 
                else if (diagramShapeIdAsGuid.Equals(StartShapeId))
                {
                    MarkAsStartStep(diagramShape);
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DiagramHelper.SetValid(diagramShape);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Every RadDiagramConnection Id must parse as a GUID. Links without an issue are reset to
    /// valid, so issues that disappeared from the list are cleared.
    /// </summary>
    private void RefreshValidationConnections(Dictionary<LogicDiagramConnectionId, Issue> issuesForConnection)
    {
        // Handle Connections Next.
        foreach (var conn in RadDiagramContent.Connections)
        {
            if (conn is RadDiagramConnection diagramConnection)
            {
                var connIdAsGuid = new LogicDiagramConnectionId(Guid.Parse(diagramConnection.Id));
                if (issuesForConnection.ContainsKey(connIdAsGuid))
                {
                    var issue = issuesForConnection[connIdAsGuid];
                    DiagramHelper.SetToNotValid(diagramConnection, issue.Message);
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DiagramHelper.SetValid(diagramConnection);
                    });
                }
            }
        }
    }
    
    
    private void HandleStartShapeSelectionBeforeDelete(IShape shapeToDelete)
    {
        if (IsStartShape(shapeToDelete))
        {
            UpdateStartStep(shapeToDelete);
        }
    }

    private LogicDiagramStepId ToDiagramStepId(String guid)
    {
        var id = Guid.Parse(guid);
        return new LogicDiagramStepId(id);
    }
    
    private bool IsStartShape(IShape shape)
    {
        var diagramId = ToDiagramStepId(shape.Id);
        return StartShapeId.Equals(diagramId);
    }

    internal void MarkAsStartStep(RadDiagramShape diagramShape)
    {
        this.Dispatcher.Invoke(() =>
        {
            DiagramHelper.SetStartStep(diagramShape);
        });
        StartShapeId = ToDiagramStepId(diagramShape.Id);
    }

    
    /// <summary>
    /// Runs before the deleted shape's links are removed. The target of its first outgoing link
    /// becomes the new start if it is a RadDiagramShape. Otherwise the first other shape without
    /// incoming links is used. Shapes fed only by the deleted shape still have that incoming link
    /// at this point, so they are not picked here. If nothing qualifies, StartShapeId keeps the
    /// deleted id.
    /// </summary>
    internal void UpdateStartStep(IShape shapeToDelete)
    {
        var firstShapeAfterStartStep = shapeToDelete.OutgoingLinks.FirstOrDefault()?.Target;
        var foundShape = firstShapeAfterStartStep as RadDiagramShape;
        if (foundShape != null)
        {
            this.Dispatcher.Invoke(() =>
            {
                MarkAsStartStep(foundShape);
            });
            return;
        }

        foreach (var shape in RadDiagramContent.Shapes)
        {
            if (AreSame(shape, shapeToDelete))
            {
                continue;
            }

            if (!shape.IncomingLinks.Any())
            {
                if (shape is RadDiagramShape diagramShape)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        MarkAsStartStep(diagramShape);
                    });
                    return;
                }
            }
        }
    }
    

    /// <summary>
    /// Compares by the GUID parsed from each shape's Id, not by reference.
    /// </summary>
    private bool AreSame(IShape shape, IShape shapeToDelete)
    {
        var shapeId = ToDiagramStepId(shape.Id);
        var shapeToDeleteId = ToDiagramStepId(shapeToDelete.Id);
        return shapeId.Equals(shapeToDeleteId);
    }

    /// <summary>
    /// Every shape whose StepId matches gets the new flag and is redrawn through SetValid.
    /// </summary>
    internal void UpdateEoc(StepId stepId, bool convNewValue)
    {
        // Handle Shapes First.
        foreach (var shape in RadDiagramContent.Shapes)
        {
            if (shape is RadDiagramShape diagramShape)
            {
                if (diagramShape.Content is ShapeInfo info)
                {

                    if (info.StepId.Equals(stepId))
                    {
                        info.IsEoc = convNewValue;
                        this.Dispatcher.Invoke(() =>
                        {
                            DiagramHelper.SetValid(diagramShape);
                        });
                    }
                }
            }
        }
    }
    
    
    /// <summary>
    /// Used when a step already has one typed link. Jump and Loop pair with Standard, and the two
    /// decision paths pair with each other. Standard has no entry; GetOppositeConnType resolves it
    /// by step type.
    /// </summary>
    internal static Dictionary<DiagramConnectionType, DiagramConnectionType> ConnectionOppositeTypes = new()
    {
        { DiagramConnectionType.Jump, DiagramConnectionType.Standard },
        { DiagramConnectionType.Loop, DiagramConnectionType.Standard },
        { DiagramConnectionType.DecisionPath1, DiagramConnectionType.DecisionPath2 },
        { DiagramConnectionType.DecisionPath2, DiagramConnectionType.DecisionPath1 },
    };
    
    /// <summary>
    /// Gives the type of a step's first outgoing link. Example: a Decision's first link is
    /// DecisionPath1, so its second becomes DecisionPath2 through ConnectionOppositeTypes.
    /// </summary>
    internal static Dictionary<StepType, DiagramConnectionType> ConnectionTypesForStep = new()
    {
        { StepType.None, DiagramConnectionType.Standard },
        { StepType.Step, DiagramConnectionType.Standard },
        { StepType.Jump, DiagramConnectionType.Jump },
        { StepType.Repeater, DiagramConnectionType.Loop },
        { StepType.Decision, DiagramConnectionType.DecisionPath1 },
    };


}
