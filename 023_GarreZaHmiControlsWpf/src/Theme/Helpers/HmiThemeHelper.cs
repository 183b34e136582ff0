/*
 * Fills every sub-theme of a theme with fixed default styling, either on a newly created HmiTheme
 * or in place on an existing ITheme. Both public entry points funnel into
 * AssignDefaultThemeProperties, which walks the sub-themes and calls small assign helpers. Most
 * controls share one generic default, while button, text box, rotary switch and drop-down get
 * their own background, padding or border through dedicated wrappers. Each sub-theme's Name is set
 * from the constants below. Values are CSS-style strings such as hex colors, "transparent", "none"
 * and "solid", plus integer widths, spacing and font sizes.
 */
using GarreZa.Hmi.Controls.Wpf.Theme.Models;

namespace GarreZa.Hmi.Controls.Wpf.Theme.Helpers;

/// <summary>
/// Helper class to create HmiTheme objects with default values.
/// </summary>
public static class HmiThemeHelper
{
    /// <summary>
    /// These are written into each sub-theme's Name field. They are read only by
    /// AssignDefaultThemeProperties and by the button, rotary switch and text box wrappers, which
    /// set their own names.
    /// </summary>
    private const string BodyThemeName = "Body";
    private const string ButtonThemeName = "Button";
    private const string GeneralThemeName = "General";
    private const string CheckboxThemeName = "Checkbox";
    private const string LabelThemeName = "Label";
    private const string RadialGaugeThemeName = "Radial gauge";
    private const string RotarySwitchThemeName = "Rotary switch";
    private const string SwitchThemeName = "Switch";
    private const string TextBoxThemeName = "Text box";
    private const string DropDownThemeName = "Drop down";
    private const string NavigationThemeName = "Navigation";
    private const string DatePickerThemeName = "Date picker";
    private const string TimePickerThemeName = "Time picker";
    private const string MarkDownViewerThemeName = "Markdown viewer";

    /// <summary>
    /// Creates an HmiTheme with default property values
    /// </summary>
    public static HmiTheme Create(string themeName)
    {
        // The constructor receives only the name. The sub-theme objects it provides are then
        // overwritten, so every field the assign helpers cover ends up with the defaults below,
        // whatever the constructor set.
        HmiTheme hmiTheme = new(themeName);

        AssignDefaultThemeProperties(hmiTheme);

        return hmiTheme;
    }

    /// <summary>
    /// Resets all values in given theme to default values.
    /// </summary>
    public static void ResetToDefaultValues(ITheme hmiTheme)
    {
        // Overwrites in place rather than building a new theme, so the caller keeps its sub-theme
        // instances and the theme's own id and name. Only the fields the assign helpers set are
        // reset; any others keep their current values.
        AssignDefaultThemeProperties(hmiTheme);
    }

    private static void AssignDefaultThemeProperties(ITheme hmiTheme)
    {
        // Body
        AssignThemeBaseProperties(hmiTheme.BodyTheme, BodyThemeName);

        // General
        AssignGeneralThemeProperties(hmiTheme.GeneralTheme, GeneralThemeName);

        // Button
        AssignButtonThemeBaseProperties(hmiTheme.ButtonTheme);
        // The button wrapper sets the name, a "#FFF" background and padding 8 in one call. Its
        // border becomes 1 wide, solid and "#000" instead of the generic zero-width border.
        AssignButtonControlThemeBaseProperties(hmiTheme.ButtonTheme);

        // Checkbox
        AssignThemeBaseProperties(hmiTheme.CheckboxTheme, CheckboxThemeName);
        // Checkbox, label, switch and text box are the only sub-themes that also receive label
        // font defaults (Arial at 14).
        AssignControlThemeBaseProperties(hmiTheme.CheckboxTheme);
        AssignControlThemeBaseWithLabelProperties(hmiTheme.CheckboxTheme);

        // Label
        AssignThemeBaseProperties(hmiTheme.LabelTheme, LabelThemeName);
        AssignControlThemeBaseProperties(hmiTheme.LabelTheme);
        AssignControlThemeBaseWithLabelProperties(hmiTheme.LabelTheme);

        // Radial Gauge
        AssignThemeBaseProperties(hmiTheme.RadialGaugeTheme, RadialGaugeThemeName);
        AssignControlThemeBaseProperties(hmiTheme.RadialGaugeTheme);

        // Rotary Switch
        AssignRotarySwitchThemeBaseProperties(hmiTheme.RotarySwitchTheme);
        // Rotary switch gets a "#F0F0F0" background with zero padding and margin. Its border is 1
        // wide, solid and "#000", the same as the button's.
        AssignRotarySwitchControlThemeBaseProperties(hmiTheme.RotarySwitchTheme);

        // Switch
        AssignThemeBaseProperties(hmiTheme.SwitchTheme, SwitchThemeName);
        AssignControlThemeBaseProperties(hmiTheme.SwitchTheme);
        AssignControlThemeBaseWithLabelProperties(hmiTheme.SwitchTheme);

        // TextBox
        AssignTextBoxThemeBaseProperties(hmiTheme.TextBoxTheme);
        // Text box differs from the generic default at both levels: a "#FFF" background with
        // padding 4, and a 2-wide solid "#CCC" border.
        AssignTextBoxControlThemeBaseProperties(hmiTheme.TextBoxTheme);
        AssignControlThemeBaseWithLabelProperties(hmiTheme.TextBoxTheme);

        // DropDown
        AssignThemeBaseProperties(hmiTheme.DropDownTheme, DropDownThemeName);
        // Drop-down keeps the generic ThemeBase values but gets a 1-wide solid "#e9eaed" border.
        AssignDropdownControlThemeBaseProperties(hmiTheme.DropDownTheme);

        // Navigation
        AssignNavigationThemeProperties(hmiTheme.NavigationTheme, NavigationThemeName);

        // DatePicker
        AssignThemeBaseProperties(hmiTheme.DatePickerTheme, DatePickerThemeName);
        AssignControlThemeBaseProperties(hmiTheme.DatePickerTheme);

        // TimePicker
        AssignThemeBaseProperties(hmiTheme.TimePickerTheme, TimePickerThemeName);
        AssignControlThemeBaseProperties(hmiTheme.TimePickerTheme);

        // MarkdownViewer
        AssignThemeBaseProperties(hmiTheme.MarkdownViewerTheme, MarkDownViewerThemeName);
        AssignControlThemeBaseProperties(hmiTheme.MarkdownViewerTheme);
    }

