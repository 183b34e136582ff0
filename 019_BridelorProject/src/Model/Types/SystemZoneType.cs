/*
 * System zone kinds are numbered 0 to 12, with Function at 100. None is 12, so
 * default(SystemZoneType) is DecisionPath1, not None.
 */
namespace Bridelor.Project.Model.Types;

public enum SystemZoneType
{
    DecisionPath1 = 0,
    DecisionPath1Inv = 1,
    DecisionPath2 = 2,
    DecisionPath2Inv = 3,
    DecisionXOR = 4,
    CrossSequenceSenderSetter = 5,
    CrossSequenceSenderGetter = 6,
    CrossSequenceReceiverSetter = 7,
    CrossSequenceReceiverGetter = 8,
    Timer = 9,
    RepeaterSet = 10,
    RepeaterReset = 11,
    None = 12,
    /// <summary>No system type, the same as None.</summary>
    Undefined = None,
    Function = 100,
}
