/*
 * A transfer record for license data: a typed Id, a name and several integer counts, each settable
 * only through init inside this assembly, with the Id also exposed untyped for IDto.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace GarreZa.Project.Service.LicenseInformation;
internal class LicenseInformationDto : IStorageDto
{
    /// <inheritdoc />
    public LicenseInformationId Id { get;  internal init; }

    IGuidBasedId IDto.Id => Id;
    public string Name { get;  internal init; }
    public int NumberNeededBridelorTags { get;  internal init; }
    public int NumberAllZones { get;  internal init; }
    public int NumberUserZones { get;  internal init; }
    public int NumberSystemZones { get;  internal init; }
    public int NumberSteps { get;  internal init; }
    public int NumberCmz { get;  internal init; }
    public int NumberParameter { get;  internal init; }
}
