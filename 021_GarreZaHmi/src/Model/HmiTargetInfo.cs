/*
 * Describes where a target project lives. Executors join Path and ProjectName with a slash to find
 * it.
 */
namespace GarreZa.Hmi.Model
{
  public class HmiTargetInfo
  {
    #region Variables

    public HmiTargetType Type;

    #endregion

    #region Properties

    public string Path { get; set; }

    public string ProjectName { get; set; }

    #endregion
  }
}
