namespace GarreZa.Driver;

/// <summary>
/// Where the installed function libraries are kept.
/// </summary>
internal static class DriverConstants
{
    public static readonly string RootPathDrivers = Path.Combine(GlobalConstants.GarreZaAppDataPath, "Drivers");

    public static readonly string SubFolderPathLibraries = Path.Combine(RootPathDrivers, "Libraries");
}
