/*
 * Builds, for one sequence, the PLC variable paths that generated code reads and writes. Each path
 * comes from InternalProcessValueInfoHelper.CreateVariableName and is wrapped with a CLR type in a
 * CodeGenerationVariable. Most paths start at "GVL_<Name>", "GVL_<Name>_HMI" or
 * "GVL_<Name>_Parameters"; a few start at the bare Name. The collection getters walk
 * SequenceInfo's parameters, CMZs, zone combinations and steps, and key the results by their IDs.
 * The single getters each return one flag, counter or array. Name and SequenceInfo must be set
 * before any getter is called, and nothing is cached, so every call rebuilds its result.
 */
using System.Text;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Extensions;
namespace Bridelor.CodeGeneration.CodeGeneration.GenerationResult;

/// <summary>
/// Beinhaltet alle Code-Generierungsobjekte für eine Sequenz.
/// </summary>
public class CodeGenerationObjectsSequence
{
    /// <summary>
    /// Sequenz-ID.
    /// </summary>
    public SequenceId Id { get; set; }
    
    /// <summary>
    /// Schrittinformationen.
    /// </summary>
    internal Dictionary<StepId, CodeGenInfoStep> Steps => SequenceInfo.Steps;

    /// <summary>
    /// Sequenz-Code-Generierungsinformationen.
    /// </summary>
    internal CodeGenInfoSequence SequenceInfo { get; set; }
    
    /// <summary>
    /// Zoneninformationen.
    /// </summary>
    public List<CodeGenInfoZone> Zones => SequenceInfo.ZoneCombis.Select( zone => zone.Value.ZoneInfo).ToList();
    
    /// <summary>
    /// Name des GVL.
    /// </summary>
    public string GvlName => "GVL_" + Name;
    
    /// <summary>
    /// Name der Sequenz.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Liste von Elementen und deren Inhalt, der erzeugt werden soll.
    /// </summary>
    public List<(FolderBuilder Folder, List<PouBuilder> Pou, List<IPlcVariableCollection> VariableGvl)> Items { get; set; } = [];

    /// <summary>
    /// Text-Code generieren.
    /// </summary>
    public string ToCodeAsText()
    {
        // The whole rendering of Items under the sequence name is done by ShemaElementHelper; the
        // builder only wraps that single returned string.
        StringBuilder code = new();
        code.Append(ShemaElementHelper.ToCodeAsText(Items, Name));
        return code.ToString();
    }
    
    /// <summary>
    /// Maps each sequence parameter to a variable in the sequence's parameter GVL, typed by
    /// converting the parameter's PlcOpen type to a CLR type.
    /// </summary>
    public Dictionary<ParameterId, CodeGenerationVariable>  GetParameterProcessValues(TargetSystemInfoDto targetSystemInfo)
    {
        Dictionary<ParameterId, CodeGenerationVariable> ret = new();
        foreach ( CodeGenInfoParameter parameter in SequenceInfo.Parameters)
        {
            // Example: with Name "Seq1" and VariableName "rSpeed", the segments passed are
            // "GVL_Seq1_Parameters" and "rSpeed"; a null VariableName yields an empty last
            // segment.
            var variableName = InternalProcessValueInfoHelper.CreateVariableName(
                targetSystemInfo, ["GVL_" + Name + "_Parameters", (parameter.VariableName ?? "")]);
            
            var item = CodeGenerationVariable.Create( PlcOpenType.ToCSharpType(parameter.Dto.PlcOpenType), variableName);
            // Dictionary.Add throws if two parameters share an Id, so parameter IDs must be unique
            // within the sequence.
            ret.Add(parameter.Id, item);
        }

        return ret;
    }
    
