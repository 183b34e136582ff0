// Stand-in for the ctrlX WORKS licensing API (a licence server that is not served here).
// It always refuses: no licence exists, none can be acquired.
namespace Rexroth.ctrlxworks.Licensing;

public static class LicenseCheck
{
    public static string GetComputerSystemProductUuid() => Environment.MachineName;

    public static bool LicenseExists(string licenseName, string version) => false;

    public static bool IsLicensePermanent(string licenseName, string version) => false;

    public static string GetFinalExpirationDate(string licenseName, string version) => string.Empty;

    public static string AcquireLicense(string licenseName, string version) =>
        throw new InvalidOperationException($"No licence '{licenseName}' ({version}) is available.");

    public static void ReturnLicense(string licenseName)
    {
    }
}
