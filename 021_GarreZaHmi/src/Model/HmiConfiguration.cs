/*
 * Gathers the settings of one HMI project: destination folder and name, page descriptions, custom
 * pages, the selected theme and its stylesheet path, plugin pages, DLLs, NuGet references and a
 * dashboard page.
 */
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Model.HmiCustom;
using GarreZa.Hmi.Dashboard.Model;
using GarreZa.Hmi.Model.Plugin;

namespace GarreZa.Hmi.Model;

public class HmiConfiguration
{
    /// <summary>
    /// Every list starts empty and every string starts as string.Empty, so a new configuration can
    /// be walked without null checks. SelectedThemeId is the only member left null.
    /// </summary>
    public HmiConfiguration()
    {
        DestinationFolderPath = string.Empty;
        ProjectName = string.Empty;
        Descriptions = new List<UIDescription>();
        CustomPages = new List<HmiPage>();
        SelectedThemeId = null;
        ThemeBasedStyleSheetPath = string.Empty;
        PluginPages = new List<HmiPluginPage>();
        Dlls = new List<HmiPluginDll>();
        NugetReferences = new List<HmiPluginNuget>();
        DashboardPage = new HmiDashboardPage(string.Empty);
    }

    public string DestinationFolderPath { get; set; }

    public string ProjectName { get; set; }

    public List<UIDescription> Descriptions { get; set; }

    public List<HmiPage> CustomPages { get; set; }

    public ThemeId? SelectedThemeId { get; set; }

    public string ThemeBasedStyleSheetPath { get; set; }

    public List<HmiPluginPage> PluginPages { get; set; }

    public List<HmiPluginDll> Dlls { get; set; }

    public List<HmiPluginNuget> NugetReferences { get; set; }

    public HmiDashboardPage DashboardPage { get; set; }
}
