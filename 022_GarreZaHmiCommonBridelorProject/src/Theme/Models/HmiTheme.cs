/*
 * Holds one stored HMI theme: an id, a name and one settings object per section. Every section
 * property starts as a new instance, so a newly made theme has no null sections.
 */
using Newtonsoft.Json;

namespace GarreZa.Hmi.Controls.Wpf.Theme.Models;

/// <summary>
/// A stored HMI theme: every section starts as a new, empty instance.
/// </summary>
public class HmiTheme : ITheme
{
    /// <summary>
    /// A new theme gets a fresh random Guid as its id, so two themes with the same name are still
    /// different themes.
    /// </summary>
    public HmiTheme(string name) : this(new ThemeId(Guid.NewGuid()), name) { }

    /// <summary>
    /// Newtonsoft uses this constructor when reading a theme, so the stored id and name are kept;
    /// it then fills the section properties through their setters.
    /// </summary>
    [JsonConstructor]
    public HmiTheme(ThemeId themeId, string name)
    {
        ThemeId = themeId;
        Name = name;
    }

    public ThemeId ThemeId { get; set; }
    public string Name { get; set; }
    public BodyTheme BodyTheme { get; set; } = new();
    public GeneralTheme GeneralTheme { get; set; } = new();
    public ButtonTheme ButtonTheme { get; set; } = new();
    public CheckboxTheme CheckboxTheme { get; set; } = new();
    public LabelTheme LabelTheme { get; set; } = new();
    public RadialGaugeTheme RadialGaugeTheme { get; set; } = new();
    public RotarySwitchTheme RotarySwitchTheme { get; set; } = new();
    public SwitchTheme SwitchTheme { get; set; } = new();
    public TextBoxTheme TextBoxTheme { get; set; } = new();
    public DropDownTheme DropDownTheme { get; set; } = new();
    public NavigationTheme NavigationTheme { get; set; } = new();
    public DatePickerTheme DatePickerTheme { get; set; } = new();
    public TimePickerTheme TimePickerTheme { get; set; } = new();
    public MarkdownViewerTheme MarkdownViewerTheme { get; set; } = new();
}
