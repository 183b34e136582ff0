namespace GarreZa;

internal static class GlobalLinks
{
    /// <summary>
    /// Address for development contact; kept beside the support address so both can be changed in
    /// one place.
    /// </summary>
    public const string EmailAddressBridelorDev = "dev@vendor.example";

    public const string EmailAddressBridelorSupport = "support@vendor.example";

    /// <summary>
    /// Url for the Ctrlx-Store
    /// </summary>
    public const string UrlCtrlxStore = "https://ctrlx-automation.com/ctrlx-store";

    /// <summary>
    /// Url to the Shop/Licensing
    /// </summary>
    public const string UrlBridelorShop = "https://shop.vendor.example/";

    /// <summary>
    /// Help center, community, video channel and trial license pages are opened as plain links, so
    /// each must stay an absolute URL.
    /// </summary>
    public const string UrlBridelorHelpcenter = "https://helpcenter.vendor.example/";

    public const string UrlBridelorCommunity = "https://community.vendor.example/";

    public const string UrlBridelorUTubeChannel = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";

    public const string UrlBridelorTrialLicense = "https://www.vendor.example/de/testlizenz";

    /// <summary>
    /// The port is kept separate from the host because LicenseApiUri joins them with a colon;
    /// changing one here without BaseApiAddress leaves the two out of step.
    /// </summary>
    public const string BridelorAPIPort = "8544";
    public const string BridelorAPI = @"https://licensing.vendor.example";
    /// <summary>
    /// Must equal BridelorAPI plus ":" plus BridelorAPIPort; it is written out in full rather than
    /// composed.
    /// </summary>
    public const string BaseApiAddress = @"https://licensing.vendor.example:8544";
}
