/*
 * Shows the loaded solution as a Telerik tree and runs every project action the user starts from
 * that tree. The tree has a solution root, one node per loaded project, and the project's
 * configuration nodes below each project. Some nodes are expanded further with items fetched from
 * their collection's service: references, function structs, compositions, interfaces, templates,
 * function instances and HMI pages. Each tree item stores a TreeViewItemInfo in its Tag, and the
 * context-menu, click and double-click handlers read it to decide what to rename, delete, add,
 * copy, paste, move or open. Most mutating actions call a solution or collection service and then
 * InitAsync, which rebuilds the whole tree from the solution service's loaded state. The
 * ItemsChanged subscription made in the constructor triggers the same rebuild, and OnClosedAsync
 * disposes that subscription.
 */
using GarreZa.Features;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Service;
using GarreZa.Shell.View.Status;
using GarreZa.Windows;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Telerik.Windows.Controls;
using Calsavex.Shared.Types.Nothing;

using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Logging;
using GarreZa.Driver;
using GarreZa.Driver.Services;
using GarreZa.Features.References.AddNuget;
using GarreZa.Features.References.AddNuget.View;
using GarreZa.Helper;
using GarreZa.Project;
using GarreZa.Project.Model.Converter;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;
using GarreZa.Property;
using System.Windows.Media;
using GarreZa.Features.ProjectClipboard.Model;
using GarreZa.Features.ProjectClipboard.Service;
using GarreZa.Features.Project.AddNewItem.Model;
using GarreZa.Features.Project.Property.View;
using GarreZa.Icons;
using System.ComponentModel;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.ProjectItems.Modification;
using GarreZa.Pages.SolutionExplorer.Model;
using GarreZa.Project.Model.Services;
using GarreZa.Features.Project.AddNewItem.View;
using GarreZa.Features.Rename;
using GarreZa.Features.Rename.View;
using Calsavex.Shared.Format;
using GarreZa.Function.Library.View;
using Color = System.Drawing.Color;
using Newtonsoft.Json;
using ContextMenu = System.Windows.Controls.ContextMenu;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Result;
using GarreZa.Shell.View;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Property.Model;
using GarreZa.Validations;
using Canvas = System.Windows.Controls.Canvas;
using ValidationRule = System.Windows.Controls.ValidationRule;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace GarreZa.Pages.SolutionExplorer.View;

[SuppressMessage("Usage", "CA2254:Template ist kein richtiger Ausdruck.")]
public partial class SolutionExplorerView : EditorElementUserControl
{
    #region --- Other ---

    /// <summary>
    /// Logger shared by the handlers below; it records failures from adding projects, libraries and
    /// DLLs and from opening property views.
    /// </summary>
    private readonly ILog _log = Log.Create<SolutionExplorerView>();
    /// <summary>
    /// This and the next four collaborators are resolved with GetUiController in the constructor,
    /// while the shared services that follow come from GetSharedService; all of them are assigned
    /// once there and never reassigned.
    /// </summary>
    private readonly IShellUiService _shellUiService;
    /// <summary>
    /// Supplies the ItemsChanged stream that Subscribe listens to, so outside changes to the
    /// solution also rebuild this tree.
    /// </summary>
    private readonly ISolutionExplorerController _solutionExplorerController;
    /// <summary>
    /// Opens the property views for plant, hardware zone and sequence nodes when they are
    /// single-clicked.
    /// </summary>
    private readonly IProjectItemPropertyViewService _projectItemPropertyViewService;
    private readonly IFunctionUpdateController _functionUpdateController;
    /// <summary>
    /// Holds the context-menu info saved by a copy action until a later paste reads it back with
    /// GetContent.
    /// </summary>
    private readonly IClipboardController _clipboardController;
    /// <summary>
    /// Central source of the loaded solution and projects; almost every rename, add, delete and
    /// move goes through it before the tree is rebuilt.
    /// </summary>
    private readonly ISolutionService _solutionService;
    private readonly ICmzService _cmzService;
    private readonly IReferenceService _referenceService;
    private readonly IFunctionInstanceService _functionInstanceService;
    private readonly IFunctionInterfaceService _functionInterfaceService;
    private readonly IFunctionStructService _functionStructService;
    private readonly IFunctionCompositionService _functionCompositionService;
    private readonly IFunctionTemplateService _functionTemplateService;
    private readonly IProjectReferenceService _projectReferenceService;
    private readonly IHmiInfoService _hmiInfoService;
    private readonly IProjectConfigurationService _projectConfigurationService;
    /// <summary>
    /// Loads a whole project from storage for paste operations, which need the plant, hardware zone
    /// and sequence hierarchy rather than the tree's configuration nodes.
    /// </summary>
    private readonly IProjectDataProvider _projectDataProvider;

    #endregion

    #region --- Constructor ---

    /// <summary>
    /// Builds the view, resolves its collaborators and subscribes to item changes; the tree itself
    /// is first filled when InitAsync is called, either from outside or by an ItemsChanged
    /// notification.
    /// </summary>
    public SolutionExplorerView()
    {
        // Creates the XAML-named controls, such as RadTreeViewMain and RadToolBarProjectExplorer,
        // that every tree-building method writes to, so it has to run before anything can trigger
        // a rebuild.
        InitializeComponent();

        //Get All needed Services
        _shellUiService = ServiceAdapter.GetUiController<IShellUiService>();
        // From here on, each interface is looked up by type in the service adapter; the view keeps
        // the instances for its whole lifetime.
        _solutionExplorerController = ServiceAdapter.GetUiController<ISolutionExplorerController>();
        _projectItemPropertyViewService = ServiceAdapter.GetUiController<IProjectItemPropertyViewService>();
        _functionUpdateController = ServiceAdapter.GetUiController<IFunctionUpdateController>();
        _clipboardController = ServiceAdapter.GetUiController<IClipboardController>();

        _solutionService = ServiceAdapter.GetSharedService<ISolutionService>();
        _cmzService = ServiceAdapter.GetSharedService<ICmzService>();
        _referenceService = ServiceAdapter.GetSharedService<IReferenceService>();
        _functionInstanceService = ServiceAdapter.GetSharedService<IFunctionInstanceService>();
        _functionInterfaceService = ServiceAdapter.GetSharedService<IFunctionInterfaceService>();
        _functionStructService = ServiceAdapter.GetSharedService<IFunctionStructService>();
        _functionCompositionService = ServiceAdapter.GetSharedService<IFunctionCompositionService>();
        _functionTemplateService = ServiceAdapter.GetSharedService<IFunctionTemplateService>();
        _projectReferenceService = ServiceAdapter.GetSharedService<IProjectReferenceService>();
        _hmiInfoService = ServiceAdapter.GetSharedService<IHmiInfoService>();
        _projectConfigurationService = ServiceAdapter.GetSharedService<IProjectConfigurationService>();
        _projectDataProvider = ServiceAdapter.GetSharedService<IProjectDataProvider>();

        // Subscribing only after every service field is set means an ItemsChanged notification
        // cannot reach InitAsync while _solutionService is still null.
        this.Subscribe();

        // The view holds no editable document of its own, so it starts clean; OnSaveAsync resets
        // the same flag.
        HasUnsavedChanges = false;
    }

    #endregion

    #region --- Subscription ---

    /// <summary>
    /// Disposables returned by the subscriptions; it stays null until Subscribe runs, and
    /// UnSubscribeToEvents disposes each entry when the editor closes.
    /// </summary>
    private List<IDisposable> _eventSubscriptions;

    /// <summary>
    /// Registers the stream handlers whose disposables are kept in _eventSubscriptions.
    /// </summary>
    private void Subscribe()
    {
        // A collection expression holding one subscription; each ItemsChanged notification ignores
        // its payload and triggers a full rebuild rather than an incremental update.
        _eventSubscriptions =
        [
            _solutionExplorerController.ItemsChanged.Subscribe(async _ =>
            {
                await InitAsync();
            })
        ];
    }

    #endregion

    #region --- Init ---

    /// <summary>
    /// Rebuilds the complete tree from the solution service's current state; mutating actions call
    /// it after they finish, so the tree always reflects the service and never a locally patched
    /// copy.
    /// </summary>
    internal async Task InitAsync()
    {
        // Runs the rebuild on the UI dispatcher because InitAsync may be reached from the
        // ItemsChanged subscription, and the Telerik tree may only be touched on its own thread.
        await Dispatcher.InvokeAsync(async () =>
        {
            // With no solution loaded, the method returns and leaves the current tree contents as
            // they are instead of clearing them.
            if(_solutionService.LoadedSolutionInfo.HasNoValue)
            {
                return;
            }

            LoadedSolutionInfo solutionInfo = _solutionService.LoadedSolutionInfo.Value;
            // The solution root with all its projects is built and placed in the tree before
            // expanding.
            await this.InitializeTreeView(solutionInfo);
            // Every rebuild expands all nodes, so any collapse state the user set is lost after
            // each add, rename, delete or move.
            this.RadTreeViewMain.ExpandAll();
        });
    }

    #region --- Events ---

    /// <summary>
    /// Builds the solution root item with its own context menu, creates one subtree per loaded
    /// project and then replaces the tree contents with that single root.
    /// </summary>
    private async Task InitializeTreeView(LoadedSolutionInfo solutionInfo)
    {
        var solutionName = solutionInfo.SolutionConfiguration.Name;
        RadTreeViewItem solutionRoot = SolutionExplorerHelper.GetSolutionRootTreeView(solutionName);
        // The solution node gets new random ids on every rebuild and an empty instance id, so its
        // identity is not stable between rebuilds; handlers for it use the solution service
        // instead of these ids.
        TreeViewItemInfo nodeInfo = new()
        {
            ProjectConfigurationId = new ProjectConfigurationId(Guid.NewGuid()),
            Id = new TreeViewItemId(Guid.NewGuid()),
            TypeId = WellKnownProjectItemTypes.SolutionConfiguration,
            InstanceId = new TreeViewItemInstanceId(Guid.Empty),
            Name = "Solution",
            Description = "Bridelor Solution"
        };

        // Only Add New Item and Rename are offered on the solution, and clicks go to
        // SolutionContextMenuItemClick instead of the shared project-item handler.
        ContextMenu menu = ContextMenuBuilder
            .New()
            .IncludeAddNewItem()
            .IncludeRename()
            .Build(nodeInfo, SolutionContextMenuItemClick);
        solutionRoot.ContextMenu = menu;

        var projectNodes = new List<RadTreeViewItem>();
        // Projects are built one after another in the dictionary's enumeration order, with each
        // CreateProjectNode awaited before the next starts, so their service calls never overlap.
        foreach(KeyValuePair<ProjectConfigurationId, LoadedProjectInfo> project in solutionInfo.LoadedProjects)
        {
            projectNodes.Add(await CreateProjectNode(project.Value.ProjectConfiguration));
        }
        // All project subtrees are collected first and attached in one AddRange after the last
        // await.
        solutionRoot.Items.AddRange(projectNodes);

        // SetItemsInTree clears the tree and inserts this root as its only top-level item.
        SetItemsInTree(solutionRoot);
    }

