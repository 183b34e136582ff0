/*
 * Converts connection point definitions into a flat list of CheckedTreeViewItemInfo entries for a
 * checked tree view. One group entry is created for each distinct connection type, followed by one
 * item entry for each connection. Items are linked to their group because the item's GroupId is
 * built from the same connection type Guid as the group's. Group captions and icons come from two
 * static lookup tables keyed by connection type.
 */
using System.Windows.Controls;
using GarreZa.Controls.CheckedItemsControl.Model;
using GarreZa.Icons;
using GarreZa.Pages.SolutionExplorer.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;

namespace  GarreZa.Driver.DriverEditor.Model.Mapping;
public static class CheckedItemsMapper
{
	#region Properties,Fields,Constructors

	/// <summary>
	/// Contains display names of function connection point types (the treeview group names)
	/// </summary>
	private static Dictionary<FunctionConnectionPointTypeId, string> _groupNames = new()
	{
		{WellKnownFunctionConnectionPointTypeId.In, FunctionResource.FunctionTemplateVariableView_ZoneOut},
		{WellKnownFunctionConnectionPointTypeId.Out, FunctionResource.FunctionTemplateVariableView_ZoneIn},
		{WellKnownFunctionConnectionPointTypeId.InOut, FunctionResource.FunctionTemplateVariableView_ZoneInOut},
		{WellKnownFunctionConnectionPointTypeId.Parameter, FunctionResource.FunctionTemplateVariableView_Parameter},
		{WellKnownFunctionConnectionPointTypeId.Cmz, FunctionResource.FunctionTemplateVariableView_Cmz},
		{WellKnownFunctionConnectionPointTypeId.ExternalIo, FunctionResource.FunctionTemplateVariableView_ExternalIo},
		{WellKnownFunctionConnectionPointTypeId.Local, FunctionResource.FunctionTemplateVariableView_Local},
	};

	/// <summary>
	/// Contains display icons of function connection point types (the treeview group icons)
	/// </summary>
	private static Dictionary<FunctionConnectionPointTypeId, Canvas?> _groupIcons = new()
	{
		{WellKnownFunctionConnectionPointTypeId.In, TreeViewIcons.ZoneOut},
		{WellKnownFunctionConnectionPointTypeId.Out, TreeViewIcons.ZoneIn},
		{WellKnownFunctionConnectionPointTypeId.InOut, TreeViewIcons.ZoneInOut},
		{WellKnownFunctionConnectionPointTypeId.Parameter, TreeViewIcons.SequenceParameter},
		{WellKnownFunctionConnectionPointTypeId.Cmz, TreeViewIcons.CMZ},
		{WellKnownFunctionConnectionPointTypeId.ExternalIo, null},
		{WellKnownFunctionConnectionPointTypeId.Local, null},
	};

	#endregion

	#region Methods

	/// <summary>
	/// Enumerates connections twice, once for the groups and once for the items. Example: types
	/// [In, Out, In] give two groups (In, Out) in order of first appearance, then three items, five
	/// entries in all.
	/// </summary>
	public static IList<CheckedTreeViewItemInfo> Map(IEnumerable<FunctionConnectionPointDefinitionDto> connections)
	{
		List<CheckedTreeViewItemInfo> mapped = new();

		//create groups
		List<FunctionConnectionPointTypeId> connectionPointTypeIds = connections.Select( c => 
			c.Type).Distinct().ToList();

		foreach(FunctionConnectionPointTypeId connectionPointTypeId in connectionPointTypeIds)
		{
			CheckedTreeViewItemInfo groupTreeItemInfo = CreateTreeViewItemInfo( connectionPointTypeId );
			mapped.Add( groupTreeItemInfo );
		}

		//create items
		foreach(FunctionConnectionPointDefinitionDto connection in connections)
		{
			CheckedTreeViewItemInfo itemTreeItemInfo = CreateTreeViewItemInfo( connection );
			mapped.Add( itemTreeItemInfo );
		}

		return mapped;
	}

	/// <summary>
	/// Both InstanceId and GroupId come from the type's Guid. Id is a new random Guid, so mapping
	/// the same data twice produces different Ids.
	/// </summary>
	public static CheckedTreeViewItemInfo CreateTreeViewItemInfo(FunctionConnectionPointTypeId group)
	{
		return new CheckedTreeViewItemInfo
		{
			Id = new TreeViewItemId( Guid.NewGuid() ),
			InstanceId = new TreeViewItemInstanceId( group.Guid ),
			GroupId = new TreeViewGroupId( group.Guid ),
			Type = CheckedItemType.Group,
			Name = _groupNames[group],
			Icon = _groupIcons[group]
		};
	}

	/// <summary>
	/// InstanceId carries the connection's own Guid, which stays stable across mappings, unlike the
	/// random Id. Items get no icon.
	/// </summary>
	public static CheckedTreeViewItemInfo CreateTreeViewItemInfo(FunctionConnectionPointDefinitionDto connection)
	{
		return new CheckedTreeViewItemInfo
		{
			Id = new TreeViewItemId( Guid.NewGuid() ),
			InstanceId = new TreeViewItemInstanceId( connection.Id.Guid ),
			GroupId = new TreeViewGroupId( connection.Type.Guid ),
			Type = CheckedItemType.Item,
			Name = connection.Name,
			Icon = null
		};
	}

	#endregion
}
