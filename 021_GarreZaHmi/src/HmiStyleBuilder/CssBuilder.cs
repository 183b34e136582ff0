/*
 * Turns an ITheme into one CSS stylesheet string, written into a StringBuilder that all helpers
 * share. Build emits rules in a fixed order. AppendSelectorStartBlock opens each rule, one or more
 * Map* helpers fill it with tab-indented "property: value;" lines read from a sub-theme, and
 * AppendSelectorEndBlock closes it, usually followed by a blank line. Values are inserted as
 * given, and numeric sizes get a "px" suffix. Because every helper appends to the same buffer, the
 * order of calls in Build is the order of the rules in the CSS, and that order decides which rule
 * wins in the cascade.
 */
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using System.Text;

namespace GarreZa.Hmi.HmiStyleBuilder;

internal class CssBuilder : IStyleBuilder
{
    /// <summary>
    /// Prefix written before every declaration line; it holds a single tab, so each property sits
    /// one tab inside its rule.
    /// </summary>
    private const string IndentationSpaces = "\t";
    /// <summary>
    /// Created once in the constructor and never cleared, so a second Build on the same instance
    /// returns the earlier stylesheet followed by the new one.
    /// </summary>
    private StringBuilder _builder;

    public CssBuilder()
    {
        _builder = new StringBuilder();
    }

