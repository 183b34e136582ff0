/*
 * Generates the PLC objects for one hardware zone. Each zone gets a folder holding a zone program,
 * a _Control program and four global variable lists, and the Connect methods emit global code that
 * merges flags across all zones. GenerateHwZonePous drives the per-zone work, and the control
 * program is a fixed sequence of networks. Most networks fill a BOOL matrix and then reduce it
 * with a ForLoop helper into one flag of the zone interface. Zones publish release, fault reset
 * and start-up alarm flags, the Connect methods combine them into GVL_Global, and each zone reads
 * the combined values back.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

using static Bridelor.CodeGeneration.Plc.Helper.PlcCodeHelper;
using static Bridelor.CodeGeneration.Plc.Helper.PlcConstants;
using static Bridelor.CodeGeneration.Plc.Helper.HelperCommon;
using static Bridelor.CodeGeneration.Plc.Helper.HelperParameter;


namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Holds no state. Every method builds new builders from its arguments, so the calls are
/// independent of each other. The order that matters is the order of networks inside the generated
/// control program.
/// </summary>
internal static class HelperHwZone
{
    /// <summary>
    /// Entry point for one zone. It returns the folder together with the POU and GVL lists, so the
    /// caller can reach the same objects either through the folder or directly.
    /// </summary>
    internal static (FolderBuilder folder, List<PouBuilder> pous, List<IPlcVariableCollection> plcVariableLists)
        GenerateHwZonePous(CodeGenInfoHwZone hwZoneInfo, CodeGenSettings settings)
    {
        // The folder takes the zone's PlcName, the same name given to the zone program below.
        FolderBuilder folder = FolderBuilder.New(hwZoneInfo.PlcName);
        var pous = new List<PouBuilder>();

        // The zone program goes in first and the control program second; both end up in the folder
        // and in the returned list in that order.
        pous.Add(GenerateHwZonePou(hwZoneInfo, settings));
        pous.Add(GenerateHwzControlPou(hwZoneInfo, settings));

        folder.AddObjects(pous);

        var gvls = new List<IPlcVariableCollection>();

        // GenerateHardwareZoneGvls returns four lists in this order: the interface GVL, the _IOs
        // GVL, the parameter GVL and the _HMI GVL.
        gvls.AddRange(GenerateHardwareZoneGvls(hwZoneInfo, settings));

        folder.AddObjects(gvls);

        return (folder, pous, gvls);
    }

    /// <summary>
    /// Builds the zone's top program. It only calls other programs: first the zone's _TCMZ, then
    /// its _Control, then one block per sequence. Within one PLC scan, each later call sees the
    /// values the earlier calls wrote.
    /// </summary>
    internal static PouBuilder GenerateHwZonePou(CodeGenInfoHwZone hwZoneInfo, CodeGenSettings settings)
    {
        PouBuilder pou = PouBuilder.Program(hwZoneInfo.PlcName);
        // The symbol access attribute comes from settings, while the control program uses a fixed
        // attribute set instead.
        pou.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(settings.PlcAccessAttribute));

        // An empty variable list is still added; the program declares no locals because it only
        // makes calls.
        pou.AddVariables(VariableListBuilder.New());
        CodeBuilder code = CodeBuilder.New();

        code.AppendLine("// Hardware zone object call");
        code.Append(hwZoneInfo.PlcName).AppendLine("_TCMZ();");
        // The called name must stay in step with GenerateHwzControlPou, which names its program
        // PlcName plus "_Control".
        code.Append(hwZoneInfo.PlcName).AppendLine("_Control();");
        // Each sequence gets its own mapping and call block, emitted in the order of
        // hwZoneInfo.Sequences.
        foreach (var item in hwZoneInfo.Sequences)
        {
            code.AddSubCodePart(CreateGlobalSequenceCalls(item, settings));
        }

        pou.SetCodeElement(code);
        // A new GUID is drawn on every call, so the object id differs each time the project is
        // generated.
        pou.SetObjectId(Guid.NewGuid());
        pou.SetVersionInfo(settings.VersionGarreZa);
        return pou;
    }

    /// <summary>
    /// Builds the zone's _Control program. Each network is produced by its own method, and the list
    /// order below is the execution order in the PLC. Networks that read a zone interface flag are
    /// placed after the network that writes it, so they see the current scan's value.
    /// </summary>
    internal static PouBuilder GenerateHwzControlPou(CodeGenInfoHwZone info, CodeGenSettings settings)
    {
        PouBuilder pou = PouBuilder.Program(info.PlcName + "_Control");
        pou.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesArraySymbolAccessNone());

        // The per-sequence matrices are sized from the sequence count; the single-source matrices
        // have fixed sizes.
        VariableListBuilder vars = CreateHwZoneControlPouLocalVariables(info.Sequences.Count);
        pou.AddVariables(vars);

        CodeBuilder code = CodeBuilder.New();
        (CodeListBuilder aAnyReady, CodeListBuilder aAllReady, CodeListBuilder aAllAutoRel, CodeListBuilder aAllEoc, CodeListBuilder aAnyTimeout, CodeListBuilder aAnyEoc, CodeListBuilder aAnySingleStepOn, (CodeListBuilder, CodeListBuilder, CodeListBuilder) three) = CreateArraysAssignment(info.Sequences);
        // The zone GVL name is the prefix for every reference. The generated code adds _IOs and
        // _HMI to it, which matches the names GenerateHwZoneIOsGvl and GenerateHwZoneHMIGvl give
        // their lists.
        var gvlHwz = info.GvlPlcName;

        // Mode selection comes first because the start-up alarm, the lamps, the end-of-cycle
        // toggle and the voltage release confirmation all read xAutomaticModeOn or xManualModeOn.
        code.AddSubCodePart(ModeSelectionAutomatic(gvlHwz));
        code.AddSubCodePart(ModeSelectionManual(gvlHwz));
        code.AddSubCodePart(AutoManualModeSelected(gvlHwz));
        code.AddSubCodePart(FaultResetPushbuttonPressed(gvlHwz));
        code.AddSubCodePart(GlobalFaultResetZone(gvlHwz));
        code.AddSubCodePart(ReleasePushbuttonPressed(gvlHwz));
        // This network writes xAnySeqReadyToStart, which the start-up alarm network directly after
        // it reads.
        code.AddSubCodePart(AnyStepSequenceReadyToStart(gvlHwz, aAnyReady));
        code.AddSubCodePart(StartUpAlarm(gvlHwz));
        code.AddSubCodePart(AllStepSequenceReadyToStart(gvlHwz, aAllReady));
        code.AddSubCodePart(AllSequencesAutomaticRelease(gvlHwz, aAllAutoRel));
        code.AddSubCodePart(AnySequenceInSingleStepMode(gvlHwz, aAnySingleStepOn));
        code.AddSubCodePart(AnySequenceInGhostMode(gvlHwz, three.Item1));
        code.AddSubCodePart(AnySequenceEndOfCycleReached(gvlHwz,  aAnyEoc));
        code.AddSubCodePart(AnyStepSequencesInTimeOut(gvlHwz,  aAnyTimeout));
        code.AddSubCodePart(AnySequenceInCmzFault(gvlHwz, three.Item2));
        code.AddSubCodePart(AnySequenceInInterlockFault(gvlHwz, three.Item3));
        // Lamp test is placed before the four lamp networks, each of which ORs in xLampTest.
        code.AddSubCodePart(LampTest(gvlHwz));
        code.AddSubCodePart(AutomaticLampIndication(gvlHwz));
        code.AddSubCodePart(SafetyGateLampIndication(gvlHwz));
        code.AddSubCodePart(EmergencyStopLampIndication(gvlHwz));
        // The R_TRIG call must come before StopAtEndOfCycleMode, which reads fbRTrigPbEoc.Q in the
        // same scan.
        code.AddSubCodePart(StopAtEndOfCycleButtonPressed(gvlHwz));
        code.AddSubCodePart(StopAtEndOfCycleMode(gvlHwz,info.EocModeSafetyFunctionKeySwitchOn));
        code.AddSubCodePart(AllStepSequencesEndOfCycleReached(gvlHwz, aAllEoc));
        code.AddSubCodePart(StopAtEndOfCycleLampIndication(gvlHwz));
        // The voltage release network writes xGateSectionConfirm, and the gate fortress network
        // next uses it as a mask, so these two must stay in this order.
        code.AddSubCodePart(VoltageReleaseSectionConfirmation(gvlHwz));
        code.AddSubCodePart(GateFortressFaultDetect(gvlHwz));
        code.AddSubCodePart(TcmzFaultDetect(gvlHwz));

        pou.SetCodeElement(code);
        pou.SetObjectId(Guid.NewGuid());
        pou.SetVersionInfo(settings.VersionGarreZa);
        return pou;
    }


    /// <summary>
    /// Emits the global network that combines the release inputs of every zone into
    /// GVL_Global.stGlobalIf.xRelease. The code is written into the builder that Connect returns,
    /// not into parent directly.
    /// </summary>
    public static CodeBuilder ConnectGlobalAutomaticRelease(List<string> hwZonePlcNames, CodeBuilder parent)
    {
        var countIndent = 1;
        CodeBuilder innerIndentContent = Connect(parent, countIndent);
        innerIndentContent.AppendLines(CreateRegion("Description Global Automatic Release", GetRegionCommentGlobalAutomaticRelease()));
        // Slot 0 always holds the global HMI release, whatever the number of zones.
        innerIndentContent.AppendLine("aAutoRelMatrix[0] := GVL_Global_HMI.stHmiIf.xHmiAutomaticRelease;");


        int countSpecEntries = 1; //Entry 0 is from global HMI PB. All others from each zone.
        var countZones = hwZonePlcNames.Count;
        for (int i = 0; i < countZones; i++)
        {
            // The zones are shifted up by one slot; with zones A and B, A lands in
            // aAutoRelMatrix[1] and B in aAutoRelMatrix[2].
            int indexArray = i + countSpecEntries;
            // The zone's name is prefixed with GVL_. ConnectGlobalHwCalls uses the same names bare
            // as program calls, so each name has to fit both patterns.
            innerIndentContent.AppendLineFormat("aAutoRelMatrix[{0}] := GVL_{1}.stHwzIf.xReleasePbPressed;", indexArray, hwZonePlcNames[i]);
        }

        innerIndentContent.AppendLine();
        // Because of the HMI slot, the highest index equals the zone count. Three zones fill
        // indices 0 to 3, so the upper index is 3.
        var arrayUpIndex = countZones;
        // The resulting GVL_Global.stGlobalIf.xRelease is read by every zone's start-up alarm
        // network, so a release from any zone or from the HMI reaches all zones.
        string[] globalSetCoils = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAutoRelMatrix", "GVL_Global.stGlobalIf.xRelease", arrayUpIndex, innerIndentContent.IndentStep);
        innerIndentContent.AppendLines(globalSetCoils);

        return innerIndentContent;
    }

    /// <summary>
    /// Emits one program call per zone name. A null parent is allowed: the builder is then returned
    /// without being attached to anything.
    /// </summary>
    public static CodeBuilder ConnectGlobalHwCalls(List<string> hwZonePlcNames, CodeBuilder parent)
    {
        CodeBuilder innerBuilder = CodeBuilder.New();
        if (parent != null)
        {
            parent.AddSubCodePart(innerBuilder);
        }

        innerBuilder.AppendLine( "// HWZ calls");
        foreach (var item in hwZonePlcNames)
        {
            // The calls follow list order, so zones run in the order of hwZonePlcNames.
            innerBuilder.Indent().Append(item).AppendLine("();");
        }

        return innerBuilder;
    }

    /// <summary>
    /// Emits the global network that combines every zone's xStartUpAlarm into
    /// GVL_Global.stGlobalIf.xStartUpSiren.
    /// </summary>
    public static CodeBuilder ConnectGlobalStartupSiren(List<string> hwZonePlcNames, CodeBuilder parent)
    {
        var countIndent = 1;
        CodeBuilder innerIndentContent = Connect(parent, countIndent);
        innerIndentContent.AppendLines( CreateRegion("Description Global Startup Siren", GetRegionCommentGlobalStartupSiren()));

        var countZones = hwZonePlcNames.Count;
        for (int i = 0;  i < countZones;  i++)
        {
            // There is no HMI slot here, so the zone index is used directly as the array index.
            int indexArray = i;
            innerIndentContent.AppendLineFormat("aStartUpSirenMatrix[{0}] := GVL_{1}.stHwzIf.xStartUpAlarm;",indexArray, hwZonePlcNames[i]);
        }
        
        innerIndentContent.AppendLine();
         // The upper index is the zone count minus one; three zones fill indices 0 to 2.
         int arrayUpIndex = countZones -1;
        string[] globalSetCoils = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aStartUpSirenMatrix",
            "GVL_Global.stGlobalIf.xStartUpSiren", arrayUpIndex, innerIndentContent.IndentStep);
        innerIndentContent.AppendLines(globalSetCoils);

        return innerIndentContent;
    }

    /// <summary>
    /// Fixed region text placed above the start-up siren network.
    /// </summary>
    private static string[] GetRegionCommentGlobalStartupSiren()
    {
        string[] lines = new []{ "When any sequence is ready to start from any zone in which a gate has been opened,",
            "the start - up siren output is activated when the release pushbutton is pressed."};

        return lines;
    }

    /// <summary>
    /// Fixed region text placed above the global automatic release network.
    /// </summary>
    private static string[] GetRegionCommentGlobalAutomaticRelease()
    {
        string[] lines = new []{ "The PLC code sums together the release Push Button pressed Flag from all Hardware Zone.",
            "This allows all sequences in all zones to be started in automatic simultaneously by employing",
            "the Global Release Push Button pressed Output in every Hardware Zone Automatic Release network." };

        return lines;
    }

    
    /// <summary>
    /// Fixed region text placed above the global fault reset network.
    /// </summary>
    private static string[] GetCommentGlobalFaultReset()
    {
        string[] lines = new[]{
            "The PLC code below sums the fault reset flags from all Hardware Zone.",
            "This allows a common fault reset to all zones when any zone fault reset Push Button is pressed."};
        return lines;
    }

    /// <summary>
    /// Emits the global network that combines the HMI fault reset and every zone's
    /// xFaultResetPbPressed into GVL_Global.stGlobalIf.xFaultReset. Unlike the other Connect
    /// methods, its lines get an extra indent.
    /// </summary>
    public static CodeBuilder ConnectGlobalFaultReset(List<string> hwZonePlcNames, CodeBuilder parent)
    {
        var countIndent = 1;
        CodeBuilder innerIndentContent = Connect(parent, countIndent);
        innerIndentContent.AppendLines(CreateRegion("Description Global Fault Reset", GetCommentGlobalFaultReset()), 1);

        // Slot 0 holds the global HMI fault reset; each zone takes slot i plus one.
        innerIndentContent.Indent().AppendLine("aResetMatrix[0] := GVL_Global_HMI.stHmiIf.xHmiFaultReset;");

        //Note: entry 0 is from HMI Global, all others from each zone
        int countSpecificEntries = 1;
        var countZones = hwZonePlcNames.Count;
        for (int i = 0; i < countZones; i++)
        {
            int indexArray = i + countSpecificEntries;
            innerIndentContent.Indent().AppendLineFormat("aResetMatrix[{0}] := GVL_{1}.stHwzIf.xFaultResetPbPressed;", indexArray, hwZonePlcNames[i]);
        }

        innerIndentContent.AppendLine();
        // The element count passed here is one plus the zone count. With two zones that is 3,
        // covering entries 0 to 2.
        var arrayUpIndex = GetUpperIndexArray(countSpecificEntries + countZones);
        // Each zone's GlobalFaultResetZone network copies this flag into its
        // _IOs.xGlobalFaultReset, so one reset press anywhere reaches all zones.
        var globalSetCoils = "GVL_Global.stGlobalIf.xFaultReset";
        string[] forLoopLines = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aResetMatrix", globalSetCoils, arrayUpIndex, innerIndentContent.IndentStep);
        innerIndentContent.AppendLines(forLoopLines, 1);

        return innerIndentContent;
    }

    /// <summary>
    /// Builds the call block for one sequence. The mapping programs are called around the sequence
    /// program, so the sequence runs on freshly mapped inputs and its outputs are mapped in the
    /// same scan.
    /// </summary>
    internal static CodeListBuilder CreateGlobalSequenceCalls(CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        CodeListBuilder lb = CodeListBuilder.New();

        lb.AppendLine(CreateHeaderLevel2(sequenceInfo.PlcName));

        lb.AppendLine("// Input mapping, Sequence program call, Output mapping");

        // When simulation mapping is generated, an IF on GVL_Global.xSimulationActive selects the
        // _InputMappingSim/_OutputMappingSim pair, and the normal mapping below becomes the ELSE
        // branch.
        if (settings.GenerateSimulationMapping)
            {
                lb.AppendLine("IF GVL_Global.xSimulationActive THEN");
                lb.Append(1,sequenceInfo.PlcName).AppendLine("_InputMappingSim();");
                lb.Append(1,sequenceInfo.PlcName).AppendLine("();");
                lb.Append(1,sequenceInfo.PlcName).AppendLine("_OutputMappingSim();");
                lb.AppendLine("ELSE");
            }

            // The normal mapping is always emitted with one indent. Without simulation it stands
            // at top level, just indented.
            lb.Append(1,sequenceInfo.PlcName).AppendLine("_InputMapping();");
            lb.Append(1,sequenceInfo.PlcName).AppendLine("();");
            lb.Append(1,sequenceInfo.PlcName).AppendLine("_OutputMapping();");

            if (settings.GenerateSimulationMapping)
                lb.AppendLine("END_IF");
           
        lb.AppendLine();
        
        // The _Functions call is emitted only if the sequence has at least one function or
        // function-lite instance; otherwise no such call appears.
        if (sequenceInfo.FunctionInstances.Count > 0 || sequenceInfo.FunctionLiteInstances.Count > 0)
        {
            lb.AppendLine("// Sequence function calls");
            lb.Append(sequenceInfo.PlcName).AppendLine("_Functions();");
            lb.AppendLine();
        }

        return lb;
    }


    /// <summary>
    /// Builds the network for xAutomaticModeOn. The matrix has one element, which is true only when
    /// the automatic key switch is on and the manual key switch is off.
    /// </summary>
    internal static CodeListBuilder ModeSelectionAutomatic(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();

        lb.AppendLine(CreateHeaderLevel2("Mode Selection AUTOMATIC"));
        lb.AppendLines(1, CreateRegion("Description  Mode Selection AUTOMATIC",
            new string[] { "Automatic is only enabled when all mode key-switches relevant to the hardware zone are selected to automatic." }));

        // If both key switches are on, or both are off, the entry is FALSE, so automatic is not
        // enabled.
        lb.AppendLine(1, new string[] {"aAutoModeSelectMatrix", "[0] := ", gvlHwZoneName, "_IOs.xAutomaticModeKeySwitch AND NOT ", gvlHwZoneName, "_IOs.xManualModeKeySwitch;" });

        int indexArray = 0;
        var assignedVar = gvlHwZoneName + ".stHwzIf.xAutomaticModeOn";
        // An upper index of 0 covers the single entry. The helper keeps the result FALSE when any
        // entry is FALSE, matching the region text's "all switches" rule.
        var lines = ForLoopSetVarFalseIfAnyArrayItemIsFalse("aAutoModeSelectMatrix", assignedVar, indexArray, lb.IndentStep);

        lb.AppendLines(1, lines);

        return lb;
    }
    /// <summary>
    /// Builds the network for xManualModeOn. It mirrors the automatic network, but reduces with
    /// "true if any is true".
    /// </summary>
    internal static CodeListBuilder ModeSelectionManual(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();

        lb.AppendLine(CreateHeaderLevel2("Mode Selection Manual"));
        lb.AppendLines(1, CreateRegion("Description Mode Selection Manual",
            new string[] { "Manual is enabled when any mode key-switches relevant to the hardware zone are selected to manual as shown below." }));

        // Manual is set only when the manual switch is on and the automatic switch is off, so both
        // switches on yields neither mode.
        lb.Indent().Append("aManualModeSelectMatrix").Append("[0] := ").Append(gvlHwZoneName).Append("_IOs.xManualModeKeySwitch AND NOT ").Append(gvlHwZoneName).AppendLine("_IOs.xAutomaticModeKeySwitch;");

        int indexArray = 0;
        var assignedVar = gvlHwZoneName + ".stHwzIf.xManualModeOn";
        var lines = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aManualModeSelectMatrix", assignedVar, indexArray, lb.IndentStep);
        lb.AppendLines(1, lines);

        return lb;
    }
    /// <summary>
    /// Latches the selected mode. When exactly one of xManualModeOn and xAutomaticModeOn is TRUE,
    /// the matching Selected flag is set and the other is cleared. When both or neither are TRUE,
    /// no branch runs and both Selected flags keep their previous values.
    /// </summary>
    internal static CodeListBuilder AutoManualModeSelected(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();

        lb.AppendLine(CreateHeaderLevel2(" Auto / Manual Mode Selected "));
        lb.AppendLines(1, CreateRegion("Description Auto / Manual Mode Selected",
            new string[] { "The following plc code determines if the status of the Hardware zone is in Automatic or in Manual mode." }));

        // The condition and its THEN are passed as two string parts of one generated line.
        lb.AppendLine(1, new string[] { $"IF {gvlHwZoneName}.{P_STHWZIF}.{P_XMANUALMODEON} AND NOT  ", $"{gvlHwZoneName}.{P_STHWZIF}.{P_XAUTOMATICMODEON} THEN" })
            .AppendLine(2, new string[] { $"{gvlHwZoneName}.{P_STHWZIF}.{P_XAUTOMATICSELECTED} := FALSE;" })
            .AppendLine(2, new string[] { $"{gvlHwZoneName}", ".stHwzIf.xManualSelected := TRUE;" })
            .AppendLine(1, new string[] { $"ELSIF {gvlHwZoneName}.{P_STHWZIF}.{P_XAUTOMATICMODEON} AND NOT  ", $"{gvlHwZoneName}.{P_STHWZIF}.{P_XMANUALMODEON} THEN " })
            .AppendLine(2, new string[] { $"{gvlHwZoneName}.{P_STHWZIF}.{P_XAUTOMATICSELECTED} := TRUE;" })
            .AppendLine(2, new string[] { $"{gvlHwZoneName}","" + ".stHwzIf.xManualSelected := FALSE;" })
            .AppendLine(1, new string[] { "END_IF" });

        return lb;
    }
    /// <summary>
    /// Builds the network for xFaultResetPbPressed. It comes from the zone's _IOs.xFaultReset
    /// through a one-element matrix with upper index 0.
    /// </summary>
    internal static CodeListBuilder FaultResetPushbuttonPressed(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();

        lb.AppendLine(CreateHeaderLevel2("Fault Reset Pushbutton Pressed"));
        lb.AppendLines(1, CreateRegion("Description Fault Reset Pushbutton Pressed",
            new string[] { "Pressing any reset p/b  within the zone activates the reset p/b pressed flag." }));

        lb.Indent().Append("aFaultResetMatrix").Append("[0] := ").Append(gvlHwZoneName).AppendLine("_IOs.xFaultReset;");

        int indexArray = 0; //aFaultResetMatrix[0] has the already assigned hardware zone item
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XFAULTRESETPBPRESSED}";

        // This flag is one of the inputs that ConnectGlobalFaultReset reads as
        // GVL_<zone>.stHwzIf.xFaultResetPbPressed.
        var lines = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aFaultResetMatrix", assignedVar, indexArray, lb.IndentStep);
        lb.AppendLines(1,lines);

        return lb;
    }

    /// <summary>
    /// Unlike its neighbours, this returns a plain CodeBuilder whose header and description are set
    /// through New and SetDescription.
    /// </summary>
    internal static CodeBuilder GlobalFaultResetZone(string gvlHwZoneName)
    {
        CodeBuilder lb = CodeBuilder.New("Global Fault Reset Zone")
            .SetDescription(new string[] { "The global fault reset sums together all zone reset p/b pressed flags (Global Utilities) and energizes the reset output.",
            "By using the global fault reset flag in this manner, the fault reset from any zone can be used to reset faults in all zones."});

        // This is the back half of the global reset loop: the combined flag from GVL_Global is
        // written to the zone's own _IOs.xGlobalFaultReset.
        lb.AppendLine(gvlHwZoneName, "_IOs.xGlobalFaultReset := GVL_Global.stGlobalIf.xFaultReset;");

        return lb;
    }
    /// <summary>
    /// Builds the network for xReleasePbPressed from the zone's _IOs.xRelease.
    /// ConnectGlobalAutomaticRelease reads that flag, and so does the voltage release confirmation
    /// network.
    /// </summary>
    internal static CodeListBuilder ReleasePushbuttonPressed(string gvlHwZoneName)
    {

        CodeListBuilder lb = CodeListBuilder.New("Release Pushbutton Pressed").SetDescription(new string[]{
            "Pressing any release p/b  within the zone activates the release p/b pressed flag."});
 

        lb.AppendLine("aReleaseMatrix", "[0] := ", gvlHwZoneName, "_IOs.xRelease;");

        int indexArray = 0;  //aReleaseMatrix[0] has the hardware zone item
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XRELEASEPBPRESSED}";

        // Upper index 0 covers the single entry written above; the header and description come
        // from New and SetDescription rather than CreateRegion.
        var lines = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aReleaseMatrix", assignedVar, indexArray, lb.IndentStep);
        lb.AppendLines(1, lines);

        return lb;
    }


    /// <summary>
    /// Builds the network for xAnySeqReadyToStart. It uses the per-sequence lines of
    /// aAnySeqReady2StartMatrix, where each entry is TRUE when that sequence has neither a CMZ nor
    /// an interlock fault.
    /// </summary>
    internal static CodeListBuilder AnyStepSequenceReadyToStart(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Any Step Sequences Ready2Start"));
        lb.AppendLines(1, CreateRegion("Description Any Step Sequences Ready2Start",
            new string[] { "The following plc code indicates if ANY sequence associated with that hardware zone is ready to start. i.e.",
            "has no interlock or CMZ fault active." }));



        // Build returns one assignment line per sequence, so the length of the returned array is
        // the matrix element count.
        var lines = assignmentBuilder.Build();
        lb.AppendLines(1, lines);
        lb.AppendLine();

        // The upper index is derived from the line count. With three sequences the count is 3 and
        // the entries are 0 to 2.
        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XANYSEQREADYTOSTART}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAnySeqReady2StartMatrix", assignedVar, indexArray, lb.IndentStep);

        lb.AppendLines(1, arrayItems);

        return lb;
    }

    /// <summary>
    /// Builds the release delay and the start-up alarm. The zone's automatic release request only
    /// goes TRUE after the release input has been held for the global preset time.
    /// </summary>
    internal static CodeListBuilder StartUpAlarm(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Start-up Alarm"));
        lb.AppendLines(1, CreateRegion("Description Start-up Alarm",
            new string[] { "To start all sequences associated with this zone, the release pushbutton must be pressed, and all gates for the zone closed.",
            "If a gate has been opened, the release pushbutton must be held in for five seconds before the ZONE RELEASE output is activated.",
            "During this delay, if a gate had previously been opened and any associated sequences are ready to start, while the pushbutton is pressed the Start-up alarm is enabled,",
            "this is then used to operate a siren. The Release pushbutton must be held in for the duration of the delay timer for the sequences associated with this zone to start.",
            "If the pushbutton is released, the timer is reset and the ZONE RELEASE output will not be activated."}));
        // fbTonGlobalRelease runs while there is no gate fortress fault, automatic mode is on, at
        // least one sequence is ready, and the global or zone HMI release is held. Q drives
        // xAutoReleaseRequest. Dropping any condition resets the on-delay timer, so a release held
        // shorter than timGlobalPresetDelay never produces a request.
        lb.AppendLineFormat(1, "fbTonGlobalRelease(IN:= NOT {0}.stHwzIf.xGateFortressFault AND {0}.stHwzIf.xAutomaticModeOn AND {0}.stHwzIf.xAnySeqReadyToStart AND (GVL_Global.stGlobalIf.xRelease OR {0}_HMI.xRelease), PT:= GVL_Global.stGlobalIf.timGlobalPresetDelay, Q=> {0}.stHwzIf.xAutoReleaseRequest);", gvlHwZoneName);
        // The alarm has the timer's conditions except the gate fault check, and is gated by NOT
        // fbTonGlobalRelease.Q. It is on while the release is held and the delay is still running,
        // and goes off once Q rises. ConnectGlobalStartupSiren collects it across zones.
        lb.AppendLineFormat(1, "{0}.stHwzIf.xStartUpAlarm := NOT fbTonGlobalRelease.Q AND {0}.stHwzIf.xAutomaticModeOn AND {0}.stHwzIf.xAnySeqReadyToStart AND (GVL_Global.stGlobalIf.xRelease OR {0}_HMI.xRelease);", gvlHwZoneName);

        return lb;
    }

    /// <summary>
    /// Builds the network for xAllSeqReadyToStart. The matrix holds fault flags rather than ready
    /// flags: each entry is the sequence's CMZ fault OR its interlock fault.
    /// </summary>
    internal static CodeListBuilder AllStepSequenceReadyToStart(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("All Step Sequences Ready2Start"));
        lb.AppendLines(1,CreateRegion("Description All Step Sequences Ready2Start",  
            new string[] { "The following plc code indicates if ALL sequence associated with that hardware zone is ready to start. i.e.",
            "has no interlock or CMZ fault active." }));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        
        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XALLSEQREADYTOSTART}";
        // Because the entries are faults, the reduction clears the result when any entry is TRUE.
        // With two sequences, where only the second has an interlock fault, the result is FALSE.
        var arrayItems = ForLoopSetVarFalseIfAnyArrayItemIsTrue("aAllSeqReady2StartMatrix", assignedVar, indexArray, lb.IndentStep);

        lb.AppendLines(1,arrayItems);

        return lb;
    }


    /// <summary>
    /// Builds the network for xAllSeqAutoRelease from each sequence's xSeqAutomaticReleased.
    /// AutomaticLampIndication reads the result to switch the lamp to steady.
    /// </summary>
    internal static CodeListBuilder AllSequencesAutomaticRelease(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("All Step Sequences Automatic Release"));
        lb.AppendLines(1, CreateRegion ("Description All Step Sequences Automatic Release",  
            new string[] { "The plc code below are used to check if all sequences associated with the zone have automatic release and hence have all started.",
            "A reusable output is allocated for this function. This is used below for the automatic status lamp indicator."}));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        lb.AppendLine();

        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XALLSEQAUTORELEASE}";
        // This uses the same helper as the all-ready network, but passes the two extra arguments 0
        // and true; their effect is decided inside the helper.
        var arrayItems = ForLoopSetVarFalseIfAnyArrayItemIsTrue("aAllSeqAutoRelMatrix", assignedVar, indexArray, lb.IndentStep, 0, true);

        lb.AppendLines(1,arrayItems);

        return lb;
    }


    /// <summary>
    /// Builds the network for xAnySeqSingleStep. Each entry is the sequence's HMI single-step
    /// pushbutton flag, so one sequence in single step is enough to set the zone flag.
    /// </summary>
    internal static CodeListBuilder AnySequenceInSingleStepMode(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Any Sequence in Single Step Mode"));
        lb.AppendLines(1, CreateRegion("Description Any Sequence in Single Step Mode",
            new string[] { "The following plc code indicates if ANY sequence associated with that hardware zone is in Step Single Mode." }));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        lb.AppendLine();
        
        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XANYSEQSINGLESTEP}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAnySeqSingleStepMatrix", assignedVar, indexArray,lb.IndentStep);

        lb.AppendLines(1,arrayItems);

        return lb;
    }


    /// <summary>
    /// Builds the network for xAnySeqGhostModeOn. Each entry reads the sequence's HMI
    /// xHmiPbGhostModeRelease, taken from Item1 of the nested tuple.
    /// </summary>
    internal static CodeListBuilder AnySequenceInGhostMode(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Any Sequence in Ghost Mode"));
        lb.AppendLines(1, CreateRegion("Description Any Sequence in Ghost Mode",
            new string[] { "The following plc code indicates if ANY sequence associated with that hardware zone is in Ghost Mode." }));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        lb.AppendLine();

        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XANYSEQGHOSTMODEON}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAnySeqGhostModeOn", assignedVar, indexArray, lb.IndentStep);

        lb.AppendLines(1,arrayItems);

        return lb;
    }


    /// <summary>
    /// Builds the network for xAnySeqEOCReached. It reads the same xSeqEndOfCycleReached source as
    /// the all-sequences end-of-cycle network, but reduces with "true if any is true".
    /// </summary>
    internal static CodeListBuilder AnySequenceEndOfCycleReached(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Any Sequence End Of Cycle Reached"));
        lb.AppendLines(1, CreateRegion("Description Any Sequence End Of Cycle Reached",
            new string[] { "The following PLC code is used to check if any sequence associated with the zone has reached its End of Cycle step.",
            "A reusable output is allocated for this function."}));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        lb.AppendLine();

        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XANYSEQEOCREACHED}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAnySeqEOCMatrix", assignedVar, indexArray,lb.IndentStep);
       
        lb.AppendLines(1,arrayItems);

        return lb;
    }
    


    /// <summary>
    /// Builds the network for xAnySeqTimeOut. Each entry reads the sequence's stored step-timeout
    /// message flag from its _HMI GVL, not a flag from its interface struct.
    /// </summary>
    internal static CodeListBuilder AnyStepSequencesInTimeOut(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Any Step Sequences in Time Out"));
        lb.AppendLines(1, CreateRegion("Description Any Step Sequences in Time Out",
            new string[] { "The following PLC code is used to check if any sequence associated with the zone has reached a time out.",
            "A reusable output is allocated for this function." }));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        lb.AppendLine();

        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XANYSEQTIMEOUT}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAnySeqTimeOutMatrix", assignedVar, indexArray,lb.IndentStep);

        lb.AppendLines(1,arrayItems);

        return lb;
    }

    /// <summary>
    /// Builds the network for xAnySeqCmzFault from each sequence's xSeqCmzFault, taken from Item2
    /// of the nested tuple.
    /// </summary>
    internal static CodeListBuilder AnySequenceInCmzFault(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Any Sequence in CMZ Fault"));
        lb.AppendLines(1, CreateRegion("Description Any Sequence in CMZ Fault",
            new string[] { "The following PLC code is used to check if any sequence has a CMZ fault.",
            "A reusable output is allocated for this function." }));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        lb.AppendLine();

        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XANYSEQCMZFAULT}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAnySeqCmzFaultMatrix", assignedVar, indexArray,lb.IndentStep);

        lb.AppendLines(1,arrayItems);

        return lb;
    }
    /// <summary>
    /// Builds the network for xAnySeqInterlockFault from each sequence's xSeqInterlockFault, taken
    /// from Item3 of the nested tuple.
    /// </summary>
    internal static CodeListBuilder AnySequenceInInterlockFault(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Any Sequence in Interlock Fault"));
        lb.AppendLines(1, CreateRegion("Description Any Sequence in Interlock Fault",
            new string[] { "The following PLC code is used to check if any sequence has an interlock fault.",
            "A reusable output is allocated for this function." }));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1,lines);
        lb.AppendLine();

        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XANYSEQINTERLOCKFAULT}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aAnySeqInterlockFaultMatrix", assignedVar, indexArray,lb.IndentStep);

        lb.AppendLines(1,arrayItems);

        return lb;
    }


    /// <summary>
    /// Builds the zone's xLampTest from three fixed sources: the global lamp test, the zone HMI
    /// lamp test and the zone hardware input.
    /// </summary>
    internal static CodeListBuilder LampTest(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Lamp Test"));
        lb.AppendLines(1, CreateRegion("Description Lamp Test",
            new string[] { "The lamp test function is implemented via a pushbutton on the HMI or a hardware Button.",
            "Pressing this button activates the Lamp Test output in any sequence.",
            "This output is then used to test the lamp outputs wherever necessary."}));

        lb.AppendLine(1, new string[] { "aLampTestMatrix[0] := GVL_Global.stGlobalIf.xLampTest;" });
        lb.AppendLine(1, new string[] { $"aLampTestMatrix[1] := {gvlHwZoneName}_HMI.{P_STHMIIF}.{P_XHMILAMPTEST};" });
        lb.AppendLine(1, new string[] { $"aLampTestMatrix[2] := {gvlHwZoneName}_IOs.{P_XLAMPTEST};" });
        lb.AppendLine();
       
        // The upper index of 2 is the last of the three entries written above, which fits the
        // three-element aLampTestMatrix declared in the locals.
        int indexArray = 2;
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XLAMPTEST}";
        var arrayItems = ForLoopSetVarTrueIfAnyArrayItemIsTrue("aLampTestMatrix", assignedVar, indexArray,lb.IndentStep);

        lb.AppendLines(1,arrayItems);

        return lb;
    }


    /// <summary>
    /// Drives the zone's automatic lamp: it flashes when all sequences are ready in automatic mode,
    /// and is steady when all sequences are released or during lamp test.
    /// </summary>
    internal static CodeListBuilder AutomaticLampIndication(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Automatic Lamp Indication"));
        lb.AppendLines(1, CreateRegion("Description Automatic Lamp Indication",
            new string[] { "The following PLC code is used to activate the start automatic lamps for that zone.",
            "If ALL the associated sequences are ready to start then the lamps will flash.",
            "If All the associated sequences have automatic release then the lamps will be ",
            "on continuously to indicate that all associated sequences are ok.",
            "The lamp test contact is simply used to test if the lamps work."}));


        // Worked case: in automatic mode with all sequences ready but not yet released, the lamp
        // follows GVL_Global.stGlobalIf.xFlashOutput. Once xAllSeqAutoRelease is TRUE, the OR
        // keeps it on whatever the flash state.
        lb.Indent().Append(gvlHwZoneName).Append("_IOs.xAutoLamp").Append(" := (")
            .Append(gvlHwZoneName).Append(".stHwzIf.xAllSeqReadyToStart AND GVL_Global.stGlobalIf.xFlashOutput AND ")
                .Append(gvlHwZoneName).Append(".stHwzIf.xAutomaticModeOn) OR ")
            .Append(gvlHwZoneName).Append(".stHwzIf.xAllSeqAutoRelease OR ")
            .Append(gvlHwZoneName).AppendLine(".stHwzIf.xLampTest;");

        return lb;
    }

    /// <summary>
    /// Drives the safety gate lamp from the gate fortress fault, or from lamp test. Unlike the
    /// other lamp lines, the generated line is not indented.
    /// </summary>
    internal static CodeListBuilder SafetyGateLampIndication(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Safety Gate Lamp Indication"));
        lb.AppendLines(1, CreateRegion("Description Safety Gate Lamp Indication",
            new string[] { "The following PLC code activates the Safety Gate Lamps which are configured for the zone." }));

        lb.Append(gvlHwZoneName).Append("_IOs.xSafetyGateLamp").Append(" := ")
            .Append(gvlHwZoneName).Append(".stHwzIf.xGateFortressFault OR  ")
            .Append(gvlHwZoneName).AppendLine(".stHwzIf.xLampTest;");

        return lb;
    }


    /// <summary>
    /// Drives the emergency stop lamp directly from the zone's emergency stop relay input, or from
    /// lamp test.
    /// </summary>
    internal static CodeListBuilder EmergencyStopLampIndication(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New();
        lb.AppendLine(CreateHeaderLevel2("Emergency Stop Lamp Indication"));
        lb.AppendLines(1, CreateRegion("Description Emergency Stop Lamp Indication", 
            new string[] { "The following PLC code activates the Emergency Stop Lamps which are configured for the zone." }));

        lb.Indent().Append(gvlHwZoneName).Append("_IOs.xEmergencyStopLamp").Append(" := ")
            .Append(gvlHwZoneName).Append("_IOs.xEmergencyStopRelay OR ")
            .Append(gvlHwZoneName).AppendLine(".stHwzIf.xLampTest;");

        return lb;
    }

    /// <summary>
    /// Emits the call of the R_TRIG instance on the HMI end-of-cycle pushbutton. Its Q is TRUE for
    /// only one scan per press, which lets StopAtEndOfCycleMode toggle once per press.
    /// </summary>
    internal static CodeListBuilder StopAtEndOfCycleButtonPressed(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New("Stop at End Of Cycle Button Pressed", CodeHeaderType.H2);
        lb.AppendLine();

        lb.AppendLines(1, CreateRegion("Description Stop at End Of Cycle Button Pressed", new string[] { "This plc code detects when a Stop at End Of Cycle request has been made from any HMI within the hardware zone." }));

        // The statement text ends without a newline; the following AppendLine() closes it.
        lb.Indent().Append("fbRTrigPbEoc(CLK := ").Append(gvlHwZoneName).Append("_HMI.stHmiIf.xHmiPbEoc);");
        lb.AppendLine();

        return lb;
    }


    /// <summary>
    /// Emits a toggle latch for the HMI end-of-cycle mode. It acts only on a rising edge of the
    /// pushbutton while in automatic mode, and, when the flag is set, only while the safety
    /// function key switch is on.
    /// </summary>
    internal static CodeListBuilder StopAtEndOfCycleMode(string gvlHwZoneName, bool EocModeSafetyFunctionKeySwitchOn)
    {
        CodeListBuilder lb = CodeListBuilder.New("Stop at End Of Cycle Mode", CodeHeaderType.H2);
        lb.AppendLine();

       // When the flag is false, addon is empty and the key switch does not appear in either
       // condition.
       var addon = EocModeSafetyFunctionKeySwitchOn ? " AND " + gvlHwZoneName + "_IOs.xSafetyFunctionKeySwitch" : string.Empty;
        
        var automaticMode = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XAUTOMATICMODEON}";
        var eocModeOn=$" AND NOT {gvlHwZoneName}_HMI.{P_STHMIIF}.{P_XHMIEOCMODEON}";
        var eocModeOff = $" AND NOT  {gvlHwZoneName}_HMI.{P_STHMIIF}.{P_XHMIEOCMODEOFF}";

        lb.AppendLines(1, CreateRegion("Description Stop at End Of Cycle Mode",
           new string[] { "This plc code is a standard toggle latch which allows a single HMI pushbutton to be used",
               "to latch /unlatch the stop at End Of Cycle mode." }));
        
        // Trace, starting with both flags FALSE: the first press takes this branch and sets On
        // TRUE and Off FALSE. The second press fails here because On is TRUE, takes ELSIF because
        // Off is FALSE, and sets On FALSE and Off TRUE. The third press takes this branch again.
        lb.Indent().Append("IF ").Append(automaticMode).Append(" AND fbRTrigPbEoc.Q").Append(eocModeOn).Append(addon).Append(" THEN").AppendLine();
        lb.Indent(2).Append(gvlHwZoneName).AppendLine("_HMI.stHmiIf.xHmiEocModeOn := TRUE;");
        lb.Indent(2).Append(gvlHwZoneName).AppendLine("_HMI.stHmiIf.xHmiEocModeOff := FALSE;");
        lb.Indent().Append("ELSIF ").Append(automaticMode).Append(" AND fbRTrigPbEoc.Q").Append(eocModeOff).Append(addon).Append(" THEN").AppendLine();
        lb.Indent(2).Append(gvlHwZoneName).AppendLine("_HMI.stHmiIf.xHmiEocModeOn := FALSE;");
        lb.Indent(2).Append(gvlHwZoneName).AppendLine("_HMI.stHmiIf.xHmiEocModeOff := TRUE;");
        lb.Indent().AppendLine("END_IF ");

        return lb;
    }


    /// <summary>
    /// Builds the network for xAllSeqEocReached from each sequence's xSeqEndOfCycleReached.
    /// StopAtEndOfCycleLampIndication reads it.
    /// </summary>
    internal static CodeListBuilder AllStepSequencesEndOfCycleReached(string gvlHwZoneName, CodeListBuilder assignmentBuilder)
    {
        CodeListBuilder lb = CodeListBuilder.New("All Step Sequences End Of Cycle Reached", CodeHeaderType.H2);
        lb.AppendLine();

        lb.AppendLines(1, CreateRegion("Description All Step Sequences End Of Cycle Reached",
            new string[] { "The plc code below are used to check if all sequences associated with the zone have reached their end of cycle.",
            "A reusable output is allocated for this function. This is used below for the End of cycle lamp indicator."}));

        var lines = assignmentBuilder.Build();
        lb.AppendLines(1, lines);
        lb.AppendLine();

        int indexArray = GetUpperIndexArray(lines.Length);
        var assignedVar = $"{gvlHwZoneName}.{P_STHWZIF}.{P_XALLSEQEOCREACHED}";
        // The result stays TRUE only if every entry is TRUE; one sequence not yet at end of cycle
        // clears it.
        var arrayItems = ForLoopSetVarFalseIfAnyArrayItemIsFalse("aAllSeqEOCMatrix", assignedVar, indexArray, lb.IndentStep);

        lb.AppendLines(1, arrayItems);

        return lb;
    }


    /// <summary>
    /// Drives the end-of-cycle lamp: it flashes while HMI end-of-cycle mode is on, and is steady
    /// when all sequences have reached end of cycle or during lamp test.
    /// </summary>
    internal static CodeListBuilder StopAtEndOfCycleLampIndication(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New("Stop at End Of Cycle Lamp Indication", CodeHeaderType.H2);
        lb.AppendLine();

        lb.AppendLines(1, CreateRegion("Description Stop at End Of Cycle Lamp Indication",
            new string[] { "This is used for the End of cycle lamp indicator.",
        "It is used to activate the End Of Cycle lamps for that zone. If End Of Cycle mode is ON then the End Of Cycle lamps will flash.",
        "If All the associated sequences have reached their End Of Cycle, the lamps will be on continuously.",
        "The lamp test contact is simply used to test if the lamps work."}));

        lb.Indent().Append(gvlHwZoneName).Append("_IOs.xEocLamp := (")
            .Append(gvlHwZoneName).Append("_HMI.stHmiIf.xHmiEocModeOn AND GVL_Global.stGlobalIf.xFlashOutput) OR ")
            .Append(gvlHwZoneName).Append(".stHwzIf.xAllSeqEocReached OR ")
            .Append(gvlHwZoneName).AppendLine(".stHwzIf.xLampTest;");

        return lb;
    }


    /// <summary>
    /// Builds the seal-in for xGateSectionConfirm. In manual mode with the safety key switch on,
    /// this lets a gate fortress fault be masked so the zone can move with gates open.
    /// </summary>
    internal static CodeListBuilder VoltageReleaseSectionConfirmation(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New("Voltage Release Section Confirmation", CodeHeaderType.H2);
        lb.AppendLines(1, CreateRegion("Description Voltage Release Section Confirmation",
            new string[] { "The zone confirm output is used to enable manual control with safety gates open.",
            "The output energizes a ‘Confirm PLC’ relay which together with the relay for ",
            "Safety function key-switch operated allows the Voltage Release to energizes with gates open."}));

        // The release press sets the flag and its own previous value holds it. It stays TRUE only
        // while the key switch, the gate fortress fault and manual mode all remain TRUE; dropping
        // any of them clears it, and a new release press is needed to set it again.
        lb.Indent().Append(gvlHwZoneName).Append(".stHwzIf.xGateSectionConfirm :=").Append(" (")
            .Append(gvlHwZoneName).Append(".stHwzIf.xReleasePbPressed OR ")
            .Append(gvlHwZoneName).Append(".stHwzIf.xGateSectionConfirm) AND ")
            .Append(gvlHwZoneName).Append("_IOs.xSafetyFunctionKeySwitch AND ")
            .Append(gvlHwZoneName).Append(".stHwzIf.xGateFortressFault AND ")
            .Append(gvlHwZoneName).AppendLine(".stHwzIf.xManualModeOn;");

        return lb;
    }


    /// <summary>
    /// Builds xGateFortressFaultTcmz, the gate fault value that is masked by the section
    /// confirmation.
    /// </summary>
    internal static CodeListBuilder GateFortressFaultDetect(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New("Gate/Fortress Fault Detect", CodeHeaderType.H2);
        lb.AppendLines(1, CreateRegion("Description Gate/Fortress Fault Detect",
            new string[] { "The following plc code is used to check the TCMZ for gate faults.",
            "In order to allow manual movement with gates open, it is necessary to inhibit the gate fault output.",
            "This is achieved by using the zone confirm flags (from the previous plc code) to mask the ",
            "TCMZ gate/fault signal sent to all sequences within the zone in which a manual function is being actioned."}));

        // Example: with a gate open and the confirm latch set, the masked fault is FALSE; once the
        // latch drops, the raw gate fortress fault passes through.
        lb.Indent().Append(gvlHwZoneName).Append(".stHwzIf.xGateFortressFaultTcmz").Append(" := ")
            .Append(gvlHwZoneName).Append(".stHwzIf.xGateFortressFault AND NOT ")
            .Append(gvlHwZoneName).AppendLine(".stHwzIf.xGateSectionConfirm;");

        return lb;
    }


    /// <summary>
    /// Builds xTcmzFault from the fatal fault OR the gate fortress fault. It uses the unmasked gate
    /// fault, so the section confirmation does not clear it.
    /// </summary>
    internal static CodeListBuilder TcmzFaultDetect(string gvlHwZoneName)
    {
        CodeListBuilder lb = CodeListBuilder.New("TCMZ Fault Detect", CodeHeaderType.H2);
        lb.AppendLines(1, CreateRegion("Description TCMZ Fault Detect", new string[] { "The TCMZ Fault output is activated when a Fatal Fault or Gate/Fortress Fault Exists." }));

        lb.Append(gvlHwZoneName).Append(".stHwzIf.xTcmzFault").Append(" := ")
            .Append(gvlHwZoneName).Append(".stHwzIf.xFatalFault OR ")
            .Append(gvlHwZoneName).AppendLine(".stHwzIf.xGateFortressFault;");

        return lb;
    }

    /// <summary>
    /// Produces, for each of ten matrices, one assignment line per sequence, indexed by the
    /// sequence's position in the list. The line count of each builder is what the network methods
    /// later use to size their reduction loops.
    /// </summary>
    public static (CodeListBuilder aAnyReady, CodeListBuilder aAllReady, CodeListBuilder aAllAutoRel, CodeListBuilder aAllEoc, CodeListBuilder aAnyTimeout, CodeListBuilder aAnyEoc, CodeListBuilder aAnySingleStepOn, (CodeListBuilder, CodeListBuilder, CodeListBuilder) rest) CreateArraysAssignment(List<CodeGenInfoSequence> sequenceInfos)
    {
        CodeListBuilder aAnyReady = CodeListBuilder.New();
        CodeListBuilder aAllReady = CodeListBuilder.New();
        CodeListBuilder aAllAutoRel = CodeListBuilder.New();
        CodeListBuilder aAllEoc = CodeListBuilder.New();
        CodeListBuilder aAnyTimeout = CodeListBuilder.New();
        CodeListBuilder aAnyEoc = CodeListBuilder.New();
        CodeListBuilder aAnySingleStepOn = CodeListBuilder.New();
        CodeListBuilder aAnyGhostModeOn = CodeListBuilder.New();
        CodeListBuilder aAnyCmzFault = CodeListBuilder.New();
        CodeListBuilder aAnyInterlockFault = CodeListBuilder.New();


        for (int i = 0; i < sequenceInfos.Count; i++)
        {
            string gvlSeq = sequenceInfos[i].GvlPlcName;

            // An entry is TRUE only when the sequence reports both no CMZ fault and no interlock
            // fault. Example: index 0 is written as aAnySeqReady2StartMatrix[0] :=
            // <gvl>.stSeqIf.xNoCMZFault AND <gvl>.stSeqIf.xSeqNoInterlockFault;
            aAnyReady.Append("aAnySeqReady2StartMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).Append(".stSeqIf.xNoCMZFault").Append(" AND ").Append(gvlSeq).AppendLine(".stSeqIf.xSeqNoInterlockFault;");
            // This is the inverted form, where each entry is a fault, matching the "false if any
            // true" reduction in AllStepSequenceReadyToStart.
            aAllReady.Append("aAllSeqReady2StartMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).Append(".stSeqIf.xSeqCmzFault").Append(" OR ").Append(gvlSeq).AppendLine(".stSeqIf.xSeqInterlockFault;");
            aAllAutoRel.Append("aAllSeqAutoRelMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine(".stSeqIf.xSeqAutomaticReleased;");
            aAllEoc.Append("aAllSeqEOCMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine(".stSeqIf.xSeqEndOfCycleReached;");
            // The timeout and the HMI mode entries read the sequence's _HMI GVL; the other
            // matrices read its stSeqIf struct.
            aAnyTimeout.Append("aAnySeqTimeOutMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine("_HMI.stHmiIf.xHmiMsgStepTimeoutStored;");
            // This entry has the same source as aAllSeqEOCMatrix; the two matrices differ only in
            // how they are reduced.
            aAnyEoc.Append("aAnySeqEOCMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine(".stSeqIf.xSeqEndOfCycleReached;");
            aAnySingleStepOn.Append("aAnySeqSingleStepMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine("_HMI.stHmiIf.xHmiPbSingleStepOn;");
            aAnyGhostModeOn.Append("aAnySeqGhostModeOn").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine("_HMI.stHmiIf.xHmiPbGhostModeRelease;");
            aAnyCmzFault.Append("aAnySeqCmzFaultMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine(".stSeqIf.xSeqCmzFault;");
            aAnyInterlockFault.Append("aAnySeqInterlockFaultMatrix").Append("[").Append(i.ToString()).Append("] := ").Append(gvlSeq).AppendLine(".stSeqIf.xSeqInterlockFault;");
        }
        // The last three builders are returned as a nested tuple in the order ghost mode, CMZ
        // fault, interlock fault, and the caller reads them positionally.
        return (aAnyReady, aAllReady, aAllAutoRel, aAllEoc, aAnyTimeout, aAnyEoc, aAnySingleStepOn, (aAnyGhostModeOn, aAnyCmzFault, aAnyInterlockFault));
    }

    /// <summary>
    /// Declares the control program's locals. The array sizes follow the entries the networks
    /// write: one for each single-source matrix, three for aLampTestMatrix, and the sequence count
    /// for every per-sequence matrix.
    /// </summary>
    private static VariableListBuilder CreateHwZoneControlPouLocalVariables(int countSequences)
    {
        VariableListBuilder lb = VariableListBuilder.New();
        lb.AddVariable(VarInfo.Int().SetName(P_IINDEX));

        lb.AddVariable(VarInfo.ArrayOfBool(1).SetName(P_AFATALFAULT));
        lb.AddVariable(VarInfo.ArrayOfBool(1).SetName("aAutoModeSelectMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(1).SetName("aManualModeSelectMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(1).SetName("aFaultResetMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(1).SetName("aReleaseMatrix"));
        // The size 3 must stay in step with the three fixed assignments and the upper index of 2
        // in LampTest.
        lb.AddVariable(VarInfo.ArrayOfBool(3).SetName("aLampTestMatrix"));
        // The per-sequence sizes must match the number of lines CreateArraysAssignment writes,
        // which is one per entry of info.Sequences.
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAnySeqReady2StartMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAllSeqReady2StartMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAllSeqAutoRelMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAllSeqEOCMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAnySeqTimeOutMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAnySeqEOCMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAnySeqSingleStepMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAnySeqCmzFaultMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAnySeqInterlockFaultMatrix"));
        lb.AddVariable(VarInfo.ArrayOfBool(countSequences).SetName("aAnySeqGhostModeOn"));
        // The generated code refers to these instances by the literal names fbRTrigPbEoc and
        // fbTonGlobalRelease, so the declared names must be the same.
        lb.AddVariable(VarInfo.Derived("R_TRIG").SetName(P_FBRTRIGPBEOC));
        lb.AddVariable(VarInfo.Derived("TON").SetName(P_FBTONGLOBALRELEASE));
        lb.AddVariable(VarInfo.Derived("TOF").SetName(P_FBTONSTARTUPALARM));

        return lb;
    }


    /// <summary>
    /// Collects the four zone GVLs in the order they are added to the folder: interface, IOs,
    /// parameters, HMI.
    /// </summary>
    private static List<IPlcVariableCollection> GenerateHardwareZoneGvls(CodeGenInfoHwZone hwZoneInfo, CodeGenSettings settings)
    {
        List<IPlcVariableCollection> lb = new List<IPlcVariableCollection>();

        VariableListBuilder hwZoneGvl = GenerateHwZoneGvl(hwZoneInfo, settings);

        lb.Add(hwZoneGvl);

        VariableListBuilder hwZoneIoGvl = GenerateHwZoneIOsGvl(hwZoneInfo, settings);

        lb.Add(hwZoneIoGvl);

       IPlcVariableCollection hwZoneParameterGvl = GenerateHwZoneParameterGvl(hwZoneInfo, settings);

        lb.Add(hwZoneParameterGvl);

        VariableListBuilder hwZoneHMIGvl = GenerateHwZoneHMIGvl(hwZoneInfo, settings);

        lb.Add(hwZoneHMIGvl);

        return lb;

    }


    /// <summary>
    /// The interface GVL takes the zone's GvlPlcName and holds a single struct variable. The
    /// control code reaches its members both through P_STHWZIF and through the literal stHwzIf, so
    /// both must name this variable.
    /// </summary>
    private static VariableListBuilder GenerateHwZoneGvl(CodeGenInfoHwZone info, CodeGenSettings settings)
    {
        VariableListBuilder lb = VariableListBuilder.New(info.GvlPlcName);


        lb.AddVariable(VarInfo.Derived("stHardwareZoneInterface", settings.PlcAccessAttribute)
            .SetName(P_STHWZIF).SetComment("Hardware zone interface"));


        return lb;
    }


    /// <summary>
    /// Declares the zone's physical inputs and lamp outputs. Each gets a hardware address only if
    /// its own flag in info is set and settings do not remove address declarations.
    /// </summary>
    private static VariableListBuilder GenerateHwZoneIOsGvl(CodeGenInfoHwZone info, CodeGenSettings settings)
    {
        VariableListBuilder lb = VariableListBuilder.New(info.GvlPlcName + "_IOs");
        // The manual key switch alone also requires settings.IsTwincat before it gets an address;
        // the other signals do not check it.
        var assignHardwareAddress = info.ManualModeHardwareAddress && !settings.RemoveHardwareAddressDeclarations && settings.IsTwincat;

        // Declared with initial value TRUE. With the automatic switch at the BOOL default FALSE,
        // mode selection yields manual until the inputs say otherwise.
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute)
            .SetInputAddress(assignHardwareAddress)
            .SetName(P_XMANUALMODEKEYSWITCH).SetInitValue("TRUE").SetComment("Zone manual mode Key switch"));

        // The same flag variable is reused, recomputed for each signal from its own info flag.
        assignHardwareAddress = info.AutomaticModeHardwareAddress  && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetInputAddress(assignHardwareAddress)
            .SetName(P_XAUTOMATICMODEKEYSWITCH).SetComment("Zone automatic mode Key switch"));

        assignHardwareAddress = info.SafetyFunctionHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetInputAddress(assignHardwareAddress)
            .SetName(P_XSAFETYFUNCTIONKEYSWITCH).SetComment("Zone Safety Function Key switch"));

        assignHardwareAddress = info.EmergencyStopRelayHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetInputAddress(assignHardwareAddress)
            .SetName(P_XEMERGENCYSTOPRELAY).SetComment("Zone emergency stop relay"));

        assignHardwareAddress = info.FaultResetHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetInputAddress(assignHardwareAddress)
            .SetName(P_XFAULTRESET).SetComment("Zone fault reset"));

        assignHardwareAddress = info.ReleaseHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetInputAddress(assignHardwareAddress)
            .SetName(P_XRELEASE).SetComment("Zone auto release"));

        assignHardwareAddress = info.LampTestHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetInputAddress(assignHardwareAddress)
            .SetName(P_XLAMPTEST).SetComment("Zone lamp test"));

        assignHardwareAddress = info.AutoLampHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        // The four lamps use SetOutputAddress, while the signals above them use SetInputAddress.
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetOutputAddress(assignHardwareAddress)
            .SetName(P_XAUTOLAMP).SetComment("Zone automatic lamp indication"));

        assignHardwareAddress = info.SafetyGateLampHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetOutputAddress(assignHardwareAddress)
            .SetName(P_XSAFETYGATELAMP).SetComment("Zone safety gate lamp indication"));

        assignHardwareAddress = info.EmergencyStopLampHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetOutputAddress(assignHardwareAddress)
            .SetName(P_XEMERGENCYSTOPLAMP).SetComment("Zone emergency stop lamp indication"));

        assignHardwareAddress = info.EocLampHardwareAddress && !settings.RemoveHardwareAddressDeclarations;
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetOutputAddress(assignHardwareAddress)
            .SetName(P_XEOCLAMP).SetComment("Zone stop at end of cycle lamp indication"));

        // xGlobalFaultReset never gets a hardware address; GlobalFaultResetZone writes it from
        // GVL_Global.
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute)
            .SetName(P_XGLOBALFAULTRESET).SetComment("Global fault reset"));

        return lb;
    }





    /// <summary>
    /// Delegates to GenerateParametersGvl with the zone's GVL name and a list copy of its
    /// parameters made by ToList.
    /// </summary>
    private static IPlcVariableCollection GenerateHwZoneParameterGvl(CodeGenInfoHwZone info, CodeGenSettings settings)
    {
        return GenerateParametersGvl(info.GvlPlcName, info.Parameters.ToList(), settings);
    }


    /// <summary>
    /// Declares the zone HMI GVL, named GvlPlcName plus "_HMI": the HMI interface struct and a
    /// separate release request flag.
    /// </summary>
    private static VariableListBuilder GenerateHwZoneHMIGvl(CodeGenInfoHwZone info, CodeGenSettings settings)
    {
        VariableListBuilder lb = VariableListBuilder.New(info.GvlPlcName + "_HMI");

        lb.AddVariable(VarInfo.Derived(P_STHMIHARDWAREZONE, settings.PlcAccessAttribute)
            .SetName(P_STHMIIF).SetComment("Hmi interface structure"));

        // The start-up alarm and the release timer read this plain xRelease, ORed with the global
        // release.
        lb.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetName(P_XRELEASE).SetComment("Hardware zone automatic release request"));


        return lb;
    }
}
