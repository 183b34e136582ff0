/*
 * Describes one page laid out as a grid: a name, row and column counts, and rows that are each
 * paired with an integer in a tuple. EditorType starts as Grid, and nothing here ties RowCount to
 * the number of entries in Rows.
 */
using System.Collections.Generic;
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.UIDiscriptionElements;


namespace GarreZa.Hmi.Model
{
  public class UIDescription
  {
    #region Ctor

    public HmiPageTypes EditorType { get; set; } = HmiPageTypes.Grid;

    public UIDescription()
    {

    }
    #endregion

    #region Properties

    public string Name { get; set; }

    public int RowCount { get; set; }

    public int ColumnCount { get; set; }

    public List<Tuple<int, UIDescriptionRow>> Rows { get; set; } = new List<Tuple<int, UIDescriptionRow>>();

    #endregion
  }
}
