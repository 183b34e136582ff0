/*
 * Checks that IntervalPolling<bool>, given SetInterval(10) and started, makes no further run once
 * Stop is called while a run's task is still pending.
 */
using Calsavex.Shared.Types.Interval;

namespace Foundation.Tests;

/// <summary>
/// The polling loop that the connection service reads its values with.
/// </summary>
public class IntervalPollingTests
{
    [Fact]
    public async Task StopDuringARunEndsThePolling()
    {
        var runs = 0;
        var started = new TaskCompletionSource();
        var release = new TaskCompletionSource<bool>();
        var polling = new IntervalPolling<bool>(_ =>
        {
            Interlocked.Increment(ref runs);
            started.TrySetResult();
            return release.Task;
        });
        polling.SetInterval(10);
        polling.Start();
        await started.Task.WaitAsync(TimeSpan.FromSeconds(5));

        // Stop comes before the run's task completes; 300 ms later the counter must still be 1.
        polling.Stop();
        release.SetResult(true);
        await Task.Delay(300);

        Assert.Equal(1, Volatile.Read(ref runs));
    }
}
