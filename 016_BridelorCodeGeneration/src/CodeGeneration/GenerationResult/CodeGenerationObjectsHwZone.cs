/*
 * Holds the generated PLC objects for one hardware zone and works out where that zone's process
 * values live in the PLC's global variables for a given target system. Items hold the zone's
 * folders together with their POUs and variable collections, and Sequences holds the results for
 * each sequence; ToCodeAsText writes the zone's own items first and then each sequence. Every
 * getter passes a list name, an optional struct member and a variable name to
 * InternalProcessValueInfoHelper.CreateVariableName, then wraps the resulting path in a
 * CodeGenerationVariable with a C# type. The parameter and CMZ getters read HwZoneInfo, so it must
 * be set before they are called; the single-value getters only need Name.
 */
using System.Text;
using Calsavex.PlcOpen.Types;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bridelor.CodeGeneration.CodeGeneration.GenerationResult
{
    public class CodeGenerationObjectsHwZone
    {
        public HardwareZoneId Id { get; set; }

        /// <summary>
        /// Built from Name each time it is read: Name "Zone1" gives "GVL_Zone1", and a null Name
        /// gives just "GVL_" because concatenation treats null as empty. The _IOs, _HMI and
        /// _Parameters lists and the stHwzIf struct use this prefix, but the CMZ lists use Name
        /// without it.
        /// </summary>
        public String GvlName
        {
            get { return "GVL_" + Name; }
        }

        public String Name { get; set; }

        /// <summary>
        /// Supplies the Parameters and Cmzs read by the two dictionary getters. Nothing in this
        /// class assigns it, so if a caller has not set it, those getters throw when they touch the
        /// null.
        /// </summary>
        internal CodeGenInfoHwZone HwZoneInfo { get; set; }

        /// <summary>
        /// Each tuple pairs a folder with the POUs and variable collections placed in it;
        /// ShemaElementHelper.ToCodeAsText takes the whole list together with Name.
        /// </summary>
        public List<(FolderBuilder folder, List<PouBuilder> poUs, List<IPlcVariableCollection> plcVariables)> Items { get; set; } = new List<(FolderBuilder folder, List<PouBuilder> poUs, List<IPlcVariableCollection> plcVariables)>();
        public Dictionary<SequenceId, CodeGenerationObjectsSequence> Sequences { get; set; } = new Dictionary<SequenceId, CodeGenerationObjectsSequence>();

        internal String ToCodeAsText()
        {
            StringBuilder result = new StringBuilder();
            // The zone's own folders are written first, so sequence output always comes after them
            // in the text.
            result.Append(ShemaElementHelper.ToCodeAsText(this.Items, this.Name));
            // Sequences follow in the dictionary's enumeration order, and each one writes its own
            // text.
            foreach (KeyValuePair<SequenceId, CodeGenerationObjectsSequence> item in this.Sequences)
            {
                result.Append(item.Value.ToCodeAsText());
            }
            return result.ToString();
        }

        /// <summary>
        /// Maps each zone parameter to a variable in the list GvlName + "_Parameters" (for example
        /// "GVL_Zone1_Parameters" when Name is "Zone1"). The C# type comes from converting the
        /// parameter's PlcOpen type. An empty Parameters list gives an empty map, and two
        /// parameters with the same id make Dictionary.Add throw.
        /// </summary>
        public Dictionary<ParameterId, CodeGenerationVariable> GetParameterProcessValues(TargetSystemInfoDto targetSystemInfo)
        {
            Dictionary<ParameterId, CodeGenerationVariable> results = new Dictionary<ParameterId, CodeGenerationVariable>();
            String folderName = this.GvlName + "_Parameters";
            foreach (var parameter in this.HwZoneInfo.Parameters)
            {
                String variableName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, folderName, parameter.VariableName);
                var codeGenVariable = CodeGenerationVariable.Create(PlcOpenType.ToCSharpType(parameter.Dto.PlcOpenType), variableName);
                results.Add(parameter.Id, codeGenVariable);
            }
            return results;
        }

        /// <summary>
        /// Maps each CMZ to one element of its type's fault array in the list Name + "_TCMZ", which
        /// has no GVL_ prefix. CmzInfos groups CMZs by type, and a CMZ's position within its group
        /// sets the index, so numbering starts again for every type.
        /// </summary>
        public Dictionary<CmzId, CodeGenerationVariable> GetCmzProcessValues(TargetSystemInfoDto targetSystemInfo)
        {
            Dictionary<CmzId, CodeGenerationVariable> results = new Dictionary<CmzId, CodeGenerationVariable>();
            String folderName = this.Name + "_TCMZ";
            foreach (var item in this.HwZoneInfo.Cmzs.CmzInfos)
            {
                var cmzInfoForType = item.Value.ToArray();
                for (int i = 0; i < cmzInfoForType.Length; i++)
                {
                    CodeGenInfoCmz cmzInfo = cmzInfoForType[i];
                    var variableName = HelperCmz.GetPlcOpenNameArrayFaultName(cmzInfo.CmzType);
                    // Indices are 1-based here: the first CMZ of a type gets [1] and the third
                    // gets [3], whereas the plant-level getter starts at [0].
                    String variableNameWithIndex = variableName + "[" + (i + 1) + "]";
                    // The path goes through CreateVariableName, so its parts are joined with the
                    // target's BaseDivider as in the other getters for this list.
                    String variableNameWithIndexFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, folderName, variableNameWithIndex);
                    var codeGenVariable = CodeGenerationVariable.Create(PlcOpenType.ToCSharpType(cmzInfo.PlcOpenType), variableNameWithIndexFullPath);
                    // If a CMZ id appears twice, even under different types, Add throws.
                    results.Add(cmzInfo.Id, codeGenVariable);
                }
            }
            return results;
        }

        /// <summary>
        /// Reads from the zone's _IOs list without a struct member, so the variable sits directly
        /// in that list, as with the other key-switch and lamp getters.
        /// </summary>
        public CodeGenerationVariable GetProcessValueAutomaticMode(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAutomaticModeKeySwitch";
            String gvlName = this.GvlName + "_IOs";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueManualMode(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xManualModeKeySwitch";
            String gvlName = this.GvlName + "_IOs";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// Unlike the EOC getters below, xRelease is addressed directly in the _HMI list rather
        /// than inside stHmiIf.
        /// </summary>
        public CodeGenerationVariable GetProcessValueHmiAutomaticRelease(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xRelease";
            String gvlName = this.GvlName + "_HMI";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// The extra "stHmiIf" argument puts the variable inside that struct of the _HMI list, so
        /// three name parts follow the target information.
        /// </summary>
        public CodeGenerationVariable GetProcessValueEocMode(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xHmiPbEoc";
            String gvlName = this.GvlName + "_HMI";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, "stHmiIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueEocModeIsOn(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xHmiEocModeOn";
            String gvlName = this.GvlName + "_HMI";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, "stHmiIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueEocModeIsOff(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xHmiEocModeOff";
            String gvlName = this.GvlName + "_HMI";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, "stHmiIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// The stHwzIf getters use the zone's base list, GvlName with no suffix, and address the
        /// stHwzIf struct inside it; they differ only in the member name.
        /// </summary>
        public CodeGenerationVariable GetProcessValueAnySeqReadyToStart(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAnySeqReadyToStart";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueAllSeqReadyToStart(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAllSeqReadyToStart";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// Uses the same _IOs list and two-part path as the key-switch getters.
        /// </summary>
        public CodeGenerationVariable GetProcessValueAutoLamp(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAutoLamp";
            String gvlName = this.GvlName + "_IOs";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueSafetyGateLamp(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xSafetyGateLamp";
            String gvlName = this.GvlName + "_IOs";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueEmergencyStopLamp(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xEmergencyStopLamp";
            String gvlName = this.GvlName + "_IOs";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueEocLamp(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xEocLamp";
            String gvlName = this.GvlName + "_IOs";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// The PLC member is xAnySeqEocReached, not the method's wording, and the path uses the
        /// constant as written.
        /// </summary>
        public CodeGenerationVariable GetProcessValueAnyEocReached(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAnySeqEocReached";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueAnyGhostMode(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAnySeqGhostModeOn";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueAnySingleStep(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAnySeqSingleStep";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueAnySeqTimeout(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAnySeqTimeOut";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueAllSequencesAutomaticRelease(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAllSeqAutoRelease";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueAnySeqInterlockFault(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAnySeqInterlockFault";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueAnySeqCmzFault(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xAnySeqCmzFault";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, this.GvlName, "stHwzIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// Points at the whole fault array in Name + "_TCMZ", the list whose elements
        /// GetCmzProcessValues indexes. No element index is added, and the variable is created with
        /// type Boolean.
        /// </summary>
        public CodeGenerationVariable GetProcessValueFatalFaultArray(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "aFatalFault";
            String gvlName = this.Name + "_TCMZ";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// Uses the same _TCMZ list and the same unindexed, Boolean-typed form as the fatal-fault
        /// array.
        /// </summary>
        public CodeGenerationVariable GetProcessValueGateFortressFaultArray(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "aGateFortressFault";
            String gvlName = this.Name + "_TCMZ";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// Warning counterpart of the two array getters above, with the same list and the same
        /// type.
        /// </summary>
        public CodeGenerationVariable GetProcessValuewarningFaultArray(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "aWarningFault";
            String gvlName = this.Name + "_TCMZ";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }
    }
}
