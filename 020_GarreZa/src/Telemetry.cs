// Stand-in for the studio's usage telemetry (a phone-home service to the maker's cloud). It sends
// nothing anywhere: events and exceptions are only written to the local log.
using Calsavex.Logging;

namespace GarreZa;

internal static class Telemetry
{
    private static readonly ILog _log = Log.Create(typeof(Telemetry));

    public static void TrackEvent(string eventName) => _log.Debug($"Event: {eventName}");

    public static void TrackEvent(string eventName, string metricName, double metricValue) =>
        _log.Debug($"Event: {eventName}; {metricName} = {metricValue}");

    public static void TrackException(Exception exception) => _log.Error("Tracked exception", exception);
}
