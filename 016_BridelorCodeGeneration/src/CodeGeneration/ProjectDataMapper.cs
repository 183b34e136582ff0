/*
 * Converts a plant's project model into the code-generation info tree that PLC code generation
 * reads. Map(plant) first collects every parameter of the plant, its hardware zones and their
 * sequences into one table keyed by id. It then builds the cross-sequence connection records and
 * bundles both into a PlantOverviewInfo. That overview is passed down into each hardware zone and
 * each sequence, where zones, steps, function instances, CMZs and operands are resolved against it
 * into fully qualified GVL variable names. Hierarchy info travels down the same path (plant, then
 * plant plus zone, then plant plus zone plus sequence name parts) and drives the naming.
 */
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Extensions;
using Calsavex.Shared.Types.Maybe;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Project.Build.Parser;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.CodeGeneration;

internal static class ProjectDataMapper
{
	/// <summary>
	/// Number of lamp slots that come before any zone lamps; each zone then takes two more slots.
	/// CalculateLampNumber and the CountBits of every sequence both read this value, so changing it
	/// shifts every zone's lamp indices and the bit count together.
	/// </summary>
	public const int CountLampsInternalUsage = 11;

	/// <summary>
	/// Entry point for a whole plant. The order of steps matters: the parameter table and the
	/// cross-sequence records must exist before PlantOverviewInfo.Create. That overview must exist
	/// before any hardware zone is mapped, because zones and sequences look up parameters,
	/// templates and cross-sequence variable names only through it.
	/// </summary>
	internal static CodeGenInfoPlant Map(ProjectItemCollectionPlant plant)
	{
		// This PlcOpen-compliant form becomes the first hierarchy part of every hardware zone and
		// sequence. The plant-level hierarchy built below and GetAllParameters use the raw name
		// from GetVariableName instead.
		var plantName = PlcCodeHelper.ToPlcOpenCompliantString(plant.PlantInfo.Name);

		// all parameters from plant and all sequences within all hardware zones
		var allParameters = GetAllParameters(plant);

		// Built from the plant's own CMZ collections only. ToLookupTable throws ArgumentException
		// if two CMZs share an id.
		var plantCmzLookupTable = Map(plant.CmzCollection);

		// Scans the sequences of all hardware zones, so a sender in one zone can be paired with a
		// receiver in another. Built before the overview because the overview is created from it.
		List<CodeGenCrossSequence> crossSequenceInfos = CreateCrossSequenceInfos(plant.HardwareZones);

		var overviewInfo = PlantOverviewInfo.Create(allParameters, crossSequenceInfos, plant);

		var hardwareZones = new List<CodeGenInfoHwZone>();
		foreach (ProjectItemCollectionHwInfo hwz in plant.HardwareZones)
		{
			// Each zone receives the same overview instance, so every sequence in the plant
			// resolves names against one shared parameter and template set.
			CodeGenInfoHwZone hwZone = Map(hwz, overviewInfo, plantCmzLookupTable, plantName);
			hardwareZones.Add(hwZone);
		}

		string plantVariableName = GetVariableName(plant);
		// A single-part hierarchy holding only the plant's raw name.
		var plantHierarchy = CodeGenHierarchyInfo.From(HierachyType.Plant, [plantVariableName]);

		// Parameters lists only the plant's own parameters. The plant's CMZs, however, resolve
		// parameter names against allParameters, which spans every level of the plant.
		var info = new CodeGenInfoPlant
		{
			Id = plant.PlantInfo.Id,
			Name = plant.PlantInfo.Name,
			Overview = overviewInfo,
			HwZones = hardwareZones,
			CrossSequenceConnectionInfos = crossSequenceInfos,
			Parameters = ToInfo(plant.ParameterCollection, plantHierarchy),
			Cmzs = ToInfoSet(plant.CmzCollection, allParameters, plantHierarchy),
			StartUpDelayMs = plant.PlantInfo.StartUpDelayMs
		};

		return info;
	}

	/// <summary>
	/// Produces one record for each step of type CrossSequenceSenderSetter in any sequence.
	/// Starting from that step, it follows ids through the plant-wide step table: the setter's
	/// Mapped id gives the sender getter, its CrossSequenceConnectedReceiver gives the receiver
	/// getter, and that getter's Mapped id gives the receiver setter. A dangling id throws
	/// KeyNotFoundException from the dictionary indexer.
	/// </summary>
	private static List<CodeGenCrossSequence> CreateCrossSequenceInfos(List<ProjectItemCollectionHwInfo> hardwareZones)
	{
		var codeGenInfos = new List<CodeGenCrossSequence>();

		CrossSequencePlantCodeInfos plantCodeInfo = CrossSequencePlantCodeInfoHelper.GetPlantCodeInfo(hardwareZones);

		foreach (ProjectItemCollectionHwInfo hwz in hardwareZones)
		{
			foreach (ProjectItemCollectionSequence seq in hwz.Sequences)
			{
				foreach (StepDto senderSetterStep in seq.StepCollection.Steps)
				{
					if (senderSetterStep.StepType == StepType.CrossSequenceSenderSetter)
					{
						// Looks up the sender setter again by its own id, so the record uses the
						// entry held in the plant-wide table.
						StepDto senderReceiverStep = plantCodeInfo.AllPlantSteps[senderSetterStep.Id];
						StepDto senderGetterStep = plantCodeInfo.AllPlantSteps[senderSetterStep.SpecificInfo.Mapped];
						StepDto receiverGetterStep = plantCodeInfo.AllPlantSteps[senderSetterStep.SpecificInfo.CrossSequenceConnectedReceiver];
						StepDto receiverSetterStep = plantCodeInfo.AllPlantSteps[receiverGetterStep.SpecificInfo.Mapped];
						// The shared variable is keyed by the receiver setter's step id, not by
						// the sender.
						ProjectVariableDescription variableInfo = plantCodeInfo.ReceiverSequenceVariables[receiverSetterStep.Id];

						var info = new CodeGenCrossSequence();
						// The parent is the sequence that holds the sender setter.
						// GetCrossSequenceSequenceNames later collects these names for receiver
						// zones.
						info.ParentSequenceName = seq.SequenceInfo.Name;
						info.ParentSequence = seq.SequenceInfo.Id;
						info.SenderSetterStepId = senderReceiverStep.Id;
						info.SenderGetterStepId = senderGetterStep.Id;
						info.ReceiverSetterStepId = receiverSetterStep.Id;
						info.ReceiverGetterStepId = receiverGetterStep.Id;
						// Each of the four steps contributes its own system zone id.
						// IsPartOfCsSystemZones is later checked against these ids.
						info.SenderSetterSystemZoneId = senderReceiverStep.SpecificInfo.ZoneCrossSequenceSenderSetter;
						info.SenderGetterSystemZoneId = senderGetterStep.SpecificInfo.ZoneCrossSequenceSenderGetter;
						info.ReceiverSetterSystemZoneId = receiverSetterStep.SpecificInfo.ZoneCrossSequenceReceiverSetter;
						info.ReceiverGetterSystemZoneId = receiverGetterStep.SpecificInfo.ZoneCrossSequenceReceiverGetter;
						info.VariableName = variableInfo.VariableName;

						codeGenInfos.Add(info);
					}
				}
			}
		}

		return codeGenInfos;
	}

	/// <summary>
	/// Collects parameters at three levels: the plant, each hardware zone, and each sequence. Each
	/// parameter is tagged with a hierarchy of one, two or three raw names. For example, plant P,
	/// zone H and sequence S give [P], [P, H] and [P, H, S].
	/// </summary>
	private static Dictionary<ParameterId, CodeGenInfoParameter> GetAllParameters(ProjectItemCollectionPlant plant)
	{
		string plcOpenPlantName = GetVariableName(plant);
		CodeGenHierarchyInfo parentInfo = CodeGenHierarchyInfo.From(HierachyType.Plant, [plcOpenPlantName]);

		List<CodeGenInfoParameter> parameters = new();

		parameters.AddRange(ToInfo(plant.ParameterCollection, parentInfo));

		foreach (ProjectItemCollectionHwInfo hwZone in plant.HardwareZones)
		{
			string plcOpenHwZoneName = GetVariableName(hwZone);
			CodeGenHierarchyInfo hwzParentInfo =
				CodeGenHierarchyInfo.From(HierachyType.HwZone, [plcOpenPlantName, plcOpenHwZoneName]);

			parameters.AddRange(ToInfo(hwZone.ParameterCollection, hwzParentInfo));

			foreach (ProjectItemCollectionSequence seq in hwZone.Sequences)
			{
				string plcOpenSqName = GetVariableName(seq);
				CodeGenHierarchyInfo sqParentInfo =
					CodeGenHierarchyInfo.From(HierachyType.Sequence, [plcOpenPlantName, plcOpenHwZoneName, plcOpenSqName]);

				parameters.AddRange(ToInfo(seq.ParameterCollection, sqParentInfo));
			}
		}

		// Dictionary.Add throws ArgumentException if the same ParameterId occurs twice anywhere in
		// the plant, so parameter ids must be unique plant-wide and not only within their level.
		Dictionary<ParameterId, CodeGenInfoParameter> dict = new();
		foreach (CodeGenInfoParameter param in parameters)
		{
			dict.Add(param.Id, param);
		}

		return dict;
	}

