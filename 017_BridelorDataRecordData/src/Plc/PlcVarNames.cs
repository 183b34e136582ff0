/*
 * Collects the string names of variables, step constants, modes, function block instances and
 * types, grouped by blank lines. Most values repeat their C# identifier exactly, so the text is
 * what any consumer receives; renaming an identifier leaves its value unchanged, and changing a
 * value changes the emitted name. Several type and block names carry the same text as constants in
 * CodeGenerationConstants.
 */
namespace Bridelor.DataRecord.Data.Plc
{
    internal static class PlcVarNames
    {
        internal const string CSV_BUFFER_LENGTH = "CSV_BUFFER_LENGTH";

        /// <summary>
        /// The eight STEP_ names are listed from idle through file open, CSV header, CSV lines,
        /// write and close to finished, with error last; each value is distinct, so no two of them
        /// yield the same name.
        /// </summary>
        internal const string STEP_IDLE = "STEP_IDLE";
        internal const string STEP_FILE_OPEN = "STEP_FILE_OPEN";
        internal const string STEP_BUILD_CSV_HEADER = "STEP_BUILD_CSV_HEADER";
        internal const string STEP_BUILD_CSV_LINES = "STEP_BUILD_CSV_LINES";
        internal const string STEP_FILE_WRITE = "STEP_FILE_WRITE";
        internal const string STEP_FILE_CLOSE = "STEP_FILE_CLOSE";
        internal const string STEP_FINISHED = "STEP_FINISHED";
        internal const string STEP_ERROR = "STEP_ERROR";

        /// <summary>
        /// The last four names are spelled exactly like properties of ProjectSequenceOverview, and
        /// the first three parallel CountSequences, BufferSize and SizeRecordBufferSequence, so
        /// renaming either side breaks that match.
        /// </summary>
        internal const string CNT_SEQUENCE = "CNT_SEQUENCE";
        internal const string BUFFERSIZE = "BUFFERSIZE";
        internal const string SIZE_RECORD_BUFFER_SEQUENCE = "SIZE_RECORD_BUFFER_SEQUENCE";
        internal const string STORAGE_WRITE_LIMIT_PERCENT = "STORAGE_WRITE_LIMIT_PERCENT";
        internal const string STORAGE_WRITE_LIMIT_MS = "STORAGE_WRITE_LIMIT_MS";
        internal const string STORE_TO_FILE_BUFFER_LIMIT = "STORE_TO_FILE_BUFFER_LIMIT";
        internal const string LOCK_EXTERNAL_LIMIT_MS = "LOCK_EXTERNAL_LIMIT_MS";

        internal const string xFirstRunDone = "xFirstRunDone";
        internal const string xLock = "xLock";
        internal const string xLockExternal = "xLockExternal";
        internal const string xWriteToFile = "xWriteToFile";
        internal const string xEmptyBuffer = "xEmptyBuffer";

        internal const string diCurrentIndex = "diCurrentIndex";
        internal const string iSeq = "iSeq";
        internal const string TimeStamp = "TimeStamp";
        internal const string stUTC_Timestamp = "stUTC_Timestamp";
        internal const string SysTimeRtcHighResult = "SysTimeRtcHighResult";
        internal const string dtNow = "dtNow";
        internal const string todNow = "todNow";
        internal const string datNow = "datNow";
        internal const string nCycleTime_100ns = "nCycleTime_100ns";
        internal const string nCycleTime_ms = "nCycleTime_ms";
        internal const string aEventBuffer = "aEventBuffer";
        internal const string aEventBufferToWrite = "aEventBufferToWrite";
        internal const string aEventBufferToWriteInfo = "aEventBufferToWriteInfo";
        internal const string recorderSeq = "recorderSeq";
        internal const string sequenceFileWriter = "sequenceFileWriter";

        internal const string aTempHmi = "aTempHmi";
        internal const string nLockedExternalsinceMs = "nLockedExternalsinceMs";
        internal const string iFileNo = "iFileNo";

        internal const string diServiceActivity = "diServiceActivity";
        internal const string aId = "aId";
        internal const string diWriteIndex = "diWriteIndex";
        internal const string aValue = "aValue";
        internal const string abHexLookup = "abHexLookup";
        internal const string abGuidHexBuf = "abGuidHexBuf";
        internal const string sGuidAsString = "sGuidAsString";
        internal const string sDtRaw = "sDtRaw";
        internal const string sTimestamp = "sTimestamp";
        internal const string diTodMs = "diTodMs";

        internal const string sFilePrefix = "sFilePrefix";
        internal const string sFileName = "sFileName";

        internal const string xEnable = "xEnable";
        internal const string sTargetFolderPath = "sTargetFolderPath";
        internal const string diUpperWriteIndex = "diUpperWriteIndex";
        internal const string xBusy = "xBusy";
        internal const string xFileOpen = "xFileOpen";
        internal const string xError = "xError";
        internal const string xErrorId = "xErrorId";
        internal const string xFinished = "xFinished";
        internal const string diFilesWritten = "diFilesWritten";
        internal const string iStep = "iStep";

