using Bridelor.Core;
using Bridelor.Core.Product;
using GarreZa.Pages.Main.View;

namespace GarreZa;

/// <summary>
/// State of the running studio that code reads without being handed a service.
/// </summary>
internal static class Global
{
    /// <summary>
    /// The studio's version; saved projects carry its revision.
    /// </summary>
    public static Version CurrentAppVersion { get; set; } = typeof(Global).Assembly.GetName().Version!;

    /// <summary>
    /// The folder of the installed function libraries, set when the library service starts.
    /// </summary>
    public static string StudioDriversPath { get; set; } = string.Empty;

    /// <summary>
    /// The running application; set by App on start.
    /// </summary>
    public static App MainApp { get; set; }

    /// <summary>
    /// The window of the older UI; nothing in the current start creates it, so it stays null there.
    /// </summary>
    public static MainWindow MainWindow { get; set; }

    /// <summary>
    /// The project file named on the command line, or null.
    /// </summary>
    public static string ArgumentProjectFile { get; set; }

    /// <summary>
    /// The installed product key (null without one) and the level it grants; App.CheckLicense sets both.
    /// </summary>
    public static BridelorCreatorProductKey ProductKey { get; set; }

    public static BridelorCreatorProductKeyLevel ProductLevel { get; set; } = BridelorCreatorProductKeyLevel.NoLicense;

    public static bool IsProductTrail { get; set; }

    /// <summary>
    /// The user's folder of studio projects and outputs, and the folder of the sample projects in it.
    /// </summary>
    public static string StudioPath => Directory.CreateDirectory(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "GarreZa")).FullName;

    public static string StudioSamplePath => Directory.CreateDirectory(Path.Combine(StudioPath, "Samples")).FullName;

    /// <summary>
    /// The drivers of the older UI, read from <see cref="StudioDriversPath"/>.
    /// </summary>
    public static List<BridelorCreatorDriver> DriversLoaded { get; set; } = new();
}
