/*
 * Gathers connection point mappings from the function instances and function composition instances
 * of a collection. It also lists the CMZ entries and parameters that may be wired to a given
 * connection point. Both listing queries first resolve the sequence whose function instance
 * collection matches the given id, then read that sequence's CMZ or parameter collection. If no
 * sequence matches, they return an empty list. A candidate is offered only when its PLCopen type
 * equals the type FunctionTypeMapper.CompatiblePlcTypes assigns to the connection point's data
 * type, and Create turns each offered candidate into an AvailableDriverConnectionPoint.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Driver.Instance.Model;
using GarreZa.Features.CMZ.Model;
using GarreZa.Features.Parameters.Common.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver.Services;

internal class DriverConnectionPointMappingService : IDriverConnectionPointMappingService,
    IUIController
{
    
    /// <summary>
    /// The injected services are only read after construction, and the class keeps no cache, so
    /// every query reloads its data from these services.
    /// </summary>
    private readonly ISequenceInfoService _sequenceInfoService;
    private readonly IFunctionInstanceService _driverInstanceService;
    private readonly IFunctionCompositionInstanceService _functionCompositionInstanceService;
    private readonly ICmzService _cmzService;
    private readonly IParameterService _parameterService;
    private readonly IZoneService _zoneService;

    public DriverConnectionPointMappingService(ISequenceInfoService sequenceInfoService,
        IFunctionInstanceService driverInstanceService,
        IFunctionCompositionInstanceService functionCompositionInstanceService,
        ICmzService cmzService,
        IParameterService parameterService,
        IZoneService zoneService)
    {
        _sequenceInfoService = sequenceInfoService;
        _driverInstanceService = driverInstanceService;
        _functionCompositionInstanceService = functionCompositionInstanceService;
        _cmzService = cmzService;
        _parameterService = parameterService;
        _zoneService = zoneService;
    }

    public Event<FunctionInstanceId> AvailableItemsChanged { get; }

    /// <summary>
    /// Flattens the Mappings of every function instance into one new list, in the order the service
    /// returns the instances; an empty collection yields an empty list and duplicate mappings are
    /// kept.
    /// </summary>
    public async Task<List<FunctionConnectionPointMappingDto>> GetAll(FunctionInstanceCollectionId collectionId)
    {
        List<FunctionConnectionPointMappingDto> connectionPointMappings = new();
        IReadOnlyCollection<FunctionInstanceDto> driverInstances = await _driverInstanceService.GetAll(collectionId);
        foreach (FunctionInstanceDto driver in driverInstances)
        {
            connectionPointMappings.AddRange(driver.Mappings);
        }

        return connectionPointMappings;
    }

    /// <summary>
    /// Same flattening as the function instance overload, applied to composition instances, which
    /// the local variable holds despite its driver name.
    /// </summary>
    public async Task<List<FunctionCompositionConnectionPointMappingDto>> GetAll(
        FunctionCompositionInstanceCollectionId collectionId)
    {
        List<FunctionCompositionConnectionPointMappingDto> connectionPointMappings = new();
        IReadOnlyCollection<FunctionCompositionInstanceDto> driverInstances =
            await _functionCompositionInstanceService.GetAll(collectionId);
        foreach (FunctionCompositionInstanceDto driver in driverInstances)
        {
            connectionPointMappings.AddRange(driver.Mappings);
        }

        return connectionPointMappings;
    }

    public async Task<List<AvailableDriverConnectionPoint>> GetAvailableCmzConnections(
        FunctionInstanceCollectionId collectionId, FunctionConnectionPointDefinitionDto connectionPointDefinition)
    {
        List<AvailableDriverConnectionPoint> availableConnectionPoints = new();

        // Without a sequence there is no CMZ or parameter collection to search, so the empty list
        // is returned instead of an error.
        Maybe<SequenceInfoDto> sequence = await GetSequence(collectionId);
        if (sequence.HasNoValue)
        {
            return availableConnectionPoints;
        }

        IReadOnlyCollection<CmzDto> allCmzInstances = await _cmzService.GetAll(sequence.Value.CmzCollectionId);
        foreach (CmzDto cmz in allCmzInstances)
        {
            // The mapping item id reuses the CMZ's Guid, so a stored mapping points back to this
            // CMZ by that Guid.
            var itemId = new FunctionConnectionPointMappingItemId(cmz.Id.Guid);
            // Example: if the connection point's data type maps to PLC type X, only CMZ entries
            // whose PlcOpenType is X are offered; a data type with no entry in the mapper offers
            // nothing.
            if (IsDataTypeCompatible(connectionPointDefinition.DataType, cmz.PlcOpenType))
            {
                string cmzDisplayText = CmzDisplayHelper.GetDisplayTextShort(cmz);
                AvailableDriverConnectionPoint newCmzConnection = Create(cmzDisplayText,
                    FunctionConnectionPointMappingItemType.Cmz, itemId);
                availableConnectionPoints.Add(newCmzConnection);
            }
        }

        return availableConnectionPoints;
    }

    public async Task<List<AvailableDriverConnectionPoint>>
        GetAvailableParameterConnections(
            FunctionInstanceCollectionId collectionId,
            FunctionConnectionPointDefinitionDto connectionPointDefinition)
    {
        List<AvailableDriverConnectionPoint> availableConnectionPoints = new();

        Maybe<SequenceInfoDto> sequence = await GetSequence(collectionId);
        if (sequence.HasNoValue)
        {
            return availableConnectionPoints;
        }

        // Parameters inherited from parent collections are offered too, all under the
        // Parameter mapping type.
        IReadOnlyList<ParameterDto> parameters =
            await _parameterService.GetAllIncludingFromParents(sequence.Value.ParameterCollectionId);
        foreach (ParameterDto parameter in parameters)
        {
            var itemId = new FunctionConnectionPointMappingItemId(parameter.Id.Guid);
            // Parameters pass the same single-type check as CMZ entries, and each offered
            // parameter keeps its own Guid as the mapping item id.
            if (IsDataTypeCompatible(connectionPointDefinition.DataType, parameter.PlcOpenType))
            {
                string parameterDisplayText = ParameterDisplayHelper.GetDisplayTextShort(parameter);

                AvailableDriverConnectionPoint newParameterConnection = Create(
                    parameterDisplayText,
                    FunctionConnectionPointMappingItemType.Parameter,
                    itemId);
                availableConnectionPoints.Add(newParameterConnection);
            }
        }

        return availableConnectionPoints;
    }

    /// <summary>
    /// Scans every sequence linearly and returns the first whose FunctionInstanceCollectionId
    /// equals the given id; later matches are ignored and Maybe.Nothing is returned when none
    /// matches.
    /// </summary>
    private async Task<Maybe<SequenceInfoDto>> GetSequence(FunctionInstanceCollectionId driverInstanceCollectionId)
    {
        IReadOnlyCollection<SequenceInfoDto> allSequences = await _sequenceInfoService.GetAll();
        foreach (SequenceInfoDto sequence in allSequences)
        {
            if (sequence.FunctionInstanceCollectionId.Equals(driverInstanceCollectionId))
            {
                return sequence;
            }
        }

        return Maybe.Nothing<SequenceInfoDto>();
    }

    /// <summary>
    /// Only copies the three values into a new object without validation, so a null name or default
    /// id is passed through unchanged.
    /// </summary>
    public AvailableDriverConnectionPoint Create(string name, FunctionConnectionPointMappingItemType type,
        FunctionConnectionPointMappingItemId id)
    {
        var connectionPoint = new AvailableDriverConnectionPoint();
        connectionPoint.DisplayName = name;
        connectionPoint.MappingItemType = type;
        connectionPoint.MappingItemId = id;

        return connectionPoint;
    }

    /// <summary>
    /// Connection <paramref name="connectedItemDataType"/> connected to function connection point specified with <paramref name="connectionDefinitionDataType"/>
    /// </summary>
    private bool IsDataTypeCompatible
    (FunctionConnectionDataTypes connectionDefinitionDataType,
        Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes connectedItemDataType)
    {
        // Checking the key first makes an unmapped data type count as incompatible instead of
        // making the indexer throw KeyNotFoundException.
        if (FunctionTypeMapper.CompatiblePlcTypes.ContainsKey(connectionDefinitionDataType))
        {
            Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes connectionTargetDataType =
                FunctionTypeMapper.CompatiblePlcTypes[connectionDefinitionDataType];
            // Exact equality is required, and each connection data type maps to one target type,
            // so exactly one PLC type can qualify.
            return connectedItemDataType.Equals(connectionTargetDataType);
        }

        return false;
    }
}