	/// <summary>
	/// These three overloads return the raw model name with no PlcOpen conversion. Hierarchies
	/// built from them can differ from those built from ToPlcOpenCompliantString.
	/// </summary>
	private static string GetVariableName(ProjectItemCollectionSequence seq)
	{
		return seq.SequenceInfo.Name;
	}

	private static string GetVariableName(ProjectItemCollectionHwInfo hwz)
	{
		return hwz.HardwareZoneInfo.Name;
	}

	private static string GetVariableName(ProjectItemCollectionPlant plant)
	{
		return plant.PlantInfo.Name;
	}

	/// <summary>
	/// Flattens every collection into a CMZ table keyed by id.
	/// </summary>
	private static Dictionary<CmzId, CmzDto> Map(List<CmzCollectionDto> collections)
	{
		return ToLookupTable(collections);
	}

	/// <summary>
	/// Flattens every collection in list order with no grouping by CMZ type. Sequences use this
	/// form, while plant and hardware zone CMZs are grouped by ToInfoSet.
	/// </summary>
	private static List<CodeGenInfoCmz> ToInfo(List<CmzCollectionDto> collections,
		Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter, CodeGenHierarchyInfo hierarchyInfo)
	{
		var infos = new List<CodeGenInfoCmz>();
		foreach (CmzCollectionDto collection in collections)
		{
			infos.AddRange(Map(collection, allPlantParameter, hierarchyInfo));
		}

		return infos;
	}

	/// <summary>
	/// Groups CMZs into three fixed buckets. Each bucket is present in the result, as an empty
	/// array when no collection of that type exists.
	/// </summary>
	private static CodeGenInfoSetCmz ToInfoSet(List<CmzCollectionDto> collections,
		Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter, CodeGenHierarchyInfo parentInfo)
	{
		var cmzInfos = new Dictionary<CmzType, List<CodeGenInfoCmz>>();
		cmzInfos.Add(CmzType.FatalFault, new());
		cmzInfos.Add(CmzType.GateFortressFault, new());
		cmzInfos.Add(CmzType.WarningFault, new());

		var info = new CodeGenInfoSetCmz
		{
			ParentInfo = parentInfo,
			CmzInfos = new Dictionary<CmzType, CodeGenInfoCmz[]>()
		};

		foreach (CmzCollectionDto collection in collections)
		{
			// Only the fatal, gate fortress and warning fault buckets exist. A collection with any
			// other CmzType throws KeyNotFoundException.
			cmzInfos[collection.CmzType].AddRange(Map(collection, allPlantParameter, parentInfo));
		}

		// The lists are copied into arrays only after all collections are merged, so CMZs of one
		// type from several collections stay in collection order.
		info.CmzInfos.Add(CmzType.FatalFault, cmzInfos[CmzType.FatalFault].ToArray());
		info.CmzInfos.Add(CmzType.GateFortressFault, cmzInfos[CmzType.GateFortressFault].ToArray());
		info.CmzInfos.Add(CmzType.WarningFault, cmzInfos[CmzType.WarningFault].ToArray());

		return info;
	}

	/// <summary>
	/// The two name tables are rebuilt on each call and shared by every CMZ of the collection. Each
	/// CodeGenInfoCmz therefore carries names for all plant parameters, not only for the one it is
	/// connected to.
	/// </summary>
	private static List<CodeGenInfoCmz> Map(CmzCollectionDto collection,
		Dictionary<ParameterId, CodeGenInfoParameter> allParameter, CodeGenHierarchyInfo parentInfo)
	{
		Dictionary<ParameterId, string> allParameterNames = GetParameterNames(allParameter);
		Dictionary<ParameterId, string> allParameterNamesFullGvl = GetParameterNamesFullGvl(allParameter);

		var list = new List<CodeGenInfoCmz>();
		foreach (CmzDto cmz in collection.Cmzs)
		{
			string plcOpenGvlType = HelperCmz.GetPlcOpenGVLName(cmz.CmzType);
			// Declaration prefix followed by the raw name. A prefix Q and the name Door give
			// QDoor.
			string variableName = $"{PlcCodeHelper.GetDeclarationPrefix(cmz.PlcOpenType)}{cmz.Name}";

			// FullVariableName joins the parent's GvlLastNamePart, an underscore, the GVL name for
			// the CMZ type, a dot and the variable name. For example, G, T and QDoor give
			// G_T.QDoor.
			var info = new CodeGenInfoCmz
			{
				Id = cmz.Id,
				Name = cmz.Name,
				VariableName = variableName,
				FullVariableName = $"{parentInfo.GvlLastNamePart}_{plcOpenGvlType}.{variableName}",
				PlcOpenType = cmz.PlcOpenType,
				DisplayText = cmz.DisplayText,
				ConnectedParameter = cmz.ConnectedParameter,
				ParameterWindowLower = cmz.ParameterWindowLower,
				ParameterWindowUpper = cmz.ParameterWindowUpper,
				CmzType = cmz.CmzType,
				ParameterMode = cmz.ParameterMode,
				AutoReset = cmz.AutoReset,
				ErrorDelay = cmz.ErrorDelay,
				ParameterVariableNames = allParameterNames,
				ParameterVariableFullGvlVariableNames = allParameterNamesFullGvl,
				Inverted = cmz.Inverted,
				ParentInfo = parentInfo
			};

			list.Add(info);
		}

		return list;
	}

	/// <summary>
	/// Projects the parameter table to plain names. It keeps the same keys, so a lookup by
	/// ParameterId works the same on both tables.
	/// </summary>
	private static Dictionary<ParameterId, string> GetParameterNames(
		Dictionary<ParameterId, CodeGenInfoParameter> allParameter)
	{
		var plantOverviewParameterNames = new Dictionary<ParameterId, string>();

		foreach (KeyValuePair<ParameterId, CodeGenInfoParameter> item in allParameter)
		{
			plantOverviewParameterNames.Add(item.Key, item.Value.Name);
		}

		return plantOverviewParameterNames;
	}

	/// <summary>
	/// Same projection, but to each parameter's fully qualified GVL variable name.
	/// </summary>
	private static Dictionary<ParameterId, string> GetParameterNamesFullGvl(
		Dictionary<ParameterId, CodeGenInfoParameter> allParameter)
	{
		var plantOverviewParameterNames = new Dictionary<ParameterId, string>();

		foreach (KeyValuePair<ParameterId, CodeGenInfoParameter> item in allParameter)
		{
			plantOverviewParameterNames.Add(item.Key, item.Value.FullGvlVariableName);
		}

		return plantOverviewParameterNames;
	}

	/// <summary>
	/// Add throws ArgumentException on a CmzId repeated across collections.
	/// </summary>
	private static Dictionary<CmzId, CmzDto> ToLookupTable(List<CmzCollectionDto> collections)
	{
		var result = new Dictionary<CmzId, CmzDto>();

		foreach (CmzCollectionDto collection in collections)
		{
			foreach (CmzDto cmz in collection.Cmzs)
			{
				result.Add(cmz.Id, cmz);
			}
		}

		return result;
	}

	/// <summary>
	/// Flattens every parameter collection in order, giving each parameter the same parent
	/// hierarchy.
	/// </summary>
	private static List<CodeGenInfoParameter> ToInfo(List<ParameterCollectionDto> collections,
		CodeGenHierarchyInfo parentInfo)
	{
		var list = new List<CodeGenInfoParameter>();
		foreach (ParameterCollectionDto collection in collections)
		{
			list.AddRange(ToInfo(collection, parentInfo));
		}

		return list;
	}

	/// <summary>
	/// Same flattening as ToInfo, but keyed by id. Add throws if an id appears in two collections.
	/// </summary>
	private static Dictionary<ParameterId, CodeGenInfoParameter> ToDict(List<ParameterCollectionDto> collections,
		CodeGenHierarchyInfo parentInfo)
	{
		var dictFinal = new Dictionary<ParameterId, CodeGenInfoParameter>();

		foreach (ParameterCollectionDto collection in collections)
		{
			foreach (KeyValuePair<ParameterId, CodeGenInfoParameter> item in ToDict(collection, parentInfo))
			{
				dictFinal.Add(item.Value.Id, item.Value);
			}
		}

		return dictFinal;
	}

	private static Dictionary<ParameterId, CodeGenInfoParameter> ToDict(ParameterCollectionDto collection,
		CodeGenHierarchyInfo parentInfo)
	{
		var dict = new Dictionary<ParameterId, CodeGenInfoParameter>();

		foreach (CodeGenInfoParameter item in ToInfo(collection, parentInfo))
		{
			dict.Add(item.Id, item);
		}

		return dict;
	}

