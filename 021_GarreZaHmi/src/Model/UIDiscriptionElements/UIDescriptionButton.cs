/*
 * A button element that also keeps a callback's name and code as optional strings.
 */
namespace GarreZa.Hmi.Model.UIDiscriptionElements;

public class UIDescriptionButton : UIDescriptionElement
{
    public string? CallbackName { get; set; }
    public string? CallbackCode { get; set; }
}
