namespace Calsavex.Connectivity.Common;

/// <summary>
///     Process types (ADS and OPC UA) bundled in enum, also used for defining trigger settings.
/// </summary>
public enum ConnectionType {
    /// <summary>
    /// Spaced values leave room between kinds; the numbers may be persisted, so do not renumber.
    /// </summary>
    OpcUa = 1000,
    Ads = 2000,
    SimulatedFromFile = 100000
}
