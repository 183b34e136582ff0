/*
 * Derives the PLC identifiers that the generators write into code: global variable list names,
 * qualified parameter variables, I/O list names and the virtual input and output names of zones.
 * ToGvlName is the base for both parameter-name overloads, which add "_Parameters" and a member
 * name. GetVirtualConnections picks the zone whose names are used and whether they are inverted.
 * GetVirtualInfo then builds those names from the zone type and the signal modes.
 */
using System.Collections.Generic;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Maybe;
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper {
	public static class HelperNames {
		/// <summary>
		/// Used as a suffix after the GVL name, as in GVL_Global_Parameters.
		/// </summary>
		internal const string PrefixParameters = "_Parameters";
		internal const string PrefixGlobal = "_Global";
		internal const string XOutputTempZVariable = "xOutputTempZ";
		internal const string AHmiInputZoneActiveVariable = "aHmiInputZoneActive";
		internal const string AHmiOutputZoneActiveVariable = "aHmiOutputZoneActive";

		#region Parameters

		/// <summary>
		/// An unknown id gives Nothing; otherwise the parent's GVL name is joined with the stored
		/// VariableName, so a plant-level parent gives GVL_Global_Parameters.&lt;VariableName&gt;.
		/// </summary>
		internal static Maybe<string> ToGvlParameterVariableName(ParameterId parameter, Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter) {
			if (!allPlantParameter.ContainsKey(parameter)) {
				return Maybe.Nothing<string>();
			}

			var codeGenInfoParameter = allPlantParameter[parameter];

			var parameterVariable = $"{ToGvlName(codeGenInfoParameter.ParentInfo)}_Parameters.{codeGenInfoParameter.VariableName}";

			return Maybe.From(parameterVariable);
		}

		/// <summary>
		/// This overload builds the member name itself from the type's declaration prefix and the
		/// DTO name instead of using a stored variable name.
		/// </summary>
		internal static string ToGvlParameterVariableName(ParameterDto parameter, CodeGenHierarchyInfo hierarchy) {
			var name = ToGvlName(hierarchy);
			var prefix = PlcCodeHelper.GetDeclarationPrefix(parameter.PlcOpenType);
			return $"{name}{PrefixParameters}.{prefix}{parameter.Name}";
		}

		#endregion Parameters

		#region IOs

		internal static string ToGvlIoName(CodeGenInfoSequence sequence) {
			return "GVL_" + sequence.PlcName + "_IOs";
		}

		#endregion IOs

		#region GVL

		/// <summary>
		/// The plant level maps to GVL_Global; every other level uses its GvlLastNamePart
		/// unchanged.
		/// </summary>
		internal static string ToGvlName(CodeGenHierarchyInfo hierachy) {
			var hierachyHierachy = hierachy.GvlLastNamePart;
			if (hierachy.Hierachy == HierachyType.Plant) {
				hierachyHierachy = "GVL_Global";
			}
			return hierachyHierachy;
		}

		#endregion GVL

		/// <summary>
		/// For an InputInverted zone, mapped must hold a value; its zone is used with inverted
		/// names. Other zones ignore mapped.
		/// </summary>
		public static (Maybe<string>, Maybe<string>) GetVirtualConnections(ZoneDto zone, Maybe<(ZoneDto, int)> mapped) {
			if (zone.SpecificInfo.ZoneType == Bridelor.Project.Model.Types.ZoneType.InputInverted) {
				// The mapped zone's own ZoneType then decides which names are built, and they
				// carry _Inv.
				return GetVirtualInfo(mapped.Value.Item1, true);
			}

			return GetVirtualInfo(zone, false);
		}

		public static (Maybe<string>, Maybe<string>) GetVirtualInfo(ZoneDto zone, bool isInverted) {
			var info = zone.SpecificInfo;

			var name = zone.Name;
			var output = info.VirtualOutput;

			// An explicit VirtualOutput gets _Inv as well, but an explicit VirtualInput is used
			// unchanged.
			if (isInverted) {
				name = zone.Name + "_Inv";
				if (!string.IsNullOrEmpty(info.VirtualOutput)) {
					output = info.VirtualOutput + "_Inv";
				}
			}

			var input = Maybe.Nothing<string>();
			var virtualOutput = Maybe.Nothing<string>();

			// InOut zones get both an input and an output; In gets only an input and Out only an
			// output. Any other type returns Nothing for both.
			var hasInput = info.ZoneType == Bridelor.Project.Model.Types.ZoneType.In || info.ZoneType == Bridelor.Project.Model.Types.ZoneType.InOut;
			var hasOutput = info.ZoneType == Bridelor.Project.Model.Types.ZoneType.Out || info.ZoneType == Bridelor.Project.Model.Types.ZoneType.InOut;

			if (hasInput) {
				if (!string.IsNullOrEmpty(info.VirtualInput)) {
					input = info.VirtualInput;
				} else {
					var prefix = PlcCodeHelper.GetDeclarationPrefix(HelperZone.GetDataType(info.InputMode));
					// Default input name: for zone Z1 this is i_ + prefix of the input mode's data
					// type + Z1, or that prefix + Z1_Inv when inverted.
					input = Maybe.From("i_" + prefix + name);
				}

			}
			if (hasOutput) {
				if (!string.IsNullOrEmpty(info.VirtualOutput)) {
					virtualOutput = output;
				} else {
					var prefix = PlcCodeHelper.GetDeclarationPrefix(HelperZone.GetDataType(info.OutputMode));
					virtualOutput = Maybe.From("o_" + prefix + name);
				}
			}

			return (input, virtualOutput);
		}

		public static string GetDeclarationPrefix(Bridelor.Project.Model.Types.ZoneSignalMode mode) {
			return PlcCodeHelper.GetDeclarationPrefix(HelperZone.GetDataType(mode));
		}
	}
}
