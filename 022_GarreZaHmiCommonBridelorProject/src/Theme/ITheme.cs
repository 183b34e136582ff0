/*
 * Describes one complete UI theme as a theme id, a display name, and one settable style section
 * for the body, for general styling and for each kind of control, such as buttons, gauges,
 * switches, pickers and the markdown viewer. Every member can be both read and replaced.
 */
using GarreZa.Hmi.Controls.Wpf.Theme.Models;

namespace GarreZa.Hmi.Controls.Wpf.Theme
{
    public interface ITheme
    {
        ThemeId ThemeId { get; set; }
        string Name { get; set; }
        BodyTheme BodyTheme { get; set; }
        GeneralTheme GeneralTheme { get; set; }
        ButtonTheme ButtonTheme { get; set; }
        CheckboxTheme CheckboxTheme  { get; set; }
        LabelTheme LabelTheme  { get; set; }
        RadialGaugeTheme RadialGaugeTheme   { get; set; }
        RotarySwitchTheme RotarySwitchTheme  { get; set; }
        SwitchTheme SwitchTheme { get; set; }
        TextBoxTheme TextBoxTheme   { get; set; }
        DropDownTheme DropDownTheme { get; set; }
        NavigationTheme NavigationTheme { get; set; }
        DatePickerTheme DatePickerTheme { get; set; }
        TimePickerTheme TimePickerTheme { get; set; }
        MarkdownViewerTheme MarkdownViewerTheme { get; set; }
    }
}
