/*
 * A label element that adds nothing to the labelled-element base.
 */
namespace GarreZa.Hmi.Model.UIDiscriptionElements
{
  public class UIDescriptionLabel : UIDescriptionElementWithLabel
  {
  }
}
