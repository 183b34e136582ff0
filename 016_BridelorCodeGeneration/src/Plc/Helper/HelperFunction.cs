/*
 * Generates a PLC program that calls the function, function-lite and function-composition
 * instances of one sequence, plus one global variable list for the external IO those calls bind
 * to. GenerateSeqFunctionPouBuilder declares every instance as a variable of the program. It then
 * emits call blocks: compositions first, then lites, then full functions. Each block copies
 * parameter inputs into the instance, makes the call, and copies outputs, Cmz values and parameter
 * outputs back. GetMappedConnections limits each block to connections that have a MappingInfo
 * entry. The call builders and GenerateFunctionExtIoGvl must derive variable names in the same
 * way, or the calls refer to names the list does not declare.
 */
#region +++ Using directives +++

using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

#endregion

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Stateless static helper; every method builds its output from the arguments alone, so calls can
/// happen in any order.
/// </summary>
public static class HelperFunction
{
	#region Functions

	/// <summary>
	/// Returns the program builder and a list that holds exactly one variable collection, the
	/// function list named by GetFunctionsGvlName. Call blocks appear in the order of the instance
	/// collections, with compositions before lites and lites before full functions. The
	/// full-function loop repeats the steps of CreateFunctionCallCode inline, so a change to one
	/// should be mirrored in the other.
	/// </summary>
	internal static (PouBuilder pou, List<IPlcVariableCollection> pouVars) GenerateSeqFunctionPouBuilder(PlantOverviewInfo overview,
		CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
	{
		// create POU
		var pouBuilder = PouBuilder.Program(sequenceInfo.PlcName + "_Functions");
		pouBuilder.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesArraySymbolAccessNone());

		// create variable Gvls
		var functionListVarsBuilder = CreateLocalVariables(sequenceInfo);
		// The instance declarations go into the program interface as Input variables, so each
		// PlcName called in the body below names a declared function block instance.
		functionListVarsBuilder.SetInterfaceType(PouInterfaceType.Input);
		pouBuilder.AddVariables(functionListVarsBuilder);

		var sb = CodeBuilder.New();
		// Both regions get the same comment text, from CreateRegionCommentFunctionCalls.
		sb.AppendLines(PlcCodeHelper.CreateRegion("Sequence Functions Lite", CreateRegionCommentFunctionCalls()));

		// function compositions
		foreach (var functionCompInstance in sequenceInfo.FunctionCompositionInstances)
		{
			// Only the dictionary values are used, so blocks follow the dictionary's enumeration
			// order.
			sb.Append(
				CreateFunctionCompositionCallCode(sequenceInfo, functionCompInstance.Value,
					sequenceInfo.FunctionInterfaces));
		}

		// function lites
		foreach (var functionInstance in sequenceInfo.FunctionLiteInstances)
		{
			sb.Append(CreateFunctionCallCode(overview, sequenceInfo, settings, functionInstance));
		}

		sb.AppendLines(PlcCodeHelper.CreateRegion("Sequence Functions", CreateRegionCommentFunctionCalls()));

		foreach (var instance in sequenceInfo.FunctionInstances)
		{
			// The zone IO set is rebuilt for each instance from all zone combinations of the
			// sequence; input and output bindings both look up mapping ids in it.
			var sequenceZoneIos = HelperZone.CreateSequenceIOZoneVariables(overview, sequenceInfo,
				sequenceInfo.ZoneCombis.Values.ToList(), settings);

			// assignments in
			string headerText = $"Function {instance.PlcName}";
			sb.AppendLine(PlcCodeHelper.CreateHeaderLevel2(headerText));

			// The same Parameter connections are used twice: entries marked ParameterType.Input
			// are written before the call, and entries marked Output are read back after it.
			var connectionsIn = GetMappedConnections(instance, WellKnownFunctionConnectionPointTypeId.Parameter);
			sb.Append(CreateAssignmentsCodeParameterIn(headerText + " Parameter", instance, connectionsIn));

			// function call
			sb.Append(CreateFunctionCallCode(sequenceInfo, instance, sequenceZoneIos));

			// assignments out - IO only
			var connectionsOut = GetMappedConnections(instance, WellKnownFunctionConnectionPointTypeId.Out, WellKnownFunctionConnectionPointTypeId.InOut);
			// Out and InOut connections are both passed, but only those whose mapping item is a
			// zone output of the sequence produce an assignment.
			sb.Append(CreateAssignmentsCodeOut(sequenceInfo, headerText + " Output", instance, sequenceZoneIos, connectionsOut));

			// assignments out - Cmz
			var connectionsCmz = GetMappedConnections(instance, WellKnownFunctionConnectionPointTypeId.Cmz);
			// Cmz values are copied from the instance to the mapped variable after the call, so
			// they reflect this cycle's result.
			sb.Append(CreateAssignmentsCodeCmz(headerText + " Cmz", instance, connectionsCmz));

			// assignments out - parameter
			sb.Append(CreateAssignmentsCodeParameterOut(headerText + " Parameter", instance, connectionsIn));

			// separator
			sb.AppendLine();
			sb.AppendLine();
		}

		// Each generation assigns a fresh Guid, so the object id differs from run to run even for
		// identical input.
		pouBuilder.SetCodeElement(sb);
		pouBuilder.SetObjectId(Guid.NewGuid());
		pouBuilder.SetVersionInfo(settings.VersionGarreZa);

		var resultVars = new List<IPlcVariableCollection>();
		// The variable list holds the GVL that the call bindings reference through
		// GetFunctionsGvlName.
		resultVars.AddRange(GenerateSeqFunctionGvls(sequenceInfo));

		return (pouBuilder, resultVars);
	}

