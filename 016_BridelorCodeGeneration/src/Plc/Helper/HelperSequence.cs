/*
 * Builds the PLC project items for one step sequence as PLCopen builders and Structured Text.
 * GenerateSequenceProjectItems is the entry point: it creates the sequence program, the input and
 * output mapping programs (with simulation copies when enabled) and the sequence GVLs, and puts
 * them all into one folder. GenerateSequenceCode assembles the program body from sections in a
 * fixed order, and Structured Text runs top to bottom each cycle, so a later section sees counters
 * and flags that earlier ones wrote. Generated code and generated GVLs are linked only by variable
 * names such as stSeqIf, iStepCounter, aHmi and aHmiStored.
 */
using Calsavex.Shared.Types.Extensions;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Extensions;
using Bridelor.CodeGeneration.Plc.Code;
using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System.Text;
using static Bridelor.CodeGeneration.Plc.PlcOpenShema.PlcOpenAttributeHelper;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal static partial class HelperSequence
{
    /// <summary>
    /// Array offset handed to HelperCmz.CreateCmzCall for the standard CMZs.
    /// GenerateSequenceCmzCode itself writes aCmz[0] (hardware zone fatal fault) and aCmz[1] (gate
    /// fortress fault), so 2 is the first index after those two fixed slots.
    /// </summary>
    private const int CmzArrayOffset = 2;

    /// <summary>
    /// Create the whole collection of function block pous for that Sequence
    /// </summary>
    /// <param name="generalInfo"></param>
    /// <param name="codeGenInfoHw"></param>
    /// <param name="sequence"></param>
    /// <returns></returns>
    internal static (
        FolderBuilder folder,
        List<PouBuilder> pous,
        List<IPlcVariableCollection> vars)
        GenerateSequenceProjectItems(
            PlantOverviewInfo overview,
            CodeGenGeneralInfo generalInfo,
            CodeGenInfoHwZone codeGenInfoHw,
            CodeGenInfoSequence sequence)
    {
        // The folder is named after the sequence PLC name and receives every program and GVL built
        // below. The tuple returns the folder together with the program list and the GVL list that
        // were added to it.
        var folderSequence = FolderBuilder.New(sequence.PlcName);
        var sequencePous = new List<PouBuilder>();

        // The main sequence program is added to the list first, followed by the real input and
        // output mapping programs. This is also the order in which they are added to the folder.
        var sequencePou = GenerateSequencePou(generalInfo, codeGenInfoHw, sequence, generalInfo.GenerationSettings);
        sequencePous.Add(sequencePou);

        // Input Mapping
        var inputMappingPou = GenerateSeqInputMappingPou(generalInfo, sequence, "GVL_IO_REAL_PLC", "_InputMapping");
        sequencePous.Add(inputMappingPou);

        // Output Mapping
        var outputMappingPou = GenerateSeqOutputMappingPou(generalInfo, sequence, "GVL_IO_REAL_PLC", "_OutputMapping");
        sequencePous.Add(outputMappingPou);

        // The simulation mapping programs use the same generators but map against GVL_IO_SIM with
        // "Sim" postfixes. A sequence therefore gets two or four mapping programs, depending on
        // this setting.
        if (generalInfo.GenerationSettings.GenerateSimulationMapping)
        {
            // Simulation Input Mapping
            var inputSimMappingPou = GenerateSeqInputMappingPou(generalInfo, sequence, "GVL_IO_SIM", "_InputMappingSim");
            sequencePous.Add(inputSimMappingPou);

            // Simulation Output Mapping
            var outputSimMappingPou = GenerateSeqOutputMappingPou(generalInfo, sequence, "GVL_IO_SIM", "_OutputMappingSim");
            sequencePous.Add(outputSimMappingPou);
        }

        folderSequence.AddObjects(sequencePous);

        // generate sequenceIO+Parameter+Cmz+etc.
        var seqParameterGvls = new List<IPlcVariableCollection>();
        // GenerateSequenceGvls adds the parameter and CMZ lists only when the sequence has such
        // entries, then always adds the IOs, HMI and sequence GVLs.
        seqParameterGvls.AddRange(
            GenerateSequenceGvls(overview, sequence, generalInfo.GenerationSettings));

        folderSequence.AddObjects(seqParameterGvls);

        return (folderSequence, sequencePous, seqParameterGvls);
    }

    internal static PouBuilder GenerateSequencePou(
        CodeGenGeneralInfo generalInfo,
        CodeGenInfoHwZone codeGenInfoHw,
        CodeGenInfoSequence sequenceInfo,
        CodeGenSettings settings)
    {
        // A null PLC name gives a program with an empty name instead of an exception. The symbol
        // access attributes come from the settings here, whereas both mapping programs always use
        // the array-none attributes.
        var sequencePou = PouBuilder.Program(sequenceInfo.PlcName ?? "");

        // PLC Open Interface
        sequencePou.AddInterfaceAttributes(GetAttributesSymbolAccess(settings.PlcAccessAttribute));

        // generate var-part
        sequencePou.AddVariables(CreateSequencePouLocalVariableDefinitions(sequenceInfo, settings));

        // generate code
        var code = HelperSequence.GenerateSequenceCode(
            generalInfo,
            codeGenInfoHw,
            sequenceInfo,
            settings);
        sequencePou.SetCodeElement(code);

        // Add Version Info
        sequencePou.SetObjectId(Guid.NewGuid());
        // A fresh Guid is drawn on every call, so generating the same sequence again gives its
        // program a new object id. Only the version info is taken from the settings.
        sequencePou.SetVersionInfo(settings.VersionGarreZa);

        return sequencePou;
    }

    internal static PouBuilder GenerateSeqInputMappingPou(
        CodeGenGeneralInfo generalInfo,
        CodeGenInfoSequence sequenceInfo,
        string globalMappingGvlName,
        string mappingPostFix)
    {
        // The program name is the sequence PLC name plus the postfix; for example, PlcName "Seq1"
        // with "_InputMappingSim" gives "Seq1_InputMappingSim". The variable list is empty because
        // the body only assigns between global lists.
        var inputMappingPou = PouBuilder.Program(sequenceInfo.PlcName + mappingPostFix);

        // PLC Open Interface
        inputMappingPou.AddInterfaceAttributes(GetAttributesArraySymbolAccessNone());

        // generate var-part
        inputMappingPou.AddVariables(VariableListBuilder.New());

        // generate code
        var code = HelperSequence.GenerateSeqInputMappingCode(generalInfo, sequenceInfo, globalMappingGvlName);
        inputMappingPou.SetCodeElement(code);

        // Add Version Info
        inputMappingPou.SetObjectId(Guid.NewGuid());
        inputMappingPou.SetVersionInfo(generalInfo.GenerationSettings.VersionGarreZa);

        return inputMappingPou;
    }

    /// <summary>
    /// Works like GenerateSeqInputMappingPou: the name is built from the postfix, the variable list
    /// is empty and the array-none access attributes are used. Only the body generator differs.
    /// </summary>
    internal static PouBuilder GenerateSeqOutputMappingPou(
        CodeGenGeneralInfo generalInfo,
        CodeGenInfoSequence sequenceInfo,
        string globalMappingGvlName,
        string mappingPostFix)
    {
        // Create Local Scope Output Mapping Pou for the sequence
        var outputMappingPou = PouBuilder.Program(sequenceInfo.PlcName + mappingPostFix);

        // PLC Open Interface
        outputMappingPou.AddInterfaceAttributes(GetAttributesArraySymbolAccessNone());

        // generate var-part
        outputMappingPou.AddVariables(VariableListBuilder.New());

        // generate code
        var code = HelperSequence.GenerateSeqOutputMappingCode(generalInfo, sequenceInfo, globalMappingGvlName);
        outputMappingPou.SetCodeElement(code);

        // Add Version Info
        outputMappingPou.SetObjectId(Guid.NewGuid());
        outputMappingPou.SetVersionInfo(generalInfo.GenerationSettings.VersionGarreZa);

        return outputMappingPou;
    }

    /// <summary>
    /// The sections are appended in the order of the emitted program text. Decision jumps come
    /// before conditional jumps, and conditional jumps come before absolute jumps, so in one cycle
    /// a later jump section tests a step counter that an earlier one may already have rewritten.
    /// Standard End follows the zone calls and the CMZ checks and stores iStepCounterLastCycle for
    /// the next cycle. The interlock-stored part comes last and only when InterlockStored is set,
    /// the same flag that declares aHmiStored in the HMI GVL.
    /// </summary>
    internal static CodeBuilder GenerateSequenceCode(CodeGenGeneralInfo generalInfo, CodeGenInfoHwZone codeGenInfoHw, CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        var code = CodeBuilder.New();

        code.AddSubCodePart(GenerateHmiButtonCode(sequenceInfo));

        // Standard Beginning passes aPb, aMatrix, aStep, aTemp and aEocSteps into fbStandardBegin.
        // aPb is filled by the HMI button section, which is emitted just before it.
        code.AddSubCodePart(GenerateStandardBeginning(sequenceInfo));
        code.AddSubCodePart(GenerateParameterAssignsListCode(
            [.. sequenceInfo.ZoneCombis.Values],
            sequenceInfo.ParameterLists));

        code.AddSubCodePart(GenerateDecisionCode(generalInfo, sequenceInfo, settings));
        code.AddSubCodePart(GenerateConditionalJumpCode(sequenceInfo));
        code.AddSubCodePart(GenerateAbsoluteJumpCode(sequenceInfo));
        code.AddSubCodePart(GenerateSequenceLogicControlCode(sequenceInfo, settings));
        code.AddSubCodePart(GenerateTimerCallsCode(sequenceInfo, sequenceInfo.ParameterLists));
        code.AddSubCodePart(GenerateZoneFunctionCallsCode(sequenceInfo));
        code.AddSubCodePart(GenerateZoneOutputExtensionCode(sequenceInfo));

        code.AddSubCodePart(GenerateSequenceCmzCode(codeGenInfoHw, sequenceInfo));

        code.AddSubCodePart(GenerateStandardEnd(sequenceInfo));

        if (sequenceInfo.InterlockStored)
            code.AddSubCodePart(GenerateInterlockStored(sequenceInfo));
        return code;
    }

    /// <summary>
    /// Collects the steps flagged IsEoc, in StepsInOrder order, into aEocSteps with a dense index
    /// from 0, writing each step's number. For example, steps 1 to 8 with IsEoc on 3 and 7 give
    /// "aEocSteps[0] := 3;" and "aEocSteps[1] := 7;". With no flagged steps the list stays empty.
    /// </summary>
    private static CodeListBuilder GenerateEocAssignment(CodeGenInfoSequence sequenceInfo)
    {
        var eocCode = CodeListBuilder.New();
        int index = 0;
        foreach (var item in sequenceInfo.StepsInOrder)
        {
            if (item.IsEoc)
            {
                eocCode.AppendLine($"aEocSteps[{index}] := {item.No};");
                index++;
            }
        }

        return eocCode;
    }

    /// <summary>
    /// Generate the input mapping code.
    /// </summary>
    /// <param name="generalInfo"></param>
    /// <param name="sequenceInfo"></param>
    /// <param name="globalMappingGvlName"></param>
    internal static CodeBuilder GenerateSeqInputMappingCode(
        CodeGenGeneralInfo generalInfo,
        CodeGenInfoSequence sequenceInfo,
        string globalMappingGvlName)
    {
        // PlcName "Seq1" gives "GVL_Seq1_IOs". This name is passed to GetInputMappingAssignments
        // together with the global mapping list name, and that call builds the zone IO assignment
        // lines.
        string sequenceGvlName = "GVL_" + sequenceInfo.PlcName + "_IOs";

        var compositeInputMappingCode = CodeBuilder.New();
        compositeInputMappingCode.AppendLines(
            PlcCodeHelper.CreateRegion("Description Input Mapping", CreateCommentForMapping("Input")));

        // Link all the Zone IOs which have been defined earlier (GVL_SequenceName_ZoneNumber_Name) to
        // the real world Input Variables (GVL_IO_REAL or GVL_IO_SIM ) which can be mapped manually
        // to physical hardware.

        List<string> codeInputMapping = generalInfo.IOMappings.GetInputMappingAssignments(
            sequenceInfo.Id,
            sequenceGvlName,
            globalMappingGvlName);

        compositeInputMappingCode.AppendLines(codeInputMapping);

        // Description Input Mapping Function
        compositeInputMappingCode.AppendLines(
            PlcCodeHelper.CreateRegion(
                "Description Input Mapping Function",
                CreateCommentInputMappingAssembly("Input")));

        // Each function-external input is assigned from the global mapping list into its own GVL
        // under the same variable name, for example "GVL_A.xIn := GVL_IO_SIM.xIn;". When the input
        // is used by a composition, the operator is REF=, the Structured Text reference
        // assignment: the left side then refers to the global variable instead of receiving a
        // value copy each cycle.
        foreach (var ioMapping in generalInfo.IOMappings.FunctionExternalIOMappingsIn[sequenceInfo.Id])
        {
            var assign = ":=";
            if (ioMapping.IsUsedByComposition)
            {
                assign = "REF=";
            }

            compositeInputMappingCode.AppendLine($"{ioMapping.GvlName}.{ioMapping.Variable.Name} {assign} {globalMappingGvlName}.{ioMapping.Variable.Name};");
        }

        return compositeInputMappingCode;
    }

    /// <summary>
    /// Generate the output mapping code.
    /// </summary>
    /// <param name="generalInfo"></param>
    /// <param name="sequenceInfo"></param>
    /// <param name="globalMappingGvlName"></param>
    internal static CodeBuilder GenerateSeqOutputMappingCode(
        CodeGenGeneralInfo generalInfo,
        CodeGenInfoSequence sequenceInfo,
        string globalMappingGvlName)
    {
        // Link all the Zone IOs which have been defined earlier (GVL_Sequence_ZoneNumber_Name) to
        // the real world Output Variables (GVL_IO_REAL or GVL_IO_SIM) which can be mapped manually
        // to physical hardware.

        var compositeOutputMappingCode = CodeBuilder.New();

        compositeOutputMappingCode.AppendLines(
            PlcCodeHelper.CreateRegion("Description Output Mapping", CreateCommentForMapping("Output")));

        // The global and sequence list names are passed in the reverse order of the input side:
        // GetOutputMappingAssignments takes the global list name before the sequence IOs name.
        string sequenceGvlName = "GVL_" + sequenceInfo.PlcName + "_IOs"; ;
        var codeOutputMapping = generalInfo.IOMappings.GetOutputMappingAssignments(
            sequenceInfo.Id,
            globalMappingGvlName,
            sequenceGvlName);

        compositeOutputMappingCode.AppendLines(codeOutputMapping);

        // Link all the Zone IOs which have been defined earlier (GVL_Hierachie_ZoneNumber_Name) to
        // the real world Output Variables (GVL_IO_REAL or GVL_IO_SIM) which can be mapped manually
        // to physical hardware.
        compositeOutputMappingCode.AppendLines(PlcCodeHelper.CreateRegion("Description Output Mapping Function", CreateCommentInputMappingAssembly("Output")));

        // Outputs always use a plain value assignment, never REF=, and run in the opposite
        // direction to inputs. The global mapping variable receives the function GVL value, for
        // example "GVL_IO_REAL_PLC.xOut := GVL_A.xOut;".
        foreach (var ioMapping in generalInfo.IOMappings.FunctionExternalIOMappingsOut[sequenceInfo.Id])
        {
            var assign = ":=";
            compositeOutputMappingCode.AppendLine($"{globalMappingGvlName}.{ioMapping.Variable.Name} {assign} {ioMapping.GvlName}.{ioMapping.Variable.Name};");
        }

        return compositeOutputMappingCode;
    }
    /// <summary>
    /// Builds the two comment lines for the region of the zone mapping section. signalDirection is
    /// inserted with a trailing "s", so "Input" reads "Zone Inputs".
    /// </summary>
    private static string[] CreateCommentForMapping(string signalDirection)
    {
        var comment = new string[]
        {
            $"All Step Sequence Zone {signalDirection}s that cannot be directly linked are connected to the real world hardware in this section.",
            "This must be done manually."
        };

        return comment;
    }

    /// <summary>
    /// Same two-line pattern, but the text names sequence assembly groups. The output mapping code
    /// uses it as well, passing "Output".
    /// </summary>
    private static string[] CreateCommentInputMappingAssembly(string signalDirection)
    {
        var comment = new string[]
        {
            $"All Sequence Assembly Group {signalDirection}s that cannot be directly linked are connected to the real world hardware in this section.",
            "This must be done manually."
        };

        return comment;
    }

    internal static CodeListBuilder GenerateHmiButtonCode(CodeGenInfoSequence sequenceInfo)
    {
        // With no zones the whole section is omitted, including its header.
        if(sequenceInfo.ZoneCombis.Values.Count <= 0)
        {
            return CodeListBuilder.New();
        }

        var code = CodeListBuilder.New("HMI buttons");
        var anyUsage = false;

        // Index i is the zone's position in ZoneCombis.Values, not its zone number, so aPb has
        // gaps for zones without a button. For example, three zones where only the second has
        // HmiButton emit only "aPb[1] :=" followed by that zone's fully qualified button variable.
        var zoneInfos = sequenceInfo.ZoneCombis.Values.Select(zc => zc.ZoneInfo).ToList();
        for (int i = 0; i < zoneInfos.Count; i++)
        {
            if (zoneInfos[i].HmiButton)
            {
                code.Indent().Append("aPb")
                    .Append("[").Append(i.ToString()).Append("] :=")
                    .Append(zoneInfos[i].HmiButtonVariableFullyQualified).AppendLine(";");
                anyUsage = true;
            }
        }

        // Returning a fresh builder when no button line was written keeps an empty "HMI buttons"
        // header out of the program.
        if (!anyUsage)
        {
            return CodeListBuilder.New();
        }

        return code;
    }

    internal static CodeListBuilder GenerateStandardBeginning(CodeGenInfoSequence info)
    {
        var code = CodeListBuilder
            .New("Standard Beginning")
            .SetDescription("The Standard Beginning determines the step sequence start up conditions and",
                            "monitors the safe status of the step sequence to allow Automatic or Manual operation");

        // The aEocSteps assignments are written before the fbStandardBegin call, so the array is
        // filled before the call reads it in the same cycle.
        code.AppendLines(GenerateEocAssignment(info).Build());

        // HierachyVariableParts[1] is read, so the hierarchy info needs at least two parts. For
        // example, a second part "Line1" gives "GVL_Line1", and the hardware zone interfaces are
        // then taken from GVL_Line1_HMI, GVL_Line1 and GVL_Line1_IOs.
        var hierarchyNamePart = "GVL_" + info.HierachyInfo.HierachyVariableParts[1];//remove session
        var seqNamePart = info.GvlPlcName;

        // The step counter is passed as iStepcounter. This matches the iStepCounter spelled
        // elsewhere because Structured Text identifiers are not case-sensitive.
        code.AppendLine("fbStandardBegin(");
        code.AppendLines(1,
            $"refHwzHmi := {hierarchyNamePart}_HMI.stHmiIf,",
            $"refHwzIf := {hierarchyNamePart}.stHwzIf,",
            $"refSeqHmi := {seqNamePart}_HMI.stHmiIf,",
            $"refSeqIf := {seqNamePart}.stSeqIf,",
            $"xSeqSafetyModeOn := {hierarchyNamePart}_IOs.xSafetyFunctionKeySwitch,",

            $"iSeqStepcounter := {seqNamePart}.iStepcounter,",
            "aSeqPb := aPb,",
            "aLampMatrix := aMatrix,",
            "aStepMatrix := aStep,",
            "aTempMatrix := aTemp,",
            "aEocSteps := aEocSteps);");

        return code;
    }

    internal static CodeListBuilder GenerateParameterAssignsListCode(
        List<CodeGenInfoZoneCombi> zoneCombis,
        IEnumerable<CodeGenInfoParameterList> parameterLists)
    {
        if (zoneCombis.Count <= 0 && parameterLists.Count() <= 0)
        {
            return CodeListBuilder.New();
        }

        var code = CodeListBuilder.New("Parameter List Assigns");
        bool anyUsage = false;

        for (int i = 0; i < zoneCombis.Count; i++)
        {
            if (zoneCombis[i].ZoneInfo.Type.HasInput()
                || zoneCombis[i].ZoneInfo.SpecificInfo.InputMode == ZoneSignalMode.ParameterList)
                anyUsage = true;
        }

        if (!anyUsage)
        {
            return CodeListBuilder.New();
        }

        return code;
    }

    internal static CodeListBuilder GenerateDecisionCode(
       CodeGenGeneralInfo generalInfo,
       CodeGenInfoSequence sequenceInfo,
       CodeGenSettings settings)
    {
        // Steps is keyed by step id, and StepNumbers maps the same ids to the step numbers that
        // the generated code compares with iStepCounter.
        var steps = sequenceInfo.Steps;

        if (steps.Count <= 0)
        {
            return CodeListBuilder.New();
        }

        var code = CodeListBuilder.New("Decisions");
        // xDecision is cleared once per cycle, before all decision blocks, so afterwards it is
        // TRUE only if one of them jumped in this cycle.
        code.AppendLine($"GVL_{sequenceInfo.PlcName}.stSeqIf.xDecision := FALSE;");

        foreach (var decisionInfo in sequenceInfo.DecisionInfos)
        {

            // Get Step Context for Decisions
            var decisionStep = steps[decisionInfo.StepIdDecision];
            var decisionStepPlc = sequenceInfo.Steps[decisionInfo.StepIdDecision];
            var path1Step = steps[decisionInfo.StepIdPath1];
            var path2Step = steps[decisionInfo.StepIdPath2];
            var path1LastStep = steps[decisionInfo.StepIdLastPath1];
            var path2LastStep = steps[decisionInfo.StepIdLastPath2];
            var jumpStep = steps[decisionInfo.StepIdMergeStep];

            // Generate Decision Code Path End Jump
            string sequenceGvlName = sequenceInfo.GvlPlcName;
            // The traces below use these numbers: decision step 4, path 1 from step 5 to 7, path 2
            // from step 8 to 9, merge step 10.
            int decisionStepNo = sequenceInfo.StepNumbers[decisionStep.Id];
            int path1EndStepNo = sequenceInfo.StepNumbers[path1LastStep.Id];
            int path1JumpStepNo = sequenceInfo.StepNumbers[path1Step.Id];
            int path2EndStepNo = sequenceInfo.StepNumbers[path2LastStep.Id];
            int path2JumpStepNo = sequenceInfo.StepNumbers[path2Step.Id];
            int mergeStepNo = sequenceInfo.StepNumbers[jumpStep.Id];

            // Generate Path 1 End Jump Code
            code.AppendLine("// Decision " + decisionStep.VariableName + " Path 1 End Jump");
            // The path end jump fires in the cycle after the counter moved from the path's last
            // step to the next number. With path 1 ending at 7, a last-cycle value of 7 and a
            // current value of 8 send the counter to merge step 10, so execution does not continue
            // into step 8, which starts path 2. With AddAutomaticReleaseJumps the jump also
            // requires automatic release.
            code.Append($"IF ({sequenceGvlName}.iStepCounterLastCycle = {path1EndStepNo}");
            code.Append($" AND {sequenceGvlName}.iStepCounter = {(path1EndStepNo + 1)}");
            if (settings.AddAutomaticReleaseJumps)
            {
                code.Append($" AND {sequenceGvlName}.stSeqIf.xSeqAutomaticReleased");
            }

            code.AppendLine(") THEN");
            code.AppendLine(1, $"{sequenceGvlName}.iStepCounter := {mergeStepNo};");
            code.AppendLine(1, $"{sequenceGvlName}.stSeqIf.xDecision := TRUE; // Block step increment for one cycle");
            code.AppendLine("END_IF");

            code.AppendLine("");

            // Generate Path 2 End Jump Code
            code.AppendLine("// Decision " + decisionStep.VariableName + " Path 2 End Jump");
            // Same rule for path 2. With its end at 9 the test is last cycle 9 and current 10; in
            // this example that already equals the merge step, so the assignment leaves the
            // counter unchanged but still sets xDecision.
            code.Append($"IF ({sequenceGvlName}.iStepCounterLastCycle = {path2EndStepNo} AND {sequenceGvlName}.iStepCounter = {(path2EndStepNo + 1)}");
            if (settings.AddAutomaticReleaseJumps)
            {
                code.Append($" AND {sequenceGvlName}.stSeqIf.xSeqAutomaticReleased");
            }

            code.AppendLine(") THEN");
            code.AppendLine(1, $"{sequenceGvlName}.iStepCounter := {mergeStepNo};");
            code.AppendLine(1, $"{sequenceGvlName}.stSeqIf.xDecision := TRUE; // Block step increment for one cycle");
            code.AppendLine("END_IF");

            code.AppendLine("");

            // INLINE Zone
            string pathValue1 = string.Empty;
            string pathValue2 = string.Empty;
            var zoneCombiPath1 = sequenceInfo
                .ZoneCombis[decisionStepPlc.SpecificInfo.ZoneDecisionPath1.Value];
            var zoneCombiPath2 = sequenceInfo
                .ZoneCombis[decisionStepPlc.SpecificInfo.ZoneDecisionPath2.Value];

            if (zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionCriteria == DecisionCriteria.Zone)
            {
                pathValue1 = CreatePathAssignValue(sequenceInfo, zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionPathZone, zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionPathZoneInverted);
            }

            if (zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionCriteria == DecisionCriteria.Parameter)
            {
                pathValue1 = CreatePathAssignValue(generalInfo, zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionPathParameter, zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionPathZoneInverted);
            }

            if (zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionCriteria == DecisionCriteria.Variable)
            {
                pathValue1 = CreatePathAssignValue(generalInfo, zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionVariableId, zoneCombiPath1.ZoneInfo.SpecificInfo.DecisionPathZoneInverted);
            }

            if (zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionCriteria == DecisionCriteria.Zone)
            {
                pathValue2 = CreatePathAssignValue(sequenceInfo, zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionPathZone, zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionPathZoneInverted);
            }

            if (zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionCriteria == DecisionCriteria.Parameter)
            {
                pathValue2 = CreatePathAssignValue(generalInfo, zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionPathParameter, zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionPathZoneInverted);
            }

            if (zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionCriteria == DecisionCriteria.Variable)
            {
                pathValue2 = CreatePathAssignValue(generalInfo, zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionVariableId, zoneCombiPath2.ZoneInfo.SpecificInfo.DecisionPathZoneInverted);
            }

            // The path conditions are written into the virtual input variables of the two decision
            // zones in the IOs GVL every cycle, not only while the decision step is active.
            var inlineVariablePath1 = zoneCombiPath1.ZoneInfo.SpecificInfo.VirtualInput.Value;
            var inlineVariablePath2 = zoneCombiPath2.ZoneInfo.SpecificInfo.VirtualInput.Value;

            code.AppendLine($"{sequenceGvlName}_IOs.{inlineVariablePath1} := {pathValue1};");
            code.AppendLine($"{sequenceGvlName}_IOs.{inlineVariablePath2} := {pathValue2};");

            // At the decision step the counter jumps to the first step of exactly one path: path 1
            // when only its input is TRUE, path 2 when only the other is TRUE. If both inputs are
            // TRUE, or both are FALSE, neither branch fires and the counter stays on the decision
            // step.
            code.AppendLine($"IF ({sequenceGvlName}.iStepCounter = {decisionStepNo} AND {sequenceGvlName}.stSeqIf.xSeqAutomaticReleased) THEN");
            code.AppendLine(1, $"IF ({sequenceGvlName}_IOs.{inlineVariablePath1})", $" AND NOT ({sequenceGvlName}_IOs.{inlineVariablePath2}) THEN");
            code.AppendLine(2, $"{sequenceGvlName}.iStepCounter := {path1JumpStepNo};");
            code.AppendLine(2, $"{sequenceGvlName}.stSeqIf.xDecision := TRUE; // Block step increment for one cycle");
            code.AppendLine(1, $"ELSIF ({sequenceGvlName}_IOs.{inlineVariablePath2})", $" AND NOT ({sequenceGvlName}_IOs.{inlineVariablePath1}) THEN");
            code.AppendLine(2, $"{sequenceGvlName}.iStepCounter := {path2JumpStepNo};");
            code.AppendLine(2, $"{sequenceGvlName}.stSeqIf.xDecision := TRUE; // Block step increment for one cycle");
            code.AppendLine(1, "END_IF");
            code.AppendLine("END_IF");
        }

        return code;
    }

    /// <summary>
    /// For the zone criterion, the value is the feedback input expression that HelperZone builds
    /// for that zone, with an optional "NOT " prefix. The zone is read by indexer, so it must be
    /// present in ZoneCombis.
    /// </summary>
    private static string CreatePathAssignValue(
        CodeGenInfoSequence sequenceInfo,
        ZoneId zone,
      bool isInverted)
    {
        var zoneCombinations = sequenceInfo.ZoneCombis;

        var pathAssignValue = new StringBuilder();

        var zoneCombi = zoneCombinations[zone];

        if (isInverted)
        {
            pathAssignValue.Append("NOT ");
        }

        pathAssignValue.Append($"{HelperZone.GenerateFeedbackInputCode(sequenceInfo, zoneCombi)}");

        return pathAssignValue.ToString();
    }

    /// <summary>
    /// For the parameter criterion, the parameter is looked up by id in the plant overview and its
    /// fully qualified GVL variable name is used, preceded by "NOT " when inverted.
    /// </summary>
    private static string CreatePathAssignValue(
        CodeGenGeneralInfo genInfo,
        ParameterId parameterId,
        bool isInverted)
    {
        var parameter = genInfo.Plant.Overview.AllPlantParameter[parameterId];

        var pathAssignValue = new StringBuilder();

        if (isInverted)
        {
            pathAssignValue.Append("NOT ");
        }

        pathAssignValue.Append($"{parameter.FullGvlVariableName}");

        return pathAssignValue.ToString();
    }

    /// <summary>
    /// For the variable criterion, the plant's cross-sequence connections are searched for the
    /// first one whose receiver setter step guid equals decisionVariableId, and its variable name
    /// is returned. When none matches, the result is an empty string, without the "NOT " prefix.
    /// </summary>
    private static string CreatePathAssignValue(
        CodeGenGeneralInfo genInfo,
        Guid decisionVariableId,
        bool isInverted)
    {
        var pathAssignValue = new StringBuilder();

        if (isInverted)
        {
            pathAssignValue.Append("NOT ");
        }

        foreach (var crossVariable in genInfo.Plant.Overview.CrossSequenceConnectionInfos)
        {
            if (crossVariable.ReceiverSetterStepId.Guid.Equals(decisionVariableId))
            {
                pathAssignValue.Append($"{crossVariable.VariableName}");
                return pathAssignValue.ToString();
            }
        }

        return string.Empty; // No cross sequence connection found, return empty string
    }



    private static (IEnumerable<CodeGenInfoZoneOperand> Dec1Operands, IEnumerable<CodeGenInfoZoneOperand> Dec2Operands) GetDecisionOperands(CodeGenInfoStep decisionStep, IEnumerable<CodeGenInfoZoneOperand> zoneOperands)
    {
        var decision1Operands = new List<CodeGenInfoZoneOperand>();
        var decision2Operands = new List<CodeGenInfoZoneOperand>();
        var decisionStepOperands = zoneOperands
            .Where(zo => zo.StepId.Equals(decisionStep.Id));
        foreach (var operand in decisionStepOperands)
        {
            var operandValue = operand.OperandValue;
            if (operandValue.Equals(11))
            {
                decision1Operands.Add(operand);
            }

            if (operandValue.Equals(12))
            {
                decision2Operands.Add(operand);
            }
        }

        return (decision1Operands, decision2Operands);
    }

    /// <summary>
    /// Only steps of type Jump get a conditional jump. The condition is built from the operands
    /// picked by the value filter below that belong to the jump step's RelatedStep.
    /// </summary>
    private static CodeListBuilder GenerateConditionalJumpCode(CodeGenInfoSequence sequenceInfo)
    {
        var jumpSteps = sequenceInfo.Steps.Values.Where(step => step.SpecificInfo.StepType == StepType.Jump);
        if (!jumpSteps.Any())
        {
            return CodeListBuilder.New();
        }

        var operands = sequenceInfo.ZoneOperands.Where(zo => zo.OperandValue.Equals(13));

        var code = CodeListBuilder.New("Conditional jumps");
        code.AppendLine();
        // The conditional section resets xJump to FALSE; the absolute section, which runs later,
        // resets it only when no conditional jump exists, so a conditional xJump is kept.
        code.AppendLine($"{sequenceInfo.GvlPlcName}.stSeqIf.xJump := FALSE;");
        foreach (var jumpStep in jumpSteps)
        {
            // Each operand adds "NOT" when its zone's virtual input is inverted, then a space, the
            // zone feedback expression and " AND". For example, zone A inverted and zone B not
            // inverted give "NOT fbA AND fbB AND", which is trimmed to "NOT fbA AND fbB" and then
            // placed in parentheses.
            var sbJumpConditionalCode = new StringBuilder();
            foreach (var operand in operands.Where(zo => zo.StepId.Equals(jumpStep.SpecificInfo.RelatedStep)))
            {
                var zoneCombi = sequenceInfo.ZoneCombis[operand.ZoneId];

                if (zoneCombi.ZoneInfo.SpecificInfo.VirtualInputInverted)
                {
                    sbJumpConditionalCode.Append("NOT");
                }

                // The inline input and output zones, which took their condition from another
                // signal, are no zone kinds of the project model (019 ZoneType).
                sbJumpConditionalCode.Append(" ");
                sbJumpConditionalCode.Append(HelperZone.GenerateFeedbackInputCode(sequenceInfo, zoneCombi));

                sbJumpConditionalCode.Append(" AND");
            }

            var jumpConditionCode = sbJumpConditionalCode.ToString();
            jumpConditionCode = jumpConditionCode.TrimEnd(" AND"); // Remove the last " AND"

            // The destination id is turned into a step number through StepNumbers, while the jump
            // step itself is matched by its own No.
            var jumpDestination = jumpStep.SpecificInfo.JumpDestination.Value;
            var steps = sequenceInfo.StepNumbers;
            var destinationStepIndex = steps[jumpDestination];
            var gvlNameWithSession = sequenceInfo.GvlPlcName;

            code.AppendLine($"IF {gvlNameWithSession}.stSeqIf.xSeqAutomaticReleased AND {gvlNameWithSession}.iStepCounter = {jumpStep.No} AND ({jumpConditionCode}) THEN");
            code.AppendLine(1, $"{gvlNameWithSession}.iStepCounter := {destinationStepIndex};");
            code.AppendLine(1, $"{gvlNameWithSession}.stSeqIf.xJump := TRUE; // Block step increment for one cycle");
            code.AppendLine("END_IF");
        }


        return code;
    }

    private static CodeListBuilder GenerateAbsoluteJumpCode(CodeGenInfoSequence sequenceInfo)
    {
        // An absolute jump is a step of any type but Jump (the conditional jump) that carries a
        // jump destination. Absolute jumps with no destination, or with an empty destination id,
        // are skipped rather than emitted.
        var jumpSteps = sequenceInfo.Steps.Values.Where(step => step.SpecificInfo.StepType != StepType.Jump && step.SpecificInfo.JumpDestination.HasValue && !step.SpecificInfo.JumpDestination.Value.Guid.IsEmpty());
        if (!jumpSteps.Any())
        {
            return CodeListBuilder.New();
        }

        var code = CodeListBuilder.New("Absolute jumps");
        code.AppendLine();
        if (!sequenceInfo.Steps.Values.Any(step => step.SpecificInfo.StepType == StepType.Jump))
        {
            code.AppendLine($"{sequenceInfo.GvlPlcName}.stSeqIf.xJump := FALSE;");
        }
        foreach (var jumpStep in jumpSteps)
        {
            // The IF tests the number of RelatedStep, not of the absolute jump step itself, so the
            // jump fires while the related step is active. For example, related step 6 with a
            // destination numbered 2 emits "IF ... iStepCounter = 6 THEN" followed by
            // "iStepCounter := 2;".
            var relatedStep = sequenceInfo.Steps[jumpStep.SpecificInfo.RelatedStep];

            int stepIndex = sequenceInfo.StepNumbers[jumpStep.SpecificInfo.JumpDestination.Value];

            code.AppendLine($"IF {sequenceInfo.GvlPlcName}.stSeqIf.xSeqAutomaticReleased AND {sequenceInfo.GvlPlcName}.iStepCounter = {relatedStep.No} THEN");

            code.AppendLine(1, $"{sequenceInfo.GvlPlcName}.iStepCounter := {stepIndex};");
            code.AppendLine(1, $"{sequenceInfo.GvlPlcName}.stSeqIf.xJump := TRUE; // Block step increment for one cycle");

            code.AppendLine("END_IF");
        }

        return code;
    }

    internal static CodeListBuilder GenerateSequenceLogicControlCode(CodeGenInfoSequence info, CodeGenSettings settings)
    {
        var code = CodeListBuilder
            .New("Sequence Logic control")
            .SetDescription("The Sequence Logic Control section of the PLC software provides the actual control and",
                            "monitoring of every individual machine movement/action within the step sequence.",
                            "This section is divided into 'Sequence Zones'.",
                            "A ‘Sequence zone’ is responsible for the control and monitoring of an individual action(e.g.Clamp Forward).",
                            "Therefore each step of a sequence can contain one or more 'Sequence Zones'.",
                            "Under the influence of the step counter, the 'Sequence Zone' will set relevant real world outputs and",
                            "monitor the corresponding real world inputs associated with the particular movement or operation.");

        // Opens an IF block that CreateOperandAssignment closes. With no operands that method
        // still emits the END_IF.
        if (settings.OperandsInitializationOnce)
        {
            // Interpolating the constant string only writes the literal flag name. The flag is set
            // as the first line inside the IF, so the operand matrix lines that follow run only
            // while it was still FALSE, which is the first pass.
            code.Indent().AppendLine($"IF NOT {"xOperandsInitializationDone"} THEN")
                .Indent().Indent().AppendLine($"{"xOperandsInitializationDone"} := TRUE;");
        }

        code.Append(CreateOperandAssignment(info, settings));
        return code;
    }

    private static CodeListBuilder CreateOperandAssignment(CodeGenInfoSequence info, CodeGenSettings settings)
    {
        // The matrix covers every step and zone, so every cell is emitted, with 0 for pairs that
        // have no operand.
        var maxSteps = info.Steps.Count;
        var maxZones = info.ZoneCombis.Count();

        int[,] operandMatrix = new int[maxSteps, maxZones];

        if (info.ZoneOperands.Count() <= 0)
        {
            var emptyCode = CodeListBuilder.New();
            if (settings.OperandsInitializationOnce)
            {
                emptyCode.Indent().AppendLine("END_IF");
            }

            return emptyCode;
        }

        var code = CodeListBuilder.New("Zones Operands Assignments");
        for (int i = 0; i < info.ZoneOperands.Count(); i++)
        {
            var zoneOperand = info.ZoneOperands.ElementAt(i);
            // StepNumber and ZoneNumber are 1-based and are shifted to 0-based indices. A number
            // outside 1..count throws IndexOutOfRangeException, and when two operands hit the same
            // cell the later value remains.
            operandMatrix[zoneOperand.StepNumber - 1, zoneOperand.ZoneNumber - 1] = zoneOperand.OperandValue;
        }

        for (int i = 0; i < operandMatrix.GetLength(0); i++)
        {
            for (int j = 0; j < operandMatrix.GetLength(1); j++)
            {
                int value = operandMatrix[i, j];
                // Each row becomes one line of assignments using 1-based array names. For example,
                // 2 steps, 2 zones and one operand of value 5 at step 2, zone 1 give "aZ1[1] := 0;
                // aZ2[1] := 0;" and then "aZ1[2] := 5; aZ2[2] := 0;", each line followed by the
                // step's info comment.
                var variableName = $"aZ{j + 1}[{i + 1}]";
                code.Append($"{variableName} := {value}; ");
            }

            code.AppendLine(" // " + GetStepInfoByNumber(info, (i + 1)));
        }

        // Closes the IF opened in GenerateSequenceLogicControlCode. The early return for no
        // operands writes the same END_IF, so the IF is closed in both cases.
        if (settings.OperandsInitializationOnce)
        {
            code.Indent().AppendLine("END_IF");
        }

        return code;
    }

    /// <summary>
    /// A linear search over all steps returns the first step with this number. When none matches it
    /// returns an empty string, and the row comment is then just "//".
    /// </summary>
    private static string GetStepInfoByNumber(CodeGenInfoSequence info, int stepNo)
    {
        foreach (var (stepId, step) in info.Steps)
        {
            if (step.No == stepNo)
            {
                return $"{step.Name} {step.VariableName} [Step No : {step.No}]";
            }
        }

        return string.Empty;
    }

    internal static CodeListBuilder GenerateTimerCallsCode(CodeGenInfoSequence info, IEnumerable<CodeGenInfoParameterList> parameterLists)
    {
        var steps = info.Steps.Values.ToList();

        if (steps.Count <= 0)
        {
            return CodeListBuilder.New();
        }

        var code = CodeListBuilder.New("Timer calls");

        bool anyUsage = false;

        for (int i = 0; i < steps.Count; i++)
        {
            CodeGenInfoStep stepInfo = steps[i];
            CodeGenInfoStepSpecific spec = stepInfo.SpecificInfo;

            if (spec.StepType == StepType.Timer)
            {
                string timerValue = spec.PlcFormattedTimerValue;
                if (spec.TimerParameter.HasValue)
                {
                    // A parameter replaces the literal timer value only when it is found in
                    // AllPlantParameters; otherwise the formatted literal stays. For example,
                    // parameter tWait whose parent GVL part is "GVL_Seq1" becomes
                    // "GVL_Seq1_Parameters.tWait", and a plant-level parameter becomes
                    // "GVL_Global_Parameters.tWait".
                    if (info.AllPlantParameters.TryGetValue(spec.TimerParameter.Value, out var parameter))
                    {
                        var variableNameWithPath = parameter.ParentInfo.GvlLastNamePart ?? "";

                        if (parameter.ParentInfo.Hierachy == HierachyType.Plant)
                        {
                            variableNameWithPath = "GVL_Global";
                        }

                        timerValue = variableNameWithPath + "_Parameters." + parameter.VariableName;
                    }
                }

                int number = stepInfo.No;
                string instanceName = HelperZone.GetTimerName(number);

                // The timer input is TRUE only while the counter equals this step's number and
                // automatic release is on, so the input drops as soon as the step is left or the
                // release is lost. Instance names come from HelperZone.GetTimerName with the step
                // number.
                code.AppendLine($"{instanceName}(IN:= {info.HierachyInfo.GvlLastNamePart}.iStepCounter = {number} " +
                    $"AND {info.HierachyInfo.GvlLastNamePart}.stSeqIf.xSeqAutomaticReleased, PT:= {timerValue});");
                anyUsage = true;
            }
        }

        if (!anyUsage)
        {
            return CodeListBuilder.New();
        }

        return code;
    }

    internal static CodeListBuilder GenerateZoneFunctionCallsCode(CodeGenInfoSequence info)
    {
        if (info.ZoneCombis.Count() <= 0)
        {
            return CodeListBuilder.New();
        }

        var zoneCombis = info.ZoneCombis;
        var code = CodeListBuilder.New("Zone Function calls");
        // Zones are emitted in ZoneCombis order. Each block is indented one level and numbered
        // through ZoneNumbers, not by its position.
        foreach (var zone in zoneCombis)
        {
            var zoneInfo = zone.Value.ZoneInfo;
            var zoneNo = info.ZoneNumbers[zoneInfo.Id];

            code.AppendLines(1, GenerateZoneFunctionCallCode(info, zone.Value, zoneNo).Build());
        }

        return code;
    }

    internal static CodeListBuilder GenerateZoneOutputExtensionCode(CodeGenInfoSequence info)
    {
        if (info.OutputExtensionConnected.Count <= 0)
        {
            return CodeListBuilder.New();
        }

        var code = CodeListBuilder.New("Output Extensions");
        // Each key zone's extension variable in the IOs GVL is TRUE when its own temp output, or
        // the temp output of any connected zone, is TRUE. For example, connected zones B and C
        // give "IF tA OR tB OR tC THEN" with TRUE and FALSE branches.
        foreach (var extensionConnection in info.OutputExtensionConnected)
        {
            var outputZone = info.ZoneCombis[extensionConnection.Key];
            var targetVariable = info.GvlPlcName + "_IOs." + HelperZone.GetVariableNameOfExtension(outputZone.ZoneInfo.Name);
            code.Append("IF " + outputZone.ZoneInfo.SpecificInfo.TempOutputVariable.Value);
            foreach (var item in extensionConnection.Value)
            {
                code.Append(" OR ");
                var source = item.SpecificInfo.TempOutputVariable.Value; // Mapped zone temp output variable
                code.Append(source + " ");
            }

            code.AppendLine("THEN");
            code.AppendLine(1, targetVariable + " := TRUE;");
            code.AppendLine("ELSE");
            code.AppendLine(1, targetVariable + " := FALSE;");
            code.AppendLine("END_IF");
            code.AppendLine();
        }

        return code;
    }

    internal static CodeListBuilder GenerateZoneFunctionCallCode(
    CodeGenInfoSequence info,
    CodeGenInfoZoneCombi zoneCombi,
    int zoneNo)
    {
        var zoneInfo = zoneCombi.ZoneInfo;

        // Hole die Zone-Identifikation und den Zonentypen
        var systemZoneTypeStr = string.Empty;
        if (zoneInfo.SystemZoneType != SystemZoneType.None)
        {
            systemZoneTypeStr = $" [System Zone ({zoneInfo.SystemZoneType})]";
        }

        var codeB = CodeListBuilder.New($"Zone {zoneNo} | {zoneInfo.Name} ({zoneInfo.Type}){systemZoneTypeStr}", CodeHeaderType.H2);

        // Prüfe, ob Interlock-Zuweisungen benötigt werden
        if (NeedInterlockAssignment(zoneInfo))
        {
            codeB.Append(GenerateInterlockAssignmentsCode(info, zoneInfo, zoneNo));
        }

        // Prüfe, ob Condition-Zuweisungen benötigt werden
        if (NeedConditionAssignment(zoneInfo))
        {
            // These assignments come before the zone call in the emitted text, so any array they
            // fill is already written when the call runs in the same cycle.
            codeB.Append(GenerateConditionAssignmentsCode(info, zoneInfo, zoneNo));
        }

        // Erzeuge den Aufruf der Zone-Funktion
        codeB.Append(CreateZoneFbCall(info, zoneCombi, zoneNo));

        // Schreibe Feedback-State
        codeB.Append(WriteFeedBackState(zoneNo));

        // Generiere HMI-Feedback
        codeB.Append(HelperZone.GenerateHmiFeedback(info, zoneCombi, zoneNo));

        // Falls vorhanden, schreibe die Ausgabeverteilung
        codeB.Append(WriteOutputDistribution(info, zoneCombi, zoneNo));

        return codeB;
    }

    internal static CodeListBuilder WriteFeedBackState(int zoneNo)
    {
        var codeB = CodeListBuilder.New("Feedback state", CodeHeaderType.H2);
        // The feedback property is copied right after the zone's own call, so it holds this
        // cycle's result. Condition assignments of other zones read fbZoneN.P_xFeedbackState
        // directly; for a zone whose call comes later in the cycle, that still gives the previous
        // cycle's value.
        codeB.AppendLine($"xFeedbackStateZone{zoneNo} := fbZone{zoneNo}.P_xFeedbackState;");
        codeB.AppendLine();
        return codeB;
    }

    private static CodeListBuilder WriteOutputDistribution(
        CodeGenInfoSequence info,
        CodeGenInfoZoneCombi zoneCombi,
        int zoneNo)
    {
        var zoneInfo = zoneCombi.ZoneInfo;
        var specificInfo = zoneCombi.ZoneInfo.SpecificInfo;

        // Written only for output zones whose distribution parameter is known; the distribution
        // parameter receives the virtual output.
        if (zoneInfo.Type == ZoneType.Out
            && info.AllPlantParameters.ContainsKey(specificInfo.OutputDistribution))
        {
            var code = CodeListBuilder.New("Output Distribution", CodeHeaderType.H2);
            code.AppendLine();

            var assignParameter = info.AllPlantParameters[specificInfo.OutputDistribution].FullGvlVariableName
                                  + " := " + specificInfo.VirtualOutputFullyQualified + ";";

            // When the distribution is stored, the assignment runs only while the source is TRUE,
            // so the parameter keeps its value after the source turns FALSE. Otherwise it follows
            // the virtual output every cycle. The source is the virtual output when an output mode
            // is set, and the zone's temp output otherwise.
            if (specificInfo.OutputDistributionStored)
            {
                var variable =
                    specificInfo.OutputMode != ZoneSignalMode.None
                        ? specificInfo.VirtualOutputFullyQualified
                        : specificInfo.TempOutputVariable.Value ?? "";

                code.AppendLine("IF " + variable + " THEN");
                code.Indent().AppendLine(assignParameter ?? "");
                code.AppendLine("END_IF");
            }
            else
            {
                code.AppendLine(assignParameter ?? "");
            }

            return code;
        }

        return CodeListBuilder.New();
    }

    private static CodeListBuilder CreateZoneFbCall(
        CodeGenInfoSequence info,
        CodeGenInfoZoneCombi zoneCombi,
        int zoneNo)
    {
        // The complete call text for the zone function block comes from
        // HelperZone.GenerateZoneCall.
        return HelperZone.GenerateZoneCall(info, zoneCombi, zoneNo);
    }

    internal static CodeListBuilder GenerateInterlockAssignmentsCode(CodeGenInfoSequence info, CodeGenInfoZone zone, int zoneNo)
    {
        // Step 1: Determine Interlock Requirement
        var aCrossList = HelperZone.GetCrossInterlockAssignment(info.Interlocks.InterlockSetsPerSourceByRow, zone);

        // aCrossList holds zone ids. Ids not in this sequence's ZoneCombis, and zones without an
        // HMI button, are skipped. Because index counts only written lines, aCrossZone entries are
        // dense from 0.
        if (aCrossList.Count <= 0)
        {
            // No Interlock Assignment Needed
            return CodeListBuilder.New();
        }

        var code = CodeListBuilder.New("Interlock Assigns", CodeHeaderType.H2);

        int index = 0;
        foreach (var entry in aCrossList)
        {
            if (info.ZoneCombis.ContainsKey(entry))
            {
                var relatedZone = info.ZoneCombis[entry].ZoneInfo;

                if (relatedZone.HmiButton)
                {
                    var interlockName = relatedZone.HmiButtonVariableFullyQualified;
                    code.Append("aCrossZone").Append(zoneNo.ToString()).Append("[").Append(index.ToString()).Append("] := ").Append(interlockName).AppendLine(";"); // aCrossZone47[1] := GVL_Hierachy.xPbInterlockInactivAutoOn;
                    index++;
                }
            }
        }

        return code;
    }

    internal static CodeListBuilder GenerateConditionAssignmentsCode(CodeGenInfoSequence info, CodeGenInfoZone zone, int zoneNo)
    {
        var codeB = CodeListBuilder.New("Zone Condition Assigns", CodeHeaderType.H2);

        // Prüfen, ob es überhaupt Interlock-Einträge gibt
        if (!info.Interlocks.InterlockSetsPerSourceByRow.ContainsKey(zone.Id))
        {
            // Kein Interlock -> Default TRUE
            codeB.Append("aCondZone").Append(zoneNo.ToString()).Append("[0] := ").AppendLine(" TRUE;");
            return codeB;
        }

        var interlockSets = info.Interlocks.InterlockSetsPerSourceByRow[zone.Id];

        if (interlockSets.Values.Count <= 0)
        {
            // Kein Interlock -> Default TRUE
            codeB.Append("aCondZone").Append(zoneNo.ToString()).Append("[0] := ").AppendLine(" TRUE;");
            return codeB;
        }

        int index = 0;
        // One condition is written per interlock set, in dictionary value order and dense from 0;
        // each target zone must exist in ZoneCombis. NOT is added only when the target has an
        // input and an inverted virtual input. For example, zone 4 with sets targeting zones 2 and
        // 7, where 7 is inverted, gives "aCondZone4[0] := fbZone2.P_xFeedbackState;" and
        // "aCondZone4[1] := NOT fbZone7.P_xFeedbackState;".
        foreach (var entry in interlockSets.Values)
        {
            var relatedCombi = info.ZoneCombis[entry.TargetZone];
            var relatedZoneInfo = relatedCombi!.ZoneInfo;
            var relatedZoneSpecificInfo = relatedCombi!.ZoneInfo.SpecificInfo;

            var invertedLeft = "";
            if (relatedZoneInfo.Type.HasInput() && relatedZoneSpecificInfo.VirtualInputInverted)
            {
                invertedLeft = "NOT ";
            }

            var relatedNumber = info.ZoneNumbers[relatedCombi.ZoneInfo.Id];

            var feedbackStateName = $"fbZone{relatedNumber}.P_xFeedbackState";

            codeB.Append("aCondZone").Append(zoneNo.ToString()).Append("[").Append(index.ToString()).Append("] := ").Append(invertedLeft).Append(feedbackStateName).AppendLine(";");
            index++;
        }

        return codeB;
    }

    internal static bool NeedInterlockAssignment(CodeGenInfoZone zone)
    {
        // The inline, monostable and no-position-feedback zones that needed it are no zone kinds
        // of the project model (019 ZoneType).
        return false;
    }

    internal static bool NeedConditionAssignment(CodeGenInfoZone zone)
    {
        var type = zone.Type;

        // Of the zone kinds that need it only Out is one of the project model (019 ZoneType).
        if (type == ZoneType.Out)
        {
            return true;
        }

        return false;
    }

    internal static CodeListBuilder GenerateSequenceCmzCode(
        CodeGenInfoHwZone codeGenInfoHw,
        CodeGenInfoSequence sequenceInfo)
    {
        var codeCmz = CodeListBuilder.New("Sequence Cmz")
            .SetDescription("The Sequence Constantly Monitored Zone (or ‘CMZ’) is similar to the TCMZ but",
                            "will contain only machine unsafe /fatal faults related to the individual step sequence.");

        // Hardware Zone Fatal Fault
        codeCmz.AppendLine("// Hardware Zone Fatal Fault (TCMZ)");
        // The auto reset flag is set before the M_ErrorSet call, so the call already runs with
        // auto reset on. Both hardware zone faults are reset by the global fault reset or by the
        // sequence HMI fault reset button.
        if (codeGenInfoHw.AutoResetHwZoneFatalFault)
        {
            codeCmz.AppendLine(1, "fbErrorSetCtrl0.P_xAutoReset := TRUE;");
        }

        codeCmz.AppendLine(1, $"aCmz[0] := fbErrorSetCtrl0.M_ErrorSet" +
            $"(xError := {codeGenInfoHw.GvlPlcName}.stHwzIf.xFatalFault, " +
            $"xReset:= GVL_Global.stGlobalIf.xFaultReset " +
            $"OR GVL_{sequenceInfo.PlcName}_HMI.stHmiIf.xHmiPbFaultReset);");

        codeCmz.AppendLine("");

        // Hardware Zone GateFortress Fault Handling
        codeCmz.AppendLine("// Hardware Zone Gate Fortress Fault (TCMZ)");
        if (codeGenInfoHw.AutoResetHwZoneGateFortressFault)
        {
            codeCmz.AppendLine(1, "fbErrorSetCtrl1.P_xAutoReset := TRUE;");
        }

        // The gate fortress fault of the hardware zone goes into slot 1, next to the fatal fault
        // in slot 0.
        codeCmz.AppendLine(1, $"aCmz[1] := fbErrorSetCtrl1.M_ErrorSet" +
                             $"(xError := {codeGenInfoHw.GvlPlcName}.stHwzIf" +
                             $".xGateFortressFaultTcmz, " +
                             $"xReset:= GVL_Global.stGlobalIf.xFaultReset " +
                             $"OR GVL_{sequenceInfo.PlcName}_HMI.stHmiIf.xHmiPbFaultReset);");

        codeCmz.AppendLine();

        codeCmz.AppendLine(PlcCodeHelper.CreateHeaderLevel2(HelperCmz.GetDisplayValue(CmzType.Standard)));
        codeCmz.AppendLine();

        // The standard CMZs are passed with CmzArrayOffset, the index after the two fixed slots
        // written above.
        var cmzCode = HelperCmz.CreateCmzCall(
            CmzType.Standard,
            [.. sequenceInfo.Cmzs],
            sequenceInfo.HierachyInfo,
            CmzArrayOffset);

        codeCmz.Append(cmzCode);

        // xNoCMZFault is written after all CMZ calls as the negation of xSeqCmzFault, so it
        // reflects that flag as it stands at this point of the cycle.
        codeCmz.AppendLine(1, $"GVL_{sequenceInfo.PlcName}.stSeqIf.xNoCMZFault := " +
            $"NOT GVL_{sequenceInfo.PlcName}.stSeqIf.xSeqCmzFault;");

        return codeCmz;
    }

    internal static CodeListBuilder GenerateStandardEnd(CodeGenInfoSequence info)
    {
        var code = CodeListBuilder
            .New("Standard End", CodeHeaderType.H1)
            .SetDescription("The Standard End section provides the logic which extracts fault information from",
                            "the step sequence fault matrix determining the nature of the fault and subsequent actions.",
                            "It also supervises control of the sequence step counter and provides the diagnostic  ‘link’ to the ‘HMI’ software.");

        var seqGvlNamePart = info.GvlPlcName;

        // iStepCounterLastCycle is stored here, after every jump and zone section. In the next
        // cycle the decision path end jumps compare it with the counter to detect a move of
        // exactly one step.
        code.AppendLine($"{seqGvlNamePart}.iStepCounterLastCycle := {seqGvlNamePart}.iStepCounter;");
        // aMatrix, aStep and aTemp are passed to fbStandardEnd under the same local names that
        // fbStandardBegin received at the start of the cycle.
        code.AppendLine("fbStandardEnd(");
        code.AppendLines(1,
            $"refSeqHmi:= {seqGvlNamePart}_HMI.stHmiIf,",
            $"refSeqIf:={seqGvlNamePart}.stSeqIf,",
            $"iSeqEndStep:= {seqGvlNamePart}.iEndStep,",
            $"iSeqStepCounter:= {seqGvlNamePart}.iStepCounter,",
            "aLampMatrix:= aMatrix,",
            "aStepMatrix:= aStep,",
            "aTempMatrix:= aTemp,",
            $"aSeqHmiBits:= {seqGvlNamePart}_HMI.aHmi,",
            $"aStepMonitoringMatrix:= {seqGvlNamePart}.aStepMonitoringMatrix,",
            "aStepMonitoringFb:= aStepMonitoringFb);");

        return code;
    }

    internal static CodeListBuilder GenerateInterlockStored(CodeGenInfoSequence info)
    {
        var code = CodeListBuilder
            .New("Interlock stored")
            .SetDescription("Store the HMI Bits",
                       "Deletes storage after step Counter change");

        string seqGvlNamePart = info.GvlPlcName;

        #region Store the HMI Bits
        // For every aHmi bit that is TRUE in this cycle, the matching aHmiStored bit is set; this
        // loop never clears a bit. The loop runs from 0 to SIZEOF of aHmi minus one, with SIZEOF
        // giving a size in bytes that is converted from UINT to INT.
        string[] bitStoreCode = CodePartFor
            .For("nHmiStoredLoopCounter", startIndex: 0, "    ")
            .To($"(UINT_TO_INT(SIZEOF({seqGvlNamePart}_HMI.aHmi)) - 1)")
            .AddContent(CodePartIf
                .If($"{seqGvlNamePart}_HMI.aHmi[nHmiStoredLoopCounter]", "    ")
                    .ContentIfPart($"{seqGvlNamePart}_HMI.aHmiStored[nHmiStoredLoopCounter] := TRUE;")
                    .Build())
            .Build();

        code.AppendLines(bitStoreCode);
        #endregion

        #region Deletes storage after step Counter change

        // All stored bits are cleared when the step counter differs from its last-cycle value or
        // when a global or HMI fault reset is active. Because this block runs after the setting
        // loop, a bit set in a reset cycle is still cleared before that cycle ends.
        string[] removeBitStoreCode = CodePartIf
            .If($"{seqGvlNamePart}.iStepCounterLastCycle <> {seqGvlNamePart}.iStepCounter " +
                $"OR GVL_Global.stGlobalIf.xFaultReset " +
                $"OR {seqGvlNamePart}_HMI.stHmiIf.xHmiPbFaultReset", "    ")// Step Counter has changed or Fault Reset has been performed
            .ContentIfPart(CodePartFor
                .For("nHmiStoredLoopCounter", startIndex: 0, "    ")
                .To($"(UINT_TO_INT(SIZEOF({seqGvlNamePart}_HMI.aHmi)) - 1)")
                    .AddContent($"{seqGvlNamePart}_HMI.aHmiStored[nHmiStoredLoopCounter] := FALSE;")
                    .Build())
            .Build();

        code.AppendLines(removeBitStoreCode);
        #endregion

        return code;
    }

    private static List<IPlcVariableCollection> GenerateSequenceGvls(PlantOverviewInfo overview, CodeGenInfoSequence sequence, CodeGenSettings settings)
    {
        var sequenceGvlList = new List<IPlcVariableCollection>();

        // The parameter and CMZ lists are added only when the sequence has entries. The IOs, HMI
        // and sequence lists are always added, in that order.
        if (sequence.Parameters.Count() != 0)
        {
            var parameterGvl = GenerateSeqParametersGvl(sequence, settings);
            sequenceGvlList.Add(parameterGvl);
        }

        if (sequence.Cmzs.Count() != 0)
        {
            var cmzGvl = GenerateSequenceCMZ(sequence, settings);
            sequenceGvlList.Add(cmzGvl);
        }

        var sequenceIOsGvl = GenerateSequenceIOsGvl(overview, sequence, settings);
        sequenceGvlList.Add(sequenceIOsGvl);

        var sequenceMonitoringGvlHmi = GenerateSequenceGvlHMI(sequence, settings);
        sequenceGvlList.Add(sequenceMonitoringGvlHmi);

        var sequenceGvl = GenerateSequenceGvl(sequence, settings);
        sequenceGvlList.Add(sequenceGvl);

        return sequenceGvlList;
    }

    private static IPlcVariableCollection GenerateSequenceGvl(CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        var sequenceName = sequenceInfo.GvlPlcName ?? "";
        var standardVariables = VariableListBuilder.New(sequenceName);
        var persistentVariables = VariableListBuilder.New(sequenceName);
        var constantVariables = VariableListBuilder.New(sequenceName);

        var combinedVariables = VariableListCombinedBuilder.New(sequenceName);
        var plcOpenAttribute = settings.PlcAccessAttribute;

        // The interface initialiser carries the input and output counts; for example, 3 inputs and
        // 2 outputs give "(iNumberOfInputs := 3, iNumberOfOutputs := 2)".
        string initSeqIf = $"(iNumberOfInputs := {sequenceInfo.CountInputs}, iNumberOfOutputs := {sequenceInfo.CountOutputs})";

        standardVariables.AddVariable(
            VarInfo.Derived("stSequenceInterface", variableAttribute: plcOpenAttribute)
                .SetName("stSeqIf")
                .SetInitValue(initSeqIf)
                .SetComment("Sequence interface"));

        // Both step counters start at 1, so a new sequence begins on step 1 with no difference
        // between the two values. They go into the part marked persistent below.
        persistentVariables.AddVariable(
            VarInfo.Int(plcOpenAttribute)
                .SetName("iStepcounter")
                .SetInitValue(1)
                .SetComment("current step"));

        persistentVariables.AddVariable(
            VarInfo.Int(plcOpenAttribute)
                .SetName("iStepcounterLastCycle")
                .SetInitValue(1)
                .SetComment("last cycle step"));

        // The step monitoring matrix goes to the persistent part or to the standard part,
        // depending on StepTimeMonitoringPersistent. In both cases its initial values come from
        // the step settings.
        if (sequenceInfo.StepTimeMonitoringPersistent)
        {
            persistentVariables.AddVariable(
                CreateVariableStepMonitoring(sequenceInfo.StepsInOrder, plcOpenAttribute));
        }
        else
        {
            standardVariables.AddVariable(
                CreateVariableStepMonitoring(sequenceInfo.StepsInOrder, plcOpenAttribute));
        }

        // iEndStep is a constant equal to CountSteps with no symbol access, and it is passed to
        // fbStandardEnd as iSeqEndStep.
        constantVariables.AddVariable(
            VarInfo.Int(PlcAccessAttribute.None)
                .SetName("iEndStep")
                .SetInitValue(sequenceInfo.CountSteps.ToString())
                .SetComment("index last step"));

        // The three parts are combined under one list name. Only the persistent part is flagged
        // persistent, and only the constant part is flagged constant.
        combinedVariables.SetParts(standardVariables, persistentVariables.SetPersistent(true), constantVariables.SetIsConstant());

        return combinedVariables;
    }

    /// <summary>
    /// Builds the array initialiser with one structure per step, in StepsInOrder order. For
    /// example, two steps with timeouts of 500 and 1000 ms give "[(timStepTimeoutSet := T#500MS,
    /// timStepTimeoutAdd := ..., xDisableTimeout := ...), (timStepTimeoutSet := T#1000MS, ...) ]".
    /// The array bounds run from 1 to the step count.
    /// </summary>
    private static VarInfo CreateVariableStepMonitoring(
        CodeGenInfoStep[] stepsInOrder,
        PlcAccessAttribute plcAttribute)
    {

        StringBuilder stepMonitoring = new();
        stepMonitoring.Append("[");
        foreach (var step in stepsInOrder) // array access
        {
            stepMonitoring.Append($"(timStepTimeoutSet := T#{step.PlcStepTimeoutMs}MS, ");
            stepMonitoring.Append($"timStepTimeoutAdd := T#{step.PlcStepTimeoutAdditionalMs}MS, ");
            stepMonitoring.Append($"xDisableTimeout := {PlcCodeHelper.FormatValue(step.PlcStepTimeoutDisable)}), ");
        }

        // The first TrimEnd drops the trailing space and the second drops the trailing comma, so
        // the last element ends in ")" before " ]" is added.
        var stepMonitoringArray = stepMonitoring.ToString().TrimEnd().TrimEnd(',') + " ]";

        return VarInfo
            .ArrayDerived("stStepMonitoringMatrix", 1, stepsInOrder.Count(), variableAttribute: plcAttribute)
            .SetName("aStepMonitoringMatrix")
            .SetInitValue(stepMonitoringArray)
            .SetComment("Step time monitoring");
    }

    internal static VariableListBuilder GenerateSequenceIOsGvl(PlantOverviewInfo overview, CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        // Zone IO declarations are built by HelperZone from a new array of the ZoneCombis values.
        return HelperZone.GenerateSequenceZoneIOs(overview, sequenceInfo, [.. sequenceInfo.ZoneCombis.Values], settings);
    }

    private static IPlcVariableCollection GenerateSeqParametersGvl(CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        return HelperParameter.GenerateParametersGvl(sequenceInfo.GvlPlcName, [.. sequenceInfo.Parameters], settings);
    }

    private static VariableListBuilder GenerateSequenceCMZ(CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        // The GVL name joins the sequence GVL name and the CMZ list name from HelperCmz with an
        // underscore.
        var gvlName = sequenceInfo.GvlPlcName + "_" + HelperCmz.GetPlcOpenGVLName(CmzType.Standard);
        var cmzVariables = HelperCmz.GenerateTcmzVariableList([.. sequenceInfo.Cmzs], CmzType.Standard, settings);

        cmzVariables.SetName(gvlName);

        return cmzVariables;
    }

    private static VariableListBuilder GenerateSequenceGvlHMI(CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        var hmiVariables = VariableListBuilder.New($"{sequenceInfo.GvlPlcName}_HMI");
        var plcOpenAttribute = settings.PlcAccessAttribute;

        hmiVariables.AddVariable(
            VarInfo.Derived("stHmiSequence", variableAttribute: plcOpenAttribute)
                .SetName("stHmiIf")
                .SetComment("Hmi interface structure"));

        if (settings.GenerateCodeForThirdPartyHmi)
        {
            hmiVariables.AddVariable(
            VarInfo.Derived("stHmiThirdPartySequence", variableAttribute: plcOpenAttribute)
                .SetName("stHmiThirdPartyIf")
                .SetComment("Hmi Third Party interface structure"));
        }

        // aHmi, aHmiStored and aHmiMon are all declared with CountBits. aHmiStored exists only
        // when InterlockStored is set, the same flag that emits the loops reading and writing it.
        hmiVariables.AddVariable(
            VarInfo.ArrayOfBool(sequenceInfo.CountBits, plcOpenAttribute)
                .SetName("aHmi")
                .SetComment("Bit array, it is generated in GarreZa"));

        if (sequenceInfo.InterlockStored)
        {
            hmiVariables.AddVariable(
                VarInfo.ArrayOfBool(sequenceInfo.CountBits, plcOpenAttribute)
                    .SetName("aHmiStored")
                    .SetComment("Bit array, it is generated in GarreZa"));
        }

        hmiVariables.AddVariable(
            VarInfo.ArrayOfBool(sequenceInfo.CountBits, plcOpenAttribute)
                .SetName("aHmiMon")
                .SetComment("Bit array, it is generated in GarreZa"));
        // The buffer array runs from 0 to offset. With a monitoring operand it has
        // MonitoringBufferLength elements (for example, a length of 8 gives 0..7); without one it
        // has a single element.
        int offset = sequenceInfo.ContainsMonitoringOperand
            ? sequenceInfo.MonitoringBufferLength - 1
            : 0;

        hmiVariables.AddVariable(
                VarInfo.ArrayDerived("stMonitoring", 0, offset, plcOpenAttribute)
                    .SetName("aHmiMonBuffer")
                    .SetComment("Bit monitoring buffer array, it is generated in GarreZa"));

        // With no zones, the per-zone active arrays still get the bounds 1..1 instead of 1..0.
        int maxZones = sequenceInfo.ZoneCombis.Count <= 0 ? 1 : sequenceInfo.ZoneCombis.Count;

        hmiVariables.AddVariable(
            VarInfo.ArrayOfBool(1, maxZones, settings.PlcAccessAttribute)
                .SetName("aHmiInputZoneActive"));

        hmiVariables.AddVariable(
            VarInfo.ArrayOfBool(1, maxZones, settings.PlcAccessAttribute)
                .SetName("aHmiOutputZoneActive"));


        foreach (var (_, zoneCombi) in sequenceInfo.ZoneCombis)
        {
            var zoneInfo = zoneCombi.ZoneInfo;

            // One BOOL is declared per zone with an HMI button, named by HmiButtonVariable. Its
            // comment is the button text, or a fallback when the text is null or empty.
            if (zoneInfo.HmiButton)
            {
                var comment = string.IsNullOrEmpty(zoneInfo.HmiButtonText) ? " no Manual button text" : zoneInfo.HmiButtonText;

                hmiVariables.AddVariable(
                VarInfo.Bool(plcOpenAttribute)
                    .SetName(zoneInfo.HmiButtonVariable)
                    .SetComment(comment));
            }
        }

        // The following disable flags are always declared, whatever the settings.
        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableSingleStepOn")
                .SetComment("This variable disable the button 'Single Step Mode'"));

        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableStepIncrement")
                .SetComment("This variable disable the button 'Step Increment'"));

        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableStepReset")
                .SetComment("This variable disable the button 'Step Reset'"));

        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableAutomaticRelease")
                .SetComment("This variable disable the button 'Sequence Automatic Release'"));

        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableManualModePanel")
                .SetComment("This variable disable the button to open Manual Mode Panel"));

        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableParameterPanel")
                .SetComment("This variable disable the button to open Parameter Panel"));

        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableStepTimeMonitoringPanel")
                .SetComment("This variable disable the button to open 'Step Time Monitoring' Panel"));

        hmiVariables.AddVariable(
            VarInfo.Bool(plcOpenAttribute)
                .SetName("xDisableDiagnosePanel")
                .SetComment("This variable disable the button to open 'Diagnose' Panel"));
        return hmiVariables;
    }
}
