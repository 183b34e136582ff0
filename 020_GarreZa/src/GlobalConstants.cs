namespace GarreZa;

/// <summary>
/// Where the studio keeps its own files: one folder per user under the application data folder.
/// </summary>
internal static class GlobalConstants
{
    public static readonly string GarreZaAppDataPath = Directory.CreateDirectory(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GarreZa")).FullName;

    public static readonly string AppDataFolderPath = Path.Combine(GarreZaAppDataPath, "ApplicationData");

    public static readonly string AppSettingsFilePath = Path.Combine(GarreZaAppDataPath, "AppSettings.json");

    /// <summary>
    /// The PLC libraries shipped in the studio's folder.
    /// </summary>
    public static readonly string PlcLibsFolderPath = Path.Combine(AppContext.BaseDirectory, "PlcLibs");
}