        internal const string fbFileOpen = "fbFileOpen";
        internal const string fbFileWrite = "fbFileWrite";
        internal const string fbFileClose = "fbFileClose";
        internal const string sFullFilePath = "sFullFilePath";
        internal const string aCsvBuffer = "aCsvBuffer";
        internal const string diCsvLen = "diCsvLen";
        internal const string sLine = "sLine";
        internal const string iLineLen = "iLineLen";
        internal const string hFile = "hFile";

        /// <summary>
        /// The eight mode names follow the order of the non-None SequenceMode members and the
        /// SequenceMode constants in RawDataInfos, from manual release to automatic selected.
        /// </summary>
        internal const string MODE_MAN_RELEASE = "MODE_MAN_RELEASE";
        internal const string MODE_AUTO_RELEASE = "MODE_AUTO_RELEASE";
        internal const string MODE_SINGLE_STEP_ON = "MODE_SINGLE_STEP_ON";
        internal const string MODE_EOC_ON = "MODE_EOC_ON";
        internal const string MODE_EOC_REACHED = "MODE_EOC_REACHED";
        internal const string MODE_GHOST_MODE = "MODE_GHOST_MODE";
        internal const string MODE_READY2START = "MODE_READY2START";
        internal const string MODE_AUTO_SELECTED = "MODE_AUTO_SELECTED";

        internal const string stSeqIf = "stSeqIf";
        internal const string stHmiSeqIf = "stHmiSeqIf";
        internal const string iStepCounter = "iStepCounter";
        internal const string nCycleTimeMs = "nCycleTimeMs";
        internal const string aMatrix = "aMatrix";
        internal const string aLastMatrix = "aLastMatrix";
        internal const string xOverflow = "xOverflow";
        internal const string diFillLevelPerCent = "diFillLevelPerCent";
        internal const string nTimeSinceLastResetMs = "nTimeSinceLastResetMs";
        /// <summary>
        /// These trigger instance names sit beside the R_TRIG type name in this class; there is one
        /// for each of seven mode names plus one for step timeout.
        /// </summary>
        internal const string fbTrigManualReleased = "fbTrigManualReleased";
        internal const string fbTrigAutoReleased = "fbTrigAutoReleased";
        internal const string fbTrigAutoSelected = "fbTrigAutoSelected";
        internal const string fbTrigSingleStepOn = "fbTrigSingleStepOn";
        internal const string fbTrigEocReached = "fbTrigEocReached";
        internal const string fbTrigEocOn = "fbTrigEocOn";
        internal const string fbTrigGhostMode = "fbTrigGhostMode";
        internal const string fbTrigReady2Start = "fbTrigReady2Start";
        internal const string fbTrigStepTimeout = "fbTrigStepTimeout";
        internal const string xReady2Start = "xReady2Start";

        internal const string i = "i";
        internal const string diBufferMaxIndex = "diBufferMaxIndex";
        internal const string iStepCounterPrev = "iStepCounterPrev";
        internal const string iReturn = "iReturn";
        internal const string xTestEvent = "xTestEvent";
        internal const string eventType = "eventType";
        /// <summary>
        /// C# treats info1 and Info1, and info2 and Info2, as separate constants with different
        /// text; a consumer that compares names while ignoring case would see each pair as one
        /// name.
        /// </summary>
        internal const string info1 = "info1";
        internal const string info2 = "info2";
        internal const string iLogEventType = "iLogEventType";
        internal const string Info1 = "Info1";
        internal const string Info2 = "Info2";
        internal const string diIndex = "diIndex";
        internal const string lastIndex = "lastIndex";
        internal const string iGuidByte = "iGuidByte";
        internal const string xxx = "TODO FIX";

        /// <summary>
        /// These four values match CodeGenerationConstants.SequenceEventName,
        /// DataTypeBufferInfoName, FunctionBlockSequenceEventRecorderName and
        /// FunctionBlockSequenceCsvWriterName character for character.
        /// </summary>
        internal const string ST_SeqEvent = "ST_SeqEvent";
        internal const string Buffer_RW_Info = "Buffer_RW_Info";

        internal const string FB_SequenceEventRecorder = "FB_SequenceEventRecorder";
        internal const string FB_SequenceCsvWriter = "FB_SequenceCsvWriter";
        internal const string stMonitoringTimeStamp = "stMonitoringTimeStamp";

        /// <summary>
        /// R_TRIG is the rising-edge trigger function block defined by IEC 61131-3.
        /// </summary>
        internal const string R_TRIG = "R_TRIG";
        /// <summary>
        /// Has the same text as CodeGenerationConstants.EnumTypLogEventSequenceName.
        /// </summary>
        internal const string E_LogEventType_SEQ = "E_LogEventType_SEQ";
    }
}
