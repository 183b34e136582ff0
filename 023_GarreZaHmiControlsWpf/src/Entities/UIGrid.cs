/*
 * Models the editor's layout grid as rows of cells, each cell holding one editor element or an
 * empty placeholder, found either by (row, column) or by a row-major cell id. A spanning element
 * stays in its upper-left cell, and the cells it covers are flagged as not upper-left so the
 * generated markup skips them. Moves and resizes copy an element into a target cell through
 * SetElement and then turn its old cell back into a placeholder with ResetElement.
 * GenerateDescription walks every row and cell to emit XAML-style grid markup.
 */
using GarreZa.Hmi.Controls.Wpf.Global;
using System.Text;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

public class UIGrid
{
    /// <summary>
    /// Rows are kept in insertion order, not sorted by Y, so lookups search by Y rather than by
    /// index.
    /// </summary>
    public List<UIGridRow> Rows { get; set; } = [];
    /// <summary>
    /// The sizing constructor and ResizeGrid keep RowCount in step with Rows; setting the counts
    /// directly adds or removes no rows.
    /// </summary>
    public int RowCount { get; set; }
    public int ColumnCount { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }

    /// <summary>
    /// Leaves the grid empty with zero counts, and ResizeGrid does nothing on such a grid.
    /// </summary>
    public UIGrid()
    {
    }
    public UIGrid(int rowCount, int columnCount, double width, double height)
    {
        Rows = [];
        // Each row builds its own placeholder cells; in a 3-column grid the cell at row 2, column
        // 1 gets id 3*2+1 = 7.
        for (int i = 0; i < rowCount; i++)
        {
            Rows.Add(new(i, columnCount));
        }
        Width = width;
        Height = height;
        RowCount = rowCount;
        ColumnCount = columnCount;
    }

    public void Add(UIGridRow row)
    {
        Rows.Add(row);
    }

    /// <summary>
    /// Removes every row with this Y without renumbering the rows after it.
    /// </summary>
    public void Remove(int y)
    {
        Rows.RemoveAll(r => r.Y == y);
    }

    public UIEditorElement GetElement(int? y, int? x)
    {
        // A missing coordinate or a missing row yields null, but a row with no cell at x makes
        // GetCellWithX throw, so x must lie inside the row.
        if (x == null || y == null) { return null; }
        UIGridRow row = Rows.Find(r => r.Y == y);
        return row?.GetCellWithX(x).UIElement;
    }

    public UIEditorElement GetElement(int cellId)
    {
        UIEditorElement dropElement = null;
        // Scans every row, so if several cells shared an id the last one found wins; null means no
        // cell has the id.
        Rows.ForEach(r =>
        {
            UIGridCell cell = r.GetCellWithId(cellId);
            dropElement = cell != null ? cell.UIElement : dropElement;
        });
        return dropElement;
    }

    public UIEditorElement GetElement(Guid id)
    {
        UIEditorElement element = null;
        Rows.ForEach(r =>
        {
            UIGridCell cell = r.GetCellWithId(id);
            element = cell != null ? cell.UIElement : element;
        });
        return element;
    }

    public UIGridCell GetCell(int cellId)
    {
        UIGridCell returnCell = null;
        Rows.ForEach(r =>
        {
            UIGridCell cell = r.GetCellWithId(cellId);
            returnCell = cell != null ? cell : returnCell;
        });
        return returnCell;
    }

    public int GetCellY(int cellId)
    {
        // -1 signals that no row holds a cell with this id.
        int y = -1;
        Rows.ForEach(r =>
        {
            y = r.GetCellWithId(cellId) != null ? r.Y : y;
        });
        return y;
    }

    public void ResetElement(int cellId)
    {
        UIEditorElement element = GetElement(cellId);
        if (element != null)
        {
            ResetElement(element);
        }
    }

    public void ResetUpperLeftCorner()
    {
        Rows.ForEach(r => r.ResetUpperLeftCorner());
    }

