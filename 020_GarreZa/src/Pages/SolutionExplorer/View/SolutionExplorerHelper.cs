/*
 * Builds the Telerik tree view items for the solution explorer and answers three lookups per
 * project item type: its icon, whether it is shown in the tree, and whether it opens a document.
 * Every item header comes from CreateItemHeader, a horizontal row holding an icon scaled to 16 by
 * 16 and then the title, with a tooltip chosen by GetDescription. Items for project entries carry
 * their TreeViewItemInfo in Tag, while the solution and project roots get no Tag.
 * ModifyTreeViewItem updates an existing item in place. The three lookup tables are kept apart, so
 * a type can be in one and missing from another.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Icons;
using GarreZa.Project;
using Telerik.Windows.Controls;
using TreeViewIcons = GarreZa.Icons.TreeViewIcons;

namespace GarreZa.Pages.SolutionExplorer.View;

/// <summary>
/// All members are static; the only state is the three tables, which are filled once when the class
/// is first used.
/// </summary>
internal static class SolutionExplorerHelper
{
    /// <summary>
    /// Maps each item type to a delegate that reads the matching TreeViewIcons property, so the
    /// property is read on each lookup and not when the table is built. Some types share an icon,
    /// such as HmiPages and HmiCustomPage, or HmiSettings and GenerationSettings. A type with no
    /// entry here, such as StepCollection, makes GetIconFor throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<ProjectItemTypeId, Func<Canvas>> Icons = new Dictionary<ProjectItemTypeId, Func<Canvas>>()
    {
        { WellKnownProjectItemTypes.PlantInfo, () => TreeViewIcons.PlantIcon },
        { WellKnownProjectItemTypes.ParameterCollection, () => TreeViewIcons.SequenceParameter },
        { WellKnownProjectItemTypes.ParameterListCollection, () => TreeViewIcons.ParameterList },
        { WellKnownProjectItemTypes.LicenseInformation, () => TreeViewIcons.LicenseIcon },
        { WellKnownProjectItemTypes.HmiInfo, () => TreeViewIcons.Hmi },
        { WellKnownProjectItemTypes.HmiSettings, () => TreeViewIcons.Settings },
        { WellKnownProjectItemTypes.HmiPages, () => TreeViewIcons.HmiPage },
        { WellKnownProjectItemTypes.HmiCustomPage, () => TreeViewIcons.HmiPage },
        { WellKnownProjectItemTypes.HmiPluginPage, () => TreeViewIcons.HmiPluginPage },
        { WellKnownProjectItemTypes.Notes, () => TreeViewIcons.NotesIcon },
        { WellKnownProjectItemTypes.GroupCollection, () => TreeViewIcons.Group },
        { WellKnownProjectItemTypes.GenerationSettings, () => TreeViewIcons.Settings },
        { WellKnownProjectItemTypes.HwZoneInfo, () => TreeViewIcons.ModuleHwZone },
        { WellKnownProjectItemTypes.CmzCollection, () => TreeViewIcons.CMZ },
        { WellKnownProjectItemTypes.SequenceInfo, () => TreeViewIcons.ModuleSequence },
        { WellKnownProjectItemTypes.LogicDiagram, () => TreeViewIcons.LogicLayer },
        { WellKnownProjectItemTypes.ZoneCollection, () => TreeViewIcons.Zones },
        { WellKnownProjectItemTypes.ZoneOperandCollection, () => TreeViewIcons.Module },
        { WellKnownProjectItemTypes.Interlocks, () => TreeViewIcons.CrossInterlock },
        { WellKnownProjectItemTypes.LocalizationCollection, () => TreeViewIcons.Language },
        { WellKnownProjectItemTypes.TargetSystemInfo, () => TreeViewIcons.TargetMashineIcon },
        { WellKnownProjectItemTypes.FunctionInstanceCollection, () => TreeViewIcons.FunctionOverview },
        { WellKnownProjectItemTypes.FunctionInstance, () => TreeViewIcons.FunctionInstance },
        { WellKnownProjectItemTypes.Folder, () => TreeViewIcons.Folder },
        { WellKnownProjectItemTypes.File, () => TreeViewIcons.File },
        { WellKnownProjectItemTypes.ImageDescriptions, () => TreeViewIcons.Images },
        { WellKnownProjectItemTypes.ReferenceDescriptionCollection, () => TreeViewIcons.References },
        { WellKnownProjectItemTypes.ReferenceDescriptionDll, () => TreeViewIcons.Dll },
        { WellKnownProjectItemTypes.ReferenceDescriptionNuget, () => TreeViewIcons.Nuget },
        { WellKnownProjectItemTypes.ReferenceDescriptionBridelorFunctionLibrary, () => TreeViewIcons.FunctionLibrary },
        { WellKnownProjectItemTypes.ProcessValueConnectionCollection, () => TreeViewIcons.ProcessValues },
        { WellKnownProjectItemTypes.FunctionTemplateCollection, () => TreeViewIcons.FunctionTemplate },
        { WellKnownProjectItemTypes.FunctionInterfaceCollection, () => TreeViewIcons.FunctionInterfaceInstance },
        { WellKnownProjectItemTypes.FunctionStructCollection, () => TreeViewIcons.FunctionStruct },
        { WellKnownProjectItemTypes.FunctionCompositionCollection, () => TreeViewIcons.FunctionComposition },
        { WellKnownProjectItemTypes.FunctionLibraryInfo, () => TreeViewIcons.FunctionLibrary },
        { WellKnownProjectItemTypes.FunctionTemplateInstance, () => TreeViewIcons.FunctionTemplateInstance },
        { WellKnownProjectItemTypes.FunctionInterface, () => TreeViewIcons.FunctionInterfaceInstance },
        { WellKnownProjectItemTypes.FunctionStruct, () => TreeViewIcons.FunctionStructInstance },
        { WellKnownProjectItemTypes.FunctionComposition, () => TreeViewIcons.FunctionComposition }
    };

    /// <summary>
    /// Types for which IsAvailableInTreeView returns true. This set is narrower than Icons:
    /// HmiCustomPage, Notes, ZoneCollection, ReferenceDescriptionDll and ReferenceDescriptionNuget
    /// have icons but are not listed here.
    /// </summary>
    private static HashSet<ProjectItemTypeId> AvailableInTreeView = new HashSet<ProjectItemTypeId>()
    {
        WellKnownProjectItemTypes.PlantInfo,
        WellKnownProjectItemTypes.HwZoneInfo,
        WellKnownProjectItemTypes.SequenceInfo,
        WellKnownProjectItemTypes.ParameterCollection,
        WellKnownProjectItemTypes.LicenseInformation,
        WellKnownProjectItemTypes.HmiInfo,
        WellKnownProjectItemTypes.HmiSettings,
        WellKnownProjectItemTypes.HmiPages,
        WellKnownProjectItemTypes.GenerationSettings,
        WellKnownProjectItemTypes.GroupCollection,
        WellKnownProjectItemTypes.CmzCollection,
        WellKnownProjectItemTypes.LogicDiagram,
        WellKnownProjectItemTypes.ZoneOperandCollection,
        WellKnownProjectItemTypes.Interlocks,
        WellKnownProjectItemTypes.LocalizationCollection,
        WellKnownProjectItemTypes.TargetSystemInfo,
        WellKnownProjectItemTypes.FunctionInstanceCollection,
        WellKnownProjectItemTypes.FunctionInstance,
        WellKnownProjectItemTypes.Folder,
        WellKnownProjectItemTypes.File,
        WellKnownProjectItemTypes.ImageDescriptions,
        WellKnownProjectItemTypes.ReferenceDescriptionCollection,
        WellKnownProjectItemTypes.ProcessValueConnectionCollection,
        WellKnownProjectItemTypes.FunctionLibraryInfo,
        WellKnownProjectItemTypes.FunctionTemplateCollection,
        WellKnownProjectItemTypes.FunctionInterfaceCollection,
        WellKnownProjectItemTypes.FunctionStructCollection,
        WellKnownProjectItemTypes.FunctionCompositionCollection,
        WellKnownProjectItemTypes.FunctionTemplateInstance,
        WellKnownProjectItemTypes.FunctionInterface,
        WellKnownProjectItemTypes.FunctionStruct,
        WellKnownProjectItemTypes.FunctionComposition,
    };

    /// <summary>
    /// Types for which HasDocumentToOpen returns true. Membership here does not follow the other
    /// two sets: StepCollection and FunctionCompositionInstance are listed but have no icon, while
    /// Folder, HwZoneInfo and SequenceInfo have icons but are not listed.
    /// </summary>
    private static HashSet<ProjectItemTypeId> ProjectItemsWithDocument = new HashSet<ProjectItemTypeId>()
    {
        WellKnownProjectItemTypes.ParameterCollection,
        WellKnownProjectItemTypes.ParameterListCollection,
        WellKnownProjectItemTypes.LicenseInformation,
        WellKnownProjectItemTypes.HmiSettings,
        WellKnownProjectItemTypes.HmiCustomPage,
        WellKnownProjectItemTypes.HmiPluginPage,
        WellKnownProjectItemTypes.HmiSettings,
        WellKnownProjectItemTypes.Notes,
        WellKnownProjectItemTypes.GroupCollection,
        WellKnownProjectItemTypes.CmzCollection,
        WellKnownProjectItemTypes.LogicDiagram,
        WellKnownProjectItemTypes.StepCollection,
        WellKnownProjectItemTypes.ZoneCollection,
        WellKnownProjectItemTypes.ZoneOperandCollection,
        WellKnownProjectItemTypes.Interlocks,
        WellKnownProjectItemTypes.LocalizationCollection,
        WellKnownProjectItemTypes.TargetSystemInfo,
        WellKnownProjectItemTypes.FunctionInstanceCollection,
        WellKnownProjectItemTypes.FunctionInstance,
        WellKnownProjectItemTypes.GenerationSettings,
        WellKnownProjectItemTypes.ImageDescriptions,
        WellKnownProjectItemTypes.File,
        WellKnownProjectItemTypes.ProcessValueConnectionCollection,
        WellKnownProjectItemTypes.FunctionLibraryInfo,
        WellKnownProjectItemTypes.FunctionTemplateCollection,
        WellKnownProjectItemTypes.FunctionInterfaceCollection,
        WellKnownProjectItemTypes.FunctionStructCollection,
        WellKnownProjectItemTypes.FunctionCompositionCollection,
        WellKnownProjectItemTypes.FunctionTemplateInstance,
        WellKnownProjectItemTypes.FunctionInterface,
        WellKnownProjectItemTypes.FunctionStruct,
        WellKnownProjectItemTypes.FunctionComposition,
        WellKnownProjectItemTypes.FunctionCompositionInstance,
        WellKnownProjectItemTypes.ReferenceDescriptionBridelorFunctionLibrary,
        WellKnownProjectItemTypes.PlantInfo,
    };

    /// <summary>
    /// Size of the Viewbox that each header icon is scaled into, whatever the canvas's own size.
    /// </summary>
    private const int DefaultTreeViewIconWidth = 16;
    private const int DefaultTreeViewIconHeight = 16;

    /// <summary>
    /// Builds a new item for a project entry, using the entry's Name as the title and
    /// GetDescription for the tooltip. Tag is set to the info so later code can read the entry back
    /// from the item. The private overload used by the root builders leaves Tag unset.
    /// </summary>
    public static RadTreeViewItem CreateTreeViewItem(Canvas canvas, TreeViewItemInfo treeViewItemInfo)
    {
        var description = GetDescription(treeViewItemInfo);

        var treeViewItem = CreateTreeViewItem(canvas, treeViewItemInfo.Name, description);

        treeViewItem.Tag = treeViewItemInfo;
        return treeViewItem;
    }

    /// <summary>
    /// Refreshes an existing item instead of replacing it. Only Header and Tag are reassigned, so
    /// the item's children, expansion state and place in the tree stay as they were. The same
    /// instance is returned.
    /// </summary>
    public static RadTreeViewItem ModifyTreeViewItem(RadTreeViewItem itemBefore, Canvas canvas, TreeViewItemInfo treeViewItemInfo)
    {
        var description = GetDescription(treeViewItemInfo);

        itemBefore.Header = CreateItemHeader(canvas, treeViewItemInfo.Name, description);
        itemBefore.Tag = treeViewItemInfo;

        return itemBefore;
    }

    /// <summary>
    /// Root node for the solution, with SolutionIcon and the name as its title. The tooltip is
    /// empty because description defaults to an empty string, and there is no Tag.
    /// </summary>
    public static RadTreeViewItem GetSolutionRootTreeView(string solutionName)
    {
        var root = CreateTreeViewItem(TreeViewIcons.SolutionIcon, solutionName);

        return root;
    }

    /// <summary>
    /// Works like the solution root but uses ProjectIcon.
    /// </summary>
    public static RadTreeViewItem GetProjectRootTreeView(string projectName)
    {
        var root = CreateTreeViewItem(TreeViewIcons.ProjectIcon, projectName);

        return root;
    }

    /// <summary>
    /// Shared by the public builders. Items start collapsed, with a padding of 3 units and a
    /// minimum height of 10.
    /// </summary>
    private static RadTreeViewItem CreateTreeViewItem(Canvas canvas, string title, string description = "")
    {
        var treeViewItem = new RadTreeViewItem()
        {
            IsExpanded = false,
            Header = CreateItemHeader(canvas, title, description),
            Padding = new Thickness(3),
            MinHeight = 10
        };

        return treeViewItem;
    }

    /// <summary>
    /// The header is the item's visible content: a horizontal StackPanel with the icon added first
    /// and the text second, so the icon sits left of the title. The tooltip is set only on the
    /// TextBlock, so it appears over the title and not over the icon.
    /// </summary>
    private static StackPanel CreateItemHeader(Canvas icon, string title, string tooltip = "")
    {
        var stackPanel = new StackPanel();
        stackPanel.Orientation = Orientation.Horizontal;

        var textBlock = new TextBlock();
        textBlock.Text = title;
        // The 10-unit left margin separates the title from the 16-unit icon box.
        textBlock.Margin = new Thickness(10, 0, 0, 0);
        // FindResource throws if BridelorBrushForeground is not in the application resources, so
        // this needs Application.Current to have that resource loaded.
        textBlock.Foreground = (Brush)Application.Current.FindResource("BridelorBrushForeground");
        textBlock.Padding = new Thickness(0);
        textBlock.ToolTip = tooltip;

        var viewBox = new Viewbox();
        viewBox.Width = DefaultTreeViewIconWidth;
        viewBox.Height = DefaultTreeViewIconHeight;

        // The ContentPresenter wraps the canvas so that the Viewbox scales it as one child.
        var iconArea = new ContentPresenter()
        {
            Content = icon,
        };

        viewBox.Child = iconArea;

        stackPanel.Children.Add(viewBox);
        stackPanel.Children.Add(textBlock);

        return stackPanel;
    }

    /// <summary>
    /// Chooses the tooltip text in three steps. A non-empty Description wins. Otherwise the type's
    /// default description from ProjectItemNameHelper is used, if the type has one. Otherwise the
    /// Name is used. For example, an entry named Pump with a null Description and a type with no
    /// default gets the tooltip Pump.
    /// </summary>
    private static string GetDescription(TreeViewItemInfo treeViewItemInfo)
    {
        if (string.IsNullOrEmpty(treeViewItemInfo.Description) == false)
        {
            return treeViewItemInfo.Description;
        }

        // HasDefaultDescription is checked first, so GetDefaultDescription is only called for
        // types that have a default.
        if (ProjectItemNameHelper.HasDefaultDescription(treeViewItemInfo.TypeId))
        {
            return ProjectItemNameHelper.GetDefaultDescription(treeViewItemInfo.TypeId);
        }

        return treeViewItemInfo.Name;
    }

    /// <summary>
    /// Looks up the type's delegate and calls it to get the canvas. The indexer throws
    /// KeyNotFoundException for any type without an Icons entry.
    /// </summary>
    public static Canvas GetIconFor(TreeViewItemInfo nodeInfo)
    {
        ProjectItemTypeId typeId = nodeInfo.TypeId;
        return Icons[typeId]();
    }

    /// <summary>
    /// Set membership test; any type not in AvailableInTreeView gives false.
    /// </summary>
    public static bool IsAvailableInTreeView(ProjectItemTypeId projectItemTypeId)
    {
        return AvailableInTreeView.Contains(projectItemTypeId);
    }

    /// <summary>
    /// Set membership test; any type not in ProjectItemsWithDocument gives false.
    /// </summary>
    public static bool HasDocumentToOpen(ProjectItemTypeId projectItemTypeId)
    {
        return ProjectItemsWithDocument.Contains(projectItemTypeId);
    }
}
