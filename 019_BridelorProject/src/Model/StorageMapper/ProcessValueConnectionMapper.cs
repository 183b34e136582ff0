/*
 * Maps a process value connection collection and its connections between DTO and storage entity
 * form in both directions. Each internal Map copies the collection's id and name and sends
 * Connections to a list overload, which maps each connection in order through a per-item Map.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;
using System.Collections.Generic;

namespace Bridelor.Project.Model.StorageMapper;

internal static class ProcessValueConnectionMapper
{
    internal static ProcessValueConnectionCollectionEntity Map(this ProcessValueConnectionCollectionDto from)
    {
        return new ProcessValueConnectionCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Connections = Map(from.Connections)
        };
    }
    /// <summary>
    /// The DTO side exposes connections as IReadOnlyList while the entity uses List, and the
    /// overloads differ by element type too. A null list throws when enumerated.
    /// </summary>
    private static List<ProcessValueConnectionEntity> Map(IReadOnlyList<ProcessValueConnectionDto> listFrom)
    {
        var listTo = new List<ProcessValueConnectionEntity>();

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    private static ProcessValueConnectionEntity Map(this ProcessValueConnectionDto from)
    {
        return new ProcessValueConnectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            ConnectionType = from.ConnectionType,
            TargetId = from.TargetId
        };
    }
    internal static ProcessValueConnectionCollectionDto Map(this ProcessValueConnectionCollectionEntity from)
    {
        return new ProcessValueConnectionCollectionDto(from.Name)
        {
            Id = from.Id,
            Connections = Map(from.Connections)
        };
    }
    /// <summary>
    /// Builds a mutable List but returns it as IReadOnlyList to match the DTO property type.
    /// </summary>
    private static IReadOnlyList<ProcessValueConnectionDto>  Map(List<ProcessValueConnectionEntity> listFrom)
    {
        var listTo = new List<ProcessValueConnectionDto>();

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    /// <summary>
    /// Name goes through the DTO constructor; TargetId is copied as is, with no lookup of the
    /// target.
    /// </summary>
    private static ProcessValueConnectionDto Map(this ProcessValueConnectionEntity from)
    {
        return new ProcessValueConnectionDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            ConnectionType = from.ConnectionType,
            TargetId = from.TargetId
        };
    }
}
