namespace GarreZa.Hmi.Controls.Wpf.Theme.Models;

/// <summary>
/// Colours and spacing of one section of an HMI theme; colours are CSS values, spacing is in pixels.
/// </summary>
public class ThemeBase
{
    public string Name { get; set; } = string.Empty;
    public string Color { get; set; } = string.Empty;
    public string BackgroundColor { get; set; } = string.Empty;
    public int Padding { get; set; }
    public int Margin { get; set; }
}

/// <summary>
/// A control section: outline and border besides the base values.
/// </summary>
public class ControlThemeBase : ThemeBase
{
    public int OutlineWidth { get; set; }
    public string OutlineStyle { get; set; } = string.Empty;
    public string OutlineColor { get; set; } = string.Empty;
    public int BorderWidth { get; set; }
    public string BorderStyle { get; set; } = string.Empty;
    public string BorderColor { get; set; } = string.Empty;
}

/// <summary>
/// A control section whose control shows a label, with the label font.
/// </summary>
public class ControlThemeBaseWithLabel : ControlThemeBase
{
    public string FontFamily { get; set; } = string.Empty;
    public int FontSize { get; set; }
}

/// <summary>
/// Text colours, accent, background image and output parameter background of the whole HMI.
/// </summary>
public class GeneralTheme
{
    public string Name { get; set; } = string.Empty;
    public string MainTextColor { get; set; } = string.Empty;
    public string SecondaryTextColor { get; set; } = string.Empty;
    public string AccentColor { get; set; } = string.Empty;
    public string ImagePath { get; set; } = string.Empty;
    public string OutputParameterBackgroundColor { get; set; } = string.Empty;
}

/// <summary>
/// The navigation bar: its links' colours per state and its font.
/// </summary>
public class NavigationTheme : ThemeBase
{
    public string SecondaryColor { get; set; } = string.Empty;
    public string LinkColor { get; set; } = string.Empty;
    public string LinkVisitedColor { get; set; } = string.Empty;
    public string LinkHoverColor { get; set; } = string.Empty;
    public string LinkHoverBackgroundColor { get; set; } = string.Empty;
    public string LinkActiveColor { get; set; } = string.Empty;
    public string LinkActiveBackgroundColor { get; set; } = string.Empty;
    public string FontFamily { get; set; } = string.Empty;
    public int FontSize { get; set; }
}

public class BodyTheme : ThemeBase { }

public class ButtonTheme : ControlThemeBase { }

public class CheckboxTheme : ControlThemeBaseWithLabel { }

public class LabelTheme : ControlThemeBaseWithLabel { }

public class SwitchTheme : ControlThemeBaseWithLabel { }

public class TextBoxTheme : ControlThemeBaseWithLabel { }

public class RadialGaugeTheme : ControlThemeBase { }

public class RotarySwitchTheme : ControlThemeBase { }

public class DropDownTheme : ControlThemeBase { }

public class DatePickerTheme : ControlThemeBase { }

public class TimePickerTheme : ControlThemeBase { }

public class MarkdownViewerTheme : ControlThemeBase { }
