/*
 * An on/off state with on and off texts. It derives from the plain element base, so it has no
 * FontSize.
 */
namespace GarreZa.Hmi.Model.UIDiscriptionElements
{
  public class UIDescriptionRotarySwitch : UIDescriptionElement
  {
    public bool State { get; set; }

    public string OnText { get; set; }

    public string OffText { get; set; }
  }
}
