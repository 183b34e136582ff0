/*
 * Builds one PLC program that records events for each configured sequence and sends them to files.
 * CreateRecordProgram collects constants, local variables and generated Structured Text into a
 * PouBuilder. The generated code reads a timestamp, runs one recorder per sequence into its own
 * event buffer row, copies full or aged rows onto a write queue, and hands the top queue entry to
 * a file writer. The declaration methods and the code methods must use the same variable names,
 * because the emitted text refers to the variables only by name.
 */
namespace Bridelor.DataRecord.Data.Plc;

using Common;
using Project.Model.Types;
using CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using CodeGeneration.Plc.PlcOpenProject;
using Calsavex.PlcOpen.Definition;

using System;
using System.Collections.Generic;

/// <summary>
/// Exists only to generate code; it keeps no state, so each call builds a fresh program from its
/// arguments.
/// </summary>
internal static class DataRecordSequences
{
    /// <summary>
    /// Declarations are added before the code body. The constants list comes first so that
    /// CNT_SEQUENCE, BUFFERSIZE and the limits are declared for the generated text that uses them.
    /// </summary>
    internal static PouBuilder CreateRecordProgram(ProjectSequenceOverview sequenceProjectInfo, Version version, TargetSystemModel targetSystem)
    {
        // The same access attribute is used for the interface attributes and for the variables
        // that should be visible from outside the PLC.
        PlcAccessAttribute access = PlcHelper.GetAttribute(targetSystem);

        // build pou
        PouBuilder pou = PouBuilder.Program("DataRecordSequences");

        pou.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(access));
        pou.AddVariables(CreateDataRecordSequenceLocalVariableDefinitionsConstants(sequenceProjectInfo, access));
        pou.AddVariables(CreateDataRecordSequenceLocalVariableDefinitions(sequenceProjectInfo, access));

        // The general target information is placed at the top of the code body, ahead of the
        // recording logic.
        CodeBuilder codeBuilder = CodeBuilder.New();
        codeBuilder.Append(GeneralCodeInfo.GetGeneralInfo(targetSystem));
        codeBuilder.Append(GenerateDataRecordCode(sequenceProjectInfo, sequenceProjectInfo.ExportFolderPath, targetSystem));


        pou.SetCodeElement(codeBuilder);

        // Each call gets a new random object id, so generating twice from the same input gives two
        // different ids.
        pou.SetObjectId(Guid.NewGuid());
        pou.SetVersionInfo(version);

