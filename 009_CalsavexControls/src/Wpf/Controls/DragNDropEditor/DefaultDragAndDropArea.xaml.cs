using Calsavex.Controls.Playground.TestViews.GeneralComponents;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Calsavex.Controls.Wpf.Controls.DragNDropEditor;

/// <summary>
/// Interaction logic for DefaultDragAndDropArea.xaml
/// </summary>
public partial class DefaultDragAndDropArea
{
    /// <summary>
    /// The default of 0.0 is never pushed to the canvas, because the change callback only runs on
    /// an actual change; the canvas keeps its own size until AreaWidth is set.
    /// </summary>
    public static readonly DependencyProperty AreaWidthProperty = DependencyProperty.Register(nameof(AreaWidth), typeof(double),
       typeof(DefaultDragAndDropArea), new PropertyMetadata(0.0, OnAreaWidthChanged));

    /// <summary>
    /// The default of 0.0 is never pushed to the canvas, because the change callback only runs on
    /// an actual change; the canvas keeps its own size until AreaHeight is set.
    /// </summary>
    public static readonly DependencyProperty AreaHeightProperty = DependencyProperty.Register(nameof(AreaHeight), typeof(double),
           typeof(DefaultDragAndDropArea), new PropertyMetadata(0.0, OnAreaHeightChanged));

