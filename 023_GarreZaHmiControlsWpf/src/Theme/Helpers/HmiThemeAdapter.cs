/*
 * Converts themes in both directions between the plain HmiTheme model and the ObservableHmiTheme
 * wrapper, copying each sub-theme's styling values field by field. Each single-theme conversion
 * builds a fresh target from the source's ThemeId and Name, then passes both objects to
 * MapThemeProperties. That method works only through the shared ITheme interface, so one mapping
 * serves both directions. Sub-theme objects are never replaced: values are written into the
 * instances the new target already exposes, so a target must hold non-null sub-themes once it is
 * constructed. The list overload repeats the single conversion for each element.
 */
using System.Collections.Generic;
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Controls.Wpf.Theme.ModelWrappers;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;

namespace GarreZa.Hmi.Controls.Wpf.Theme.Helpers;

internal static class HmiThemeAdapter
{
    /// <summary>
    /// The id and name go through the constructor, not the mapper. The theme-level name is separate
    /// from each sub-theme's own Name field (for example "Button"), which MapThemeBaseProperties
    /// copies.
    /// </summary>
    internal static ObservableHmiTheme ToObservableHmi(HmiTheme hmiTheme)
    {
        ObservableHmiTheme observableHmiTheme = new(hmiTheme.ThemeId, hmiTheme.Name);

        MapThemeProperties(hmiTheme, observableHmiTheme);

        return observableHmiTheme;
    }

    /// <summary>
    /// Returns a new list in the same order as the input. An empty input gives an empty list, and a
    /// null list throws as soon as the foreach starts enumerating it.
    /// </summary>
    internal static IList<ObservableHmiTheme> ToObservableHmi(IList<HmiTheme> hmiThemes)
    {
        List<ObservableHmiTheme> observableHmiThemes = [];

        foreach (HmiTheme hmiTheme in hmiThemes)
        {
            observableHmiThemes.Add(ToObservableHmi(hmiTheme));
        }

        return observableHmiThemes;
    }

    /// <summary>
    /// This mirrors the single-theme ToObservableHmi: it builds a new HmiTheme from the wrapper's
    /// ThemeId and Name, then copies every mapped sub-theme value back into the model's own
    /// sub-theme instances.
    /// </summary>
    internal static HmiTheme ToHmi(ObservableHmiTheme observableHmiTheme)
    {
        HmiTheme hmiTheme = new(observableHmiTheme.ThemeId, observableHmiTheme.Name);

        MapThemeProperties(observableHmiTheme, hmiTheme);

        return hmiTheme;
    }

    /// <summary>
    /// Each sub-theme gets only the mapping steps that fit its type. Every control gets the
    /// ThemeBase and ControlThemeBase fields. Only checkbox, label, switch and text box also get
    /// font family and size. Navigation gets its link and font fields instead of outline and
    /// border. Body gets only ThemeBase fields, and general only its own set. A field not named in
    /// one of the Map methods keeps whatever value the target was constructed with, so a sub-theme
    /// or field added to ITheme is not carried across until it is mapped here.
    /// </summary>
    private static void MapThemeProperties(ITheme from, ITheme to)
    {
        MapThemeBaseProperties(from.BodyTheme, to.BodyTheme);
        MapGeneralThemeProperties(from.GeneralTheme, to.GeneralTheme);

        // Button
        MapThemeBaseProperties(from.ButtonTheme, to.ButtonTheme);
        MapControlThemeBaseProperties(from.ButtonTheme, to.ButtonTheme);

        // Checkbox
        MapThemeBaseProperties(from.CheckboxTheme, to.CheckboxTheme);
        MapControlThemeBaseProperties(from.CheckboxTheme, to.CheckboxTheme);
        MapControlThemeBaseWithLabelProperties(from.CheckboxTheme, to.CheckboxTheme);

        // Label
        MapThemeBaseProperties(from.LabelTheme, to.LabelTheme);
        MapControlThemeBaseProperties(from.LabelTheme, to.LabelTheme);
        MapControlThemeBaseWithLabelProperties(from.LabelTheme, to.LabelTheme);

        // Radial Gauge
        MapThemeBaseProperties(from.RadialGaugeTheme, to.RadialGaugeTheme);
        MapControlThemeBaseProperties(from.RadialGaugeTheme, to.RadialGaugeTheme);

        // Rotary Switch
        MapThemeBaseProperties(from.RotarySwitchTheme, to.RotarySwitchTheme);
        MapControlThemeBaseProperties(from.RotarySwitchTheme, to.RotarySwitchTheme);

        // Switch
        MapThemeBaseProperties(from.SwitchTheme, to.SwitchTheme);
        MapControlThemeBaseProperties(from.SwitchTheme, to.SwitchTheme);
        MapControlThemeBaseWithLabelProperties(from.SwitchTheme, to.SwitchTheme);

        // TextBox
        MapThemeBaseProperties(from.TextBoxTheme, to.TextBoxTheme);
        MapControlThemeBaseProperties(from.TextBoxTheme, to.TextBoxTheme);
        MapControlThemeBaseWithLabelProperties(from.TextBoxTheme, to.TextBoxTheme);

        // Dropdown
        MapThemeBaseProperties(from.DropDownTheme, to.DropDownTheme);
        MapControlThemeBaseProperties(from.DropDownTheme, to.DropDownTheme);

        // Navigation
        MapThemeBaseProperties(from.NavigationTheme, to.NavigationTheme);
        MapNavigationThemeProperties(from.NavigationTheme, to.NavigationTheme);

        // TimePicker
        MapThemeBaseProperties(from.TimePickerTheme, to.TimePickerTheme);
        MapControlThemeBaseProperties(from.TimePickerTheme, to.TimePickerTheme);

        // DatePicker
        MapThemeBaseProperties(from.DatePickerTheme, to.DatePickerTheme);
        MapControlThemeBaseProperties(from.DatePickerTheme, to.DatePickerTheme);

        // MarkdownViewer
        MapThemeBaseProperties(from.MarkdownViewerTheme, to.MarkdownViewerTheme);
        MapControlThemeBaseProperties(from.MarkdownViewerTheme, to.MarkdownViewerTheme);
    }

