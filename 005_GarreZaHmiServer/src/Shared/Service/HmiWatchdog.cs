/*
 * Checks on a timer whether the polling service's single device is connected and publishes the
 * result through two events, one on every tick and one on every sixtieth tick. Ticking starts only
 * once Init is called. Calling Init again replaces the running timer, and Dispose stops it. With
 * the default period of 1000 ms, the events fire once a second and once a minute.
 */
using GarreZa.Hmi.Server.ProcessValue.Services;

namespace GarreZa.Hmi.Server.Shared.Service;

/// <summary>
/// Ticks at the base update rate and reports the device of the polling service as connected or
/// lost; every sixtieth tick is also reported as a minute.
/// </summary>
internal class HmiWatchdog : IHmiWatchdog, IDisposable
{
    private readonly IProcessValuePollingService _pollingService;
    private EventHandler<WatchdogEventArgs>? _secondElapsed;
    private EventHandler<WatchdogEventArgs>? _minuteElapsed;
    private Timer? _timer;
    private int _ticks;

    public HmiWatchdog(IProcessValuePollingService pollingService)
    {
        _pollingService = pollingService;
    }

    event EventHandler<WatchdogEventArgs> IHmiWatchdog.OnCycleSecondElapsed
    {
        add => _secondElapsed += value;
        remove => _secondElapsed -= value;
    }

    event EventHandler<WatchdogEventArgs> IHmiWatchdog.OnCycleMinuteElapsed
    {
        add => _minuteElapsed += value;
        remove => _minuteElapsed -= value;
    }

    public void Init(int baseUpdateRate = 1000)
    {
        _timer?.Dispose();
        // Both the due time and the period are baseUpdateRate, so the first tick comes after one
        // full period rather than at once.
        _timer = new Timer(_ => Tick(), null, baseUpdateRate, baseUpdateRate);
    }

    private void Tick()
    {
        var active = _pollingService.IsConnectionActive();
        // The one device goes into exactly one of the two lists, depending on the connection
        // state.
        var device = new List<Calsavex.Connectivity.Plc.DeviceId> { _pollingService.DeviceId };
        var args = new WatchdogEventArgs
        {
            ConnectedDevices = active ? device : [],
            ConnectionLostDevices = active ? [] : device
        };
        _secondElapsed?.Invoke(this, args);
        // _ticks is not reset by Init, so the minute event follows the running total: 59 ticks, a
        // new Init, then one more tick fires it.
        if (++_ticks % 60 == 0)
        {
            _minuteElapsed?.Invoke(this, args);
        }
    }

    public void Dispose() => _timer?.Dispose();
}
