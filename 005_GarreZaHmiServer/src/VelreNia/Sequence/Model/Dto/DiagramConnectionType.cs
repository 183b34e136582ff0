/*
 * Connection kinds with explicit values; the two decision paths are 4000 and 4100.
 */
namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public enum DiagramConnectionType
{
    NoneOrUnknown = 0,
    Standard = 1000,
    Jump = 2000,
    Loop = 3000,
    DecisionPath1 = 4000,
    DecisionPath2 = 4100
}
