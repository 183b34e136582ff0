/*
 * Generates the PLCopen definition of a sequence event recorder function block in structured text:
 * a table of mode-code constants, the interface variables, a cyclic body and two methods. On each
 * call the body works out the buffer limit and fill level and runs edge triggers on sequence and
 * HMI flags. It then turns rising edges, step-counter changes and newly set matrix bits into
 * records through M_AppendEvent. M_AppendEvent and M_Reset share the write index, overflow flag
 * and elapsed time with the body. Appends compare against the diBufferMaxIndex that the body sets,
 * so the body must run at least once before M_Reset can record anything.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.DataRecord.Data.Plc;

internal static class EventRecorderSequences
{
    /// <summary>
    /// Builds the block's declarations, body and methods, then stamps it with a new object id and
    /// the given version. The id comes from Guid.NewGuid, so two generations of the same version
    /// carry different ids.
    /// </summary>
    internal static PouBuilder CreateSequenceEventRecorderFunctionBlock(Version version)
    {
        var pouBuilder = PouBuilder.FunctionBlock("FB_SequenceEventRecorder");

        pouBuilder.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(PlcAccessAttribute.NoAttribute));

        // These mode codes go into info1 of ModeChange events. M_Reset writes the same numbers as
        // the literals 1, 8 and 2, so changing a value here means changing it there as well.
        var varListConstants = VariableListBuilder
            .New()
            .SetInterfaceType(PouInterfaceType.LocalConstant);
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_MAN_RELEASE")
                .SetInitValue(1)
        );
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_AUTO_RELEASE")
                .SetInitValue(2)
        );
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_SINGLE_STEP_ON")
                .SetInitValue(3)
        );
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_EOC_ON")
                .SetInitValue(4)
        );
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_EOC_REACHED")
                .SetInitValue(5)
        );
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_GHOST_MODE")
                .SetInitValue(6)
        );
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_READY2START")
                .SetInitValue(7)
        );
        varListConstants.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetIsConstant(true)
                .SetName("MODE_AUTO_SELECTED")
                .SetInitValue(8)
        );

        // Input interface variables: the caller supplies the time stamp, the sequence and HMI
        // interface structures, the step counter and the byte id that goes into every record.
        var varListInOut = VariableListBuilder
            .New()
            .SetInterfaceType(PouInterfaceType.Input);
        varListInOut.AddVariable(
            VarInfo
                .Derived("stMonitoringTimeStamp", PlcAccessAttribute.NoAttribute)
                .SetName("TimeStamp")
        );
        varListInOut.AddVariable(
            VarInfo
                .Derived("stSequenceInterface", PlcAccessAttribute.NoAttribute)
                .SetName("stSeqIf")
        );
        varListInOut.AddVariable(
            VarInfo
                .Derived("stHmiSequence", PlcAccessAttribute.NoAttribute)
                .SetName("stHmiSeqIf")
        );
        varListInOut.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetName("iStepCounter")
        );
        // Sized by GuidByteSize; M_AppendEvent copies the whole array into the aId field of each
        // record.
        varListInOut.AddVariable(
            VarInfo
                .ArrayOfByte(CodeGenerationConstants.GuidByteSize, PlcAccessAttribute.NoAttribute)
                .SetName("aId")
        );
        // Starts at 10; the body adds this amount to the elapsed time on every call.
        varListInOut.AddVariable(
            VarInfo
                .Udint(PlcAccessAttribute.NoAttribute)
                .SetName("nCycleTimeMs")
                .SetInitValue(10)
        );

        // In-out arrays declared without a fixed length, so the block works on the caller's
        // storage and reads its size through UPPER_BOUND. aLastMatrix is indexed over the bounds
        // of aMatrix, so it needs at least as many elements.
        var varListInput = VariableListBuilder
            .New()
            .SetInterfaceType(PouInterfaceType.InOutput);
        varListInput.AddVariable(
            VarInfo
                .ArrayDerivedPointer("ST_SeqEvent", PlcAccessAttribute.NoAttribute)
                .SetName("aEventBuffer")
        );
        varListInput.AddVariable(
            VarInfo
                .ArrayDerivedPointer("BOOL", PlcAccessAttribute.NoAttribute)
                .SetName("aMatrix")
        );
        varListInput.AddVariable(
            VarInfo
                .ArrayDerivedPointer("BOOL", PlcAccessAttribute.NoAttribute)
                .SetName("aLastMatrix")
        );

        // diWriteIndex is both an output and the next free slot that M_AppendEvent writes.
        // xOverflow latches TRUE when an append finds the buffer full.
        var varListOutput = VariableListBuilder
            .New()
            .SetInterfaceType(PouInterfaceType.Output);
        varListOutput.AddVariable(
            VarInfo
                .Bool(PlcAccessAttribute.NoAttribute)
                .SetName("xOverflow")
        );
        varListOutput.AddVariable(
            VarInfo
                .Dint(PlcAccessAttribute.NoAttribute)
                .SetName("diFillLevelPerCent")
        );
        varListOutput.AddVariable(
            VarInfo
                .Udint(PlcAccessAttribute.NoAttribute)
                .SetName("nTimeSinceLastResetMs")
        );
        varListOutput.AddVariable(
            VarInfo
                .Dint(PlcAccessAttribute.NoAttribute)
                .SetName("diWriteIndex")
        );

        // Locals that keep their values between calls: one R_TRIG per watched flag, the previous
        // step counter and the cached buffer upper bound.
        var varList = VariableListBuilder
            .New()
            .SetInterfaceType(PouInterfaceType.Local);
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigManualReleased")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigAutoReleased")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigAutoSelected")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigSingleStepOn")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigEocReached")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigEocOn")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigGhostMode")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigReady2Start")
        );
        varList.AddVariable(
            VarInfo
                .Derived("R_TRIG", PlcAccessAttribute.NoAttribute)
                .SetName("fbTrigStepTimeout")
        );
        varList.AddVariable(
            VarInfo
                .Bool(PlcAccessAttribute.NoAttribute)
                .SetName("xReady2Start")
        );
        varList.AddVariable(
            VarInfo
                .Dint(PlcAccessAttribute.NoAttribute)
                .SetName("i")
        );
        varList.AddVariable(
            VarInfo
                .Dint(PlcAccessAttribute.NoAttribute)
                .SetName("diBufferMaxIndex")
        );
        // Starts at 0, so the first qualifying step change with a nonzero counter is logged with
        // info2 = 0.
        varList.AddVariable(
            VarInfo
                .Int(PlcAccessAttribute.NoAttribute)
                .SetName("iStepCounterPrev")
        );
        varList.AddVariable(
            VarInfo
                .Udint(PlcAccessAttribute.NoAttribute)
                .SetName("iReturn")
        );
        varList.AddVariable(
            VarInfo
                .Bool(PlcAccessAttribute.NoAttribute)
                .SetName("xTestEvent")
        );

        pouBuilder.AddVariables(varListConstants);
        pouBuilder.AddVariables(varListInOut);
        pouBuilder.AddVariables(varListInput);
        pouBuilder.AddVariables(varListOutput);
        pouBuilder.AddVariables(varList);

        var code = CodeBuilder.New();
        code.AppendLine("");
        code.AppendLine("");
        code.AppendLine("");
        // The upper bound is recomputed on every call and cached for M_AppendEvent. The fill level
        // uses the write index as it stood before this call's appends, and it keeps its old value
        // when the bound is 0, which avoids a division by zero. Example: diWriteIndex 25 with
        // bound 100 gives 25.0 / 100.0 * 100 = 25 percent, and a full buffer reads 100.
        code.AppendLine("diBufferMaxIndex := TO_DINT(UPPER_BOUND(aEventBuffer, 1));");
        code.AppendLine("IF diBufferMaxIndex > 0 THEN");
        code.AppendLine("\tdiFillLevelPerCent := REAL_TO_DINT(( DINT_TO_REAL(diWriteIndex) / DINT_TO_REAL( diBufferMaxIndex) ) *100);");
        code.AppendLine("END_IF\t");

        code.AppendLine("");
        code.AppendLine("// ------------------------------------------------------------");
        code.AppendLine("// Edge detection on sequence-interface flags");
        code.AppendLine("// ------------------------------------------------------------");
        // Each R_TRIG sets Q only for the call in which its CLK input goes from FALSE to TRUE. The
        // triggers must run before their Q outputs are tested below, so that each flag yields one
        // event per rising edge and not one per cycle.
        code.AppendLine("fbTrigManualReleased(CLK := stSeqIf.xSeqManualReleased);");
        code.AppendLine("fbTrigAutoReleased(CLK := stSeqIf.xSeqAutomaticReleased);");
        code.AppendLine("fbTrigSingleStepOn(CLK := stHmiSeqIf.xHmiPbSingleStepOn);");
        code.AppendLine("fbTrigEocReached(CLK := stSeqIf.xSeqEndOfCycleReached);");
        code.AppendLine("fbTrigGhostMode(CLK := stHmiSeqIf.xHmiPbGhostModeRelease);");
        // The rising edge of this AND marks the call in which the second of the two no-fault flags
        // has just become TRUE.
        code.AppendLine("xReady2Start := stSeqIf.xNoCMZFault AND stSeqIf.xSeqNoInterlockFault;");
        code.AppendLine("fbTrigReady2Start(CLK := xReady2Start);");
        code.AppendLine("fbTrigStepTimeout(CLK := stHmiSeqIf.xHmiMsgStepTimeout);");
        code.AppendLine("fbTrigAutoSelected(CLK := stSeqIf.xSeqAutomaticModeSelected);");

        code.AppendLine("");
        code.AppendLine("");
        // Grows by nCycleTimeMs on each call, so it tracks real time only if the block runs once
        // per cycle of that length. As a UDINT it wraps to zero after 2^32 ms, about 49.7 days,
        // unless M_Reset clears it first.
        code.AppendLine("nTimeSinceLastResetMs := nTimeSinceLastResetMs + nCycleTimeMs;");

        code.AppendLine("");
        // While xTestEvent is TRUE, a record that matches a manual-release ModeChange is appended
        // on every call, not just on an edge. Each cycle adds one entry until the buffer
        // overflows.
        code.AppendLine("IF xTestEvent = TRUE THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_MAN_RELEASE, info2 := -1);");
        code.AppendLine("");
        code.AppendLine("END_IF");

        code.AppendLine("");
        code.AppendLine("// ------------------------------------------------------------");
        code.AppendLine("// ModeChange sub-events");
        code.AppendLine("// ------------------------------------------------------------");
        // Several flags can rise in the same call. Their events are then appended in this fixed
        // order, all with the same time stamp and info2 = -1.
        code.AppendLine("IF fbTrigManualReleased.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_MAN_RELEASE, info2 := -1);");
        code.AppendLine("END_IF");
        code.AppendLine("IF fbTrigAutoReleased.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_AUTO_RELEASE, info2 := -1);");
        code.AppendLine("END_IF");
        code.AppendLine("IF fbTrigSingleStepOn.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_SINGLE_STEP_ON, info2 := -1);");
        code.AppendLine("END_IF");
        code.AppendLine("IF fbTrigEocReached.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_EOC_REACHED, info2 := -1);");
        code.AppendLine("END_IF");
        code.AppendLine("IF fbTrigGhostMode.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_GHOST_MODE, info2 := -1);");
        code.AppendLine("END_IF");
        code.AppendLine("IF fbTrigReady2Start.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_READY2START, info2 := -1);");
        code.AppendLine("END_IF");
        code.AppendLine("IF fbTrigAutoSelected.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := MODE_AUTO_SELECTED, info2 := -1);");
        code.AppendLine("END_IF");

        code.AppendLine("");
        code.AppendLine("// ------------------------------------------------------------");
        code.AppendLine("// STEP_CHANGE");
        code.AppendLine("// ------------------------------------------------------------");
        // iStepCounterPrev is updated only when an event is written, so a step change made while
        // not released for automatic, or during a jump or decision, is not lost. It is logged on
        // the next qualifying call against the old value. Example: prev 3, counter moves to 5 with
        // xJump set, so nothing is logged; once xJump clears, the record is info1 = 5, info2 = 3.
        code.AppendLine("IF iStepCounter <> iStepCounterPrev");
        code.AppendLine("\tAND stSeqIf.xSeqAutomaticReleased");
        code.AppendLine("\tAND NOT stSeqIf.xJump");
        code.AppendLine("\tAND NOT stSeqIf.xDecision THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.StepChange,");
        code.AppendLine("\t\tinfo1 := TO_DINT(iStepCounter), info2 := TO_DINT(iStepCounterPrev));");
        code.AppendLine("\tiStepCounterPrev := iStepCounter;");
        code.AppendLine("END_IF");

        code.AppendLine("");
        code.AppendLine("// ------------------------------------------------------------");
        code.AppendLine("// StepTimeOut");
        code.AppendLine("// ------------------------------------------------------------");
        // Logs the step that is active at the moment the timeout message rises.
        code.AppendLine("IF fbTrigStepTimeout.Q THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.StepTimeOut,");
        code.AppendLine("\t\tinfo1 := TO_DINT(iStepCounter), info2 := -1);");
        code.AppendLine("END_IF");

        code.AppendLine("");
        code.AppendLine("// ------------------------------------------------------------");
        code.AppendLine("// Zone deviationsGuidAsString via aMatrix rising-edge detection");
        code.AppendLine("// Even bit index  -> Lamp   (Interlock or SequenceCheck)");
        code.AppendLine("// Odd bit index   -> Paircheck");
        code.AppendLine("// Event type isGuidAsString chosen from the sequence-interface fault context");
        code.AppendLine("// ------------------------------------------------------------");
        // Indices 0 to 10 fail the i > 10 test and never produce events. A newly set bit is logged
        // as Interlock when an interlock fault is active under automatic release. Otherwise it is
        // logged as SequenceCheck when the matrix-no-zero, no-interlock-fault and
        // automatic-release flags all hold. If neither case applies, the edge passes without a
        // record. Example: aMatrix[12] turning TRUE with xSeqInterlockFault and
        // xSeqAutomaticReleased set gives Interlock with info1 = 12.
        code.AppendLine("FOR i := 0 TO TO_DINT(UPPER_BOUND(aMatrix, 1)) DO");
        code.AppendLine("\tIF i > 10 AND aMatrix[i] AND NOT aLastMatrix[i] THEN");
        code.AppendLine("\t\tIF stSeqIf.xSeqInterlockFault AND stSeqIf.xSeqAutomaticReleased THEN");
        code.AppendLine("\t\t\tM_AppendEvent(");
        code.AppendLine("\t\t\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\t\t\teventType := E_LogEventType_SEQ.Interlock, info1 := i, info2 := -1);");
        code.AppendLine("\t\tELSIF stSeqIf.xSeqMatrixNoZero");
        code.AppendLine("\t\t\tAND stSeqIf.xSeqNoInterlockFault");
        code.AppendLine("\t\t\tAND stSeqIf.xSeqAutomaticReleased THEN");
        code.AppendLine("\t\t\tM_AppendEvent(");
        code.AppendLine("\t\t\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\t\t\teventType := E_LogEventType_SEQ.SequenceCheck, info1 := i, info2 := -1);");
        code.AppendLine("\t\tEND_IF");
        code.AppendLine("\tEND_IF");
        code.AppendLine("END_FOR");

        code.AppendLine("");
        code.AppendLine("");
        // The copy runs as a separate pass after all the comparisons, so each index is compared
        // with its value from the previous call. Each edge is consumed here even when no event was
        // written for it.
        code.AppendLine("FOR i := 0 TO TO_DINT(UPPER_BOUND(aMatrix, 1)) DO");
        code.AppendLine("\taLastMatrix[i] := aMatrix[i];");
        code.AppendLine("END_FOR");

        code.AppendLine("");
        code.AppendLine("");
        // M_AppendEvent is called by name from the body and from M_Reset, so its name and
        // parameter list must match those calls.
        pouBuilder.AddMethod(CreateResetMethodRecord());
        pouBuilder.AddMethod(CreateAppendEventMethodRecord());

        pouBuilder.SetCodeElement(code);
        pouBuilder.SetObjectId(Guid.NewGuid());
        pouBuilder.SetVersionInfo(version);
        return pouBuilder;
    }

    /// <summary>
    /// Builds M_Reset. It empties the buffer logically by resetting the write index and the overflow
    /// flag, without clearing the stored entries. It then records the current mode as the first new events, using
    /// info2 = 0 instead of -1 to mark them as state after a reset.
    /// </summary>
    private static FBMethodBuilder CreateResetMethodRecord()
    {
        var builder = FBMethodBuilder.Method("M_Reset");
        var code = CodeBuilder.New();
        code.AppendLine("");

        // The elapsed time restarts along with the index. Later appends overwrite the old records
        // starting again at slot 0.
        code.AppendLine("diWriteIndex := 0;");
        code.AppendLine("nTimeSinceLastResetMs := 0;");
        code.AppendLine("xOverflow := FALSE;");

        code.AppendLine("");
        // Manual release takes precedence: the RETURN ends the method after this one event.
        // Example: manual released and automatic selected both TRUE yield only info1 = 1, info2 =
        // 0.
        code.AppendLine("IF stSeqIf.xSeqManualReleased = TRUE THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := 1, info2 := 0);");
        code.AppendLine("\t\tRETURN;");
        code.AppendLine("END_IF");

        code.AppendLine("");
        code.AppendLine("");
        // With automatic selected, the method logs code 8, and then code 2 when automatic release
        // is also TRUE. If none of the three flags is set, the buffer stays empty after the reset.
        code.AppendLine("IF stSeqIf.xSeqAutomaticModeSelected = TRUE THEN");
        code.AppendLine("\tM_AppendEvent(");
        code.AppendLine("\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := 8, info2 := 0);");
        code.AppendLine("\t\t");
        code.AppendLine("\tIF stSeqIf.xSeqAutomaticReleased = TRUE THEN");
        code.AppendLine("\t\tM_AppendEvent(");
        code.AppendLine("\t\t\taEventBuffer := aEventBuffer,");
        code.AppendLine("\t\t\teventType := E_LogEventType_SEQ.ModeChange, info1 := 2, info2 := 0);");
        code.AppendLine("\tEND_IF");
        code.AppendLine("\t\t");
        code.AppendLine("END_IF");

        code.AppendLine("");
        code.AppendLine("");

        builder.SetCodeElement(code);
        return builder;
    }

    private static FBMethodBuilder CreateAppendEventMethodRecord()
    {
        // Takes the buffer as an in-out argument but reads the write index, its limit, the time
        // stamp and aId from the block's own variables. The result is TRUE when a record was
        // stored and FALSE on overflow, and the calls in this block discard it.
        var builder = FBMethodBuilder.Method("M_AppendEvent");

        var varListInput = VariableListBuilder
            .New()
            .SetInterfaceType(PouInterfaceType.InOutput);
        varListInput.AddVariable(
            VarInfo
                .ArrayDerivedPointer("ST_SeqEvent", PlcAccessAttribute.NoAttribute)
                .SetName("aEventBuffer")
        );

        var varList = VariableListBuilder
            .New()
            .SetInterfaceType(PouInterfaceType.Input);
        varList.AddVariable(
            VarInfo
                .Derived("E_LogEventType_SEQ", PlcAccessAttribute.NoAttribute)
                .SetName("eventType")
        );
        varList.AddVariable(
            VarInfo
                .Dint(PlcAccessAttribute.NoAttribute)
                .SetName("info1")
        );
        varList.AddVariable(
            VarInfo
                .Dint(PlcAccessAttribute.NoAttribute)
                .SetName("info2")
        );

        builder.AddVariables(varListInput);
        builder.AddVariables(varList);

        var code = CodeBuilder.New();

        code.AppendLine("");
        code.AppendLine("");
        // The last valid index is never written, so a buffer with upper bound N holds N entries (0
        // to N-1). Once full, every later call fails and xOverflow stays TRUE until M_Reset.
        code.AppendLine("IF diWriteIndex >= diBufferMaxIndex THEN");
        code.Indent().AppendLine("xOverflow := TRUE;");
        code.Indent().AppendLine("M_AppendEvent := FALSE;");
        code.Indent().AppendLine("RETURN;");
        code.AppendLine("END_IF");

        code.AppendLine("");
        // Fills the slot at the current index before advancing. Example: diWriteIndex 3 writes
        // slot 3 and leaves the index at 4.
        code.AppendLine("aEventBuffer[diWriteIndex].TimeStamp := TimeStamp;");
        code.AppendLine("aEventBuffer[diWriteIndex].aId := aId;");
        code.AppendLine("aEventBuffer[diWriteIndex].iLogEventType := eventType;");
        code.AppendLine("aEventBuffer[diWriteIndex].Info1 := info1;");
        code.AppendLine("aEventBuffer[diWriteIndex].Info2 := info2;");

        code.AppendLine("");
        // Advancing only after a write keeps diWriteIndex equal to the number of stored records,
        // which is the value the fill-level calculation divides.
        code.AppendLine("diWriteIndex := diWriteIndex + 1;");

        code.AppendLine("");
        code.AppendLine("");
        code.AppendLine("M_AppendEvent := TRUE;");

        code.AppendLine("");
        code.AppendLine("");
        builder.SetCodeElement(code);

        return builder;
    }
}
