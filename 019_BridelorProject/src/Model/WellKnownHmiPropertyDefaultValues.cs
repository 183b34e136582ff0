/*
 * Holds the default look of HMI controls as static readonly values. A few base defaults cover text
 * color, text, font size, z-index and background colors. Per-control fields for checkbox, switch,
 * label, gauge, image, button and input mostly copy those bases. Colors are "#RRGGBB" hex strings.
 */
namespace Bridelor.Project.Model;
public static class WellKnownHmiPropertyDefaultValues
{
    /// <summary>
    /// These are the base defaults that the control fields below copy. Static field initializers
    /// run in declaration order, so the bases must stay above their copies; if moved below, a copy
    /// would read null or 0.
    /// </summary>
    public static readonly string DefaultTextColor = "#000000";
    public static readonly string DefaultText = "Text";
    public static readonly int DefaultFontSize = 16;
    /// <summary>
    /// This field is private, so it is read only through HmiPropertyButtonBackgroundColor. It
    /// differs from DefaultBackgroundColor, which the other control backgrounds copy.
    /// </summary>
    private static readonly string DefaultButtonBackgroundColor = "#BABABA";
    public static readonly string DefaultShapeBackgroundColor = "#999999";
    public static readonly string DefaultBackgroundColor = "#FFFFFF";
    public static readonly int DefaultZIndex = 0;

    //Checkbox
    public static readonly string HmiPropertyCheckboxBackgroundColor = DefaultBackgroundColor;
    public static readonly string HmiPropertyCheckboxTextColor = DefaultTextColor;
    public static readonly int HmiPropertyCheckboxFontSize = DefaultFontSize;
    public static readonly int HmiPropertyCheckboxZIndex = DefaultZIndex;
    /// <summary>
    /// These are the texts for the checked and unchecked states.
    /// </summary>
    public static readonly string HmiPropertyCheckboxCheckedText = "Checked";
    public static readonly string HmiPropertyCheckboxUnCheckedText = "Unchecked";

    //Switch
    public static readonly string HmiPropertySwitchBackgroundColor = DefaultBackgroundColor;
    public static readonly string HmiPropertySwitchTextColor = DefaultTextColor;
    public static readonly int HmiPropertySwitchFontSize = DefaultFontSize;
    public static readonly int HmiPropertySwitchZIndex = DefaultZIndex;
    public static readonly string HmiPropertySwitchOnText = "On";
    public static readonly string HmiPropertySwitchOffText = "Off";

    //Label
    public static readonly string HmiPropertyLabelBackgroundColor = DefaultBackgroundColor;
    public static readonly string HmiPropertyLabelTextColor = DefaultTextColor;
    public static readonly int HmiPropertyLabelFontSize = DefaultFontSize;
    /// <summary>
    /// The label starts with empty text, not with DefaultText.
    /// </summary>
    public static readonly string HmiPropertyLabelText = string.Empty;
    public static readonly int HmiPropertyLabelZIndex = DefaultZIndex;

    //Gauge
    public static readonly string HmiPropertyGaugeBackgroundColor = DefaultBackgroundColor;
    public static readonly string HmiPropertyGaugeTextColor = DefaultTextColor;
    public static readonly int HmiPropertyGaugeFontSize = DefaultFontSize;
    public static readonly int HmiPropertyGaugeZIndex = DefaultZIndex;
    /// <summary>
    /// The gauge text "0" equals HmiPropertyGaugeMinValue, the low end of the 0 to 100 range. The
    /// start and end angles, -150 and 150, are symmetric around zero.
    /// </summary>
    public static readonly string HmiPropertyGaugeText = "0";
    public static readonly bool HmiPropertyGaugeShowValue = true;
    public static readonly double HmiPropertyGaugeMinValue = 0;
    public static readonly double HmiPropertyGaugeMaxValue = 100;
    public static readonly int HmiPropertyGaugeStartAngle = -150;
    public static readonly int HmiPropertyGaugeEndAngle = 150;
    public static readonly int HmiPropertyGaugeStep = 20;
    public static readonly double HmiPropertyGaugePointerLength = 0.6;
    public static readonly double HmiPropertyGaugeRadius = 1;
    public static readonly string HmiPropertyGaugeMeasuringUnit = string.Empty;
    public static readonly int HmiPropertyGaugeTickPosition = 0;


    //Image
    public static readonly string HmiPropertyImageViewBackgroundColor = DefaultBackgroundColor;
    public static readonly int HmiPropertyImageViewZIndex = DefaultZIndex;
    public static readonly string HmiPropertyImageViewAlternateText = string.Empty;

    //Button
    public static readonly string HmiPropertyButtonBackgroundColor = DefaultButtonBackgroundColor;
    /// <summary>
    /// The button uses its own content text rather than DefaultText, and it has no text color or
    /// font size default here.
    /// </summary>
    public static readonly string HmiPropertyButtonContent = "Button";
    public static readonly int HmiPropertyButtonZIndex = DefaultZIndex;

    //Input
    public static readonly string HmiPropertyInputBackgroundColor = DefaultBackgroundColor;
    /// <summary>
    /// The input sets only a background and a z-index; it has no text, text color or font size
    /// default.
    /// </summary>
    public static readonly int HmiPropertyInputZIndex = DefaultZIndex;

}
