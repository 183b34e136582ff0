namespace GarreZa;

/// <summary>
/// State of the running studio that code reads without being handed a service.
/// </summary>
internal static class Global
{
    /// <summary>
    /// The studio's version; saved projects carry its revision.
    /// </summary>
    public static Version CurrentAppVersion { get; } = typeof(Global).Assembly.GetName().Version!;

    /// <summary>
    /// The folder of the installed function libraries, set when the library service starts.
    /// </summary>
    public static string StudioDriversPath { get; set; } = string.Empty;
}
