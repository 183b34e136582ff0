/*
 * Declares an internal timer that raises second and minute events; Init takes a base update rate
 * that defaults to 1000.
 */
namespace GarreZa.Hmi.Server.Shared.Service;

internal interface IHmiWatchdog
{
    internal event EventHandler<WatchdogEventArgs> OnCycleSecondElapsed;
    internal event EventHandler<WatchdogEventArgs> OnCycleMinuteElapsed;
    
    void Init(int baseUpdateRate = 1000);
}
