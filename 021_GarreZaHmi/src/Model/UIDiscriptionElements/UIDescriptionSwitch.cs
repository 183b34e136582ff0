/*
 * The same state and on/off texts as the rotary switch, plus FontSize from the labelled base.
 */
namespace GarreZa.Hmi.Model.UIDiscriptionElements
{
  public class UIDescriptionSwitch : UIDescriptionElementWithLabel
  {
    public bool State { get; set; }

    public string OnText { get; set; }

    public string OffText { get; set; }
  }
}
