/*
 * Internal sequence modes numbered 1 to 8, with the same values as the short SequenceMode
 * constants in RawDataInfos.
 */
namespace Bridelor.DataRecord.Data.BridelorData.Storage
{
    internal enum SequenceMode
    {
        None = 0,
        ManualReleased = 1,
        AutomaticReleased = 2,
        SingleStepOn = 3,
        EOCOn = 4,
        EOCReached = 5,
        GhostMode = 6,
        SeqReady2Start = 7,
        AutomaticSelected = 8,
    }
}