	/// <summary>
	/// Builds one composition block: parameter inputs, the call, then parameter outputs. The call
	/// binds every interface connection point of every receiver to a reference variable in the
	/// functions GVL. Those points are taken with receiver.Name + "_" as prefix, which is how
	/// GenerateFunctionExtIoGvl declares them.
	/// </summary>
	private static CodeBuilder CreateFunctionCompositionCallCode(CodeGenInfoSequence sequenceInfo,
		CodeGenInfoFunctionCompositionInstance functionCompInstance,
		Dictionary<FunctionInterfaceId, FunctionInterfaceDto> functionInterfaces)
	{
		var cb = CodeBuilder.New();

		var headerText = $"Function Composition {functionCompInstance.PlcName}";
		cb.AppendLine(PlcCodeHelper.CreateHeaderLevel2(headerText));

		var connectionsIn =
			GetMappedConnections(functionCompInstance, WellKnownFunctionConnectionPointTypeId.Parameter);
		cb.Append(CreateAssignmentsCodeParameterIn(headerText + " Parameter", functionCompInstance, connectionsIn));

		// function call - Cross Compare
		cb.Append(functionCompInstance.PlcName).AppendLine("(");

		var receiverConnections = new List<FunctionConnectionPointDefinitionDto>();

		foreach (var receiver in functionCompInstance.Receivers)
		{
			var functionInterfaceId = receiver.FunctionInterface;
			// A receiver whose interface id is missing from the dictionary is skipped, so it gets
			// no bindings in the call.
			if (functionInterfaces.ContainsKey(functionInterfaceId))
			{
				var connectionsIf = functionInterfaces[functionInterfaceId].ConnectionPoints.ToList();
				var connectionsIfReceiver = FunctionVariableHelper.AddPrefixToConnectionPoints(receiver.Name + "_", connectionsIf);
				receiverConnections.AddRange(connectionsIfReceiver);
			}
		}

		// A comma and a line break go before each binding except the first. For example, two
		// bindings produce "a := G.x,\nb := G.y);", and no receivers produce an empty argument
		// list.
		var moreThanOneVar = false;
		foreach (var connection in receiverConnections)
		{
			if (moreThanOneVar)
			{
				cb.AppendLine(",");
			}

			var connectionType = connection.DataType;
			var plcVarName = FunctionVariableHelper.GetGvlVariableName(FunctionTypeMapper.MapToPlcOpen(connectionType),
				functionCompInstance.PlcName, connection);
			var functionsGvlName = GetFunctionsGvlName(sequenceInfo);
			// The formal name is the prefixed connection name, and the actual value is the
			// functions GVL name plus the generated variable name.
			cb.Append(connection.Name).Append(" := ").Append(functionsGvlName + "." + plcVarName);
			moreThanOneVar = true;
		}

		cb.Append(");");

		// assignments out - parameter
		cb.Append(CreateAssignmentsCodeParameterOut(headerText + " Parameter", functionCompInstance, connectionsIn));

		// separator
		cb.AppendLine();
		cb.AppendLine();

		return cb;
	}

