/*
 * Abstract base of the checkbox, label and switch elements, adding only an integer FontSize.
 */
namespace GarreZa.Hmi.Model
{
  public abstract class UIDescriptionElementWithLabel : UIDescriptionElement
  {
    #region Construction

    protected UIDescriptionElementWithLabel()
    {

    }

    #endregion

    #region Properties

    public int FontSize { get; set; }

    #endregion
  }
}
