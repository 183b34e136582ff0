/*
 * Generates the PLC declarations and Structured Text calls for the zones of one sequence. The
 * variables part sorts zones into input and output candidates, builds one VarInfo per unique
 * variable name, and picks a PLC data type from the zone's signal mode or from a plant parameter.
 * The call-building part starts at GenerateZoneCall: it emits pair-check array assignments, then
 * sends system zones and standard zones to their own generators. Each generator fills an
 * FbZoneCallsBuilder that GetFbZoneCommonCallsBuilderWithCallAssignments has already bound to the
 * sequence's HMI monitor arrays. Output expressions come from GenerateOutputValue and feedback
 * expressions from GenerateFeedbackInputCode, so the declared variable names and the names used in
 * calls must match.
 */
using System.Text;
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Extensions;
using Bridelor.CodeGeneration.Extensions;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Plc.Code;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal static partial class HelperZone
{
    #region Variables
    /// <summary>
    /// Wraps the zone IO variables of a sequence in a variable list named by
    /// HelperNames.ToGvlIoName, so the declarations become the sequence's IO GVL that
    /// GetIoInVariable and GetIoOutVariable later reference through GvlIosPlcName.
    /// </summary>
    internal static VariableListBuilder GenerateSequenceZoneIOs(PlantOverviewInfo overview, CodeGenInfoSequence sequence, List<CodeGenInfoZoneCombi> zonesCombis, CodeGenSettings settings)
    {
        var varListBuilder = VariableListBuilder.New();
        var ioVariables = CreateSequenceIOZoneVariables(overview, sequence, zonesCombis, settings);
        varListBuilder.AddVariables(ioVariables.GetVariables());

        return varListBuilder.SetName(HelperNames.ToGvlIoName(sequence));
    }

    /// <summary>
    /// A zone can be both an input and an output candidate (for example InOut), so each zone is
    /// tested against both filters independently rather than with else-if.
    /// </summary>
    internal static VariableSetZonesIO CreateSequenceIOZoneVariables(PlantOverviewInfo overview, CodeGenInfoSequence sequence, List<CodeGenInfoZoneCombi> zonesCombis, CodeGenSettings settings)
    {
        PlcAccessAttribute accessAttribute = settings.PlcAccessAttribute;

        List<CodeGenInfoZoneCombi> zonesInCandidates = [];
        List<CodeGenInfoZoneCombi> zonesOutCandidates = [];
        foreach (CodeGenInfoZoneCombi zoneCombi in zonesCombis)
        {
            if (CanCreateInputForIOs(zoneCombi))
            {
                zonesInCandidates.Add(zoneCombi);
            }

            if (CanCreateOutputForIOs(zoneCombi))
            {
                zonesOutCandidates.Add(zoneCombi);
            }
        }

        // The returned dictionaries are copied into new instances, so the VariableSetZonesIO does
        // not share the dictionary objects built by the helper methods.
        Dictionary<ZoneId, VarInfo>? varInfosInput = new(CreateVarInfosForInput(overview, sequence, zonesInCandidates, accessAttribute));
        Dictionary<ZoneId, VarInfo>? varInfosOutput = new(CreateVarInfosForOutput(overview, sequence, zonesOutCandidates, accessAttribute));

        return new VariableSetZonesIO(varInfosInput, varInfosOutput);
    }

    /// <summary>
    /// Builds one input VarInfo per zone that has a virtual input and passes CanCreateInputForIOs.
    /// Names are deduplicated: when two zones produce the same prefixed name, only the first zone
    /// in list order gets an entry, and the later zone is left out of the dictionary entirely.
    /// </summary>
    internal static Dictionary<ZoneId, VarInfo> CreateVarInfosForInput(PlantOverviewInfo overview, CodeGenInfoSequence sequence, List<CodeGenInfoZoneCombi> zoneCombis, PlcAccessAttribute accessAttribute)
    {
        HashSet<string>? createdVarNamesInput = new();

        // create input variables
        Dictionary<ZoneId, VarInfo>? varInfosInput = new();
        foreach (CodeGenInfoZoneCombi zoneCombi in zoneCombis)
        {
            // Zones without a VirtualInput are skipped here even though CreateVarInfoInput could
            // fall back to the zone name; the filter is repeated so the method also holds when
            // called with an unfiltered list.
            if (zoneCombi.ZoneInfo.SpecificInfo.VirtualInput.HasNoValue ||
                !CanCreateInputForIOs(zoneCombi))
            {
                continue;
            }

            // The prefix is empty unless the zone is wired to a function instance, in which case
            // the function's PLC name and an underscore come first, which keeps same-named inputs
            // of different functions apart.
            string? prefix = CreateFunctionVarNamePrefix(sequence, zoneCombi.Id);
            VarInfo? varInfo = CreateVarInfoInput(prefix, zoneCombi, overview, accessAttribute);

            if (createdVarNamesInput.Contains(varInfo.Name))
            {
                continue;
            }

            varInfosInput.Add(zoneCombi.Id, varInfo);
            createdVarNamesInput.Add(varInfo.Name);
        }

        return varInfosInput;
    }

    /// <summary>
    /// Builds output VarInfos in three mutually exclusive ways, checked in order: a shared BOOL per
    /// output group, a shared BOOL per output extension, or a per-zone variable from VirtualOutput.
    /// Only the first zone that creates a given name gets a dictionary entry; other zones of the
    /// same group or extension get none.
    /// </summary>
    internal static Dictionary<ZoneId, VarInfo> CreateVarInfosForOutput(PlantOverviewInfo overview, CodeGenInfoSequence sequence, List<CodeGenInfoZoneCombi> zonesOut, PlcAccessAttribute accessAttribute)
    {
        // The group and extension sets track their own names, while createdVarNamesOutput holds
        // every name created so far, so a group name that collides with an extension or default
        // name is still created only once.
        HashSet<string>? createdVarNamesOutputGroup = new();
        HashSet<string>? createdVarNamesOutputExtensionGroup = new();
        HashSet<string>? createdVarNamesOutput = new();

        // create output variables
        Dictionary<ZoneId, VarInfo>? varInfosOutput = new();
        foreach (CodeGenInfoZoneCombi zoneCombi in zonesOut)
        {
            if (!CanCreateOutputForIOs(zoneCombi))
            {
                continue;
            }

            string? prefix = CreateFunctionVarNamePrefix(sequence, zoneCombi.Id);
            // Output group takes priority over extension and VirtualOutput, so a zone in a group
            // never gets its own default output variable even if VirtualOutput is set.
            if (zoneCombi.ZoneInfo.SpecificInfo.OutputGroup.HasValue) // create group
            {
                // For group value "G1" the name is "o_xOutputGroup_" followed by the
                // PLCopen-compliant form of "G1"; the hardware output address of the first zone in
                // the group is the one used.
                string varName = GetVariableNameOfGroupOutput(zoneCombi.ZoneInfo.SpecificInfo.OutputGroup.Value) ?? "";
                if (!createdVarNamesOutputGroup.Contains(varName) && !createdVarNamesOutput.Contains(varName))
                {
                    VarInfo varInfo = VarInfo.Bool(accessAttribute)
                        .SetName(varName).SetOutputAddress(zoneCombi.ZoneInfo.SpecificInfo.DeclarationAsHardwareOutput)
                        .SetComment($"Common variable of output group {varName}");
                    varInfosOutput.Add(zoneCombi.Id, varInfo);
                    createdVarNamesOutputGroup.Add(varName);
                    createdVarNamesOutput.Add(varName);
                }
            }
            else if (sequence.OutputExtensionConnected.ContainsKey(zoneCombi.ZoneInfo.Id)) // create extension
            {
                string varName = GetVariableNameOfExtension(zoneCombi.ZoneInfo.Name) ?? "";
                if (!createdVarNamesOutputExtensionGroup.Contains(varName) && !createdVarNamesOutput.Contains(varName))
                {
                    VarInfo varInfo = VarInfo.Bool(accessAttribute)
                        .SetName(varName).SetOutputAddress(zoneCombi.ZoneInfo.SpecificInfo.DeclarationAsHardwareOutput)
                        .SetComment($"Common variable of output extension {varName}");
                    varInfosOutput.Add(zoneCombi.Id, varInfo);
                    createdVarNamesOutputExtensionGroup.Add(varName);
                    createdVarNamesOutput.Add(varName);
                }
            }
            else if (zoneCombi.ZoneInfo.SpecificInfo.VirtualOutput.HasValue) // create default
            {
                // Default outputs reuse the function prefix, so VirtualOutput "xMotor" on a zone
                // wired to function "Fn1" becomes "Fn1_xMotor"; without a function it stays
                // "xMotor".
                string varName = prefix + zoneCombi.ZoneInfo.SpecificInfo.VirtualOutput.Value;
                if (!createdVarNamesOutput.Contains(varName))
                {
                    // Unlike the group and extension cases, which are always BOOL, the default
                    // output takes its type from GetDataType, so analog outputs become REAL or the
                    // type of their plant parameter.
                    VarInfo varInfo = VarInfo.New(GetDataType(zoneCombi.ZoneInfo, overview), accessAttribute)
                        .SetName(varName).SetOutputAddress(zoneCombi.ZoneInfo.SpecificInfo.DeclarationAsHardwareOutput)
                        .SetComment(zoneCombi.ZoneInfo.SpecificInfo.OutputDescription);
                    varInfosOutput.Add(zoneCombi.Id, varInfo);
                    createdVarNamesOutput.Add(varName);
                }
            }
        }

        return varInfosOutput;
    }

    /// <summary>
    /// Builds one input variable named prefix plus VirtualInput, or prefix plus the zone name when
    /// VirtualInput is empty. The comment joins whichever of input description, output description
    /// and HMI text are non-blank, in that order, each tagged; with only an HMI text of "Start" it
    /// is "[HMI]: Start".
    /// </summary>
    internal static VarInfo CreateVarInfoInput(string prefixVarName, CodeGenInfoZoneCombi zoneCombi, PlantOverviewInfo overview, PlcAccessAttribute accessAttribute)
    {
        ItemChoiceType1 varType = GetDataType(zoneCombi.ZoneInfo, overview);

        string zoneName = zoneCombi.ZoneInfo.SpecificInfo.VirtualInput.HasValue ? zoneCombi.ZoneInfo.SpecificInfo.VirtualInput.Value : zoneCombi.ZoneInfo.Name;

        var comment = new System.Text.StringBuilder();

        if (!string.IsNullOrWhiteSpace(zoneCombi.ZoneInfo.SpecificInfo.InputDescription))
        {
            comment.Append("[Input]: ").Append(zoneCombi.ZoneInfo.SpecificInfo.InputDescription).Append(" ");
        }

        if (!string.IsNullOrWhiteSpace(zoneCombi.ZoneInfo.SpecificInfo.OutputDescription))
        {
            comment.Append("[Output]: ").Append(zoneCombi.ZoneInfo.SpecificInfo.OutputDescription).Append(" ");
        }

        if (!string.IsNullOrWhiteSpace(zoneCombi.ZoneInfo.HmiDisplayText))
        {
            comment.Append("[HMI]: ").Append(zoneCombi.ZoneInfo.HmiDisplayText);
        }

        return VarInfo.From(varType, accessAttribute)
            .SetName(prefixVarName + zoneName).SetInputAddress(zoneCombi.ZoneInfo.SpecificInfo.DeclarationAsHardwareInput)
            .SetComment(comment.ToString());
    }

    /// <summary>
    /// A zone gets an input variable only when its system type is allowed and its zone type is In
    /// or InOut.
    /// </summary>
    private static bool CanCreateInputForIOs(CodeGenInfoZoneCombi zoneCombi)
    {
        if (!IsSystemTypeForVariableCreation(zoneCombi.ZoneInfo.SystemZoneType))
        {
            return false;
        }

        if (!HasInput(zoneCombi.ZoneInfo.Type))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Mirrors CanCreateInputForIOs for outputs; the output test takes the whole zone info rather
    /// than only the zone type.
    /// </summary>
    private static bool CanCreateOutputForIOs(CodeGenInfoZoneCombi zoneCombi)
    {
        if (!IsSystemTypeForVariableCreation(zoneCombi.ZoneInfo.SystemZoneType))
        {
            return false;
        }

        if (!HasOutput(zoneCombi.ZoneInfo))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Excludes the XOR decision and the four cross-sequence zone types from variable creation;
    /// every other system type, including None and Undefined, passes.
    /// </summary>
    private static bool IsSystemTypeForVariableCreation(SystemZoneType bridelorSystemZoneType) =>
        bridelorSystemZoneType != SystemZoneType.DecisionXOR &&
        bridelorSystemZoneType != SystemZoneType.CrossSequenceSenderSetter &&
        bridelorSystemZoneType != SystemZoneType.CrossSequenceSenderGetter &&
        bridelorSystemZoneType != SystemZoneType.CrossSequenceReceiverSetter &&
        bridelorSystemZoneType != SystemZoneType.CrossSequenceReceiverGetter;

    /// <summary>
    /// The group name passes through ToPlcOpenCompliantString before the fixed "o_xOutputGroup_"
    /// prefix is added, so any characters that helper changes are changed in the declared variable
    /// name as well.
    /// </summary>
    internal static string? GetVariableNameOfGroupOutput(string outputGroup)
    {
        var outputGroupAdapted = PlcCodeHelper.ToPlcOpenCompliantString(outputGroup);
        return $"o_xOutputGroup_{outputGroupAdapted}";
    }

    /// <summary>
    /// Same pattern as GetVariableNameOfGroupOutput but with the "o_xExtension_" prefix; callers
    /// pass the zone name here.
    /// </summary>
    internal static string? GetVariableNameOfExtension(string extensionOutputName)
    {
        var outputGroupAdapted = PlcCodeHelper.ToPlcOpenCompliantString(extensionOutputName);
        return $"o_xExtension_{outputGroupAdapted}";
    }

    /// <summary>
    /// Converts a plant parameter's PLCopen simple type to the schema's type choice, passing REAL
    /// as the fallback value for ConvertWithFallback.
    /// </summary>
    internal static ItemChoiceType1 GetDataType(PlcOpenSimpleDataTypes plcType) =>
        PlcCodeHelper.ConvertWithFallback(plcType, ItemChoiceType1.REAL);

    /// <summary>
    /// Maps the signal modes that have a fixed PLC type: digital signals are BOOL, both analog
    /// modes are REAL.
    /// </summary>
    private static Dictionary<ZoneSignalMode, ItemChoiceType1> DatatypeForSignal = new()
    {
        { ZoneSignalMode.Digital, ItemChoiceType1.BOOL },
        { ZoneSignalMode.AnalogValue, ItemChoiceType1.REAL },
        { ZoneSignalMode.AnalogParameter, ItemChoiceType1.REAL }
    };

    internal static ItemChoiceType1 GetDataType(ZoneSignalMode signalMode)
    {
        // Signal modes missing from the table, such as Parameter and ParameterList, yield
        // NONE, so no data type is declared for them.
        return DatatypeForSignal.ContainsKey(signalMode) == false
            ? ItemChoiceType1.NONE
            : DatatypeForSignal[signalMode];
    }

    /// <summary>
    /// Picks the data type for a zone. For In and InOut the input mode is chosen first; an
    /// AnalogParameter input whose parameter exists in the plant returns that parameter's type at
    /// once. For Out and InOut the output mode then replaces the input mode, so an InOut with a
    /// Digital input and an AnalogValue output yields REAL. Zones of any other type keep the
    /// Digital default and yield BOOL.
    /// </summary>
    internal static ItemChoiceType1 GetDataType(CodeGenInfoZone zone, PlantOverviewInfo overview)
    {
        ZoneSignalMode selectedSignalMode = ZoneSignalMode.Digital;
        if (zone.Type == ZoneType.In || zone.Type == ZoneType.InOut)
        {
            selectedSignalMode = zone.SpecificInfo.InputMode;
            if (selectedSignalMode == ZoneSignalMode.AnalogParameter)
            {
                // If the referenced parameter is not in AllPlantParameter, the zone falls through
                // and AnalogParameter maps to REAL via the table.
                if (overview.AllPlantParameter.ContainsKey(zone.SpecificInfo.ParameterInput))
                {
                    return GetDataType(overview.AllPlantParameter[zone.SpecificInfo.ParameterInput].PlcOpenType);
                }
            }
        }

        if (zone.Type == ZoneType.Out || zone.Type == ZoneType.InOut)
        {
            selectedSignalMode = zone.SpecificInfo.OutputMode;
            if (selectedSignalMode == ZoneSignalMode.AnalogParameter)
            {
                if (overview.AllPlantParameter.ContainsKey(zone.SpecificInfo.ParameterOutput))
                {
                    return GetDataType(overview.AllPlantParameter[zone.SpecificInfo.ParameterOutput].PlcOpenType);
                }
            }
        }

        return DatatypeForSignal.ContainsKey(selectedSignalMode) == false
            ? ItemChoiceType1.NONE
            : GetDataType(selectedSignalMode);
    }

    /// <summary>
    /// Extension method on ZoneType; only In and InOut count as having an input.
    /// </summary>
    internal static bool HasInput(this ZoneType zoneType)
    {
        return zoneType == ZoneType.In || zoneType == ZoneType.InOut;
    }
    #endregion

    #region Call Building
    /// <summary>
    /// Convenience overload that unwraps the zone info so callers holding a zone combination can
    /// use the same feedback logic.
    /// </summary>
    internal static string GenerateFeedbackInputCode(CodeGenInfoSequence sequenceInfo, CodeGenInfoZoneCombi zoneCombi)
    {
        CodeGenInfoZone zone = zoneCombi.ZoneInfo;
        return GenerateFeedbackInputCode(sequenceInfo, zone);
    }

    /// <summary>
    /// Returns the Structured Text expression that feeds a zone's feedback input. Digital returns
    /// the IO variable as is; AnalogValue compares it against the setpoint literal; Parameter and
    /// AnalogParameter compare against the parameter's GVL name. The Window function uses the
    /// positive and negative parameter GVL names as max and min. Any other input mode returns the
    /// zone's temporary input variable.
    /// </summary>
    internal static string GenerateFeedbackInputCode(CodeGenInfoSequence sequenceInfo, CodeGenInfoZone zone)
    {
        string inVarName = GetIoInVariable(sequenceInfo, zone);
        string analogSetpointBasicValue = ValueFormatter.ToPlcCodeValue(zone.SpecificInfo.InputAnalogSetpoint);
        if (zone.SpecificInfo.InputMode == ZoneSignalMode.Digital)
        {
            return inVarName;
        }

        if (zone.SpecificInfo.InputMode == ZoneSignalMode.AnalogValue)
        {
            if (zone.SpecificInfo.InputAnalogFunction == AnalogFunction.None)
            {
                // AnalogFunction.None is rejected for every analog or parameter input mode,
                // because both expression helpers need a real comparison function.
                throw new ArgumentException("None not allowed.");
            }

            string inVar = inVarName;
            if (zone.SpecificInfo.InputAnalogFunction == AnalogFunction.Window)
            {
                // These Option values are read with .Value, so a Window function requires both
                // bound parameter names to be set on the zone.
                string parameterMax = zone.SpecificInfo.ParameterGvlNamePositive.Value;
                string parameterMin = zone.SpecificInfo.ParameterGvlNameNegative.Value;
                return PlcCodeHelper.CreateWindowExpression(inVar, analogSetpointBasicValue, parameterMin, parameterMax);
            }

            return PlcCodeHelper.CreateSimpleFunctionExpression(inVar, analogSetpointBasicValue, zone.SpecificInfo.InputAnalogFunction);
        }

        if (zone.SpecificInfo.InputMode == ZoneSignalMode.Parameter)
        {
            if (zone.SpecificInfo.InputAnalogFunction == AnalogFunction.None)
            {
                throw new ArgumentException("None not allowed.");
            }

            string inVar = inVarName;
            string parameter = zone.SpecificInfo.ParameterInputGvlName.Value;
            if (zone.SpecificInfo.InputAnalogFunction == AnalogFunction.Window)
            {
                string parameterMax = zone.SpecificInfo.ParameterGvlNamePositive.Value;
                string parameterMin = zone.SpecificInfo.ParameterGvlNameNegative.Value;
                // In Parameter mode the parameter name is the first argument and the input
                // variable the second, while the AnalogValue and AnalogParameter window calls put
                // the input variable first; changing either order changes the generated
                // comparison.
                return PlcCodeHelper.CreateWindowExpression(parameter, inVar, parameterMin, parameterMax);
            }

            return PlcCodeHelper.CreateSimpleFunctionExpression(inVar, parameter, zone.SpecificInfo.InputAnalogFunction);
        }

        if (zone.SpecificInfo.InputMode == ZoneSignalMode.AnalogParameter)
        {
            if (zone.SpecificInfo.InputAnalogFunction == AnalogFunction.None)
            {
                throw new ArgumentException("None not allowed.");
            }

            string inVar = inVarName;
            string parameter = zone.SpecificInfo.ParameterInputGvlName.Value;
            if (zone.SpecificInfo.InputAnalogFunction == AnalogFunction.Window)
            {
                string parameterMax = zone.SpecificInfo.ParameterGvlNamePositive.Value;
                string parameterMin = zone.SpecificInfo.ParameterGvlNameNegative.Value;
                return PlcCodeHelper.CreateWindowExpression(inVar, parameter, parameterMin, parameterMax);
            }

            return PlcCodeHelper.CreateSimpleFunctionExpression(inVar, parameter, zone.SpecificInfo.InputAnalogFunction);
        }

        return zone.SpecificInfo.TempInputVariable.Value;
    }

    /// <summary>
    /// For a zone wired to a function instance the input side reads the IO GVL variable built from
    /// the zone's VirtualOutput, e.g. GVL "GVL_S1_IO", function "Fn1" and VirtualOutput "xDone"
    /// give "GVL_S1_IO.Fn1_xDone". All other zones, and function zones without a VirtualOutput, use
    /// the precomputed VirtualInputFullyQualified.
    /// </summary>
    private static string GetIoInVariable(CodeGenInfoSequence sequenceInfo, CodeGenInfoZone zone)
    {
        if (sequenceInfo.FunctionIoZones.ContainsKey(zone.Id))
        {
            if (zone.SpecificInfo.VirtualOutput.HasValue)
            {
                string prefixVar = CreateFunctionVarNamePrefix(sequenceInfo, zone.Id);
                return sequenceInfo.GvlIosPlcName + "." + prefixVar + zone.SpecificInfo.VirtualOutput.Value;
            }
        }

        return zone.SpecificInfo.VirtualInputFullyQualified;
    }

    /// <summary>
    /// Counterpart of GetIoInVariable: a function zone's output side writes the IO GVL variable
    /// built from its VirtualInput, otherwise VirtualOutputFullyQualified is used.
    /// </summary>
    private static string GetIoOutVariable(CodeGenInfoSequence sequenceInfo, CodeGenInfoZone zone)
    {
        if (sequenceInfo.FunctionIoZones.ContainsKey(zone.Id))
        {
            if (zone.SpecificInfo.VirtualInput.HasValue)
            {
                string prefixVar = CreateFunctionVarNamePrefix(sequenceInfo, zone.Id);
                return sequenceInfo.GvlIosPlcName + "." + prefixVar + zone.SpecificInfo.VirtualInput.Value;
            }
        }

        return zone.SpecificInfo.VirtualOutputFullyQualified;
    }

    /// <summary>
    /// Chooses what the zone call writes its output to. Only a Digital output with no group, no
    /// extension and no connected InOut extension writes straight to the IO variable; groups,
    /// extensions and all non-digital outputs go through the zone's temporary output variable so
    /// other code can combine or scale them first.
    /// </summary>
    internal static string GenerateOutputValue(CodeGenInfoSequence info, CodeGenInfoZone zone)
    {
        if (zone.Type.Equals(ZoneType.InOut) && info.OutputExtensionConnected.ContainsKey(zone.Id))
        {
            return zone.SpecificInfo.TempOutputVariable.Value;
        }
        else if (zone.SpecificInfo.OutputGroup.HasValue ||
                 !zone.SpecificInfo.ZoneOutExtension.Guid.IsEmpty())
        {
            return zone.SpecificInfo.TempOutputVariable.Value;
        }
        else if (zone.SpecificInfo.OutputMode == ZoneSignalMode.Digital)
        {
            return GetIoOutVariable(info, zone);
        }

        return zone.SpecificInfo.TempOutputVariable.Value;
    }

    /// <summary>
    /// Produces code only for AnalogParameter outputs: when the zone output is TRUE the output
    /// variable receives the parameter value, otherwise 0. Every other output mode returns an empty
    /// builder, so callers can append the result unconditionally.
    /// </summary>
    internal static CodeListBuilder GetOutputAnalogPlcCode(CodeGenInfoZone zone, string? varOutput)
    {
        CodeListBuilder codeBuilder = CodeListBuilder.New();
        if (zone.SpecificInfo.OutputMode == ZoneSignalMode.AnalogParameter)
        {
            codeBuilder.AppendLine("IF ", varOutput, " THEN");
            codeBuilder.AppendLine(1, zone.SpecificInfo.VirtualOutputFullyQualified, " := ", zone.SpecificInfo.ParameterOutputGvlName.Value, ";");
            codeBuilder.AppendLine("ELSE ");
            codeBuilder.AppendLine(1, zone.SpecificInfo.VirtualOutputFullyQualified, " := ", "0", ";");
            codeBuilder.AppendLine("END_IF ");
        }

        return codeBuilder;
    }

    /// <summary>
    /// Returns the PLC name of the function instance the zone is wired to plus "_", or an empty
    /// string when the zone has no function or no instance with that id exists; the first matching
    /// instance wins.
    /// </summary>
    private static string CreateFunctionVarNamePrefix(CodeGenInfoSequence sequence, ZoneId zoneId)
    {
        string prefix = string.Empty;
        if (sequence.FunctionIoZones.ContainsKey(zoneId))
        {
            FunctionInstanceId functionId = sequence.FunctionIoZones[zoneId];
            foreach (CodeGenInfoFunctionInstance function in sequence.FunctionInstances)
            {
                if (function.Id.Equals(functionId))
                {
                    prefix = function.PlcName + "_";
                    break;
                }
            }
        }

        return prefix;
    }

    /// <summary>
    /// Emits the complete code for one zone number. Non-Out zones first get their pair-check array
    /// assignments. Zones whose system type is set are then routed by that type and return early
    /// without the trailing blank line; all others are routed by zone type. A system type with no
    /// branch below leaves only the pair-check code.
    /// </summary>
    internal static CodeListBuilder GenerateZoneCall(CodeGenInfoSequence info, CodeGenInfoZoneCombi zoneCombi, int zoneNo)
    {
        CodeListBuilder codeBuilder = CodeListBuilder.New();
        CodeListBuilder function = CodeListBuilder.New();

        CodeGenInfoZone zoneInfo = zoneCombi.ZoneInfo;
        // The zone is looked up again by id in the sequence's map, and it is this entry's system
        // type that decides the routing; the lookup throws if the id is not in ZoneCombis.
        CodeGenInfoZoneCombi taragetZoneCombi = info.ZoneCombis[zoneInfo.Id];

        // Calculate PairCheck Zones
        List<CodeGenInfoZone> paircheckZones = GetPairCheckZones(info, zoneInfo);

        // Pair Opposite compare
        string paircheckZoneCode = GenerateOutputOppositeCode(info, paircheckZones);

        // Override the assignments of Function FB
        if (zoneCombi.ZoneInfo.Type != ZoneType.Out)
        {
            CodeListBuilder paircheckAssignmentCode = GeneratePaircheckAssignmentsCode(info, paircheckZones, zoneNo);
            codeBuilder.Append(paircheckAssignmentCode);
        }

        if (taragetZoneCombi.ZoneInfo.SystemZoneType != SystemZoneType.None &&
            taragetZoneCombi.ZoneInfo.SystemZoneType != SystemZoneType.Undefined)
        {
            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.CrossSequenceSenderSetter)
            {
                function.Append(GenerateSystemZoneCallCrossSequenceSenderSetter(taragetZoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.CrossSequenceSenderGetter)
            {
                function.Append(GenerateSystemZoneCallCrossSequenceSenderGetter(taragetZoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.CrossSequenceReceiverGetter)
            {
                function.Append(GenerateSystemZoneCallCrossSequenceReceiverGetter(taragetZoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.CrossSequenceReceiverSetter)
            {
                function.Append(GenerateSystemZoneCallCrossSequenceReceiverSetter(taragetZoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.RepeaterSet)
            {
                function.Append(GenerateSystemZoneCallRepeaterSet(taragetZoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.RepeaterReset)
            {
                // The reset repeater writes the variable of the zone it is mapped to, so
                // ZoneMapped must point to an existing zone combination.
                CodeGenInfoZoneCombi mapped = info.ZoneCombis[zoneCombi.ZoneInfo.SpecificInfo.ZoneMapped];
                function.Append(GenerateSystemZoneCallRepeaterReset(taragetZoneCombi, mapped, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.Timer)
            {
                function.Append(GenerateSystemZoneCallTimer(info, zoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.DecisionPath1)
            {
                // decision 1 Input 1 -> use as normal Input
                function.Append(GenerateSystemZoneCallDecisionPath1(info, zoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.DecisionPath1Inv)
            {
                // decision 1 Input 1 -> use as inverted Input
                CodeGenLogicDiagramDecisionInfo? relatedDecisionInfo = GetRelatedDecision(taragetZoneCombi.ZoneInfo, info.DecisionInfos);
                // Inverted decision paths read their feedback from the zone that forms path 1 of
                // the same decision; GetRelatedDecision throws when the zone belongs to no
                // decision.
                CodeGenInfoZoneCombi path1ZoneCombi = info.ZoneCombis[relatedDecisionInfo.ZoneIdPath1];
                function.Append(GenerateSystemZoneCallDecisionPath1Inv(info, zoneCombi, path1ZoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.DecisionPath2)
            {
                // decision 1 Input 2 -> use as normal Input
                function.Append(GenerateSystemZoneCallDecisionPath2(info, zoneCombi, zoneNo));
            }

            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.DecisionPath2Inv)
            {
                // decision 1 Input 2 -> use as inverted Input
                CodeGenLogicDiagramDecisionInfo? relatedDecisionInfo = GetRelatedDecision(taragetZoneCombi.ZoneInfo, info.DecisionInfos);
                CodeGenInfoZoneCombi path2ZoneCombi = info.ZoneCombis[relatedDecisionInfo.ZoneIdPath2];
                function.Append(GenerateSystemZoneCallDecisionPath2Inv(info, zoneCombi, path2ZoneCombi, zoneNo));
            }

            // XOR needs both paths of the decision, so both path ids must be present in
            // ZoneCombis.
            if (taragetZoneCombi.ZoneInfo.SystemZoneType == SystemZoneType.DecisionXOR)
            {
                CodeGenLogicDiagramDecisionInfo? relatedDecisionInfo = GetRelatedDecision(taragetZoneCombi.ZoneInfo, info.DecisionInfos);
                CodeGenInfoZoneCombi path1ZoneCombi = info.ZoneCombis[relatedDecisionInfo.ZoneIdPath1];
                CodeGenInfoZoneCombi path2ZoneCombi = info.ZoneCombis[relatedDecisionInfo.ZoneIdPath2];
                function.Append(GenerateSystemZoneCallDecisionXor(info, zoneCombi, path1ZoneCombi, path2ZoneCombi, zoneNo));
            }

            codeBuilder.Append(function);

            return codeBuilder;
        }

        // An inverted input takes its feedback from the zone it mirrors; only an original of type
        // In or InOut produces a call, any other original type yields nothing here.
        if (zoneCombi.ZoneInfo.Type == ZoneType.InputInverted)
        {
            CodeGenInfoZoneCombi zoneCombiOriginal = info.ZoneCombis[zoneCombi.ZoneInfo.SpecificInfo.ZoneMapped];
            if (zoneCombiOriginal.ZoneInfo.Type == ZoneType.In)
            {
                function.Append(GenerateStandardZoneCallInInverted(info, zoneCombi, zoneCombiOriginal, zoneNo));
            }

            if (zoneCombiOriginal.ZoneInfo.Type == ZoneType.InOut)
            {
                function.Append(GenerateStandardZoneCallInOutInverted(info, zoneCombi, zoneCombiOriginal, zoneNo));
            }
        }

        if (zoneCombi.ZoneInfo.Type == ZoneType.In)
        {
            function.Append(GenerateStandardZoneCallIn(info, zoneCombi, zoneNo));
        }

        if (zoneCombi.ZoneInfo.Type == ZoneType.InOut)
        {
            function.Append(GenerateStandardZoneCallInOut(info, zoneCombi, zoneNo));
        }

        if (zoneCombi.ZoneInfo.Type == ZoneType.Out)
        {
            function.Append(GenerateStandardZoneCallOut(info, zoneCombi, zoneNo, paircheckZoneCode));
        }

        // Memory zones are paired: MemorySet and MemoryReset both look up their mapped zone, and
        // the reset generator writes to the mapped zone's output variable.
        if (zoneCombi.ZoneInfo.Type == ZoneType.MemorySet)
        {
            CodeGenInfoZoneCombi mapped = info.ZoneCombis[zoneCombi.ZoneInfo.SpecificInfo.ZoneMapped];
            function.Append(GenerateStandardZoneCallMemorySet(zoneCombi, mapped, zoneNo, paircheckZoneCode));
        }

        if (zoneCombi.ZoneInfo.Type == ZoneType.MemoryReset)
        {
            CodeGenInfoZoneCombi mapped = info.ZoneCombis[zoneCombi.ZoneInfo.SpecificInfo.ZoneMapped];
            function.Append(GenerateStandardZoneMemoryReset(zoneCombi, mapped, zoneNo, paircheckZoneCode));
        }

        codeBuilder.Append(function);

        codeBuilder.AppendLine();

        return codeBuilder;
    }

    /// <summary>
    /// System zones get no HMI feedback and return an empty builder. For a standard zone the output
    /// feedback mirrors the value from GenerateOutputValue, and the input feedback copies
    /// xFeedbackStateZone plus the zone number, e.g. zone 3 gives "xFeedbackStateZone3"; an InOut
    /// zone gets both lines.
    /// </summary>
    internal static CodeListBuilder GenerateHmiFeedback(CodeGenInfoSequence info, CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        if (!zoneCombi.ZoneInfo.SystemZoneType.IsOneOf(SystemZoneType.None, SystemZoneType.Undefined))
        {
            return CodeListBuilder.New();
        }

        CodeListBuilder codeBuilder = CodeListBuilder.New("HMI Zone Active Feedback", CodeHeaderType.H2);

        if (zoneCombi.ZoneInfo.Type.IsOneOf(ZoneType.InOut, ZoneType.Out))
        {
            string? variableOut = GenerateOutputValue(info, zoneCombi.ZoneInfo);
            codeBuilder.Append(zoneCombi.ZoneInfo.HmiOutputFeedBackVariableFullyQualified).Append(" := ").Append(variableOut).Append(";")
                .AppendLine();
        }

        if (zoneCombi.ZoneInfo.Type.IsOneOf(ZoneType.InOut, ZoneType.In))
        {
            string inputVariable = $"xFeedbackStateZone{zoneNumber}";
            codeBuilder.Append(zoneCombi.ZoneInfo.HmiInputFeedBackVariableFullyQualified).Append(" := ")
                .Append(inputVariable).Append(";").AppendLine();
        }

        return codeBuilder;
    }

    /// <summary>
    /// Linear search returning the first decision whose related zones contain the zone id; when
    /// none matches it throws InvalidOperationException instead of returning null.
    /// </summary>
    private static CodeGenLogicDiagramDecisionInfo GetRelatedDecision(CodeGenInfoZone zoneInfo, List<CodeGenLogicDiagramDecisionInfo> decisionInfos)
    {
        foreach (CodeGenLogicDiagramDecisionInfo decisionInfo in decisionInfos)
        {
            if (decisionInfo.RelatedZones.Contains(zoneInfo.Id))
            {
                return decisionInfo;
            }
        }

        throw new InvalidOperationException($"No related decision exists for zone with id ({zoneInfo.Id})");
    }

    /// <summary>
    /// The sender setter reads its feedback from the cross-sequence variable and hands IfM_InOutput
    /// the statement that sets it TRUE with an empty extra condition. Without a
    /// CrossSequenceVariable only the common parameters are set and no method call is added.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallCrossSequenceSenderSetter(CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);
        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, true);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3 ?? "");
        zoneCallsBuilder.P_timFeedbackInput("T#0MS");
        zoneCallsBuilder.P_xIsSystemZone("TRUE");

        if (zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.HasValue)
        {
            string varNameCross = zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.Value ?? "";
            zoneCallsBuilder.P_xFeedbackInput(varNameCross ?? "");
            zoneCallsBuilder.IfM_InOutput(varNameCross + " := TRUE;", "");
        }

        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// The sender getter reads the same cross-sequence variable as feedback but only calls M_Input,
    /// so it never writes the variable; both steps are skipped when no CrossSequenceVariable is
    /// set.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallCrossSequenceSenderGetter(CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);
        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, true);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3 ?? "");
        zoneCallsBuilder.P_timFeedbackInput("T#0MS");
        zoneCallsBuilder.P_xIsSystemZone("TRUE");

        if (zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.HasValue)
        {
            string varNameCross = zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.Value ?? "";
            zoneCallsBuilder.P_xFeedbackInput(varNameCross ?? "");
            zoneCallsBuilder.CallM_Input();
        }
        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// The receiver getter ANDs the cross-sequence variable with the interlock-fault flag of every
    /// sending sequence. With senders "A" and "B" the feedback is the variable followed by " AND
    /// GVL_A.stSeqIf.xSeqNoInterlockFault AND GVL_B.stSeqIf.xSeqNoInterlockFault".
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallCrossSequenceReceiverGetter(CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);
        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, true);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3 ?? "");
        zoneCallsBuilder.P_timFeedbackInput("T#0MS");
        zoneCallsBuilder.P_xIsSystemZone("TRUE");

        if (zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.HasValue)
        {
            string varNameCross = zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.Value ?? "";
            string checkInterlock = "";
            foreach (string seqName in zoneCombi.ZoneInfo.SpecificInfo.UniqueCrossSequenceSenderSequenceNames)
            {
                checkInterlock += " AND GVL_" + seqName + ".stSeqIf.xSeqNoInterlockFault";
            }

            zoneCallsBuilder.P_xFeedbackInput(varNameCross + " " + checkInterlock);
        }

        // Unlike the sender getter, M_Input is called even when no cross-sequence variable is set,
        // and then no feedback input is assigned.
        zoneCallsBuilder.CallM_Input();

        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// The receiver setter clears the cross-sequence variable through IfM_InOutput, adding an OR
    /// clause that also fires when a sending sequence is not in automatic mode and its HMI reset
    /// button is pressed.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallCrossSequenceReceiverSetter(CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);
        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, true);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3 ?? "");
        zoneCallsBuilder.P_timFeedbackInput("T#0MS");
        zoneCallsBuilder.P_xIsSystemZone("TRUE");

        if (zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.HasValue)
        {
            string varNameCross = zoneCombi.ZoneInfo.SpecificInfo.CrossSequenceVariable.Value ?? "";
            string checkInterlockOr = "";
            string checkInterlockOrResetConditions = "";
            // With no sender sequences both strings stay empty, so the feedback is the bare
            // variable and no reset clause is added.
            if (zoneCombi.ZoneInfo.SpecificInfo.UniqueCrossSequenceSenderSequenceNames.Count > 0)
            {
                checkInterlockOrResetConditions = " OR (";
                foreach (string seqName in zoneCombi.ZoneInfo.SpecificInfo.UniqueCrossSequenceSenderSequenceNames)
                {
                    checkInterlockOr += $" AND GVL_{seqName}.stSeqIf.xSeqNoInterlockFault";
                    // Each sender adds one "NOT … xSeqAutomaticModeSelected AND
                    // …_HMI.stHmiIf.xHmiPbReset AND" term; for sender "A" the text before trimming
                    // is " OR ( NOT GVL_A.stSeqIf.xSeqAutomaticModeSelected AND
                    // GVL_A_HMI.stHmiIf.xHmiPbReset AND".
                    checkInterlockOrResetConditions += $" NOT GVL_{seqName}.stSeqIf.xSeqAutomaticModeSelected AND GVL_{seqName}_HMI.stHmiIf.xHmiPbReset AND";
                }

                // The trailing "AND" from the last loop pass is passed through
                // StringHelper.TrimEnd before the parenthesis is closed.
                checkInterlockOrResetConditions = StringHelper.TrimEnd(checkInterlockOrResetConditions, "AND");
                checkInterlockOrResetConditions += ")";
            }

            zoneCallsBuilder.P_xFeedbackInput(varNameCross + " " + checkInterlockOr);
            zoneCallsBuilder.IfM_InOutput(varNameCross + " := FALSE;", checkInterlockOrResetConditions);
        }

        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// A set repeater reads and writes its own output variable and assigns TRUE to it.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallRepeaterSet(CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        return GenerateFbSystemZoneCallsBuilderRepeaterCommon(zoneCombi, zoneCombi.ZoneInfo.SpecificInfo.VirtualOutputFullyQualified, zoneNumber).Build();
    }

    /// <summary>
    /// A reset repeater reads and writes the output variable of its mapped set zone and assigns
    /// FALSE, so set and reset act on one shared variable.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallRepeaterReset(CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi mapped, int zoneNumber)
    {
        return GenerateFbSystemZoneCallsBuilderRepeaterCommon(zoneCombi, mapped.ZoneInfo.SpecificInfo.VirtualOutputFullyQualified, zoneNumber, "FALSE").Build();
    }

    /// <summary>
    /// Shared body of both repeater calls: the manipulated variable is both the feedback input and
    /// the target of the IfM_InOutput assignment. No pair-check lamp index is set here, unlike the
    /// other system zones.
    /// </summary>
    internal static FbZoneCallsBuilder GenerateFbSystemZoneCallsBuilderRepeaterCommon(CodeGenInfoZoneCombi zoneCombi, string variableToManipulate, int zoneNumber, string zoneAssignment = "TRUE")
    {
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, true);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3 ?? "");
        zoneCallsBuilder.P_xFeedbackInput(variableToManipulate ?? "");
        zoneCallsBuilder.P_timFeedbackInput("T#0MS");
        zoneCallsBuilder.P_xIsSystemZone("TRUE");
        zoneCallsBuilder.IfM_InOutput(variableToManipulate + " := " + zoneAssignment + ";", "");

        return zoneCallsBuilder;
    }

    /// <summary>
    /// The timer zone's feedback is TRUE when any related step timer's Q output is TRUE. Steps 4
    /// and 7 produce " fbTon4.Q OR fbTon7.Q OR" before StringHelper.TrimEnd and Trim. No feedback
    /// delay is passed, and RelatedTimerSteps must hold the zone id or the lookup throws.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallTimer(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        List<CodeGenInfoStep> timerSteps = seqInfo.RelatedTimerSteps[zoneCombi.Id];
        string timerSetInput = "";
        foreach (CodeGenInfoStep step in timerSteps)
        {
            timerSetInput += " " + GetTimerName(step.No) + ".Q OR";
        }

        timerSetInput = StringHelper.TrimEnd(timerSetInput, "OR").Trim();

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, true);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xFeedbackInput(timerSetInput ?? "");
        zoneCallsBuilder.P_xIsSystemZone("TRUE");

        // An InOut timer zone writes its output like a standard InOut and appends the analog
        // setter; an In timer only calls M_Input, and any other type gets neither.
        if (zoneCombi.ZoneInfo.Type == ZoneType.InOut)
        {
            var manualPb = !zoneCombi.ZoneInfo.HmiButton ? "FALSE" : zoneCombi.ZoneInfo.HmiButtonVariableFullyQualified;
            zoneCallsBuilder.P_xManualPB(manualPb);

            string variableOut = GenerateOutputValue(seqInfo, zoneCombi.ZoneInfo);
            zoneCallsBuilder.AssignM_InOutput(variableOut, "");

            var codeBuilder = zoneCallsBuilder.Build();
            codeBuilder.AppendLine().AppendLine();

            CodeListBuilder analogSetterLine = GetOutputAnalogPlcCode(zoneCombi.ZoneInfo, variableOut);
            codeBuilder.Append(analogSetterLine);

            return codeBuilder;
        }

        if (zoneCombi.ZoneInfo.Type == ZoneType.In)
        {
            zoneCallsBuilder.CallM_Input();
        }

        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// Path 1 of a decision is generated exactly like a standard input zone.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallDecisionPath1(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        return GenerateStandardZoneCallIn(seqInfo, zoneCombi, zoneNumber);
    }

    /// <summary>
    /// The inverted path uses the path-1 zone as the original, so feedback and delay come from that
    /// zone while lamps and polarity come from this zone; a non-In zone is treated as InOut.
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallDecisionPath1Inv(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi zonePath1, int zoneNumber)
    {
        if (zoneCombi.ZoneInfo.Type == ZoneType.In)
        {
            return GenerateStandardZoneCallInInverted(seqInfo, zoneCombi, zonePath1, zoneNumber);
        }

        return GenerateStandardZoneCallInOutInverted(seqInfo, zoneCombi, zonePath1, zoneNumber);
    }

    internal static CodeListBuilder GenerateSystemZoneCallDecisionPath2(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        return GenerateStandardZoneCallIn(seqInfo, zoneCombi, zoneNumber);
    }

    internal static CodeListBuilder GenerateSystemZoneCallDecisionPath2Inv(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi zonePath2, int zoneNumber)
    {
        if (zoneCombi.ZoneInfo.Type == ZoneType.In)
        {
            return GenerateStandardZoneCallInInverted(seqInfo, zoneCombi, zonePath2, zoneNumber);
        }

        return GenerateStandardZoneCallInOutInverted(seqInfo, zoneCombi, zonePath2, zoneNumber);
    }

    /// <summary>
    /// The XOR zone's feedback is the exclusive OR of both paths' feedback expressions, so it is
    /// TRUE only while exactly one path is active. The delay comes from this zone: 250 gives
    /// "T#250MS", zero or a negative value gives "T#0MS".
    /// </summary>
    internal static CodeListBuilder GenerateSystemZoneCallDecisionXor(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi zonePath1, CodeGenInfoZoneCombi zonePath2, int zoneNumber)
    {
        string path1FeedbackCode = GenerateFeedbackInputCode(seqInfo, zonePath1);
        string path2FeedbackCode = GenerateFeedbackInputCode(seqInfo, zonePath2);
        string timerInput = zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay > 0 ? $"T#{zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay}MS" : "T#0MS";

        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, true);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xFeedbackInput(path1FeedbackCode + " XOR " + path2FeedbackCode);
        zoneCallsBuilder.P_timFeedbackInput(timerInput ?? "");

        if (zoneCombi.ZoneInfo.IsSystemZone)
        {
            zoneCallsBuilder.P_xIsSystemZone("TRUE");
        }

        zoneCallsBuilder.CallM_Input();

        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// Standard input call: feedback from GenerateFeedbackInputCode, delay from VirtualInputDelay,
    /// and ghost mode set from the zone's flag and delay with the sequence's GVL last-name part as
    /// the third argument.
    /// </summary>
    internal static CodeListBuilder GenerateStandardZoneCallIn(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        string feedbackCode = GenerateFeedbackInputCode(seqInfo, zoneCombi);
        string timerInput = zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay > 0 ? $"T#{zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay}MS" : "T#0MS";
        (bool ghostMode, int ghostModeDelay, string gvlName) = GetGhostModeInfo(zoneCombi);
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, zoneCombi.ZoneInfo.IsSystemZone);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xFeedbackInput(feedbackCode ?? "");
        zoneCallsBuilder.P_timFeedbackInput(timerInput ?? "");

        if (zoneCombi.ZoneInfo.IsSystemZone)
        {
            zoneCallsBuilder.P_xIsSystemZone("TRUE");
        }

        zoneCallsBuilder.SetGhostModeInfo(ghostMode, ghostModeDelay, generalZoneCallInfo.Item1);
        zoneCallsBuilder.CallM_Input();

        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// Feedback expression and delay are taken from the original zone, while lamps, polarity, ghost
    /// mode and the system-zone flag come from the inverted zone itself.
    /// </summary>
    internal static CodeListBuilder GenerateStandardZoneCallInInverted(CodeGenInfoSequence seqInfo, CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi zoneCombiOriginal, int zoneNumber)
    {
        string feedbackCode = GenerateFeedbackInputCode(seqInfo, zoneCombiOriginal);
        string timerInput = zoneCombiOriginal.ZoneInfo.SpecificInfo.VirtualInputDelay > 0
            ? $"T#{zoneCombiOriginal.ZoneInfo.SpecificInfo.VirtualInputDelay}MS"
            : "T#0MS";

        (bool ghostMode, int ghostModeDelay, string gvlName) = GetGhostModeInfo(zoneCombi);
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, zoneCombi.ZoneInfo.IsSystemZone);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xFeedbackInput(feedbackCode ?? "");
        zoneCallsBuilder.P_timFeedbackInput(timerInput ?? "");

        if (zoneCombi.ZoneInfo.IsSystemZone)
        {
            zoneCallsBuilder.P_xIsSystemZone("TRUE");
        }

        zoneCallsBuilder.SetGhostModeInfo(ghostMode, ghostModeDelay, generalZoneCallInfo.Item1);
        zoneCallsBuilder.CallM_Input();

        return zoneCallsBuilder.Build();
    }

    /// <summary>
    /// When the zone has function instances, the first one replaces both ends of the call: feedback
    /// becomes "&lt;PlcName&gt;_Functions.&lt;Name&gt;.xFeedback" and the output becomes
    /// "….xAction". With sequence "S1" and function "F1" the output is "S1_Functions.F1.xAction".
    /// Any further function entries are not used.
    /// </summary>
    internal static CodeListBuilder GenerateStandardZoneCallInOut(CodeGenInfoSequence info, CodeGenInfoZoneCombi zoneCombi, int zoneNumber)
    {
        string feedbackCode = GenerateFeedbackInputCode(info, zoneCombi);
        if (zoneCombi.ZoneInfo.SpecificInfo.FunctionsLite.Count > 0)
        {
            FunctionInstanceDto funcDto = zoneCombi.ZoneInfo.SpecificInfo.FunctionsLite[0];
            feedbackCode = $"{info.PlcName}_Functions." + funcDto.Name + ".xFeedback";
        }

        string timerInput = zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay > 0 ? $"T#{zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay}MS" : "T#0MS";
        (bool ghostMode, int ghostModeDelay, string gvlName) = GetGhostModeInfo(zoneCombi);
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, zoneCombi.ZoneInfo.IsSystemZone);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xFeedbackInput(feedbackCode ?? "");
        zoneCallsBuilder.P_timFeedbackInput(timerInput ?? "");

        if (zoneCombi.ZoneInfo.IsSystemZone)
        {
            zoneCallsBuilder.P_xIsSystemZone("TRUE");
        }

        zoneCallsBuilder.SetGhostModeInfo(ghostMode, ghostModeDelay, generalZoneCallInfo.Item1);

        var manualPb = !zoneCombi.ZoneInfo.HmiButton ? "FALSE" : zoneCombi.ZoneInfo.HmiButtonVariableFullyQualified;
        zoneCallsBuilder.P_xManualPB(manualPb);

        string variableOut = GenerateOutputValue(info, zoneCombi.ZoneInfo);
        if (zoneCombi.ZoneInfo.SpecificInfo.FunctionsLite.Count > 0)
        {
            FunctionInstanceDto funcDto = zoneCombi.ZoneInfo.SpecificInfo.FunctionsLite[0];
            variableOut = $"{info.PlcName}_Functions." + funcDto.Name + ".xAction";
        }

        zoneCallsBuilder.AssignM_InOutput(variableOut, "");

        var codeBuilder = zoneCallsBuilder.Build();
        codeBuilder.AppendLine().AppendLine();

        // The analog setter receives the final output variable, so for a function zone its IF
        // condition is the function's xAction.
        CodeListBuilder analogSetterLine = GetOutputAnalogPlcCode(zoneCombi.ZoneInfo, variableOut);
        codeBuilder.Append(analogSetterLine);
        return codeBuilder;
    }

    /// <summary>
    /// Mirrors GenerateStandardZoneCallInOut with feedback and delay taken from the original zone.
    /// Ghost mode here comes from the original zone, whereas GenerateStandardZoneCallInInverted
    /// reads it from the inverted zone; the function-instance override is not applied.
    /// </summary>
    internal static CodeListBuilder GenerateStandardZoneCallInOutInverted(CodeGenInfoSequence info, CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi zoneCombiOriginal, int zoneNumber)
    {
        string feedbackCode = GenerateFeedbackInputCode(info, zoneCombiOriginal);
        string timerInput = zoneCombiOriginal.ZoneInfo.SpecificInfo.VirtualInputDelay > 0 ? $"T#{zoneCombiOriginal.ZoneInfo.SpecificInfo.VirtualInputDelay}MS" : "T#0MS";
        (bool ghostMode, int ghostModeDelay, string gvlName) = GetGhostModeInfo(zoneCombiOriginal);
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, zoneCombi.ZoneInfo.IsSystemZone);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xFeedbackInput(feedbackCode ?? "");
        zoneCallsBuilder.P_timFeedbackInput(timerInput ?? "");

        if (zoneCombi.ZoneInfo.IsSystemZone)
        {
            zoneCallsBuilder.P_xIsSystemZone("TRUE");
        }

        zoneCallsBuilder.SetGhostModeInfo(ghostMode, ghostModeDelay, generalZoneCallInfo.Item1);
        var manualPb = !zoneCombi.ZoneInfo.HmiButton ? "FALSE" : zoneCombi.ZoneInfo.HmiButtonVariableFullyQualified;
        zoneCallsBuilder.P_xManualPB(manualPb);

        string variableOut = GenerateOutputValue(info, zoneCombi.ZoneInfo);
        zoneCallsBuilder.AssignM_InOutput(variableOut, "");

        var codeBuilder = zoneCallsBuilder.Build();
        codeBuilder.AppendLine().AppendLine();

        CodeListBuilder analogSetterLine = GetOutputAnalogPlcCode(zoneCombi.ZoneInfo, variableOut);
        codeBuilder.Append(analogSetterLine);
        return codeBuilder;
    }

    /// <summary>
    /// An output zone has no feedback input or delay; it receives the pair-check opposite
    /// expression and writes its result through AssignM_Output to the value chosen by
    /// GenerateOutputValue.
    /// </summary>
    internal static CodeListBuilder GenerateStandardZoneCallOut(CodeGenInfoSequence info, CodeGenInfoZoneCombi zoneCombi, int zoneNumber, string outputOpposite)
    {
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, zoneCombi.ZoneInfo.IsSystemZone);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_xOutputOpposite(outputOpposite);
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3);
        zoneCallsBuilder.P_xIsSystemZone(zoneCombi.ZoneInfo.IsSystemZone);

        string variableOut = GenerateOutputValue(info, zoneCombi.ZoneInfo);
        zoneCallsBuilder.AssignM_Output(variableOut);

        var codeBuilder = zoneCallsBuilder.Build();
        codeBuilder.AppendLine().AppendLine();

        CodeListBuilder analogSetterLine = GetOutputAnalogPlcCode(zoneCombi.ZoneInfo, variableOut);
        codeBuilder.Append(analogSetterLine);
        return codeBuilder;
    }

    /// <summary>
    /// Memory set: the zone's output goes to its temporary variable, and an extra line uses the set
    /// operator S= so the virtual output latches TRUE once the temporary is TRUE. The latched
    /// output also serves as this zone's own feedback input.
    /// </summary>
    internal static CodeListBuilder GenerateStandardZoneCallMemorySet(CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi mapped, int zoneNumber, string outputOpposite)
    {
        string feedbackCode = zoneCombi.ZoneInfo.SpecificInfo.VirtualOutputFullyQualified;
        string timerInput = zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay > 0 ? $"T#{zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay}MS" : "T#0MS";
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, zoneCombi.ZoneInfo.IsSystemZone);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xOutputOpposite(outputOpposite);
        zoneCallsBuilder.P_xFeedbackInput(feedbackCode ?? "");
        zoneCallsBuilder.P_timFeedbackInput(timerInput ?? "");
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3);
        zoneCallsBuilder.P_xIsSystemZone(zoneCombi.ZoneInfo.IsSystemZone);

        string outputTemp = zoneCombi.ZoneInfo.SpecificInfo.TempOutputVariable.Value;
        zoneCallsBuilder.AssignM_InOutput(outputTemp, "");

        zoneCallsBuilder.AddAdditionalLines(zoneCombi.ZoneInfo.SpecificInfo.VirtualOutputFullyQualified +
                                            " S= " + outputTemp + ";");

        var codeBuilder = zoneCallsBuilder.Build();
        codeBuilder.AppendLine().AppendLine();

        CodeListBuilder analogSetterLine = GetOutputAnalogPlcCode(zoneCombi.ZoneInfo, outputTemp);
        codeBuilder.Append(analogSetterLine);
        return codeBuilder;
    }

    /// <summary>
    /// Memory reset: feedback is the mapped set zone's latched output, and R= clears that latch
    /// when the temporary output is TRUE or the HMI reset is pressed while automatic is not
    /// released. With GVL part "S1" the condition reads "OR (S1_HMI.stHmiIf.xHmiPbReset AND NOT
    /// S1.stSeqIf.xSeqAutomaticReleased)".
    /// </summary>
    internal static CodeListBuilder GenerateStandardZoneMemoryReset(CodeGenInfoZoneCombi zoneCombi, CodeGenInfoZoneCombi mapped, int zoneNumber, string outputOpposite)
    {
        string feedbackCode = mapped.ZoneInfo.SpecificInfo.VirtualOutputFullyQualified;
        string timerInput = zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay > 0 ? $"T#{zoneCombi.ZoneInfo.SpecificInfo.VirtualInputDelay}MS" : "T#0MS";
        (string, string, string) generalZoneCallInfo = GetGeneralZoneCallInfo(zoneCombi);

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCommonCallsBuilderWithCallAssignments(zoneNumber, zoneCombi.ZoneInfo, zoneCombi.ZoneInfo.IsSystemZone);
        zoneCallsBuilder.P_iIndexOfLamp(zoneCombi.ZoneInfo.LampIndex.ToString());
        zoneCallsBuilder.P_iIndexOfPaircheckLamp(zoneCombi.ZoneInfo.LampPairIndex.ToString());
        zoneCallsBuilder.P_xInputPolarity(generalZoneCallInfo.Item2);
        zoneCallsBuilder.P_xOutputOpposite(outputOpposite);
        zoneCallsBuilder.P_xFeedbackInput(feedbackCode ?? "");
        zoneCallsBuilder.P_timFeedbackInput(timerInput ?? "");
        zoneCallsBuilder.P_xManualPB(generalZoneCallInfo.Item3);

        string outputTemp = zoneCombi.ZoneInfo.SpecificInfo.TempOutputVariable.Value;
        zoneCallsBuilder.AssignM_InOutput(outputTemp, "");

        string varResetPart = $"{zoneCombi.ZoneInfo.ParentInfo.GvlLastNamePart}_HMI.stHmiIf.xHmiPbReset";
        string varAutomaticPart = $"{zoneCombi.ZoneInfo.ParentInfo.GvlLastNamePart}.stSeqIf.xSeqAutomaticReleased";
        zoneCallsBuilder.AddAdditionalLines(mapped.ZoneInfo.SpecificInfo.VirtualOutputFullyQualified +
                                            " R= " + outputTemp + $" OR ({varResetPart} AND NOT {varAutomaticPart});");

        var codeBuilder = zoneCallsBuilder.Build();
        codeBuilder.AppendLine().AppendLine();

        CodeListBuilder analogSetterLine = GetOutputAnalogPlcCode(zoneCombi.ZoneInfo, outputTemp);
        codeBuilder.Append(analogSetterLine);

        return codeBuilder;
    }

    /// <summary>
    /// Every zone call starts here: default call assignments, the monitor matrix and buffer bound
    /// to the sequence's HMI GVL (part "S1" gives "aMonMatrix := S1_HMI.aHmiMon"), the system-zone
    /// flag, and the sequence defaults. Callers may override the system-zone flag afterwards.
    /// </summary>
    private static FbZoneCallsBuilder GetFbZoneCommonCallsBuilderWithCallAssignments(int zoneNumber, CodeGenInfoZone zone, bool isSystemZone)
    {
        string sequenceGvlLastNamePart = zone.ParentInfo.GvlLastNamePart;

        FbZoneCallsBuilder zoneCallsBuilder = GetFbZoneCallsBuilderWithCallAssignments(
            zoneNumber, zone,
            $"aMonMatrix := {sequenceGvlLastNamePart}_HMI.aHmiMon",
            $"aMonBuffer := {sequenceGvlLastNamePart}_HMI.aHmiMonBuffer");

        zoneCallsBuilder.P_xIsSystemZone(isSystemZone);
        zoneCallsBuilder.SetDefaultSequenceRelevantValues(sequenceGvlLastNamePart ?? "");

        return zoneCallsBuilder;
    }

    /// <summary>
    /// Adds caller-supplied assignment strings to the default call assignments built from the zone
    /// number and zone name.
    /// </summary>
    private static FbZoneCallsBuilder GetFbZoneCallsBuilderWithCallAssignments(int zoneNumber, CodeGenInfoZone zone, params string[] customCallAssignments)
    {
        FbZoneCallsBuilder zoneCallsBuilder = FbZoneCallsBuilder.DefaultCallAssignments(zoneNumber, zone.Name);
        zoneCallsBuilder.AddCustomCallAssignments(customCallAssignments);
        return zoneCallsBuilder;
    }

    /// <summary>
    /// Returns the sequence GVL last-name part, the input polarity literal (Active_Low when the
    /// virtual input is inverted, otherwise Active_High) and the manual push-button variable, or
    /// "FALSE" when the zone has no HMI button.
    /// </summary>
    public static (string, string, string) GetGeneralZoneCallInfo(CodeGenInfoZoneCombi zoneCombi)
    {
        CodeGenInfoZone zone = zoneCombi.ZoneInfo;
        CodeGenInfoZoneSpecific specificInfo = zoneCombi.ZoneInfo.SpecificInfo;

        string gvlMonNamePart = zone.ParentInfo.GvlLastNamePart;
        string inputPolarity = specificInfo.VirtualInputInverted ? "eInputPolarity.Active_Low" : "eInputPolarity.Active_High";
        string manualPb = zone.HmiButton ? zone.HmiButtonVariableFullyQualified : "FALSE";

        return (gvlMonNamePart, inputPolarity, manualPb);
    }

    /// <summary>
    /// Returns the ghost-mode flag, its delay and the full GVL name of the zone's parent sequence.
    /// </summary>
    public static (bool, int, string) GetGhostModeInfo(CodeGenInfoZoneCombi zoneCombi)
    {
        CodeGenInfoZone zone = zoneCombi.ZoneInfo;

        return (zoneCombi.ZoneInfo.SpecificInfo.GhostMode, zoneCombi.ZoneInfo.SpecificInfo.GhostModeDelay, zone.ParentInfo.GvlName);
    }

    /// <summary>
    /// Collects every other zone of the sequence with pair check enabled in the same pair-check
    /// group; a zone without pair check gets an empty list. The order follows enumeration of
    /// ZoneCombis.Values and sets the array indices in GeneratePaircheckAssignmentsCode.
    /// </summary>
    internal static List<CodeGenInfoZone> GetPairCheckZones(CodeGenInfoSequence info, CodeGenInfoZone zone)
    {
        List<CodeGenInfoZone> paircheckZones = new();
        if (zone.PairCheck)
        {
            paircheckZones = info.ZoneCombis.Values.Where(zc =>
                         zc.ZoneInfo.PairCheck &&
                         zone.PairCheck &&
                         zc.ZoneInfo.PairCheckGroup == zone.PairCheckGroup &&
                         zone.Id != zc.ZoneInfo.Id
                     ).Select(zc => zc.ZoneInfo)
                     .ToList();
        }

        return paircheckZones;
    }

    /// <summary>
    /// ORs the outputs of all pair-check partners, e.g. two partners give "A OR B"; an empty list
    /// yields "FALSE". A partner with a VirtualOutput contributes its output value, otherwise its
    /// unqualified HMI button variable.
    /// </summary>
    internal static string GenerateOutputOppositeCode(CodeGenInfoSequence info, List<CodeGenInfoZone> paircheckZones)
    {
        int count = paircheckZones.Count;
        if (count <= 0)
        {
            return "FALSE";
        }

        StringBuilder outputOppositeCode = new StringBuilder();
        for (int i = 0; i < count; i++)
        {
            CodeGenInfoZoneCombi zoneCombi = info.ZoneCombis[paircheckZones[i].Id];
            if (zoneCombi.ZoneInfo.SpecificInfo.VirtualOutput.HasValue)
            {
                outputOppositeCode.Append(GenerateOutputValue(info, zoneCombi.ZoneInfo));
            }
            else
            {
                outputOppositeCode.Append(paircheckZones[i].HmiButtonVariable);
            }

            if (i < count - 1)
            {
                outputOppositeCode.Append(" OR ");
            }
        }

        return outputOppositeCode.ToString();
    }

    /// <summary>
    /// Writes one element of the zone's pair-check array per partner, e.g. zone 5 with two partners
    /// gives aPaircheckZone5[0] and aPaircheckZone5[1]. A partner with a VirtualInput uses its
    /// feedback expression, prefixed with NOT when that input is inverted; otherwise its HMI button
    /// variable. With no partners element 0 is set FALSE.
    /// </summary>
    internal static CodeListBuilder GeneratePaircheckAssignmentsCode(CodeGenInfoSequence info, List<CodeGenInfoZone> paircheckZones, int zoneNo)
    {
        CodeListBuilder paircheckAssignmentCode = CodeListBuilder.New();
        string arrayAssignmentVariableName = $"aPaircheckZone{zoneNo}";

        int count = paircheckZones.Count;
        if (count <= 0)
        {
            paircheckAssignmentCode.Append(arrayAssignmentVariableName).AppendLine("[0] := FALSE;");
            return paircheckAssignmentCode;
        }

        for (int i = 0; i < count; i++)
        {
            CodeGenInfoZone paircheckZone = paircheckZones[i];
            CodeGenInfoZoneCombi zoneCombi = info.ZoneCombis[paircheckZone.Id];
            string notToken = "";

            string feedbackVar = paircheckZone.HmiButtonVariableFullyQualified;
            if (zoneCombi.ZoneInfo.SpecificInfo.VirtualInput.HasValue)
            {
                feedbackVar = GenerateFeedbackInputCode(info, paircheckZone);
                if (zoneCombi.ZoneInfo.SpecificInfo.VirtualInputInverted)
                {
                    notToken = "NOT ";
                }
            }

            paircheckAssignmentCode.Append(arrayAssignmentVariableName).Append("[").Append(i.ToString()).Append("] := ")
                .Append(notToken).Append(feedbackVar).AppendLine(";");
        }

        return paircheckAssignmentCode;
    }

    /// <summary>
    /// Returns the step of every operand that targets the zone with the Set operand value, in
    /// operand order; a step appears once per matching operand.
    /// </summary>
    internal static List<StepId> GetTimerStepsByZoneWhichUsingSet(ZoneId zoneId, IEnumerable<CodeGenInfoZoneOperand> zoneOperands)
    {
        List<StepId> timerList = new();

        foreach (CodeGenInfoZoneOperand operand in zoneOperands)
        {
            if (operand.ZoneId == zoneId && operand.OperandValue == (int)OperandType.Set)
            {
                timerList.Add(operand.StepId);
            }
        }

        return timerList;
    }

    /// <summary>
    /// Builds the name of a step's TON instance, e.g. step 12 gives "fbTon12"; the timer zone's
    /// feedback expression relies on this same naming.
    /// </summary>
    internal static string GetTimerName(int stepNumber)
    {
        return $"fbTon{stepNumber}";
    }

    /// <summary>
    /// Returns the source zone of every interlock set that has a value targeting the given zone; a
    /// source appears once per matching value, so duplicates are possible.
    /// </summary>
    internal static List<ZoneId> GetCrossInterlockAssignment(Dictionary<ZoneId, CodeGenInterlockSet> interlockSetsPerSourceByRow, CodeGenInfoZone zone)
    {
        List<ZoneId> assignList = new();
        foreach (KeyValuePair<ZoneId, CodeGenInterlockSet> interlockSetSource in interlockSetsPerSourceByRow)
        {
            foreach (ZoneInterlockValueDto interlockValue in interlockSetSource.Value.Values)
            {
                if (interlockValue.TargetZone.Equals(zone.Id))
                {
                    assignList.Add(interlockSetSource.Value.SourceZoneId);
                }
            }
        }

        return assignList;
    }
    #endregion
}
