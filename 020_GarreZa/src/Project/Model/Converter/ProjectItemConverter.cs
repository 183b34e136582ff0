/*
 * Maps project item data between the DTO form and solution explorer tree items, rebuilding each
 * identifier from its Guid.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Project.Model.Converter;

internal static class ProjectItemConverter
{
	/// <summary>
	/// Unwraps the node's ItemInfo and delegates, so both overloads build the tree item alike.
	/// </summary>
	public static TreeViewItemInfo Convert(ProjectConfigurationId projectId, ProjectConfigurationNodeDto projectConfigNode, string parentName = "") => Convert(projectId, projectConfigNode.ItemInfo, parentName);

	public static TreeViewItemInfo Convert(ProjectConfigurationId projectId, ProjectItemInfoDto itemInfo, string parentName = "")
	{
		// Name and Description go through SolutionExplorerTextHelper by TypeId, so shown text may
		// differ from stored text.
		return new()
		{
			ProjectConfigurationId = projectId,
			Id = new(itemInfo.Id.Guid),
			TypeId = itemInfo.TypeId,
			InstanceId = new(itemInfo.InstanceId.Guid),
			Name = SolutionExplorerTextHelper.GetName(itemInfo.TypeId, itemInfo.Name),
			ParentName = parentName,
			Description = SolutionExplorerTextHelper.GetDescription(itemInfo.TypeId, itemInfo.Description),
		};
	}

	/// <summary>
	/// Copies the shown Name and Description back as they are; ParentName and
	/// ProjectConfigurationId are dropped.
	/// </summary>
	public static ProjectItemInfoDto Convert(TreeViewItemInfo treeViewItem)
	{
		return new(treeViewItem.Name)
		{
			Id = new(treeViewItem.Id.Guid),
			TypeId = treeViewItem.TypeId,
			InstanceId = new(treeViewItem.InstanceId.Guid),
			Description = treeViewItem.Description,
		};
	}
}
