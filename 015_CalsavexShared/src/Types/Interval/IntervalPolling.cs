using System.Diagnostics;
using System.Timers;

namespace Calsavex.Shared.Types.Interval;

public class IntervalPolling<T>
{
    private System.Timers.Timer _timer;
    private const int DefaultIntervalMs = 1000;
    private long _intervallMs = DefaultIntervalMs;
    private readonly Func<PollingInfo, Task<T>> _timerElapsedOperation;
    private readonly PollingInfo _pollingInfo;
    private Stopwatch _sw = new();
    public IntervalPolling(Func<PollingInfo, Task<T>> timerElapsed)
    {
        _pollingInfo = new PollingInfo();
        _pollingInfo.LastExecution = DateTime.MinValue;
        _timerElapsedOperation = timerElapsed;

        // Created here so that Stop can dispose it even before the first Start.
        _timer = new();
    }

    public void Start()
    {
        // Stopping first means repeated Start calls never leave two timers firing.
        Stop();
        Start(_intervallMs);
    }

    private void Start(long intervallMs)
    {
        _timer = new System.Timers.Timer();
        _timer.Interval = intervallMs;
        _timer.Elapsed += TimerElapsed;
        _timer.Enabled = true;
    }

    private void TimerElapsed(object? sender, ElapsedEventArgs e)
    {
        // The timer is disposed before the run, so runs never overlap. The continuation creates a
        // fresh timer.
        Stop();

        _sw.Restart();

        _pollingInfo.LastExecution = DateTime.Now;
        
        // A null task leaves nothing to continue, so polling ends here.
        var task = _timerElapsedOperation?.Invoke(_pollingInfo);

        // Runs whether the task completed, faulted or was cancelled.
        task?.ContinueWith(_ =>
        {
            _sw.Stop();
            var passedSeconds = _sw.Elapsed;

            _pollingInfo.TimeLastFunctionExecution = passedSeconds;
            _pollingInfo.IntervalIsExceeded = false;

            // With an interval of 1000, a run of 300 gives 700. A run of 1200 gives 1 ms and marks
            // the interval as exceeded.
            var nextIntervall = _intervallMs - _sw.ElapsedMilliseconds;

            if (nextIntervall <= 0)
            {
                nextIntervall = 1;
                _pollingInfo.IntervalIsExceeded = true;
            }

            Start(nextIntervall);
        });
    }

    public void Stop()
    {
        _sw = new Stopwatch();

        if (_timer is not null)
        {
            _timer.Stop();
            _timer.Elapsed -= TimerElapsed;
            _timer.Dispose();
        }
    }

    public void SetInterval(int intervallInMs)
    {
        // Takes effect when the next timer is created.
        _intervallMs = intervallInMs;
    }
}
