/*
 * Mutable holder of integer step timing figures and timeout counters, with no units fixed here.
 * Unlike StepDto, which uses doubles, these values are int.
 */
namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public class StepTimeMonitoring
{
    public int varTimeActual { get; set; }
    public int varTimeMaximum { get; set; }
    public int varTimeAvg { get; set; }
    public int varTimeMinimum { get; set; }
    public int varTimeLast { get; set; }
    public int varTimeoutCount { get; set; }
    public int varTimeTimeoutSet { get; set; }
    public int varTimeTimeoutAdd { get; set; }
}
