/*
 * Generates the global PLCopen objects: the GVL_Global and GVL_Global_HMI variable lists and the
 * GlobalControl, GlobalUtilities and GlobalHmiTextProcessing programs, whose Structured Text is
 * assembled line by line in a CodeBuilder. Per-zone and license code is written by HelperHwZone,
 * HelperCommon and HelperLicense into the same builder, so their output lands between the headers
 * emitted here. The generated code reads and writes GVL_Global.stGlobalIf, which GenerateGlobalGvl
 * declares, so the list and the programs belong in the same project. Each program gets the
 * settings' access attribute and version info and a fresh GUID.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.CodeGeneration.Plc.Helper;

static internal class HelperGlobalCalls
{
    internal static VariableListBuilder GenerateGlobalGvl(CodeGenSettings settings, CodeGenInfoPlant plant)
    {
        var builder = VariableListBuilder.New("GVL_Global");
        builder.AddVariable(VarInfo.Derived("stGlobalInterface", settings.PlcAccessAttribute).SetName("stGlobalIf").SetComment("Global interface"));
        builder.AddVariable(VarInfo.String(settings.PlcAccessAttribute).SetName("strRequestID").SetComment("request id for verifying the license key"));
        builder.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetName("xLicenseValid").SetComment("is license valid or not"));
        builder.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetName("xChecksumValid").SetComment("is checksum valid or not"));
        builder.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetName("xSimulationActive").SetComment("variable for switching to simulation IO mapping"));
        // The license key from settings is both the initial value and the start of the comment
        // text.
        builder.AddVariable(VarInfo.String(settings.PlcAccessAttribute).SetName("strLicenseKey").SetInitValue(settings.TargetLicenseKey).SetComment(settings.TargetLicenseKey + " license key for using the sequence without demo mode"));

        // A name shared by several cross-sequence connections is declared once; two connections
        // both named xA give a single BOOL xA. Names are compared as exact strings.
        var existingVariables = new HashSet<string>();
        foreach (var crossVariables in plant.CrossSequenceConnectionInfos)
        {
            var varName = crossVariables.VariableName;
            if (!existingVariables.Contains(varName))
            {
                builder.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetName(varName).SetComment("Cross sequence variable"));
                existingVariables.Add(varName);
            }
        }
        return builder;
    }
 
    
    internal static VariableListBuilder GenerateGlobalHmiGvl(CodeGenSettings settings)
    {
        var builder = VariableListBuilder.New("GVL_Global_HMI");
        builder.AddVariable(VarInfo.Derived("stHmiGlobalInterface", settings.PlcAccessAttribute).SetName("stHmiIf").SetComment("Global interface"));
        return builder;
    }
    
     internal static PouBuilder GenerateGlobalControlPou(List<string> hwZonePlcNames, CodeGenSettings settings)
    {
        var pou = PouBuilder.Program("GlobalControl");
        pou.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(settings.PlcAccessAttribute));
        var builder = CodeBuilder.New();
        
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel1("Global Calls"));
        // These two calls are emitted before the hardware-zone and license calls, so they run
        // first in each PLC cycle of GlobalControl.
        builder.Indent().AppendLine("Global_TCMZ(); // Global CMZ");
        builder.Indent().AppendLine("GlobalUtilities(); // Global functions");
        builder.AppendLine();
        HelperHwZone.ConnectGlobalHwCalls(hwZonePlcNames, builder);
        builder.AppendLine();
        HelperLicense.ConnectGlobalLicenseCalls(settings.TargetSystem, settings.CheckSumPlant, builder);
        
        pou.SetCodeElement(builder);
        // A new GUID on every call means repeated generation yields different object ids for the
        // same program.
        pou.SetObjectId(Guid.NewGuid());
        pou.SetVersionInfo(settings.VersionGarreZa);
        return pou;
    }
    
    internal static PouBuilder GenerateGlobalUtilitiesPou(List<string> hwZonePlcNames, int startupDelayMs, CodeGenSettings settings)
    {
        // With 3 hardware zones, aStartUpSirenMatrix gets maxIndex 3 and the other three matrices
        // get maxIndex 4.
        var hzCnt = hwZonePlcNames.Count;
        var lpCorrect = 1;

        var pou = PouBuilder.Program("GlobalUtilities");
        pou.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesArraySymbolAccessNone());
        
        var variablesCu = VariableListBuilder.New();
        variablesCu.AddVariable(VarInfo.Int().SetName("iIndex"));
        variablesCu.AddVariable(VarInfo.Array(maxIndex: hzCnt).SetName("aStartUpSirenMatrix"));
        variablesCu.AddVariable(VarInfo.Array(maxIndex: hzCnt + lpCorrect).SetName("aLampTestMatrix"));
        variablesCu.AddVariable(VarInfo.Array(maxIndex: hzCnt + lpCorrect).SetName("aAutoRelMatrix"));
        variablesCu.AddVariable(VarInfo.Array(maxIndex: hzCnt + lpCorrect).SetName("aResetMatrix"));
        variablesCu.AddVariable(VarInfo.Derived("TOF").SetName("fbFlashOn"));
        variablesCu.AddVariable(VarInfo.Derived("TON").SetName("fbFlashOff"));
        pou.AddVariables(variablesCu);

        var builder = CodeBuilder.New();
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel2("Global Flasher Output"));
        builder.AppendLines(PlcCodeHelper.CreateRegion("Description Global Flasher Output", [
                "This PLC code is programmed to provide a Flash Output for use within any sequence.",
                "The Timer block(fbFlashOn) provides the time for which the Flash Output is ON, the second(fbFlashOff) for the time it is OFF.",
                "Together they have the effect of a ‘flip - flop’ circuit to create an on / off effect."
        ]), 1);
        // fbFlashOff is called first and reads fbFlashOn.Q from the previous cycle: while Q is
        // FALSE the TON runs 1 s, its Q sets the TOF input and xFlashOutput goes TRUE; next cycle
        // the TON resets, the TOF input drops and the output stays TRUE for another 1 s, giving
        // about 1 s on, 1 s off.
        builder.AppendLine("fbFlashOff(IN:= NOT fbFlashOn.Q, PT:= T#1S);");
        builder.Indent().AppendLine("fbFlashOn(IN:= fbFlashOff.Q, PT:= T#1S , Q=>GVL_Global.stGlobalIf.xFlashOutput);");
        builder.AppendLine("");
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel2("Global Startup Siren"));
        HelperHwZone.ConnectGlobalStartupSiren(hwZonePlcNames, builder);
        // The delay is written as a millisecond literal, e.g. 5000 gives T#5000MS.
        builder.AppendLine($"GVL_Global.stGlobalIf.timGlobalPresetDelay := T#{startupDelayMs}MS;");
        builder.AppendLine("");
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel2("Global Lamp Test"));
        HelperCommon.ConnectGlobalCallLampTest(hwZonePlcNames, builder);
        builder.AppendLine("");
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel2("Global Automatic Release"));
        HelperHwZone.ConnectGlobalAutomaticRelease(hwZonePlcNames, builder);
        builder.AppendLine("");
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel2("Global Fault Reset"));
        HelperHwZone.ConnectGlobalFaultReset(hwZonePlcNames, builder);

        pou.SetCodeElement(builder);
        pou.SetObjectId(Guid.NewGuid());
        pou.SetVersionInfo(settings.VersionGarreZa);
        return pou;
    }
    
    /// <summary>
    /// Both loops apply the same IsExcluded filter, so every declared FB_HmiBit2Text instance has
    /// exactly one call and excluded sequences get neither; an empty list yields only the header
    /// lines.
    /// </summary>
    internal static PouBuilder GenerateGlobalHmiTextProcessingPou(List<CodeGenInfoSequence> allSequences, CodeGenSettings settings)
    {
        var pou = PouBuilder.Program("GlobalHmiTextProcessing");
        pou.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(settings.PlcAccessAttribute));
        
        var varListBuilder = VariableListBuilder.New();
        foreach (var sequence in allSequences)
        {
            if (!sequence.IsExcluded)
            {
                // The instance name from GenV.CreateInstanceFbHmiBit2Text must equal the
                // fbHmiBit2Text_<PlcName> name used in CreateCallFbHmiBit2Text, or the call refers
                // to an undeclared instance.
                varListBuilder.AddVariable(VarInfo.Derived("FB_HmiBit2Text").SetName(GenV.CreateInstanceFbHmiBit2Text(sequence.PlcName)));
            }
        }
        pou.AddVariables(varListBuilder);

        var builder = CodeBuilder.New();
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel1("ATTENTION"));
        builder.AppendLine(PlcCodeHelper.CreateHeaderLevel2("Call this PRG only in a separated Task because of high cycle time usage e.g. in a 100ms Task"));
        foreach (var sequence in allSequences)
        {
            if (!sequence.IsExcluded)
            {
                builder.AddSubCodePart(CreateCallFbHmiBit2Text(sequence.PlcName));
            }
        }

        pou.SetCodeElement(builder);
        pou.SetObjectId(Guid.NewGuid());
        pou.SetVersionInfo(settings.VersionGarreZa);
        return pou;
    }

    /// <summary>
    /// Builds one call for a sequence; for itemName Seq1 it calls fbHmiBit2Text_Seq1 with
    /// Seq1.fbStandardBegin and the stHmiIf, stHmiThirdPartyIf, aHmi, aHmiTexts and aHmiStepTexts
    /// members of GVL_Seq1_HMI, so those objects must exist under exactly these names.
    /// </summary>
    private static CodeBuilder CreateCallFbHmiBit2Text(string itemName)
    {
        var fbHmiBit2Text = CodeBuilder.New();
        // No space is inserted, so the line reads //Seq1HMI Text Processing.
        fbHmiBit2Text.Append("//").Append(itemName).AppendLine("HMI Text Processing");
        fbHmiBit2Text.Append("fbHmiBit2Text_").Append(itemName).AppendLine("(");
        fbHmiBit2Text.Indent().Append("refSeqStandardBegin := ").Append(itemName).AppendLine(".fbStandardBegin,");
        fbHmiBit2Text.Indent().Append("refSeqHmi := GVL_").Append(itemName).AppendLine("_HMI.stHmiIf,");
        fbHmiBit2Text.Indent().Append("refSeqHmiThirdParty := GVL_").Append(itemName).AppendLine("_HMI.stHmiThirdPartyIf,");
        fbHmiBit2Text.Indent().Append("aHmi := GVL_").Append(itemName).AppendLine("_HMI.aHmi,");
        fbHmiBit2Text.Indent().Append("aHmiTexts := GVL_").Append(itemName).AppendLine("_HMI.aHmiTexts,");
        fbHmiBit2Text.Indent().Append("aHmiStepTexts := GVL_").Append(itemName).AppendLine("_HMI.aHmiStepTexts);");
        return fbHmiBit2Text;
    }
}
