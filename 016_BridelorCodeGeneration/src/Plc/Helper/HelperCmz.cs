using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Generates the constantly monitored zones: the sequence CMZ (CmzType.Standard) and the TCMZ
/// programs of the plant ("Global_TCMZ") and of each hardware zone ("&lt;Zone&gt;_TCMZ") with their
/// fatal, gate fortress and warning faults. Each CMZ signal latches through an FB_ErrorSetCtrl into
/// one element of its fault array, and an FB_CMZFault folds the array into one fault flag.
/// </summary>
internal static class HelperCmz
{
    private static readonly CmzType[] TcmzTypes = [CmzType.FatalFault, CmzType.GateFortressFault, CmzType.WarningFault];

    internal static string GetPlcOpenName(CmzType cmzType) => cmzType switch
    {
        CmzType.Standard => "CMZ",
        CmzType.FatalFault => "FatalFault",
        CmzType.GateFortressFault => "GateFortressFault",
        CmzType.WarningFault => "WarningFault",
        _ => throw new ArgumentException($"Unknown {nameof(CmzType)} {cmzType}.")
    };

    /// <summary>
    /// The suffix of the variable list holding the CMZ signals of one type, e.g. "GVL_Seq1_CMZ".
    /// </summary>
    internal static string GetPlcOpenGVLName(CmzType cmzType) => GetPlcOpenName(cmzType);

    /// <summary>
    /// The fault array of a type, e.g. "aCmz" in the sequence program, "aFatalFault" in a TCMZ program.
    /// </summary>
    internal static string GetPlcOpenNameArrayFaultName(CmzType cmzType) =>
        cmzType == CmzType.Standard ? "aCmz" : "a" + GetPlcOpenName(cmzType);

    internal static string GetDisplayValue(CmzType cmzType) => cmzType switch
    {
        CmzType.Standard => "Cmz",
        CmzType.FatalFault => "Fatal Fault",
        CmzType.GateFortressFault => "Gate Fortress Fault",
        CmzType.WarningFault => "Warning Fault",
        _ => throw new ArgumentException($"Unknown {nameof(CmzType)} {cmzType}.")
    };

    /// <summary>
    /// The FB_ErrorSetCtrl instance of one array element: "fbErrorSetCtrl2" in the sequence
    /// program, "fbErrorSetCtrlFatalFault1" in a TCMZ program.
    /// </summary>
    internal static string GetErrorSetCtrlName(CmzType cmzType, int index) =>
        cmzType == CmzType.Standard ? $"fbErrorSetCtrl{index}" : $"fbErrorSetCtrl{GetPlcOpenName(cmzType)}{index}";

    /// <summary>
    /// The TCMZ program of the plant (isGlobal) or of one hardware zone, in a folder with one
    /// variable list per fault type that has CMZs. Plant arrays start at element 0; a zone's
    /// element 0 takes the plant fault of the same type, so its own CMZs start at 1.
    /// </summary>
    internal static (FolderBuilder folder, PouBuilder pou, List<VariableListBuilder> plcVarLists) CreateTcmzProjectItems(
        CodeGenInfoSetCmz cmzs, CodeGenSettings settings, bool isGlobal)
    {
        string programName = isGlobal ? "Global_TCMZ" : GenV.CreateHwZoneTcmzProgramName(cmzs.ParentInfo);
        int offset = isGlobal ? 0 : 1;

        var folder = FolderBuilder.New(programName);
        var pou = PouBuilder.Program(programName);
        var localVariables = VariableListBuilder.New();
        var code = CodeBuilder.New();
        var plcVarLists = new List<VariableListBuilder>();

        foreach (CmzType cmzType in TcmzTypes)
        {
            CodeGenInfoCmz[] cmzsOfType = cmzs.CmzInfos.TryGetValue(cmzType, out var infos) ? infos : [];
            string arrayName = GetPlcOpenNameArrayFaultName(cmzType);

            localVariables.AddVariable(VarInfo.Derived("FB_CMZFault").SetName("fb" + GetPlcOpenName(cmzType)));
            localVariables.AddVariable(VarInfo.ArrayOfBool(cmzsOfType.Length + offset, settings.PlcAccessAttribute).SetName(arrayName));
            for (int i = 0; i < cmzsOfType.Length; i++)
            {
                localVariables.AddVariable(VarInfo.Derived("FB_ErrorSetCtrl").SetName(GetErrorSetCtrlName(cmzType, i + offset)));
            }

            code.AppendLine(PlcCodeHelper.CreateHeaderLevel2($" {GetDisplayValue(cmzType)} "));
            code.AppendLine();
            if (!isGlobal)
            {
                code.Indent().AppendLine($"{arrayName}[0] := GVL_Global.stGlobalIf.x{GetPlcOpenName(cmzType)};");
            }

            code.AddSubCodePart(CreateCmzCall(cmzType, cmzsOfType, cmzs.ParentInfo, offset));

            if (cmzsOfType.Length > 0)
            {
                VariableListBuilder gvl = GenerateTcmzVariableList(cmzsOfType, cmzType, settings);
                gvl.SetName($"{cmzs.ParentInfo.GvlLastNamePart}_{GetPlcOpenGVLName(cmzType)}");
                plcVarLists.Add(gvl);
            }
        }

        pou.AddVariables(localVariables);
        pou.SetCodeElement(code);
        pou.SetObjectId(Guid.NewGuid());
        pou.SetVersionInfo(settings.VersionGarreZa);

        folder.AddObject(pou);
        folder.AddObjects(plcVarLists);

        return (folder, pou, plcVarLists);
    }

