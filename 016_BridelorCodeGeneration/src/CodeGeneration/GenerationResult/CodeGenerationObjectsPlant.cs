/*
 * Holds the generated PLC objects for the whole plant and works out where plant-wide process
 * values live for a target system. Items hold the plant's own folders, POUs and variable
 * collections, DataTypes holds folders with data types, and HwZones holds each zone's results.
 * ToCodeAsText appends the zones' text after the plant's own items. Most getters use fixed list
 * names such as GVL_Global_HMI and Global_TCMZ rather than Name, and build each path with
 * InternalProcessValueInfoHelper.CreateVariableName. The parameter and CMZ getters need PlantInfo
 * to be set first.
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
    public class CodeGenerationObjectsPlant
    {
        public PlantId Id { get; set; }

        public String GvlName
        {
            get { return "GVL_" + Name; }
        }

        public String Name { get; set; }

        internal CodeGenInfoPlant PlantInfo { get; set; }

        /// <summary>
        /// ToCodeAsText does not read this list, so data types are not part of the text it returns.
        /// </summary>
        internal List<(FolderBuilder folder, List<DataTypeBuilder> dataTypes, List<IPlcVariableCollection> plcVariables)> DataTypes { get; set; } = new List<(FolderBuilder folder, List<DataTypeBuilder> dataTypes, List<IPlcVariableCollection> plcVariables)>();
        public List<(FolderBuilder folder, List<PouBuilder> poUs, List<IPlcVariableCollection> plcVariables)> Items { get; set; } = new List<(FolderBuilder folder, List<PouBuilder> poUs, List<IPlcVariableCollection> plcVariables)>();
        public Dictionary<HardwareZoneId, CodeGenerationObjectsHwZone> HwZones { get; set; } = new Dictionary<HardwareZoneId, CodeGenerationObjectsHwZone>();

        internal String ToCodeAsText()
        {
            StringBuilder result = new StringBuilder();
            // Plant items come first, then every hardware zone; each zone in turn appends its
            // sequences after its own items.
            result.Append(ShemaElementHelper.ToCodeAsText(this.Items, this.Name));
            foreach (KeyValuePair<HardwareZoneId, CodeGenerationObjectsHwZone> item in this.HwZones)
            {
                result.Append(item.Value.ToCodeAsText());
            }
            return result.ToString();
        }

        /// <summary>
        /// Unlike the zone version, the list name is fixed at GVL_Global_Parameters and does not
        /// depend on Name or GvlName. Duplicate parameter ids make Add throw, and an empty
        /// Parameters list gives an empty map.
        /// </summary>
        public Dictionary<ParameterId, CodeGenerationVariable> GetParameterProcessValues(TargetSystemInfoDto targetSystemInfo)
        {
            Dictionary<ParameterId, CodeGenerationVariable> results = new Dictionary<ParameterId, CodeGenerationVariable>();
            const String folderName = "GVL_Global_Parameters";
            foreach (var parameter in this.PlantInfo.Parameters)
            {
                String variableName = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, folderName, parameter.VariableName);
                var codeGenVariable = CodeGenerationVariable.Create(PlcOpenType.ToCSharpType(parameter.Dto.PlcOpenType), variableName);
                results.Add(parameter.Id, codeGenVariable);
            }
            return results;
        }

        /// <summary>
        /// CMZ fault arrays live in the fixed list Global_TCMZ. As in the zone version, the index
        /// comes from the position within each type group and starts again for every type.
        /// </summary>
        public Dictionary<CmzId, CodeGenerationVariable> GetCmzProcessValues(TargetSystemInfoDto targetSystemInfo)
        {
            Dictionary<CmzId, CodeGenerationVariable> results = new Dictionary<CmzId, CodeGenerationVariable>();
            const String folderName = "Global_TCMZ";
            foreach (var item in this.PlantInfo.Cmzs.CmzInfos)
            {
                var cmzInfoForType = item.Value.ToArray();
                for (int i = 0; i < cmzInfoForType.Length; i++)
                {
                    CodeGenInfoCmz cmzInfo = cmzInfoForType[i];
                    var variableName = HelperCmz.GetPlcOpenNameArrayFaultName(cmzInfo.CmzType);
                    // Indices here are 0-based: the first CMZ of a type gets [0] and the third
                    // gets [2], one lower than the zone getter gives for the same position.
                    String variableNameWithIndex = variableName + "[" + (i) + "]";
                    // The path goes through CreateVariableName, as in the other getters.
                    String variableNameWithIndexFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, folderName, variableNameWithIndex);
                    var codeGenVariable = CodeGenerationVariable.Create(PlcOpenType.ToCSharpType(cmzInfo.PlcOpenType), variableNameWithIndexFullPath);
                    results.Add(cmzInfo.Id, codeGenVariable);
                }
            }
            return results;
        }

        /// <summary>
        /// The four HMI getters address members of the stHmiIf struct in the fixed list
        /// GVL_Global_HMI and differ only in the member name.
        /// </summary>
        public CodeGenerationVariable GetProcessValueHmiFaultReset(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xHmiFaultReset";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, "GVL_Global_HMI", "stHmiIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueHmiStepReset(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xHmiStepReset";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, "GVL_Global_HMI", "stHmiIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueHmiAutomaticRelease(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xHmiAutomaticRelease";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, "GVL_Global_HMI", "stHmiIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueHmiLampTest(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xHmiLampTest";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, "GVL_Global_HMI", "stHmiIf", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// There is no struct member here: xLicenseValid sits directly in GVL_Global.
        /// </summary>
        public CodeGenerationVariable GetProcessValueHmiLicenseValid(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "xLicenseValid";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, "GVL_Global", variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        /// <summary>
        /// Returns the whole array in Global_TCMZ without an index and with type Boolean; it is the
        /// same list whose elements GetCmzProcessValues indexes.
        /// </summary>
        public CodeGenerationVariable GetProcessValueFatalFaultArray(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "aFatalFault";
            const String gvlName = "Global_TCMZ";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValueGateFortressFaultArray(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "aGateFortressFault";
            const String gvlName = "Global_TCMZ";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }

        public CodeGenerationVariable GetProcessValuewarningFaultArray(TargetSystemInfoDto targetSystemInfo)
        {
            const String variableName = "aWarningFault";
            const String gvlName = "Global_TCMZ";
            var variableNameFullPath = InternalProcessValueInfoHelper.CreateVariableName(targetSystemInfo, gvlName, variableName);
            return CodeGenerationVariable.Create(typeof(Boolean), variableNameFullPath);
        }
    }
}
