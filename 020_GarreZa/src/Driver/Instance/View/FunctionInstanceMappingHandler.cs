/*
 * Creates and removes the parameters, CMZ entries and zones that back a function instance's
 * connection points, and records each one as a mapping on that instance. A connect call builds a
 * DTO from the connection point definition's properties, adds it to the sequence's parameter, CMZ
 * or zone collection, and then appends a mapping that points at the new item's GUID. Removal works
 * in reverse: it deletes the item first and then drops the mapping. Each change to the instance
 * fetches it from the function instance service, builds a new list, and writes back a record copy
 * with Update. Links to connection points are kept apart from mappings, in ConnectionPointLinks,
 * with one link per connection point.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Driver.Services;
using Bridelor.Project.Model.WellKnownIds;

namespace GarreZa.Driver.Instance.View;

/// <summary>
/// Bound to one function instance in one collection. The fields are readonly, so the handler holds
/// only the ids and services passed to the constructor.
/// </summary>
internal class FunctionInstanceMappingHandler
{
    /// <summary>
    /// Identifies the instance whose Mappings and ConnectionPointLinks are read and rewritten. The
    /// mapping DTOs themselves carry info.InstanceId, not this id.
    /// </summary>
    private readonly FunctionInstanceId _functionInstanceId;
    private readonly FunctionInstanceCollectionId _collectionId;
    /// <summary>
    /// Supplies the parameter, CMZ and zone collection ids into which new items are added and from
    /// which they are deleted.
    /// </summary>
    private readonly SequenceInfoDto _sequenceInfo;

    /* GENERAL servcie and other */
    private readonly IParameterService _parameterService;
    private readonly ICmzService _cmzService;
    private readonly IZoneService _zoneService;
    private readonly IFunctionInstanceService _functionInstanceService;
    /// <summary>
    /// Used only by GetAllMappings. It reads the collection-wide mapping list, not the instance's
    /// own Mappings.
    /// </summary>
    private readonly IDriverConnectionPointMappingService _functionConnectionPointMappingService;
    private readonly IFunctionRelationService _functionRelationService;

    public FunctionInstanceMappingHandler(FunctionInstanceId functionInstanceId,
                                          FunctionInstanceCollectionId collectionId, SequenceInfoDto sequenceInfo,
                                          IParameterService parameterService,
                                          ICmzService cmzService,
                                          IZoneService zoneService,
                                          IFunctionInstanceService functionInstanceService,
                                          IDriverConnectionPointMappingService functionConnectionPointMappingService,
                                          IFunctionRelationService functionRelationService)
    {
        _functionInstanceId = functionInstanceId;
        _collectionId = collectionId;
        _sequenceInfo = sequenceInfo;

        _parameterService = parameterService;
        _cmzService = cmzService;
        _zoneService = zoneService;
        _functionInstanceService = functionInstanceService;
        _functionConnectionPointMappingService = functionConnectionPointMappingService;
        _functionRelationService = functionRelationService;
    }

    /// <summary>
    /// Handles the connection process based on the provided connection point information and instance name.
    /// </summary>
    internal async Task ConnectMapping(FunctionConnectionControlInfo info, string instanceName)
    {
        // Parameter and Cmz are routed explicitly. Every other mapping type, the signal types,
        // creates a zone.
        if (info.MappingType == FunctionConnectionPointMappingItemType.Parameter)
        {
            await HandleActionForParameter(info, instanceName);
        }
        else if (info.MappingType == FunctionConnectionPointMappingItemType.Cmz)
        {
            await HandleActionForCmz(info, instanceName);
        }
        else
        {
            await HandleActionForZone(info, instanceName);
        }
    }

    /// <summary>
    /// Any mapping type other than Parameter is ignored here, and nothing is created or cleaned up
    /// for it.
    /// </summary>
    internal async Task RefreshParameterMapping(FunctionConnectionControlInfo info, string instanceName)
    {
        if (info.MappingType == FunctionConnectionPointMappingItemType.Parameter)
        {
            await HandleParameterMappingRefresh(info, instanceName);
        }
    }

    internal async Task<FunctionConnectionPointMappingDto?> FindMapping(FunctionConnectionControlInfo info)
    {
        // The lookup uses the instance id carried by info, not the handler's own instance id.
        var allMappings = await GetAllMappings(new FunctionInstanceId(info.InstanceId));

        // A linear scan returns the first mapping whose ConnectionPointId matches, or null if none
        // matches, including when the instance has no mappings.
        foreach (var mapping in allMappings)
        {
            if (mapping.ConnectionPointId.Equals(info.ConnectionPointId))
            {
                return mapping;
            }
        }

        return null;
    }

    internal async Task<List<FunctionConnectionPointMappingDto>> GetAllMappings(
        Bridelor.Project.Model.Ids.FunctionInstanceId instanceId)
    {
        // Loads every mapping in the collection and filters in memory, so the cost grows with the
        // size of the whole collection.
        var allMappings = await _functionConnectionPointMappingService.GetAll(_collectionId);

        var allMappingByInstanceId =
            allMappings.Where(item => item.InstanceId.Equals(instanceId));

        return allMappingByInstanceId.ToList();
    }

    private async Task HandleActionForCmz(FunctionConnectionControlInfo info, string instanceName)
    {
        var cmzCollId = _sequenceInfo.CmzCollectionId;
        // The item name joins the instance name and the connection point name with an underscore.
        // For example, "Pump1" and "Start" give "Pump1_Start".
        var connectionPointName = instanceName + "_" + info.Name;
        var dto = MapCmz(connectionPointName, info);
        // The CMZ is added before the mapping is recorded, so the mapping always refers to an item
        // that the service has already accepted.
        await _cmzService.Add(cmzCollId, dto);
        await AddToMappings(dto.Id.Guid, info, connectionPointName);
    }

    private async Task HandleActionForParameter(FunctionConnectionControlInfo info, string instanceName)
    {
        var connectionPointName = instanceName + "_" + info.Name;

        var parCollId = _sequenceInfo.ParameterCollectionId;
        var parameterDto = MapParameter(connectionPointName, info);
        await _parameterService.Add(parCollId, parameterDto);
        // The mapping takes its item id from the parameter DTO's Id, so it points at the parameter
        // that was just added.
        await AddToMappings(parameterDto.Id.Guid, info, connectionPointName);
    }

    /// <summary>
    /// Takes the same steps as HandleActionForParameter and then prunes parameter mappings whose
    /// parameters no longer exist.
    /// </summary>
    private async Task HandleParameterMappingRefresh(FunctionConnectionControlInfo info, string instanceName)
    {
        var connectionPointName = instanceName + "_" + info.Name;

        var parCollId = _sequenceInfo.ParameterCollectionId;
        var parameterDto = MapParameter(connectionPointName, info);
        await _parameterService.Add(parCollId, parameterDto);
        await AddToMappings(parameterDto.Id.Guid, info, connectionPointName);

        await CleanupParameterMappings();
    }

    private async Task CleanupParameterMappings()
    {
        // Reload the instance from the service
        var parCollId = _sequenceInfo.ParameterCollectionId;

        // Re-reads the instance after AddToMappings has written it, so the new mapping is part of
        // what gets pruned.
        var instance = await _functionInstanceService.Get(_collectionId, _functionInstanceId);

        // Keyed by item id. When the stored list has duplicates, the first entry wins and later
        // ones are dropped.
        var allMappings = new Dictionary<Bridelor.Project.Model.Ids.FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();

        foreach (var mapping in instance.Mappings)
        {
            if (!allMappings.ContainsKey(mapping.MappingItemId))
            {
                // A parameter id is built for every mapping. Because of the short-circuit below,
                // it is checked only for Parameter-type mappings.
                var parId = new ParameterId(mapping.MappingItemId.Guid);
                // A parameter mapping survives only if its item id exists as a parameter in the
                // sequence's parameter collection. Parameter entries without a matching parameter
                // are dropped from the instance; mappings of other types are kept.
                if (mapping.MappingItemType != FunctionConnectionPointMappingItemType.Parameter ||
                    await _parameterService.Exists(parCollId, parId))
                {
                    allMappings.Add(mapping.MappingItemId, mapping);
                }
            }
        }

        // The record copy replaces only the Mappings list, and every other property of the
        // instance is carried over as read.
        var updatedInstance = instance with
        {
            Mappings = allMappings.Values.ToList()
        };

        await _functionInstanceService.Update(_collectionId, updatedInstance);
    }

    private async Task HandleActionForZone(FunctionConnectionControlInfo info, string instanceName)
    {
        var zoneCollectionId = _sequenceInfo.ZoneCollectionId;
        var connectionPointName = instanceName + "_" + info.Name;

        // Starting at -1 makes an empty zone collection yield index 0. With zones at indices 0, 3
        // and 5, the maximum is 5, so the new zone gets 6, and gaps are never reused.
        var zoneIndexMax = -1;
        var zoneColl = await _zoneService.Get(zoneCollectionId);

        foreach (var item in zoneColl.Zones)
        {
            if (item.ZoneMatrixIndex > zoneIndexMax)
            {
                zoneIndexMax = item.ZoneMatrixIndex;
            }
        }

        var zoneIndexNext = zoneIndexMax + 1;
        // The zone's GUID is created inside MapZone, and the mapping below takes it from
        // zoneDto.Id.
        var zoneDto = MapZone(connectionPointName, info, zoneIndexNext);
        await _zoneService.Add(zoneCollectionId, zoneDto);
        await AddToMappings(zoneDto.Id.Guid, info, connectionPointName);
    }

    /// <summary>
    /// Appends a mapping for the given item GUID to the instance. If a mapping with the same item
    /// id already exists, the existing one is kept and the new one is discarded.
    /// </summary>
    private async Task AddToMappings(Guid guid, FunctionConnectionControlInfo info, string mappingName)
    {
        var mappingToAdd = new FunctionConnectionPointMappingDto("Function_connection_mapping")
        {
            Name = mappingName,
            ConnectionPointId = info.ConnectionPointId,
            MappingItemId = new FunctionConnectionPointMappingItemId(guid),
            MappingItemType = info.MappingType,
            InstanceId = new FunctionInstanceId(info.InstanceId)
        };

        // Reads the instance fresh from the service rather than holding a copy, so a change
        // written by an earlier call is seen here.
        var instance = await _functionInstanceService.Get(_collectionId, _functionInstanceId);

        var mappingDictionary = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();

        // Also collapses any duplicate item ids already stored on the instance, keeping the first
        // of each.
        foreach (var mapping in instance.Mappings)
        {
            if (!mappingDictionary.ContainsKey(mapping.MappingItemId))
            {
                mappingDictionary.Add(mapping.MappingItemId, mapping);
            }
        }

        if (!mappingDictionary.ContainsKey(mappingToAdd.MappingItemId))
        {
            mappingDictionary.Add(mappingToAdd.MappingItemId, mappingToAdd);
        }

        var updatedInstance = instance with
        {
            Mappings = mappingDictionary.Values.ToList()
        };

        await _functionInstanceService.Update(_collectionId, updatedInstance);
    }

    // ReSharper disable once UnusedMethodReturnValue.Global
    internal async Task RemoveMapping(FunctionConnectionControlInfo info, FunctionConnectionPointMappingDto mapping)
    {
        // The branch follows info.MappingType, not mapping.MappingItemType. The mapping's item
        // GUID is then re-wrapped as a parameter, CMZ or zone id to match that branch.
        if (info.MappingType == FunctionConnectionPointMappingItemType.Parameter)
        {
            var parCollId = _sequenceInfo.ParameterCollectionId;
            var parId = new ParameterId(mapping.MappingItemId.Guid);
            // The item is deleted before its mapping is removed from the instance.
            await _parameterService.Delete(parCollId, parId);
            await RemoveFromMappings(mapping.MappingItemId);
        }
        else if (info.MappingType == FunctionConnectionPointMappingItemType.Cmz)
        {
            var cmzColId = _sequenceInfo.CmzCollectionId;
            var cmzId = new CmzId(mapping.MappingItemId.Guid);
            await _cmzService.Delete(cmzColId, cmzId);
            await RemoveFromMappings(mapping.MappingItemId);
        }
        else
        {
            // Every type other than Parameter and Cmz (the signal types) is treated as a zone,
            // matching the routing in ConnectMapping.
            var zoneId = new ZoneId(mapping.MappingItemId.Guid);
            var zoneCollId = _sequenceInfo.ZoneCollectionId;
            await _zoneService.Delete(zoneCollId, zoneId);
            await RemoveFromMappings(mapping.MappingItemId);
        }
    }

    /// <summary>
    /// Rebuilds the instance's mapping list without the given item id. If the id is absent, the
    /// list is still written back, with duplicates collapsed.
    /// </summary>
    private async Task RemoveFromMappings(Bridelor.Project.Model.Ids.FunctionConnectionPointMappingItemId id)
    {
        var instance = await _functionInstanceService.Get(_collectionId, _functionInstanceId);

        var mappingDictionary = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();

        foreach (var mapping in instance.Mappings)
        {
            if (!mappingDictionary.ContainsKey(mapping.MappingItemId))
            {
                mappingDictionary.Add(mapping.MappingItemId, mapping);
            }
        }

        // The guard only skips the removal when the key is absent. Dictionary.Remove would also
        // return false without throwing in that case.
        if (mappingDictionary.ContainsKey(id))
        {
            mappingDictionary.Remove(id);
        }

        var updatedInstance = instance with
        {
            Mappings = mappingDictionary.Values.ToList()
        };

        await _functionInstanceService.Update(_collectionId, updatedInstance);
    }

    internal async Task CleanupCollections(FunctionInstanceId instanceId)
    {
        // Delegates to the function relation service, passing the sequence info and the given
        // instance id rather than the handler's own.
        await _functionRelationService.CleanupReferencedCollections(_sequenceInfo, instanceId);
    }

    /// <summary>
    /// Builds a zone DTO with a fresh GUID. It copies HMI and pair-check settings from the
    /// connection point definition's properties and places the zone at the given matrix index.
    /// </summary>
    private static ZoneDto MapZone(string connectionPointName, FunctionConnectionControlInfo info, int zoneIndexNext)
    {
        // The zone type defaults to In. SignalOut maps to Out and SignalInOut maps to InOut.
        var zoneType = ZoneType.In;

        // SignalIn, and any other type that reaches this method, keeps the In default.
        if (info.MappingType == FunctionConnectionPointMappingItemType.SignalOut)
        {
            zoneType = ZoneType.Out;
        }

        if (info.MappingType == FunctionConnectionPointMappingItemType.SignalInOut)
        {
            zoneType = ZoneType.InOut;
        }

        var connectionPointDef = info.ConnectionPointDefinition;

        // Each property is read by key with a typed Get, so the value's type must agree with the
        // type stored for that key.
        var hmiDisplayText = connectionPointDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText);
        var hmiButton = connectionPointDef.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.HmiButton);
        var hmiButtonText = connectionPointDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.HmiButtonText);
        var pairCheck = connectionPointDef.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.PairCheck);
        var pairCheckGroup = connectionPointDef.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.PairCheckGroup);

        // A new GUID per call means repeated connects create separate zones, each with its own
        // mapping.
        var zoneId = new ZoneId(Guid.NewGuid());

        // The same id and zone type are passed on, so the specific info refers to the zone built
        // here.
        var zoneSpecificInfo = MapZoneSpecificInfo(info.ConnectionPointDefinition, zoneId, zoneType);

        return new ZoneDto(connectionPointName)
        {
            Id = zoneId,
            Description = "Zone from driver connection " + connectionPointName,
            ZoneMatrixIndex = zoneIndexNext,
            SpecificInfo = zoneSpecificInfo,
            SystemZoneType = SystemZoneType.Function,
            HmiDisplayText = hmiDisplayText,
            HmiButton = hmiButton,
            HmiButtonText = hmiButtonText,
            PairCheck = pairCheck,
            PairCheckGroup = pairCheckGroup,
        };
    }

    /// <summary>
    /// Derives the signal modes from the definition's data type and copies the variable names,
    /// descriptions and ghost-mode settings from its properties.
    /// </summary>
    private static ZoneSpecificInfoDto MapZoneSpecificInfo(FunctionConnectionPointDefinitionDto connectionPointDefinition,
                                                           ZoneId id, ZoneType zoneType)
    {
        // These defaults stay None for a BOOL definition and for a null definition in the mode
        // check below.
        var inputMode = ZoneSignalMode.None;
        var inputAnalogFunction = AnalogFunction.None;

        // Only a definition whose data type is not BOOL gets the AnalogValue signal mode, with no
        // analog function. A BOOL definition keeps None for both.
        if (connectionPointDefinition is not null && connectionPointDefinition.DataType != FunctionConnectionDataTypes.BOOL)
        {
            inputMode = ZoneSignalMode.AnalogValue;
            inputAnalogFunction = AnalogFunction.None;
        }

        var virtualInput = connectionPointDefinition.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn);
        var virtualOutput = connectionPointDefinition.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut);
        var inputDescription = connectionPointDefinition.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.InputDescription);
        var outputDescription = connectionPointDefinition.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.OutputDescription);

        var ghostMode = connectionPointDefinition.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.GhostMode);
        var ghostModeDelay = connectionPointDefinition.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.GhostModeDelay);

        // OutputMode is set from the same value as InputMode, so the two modes always match.
        return new ZoneSpecificInfoDto(id, zoneType)
        {
            InputMode = inputMode,
            OutputMode = inputMode,
            InputAnalogFunction = inputAnalogFunction,
            InputDescription = inputDescription,
            OutputDescription = outputDescription,
            VirtualInput = virtualInput,
            VirtualOutput = virtualOutput,
            GhostMode = ghostMode,
            GhostModeDelay = ghostModeDelay
        };
    }

    /// <summary>
    /// Builds a standard CMZ of the Function special type with a fresh GUID. A null name becomes an
    /// empty string and is used both as the constructor name and as Name.
    /// </summary>
    private static CmzDto MapCmz(string? connectionPointName, FunctionConnectionControlInfo info)
    {
        var connectionDef = info.ConnectionPointDefinition;

        // The title, display text and auto-reset flag come from the definition's properties, while
        // Description comes from the definition itself.
        var cmzTitle = connectionDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.CmzTitle);
        var cmzDisplayTest = connectionDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText);
        var autoReset = connectionDef.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.AutoReset);
        // The same fallback is also used for the constructor argument, so the CMZ never gets a
        // null name.
        var name = connectionPointName ?? "";

        return new CmzDto(name)
        {
            Id = new CmzId(Guid.NewGuid()),
            Name = name,
            Description = connectionDef.Description,
            VariableName = string.Empty,
            CmzType = CmzType.Standard,
            SpecialCmzType = SpecialCmzType.Function,
            PlcOpenType = FunctionTypeMapper.Map(info.ConnectionPointDefinition.DataType),
            Title = cmzTitle,
            DisplayText = cmzDisplayTest,
            Inverted = connectionDef.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.Inverted),
            DeclareAsInput = connectionDef.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.DeclarationAsInput),
            AutoReset = autoReset,
            ErrorDelay = connectionDef.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.ErrorDelay),
            ParameterMode = default,
            ConnectedParameter = new ParameterId(Guid.Empty),
            ParameterWindowLower = new ParameterId(Guid.Empty),
            ParameterWindowUpper = new ParameterId(Guid.Empty),
            Group = connectionDef.Get<GroupInfoId>(WellKnownFunctionConnectionPointPropertyKeys.Group)
        };
    }

    /// <summary>
    /// Builds a Function-type parameter from the definition's properties. Unlike MapZone and
    /// MapCmz, it does not set Id in this initializer.
    /// </summary>
    private static ParameterDto MapParameter(string? connectionPointName, FunctionConnectionControlInfo info)
    {
        var connectionDef = info.ConnectionPointDefinition;

        var description = connectionDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.Description);
        var displayText = connectionDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText);
        var initialValue = connectionDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.InitialValue);

        // The parameter type and button mode are read as enum values directly from the property
        // bag.
        var paraType = connectionDef.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType);
        var paraUnit = connectionDef.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.ParameterUnit);

        // The limits and decimal digits are copied as read, with no check that LimitMin is not
        // greater than LimitMax.
        var limitMin = connectionDef.Get<double>(WellKnownFunctionConnectionPointPropertyKeys.LimitMin);
        var limitMax = connectionDef.Get<double>(WellKnownFunctionConnectionPointPropertyKeys.LimitMax);
        var decimalDigits = connectionDef.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.DecimalDigits);

        var disable = connectionDef.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.ParameterDisable);
        var hideInHmi = connectionDef.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.ParameterHide);
        var buttonMode = connectionDef.Get<ButtonMode>(WellKnownFunctionConnectionPointPropertyKeys.ButtonMode);

        // A null name falls back to an empty string, as in MapCmz.
        return new ParameterDto(connectionPointName ?? "")
        {
            Type = paraType,
            SpecialType = SpecialParameterType.Function,
            PlcOpenType = FunctionTypeMapper.Map(info.ConnectionPointDefinition.DataType),
            InitialValue = initialValue,
            HmiText = displayText,
            Description = description,
            Unit = paraUnit,
            LimitMin = limitMin,
            LimitMax = limitMax,
            DecimalDigits = decimalDigits,
            Disable = disable,
            HideInHmi = hideInHmi,
            ButtonMode = buttonMode
        };
    }

    /// <summary>
    /// Replaces the connection point's link with a Parameter-type link to the given target, so
    /// afterwards the point has exactly one link.
    /// </summary>
    internal async Task ConnectLink(FunctionConnectionControlInfo info, FunctionConnectionLinkTargetId linkTarget)
    {
        var instance = await _functionInstanceService.Get(_collectionId, _functionInstanceId);

        var linkToAdd = new FunctionConnectionLinkDto(info.Name)
        {
            ConnectionPointId = info.ConnectionPointId,
            LinkType = FunctionConnectionLinkType.Parameter,
            LinkTarget = linkTarget
        };

        // Copies the links into a new list before editing, and the updated list is then written
        // back through a record copy.
        var links = instance.ConnectionPointLinks.ToList();
        // Removes every existing link for the point, including duplicates, before the new one is
        // added.
        links.RemoveAll(x => x.ConnectionPointId == info.ConnectionPointId);
        links.Add(linkToAdd);

        var updatedInstance = instance with
        {
            ConnectionPointLinks = links
        };

        await _functionInstanceService.Update(_collectionId, updatedInstance);
    }

    /// <summary>
    /// Drops all links for the connection point. If it has none, the instance is still written back
    /// with an unchanged list.
    /// </summary>
    internal async Task RemoveLink(FunctionConnectionControlInfo info)
    {
        var instance = await _functionInstanceService.Get(_collectionId, _functionInstanceId);

        var links = instance.ConnectionPointLinks.ToList();
        links.RemoveAll(x => x.ConnectionPointId == info.ConnectionPointId);

        var updatedInstance = instance with
        {
            ConnectionPointLinks = links
        };

        await _functionInstanceService.Update(_collectionId, updatedInstance);
    }
}
