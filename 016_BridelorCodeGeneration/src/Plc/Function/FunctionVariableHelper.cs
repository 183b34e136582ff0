/*
 * Names connection point variables: copies points under a prefix, builds GVL variable names from a
 * PLC name and a point, and collects the variable names of a sequence's function interfaces.
 */
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Calsavex.PlcOpen.Definition;

namespace Bridelor.CodeGeneration.Plc.Function
{
    internal static class FunctionVariableHelper
    {
        /// <summary>
        /// Builds a new list in input order without modifying the given points; an empty input
        /// gives an empty list.
        /// </summary>
        internal static List<FunctionConnectionPointDefinitionDto> AddPrefixToConnectionPoints(string varPrefix, List<FunctionConnectionPointDefinitionDto> connectionPoints)
        {
            var newList = new List<FunctionConnectionPointDefinitionDto>();
            foreach (var cp in connectionPoints)
            {                
                var newCp = AddPrefixToConnectionPoint(varPrefix, cp);
                newList.Add(newCp);
            }
            return newList;
        }

        internal static FunctionConnectionPointDefinitionDto AddPrefixToConnectionPoint(string varPrefix, FunctionConnectionPointDefinitionDto cp)
        {
            // Only the name changes on the copy, while Id, Type, Description, DataType and
            // DataTypeNameDerived are set explicitly from the source. For example, prefix "Conv1_"
            // and name "bRun" give "Conv1_bRun".
            return new FunctionConnectionPointDefinitionDto(varPrefix + cp.Name, cp)
            {
                Id = cp.Id,
                Type = cp.Type,
                Description = cp.Description,
                DataType = cp.DataType,
                DataTypeNameDerived = cp.DataTypeNameDerived
            };
        }

        internal static string GetGvlVariableName(ItemChoiceType1 type, CodeGenInfoFunctionInstance instance, FunctionConnectionPointDefinitionDto connection)
        {
            // The result is the declaration prefix for the type, then the instance's PLC name, "_"
            // and the point name; with PLC name "M1" and point "bRun" it ends in "M1_bRun".
            return PlcCodeHelper.GetDeclarationPrefix(type) + instance.PlcName + "_" + connection.Name;
        }

        internal static string GetGvlVariableName(ItemChoiceType1 type, string plcName, FunctionConnectionPointDefinitionDto connection)
        {
            // Same as the instance overload, but takes the PLC name directly.
            return PlcCodeHelper.GetDeclarationPrefix(type) + plcName + "_" + connection.Name;
        }

        internal static HashSet<string> GetInterfaceVarNames(CodeGenInfoSequence sequenceInfo, IReadOnlyList<FunctionInterfaceId> interfaceIds)
        {
            // Names from all the given interfaces are merged, and a name found in several
            // interfaces is kept once, compared case-sensitively.
            var varNames = new HashSet<string>();
            foreach (var interfaceId in interfaceIds)
            {
                foreach (var cp in sequenceInfo.FunctionInterfaces[interfaceId].ConnectionPoints)
                {
                    if (!varNames.Contains(cp.Name))
                    {
                        varNames.Add(cp.Name);
                    }
                }
            }
            return varNames;
        }
    }
}