    /// <summary>
    /// Copies the five fields that each sub-theme passed here shares. It runs for every sub-theme
    /// except GeneralTheme, which goes only through MapGeneralThemeProperties.
    /// </summary>
    private static void MapThemeBaseProperties(ThemeBase themeBase, ThemeBase mappedThemeBase)
    {
        mappedThemeBase.Name = themeBase.Name;
        mappedThemeBase.Color = themeBase.Color;
        mappedThemeBase.BackgroundColor = themeBase.BackgroundColor;
        mappedThemeBase.Padding = themeBase.Padding;
        mappedThemeBase.Margin = themeBase.Margin;
    }

    private static void MapGeneralThemeProperties(GeneralTheme generalThemeBase, GeneralTheme mappedGeneralThemeBase)
    {
        mappedGeneralThemeBase.Name = generalThemeBase.Name;
        mappedGeneralThemeBase.MainTextColor = generalThemeBase.MainTextColor;
        mappedGeneralThemeBase.SecondaryTextColor = generalThemeBase.SecondaryTextColor;
        mappedGeneralThemeBase.AccentColor = generalThemeBase.AccentColor;
        mappedGeneralThemeBase.ImagePath = generalThemeBase.ImagePath;
        mappedGeneralThemeBase.OutputParameterBackgroundColor = generalThemeBase.OutputParameterBackgroundColor;
    }

    /// <summary>
    /// Copies only the navigation-specific fields. Its name, colors, padding and margin arrive
    /// through the MapThemeBaseProperties call made just before it.
    /// </summary>
    private static void MapNavigationThemeProperties(NavigationTheme navigationTheme, NavigationTheme mappedNavigationTheme)
    {
        mappedNavigationTheme.SecondaryColor = navigationTheme.SecondaryColor;
        mappedNavigationTheme.LinkColor = navigationTheme.LinkColor;
        mappedNavigationTheme.LinkVisitedColor = navigationTheme.LinkVisitedColor;
        mappedNavigationTheme.LinkHoverColor = navigationTheme.LinkHoverColor;
        mappedNavigationTheme.LinkHoverBackgroundColor = navigationTheme.LinkHoverBackgroundColor;
        mappedNavigationTheme.LinkActiveColor = navigationTheme.LinkActiveColor;
        mappedNavigationTheme.LinkActiveBackgroundColor = navigationTheme.LinkActiveBackgroundColor;
        mappedNavigationTheme.FontFamily = navigationTheme.FontFamily;
        mappedNavigationTheme.FontSize = navigationTheme.FontSize;
    }

    private static void MapControlThemeBaseProperties(ControlThemeBase controlThemeBase, ControlThemeBase mappedControlThemeBase)
    {
        mappedControlThemeBase.OutlineWidth = controlThemeBase.OutlineWidth;
        mappedControlThemeBase.OutlineStyle = controlThemeBase.OutlineStyle;
        mappedControlThemeBase.OutlineColor = controlThemeBase.OutlineColor;
        mappedControlThemeBase.BorderWidth = controlThemeBase.BorderWidth;
        mappedControlThemeBase.BorderStyle = controlThemeBase.BorderStyle;
        mappedControlThemeBase.BorderColor = controlThemeBase.BorderColor;
    }

    /// <summary>
    /// Applies only to sub-themes typed as ControlThemeBaseWithLabel. NavigationTheme has its own
    /// FontFamily and FontSize, which MapNavigationThemeProperties copies instead.
    /// </summary>
    private static void MapControlThemeBaseWithLabelProperties(ControlThemeBaseWithLabel controlThemeBaseWithLabel, ControlThemeBaseWithLabel mappedControlThemeBaseWithLabel)
    {
        mappedControlThemeBaseWithLabel.FontFamily = controlThemeBaseWithLabel.FontFamily;
        mappedControlThemeBaseWithLabel.FontSize = controlThemeBaseWithLabel.FontSize;
    }
}
