/*
 * Copies plant info between DTO and storage entity, including five id collections and the start-up
 * delay in milliseconds.
 */
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

/// <summary>
/// Contains an extension methods for mapping a Storage DTO Model to its attached Storage File entity equivalent.
/// </summary>
internal static class PlantInfoMapper
{
    /// <summary>
    /// Each id collection is copied into a new list with ToList, so the entity's lists are new
    /// objects apart from the DTO's sequences; a null sequence makes ToList throw an
    /// ArgumentNullException.
    /// </summary>
    internal static PlantInfoEntity Map(this PlantInfoDto from)
    {
        var plantInfo = new PlantInfoEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            HwZoneIds = from.HwZoneIds.ToList(),
            CmzCollectionIds = from.CmzCollectionIds.ToList(),
            ParameterCollectionIds = from.ParameterCollectionIds.ToList(),
            GroupInfoCollectionIds = from.GroupInfoCollectionIds.ToList(),
            ProcessValueConnectionCollectionIds = from.ProcessValueConnectionCollectionIds.ToList(),
            StartUpDelayMs = from.StartUpDelayMs
        };
        
        return plantInfo;
    }
    /// <summary>
    /// Reading assigns the entity's collections to the DTO without calling ToList, and passes the
    /// name through the constructor.
    /// </summary>
    internal static PlantInfoDto Map(this PlantInfoEntity from)
    {
        return new PlantInfoDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            HwZoneIds = from.HwZoneIds,
            CmzCollectionIds = from.CmzCollectionIds,
            ParameterCollectionIds = from.ParameterCollectionIds,
            GroupInfoCollectionIds = from.GroupInfoCollectionIds,
            ProcessValueConnectionCollectionIds = from.ProcessValueConnectionCollectionIds,
            StartUpDelayMs = from.StartUpDelayMs
        };
    }
}