	/// <summary>
	/// Adds every entry of second into first and returns first, so first is changed in place. A key
	/// present in both throws ArgumentException.
	/// </summary>
	private static Dictionary<ParameterId, CodeGenInfoParameter> Combine(
		Dictionary<ParameterId, CodeGenInfoParameter> first,
		Dictionary<ParameterId, CodeGenInfoParameter> second)
	{
		foreach (KeyValuePair<ParameterId, CodeGenInfoParameter> item in second)
		{
			first.Add(item.Value.Id, item.Value);
		}

		return first;
	}

	private static IEnumerable<CodeGenInfoParameter> ToInfo(ParameterCollectionDto collection,
		CodeGenHierarchyInfo parentInfo)
	{
		var list = new List<CodeGenInfoParameter>();
		foreach (ParameterDto param in collection.Parameters)
		{
			list.Add(ToInfo(param, parentInfo));
		}

		return list;
	}

	/// <summary>
	/// The GVL name comes from HelperNames using the hierarchy. The local name is the declaration
	/// prefix for the type plus the raw name. Name and PlcName both hold the raw name unchanged.
	/// </summary>
	private static CodeGenInfoParameter ToInfo(ParameterDto parameter, CodeGenHierarchyInfo parentInfo)
	{
		string gvlVariableName = HelperNames.ToGvlParameterVariableName(parameter, parentInfo);
		string localVariableName =
			$"{PlcCodeHelper.GetDeclarationPrefix(parameter.PlcOpenType)}{parameter.Name}";

		return new CodeGenInfoParameter
		{
			Id = parameter.Id,
			ParentInfo = parentInfo,
			Dto = parameter,
			Name = parameter.Name,
			PlcName = parameter.Name,
			PlcOpenType = parameter.PlcOpenType,
			FullGvlVariableName = gvlVariableName,
			VariableName = localVariableName,
			InitValue = parameter.InitialValue
		};
	}

	/// <summary>
	/// Flattens parameter-list collections in order under one hierarchy.
	/// </summary>
	private static List<CodeGenInfoParameterList> ToInfo(List<ParameterListCollectionDto> collections,
		CodeGenHierarchyInfo hierarchyInfo)
	{
		var list = new List<CodeGenInfoParameterList>();
		foreach (ParameterListCollectionDto collection in collections)
		{
			list.AddRange(Map(collection, hierarchyInfo));
		}

		return list;
	}

	private static IEnumerable<CodeGenInfoParameterList> Map(ParameterListCollectionDto collection,
		CodeGenHierarchyInfo hierarchyInfo)
	{
		var list = new List<CodeGenInfoParameterList>();
		foreach (ParameterListDto pars in collection.ParameterLists)
		{
			list.Add(Map(pars, hierarchyInfo));
		}

		return list;
	}

	/// <summary>
	/// The result carries only the hierarchy info; no field of the DTO is copied into it.
	/// </summary>
	private static CodeGenInfoParameterList Map(ParameterListDto parameterList,
		CodeGenHierarchyInfo hierachyInfo)
	{
		return new CodeGenInfoParameterList
		{
			ParentInfo = hierachyInfo
		};
	}

	private static Dictionary<ParameterListId, ParameterListDto> Map(
		List<ParameterListCollectionDto> parameterCollection)
	{
		return ToLookupTable(parameterCollection);
	}

	/// <summary>
	/// Add throws ArgumentException if a ParameterListId repeats across collections.
	/// </summary>
	private static Dictionary<ParameterListId, ParameterListDto> ToLookupTable(
		List<ParameterListCollectionDto> collections)
	{
		var result = new Dictionary<ParameterListId, ParameterListDto>();

		foreach (ParameterListCollectionDto collection in collections)
		{
			foreach (ParameterListDto parameterList in collection.ParameterLists)
			{
				result.Add(parameterList.Id, parameterList);
			}
		}

		return result;
	}

	/// <summary>
	/// Builds the hierarchy from the compliant plant and zone names. For example, P and H give [P,
	/// H], and each sequence then appends its own part. PlcName keeps the raw zone name, while the
	/// hardware addresses and auto-reset flags are copied unchanged from the zone info.
	/// </summary>
	private static CodeGenInfoHwZone Map(ProjectItemCollectionHwInfo hwz,
		PlantOverviewInfo plantOverviewInfo,
		Dictionary<CmzId, CmzDto> plantCmz,
		string variableParent)
	{
		string hwName = PlcCodeHelper.ToPlcOpenCompliantString(hwz.HardwareZoneInfo.Name);
		string[] hierarchyVariableParts = ConcatVarNames([variableParent], hwName);
		var hwzHierarchy =
			CodeGenHierarchyInfo.From(HierachyType.HwZone, hierarchyVariableParts);

		var sequences = new List<CodeGenInfoSequence>();
		foreach (ProjectItemCollectionSequence seq in hwz.Sequences)
		{
			sequences.Add(Map(seq, plantOverviewInfo, hwzHierarchy));
		}

		// Hardware zone CMZs are bucketed like the plant's, and their parameter names are resolved
		// against all plant parameters.
		CodeGenInfoSetCmz cmZCmzCmds = ToInfoSet(hwz.CmzCollection,
			plantOverviewInfo.AllPlantParameter, hwzHierarchy);

		var info = new CodeGenInfoHwZone
		{
			Id = hwz.HardwareZoneInfo.Id,
			HierachyInfo = hwzHierarchy,
			PlcName = hwz.HardwareZoneInfo.Name,
			Sequences = sequences,
			Cmzs = cmZCmzCmds,
			Parameters = ToInfo(hwz.ParameterCollection, hwzHierarchy),
			AutoResetHwZoneFatalFault = hwz.HardwareZoneInfo.AutoResetHwZoneFatalFault,
			AutoResetHwZoneGateFortressFault = hwz.HardwareZoneInfo.AutoResetHwZoneGateFortressFault,
			EocModeSafetyFunctionKeySwitchOn = hwz.HardwareZoneInfo.EocModeSafetyFunctionKeySwitchOn,
			ManualModeHardwareAddress = hwz.HardwareZoneInfo.ManualModeHardwareAddress,
			AutomaticModeHardwareAddress = hwz.HardwareZoneInfo.AutomaticModeHardwareAddress,
			SafetyFunctionHardwareAddress = hwz.HardwareZoneInfo.SafetyFunctionHardwareAddress,
			EmergencyStopRelayHardwareAddress = hwz.HardwareZoneInfo.EmergencyStopRelayHardwareAddress,
			FaultResetHardwareAddress = hwz.HardwareZoneInfo.FaultResetHardwareAddress,
			ReleaseHardwareAddress = hwz.HardwareZoneInfo.ReleaseHardwareAddress,
			LampTestHardwareAddress = hwz.HardwareZoneInfo.LampTestHardwareAddress,
			AutoLampHardwareAddress = hwz.HardwareZoneInfo.AutoLampHardwareAddress,
			SafetyGateLampHardwareAddress = hwz.HardwareZoneInfo.SafetyGateLampHardwareAddress,
			EmergencyStopLampHardwareAddress = hwz.HardwareZoneInfo.EmergencyStopLampHardwareAddress,
			EocLampHardwareAddress = hwz.HardwareZoneInfo.EocLampHardwareAddress
		};

		return info;
	}

