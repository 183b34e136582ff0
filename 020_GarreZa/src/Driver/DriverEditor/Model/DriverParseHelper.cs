/*
 * Turns a list of connection point definitions into a function block declaration text. It writes a
 * FUNCTION_BLOCK header line and then up to four VAR sections in a fixed order: inputs, outputs,
 * in-outs and everything else. Each definition becomes one "Name : Type;" line in the section
 * chosen by its connection type.
 */
using System.Text;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

namespace GarreZa.Driver.DriverEditor.Model;

internal static class DriverParseHelper
{
	#region Constructors

	#endregion

	#region Fields, Constants

	#endregion

	#region Properties

	#endregion

	#region Methods

	/// <summary>
	/// Keeps the input order within each section. Example: for "Drive", with In Speed (INT) and Out
	/// Done (BOOL), the result is "FUNCTION_BLOCK Drive", then "VAR_INPUT / Speed : INT; /
	/// END_VAR", a blank line, then the same pattern for VAR_OUTPUT. Empty sections still leave a
	/// blank line, because AppendLine adds a newline even to an empty string.
	/// </summary>
	public static string GetFunctionBlockInterfaceFromConnections(string functionBlockName,
		List<FunctionConnectionPointDefinitionDto> connections, bool includingAnnotations = false)
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine( $"FUNCTION_BLOCK {functionBlockName}" );

		List<string> inVars = new List<string>();
		List<string> outVars = new List<string>();
		List<string> inOutVars = new List<string>();
		List<string> otherVars = new List<string>();

		foreach(FunctionConnectionPointDefinitionDto connection in connections)
		{
			string assignment = CreateAssignmentString( connection );

			// Any type other than In, Out or InOut, such as Parameter, Cmz or Local, falls through
			// to the plain VAR section.
			if(connection.Type.Equals( WellKnownFunctionConnectionPointTypeId.In ))
			{
				inVars.Add( assignment );
			}
			else if(connection.Type.Equals( WellKnownFunctionConnectionPointTypeId.Out ))
			{
				outVars.Add( assignment );
			}
			else if(connection.Type.Equals( WellKnownFunctionConnectionPointTypeId.InOut ))
			{
				inOutVars.Add( assignment );
			}
			else
			{
				otherVars.Add( assignment );
			}
		}

		sb.AppendLine( CreateVariableAssignmentBlock( inVars, "VAR_INPUT" ) );
		sb.AppendLine( CreateVariableAssignmentBlock( outVars, "VAR_OUTPUT" ) );
		sb.AppendLine( CreateVariableAssignmentBlock( inOutVars, "VAR_IN_OUT" ) );
		sb.AppendLine( CreateVariableAssignmentBlock( otherVars, "VAR" ) );

		return sb.ToString();
	}

	private static string CreateAssignmentString(FunctionConnectionPointDefinitionDto definition,
		bool includingAnnotations = false)
	{
		// Example: Name "Speed" with DataType "INT" gives "Speed : INT;". A derived, struct or enum
		// point names its type, e.g. "Mode : E_Mode;".
		var dataType = definition.DataType is FunctionConnectionDataTypes.derived or FunctionConnectionDataTypes.@struct or FunctionConnectionDataTypes.@enum
			? definition.DataTypeNameDerived
			: definition.DataType.ToString();
		return $"{definition.Name} : {dataType};";
	}

	/// <summary>
	/// Returns an empty string when there are no assignments, so no header or END_VAR is written
	/// for an empty section.
	/// </summary>
	private static string CreateVariableAssignmentBlock(List<string> assignments, string varDeclaration)
	{
		StringBuilder sb = new StringBuilder();

		if(assignments.Count > 0)
		{
			sb.AppendLine( varDeclaration );
			foreach(string varAssignment in assignments)
			{
				sb.AppendLine( varAssignment );
			}

			sb.AppendLine( "END_VAR" );
		}

		return sb.ToString();
	}

	#endregion
}
