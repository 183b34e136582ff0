/*
 * Carries timing data about the last poll run; only code in this assembly can set its properties.
 */
namespace Calsavex.Shared.Types.Interval;
public class PollingInfo
{
    public DateTime LastExecution { get; internal set; }

    public TimeSpan TimeLastFunctionExecution { get; internal set; } = TimeSpan.Zero;

    public bool IntervalIsExceeded { get; internal set; } = false;

    public long IntervalExceededMs { get; internal set; } = 0;
}
