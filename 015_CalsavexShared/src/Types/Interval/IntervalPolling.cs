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
    private readonly object _lock = new();
    private int _generation;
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
        // The timer fires once; the run's continuation creates the next one, so a second tick can
        // not start an overlapping run before TimerElapsed has stopped this timer.
        _timer.AutoReset = false;
        _timer.Elapsed += TimerElapsed;
        _timer.Enabled = true;
    }

    private void TimerElapsed(object? sender, ElapsedEventArgs e)
    {
        // The timer is disposed before the run, so runs never overlap. The continuation creates a
        // fresh timer, unless Stop or Start was called during the run.
        int generation;
        lock (_lock)
        {
            Stop();
            generation = _generation;
        }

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

            lock (_lock)
            {
                if (generation != _generation)
                    return;

                Start(nextIntervall);
            }
        });
    }

    public void Stop()
    {
        lock (_lock)
        {
            _generation++;
            _sw = new Stopwatch();

            if (_timer is not null)
            {
                _timer.Stop();
                _timer.Elapsed -= TimerElapsed;
                _timer.Dispose();
            }
        }
    }

    public void SetInterval(int intervallInMs)
    {
        // Takes effect when the next timer is created.
        _intervallMs = intervallInMs;
    }
}