    /// <summary>
    /// One variable per CMZ of the given type, named and typed as the CMZ declares it.
    /// </summary>
    internal static VariableListBuilder GenerateTcmzVariableList(CodeGenInfoCmz[] cmzs, CmzType cmzType, CodeGenSettings settings)
    {
        var variables = VariableListBuilder.New();
        foreach (CodeGenInfoCmz cmz in cmzs.Where(c => c.CmzType == cmzType))
        {
            variables.AddVariable(VarInfo.New(PlcCodeHelper.ConvertWithFallback(cmz.PlcOpenType, ItemChoiceType1.BOOL), settings.PlcAccessAttribute)
                .SetName(cmz.VariableName)
                .SetComment(cmz.DisplayText));
        }

        return variables;
    }

    /// <summary>
    /// Latches each CMZ signal into the fault array from element offset on, then lets the type's
    /// FB_CMZFault set the fault flag of the hierarchy level (sequence, hardware zone or plant).
    /// </summary>
    internal static CodeListBuilder CreateCmzCall(CmzType cmzType, CodeGenInfoCmz[] cmzs, CodeGenHierarchyInfo hierarchy, int offset)
    {
        string arrayName = GetPlcOpenNameArrayFaultName(cmzType);
        var code = CodeListBuilder.New();

        for (int i = 0; i < cmzs.Length; i++)
        {
            CodeGenInfoCmz cmz = cmzs[i];
            string errorSetCtrl = GetErrorSetCtrlName(cmzType, i + offset);

            code.AppendLine($"// {cmz.Name}");
            if (cmz.AutoReset)
            {
                code.AppendLine(1, $"{errorSetCtrl}.P_xAutoReset := TRUE;");
            }

            if (cmz.ErrorDelay > 0)
            {
                code.AppendLine(1, $"{errorSetCtrl}.P_timErrorDelay := T#{cmz.ErrorDelay}MS;");
            }

            code.AppendLine(1, $"{arrayName}[{i + offset}] := {errorSetCtrl}.M_ErrorSet(xError := {CreateCmzSignal(cmz)}, xReset:= {GetResetSignal(hierarchy)});");
            code.AppendLine();
        }

        string fbName = cmzType == CmzType.Standard ? "fbCmzFault" : "fb" + GetPlcOpenName(cmzType);
        code.AppendLine(cmzType == CmzType.Standard ? "// FB call CMZ" : "// FB call TCMZ");
        code.AppendLine(1, $"{fbName}(aFaultMatrix := {arrayName}, xFaultActive => {GetFaultFlag(cmzType, hierarchy)});");
        code.AppendLine();

        return code;
    }

    /// <summary>
    /// A BOOL CMZ is its own signal; a numeric CMZ faults while its value compares true with the
    /// connected parameter, or lies outside the parameter window. Inverted CMZs fault on the
    /// opposite result.
    /// </summary>
    private static string CreateCmzSignal(CodeGenInfoCmz cmz)
    {
        string value = cmz.FullVariableName;
        string Parameter(Project.Model.Ids.ParameterId id) => cmz.ParameterVariableFullGvlVariableNames.GetValueOrDefault(id, "0");

        string signal = cmz.ParameterMode switch
        {
            ParameterMode.Equals => $"{value} = {Parameter(cmz.ConnectedParameter)}",
            ParameterMode.NotEquals => $"{value} <> {Parameter(cmz.ConnectedParameter)}",
            ParameterMode.GreaterThan => $"{value} > {Parameter(cmz.ConnectedParameter)}",
            ParameterMode.LessThan => $"{value} < {Parameter(cmz.ConnectedParameter)}",
            ParameterMode.GreaterEquals => $"{value} >= {Parameter(cmz.ConnectedParameter)}",
            ParameterMode.LessEquals => $"{value} <= {Parameter(cmz.ConnectedParameter)}",
            ParameterMode.Window => $"({value} < {Parameter(cmz.ParameterWindowLower)} OR {value} > {Parameter(cmz.ParameterWindowUpper)})",
            _ => value
        };

        return cmz.Inverted ? $"NOT ({signal})" : signal;
    }

    private static string GetResetSignal(CodeGenHierarchyInfo hierarchy) => hierarchy.Hierachy switch
    {
        HierachyType.Sequence => $"GVL_Global.stGlobalIf.xFaultReset OR {hierarchy.GvlLastNamePart}_HMI.stHmiIf.xHmiPbFaultReset",
        HierachyType.HwZone => $"GVL_Global.stGlobalIf.xFaultReset OR {hierarchy.GvlLastNamePart}.stHwzIf.xFaultResetPbPressed",
        _ => "GVL_Global.stGlobalIf.xFaultReset"
    };

    private static string GetFaultFlag(CmzType cmzType, CodeGenHierarchyInfo hierarchy) => hierarchy.Hierachy switch
    {
        HierachyType.Sequence => $"{hierarchy.GvlLastNamePart}.stSeqIf.xSeqCmzFault",
        HierachyType.HwZone => $"{hierarchy.GvlLastNamePart}.stHwzIf.x{GetPlcOpenName(cmzType)}",
        _ => $"GVL_Global.stGlobalIf.x{GetPlcOpenName(cmzType)}"
    };
}
