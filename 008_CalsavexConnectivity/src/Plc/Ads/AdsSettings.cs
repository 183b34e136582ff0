using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc.Ads;

/// <summary>
/// Settings of a TwinCAT ADS connection, built by <see cref="ConnectionSettingsBuilder" />. An empty
/// AmsNetId means the local router.
/// </summary>
public class AdsSettings : IConnectionSettings
{
    public DeviceId DeviceId { get; init; }
    public string AmsNetId { get; init; }
    public int Port { get; init; }
    public int UpdateRate { get; init; }
    public ConnectionType ConnectionType { get; init; }

    /// <summary>
    /// ADS symbols are addressed by their full name, so there is no base path.
    /// </summary>
    public string BasePath => string.Empty;
}
