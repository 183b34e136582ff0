/*
 * Groups the runtime process values that describe one zone of a sequence: its waiting states and
 * their monitoring values, its input and output active states, and its manual button variable.
 */
using Calsavex.Connectivity.Common;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValue;

public class ProcessValuesZoneInfo
{
    public IProcessValueInfo WaitingActive { get; internal init; }
    public IProcessValueInfo WaitingActiveMonitoring { get; internal init; }
    public IProcessValueInfo WaitingForPair { get; internal init; }
    public IProcessValueInfo WaitingForPairMonitoring { get; internal init; }
    public IProcessValueInfo ZoneInputActiveState { get; internal init; }
    public IProcessValueInfo ZoneOutputActiveState { get; internal init; }
    public IProcessValueInfo ZoneManualButtonVariable { get; internal init; }
}