        return pou;
    }

    /// <summary>
    /// The timestamp part comes before the recorder part, so each recorder call in a cycle receives
    /// the time read in that same cycle.
    /// </summary>
    private static CodeBuilder GenerateDataRecordCode(ProjectSequenceOverview sequenceProjectInfo, string exportFolderPath, TargetSystemModel targetSystem)
    {
        CodeBuilder code = CodeBuilder.New();
       
        code.AddSubCodePart(CreateTimeStampCode());
        code.AddSubCodePart(CreateDataRecordSequenceLocalCode(sequenceProjectInfo, exportFolderPath, targetSystem));
       
        return code;
    }

    /// <summary>
    /// Every value is declared as a local constant, so the generated limits can only change by
    /// regenerating the program.
    /// </summary>
    private static VariableListBuilder CreateDataRecordSequenceLocalVariableDefinitionsConstants(ProjectSequenceOverview sequenceProjectInfo, PlcAccessAttribute plcAccessAttribute)
    {
       
        VariableListBuilder varListBuilder = VariableListBuilder.New("DataRecordSequences").SetInterfaceType(PouInterfaceType.LocalConstant);
        varListBuilder.AddVariable(VarInfo.Int(PlcAccessAttribute.None).SetName("CNT_SEQUENCE").SetIsConstant(true).SetInitValue(sequenceProjectInfo.CountSequences));
        varListBuilder.AddVariable(VarInfo.Int(PlcAccessAttribute.None).SetName("BUFFERSIZE").SetIsConstant(true).SetInitValue(sequenceProjectInfo.BufferSize));
        varListBuilder.AddVariable(VarInfo.Int(PlcAccessAttribute.None).SetName("SIZE_RECORD_BUFFER_SEQUENCE").SetIsConstant(true).SetInitValue(sequenceProjectInfo.SizeRecordBufferSequence));
        varListBuilder.AddVariable(VarInfo.Int(PlcAccessAttribute.None).SetName("STORAGE_WRITE_LIMIT_PERCENT").SetIsConstant(true).SetInitValue(sequenceProjectInfo.STORAGE_WRITE_LIMIT_PERCENT));
        // STORAGE_WRITE_LIMIT_MS is the only constant declared with the target's access attribute.
        // All the other constants use None.
        varListBuilder.AddVariable(VarInfo.Udint(plcAccessAttribute).SetName("STORAGE_WRITE_LIMIT_MS").SetIsConstant(true).SetInitValue(sequenceProjectInfo.STORAGE_WRITE_LIMIT_MS));
        varListBuilder.AddVariable(VarInfo.Dint(PlcAccessAttribute.None).SetName("STORE_TO_FILE_BUFFER_LIMIT").SetIsConstant(true).SetInitValue(sequenceProjectInfo.STORE_TO_FILE_BUFFER_LIMIT));
        varListBuilder.AddVariable(VarInfo.Udint(PlcAccessAttribute.None).SetName("LOCK_EXTERNAL_LIMIT_MS").SetIsConstant(true).SetInitValue(sequenceProjectInfo.LOCK_EXTERNAL_LIMIT_MS));
       
        return varListBuilder;
    } 

    /// <summary>
    /// Declares the state that persists between PLC cycles: lock and write flags, the queue index,
    /// the buffers, the recorder instances and the writer. It also declares two arrays per
    /// sequence, named after its PlcName.
    /// </summary>
    private static VariableListBuilder CreateDataRecordSequenceLocalVariableDefinitions(ProjectSequenceOverview sequenceProjectInfo, PlcAccessAttribute plcAccessAttribute)
    {
        VariableListBuilder varListBuilder = VariableListBuilder.New("DataRecordSequences");
        varListBuilder.AddVariable(VarInfo.Bool(PlcAccessAttribute.None).SetName("xFirstRunDone"));
        varListBuilder.AddVariable(VarInfo.Bool(plcAccessAttribute).SetName("xLock"));
        varListBuilder.AddVariable(VarInfo.Bool(plcAccessAttribute).SetName("xLockExternal"));
        varListBuilder.AddVariable(VarInfo.Udint(PlcAccessAttribute.None).SetName("nLockedExternalsinceMs"));
        varListBuilder.AddVariable(VarInfo.Bool(PlcAccessAttribute.None).SetName("xWriteToFile"));
        varListBuilder.AddVariable(VarInfo.Bool(PlcAccessAttribute.None).SetName("xEmptyBuffer"));
        // diCurrentIndex is the top of the write queue and starts at 0. The generated code
        // increments it before storing, so slot 0 is never filled, and 0 means the queue is empty.
        varListBuilder.AddVariable(VarInfo.Int(plcAccessAttribute).SetName("diCurrentIndex"));
        varListBuilder.AddVariable(VarInfo.Dint(plcAccessAttribute).SetName("iFileNo"));
        varListBuilder.AddVariable(VarInfo.Dint(plcAccessAttribute).SetName("diServiceActivity"));
        varListBuilder.AddVariable(VarInfo.Int(PlcAccessAttribute.None).SetName("iSeq"));
        varListBuilder.AddVariable(VarInfo.Udint(PlcAccessAttribute.None).SetName("nCycleTime_100ns"));
        varListBuilder.AddVariable(VarInfo.Udint(PlcAccessAttribute.None).SetName("nCycleTime_ms"));
        // Holds one live buffer row per sequence, each SizeRecordBufferSequence events long. Row
        // seq is passed to recorderSeq[seq].
        varListBuilder.AddVariable(VarInfo.ArrayOfArrayOfDerived("ST_SeqEvent", sequenceProjectInfo.CountSequences, sequenceProjectInfo.SizeRecordBufferSequence, PlcAccessAttribute.None).SetName("aEventBuffer"));
        // The write queue has BUFFERSIZE rows, matching the queue index limit.
        varListBuilder.AddVariable(VarInfo.ArrayOfArrayOfDerived("ST_SeqEvent", sequenceProjectInfo.BufferSize, sequenceProjectInfo.SizeRecordBufferSequence, plcAccessAttribute).SetName("aEventBufferToWrite"));
        varListBuilder.AddVariable(VarInfo.ArrayDerived("Buffer_RW_Info",0,sequenceProjectInfo.BufferSize,plcAccessAttribute).SetName("aEventBufferToWriteInfo"));
        // Recorder indices run from 0 to CountSequences-1, the same range as the loops in
        // CreateDataRecordSequenceLocalCode.
        varListBuilder.AddVariable(VarInfo.ArrayDerived("FB_SequenceEventRecorder",0,sequenceProjectInfo.CountSequences-1,PlcAccessAttribute.None).SetName("recorderSeq"));
        varListBuilder.AddVariable(VarInfo.Derived("FB_SequenceCsvWriter",PlcAccessAttribute.None,"").SetName("sequenceFileWriter"));
        varListBuilder.AddVariables(CreateTimeStampVariables());

        // Declares aTempHmi and aId for every entry in SequenceInfos. The generated recorder calls
        // refer to these names only for the first CountSequences entries.
        foreach (var seq in sequenceProjectInfo.SequenceInfos)
        {
          varListBuilder.AddVariable(VarInfo.ArrayOfBool(seq.SizeAHmiArray, PlcAccessAttribute.None).SetName("aTempHmi" + seq.PlcName));
          // The byte array is initialised from the sequence Guid, so each recorder receives a
          // fixed id at compile time.
          varListBuilder.AddVariable(VarInfo.ArrayOfByte(CodeGenerationConstants.GuidByteSize, PlcAccessAttribute.None).SetName("aId" + seq.PlcName).SetInitValue(PlcHelper.GuidToPlcInitStringOrder(seq.Id)));
        }

       return varListBuilder;
    }
    
    /// <summary>
    /// Declares the variables written by CreateTimeStampCode. The two lists must keep the same
    /// names.
    /// </summary>
    private static IEnumerable<VarInfo> CreateTimeStampVariables()
    {
      List<VarInfo> varInfo = new List<VarInfo>();
      varInfo.Add(VarInfo.Derived("stMonitoringTimeStamp",PlcAccessAttribute.None,"").SetName("TimeStamp"));
      varInfo.Add(VarInfo.New(ItemChoiceType1.ULINT).SetName("stUTC_Timestamp"));
      varInfo.Add(VarInfo.New(ItemChoiceType1.DINT).SetName("SysTimeRtcHighResult"));
      varInfo.Add(VarInfo.New(ItemChoiceType1.DT).SetName("dtNow"));
      varInfo.Add(VarInfo.New(ItemChoiceType1.TOD).SetName("todNow"));
      varInfo.Add(VarInfo.New(ItemChoiceType1.DATE).SetName("datNow"));
      return varInfo;
    }

    private static CodeListBuilder CreateTimeStampCode()
    {
      CodeListBuilder code = CodeListBuilder.New();
        code.AppendLine("");
        code.AppendLine("SysTimeRtcHighResult := BridelorBasic.SysTimeRtcHighResGet(stUTC_Timestamp);");
        // The code treats the timestamp as milliseconds. Dividing by 1000 gives the seconds count
        // that TO_DT converts.
        code.AppendLine("dtNow := TO_DT(stUTC_Timestamp / 1000);");
        // TO_ULINT(T#1D) is the length of a day in milliseconds, 86400000, so the remainder is the
        // time of day. For example, 90000000 MOD 86400000 = 3600000, which gives TOD 01:00:00.
        code.AppendLine("todNow := TO_TOD(stUTC_Timestamp MOD TO_ULINT(T#1D));");
        code.AppendLine("datNow := TO_DATE(dtNow);");
        code.AppendLine("");
        code.AppendLine("TimeStamp.dtTimeStamp  := dtNow;");
        code.AppendLine("TimeStamp.todTimeStamp := todNow;");
        code.AppendLine("TimeStamp.datTimeStamp := datNow;");
      
        return code;
    } 
    
    /// <summary>
    /// Emits the per-cycle logic in this order: cycle time, one-time reset, recorder calls,
    /// queueing, external lock timer, file writing, drain control, and external lock timeout. The
    /// steps read flags that earlier steps set in the same cycle.
    /// </summary>
    private static CodeListBuilder CreateDataRecordSequenceLocalCode(ProjectSequenceOverview sequenceProjectInfo, string pathCsvFolder, TargetSystemModel targetSystem)
    {
      
      CodeListBuilder code = CodeListBuilder.New();

      // Trims the path and makes sure it ends with a backslash, so that " C:\Data " becomes
      // C:\Data\. It is then wrapped in single quotes to form an ST string literal.
      string folderPath = pathCsvFolder.Trim();
      if (!folderPath.EndsWith('\\'))
      {
        folderPath += "\\";
      }

      string realFilePath = $"'{folderPath}'";

      
      code.AppendLine("");
      if (PlcHelper.IsTwinCat(targetSystem))
      {
        code.AppendLine("nCycleTime_100ns := _TaskInfo[GETCURTASKINDEXEX()].CycleTime;");
        // The TwinCAT task cycle time is in 100 ns units, so dividing by 10000 gives milliseconds.
        // For example, 100000 becomes 10 ms.
        code.AppendLine("nCycleTime_ms := nCycleTime_100ns / 10000;");
      }
      else
      {
        code.AppendLine("nCycleTime_ms := 10; // TODO set correct cycle time");
      }
      code.AppendLine("");
      // xFirstRunDone makes the reset of every recorder happen only in the first cycle after
      // start.
      code.AppendLine("IF xFirstRunDone = FALSE THEN");
      code.AppendLine("");
      for (var seq = 0; seq <sequenceProjectInfo.CountSequences ; seq++)
      {
          code.Indent().AppendLine($"recorderSeq[{seq}].M_Reset();");
      }
      code.AppendLine("");
      code.Indent().AppendLine("xFirstRunDone := TRUE;");
      code.AppendLine("END_IF");
      code.AppendLine("");

      // Indexes SequenceInfos by recorder number, so SequenceInfos must hold at least
      // CountSequences entries in recorder order.
      for (var seq = 0; seq <sequenceProjectInfo.CountSequences; seq++)
      {
          var seqInfo = sequenceProjectInfo.SequenceInfos[seq];
          string tempHmiArray = "aTempHmi" + seqInfo.PlcName;
          string seqId = "aId" + seqInfo.PlcName;
          code.AppendLine("");
          code.AppendLine($"recorderSeq[{seq}](TimeStamp := TimeStamp,");
          code.Indent().AppendLine("stSeqIf := GVL_" + seqInfo.PlcName + ".stSeqIf,");
          code.Indent().AppendLine("stHmiSeqIf := GVL_" + seqInfo.PlcName + "_HMI.stHmiIf,");
          code.Indent().AppendLine("aMatrix := GVL_" + seqInfo.PlcName + "_HMI.aHmi, ");
          // The sequence's own aTempHmi array is passed as the last matrix and persists between
          // cycles, so the recorder can compare the current HMI matrix with the previous one.
          code.Indent().AppendLine("aLastMatrix := " + tempHmiArray + ",");
          code.Indent().AppendLine($"aEventBuffer := aEventBuffer[{seq}],");
          code.Indent().AppendLine("iStepCounter := GVL_" + seqInfo.PlcName + ".iStepcounter,");
          code.Indent().AppendLine("aId := " + seqId + ",");
          code.Indent().AppendLine("nCycleTimeMs := nCycleTime_ms");
          code.AppendLine(");");
      }

      code.AppendLine("");
      code.AppendLine("");
      // New entries are queued only while neither xLock nor xLockExternal is set. During a write,
      // this keeps diCurrentIndex pointing at the entry the writer reads across cycles.
      code.AppendLine("FOR iSeq := 0 TO CNT_SEQUENCE -1 DO");
      code.AppendLine("\t");
      code.AppendLine("\tIF xLock = FALSE AND xLockExternal = FALSE THEN");
      code.AppendLine("\t\t");
      code.AppendLine("\t\tIF recorderSeq[iSeq].diFillLevelPerCent > STORAGE_WRITE_LIMIT_PERCENT OR");
      // Adding iSeq * 100 ms to the time limit staggers the sequences. Recorders reset in the same
      // cycle cross their limits 100 ms apart; for example, with a 60000 ms limit, sequence 2 is
      // queued after more than 60200 ms.
      code.AppendLine("\t\t\t recorderSeq[iSeq].nTimeSinceLastResetMs > (STORAGE_WRITE_LIMIT_MS + (iSeq * 100)) THEN");
      code.AppendLine("\t\t\t");
      // Limits the top index to BUFFERSIZE-1. When the queue is full, the recorder is not reset
      // and keeps filling its row.
      code.AppendLine("\t\t\tIF diCurrentIndex < BUFFERSIZE -1 = TRUE THEN");
      code.AppendLine("\t\t\t");
      code.AppendLine("\t\t\t\tdiCurrentIndex := diCurrentIndex + 1;");
      // The whole row is copied before M_Reset, so the recorder can refill its live row while the
      // copy waits in the queue.
      code.AppendLine("\t\t\t\taEventBufferToWrite[diCurrentIndex] :=  aEventBuffer[iSeq];");
      // Stores one less than the recorder's write index. The writer later receives this value as
      // diUpperWriteIndex.
      code.AppendLine("\t\t\t\taEventBufferToWriteInfo[diCurrentIndex].diWriteIndex := recorderSeq[iSeq].diWriteIndex -1;");
      code.AppendLine("\t\t\t\taEventBufferToWriteInfo[diCurrentIndex].aId := recorderSeq[iSeq].aId;");
      code.AppendLine("\t\t\t\trecorderSeq[iSeq].M_Reset();");
      code.AppendLine("\t\t\t\t");
      code.AppendLine("\t\t\tEND_IF;");
      code.AppendLine("\t\tEND_IF;\t");
      code.AppendLine("\tEND_IF;");
      code.AppendLine("\t");
      code.AppendLine("END_FOR");
      code.AppendLine("");
      code.AppendLine("\t");
      // Counts how long the external lock has been held by adding one cycle time per cycle. The
      // count restarts at 0 as soon as the lock is released.
      code.AppendLine("IF xLockExternal = TRUE THEN");
      code.AppendLine("\tnLockedExternalsinceMs := nLockedExternalsinceMs + nCycleTime_ms;");
      code.AppendLine("ELSE");
      code.AppendLine("\tnLockedExternalsinceMs := 0;");
      code.AppendLine("END_IF");
      code.AppendLine("");
      // Always writes the top entry, diCurrentIndex, so the queue is emptied newest first.
      code.AppendLine("IF xLockExternal = FALSE AND xWriteToFile = TRUE THEN");
      code.AppendLine("\t");
      code.AppendLine("\t\txLock := TRUE;\t\t");
      code.AppendLine("\t\tsequenceFileWriter( ");
      code.AppendLine("\t\t\txEnable := TRUE,");
      code.AppendLine("\t\t\taId := aEventBufferToWriteInfo[diCurrentIndex].aId, ");
      code.AppendLine("\t\t\tsTargetFolderPath := " + realFilePath + ",");
      code.AppendLine("\t\t\taEventBuffer := aEventBufferToWrite[diCurrentIndex],");
      code.AppendLine("\t\t\tiFileNo := iFileNo,");
      code.AppendLine("\t\t\tdiUpperWriteIndex := aEventBufferToWriteInfo[diCurrentIndex].diWriteIndex);");
      code.AppendLine("");
      code.AppendLine("          xWriteToFile := TRUE;");
      code.AppendLine("");
      // The entry is popped once the writer has finished, also when only closing the file failed,
      // since its rows are written then. After an error before the finish, the writer is reset
      // once it has closed its file, and only then is xLock released, so the entry is retried.
      code.AppendLine("\t\tIF sequenceFileWriter.xFinished = TRUE THEN");
      code.AppendLine("\t\t\tsequenceFileWriter.M_Reset();");
      code.AppendLine("\t\t\txLock := FALSE;");
      code.AppendLine("\t\t\txWriteToFile := FALSE;");
      code.AppendLine("\t\t\tiFileNo := iFileNo + 1;");
      code.AppendLine("\t\t\t");
      code.AppendLine("\t\t\tIF diCurrentIndex >= 1 THEN");
      code.AppendLine("\t\t\t\tdiCurrentIndex := diCurrentIndex - 1;");
      code.AppendLine("\t\t\tEND_IF");
      code.AppendLine("\t\tEND_IF;");
      code.AppendLine("\t\tIF sequenceFileWriter.xError THEN");
      code.AppendLine("\t\t\tsequenceFileWriter.M_Reset();");
      code.AppendLine("\t\t\tIF NOT sequenceFileWriter.xError THEN");
      code.AppendLine("\t\t\t\txLock := FALSE;");
      code.AppendLine("\t\t\tEND_IF;");
      code.AppendLine("\t\tEND_IF;");
      code.AppendLine("\t\t");
      code.AppendLine("END_IF;");
      code.AppendLine("");
      code.AppendLine("");
      code.AppendLine("");
      // Together with the next check, this works as hysteresis. Draining starts only when the
      // queue grows past STORE_TO_FILE_BUFFER_LIMIT and continues until it is empty. For example,
      // with a limit of 5, reaching index 6 starts writing, and writing goes on down to 0.
      code.AppendLine("IF diCurrentIndex > STORE_TO_FILE_BUFFER_LIMIT AND xWriteToFile = FALSE THEN");
      code.AppendLine("\txEmptyBuffer := TRUE;");
      code.AppendLine("END_IF");
      code.AppendLine("");
      code.AppendLine("IF diCurrentIndex <= 0 THEN");
      code.AppendLine("\txEmptyBuffer := FALSE;");
      code.AppendLine("END_IF");
      code.AppendLine("");
      // xWriteToFile is recomputed here every cycle, so the values set in the write block last
      // only until this point.
      code.AppendLine("IF diCurrentIndex > 0 AND xEmptyBuffer THEN\t");
      code.AppendLine("\txWriteToFile := TRUE;");
      code.AppendLine("ELSE\t\t\t\t");
      code.AppendLine("\txWriteToFile := FALSE;\t\t\t\t");
      code.AppendLine("END_IF");
      code.AppendLine("");
      // Clears an external lock that has been held longer than LOCK_EXTERNAL_LIMIT_MS. For
      // example, at 10 ms per cycle with a limit of 5000, the lock is cleared in the cycle where
      // the count reaches 5010.
      code.AppendLine("IF nLockedExternalsinceMs > LOCK_EXTERNAL_LIMIT_MS THEN");
      code.AppendLine("\txLockExternal := FALSE; ");
      code.AppendLine("END_IF");
      code.AppendLine("");
      code.AppendLine("");

      return code;
    }
}
