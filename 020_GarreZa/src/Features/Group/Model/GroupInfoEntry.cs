using System.Collections.ObjectModel;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.Group.Model;

/// <summary>
/// An editable group with its subgroups, as the group editors and the grouped item lists show it.
/// </summary>
public class GroupInfoEntry
{
    public GroupInfoId Id { get; set; }

    public string Name { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public GroupInfoType Type { get; set; }

    public ObservableCollection<GroupInfoEntry> SubGroups { get; set; } = [];
}
