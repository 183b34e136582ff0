/*
 * Lists the kinds of diagram connection. The two decision path values differ by 100.
 */
namespace GarreZa.Hmi.Model.VelreNiaProject.Entities;

public enum HmiDiagramConnectionType
{
    NoneOrUnknown = 0,
    Standard = 1000,
    Jump = 2000,
    Loop = 3000,
    DecisionPath1 = 4000,
    DecisionPath2 = 4100
}