    /// <summary>
    /// Returns the empty string for a null theme; otherwise it writes every rule below and returns
    /// the whole buffer. Only the top-level theme is tested for null; each sub-theme is read
    /// directly.
    /// </summary>
    public string Build(ITheme hmiTheme)
    {
        if (hmiTheme is null)
        {
            return "";
        }

        //- Body
        AppendSelectorStartBlock("body");
        {
            // The body rule gets color, background-color, padding and margin; with Padding 8 and
            // Margin 0 it holds "padding: 8px;" and "margin: 0px;".
            MapThemeBaseStyles(hmiTheme.BodyTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Main Text Color
        AppendSelectorStartBlock(".main-text-color");
        {
            // Colour strings go into the CSS unchanged, so they must already be valid CSS colours
            // such as "#333333" or "red".
            MapTextColorThemeStyles(hmiTheme.GeneralTheme.MainTextColor);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Secondary Text Color
        AppendSelectorStartBlock(".secondary-text-color");
        {
            MapTextColorThemeStyles(hmiTheme.GeneralTheme.SecondaryTextColor);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Accent Color
        AppendSelectorStartBlock(".accent-color");
        {
            // The accent colour is written as a background-color, not as a text colour.
            MapAccentColorThemeStyles(hmiTheme.GeneralTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Background Image
        AppendSelectorStartBlock(".background-image");
        {
            MapBackgroundImageThemeStyles(hmiTheme.GeneralTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Output Parameter Background Color
        AppendSelectorStartBlock(".rz-textbox.output-parameter-theme");
        {
            // The value reaches the CSS as, for example, "background-color: #eeeeee !important;",
            // which beats other background-color declarations on the same element whatever their
            // specificity.
            MapOutputParameterBackgroundColorThemeStyles(hmiTheme.GeneralTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Navigation Theme

        //-- Navigation
        AppendSelectorStartBlock(".navigation-theme");
        {
            // The navigation rule combines the base colours and spacing with the font family and
            // size; FontSize 14 becomes "font-size: 14px;".
            MapThemeBaseStyles(hmiTheme.NavigationTheme);
            MapNavigationThemeStyles(hmiTheme.NavigationTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //-- Secondary Navigation Color
        AppendSelectorStartBlock(".navigation-secondary-text-color");
        {
            MapTextColorThemeStyles(hmiTheme.NavigationTheme.SecondaryColor);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //-- Navigation Header

        AppendSelectorStartBlock(".nav-item");
        {
            MapTextColorThemeStyles(hmiTheme.NavigationTheme.Color);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        // A second .nav-item rule, which CSS merges with the one above. Both write the same
        // NavigationTheme.Color, and this one also adds background, padding and margin.
        AppendSelectorStartBlock(".nav-item");
        {
            MapThemeBaseStyles(hmiTheme.NavigationTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        // The link states follow link, visited, hover order because these selectors have equal
        // specificity, so the later rule wins when several match: a hovered visited link takes
        // LinkHoverColor.
        AppendSelectorStartBlock(".nav-item a:link");
        {
            MapTextColorThemeStyles(hmiTheme.NavigationTheme.LinkColor);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        AppendSelectorStartBlock(".nav-item a:visited");
        {
            MapTextColorThemeStyles(hmiTheme.NavigationTheme.LinkVisitedColor);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        AppendSelectorStartBlock(".nav-item a:hover");
        {
            MapTextColorThemeStyles(hmiTheme.NavigationTheme.LinkHoverColor);
            MapBackgroundColorThemeStyles(hmiTheme.NavigationTheme.LinkHoverBackgroundColor);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        // This rule comes after the hover rule and has the same specificity (one element plus two
        // class or pseudo-class parts), so a hovered active link keeps the active colours.
        AppendSelectorStartBlock(".nav-item a.active");
        {
            MapTextColorThemeStyles(hmiTheme.NavigationTheme.LinkActiveColor);
            MapBackgroundColorThemeStyles(hmiTheme.NavigationTheme.LinkActiveBackgroundColor);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Button Theme
        AppendSelectorStartBlock(".rz-button.rz-primary.rz-shade-default.button-theme");
        {
            // The compound selector matches only elements that carry all four classes, and its
            // four-class specificity lets it override rules that name fewer of them.
            MapThemeBaseStyles(hmiTheme.ButtonTheme);
            MapThemeControlStyles(hmiTheme.ButtonTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Checkbox Theme
        AppendSelectorStartBlock(".checkbox-theme");
        {
            // The checkbox, label, switch and text box rules also get font family and size from
            // their label-capable themes; the other controls get only base and control styles.
            MapThemeBaseStyles(hmiTheme.CheckboxTheme);
            MapThemeControlStyles(hmiTheme.CheckboxTheme);
            MapThemeControlWithLabelStyles(hmiTheme.CheckboxTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Label Theme
        AppendSelectorStartBlock(".label-theme");
        {
            MapThemeBaseStyles(hmiTheme.LabelTheme);
            MapThemeControlStyles(hmiTheme.LabelTheme);
            MapThemeControlWithLabelStyles(hmiTheme.LabelTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- RadialGauge Theme
        AppendSelectorStartBlock(".radial-gauge-theme");
        {
            MapThemeBaseStyles(hmiTheme.RadialGaugeTheme);
            MapThemeControlStyles(hmiTheme.RadialGaugeTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- RotarySwitch Theme
        AppendSelectorStartBlock(".rotary-switch-theme");
        {
            MapThemeBaseStyles(hmiTheme.RotarySwitchTheme);
            MapThemeControlStyles(hmiTheme.RotarySwitchTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- Switch Theme
        AppendSelectorStartBlock(".switch-theme");
        {
            MapThemeBaseStyles(hmiTheme.SwitchTheme);
            MapThemeControlStyles(hmiTheme.SwitchTheme);
            MapThemeControlWithLabelStyles(hmiTheme.SwitchTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- TextBox Theme
        AppendSelectorStartBlock(".rz-textbox.text-box-theme");
        {
            MapThemeBaseStyles(hmiTheme.TextBoxTheme);
            MapThemeControlStyles(hmiTheme.TextBoxTheme);
            MapThemeControlWithLabelStyles(hmiTheme.TextBoxTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- DropDown Theme
        AppendSelectorStartBlock(".rz-dropdown.drop-down-theme");
        {
            MapThemeBaseStyles(hmiTheme.DropDownTheme);
            MapThemeControlStyles(hmiTheme.DropDownTheme);
        }
        AppendSelectorEndBlock();

        //- DatePicker Theme
        AppendSelectorStartBlock(".date-picker-theme");
        {
            MapThemeBaseStyles(hmiTheme.DatePickerTheme);
            MapThemeControlStyles(hmiTheme.DatePickerTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- TimePicker Theme
        AppendSelectorStartBlock(".time-picker-theme");
        {
            MapThemeBaseStyles(hmiTheme.TimePickerTheme);
            MapThemeControlStyles(hmiTheme.TimePickerTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        //- MarkdownViewer Theme
        AppendSelectorStartBlock(".markdown-viewer-theme");
        {
            MapThemeBaseStyles(hmiTheme.MarkdownViewerTheme);
            MapThemeControlStyles(hmiTheme.MarkdownViewerTheme);
        }
        AppendSelectorEndBlock();
        AppendEmptyLine();

        return _builder.ToString();
    }

    private void AppendSelectorStartBlock(string elementName)
    {
        // The doubled brace in the interpolated string produces one literal "{", giving for
        // example "body {".
        _builder.AppendLine($"{elementName} {{");
    }

    private void AppendSelectorEndBlock()
    {
        _builder.AppendLine("}");
    }

    private void MapThemeBaseStyles(ThemeBase themeBase)
    {
        // Four declarations in a fixed order. Color and BackgroundColor are copied as strings, and
        // Padding and Margin get "px" appended.
        _builder.AppendLine($"{IndentationSpaces}color: {themeBase.Color};");
        _builder.AppendLine($"{IndentationSpaces}background-color: {themeBase.BackgroundColor};");
        _builder.AppendLine($"{IndentationSpaces}padding: {themeBase.Padding}px;");
        _builder.AppendLine($"{IndentationSpaces}margin: {themeBase.Margin}px;");
    }

    private void MapTextColorThemeStyles(string textColor)
    {
        _builder.AppendLine($"{IndentationSpaces}color: {textColor};");
    }

    private void MapBackgroundColorThemeStyles(string color)
    {
        _builder.AppendLine($"{IndentationSpaces}background-color: {color};");
    }

    private void MapAccentColorThemeStyles(GeneralTheme generalThemeBase)
    {
        MapBackgroundColorThemeStyles(generalThemeBase.AccentColor);
    }

    private void MapBackgroundImageThemeStyles(GeneralTheme generalThemeBase)
    {
        // ImagePath is wrapped in double quotes inside url(), so "img/bg.png" becomes
        // background-image: url("img/bg.png");.
        _builder.AppendLine($"{IndentationSpaces}background-image: url(\"{generalThemeBase.ImagePath}\");");
    }

    private void MapOutputParameterBackgroundColorThemeStyles(GeneralTheme generalThemeBase)
    {
        // " !important" is appended to the value before the shared helper adds the semicolon, so
        // the flag lands inside the declaration.
        MapBackgroundColorThemeStyles(generalThemeBase.OutputParameterBackgroundColor + " !important");
    }

    private void MapNavigationThemeStyles(NavigationTheme navigationTheme)
    {
        _builder.AppendLine($"{IndentationSpaces}font-family: {navigationTheme.FontFamily};");
        _builder.AppendLine($"{IndentationSpaces}font-size: {navigationTheme.FontSize}px;");
    }

    private void MapThemeControlStyles(ControlThemeBase controlThemeBase)
    {
        // Widths get "px", while style and colour strings pass through, so OutlineStyle and
        // BorderStyle must be CSS keywords such as "solid". Border width is marked !important so
        // it overrides other border-width rules for the element.
        _builder.AppendLine($"{IndentationSpaces}outline-width: {controlThemeBase.OutlineWidth}px;");
        _builder.AppendLine($"{IndentationSpaces}outline-style: {controlThemeBase.OutlineStyle};");
        _builder.AppendLine($"{IndentationSpaces}outline-color: {controlThemeBase.OutlineColor};");
        _builder.AppendLine($"{IndentationSpaces}border-width: {controlThemeBase.BorderWidth}px  !important;");
        _builder.AppendLine($"{IndentationSpaces}border-style: {controlThemeBase.BorderStyle};");
        _builder.AppendLine($"{IndentationSpaces}border-color: {controlThemeBase.BorderColor};");
    }

    private void MapThemeControlWithLabelStyles(ControlThemeBaseWithLabel controlThemeBaseWithLabel)
    {
        // The font size gets "px"; the family string is written as given, for example Arial,
        // sans-serif.
        _builder.AppendLine($"{IndentationSpaces}font-family: {controlThemeBaseWithLabel.FontFamily};");
        _builder.AppendLine($"{IndentationSpaces}font-size: {controlThemeBaseWithLabel.FontSize}px;");
    }

    private void AppendEmptyLine()
    {
        // Separates rules with a blank line for readability; CSS ignores it.
        _builder.AppendLine();
    }
}
