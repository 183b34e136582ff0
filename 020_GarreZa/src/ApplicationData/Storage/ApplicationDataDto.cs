/*
 * Immutable storage record for application data, carrying a typed id and two version strings set
 * at initialization.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace GarreZa.ApplicationData.Storage;

internal record ApplicationDataDto : IStorageDto
{
    /// <summary>
    /// Name assigned to the entity.
    /// </summary>
    public string Name => "Application Data";

    public ApplicationDataId Id { get; init; }

    /// <summary>
    /// Gives IDto callers the typed Id as an IGuidBasedId.
    /// </summary>
    IGuidBasedId IDto.Id => Id;
    
    public string AppVersion { get; init; }
    
    public string LastInformedAppVersion { get; init; }
}
