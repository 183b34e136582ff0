/*
 * Builds the parameter global variable lists and looks up a parameter's PLC type by id. Each
 * parameter becomes a variable typed from its PLCopen type, with the HMI text as its comment and
 * the stored init value. GeneratePlantParametersGvl only fixes the list name to GVL_Global.
 * GetParameterInitialValue turns an initial value and a unit into a TIME literal, or sets a string
 * length on a declaration.
 */
using System.Collections.Generic;
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Maybe;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper {

	internal static class HelperParameter {

		#region Generate Parameter

		internal static IPlcVariableCollection GeneratePlantParametersGvl(List<CodeGenInfoParameter> parameters, CodeGenSettings settings) {
			return GenerateParametersGvl("GVL_Global", parameters, settings);
		}

		internal static IPlcVariableCollection GenerateParametersGvl(string gvlName, List<CodeGenInfoParameter> parameters, CodeGenSettings settings) {

			// The combined list and both parts share the name <gvlName>_Parameters; every
			// parameter goes into the second part, which is the one flagged persistent, and the
			// first part stays empty.
			var combinedGvl = VariableListCombinedBuilder.New(gvlName + "_Parameters");
			var persVl = VariableListBuilder.New(gvlName + "_Parameters");
			var nperVl = VariableListBuilder.New(gvlName + "_Parameters");

			foreach (var parameter in parameters) {
				var plcType = PlcCodeHelper.Convert(parameter.Dto.PlcOpenType);
				// A null or empty HMI text becomes an empty comment.
				var comment = string.IsNullOrEmpty(parameter.Dto.HmiText) ? "" : parameter.Dto.HmiText;
				var plainVariable = VarInfo.New(plcType, settings.PlcAccessAttribute, "")
					.SetName(parameter.VariableName)
					.SetComment(comment)
					.SetInitValue(parameter.InitValue);

				nperVl.AddVariable(plainVariable);
			}
			combinedGvl.SetParts(new[] { persVl, nperVl.SetPersistent(true) });
			return combinedGvl;
		}

		#region Diverse

		private static string GetParameterInitialValue(CodeGenInfoParameter parameter, varListPlainVariable var) {
			string val = string.Empty;
			var initVal = parameter.Dto.InitialValue;
			var codedVal = parameter.Dto.Unit;
			// Blank values give null. A TIME value that already contains T# (any case) passes
			// through; otherwise the unit picks the suffix, so 5 with ms gives T#5MS and no unit
			// gives T#5s. An unrecognized unit such as min leaves string.Empty.
			if (string.IsNullOrWhiteSpace(initVal)) {
				val = null;
			} else if (parameter.Dto.PlcOpenType == PlcOpenSimpleDataTypes.TIME) {
				if (parameter.Dto.InitialValue.ToLower().Contains("t#")) {
					val = initVal;
				} else {
					if (!string.IsNullOrWhiteSpace(codedVal)) {
						switch (codedVal.ToLower()) {
							case "s":
								val = "T#" + initVal + "S";
								break;
							case "ms":
								val = "T#" + initVal + "MS";
								break;
							case "m":
								val = "T#" + initVal + "M";
								break;
							case "h":
								val = "T#" + initVal + "H";
								break;
							case "d":
								val = "T#" + initVal + "D";
								break;
						}
					} else {
						val = "T#" + initVal + "s";
					}
				}
			} else if (parameter.Dto.PlcOpenType == PlcOpenSimpleDataTypes.STRING) {
				// For STRING the declaration's type is replaced by a string type of
				// PlcStringLength, and the returned value stays string.Empty.
				var dataTypeString = new dataTypeString();
				dataTypeString.length = parameter.Dto.PlcStringLength.ToString();
				var.type.Item = dataTypeString;
			} else {
				val = initVal;
			}

			return val;
		}

		#endregion Diverse

		#endregion Generate Parameter

		/// <summary>
		/// An id missing from the dictionary gives Nothing; otherwise the stored PlcOpenType is
		/// returned.
		/// </summary>
		public static Maybe<PlcOpenSimpleDataTypes> ToGvlParameterVariableType(ParameterId parameter, Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter) {
			if (!allPlantParameter.ContainsKey(parameter)) {
				return Maybe.Nothing<PlcOpenSimpleDataTypes>();
			}

			var codeGenInfoParameter = allPlantParameter[parameter];

			return Maybe.From(codeGenInfoParameter.PlcOpenType);
		}
	}
}