    private static void AssignGeneralThemeProperties(GeneralTheme generalThemeBase, string name)
    {
        generalThemeBase.Name = name;
        generalThemeBase.MainTextColor = "#000";
        generalThemeBase.SecondaryTextColor = "#0000FF";
        generalThemeBase.AccentColor = "#0000FF";
        generalThemeBase.ImagePath = "";
        generalThemeBase.OutputParameterBackgroundColor = "#D3D3D3";
    }

    private static void AssignNavigationThemeProperties(NavigationTheme navigationTheme, string name)
    {
        // Navigation passes the generic base values explicitly: "#000" on "transparent", with zero
        // padding and margin. Its font, "Arial, sans-serif" at 16, is set separately from the
        // Arial 14 used for labelled controls.
        AssignThemeBaseProperties(navigationTheme, name, "#000", "transparent", 0, 0);
        navigationTheme.SecondaryColor = "#0000FF";
        navigationTheme.LinkColor = "#FFF";
        navigationTheme.LinkVisitedColor = "#FFF";
        navigationTheme.LinkHoverColor = "#00CA10";
        navigationTheme.LinkHoverBackgroundColor = "#17394B";
        navigationTheme.LinkActiveColor = "#00CA10";
        navigationTheme.LinkActiveBackgroundColor = "#405C65";
        navigationTheme.FontFamily = "Arial, sans-serif";
        navigationTheme.FontSize = 16;
    }

    /// <summary>
    /// This is the generic base used by most sub-themes: "#000" text on "transparent", padding 0
    /// and margin 0.
    /// </summary>
    private static void AssignThemeBaseProperties(ThemeBase themeBase, string name)
    {
        AssignThemeBaseProperties(themeBase, name, "#000", "transparent", 0, 0);
    }

    private static void AssignThemeBaseProperties(ThemeBase themeBase, string name, string color, string backgroundColor, int padding, int margin)
    {
        themeBase.Name = name;
        themeBase.Color = color;
        themeBase.BackgroundColor = backgroundColor;
        themeBase.Padding = padding;
        themeBase.Margin = margin;
    }

    private static void AssignControlThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        // This is the generic control default: outline and border both width 0, style "none",
        // color "#000". Checkbox, label, radial gauge, switch, date picker, time picker and
        // markdown viewer use it.
        AssignControlThemeBaseProperties(controlThemeBase, 0, "none", "#000", 0, "none", "#000");
    }

    private static void AssignDropdownControlThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        AssignControlThemeBaseProperties(controlThemeBase, 0, "none", "#000", 1, "solid", "#e9eaed");
    }

    private static void AssignButtonControlThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        AssignControlThemeBaseProperties(controlThemeBase, 0, "none", "#000", 1, "solid", "#000");
    }

    /// <summary>
    /// Every wrapper passes the same outline values (0, "none", "#000"); only the border arguments
    /// differ between them.
    /// </summary>
    private static void AssignControlThemeBaseProperties(ControlThemeBase controlThemeBase, int outlineWidth, string outlineStyle, string outlineColor, int borderWidth, string borderStyle, string borderColor)
    {
        controlThemeBase.OutlineWidth = outlineWidth;
        controlThemeBase.OutlineStyle = outlineStyle;
        controlThemeBase.OutlineColor = outlineColor;
        controlThemeBase.BorderWidth = borderWidth;
        controlThemeBase.BorderStyle = borderStyle;
        controlThemeBase.BorderColor = borderColor;
    }

    private static void AssignControlThemeBaseWithLabelProperties(ControlThemeBaseWithLabel controlThemeBaseWithLabel)
    {
        controlThemeBaseWithLabel.FontFamily = "Arial";
        controlThemeBaseWithLabel.FontSize = 14;
    }

    private static void AssignButtonThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        AssignThemeBaseProperties(controlThemeBase, ButtonThemeName, "#000", "#FFF", 8, 0);
    }

    private static void AssignRotarySwitchThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        AssignThemeBaseProperties(controlThemeBase, RotarySwitchThemeName, "#000", "#F0F0F0", 0, 0);
    }

    private static void AssignRotarySwitchControlThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        AssignControlThemeBaseProperties(controlThemeBase, 0, "none", "#000", 1, "solid", "#000");
    }

    private static void AssignTextBoxThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        AssignThemeBaseProperties(controlThemeBase, TextBoxThemeName, "#000", "#FFF", 4, 0);
    }

    private static void AssignTextBoxControlThemeBaseProperties(ControlThemeBase controlThemeBase)
    {
        AssignControlThemeBaseProperties(controlThemeBase, 0, "none", "#000", 2, "solid", "#CCC");
    }
}
