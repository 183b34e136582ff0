/*
 * Lists the element kinds a UI description element can have. None is 0 and the others are spaced
 * by 1000.
 */
namespace GarreZa.Hmi.Model;

/// <summary>
/// The types for <see cref="UIDescriptionElement"/>.
/// </summary>
public enum UIDescriptionElementTypes
{
    None = 0,
    Button = 1000,
    Label = 2000,
    Checkbox = 3000,
    Gauge = 4000,
    Switch = 5000,
    RotarySwitch = 6000,
    TextBox = 7000,
    ImageView = 8000,
    Ellipse = 9000,
    Hexagon = 10000,
    Rectangle = 11000,
    Triangle = 12000
}
