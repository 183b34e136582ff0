/*
 * Builds a standalone PLCopen XML project holding just the licensing program and the plant's
 * global variable list, and emits the Structured Text call that checks the license.
 * GeneratePlcOpenProjectLicensing fills the file and content headers and takes the program from
 * the builder method below. It places that program under types and wraps the global list as
 * project add-data. The program body comes from ConnectGlobalLicenseCalls, which writes into the
 * code builder passed in as parent. The two private helpers supply the lines of its description
 * comment.
 */
using System;
using System.Collections.Generic;
using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper {

	internal static class HelperLicense {

		internal static Calsavex.PlcOpen.Definition.project GeneratePlcOpenProjectLicensing(CodeGenSettings generationSettings, CodeGenInfoPlant plant, Version actVersion) {
			// Create Project root
			var project = new Calsavex.PlcOpen.Definition.project();
			// Each header reads DateTime.Now on its own, so creation and modification times are
			// local time and can differ slightly.
			project.fileHeader = new projectFileHeader() {
				companyName = "BRIDELOR",
				companyURL = "www.bridelor.at",
				productVersion = generationSettings.VersionGarreZa.ToString(),
				creationDateTime = DateTime.Now,
				productName = "GarreZa"
			};
			project.contentHeader = new projectContentHeader() {
				name = "BRIDELOR",
				modificationDateTime = DateTime.Now,
			};

			project.contentHeader.coordinateInfo = new projectContentHeaderCoordinateInfo();
			// Unit scaling on x and y for each graphical language (FBD, LD and SFC).
			project.contentHeader.coordinateInfo.fbd = new projectContentHeaderCoordinateInfoFbd() { scaling = new projectContentHeaderCoordinateInfoFbdScaling() { x = 1, y = 1 } };
			project.contentHeader.coordinateInfo.ld = new projectContentHeaderCoordinateInfoLD() { scaling = new projectContentHeaderCoordinateInfoLDScaling() { x = 1, y = 1 } };
			project.contentHeader.coordinateInfo.sfc = new projectContentHeaderCoordinateInfoSfc() { scaling = new projectContentHeaderCoordinateInfoSfcScaling() { x = 1, y = 1 } };

			project.contentHeader.addData = new addDataData[1];
			// handleUnknown = implementation leaves it to the importing tool how to treat this
			// entry if it does not know it.
			project.contentHeader.addData[0] = new addDataData() { name = "http://www.3s-software.com/plcopenxml/projectinformation", handleUnknown = addDataDataHandleUnknown.implementation };

			// Instances Section
			project.instances = new projectInstances() {
				configurations = new projectInstancesConfiguration[1],
			};

			// Types section
			// Create the types (programs, function blocks, etc.) and data types
			var pouModels = new List<projectTypesPou>();
			var varListModels = new List<varList>();

			// Only the POU of the returned tuple is used; the folder and the empty data type list
			// are dropped here.
			var bridelorLicensing = GenerateBridelorLicensingPou(generationSettings);
			pouModels.Add(bridelorLicensing.pou.ToPlcOpenXml());

			var gvlModel = HelperGlobalCalls.GenerateGlobalGvl(generationSettings, plant);
			// The generated call reads and writes GVL_Global members, so the plant's global list
			// goes into the same project, converted with the program's access attribute and
			// version.
			varListModels.Add(gvlModel.ToVarList(generationSettings.PlcAccessAttribute, generationSettings.VersionGarreZa));

			// projectTypes
			project.types = new projectTypes();
			// projectTypesPou
			project.types.pous = new projectTypesPou[pouModels.Count];
			for (var i = 0; i < pouModels.Count; i++) {
				project.types.pous[i] = pouModels[i];
			}

			// addData
			project.addData = new addDataData[varListModels.Count + 1];
			// Each variable list becomes an implementation add-data entry at the same index; the
			// single global list lands at index 0.
			for (var i = 0; i < varListModels.Count; i++) {
				var addData = PlcOpenShema.ShemaElementHelper.CreateAddDataImplementation(varListModels[i]);
				project.addData[i] = addData;
			}

			// projectTypesDataType
			project.types.dataTypes = new projectTypesDataType[0];

			return project;
		}

		/// <summary>
		/// Returns the program "BridelorLicensing" with three interface variables and the license
		/// call as its body; the data type list is always empty.
		/// </summary>
		internal static (FolderBuilder folder, PouBuilder pou, List<VariableListBuilder> dut) GenerateBridelorLicensingPou(CodeGenSettings settings) {
			var pou = PouBuilder.Program("BridelorLicensing");
			var folder = FolderBuilder.New("License");

			pou.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(settings.PlcAccessAttribute));

			var varList = VariableListBuilder.New();
			varList.AddVariable(VarInfo.Bool(settings.PlcAccessAttribute).SetName("xLicenseValid"));
			varList.AddVariable(VarInfo.String(settings.PlcAccessAttribute, "").SetName("strRequestID"));
			varList.AddVariable(VarInfo.String(settings.PlcAccessAttribute, "").SetName("strLicenseKey"));

			pou.AddVariables(varList);

			var lastPart = CodeBuilder.New();

			// The call is hooked into lastPart as a sub-part, so its return value is not needed
			// here.
			ConnectGlobalLicenseCalls(settings.TargetSystem, settings.CheckSumPlant, lastPart);

			pou.SetCodeElement(lastPart);

			//Add Version Information
			pou.SetObjectId(Guid.NewGuid());
			pou.SetVersionInfo(settings.VersionGarreZa);

			var dutList = new List<VariableListBuilder>();

			return (folder, pou, dutList);
		}

		/// <summary>
		/// Emits the Structured Text call of BridelorLicenseInfo and attaches it to parent when one
		/// is given. Both demo targets get the short call with only the checksum and the validity
		/// output.
		/// </summary>
		public static CodeBuilder ConnectGlobalLicenseCalls(TargetSystemModel targetSystem, string checkSumPlant, CodeBuilder parent) {
			// Only the demo editions counted as demo. The target system models (019) hold no demo
			// edition, so every target gets the full call with license key, request ID and checksum
			// result.
			var isDemo = false;
			// With a null parent the caller only gets the returned builder; otherwise the part is
			// also added to parent before any text is written.
			var cb = CodeBuilder.New();
			if (parent != null) { parent.AddSubCodePart(cb); }
			cb.AppendLine(PlcCodeHelper.CreateHeaderLevel1("LICENSING"));
			cb.AppendLine(@"{region ""Description Licensing""}");
			cb.AppendLine("(*");
			if (isDemo) {
				cb.AppendLines(GetCommentCtrlx(), 0);
			}
			else {
				cb.AppendLines(GetCommentDefault(), 0);
			}
			cb.AppendLine("*)");
			cb.AppendLine("{endregion}");
			cb.Indent().AppendLine("BridelorLicenseInfo(");
			// checkSumPlant is appended unquoted, so it must already be a valid ST literal; for
			// example "16#1A2B" gives dwChecksum :=16#1A2B,.
			cb.Indent(2).Append("dwChecksum :=").Append(checkSumPlant).AppendLine(",");
			// No comma or newline yet: the full call adds ",", a line break and three more
			// assignments, while the short call closes with ");" on this same line; := passes an
			// input and => takes an output.
			cb.Indent(2).Append("xLicenseValid => GVL_Global.xLicenseValid");

			if (!isDemo) {
				cb.AppendLine(",");
				cb.Indent(2).AppendLine("strLicenseKey := GVL_Global.strLicenseKey,");
				cb.Indent(2).AppendLine("strRequestID => GVL_Global.strRequestID,");
				cb.Indent(2).Append("xChecksumValid => GVL_Global.xChecksumValid");
			}
			cb.Append(");");
			return cb;
		}

		#region Helper

		/// <summary>
		/// Description lines for the short call, written unindented between the (* and *) markers.
		/// </summary>
		private static string[] GetCommentCtrlx() {
			string[] comment = {
				"BRIDELOR Licensing program module call.",
				"In Demo - Mode the Mode 'AutomaticRelease' will be reset after 30 minutes.",
				"To get a license to your ctrlX system please visit the ctrlX Store.",
				"Be aware that this program block is called only once per PLC!"
			};
			return comment;
		}

		/// <summary>
		/// Description lines for the full call; the escaped quotes keep the GVL_Global names quoted
		/// inside the ST comment.
		/// </summary>
		private static string[] GetCommentDefault() {
			string[] comment = {
				"This program module is used to constantly check the license.If a license has not yet been purchased,",
				"this can be done by sending an e - mail to support@bridelor.at or online via GarreZa.",
				"A request ID \"GVL_Global.strRequestID\" is required for licensing.",
				"This ID is read automatically by the program block.",
				"The purchased license key must then be entered at \"GVL_Global.strLicenseKey\".",
				"If no licensing has been carried out, the entire PLC program is in demo mode.",
				"In this mode the 'Automatic operation release' is reset after 30 minutes.",
				"Please note that this program block is only called once per PLC!"
			};
			return comment;
		}
		#endregion Helper
	}
}
