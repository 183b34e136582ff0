/*
 * The graph data lives in a GraphOverlayHandler. Every edit builds or changes a GraphDataSet and
 * then passes it to SetData, which gives it to the overlay and redraws the canvas from scratch. A
 * redraw keeps the selected node selected by matching its id. Drawing places each node at a lane
 * and order position scaled by SizeFactor: first a gray line for every next link, then a rectangle
 * and a label per node, with mouse handlers that go to the overlay. Overlay events are raised
 * again for the view's own listeners, and Unregister removes the handlers the constructor
 * attaches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.OrderedGraph.Graph;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Controls.OrderedGraph.Shapes;
using GarreZa.Features.LogicDiagram.View;
using GarreZa.Features.ProcessLayer.Model;

namespace GarreZa.Features.ProcessLayer.View;

/// <summary>
/// Draws the steps of a logic diagram as an ordered graph: one row per step order, one column per
/// lane. Steps are added after the selected step (or after the last one), and the overlay draws
/// the selection and the links between steps.
/// </summary>
public partial class LogicDiagramView : UserControl
{
    /// <summary>
    /// Scales lane width, row height and node width. Offset is given to the overlay and to the X
    /// position calculation.
    /// </summary>
    private const double SizeFactor = 4;
    private const int Offset = 20;

    private readonly GraphOverlayHandler<ShapeInfo> _overlay;

    public event SelectionChangedEventHandler? SelectionChanged;

    internal event EventHandler<NodeEventArgs<ShapeInfo>>? ConnectionPerMouseChanged;

    internal event EventHandler<NodeEditedEventArgs<ShapeInfo>>? StepDataEdited;

    public LogicDiagramView()
    {
        InitializeComponent();
        // The overlay works on CanvasGraph directly and receives the same size factor and offset
        // as Draw, so its overlay lines match the drawn shapes.
        _overlay = new GraphOverlayHandler<ShapeInfo>(CanvasGraph);
        _overlay.SetSize(SizeFactor, Offset);
        _overlay.SelectionChanged += OnSelectionChanged;
        _overlay.ConnectionPerMouseChanged += OnConnectionPerMouseChanged;
        CanvasGraph.MouseUp += OnCanvasMouseUp;
    }

    internal GraphOverlayHandler<ShapeInfo> GraphSteps => _overlay;

    internal GraphDataSet<ShapeInfo>? GraphData => _overlay.GraphData;

    /// <summary>
    /// The selected id is read before ResetSelectedElement clears it. Draw then selects the new
    /// shape with that id, because the old shapes are thrown away.
    /// </summary>
    internal void SetData(GraphDataSet<ShapeInfo> data)
    {
        var selectedId = _overlay.SelectedNode?.Id;
        _overlay.ResetSelectedElement();
        _overlay.Update(data);
        Draw(selectedId);
    }

    /// <summary>
    /// Each Add method pairs the node type used on an empty diagram with the manipulator that
    /// inserts after a target node.
    /// </summary>
    internal void AddStepAfterSelected() => Add(NodeType.Standard, NodeManipulator.AddStepAfter);

    internal void AddDelayAfterSelected() => Add(NodeType.Delay, NodeManipulator.AddDelayAfter);

    internal void AddDecisionAfterSelected() => Add(NodeType.Decision, NodeManipulator.AddDecisionAfter);

    internal void AddJumpAfterSelected() => Add(NodeType.Preparation, NodeManipulator.AddPreparationAfter);

    internal void AddRepeaterAfterSelected() => Add(NodeType.LoopLimit, NodeManipulator.AddLoopAfter);

    internal void AddCrossSequenceSenderAfterSelected() => Add(NodeType.PageOffLeft, NodeManipulator.AddCrossSequenceSenderAfter);

    internal void AddCrossSequenceReceiverAfterSelected() => Add(NodeType.PageOffRightSub, NodeManipulator.AddCrossSequenceReceiverAfter);

    internal void DeleteSelected()
    {
        if (GraphData is null || _overlay.SelectedNode is null) return;
        // Nothing happens without data or a selection. After deletion the overlay holds no
        // selection, because the deleted id matches no shape.
        SetData(NodeManipulator.DeleteNode(GraphData, _overlay.SelectedNode));
    }

    internal void ReplaceSelectedStepType(StepType stepType, string name)
    {
        if (GraphData is null || _overlay.SelectedNode is not { } selected) return;
        // The node type comes from StepToGraphMapper, and the name becomes the node's text.
        SetData(NodeManipulator.ReplaceNodeType(GraphData, selected, StepToGraphMapper.GetNodeType(stepType), name));
        // Raised with the old node's id after SetData, so the event only fires if the replacement
        // data set still contains that id.
        RaiseStepDataEdited(selected.Id);
    }

    /// <summary>
    /// The selected step now points at the given step (jump, repeater or absolute jump), so its
    /// link is drawn to that step.
    /// </summary>
    internal void RefreshNodeTarget(StepId target)
    {
        if (GraphData is null || _overlay.SelectedNode is not { } selected) return;
        // The target is found by RelatedId, the step's Guid, and not by node id. When no node
        // relates to the step, LinkId is set to Guid.Empty.
        var targetNode = GraphData.NodesAsMap.Values.FirstOrDefault(n => n.RelatedId == target.Guid);
        selected.LinkId = targetNode?.Id ?? Guid.Empty;
        // The node was changed in place, so the same data set is passed again to redraw and
        // refresh the overlay.
        SetData(GraphData);
    }

    internal void UpdateStepName(StepId stepId, string name) => ChangeNode(stepId, node => node.Text = name);

    internal void UpdateStepHmiDisplayText(StepId stepId, string text) => ChangeNode(stepId, node => node.HmiDisplayText = text);

    /// <summary>
    /// Draws the grids behind the steps: a cell grid of 20 units and the borders of 800 by 600
    /// pages, tiled over the canvas and zoomed with it.
    /// </summary>
    internal void ShowGrids(bool pageGrid, bool grid)
    {
        // One tile covers 800 by 600 units. With lines every 20 units a tile holds 40 vertical and
        // 30 horizontal grid lines.
        var page = new Rect(0, 0, 800, 600);
        var drawing = new DrawingGroup();
        // The transparent rectangle gives the drawing the full page bounds even when neither grid
        // is drawn.
        drawing.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(page)));
        for (var x = 0.0; grid && x < page.Width; x += 20) drawing.Children.Add(new GeometryDrawing(null, new Pen(Brushes.LightGray, 0.5), new LineGeometry(new Point(x, 0), new Point(x, page.Height))));
        for (var y = 0.0; grid && y < page.Height; y += 20) drawing.Children.Add(new GeometryDrawing(null, new Pen(Brushes.LightGray, 0.5), new LineGeometry(new Point(0, y), new Point(page.Width, y))));
        if (pageGrid) drawing.Children.Add(new GeometryDrawing(null, new Pen(Brushes.Gray, 2), new RectangleGeometry(page)));
        // An absolute Viewport and Viewbox of the same rectangle make each tile exactly one page
        // in canvas units, so the grid follows canvas coordinates.
        CanvasGraph.Background = new DrawingBrush(drawing) { TileMode = TileMode.Tile, Viewport = page, ViewportUnits = BrushMappingMode.Absolute, Viewbox = page, ViewboxUnits = BrushMappingMode.Absolute };
    }

    /// <summary>
    /// Removes exactly the three handlers the constructor attached. Handlers on the node shapes are
    /// dropped when Draw clears the canvas.
    /// </summary>
    internal void Unregister()
    {
        _overlay.SelectionChanged -= OnSelectionChanged;
        _overlay.ConnectionPerMouseChanged -= OnConnectionPerMouseChanged;
        CanvasGraph.MouseUp -= OnCanvasMouseUp;
    }

    /// <summary>
    /// On an empty diagram the first step is created; otherwise the new step follows the selected
    /// step, or the last step when none is selected.
    /// </summary>
    private void Add(NodeType firstType, Func<Node<ShapeInfo>, GraphDataSet<ShapeInfo>, GraphDataSet<ShapeInfo>> addAfter)
    {
        // Without data a new empty set is used. Its Id and connections carry over into the set
        // built around the first node.
        var data = GraphData ?? new GraphDataSet<ShapeInfo>();
        var target = _overlay.SelectedNode ?? data.GetOrderedNodes().LastOrDefault();
        // Example: on an empty diagram with nothing selected, target is null, so a single node of
        // firstType is created at lane 0, order 0.
        SetData(target is null
            ? new GraphDataSet<ShapeInfo>(data.Id, [NodeFactory.CreateNode<ShapeInfo>(0, 0, firstType)], data.AllConnections)
            : addAfter(target, data));
    }

    private void ChangeNode(StepId stepId, Action<Node<ShapeInfo>> change)
    {
        // The step is found by RelatedId. An unknown step id changes nothing and raises no event.
        var node = GraphData?.NodesAsMap.Values.FirstOrDefault(n => n.RelatedId == stepId.Guid);
        if (node is null) return;
        change(node);
        // GraphData is non-null here because the node was just found in it. The node was changed
        // in place and is redrawn from the same set.
        SetData(GraphData!);
        RaiseStepDataEdited(node.Id);
    }

    private void RaiseStepDataEdited(Guid nodeId)
    {
        // Skips ids that the last SetData no longer contains.
        if (GraphData is not null && GraphData.ContainsKey(nodeId))
        {
            StepDataEdited?.Invoke(this, new NodeEditedEventArgs<ShapeInfo>(GraphOverlayHandler<ShapeInfo>.SelectionChangedEvent, GraphData[nodeId]));
        }
    }

    private void Draw(Guid? selectedId)
    {
        // Every previous shape, label and line is removed along with its handlers, and the canvas
        // is rebuilt on each call.
        CanvasGraph.Children.Clear();
        if (GraphData is null) return;

        // Example: with SizeFactor 4, lanes are 60 units apart and rows 76 units apart.
        var laneWidth = 15.0 * SizeFactor;
        var rowHeight = 19.0 * SizeFactor;
        Point Center(Node<ShapeInfo> n) => new(GraphCalculations.CalculateNodeXPosition(n.Lane, laneWidth, Offset), GraphCalculations.CalculateNodeYPosition(n.Order, rowHeight));

        var nodes = GraphData.GetOrderedNodes();
        foreach (var node in nodes)
        {
            // Links to ids missing from the data are skipped. All lines are added before any
            // rectangle, so the shapes cover the line ends.
            foreach (var next in node.NextIds.Where(GraphData.ContainsKey).Select(id => GraphData[id]))
            {
                var (from, to) = (Center(node), Center(next));
                CanvasGraph.Children.Add(new Line { X1 = from.X, Y1 = from.Y, X2 = to.X, Y2 = to.Y, Stroke = Brushes.Gray, StrokeThickness = 2 });
            }
        }

        Shape? selectedShape = null;
        foreach (var node in nodes)
        {
            var center = Center(node);
            // Width is node.Width times 4. Height is 60% of a row per height factor, so a factor
            // of 1 gives 45.6 units and leaves space between rows.
            var shape = new Rectangle { Width = node.Width * SizeFactor, Height = node.HeightFactor * rowHeight * 0.6, Fill = ShapeHelper.GetColor(node.Type), Tag = node, RadiusX = 4, RadiusY = 4 };
            Canvas.SetLeft(shape, center.X - shape.Width / 2);
            Canvas.SetTop(shape, center.Y - shape.Height / 2);
            shape.MouseLeftButtonDown += _overlay.OnNodeClicked;
            shape.MouseEnter += _overlay.OnNodeMouseEnter;
            shape.MouseLeave += _overlay.OnNodeMouseLeave;
            CanvasGraph.Children.Add(shape);

            // IsHitTestVisible false lets a click on the text reach the rectangle under it.
            var label = new TextBlock { Text = node.Text, Foreground = Brushes.White, IsHitTestVisible = false };
            Canvas.SetLeft(label, center.X - shape.Width / 2 + 4);
            Canvas.SetTop(label, center.Y - 8);
            CanvasGraph.Children.Add(label);

            if (node.Id == selectedId) selectedShape = shape;
        }

        // Refreshed after all shapes exist and before SetSelectedElement marks the new shape.
        _overlay.Refresh(GraphData);
        // The canvas spans the furthest node center plus four lanes in width and two rows in
        // height. An empty diagram gets only these margins.
        CanvasGraph.Width = nodes.Select(n => Center(n).X).DefaultIfEmpty(0).Max() + 4 * laneWidth;
        CanvasGraph.Height = nodes.Select(n => Center(n).Y).DefaultIfEmpty(0).Max() + 2 * rowHeight;
        if (selectedShape is not null) _overlay.SetSelectedElement(selectedShape);
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) => SelectionChanged?.Invoke(this, e);

    private void OnConnectionPerMouseChanged(object? sender, NodeEventArgs<ShapeInfo> e)
    {
        // The overlay has changed the data, so SetData redraws the canvas before the event is
        // passed on.
        SetData(GraphData!);
        ConnectionPerMouseChanged?.Invoke(this, e);
    }

    private void OnCanvasMouseUp(object sender, MouseButtonEventArgs e) => _overlay.OnMouseButtonUp(sender, e);
}
