/*
 * Builds inline CSS fragments for panel components from their settings, and maps tooltip positions
 * to Radzen. Each method returns one or more rules of the form "name: value;", or an empty string
 * when a setting is not set. Callers can therefore concatenate results without checking them.
 * GetControlStyle and GetControlWithLabelStyle collect rules through the two AddRule overloads and
 * join them with spaces.
 */
using System.ComponentModel;
using System.Reflection;
using Radzen;
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.VelreNia.Helpers;

/// <summary>
/// Builds the inline style strings of the panel components. A negative size or an empty colour or
/// style means "not set": the rule is left out, so the theme's value applies.
/// </summary>
public static class HtmlStyleHelper
{
    public static string GetWidthStyle(int width, WellKnownLengthUnits unit) => GetSizeStyle("width", width, unit);

    public static string GetHeightStyle(int height, WellKnownLengthUnits unit) => GetSizeStyle("height", height, unit);

    /// <summary>
    /// Auto wins over any value and gives, for example, "width: auto;".
    /// </summary>
    private static string GetSizeStyle(string name, int value, WellKnownLengthUnits unit)
    {
        if (unit == WellKnownLengthUnits.Auto)
        {
            return $"{name}: auto;";
        }

        // A value of zero or below gives no rule. Otherwise the unit's Description follows the
        // number: 120 with a px unit gives "width: 120px;", and a unit without a Description gives
        // "width: 120;".
        return value > 0 ? $"{name}: {value}{unit.Symbol()};" : string.Empty;
    }

    /// <summary>
    /// Rules come out in parameter order. For the int settings, zero is kept and only negatives are
    /// dropped, so padding 0 and margin -1 give "padding: 0px;" and no margin rule.
    /// </summary>
    public static string GetControlStyle(string? color, string? backgroundColor, int padding, int margin,
        int outlineWidth, string? outlineStyle, string? outlineColor,
        int borderWidth, string? borderStyle, string? borderColor, string? styleString)
    {
        var rules = new List<string>();
        AddRule(rules, "color", color);
        AddRule(rules, "background-color", backgroundColor);
        AddRule(rules, "padding", padding);
        AddRule(rules, "margin", margin);
        AddRule(rules, "outline-width", outlineWidth);
        AddRule(rules, "outline-style", outlineStyle);
        AddRule(rules, "outline-color", outlineColor);
        AddRule(rules, "border-width", borderWidth);
        AddRule(rules, "border-style", borderStyle);
        AddRule(rules, "border-color", borderColor);
        if (!string.IsNullOrEmpty(styleString))
        {
            // Trailing semicolons are trimmed and one is added back, so "gap: 4px;;" and "gap:
            // 4px" both end as "gap: 4px;".
            rules.Add(styleString.TrimEnd(';') + ";");
        }

        return string.Join(" ", rules);
    }

    public static string GetControlWithLabelStyle(int fontSize, string? fontFamily, string? labelStyleString)
    {
        var rules = new List<string>();
        // Unlike padding, a font size of zero is turned into -1, so no rule is written.
        AddRule(rules, "font-size", fontSize > 0 ? fontSize : -1);
        AddRule(rules, "font-family", fontFamily);
        // An empty name makes AddRule append the label style string as it stands, with no
        // semicolon added.
        AddRule(rules, "", labelStyleString);
        return string.Join(" ", rules);
    }

    private static void AddRule(List<string> rules, string name, int pixels)
    {
        if (pixels >= 0)
        {
            rules.Add($"{name}: {pixels}px;");
        }
    }

    private static void AddRule(List<string> rules, string name, string? value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            rules.Add(name.Length == 0 ? value : $"{name}: {value};");
        }
    }

    /// <summary>Components are positioned absolutely only when X and Y are given.</summary>
    public static string GetPositionClass() => string.Empty;

    public static string GetPositionStyle(int? x, int? y) =>
        x.HasValue && y.HasValue ? $"position: absolute; left: {x}px; top: {y}px;" : string.Empty;

    /// <summary>
    /// Only zero counts as unset, so negative z-indexes are still written.
    /// </summary>
    public static string GetZIndexStyleString(int zIndex) => zIndex != 0 ? $"z-index: {zIndex};" : string.Empty;

    public static string GetButtonBaseStyle() => " display: flex; align-items: center; justify-content: center;";

    public static string? GetButtonContainerStyle(WellKnownContentFlexDirection direction) =>
        $"display: flex; align-items: center; flex-direction: {(direction == WellKnownContentFlexDirection.Row ? "row" : "column")};";

    /// <summary>The gap sits on the side of the icon that faces the text.</summary>
    public static string GetButtonIconTextMargin(WellKnownContentFlexDirection direction, WellKnownIconPosition position, int margin)
    {
        // In a row, the gap goes right of a left icon and left of any other. In a column, it goes
        // below a left icon and above any other. For example, Column with Right and margin 8 gives
        // "margin-top: 8px;".
        var side = direction == WellKnownContentFlexDirection.Row
            ? position == WellKnownIconPosition.Left ? "right" : "left"
            : position == WellKnownIconPosition.Left ? "bottom" : "top";
        return $"margin-{side}: {margin}px;";
    }

    /// <summary>The alarm list tints whole rows; the header shows the colour more strongly.</summary>
    public static string GetAlarmListBackgroundColor(Severity severity, bool isListEntry)
    {
        // Severities outside the four get transparent. The header form adds bold text to the same
        // background.
        var color = severity switch
        {
            Severity.Info => "#9fc5e8",
            Severity.Warning => "#ffd966",
            Severity.Error => "#f4a261",
            Severity.Fatal => "#e06666",
            _ => "transparent"
        };
        return isListEntry ? $"background-color: {color};" : $"background-color: {color}; font-weight: bold;";
    }

    /// <summary>With conditional formatting the cell gets the severity's colour as background, else as text colour.</summary>
    public static string GetSeverityStyleAttributeContent(Calsavex.Shared.Types.IssueHandling.Severity severity, bool useConditionalFormatting)
    {
        var color = severity switch
        {
            Calsavex.Shared.Types.IssueHandling.Severity.Info => "#0b5394",
            Calsavex.Shared.Types.IssueHandling.Severity.Warning => "#b45f06",
            Calsavex.Shared.Types.IssueHandling.Severity.Error => "#cc0000",
            Calsavex.Shared.Types.IssueHandling.Severity.Fatal => "#660000",
            _ => "#000"
        };
        // Unlisted severities fall back to #000 in either form.
        return useConditionalFormatting ? $"background-color: {color}; color: #FFF; padding: 2px;" : $"color: {color};";
    }

    public static string GetMarginForUnknownErrors(bool issuesShown) => issuesShown ? "10px" : "0px";

    public static string GetNotificationMessageStyle() => "width: 400px;";

    /// <summary>The unit as written in CSS, taken from the member's Description ("px", "%").</summary>
    public static string Symbol(this WellKnownLengthUnits unit) =>
        typeof(WellKnownLengthUnits).GetField(unit.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? string.Empty;

    /// <summary>
    /// Only Top, Bottom and Left are matched; every other position becomes Right.
    /// </summary>
    public static TooltipPosition MapToRadzen(this WellKnownTooltipPosition position) => position switch
    {
        WellKnownTooltipPosition.Top => TooltipPosition.Top,
        WellKnownTooltipPosition.Bottom => TooltipPosition.Bottom,
        WellKnownTooltipPosition.Left => TooltipPosition.Left,
        _ => TooltipPosition.Right
    };
}
