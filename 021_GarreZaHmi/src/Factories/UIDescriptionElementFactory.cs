/*
 * Maps a type name to a UIDescriptionElement subclass; the match is exact and case-sensitive, so
 * "button" or an unknown name yields a plain UIDescriptionElement, and null throws
 * ArgumentNullException.
 */
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.UIDiscriptionElements;

namespace GarreZa.Hmi.Factories;

public class UIDescriptionElementFactory
{
    public UIDescriptionElement CreateUIDescriptionElement(string type)
    {
        ArgumentNullException.ThrowIfNull(type);

        if (type.Equals("Button"))
        {
            return new UIDescriptionButton();
        }
        else if (type.Equals("CheckBox"))
        {

            return new UIDescriptionCheckBox();
        }
        else if (type.Equals("Label"))
        {

            return new UIDescriptionLabel();
        }
        else
        {
            return new UIDescriptionElement();
        }
    }
}