    /// <summary>
    /// Holt alle CMZ Prozesswerte.
    /// </summary>
    public Dictionary<CmzId, CodeGenerationVariable>  GetCmzProcessValues(TargetSystemInfoDto targetSystemInfo)
    {
        Dictionary<CmzId, CodeGenerationVariable> ret = new();
        // A null sequence name becomes an empty first segment here. The "GVL_" + Name getters
        // would instead produce just "GVL_", since C# string concatenation treats null as empty.
        string gvlName = Name ?? "";
        
        // Holen der Cmz
        var cmzs = SequenceInfo.Cmzs.ToArray();
        // An index loop is used because the array position of each CMZ depends on its place in the
        // Cmzs order.
        for (int i = 0; i < cmzs.Length; i++)
        {
            var cmz = cmzs[i];
            // The array name depends on the CMZ type, but i counts across all CMZs together, not
            // per type. Example: Cmzs [A of type X, B of type Y] gives X-array[2] for A and
            // Y-array[3] for B.
            var cmzName = HelperCmz.GetPlcOpenNameArrayFaultName(cmz.CmzType);
            
            // Unlike the other getters, this name is built from the bare sequence name, without a
            // "GVL_" prefix; like them, it goes through CreateVariableName.
            var variableName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, $"{cmzName}[{i+2}]");
            var item = CodeGenerationVariable.Create(PlcOpenType.ToCSharpType(cmz.PlcOpenType), variableName);
            // Duplicate CMZ IDs make Add throw, so each CMZ may appear only once in
            // SequenceInfo.Cmzs.
            ret.Add(cmz.Id, item);
        }

