/*
 * Holds the nine process value infos of one monitoring step, each filled by HmiProcessValueHelper
 * from the matching field of the step definition. The internal init setters allow assignment only
 * within this assembly, during object creation.
 */
using Calsavex.Connectivity.Common;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValue;

public class ProcessValueMonitoringStep
{
  public IProcessValueInfo ActualTime      { get; internal init; }
  public IProcessValueInfo TimeMax         { get; internal init; }
  public IProcessValueInfo TimeAvg         { get; internal init; }
  public IProcessValueInfo TimeMin         { get; internal init; }
  public IProcessValueInfo TimeLast        { get; internal init; }
  public IProcessValueInfo TimeoutCount    { get; internal init; }
  public IProcessValueInfo TimeoutSet      { get; internal init; }
  public IProcessValueInfo TimeoutAdd      { get; internal init; }
  public IProcessValueInfo TimeoutDisabled { get; internal init; }
}
