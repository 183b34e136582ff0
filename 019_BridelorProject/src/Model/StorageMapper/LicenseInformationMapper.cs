/*
 * Converts license information, a set of counts for needed tags, zones, steps, CMZ and parameters,
 * between DTO and stored entity form, copying each count one to one. The methods are declared
 * public but sit in an internal class, so they are reachable only inside the assembly.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Storage.FileHmi;

namespace Bridelor.Project.Model.StorageMapper;

internal static class LicenseInformationMapper
{
    public static LicenseInformationEntity Map(LicenseInformationDto dto)
    {
        return new LicenseInformationEntity
        {
            Id = dto.Id,
            Name = dto.Name,
            NumberNeededBridelorTags = dto.NumberNeededBridelorTags,
            NumberAllZones = dto.NumberAllZones,
            NumberUserZones = dto.NumberUserZones,
            NumberSystemZones = dto.NumberSystemZones,
            NumberSteps = dto.NumberSteps,
            NumberCmz = dto.NumberCmz,
            NumberParameter = dto.NumberParameter
        };
    }

    /// <summary>
    /// The Id is rebuilt as a new LicenseInformationId from the entity Id's Guid, whereas the
    /// forward mapping assigns dto.Id directly. Name goes through the constructor.
    /// </summary>
    public static LicenseInformationDto Map(LicenseInformationEntity entity)
    {
        return new LicenseInformationDto(entity.Name)
        {
            Id = new LicenseInformationId(entity.Id.Guid),
            NumberNeededBridelorTags = entity.NumberNeededBridelorTags,
            NumberAllZones = entity.NumberAllZones,
            NumberUserZones = entity.NumberUserZones,
            NumberSystemZones = entity.NumberSystemZones,
            NumberSteps = entity.NumberSteps,
            NumberCmz = entity.NumberCmz,
            NumberParameter = entity.NumberParameter
        };
    }
}
