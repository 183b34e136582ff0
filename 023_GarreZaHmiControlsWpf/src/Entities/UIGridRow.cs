/*
 * Represents one grid row at index Y: it creates its cells as placeholders and finds cells by
 * column, by numeric cell id or by element Guid.
 */
using System.Text;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

public class UIGridRow
{
    public int Y { get; set; }
    public List<UIGridCell> Cells { get; set; } = [];

    public UIGridRow(int y, int cellCount)
    {
        Y = y;
        for (int i = 0; i < cellCount; i++)
        {
            // Cell ids are row-major, cellCount*y + i, so in a row of 4 cells, row 1 gets ids 4 to
            // 7.
            Cells.Add(new()
            {
                X = i,
                UIElement = new()
                {
                    Name = "",
                    Text = "",
                    Color = "#000",
                    BackgroundColor = "#CCC",
                    RowSpan = 1,
                    ColumnSpan = 1,
                    IsUpperLeftCorner = true,
                    CellId = cellCount * y + i,
                    EmptySpace = true,
                },
            });
        }
    }

    /// <summary>
    /// First throws when no cell has this X, which includes a null x.
    /// </summary>
    public UIGridCell GetCellWithX(int? x)
        => Cells.First(c => c.X == x);

    /// <summary>
    /// Find returns null when no element carries this id.
    /// </summary>
    public UIGridCell GetCellWithId(int cellId)
        => Cells.Find(c => c.UIElement.CellId == cellId);

    public UIGridCell GetCellWithId(Guid id)
        => Cells.Find(c => c.UIElement.Id.Guid == id);

    /// <summary>
    /// Marks every element as an upper-left anchor again, undoing the flags that
    /// HideOverlappingElements sets.
    /// </summary>
    public void ResetUpperLeftCorner()
    {
        Cells.ForEach(c => c.UIElement.IsUpperLeftCorner = true);
    }

    internal void AddDescription(StringBuilder gridDescriptionBuilder)
    {
        Cells.ForEach(cell => cell.AddDescription(gridDescriptionBuilder, Y));
    }
}
