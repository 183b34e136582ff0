/*
 * Reads and adds parameters of the current project by forwarding to the project service. It
 * converts the service's parameter objects either into relations of id plus text, or into
 * ParameterDto instances. Lookups build their results eagerly as arrays or lists. Each Add method
 * fetches the owning sequence, hardware zone or plant from the same service and appends a
 * converted parameter to that owner's Parameters collection. The change therefore lands directly
 * in the project model object the service hands back.
 */
using System.Collections.Generic;
using Bridelor.Core;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using GarreZa.Project.Service;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Common;
using GarreZa.Features.Parameters.Common.Mapping;

namespace GarreZa.Features.Parameters.Common.Service;


[Synchronize]
internal class ParameterService : IParameterServiceOld, ISharedService
{
    private readonly ICurrentProjectServiceOld _projectService;

    public ParameterService(ICurrentProjectServiceOld projectService)
    {
        _projectService = projectService;
    }

    public IEnumerable<Relation<ParameterId>> GetAvailableParameters(SequenceId sequenceId)
    {
        return MapToIdRepresentation(_projectService.GetAvailableParameters(sequenceId));
    }


    public IEnumerable<Relation<ParameterId>> GetAvailableParameters(SequenceId sequenceId, ParameterTwinCatType type)
    {
        // Filters on the TwinCAT data type of each project parameter before conversion, so only
        // exact type matches keep a relation; no match gives an empty array.
        return MapToIdRepresentation(_projectService.GetAvailableParameters(sequenceId).Where(p => p.TwinCatDataType == type));
    }

    public ParameterDto Get(ParameterId parameterId)
    {
        return ParameterMappings.MapToDto(_projectService.GetParameter(parameterId));
    }

    public IEnumerable<ParameterDto> GetAll()
    {
        return _projectService.GetAllParameters().Select(parameter => { return ParameterMappings.MapToDto(parameter); }).ToArray();
    }

    public IEnumerable<ParameterDto> GetAll(SequenceId sequenceId, bool includingParent = true)
    {
        // Unlike GetAll() this goes through the private Map below rather than
        // ParameterMappings.MapToDto, so a change to how fields are mapped may have to be made in
        // both places.
        return this.Map(_projectService.GetAvailableParameters(sequenceId));
    }

    public void Add(SequenceId sequenceId, ParameterDto parameterDto)
    {
        var sequenceOld = _projectService.GetSequence(sequenceId);
        sequenceOld.Parameters.Add(GarreZa.Features.Parameters.Common.Mapping.ParameterMappings.MapToCreator(parameterDto));
    }

    public void Add(HardwareZoneId hwZoneId, ParameterDto parameterDto)
    {
        var sequenceOld = _projectService.GetHwZone(hwZoneId);
        sequenceOld.Parameters.Add(GarreZa.Features.Parameters.Common.Mapping.ParameterMappings.MapToCreator(parameterDto));
    }

    public void Add(PlantId plantId, ParameterDto parameterDto)
    {
        var plant = _projectService.GetPlant(plantId);
        plant.Parameters.Add(ParameterMappings.MapToCreator(parameterDto));
    }


    private static Relation<ParameterId> MapToIdRepresentation(BridelorCreatorParameter parameter)
    {
        // The relation's text is the parameter object's ToString result, paired with its ID
        // wrapped as a ParameterId.
        return new Relation<ParameterId>(new ParameterId(parameter.ID), parameter.ToString());
    }


    private static IEnumerable<Relation<ParameterId>> MapToIdRepresentation(IEnumerable<BridelorCreatorParameter> parameters)
    {
        return parameters.Select(p => { return MapToIdRepresentation(p); }).ToArray();
    }

    private IEnumerable<ParameterDto> Map(IEnumerable<BridelorCreatorParameter> parametersOld)
    {
        var result = new List<ParameterDto>();

        foreach (var par in parametersOld)
        {
            result.Add(this.Map(par));
        }

        return result;
    }

    /// <summary>
    /// Unit, Section and InitialValue are taken from the matching source fields.
    /// </summary>
    private ParameterDto Map(BridelorCreatorParameter parameterOld)
    {
        // Display text starts as the name, the DTO's Disable flag comes from
        // DisableInputInAutomatic, and button mode and PLC type are converted from the project's
        // enums by the ParameterMappings.Map overloads.
        var result = new ParameterDto(parameterOld.Name)
        {
            Id = new ParameterId(parameterOld.ID),
            DefaultDisplayText = parameterOld.Name,
            Unit = parameterOld.Unit,
            LimitMin = parameterOld.LimitMin,
            LimitMax = parameterOld.LimitMax,
            DecimalDigits = parameterOld.DecimalDigits,
            ButtonMode = ParameterMappings.Map(parameterOld.ButtonMode),
            HideInHmi = parameterOld.HideInHmi,
            Disable = parameterOld.DisableInputInAutomatic,
            Section = parameterOld.Section,
            InitialValue = parameterOld.InitialValue,
            PlcStringLength = parameterOld.PlcStringLength,
            PlcOpenType = ParameterMappings.Map(parameterOld.TwinCatDataType),
        };

        return result;
    }
}
