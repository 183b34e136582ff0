/*
 * Draws the interactive layer of an ordered graph on a WPF Canvas: selection and hover colouring,
 * a gray preview connector that follows a left-button drag, and the three-segment connection lines
 * between linked nodes. Only the canvas MouseMove is subscribed here; the owning control must
 * route node shapes' click, enter, leave and button-up events to the matching handlers. SetSize
 * must run before drawing, because node positions are derived from the lane and row factors and
 * the offset it stores. Update supplies the data used for mapped overlays, and Refresh rebuilds
 * every connection from a data set's LinkId values. A drag released on another shape sets the
 * source node's LinkId, stores its lines under the source Id and raises ConnectionPerMouseChanged;
 * selection changes raise SelectionChanged.
 */
using Calsavex.Shared.Types.Extensions;

using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Controls.OrderedGraph.Shapes;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GarreZa.Controls.OrderedGraph.Graph;

/// <summary>
/// Node shapes carry their Node&lt;T&gt; in Tag; handlers that need the node read it from there and
/// return early when the Tag holds none.
/// </summary>
internal class GraphOverlayHandler<T>
{
    private static readonly System.Windows.Media.Brush SelectedBrush = System.Windows.Media.Brushes.MediumBlue;
    private static readonly System.Windows.Media.Brush MouseOverBrush = System.Windows.Media.Brushes.LightGray;

    private readonly System.Windows.Controls.Canvas _graphCanvas;

    private GraphDataSet<T> _graphData;

    internal GraphDataSet<T> GraphData => _graphData;

    public Node<T> SelectedNode { get; internal set; }

    /// <summary>
    /// Mapping markers reach this fraction of the lane width factor to the left of a node; with
    /// sizeFactor 1 that is 15 * 0.8 = 12 units.
    /// </summary>
    private const Double OverlayLineWidthRelationFactor = 0.8;

    /// <summary>
    /// Keyed by source node Id, so each node owns at most one connection, matching its single
    /// LinkId. Refresh replaces this with the data set's AllConnections dictionary itself, so later
    /// writes land in that shared dictionary.
    /// </summary>
    private Dictionary<Guid, GraphConnection<string>> _allConnectionLines = new();

    /// <summary>
    /// Holds the gray drag preview, which is replaced on every qualifying mouse move; _overlayLines
    /// holds the mapping markers, which are cleared when the selection changes.
    /// </summary>
    private List<Line> _tempLines = new();
    private List<Line> _overlayLines = new();

    /// <summary>
    /// Captured when the pointer enters a non-selected shape and restored on button-up over it;
    /// OnNodeMouseLeave uses it only as a null check and restores the type colour instead.
    /// </summary>
    private System.Windows.Media.Brush _oldFill;
    private System.Windows.Shapes.Shape _selectedElement;

    /// <summary>
    /// Serves both as the x offset passed to the position calculations and as the modulus that
    /// spreads the vertical connection bars.
    /// </summary>
    private Int32 _offset;

    private double _laneWidthFactor;
    private double _rowHeightFactor;

    public GraphOverlayHandler(System.Windows.Controls.Canvas graphCanvas)
    {
        _graphCanvas = graphCanvas;

        _graphCanvas.MouseMove += OnMouseMove;
    }

    internal void Update(GraphDataSet<T> graphData)
    {
        _graphData = graphData;
    }

    internal void SetSize(Double sizeFactor, Int32 offset = 0)
    {
        _offset = offset;
        // With sizeFactor 2 these become a lane factor of 30 and a row factor of 38.
        _laneWidthFactor = 15.0 * sizeFactor;
        _rowHeightFactor = 19.0 * sizeFactor;
    }

    /// <summary>
    /// Set on the first drag move of a selected connectable node and cleared only by a later move
    /// without the left button.
    /// </summary>
    private Boolean _isConnecting = false;

    /// <summary>
    /// _lastPosition is the last mouse point accepted; _lastX and _lastY are the accumulated end
    /// point of the preview line.
    /// </summary>
    private Point _lastPosition;
    private double _lastX;
    private double _lastY;