        return ret;
    }

    /// <summary>
    /// Holt alle Zonen-Prozesswerte.
    /// </summary>
    public Dictionary<ZoneId, CodeGenerationVariable> GetZoneProcessValues(TargetSystemInfoDto targetSystemInfo)
    {
        Dictionary<ZoneId, CodeGenerationVariable> ret = new();
        // Keyed by the ZoneCombis key, which need not equal the zone's own Id.
        foreach (var zone in SequenceInfo.ZoneCombis)
        {
            // Default manual-button name: a zone named "Z1" gives "xManBtn_Z1". GetZoneInfo builds
            // the same name, so both getters point at the same variable.
            string workingMode = "xManBtn_"+ zone.Value.ZoneInfo.Name;

            // Only a non-null, non-empty HmiButtonVariable replaces the default name; whitespace
            // still counts as a value.
            if (!string.IsNullOrEmpty(zone.Value.ZoneInfo.HmiButtonVariable))
            {
                workingMode = zone.Value.ZoneInfo.HmiButtonVariable;
            }
            
            // Prozesswert konstruieren:
            var variableName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, ["GVL_" + Name + "_HMI", workingMode]);
            var item = CodeGenerationVariable.Create(typeof(bool), variableName);
            ret.Add(zone.Key, item);
        }

        return ret;
    }

    /// <summary>
    /// Holt alle Outputzonen-Prozesswerte.
    /// Hiermit werden virtuelle Outputs behadelt. Für virtuelle Outputs müssen die Prozesswerte mit auf true
    /// gesetzt werden, sofern kein anderer Sensor verbaut ist.
    /// </summary>
    public Dictionary<ZoneId, CodeGenerationVariable> GetOutputZoneProcessValues(TargetSystemInfoDto targetSystemInfo)
    {
        // Body and AQR zones with their virtual-output system zone are no zone kinds of the
        // project model (019 ZoneType, SystemZoneType), so no zone qualifies and the result stays
        // empty.
        static bool IsBodyOrAqrZone(CodeGenInfoZone zone) => false;

        // Stays empty unless some zone passes IsBodyOrAqrZone.
        Dictionary<ZoneId, CodeGenerationVariable> ret = new();
        
        // Collects the zone IDs that other zones reference as their out-extension; a referenced
        // zone counts as having a sensor.
        HashSet<ZoneId> hasSensor = new();
        foreach (var zone in
                 SequenceInfo.ZoneCombis.Where(z => 
                     IsBodyOrAqrZone(z.Value.ZoneInfo)))
        {
            var zoneItem = zone.Value;
            // An empty Guid means no extension, so that zone adds nothing to the set.
            if (!zoneItem.ZoneInfo.SpecificInfo.ZoneOutExtension.Guid.IsEmpty())
            {
                hasSensor.Add(zoneItem.ZoneInfo.SpecificInfo.ZoneOutExtension);
            }
        }
        
        // Nur virtuelle Outputs hinzufügen
        foreach (var zone in SequenceInfo.ZoneCombis.Where(z =>
                     IsBodyOrAqrZone(z.Value.ZoneInfo)))
        {
            // The check uses the zone's own Id against the referenced IDs, so a zone is skipped
            // when another zone points to it, not when it points elsewhere.
            if (hasSensor.Contains(zone.Value.ZoneInfo.Id)) 
                continue; // überspringen wenn Sensor verbaut

            // The fully qualified name is used as is and is not passed through CreateVariableName,
            // unlike every other path here.
            string fullName = zone.Value.ZoneInfo.SpecificInfo.VirtualOutputFullyQualified;
            ret.Add(zone.Key, CodeGenerationVariable.Create(typeof(bool), fullName));
        }
        
        return ret;
    }

    /// <summary>
    /// Holt alle Schritt-Monitoring Prozesswerte.
    /// </summary>
    public Dictionary<StepId, CodeGenerationMonitoringStepDefinition>  GetMonitoringSteps(TargetSystemInfoDto targetSystemInfo)
    {
        // suche mir die passende variablen
        Dictionary<StepId, CodeGenerationMonitoringStepDefinition> ret = new();
        
        // Builds nine monitoring variables per step, all members of one element of the step
        // monitoring matrix in "GVL_<Name>".
        foreach (var item in SequenceInfo.Steps)
        {
            // Steps
            var innerName = "aStepMonitoringMatrix";
            var stepKey = item.Key;
            var stepNo = item.Value.No;
            
            // The index is the step's own No, not a value from SequenceInfo.StepNumbers. Example:
            // No 3 gives "aStepMonitoringMatrix[3]", and members such as
            // "aStepMonitoringMatrix[3].timStepTimeActual".
            string matrixStepName = $"{innerName}[{stepNo}]";
            
            // Actual Time
            string varNameAct =  InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new[] {"GVL_" + Name, matrixStepName + ".timStepTimeActual" }); 
            // All time members (actual, max, avg, min, last, timeout add and set) are typed uint.
            CodeGenerationVariable actualTime = CodeGenerationVariable.Create(typeof(uint), varNameAct);

            
            // Max Time
            string varNameMax =  InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new []{ "GVL_" + Name, matrixStepName + ".timStepTimeMax" }); 
            CodeGenerationVariable timeMax = CodeGenerationVariable.Create(typeof(uint), varNameMax);
            
            // Avg. Time
            string varNameAvg =   InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new[] {  "GVL_" + Name, matrixStepName + ".timStepTimeAvg" }); 
            CodeGenerationVariable timeAvg = CodeGenerationVariable.Create(typeof(uint), varNameAvg);
            
            // Min Time
            string varNameMin =   InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new[] {  "GVL_" + Name, matrixStepName + ".timStepTimeMin" }); 
            CodeGenerationVariable timeMin = CodeGenerationVariable.Create(typeof(uint), varNameMin);
            
            // Last Time
            string varNameLast =   InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new[] {  "GVL_" + Name, matrixStepName + ".timStepTimeLast" }); 
            CodeGenerationVariable timeLast = CodeGenerationVariable.Create(typeof(uint), varNameLast);
            
            // Timeout Count
            string varNameCount =   InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new[] {  "GVL_" + Name , matrixStepName + ".diStepTimeoutCount" }); 
            // The timeout counter is the only member typed int.
            CodeGenerationVariable timeoutCount = CodeGenerationVariable.Create(typeof(int), varNameCount);
            
            // TimeoutAdd
            string varNameTimeoutAdd =   InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new []{ "GVL_" + Name , matrixStepName + ".timStepTimeoutAdd" }); 
            CodeGenerationVariable timeoutAdd = CodeGenerationVariable.Create(typeof(uint), varNameTimeoutAdd);
            
            // TimeoutSet
            string varNameTimeoutSet =   InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new []{  "GVL_" + Name,  matrixStepName + ".timStepTimeoutSet" }); 
            CodeGenerationVariable timeoutSet = CodeGenerationVariable.Create(typeof(uint), varNameTimeoutSet);
            
            // Disable Timeout
            string varNameDisableMonitoring =   InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
                new []{  "GVL_" + Name,  matrixStepName + ".xDisableTimeout" }); 
            // The disable flag is the only bool member.
            CodeGenerationVariable xDisableTimeout = CodeGenerationVariable.Create(typeof(bool), varNameDisableMonitoring);
            
            
            CodeGenerationMonitoringStepDefinition stepDefinition = new()
            {
                ActualTime = actualTime, 
                TimeMax = timeMax,
                TimeAvg = timeAvg,
                TimeMin = timeMin,
                TimeLast = timeLast,
                TimeoutCount = timeoutCount,
                TimeoutAdd = timeoutAdd,
                TimeoutSet = timeoutSet, 
                TimeoutDisabled = xDisableTimeout
            };
            
            // Dictionary.Add throws if a step ID repeats.
            ret.Add(stepKey, stepDefinition);
        }
        
        return ret;
    }
    
    /// <summary>
    /// Holt die Standard-Wartebedingungen aus dem HMI-Array.
    /// </summary>
    public Dictionary<int, CodeGenerationVariable>  GetStandardWaitingFor(TargetSystemInfoDto targetSystemInfo)
    {
        // Keys are the array indices themselves, 0 through 10.
        Dictionary<int, CodeGenerationVariable> ret = new();
        
        string arrayName = "aHmi";
        // Exactly eleven entries are produced, aHmi[0] up to aHmi[10]; the bound is fixed and does
        // not depend on the sequence.
        for (int i = 0; i < 11; i++)
        {
            var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, ["GVL_" + Name + "_HMI", $"{arrayName}[{i}]"]);
            var itm = CodeGenerationVariable.Create(typeof(bool), varName);
            ret.Add(i, itm);
        }
        
        return ret;
    }
    
    /// <summary>
    /// Returns the whole aHmi array as one variable. It is typed bool like its elements, because no
    /// array type is carried.
    /// </summary>
    public CodeGenerationVariable GetHmiArray(TargetSystemInfoDto targetSystemInfo)
    {
        string arrayName = "aHmi";
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, ["GVL_" + Name + "_HMI", $"{arrayName}"]);
        
        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public Dictionary<ZoneId, CodeGenInfoZoneVariables> GetZoneInfo(TargetSystemInfoDto targetSystemInfo)
    {
        // aHmiInputZoneActive
        // aHmiOutputZoneActive
        // aHmi[50]

        Dictionary<ZoneId, CodeGenInfoZoneVariables> ret = new();
        
        foreach (var zoneData in SequenceInfo.ZoneCombis)
        {
            var key = zoneData.Key;
            var zone = zoneData.Value;
            // The indexer throws KeyNotFoundException if a zone's Id has no entry in ZoneNumbers,
            // so every zone in ZoneCombis must be numbered.
            int zoneNo = SequenceInfo.ZoneNumbers[zone.Id];
            
            // HMI: Lampe 1
            string varNameAct =
                InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
                    ["GVL_" + Name + "_HMI", $"aHmi[{zone.ZoneInfo.LampIndex}]"]);
            
            // LampIndex is put into the aHmi index unchanged. Unlike the zone-active arrays below,
            // it is not shifted by one.
            CodeGenerationVariable hmiIndexLamp = CodeGenerationVariable.Create(typeof(bool), varNameAct);
            
            // HMI: Lampe 2
            string varNameActPair =
                InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
                    ["GVL_" + Name + "_HMI", $"aHmi[{zone.ZoneInfo.LampPairIndex}]"]);
            
            CodeGenerationVariable hmiIndexLampPair = CodeGenerationVariable.Create(typeof(bool), varNameActPair);
            
            // HMI: Lampe 1 - Monitoring
            string varNameActMon =
                InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
                    ["GVL_" + Name + "_HMI", $"aHmiMon[{zone.ZoneInfo.LampIndex}]"]);
            
            // The monitoring variables reuse the same lamp indices in the parallel aHmiMon array.
            CodeGenerationVariable hmiIndexLampMon = CodeGenerationVariable.Create(typeof(bool), varNameActMon);
            
            // HMI: Lampe 2 - Monitoring
            string varNameActPairMon =
                InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
                    ["GVL_" + Name + "_HMI", $"aHmiMon[{zone.ZoneInfo.LampPairIndex}]"]);
            
            CodeGenerationVariable hmiIndexLampPairMon = CodeGenerationVariable.Create(typeof(bool), varNameActPairMon);
            
            // HMI: Eingänge
            string varNameInput =
                InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
                    ["GVL_" + Name + "_HMI", $"aHmiInputZoneActive[{zoneNo-1}]"]);
                           
            // Zone numbers are shifted to zero-based array indices: zone number 1 maps to
            // aHmiInputZoneActive[0] and zone 5 maps to [4]. A zone number of 0 would give index
            // -1.
            CodeGenerationVariable hmiInputZoneActive = CodeGenerationVariable.Create(typeof(bool), varNameInput);
            
            // HMI: Ausgänge
            string varNameOutput =
                InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
                    ["GVL_" + Name + "_HMI", $"aHmiOutputZoneActive[{zoneNo-1}]"]);
                
            // Uses the same zero-based index as the input array, so input and output flags of one
            // zone share a position.
            CodeGenerationVariable hmiOutputZoneActive = CodeGenerationVariable.Create(typeof(bool), varNameOutput);
            
            // Must stay in step with the name built in GetZoneProcessValues so both refer to the
            // same button.
            string workingMode = "xManBtn_"+ zone.ZoneInfo.Name;

            if (!string.IsNullOrEmpty(zone.ZoneInfo.HmiButtonVariable))
            {
                workingMode = zone.ZoneInfo.HmiButtonVariable;
            }

            // Manuelle Aktion:
            string varNameManButton =
                InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, ["GVL_" + Name + "_HMI", workingMode]);
            
            CodeGenerationVariable hmiManualButton = CodeGenerationVariable.Create(typeof(bool), varNameManButton);
            
            // Bundles all eight HMI variables with the zone info, so callers get one object per
            // zone.
            var eventZone = new CodeGenInfoZoneVariables()
            {
                zoneInfo = zone.ZoneInfo,
                lampIdx = hmiIndexLamp,
                lampPairIdx = hmiIndexLampPair,
                lampIdxMon = hmiIndexLampMon,
                lampPairIdxMon = hmiIndexLampPairMon,
                inputActive = hmiInputZoneActive, 
                outputActive = hmiOutputZoneActive,
                manualButton = hmiManualButton
            };
            
            ret.Add(key, eventZone);
        }

        return ret;
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueInterlockFault(TargetSystemInfoDto targetSystemInfo)
    {
        // Sequence status flags sit in the stSeqIf structure of "GVL_<Name>"; the segments give
        // e.g. GVL_Seq1, stSeqIf, xSeqInterlockFault.
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name, "stSeqIf", "xSeqInterlockFault"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueNoCmzFault(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name, "stSeqIf", "xNoCMZFault"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueManualReleased(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name, "stSeqIf", "xSeqManualReleased"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }

    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueAutomaticReleased(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name, "stSeqIf", "xSeqAutomaticReleased"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }

    
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetAutomaticModeSelected(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name, "stSeqIf", "xSeqAutomaticModeSelected"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    

    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbAutomaticRelease(TargetSystemInfoDto targetSystemInfo)
    {
        // HMI push-button flags sit in the stHmiIf structure of "GVL_<Name>_HMI", separate from
        // the stSeqIf status flags.
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbAutomaticRelease"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }

    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbStepIncrement(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbStepIncrement"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbStepDecrement(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbStepDecrement"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbStepSearch(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbStepSearch"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbSingleStepOn(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbSingleStepOn"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbSingleStep(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbSingleStep"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbReset(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbReset"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiPbGhostModeRelease(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbGhostModeRelease"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable GetProcessValueStepCounter(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "iHmiMsgStepCounter"]);

        // The step counter is typed short, unlike the bool flags around it.
        return CodeGenerationVariable.Create(typeof(short), varName);
    }

    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable GetProcessValueGhostModeOutput(TargetSystemInfoDto targetSystemInfo)
    {
        // This flag is read from stSeqIf, while the matching release button is in stHmiIf.
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name, "stSeqIf", "xSeqGhostModeReleased"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }

    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable GetProcessValueHmiDemoTimeInMin(TargetSystemInfoDto targetSystemInfo)
    {
        // The path starts at the bare sequence name with "fbStandardBegin", not at a GVL, and the
        // value is typed int.
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            [Name ?? "", "fbStandardBegin", "diTimeToDemoAutomaticReleaseReset"]);

        return CodeGenerationVariable.Create(typeof(int), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable GetProcessValueEocReached(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name, "stSeqIf", "xSeqEndOfCycleReached"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable GetProcessValueStepTimeout(TargetSystemInfoDto targetSystemInfo)
    {
        // Points to the stored timeout message flag, which is a different member from
        // xHmiMsgStepTimeout in GetProcessValueHmiMsgTimeout.
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiMsgStepTimeoutStored"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
        
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable GetProcessValueTeachMode(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiPbStepTimeTeachMode"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    

    /// <summary>
    /// Holt alle Schritt Nummern.
    /// </summary>
    public Dictionary<StepId,int>  GetStepNumbers()
    {
        // Hands back SequenceInfo.StepNumbers directly; no copy or filtering is done in this
        // method.
        return SequenceInfo.StepNumbers;
    }
    
    /// <summary>
    /// Holt Array Cmz
    /// </summary>
    public CodeGenerationVariable GetProcessValueCmzArray(TargetSystemInfoDto targetSystemInfo)
    {
        // Like the demo-time path, this starts at the bare sequence name, with empty for null. The
        // whole aCmz array is typed bool.
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, 
            new []{ Name ?? "", "aCmz" });
        
        return CodeGenerationVariable.Create( typeof(bool), varName);
    }
    
    /// <summary>
    /// Holt alle Prozesswerte.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiMsgTimeout(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiMsgStepTimeout"]);
        
        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    /// <summary>
    /// CMZ fault status flag from stSeqIf in "GVL_&lt;Name&gt;", typed bool.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueCmzFault(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
                ["GVL_" + Name, "stSeqIf", "xSeqCmzFault"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
    
    
    
    /// <summary>
    /// Interlock fault message flag from stHmiIf in "GVL_&lt;Name&gt;_HMI". It is separate from the
    /// xSeqInterlockFault status flag in stSeqIf.
    /// </summary>
    public CodeGenerationVariable  GetProcessValueHmiMsgInterlockFault(TargetSystemInfoDto targetSystemInfo)
    {
        var varName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo,
            ["GVL_" + Name + "_HMI", "stHmiIf", "xHmiMsgInterlockFault"]);

        return CodeGenerationVariable.Create(typeof(bool), varName);
    }
}