	/// <summary>
	/// Maps one sequence. Several steps depend on earlier ones: zone numbers come before zone
	/// combis, the step order comes before steps, steps come before timer grouping and decision
	/// infos, and CMZ infos come before function instances, because Cmz mappings are looked up in
	/// that list.
	/// </summary>
	internal static CodeGenInfoSequence Map(ProjectItemCollectionSequence seq,
		PlantOverviewInfo plantOverviewInfo, CodeGenHierarchyInfo parent)
	{
		string variableName = PlcCodeHelper.ToPlcOpenCompliantString(seq.SequenceInfo.Name);
		string[] hierarchyVariableParts = ConcatVarNames(parent.HierachyVariableParts, variableName);
		CodeGenHierarchyInfo hierarchyInfo =
			CodeGenHierarchyInfo.From(HierachyType.Sequence, hierarchyVariableParts);

		(int countSeqInputs, int countSeqOutputs) = GetSequenceInfo(seq.ZoneCollection.Zones);

		// Numbers start at 1 and follow the order of the zone collection. They drive lamp indices,
		// HMI array indices and operand numbers.
		Dictionary<ZoneId, int> zoneNumbers = GetZoneNumbers(seq.ZoneCollection);

		var stepOrder = StepConnectionOrder.From(seq.LogicDiagram);

		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis = CreateZoneCombis(seq, zoneNumbers, plantOverviewInfo, hierarchyInfo);

		// Two bits per zone on top of the reserved lamp slots. With 3 zones this gives 11 + 6 =
		// 17, which covers the highest lamp pair index of 16 that CalculateLampNumber gives for
		// zone 3.
		int countBits = CountLampsInternalUsage + (zoneNumbers.Count * 2);

		var steps = Map(seq, stepOrder, hierarchyInfo);

		var timerSteps = GetRelatedTimerSteps(steps);

		var outputExtends = GetOutputExternals(zoneCombis);

		// The parser reads the logic diagram, and every decision step it returns must exist in
		// steps.
		List<CodeGenLogicDiagramDecisionInfo> decisionInfos = CreateDecisionInfos(seq.LogicDiagram, seq.StepCollection.DiagramRelations, steps);

		// Only this sequence's own CMZs, kept as a flat list. Function mappings of type Cmz can
		// resolve only these.
		var cmzInfos = Map(seq.CmzCollection, plantOverviewInfo.AllPlantParameter, hierarchyInfo);

		var seqFunctionInstances = GetFunctionInfo(seq, hierarchyInfo, plantOverviewInfo, zoneCombis, cmzInfos);
		var functionIoZones = GetFunctionIoZones(seqFunctionInstances, zoneCombis);

		// StepsInOrder maps each step a second time, so its objects are separate from those in
		// Steps. ParameterLists is always an empty list here.
		var info = new CodeGenInfoSequence
		{
			PlcName = seq.SequenceInfo.Name,
			HierachyInfo = hierarchyInfo,
			Id = seq.SequenceInfo.Id,
			Cmzs = cmzInfos,
			Parameters = ToInfo(seq.ParameterCollection, hierarchyInfo),
			AllPlantParameters = plantOverviewInfo.AllPlantParameter,
			FunctionIoZones = functionIoZones,
			FunctionInstances = seqFunctionInstances,
			FunctionLiteInstances = GetFunctionLiteInfo(seq, hierarchyInfo, plantOverviewInfo, zoneCombis, cmzInfos),
			FunctionCompositionInstances = GetFunctionCompositionInfo(seq, hierarchyInfo, plantOverviewInfo, zoneCombis, cmzInfos),
			FunctionInterfaces = plantOverviewInfo.FunctionInterfaces,
			FunctionsInCompositions = GetFunctionsUsedInCompositions(seq),
			Interlocks = Map(seq.InterlockCollection),
			IsExcluded = seq.IsExcluded,
			InterlockStored = seq.InterlockStored,
			MonitoringBufferLength = seq.MonitoringBufferLength,
			ZoneCombis = zoneCombis,
			ZoneNumbers = zoneNumbers,
			ZoneOperands = Map(seq.ZoneOperandCollection, zoneNumbers, stepOrder.StepNumbers, hierarchyInfo),
			StepNumbers = stepOrder.StepNumbers,
			Steps = steps,
			RelatedTimerSteps = timerSteps,
			OutputExtensionConnected = outputExtends,
			StepsInOrder = MapToOrdered(seq.StepCollection.Steps, stepOrder, hierarchyInfo),
			ParameterLists = new List<CodeGenInfoParameterList>(),
			CountSteps = seq.StepCollection.Steps.Count,
			CountInputs = countSeqInputs,
			CountOutputs = countSeqOutputs,
			CountBits = countBits,
			StepTimeMonitoringPersistent = seq.StepTimeMonitoringPersistent,
			DecisionInfos = decisionInfos
		};

		return info;
	}

	/// <summary>
	/// For each mapping of type SignalInOut, the mapping item's guid is read as a ZoneId. The first
	/// function instance that claims a zone keeps it, and zones that are not in this sequence are
	/// skipped.
	/// </summary>
	private static Dictionary<ZoneId, FunctionInstanceId> GetFunctionIoZones(List<CodeGenInfoFunctionInstance> functionInstances, Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis)
	{
		var functionIoZones = new Dictionary<ZoneId, FunctionInstanceId>();

		foreach (CodeGenInfoFunctionInstance instance in functionInstances)
		{
			foreach ((FunctionConnectionPointId _, CodeGenInfoFunctionMappingInfo value) in instance.MappingInfo)
			{
				CodeGenInfoFunctionMappingInfo mapping = value;
				if (value.MappingItemType == FunctionConnectionPointMappingItemType.SignalInOut)
				{
					var zoneId = new ZoneId(mapping.MappingItemId.Guid);
					if (!functionIoZones.ContainsKey(zoneId) && zoneCombis.ContainsKey(zoneId))
					{
						functionIoZones.Add(zoneId, instance.Id);
					}
				}
			}
		}

		return functionIoZones;
	}

	/// <summary>
	/// Reverses the extension links. The key is the extended target zone, and the value lists the
	/// zones that extend it. For example, zones A and B that both name C give {C: [A, B]}. An empty
	/// guid means no extension, and targets outside this sequence are ignored.
	/// </summary>
	private static Dictionary<ZoneId, List<CodeGenInfoZone>> GetOutputExternals(Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis)
	{
		var outputExtends = new Dictionary<ZoneId, List<CodeGenInfoZone>>();

		foreach (KeyValuePair<ZoneId, CodeGenInfoZoneCombi> kvp in zoneCombis)
		{
			CodeGenInfoZoneCombi combi = kvp.Value;

			if (!combi.ZoneInfo.SpecificInfo.ZoneOutExtension.Guid.IsEmpty())
			{
				ZoneId target = combi.ZoneInfo.SpecificInfo.ZoneOutExtension;

				if (zoneCombis.ContainsKey(target))
				{
					if (!outputExtends.ContainsKey(target))
					{
						outputExtends.Add(target, new());
					}

					outputExtends[target].Add(combi.ZoneInfo);
				}
			}
		}

		return outputExtends;
	}

	/// <summary>
	/// The result is keyed by timer zone. Zones without a timer step are absent, so callers must
	/// check for the key before indexing.
	/// </summary>
	internal static Dictionary<ZoneId, List<CodeGenInfoStep>> GetRelatedTimerSteps(Dictionary<StepId, CodeGenInfoStep> steps)
	{
		Dictionary<ZoneId, List<CodeGenInfoStep>> timerSteps = [];
		foreach (KeyValuePair<StepId, CodeGenInfoStep> kvp in steps)
		{
			CodeGenInfoStep step = kvp.Value;
			// Only Timer steps that have a timer zone are grouped. Several steps may share
			// one zone.
			if (step.SpecificInfo.StepType.Equals(StepType.Timer))
			{
				// ZoneTimer has a value only when the step's TimerZone guid was non-empty;
				// GetZoneMaybe makes that choice.
				if (step.SpecificInfo.ZoneTimer.HasValue)
				{
					ZoneId zoneKey = step.SpecificInfo.ZoneTimer.Value;
					if (!timerSteps.ContainsKey(zoneKey))
					{
						timerSteps.Add(zoneKey, new List<CodeGenInfoStep>());
					}

					timerSteps[zoneKey].Add(step);
				}
			}
		}

		return timerSteps;
	}

	/// <summary>
	/// Each instance's template is looked up in the plant-wide FunctionTemplates by TemplateId, so
	/// an unknown template throws KeyNotFoundException. The interface flags and connection points
	/// come from the template, while the mappings are resolved per instance.
	/// </summary>
	private static List<CodeGenInfoFunctionInstance> GetFunctionInfo(ProjectItemCollectionSequence seq,
		CodeGenHierarchyInfo parent, PlantOverviewInfo plantOverviewInfo,
		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis, List<CodeGenInfoCmz> cmz)
	{
		string globalSequenceName = parent.GvlLastNamePart;
		// Index 1 is the hardware zone part, so parent must have at least two parts. For example,
		// [P, H, S] gives GVL_H.
		string globalHwName = $"GVL_{parent.HierachyVariableParts[1]}";

		var functionInstanceInfos = new List<CodeGenInfoFunctionInstance>();

		foreach (FunctionInstanceDto dto in seq.FunctionInstanceCollection.Instances)
		{
			FunctionTemplateDto template = plantOverviewInfo.FunctionTemplates[dto.TemplateId];

			var functionInstanceInfo = new CodeGenInfoFunctionInstance
			{
				Id = dto.Id,
				FunctionTemplateId = template.Id,
				TemplateTypeName = template.Name,
				ParentInfo = parent,
				PlcName = dto.Name,
				SequenceGvlName = globalSequenceName,
				HardwareZoneGvlName = globalHwName,
				InterfaceIds = template.InterfaceIds,
				UseGlobalIf = template.UseGlobalIf,
				UseHwzIf = template.UseHwzIf,
				UseSequenceIf = template.UseSequenceIf,
				Connections = template.ConnectionPoints,
				MappingInfo = Map(seq, dto.Mappings, dto.ConnectionPointLinks, plantOverviewInfo, zoneCombis, cmz)
			};

			functionInstanceInfos.Add(functionInstanceInfo);
		}

		return functionInstanceInfos;
	}