    /// <summary>
    /// Builds a project's root item, gives it a context menu and adds a subtree for each direct
    /// child configuration node that the tree may display.
    /// </summary>
    private async Task<RadTreeViewItem> CreateProjectNode(ProjectConfigurationDto project)
    {
        RadTreeViewItem projectRoot = SolutionExplorerHelper.GetProjectRootTreeView(project.Name);

        // Both Id and InstanceId are the project's Guid; the rename and delete handlers identify
        // the project through ProjectConfigurationId.
        TreeViewItemInfo nodeInfo = new()
        {
            ProjectConfigurationId = project.Id,
            Id = new TreeViewItemId(project.Id.Guid),
            TypeId = WellKnownProjectItemTypes.ProjectConfiguration,
            InstanceId = new TreeViewItemInstanceId(project.Id.Guid),
            Name = project.Name,
            Description = "Bridelor Project"
        };

        // Project nodes get Add Folder, Rename and Delete, routed through the shared
        // OnContextMenuItemClicked handler.
        ContextMenu projectContextMenu = ContextMenuBuilder
            .New()
            .IncludeAddFolder()
            .IncludeRename()
            .IncludeDelete()
            .Build(nodeInfo, OnContextMenuItemClicked);
        projectRoot.ContextMenu = projectContextMenu;


        var projectNodes = new List<RadTreeViewItem>();
        IReadOnlyDictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> children = project.Children;
        // Only direct children are filtered here; CreateNode applies the same filter to each
        // deeper level while it recurses.
        foreach(KeyValuePair<ProjectItemInstanceId, ProjectConfigurationNodeDto> child in children)
        {
            if(IsProjectTreeViewNode(child.Value))
            {
                // The project name is passed as parentName to the converter for these first-level
                // nodes.
                projectNodes.Add(await CreateNode(project, child.Value, project.Name));
            }
        }
        projectRoot.Items.AddRange(projectNodes);
        return projectRoot;
    }

    /// <summary>
    /// Renames a loaded project after a validated dialog and rebuilds the tree; it does nothing if
    /// the project is no longer loaded.
    /// </summary>
    private async Task RenameProject(ContextMenuInfo info)
    {
        var header = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title, RenameResource.EnterNewName);

        Maybe<LoadedProjectInfo> currentProjectMb = this._solutionService.FindLoadedProject(info.SourceItemInfo.ProjectConfigurationId);

        if(currentProjectMb.HasNoValue)
        {
            return;
        }

        // The uniqueness set holds every other loaded project's name, so keeping the current name
        // passes; for projects A, B and C, renaming B checks against {A, C}.
        UniqueNameValidationRule nameValidationRule = new()
        {
            OtherNames = _solutionService.LoadedSolutionInfo.Value.LoadedProjects
                .Where(x => x.Key != currentProjectMb.Value.ProjectConfiguration.Id)
                .Select(x => x.Value.ProjectConfiguration.Name).ToHashSet()
        };

        // A new name must satisfy both the PLC naming rule and the uniqueness rule before the
        // dialog can confirm.
        var renameView = new RenameView(currentProjectMb.Value.ProjectConfiguration.Name, new List<ValidationRule>() { new PlcConformNameRule(), nameValidationRule });
        var resultRenameWindow = new ContainerWindow(header, renameView);
        // ShowDialog returns a nullable bool; only an explicit true continues, while cancel or
        // close returns false or null and nothing changes.
        var dialogResult = resultRenameWindow.ShowDialog();

