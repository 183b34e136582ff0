/*
 * Converts zone interlock collections between DTO and stored entity form. A collection holds
 * interlocks, and each interlock names a source zone and a list of values that name target zones.
 * The internal Map methods copy the collection and hand each level to a private overload chosen by
 * parameter type. Below the collection level only SourceZoneId and TargetZone are written, so
 * interlocks and values read back get fixed names.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Storage.FileHmi;

namespace Bridelor.Project.Model.StorageMapper;

internal static class InterlockMapper
{
    internal static ZoneInterlockCollectionEntity Map(ZoneInterlockCollectionDto from)
    {
        return new ZoneInterlockCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Interlocks = Map(from.Interlocks)
        };
    }

    private static List<ZoneInterlockEntity> Map(IEnumerable<ZoneInterlockDto> listFrom)
    {
        List<ZoneInterlockEntity> listTo = [];
        foreach(ZoneInterlockDto item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// Only SourceZoneId and Values are copied; this method sets no Id or Name on the entity.
    /// </summary>
    private static ZoneInterlockEntity Map(ZoneInterlockDto from)
    {
        return new ZoneInterlockEntity
        {
            SourceZoneId = from.SourceZoneId,
            Values = Map(from.Values)
        };
    }

    private static List<ZoneInterlockValueEntity> Map(IEnumerable<ZoneInterlockValueDto> listFrom)
    {
        List<ZoneInterlockValueEntity> listTo = [];
        foreach(ZoneInterlockValueDto item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    private static ZoneInterlockValueEntity Map(ZoneInterlockValueDto from)
    {
        return new ZoneInterlockValueEntity
        {
            TargetZone = from.TargetZone
        };
    }

    /// <summary>
    /// The collection's Name goes through the constructor and its Id is copied. Neither direction
    /// of this mapping handles a description.
    /// </summary>
    internal static ZoneInterlockCollectionDto Map(ZoneInterlockCollectionEntity from)
    {
        return new ZoneInterlockCollectionDto(from.Name)
        {
            Id = from.Id,
            Interlocks = Map(from.Interlocks)
        };
    }

    private static List<ZoneInterlockDto> Map(List<ZoneInterlockEntity> listFrom)
    {
        List<ZoneInterlockDto> listTo = [];
        foreach(ZoneInterlockEntity item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// Every interlock DTO read back gets the fixed name "Zone Interlock", whatever name it had
    /// before saving, because the entity is given no name to restore.
    /// </summary>
    private static ZoneInterlockDto Map(ZoneInterlockEntity from)
    {
        return new ZoneInterlockDto("Zone Interlock")
        {
            SourceZoneId = from.SourceZoneId,
            Values = Map(from.Values)
        };
    }

    private static List<ZoneInterlockValueDto> Map(List<ZoneInterlockValueEntity> listFrom)
    {
        List<ZoneInterlockValueDto> listTo = [];
        foreach(ZoneInterlockValueEntity item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// Each value DTO also gets the fixed name, and only TargetZone comes from storage.
    /// </summary>
    private static ZoneInterlockValueDto Map(ZoneInterlockValueEntity from)
    {
        return new ZoneInterlockValueDto("Zone Interlock")
        {
            TargetZone = from.TargetZone
        };
    }
}