	/// <summary>
	/// Builds one instance for each zone that has function-lite entries, and uses only the first
	/// entry of each zone. Its template comes from FunctionLiteTemplates. Only naming, connections
	/// and mappings are filled in.
	/// </summary>
	private static List<CodeGenInfoFunctionInstance> GetFunctionLiteInfo(ProjectItemCollectionSequence seq,
		CodeGenHierarchyInfo parent, PlantOverviewInfo plantOverviewInfo,
		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis, List<CodeGenInfoCmz> cmz)
	{
		string globalSequenceName = parent.GvlLastNamePart;
		string globalHwName = $"GVL_{parent.HierachyVariableParts[1]}";

		var functionInstanceInfos = new List<CodeGenInfoFunctionInstance>();

		foreach (KeyValuePair<ZoneId, CodeGenInfoZoneCombi> zc in zoneCombis)
		{
			CodeGenInfoZoneSpecific specific = zc.Value.ZoneInfo.SpecificInfo;
			if (specific.FunctionsLite.Count > 0)
			{
				FunctionInstanceDto firstOf = specific.FunctionsLite[0];
				FunctionTemplateDto template = plantOverviewInfo.FunctionLiteTemplates[firstOf.TemplateId];

				var functionInstanceInfo = new CodeGenInfoFunctionInstance
				{
					TemplateTypeName = template.Name,
					ParentInfo = parent,
					PlcName = firstOf.Name,
					SequenceGvlName = globalSequenceName,
					HardwareZoneGvlName = globalHwName,
					Connections = template.ConnectionPoints,
					MappingInfo = Map(seq, firstOf.Mappings, firstOf.ConnectionPointLinks, plantOverviewInfo, zoneCombis, cmz)
				};

				functionInstanceInfos.Add(functionInstanceInfo);
			}
		}

		return functionInstanceInfos;
	}

	/// <summary>
	/// Result keyed by composition instance id. If an id occurs twice, the first instance is kept
	/// and later ones are dropped.
	/// </summary>
	private static Dictionary<FunctionCompositionInstanceId, CodeGenInfoFunctionCompositionInstance> GetFunctionCompositionInfo(ProjectItemCollectionSequence seq,
		CodeGenHierarchyInfo parent, PlantOverviewInfo plantOverviewInfo,
		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis, List<CodeGenInfoCmz> cmz)
	{
		string globalSequenceName = parent.GvlLastNamePart;

		var functionInstanceInfos = new Dictionary<FunctionCompositionInstanceId, CodeGenInfoFunctionCompositionInstance>();

		foreach (FunctionCompositionInstanceDto dto in seq.FunctionCompositionInstanceCollection.Instances)
		{
			// Templates are resolved from the plant-wide FunctionCompositions. An unknown
			// TemplateId throws KeyNotFoundException.
			FunctionCompositionDto template = plantOverviewInfo.FunctionCompositions[dto.TemplateId];

			var functionInstanceInfo = new CodeGenInfoFunctionCompositionInstance
			{
				TemplateTypeName = template.Name,
				ParentInfo = parent,
				PlcName = dto.Name,
				SequenceGvlName = globalSequenceName,
				Receivers = dto.Receivers,
				Connections = template.ConnectionPoints,
				MappingInfo = Map(seq, dto.Mappings, plantOverviewInfo, zoneCombis, cmz)
			};

			if (!functionInstanceInfos.ContainsKey(dto.Id))
			{
				functionInstanceInfos.Add(dto.Id, functionInstanceInfo);
			}
		}

		return functionInstanceInfos;
	}

	/// <summary>
	/// Maps each function instance id to the first composition whose receivers list it. A function
	/// used by several compositions is recorded only under the first one.
	/// </summary>
	private static Dictionary<FunctionInstanceId, FunctionCompositionInstanceId> GetFunctionsUsedInCompositions(ProjectItemCollectionSequence seq)
	{
		var dict = new Dictionary<FunctionInstanceId, FunctionCompositionInstanceId>();

		foreach (FunctionCompositionInstanceDto composition in seq.FunctionCompositionInstanceCollection.Instances)
		{
			foreach (FunctionCompositionReceiverInstanceDto receiver in composition.Receivers)
			{
				foreach (FunctionInstanceId functionId in receiver.UsedFunctions)
				{
					if (!dict.ContainsKey(functionId))
					{
						dict.Add(functionId, composition.Id);
					}
				}
			}
		}

		return dict;
	}

	/// <summary>
	/// Resolves each mapping of a function instance to a fully qualified variable name. The CMZ
	/// table is built from the sequence's CMZ list; ToDictionary throws if two CMZs share an id.
	/// Two mappings on the same connection point throw at Add.
	/// </summary>
	private static Dictionary<FunctionConnectionPointId, CodeGenInfoFunctionMappingInfo> Map(
		ProjectItemCollectionSequence seq,
		IEnumerable<FunctionConnectionPointMappingDto> mappings,
		IEnumerable<FunctionConnectionLinkDto> connectionPointLinks,
		PlantOverviewInfo plantOverviewInfo,
		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis, List<CodeGenInfoCmz> cmz)
	{
		var dict = new Dictionary<FunctionConnectionPointId, CodeGenInfoFunctionMappingInfo>();

		var cmzDict = cmz.ToDictionary(item => item.Id);

		foreach (FunctionConnectionPointMappingDto mapping in mappings)
		{
			string fullVariableName = CreateMappingVariableName(seq, mapping, plantOverviewInfo, zoneCombis, cmzDict, connectionPointLinks.ToList());

			var info = new CodeGenInfoFunctionMappingInfo
			{
				PlcName = mapping.Name,
				FullPlcName = fullVariableName,
				ConnectionPointId = mapping.ConnectionPointId,
				MappingItemType = mapping.MappingItemType,
				MappingItemId = mapping.MappingItemId
			};

			dict.Add(mapping.ConnectionPointId, info);
		}

		return dict;
	}

	/// <summary>
	/// Same resolution for composition mappings, but without links, so the parameter id is always
	/// taken from the mapping itself.
	/// </summary>
	private static Dictionary<FunctionConnectionPointId, CodeGenInfoFunctionMappingInfo> Map(
		ProjectItemCollectionSequence seq,
		IEnumerable<FunctionCompositionConnectionPointMappingDto> mappings,
		PlantOverviewInfo plantOverviewInfo,
		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis, List<CodeGenInfoCmz> cmz)
	{
		var dict = new Dictionary<FunctionConnectionPointId, CodeGenInfoFunctionMappingInfo>();

		var cmzDict = cmz.ToDictionary(item => item.Id);

		foreach (FunctionCompositionConnectionPointMappingDto mapping in mappings)
		{
			string fullVariableName = CreateMappingVariableName(seq, mapping, plantOverviewInfo, zoneCombis, cmzDict);

			var info = new CodeGenInfoFunctionMappingInfo
			{
				PlcName = mapping.Name,
				FullPlcName = fullVariableName,
				ConnectionPointId = mapping.ConnectionPointId,
				MappingItemType = mapping.MappingItemType,
				MappingItemId = mapping.MappingItemId
			};

			dict.Add(mapping.ConnectionPointId, info);
		}

		return dict;
	}