        if(dialogResult.HasValue && dialogResult.Value)
        {
            // The project is renamed through the solution service first, and the tree is rebuilt
            // afterwards so it shows the new name.
            await _solutionService.RenameProject(renameView.Text, info.SourceItemInfo.ProjectConfigurationId);
            await InitAsync();
        }
    }

    /// <summary>
    /// Handles the solution root's menu: Rename changes the solution name, and every other menu
    /// type on this node is treated as Add New Item, which creates a new project.
    /// </summary>
    private async void SolutionContextMenuItemClick(ContextMenuInfo info)
    {
        if(info.TypeId == WellKnownContextMenuTypes.Rename)
        {
            var header = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title, RenameResource.EnterNewName);
            var solutionName = this._solutionService.LoadedSolutionInfo.Value.SolutionConfiguration.Name;
            // The solution is checked only against the PLC naming rule; unlike projects, it has no
            // sibling names to clash with.
            var renameView = new RenameView(solutionName, new List<ValidationRule>() { new PlcConformNameRule() });
            var resultRenameWindow = new ContainerWindow(header, renameView);

            var dialogResult = resultRenameWindow.ShowDialog();

            if(dialogResult.HasValue && dialogResult.Value)
            {
                await _solutionService.RenameSolution(renameView.Text);
                await InitAsync();
            }
        }
        else
        {
            // Offers the project types from WellKnownProjectTypes.ProjectsList; the window is
            // configured without OK/Cancel buttons, and the selection is read only when the dialog
            // reports true.
            var typeModel = new AddNewItemView(WellKnownProjectTypes.ProjectsList, "");
            var header = ContainerWindowConfig.DefaultNoButtonResizeByContent(SolutionExplorerResources.MainWindow_AddNewItem,
                SolutionExplorerResources.MainWindow_AddNewItem);

            var resultWindow = new ContainerWindow(header, typeModel);

            var dialogResult = resultWindow.ShowDialog();

            if(dialogResult.HasValue && dialogResult.Value)
            {
                var result = typeModel.SelectedItem;
                // Types are compared by Guid; a selected type matching neither the standard nor
                // the library Guid is ignored.
                if(result.Type.Guid == WellKnownProjectTypes.BridelorStandard.Guid)
                {
                    //Check if there is already a standard project
                    foreach(KeyValuePair<ProjectConfigurationId, LoadedProjectInfo> project in _solutionService.LoadedProjects)
                    {
                        if(project.Value.ProjectConfiguration.ProjectType == ProjectType.BridelorStandard)
                        {
                            this._shellUiService.InformUserForWarning(SolutionExplorerResources.SolutionExplorerView_OnlyOneStandardProjectAllowed);
                            return;
                        }
                    }
                    // The file name carries a timestamp down to the millisecond, so two projects
                    // added at different moments get different names.
                    var fileName = $"BridelorProject_{DateTimeFormatter.FileFormatToMilliSecond(DateTimeOffset.Now)}";
                    await _solutionService.AddNewProject(fileName, ProjectType.BridelorStandard);
                    // After the project is added, the shell reopens the solution explorer on the
                    // dispatcher instead of calling InitAsync.
                    await this.Dispatcher.InvokeAsync(async () =>
                    {
                        await _shellUiService.GetShellView().OpenSolutionExplorer();
                    });
                }
                else if(result.Type.Guid == WellKnownProjectTypes.Library.Guid)
                {
                    // Only the library branch catches exceptions; a failure is logged and the user
                    // sees no message.
                    try
                    {
                        var fileName = $"BridelorLibraryProject_{DateTimeFormatter.FileFormatToMilliSecond(DateTimeOffset.Now)}";
                        await _solutionService.AddNewProject(fileName, ProjectType.FunctionLibrary);
                        await this.Dispatcher.InvokeAsync(async () =>
                        {
                            await _shellUiService.GetShellView().OpenSolutionExplorer();
                        });
                    }
                    catch(Exception e)
                    {
                        _log.Error($"Error in AddNewProject", e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A node is shown when SolutionExplorerHelper lists its type id as available in the tree view;
    /// CreateNode throws for any node that fails this check.
    /// </summary>
    private bool IsProjectTreeViewNode(ProjectConfigurationNodeDto projectItem)
    {
        return SolutionExplorerHelper.IsAvailableInTreeView(projectItem.ItemInfo.TypeId);
    }

    /// <summary>
    /// Replaces all top-level tree items with the given ones, refreshes the control and enables the
    /// project-explorer toolbar after each fill.
    /// </summary>
    internal void SetItemsInTree(params RadTreeViewItem[] items)
    {
        // The old items are cleared on the calling thread, before the new ones are added through a
        // synchronous dispatcher call.
        this.RadTreeViewMain.Items.Clear();
        this.Dispatcher.Invoke(() =>
        {
            foreach(var item in items)
            {
                this.RadTreeViewMain.Items.Add(item);
            }
        });

        // Refresh runs after all items are added, so the control redraws once with the complete
        // set.
        this.RadTreeViewMain.Refresh();
        this.RadToolBarProjectExplorer.IsEnabled = true;
    }

    /// <summary>
    /// Updates existing tree items in place from changed project item infos without rebuilding the
    /// tree; items whose ids are not in the list keep their current header, icon and menu.
    /// </summary>
    internal async Task UpdateTreeView(List<ProjectItemInfoDto> itemsToUpdate)
    {
        // The lookup is keyed by ProjectItemId, so each tree item can check in constant time
        // whether it changed.
        var changedInfos = ToLookup(itemsToUpdate);
        foreach(var item in this.RadTreeViewMain.Items)
        {
            if(item is RadTreeViewItem treeViewItem)
            {
                // The direct children of each top-level item are updated here, and
                // UpdateTreeViewItem then recurses through the levels below them.
                foreach(var subItem in treeViewItem.Items)
                {
                    if(subItem is RadTreeViewItem t)
                    {
                        await this.UpdateTreeViewItem(t, changedInfos);
                    }
                }

                await this.UpdateTreeViewItem(treeViewItem, changedInfos);
            }
        }
    }

    /// <summary>
    /// Turns the change list into a dictionary; Dictionary.Add throws ArgumentException if two
    /// entries share an Id, so the list must contain each item once, and an empty list leaves every
    /// tree item unchanged.
    /// </summary>
    private Dictionary<ProjectItemId, ProjectItemInfoDto> ToLookup(List<ProjectItemInfoDto> itemsToUpdate)
    {
        var projectItemInfoDto = new Dictionary<ProjectItemId, ProjectItemInfoDto>();
        foreach(ProjectItemInfoDto t in itemsToUpdate)
        {
            projectItemInfoDto.Add(t.Id, t);
        }

        return projectItemInfoDto;
    }

    /// <summary>
    /// For one tree item and all of its descendants, swaps in the changed info, header, icon and
    /// context menu when the item's id appears in changedInfos.
    /// </summary>
    private async Task UpdateTreeViewItem(RadTreeViewItem tvItem, Dictionary<ProjectItemId, ProjectItemInfoDto> changedInfos)
    {
        await this.Dispatcher.InvokeAsync(async () =>
        {
            // Items whose Tag is not a TreeViewItemInfo, if any, are skipped, but their children
            // are still visited by the loop below.
            if(tvItem.Tag is TreeViewItemInfo newTreeViewItem)
            {
                // The stored tree info is converted back to a ProjectItemInfoDto only to get the
                // ProjectItemId that the lookup is keyed by.
                ProjectItemInfoDto projectItem = ProjectItemConverter.Convert(newTreeViewItem);
                var id = projectItem.Id;
                if(changedInfos.ContainsKey(id))
                {
                    ProjectItemInfoDto changedInfo = changedInfos[id];
                    TreeViewItemInfo updatedTreeViewItemInfo =
                        ProjectItemConverter.Convert(newTreeViewItem.ProjectConfigurationId, changedInfo, "");
                    // The icon is chosen from the node's existing info, not from the changed one,
                    // so the icon follows the type the node already had.
                    Canvas icon = SolutionExplorerHelper.GetIconFor(newTreeViewItem);
                    SolutionExplorerHelper.ModifyTreeViewItem(tvItem, icon, updatedTreeViewItemInfo);

                    Maybe<ContextMenu> menu =
                        ContextMenuHelper.GetContextMenu(updatedTreeViewItemInfo, OnContextMenuItemClicked);
                    // When the helper returns no menu for the updated info, the node keeps the
                    // context menu it already had.
                    if(menu.HasValue)
                    {
                        tvItem.ContextMenu = menu.Value;
                    }
                }
            }
        });

        // The recursion runs outside the dispatcher call, and each child is awaited in turn, so
        // siblings are updated one at a time in tree order.
        foreach(var item in tvItem.Items)
        {
            if(item is RadTreeViewItem t)
            {
                await this.UpdateTreeViewItem(t, changedInfos);
            }
        }
    }

    /// <summary>
    /// Recursively builds the tree item for one configuration node: its info, icon and menu, click
    /// handlers, any service-backed child items its type calls for, and then its displayable
    /// configuration children.
    /// </summary>
    private async Task<RadTreeViewItem> CreateNode(ProjectConfigurationDto project,
                                                   ProjectConfigurationNodeDto value,
                                                   string parentName = "")
    {
        // Callers filter with IsProjectTreeViewNode before calling, so this guard only fires if a
        // caller skips that check.
        if(!this.IsProjectTreeViewNode(value))
        {
            throw new InvalidOperationException("CreateNode is only allowed for project items.");
        }

        TreeViewItemInfo nodeInfo = await CreateNodeInfo(project, value, parentName);

        // Get parent project Item
        Maybe<ProjectConfigurationNodeDto> parentProject = ProjectItemNodeHelper.FindParentNode(project, value.ItemInfo.InstanceId);

        Canvas icon = SolutionExplorerHelper.GetIconFor(nodeInfo);

        // CMZ collections show a name and icon derived from their CmzType; each one needs two
        // fetches of the same collection, one for the name and one for the icon.
        if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.CmzCollection))
        {
            nodeInfo = nodeInfo with { Name = await GetCmzName(nodeInfo) };
            icon = await GetCmzSpecificImage(nodeInfo);
        }

        // The item is created with this nodeInfo as its Tag; the handlers later read the Tag, so
        // any change to nodeInfo after this point has to be written back to the Tag.
        RadTreeViewItem treeViewNode = SolutionExplorerHelper.CreateTreeViewItem(icon, nodeInfo);
        Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(nodeInfo, OnContextMenuItemClicked);
        if(menu.HasValue)
        {
            treeViewNode.ContextMenu = menu.Value;
        }

        // Every configuration node reacts to double-click, which opens a document editor, and to
        // single-click, which opens properties or clears the property grid.
        treeViewNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
        treeViewNode.Click += this.SolutionExplorerRadTreeViewItemClick;

        // Collection nodes get their child items from the matching service; those items are added
        // before the configuration children appended by the loop at the end.
        if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.ReferenceDescriptionCollection))
        {
            await AddReferenceNodes(project.Id, treeViewNode, nodeInfo);
        }
        else if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionStructCollection))
        {
            await AddFunctionStructInstanceNodes(project.Id, treeViewNode, nodeInfo);
        }
        else if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionCompositionCollection))
        {
            await AddFunctionCompositionInstanceNodes(project.Id, treeViewNode, nodeInfo);
        }
        else if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionInterfaceCollection))
        {
            await AddFunctionInterfaceInstanceNodes(project.Id, treeViewNode, nodeInfo);
        }
        else if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionTemplateCollection))
        {
            await AddFunctionTemplateInstanceNodes(project.Id, treeViewNode, nodeInfo);
        }
        else if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionInstanceCollection))
        {
            await AddFunctionInstanceNodes(project.Id, treeViewNode, nodeInfo);
        }
        else
        {
            // For HmiSettings, the instance id is replaced with the parent node's instance id, so
            // handlers that read the Tag address the parent's item instead of the settings node's
            // own id.
            if(parentProject.HasValue && nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.HmiSettings))
            {
                var newNodeInfo = nodeInfo with { InstanceId = new TreeViewItemInstanceId(parentProject.Value.ItemInfo.InstanceId.Guid) };
                nodeInfo = newNodeInfo;

                // The tree item was already created with the original info, so its Tag must be
                // replaced; the context menu built earlier from the original info is kept.
                treeViewNode.Tag = nodeInfo;
            }
            else if(parentProject.HasValue && nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.HmiPages))
            {
                // HMI pages are read from the HmiInfo whose id is the parent node's instance id.
                await AddHmiPageNodes(project.Id, treeViewNode, parentProject.Value);
            }
        }

        // Children that are not displayable are skipped; the parentName passed down is this node's
        // Name, so each level tells the converter the name of the node directly above it.
        foreach(KeyValuePair<ProjectItemInstanceId, ProjectConfigurationNodeDto> child in value.Children
                    .Where(child => this.IsProjectTreeViewNode(child.Value)))
        {
            RadTreeViewItem newNode = await CreateNode(project, child.Value, value.Name);
            treeViewNode.Items.Add(newNode);
        }

        return treeViewNode;
    }

    /// <summary>
    /// Reuses the node's instance Guid as the CMZ collection id and turns the collection's CmzType
    /// into a display name.
    /// </summary>
    private async Task<string> GetCmzName(TreeViewItemInfo nodeInfo)
    {
        var id = new CmzCollectionId(nodeInfo.InstanceId.Guid);
        CmzCollectionDto value = await this._cmzService.Get(id);
        return ProjectItemNameHelper.GetName(value.CmzType);
    }

    /// <summary>
    /// Marked async but contains no await, so it completes synchronously; it only wraps the
    /// converter call.
    /// </summary>
    private async Task<TreeViewItemInfo> CreateNodeInfo(ProjectConfigurationDto project,
                                                        ProjectConfigurationNodeDto value,
                                                        string parentName)
    {
        return ProjectItemConverter.Convert(project.Id, value, parentName);
    }

    /// <summary>
    /// Central dispatcher for project-item context menus: it selects the action by menu type and,
    /// for rename and delete, by the source item's type.
    /// </summary>
    private async void OnContextMenuItemClicked(ContextMenuInfo info)
    {
        // Any menu type listed in WellKnownContextMenuTypes.AllAddItems is routed here before any
        // other check, so later branches are reached only by types not in that array.
        if(this.IsAddActionClicked(info))
        {
            // The add, copy and paste handlers are async void and are not awaited, so this handler
            // returns while they may still be running.
            HandleSpecificAddAction(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.Copy))
        {
            HandleSpecificCopyAction(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.Paste))
        {
            HandleSpecificPasteAction(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.Rename))
        {
            // Rename behavior depends on the item type: projects, folders, files and the
            // sequence/hardware-zone pair each apply their own uniqueness rules, and every other
            // type is checked only against the PLC naming rule.
            if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.ProjectConfiguration))
            {
                await RenameProject(info);
            }
            else if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.Folder))
            {
                // Get all other folder names in the current project
                LoadedProjectInfo project = _solutionService.GetProject(info.SourceItemInfo.ProjectConfigurationId);
                List<ProjectConfigurationNodeDto> folderNodes = project.ProjectConfiguration.Children.Values
                    .Where(x => x.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.Folder)).ToList();
                var existingFolderNames = folderNodes.Select(x => x.ItemInfo.Name).ToHashSet();
                // Removing the current name lets the user confirm without changing it; with
                // folders Docs and Src, renaming Docs is checked against {Src}.
                existingFolderNames.Remove(info.SourceItemInfo.Name); // <- if you want to say "unchanged is OK"

                var header = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title,
                    RenameResource.EnterNewName);

                var renameView = new RenameView(info.SourceItemInfo.Name,
                    new() {
                        new PlcConformNameRule(),
                        new UniqueNameValidationRule() { OtherNames = existingFolderNames }
                    });

                var resultRenameWindow = new ContainerWindow(header, renameView);

                var dialogResult = resultRenameWindow.ShowDialog();

                if(dialogResult.HasValue && dialogResult.Value)
                {
                    // The folder's directory is resolved before RenameItem changes the model,
                    // while the source info still names the old folder.
                    Maybe<String> oldDir = _solutionService.GetFullDirectoryName(info);
                    await _solutionService.RenameItem(info, renameView.Text);

                    // If no directory could be resolved, the model has been renamed but no files
                    // are moved and the tree is not rebuilt.
                    if(oldDir.HasNoValue)
                    {
                        return;
                    }

                    // The new directory path is derived from the old path by swapping the old
                    // folder name for the new one with ReplaceLast.
                    string newDir = oldDir.Value.ReplaceLast(info.SourceItemInfo.Name, renameView.Text);

                    //Move Item physically
                    CopyHelper.CopyDirectory(oldDir.Value, newDir, true);
                    Directory.Delete(oldDir.Value, true);
                    await InitAsync();
                }
            }
            else if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.File))
            {
                // Files need their directory both for the sibling-name check and for the physical
                // move; if it cannot be resolved, the rename is abandoned before the dialog opens.
                var dir = _solutionService.GetFullDirectoryName(info);
                if(dir.HasNoValue)
                {
                    return;
                }

                LoadedProjectInfo currentProject = _solutionService.GetProject(info.SourceItemInfo.ProjectConfigurationId);
                IEnumerable<ProjectConfigurationNodeDto> fileNodes =
                    ProjectItemNodeHelper.FindNodes(currentProject.ProjectConfiguration, WellKnownProjectItemTypes.File);

                string currentDirectory = dir.Value;
                // Sibling names come from all File nodes in the project whose full path lies in
                // the same directory, compared case-insensitively and without extension; with
                // a.txt, a.csv and b.txt, renaming b.txt checks against {a}.
                var existingFileNames = fileNodes
                    .Where(x => {
                        var folder = Path.GetDirectoryName(_solutionService.GetFullPath(info.SourceItemInfo.ProjectConfigurationId, x));
                        return string.Equals(folder, currentDirectory, StringComparison.OrdinalIgnoreCase);
                    })
                    .Select(x => Path.GetFileNameWithoutExtension(x.ItemInfo.Name))
                    .ToHashSet();

                // The file's own stem is removed so that confirming the unchanged name passes
                // validation.
                existingFileNames.Remove(Path.GetFileNameWithoutExtension(info.SourceItemInfo.Name));


                var header = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title,
                    RenameResource.EnterNewName);

                // Files are checked only for uniqueness, not against the PLC naming rule, and the
                // dialog is prefilled with the name without its extension.
                var renameView = new RenameView(Path.GetFileNameWithoutExtension(info.SourceItemInfo.Name),
                    new() { new UniqueNameValidationRule() { OtherNames = existingFileNames } });

                var resultRenameWindow = new ContainerWindow(header, renameView);

                var dialogResult = resultRenameWindow.ShowDialog();

                if(dialogResult.HasValue && dialogResult.Value)
                {
                    var newInputText = renameView.Text;
                    // If the input has no extension, the old extension is kept: renaming readme.md
                    // to notes gives notes.md, while typing notes.txt is used as entered.
                    var newFileName = string.IsNullOrEmpty(Path.GetExtension(newInputText))
                        ? newInputText + Path.GetExtension(info.SourceItemInfo.Name)
                        : newInputText;

                    var oldFilePath = Path.Combine(dir.Value, info.SourceItemInfo.Name);
                    var newFilePath = Path.Combine(dir.Value, newFileName);


                    // All documents are saved and this file's editor is closed, addressed by the
                    // item's instance Guid, before the file on disk is moved.
                    await _shellUiService.SaveAllDocuments();
                    _shellUiService.CloseDocument(new EditorElementId(info.SourceItemInfo.InstanceId.Guid));

                    //Move Item physically
                    if(File.Exists(oldFilePath))
                    {
                        File.Move(oldFilePath, newFilePath);
                    }

                    // The model is renamed to the full new name, including the extension.
                    await _solutionService.RenameItem(info, newFileName);
                    await InitAsync();
                }
            }
            else if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.SequenceInfo)
                    || info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
            {
                LoadedProjectInfo currentProject2 = _solutionService.GetProject(info.SourceItemInfo.ProjectConfigurationId);

                //Gets all HW zone names
                IEnumerable<ProjectConfigurationNodeDto> hwzNodes1 =
                    ProjectItemNodeHelper.FindNodes(currentProject2.ProjectConfiguration, WellKnownProjectItemTypes.SequenceInfo);
                IEnumerable<ProjectConfigurationNodeDto> hwzNodes2 =
                    ProjectItemNodeHelper.FindNodes(currentProject2.ProjectConfiguration, WellKnownProjectItemTypes.HwZoneInfo);

                // Both node lists are merged into one set of names for the uniqueness rule below.
                List<ProjectConfigurationNodeDto> sequenceNodes = hwzNodes1.Concat(hwzNodes2).ToList();
                var existingSequenceNames = sequenceNodes.Select(x => x.ItemInfo.Name).ToHashSet();
                existingSequenceNames.Remove(info.SourceItemInfo
                    .Name); // <- You can choose to remove the name of the item you intend to rename. (If you want to say "rename unchanged" should be allowed)

                var header = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title, RenameResource.EnterNewName);
                var renameView = new RenameView(info.SourceItemInfo.Name,
                    [new PlcConformNameRule(), new UniqueNameValidationRule { OtherNames = existingSequenceNames }]);

                var resultRenameWindow = new ContainerWindow(header, renameView);
                var dialogResult = resultRenameWindow.ShowDialog();

                if(dialogResult.HasValue && dialogResult.Value)
                {
                    await _solutionService.RenameItem(info, renameView.Text);
                    await InitAsync();
                }
            }
            else
            {
                LoadedProjectInfo project = _solutionService.GetProject(info.SourceItemInfo.ProjectConfigurationId);

                var header = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title, RenameResource.EnterNewName);
                // Any other item type is checked only against the PLC naming rule, so duplicate
                // names are not rejected here.
                var renameView = new RenameView(info.SourceItemInfo.Name, [new PlcConformNameRule()]);

                var resultRenameWindow = new ContainerWindow(header, renameView);

                var dialogResult = resultRenameWindow.ShowDialog();

                if(dialogResult.HasValue && dialogResult.Value)
                {
                    await _solutionService.RenameItem(info, renameView.Text);
                    await InitAsync();
                }
            }
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.Delete))
        {
            // Deletion asks for confirmation, saves and closes all open documents, removes the
            // item through the solution service, runs type-specific cleanup and finally rebuilds
            // the tree.
            ProjectItemTypeId type = info.SourceItemInfo.TypeId;

            var answer = this._shellUiService.AskUserYesNoQuestion(SolutionExplorerResources.SolutionExplorer_MessageDeleteItemTitle,
                SolutionExplorerResources.SolutionExplorer_MessageDeleteItemMessage);

            if(answer.IsAnswerYesSelected)
            {
                // Documents are saved and closed before anything is deleted, so no open editor
                // still refers to the removed item.
                await _shellUiService.SaveAllDocuments();
                this._shellUiService.CloseAllActiveDocuments();

                await _solutionService.DeleteItem(info, type);

                //DeleteFile
                if(type.Equals(WellKnownProjectItemTypes.ReferenceDescriptionDll)
                   || type.Equals(WellKnownProjectItemTypes.ReferenceDescriptionNuget)
                   || type.Equals(WellKnownProjectItemTypes.ReferenceDescriptionBridelorFunctionLibrary))
                {
                    await DeleteReference(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.HmiCustomPage))
                {
                    await DeleteHmiCustomPage(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.HmiPluginPage))
                {
                    await DeleteHmiPluginPage(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.FunctionTemplateInstance))
                {
                    await DeleteFunctionTemplateInstance(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.FunctionInterface))
                {
                    await DeleteFunctionInterfaceInstance(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.FunctionStruct))
                {
                    await DeleteFunctionStruct(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.FunctionComposition))
                {
                    await DeleteFunctionComposition(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.Folder))
                {
                    await DeleteFolderWithContent(info);
                }
                else if(type.Equals(WellKnownProjectItemTypes.File))
                {
                    // The file's own editor is closed by the item's instance Guid before the file
                    // is deleted.
                    this._shellUiService.CloseDocument(new EditorElementId(info.SourceItemInfo.InstanceId.Guid));
                    await DeleteFile(info);
                }

                // The tree is rebuilt after a confirmed delete whatever the item type, including
                // types that have no extra cleanup.
                await InitAsync();
            }
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.CopyFullPath))
        {
            // Copies the node's DestinationPath to the system clipboard; if the project is no
            // longer loaded or the node cannot be found, nothing is copied and the user gets no
            // message.
            Maybe<LoadedProjectInfo> project = _solutionService.FindLoadedProject(info.SourceItemInfo.ProjectConfigurationId);

            if(project.HasNoValue)
            {
                return;
            }

            // The tree info is converted to a ProjectItemInfoDto to get the instance id used to
            // find the node in the project configuration.
            ProjectItemInfoDto projectIteminfoDto = ProjectItemConverter.Convert(info.SourceItemInfo);
            Maybe<ProjectConfigurationNodeDto> projectItem =
                ProjectItemNodeHelper.FindNode(project.Value.ProjectConfiguration, projectIteminfoDto.InstanceId);
            if(projectItem.HasNoValue)
            {
                return;
            }

            Clipboard.SetText(projectItem.Value.DestinationPath);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddDll))
        {
            // The add-reference and HMI-page actions are awaited here, unlike the add, copy and
            // paste handlers above.
            await AddDllAsync(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddNuget))
        {
            await AddNugetAsync(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddBridelorFunctionLibrary))
        {
            await AddBridelorFunctionLibraryAsync(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddHmiPage))
        {
            await AddHmiPage(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddHmiPluginPage))
        {
            await AddHmiPluginPage(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.Import))
        {
            await OpenImportFunctionTemplates(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.Export))
        {
            await OpenExportFunctionTemplates(info);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.MoveUp))
        {
            // Both move directions share MoveNode, which swaps the item with a neighbor of the
            // same type.
            await MoveNode(info, NodeMoveDirection.Up);
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.MoveDown))
        {
            await MoveNode(info, NodeMoveDirection.Down);
        }
    }

    /// <summary>
    /// Moves an item one position up or down by swapping it with its previous or next node, then
    /// stores the new configuration and rebuilds the tree.
    /// </summary>
    private async Task MoveNode(ContextMenuInfo info, NodeMoveDirection direction)
    {
        LoadedProjectInfo project = _solutionService.GetProject(info.SourceItemInfo.ProjectConfigurationId);

        var projectInstId = new ProjectItemInstanceId(info.SourceItemInfo.InstanceId.Guid);

        // If the item is no longer in the configuration, nothing moves.
        Maybe<ProjectConfigurationNodeDto> currentNode = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, projectInstId);

        if(currentNode.HasNoValue)
        {
            return;
        }

        if(direction == NodeMoveDirection.Up)
        {
            Maybe<ProjectConfigurationNodeDto> current = ProjectItemNodeHelper.FindPreviousNode(project.ProjectConfiguration, projectInstId);
            // A swap needs a neighbor of the same item type; if a folder sits directly above a
            // file, moving that file up does nothing.
            if(current.HasNoValue || !current.Value.ItemInfo.TypeId.Equals(currentNode.Value.ItemInfo.TypeId))
            {
                return;
            }

            // SwitchNodes returns a new configuration, which is stored back through
            // UpdateCurrentSolutionInfo together with the project's file path.
            ProjectConfigurationDto newProject = ProjectItemNodeHelper.SwitchNodes(project.ProjectConfiguration, currentNode.Value.ItemInfo.InstanceId, current.Value.ItemInfo.InstanceId);
            _solutionService.UpdateCurrentSolutionInfo(newProject, project.FullFilePath);
            await InitAsync();
        }

        // Because direction holds a single value, at most one of the two branches runs.
        if(direction == NodeMoveDirection.Down)
        {
            Maybe<ProjectConfigurationNodeDto> current = ProjectItemNodeHelper.FindNextNode(project.ProjectConfiguration, projectInstId);

            if(current.HasNoValue || !current.Value.ItemInfo.TypeId.Equals(currentNode.Value.ItemInfo.TypeId))
            {
                return;
            }

            ProjectConfigurationDto newProject = ProjectItemNodeHelper.SwitchNodes(project.ProjectConfiguration, currentNode.Value.ItemInfo.InstanceId, current.Value.ItemInfo.InstanceId);
            _solutionService.UpdateCurrentSolutionInfo(newProject, project.FullFilePath);
            await InitAsync();
        }
    }

    /// <summary>
    /// Adds a NuGet reference to the clicked reference collection after a name-only duplicate
    /// check, then rebuilds the tree.
    /// </summary>
    private async Task AddNugetAsync(ContextMenuInfo info)
    {
        ContainerWindowConfig config = ContainerWindowConfig.DefaultNoButtonResizeByContent(AddNugetResource.AddNugetView_Title,
            AddNugetResource.AddNugetView_Title);

        var addNugetView = new AddNugetView();
        var resultWindow = new ContainerWindow(config, addNugetView);

        var result = resultWindow.ShowDialog();

        // The clicked node's instance Guid is the reference collection id.
        var collectionId = new ReferenceDescriptionCollectionId(info.SourceItemInfo.InstanceId.Guid);

        if(result.HasValue && result.Value)
        {
            var nameNuget = addNugetView.Name;
            // The duplicate check uses only the package name, so the same package with a different
            // version is also rejected.
            if(await _projectReferenceService.NugetExistsAsync(collectionId, nameNuget))
            {
                this._shellUiService.InformUserForError(SolutionExplorerResources.SolutionExplorerView_InformSameNuget);
                return;
            }

            await _projectReferenceService.AddNugetAsync(collectionId, nameNuget, addNugetView.Version);

            await InitAsync();
        }
    }

    /// <summary>
    /// Lets the user pick a .seolib file and integrates it into the clicked reference collection
    /// through the function update controller.
    /// </summary>
    private async Task AddBridelorFunctionLibraryAsync(ContextMenuInfo info)
    {
        OpenFileDialog openFile = WindowHelper.CreateOpenFileDialog(DriversResource.FunctionImportViewModel_SelectFile,
            "Bridelor Library (*.seolib)|*.seolib", this, "seolib");

        var collectionId = new ReferenceDescriptionCollectionId(info.SourceItemInfo.InstanceId.Guid);

        // The try also covers showing the dialog; any failure is logged and reported to the user
        // as a file-reading error.
        try
        {
            DialogResult result = openFile.ShowDialog();

            if(result == DialogResult.OK)
            {
                // All documents are saved and closed before integration, so no open editor works
                // on data the library may change.
                await _shellUiService.SaveAllDocuments();
                _shellUiService.CloseAllActiveDocuments();

                await _functionUpdateController.IntegrateFunctionLibraryAsync(
                    info.SourceItemInfo.ProjectConfigurationId, collectionId, openFile.FileName);
                await InitAsync();
            }
        }
        catch(Exception exception)
        {
            _log.Error($"Error in AddBridelorFunctionLibraryAsync", exception);
            this._shellUiService.InformUserForError(DriversResource.FunctionImportView_ErrorReadingFile);
        }
    }

    /// <summary>
    /// Adds a DLL file to the clicked reference collection after checking for a duplicate by file
    /// name, then rebuilds the tree.
    /// </summary>
    private async Task AddDllAsync(ContextMenuInfo info)
    {
        OpenFileDialog openFile = WindowHelper.CreateOpenFileDialog(DriversResource.FunctionImportViewModel_SelectFile,
            "DLL (*.dll)|*.dll", "dll");

        var collectionId = new ReferenceDescriptionCollectionId(info.SourceItemInfo.InstanceId.Guid);

        try
        {
            DialogResult result = openFile.ShowDialog();

            if(result == DialogResult.OK)
            {
                // Only the file name is compared, so a DLL with the same name from a different
                // folder counts as a duplicate.
                var name = Path.GetFileName(openFile.FileName);

                if(await _projectReferenceService.DllExistsAsync(collectionId, name))
                {
                    this._shellUiService.InformUserForError(SolutionExplorerResources.SolutionExplorerView_InformSameDll);
                    return;
                }

                await _projectReferenceService.AddDllAsync(info.SourceItemInfo.ProjectConfigurationId, collectionId, openFile.FileName);
                await InitAsync();
            }
        }
        catch(Exception exception)
        {
            _log.Error($"Error in AddDllAsync", exception);
            this._shellUiService.InformUserForError(DriversResource.FunctionImportView_ErrorReadingFile);
        }
    }

    /// <summary>
    /// Adds a folder item under the clicked node through the solution service and rebuilds the
    /// tree.
    /// </summary>
    private async Task AddFolder(ContextMenuInfo info)
    {
        await _solutionService.AddItem(info, WellKnownProjectItemTypes.Folder);
        await InitAsync();
    }

    /// <summary>
    /// Creates an empty text file in the clicked node's directory under a name not yet used on
    /// disk, registers it with the project and rebuilds the tree.
    /// </summary>
    private async Task AddTxtFile(ContextMenuInfo info)
    {
        var maybe = this._solutionService.GetFullDirectoryName(info);
        if(maybe.HasNoValue)
        {
            return;
        }

        var baseName = SolutionExplorerResources.AddTxtFile_DefaultFileName;
        const string extension = ".txt";

        var fileName = $"{baseName}{extension}";
        var fullPath = Path.Combine(maybe.Value, fileName);

        // Ensure uniqueness
        var counter = 1;
        // The counter is added only after a clash: if base.txt and base_1.txt exist, the loop
        // tries base_1.txt and then settles on base_2.txt. Only the disk is checked, not the
        // project model.
        while(File.Exists(fullPath))
        {
            fileName = $"{baseName}_{counter}{extension}";
            fullPath = Path.Combine(maybe.Value, fileName);
            counter++;
        }

        // Create the file physically
        File.WriteAllText(fullPath, string.Empty);

        // Add to project
        await _solutionService.AddFileToProject(info, fullPath);

        await InitAsync();
    }

    /// <summary>
    /// Adds an HMI plugin page item under the clicked node and rebuilds the tree.
    /// </summary>
    private async Task AddHmiPluginPage(ContextMenuInfo info)
    {
        await _solutionService.AddItem(info, WellKnownProjectItemTypes.HmiPluginPage);
        await InitAsync();
    }

    /// <summary>
    /// Adds an HMI custom page item under the clicked node and rebuilds the tree.
    /// </summary>
    private async Task AddHmiPage(ContextMenuInfo info)
    {
        await _solutionService.AddItem(info, WellKnownProjectItemTypes.HmiCustomPage);
        await InitAsync();
    }

    /// <summary>
    /// Tree infos for service-backed items keep the collection Guid in Id and the item's own Guid
    /// in InstanceId; this pair addresses the reference to remove.
    /// </summary>
    private async Task DeleteReference(ContextMenuInfo info)
    {
        var collectionId = new ReferenceDescriptionCollectionId(info.SourceItemInfo.Id.Guid);
        var targetId = new ReferenceDescriptionId(info.SourceItemInfo.InstanceId.Guid);

        await this._projectReferenceService.DeleteReference(info.SourceItemInfo.ProjectConfigurationId, collectionId, targetId);
    }

    /// <summary>
    /// Removes one plugin page from the HmiInfo named by the node's Id, matching on the instance
    /// Guid, and rebuilds the tree; if the page is not found, nothing changes and no rebuild
    /// happens.
    /// </summary>
    private async Task DeleteHmiPluginPage(ContextMenuInfo info)
    {
        var hmiInfoId = new HmiInfoId(info.SourceItemInfo.Id.Guid);
        HmiInfoDto treeItemIns = await _hmiInfoService.Get(hmiInfoId);

        if(treeItemIns.PluginPages is null || !treeItemIns.PluginPages.Any())
        {
            return;
        }

        // The pages are copied into a mutable list, and the record is written back with a
        // with-expression instead of being changed in place.
        List<HmiPluginPageDto> hmiPageInstances = treeItemIns.PluginPages.ToList();
        if(!hmiPageInstances.Exists(x => x.Id.Guid == info.SourceItemInfo.InstanceId.Guid))
        {
            return;
        }

        // Only the first page with a matching Guid is removed.
        HmiPluginPageDto treeitem = hmiPageInstances.Find(x => x.Id.Guid == info.SourceItemInfo.InstanceId.Guid);
        hmiPageInstances.Remove(treeitem);

        await this._hmiInfoService.Update(treeItemIns with { PluginPages = hmiPageInstances });

        await InitAsync();
    }

    /// <summary>
    /// Removes a custom page from the first page collection of the HmiInfo named by the node's Id;
    /// AddCustomHmiPages shows pages only from that collection, so these are the pages the tree can
    /// offer for deletion.
    /// </summary>
    private async Task DeleteHmiCustomPage(ContextMenuInfo info)
    {
        var hmiInfoId = new HmiInfoId(info.SourceItemInfo.Id.Guid);
        HmiInfoDto treeItemIns = await _hmiInfoService.Get(hmiInfoId);

        // With no collections, no pages or no matching Guid, the method returns without updating
        // and without rebuilding.
        if(treeItemIns.PageCollections is null || !treeItemIns.PageCollections.Any())
        {
            return;
        }

        HmiPageCollectionDto pageCol = treeItemIns.PageCollections[0];
        if(pageCol.Pages is null || !pageCol.Pages.Any())
        {
            return;
        }


        List<HmiPageDto> hmiPageInstances = pageCol.Pages.ToList();
        if(!hmiPageInstances.Exists(x => x.Id.Guid == info.SourceItemInfo.InstanceId.Guid))
        {
            return;
        }

        HmiPageDto hmiPage = hmiPageInstances.Find(x => x.Id.Guid == info.SourceItemInfo.InstanceId.Guid);
        hmiPageInstances.Remove(hmiPage);
        HmiPageCollectionDto newPageCol = pageCol with { Pages = hmiPageInstances };

        // The edited first collection is written back in place; the other collections stay.
        await this._hmiInfoService.Update(treeItemIns with { PageCollections = [newPageCol, .. treeItemIns.PageCollections.Skip(1)] });
        await InitAsync();
    }

    /// <summary>
    /// Deletes a function template from its collection only if the service still reports it as
    /// existing; otherwise there is no delete and no rebuild.
    /// </summary>
    private async Task DeleteFunctionTemplateInstance(ContextMenuInfo info)
    {
        var collection = new FunctionTemplateCollectionId(info.SourceItemInfo.Id.Guid);
        var id = new FunctionTemplateId(info.SourceItemInfo.InstanceId.Guid);

        if(await _functionTemplateService.Exists(collection, id))
        {
            await _functionTemplateService.Delete(collection, id);
            await InitAsync();
        }
    }

    /// <summary>
    /// Same exists-then-delete pattern for function interfaces, addressed by collection Id and
    /// instance Guid.
    /// </summary>
    private async Task DeleteFunctionInterfaceInstance(ContextMenuInfo info)
    {
        var collection = new FunctionInterfaceCollectionId(info.SourceItemInfo.Id.Guid);
        var id = new FunctionInterfaceId(info.SourceItemInfo.InstanceId.Guid);

        if(await _functionInterfaceService.Exists(collection, id))
        {
            await _functionInterfaceService.Delete(collection, id);
            await InitAsync();
        }
    }

    /// <summary>
    /// Same exists-then-delete pattern for function structs.
    /// </summary>
    private async Task DeleteFunctionStruct(ContextMenuInfo info)
    {
        var collection = new FunctionStructCollectionId(info.SourceItemInfo.Id.Guid);
        var id = new FunctionStructId(info.SourceItemInfo.InstanceId.Guid);

        if(await _functionStructService.Exists(collection, id))
        {
            await _functionStructService.Delete(collection, id);
            await InitAsync();
        }
    }

    /// <summary>
    /// Same exists-then-delete pattern for function compositions.
    /// </summary>
    private async Task DeleteFunctionComposition(ContextMenuInfo info)
    {
        var collection = new FunctionCompositionCollectionId(info.SourceItemInfo.Id.Guid);
        var id = new FunctionCompositionId(info.SourceItemInfo.InstanceId.Guid);

        if(await _functionCompositionService.Exists(collection, id))
        {
            await _functionCompositionService.Delete(collection, id);
            await InitAsync();
        }
    }

    /// <summary>
    /// Forwards to DeleteItem with the File item type, the same call that DeleteFile makes.
    /// </summary>
    private async Task DeleteFolderWithContent(ContextMenuInfo info)
    {
        await _solutionService.DeleteItem(info, WellKnownProjectItemTypes.File);
    }

    private async Task DeleteFile(ContextMenuInfo info)
    {
        await _solutionService.DeleteItem(info, WellKnownProjectItemTypes.File);
    }

    /// <summary>
    /// Opens the function template import view as an editor document; nothing happens unless the
    /// source is a function template collection.
    /// </summary>
    private async Task OpenImportFunctionTemplates(ContextMenuInfo info)
    {
        if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionTemplateCollection))
        {
            var id = new FunctionTemplateCollectionId(info.SourceItemInfo.InstanceId.Guid);
            // The editor document id is the collection Guid, so the shell can identify this
            // document by the collection it belongs to.
            var editorId = new EditorElementId(id.Guid);

            var view = new FunctionTemplateImportView(id);

            EditorDocumentInfo document = EditorDocumentInfo.Create("Import Function", WellKnownEditorTypes.FunctionTemplateImport,
                editorId);
            var editorDocument = new EditorDocument(document, view);

            this._shellUiService.OpenElement(editorDocument);
        }
    }

    /// <summary>
    /// Opens the function template export view as an editor document, with the same collection
    /// check and the same Guid-based editor id as the import.
    /// </summary>
    private async Task OpenExportFunctionTemplates(ContextMenuInfo info)
    {
        if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionTemplateCollection))
        {
            var id = new FunctionTemplateCollectionId(info.SourceItemInfo.InstanceId.Guid);
            var editorId = new EditorElementId(id.Guid);

            var view = new FunctionTemplateExportView(id);

            EditorDocumentInfo document = EditorDocumentInfo.Create("Export Function", WellKnownEditorTypes.FunctionTemplateImport,
                editorId);
            var editorDocument = new EditorDocument(document, view);

            this._shellUiService.OpenElement(editorDocument);
        }
    }

    /// <summary>
    /// Copying is supported only for hardware zones and sequences: the context-menu info goes to
    /// the clipboard controller and the status bar confirms it. Other item types do nothing.
    /// </summary>
    private async void HandleSpecificCopyAction(ContextMenuInfo info)
    {
        if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
        {
            this._clipboardController.Copy(info);
            this._shellUiService.SetInStatusBar(StatusInformation.ActionDone("Item saved to clipboard (" + info.SourceItemInfo.Name + ")"));
        }

        if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.SequenceInfo))
        {
            this._clipboardController.Copy(info);
            this._shellUiService.SetInStatusBar(StatusInformation.ActionDone("Item saved to clipboard (" + info.SourceItemInfo.Name + ")"));
        }
    }

    /// <summary>
    /// Pastes a copied hardware zone into a plant, or a copied sequence into a hardware zone; any
    /// other pairing of target and clipboard content does nothing.
    /// </summary>
    private async void HandleSpecificPasteAction(ContextMenuInfo info)
    {
        ClipboardContent content = _clipboardController.GetContent();

        // Only clipboard content of the ContextMenueInfo kind, as stored by the copy action, is
        // accepted.
        if(content.ContentType != ClipboardContentType.ContextMenueInfo)
        {
            return;
        }

        Maybe<LoadedProjectInfo> loadedProject = _solutionService.FindLoadedProject(info.SourceItemInfo.ProjectConfigurationId);

        if(loadedProject.HasNoValue)
        {
            return;
        }

        // The project is loaded from storage to walk its plant, hardware zone and sequence
        // hierarchy and find the copied item by id.
        OperationResult<BridelorProject> projectOperationResult = await _projectDataProvider.GetProjectFromStorage(loadedProject.Value);
        BridelorProject project = projectOperationResult.Value;

        #region copy plant
        if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.PlantInfo))
        {
            // A plant target accepts only a copied hardware zone; pasting a sequence onto a plant
            // does nothing.
            if(!content.ContextMenuInfo.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
            {
                return;
            }

            var hwzId = new HardwareZoneId(content.ContextMenuInfo.SourceItemInfo.InstanceId.Guid);

            // All plants are searched, so a zone copied from one plant can be pasted into another;
            // the search stops at the first matching id.
            foreach(ProjectItemCollectionPlant plant in project.Plants)
            {
                foreach(ProjectItemCollectionHwInfo hwz in plant.HardwareZones)
                {
                    if(hwz.HardwareZoneInfo.Id.Equals(hwzId))
                    {
                        await this._shellUiService.SaveAllDocuments();
                        // The copy gets a new HardwareZoneId and an empty parameter id map; it is
                        // added under the clicked plant after all documents are saved.
                        ProjectItemCollectionHwInfo newItem = ItemModification.Copy(hwz, new HardwareZoneId(Guid.NewGuid()),
                            new Dictionary<Bridelor.Project.Model.Ids.ParameterId, Bridelor.Project.Model.Ids.ParameterId> { });
                        await _solutionService.AddItem(info, WellKnownProjectItemTypes.HwZoneInfo, newItem);
                        this._shellUiService.SetInStatusBar(StatusInformation.ActionDone("Item pasted (" + info.SourceItemInfo.Name + ")"));
                        await InitAsync();
                        return;
                    }
                }
            }
        }

        #endregion

        #region copy hwz
        if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
        {
            // A hardware-zone target accepts only a copied sequence.
            if(!content.ContextMenuInfo.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.SequenceInfo))
            {
                return;
            }

            var seqId = new SequenceId(content.ContextMenuInfo.SourceItemInfo.InstanceId.Guid);
            foreach(ProjectItemCollectionPlant plant in project.Plants)
            {
                foreach(ProjectItemCollectionHwInfo hwz in plant.HardwareZones)
                {
                    foreach(ProjectItemCollectionSequence seq in hwz.Sequences)
                    {
                        if(seq.SequenceInfo.Id.Equals(seqId))
                        {
                            await this._shellUiService.SaveAllDocuments();
                            // The sequence copy gets a new SequenceId and an empty parameter map,
                            // and is added under the clicked hardware zone.
                            ProjectItemCollectionSequence newItem = ItemModification.Copy(seq, new SequenceId(Guid.NewGuid()),
                                new Dictionary<Bridelor.Project.Model.Ids.ParameterId, Bridelor.Project.Model.Ids.ParameterId> { });
                            await _solutionService.AddItem(info, WellKnownProjectItemTypes.SequenceInfo, newItem);
                            this._shellUiService.SetInStatusBar(StatusInformation.ActionDone("Item pasted (" +
                                                                                             info.SourceItemInfo.Name + ")"));
                            await InitAsync();
                            return;
                        }
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Handles the add menu types: new hardware zones, sequences, folders and text files, plus Add
    /// New Item, whose meaning depends on the clicked node's type.
    /// </summary>
    private async void HandleSpecificAddAction(ContextMenuInfo info)
    {
        if(info.TypeId.Equals(WellKnownContextMenuTypes.AddNewHwZone))
        {
            await _solutionService.AddItem(info, WellKnownProjectItemTypes.HwZoneInfo);
            await InitAsync();
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddNewSequence))
        {
            await _solutionService.AddItem(info, WellKnownProjectItemTypes.SequenceInfo);
            await InitAsync();
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddFolder))
        {
            await AddFolder(info);
            await InitAsync();
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddTxtFile))
        {
            await AddTxtFile(info);
            await InitAsync();
        }
        else if(info.TypeId.Equals(WellKnownContextMenuTypes.AddNewItem))
        {
            // Each function collection branch creates a default item named "New", adds it through
            // the collection's service, rebuilds the tree and then opens the new item in its
            // editor.
            if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionCompositionCollection))
            {
                var collectionId = new FunctionCompositionCollectionId(info.SourceItemInfo.InstanceId.Guid);

                FunctionCompositionDto newItem = ProjectItemFactory.CreateDefaultFunctionComposition("New");
                await _functionCompositionService.Add(collectionId, newItem);
                await InitAsync();

                // The tree info is built from the new DTO and its collection id, so the editor
                // opens the item that was just added.
                TreeViewItemInfo nodeInfo = CreateTreeViewItemNodeInfo(info.SourceItemInfo.ProjectConfigurationId, newItem, collectionId);

                this._shellUiService.OpenProjectItem(nodeInfo);
            }
            else if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionStructCollection))
            {
                var collectionId = new FunctionStructCollectionId(info.SourceItemInfo.InstanceId.Guid);

                FunctionStructDto newItem = ProjectItemFactory.CreateDefaultFunctionStruct("New");
                await _functionStructService.Add(collectionId, newItem);
                await InitAsync();

                TreeViewItemInfo nodeInfo = CreateTreeViewItemNodeInfo(info.SourceItemInfo.ProjectConfigurationId, newItem, collectionId);

                this._shellUiService.OpenProjectItem(nodeInfo);
            }
            else if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionTemplateCollection))
            {
                var functionTemplateCollectionId = new FunctionTemplateCollectionId(info.SourceItemInfo.InstanceId.Guid);
                // Templates need the collection's Type, so the collection is fetched before the
                // default template is created.
                var functionCollection = await this._functionTemplateService.Get(functionTemplateCollectionId);

                FunctionTemplateDto newItem = ProjectItemFactory.CreateDefaultFunctionTemplate(functionCollection.Type, "New");
                await _functionTemplateService.Add(functionTemplateCollectionId, newItem);
                await InitAsync();

                TreeViewItemInfo nodeInfo = CreateTreeViewItemNodeInfo(info.SourceItemInfo.ProjectConfigurationId, newItem, functionTemplateCollectionId);

                this._shellUiService.OpenProjectItem(nodeInfo);
            }
            else if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionInterfaceCollection))
            {
                var functionTemplateCollectionId = new FunctionInterfaceCollectionId(info.SourceItemInfo.InstanceId.Guid);

                FunctionInterfaceDto newItem = ProjectItemFactory.CreateDefaultFunctionInterface("New");
                await _functionInterfaceService.Add(functionTemplateCollectionId, newItem);
                await InitAsync();

                TreeViewItemInfo nodeInfo = CreateTreeViewItemNodeInfo(info.SourceItemInfo.ProjectConfigurationId, newItem, functionTemplateCollectionId);

                this._shellUiService.OpenProjectItem(nodeInfo);
            }
            else if(info.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.Folder))
            {
                // On a folder, Add New Item copies an existing file from disk into the folder's
                // directory and registers it with the project.
                OpenFileDialog openFile =
                    WindowHelper.CreateOpenFileDialog(SolutionExplorerResources.SolutionExplorerView_AddFile, "All Files|*.*", this, "seo");

                DialogResult result = openFile.ShowDialog();

                if(result == DialogResult.OK)
                {
                    Maybe<string> dir = _solutionService.GetFullDirectoryName(info);

                    if(dir.HasValue)
                    {
                        var filename = Path.GetFileName(openFile.FileName);

                        //Check if File already exists
                        var newFileName = Path.Combine(dir.Value, filename);
                        // On a name clash, "_1" is added to the stem until the name is free:
                        // report.txt becomes report_1.txt, then report_1_1.txt.
                        if(File.Exists(newFileName))
                        {
                            //Change Name
                            while(File.Exists(newFileName))
                            {
                                filename = Path.GetFileNameWithoutExtension(filename) + "_1" + Path.GetExtension(filename);
                                newFileName = Path.Combine(dir.Value, filename);
                            }
                        }

                        // File.Copy runs only after the loop has found an unused target name, so
                        // it does not overwrite an existing file.
                        File.Copy(openFile.FileName, newFileName);

                        await _solutionService.AddFileToProject(info, newFileName);
                        await InitAsync();
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when the menu type equals any entry in WellKnownContextMenuTypes.AllAddItems.
    /// </summary>
    private bool IsAddActionClicked(ContextMenuInfo info)
    {
        return Array.Exists(WellKnownContextMenuTypes.AllAddItems, item => item.Equals(info.TypeId));
    }

    /// <summary>
    /// Adds one child item per reference in the collection, ordered by target type and then by
    /// name, each with its own context menu.
    /// </summary>
    private async Task AddReferenceNodes(ProjectConfigurationId projectId, RadTreeViewItem treeViewNode, TreeViewItemInfo nodeInfo)
    {
        var collectionId = new ReferenceDescriptionCollectionId(nodeInfo.InstanceId.Guid);
        ReferenceDescriptionCollectionDto collectionDto = await _referenceService.Get(collectionId);

        foreach(ReferenceDescriptionDto value in collectionDto.References.OrderBy(x => x.ReferenceTargetType).ThenBy(x => x.Name))
        {
            TreeViewItemInfo newNodeInfo = CreateTreeViewItemNodeInfo(projectId, value, collectionId);
            Canvas icon = SolutionExplorerHelper.GetIconFor(newNodeInfo);
            RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, newNodeInfo);
            // Reference items react to double-click but have no single-click handler, so clicking
            // them does not touch the property grid.
            newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;

            Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(newNodeInfo, OnContextMenuItemClicked);
            if(menu.HasValue)
            {
                newNode.ContextMenu = menu.Value;
            }

            treeViewNode.Items.Add(newNode);
        }
    }

    /// <summary>
    /// Loads the HmiInfo named by the parent node's instance id and adds its custom pages followed
    /// by its plugin pages.
    /// </summary>
    private async Task AddHmiPageNodes(ProjectConfigurationId id, RadTreeViewItem treeViewNode, ProjectConfigurationNodeDto parent)
    {
        var hmiInfoId = new HmiInfoId(parent.ItemInfo.InstanceId.Guid);
        HmiInfoDto hmiInfoDto = await _hmiInfoService.Get(hmiInfoId);

        AddCustomHmiPages(id, treeViewNode, hmiInfoDto);
        AddPluginPages(id, treeViewNode, hmiInfoDto);
    }

    /// <summary>
    /// Only the first page collection is shown; when there are no collections, no custom page items
    /// are added.
    /// </summary>
    private void AddCustomHmiPages(ProjectConfigurationId id, RadTreeViewItem treeViewNode, HmiInfoDto hmiInfoDto)
    {
        if(hmiInfoDto.PageCollections.Any())
        {
            IReadOnlyList<HmiPageDto> pages = hmiInfoDto.PageCollections[0].Pages;

            foreach(HmiPageDto page in pages)
            {
                TreeViewItemInfo nodeInfo = this.CreateTreeViewItemNodeInfo(id, page, hmiInfoDto);
                Canvas icon = SolutionExplorerHelper.GetIconFor(nodeInfo);
                RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, nodeInfo);
                newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
                Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(nodeInfo, OnContextMenuItemClicked);
                if(menu.HasValue)
                {
                    newNode.ContextMenu = menu.Value;
                }

                treeViewNode.Items.Add(newNode);
            }
        }
    }

    /// <summary>
    /// Every plugin page gets a child item with a context menu built from its own info.
    /// </summary>
    private void AddPluginPages(ProjectConfigurationId id, RadTreeViewItem treeViewNode, HmiInfoDto hmiInfoDto)
    {
        foreach(HmiPluginPageDto page in hmiInfoDto.PluginPages)
        {
            TreeViewItemInfo nodeInfo = this.CreateTreeViewItemNodeInfo(id, page, hmiInfoDto);
            Canvas icon = SolutionExplorerHelper.GetIconFor(nodeInfo);
            RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, nodeInfo);
            newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
            Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(nodeInfo, OnContextMenuItemClicked);
            if(menu.HasValue)
            {
                newNode.ContextMenu = menu.Value;
            }

            treeViewNode.Items.Add(newNode);
        }
    }

    /// <summary>
    /// Adds one child item per function instance; these items get click handlers but no context
    /// menu.
    /// </summary>
    private async Task AddFunctionInstanceNodes(ProjectConfigurationId projectId, RadTreeViewItem treeViewNode, TreeViewItemInfo nodeInfo)
    {
        var collectionId = new FunctionInstanceCollectionId(nodeInfo.InstanceId.Guid);
        IReadOnlyCollection<FunctionInstanceDto> functions = await _functionInstanceService.GetAll(collectionId);

        foreach(FunctionInstanceDto value in functions)
        {
            TreeViewItemInfo newNodeInfo = CreateTreeViewItemNodeInfo(projectId, value, collectionId);
            // The icon is taken from the collection's info, not from the instance's info.
            Canvas icon = SolutionExplorerHelper.GetIconFor(nodeInfo);
            RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, newNodeInfo);
            newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
            newNode.Click += this.SolutionExplorerRadTreeViewItemClick;
            treeViewNode.Items.Add(newNode);
        }
    }

    /// <summary>
    /// Replaces the collection node's context menu when the helper returns one, then adds a child
    /// item with its own menu for each function struct.
    /// </summary>
    private async Task AddFunctionStructInstanceNodes(ProjectConfigurationId projectId, RadTreeViewItem treeViewNode, TreeViewItemInfo nodeInfo)
    {
        var collectionId = new FunctionStructCollectionId(nodeInfo.InstanceId.Guid);
        IReadOnlyCollection<FunctionStructDto> functions = await _functionStructService.GetAll(collectionId);

        Maybe<ContextMenu> collectionMenu = ContextMenuHelper.GetContextMenu(nodeInfo, OnContextMenuItemClicked);
        if(collectionMenu.HasValue)
        {
            treeViewNode.ContextMenu = collectionMenu.Value;
        }

        foreach(FunctionStructDto value in functions)
        {
            TreeViewItemInfo newNodeInfo = CreateTreeViewItemNodeInfo(projectId, value, collectionId);
            Canvas icon = SolutionExplorerHelper.GetIconFor(newNodeInfo);
            RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, newNodeInfo);
            newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
            newNode.Click += this.SolutionExplorerRadTreeViewItemClick;
            Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(newNodeInfo, OnContextMenuItemClicked);
            if(menu.HasValue)
            {
                newNode.ContextMenu = menu.Value;
            }

            treeViewNode.Items.Add(newNode);
        }
    }

    /// <summary>
    /// Same pattern as for structs, for function compositions.
    /// </summary>
    private async Task AddFunctionCompositionInstanceNodes(ProjectConfigurationId projectId, RadTreeViewItem treeViewNode,
                                                           TreeViewItemInfo nodeInfo)
    {
        var collectionId = new FunctionCompositionCollectionId(nodeInfo.InstanceId.Guid);
        IReadOnlyCollection<FunctionCompositionDto> functions = await _functionCompositionService.GetAll(collectionId);

        Maybe<ContextMenu> collectionMenu = ContextMenuHelper.GetContextMenu(nodeInfo, OnContextMenuItemClicked);
        if(collectionMenu.HasValue)
        {
            treeViewNode.ContextMenu = collectionMenu.Value;
        }

        foreach(FunctionCompositionDto value in functions)
        {
            TreeViewItemInfo newNodeInfo = CreateTreeViewItemNodeInfo(projectId, value, collectionId);
            Canvas icon = SolutionExplorerHelper.GetIconFor(newNodeInfo);
            RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, newNodeInfo);
            newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
            newNode.Click += this.SolutionExplorerRadTreeViewItemClick;
            Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(newNodeInfo, OnContextMenuItemClicked);
            if(menu.HasValue)
            {
                newNode.ContextMenu = menu.Value;
            }

            treeViewNode.Items.Add(newNode);
        }
    }

    /// <summary>
    /// Same pattern as for structs, for function interfaces.
    /// </summary>
    private async Task AddFunctionInterfaceInstanceNodes(ProjectConfigurationId projectId, RadTreeViewItem treeViewNode, TreeViewItemInfo nodeInfo)
    {
        var collectionId = new FunctionInterfaceCollectionId(nodeInfo.InstanceId.Guid);
        IReadOnlyCollection<FunctionInterfaceDto> functions = await _functionInterfaceService.GetAll(collectionId);

        Maybe<ContextMenu> collectionMenu = ContextMenuHelper.GetContextMenu(nodeInfo, OnContextMenuItemClicked);
        if(collectionMenu.HasValue)
        {
            treeViewNode.ContextMenu = collectionMenu.Value;
        }

        foreach(FunctionInterfaceDto value in functions)
        {
            TreeViewItemInfo newNodeInfo = CreateTreeViewItemNodeInfo(projectId, value, collectionId);
            Canvas icon = SolutionExplorerHelper.GetIconFor(newNodeInfo);
            RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, newNodeInfo);
            newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
            newNode.Click += this.SolutionExplorerRadTreeViewItemClick;
            Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(newNodeInfo, OnContextMenuItemClicked);
            if(menu.HasValue)
            {
                newNode.ContextMenu = menu.Value;
            }

            treeViewNode.Items.Add(newNode);
        }
    }

    /// <summary>
    /// Same pattern as for structs, for function templates.
    /// </summary>
    private async Task AddFunctionTemplateInstanceNodes(ProjectConfigurationId projectId, RadTreeViewItem treeViewNode, TreeViewItemInfo nodeInfo)
    {
        var collectionId = new FunctionTemplateCollectionId(nodeInfo.InstanceId.Guid);
        IReadOnlyCollection<FunctionTemplateDto> functions = await _functionTemplateService.GetAll(collectionId);

        Maybe<ContextMenu> collectionMenu = ContextMenuHelper.GetContextMenu(nodeInfo, OnContextMenuItemClicked);
        if(collectionMenu.HasValue)
        {
            treeViewNode.ContextMenu = collectionMenu.Value;
        }

        foreach(FunctionTemplateDto value in functions)
        {
            TreeViewItemInfo newNodeInfo = CreateTreeViewItemNodeInfo(projectId, value, collectionId);
            Canvas icon = SolutionExplorerHelper.GetIconFor(newNodeInfo);
            RadTreeViewItem newNode = SolutionExplorerHelper.CreateTreeViewItem(icon, newNodeInfo);
            newNode.DoubleClick += this.SolutionExplorerRadTreeViewItemDoubleClick;
            newNode.Click += this.SolutionExplorerRadTreeViewItemClick;
            Maybe<ContextMenu> menu = ContextMenuHelper.GetContextMenu(newNodeInfo, OnContextMenuItemClicked);
            if(menu.HasValue)
            {
                newNode.ContextMenu = menu.Value;
            }

            treeViewNode.Items.Add(newNode);
        }
    }

    /// <summary>
    /// Service-backed items store the collection Guid in Id and their own Guid in InstanceId; the
    /// delete handlers rebuild typed ids from exactly this pair. Name and description are formatted
    /// by SolutionExplorerTextHelper for the item type.
    /// </summary>
    private static TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId projectId, FunctionStructDto value,
                                                               FunctionStructCollectionId id)
    {
        ProjectItemTypeId itemType = WellKnownProjectItemTypes.FunctionStruct;
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = projectId,
            Id = new TreeViewItemId(id.Guid),
            TypeId = itemType,
            InstanceId = new TreeViewItemInstanceId(value.Id.Guid),
            Name = SolutionExplorerTextHelper.GetName(itemType, value.Name),
            Description = SolutionExplorerTextHelper.GetDescription(itemType, value.Description)
        };
        return info;
    }

    /// <summary>
    /// Same id layout for function compositions.
    /// </summary>
    private static TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId projectId, FunctionCompositionDto value,
                                                               FunctionCompositionCollectionId id)
    {
        ProjectItemTypeId itemType = WellKnownProjectItemTypes.FunctionComposition;
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = projectId,
            Id = new TreeViewItemId(id.Guid),
            TypeId = itemType,
            InstanceId = new TreeViewItemInstanceId(value.Id.Guid),
            Name = SolutionExplorerTextHelper.GetName(itemType, value.Name),
            Description = SolutionExplorerTextHelper.GetDescription(itemType, value.Description)
        };
        return info;
    }

    private static TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId projectId, FunctionCompositionDto value,
                                                               FunctionStructCollectionId id)
    {
        ProjectItemTypeId itemType = WellKnownProjectItemTypes.FunctionComposition;
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = projectId,
            Id = new TreeViewItemId(id.Guid),
            TypeId = itemType,
            InstanceId = new TreeViewItemInstanceId(value.Id.Guid),
            Name = SolutionExplorerTextHelper.GetName(itemType, value.Name),
            Description = SolutionExplorerTextHelper.GetDescription(itemType, value.Description)
        };
        return info;
    }

    /// <summary>
    /// Same id layout for function interfaces.
    /// </summary>
    private static TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId projectId, FunctionInterfaceDto value,
                                                               FunctionInterfaceCollectionId id)
    {
        ProjectItemTypeId itemType = WellKnownProjectItemTypes.FunctionInterface;
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = projectId,
            Id = new TreeViewItemId(id.Guid),
            TypeId = itemType,
            InstanceId = new TreeViewItemInstanceId(value.Id.Guid),
            Name = SolutionExplorerTextHelper.GetName(itemType, value.Name),
            Description = SolutionExplorerTextHelper.GetDescription(itemType, value.Description)
        };
        return info;
    }

    /// <summary>
    /// Templates are tagged with the FunctionTemplateInstance type, which the delete handler checks
    /// for.
    /// </summary>
    private static TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId projectId, FunctionTemplateDto value,
                                                               FunctionTemplateCollectionId id)
    {
        ProjectItemTypeId itemType = WellKnownProjectItemTypes.FunctionTemplateInstance;
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = projectId,
            Id = new TreeViewItemId(id.Guid),
            TypeId = itemType,
            InstanceId = new TreeViewItemInstanceId(value.Id.Guid),
            Name = SolutionExplorerTextHelper.GetName(itemType, value.Name),
            Description = SolutionExplorerTextHelper.GetDescription(itemType, value.Description)
        };
        return info;
    }

    /// <summary>
    /// Custom HMI pages keep the HmiInfo Guid in Id; DeleteHmiCustomPage reads it back to fetch the
    /// HmiInfo.
    /// </summary>
    private TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId id, HmiPageDto page, HmiInfoDto hmiInfoDto)
    {
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = id,
            Id = new TreeViewItemId(hmiInfoDto.Id.Guid),
            TypeId = WellKnownProjectItemTypes.HmiCustomPage,
            InstanceId = new TreeViewItemInstanceId(page.Id.Guid),
            Name = page.Name,
            Description = page.Description
        };
        return info;
    }

    /// <summary>
    /// Plugin pages have no description of their own, so an empty string is stored.
    /// </summary>
    private TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId id, HmiPluginPageDto page, HmiInfoDto hmiInfoDto)
    {
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = id,
            Id = new TreeViewItemId(hmiInfoDto.Id.Guid),
            TypeId = WellKnownProjectItemTypes.HmiPluginPage,
            InstanceId = new TreeViewItemInstanceId(page.Id.Guid),
            Name = page.Name,
            Description = string.Empty
        };
        return info;
    }

    /// <summary>
    /// Maps the reference target type to a tree item type; any unlisted target type is treated as a
    /// DLL reference.
    /// </summary>
    private static TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId projectId, ReferenceDescriptionDto value,
                                                               ReferenceDescriptionCollectionId collectionId)
    {
        ProjectItemTypeId type = value.ReferenceTargetType switch
        {
            ReferenceTargetType.NugetComReference => WellKnownProjectItemTypes.ReferenceDescriptionNuget,
            ReferenceTargetType.DllFile => WellKnownProjectItemTypes.ReferenceDescriptionDll,
            ReferenceTargetType.BridelorFunction => WellKnownProjectItemTypes.ReferenceDescriptionBridelorFunctionLibrary,
            _ => WellKnownProjectItemTypes.ReferenceDescriptionDll
        };

        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = projectId,
            Id = new TreeViewItemId(collectionId.Guid),
            TypeId = type,
            InstanceId = new TreeViewItemInstanceId(value.Id.Guid),
            Name = value.Name + " (" + value.ProductVersion + ")",
            Description = value.Description
        };
        return info;
    }

    /// <summary>
    /// Function instances use the same collection/instance id layout, typed with the instance
    /// collection id.
    /// </summary>
    private static TreeViewItemInfo CreateTreeViewItemNodeInfo(ProjectConfigurationId projectId, FunctionInstanceDto value,
                                                               FunctionInstanceCollectionId instanceId)
    {
        ProjectItemTypeId itemType = WellKnownProjectItemTypes.FunctionInstance;
        TreeViewItemInfo info = new()
        {
            ProjectConfigurationId = projectId,
            Id = new TreeViewItemId(instanceId.Guid),
            TypeId = itemType,
            InstanceId = new TreeViewItemInstanceId(value.Id.Guid),
            Name = SolutionExplorerTextHelper.GetName(itemType, value.Name),
            Description = SolutionExplorerTextHelper.GetDescription(itemType, value.Description)
        };
        return info;
    }

    /// <summary>
    /// Fetches the CMZ collection named by the node's instance Guid and selects the icon for its
    /// CmzType.
    /// </summary>
    private async Task<Canvas> GetCmzSpecificImage(TreeViewItemInfo nodeInfo)
    {
        var id = new CmzCollectionId(nodeInfo.InstanceId.Guid);
        CmzCollectionDto value = await this._cmzService.Get(id);
        return GetCmzSpecificImage(value.CmzType);
    }

    private Canvas GetCmzSpecificImage(CmzType cmzType)
    {
        // The three fault types have their own icons; any other CmzType uses the generic CMZ icon.
        Canvas icon = cmzType switch
        {
            CmzType.FatalFault => TreeViewIcons.TcmzFatalFaults,
            CmzType.GateFortressFault => TreeViewIcons.TcmzGateFaults,
            CmzType.WarningFault => TreeViewIcons.TcmzWarningFaults,
            _ => TreeViewIcons.CMZ
        };

        return icon;
    }

    /// <summary>
    /// A single click on a plant, hardware zone or sequence opens its property view and returns;
    /// every other click clears the property grid.
    /// </summary>
    private async void SolutionExplorerRadTreeViewItemClick(object sender, RadRoutedEventArgs e)
    {
        if(sender is RadTreeViewItem treeViewItem)
        {
            if(treeViewItem.Tag is TreeViewItemInfo nodeInfo)
            {
                // An error while opening the property view is logged and shown in the status bar;
                // execution then continues and clears the property grid.
                try
                {
                    if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.PlantInfo))
                    {
                        await _projectItemPropertyViewService.OpenProperties(WellKnownPropertyViewTypes.Plant,
                            new PropertyContentId(nodeInfo.InstanceId.Guid));
                        return;
                    }
                    else if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
                    {
                        await _projectItemPropertyViewService.OpenProperties(WellKnownPropertyViewTypes.HardwareZone,
                            new PropertyContentId(nodeInfo.InstanceId.Guid));
                        return;
                    }
                    else if(nodeInfo.TypeId.Equals(WellKnownProjectItemTypes.SequenceInfo))
                    {
                        await _projectItemPropertyViewService.OpenProperties(WellKnownPropertyViewTypes.Sequence,
                            new PropertyContentId(nodeInfo.InstanceId.Guid));
                        return;
                    }
                }
                catch(Exception exception)
                {
                    _log.Error(
                        $"Error while opening Property view. {nameof(TreeViewItemInfo.TypeId)}:{nodeInfo.TypeId};" +
                        $" {nameof(TreeViewItemInfo.InstanceId)}:{nodeInfo.InstanceId};", exception);
                    this._shellUiService.SetInStatusBar(StatusInformation.Error("Problems during opening Properties."));
                }
                finally
                {
                    // Handled is set in finally so the click does not bubble on, including on the
                    // early returns after a property view opens.
                    e.Handled = true;
                }
            }
        }

        // Reached for items without tree info, for types without a property view and after an
        // error.
        this._shellUiService.SetPropertyGrid(EmptyContent.Instance());
        e.Handled = true;
    }

    /// <summary>
    /// Opens the item's document editor on double-click when its type has a document to open; other
    /// types ignore the double-click.
    /// </summary>
    private void SolutionExplorerRadTreeViewItemDoubleClick(object sender, RadRoutedEventArgs e)
    {
        if(sender is RadTreeViewItem treeViewItem && treeViewItem.Tag is TreeViewItemInfo nodeInfo)
        {
            if(this.CanOpenInDocumentEditor(nodeInfo))
            {
                this._shellUiService.OpenProjectItem(nodeInfo);
            }

            //Mark as Handled to avoid opened as property editor
            e.Handled = true;
        }
    }

    /// <summary>
    /// Asks the shell to open the project folder through a control-information request instead of
    /// opening it directly.
    /// </summary>
    private void RadButtonOpenProjectFilePath_Click(object sender, RoutedEventArgs e)
    {
        var info = ControlInformation.Create(WellKnownExecutionTypes.OpenFolder, WellKnownControlContextTypes.OpenProjectPath);
        _shellUiService.Execute(info);
    }

    private void RadButtonCollapseAll_Click(object sender, RoutedEventArgs e)
    {
        this.RadTreeViewMain.CollapseAll();
    }

    private void RadButtonExpandAll_Click(object sender, RoutedEventArgs e)
    {
        this.RadTreeViewMain.ExpandAll();
    }

    /// <summary>
    /// Delegates to SolutionExplorerHelper, which decides by type id whether a document editor
    /// exists.
    /// </summary>
    private bool CanOpenInDocumentEditor(TreeViewItemInfo nodeInfo)
    {
        return SolutionExplorerHelper.HasDocumentToOpen(nodeInfo.TypeId);
    }

    #endregion

    #endregion

    #region --- Close ---

    /// <summary>
    /// Disposes every subscription made in Subscribe, so ItemsChanged no longer triggers rebuilds.
    /// </summary>
    private void UnSubscribeToEvents()
    {
        foreach(IDisposable subscription in _eventSubscriptions)
        {
            subscription.Dispose();
        }
    }

    #endregion

    #region --- Editor ---

    /// <summary>
    /// The view has no content of its own to persist, so saving only clears the unsaved-changes
    /// flag.
    /// </summary>
    public override Task OnSaveAsync()
    {
        this.HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Unsubscribes on close, so a closed view is no longer rebuilt when items change.
    /// </summary>
    public override Task OnClosedAsync()
    {
        UnSubscribeToEvents();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reload does nothing here; the tree is refreshed through InitAsync.
    /// </summary>
    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Commands sent to this editor are not handled, and each gets an empty response.
    /// </summary>
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }

    #endregion
}