	/// <summary>
	/// Builds one function-lite block in the same order as the full-function loop in
	/// GenerateSeqFunctionPouBuilder: parameter inputs, call, zone outputs, Cmz, parameter outputs.
	/// </summary>
	private static CodeBuilder CreateFunctionCallCode(PlantOverviewInfo overview, CodeGenInfoSequence sequenceInfo,
		CodeGenSettings settings, CodeGenInfoFunctionInstance functionInstance)
	{
		var cb = CodeBuilder.New();

		var sequenceZoneIos = HelperZone.CreateSequenceIOZoneVariables(overview, sequenceInfo,
			sequenceInfo.ZoneCombis.Values.ToList(), settings);

		// assignments in
		string headerText = $"Function {functionInstance.PlcName}";
		cb.AppendLine(PlcCodeHelper.CreateHeaderLevel2(headerText));

		var connectionsIn = GetMappedConnections(functionInstance, WellKnownFunctionConnectionPointTypeId.Parameter);
		cb.Append(CreateAssignmentsCodeParameterIn(headerText + " Parameter", functionInstance, connectionsIn));

		// function call
		cb.Append(CreateFunctionCallCode(sequenceInfo, functionInstance, sequenceZoneIos));

		// assignments out - IO only
		var connectionsOut = GetMappedConnections(functionInstance, WellKnownFunctionConnectionPointTypeId.Out, WellKnownFunctionConnectionPointTypeId.InOut);
		cb.Append(CreateAssignmentsCodeOut(sequenceInfo, headerText + " Output", functionInstance, sequenceZoneIos, connectionsOut));

		// assignments out - Cmz
		var connectionsCmz = GetMappedConnections(functionInstance, WellKnownFunctionConnectionPointTypeId.Cmz);
		cb.Append(CreateAssignmentsCodeCmz(headerText + " Cmz", functionInstance, connectionsCmz));

		// assignments out - parameter
		cb.Append(CreateAssignmentsCodeParameterOut(headerText + " Parameter", functionInstance, connectionsIn));

		// separator
		cb.AppendLine();
		cb.AppendLine();

		return cb;
	}

	/// <summary>
	/// Declares one derived-type variable per instance, with TemplateTypeName as the type and
	/// PlcName as the name. The lists are full functions, then lites, then composition values, and
	/// the call blocks reference these names.
	/// </summary>
	private static VariableListBuilder CreateLocalVariables(CodeGenInfoSequence sequenceInfo)
	{
		var result = VariableListBuilder.New();

		foreach (var instance in sequenceInfo.FunctionInstances)
		{
			var varInfoInstance = VarInfo.Derived(instance.TemplateTypeName, PlcAccessAttribute.None, "")
				.SetName(instance.PlcName);
			result.AddVariable(varInfoInstance);
		}

		foreach (var instance in sequenceInfo.FunctionLiteInstances)
		{
			var varInfoInstance = VarInfo.Derived(instance.TemplateTypeName, PlcAccessAttribute.None, "")
				.SetName(instance.PlcName);
			result.AddVariable(varInfoInstance);
		}

		foreach (var functionComp in sequenceInfo.FunctionCompositionInstances)
		{
			var instance = functionComp.Value;
			var varInfoInstance = VarInfo.Derived(instance.TemplateTypeName, PlcAccessAttribute.None, "")
				.SetName(instance.PlcName);
			result.AddVariable(varInfoInstance);
		}

		return result;
	}

