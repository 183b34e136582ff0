/*
 * Fixed name strings for a folder, data types, an enum, functions and function blocks, plus two
 * sizes; several values appear word for word in PlcVarNames, so both places must change together.
 */
namespace Bridelor.DataRecord.Data.Plc
{
    internal static class CodeGenerationConstants
    {
        internal const string DataRecordFolderName = "Data_Record";
        internal const string DataRecordTypeName = "DataRecordSequences";
        internal const string DataTypeBufferInfoName = "Buffer_RW_Info";
        internal const string EnumTypLogEventSequenceName = "E_LogEventType_SEQ";
        internal const string FunctionGuidToStringName = "GuidToString";
        internal const string FunctionTimeStampMsToStringName = "TimeStampMsToString";
        internal const string FunctionToCsvFileName = "ToCsvFileName";

        internal const string FunctionBlockSequenceCsvWriterName = "FB_SequenceCsvWriter";
        internal const string FunctionBlockSequenceEventRecorderName = "FB_SequenceEventRecorder";

        internal const string SequenceEventName = "ST_SeqEvent";

        /// <summary>
        /// A Guid is 16 bytes, which is the length Guid.ToByteArray returns.
        /// </summary>
        internal const int GuidByteSize = 16;
        internal const int SIZE_CACHE = 10;
    }
}
