/*
 * Variants share a thousand band, for example JumpAbsolute 2_100 beside Jump 2_000.
 */
namespace Bridelor.Project.Model.Types;

public enum DiagramConnectionType
{
    NoneOrUnknown = 0,
    Standard = 1_000,
    Jump = 2_000,
    JumpAbsolute = 2_100,
    Loop = 3_000,
    DecisionPath1 = 4_000,
    DecisionPath2 = 4_100,
}