	/// <summary>
	/// Emits "PlcName(" followed by three groups of bindings in a fixed order: zone inputs for In
	/// and InOut connections, external IO bound to the functions GVL, and the interface structs
	/// from GetBridelorVariableAssignments. The call ends with ");".
	/// </summary>
	private static CodeBuilder CreateFunctionCallCode(
		CodeGenInfoSequence sequenceInfo,
		CodeGenInfoFunctionInstance instance,
		VariableSetZonesIO sequenceZoneIos)
	{
		var cb = CodeBuilder.New();

		cb.Append("// Function ").Append(instance.PlcName).AppendLine(" calls.");
		cb.Append(instance.PlcName).AppendLine("(");

		var sequenceIoName = HelperNames.ToGvlIoName(sequenceInfo);

		var moreThanOneVar = false;
		var connectionsIn = GetMappedConnections(instance, WellKnownFunctionConnectionPointTypeId.InOut,
			WellKnownFunctionConnectionPointTypeId.In);

		HashSet<string> funcCompVarNames = new HashSet<string>();
		// For a function inside a composition, the interface variable names tell which external-IO
		// connections must bind to the composition's reference variables instead of the function's
		// own GVL variables.
		if (sequenceInfo.FunctionsInCompositions.ContainsKey(instance.Id))
		{
			funcCompVarNames = FunctionVariableHelper.GetInterfaceVarNames(sequenceInfo, instance.InterfaceIds);
		}

		foreach (var connectionIn in connectionsIn)
		{
			var functionConnMappings = instance.MappingInfo[connectionIn.Id];
			// The mapping item's Guid is reused as a ZoneId so it can be looked up among the zone
			// input variables. A connection whose mapping points elsewhere is left out of the
			// call.
			var connectionMappingId = new ZoneId(functionConnMappings.MappingItemId.Guid);
			if (sequenceZoneIos.Inputs.ContainsKey(connectionMappingId))
			{
				if (moreThanOneVar)
				{
					cb.AppendLine(",");
				}

				var varInfoIo = sequenceZoneIos.Inputs[connectionMappingId];
				var sequenceVarName = varInfoIo.Name;
				var functionVarName = connectionIn.Name;
				// An InOut point uses its VariableNameIn property as the formal parameter name
				// instead of the connection name; the output side uses VariableNameOut.
				if (connectionIn.Type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
				{
					functionVarName =
						connectionIn.Get<string>(
							WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn);
				}

				cb.Append(functionVarName).Append(" := ").Append(sequenceIoName + "." + sequenceVarName);
				moreThanOneVar = true;
			}
		}

		var receiverPrefix = string.Empty;
		var functionCompPlcName = string.Empty;
		// Finds the composition this function belongs to and the receiver that lists it among
		// UsedFunctions. If several receivers list it, the last one wins; if none does, the prefix
		// stays empty.
		if (sequenceInfo.FunctionsInCompositions.ContainsKey(instance.Id))
		{
			var functionCompInstanceId = sequenceInfo.FunctionsInCompositions[instance.Id];
			var functionCompInstance = sequenceInfo.FunctionCompositionInstances[functionCompInstanceId];
			functionCompPlcName = functionCompInstance.PlcName;

			foreach (var receiver in functionCompInstance.Receivers)
			{
				foreach (var usedFunction in receiver.UsedFunctions)
				{
					if (usedFunction.Equals(instance.Id))
					{
						receiverPrefix = receiver.Name + "_";
					}
				}
			}
		}

		// Every external-IO connection is bound here, including unmapped ones, since the functions
		// GVL declares a variable for each of them.
		var connectionsExtIo = instance.Connections.Where(c => c.Type.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo));
		foreach (var connection in connectionsExtIo)
		{
			if (moreThanOneVar)
			{
				cb.AppendLine(",");
			}

			var connectionType = connection.DataType;
			var plcVarName = FunctionVariableHelper.GetGvlVariableName(FunctionTypeMapper.MapToPlcOpen(connectionType),
				instance, connection);

			// Example: for interface name "xIn" and receiver "R1", the name is built from the
			// composition's PlcName and the connection with prefix "R1_". This matches the
			// reference variable declared for that composition, which GenerateFunctionExtIoGvl
			// skips declaring for the function itself.
			if (funcCompVarNames.Contains(connection.Name))
			{
				var connectionWithPrefix = FunctionVariableHelper.AddPrefixToConnectionPoint(receiverPrefix, connection);
				plcVarName = FunctionVariableHelper.GetGvlVariableName(FunctionTypeMapper.MapToPlcOpen(connectionType),
					functionCompPlcName, connectionWithPrefix);
			}

			var functionsGvlName = GetFunctionsGvlName(sequenceInfo);
			cb.Append(connection.Name).Append(" := ").Append(functionsGvlName + "." + plcVarName);
			moreThanOneVar = true;
		}

		var variableAssignments = GetBridelorVariableAssignments(instance);
		foreach (var variableAssignment in variableAssignments)
		{
			if (moreThanOneVar)
			{
				cb.AppendLine(",");
			}

			cb.Append(variableAssignment);
			moreThanOneVar = true;
		}

		cb.Append(");");

		cb.AppendLine();

		return cb;
	}

