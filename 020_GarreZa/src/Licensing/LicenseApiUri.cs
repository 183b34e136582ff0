namespace GarreZa.Licensing;

/// <summary>
/// Each endpoint is built from BridelorAPI and BridelorAPIPort as a compile-time constant, so it
/// follows any change to those two constants.
/// </summary>
static class LicenseApiUri
{
    public const string ThirdPArtyLicenseSendInfo = $"{GlobalLinks.BridelorAPI}:{GlobalLinks.BridelorAPIPort}/api/ThirdPartyLicense/sendinfo";
    public const string ActivateProductKey = $"{GlobalLinks.BridelorAPI}:{GlobalLinks.BridelorAPIPort}/api/ActivateProductKey";
    public const string TrailLicenseKey = $"{GlobalLinks.BridelorAPI}:{GlobalLinks.BridelorAPIPort}/api/TrailLicenseKey";
    public const string CheckLicenseKey = $"{GlobalLinks.BridelorAPI}:{GlobalLinks.BridelorAPIPort}/api/CheckLicenseKey";
    public const string GenerateLicenseKey = $"{GlobalLinks.BridelorAPI}:{GlobalLinks.BridelorAPIPort}/api/GenerateLicenseKey";
    public const string CheckActivationCode = $"{GlobalLinks.BridelorAPI}:{GlobalLinks.BridelorAPIPort}/api/checkactivationcode";
}
