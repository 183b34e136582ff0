using Bridelor.Project.Model.Ids;

namespace GarreZa.Pages.SolutionExplorer.View;

/// <summary>
/// What a node of the solution explorer stands for: the project it belongs to, the item's type and
/// instance, and the text shown for it.
/// </summary>
public record TreeViewItemInfo
{
    public ProjectConfigurationId ProjectConfigurationId { get; init; }
    public TreeViewItemId Id { get; init; }
    public ProjectItemTypeId TypeId { get; init; }
    public TreeViewItemInstanceId InstanceId { get; init; }
    public string Name { get; init; } = string.Empty;
    public string ParentName { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
}