	/// <summary>
	/// Returns up to three struct bindings, always in the order global, hardware zone, sequence,
	/// each only when its Use flag is set.
	/// </summary>
	private static List<string> GetBridelorVariableAssignments(
		CodeGenInfoFunctionInstance instance)
	{
		var result = new List<string>();

		// stGlobalIf
		if (instance.UseGlobalIf)
		{
			result.Add("stGlobalIf := GVL_Global.stGlobalIf");
		}

		// stHwzIf
		if (instance.UseHwzIf)
		{
			result.Add($"stHwzIf := {instance.HardwareZoneGvlName}.stHwzIf");
		}

		// stSeqIf
		if (instance.UseSequenceIf)
		{
			result.Add($"stSeqIf := {instance.SequenceGvlName}.stSeqIf");
		}

		return result;
	}

	/// <summary>
	/// Writes "PlcName.member := FullPlcName;" for Input parameters only. The header comment and
	/// trailing blank line appear whenever any mapped connection exists, even if none of them is an
	/// Input.
	/// </summary>
	private static CodeBuilder CreateAssignmentsCodeParameterIn(string headerText,
		CodeGenInfoFunctionInstance instance,
		IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		var result = CodeBuilder.New();

		if (!connections.Any())
		{
			return result;
		}

		result.Append("// ").Append(headerText).AppendLine(".");

		foreach (var connection in connections)
		{
			if (connection.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType).Equals(ParameterType.Input))
			{
				var structVariableMember = instance.PlcName + "." + connection.Name;
				var functionConnMappings = instance.MappingInfo[connection.Id];
				var varPlcNameDcb = functionConnMappings.FullPlcName;
				result.Append(structVariableMember).Append(" := ").Append(varPlcNameDcb).AppendLine(";");
			}
		}

		result.AppendLine();

