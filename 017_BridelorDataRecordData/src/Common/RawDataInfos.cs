/*
 * Short constants that repeat, member for member, the numbers of SequenceMode (1 to 8) and
 * SequenceEventType (1 to 9) as 16-bit values.
 */
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Data.Common
{
    internal static class RawDataInfos
    {
        /// <summary>
        /// If a value changes here or in the matching enum without the other, the two no longer
        /// agree.
        /// </summary>
        public const short SequenceModeManualRelease = 1;
        public const short SequenceModeAutomaticReleased = 2;
        public const short SequenceModeSingleStepOn = 3;
        public const short SequenceModeEOCOn = 4;
        public const short SequenceModeEOCReached = 5;
        public const short SequenceModeGhostMode = 6;
        public const short SequenceModeSeqReady2Start = 7;
        public const short SequenceModeAutomaticSelected = 8;

        public const short SequenceEventTypeStepChange = 1;
        public const short SequenceEventTypeModeChange = 2;
        public const short SequenceEventTypeSequenceCheck = 3;
        public const short SequenceEventTypeInterlock = 4;
        public const short SequenceEventTypeMonitoringCheck = 5;
        public const short SequenceEventTypePaircheck = 6;
        public const short SequenceEventTypeStepTimeOut = 7;
        public const short SequenceEventTypeManualPB = 8;
        public const short SequenceEventTypeMxic = 9;
    }
}
