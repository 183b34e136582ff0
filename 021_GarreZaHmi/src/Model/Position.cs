/*
 * A mutable pair of integer coordinates, X and Y.
 */
namespace GarreZa.Hmi.Model
{
  public class Position
  {
    #region Properties

    public int X { get; set; }
    public int Y { get; set; }

    #endregion
  }
}
