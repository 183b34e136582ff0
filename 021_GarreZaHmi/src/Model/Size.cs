/*
 * A mutable pair of integer dimensions, Height and Width, with no range checks.
 */
namespace GarreZa.Hmi.Model
{
  public class Size
  {
    #region Properties

    public int Height { get; set; }

    public int Width { get; set; }

    #endregion
  }
}
