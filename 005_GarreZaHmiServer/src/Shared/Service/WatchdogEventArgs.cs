/*
 * Carries device IDs that a watchdog found connected or no longer connected.
 */
using Calsavex.Connectivity.Plc;

namespace GarreZa.Hmi.Server.Shared.Service;

public class WatchdogEventArgs
{
	public List<DeviceId> ConnectedDevices { get; init; }
	public List<DeviceId> ConnectionLostDevices { get; init; }
}
