/*
 * Turns old-format driver records into function instance entities. Map walks the drivers, and Find
 * picks a template by exact name from the installed libraries; drivers with no matching template
 * are dropped. The private Map builds the entity from the driver and that template. Each
 * CreateMappings overload turns one kind of item (inputs, outputs, driver parameters, CMZs,
 * in-scope parameters) into connection-point mappings, and all of them resolve connection points
 * by name through FindConnection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Core;
using Bridelor.CodeGeneration;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.Types;

namespace GarreZa.Project.Upgrade.UpgradeFromOld;

internal static class DriverMappingHelper
{
	/// <summary>
	/// The result keeps the order of drivers but can be shorter, since a driver without a template
	/// adds nothing; an empty drivers list gives an empty result.
	/// </summary>
	public static List<FunctionInstanceEntity> Map(List<BridelorCreatorDriver> drivers, List<BridelorCreatorParameter> parametersInScope, List<FunctionLibraryInstanceDto> installedLibs)
	{
		List<FunctionInstanceEntity> list = new List<FunctionInstanceEntity>();
		foreach (BridelorCreatorDriver driver in drivers)
		{
			FunctionTemplateDto? template = Find(installedLibs, driver);
			if (template != null)
			{
				list.Add(Map(driver, parametersInScope, template));
			}
		}
		return list;
	}

	private static FunctionTemplateDto? Find(List<FunctionLibraryInstanceDto> installedLibs, BridelorCreatorDriver driver)
	{
		// Template names are compared ordinally, so the match is case-sensitive. If several
		// libraries hold the name, the earliest library in installedLibs wins.
		FunctionLibraryInstanceDto? library = installedLibs.FirstOrDefault((FunctionLibraryInstanceDto installedLib) => installedLib.Templates.Any((FunctionTemplateDto template) => template.Name.Equals(driver.Name, StringComparison.Ordinal)));
		if (library != null)
		{
			// First cannot throw here, because the library was chosen for having a template with
			// this name; it returns the earliest such template in that library.
			return library.Templates.First((FunctionTemplateDto template) => template.Name.Equals(driver.Name, StringComparison.Ordinal));
		}
		return null;
	}

	private static FunctionInstanceEntity Map(BridelorCreatorDriver driver, List<BridelorCreatorParameter> sequenceParameters, FunctionTemplateDto driverTemplate)
	{
		FunctionInstanceEntity functionInstanceEntity = new FunctionInstanceEntity();
		// The instance id reuses the driver's own ID rather than creating a new one.
		functionInstanceEntity.Id = new FunctionInstanceId(driver.ID);
		functionInstanceEntity.TemplateId = driverTemplate.Id;
		functionInstanceEntity.Name = driver.FriendlyName;
		functionInstanceEntity.Description = driver.Description;
		functionInstanceEntity.Mappings = new List<FunctionConnectionPointMappingEntity>();
		// Mappings are appended in a fixed order: inputs, outputs, driver parameters, CMZs, then
		// the in-scope parameters. The element type of each list decides which CreateMappings
		// overload runs.
		functionInstanceEntity.Mappings.AddRange(CreateMappings(driver.Inputs.ToList(), driverTemplate));
		functionInstanceEntity.Mappings.AddRange(CreateMappings(driver.Outputs.ToList(), driverTemplate));
		functionInstanceEntity.Mappings.AddRange(CreateMappings(driver.Parameters.ToList(), driverTemplate));
		functionInstanceEntity.Mappings.AddRange(CreateMappings(driver.CMZs.ToList(), driverTemplate));
		// The same in-scope parameter list is applied to every driver, and each parameter is
		// matched against this driver's template.
		functionInstanceEntity.Mappings.AddRange(CreateMappings(sequenceParameters.ToList(), driverTemplate));
		return functionInstanceEntity;
	}

	/// <summary>
	/// This overload adds a mapping only when the parameter has a zone and the template has a
	/// connection point named after the linked driver input or output. The mapping records the
	/// zone's ID with type Parameter.
	/// </summary>
	private static List<FunctionConnectionPointMappingEntity> CreateMappings(List<BridelorCreatorParameter> sequenceParameters, FunctionTemplateDto driverTemplate)
	{
		List<FunctionConnectionPointMappingEntity> list = new List<FunctionConnectionPointMappingEntity>();
		foreach (BridelorCreatorParameter sequenceParameter in sequenceParameters)
		{
			FunctionConnectionPointMappingItemType type = FunctionConnectionPointMappingItemType.Parameter;
			var (zone, nameConnection) = FindZone(sequenceParameter);
			if (!zone.HasValue)
			{
				continue;
			}
			FunctionConnectionPointDefinitionDto? functionConnectionPointDefinitionDto = FindConnection(nameConnection, driverTemplate);
			if (functionConnectionPointDefinitionDto != null)
			{
				FunctionConnectionPointMappingEntity functionConnectionPointMappingEntity = new FunctionConnectionPointMappingEntity();
				functionConnectionPointMappingEntity.ConnectionPointId = functionConnectionPointDefinitionDto.Id;
				functionConnectionPointMappingEntity.MappingItemType = type;
				functionConnectionPointMappingEntity.MappingItemId = new FunctionConnectionPointMappingItemId(zone.Value.ID);
				list.Add(functionConnectionPointMappingEntity);
			}
		}
		return list;
	}

	/// <summary>
	/// The input side is checked first and the output side second. When both sides have a zone, the
	/// output's name and zone overwrite the input's. A null parameter, or one with neither link,
	/// returns Nothing and an empty name.
	/// </summary>
	private static (Maybe<BridelorCreatorZoneBase>, string) FindZone(BridelorCreatorParameter? par)
	{
		Maybe<BridelorCreatorZoneBase> zone = Maybe.Nothing<BridelorCreatorZoneBase>();
		string item = string.Empty;
		if (par?.DriverInput?.ZoneOut is BridelorCreatorZoneBase bridelorCreatorZoneBase)
		{
			// The name is read through the BridelorCreatorDriverBase type, so the connection point
			// is looked up by the linked driver item's Name.
			item = ((BridelorCreatorDriverBase)par.DriverInput)?.Name;
			zone = bridelorCreatorZoneBase;
		}
		if (par?.DriverOutput?.ZoneIn is BridelorCreatorZoneBase bridelorCreatorZoneBase2)
		{
			item = ((BridelorCreatorDriverBase)par.DriverOutput)?.Name;
			zone = bridelorCreatorZoneBase2;
		}
		return (zone, item);
	}

	private static FunctionConnectionPointDefinitionDto? FindConnection(string nameConnection, FunctionTemplateDto driverTemplate)
	{
		// Returns null when no connection point has this name, and the first one when names
		// repeat. The comparison uses InvariantCulture, unlike the ordinal template lookup in
		// Find.
		return driverTemplate.ConnectionPoints.FirstOrDefault((FunctionConnectionPointDefinitionDto cp) => cp.Name.Equals(nameConnection, StringComparison.InvariantCulture));
	}

	/// <summary>
	/// Each CMZ is matched by its Name and mapped to its Guid with type Parameter; entries whose
	/// CMZ is null are skipped.
	/// </summary>
	private static List<FunctionConnectionPointMappingEntity> CreateMappings(List<BridelorCreatorDriverCMZ> cmzs, FunctionTemplateDto driverTemplate)
	{
		List<FunctionConnectionPointMappingEntity> list = new List<FunctionConnectionPointMappingEntity>();
		foreach (BridelorCreatorDriverCMZ cmz in cmzs)
		{
			if (cmz.CMZ != null)
			{
				FunctionConnectionPointMappingEntity item = CreateMapping(cmz.CMZ.Name, cmz.CMZ.Guid, FunctionConnectionPointMappingItemType.Parameter, driverTemplate);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Null entries, and entries whose Parameter is null, are skipped. The rest map by the
	/// parameter's Name to its ID.
	/// </summary>
	private static List<FunctionConnectionPointMappingEntity> CreateMappings(List<BridelorCreatorDriverParameter> parameters, FunctionTemplateDto driverTemplate)
	{
		List<FunctionConnectionPointMappingEntity> list = new List<FunctionConnectionPointMappingEntity>();
		foreach (BridelorCreatorDriverParameter parameter in parameters)
		{
			if (parameter != null && parameter.Parameter != null)
			{
				FunctionConnectionPointMappingEntity item = CreateMapping(parameter.Parameter.Name, parameter.Parameter.ID, FunctionConnectionPointMappingItemType.Parameter, driverTemplate);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// An output is looked up by its own Name and mapped to the ID of its ZoneIn with type
	/// SignalOut. Outputs without a ZoneIn are skipped.
	/// </summary>
	private static List<FunctionConnectionPointMappingEntity> CreateMappings(List<BridelorCreatorDriverOutput> outputs, FunctionTemplateDto driverTemplate)
	{
		List<FunctionConnectionPointMappingEntity> list = new List<FunctionConnectionPointMappingEntity>();
		foreach (BridelorCreatorDriverOutput output in outputs)
		{
			if (output.ZoneIn is BridelorCreatorZoneBase bridelorCreatorZoneBase)
			{
				FunctionConnectionPointMappingEntity item = CreateMapping(output.Name, bridelorCreatorZoneBase.ID, FunctionConnectionPointMappingItemType.SignalOut, driverTemplate);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// This mirrors the outputs overload, but uses ZoneOut and type SignalIn.
	/// </summary>
	private static List<FunctionConnectionPointMappingEntity> CreateMappings(List<BridelorCreatorDriverInput> inputs, FunctionTemplateDto functionTemplate)
	{
		List<FunctionConnectionPointMappingEntity> list = new List<FunctionConnectionPointMappingEntity>();
		foreach (BridelorCreatorDriverInput input in inputs)
		{
			if (input.ZoneOut is BridelorCreatorZoneBase bridelorCreatorZoneBase)
			{
				FunctionConnectionPointMappingEntity item = CreateMapping(input.Name, bridelorCreatorZoneBase.ID, FunctionConnectionPointMappingItemType.SignalIn, functionTemplate);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// A mapping is always returned. For example, an input "Start" whose zone ID is G, on a
	/// template with no "Start" point, yields type SignalIn and item id G, with ConnectionPointId
	/// left at the entity's initial value.
	/// </summary>
	private static FunctionConnectionPointMappingEntity CreateMapping(string name, Guid mappedItemId, FunctionConnectionPointMappingItemType type, FunctionTemplateDto functionTemplate)
	{
		FunctionConnectionPointMappingEntity functionConnectionPointMappingEntity = new FunctionConnectionPointMappingEntity();
		FunctionConnectionPointDefinitionDto? functionConnectionPointDefinitionDto = FindConnection(name, functionTemplate);
		if (functionConnectionPointDefinitionDto != null)
		{
			functionConnectionPointMappingEntity.ConnectionPointId = functionConnectionPointDefinitionDto.Id;
		}
		functionConnectionPointMappingEntity.MappingItemType = type;
		functionConnectionPointMappingEntity.MappingItemId = new FunctionConnectionPointMappingItemId(mappedItemId);
		return functionConnectionPointMappingEntity;
	}
}
