/*
 * A labelled checkbox element holding its checked state and the texts for its checked and
 * unchecked states.
 */
namespace GarreZa.Hmi.Model.UIDiscriptionElements
{
  public class UIDescriptionCheckBox : UIDescriptionElementWithLabel
  {

    #region Properties

    public bool Value { get; set; }

    public string CheckedText { get; set; }

    public string UncheckedText { get; set; }

    #endregion
  }
}
