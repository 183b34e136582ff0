/*
 * Converts groups between the stored DTO form and the editable entry form, and finds an entry by
 * id in an entry tree. Each pair of overloads calls the other, so one call converts a whole tree
 * of subgroups at any depth.
 */
using Bridelor.Project.Model.Dto;
using GarreZa.Features.Group.Model;

namespace GarreZa.Features.Group.Helper;

internal static class GroupInfoEntryMapper
{
    /// <summary>
    /// ToList builds the whole list at once, so the result does not re-run the mapping each time it
    /// is enumerated.
    /// </summary>
    internal static IEnumerable<GroupInfoEntry> Map(IEnumerable<GroupInfoDto> dtos) => dtos.Select(Map).ToList();

    internal static GroupInfoEntry Map(GroupInfoDto dto) => new()
    {
        Id = dto.Id,
        Name = dto.Name,
        Description = dto.Description,
        Type = dto.GroupInfoType,
        SubGroups = [.. Map(dto.SubGroupInfos)]
    };

    /// <summary>
    /// Map(GroupInfoEntry) uses this overload for SubGroupInfos, which makes the entry-to-DTO
    /// mapping recursive.
    /// </summary>
    internal static List<GroupInfoDto> Map(IEnumerable<GroupInfoEntry> entries) => entries.Select(Map).ToList();

    internal static GroupInfoDto Map(GroupInfoEntry entry) => new(entry.Name)
    {
        Id = entry.Id,
        Description = entry.Description,
        GroupInfoType = entry.Type,
        SubGroupInfos = Map(entry.SubGroups)
    };

    /// <summary>
    /// Finds the group with the given id at any depth; returns the list that holds it as well.
    /// </summary>
    internal static (GroupInfoEntry Entry, IList<GroupInfoEntry> Owner)? Find(IList<GroupInfoEntry> entries, Guid id)
    {
        // Search is depth first: each entry is checked before its subgroups, and the first match
        // wins.
        foreach (var entry in entries)
        {
            if (entry.Id.Guid == id) return (entry, entries);
            var found = Find(entry.SubGroups, id);
            // A match in a subtree returns that subgroup list as the owner, so callers can remove
            // the entry from the right list.
            if (found is not null) return found;
        }

        // Also returned for an empty list.
        return null;
    }
}
