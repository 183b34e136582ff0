/*
 * Holds the CSS selectors and property names used when writing theme styles.
 */
namespace GarreZa.Hmi.HmiStyleBuilder;

internal static class StyleConstants
{
    // styles
    internal const string Body = "body";
    /// <summary>
    /// A selector with chained classes matches only elements that carry every listed class at once,
    /// so this one targets primary default-shade buttons that also have the theme class.
    /// </summary>
    internal const string ButtonClass = ".rz-button.rz-primary.rz-shade-default.button-theme";
    internal const string CheckboxClass = ".checkbox-theme";
    internal const string LabelClass = ".label-theme";
    internal const string RadialGaugeClass = ".radial-gauge-theme";
    internal const string RotarySwitchClass = ".rotary-switch-theme";
    internal const string SwitchClass = ".switch-theme";
    /// <summary>
    /// Like the button selector, the text box, drop-down and output parameter selectors combine a
    /// library class with a theme class.
    /// </summary>
    internal const string TextBoxClass = ".rz-textbox.text-box-theme";
    internal const string DropDownClass = ".rz-dropdown.drop-down-theme";
    internal const string NavigationClass = ".navigation-theme";
    internal const string DatePickerClass = ".date-picker-theme";
    internal const string TimePickerClass = ".time-picker-theme";
    internal const string MarkdownViewerClass = ".markdown-viewer-theme";
    internal const string MainTextColorClass = ".main-text-color";
    internal const string SecondaryTextColorClass = ".secondary-text-color";
    internal const string AccentColorClass = ".accent-color";
    internal const string BackgroundImageClass = ".background-image";
    internal const string OutputParameterBackgroundColorClass = ".rz-textbox.output-parameter-theme";
    internal const string NavigationSecondaryTextColorClass = ".navigation-secondary-text-color";
    internal const string NavigationLinkClass = ".nav-item";
    
    // links
    internal const string LinkClass = "a";
    /// <summary>
    /// These pseudo-classes have no element of their own; they apply only when combined with a
    /// selector such as the anchor tag above.
    /// </summary>
    internal const string LinkUnvisitedClass = ":link";
    internal const string LinkVisitedClass = ":visited";
    internal const string LinkHoverClass = ":hover";
    /// <summary>
    /// Unlike the pseudo-classes above it, this is a class selector.
    /// </summary>
    internal const string LinkActiveClass = ".active";
    
    // properties
    internal const string Color = "color";
    internal const string BackgroundColor = "background-color";
    internal const string Padding = "padding";
    internal const string Margin = "margin";
    internal const string OutlineWidth = "outline-width";
    internal const string OutlineStyle = "outline-style";
    internal const string OutlineColor = "outline-color";
    internal const string BorderWidth = "border-width";
    internal const string BorderStyle = "border-style";
    internal const string BorderColor = "border-color";
    internal const string FontFamily = "font-family";
    internal const string FontSize = "font-size";
    internal const string BackgroundImage = "background-image";
    /// <summary>
    /// Holds a tab character rather than a CSS property name.
    /// </summary>
    internal const string Tab = "\t";
}
