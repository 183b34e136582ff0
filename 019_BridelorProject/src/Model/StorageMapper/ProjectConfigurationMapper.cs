/*
 * Converts a project configuration and its tree of item nodes between DTO and storage entity form.
 * The node and child-dictionary mappings call each other recursively, so the whole tree is copied
 * down to nodes whose child dictionary is empty. On the DTO side each node wraps an item info
 * object and children are keyed by ProjectItemInstanceId; on the entity side the item info fields
 * sit flat on the node and children are keyed by the instance id's Guid.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage.FileProject;

namespace Bridelor.Project.Model.StorageMapper;

/// <summary>
/// Contains an extension methods for mapping a Storage DTO Model to its attached Storage File entity equivalent.
/// </summary>
internal static class ProjectConfigurationMapper
{
    public static ProjectConfigurationEntity Map(this ProjectConfigurationDto from)
    {
        return new ProjectConfigurationEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            ProjectType = from.ProjectType,
            Children = Map(from.Children),
        };
    }

    /// <summary>
    /// Keys are rebuilt from each child's own InstanceId, not taken from the incoming key: a child
    /// whose ItemInfo.InstanceId wraps Guid G is stored under G. Two children with the same
    /// instance id make Dictionary.Add throw an ArgumentException, and a null dictionary throws on
    /// enumeration.
    /// </summary>
    private static Dictionary<Guid, ProjectItemTreeNodeEntity> Map(IReadOnlyDictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> children)
    {
        var ret = new Dictionary<Guid, ProjectItemTreeNodeEntity>();
        
        foreach (var kvp in children)
        {
            var childEntity = Map(kvp.Value);
            ret.Add(childEntity.InstanceId.Guid, childEntity);
        }
        return ret;
    }

    /// <summary>
    /// Flattens the node's item info onto the entity and recurses into Children.
    /// </summary>
    private static ProjectItemTreeNodeEntity Map(this ProjectConfigurationNodeDto from)
    {
        return new ProjectItemTreeNodeEntity
        {
            Id = from.ItemInfo.Id,
            TypeId = from.ItemInfo.TypeId,
            InstanceId = from.ItemInfo.InstanceId,
            Name = from.ItemInfo.Name,
            Description = from.ItemInfo.Description,
            DestinationPath = from.DestinationPath,
            Children = Map(from.Children)
        };
    }

    public static ProjectConfigurationDto Map(this ProjectConfigurationEntity from)
    {
        return new ProjectConfigurationDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            ProjectType = from.ProjectType,
            Children = Map(from.Children),
        };
    }

    /// <summary>
    /// Each rebuilt DTO is keyed by its ItemInfo.InstanceId, with the same duplicate rule as the
    /// writing direction.
    /// </summary>
    private static Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> Map(IReadOnlyDictionary<Guid, ProjectItemTreeNodeEntity> children)
    {
        var ret = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();

        foreach (var kvp in children)
        {
            var childDto = Map(kvp.Value);
            ret.Add(childDto.ItemInfo.InstanceId, childDto);
        }
        return ret;
    }

    /// <summary>
    /// Rebuilds the item info object, passing the name through its constructor, then wraps it in a
    /// node DTO.
    /// </summary>
    private static ProjectConfigurationNodeDto Map(this ProjectItemTreeNodeEntity from)
    {
        return new ProjectConfigurationNodeDto(new ProjectItemInfoDto(from.Name)
        {
            Id = from.Id,
            TypeId = from.TypeId,
            InstanceId = from.InstanceId,
            Description = from.Description,
        })
        {
            // DestinationPath and Children are set in the initializer, since the constructor takes
            // only the item info.
            DestinationPath = from.DestinationPath,
            Children = Map(from.Children)
        };
    }
}
