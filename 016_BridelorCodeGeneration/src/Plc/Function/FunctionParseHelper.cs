/*
 * Renders a function block interface as plain Structured Text from connection point DTOs. The
 * output is a FUNCTION_BLOCK header followed by VAR_INPUT, VAR_OUTPUT, VAR_IN_OUT and VAR sections
 * in that fixed order. Points are routed to sections only by their Type. FunctionTemplateToFbPou
 * stores the result as the "InterfaceAsPlainText" add-data of a POU.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using System.Text;

namespace Bridelor.CodeGeneration.Plc.Function
{
    internal static class FunctionParseHelper
    {
        public static string GetFunctionBlockInterfaceFromConnections(string functionBlockName, List<FunctionConnectionPointDefinitionDto> connections, bool includingAnnotations = false)
        {
            var content = new StringBuilder();
            // The text has no closing footer; it ends after the last section.
            content.AppendLine($"FUNCTION_BLOCK {functionBlockName}");

            var inVariables = new List<string>();
            var outVariables = new List<string>();
            var inOutVariables = new List<string>();
            var localVariables = new List<string>();

            // Any Type other than In, Out or InOut, such as Local or ExternalIo, lands in the VAR
            // section. Within each section, the input order of the points is kept.
            foreach (var cp in connections)
            {
                var assignment = CreateAssignmentString(cp, false);
                if (cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.In))
                {
                    inVariables.Add(assignment);
                }
                else if (cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.Out))
                {
                    outVariables.Add(assignment);
                }
                else if (cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
                {
                    inOutVariables.Add(assignment);
                }
                else
                {
                    localVariables.Add(assignment);
                }
            }

            // An empty group yields an empty string, so AppendLine leaves a blank line in its
            // place instead of an empty block.
            content.AppendLine(CreateVariableAssignmentBlock(inVariables, "VAR_INPUT"));
            content.AppendLine(CreateVariableAssignmentBlock(outVariables, "VAR_OUTPUT"));
            content.AppendLine(CreateVariableAssignmentBlock(inOutVariables, "VAR_IN_OUT"));
            content.AppendLine(CreateVariableAssignmentBlock(localVariables, "VAR"));

            return content.ToString();
        }

        private static string CreateAssignmentString(FunctionConnectionPointDefinitionDto definition, bool includingAnnotations = false)
        {
            // Emits the DTO DataType as its string form, for example "bStart : BOOL;". A derived,
            // struct or enum point names its type, for example "stData : ST_Data;".
            var dataType = definition.DataType is FunctionConnectionDataTypes.derived or FunctionConnectionDataTypes.@struct or FunctionConnectionDataTypes.@enum
                ? definition.DataTypeNameDerived
                : definition.DataType.ToString();
            return $"{definition.Name} : {dataType};";
        }

        private static string CreateVariableAssignmentBlock(List<string> assignments, string varDeclaration)
        {
            var content = new StringBuilder();

            // Nothing is written for an empty list, so no bare header and END_VAR pair appears.
            if (assignments.Count > 0)
            {
                content.AppendLine(varDeclaration);
                foreach (var assignment in assignments)
                {
                    content.AppendLine(assignment);
                }
                content.AppendLine("END_VAR");
            }

            return content.ToString();
        }
    }
}