		return result;
	}
	
	/// <summary>
	/// Composition overload with the same logic, reading PlcName and MappingInfo from the
	/// composition instance.
	/// </summary>
	private static CodeBuilder CreateAssignmentsCodeParameterIn(string headerText,
	CodeGenInfoFunctionCompositionInstance instance,
	IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		var result = CodeBuilder.New();

		if (!connections.Any())
		{
			return result;
		}

		result.Append("// ").Append(headerText).AppendLine(".");

		foreach (var connection in connections)
		{
			if (connection.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType).Equals(ParameterType.Input))
			{
				var structVariableMember = instance.PlcName + "." + connection.Name;
				var functionConnMappings = instance.MappingInfo[connection.Id];
				var varPlcNameDcb = functionConnMappings.FullPlcName;
				result.Append(structVariableMember).Append(" := ").Append(varPlcNameDcb).AppendLine(";");
			}
		}

		result.AppendLine();

		return result;
	}

	/// <summary>
	/// Unlike the parameter variant, this writes every given connection into the instance without
	/// checking ParameterType, and its header ends in " assignments.".
	/// </summary>
	private static CodeBuilder CreateAssignmentsCodeIn(string headerText, CodeGenInfoFunctionInstance instance,
		IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		var result = CodeBuilder.New();

		if (!connections.Any())
		{
			return result;
		}

		result.Append("// ").Append(headerText).AppendLine(" assignments.");
		foreach (var connection in connections)
		{
			var structVariableMember = instance.PlcName + "." + connection.Name;
			var functionConnMappings = instance.MappingInfo[connection.Id];
			var varPlcNameDcb = functionConnMappings.FullPlcName;
			result.Append(structVariableMember).Append(" := ").Append(varPlcNameDcb).AppendLine(";");
		}

		result.AppendLine();

		return result;
	}

	/// <summary>
	/// The direction is reversed from inputs: the sequence IO variable is assigned from the
	/// instance member. For example, "IO.xValve := Fb1.xOut;" is produced only when the mapping id
	/// is among the zone outputs.
	/// </summary>
	private static CodeBuilder CreateAssignmentsCodeOut(CodeGenInfoSequence sequenceInfo, string headerText,
		CodeGenInfoFunctionInstance instance, VariableSetZonesIO sequenceZoneIos,
		IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		var result = CodeBuilder.New();

		if (!connections.Any())
		{
			return result;
		}

		result.Append("// ").Append(headerText).AppendLine(" assignments.");
		var sequenceIoName = HelperNames.ToGvlIoName(sequenceInfo);

		foreach (var connection in connections)
		{
			var functionConnMappings = instance.MappingInfo[connection.Id];
			var connectionMappingId = new ZoneId(functionConnMappings.MappingItemId.Guid);
			if (sequenceZoneIos.Outputs.ContainsKey(connectionMappingId))
			{
				var varPlcNameDcb = sequenceZoneIos.Outputs[connectionMappingId];
				var nameSeqVar = sequenceIoName + "." + varPlcNameDcb.Name;
				var nameFuncVar = connection.Name;
				// An InOut point reads back through its VariableNameOut property, paired with
				// VariableNameIn on the call side.
				if (connection.Type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
				{
					nameFuncVar =
						connection.Get<string>(
							WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut);
				}

				result.Append(nameSeqVar).Append(" := ")
					.Append(instance.PlcName + "." + nameFuncVar).AppendLine(";");
			}
		}

		result.AppendLine();

		return result;
	}

	/// <summary>
	/// Writes "FullPlcName := PlcName.member;" for each mapped Cmz connection, copying from the
	/// instance to the mapped variable.
	/// </summary>
	private static CodeBuilder CreateAssignmentsCodeCmz(string headerText,
	CodeGenInfoFunctionInstance instance,
	IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		var result = CodeBuilder.New();

		if (!connections.Any())
		{
			return result;
		}

		result.Append("// ").Append(headerText).AppendLine(" assignments.");
		foreach (var connection in connections)
		{
			var structVariableMember = instance.PlcName + "." + connection.Name;
			var functionConnMappings = instance.MappingInfo[connection.Id];
			var varPlcNameDcb = functionConnMappings.FullPlcName;
			result.Append(varPlcNameDcb).Append(" := ").Append(structVariableMember).AppendLine(";");
		}

		result.AppendLine();

		return result;
	}

	/// <summary>
	/// Copies Output parameters from the instance back to their mapped variables. Non-Output
	/// entries in the same list are skipped, so one Parameter list serves both directions.
	/// </summary>
	private static CodeBuilder CreateAssignmentsCodeParameterOut(string headerText,
	CodeGenInfoFunctionInstance instance,
	IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		var result = CodeBuilder.New();

		if (!connections.Any())
		{
			return result;
		}

		result.Append("// ").Append(headerText).AppendLine(" assignments.");
		foreach (var connection in connections)
		{
			if (connection.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType).Equals(ParameterType.Output))
			{
				var structVariableMember = instance.PlcName + "." + connection.Name;
				var functionConnMappings = instance.MappingInfo[connection.Id];
				var varPlcNameDcb = functionConnMappings.FullPlcName;
				result.Append(varPlcNameDcb).Append(" := ").Append(structVariableMember).AppendLine(";");
			}
		}

		result.AppendLine();

		return result;
	}

	/// <summary>
	/// Composition overload, matching the one for function instances.
	/// </summary>
	private static CodeBuilder CreateAssignmentsCodeParameterOut(string headerText,
	CodeGenInfoFunctionCompositionInstance instance,
	IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		var result = CodeBuilder.New();

		if (!connections.Any())
		{
			return result;
		}

		result.Append("// ").Append(headerText).AppendLine(" assignments.");
		foreach (var connection in connections)
		{
			if (connection.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType).Equals(ParameterType.Output))
			{
				var structVariableMember = instance.PlcName + "." + connection.Name;
				var functionConnMappings = instance.MappingInfo[connection.Id];
				var varPlcNameDcb = functionConnMappings.FullPlcName;
				result.Append(varPlcNameDcb).Append(" := ").Append(structVariableMember).AppendLine(";");
			}
		}

		result.AppendLine();

		return result;
	}

	#endregion

	#region Helper

	/// <summary>
	/// Single comment line placed inside both generated regions.
	/// </summary>
	private static string[] CreateRegionCommentFunctionCalls()
	{
		return new string[]
		{
			$"Sequence Function Calls."
		};
	}
	
	/// <summary>
	/// Example: GvlPlcName "GVL_S1" gives "GVL_S1_Functions". The same name is used for the
	/// declared list and for every reference in the calls.
	/// </summary>
	private static string GetFunctionsGvlName(CodeGenInfoSequence sequenceInfo)
	{
		return sequenceInfo.GvlPlcName + "_Functions";
	}

	private static List<IPlcVariableCollection> GenerateSeqFunctionGvls(CodeGenInfoSequence sequenceInfo)
	{
		var result = new List<IPlcVariableCollection>();
		var plcVarList = GenerateFunctionExtIoGvl(GetFunctionsGvlName(sequenceInfo), sequenceInfo);

		result.Add(plcVarList);

		return result;
	}

	/// <summary>
	/// Declares the functions GVL in three passes. For each composition, it declares a REFERENCE TO
	/// variable per receiver interface point. For each full function, it declares a plain variable
	/// per external-IO connection not covered by its composition. For each lite, it declares a
	/// plain variable per external-IO connection. A null name becomes an empty string.
	/// </summary>
	private static IPlcVariableCollection GenerateFunctionExtIoGvl(string gvlName, 
		CodeGenInfoSequence sequenceInfo)
	{
		var variableBuilder = VariableListBuilder.New(gvlName ?? "");
		var variables = new List<VarInfo>();

		// Function Composition
		foreach (var functionComp in sequenceInfo.FunctionCompositionInstances)
		{
			var instance = functionComp.Value;

			var connectionsExtIo = new List<FunctionConnectionPointDefinitionDto>();

			foreach (var receiver in instance.Receivers)
			{
				var functionInterfaceId = receiver.FunctionInterface;
				if (sequenceInfo.FunctionInterfaces.ContainsKey(functionInterfaceId))
				{
					var connectionsIf = sequenceInfo.FunctionInterfaces[functionInterfaceId].ConnectionPoints.ToList();
					// The receiver prefix here must match the one used in
					// CreateFunctionCompositionCallCode, because both sides derive the variable
					// name from the prefixed connection.
					var connectionsIfReceiver = FunctionVariableHelper.AddPrefixToConnectionPoints(receiver.Name + "_", connectionsIf);
					connectionsExtIo.AddRange(connectionsIfReceiver);
				}
			}

			foreach (var connection in connectionsExtIo)
			{
				var connectionType = FunctionTypeMapper.MapToPlcOpen(connection.DataType);
				var plcVarName = FunctionVariableHelper.GetGvlVariableName(connectionType, instance.PlcName, connection);
				var functionNameWithType = connectionType.ToString();

				// make a reference of an existing variable
				// REFERENCE TO
				if (connectionType == ItemChoiceType1.derived)
				{
					functionNameWithType = connection.DataTypeNameDerived;
				}

				// Every composition variable is declared as a derived type whose type text is
				// "REFERENCE TO " plus the referenced type, whatever the connection's own type is.
				var varInfo = VarInfo.New(ItemChoiceType1.derived)
					.SetName(plcVarName);
				varInfo.SetNameDerivedType("REFERENCE TO " + functionNameWithType);

				variables.Add(varInfo);
			}
		}

		// Function
		foreach (var instance in sequenceInfo.FunctionInstances)
		{
			var funcCompVarNames = new HashSet<string>();
			if (sequenceInfo.FunctionsInCompositions.ContainsKey(instance.Id))
			{
				funcCompVarNames = FunctionVariableHelper.GetInterfaceVarNames(sequenceInfo, instance.InterfaceIds);
			}

			var connectionsExtIo = instance.Connections.Where(conn => conn.Type == WellKnownFunctionConnectionPointTypeId.ExternalIo);
			foreach (var connection in connectionsExtIo)
			{
				// Names in the composition interface are skipped here because the call binds them
				// to the composition's reference variable instead.
				if (funcCompVarNames.Contains(connection.Name))
				{
					continue;
				}

				var connectionType = FunctionTypeMapper.MapToPlcOpen(connection.DataType);
				var plcVarName = FunctionVariableHelper.GetGvlVariableName(connectionType, instance, connection);

				var varInfo = VarInfo.New(connectionType)
					.SetName(plcVarName);
				if (connectionType == ItemChoiceType1.derived)
				{
					varInfo.SetNameDerivedType(connection.DataTypeNameDerived);
				}

				variables.Add(varInfo);
			}
		}
		
		// Function Lite
		foreach (var instance in sequenceInfo.FunctionLiteInstances)
		{
			var connectionsExtIo = instance.Connections.Where(conn => conn.Type == WellKnownFunctionConnectionPointTypeId.ExternalIo);
			foreach (var connection in connectionsExtIo)
			{
				var connectionType = FunctionTypeMapper.MapToPlcOpen(connection.DataType);
				var plcVarName = FunctionVariableHelper.GetGvlVariableName(connectionType, instance, connection);

				var varInfo = VarInfo.New(connectionType)
					.SetName(plcVarName);
				if (connectionType == ItemChoiceType1.derived)
				{
					varInfo.SetNameDerivedType(connection.DataTypeNameDerived);
				}

				variables.Add(varInfo);
			}
		}
		
		variableBuilder.AddVariables(variables);

		return variableBuilder;
	}

	/// <summary>
	/// Returns, in their original order, the connections whose type is in fromTypes and that have a
	/// MappingInfo entry. Callers can therefore index MappingInfo by these ids without a lookup
	/// failure. An empty fromTypes throws, and duplicate types are harmless because they collapse
	/// in the set.
	/// </summary>
	private static IEnumerable<FunctionConnectionPointDefinitionDto> GetMappedConnections(CodeGenInfoFunctionInstance instance, params FunctionConnectionPointTypeId[] fromTypes)
	{
		ArgumentNullException.ThrowIfNull(instance, nameof(instance));
		ArgumentNullException.ThrowIfNull(fromTypes, nameof(fromTypes));

		if (fromTypes.Length == 0)
		{
			throw new ArgumentException($"Length of " + nameof(fromTypes) + " cannot be <= 0.");
		}

		var hashConnectionTypes = new HashSet<FunctionConnectionPointTypeId>(fromTypes);
		var resultList = new List<FunctionConnectionPointDefinitionDto>();
		foreach (var connection in instance.Connections)
		{
			if (hashConnectionTypes.Contains(connection.Type) && instance.MappingInfo.ContainsKey(connection.Id))
			{
				resultList.Add(connection);
			}
		}

		return resultList;
	}

	/// <summary>
	/// Composition overload with the same filter and preconditions.
	/// </summary>
	private static IEnumerable<FunctionConnectionPointDefinitionDto> GetMappedConnections(CodeGenInfoFunctionCompositionInstance instance, params FunctionConnectionPointTypeId[] fromTypes)
	{
		ArgumentNullException.ThrowIfNull(instance, nameof(instance));
		ArgumentNullException.ThrowIfNull(fromTypes, nameof(fromTypes));

		if (fromTypes.Length == 0)
		{
			throw new ArgumentException($"Length of " + nameof(fromTypes) + " cannot be <= 0.");
		}

		var hashConnectionTypes = new HashSet<FunctionConnectionPointTypeId>(fromTypes);
		var resultList = new List<FunctionConnectionPointDefinitionDto>();
		foreach (var connection in instance.Connections)
		{
			if (hashConnectionTypes.Contains(connection.Type) && instance.MappingInfo.ContainsKey(connection.Id))
			{
				resultList.Add(connection);
			}
		}

		return resultList;
	}

	#endregion
}
