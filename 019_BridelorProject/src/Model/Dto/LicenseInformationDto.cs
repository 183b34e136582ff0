/*
 * Immutable storage record of license counts. The constructor sets only the name and a new random
 * Guid-based id, so every count property stays zero until it is given through an object
 * initializer or a with-expression.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

public sealed record LicenseInformationDto : IStorageDto
{
    public LicenseInformationDto(string name)
    {
        Name = name;
        Id = new(Guid.NewGuid());
    }

    IGuidBasedId IDto.Id => Id;

    public LicenseInformationId Id { get; init; }
    public string Name { get; init; }
    public int NumberNeededBridelorTags { get; init; }
    public int NumberAllZones { get; init; }
    public int NumberUserZones { get; init; }
    public int NumberSystemZones { get; init; }
    public int NumberSteps { get; init; }
    public int NumberCmz { get; init; }
    public int NumberParameter { get; init; }
}
