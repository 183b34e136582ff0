using System.Collections.Generic;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Core;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Common;

namespace GarreZa.Features.Parameters.Common.Service;

/// <summary>
/// Service providing parameter related data and functions.
/// </summary>
internal interface IParameterServiceOld : ISharedService
{
    /// <summary>
    /// Gets all available parameters for the given sequence reference (collection ID).
    /// </summary>
    /// <param name="sequenceId"></param>
    /// <returns></returns>
    public IEnumerable<Relation<ParameterId>> GetAvailableParameters(SequenceId sequenceId);

    /// <summary>
    /// Gets all available parameters for the given sequence reference (collection ID) matching to the passed type.
    /// </summary>
    /// <param name="sequenceId"></param>
    /// <returns></returns>
    IEnumerable<Relation<ParameterId>> GetAvailableParameters(SequenceId sequenceId, ParameterTwinCatType type);

    /// <summary>
    /// Gets the desired element.
    /// </summary>
    /// <param name="parameterId"></param>
    /// <returns></returns>
    ParameterDto Get(ParameterId parameterId);

    /// <summary>
    /// Gets all parameters that exist in the solution.
    /// </summary>
    /// <returns></returns>
    IEnumerable<ParameterDto> GetAll();

    /// <summary>
    /// Gets all parameters from the specifies sequence reference (collection ID)
    /// </summary>
    /// <param name="sequenceId"></param>
    /// <param name="includingParent"></param>
    /// <returns></returns>
    IEnumerable<ParameterDto> GetAll(SequenceId sequenceId, bool includingParent = true);

    /// <summary>
    /// Adds a new parameter.
    /// </summary>
    /// <param name="sequenceId"></param>
    /// <param name="parameterDto"></param>
    void Add(SequenceId sequenceId, ParameterDto parameterDto);

    /// <summary>
    /// Adds a new parameter.
    /// </summary>
    /// <param name="hwZoneId"></param>
    /// <param name="parameterDto"></param>
    void Add(HardwareZoneId hwZoneId, ParameterDto parameterDto);

    /// <summary>
    /// Adds a new parameter
    /// </summary>
    /// <param name="plantId"></param>
    /// <param name="parameterDto"></param>
    void Add(PlantId plantId, ParameterDto parameterDto);
}