    /// <summary>
    /// Walks the span rectangle anchored at (xStart, yStart) and marks each covered element as not
    /// upper-left; for example, a 2x2 span at (1,1) flags the cells at (2,1), (1,2) and (2,2).
    /// </summary>
    public void HideOverlappingElements(UIEditorElement uiElement, int xStart, int yStart)
    {
        for (int i = 0; i < uiElement.RowSpan; i++)
        {
            for (int j = 0; j < uiElement.ColumnSpan; j++)
            {
                // The anchor cell itself keeps its element visible.
                if (j == 0 && i == 0) { continue; }
                // Parts of the span beyond the grid edge are skipped instead of looked up.
                if (j + xStart >= ColumnCount || i + yStart >= RowCount) { continue; }
                UIEditorElement currentElement = GetElement(y: i + yStart, x: j + xStart);
                if (currentElement != null)
                {
                    currentElement.IsUpperLeftCorner = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns [x, y], and both entries stay null when the element's cell id is not in the grid.
    /// </summary>
    public int?[] GetElementsPosition(UIEditorElement element)
    {
        int?[] arrangement = new int?[2];
        UIGridCell cell = GetCell(element.CellId);
        if (cell == null) { return arrangement; }

        arrangement[0] = cell.X;
        arrangement[1] = GetCellY(element.CellId);
        return arrangement;
    }

    /// <summary>
    /// Moves the element along its row by columnChange while keeping its far edge in place. A
    /// positive change shifts it right and shrinks ColumnSpan; a negative one shifts it left and
    /// widens it. Example: x 1, span 3 and change 1 puts the element at x 2 with span 2.
    /// </summary>
    internal UIEditorElement HandleNegativColumnChange(UIEditorElement element, int columnChange)
    {
        if (element == null)
        {
            return null;
        }
        UIEditorElement replacedElement = new();

        int?[] path = GetElementsPosition(element);
        if (path == null) { return null; }

        if (columnChange > 0)
        {
            // The element found at the target only supplies the cell id. The element built by
            // GetCorrectUIElement is stored there first, so the span change below lands on the
            // stored object.
            replacedElement = GetElement(path[1], path[0]! + columnChange);
            if (replacedElement != null)
            {
                replacedElement = UIEditorElementHelper.GetCorrectUIElement(element, replacedElement.CellId, false);
                SetElement(replacedElement);
                replacedElement.ColumnSpan -= columnChange;
            }
        }
        else if (columnChange < 0)
        {
            // Subtracting columnChange*-1 is the same as adding the negative change, so the target
            // lies to the left of the element.
            replacedElement = GetElement(path[1], path[0]! - columnChange*-1);
            if(replacedElement != null)
            {
                replacedElement = UIEditorElementHelper.GetCorrectUIElement(element, replacedElement.CellId, false);
                SetElement(replacedElement);
                replacedElement.ColumnSpan += columnChange * -1;
            }
        }

        // The old cell is always cleared. With a zero change nothing is placed, and the fresh
        // blank element created above is returned.
        ResetElement(element);
        return replacedElement;
    }

    /// <summary>
    /// Row counterpart of the column move: a positive change moves the element down and reduces
    /// RowSpan, and a negative one moves it up and increases RowSpan.
    /// </summary>
    internal UIEditorElement HandleNegativRowChange(UIEditorElement element, int rowChange)
    {
        if (element == null)
        {
            return null;
        }
        UIEditorElement replacedElement = new();
        int?[] path = GetElementsPosition(element);

        if (rowChange > 0)
        {
            replacedElement = GetElement(path[1]! + rowChange, path[0]);
            if (replacedElement != null)
            {
                replacedElement = UIEditorElementHelper.GetCorrectUIElement(element, replacedElement.CellId, false);
                SetElement(replacedElement);
                replacedElement.RowSpan -= rowChange;
            }
        }
        else if (rowChange < 0)
        {
            replacedElement = GetElement(path[1]! - rowChange * -1, path[0]);
            if (replacedElement != null)
            {
                replacedElement = UIEditorElementHelper.GetCorrectUIElement(element, replacedElement.CellId, false);
                SetElement(replacedElement);
                replacedElement.RowSpan += rowChange * -1;
            }
        }

        ResetElement(element);
        return replacedElement;
    }

    /// <summary>
    /// columnChange and rowChange are requested spans, where 0 means unchanged, and they are turned
    /// into differences from the current spans; for example, a 2x1 element asked for 4 columns gets
    /// columnDifference 2. The result lists the elements in cells the resize would cover or give
    /// up, and it can hold nulls where a row does not exist. A requested column past the last one
    /// makes the lookup throw.
    /// </summary>
    internal List<UIEditorElement> DrawPredictions(UIEditorElement currentElement , int columnChange, int rowChange)
    {
        List<UIEditorElement> uiEditorElements = [];
        int columnDifference = columnChange==0 ? 0 : columnChange - currentElement.ColumnSpan;
        int rowDifference = rowChange==0 ? 0 : rowChange - currentElement.RowSpan;

        int?[] path = GetElementsPosition(currentElement);
        if (path == null)   { return uiEditorElements;  }

        uiEditorElements.AddRange(HandleColumnSpanPrediction(currentElement, columnDifference, rowDifference, path));
        
        // The row strip is only gathered when rows stay the same or grow.
        if (rowDifference >= 0)
        {
            uiEditorElements.AddRange(HandleRowSpanPrediction(currentElement, rowDifference, columnDifference, path));
        }

        uiEditorElements.AddRange(HandleDiagonalSpanPrediction(currentElement, columnDifference, rowDifference, path));
        return uiEditorElements;
    }

    /// <summary>
    /// Collects rowChange rows just below the element across its current width, or across the
    /// narrowed width when columns shrink; a non-positive rowChange yields nothing.
    /// </summary>
    private List<UIEditorElement> HandleRowSpanPrediction(UIEditorElement element ,int rowChange, int columnDifference, int?[] elementPosition)
    {
        List<UIEditorElement> uiEditorElements = [];
        int columnCount = columnDifference < 0 ? element.ColumnSpan + columnDifference : element.ColumnSpan;

        for (int i = 0; i < rowChange; i++)
        {
            for (int j = 0; j < columnCount; j++)
            {
                uiEditorElements.Add(GetElement(elementPosition[1] + element.RowSpan + i, elementPosition[0] + j));
            }
        }
        return uiEditorElements;
    }

    /// <summary>
    /// Collects the column strip to the right of the element over its rows, fewer when rows shrink.
    /// A positive change visits the new columns x+span up to x+span+change-1. A negative change
    /// visits the columns being given up, so span 3 with change -1 visits x+2.
    /// </summary>
    private List<UIEditorElement> HandleColumnSpanPrediction(UIEditorElement element, int columnChange , int rowDifference, int?[] elementPosition)
    {
        List<UIEditorElement> uiEditorElements = [];
        int rowCount = rowDifference < 0 ? element.RowSpan + rowDifference : element.RowSpan;
        int start = columnChange > 0 ? 0 : columnChange;
        while(start < (columnChange > 0 ? columnChange : 0))
        {
            for (int j = 0; j < rowCount; j++)
            {
                uiEditorElements.Add(GetElement(elementPosition[1] + j, elementPosition[0] + element.ColumnSpan + start));
            }
            start++;
        }
        return uiEditorElements;
    }

    /// <summary>
    /// Collects the corner block past both the right and bottom edges. It uses the same column
    /// range as the column strip and rowChange rows below, so nothing is collected when rowChange
    /// is not positive.
    /// </summary>
    private List<UIEditorElement> HandleDiagonalSpanPrediction(UIEditorElement element, int columnChange, int rowChange, int?[] elementPosition)
    {
        List<UIEditorElement> uiEditorElements = [];
        int columnStart = columnChange > 0 ? 0 : columnChange;
        while(columnStart < (columnChange > 0 ? columnChange : 0))
        {
            for (int j = 0; j < rowChange; j++)
            {
                uiEditorElements.Add(GetElement(elementPosition[1] + element.RowSpan + j, elementPosition[0] + element.ColumnSpan + columnStart));
            }
            columnStart++;
        }
        return uiEditorElements;
    }

    /// <summary>
    /// Grows or shrinks the grid to rowCount rows. Rows are trimmed from the highest Y down, and
    /// new rows continue the Y numbering, so their cell ids follow on from the existing ones. An
    /// empty grid is left untouched.
    /// </summary>
    internal void ResizeGrid(int rowCount)
    {
        if (RowCount == 0 || ColumnCount == 0)
        {
            return;
        }
        if (RowCount > rowCount)
        {
            for (int i = RowCount - 1; i >= rowCount; i--)
            {
                Remove(i);
            }
        }
        else if (RowCount < rowCount)
        {
            for (int j = RowCount; j < rowCount; j++)
            {
                Add(new(j, ColumnCount));
            }
        }
        RowCount = rowCount;
    }

    /// <summary>
    /// Produces the row and column definitions, followed by one tag per visible element.
    /// </summary>
    internal string GenerateDescription()
    {
        StringBuilder gridDescriptionBuilder = new("<Grid>\n");
        AddRowsToStringBuilder(gridDescriptionBuilder);
        AddRowsToColumnsBuilder(gridDescriptionBuilder);
        AddItemsToGrid(gridDescriptionBuilder);
        gridDescriptionBuilder.Append("</Grid>\n");

        return gridDescriptionBuilder.ToString();
    }

    private void AddRowsToStringBuilder(StringBuilder gridDescriptionBuilder)
    {
        gridDescriptionBuilder.Append("<Grid.RowDefinitions>\n");
        for (int i = 0; i < RowCount; i++)
        {
            gridDescriptionBuilder.Append("<RowDefinition/>\n");
        }
        gridDescriptionBuilder.Append("</Grid.RowDefinitions>\n");
    }

    private void AddRowsToColumnsBuilder(StringBuilder gridDescriptionBuilder)
    {
        gridDescriptionBuilder.Append("<Grid.ColumnDefinitions>\n");
        for (int i = 0; i < ColumnCount; i++)
        {
            gridDescriptionBuilder.Append("<ColumnDefinition/>\n");
        }
        gridDescriptionBuilder.Append("</Grid.ColumnDefinitions>\n" + "<br>");
    }

    private void AddItemsToGrid(StringBuilder gridDescriptionBuilder)
    {
        // Rows are written in list order, and each cell skips placeholders and covered cells.
        Rows.ForEach(row => row.AddDescription(gridDescriptionBuilder));
    }

    /// <summary>
    /// Stores the element in the cell that matches its CellId; an unknown id is ignored.
    /// </summary>
    internal void SetElement(UIEditorElement uiElementTo)
    {
        UIGridCell cell = GetCell(uiElementTo.CellId);
        if (cell != null)
        {
            cell.UIElement = uiElementTo;
        }
    }

    /// <summary>
    /// Swaps in a placeholder like the ones UIGridRow creates, keeping the CellId so the cell can
    /// still be found by id.
    /// </summary>
    internal void ResetElement(UIEditorElement uiElement)
    {
        UIEditorElement emptyElement = new()
        {
            Name = "",
            Text = "",
            Color = "#000",
            BackgroundColor = "#CCC",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = uiElement.CellId,
            EmptySpace = true,
        };
        UIGridCell cell = GetCell(uiElement.CellId);
        if (cell != null)
        {
            cell.UIElement = emptyElement;
        }

    }
}
