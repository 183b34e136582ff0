/*
 * Immutable storage record for one named entry of a parameter list: a float value with an analog
 * function, links to a parameter, two window parameters and a step, plus a code generation opt-out
 * flag.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Dto;

namespace Bridelor.Project.Model.Dto;

public sealed record ParameterListValueDto : IStorageDto
{
    public ParameterListValueDto(string name)
    {
        Name = name;
        // Each construction draws a fresh Guid, so two entries with the same name still differ; a
        // with-copy keeps the Id.
        Id = new ParameterListValueId(Guid.NewGuid());
    }

    public ParameterListValueId Id { get; init; }
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public string Name { get; init; }
    public float Value { get; init; }
    public bool IgnoreCodeGeneration { get; init; }
    public AnalogFunction Function { get; init; }
    public ParameterId ParameterId { get; init; }
    public ParameterId WindowNegativeParameterId { get; init; }
    public ParameterId WindowPositiveParameterId { get; init; }
    public StepId StepId { get; init; }
}