    /// <summary>
    /// Serves only as the routed event identity carried in SelectionChangedEventArgs; the args are
    /// delivered through the plain SelectionChanged CLR event, not raised through the element tree.
    /// </summary>
    public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged",
                      RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                      typeof(DefaultDragAndDropArea));

    /// <summary>
    /// Keyed by item id, so an item can be selected at most once; every entry has a ResizeAdorner
    /// on _adornerLayer, which UnselectSelections relies on to remove adorners[0].
    /// </summary>
    private Dictionary<DragNDropEditorItemId, EditorSelection> _selectedElements = new();

    private bool _isLeftButtonPressedOnElement = false;
    /// <summary>
    /// Guards UnselectSelections, RemoveAllSelected and MoveSelected; while false those skip the
    /// dictionary even if it holds entries.
    /// </summary>
    private bool _isSelected = false;
    /// <summary>
    /// Set only once the pointer passes the system drag threshold, so a plain click on an item
    /// selects it without moving it.
    /// </summary>
    private bool _isDragging = false;
    /// <summary>
    /// Holds the layer found for the most recently added selection and is reused to remove every
    /// adorner, which assumes all items share one adorner layer.
    /// </summary>
    private AdornerLayer _adornerLayer;
    /// <summary>
    /// Canvas coordinates of the previous mouse sample; each drag step moves items by the
    /// difference from this point, then stores the current point.
    /// </summary>
    private Point _lastPosition;

    public DefaultDragAndDropArea()
    {
        InitializeComponent();
        // Runs after InitializeComponent because it writes to RectangleGrid and VisualBrushGrid,
        // which are null before that.
        SetRaster(GridRaster.None);

        Loaded += Control_Loaded;
        MouseEnter += Control_MouseEnter;
    }

    private void Control_MouseEnter(object sender, MouseEventArgs e)
    {
        // Gives the canvas keyboard focus on hover so key input reaches it without a click first.
        CanvasDrawArea.Focus();
    }

    /// <summary>
    /// Specifies the width of the area.
    /// </summary>
    public double AreaWidth
    {
        get { return (double)GetValue(AreaWidthProperty); }
        set { SetValue(AreaWidthProperty, value); }
    }

    /// <summary>
    /// Specifies the height of the area.
    /// </summary>
    public double AreaHeight
    {
        get { return (double)GetValue(AreaHeightProperty); }
        set { SetValue(AreaHeightProperty, value); }
    }

    #region Events

    /// <summary>
    /// The SelectionChanged event.
    /// </summary>
    public event SelectionChangedEventHandler SelectionChanged;

    /// <summary>
    /// The DrawAreaSizeChanged event.
    /// </summary>
    public event SizeChangedEventHandler DrawAreaSizeChanged;

    /// <summary>
    /// The SelectedElementMoved event.
    /// </summary>
    public event EventHandler SelectedElementMoved;

    #endregion Events

    /// <summary>
    /// This function handles changes of the AreaWidth property.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The changed event arguments.</param>
    private static void OnAreaWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is DefaultDragAndDropArea control)
        {
            control.OnAreaWidthChanged(e);
        }
    }

    /// <summary>
    /// This function applies the new AreaWidth to the draw area.
    /// </summary>
    /// <param name="e">The changed event arguments.</param>
    private void OnAreaWidthChanged(DependencyPropertyChangedEventArgs e)
    {
        var newValue = (double)e.NewValue;
        CanvasDrawArea.Width = newValue;
    }

    /// <summary>
    /// This function handles changes of the AreaHeight property.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The changed event arguments.</param>
    private static void OnAreaHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is DefaultDragAndDropArea control)
        {
            control.OnAreaHeightChanged(e);
        }
    }

    /// <summary>
    /// This function applies the new AreaHeight to the draw area.
    /// </summary>
    /// <param name="e">The changed event arguments.</param>
    private void OnAreaHeightChanged(DependencyPropertyChangedEventArgs e)
    {
        var newValue = (double)e.NewValue;
        CanvasDrawArea.Height = newValue;
    }

    /// <summary>
    /// This public function set the rasterImage.
    /// </summary>
    /// <param name="gridRaster">The raster image for the background.</param>
    public void SetRaster(GridRaster gridRaster)
    {
        // The side length is both the tile size of the brush viewport and the size of the stroked
        // rectangle, so each tile draws one grid cell outline.
        var sideLength = GetSideLength(gridRaster);
        var rasterImage = new Rect(0, 0, sideLength, sideLength);

        // With None the 100-unit tile is still laid out but drawn with a transparent stroke, so no
        // grid is visible.
        RectangleGrid.Stroke = gridRaster == GridRaster.None
            ? Brushes.Transparent
            : Brushes.Black;
        VisualBrushGrid.Viewport = rasterImage;

        RectangleGrid.Width = sideLength;
        RectangleGrid.Height = sideLength;
    }

    /// <summary>
    /// This private function get the side length for the raster grid.
    /// </summary>
    /// <param name="gridRaster">The grid raster.</param>
    private static double GetSideLength(GridRaster gridRaster)
    {
        if (gridRaster.Equals(GridRaster.None))
        {
            return 100;
        }

        // Raster200 keeps the value 160 that the UI storage already holds for it, so its cell
        // size is given here.
        if (gridRaster.Equals(GridRaster.Raster200))
        {
            return 200;
        }

        // Relies on each other GridRaster value holding its cell size in device-independent
        // pixels as its integer value.
        return (int)gridRaster;
    }

    /// <summary>
    /// Lays the draw area out again at once, so items added so far show before later work ends.
    /// </summary>
    public void Refresh()
    {
        CanvasDrawArea.UpdateLayout();
    }

    /// <summary>
    /// Returns all items from the draw area.
    /// </summary>
    /// <returns>A list with the items.</returns>
    public IEnumerable<IDragNDropEditorItem> GetAllItems()
    {
        return CanvasDrawArea.Children.OfType<IDragNDropEditorItem>();
    }

    /// <summary>
    /// Returns all items with the position on the draw area.
    /// </summary>
    /// <returns>A list with the items and it's position.</returns>
    public IEnumerable<(Point Position, IDragNDropEditorItem EditorItem)> GetAllItemsWithPosition()
    {
        var visibleChildren = CanvasDrawArea.Children.OfType<IDragNDropEditorItem>();

        foreach (var item in visibleChildren)
        {
            // An item whose Canvas.Left or Top was never set yields NaN here.
            var position = GetCurrentPosition(item);
            yield return (new Point(position.Left, position.Top), item);
        }
    }

    /// <summary>
    /// Adds an item to the draw area at the given position and selects it.
    /// </summary>
    /// <param name="editorItem">The item to add.</param>
    /// <param name="position">The position of the item.</param>
    public void AddElement<T>(T editorItem, Point position) where T : FrameworkElement, IDragNDropEditorItem
    {
        var oldSelectedElements = new List<EditorSelection>(_selectedElements.Values);

        // Clears the old selection before the new item is added, so the removed list reported
        // below is exactly the previous selection.
        UnselectSelections();
        CanvasDrawArea.Children.Add(editorItem);
        // Position must be set before CreateSelection, which captures the item's Canvas.Left and
        // Top as its start point.
        SetToPosition(editorItem, position.X, position.Y);

        var selection = CreateSelection(editorItem);
        // SelectSingleItem clears again; this is harmless because the selection is already empty.
        SelectSingleItem(selection, position);

        var newSelectedElements = new List<EditorSelection> { selection };

        RaiseSelectionChanged(newSelectedElements, oldSelectedElements);
    }

    /// <summary>
    /// Removes all selected items.
    /// </summary>
    public void RemoveAllSelected()
    {
        // Copied before removal, because UnselectSelections clears the dictionary these values
        // come from.
        var oldSelectedElements = new List<EditorSelection>(_selectedElements.Values);
        if (_isSelected)
        {
            // RemoveElement only changes the canvas children, not _selectedElements, so
            // enumerating the dictionary here does not fail.
            foreach (var selection in _selectedElements)
            {
                var component = selection.Value.Content;
                if (component != null)
                {
                    RemoveElement(component.Id);
                }
            }
        }

        // Removes the adorners and empties the selection after the items are gone; adorner removal
        // runs against elements no longer on the canvas.
        UnselectSelections();
        var newSelectedElements = new List<EditorSelection>();
        RaiseSelectionChanged(newSelectedElements, oldSelectedElements);
    }

    /// <summary>
    /// Removes an item from the editor by it's id.
    /// </summary>
    /// <param name="id">The id of the element.</param>
    public void RemoveElement(DragNDropEditorItemId id)
    {
        foreach (var child in CanvasDrawArea.Children)
        {
            if (child is not IDragNDropEditorItem element)
            {
                continue;
            }

            if (!element.Id.Equals(id))
            {
                continue;
            }

            if (child is not UIElement shape)
            {
                // Ids are treated as unique: the loop stops at the first match so it never removes
                // from Children while still enumerating it.
                break;
            }

            CanvasDrawArea.Children.Remove(shape);
            break;
        }
    }

    /// <summary>
    /// Brings an item to background..
    /// </summary>
    /// <param name="editorItem">The editor item.</param>
    public void BringItemToBackGround(IDragNDropEditorItem editorItem)
    {
        // The chosen item gets ZIndex 0 and every other child is raised by one, so repeated calls
        // keep it lowest relative to items that started at 0; absolute values keep growing with
        // each call.
        foreach (var child in CanvasDrawArea.Children)
        {
            if (child is not UIElement element)
            {
                continue;
            }

            if (child is IDragNDropEditorItem currentEditorItem)
            {
                if (editorItem.Id.Equals(currentEditorItem.Id))
                {
                    Panel.SetZIndex(element, 0);
                    continue;
                }
            }

            var zIndex = Panel.GetZIndex(element) + 1;
            Panel.SetZIndex(element, zIndex);
        }
    }

    /// <summary>
    /// Returns a list with all selected items.
    /// </summary>
    public List<EditorSelection> SelectedItems => GetSelectedItems();

    /// <summary>
    /// Returns a list with all selected items.
    /// </summary>
    public List<EditorSelection> GetSelectedItems()
    {
        // Returns a fresh list each call, so callers may keep or change it without touching the
        // internal selection.
        return _selectedElements?.Values?.ToList();
    }

    /// <summary>
    /// This private function is getting called when the user control gets loaded.
    /// </summary>
    private void Control_Loaded(object sender, RoutedEventArgs e)
    {
        MouseLeftButtonDown += Control_MouseLeftButtonDown;
        MouseLeftButtonUp += Control_MouseLeftButtonUp;
        MouseMove += Control_MouseMove;

        MouseLeave += Control_MouseLeave;

        // Repeats the focus request from MouseEnter so the canvas has keyboard focus as soon as
        // the control is shown.
        Keyboard.Focus(CanvasDrawArea);

        // Preview handlers see the click before child items do, which lets the canvas decide
        // selection; they mark the event handled, so items never get their own left-button events.
        CanvasDrawArea.PreviewMouseLeftButtonDown += CanvasDrawArea_PreviewMouseLeftButtonDown;
        CanvasDrawArea.PreviewMouseLeftButtonUp += CanvasDrawArea_PreviewMouseLeftButtonUp;
    }

    /// <summary>
    /// This private function is responsible for the move of the shapes that are displayed in the canvas.
    /// </summary>
    private void Control_MouseMove(object sender, MouseEventArgs e)
    {
        if (!_isLeftButtonPressedOnElement)
        {
            return;
        }

        var mouseX = e.GetPosition(CanvasDrawArea).X;
        var mouseY = e.GetPosition(CanvasDrawArea).Y;

        var lastX = _lastPosition.X;
        var lastY = _lastPosition.Y;

        if (!_isDragging)
        {
            // The threshold is measured from the press point and only while not yet dragging; once
            // passed, every further move is applied.
            if (Math.Abs(mouseX - lastX) > SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(mouseY - lastY) > SystemParameters.MinimumVerticalDragDistance)
            {
                _isDragging = true;
            }
        }

        if (_isDragging)
        {
            // Uses Mouse.GetPosition rather than the event position; both are read at this moment,
            // so the delta matches mouseX and mouseY stored below.
            var movVector = Mouse.GetPosition(CanvasDrawArea) - _lastPosition;

            foreach (var element in _selectedElements)
            {
                // All selected items move by the same delta, so multi-selection keeps its relative
                // layout. Example: last (10,10), mouse (14,7) moves each item by (4,-3).
                var targetPosition = movVector;
                var oldPosition = GetCurrentPosition(element.Value.Content);

                var newX = oldPosition.Left + targetPosition.X;
                var newY = oldPosition.Top + targetPosition.Y;

                Canvas.SetLeft(element.Value.Content.Element, newX);
                Canvas.SetTop(element.Value.Content.Element, newY);

                // Replacing a value for an existing key during enumeration does not invalidate the
                // Dictionary enumerator on .NET Core.
                _selectedElements[element.Key] = UpdateSelection(element.Value, new Point(newX, newY));
            }

            RaiseSelectionMoved();
            _lastPosition = new Point(mouseX, mouseY);
        }
    }

    /// <summary>
    /// This private function is getting called when the mouse leaves the control.
    /// </summary>
    private void Control_MouseLeave(object sender, MouseEventArgs e)
    {
        StopDragging();
        _isLeftButtonPressedOnElement = false;

        // Left unhandled so outer elements still receive the event.
        e.Handled = false;
    }

    /// <summary>
    /// This private function is getting called when the left mouse button is up.
    /// </summary>
    private void Control_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        StopDragging();

        e.Handled = false;
    }

    /// <summary>
    /// This private function is getting called when the left mouse button is down.
    /// </summary>
    private void Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // No implementation needed.
    }

    /// <summary>
    /// This private function is getting called when the control mouse left button is up.
    /// </summary>
    private void CanvasDrawArea_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        StopDragging();

        // Resets the press flag so later mouse moves without a press do not drag.
        if (_isLeftButtonPressedOnElement)
        {
            _isLeftButtonPressedOnElement = false;
        }

        // Handled here, so the control-level MouseLeftButtonUp handler does not run for clicks on
        // the canvas.
        e.Handled = true;
    }

    /// <summary>
    /// This private function is getting called when the control mouse left button is down.
    /// </summary>
    private void CanvasDrawArea_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        var isCtrlKey = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

        // A click on empty canvas (Source is the canvas itself) clears the whole selection.
        if (e.Source == CanvasDrawArea)
        {
            var oldSelectedElements = new List<EditorSelection>(_selectedElements.Values);
            UnselectSelections();

            RaiseSelectionChanged(new List<EditorSelection>(), oldSelectedElements);
        }
        else
        {
            if (e.Source is IDragNDropEditorItem element)
            {
                _isLeftButtonPressedOnElement = true;

                var startPosition = e.GetPosition(CanvasDrawArea);
                _lastPosition = startPosition;
                var id = element.Id;

                // Clicking an already selected item keeps the current selection, so a
                // multi-selection can be dragged as a group.
                if (_selectedElements.ContainsKey(id))
                {
                    e.Handled = true;
                    return;
                }

                var selection = CreateSelection(element);
                var newSelectedElements = new List<EditorSelection> { selection };

                if (isCtrlKey)
                {
                    AddToSelection(selection, startPosition);
                    // The removed list is empty even for a single selection that replaced others,
                    // so listeners are not told which items were dropped.
                    RaiseSelectionChanged(newSelectedElements, new List<EditorSelection>());
                }
                else
                {
                    SelectSingleItem(selection, startPosition);
                    RaiseSelectionChanged(newSelectedElements, new List<EditorSelection>());
                }
            }
            e.Handled = true;
        }
    }

    /// <summary>
    /// This private function stopps the dragging.
    /// </summary>
    private void StopDragging()
    {
        // Only ends a drag while the button is held on an item; _isLeftButtonPressedOnElement
        // itself is cleared in the preview button-up and mouse-leave handlers.
        if (_isLeftButtonPressedOnElement)
        {
            _isDragging = false;
        }
    }

    /// <summary>
    /// This private function adds an element to selection.
    /// </summary>
    /// <param name="selection">The selected element.</param>
    /// <param name="startPoint">The start point of the selection.</param>
    private void AddToSelection(EditorSelection selection, Point startPoint)
    {
        HandleAddSelection(selection, startPoint);
        _isSelected = true;
    }

    /// <summary>
    /// This private function selects ony one specific item.
    /// </summary>
    /// <param name="selection">The selected element.</param>
    /// <param name="startPoint">The start point of the selection.</param>
    private void SelectSingleItem(EditorSelection selection, Point startPoint)
    {
        UnselectSelections();
        HandleAddSelection(selection, startPoint);
        _isSelected = true;
    }

    /// <summary>
    /// This private function handles the add of the selected element.
    /// </summary>
    /// <param name="selection">The selected element.</param>
    /// <param name="startPoint">The start point of the selection.</param>
    private void HandleAddSelection(EditorSelection selection, Point startPoint)
    {
        if (_selectedElements.ContainsKey(selection.Content.Id))
        {
            var existingSelection = _selectedElements[selection.Content.Id];
            _selectedElements[selection.Content.Id] = UpdateSelection(existingSelection, startPoint);
            return;
        }

        // Each newly selected item replaces the stored layer; if the item has no adorner layer it
        // is not added to the selection at all.
        _adornerLayer = AdornerLayer.GetAdornerLayer(selection.Content.Element);
        if (_adornerLayer is null)
        {
            return;
        }

        _adornerLayer.Add(new ResizeAdorner(selection.Content.Element));
        _selectedElements.Add(selection.Content.Id, selection);
    }

    /// <summary>
    /// This private function creates the selection that is related to a specific element.
    /// </summary>
    /// <param name="elementToSelect">The element that should be related to a selection.</param>
    /// <returns>The selection.</returns>
    private EditorSelection CreateSelection(IDragNDropEditorItem elementToSelect)
    {
        var position = GetCurrentPosition(elementToSelect);

        // Creates a new context menu each time an item is selected, replacing any earlier menu on
        // that item.
        var contextMenu = new ContextMenu();
        var menuItem = new MenuItem()
        {
            Header = "Bring to background"
        };

        menuItem.Click += BringItemToBackGround;
        // The menu item carries its target in Tag, read back in the click handler.
        menuItem.Tag = elementToSelect;
        contextMenu.Items.Add(menuItem);

        elementToSelect.Element.ContextMenu = contextMenu;

        return new EditorSelection
        {
            Content = elementToSelect,
            StartPoint = new Point(position.Left, position.Top),
            OriginalLeft = Canvas.GetLeft(elementToSelect.Element),
            OriginalTop = Canvas.GetTop(elementToSelect.Element)
        };
    }

    /// <summary>
    /// This private function updates an selection.
    /// </summary>
    /// <param name="existingSelection">The existing selection.</param>
    /// <param name="startPoint">The start point of the selection.</param>
    /// <returns>The updated selection.</returns>
    private static EditorSelection UpdateSelection(EditorSelection existingSelection, Point startPoint)
    {
        var selectedContent = existingSelection.Content;

        existingSelection.StartPoint = startPoint;
        existingSelection.OriginalLeft = Canvas.GetLeft(selectedContent.Element);
        existingSelection.OriginalTop = Canvas.GetTop(selectedContent.Element);

        return existingSelection;
    }

    /// <summary>
    /// Brings an item to background.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The routed event arguments.</param>
    private void BringItemToBackGround(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem item)
        {
            if (item.Tag is IDragNDropEditorItem editorItem)
            {
                BringItemToBackGround(editorItem);
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when the id is not selected, so the later ContainsKey check is
    /// always true.
    /// </summary>
    public void MoveX(DragNDropEditorItemId id, double xPosition)
    {
        var itemToMove = _selectedElements[id];
        var selectedElement = itemToMove;

        Canvas.SetLeft(selectedElement.Content.Element, xPosition);

        if (_selectedElements.ContainsKey(id))
        {
            var existingSelection = _selectedElements[id];
            var currentYPosition = Canvas.GetTop(selectedElement.Content.Element);
            _selectedElements[id] = UpdateSelection(existingSelection, new Point(xPosition, currentYPosition));
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when the id is not selected, so the later ContainsKey check is
    /// always true.
    /// </summary>
    public void MoveY(DragNDropEditorItemId id, double yPosition)
    {
        var itemToMove = _selectedElements[id];
        var selectedElement = itemToMove;

        Canvas.SetTop(selectedElement.Content.Element, yPosition);

        if (_selectedElements.ContainsKey(id))
        {
            var existingSelection = _selectedElements[id];
            var currentXPosition = Canvas.GetLeft(selectedElement.Content.Element);
            _selectedElements[id] = UpdateSelection(existingSelection, new Point(currentXPosition, yPosition));
        }
    }

    /// <summary>
    /// Moves the current selected item to a specific position.
    /// </summary>
    /// <param name="moveDirection"> The move direction.</param>
    /// <param name="value"> The value.</param>
    public void MoveSelected(MoveDirection moveDirection, double value)
    {
        // Raises SelectedElementMoved even when nothing is selected and nothing moved.
        if (_isSelected)
        {
            foreach (var selection in _selectedElements)
            {
                Move(moveDirection, value, selection.Value);
            }
        }

        RaiseSelectionMoved();
    }

    /// <summary>
    /// This private function is a helper function to move the selected element.
    /// </summary>
    /// <param name="direction">The move direction.</param>
    /// <param name="value">The value about how far the element should be moved.</param>
    /// <param name="selectedElement">The related element.</param>
    private static void Move(MoveDirection direction, double value, EditorSelection selectedElement)
    {
        // Exactly one direction branch applies; only that axis changes and the other keeps its
        // current value.
        var draggedShape = selectedElement.Content.Element;
        var currentLeft = Canvas.GetLeft(draggedShape);
        var currentTop = Canvas.GetTop(draggedShape);

        var newLeft = currentLeft;
        var newTop = currentTop;

        if (direction == MoveDirection.Left)
        {
            newLeft = currentLeft - value;
            Canvas.SetLeft(draggedShape, newLeft);
        }

        if (direction == MoveDirection.Up)
        {
            newTop = currentTop - value;
            Canvas.SetTop(draggedShape, currentTop - value);
        }

        if (direction == MoveDirection.Right)
        {
            newLeft = currentLeft + value;
            Canvas.SetLeft(draggedShape, currentLeft + value);
        }

        if (direction == MoveDirection.Down)
        {
            newTop = currentTop + value;
            Canvas.SetTop(draggedShape, newTop);
        }

        // Mutates the selection in place, so the dictionary entry needs no reassignment.
        UpdateSelection(selectedElement, new Point(newLeft, newTop));
    }

    /// <summary>
    /// This private function unselects the current selection.
    /// </summary>
    private void UnselectSelections()
    {
        // Adorner removal relies on _isSelected; entries added while it was false would be cleared
        // only by a later call with it true.
        if (_isSelected)
        {
            _isSelected = false;
            foreach (var selection in _selectedElements)
            {
                if (selection.Value is null)
                {
                    continue;
                }

                var adorners = _adornerLayer.GetAdorners(selection.Value.Content.Element);
                // Assumes each selected element has exactly one adorner, the ResizeAdorner added
                // in HandleAddSelection.
                _adornerLayer.Remove(adorners[0]);
            }

            _selectedElements.Clear();
        }
    }

    /// <summary>
    /// Drop operation on the draw area.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The drag event arguments.</param>
    private void CanvasDrawArea_Drop(object sender, DragEventArgs e)
    {
        var dropPosition = e.GetPosition(CanvasDrawArea).X;
        var dropPositionHeight = e.GetPosition(CanvasDrawArea).Y;

        // Items from this library's own drag sources take precedence over dropped files.
        if (e.Data.GetDataPresent(DragNDropDataFormats.Content))
        {
            var data = e.Data.GetData(DragNDropDataFormats.Content);
            if (data is EditorShape shape)
            {
                AddElement(shape, new Point(dropPosition, dropPositionHeight));
                return;
            }
            else if (data is EditorItemContainer container)
            {
                AddElement(container, new Point(dropPosition, dropPositionHeight));
                return;
            }
        }

        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            var images = (string[])e.Data.GetData(DataFormats.FileDrop);

            HandleFilesDrop(dropPosition, dropPositionHeight, images);
        }
    }

    /// <summary>
    /// This method handles the case when a file gets dropped on the canvas.
    /// </summary>
    /// <param name="x">The drop x position.</param>
    /// <param name="y">The drop y position.</param>
    /// <param name="files">List with files that have been drop.</param>
    private void HandleFilesDrop(double x, double y, string[] files)
    {
        // Only the first dropped file is used; the rest are ignored.
        if (files.Length == 0)
        {
            return;
        }

        var firstImageLocation = files[0];
        if (!IsImageFile(firstImageLocation))
        {
            return;
        }

        // The path from FileDrop is absolute, so it forms a valid file Uri.
        var image = new BitmapImage(new Uri(firstImageLocation));
        var imageElement = new Image()
        {
            Source = image,
        };

        // Every dropped picture starts as a 200 by 200 container, independent of the image's pixel
        // size.
        var containerElement = new WrappedEditorElement(imageElement)
        {
            Width = 200,
            Height = 200,
        };

        AddElement(containerElement, new Point(x, y));
    }

    /// <summary>
    /// Checks if the file is an image file.
    /// </summary>
    /// <param name="path">The file path.</param>
    private bool IsImageFile(string path)
    {
        var extension = System.IO.Path.GetExtension(path);
        // Ordinal and case-sensitive, so ".PNG" is rejected; only PNG files qualify.
        if (extension.Equals(".png"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// This private function gets the current position from an element.
    /// </summary>
    /// <param name="element">The element.</param>
    private (double Left, double Top) GetCurrentPosition(IDragNDropEditorItem element)
    {
        var left = Canvas.GetLeft(element.Element);
        var top = Canvas.GetTop(element.Element);

        return (left, top);
    }

    /// <summary>
    /// This private function is a helper function to set new parameters to an element.
    /// </summary>
    /// <typeparam name="T">The type of the element.</typeparam>
    /// <param name="element">The element.</param>
    /// <param name="left">The new left position.</param>
    /// <param name="top">The new top position.</param>
    private void SetToPosition<T>(T element, double left, double top) where T : FrameworkElement, IDragNDropEditorItem
    {
        Canvas.SetTop(element, top);
        Canvas.SetLeft(element, left);
    }

    /// <summary>
    /// This private function is getting called when the canvas draw area size changes.
    /// </summary>
    private void CanvasDrawArea_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        DrawAreaSizeChanged?.Invoke(this, e);
    }

    /// <summary>
    /// This private function raises the selection changed event.
    /// </summary>
    /// <param name="addedItems">The added elements.</param>
    /// <param name="removedItems">The removed elements.</param>
    private void RaiseSelectionChanged(List<EditorSelection> addedItems, List<EditorSelection> removedItems)
    {
        // The constructor takes removed items before added items, the reverse of this method's
        // parameter order.
        var eventArgs = new SelectionChangedEventArgs(SelectionChangedEvent, removedItems, addedItems);

        var selectedItems = SelectedItems;

        SelectionChanged?.Invoke(this, eventArgs);
    }

    /// <summary>
    /// This private function raises the element moved event.
    /// </summary>
    private void RaiseSelectionMoved()
    {
        SelectedElementMoved?.Invoke(this, EventArgs.Empty);
    }
}