    private void OnMouseMove(Object sender, MouseEventArgs e)
    {
        // Reads the live button state rather than the event arguments, so a press that began
        // outside the canvas also counts as a drag.
        if (Mouse.LeftButton == MouseButtonState.Pressed)
        {
            if (_selectedElement != null)
            {
                var tag = _selectedElement.Tag as Node<T>;

                if (tag is null)
                {
                    return;
                }

                // Only handle connections for these node types
                if (tag.Type != NodeType.LoopLimit &&
                    tag.Type != NodeType.Preparation &&
                    tag.Type != NodeType.DecisionPath)
                {
                    return;
                }

                // The preview starts at the position computed from the node's lane and order, not
                // at the shape's actual canvas bounds.
                var position = GetNodePosition(tag);

                //// Check if positions are here initialized, to draw the overlay line for the currently selected node
                if (!_isConnecting)
                {
                    // Seeding both the last point and the preview end at the node makes the first
                    // delta run from the node rather than from the point where the button was
                    // pressed.
                    _lastPosition = new Point(position.X, position.Y);
                    _lastX = position.X;
                    _lastY = position.Y;
                }


                _isConnecting = true;

                double x = e.GetPosition(_graphCanvas).X;
                double y = e.GetPosition(_graphCanvas).Y;

                double lastX = _lastPosition.X;
                double lastY = _lastPosition.Y;

                // If the difference of current position and last known mouse position is too small, don't do anything
                if (Math.Abs(x - lastX) <= SystemParameters.MinimumHorizontalDragDistance && Math.Abs(y - lastY) <= SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                // _lastPosition advances only past the threshold check, so small moves below the
                // system drag distance add up until their sum exceeds it, and then the whole delta
                // is applied at once.
                Point end = e.GetPosition(_graphCanvas);
                Vector diff = (end - _lastPosition);

                Vector vector = diff;


                // Add difference of current position to last known mouse position
                _lastX += vector.X;
                _lastY += vector.Y;

                // The accumulated end follows the mouse: with the node at (100, 40) and the mouse
                // at (130, 60), the delta (30, 20) puts the end at (130, 60), and a move to (135,
                // 70) adds (5, 10). The old preview is removed first, so only one set of three
                // gray lines exists at a time.
                DeleteDrawingLines();
                DrawConnection(position.X, position.Y, _lastX, _lastY);

                _lastPosition = new Point(x, y);
            }
        }
        else
        {
            // The drag state is cleared only on the first move after release, so the
            // OnMouseButtonUp handlers, which run on the release itself, still see _isConnecting
            // as true.
            if (_isConnecting)
            {
                _lastX = 0;
                _lastY = 0;

                DeleteDrawingLines();

                _isConnecting = false;
            }
        }
    }

    internal void OnNodeClicked(Object sender, MouseButtonEventArgs e)
    {
        if (sender is not Shape element)
        {
            return;
        }

        if (element.Tag is not Node<T> node)
        {
            return;
        }

        // Selecting first restores the previous selection's colours and removes its overlays, and
        // only then are the new node's connection lines tinted with SelectedBrush.
        SetSelectedElement(element);

        UpdateConnectionColor(node, GraphOverlayHandler<T>.SelectedBrush);

        switch (node.Type)
        {
            // Page-off nodes also get mapping markers that link them to their related node.
            case NodeType.PageOffLeft:
            case NodeType.PageOffRight:
            case NodeType.PageOffLeftSub:
            case NodeType.PageOffRightSub:
            {
                DrawMappedGroupingOverlay(node);
                 return;
            }
            default:
                return;
        }
    }

    /// <summary>
    /// Restores the selected shape and its connection lines to the colour ShapeHelper gives its
    /// node type.
    /// </summary>
    private void ResetNodeColorSelectedElement()
    {
        if (_selectedElement != null)
        {
            var selectedElement = _selectedElement;
            var node = selectedElement.Tag as Node<T>;

            if (node != null)
            {
                var color = ShapeHelper.GetColor(node.Type);

                selectedElement.Fill = color;

                UpdateConnectionColor(node, color);
            }
        }
    }

    /// <summary>
    /// Set on enter and cleared on leave and on button-up; the two OnMouseButtonUp overloads use it
    /// to tell a drop on a shape from a drop on empty canvas.
    /// </summary>
    private Boolean _isOverShape = false;
    private Shape? _currentMouseOverShape;

    internal void OnNodeMouseEnter(object sender, MouseEventArgs e)
    {
        _isOverShape = true;

        if (sender is Shape element)
        {
            _currentMouseOverShape = element;

            // The selected shape keeps SelectedBrush, and _oldFill is left untouched in this case.
            if (element == _selectedElement)
            {
                return;
            }

            _oldFill = element.Fill;
            element.Fill = GraphOverlayHandler<T>.MouseOverBrush;
        }
    }

    internal void OnNodeMouseLeave(object sender, MouseEventArgs e)
    {
        _isOverShape = false;

        // _oldFill stays null until a non-selected shape is first hovered; until then a leave does
        // not clear _currentMouseOverShape either.
        if (_oldFill == null)
        {
            return;
        }

        if (sender is Shape element)
        {
            _currentMouseOverShape = null;

            if (element == _selectedElement)
            {
                return;
            }

            var node = element.Tag as Node<T>;

            if (node == null)
            {
                return;
            }

            var color = ShapeHelper.GetColor(node.Type);

            element.Fill = color;
        }
    }

    /// <summary>
    /// Handles a release over empty canvas during a drag by taking the source's lines off the
    /// canvas and clearing its LinkId; the dictionary entry is kept, so a later UpdateConnection
    /// reuses it.
    /// </summary>
    internal void OnMouseButtonUp()
    {
        if (!_isOverShape && _isConnecting)
        {

            if (_selectedElement == _currentMouseOverShape)
            {
                return;
            }

            var node = _selectedElement.Tag as Node<T>;

            if (node == null)
            {
                return;
            }

            RemoveExistingConnection(node);
            node.LinkId = Guid.Empty;
        }
    }

    internal void OnMouseButtonUp(object sender, MouseEventArgs e)
    {
        if (_isOverShape && _isConnecting)
        {
            // A drop back onto the source shape creates no self-link.
            if (_selectedElement == _currentMouseOverShape)
            {
                return;
            }

            var node = _selectedElement.Tag as Node<T>;

            if (node == null)
            {
                return;
            }

            var targetNode = _currentMouseOverShape.Tag as Node<T>;

            if (targetNode == null)
            {
                return;
            }

            // Lines are built from the two nodes' lane and order, stored under the source Id
            // (replacing any earlier route), and listeners then receive the source and target.
            var connection = CreateConnection(node, targetNode);

            UpdateConnection(node, targetNode, connection);

            RaiseConnectionMouseMove(node, targetNode);
        }

        // After any release the hover state is cleared, and a non-selected shape gets the fill it
        // had before the hover.
        _isOverShape = false;

        if (_oldFill == null)
        {
            return;
        }

        if (sender is Shape element)
        {
            _currentMouseOverShape = null;

            if (element == _selectedElement)
            {
                return;
            }

            element.Fill = _oldFill;
        }
    }

    /// <summary>
    /// Each source has one entry: a new link adds it, and a relink first removes the old lines from
    /// the canvas and then hands the new lines to the stored connection object, so a node never
    /// shows two routes. LinkId is then set and the stored lines are added to the canvas.
    /// </summary>
    private void UpdateConnection(Node<T> node, Node<T> targetNode, GraphConnection<string> connection)
    {
        // New connection
        if (!_allConnectionLines.ContainsKey(node.Id))
        {
            _allConnectionLines.Add(node.Id, connection);
        }
        // Update connection
        else
        {
            var existingConnection = _allConnectionLines[node.Id];
            foreach (var line in existingConnection.Lines)
            {
                _graphCanvas.Children.Remove(line);
            }

            existingConnection.Update(connection.Lines);

            _allConnectionLines[node.Id] = existingConnection;
        }

        // LinkId is the record that Refresh later uses to redraw this connection.
        node.LinkId = targetNode.Id;

        foreach (var line in _allConnectionLines[node.Id].Lines)
        {
            _graphCanvas.Children.Add(line);
        }
    }

    private void RemoveExistingConnection(Node<T> node)
    {
        if (!_allConnectionLines.ContainsKey(node.Id))
        {
            return;
        }

        var existingConnection = _allConnectionLines[node.Id];
        foreach (var line in existingConnection.Lines)
        {
            _graphCanvas.Children.Remove(line);
        }
    }

    /// <summary>
    /// Does nothing when the node has no stored connection.
    /// </summary>
    private void UpdateConnectionColor(Node<T> node, Brush newColor)
    {
        if (!_allConnectionLines.ContainsKey(node.Id))
        {
            return;
        }

        var existingConnection = _allConnectionLines[node.Id];
        foreach (var line in existingConnection.Lines)
        {
            line.Stroke = newColor;
        }
    }

    private GraphConnection<string> CreateConnection(Node<T> node, Node<T> targetNode)
    {
        var linesToAdd = CreateConnectionLines(node, targetNode);
        return new GraphConnection<string>(node.Id, targetNode.Id, linesToAdd, "");
    }

    private List<Line> CreateConnectionLines(Node<T> node, Node<T> targetNode)
    {
        var startX = GraphCalculations.CalculateNodeXPosition(node.Lane, _laneWidthFactor, _offset);
        var startY = GraphCalculations.CalculateNodeYPosition(node.Order, _rowHeightFactor);
        var endX = GraphCalculations.CalculateNodeXPosition(targetNode.Lane, _laneWidthFactor, _offset);
        var endY = GraphCalculations.CalculateNodeYPosition(targetNode.Order, _rowHeightFactor);

        // Small math, for differentiation between each connections vertical lane
        var offset = _offset == 0 ? 0 : (node.Order * 3) % _offset;

        var color = ShapeHelper.GetColor(node.Type);

        // The bar offset is (Order * 3) % _offset: with _offset 20, Order 9 gives 27 % 20 = 7 and
        // a bar at x 8, while Order 10 gives 10 and x 11, so neighbouring rows use separate bars.
        // An _offset of 0 skips the modulus, which would throw DivideByZeroException, and puts
        // every bar at x 1.
        return this.GetConnectionLines(color, startX, startY, endX, endY, offset);
    }

    /// <summary>
    /// Takes the current lines off the canvas, adopts the data set's connection dictionary as the
    /// store, and redraws each node whose LinkId is not empty and points to a node in the set;
    /// links to absent nodes are skipped. Entries for nodes without a LinkId stay in the dictionary
    /// but are not drawn.
    /// </summary>
    internal void Refresh(GraphDataSet<T> dataSet)
    {
        RemoveAllExistingConnections();

        _allConnectionLines = dataSet.AllConnections;

        foreach (var keyValuePair in dataSet.NodesAsMap)
        {
            var firstNode = keyValuePair.Value;

            if (!firstNode.LinkId.IsEmpty())
            {
                var targetId = firstNode.LinkId;

                if (dataSet.ContainsKey(targetId))
                {
                    var targetNode = dataSet[targetId];

                    var linesToAdd = CreateConnectionLines(firstNode, targetNode);
                    var connection = new GraphConnection<string>(firstNode.Id, targetNode.Id, linesToAdd, "");

                    UpdateConnection(firstNode, targetNode, connection);
                }
            }
        }
    }

    private void RemoveAllExistingConnections()
    {
        foreach (var keyValuePair in _allConnectionLines)
        {
            var lines = keyValuePair.Value.Lines;

            foreach (var line in lines)
            {
                _graphCanvas.Children.Remove(line);
            }
        }
    }

    /// <summary>
    /// The previous node is reset only when SelectedNode holds a non-empty Id; the event then
    /// reports the new node as added and the previous one as removed. The shape turns SelectedBrush
    /// even when its Tag holds no node.
    /// </summary>
    internal void SetSelectedElement(Shape shape)
    {
        var selection = new List<Node<T>>();
        if (SelectedNode != null && !SelectedNode.Id.IsEmpty())
        {
            ResetNodeColorSelectedElement();

            ResetOverviewElements();

            selection.Add(SelectedNode);
        }

        var currentSelection = new List<Node<T>>();
        if (shape.Tag is Node<T> node)
        {
            SelectedNode = node;

            currentSelection = new List<Node<T>> { node };
        }

        _selectedElement = shape;
        shape.Fill = GraphOverlayHandler<T>.SelectedBrush;

        RaiseSelectionChanged(currentSelection, selection);
    }

    private void ResetOverviewElements()
    {
        DeleteMappingOverlayLinesDrawingLines();
    }

    /// <summary>
    /// Clears only the references; colours, overlays and listeners are left unchanged.
    /// </summary>
    internal void ResetSelectedElement()
    {
        _selectedElement = null;
        SelectedNode = null;
    }

    /// <summary>
    /// Scans the nodes given to Update for the first node whose RelatedId equals this node's
    /// MappedId, so Update must run first. It then draws a short marker to the left of both nodes;
    /// with a lane factor of 15 the marker runs from (x, y) to (x - 12, y).
    /// </summary>
    private void DrawMappedGroupingOverlay(Node<T> node)
    {
        if (node.MappedId.IsEmpty())
        {
            return;
        }

        Node<T> relatedNode = null;
        Boolean relatedNodeFound = false;
        foreach (var keyValuePair in _graphData.NodesAsMap)
        {
            var item = keyValuePair.Value;
            if (item.RelatedId == node.MappedId)
            {
                relatedNode = item;

                relatedNodeFound = true;

                break;
            }
        }

        if (!relatedNodeFound)
        {
            return;
        }

        var laneGap = _laneWidthFactor * OverlayLineWidthRelationFactor;

        var position = GetNodePosition(node);
        AddMappingOverlayLine(position.X, position.Y, position.X - laneGap, position.Y);

        var relatedPosition = GetNodePosition(relatedNode);
        AddMappingOverlayLine(relatedPosition.X, relatedPosition.Y, relatedPosition.X - laneGap, relatedPosition.Y);
    }

    private (double X, double Y) GetNodePosition(Node<T> node)
    {
        var lane = node.Lane;
        var order = node.Order;

        var x = GraphCalculations.CalculateNodeXPosition(lane, _laneWidthFactor, _offset);
        var y = GraphCalculations.CalculateNodeYPosition(order, _rowHeightFactor);

        return (x, y);
    }

    private void AddMappingOverlayLine(double x, double y, double mouseX, double mouseY)
    {
        var lines = GetOverlayLines(GraphOverlayHandler<T>.SelectedBrush, x, y, mouseX, mouseY);

        _overlayLines.AddRange(lines);

        foreach (var line in lines)
        {
            _graphCanvas.Children.Add(line);
        }
    }

    private void DrawConnection(double x, double y, double mouseX, double mouseY)
    {
        _tempLines = GetConnectionLines(Brushes.Gray, x, y, mouseX, mouseY);

        foreach (var line in _tempLines)
        {
            _graphCanvas.Children.Add(line);
        }
    }

    /// <summary>
    /// Routes through a vertical bar at the absolute x of 1 + offset, whatever the start x: start
    /// (100, 40), end (100, 200) and offset 7 give (100,40)-(8,40), (8,40)-(8,200) and
    /// (8,200)-(100,200).
    /// </summary>
    private List<Line> GetConnectionLines(Brush color, double x, double y, double x2, double y2, Double offset = 0)
    {
        //Time for some crazy math so each connections vertical bar is on a different position.
        //Makes it more readable.
        var verticalBarX = 1 + offset;

        var lines = new List<Line>();

        var firstLine = new Line
        {
            X1 = x,
            Y1 = y,
            X2 = verticalBarX,
            Y2 = y,
            Stroke = color,
            StrokeThickness = 1
        };

        lines.Add(firstLine);

        var secondLine = new Line
        {
            X1 = verticalBarX,
            Y1 = y,
            X2 = verticalBarX,
            Y2 = y2,
            Stroke = color,
            StrokeThickness = 1
        };

        lines.Add(secondLine);

        var thirdLine = new Line
        {
            X1 = verticalBarX,
            Y1 = y2,
            X2 = x2,
            Y2 = y2,
            Stroke = color,
            StrokeThickness = 1
        };

        lines.Add(thirdLine);

        return lines;
    }
    /// <summary>
    /// Returns a single straight segment, wrapped in a list so callers can treat it like the
    /// connection routes.
    /// </summary>
    private List<Line> GetOverlayLines(Brush color, double x, double y, double x2, double y2)
    {
        var lines = new List<Line>();

        var firstLine = new Line
        {
            X1 = x,
            Y1 = y,
            X2 = x2,
            Y2 = y2,
            Stroke = color,
            StrokeThickness = 1
        };

        lines.Add(firstLine);

        return lines;
    }

    private void DeleteDrawingLines()
    {
        foreach (var line in _tempLines)
        {
            _graphCanvas.Children.Remove(line);
        }

        _tempLines.Clear();
    }

    private void DeleteMappingOverlayLinesDrawingLines()
    {
        foreach (var line in _overlayLines)
        {
            _graphCanvas.Children.Remove(line);
        }

        _overlayLines.Clear();
    }


    /// <summary>
    /// The routed event only identifies the SelectionChangedEventArgs; it is raised by invoking the
    /// CLR event directly, not by routing it through the element tree.
    /// </summary>
    public static readonly RoutedEvent SelectionChangedEvent =
        EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(GraphOverlayHandler<T>));

    public event SelectionChangedEventHandler? SelectionChanged;

    // This method raises the SelectionChanged event
    private void RaiseSelectionChanged(List<Node<T>> addedItems, List<Node<T>> removedItems)
    {
        var parentType = typeof(GraphOverlayHandler<T>);
        // The WPF constructor takes the removed items before the added ones, hence the swapped
        // argument order.
        var args = new SelectionChangedEventArgs(GraphOverlayHandler<T>.SelectionChangedEvent, removedItems, addedItems);

        SelectionChanged?.Invoke(this, args);
    }

    public static readonly RoutedEvent ConnectionPerMouseChangedEvent =
        EventManager.RegisterRoutedEvent("ConnectionPerMouseChangedEvent", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(GraphOverlayHandler<T>));

    public event EventHandler<NodeEventArgs<T>>? ConnectionPerMouseChanged;

    /// <summary>
    /// Raised after a drop links one node to another, with the source node and the target node.
    /// </summary>
    private void RaiseConnectionMouseMove(Node<T>? from, Node<T>? to)
    {
        var args = new NodeEventArgs<T>(GraphOverlayHandler<T>.ConnectionPerMouseChangedEvent, from, to);

        ConnectionPerMouseChanged?.Invoke(this, args);
    }
}