	/// <summary>
	/// Chooses the name by mapping item type. Signals resolve through the zone combis, parameters
	/// through the plant-wide table, and CMZs through the sequence's CMZ list. A mapping item that
	/// is missing from its table throws KeyNotFoundException.
	/// </summary>
	private static string CreateMappingVariableName(ProjectItemCollectionSequence seq, FunctionConnectionPointMappingDto mapping, PlantOverviewInfo plantOverviewInfo,
		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis, Dictionary<CmzId, CodeGenInfoCmz> cmzLookup, List<FunctionConnectionLinkDto> connectionPointLinks)
	{

		if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.SignalOut))
		{
			// The mapping item's guid is read as a zone id and must belong to this sequence's
			// zones.
			var zoneId = new ZoneId(mapping.MappingItemId.Guid);
			return zoneCombis[zoneId].ZoneInfo.SpecificInfo.VirtualOutputFullyQualified;
		}
		else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.SignalIn))
		{
			var zoneId = new ZoneId(mapping.MappingItemId.Guid);
			return zoneCombis[zoneId].ZoneInfo.SpecificInfo.VirtualInputFullyQualified;
		}
		else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
		{
			// A link on the same connection point overrides the mapped parameter. For example, a
			// mapping to parameter X with a link to Y yields Y's GVL name.
			ParameterId parameterId = new ParameterId(mapping.MappingItemId.Guid);
			// ToDictionary throws ArgumentException if two links share a connection point.
			var link = connectionPointLinks.ToDictionary(item => item.ConnectionPointId);

			if (link.ContainsKey(mapping.ConnectionPointId))
			{
				parameterId = new ParameterId(link[mapping.ConnectionPointId].LinkTarget.Guid);
			}

			// A null GVL name becomes an empty string.
			return plantOverviewInfo.AllPlantParameter[parameterId].FullGvlVariableName ?? "";
		}
		else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Cmz))
		{
			var cmzId = new CmzId(mapping.MappingItemId.Guid);

			CodeGenInfoCmz cmz = cmzLookup[cmzId];
			string plcOpenCmzType = HelperCmz.GetPlcOpenName(cmz.CmzType);

			// Built from the raw sequence name. For example, sequence S, CMZ type name T and
			// variable V give GVL_S_T.V.
			return $"GVL_{seq.SequenceInfo.Name}_{plcOpenCmzType}.{cmz.VariableName}";
		}

		// Other mapping types, SignalInOut among them, give an empty string.
		return string.Empty;
	}


	/// <summary>
	/// Mirrors the overload above for composition mappings, but without the link redirect in the
	/// Parameter branch.
	/// </summary>
	private static string CreateMappingVariableName(ProjectItemCollectionSequence seq, FunctionCompositionConnectionPointMappingDto mapping, PlantOverviewInfo plantOverviewInfo,
		Dictionary<ZoneId, CodeGenInfoZoneCombi> zoneCombis, Dictionary<CmzId, CodeGenInfoCmz> cmzLookup)
	{
		if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.SignalOut))
		{
			var zoneId = new ZoneId(mapping.MappingItemId.Guid);
			return zoneCombis[zoneId].ZoneInfo.SpecificInfo.VirtualOutputFullyQualified;
		}
		else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.SignalIn))
		{
			var zoneId = new ZoneId(mapping.MappingItemId.Guid);
			return zoneCombis[zoneId].ZoneInfo.SpecificInfo.VirtualInputFullyQualified;
		}
		else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
		{
			var parameterId = new ParameterId(mapping.MappingItemId.Guid);
			return plantOverviewInfo.AllPlantParameter[parameterId].FullGvlVariableName ?? "";
		}
		else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Cmz))
		{
			var cmzId = new CmzId(mapping.MappingItemId.Guid);

			CodeGenInfoCmz cmz = cmzLookup[cmzId];
			string plcOpenCmzType = HelperCmz.GetPlcOpenName(cmz.CmzType);

			return $"GVL_{seq.SequenceInfo.Name}_{plcOpenCmzType}.{cmz.VariableName}";
		}

		return string.Empty;
	}

	private static List<CodeGenLogicDiagramDecisionInfo> CreateDecisionInfos(LogicDiagramDto dissolvedLogicDiagram, IEnumerable<StepDiagramRelationDto> diagramRelations, Dictionary<StepId, CodeGenInfoStep> steps)
	{
		List<LogicDiagramDecisionInfo> decisions = LogicDiagramDecisionParser.ParseDecisions(dissolvedLogicDiagram, diagramRelations);

		return Map(decisions, steps);
	}

	/// <summary>
	/// Each decision step must exist in steps. All five of its decision zone ids are read with
	/// Value, so the step is expected to carry every one of them. RelatedZones is a set, so
	/// repeated zone ids collapse into one entry.
	/// </summary>
	private static List<CodeGenLogicDiagramDecisionInfo> Map(List<LogicDiagramDecisionInfo> decisions, Dictionary<StepId, CodeGenInfoStep> steps)
	{
		var infos = new List<CodeGenLogicDiagramDecisionInfo>();

		foreach (LogicDiagramDecisionInfo decision in decisions)
		{
			CodeGenInfoStepSpecific stepSpecific = steps[decision.StepIdDecision].SpecificInfo;

			var info = new CodeGenLogicDiagramDecisionInfo
			{
				IsValid = decision.IsValid,

				StepIdDecision = decision.StepIdDecision,
				StepIdPath1 = decision.StepIdPath1,
				StepIdPath2 = decision.StepIdPath2,
				StepIdLastPath1 = decision.StepIdLastPath1,
				StepIdLastPath2 = decision.StepIdLastPath2,
				StepIdMergeStep = decision.StepIdMergeStep,

				ZoneIdPath1 = stepSpecific.ZoneDecisionPath1.Value,
				ZoneIdPath1Inv = stepSpecific.ZoneDecisionPath1Inv.Value,
				ZoneIdPath2 = stepSpecific.ZoneDecisionPath2.Value,
				ZoneIdPath2Inv = stepSpecific.ZoneDecisionPath2Inv.Value,
				ZoneIdXor = stepSpecific.ZoneDecisionXor.Value,

				RelatedZones = new HashSet<ZoneId>()
				{
					stepSpecific.ZoneDecisionPath1.Value,
					stepSpecific.ZoneDecisionPath1Inv.Value,
					stepSpecific.ZoneDecisionPath2.Value,
					stepSpecific.ZoneDecisionPath2Inv.Value,
					stepSpecific.ZoneDecisionXor.Value,
				}
			};

			infos.Add(info);
		}

		return infos;
	}

	/// <summary>
	/// InOut counts toward both totals, and other zone types count toward neither. For example, In,
	/// Out, InOut and MemorySet give 2 inputs and 2 outputs.
	/// </summary>
	private static (int countSeqInputs, int countSeqOutputs) GetSequenceInfo(IEnumerable<ZoneDto> zones)
	{
		// count inputs and outputs
		int countSeqInputs = 0;
		int countSeqOutputs = 0;
		foreach (ZoneDto zone in zones)
		{
			ZoneType type = zone.ZoneType;
			if (type == ZoneType.In)
				++countSeqInputs;
			else if (type == ZoneType.Out)
				++countSeqOutputs;
			else if (type == ZoneType.InOut)
			{
				++countSeqInputs;
				++countSeqOutputs;
			}
		}

		return (countSeqInputs, countSeqOutputs);
	}

	/// <summary>
	/// Builds one interlock set per source zone, with its name always set to None. Two interlocks
	/// with the same source zone throw ArgumentException at Add.
	/// </summary>
	private static CodeGenSequenceInterlocks Map(ZoneInterlockCollectionDto collection)
	{
		Dictionary<ZoneId, CodeGenInterlockSet> dict = new();
		foreach (ZoneInterlockDto interlock in collection.Interlocks)
		{
			ZoneId key = interlock.SourceZoneId;
			var set = new CodeGenInterlockSet
			{
				SourceZoneId = key,
				Name = "None",
				Values = interlock.Values.ToList()
			};

			dict.Add(key, set);
		}

		return new CodeGenSequenceInterlocks
		{
			InterlockSetsPerSourceByRow = dict
		};
	}

	/// <summary>
	/// Numbers zones consecutively from 1 in collection order; three zones get 1, 2 and 3. A
	/// repeated zone id throws at Add.
	/// </summary>
	private static Dictionary<ZoneId, int> GetZoneNumbers(ZoneCollectionDto collection)
	{
		var dict = new Dictionary<ZoneId, int>();

		var zoneNumber = 1;
		foreach (ZoneDto zone in collection.Zones)
		{
			dict.Add(zone.Id, zoneNumber++);
		}

		return dict;
	}

	/// <summary>
	/// Operands whose zone or step has no number are skipped silently. The variable name is the
	/// sequence's GvlName followed by the operand name.
	/// </summary>
	private static IEnumerable<CodeGenInfoZoneOperand> Map(
		ZoneOperandCollectionDto collection,
		Dictionary<ZoneId, int> zoneNumbers,
		Dictionary<StepId, int> stepNumbers,
		CodeGenHierarchyInfo parentInfo)
	{
		var list = new List<CodeGenInfoZoneOperand>();
		foreach (ZoneOperandDto operand in collection.Operands)
		{
			if (zoneNumbers.ContainsKey(operand.ZoneId) && stepNumbers.ContainsKey(operand.StepId))
			{
				string variableName = parentInfo.GvlName + operand.Name;

				var info = new CodeGenInfoZoneOperand
				{
					Id = operand.Id,
					OperandValue = operand.OperandValue,
					ZoneId = operand.ZoneId,
					StepId = operand.StepId,
					VariableName = variableName,
					ParentInfo = parentInfo,
					ZoneNumber = zoneNumbers[operand.ZoneId],
					StepNumber = stepNumbers[operand.StepId]
				};

				list.Add(info);
			}
		}

		return list;
	}

	internal static Dictionary<ZoneId, CodeGenInfoZoneCombi> CreateZoneCombis(ProjectItemCollectionSequence sequence,
		Dictionary<ZoneId, int> zoneNumbers, PlantOverviewInfo plantOverviewInfo, CodeGenHierarchyInfo parentInfo)
	{
		return CreateZoneCombis(sequence.ZoneCollection, zoneNumbers, plantOverviewInfo, parentInfo);
	}

	/// <summary>
	/// The lookup is built first, so ZoneMapped can refer to any zone in the same collection,
	/// whatever its position. A mapped id outside the collection, or an empty one, yields Nothing.
	/// </summary>
	internal static Dictionary<ZoneId, CodeGenInfoZoneCombi> CreateZoneCombis(ZoneCollectionDto collection,
		Dictionary<ZoneId, int> zoneNumbers, PlantOverviewInfo plantOverviewInfo, CodeGenHierarchyInfo parentInfo)
	{
		Dictionary<ZoneId, ZoneDto> zoneLookupTable = collection.Zones.ToDictionary(z => z.Id);
		var mapping = new Dictionary<ZoneId, CodeGenInfoZoneCombi>();

		foreach (ZoneDto zone in collection.Zones)
		{
			// zoneNumbers must contain every zone of the collection, or the indexer throws.
			var zoneNumber = zoneNumbers[zone.Id];

			ZoneSpecificInfoDto specific = zone.SpecificInfo;

			Maybe<(ZoneDto, int)> zoneMaybe = Maybe.Nothing<(ZoneDto, int)>();
			if (zoneLookupTable.ContainsKey(specific.ZoneMapped))
			{
				var zoneMapped = zoneNumbers[specific.ZoneMapped];
				zoneMaybe = (zoneLookupTable[specific.ZoneMapped], zoneMapped);
			}

			CodeGenInfoZoneCombi info = ToZoneCombi(zoneNumber, zone, plantOverviewInfo, parentInfo, zoneMaybe);
			mapping.Add(zone.Id, info);
		}

		return mapping;
	}

	/// <summary>
	/// The specific info is built first because the zone info embeds it. Both steps receive the
	/// same mapped zone.
	/// </summary>
	internal static CodeGenInfoZoneCombi ToZoneCombi(int zoneNumber, ZoneDto zone, PlantOverviewInfo plantOverviewInfo,
		CodeGenHierarchyInfo parentInfo, Maybe<(ZoneDto, int)> mapped)
	{
		var zoneSpecificInfo = ToZoneSpecificInfo(zoneNumber, zone, parentInfo, plantOverviewInfo, mapped);

		var info = new CodeGenInfoZoneCombi
		{
			Id = zone.Id,
			ZoneInfo = ToInfo(zone, zoneSpecificInfo, zoneNumber, parentInfo, mapped)
		};

		return info;
	}

	/// <summary>
	/// Steps are keyed by id, and each step's number comes from the step connection order. Every
	/// step must have an entry in StepNumbers.
	/// </summary>
	private static Dictionary<StepId, CodeGenInfoStep> Map(ProjectItemCollectionSequence seq,
		StepConnectionOrder stepOrder, CodeGenHierarchyInfo hierarchyInfo)
	{
		IReadOnlyList<StepDto> steps = seq.StepCollection.Steps;

		var result = new Dictionary<StepId, CodeGenInfoStep>();
		var stepNumber = 1;

		foreach (StepDto step in steps)
		{
			stepNumber = stepOrder.StepNumbers[step.Id];
			result.Add(step.Id, Map(step, stepNumber, hierarchyInfo));
		}

		return result;
	}

	/// <summary>
	/// An empty guid means no zone is set and becomes Nothing. Any other id is wrapped unchanged.
	/// </summary>
	private static Maybe<ZoneId> GetZoneMaybe(ZoneId zoneId)
	{
		if (zoneId.Guid.IsEmpty())
		{
			return Maybe.Nothing<ZoneId>();
		}

		return Maybe.From(zoneId);
	}

	/// <summary>
	/// Step number N goes into slot N-1 of an array sized to the step count. The numbers are
	/// therefore expected to run from 1 to the count without repeats. A number outside that range
	/// throws IndexOutOfRangeException, and a gap leaves a null slot.
	/// </summary>
	private static CodeGenInfoStep[] MapToOrdered(IEnumerable<StepDto> steps, StepConnectionOrder stepOrder,
		CodeGenHierarchyInfo hierarchyInfo)
	{
		var result = new CodeGenInfoStep[steps.Count()];

		foreach (StepDto step in steps)
		{
			var index = stepOrder.StepNumbers[step.Id];
			CodeGenInfoStep mapped = Map(step, index, hierarchyInfo);

			result[index - 1] = mapped;
		}

		return result;
	}

	/// <summary>
	/// The variable name is the parent's GvlName plus the step name. Convert.ToInt32 throws
	/// OverflowException when a timeout lies outside the Int32 range.
	/// </summary>
	internal static CodeGenInfoStep Map(StepDto from, int no, CodeGenHierarchyInfo parentInfo)
	{
		var to = new CodeGenInfoStep
		{
			ParentInfo = parentInfo,
			Id = from.Id,
			No = no,
			Name = from.Name,
			VariableName = parentInfo.GvlName + from.Name,
			PlcStepTimeoutMs = Convert.ToInt32(from.PlcStepTimeoutMs),
			PlcStepTimeoutAdditionalMs = Convert.ToInt32(from.PlcStepTimeoutAdditionalMs),
			PlcStepTimeoutDisable = from.PlcStepTimeoutDisable,
			IsEoc = from.PlcEndOfCycle,
			SpecificInfo = Map(from.SpecificInfo)
		};

		return to;
	}

	/// <summary>
	/// Empty guids become Nothing for the jump target, timer parameter and every zone reference.
	/// The timer value is formatted as a PLC time literal, so 500 becomes T#500MS.
	/// </summary>
	private static CodeGenInfoStepSpecific Map(StepSpecificInfoDto item)
	{
		Maybe<StepId> jumpDest = item.JumpDestination.Guid.IsEmpty()
			? Maybe.Nothing<StepId>()
			: Maybe.From(item.JumpDestination);

		Maybe<ParameterId> timerParameter = item.TimerParameter.Guid.IsEmpty()
			? Maybe.Nothing<ParameterId>()
			: Maybe.From(item.TimerParameter);

		var info = new CodeGenInfoStepSpecific
		{
			TimerParameter = timerParameter,
			JumpDestination = jumpDest,
			StepType = item.StepType,
			RelatedStep = item.StepId,
			PlcFormattedTimerValue = $"T#{item.TimerValue}MS",
			ZoneTimer = GetZoneMaybe(item.TimerZone),
			ZoneDecisionPath1 = GetZoneMaybe(item.ZoneDecisionPath1),
			ZoneDecisionPath1Inv = GetZoneMaybe(item.ZoneDecisionPath1Inv),
			ZoneDecisionPath2 = GetZoneMaybe(item.ZoneDecisionPath2),
			ZoneDecisionPath2Inv = GetZoneMaybe(item.ZoneDecisionPath2Inv),
			ZoneDecisionXor = GetZoneMaybe(item.ZoneDecisionXor),
		};

		return info;
	}

	internal static CodeGenInfoZoneSpecific ToZoneSpecificInfo(int zoneNumber, ZoneDto zone,
		CodeGenHierarchyInfo parentInfo,
		PlantOverviewInfo plantOverviewInfo, Maybe<(ZoneDto, int)> mapped)
	{
		ZoneSpecificInfoDto specific = zone.SpecificInfo;

		// The upper window limit maps to the positive name and the lower limit to the negative
		// name. Each is Nothing when the helper finds no parameter.
		Maybe<string> parameterGvlNamePositive =
			HelperNames.ToGvlParameterVariableName(specific.WindowParameterUpperLimit,
				plantOverviewInfo.AllPlantParameter);
		Maybe<string> parameterGvlNameNegative =
			HelperNames.ToGvlParameterVariableName(specific.WindowParameterLowerLimit,
				plantOverviewInfo.AllPlantParameter);

		Maybe<string> inputGvlName =
			HelperNames.ToGvlParameterVariableName(specific.InputAnalogSetpointParameter,
				plantOverviewInfo.AllPlantParameter);
		Maybe<PlcOpenSimpleDataTypes> inputDataType =
			HelperParameter.ToGvlParameterVariableType(specific.InputAnalogSetpointParameter,
				plantOverviewInfo.AllPlantParameter);

		// In Parameter mode, the input name is replaced by InputParameter's GVL name, while
		// inputDataType still describes the analog setpoint parameter.
		if (specific.InputMode == ZoneSignalMode.Parameter)
		{
			inputGvlName =
				HelperNames.ToGvlParameterVariableName(specific.InputParameter, plantOverviewInfo.AllPlantParameter);
		}

		Maybe<string> outputGvlName =
			HelperNames.ToGvlParameterVariableName(specific.OutputAnalogSetpointParameter,
				plantOverviewInfo.AllPlantParameter);
		Maybe<PlcOpenSimpleDataTypes> outputDataType =
			HelperParameter.ToGvlParameterVariableType(specific.OutputAnalogSetpointParameter,
				plantOverviewInfo.AllPlantParameter);
		// The output side follows the same rule: the name may switch to OutputParameter, while the
		// data type stays that of the analog setpoint parameter.
		if (specific.OutputMode == ZoneSignalMode.Parameter)
		{
			outputGvlName =
				HelperNames.ToGvlParameterVariableName(specific.OutputParameter, plantOverviewInfo.AllPlantParameter);
		}

		(Maybe<string> firstOut, Maybe<string> secondOut) =
			HelperNames.GetVirtualConnections(zone, mapped);

		// A missing virtual connection becomes an empty string. Its fully qualified name then ends
		// in _IOs. with nothing after it, whereas G and X give G_IOs.X.
		var dictF = firstOut.HasValue ? firstOut.Value : String.Empty;
		var dictS = secondOut.HasValue ? secondOut.Value : String.Empty;

		// TempOutputVariable appends the zone number to the helper prefix. An empty or null
		// OutputGroup becomes Nothing, and the extension link is stored as ZoneOutExtension for
		// GetOutputExternals.
		var info = new CodeGenInfoZoneSpecific
		{
			ParameterGvlNamePositive = parameterGvlNamePositive,
			ParameterGvlNameNegative = parameterGvlNameNegative,
			CrossSequenceVariable =
				GetCrossSequenceVariable(zone.Id, plantOverviewInfo.CrossSequenceVariableNames),
			UniqueCrossSequenceSenderSequenceNames = GetCrossSequenceSequenceNames(zone.Id, zone.SystemZoneType,
				plantOverviewInfo.CrossSequenceConnectionInfos),

			ParameterInputGvlName = inputGvlName,
			ParameterInputDataType = inputDataType,
			ParameterInput = specific.InputAnalogSetpointParameter,
			ParameterOutputGvlName = outputGvlName,
			ParameterOutput = specific.OutputAnalogSetpointParameter,
			ParameterOutputDataType = outputDataType,

			InputAnalogFunction = specific.InputAnalogFunction,
			InputAnalogSetpoint = specific.InputAnalogSetpoint,
			TempOutputVariable = $"{HelperNames.XOutputTempZVariable}{zoneNumber}",

			InputMode = specific.InputMode,
			VirtualInput = dictF,
			VirtualInputFullyQualified = parentInfo.GvlLastNamePart + "_IOs." + dictF,
			VirtualInputInverted = specific.VirtualInputInverted,
			VirtualInputDelay = specific.VirtualInputDelay,
			InputDescription = specific.InputDescription,

			OutputMode = specific.OutputMode,
			VirtualOutput = dictS,
			VirtualOutputFullyQualified = parentInfo.GvlLastNamePart + "_IOs." + dictS,
			OutputDescription = specific.OutputDescription,
			OutputGroup = string.IsNullOrEmpty(specific.OutputGroup) ? Maybe.Nothing<string>() : specific.OutputGroup,
			OutputDistribution = specific.OutputDistribution,
			OutputDistributionStored = specific.OutputDistributionStored,

			ZoneMapped = specific.ZoneMapped,
			ZoneOutExtension = specific.ZoneExtends,

			DecisionCriteria = specific.DecisionCriteria,
			DecisionPathParameter = specific.DecisionPathParameter,
			DecisionPathZone = specific.DecisionPathZone,
			DecisionPathZoneInverted = specific.DecisionPathZoneInverted,
			DecisionVariableSource = specific.DecisionVariableSource,
			DecisionVariableId = specific.DecisionVariableId,

			DeclarationAsHardwareInput = specific.DeclarationAsHardwareInput,
			DeclarationAsHardwareOutput = specific.DeclarationAsHardwareOutput,

			GhostMode = specific.GhostMode,
			GhostModeDelay = specific.GhostModeDelay,

			FunctionsLite = specific.FunctionsLite
		};

		return info;
	}

	/// <summary>
	/// Zones with a cross-sequence variable get it under the global GVL; the name V gives
	/// GVL_Global.V. Other zones get Nothing.
	/// </summary>
	private static Maybe<string> GetCrossSequenceVariable(ZoneId id, Dictionary<ZoneId, string> crossSequenceVariableNames)
	{
		return crossSequenceVariableNames.ContainsKey(id)
			? $"GVL_Global.{crossSequenceVariableNames[id]}"
			: Maybe.Nothing<string>();
	}

	/// <summary>
	/// Only receiver getter and receiver setter system zones collect names. The result is the set
	/// of parent sequence names from every cross-sequence record that lists this zone among its
	/// system zones, so a zone fed by two senders in one sequence yields that name once.
	/// </summary>
	private static HashSet<string> GetCrossSequenceSequenceNames(ZoneId id, SystemZoneType sysZoneType,
		List<CodeGenCrossSequence> crossSequenceConnectionInfos)
	{
		HashSet<string> sequenceNames = [];
		if (sysZoneType == SystemZoneType.CrossSequenceReceiverGetter ||
			sysZoneType == SystemZoneType.CrossSequenceReceiverSetter)
		{
			foreach (CodeGenCrossSequence info in crossSequenceConnectionInfos)
			{
				if (info.IsPartOfCsSystemZones(id))
				{
					if (!sequenceNames.Contains(info.ParentSequenceName))
					{
						sequenceNames.Add(info.ParentSequenceName);
					}
				}
			}
		}

		return sequenceNames;
	}

	private static CodeGenInfoZone ToInfo(ZoneDto item, CodeGenInfoZoneSpecific specific, int zoneNumber,
		CodeGenHierarchyInfo parentInfo, Maybe<(ZoneDto, int)> mapped)
	{
		// The variable name is inverted relative to its meaning: it is true only for zones that do
		// have a system type, and it feeds IsSystemZone.
		var isNotSystemZone = item.SystemZoneType != SystemZoneType.Undefined;
		// The decision, decision path and driver flags are always false when the zone info is
		// built here.
		var isDecision = false;
		var isDecisionPath = false;
		var isDriverConnected = false;

		string hmiButtonVariableName = CreateHmiButtonVariableName(item, mapped);

		// Zone 1 gets lamp 11 and pair 12, and zone 2 gets 13 and 14, so each zone takes the two
		// slots after the reserved ones.
		int lampIndex = CalculateLampNumber(CountLampsInternalUsage, zoneNumber);
		int pairLampIndex = lampIndex + 1;

		// The HMI feedback arrays are zero-based, so zone number 1 reads index 0. The button's
		// fully qualified name places it under the sequence's _HMI GVL.
		var info = new CodeGenInfoZone
		{
			Id = item.Id,
			Name = item.Name,
			Type = item.ZoneType,
			IsSystemZone = isNotSystemZone,
			IsADecisionPath = isDecisionPath,
			IsDecision = isDecision,
			IsDriverConnected = isDriverConnected,
			ZoneValueIndex = item.ZoneMatrixIndex,
			LampIndex = lampIndex,
			LampPairIndex = pairLampIndex,
			PairCheck = item.PairCheck,
			PairCheckGroup = item.PairCheckGroup,
			HmiButton = item.HmiButton,
			HmiButtonText = item.HmiButtonText,
			HmiDisplayText = item.HmiDisplayText,
			HmiButtonVariable = hmiButtonVariableName,
			HmiButtonVariableFullyQualified = parentInfo.GvlLastNamePart + "_HMI." + hmiButtonVariableName,
			HmiInputFeedBackVariableFullyQualified =
				$"{parentInfo.GvlLastNamePart}_HMI.{HelperNames.AHmiInputZoneActiveVariable}[{zoneNumber - 1}]",
			HmiOutputFeedBackVariableFullyQualified =
				$"{parentInfo.GvlLastNamePart}_HMI.{HelperNames.AHmiOutputZoneActiveVariable}[{zoneNumber - 1}]",
			SystemZoneType = item.SystemZoneType,
			ParentInfo = parentInfo,
			SpecificInfo = specific
		};

		return info;
	}

	/// <summary>
	/// Equal to 2 * zoneNumber + countLampsInternal - 2. With 11 reserved slots, zone 3 gives 5 +
	/// 10 = 15.
	/// </summary>
	internal static int CalculateLampNumber(int countLampsInternal, int zoneNumber)
	{
		return (2 * zoneNumber - 1) + (countLampsInternal - 1);
	}

	/// <summary>
	/// Builds the manual-button name from the zone name and a suffix chosen by type. MemorySet zone
	/// Door gives xManBtn_Door_MemSet, and MemoryReset gives xManBtn_Door_MemReset. An
	/// InputInverted zone with a mapped zone named Door gives xManBtn_Door_Inv; without one, it
	/// uses its own name with no suffix.
	/// </summary>
	public static string CreateHmiButtonVariableName(ZoneDto zone, Maybe<(ZoneDto, int)> mapped)
	{
		var zoneTypeName = String.Empty;

		// Only the two memory types set a suffix. The other listed types, and any type not listed,
		// leave it empty.
		switch (zone.ZoneType)
		{
			case ZoneType.In:
			case ZoneType.Out:
			case ZoneType.InOut:
				break;
			case ZoneType.MemorySet:
				zoneTypeName = "_MemSet";
				break;
			case ZoneType.MemoryReset:
				zoneTypeName = "_MemReset";
				break;
			case ZoneType.InputInverted:
				break;
		}

		if (mapped.HasValue && zone.ZoneType == ZoneType.InputInverted)
		{
			return $"xManBtn_{mapped.Value.Item1.Name}_Inv";
		}
		else
		{
			return $"xManBtn_{zone.Name}{zoneTypeName}";
		}
	}

	/// <summary>
	/// Returns a new array with the extra name appended; ["P"] and H give ["P", "H"]. The input
	/// sequence is left unchanged.
	/// </summary>
	public static string[] ConcatVarNames(IEnumerable<string> rootElements, string additionalVarName)
	{
		return rootElements.Concat(new[] { additionalVarName }).ToArray();
	}
}
