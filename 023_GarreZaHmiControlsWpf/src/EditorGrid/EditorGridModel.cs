/*
 * View model for a cell-based layout editor. It stores row and column counts and a current
 * element, raising change notifications for each, and builds a UIGrid to which most grid work is
 * handed. Resizing by drag follows a fixed order: SetInitDragDropClick records where the drag
 * began, each HandleDragMove turns the mouse offset into a pending column and row change and
 * returns the grid's preview, and UpdateElementIfNegativXOrY then applies the pending changes to
 * CurrentElement and clears them. Drops, arrow-key moves and deletion swap elements between grid
 * cells. InitGrid must run before any member that touches Grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.ViewModel;
using GarreZa.Hmi.Controls.Wpf.Entities;
using GarreZa.Hmi.Controls.Wpf.Global;

namespace GarreZa.Hmi.Controls.Wpf.EditorGrid;

public class EditorGridModel : ViewModelBase, INotifyPropertyChanged
{
    /// <summary>
    /// Pending column change from the latest drag step. After any drag step at most one field of
    /// this pair is non-zero, and both are cleared once applied. The row pair below follows the
    /// same rule.
    /// </summary>
    private int _columnChangeNegative;
    private int _columnChangePositive;
    private int _rowChangeNegative;
    private int _rowChangePositive;
    /// <summary>
    /// Drag start point, in the same coordinates as the offsets passed to HandleDragMove.
    /// </summary>
    private Point _initMouseClick;
    /// <summary>
    /// Starts non-null, so GetCurrentElementsPosition asks the grid for this element's position
    /// before anything has been selected.
    /// </summary>
    private UIEditorElement? _currentElement = new UIEditorElement(-1);
    private int _rowCount;
    private int _columnCount;

    public UIGrid Grid { get; set; }
    public UIEditorElement? CurrentElement
    {
        get => _currentElement;
        set => SetCurrentElement(value);
    }
    public int RowCount
    {
        get => _rowCount;
        set => SetRowCount(value);
    }
    public int ColumnCount
    {
        get => _columnCount;
        set => SetColumnCount(value);
    }
    internal List<UIEditorElement> LastPrediction = new();

    /// <summary>
    /// Raises this class's own PropertyChanged event. The setters below call it after storing the
    /// value, so bindings read the new value.
    /// </summary>
    protected virtual void OnPropertyChanged(string? propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Notifies even when the value is unchanged, and leaves Grid untouched; only InitGrid and
    /// ChangeRows rebuild or resize it.
    /// </summary>
    public void SetColumnCount(int columnCount)
    {
        _columnCount = columnCount;
        OnPropertyChanged(nameof(ColumnCount));
    }
    
    public void SetRowCount(int rowCount)
    {
        _rowCount = rowCount;
        OnPropertyChanged(nameof(RowCount));
    }

    public void SetCurrentElement(UIEditorElement? element)
    {
        _currentElement = element;
        OnPropertyChanged(nameof(CurrentElement));
    }

    /// <summary>
    /// Lifecycle hooks do nothing here; the grid is created only by InitGrid.
    /// </summary>
    public override void Initialize()
    {
    }

    public override void Dispose()
    {
    }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Counts are assigned through the properties, so their notifications fire before Grid is
    /// replaced; a listener reacting to them still sees the previous grid.
    /// </summary>
    public void InitGrid(int rowCount, int columnCount, double width, double height)
    {
        RowCount = rowCount;
        ColumnCount = columnCount;
        Grid = new UIGrid(rowCount, columnCount, width, height);
    }

    public void ResetUpperLeftCorner()
    {
        Grid.ResetUpperLeftCorner();
    }

    /// <summary>
    /// Resizes only the row dimension, to the current RowCount; ColumnCount is not applied.
    /// </summary>
    public void ChangeRows()
    {
        Grid.ResizeGrid(RowCount);
    }

    /// <summary>
    /// Treats a grid with no rows as absent. Grid must already have been created.
    /// </summary>
    public UIGrid? GetGrid()
    {
        if (Grid.Rows.Count == 0)
            return null;
        return Grid;
    }

    public UIEditorElement GetElement(int row, int column)
    {
        return Grid.GetElement(row, column);
    }

    public void HideOverlappingElements(UIEditorElement uiElement, int xStart, int yStart)
    {
        Grid.HideOverlappingElements(uiElement, xStart, yStart);
    }

    /// <summary>
    /// Slot 0 is the column and slot 1 the row, as HandleXChange and HandleYChange use them. With
    /// no current element both slots are null.
    /// </summary>
    public int?[] GetCurrentElementsPosition()
    {
        if (_currentElement != null)
            return Grid.GetElementsPosition(_currentElement);
        return new int?[2];
    }

    /// <summary>
    /// Returns an empty list when the element has no grid position. Otherwise it updates the
    /// pending column change, then the row change, and returns the grid's preview for both.
    /// </summary>
    internal List<UIEditorElement> HandleDragMove(UIEditorElement element, double xDifference, double yDifference, double width, double height)
    {
        int?[]? position = element.GetPosition(Grid);
        if (position == null)
            return new List<UIEditorElement>();
        HandleXChange(element, xDifference, width, position);
        HandleYChange(element, yDifference, height, position);
        return DrawPredictions();
    }

    internal void AdjustElementSize(UIEditorElement element, int sizeChangedDelta)
    {
        switch (element)
        {
            case UIEditorElementWithLabel elementWithLabel:
                AdjustLabelFontSize(elementWithLabel, sizeChangedDelta);
                break;
        }
    }
    
    /// <summary>
    /// Font size moves 14 points per delta unit and is clamped to 112 going up and 14 going down.
    /// Example: 28 with delta 2 gives 56, and delta 6 gives 112. A delta of 0 takes the lower
    /// branch, so a size below 14 is raised to 14.
    /// </summary>
    private void AdjustLabelFontSize(UIEditorElementWithLabel elementWithLabel, int sizeChangedDelta)
    {
        int newFontSize;
        if (sizeChangedDelta > 0)
        {
            newFontSize = elementWithLabel.FontSize + (sizeChangedDelta * 14);
            elementWithLabel.FontSize = newFontSize <= 112 ? newFontSize : 112;
            return;
        }
        newFontSize = elementWithLabel.FontSize - (Math.Abs(sizeChangedDelta) * 14);
        elementWithLabel.FontSize = newFontSize >= 14 ? newFontSize : 14;
    }

    /// <summary>
    /// Spans only grow toward the size the element needs and never shrink. Example: width 250 with
    /// a cell width of 100 gives ceil(2.5) = 3 columns, capped at the grid's column constant.
    /// </summary>
    internal void AdjustUiEditorElementSpans(UIEditorElement uiEditorElement)
    {
        var (width, height) = uiEditorElement switch
        {
            UIEditorElementWithLabel element => element.OverallSize,
            _ => uiEditorElement.Size,
        };

        int columnSpan = GetDivisionResultRoundedToUp(width, WellKnownGridProperties.GridCellWidth);
        int rowSpan = GetDivisionResultRoundedToUp(height, WellKnownGridProperties.GridCellHeight);

        if (uiEditorElement.ColumnSpan < columnSpan)
            uiEditorElement.ColumnSpan = columnSpan > WellKnownGridProperties.NumberOfGridColumns ? WellKnownGridProperties.NumberOfGridColumns : columnSpan;
        if (uiEditorElement.RowSpan < rowSpan)
            uiEditorElement.RowSpan = rowSpan > WellKnownGridProperties.NumberOfGridRows ? WellKnownGridProperties.NumberOfGridRows : rowSpan;
    }

    internal void AdjustElementPosition(UIEditorElement element)
    {
        var position = element.GetPosition(Grid);
        _ = position[0] + element.ColumnSpan > WellKnownGridProperties.NumberOfGridColumns;
        _ = position[1] + element.RowSpan > WellKnownGridProperties.NumberOfGridRows;
    }
    
    /// <summary>
    /// Rounds the quotient up, so 2.01 gives 3. Convert.ToInt32 throws OverflowException if the
    /// quotient is infinite or NaN, for example when the divisor is zero.
    /// </summary>
    private static int GetDivisionResultRoundedToUp(double dividend, double divisor)
    {
        return Convert.ToInt32((Math.Ceiling(dividend / divisor)));
    }
    
    /// <summary>
    /// horizontalLocation is the column width truncated to int; width 800 over 8 columns gives 100.
    /// Example: element at column 2, span 2, bounds 200 to 400. A start X of 250 plus 180 gives
    /// 430, which is column 4, so the pending positive change is 4 - 2 + 1 = 3. A width smaller
    /// than the column count makes horizontalLocation 0, and the integer division throws.
    /// </summary>
    private void HandleXChange(UIEditorElement element, double xDifference, double width, int?[] position)
    {
        if (position == null || position[0] == null || element == null)
            return;
        int horizontalLocation = (int)(width / Grid.ColumnCount);

        int? cellColumnLowerBound = position[0] * horizontalLocation;
        int? cellColumnUpperBound = (position[0] + element.ColumnSpan) * horizontalLocation;

        if (cellColumnLowerBound == null || cellColumnUpperBound == null)
            return;

        int newXPosition = (int)(_initMouseClick.X + xDifference);
        int columnNewLocation = newXPosition / horizontalLocation;
        int initClickColumn = (int)(_initMouseClick.X / horizontalLocation);

        columnNewLocation = HandleNewColumnSpanOutOfGrid(columnNewLocation);

        if (!CheckIfColumnChanged(element, initClickColumn, columnNewLocation, position[0]))
            return;

        CalculateColumnChange(xDifference, newXPosition, (int)cellColumnUpperBound, (int)cellColumnLowerBound, columnNewLocation, (int)position[0]);
    }

    /// <summary>
    /// Clamps the target column to the range 0 to ColumnCount - 1, so dragging past an edge stops
    /// at the edge column.
    /// </summary>
    private int HandleNewColumnSpanOutOfGrid(int columnNewLocation)
    {
        if (columnNewLocation >= Grid.ColumnCount)
            columnNewLocation = Grid.ColumnCount - 1;
        else if (columnNewLocation < 0)
            columnNewLocation = 0;
        return columnNewLocation;
    }

    /// <summary>
    /// Reports no change while the pointer stays in the column of the first click and that column
    /// lies left of the element's right edge. The pending pair is cleared so an earlier step's
    /// change is not applied.
    /// </summary>
    private bool CheckIfColumnChanged(UIEditorElement element, int initClickColumn, int columnNewLocation, int? position)
    {
        if (initClickColumn == columnNewLocation && initClickColumn < position + element.ColumnSpan)
        {
            _columnChangePositive = 0;
            _columnChangeNegative = 0;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Moving right past the right edge, or left while still right of the left edge, stores a span
    /// running from the element's column to the new column. Example: start X 350 minus 120 gives
    /// 230, column 2, span 1. Moving left past the left edge stores minus the columns crossed: 150
    /// is column 1, giving -1. A pointer exactly on a bound, or a zero offset, clears both fields.
    /// </summary>
    private void CalculateColumnChange(double xDifference, int newXPosition, int columnUpperBound, int columnLowerBound, int columnNewLocation, int position)
    {
        if ((xDifference > 0 && newXPosition > columnUpperBound)
            || (xDifference < 0 && newXPosition > columnLowerBound))
        {
            _columnChangePositive = columnNewLocation - position + 1;
            _columnChangeNegative = 0;
        }
        else if (xDifference < 0 && newXPosition < columnLowerBound)
        {
            _columnChangeNegative = (position - columnNewLocation) * -1;
            _columnChangePositive = 0;
        }
        else if (xDifference > 0 && newXPosition < columnUpperBound)
        {
            _columnChangeNegative = (columnNewLocation - position);
            _columnChangePositive = 0;
        }
        else
        {
            _columnChangePositive = 0;
            _columnChangeNegative = 0;
        }
    }

    /// <summary>
    /// Mirrors HandleXChange for rows, using height, RowCount, RowSpan and slot 1 of the position.
    /// </summary>
    private void HandleYChange(UIEditorElement element, double yDifference, double height, int?[] position)
    {
        if (position == null || position[1] == null || element == null)
            return;
        int verticalLocation = (int)(height / Grid.RowCount);

        int? cellRowLowerBound = position[1] * verticalLocation;
        int? cellRowUpperBound = (position[1] + element.RowSpan) * verticalLocation;

        if (cellRowLowerBound == null || cellRowUpperBound == null)
            return;

        int newYPosition = (int) (_initMouseClick.Y + yDifference);
        int initClickRow = (int) (_initMouseClick.Y / verticalLocation);
        int newRowLocation = newYPosition / verticalLocation;

        newRowLocation = HandleNewRowSpanOutOfGrid(newRowLocation);

        if (!CheckIfRowChanged(element, initClickRow, newRowLocation, position[1]))
            return;
        
        CalculateRowChange(yDifference, newYPosition, (int) cellRowUpperBound, (int) cellRowLowerBound, newRowLocation, (int) position[1]);
    }

    /// <summary>
    /// Clamps the target row to the range 0 to RowCount - 1.
    /// </summary>
    private int HandleNewRowSpanOutOfGrid(int rowNewLocation)
    {
        if (rowNewLocation >= Grid.RowCount)
            rowNewLocation = Grid.RowCount - 1;
        else if (rowNewLocation < 0)
            rowNewLocation = 0;
        return rowNewLocation;
    }

    /// <summary>
    /// Row counterpart of CheckIfColumnChanged, with the same clearing of the pending pair.
    /// </summary>
    private bool CheckIfRowChanged(UIEditorElement element, int initClickRow, int rowNewLocation, int? position)
    {
        if (initClickRow == rowNewLocation && initClickRow < position + element.RowSpan)
        {
            _rowChangePositive = 0;
            _rowChangeNegative = 0;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same branch rules as CalculateColumnChange, applied to the pending row pair.
    /// </summary>
    private void CalculateRowChange(double yDifference, int newYPosition, int cellRowUpperBound, int cellRowLowerBound, int newRowLocation, int position)
    {
        if ((yDifference > 0 && newYPosition > cellRowUpperBound)
            || (yDifference < 0 && newYPosition > cellRowLowerBound))
        {
            _rowChangePositive = newRowLocation - position + 1;
            _rowChangeNegative = 0;
        }
        else if (yDifference < 0 && newYPosition < cellRowLowerBound)
        {
            _rowChangeNegative = (position - newRowLocation) * -1;
            _rowChangePositive = 0;
        }
        else if (yDifference > 0 && newYPosition < cellRowUpperBound)
        {
            _rowChangeNegative = (newRowLocation - position);
            _rowChangePositive = 0;
        }
        else
        {
            _rowChangePositive = 0;
            _rowChangeNegative = 0;
        }
    }

    /// <summary>
    /// Applies the pending changes to CurrentElement, not to the element given to HandleDragMove,
    /// so CurrentElement must be the element being dragged.
    /// </summary>
    internal void UpdateElementIfNegativXOrY()
    {
        if (_columnChangeNegative != 0 || _columnChangePositive != 0)
            HandleColumnChange();
        if (_rowChangeNegative != 0 || _rowChangePositive != 0)
            HandleRowChange();
    }

    /// <summary>
    /// A negative change takes precedence. The grid returns a replacement element, and assigning it
    /// raises a notification. A positive change sets ColumnSpan directly, which raises no
    /// CurrentElement notification.
    /// </summary>
    private void HandleColumnChange()
    {
        if (_columnChangeNegative != 0)
            CurrentElement = Grid.HandleNegativColumnChange(CurrentElement, _columnChangeNegative);
        else if (CurrentElement != null)
            CurrentElement.ColumnSpan = _columnChangePositive;
        _columnChangeNegative = 0;
        _columnChangePositive = 0;
    }

    private void HandleRowChange()
    {
        if (_rowChangeNegative != 0)
            CurrentElement = Grid.HandleNegativRowChange(CurrentElement, _rowChangeNegative);
        else if (CurrentElement != null)
            CurrentElement.RowSpan = _rowChangePositive;
        _rowChangeNegative = 0;
        _rowChangePositive = 0;
    }

    /// <summary>
    /// Passes the non-zero field of each pair, preferring the negative one, or 0 when nothing is
    /// pending.
    /// </summary>
    private List<UIEditorElement> DrawPredictions()
    {
        return Grid.DrawPredictions(_currentElement, (_columnChangeNegative != 0) ? _columnChangeNegative : _columnChangePositive, (_rowChangeNegative != 0) ? _rowChangeNegative : _rowChangePositive);
    }
    
    internal void SetInitDragDropClick(Point initClick)
    {
        _initMouseClick = initClick;
    }
    
    /// <summary>
    /// A drop at exactly (0,0) counts as no drop, and an empty source element is ignored. The cell
    /// is found by dividing by the cell size: width 800 over 8 columns is 100 per cell, so X 350 is
    /// column 3. When the grab point is positive on both axes, the target is shifted so the grabbed
    /// cell lands under the pointer.
    /// </summary>
    internal UIEditorElement? GetDragDropFinalElement(DragDropInformation information, Point dropPosition, double actualHeight, double actualWidth)
    {
        var positionFrom = information.PositionFrom;
        var uiElement = information.UIElement;
        if ((dropPosition.X == 0 && dropPosition.Y == 0) || uiElement.EmptySpace)
            return null;
        var column = (int)(dropPosition.X / (actualWidth / ColumnCount));
        var row = (int)(dropPosition.Y / (actualHeight / RowCount));
        
        var foundUiElement = GetElement(row, column);
        if (positionFrom.X > 0 && positionFrom.Y > 0)
        {
            var adjustedElement = AdjustPosition(uiElement, column, row, positionFrom, actualHeight, actualWidth);
            if (adjustedElement != null)
                foundUiElement = adjustedElement;
        }
        // Only an empty target cell accepts the drop. The element is rebuilt for the target cell,
        // written to the grid, and the source cell is then reset.
        if (foundUiElement == null || !foundUiElement.EmptySpace)
            return null;
        foundUiElement = UIEditorElementHelper.GetCorrectUIElement(uiElement, foundUiElement.CellId, false);
        foundUiElement.Type = uiElement.Type;
        Grid.SetElement(foundUiElement);
        Grid.ResetElement(uiElement.CellId);
        return foundUiElement;
    }

    /// <summary>
    /// Returns null for CellId -1. The grab offset is the grabbed cell minus the element's top-left
    /// cell, and the new top-left is the drop cell minus that offset, clamped to stay inside the
    /// grid. Example: element at column 2, span 3, grabbed at column 3, gives offset 1. A drop at
    /// column 7 of 8 gives 6, and since 6 + 3 &gt;= 8 the result becomes 8 - 3 = 5.
    /// </summary>
    internal UIEditorElement AdjustPosition(UIEditorElement uiElementFrom, int columnDrop, int rowDrop, Point startPosition, double height, double width)
    {
        if (uiElementFrom.CellId == -1)
            return null;
        var columnStart = (int)(startPosition.X / (width / ColumnCount));
        var rowStart = (int)(startPosition.Y / (height / RowCount));
        var position = Grid.GetElementsPosition(uiElementFrom);
        int? columnDelta = columnStart - position[0];
        int? columnAdjusted = columnDrop - columnDelta;
        int? rowDelta = rowStart - position[1];
        int? rowAdjusted = rowDrop - rowDelta;

        if (columnDrop - columnDelta < 0)
            columnAdjusted = 0;
        else if (columnDrop - columnDelta + uiElementFrom.ColumnSpan >= ColumnCount)
            columnAdjusted = ColumnCount - uiElementFrom.ColumnSpan;
        if (rowDrop - rowDelta < 0)
            rowAdjusted = 0;
        else if (rowDrop - rowDelta + uiElementFrom.RowSpan >= RowCount)
            rowAdjusted = RowCount - uiElementFrom.RowSpan;
        return Grid.GetElement(rowAdjusted, columnAdjusted);
    }

    /// <summary>
    /// Matches by reference on the DataContext of the Border's child. The child is cast rather than
    /// tested, so a Border whose child is not a Grid throws.
    /// </summary>
    internal bool CheckElementsMatch(UIElement uiElement, UIEditorElement element)
    {
        if (uiElement is Border border && ((System.Windows.Controls.Grid)border.Child).DataContext == element)
            return true;
        return false;
    }

    /// <summary>
    /// With no current element both position slots are null, so the lifted comparisons are false
    /// and nothing moves. A move is allowed while the new start plus the span is at most the count:
    /// with 8 columns and span 3, column 4 can step right but column 5 cannot.
    /// </summary>
    internal void ChangeCurrentElementsPositionFromKeyClick(int xChange, int yChange)
    {
        int?[] position = GetCurrentElementsPosition();
        if (position == null)
            return;
        if (position[0] + xChange >= 0 && position[0] + xChange + CurrentElement.ColumnSpan < ColumnCount + 1
            && position[1] + yChange >= 0 && position[1] + yChange + CurrentElement.RowSpan < RowCount + 1)
        {
            // CurrentElement is first set to the target cell to inspect it, which raises
            // notifications even when the move is then undone.
            var previousElement = CurrentElement;
            CurrentElement = Grid.GetElement(position[1] + yChange, position[0] + xChange);
            if (CurrentElement == null)
                return;
            if (!CurrentElement.EmptySpace)
            {
                CurrentElement = previousElement;
                return;
            }
            // A copy of the moved element is written into the target cell, then a reset element is
            // written into the old cell, so the old cell becomes empty.
            CurrentElement = UIEditorElementHelper.GetCorrectUIElement(previousElement, CurrentElement.CellId, false);
            Grid.SetElement(CurrentElement);
            var empty = UIEditorElementHelper.GetCorrectUIElement(previousElement, previousElement.CellId, true);
            empty.Reset();
            Grid.SetElement(empty);
        }
    }

    /// <summary>
    /// Resets the element's cells in the grid before clearing the selection, which notifies
    /// listeners.
    /// </summary>
    internal void DeleteCurrentElement()
    {
        if (CurrentElement == null)
            return;
        Grid.ResetElement(CurrentElement);
        CurrentElement = null;
    }
}
