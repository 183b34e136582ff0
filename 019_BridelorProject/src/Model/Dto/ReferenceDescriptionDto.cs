/*
 * Holds one stored reference description: its name, free text, target type and target info, and
 * the product id and version it belongs to. The constructor gives each new instance a fresh random
 * id and empty strings; the other members are set through init accessors.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record ReferenceDescriptionDto : IStorageDto
{
    public ReferenceDescriptionDto(string name)
    {
        this.Name = name;
        this.Id = new ReferenceDescriptionId(Guid.NewGuid());
        this.Description = string.Empty;
        this.ReferenceTargetInfo = string.Empty;
        this.ProductVersion = string.Empty;
    }

    /// <summary>
    /// Serves the IDto contract by handing out the typed id as an IGuidBasedId, so shared code can
    /// read any DTO's id without knowing its concrete id type.
    /// </summary>
    IGuidBasedId IDto.Id => this.Id;

    public ReferenceDescriptionId Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    public ReferenceTargetType ReferenceTargetType { get; init; }

    public string ReferenceTargetInfo { get; init; }

    // refers to the product to which this description belongs
    public Guid ProductId { get; init; }

    public string ProductVersion { get; init; }
}
