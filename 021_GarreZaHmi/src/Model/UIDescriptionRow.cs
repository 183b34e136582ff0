/*
 * One grid row: its elements plus a separate list of specific-info objects. Nothing here links the
 * two lists or keeps their counts equal.
 */
using GarreZa.Hmi.Model;
using UiDescriptionElementSpecificInfo = GarreZa.Hmi.Model.UIDescriptionElementSpecificInfo;

namespace GarreZa.Hmi.Model
{
  public class UIDescriptionRow
  {
    #region Properties

    public List<UIDescriptionElement> Elements { get; set; } = new List<UIDescriptionElement>();

    public List<UiDescriptionElementSpecificInfo> SpecificInfos { get; set; } = new();

    #endregion
  }
}
