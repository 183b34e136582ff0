using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Nothing;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.FileProject;
using Bridelor.Project.Storage.Repository.RepositoryCommon;
using GarreZa.Driver;
using GarreZa.ExtensionMethods;
using GarreZa.FileHandle;
using GarreZa.Features.ApplicationSettings.Model.Storage;
using GarreZa.Features.RecentProjectItems.Model;
using GarreZa.Helper;
using GarreZa.Hmi.Controls;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Project.Model.Converter;
using GarreZa.Project.Model.Services;
using Bridelor.Project.Model.Storage.File;
using GarreZa.Project.Service;
using GarreZa.Project.Upgrade;
using GarreZa.Project.Upgrade.UpgradeFromOld;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Bridelor.Project;
using GarreZa.Project.Model.ProjectItems;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Code that raises one of the two events goes through RaiseEventSolutionInfoChanged or
    /// RaiseEventProjectSaved, the only members here that carry ExitLockSynchronization.
    /// </summary>
    [Synchronize]
    internal class SolutionService : ISolutionService, ISharedService
    {
        private readonly ILog _log = Calsavex.Logging.Log.Create<SolutionService>();

        /// <summary>
        /// Raised through RaiseEventProjectSaved by SaveProjectConfig and at the end of
        /// RenameProject. A successful project rename therefore raises it at least twice, and three
        /// times for a function library, because RenameFunctionLibraryProject also saves through
        /// SaveProjectConfig.
        /// </summary>
        private EventSource<Nothing> _eventSourceProjectSaved = new();
        public Event<Nothing> SolutionSaved => _eventSourceProjectSaved.Event;

        /// <summary>
        /// Raised by SetCurrentLoadedSolutionInfo on every call, including the Nothing set by
        /// UnregisterSolution and calls whose value equals the stored one. Subscribers must accept
        /// an empty Maybe and repeated notifications for one logical change.
        /// </summary>
        private EventSource<Maybe<LoadedSolutionInfo>> _eventSourceSolutionInfoChanged = new();
        public Event<Maybe<LoadedSolutionInfo>> LoadedSolutionInfoChanged => _eventSourceSolutionInfoChanged.Event;

        //readonly

        private readonly IJsonFileStorageHandler _jsonFileStorageHandler;
        private readonly IFunctionLibraryTemplateService _functionTemplateService;
        /// <summary>
        /// Told which projects to observe after a solution or a single project is opened, and
        /// closed by both UnregisterProjects and UnregisterSolution.
        /// </summary>
        private readonly IProjectFileWatcher _projectFileWatcher;
        private readonly GarreZa.FileHandle.IFileService _fileService;
        /// <summary>
        /// Persists project configurations. Each add, rename or delete of a tree node saves through
        /// it before the new configuration is written back into LoadedProjects.
        /// </summary>
        private readonly IProjectConfigurationService _projectConfigurationService;
        private readonly IPlantInfoService _plantInfoService;
        private readonly IHardwareZoneInfoService _hardwareZoneInfoService;
        /// <summary>
        /// Creates the storage and the tree node for new hardware zones, sequences, folders, files,
        /// HMI pages and default project items. The node it returns still has to be linked into the
        /// configuration by this class.
        /// </summary>
        private readonly IProjectItemAddHelperService _projectItemAddHelperService;
        private readonly IProjectItemRemoveHelperService _projectItemRemoveHelperService;
        private readonly ISequenceInfoService _sequenceInfoService;
        /// <summary>
        /// Loads a LoadedSolutionInfo from a solution file path and saves SolutionConfigurationDto
        /// values. OpenSolution, RenameSolution and every change to the solution's project list go
        /// through it.
        /// </summary>
        private readonly ISolutionConfigurationService _solutionConfigurationService;
        private readonly IFunctionLibraryInfoService _functionLibraryInfoService;
        private readonly GarreZa.Project.Model.Services.IHmiInfoService _hmiInfoService;
        private readonly IRecentSolutionItemService _recentSolutionItemService;

        /// <summary>
        /// Reads LoadedSolutionInfo.Value directly, so it needs a loaded solution. It hands out the
        /// same dictionary instance that SetNewProjectConfig, UpdateLoadedProject and RemoveProject
        /// write into, so holders of the reference see those in-place changes.
        /// </summary>
        public Dictionary<ProjectConfigurationId, LoadedProjectInfo> LoadedProjects => LoadedSolutionInfo.Value.LoadedProjects;
        private Maybe<LoadedSolutionInfo> _loadedSolutionInfo = default;
        public Maybe<LoadedSolutionInfo> LoadedSolutionInfo
        {
            get => this._loadedSolutionInfo;
            // The setter is private, so outside code changes the solution only through this
            // service's methods. Assigning alone raises no event, and SetCurrentLoadedSolutionInfo
            // adds the notification.
            private set
            {
                if (value != this._loadedSolutionInfo)
                {
                    this._loadedSolutionInfo = value;
                }
            }
        }

        /// <summary>
        /// Only stores dependencies and starts with no solution. Nothing is read from disk until
        /// LoadSolution, CreateNewSolution or another opening method runs.
        /// </summary>
        public SolutionService(
            IJsonFileStorageHandler jsonFileStorageHandler,
            IFunctionLibraryTemplateService driverService,
            IProjectFileWatcher projectFileWatcher,
            GarreZa.FileHandle.IFileService fileService,
            IProjectConfigurationService projectConfigurationService,
            IPlantInfoService plantInfoService,
            IHardwareZoneInfoService hardwareZoneInfoService,
            IProjectItemAddHelperService projectItemAddHelperService,
            IProjectItemRemoveHelperService projectItemRemoveHelperService,
            ISequenceInfoService sequenceInfoService,
            ISolutionConfigurationService solutionConfigurationService,
            IFunctionLibraryInfoService functionLibraryInfoService,
            GarreZa.Project.Model.Services.IHmiInfoService hmiInfoService,
            IRecentSolutionItemService recentSolutionItemService)
        {
            _jsonFileStorageHandler = jsonFileStorageHandler;
            _functionTemplateService = driverService;
            _projectFileWatcher = projectFileWatcher;
            _fileService = fileService;
            _projectConfigurationService = projectConfigurationService;
            _plantInfoService = plantInfoService;
            _hardwareZoneInfoService = hardwareZoneInfoService;
            _projectItemAddHelperService = projectItemAddHelperService;
            _projectItemRemoveHelperService = projectItemRemoveHelperService;
            _sequenceInfoService = sequenceInfoService;
            _solutionConfigurationService = solutionConfigurationService;
            _functionLibraryInfoService = functionLibraryInfoService;
            _hmiInfoService = hmiInfoService;
            _recentSolutionItemService = recentSolutionItemService;
            // Starting from Nothing lets the HasValue checks in GetFirstProject, AddNewProject and
            // UpdateCurrentSolutionInfo report that no solution is loaded.
            LoadedSolutionInfo = Maybe.Nothing<LoadedSolutionInfo>();
        }

        /// <summary>
        /// Scans the loaded projects for the configuration id carried by the clicked item. LINQ
        /// First throws InvalidOperationException when nothing matches, and LoadedProjects itself
        /// needs a loaded solution. FindLoadedProject is the variant that returns Nothing instead.
        /// </summary>
        public LoadedProjectInfo GetProject(ContextMenuInfo contextMenu)
        {
            return LoadedProjects.First(pro => pro.Value.ProjectConfiguration.Id.Equals(contextMenu.SourceItemInfo.ProjectConfigurationId)).Value;
        }
        public Maybe<LoadedProjectInfo> GetFirstProject(ProjectType projectType)
        {
            // Both Any and First use the same predicate, so First cannot fail here. The first
            // match in dictionary order wins; without a loaded solution there is no project.
            if (LoadedSolutionInfo.HasValue && LoadedProjects.Any(pro => pro.Value.ProjectConfiguration.ProjectType.Equals(projectType)))
            {
                return LoadedProjects.First(pro => pro.Value.ProjectConfiguration.ProjectType.Equals(projectType)).Value;
            }
            return Maybe.Nothing<LoadedProjectInfo>();
        }

        /// <summary>
        /// Same linear scan as the context-menu overload, but by id. It throws
        /// InvalidOperationException when no loaded project has that configuration id.
        /// </summary>
        public LoadedProjectInfo GetProject(ProjectConfigurationId projectId)
        {
            return LoadedProjects.First(pro => pro.Value.ProjectConfiguration.Id.Equals(projectId)).Value;
        }

        /// <summary>
        /// Looks up by dictionary key, wraps a found entry in a Maybe and returns Nothing when the
        /// key is absent. It still reads LoadedProjects, so a solution must be loaded. The lookup
        /// relies on keys being configuration ids, which UpdateCurrentSolutionInfo and
        /// SetNewProjectConfig keep when they write entries.
        /// </summary>
        public Maybe<LoadedProjectInfo> FindLoadedProject(ProjectConfigurationId projectConfigurationId)
        {
            return LoadedProjects.ContainsKey(projectConfigurationId) ? LoadedProjects[projectConfigurationId] : Maybe.Nothing<LoadedProjectInfo>();
        }

        public bool BackupProject(string fileName)
        {
            return false;
        }
        /// <summary>
        /// Renames a node in the project tree and then the record behind it. It returns silently
        /// when the project is not loaded or the node is not found. The configuration is saved and
        /// the solution info updated before RenameDto runs. A failure in RenameDto, such as its
        /// ArgumentException for an unsupported type, therefore leaves the new node name already
        /// stored.
        /// </summary>
        public async Task RenameItem(ContextMenuInfo contextMenuInfo, string newName)
        {
            var projectConfigurationId = contextMenuInfo.SourceItemInfo.ProjectConfigurationId;
            if (!LoadedProjects.ContainsKey(projectConfigurationId))
            {
                return;
            }
            LoadedProjectInfo project = LoadedProjects[projectConfigurationId];
            var sourceItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            Maybe<ProjectConfigurationNodeDto> foundItem = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, sourceItemInfoDto);
            if (foundItem.HasValue)
            {
                // Both the node name and its destination path change. Folders and files get their
                // new path through GetDestinationPath and are moved on disk by the caller, while
                // other types keep their path.
                var changedNode = foundItem.Value with { ItemInfo = foundItem.Value.ItemInfo with { Name = newName } , DestinationPath = GetDestinationPath(contextMenuInfo, foundItem.Value, newName)};
                // The replacement is keyed by the source item's instance id, and
                // ReplaceNodeAndKeepChildren keeps the renamed node's subtree in place.
                ProjectConfigurationDto modifiedConfig = ProjectItemNodeHelper.ReplaceNodeAndKeepChildren(project.ProjectConfiguration, changedNode, sourceItemInfoDto.InstanceId);
                await _projectConfigurationService.Save(modifiedConfig);
                // Unlike SetNewProjectConfig, this stores the project through
                // UpdateCurrentSolutionInfo, which raises LoadedSolutionInfoChanged.
                UpdateCurrentSolutionInfo(modifiedConfig, project.FullFilePath);
                // RenameDto receives the configuration captured before the save. For HMI pages it
                // is only used to find the HmiInfo node, which this rename does not replace.
                // RenameProject looks the project up again and so sees the saved node change.
                await RenameDto(project.ProjectConfiguration, foundItem.Value.ItemInfo, newName);
                _log.Info($"{nameof(RenameItem)}({contextMenuInfo.ToInfoString()},{newName})");
            }
        }

        /// <summary>
        /// Chooses the new destination path by the type reported by the context menu, not by the
        /// node. A folder's path becomes just the new name, whatever its old path was. A file keeps
        /// its directory: Data\a.txt renamed to b.txt gives Data\b.txt on Windows, while a bare
        /// a.txt gives b.txt because GetDirectoryName returns an empty string. Any other type keeps
        /// its old path.
        /// </summary>
        private static string GetDestinationPath(ContextMenuInfo contextMenuInfo, ProjectConfigurationNodeDto foundItem, string newName)
        {
            if (contextMenuInfo.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.Folder))
                                            return newName;

            if (contextMenuInfo.SourceItemInfo.TypeId.Equals(WellKnownProjectItemTypes.File))
            {
                var directoryPath = Path.GetDirectoryName(foundItem.DestinationPath);
                if (!string.IsNullOrEmpty(directoryPath))
                {
                    return Path.Combine(directoryPath, newName);
                }
                return newName;
            }
            return foundItem.DestinationPath;
        }

        /// <summary>
        /// Carries the new name over to the record that the node stands for, chosen by the node's
        /// type id. Plant, hardware zone and sequence records are fetched, copied with the new Name
        /// and updated. Folder and File need nothing more, because their node and destination path
        /// were already saved. Any other type throws ArgumentException.
        /// </summary>
        private async Task RenameDto(ProjectConfigurationDto projectConfiguration, ProjectItemInfoDto itemInfo, string newName)
        {
            if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.PlantInfo))
            {
                // The typed ids are built from the node's instance Guid, so a node and its stored
                // record share one Guid. The same rule holds in every add and rename path here.
                var plantId = new PlantId(itemInfo.InstanceId.Guid);
                var currentPlantInfo = await _plantInfoService.Get(plantId);
                var plantInfoDto = currentPlantInfo with {Name = newName};
                await _plantInfoService.Update(plantInfoDto);
            }
            else if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
            {
                var hwzInfoId = new HardwareZoneId(itemInfo.InstanceId.Guid);
                var currentHwzInfo = await _hardwareZoneInfoService.Get(hwzInfoId);
                var hwzInfoDto = currentHwzInfo with {Name = newName};
                await _hardwareZoneInfoService.Update(hwzInfoDto);
            }
            else if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.SequenceInfo))
            {
                var sequenceId = new SequenceId(itemInfo.InstanceId.Guid);
                var currentSeqInfo = await _sequenceInfoService.Get(sequenceId);
                var seqInfoDto = currentSeqInfo with {Name = newName};
                await _sequenceInfoService.Update(seqInfoDto);
            }
            else if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.ProjectConfiguration))
            {
                var projectId = new ProjectConfigurationId(itemInfo.InstanceId.Guid);
                // A project node is handed to RenameProject, which also renames the library record
                // for function libraries, moves the project directory and reopens the solution.
                await RenameProject(newName, projectId);
            }
            else if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.HmiCustomPage))
            {
                await RenameHmiCustomPage(projectConfiguration, newName, itemInfo);
            }
            else if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.HmiPluginPage))
            {
                await RenameHmiPluginPage(projectConfiguration, itemInfo, newName);
            }
            else if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.Folder))
            {
            }
            else if (itemInfo.TypeId.Equals(WellKnownProjectItemTypes.File))
            {
            }
            else
            {
                throw new ArgumentException(
                    $"{nameof(SolutionService)}.{nameof(RenameDto)}() not supported for {nameof(ProjectItemTypeId)}: {itemInfo.TypeId}");
            }
        }

        /// <summary>
        /// The overload alone decides the content: the type argument is not examined, and the given
        /// hardware zone collection is added under the clicked plant. It returns silently when the
        /// project is not loaded.
        /// </summary>
        public async Task AddItem(ContextMenuInfo target, ProjectItemTypeId type, ProjectItemCollectionHwInfo hardwareZone)
        {
            var project = FindLoadedProject(target.SourceItemInfo.ProjectConfigurationId);
            if(project.HasNoValue) return;
            await AddHwZoneToProject(target, project.Value, hardwareZone);
        }

        /// <summary>
        /// Same as the hardware zone overload: the type argument is not examined, and the given
        /// sequence collection is added under the clicked hardware zone.
        /// </summary>
        public async Task AddItem(ContextMenuInfo target, ProjectItemTypeId type, ProjectItemCollectionSequence sequence)
        {
            var project = FindLoadedProject(target.SourceItemInfo.ProjectConfigurationId);
            if(project.HasNoValue) return;
            await AddSequenceToProject(target, project.Value, sequence);
        }

        /// <summary>
        /// Add a new item to project
        /// </summary>
        public async Task AddItem(ContextMenuInfo contextMenuInfo, ProjectItemTypeId projectType)
        {
            var projectCheck = FindLoadedProject(contextMenuInfo.SourceItemInfo.ProjectConfigurationId);
            if(projectCheck.HasNoValue) return;
            var project = projectCheck.Value;
            _log.Info($"{nameof(AddItem)}({contextMenuInfo.ToInfoString()},{projectType})");
            if (projectType.Equals(WellKnownProjectItemTypes.HwZoneInfo))
            {
                await AddHwZoneToProject(contextMenuInfo, project);
            }
            else if (projectType.Equals(WellKnownProjectItemTypes.SequenceInfo))
            {
                await AddSequenceToProject(contextMenuInfo, project);
            }
            else if (projectType.Equals(WellKnownProjectItemTypes.Folder))
            {
                await AddFolderToProject(contextMenuInfo, project);
            }
            else if (projectType.Equals(WellKnownProjectItemTypes.File))
            {
                await AddFileToProject(contextMenuInfo, project.FullFilePath);
            }
            else if (projectType.Equals(WellKnownProjectItemTypes.HmiPluginPage))
            {
                await AddHmiPluginPageToProject(contextMenuInfo, project);
            }
            else if (projectType.Equals(WellKnownProjectItemTypes.HmiCustomPage))
            {
                await AddHmiCustomPageToProject(contextMenuInfo, project);
            }
        }

        /// <summary>
        /// Adds a hardware zone built from the given collection under the clicked plant. Verify
        /// throws ArgumentException unless the clicked item is a plant, and the type is checked
        /// again on the node actually found in the tree. When no node is found nothing is created.
        /// The plant record is updated inside CreateHwZoneInStorage, before the configuration is
        /// saved here.
        /// </summary>
        private async Task AddHwZoneToProject(ContextMenuInfo contextMenuInfo, LoadedProjectInfo project, ProjectItemCollectionHwInfo hardwareZone)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.PlantInfo);
            var targetItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var foundItem = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, targetItemInfoDto);

            if (foundItem.HasValue)
            {
                if (foundItem.Value.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.PlantInfo))
                {
                    var modifiedConfig = await CreateHwZoneInStorage(foundItem.Value, project.ProjectConfiguration, hardwareZone);
                    await _projectConfigurationService.Save(modifiedConfig);
                    SetNewProjectConfig(modifiedConfig, project);
                }
            }
        }

        /// <summary>
        /// Same flow as the overload above, except that the add helper is called without a content
        /// collection.
        /// </summary>
        private async Task AddHwZoneToProject(ContextMenuInfo contextMenuInfo, LoadedProjectInfo project)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.PlantInfo);
            var targetItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var foundItem = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, targetItemInfoDto);

            if (foundItem.HasValue)
            {
                if (foundItem.Value.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.PlantInfo))
                {
                    var modifiedConfig = await CreateHwZoneInStorage(foundItem.Value, project.ProjectConfiguration);
                    await _projectConfigurationService.Save(modifiedConfig);
                    SetNewProjectConfig(modifiedConfig, project);
                }
            }
        }

        /// <summary>
        /// Public entry for adding a file under a clicked folder. Verify throws unless the item is
        /// a Folder, and the project is read with Value, so it must already be loaded. fullFilePath
        /// goes unchanged to AddNewFileNode, while the folder node decides the directory under the
        /// project root.
        /// </summary>
        public async Task AddFileToProject(ContextMenuInfo contextMenuInfo, string fullFilePath)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.Folder);
            LoadedProjectInfo project = FindLoadedProject(contextMenuInfo.SourceItemInfo.ProjectConfigurationId).Value;
            var targetItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var foundItem = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, targetItemInfoDto);

            if (foundItem.HasValue)
            {
                ProjectConfigurationDto modifiedConfig = await CreateFileInStorage(foundItem.Value, project.ProjectConfiguration, fullFilePath);
                await _projectConfigurationService.Save(modifiedConfig);
                SetNewProjectConfig(modifiedConfig, project);
            }
        }

        /// <summary>
        /// Folders are added only at the top of the tree. The clicked item must be the project
        /// itself, and the new folder is placed right after the ImageDescriptions node when
        /// FindNode finds one, otherwise after the last top-level child in dictionary order. Last
        /// is evaluated first, so a project with no top-level children throws
        /// InvalidOperationException.
        /// </summary>
        private async Task AddFolderToProject(ContextMenuInfo contextMenuInfo, LoadedProjectInfo project)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.ProjectConfiguration);
            var imageDescriptionsNode = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, WellKnownProjectItemTypes.ImageDescriptions);
            var afterImageDescriptionsNode = project.ProjectConfiguration.Children.Values.Last();
            if (imageDescriptionsNode.HasValue)
            {
                afterImageDescriptionsNode = imageDescriptionsNode.Value;
            }
            ProjectConfigurationDto modifiedConfig = await CreateFolderInStorage(project.ProjectConfiguration, afterImageDescriptionsNode);
            await _projectConfigurationService.Save(modifiedConfig);
            SetNewProjectConfig(modifiedConfig, project);
        }

        /// <summary>
        /// Adds a sequence under the clicked hardware zone. Verify throws unless the clicked item
        /// is a hardware zone, and a missing node leaves everything unchanged. The zone record gets
        /// the new sequence id before the configuration is saved.
        /// </summary>
        private async Task AddSequenceToProject(ContextMenuInfo contextMenuInfo, LoadedProjectInfo project)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.HwZoneInfo);
            var targetItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var foundItem = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, targetItemInfoDto);

            if (foundItem.HasValue)
            {
                ProjectConfigurationDto modifiedConfig = await CreateSequenceInStorage(foundItem.Value, project.ProjectConfiguration);
                await _projectConfigurationService.Save(modifiedConfig);
                SetNewProjectConfig(modifiedConfig, project);
            }
        }

        /// <summary>
        /// Same flow as the overload above, except that the sequence collection goes to the add
        /// helper and AddSequenceToConfig updates the zone record.
        /// </summary>
        private async Task AddSequenceToProject(ContextMenuInfo contextMenuInfo, LoadedProjectInfo project, ProjectItemCollectionSequence sequence)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.HwZoneInfo);
            var targetItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var foundItem = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, targetItemInfoDto);

            if (foundItem.HasValue)
            {
                ProjectConfigurationDto modifiedConfig = await CreateSequenceInStorage(foundItem.Value, project.ProjectConfiguration, sequence);
                await _projectConfigurationService.Save(modifiedConfig);
                SetNewProjectConfig(modifiedConfig, project);
            }
        }

        /// <summary>
        /// Adds a custom HMI page under the clicked HMI pages node. The HmiInfo node is looked up
        /// by type and its Value read without a check, so the project tree must contain one. The
        /// helper creates the page against that HmiInfo id, and the returned node becomes a child
        /// of the clicked node, not of HmiInfo.
        /// </summary>
        private async Task AddHmiCustomPageToProject(ContextMenuInfo contextMenuInfo, LoadedProjectInfo projectInfo)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.HmiPages);
            var sourceItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var foundItem = ProjectItemNodeHelper.FindNode(projectInfo.ProjectConfiguration, sourceItemInfoDto);

            if (foundItem.HasValue)
            {
                var hmiInfo = ProjectItemNodeHelper.FindNode(projectInfo.ProjectConfiguration, WellKnownProjectItemTypes.HmiInfo);
                var hmiPage = await _projectItemAddHelperService.AddHmiCustomPageNode(new HmiInfoId(hmiInfo.Value.ItemInfo.InstanceId.Guid), projectInfo);

                var modifiedConfig = ProjectItemNodeHelper.AddNodeAsChildren(projectInfo.ProjectConfiguration, hmiPage, foundItem.Value.ItemInfo.InstanceId);
                await _projectConfigurationService.Save(modifiedConfig);
                SetNewProjectConfig(modifiedConfig, projectInfo);
            }
        }

        /// <summary>
        /// Same flow as the custom page, but the node is created through AddHmiPluginPageNode.
        /// </summary>
        private async Task AddHmiPluginPageToProject(ContextMenuInfo contextMenuInfo, LoadedProjectInfo projectInfo)
        {
            Verify(contextMenuInfo, WellKnownProjectItemTypes.HmiPages);
            var sourceItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var foundItem = ProjectItemNodeHelper.FindNode(projectInfo.ProjectConfiguration, sourceItemInfoDto);

            if (foundItem.HasValue)
            {
                var hmiInfo = ProjectItemNodeHelper.FindNode(projectInfo.ProjectConfiguration, WellKnownProjectItemTypes.HmiInfo);
                var hmiPluginPage = await _projectItemAddHelperService.AddHmiPluginPageNode(new HmiInfoId(hmiInfo.Value.ItemInfo.InstanceId.Guid), projectInfo);

                var modifiedConfig = ProjectItemNodeHelper.AddNodeAsChildren(projectInfo.ProjectConfiguration, hmiPluginPage, foundItem.Value.ItemInfo.InstanceId);
                await _projectConfigurationService.Save(modifiedConfig);
                SetNewProjectConfig(modifiedConfig, projectInfo);
            }
        }


        /// <summary>
        /// Checks only the type carried by the context menu, not the node in the tree, and throws
        /// ArgumentException naming the expected type. Every add method here calls it first, so a
        /// wrong menu target fails before anything is written.
        /// </summary>
        void Verify(ContextMenuInfo contextMenuInfo, ProjectItemTypeId expectedProjectType)
        {
            if (!contextMenuInfo.SourceItemInfo.TypeId.Equals(expectedProjectType))
            {
                throw new ArgumentException(
                    $"Project Item must be from {nameof(ProjectItemTypeId)} = {expectedProjectType}");
            }
        }

        /// <summary>
        /// Creates the hardware zone below the plant's directory and then links it to the plant.
        /// The directory comes from GetFullDirectoryName, so when the plant's path is not an
        /// existing directory its parent is used.
        /// </summary>
        private async Task<ProjectConfigurationDto> CreateHwZoneInStorage(ProjectConfigurationNodeDto plantNode, ProjectConfigurationDto currentProjectInfo, ProjectItemCollectionHwInfo hwZone)
        {
            LoadedProjectInfo project = FindLoadedProject(currentProjectInfo.Id).Value;
            string parentFullName = GetFullDirectoryName(project, plantNode);
            ProjectConfigurationNodeDto nodeHwz = await this._projectItemAddHelperService.AddNewHwZoneWithChildNotes(parentFullName, project, hwZone);
            ProjectConfigurationDto newProjectConfig = await AddHwzToConfig(plantNode, currentProjectInfo, nodeHwz);
            return newProjectConfig;
        }

        /// <summary>
        /// Same as the overload above, without a content collection for the add helper.
        /// </summary>
        private async Task<ProjectConfigurationDto> CreateHwZoneInStorage(ProjectConfigurationNodeDto plantNode, ProjectConfigurationDto currentProjectInfo)
        {
            LoadedProjectInfo project = FindLoadedProject(currentProjectInfo.Id).Value;
            string parentFullName = GetFullDirectoryName(project, plantNode);
            ProjectConfigurationNodeDto nodeHwz = await this._projectItemAddHelperService.AddNewHwZoneWithChildNotes(parentFullName, project);
            ProjectConfigurationDto newProjectConfig = await AddHwzToConfig(plantNode, currentProjectInfo, nodeHwz);
            return newProjectConfig;
        }

        /// <summary>
        /// Links a new zone to its plant in two places. The plant record's HwZoneIds gets the zone
        /// id appended, built from the node's instance Guid, and the returned configuration holds
        /// the zone node as a child of the plant node. ToList copies the ids, so only the with copy
        /// carries the addition. The caller still has to save the returned configuration.
        /// </summary>
        private async Task<ProjectConfigurationDto> AddHwzToConfig(ProjectConfigurationNodeDto plantNode, ProjectConfigurationDto currentProjectInfo, ProjectConfigurationNodeDto nodeHwz)
        {
            var plantId = new PlantId(plantNode.ItemInfo.InstanceId.Guid);
            var plantInfo = await _plantInfoService.Get(plantId);
            var hwzIds = plantInfo.HwZoneIds.ToList();
            hwzIds.Add(new HardwareZoneId(nodeHwz.ItemInfo.InstanceId.Guid));
            var updatedPlantInfo = plantInfo with {HwZoneIds = hwzIds};
            await _plantInfoService.Update(updatedPlantInfo);
            return ProjectItemNodeHelper.AddNodeAsChildren(currentProjectInfo, nodeHwz, plantNode.ItemInfo.InstanceId);
        }

        /// <summary>
        /// Same pattern as the hardware zone. The directory comes from the hardware zone node, the
        /// helper creates the sequence with the given content, and AddSequenceToConfig links it.
        /// </summary>
        private async Task<ProjectConfigurationDto> CreateSequenceInStorage(ProjectConfigurationNodeDto parent, ProjectConfigurationDto currentProjectInfo, ProjectItemCollectionSequence sequence)
        {
            LoadedProjectInfo project = FindLoadedProject(currentProjectInfo.Id).Value;
            string parentFullName = GetFullDirectoryName(project, parent);
            ProjectConfigurationNodeDto nodeSequence = await _projectItemAddHelperService.AddNewSequenceWithChildNotes(parentFullName, project, sequence);
            ProjectConfigurationDto newProjectConfig = await this.AddSequenceToConfig(parent, currentProjectInfo, nodeSequence);
            return newProjectConfig;
        }

        /// <summary>
        /// Does the linking of AddSequenceToConfig inline. The zone record's SequenceIds gets the
        /// new id appended and is updated, then the node is added as a child of the zone.
        /// </summary>
        private async Task<ProjectConfigurationDto> CreateSequenceInStorage(ProjectConfigurationNodeDto parent, ProjectConfigurationDto currentProjectInfo)
        {
            LoadedProjectInfo project = FindLoadedProject(currentProjectInfo.Id).Value;
            string parentFullName = GetFullDirectoryName(project, parent);
            ProjectConfigurationNodeDto nodeSequence = await this._projectItemAddHelperService.AddNewSequenceWithChildNotes(parentFullName, project);


            var hwz = await _hardwareZoneInfoService.Get(new HardwareZoneId(parent.ItemInfo.InstanceId.Guid));
            var listOfSequences = hwz.SequenceIds.ToList();
            listOfSequences.Add(new SequenceId(nodeSequence.ItemInfo.InstanceId.Guid));
            var updated = hwz with {SequenceIds = listOfSequences};
            await _hardwareZoneInfoService.Update(updated);
            return ProjectItemNodeHelper.AddNodeAsChildren(currentProjectInfo, nodeSequence, parent.ItemInfo.InstanceId);
        }

        /// <summary>
        /// Appends the sequence id to the hardware zone record, whose id is the parent node's
        /// instance Guid, and updates it. It returns the configuration with the node under the
        /// zone. The record update happens here, while the configuration is saved by the caller.
        /// </summary>
        private async Task<ProjectConfigurationDto> AddSequenceToConfig(ProjectConfigurationNodeDto parent, ProjectConfigurationDto currentProjectInfo, ProjectConfigurationNodeDto nodeSequence)
        {
            var hwz = await _hardwareZoneInfoService.Get(new HardwareZoneId(parent.ItemInfo.InstanceId.Guid));
            var listOfSequences = hwz.SequenceIds.ToList();
            listOfSequences.Add(new SequenceId(nodeSequence.ItemInfo.InstanceId.Guid));
            var updated = hwz with {SequenceIds = listOfSequences};
            await _hardwareZoneInfoService.Update(updated);

            var updatedProjectConfig =
                ProjectItemNodeHelper.AddNodeAsChildren(currentProjectInfo, nodeSequence, parent.ItemInfo.InstanceId);
            return updatedProjectConfig;
        }

        /// <summary>
        /// Creates the folder directly under the project root folder and inserts its node after
        /// nodeAfterAdd rather than as a child. The node is added to the configuration taken from
        /// LoadedProjects, which is the one AddFolderToProject passed in.
        /// </summary>
        private async Task<ProjectConfigurationDto> CreateFolderInStorage(ProjectConfigurationDto currentProjectInfo, ProjectConfigurationNodeDto nodeAfterAdd)
        {
            LoadedProjectInfo project = FindLoadedProject(currentProjectInfo.Id).Value;
            string parentFullName = project.TargetInfo.RootFolder;
            ProjectConfigurationNodeDto nodeFolder = await _projectItemAddHelperService.AddNewFolderChildNode(parentFullName, project);
            ProjectConfigurationDto newProjectConfig = ProjectItemNodeHelper.AddNodeAfter(project.ProjectConfiguration, nodeFolder, nodeAfterAdd.ItemInfo.InstanceId);
            return newProjectConfig;
        }

        /// <summary>
        /// The target directory is the project root combined with the folder's destination path, so
        /// root C:\P and folder path Docs give C:\P\Docs. The new file node becomes a child of the
        /// folder node.
        /// </summary>
        private async Task<ProjectConfigurationDto> CreateFileInStorage(ProjectConfigurationNodeDto parent, ProjectConfigurationDto currentProjectInfo, string fullFilePath)
        {
            LoadedProjectInfo project = FindLoadedProject(currentProjectInfo.Id).Value;
            string parentFullName = Path.Combine(project.TargetInfo.RootFolder, parent.DestinationPath);
            ProjectConfigurationNodeDto nodeFile = await this._projectItemAddHelperService.AddNewFileNode(parentFullName, project, fullFilePath);
            ProjectConfigurationDto newProjectConfig = ProjectItemNodeHelper.AddNodeAsChildren(currentProjectInfo, nodeFile, parent.ItemInfo.InstanceId);
            return newProjectConfig;
        }

        /// <summary>
        /// Resolves the clicked item to a directory. It returns Nothing when the item's node is not
        /// in the tree, otherwise the private overload's result. FindLoadedProject(...).Value means
        /// the project has to be loaded.
        /// </summary>
        public Maybe<string> GetFullDirectoryName(ContextMenuInfo contextMenuInfo)
        {
            var project = FindLoadedProject(contextMenuInfo.SourceItemInfo.ProjectConfigurationId).Value;
            var searchedDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            var targetNode = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, searchedDto);
            if (targetNode.HasNoValue)
            {
                return Maybe.Nothing<string>();
            }

            var parentFullName = GetFullDirectoryName(project, targetNode.Value);

            return Maybe.From(parentFullName);
        }

        /// <summary>
        /// Combines the project root with the node's destination path without checking the disk.
        /// Path.Combine returns the second part unchanged when it is rooted, so an absolute
        /// destination path wins over the root.
        /// </summary>
        public string GetFullPath(ProjectConfigurationId projectId, ProjectConfigurationNodeDto node)
        {
            var project = FindLoadedProject(projectId).Value;
            var destinationPath = node.DestinationPath;
            string targetDir = project.TargetInfo.RootFolder;
            string resultFull = Path.Combine(targetDir, destinationPath);
            return resultFull;
        }

        /// <summary>
        /// Returns the node's full path when that is an existing directory and its parent
        /// otherwise. For a file node C:\P\Docs\a.txt this gives C:\P\Docs, and a folder not yet
        /// created on disk also yields its parent. The null-forgiving operator covers
        /// GetDirectoryName returning null for a root path.
        /// </summary>
        private string GetFullDirectoryName(LoadedProjectInfo project, ProjectConfigurationNodeDto node)
        {
            string destinationPath = node.DestinationPath;
            string rootFolder = project.TargetInfo.RootFolder;
            string resultFull = Path.Combine(rootFolder, destinationPath);
            return Directory.Exists(resultFull) ? resultFull : Path.GetDirectoryName(resultFull)!;
        }

        /// <summary>
        /// Create new solution with default project, save it to storage
        /// </summary>
        public async Task<Maybe<LoadedSolutionInfo>> CreateNewSolution(string solutionDirectory, ProjectType projectType = ProjectType.BridelorStandard)
        {
            Maybe<LoadedSolutionInfo> loadedSolution = Maybe.Nothing<LoadedSolutionInfo>();
            // The solution name is the last segment of the directory path with any extension
            // removed. C:\Work\Line.v2 gives Line and C:\Work\Line1 gives Line1, while a path
            // ending in a separator gives an empty name.
            var solutionName = Path.GetFileNameWithoutExtension(solutionDirectory).Trim();
            // The project folder name comes from the enum name. For example, ProjectType.BridelorStandard
            // gives "BridelorStandardProject".
            string projectNameFolder = $"{projectType.ToString()}Project";

            string newProjectDirectory = Path.Combine(solutionDirectory, projectNameFolder);
            // GetDirectoryName of the combined path yields the solution directory again, so the
            // project directory is created directly beneath it.
            string directoryName = Path.GetDirectoryName(newProjectDirectory);
            // This initial instance is what any project type other than the three handled below
            // ends up using.
            IBridelorProject emptyProject = new BridelorProject();
            
            // ProjectType.None returns Nothing before anything is written to disk.
            if (projectType == ProjectType.None)
            {
                return loadedSolution;
            }
            else if (projectType == ProjectType.BridelorStandard)
            {
                emptyProject = SolutionHelper.CreateDefaultBridelorProject(projectNameFolder);
            }
            else if (projectType == ProjectType.FunctionLibrary)
            {
                emptyProject = SolutionHelper.CreateDefaultLibraryProject(projectNameFolder);
            }


            //create Project in storage
             (ProjectConfigurationDto defaultBridelorProject, string newProjectRootFolder) = await CreateProjectInStorage(directoryName, emptyProject.Name, projectType);
            // The Seo folder is created under the new project root. It is the directory later
            // handed to AddNewProjectWithChildNotes for the default items.
            string newProjectSourceDirectory = Path.Combine(newProjectRootFolder, "Seo");
            Directory.CreateDirectory(newProjectSourceDirectory);

            Maybe<FileInfo> projectFile = SolutionHelper.FindProjectFile(newProjectRootFolder);
            // A missing project file ends the method with Nothing, but the directories created so
            // far stay on disk.
            if (projectFile.HasNoValue)
            {
                return loadedSolution;
            }

            // The project path is stored relative to the solution. For example,
            // "C:\Sol\BridelorProject\BridelorProject.json" under "C:\Sol" gives
            // "BridelorProject\BridelorProject.json". Replace removes every occurrence of the solution
            // path, not only the leading one.
            var projectPath = projectFile.Value.FullName.Replace(solutionDirectory, "").TrimStart('\\');
            var projectDestinations = new List<ProjectDestinationDto> {SolutionHelper.ToDestination(defaultBridelorProject.Id, projectPath)};
            // Create solution

            SolutionConfigurationDto solStorageInfo = await CreateSolutionInStorage(solutionDirectory, solutionName, projectDestinations);
            var projectConfigurationDto = await OpenProjectNewVersion(projectFile.Value.FullName);
            // The configuration just loaded from the project file is saved back unchanged through
            // the project configuration service.
            await _projectConfigurationService.Save(projectConfigurationDto);

            Maybe<FileInfo> solutionFile = SolutionHelper.FindSolutionFile(solutionDirectory);
            // At this point the solution has already been opened and stored by
            // CreateSolutionInStorage, so returning Nothing here still leaves it loaded.
            if (solutionFile.HasNoValue)
            {
                return loadedSolution;
            }

            var projectInfo = ToProjectInfo(defaultBridelorProject, projectFile.Value.FullName);
            // Default items are built in the Seo folder against a LoadedProjectInfo made from the
            // bare configuration. After saving, projectInfo is rebuilt from the result, so the
            // returned solution includes the items.
            ProjectConfigurationDto config =
                await _projectItemAddHelperService.AddNewProjectWithChildNotes(newProjectSourceDirectory, emptyProject, projectInfo);
            await _projectConfigurationService.Save(config);
            projectInfo = ToProjectInfo(config, projectFile.Value.FullName);
            // Reopening reloads the projects from disk, registers watchers and runs the upgrades,
            // and it replaces the solution info set by the earlier calls.
            await OpenSolution(solutionFile.Value.FullName);
            LoadedSolutionInfo loadedInfo = new LoadedSolutionInfo()
            {
                RootFolder = solutionDirectory,
                FullFilePath = solutionFile.Value.FullName,
                LoadedProjects = new Dictionary<ProjectConfigurationId, LoadedProjectInfo>()
                {
                    {projectInfo.ProjectConfiguration.Id, projectInfo}
                },
                SolutionConfiguration = solStorageInfo
            };

            return Maybe.From(loadedInfo);
        }

        /// <summary>
        /// Adds a project to the loaded solution. Like CreateNewSolution, it needs the solution to
        /// stay loaded while the project is opened and saved. Only afterwards does
        /// UnregisterSolution clear it, the solution configuration gain the new entry, and
        /// OpenSolution reload everything. The project directory is the solution root combined with
        /// projectName.
        /// </summary>
        public async Task AddNewProject(string projectName, ProjectType projectType)
        {
            if (this.LoadedSolutionInfo.HasNoValue)
            {
                throw new InvalidOperationException("Cannot add project if no solution is loaded");
            }
            // ProjectType.None adds nothing. Every other type except FunctionLibrary gets the
            // default Bridelor project.
            if(projectType == ProjectType.None)
            {
                return;
            }
            var loadedSolution = this.LoadedSolutionInfo.Value;
            string projectDirectory = Path.Combine(loadedSolution.RootFolder, projectName);
            // directoryName is the solution root again, and CreateProjectInStorage makes the
            // project directory there.
            var directoryName = Path.GetDirectoryName(projectDirectory);
            
            IBridelorProject emptyProject;
            if (projectType == ProjectType.FunctionLibrary)
            {
                emptyProject = SolutionHelper.CreateDefaultLibraryProject(projectName);
            }
            else //default create bridelor project + renewed project items
            {
                emptyProject = SolutionHelper.CreateDefaultBridelorProject(projectName);
            }
            (ProjectConfigurationDto defaultBridelorProject, string newProjectRootFolder) =
                await CreateProjectInStorage(directoryName, emptyProject.Name, projectType);
            string newProjectSourceDirectory = Path.Combine(newProjectRootFolder, "Seo");
            Directory.CreateDirectory(newProjectSourceDirectory);

            // A missing project file returns quietly after the directories were created, and the
            // solution configuration does not get the new entry.
            Maybe<FileInfo> projectFile = SolutionHelper.FindProjectFile(projectDirectory);
            if (projectFile.HasNoValue)
            {
                return;
            }
            ProjectConfigurationDto existingProjectConfigDto = await OpenProjectNewVersion(projectFile.Value.FullName);

            await _projectConfigurationService.Save(existingProjectConfigDto);

            LoadedProjectInfo toProjectInfo = ToProjectInfo(defaultBridelorProject, projectFile.Value.FullName);
            ProjectConfigurationDto config =
                await _projectItemAddHelperService.AddNewProjectWithChildNotes(newProjectSourceDirectory, emptyProject, toProjectInfo);
            await _projectConfigurationService.Save(config);

            // Clears the solution and raises LoadedSolutionInfoChanged with Nothing. The local
            // loadedSolution still holds the previous value and supplies the root, configuration
            // and file path used below.
            UnregisterSolution();

            var projectPath = projectFile.Value.FullName.Replace(loadedSolution.RootFolder, "").TrimStart('\\');
            // Projects is the loaded configuration's own dictionary, so Add changes it in place
            // and the with copy shares it. Add throws ArgumentException if config.Id is already
            // listed.
            var projectDestinations = loadedSolution.SolutionConfiguration.Projects;
            projectDestinations.Add(config.Id, SolutionHelper.ToDestination(config.Id, projectPath));
            var modifiedSolutionStorageInfo = loadedSolution.SolutionConfiguration with
            {
                Projects = projectDestinations
            };
            await _solutionConfigurationService.Save(modifiedSolutionStorageInfo);
            await OpenSolution(loadedSolution.FullFilePath);
        }

        /// <summary>
        /// Create new project with basic configuration only
        /// </summary>
        public async Task<Maybe<LoadedProjectInfo>> CreateNewProject(string fileName)
        {
            Maybe<LoadedProjectInfo> loadedProject = Maybe.Nothing<LoadedProjectInfo>();

            var directoryName = Path.GetDirectoryName(fileName);
            var cleanFileName = Path.GetFileNameWithoutExtension(fileName).Trim();
            // The default project receives the full fileName, while the storage side uses the
            // trimmed name without directory and extension.
            var emptyProject = SolutionHelper.CreateDefaultBridelorProject(fileName);

            //read empty project config() 
            (ProjectConfigurationDto emptyConfig, string newProjectDirectory) = await LoadWithEmptyProject(directoryName, cleanFileName);
            Maybe<LoadedProjectInfo> maybeProject = FindLoadedProject(emptyConfig.Id);
            if (maybeProject.HasNoValue)
            {
                throw new ArgumentException("project must exists.");
            }

            string newProjectSourceDirectory = Path.Combine(newProjectDirectory, "Seo");
            Directory.CreateDirectory(newProjectSourceDirectory);

            ProjectConfigurationDto currentProjectInfo =
                await _projectItemAddHelperService.AddNewProjectWithChildNotes(newProjectSourceDirectory, emptyProject, maybeProject.Value);
            // Keeps the id and other fields of the empty configuration and takes only name,
            // description and children from the filled one.
            var modifiedConfig = emptyConfig with { Name = currentProjectInfo.Name, Description = currentProjectInfo.Description, Children = currentProjectInfo.Children };

            Maybe<FileInfo> projectFile = SolutionHelper.FindProjectFile(newProjectDirectory);
            if (projectFile.HasValue)
            {
                await _projectConfigurationService.Save(modifiedConfig);

                var ded = await OpenProjectNewVersion(projectFile.Value.FullName);
                // OpenProjectNewVersion has already stored the project. This call replaces the
                // entry again with a fresh LoadedProjectInfo and raises LoadedSolutionInfoChanged
                // once more.
                UpdateCurrentSolutionInfo(ded, projectFile.Value.FullName);

                return ToProjectInfo(ded, projectFile.Value.FullName);
            }

            return loadedProject;
        }

        /// <summary>
        /// Writes the solution file and opens it. Project destinations become a dictionary keyed by
        /// ProjectId, so duplicate ids make ToDictionary throw ArgumentException. The path returned
        /// by the storage helper is opened before the DTO is saved through the solution
        /// configuration service. The DTO built here is returned, not the opened value.
        /// </summary>
        private async Task<SolutionConfigurationDto> CreateSolutionInStorage(string directoryName, string cleanFileName, List<ProjectDestinationDto> projectsIds)
        {
            ProjectStorageHelper projectStorageHelper = new ProjectStorageHelper(_jsonFileStorageHandler);
            var solDto = new SolutionConfigurationDto(cleanFileName)
            {
                Projects = projectsIds.ToDictionary(item => item.ProjectId),
                CreationTime = DateTimeOffset.Now
            };
            var solStorageInfo = SolutionConfigurationMapper.Map(solDto);
            (SolutionConfigurationEntity _, string solutionRootFolder) = projectStorageHelper.CreateSolutionInStorage(directoryName, solStorageInfo);
            await OpenSolution(solutionRootFolder);

            await _solutionConfigurationService.Save(solDto);

            return solDto;
        }

        /**
         * Create empty project with basic structure.
         */
        private async Task<(ProjectConfigurationDto projectConfigurationDto, string directory)> CreateProjectInStorage(string directoryName, string cleanFileName, ProjectType projectType)
        {
            ProjectStorageHelper projectStorageHelper = new ProjectStorageHelper(_jsonFileStorageHandler);
            var newProject = new ProjectConfigurationDto(cleanFileName)
            {
                Id = new ProjectConfigurationId(Guid.NewGuid()),
                Description = "new project file",
                ProjectType = projectType
            };
            ProjectConfigurationEntity emptyProjectInfo = ProjectConfigurationMapper.Map(newProject);
            
            string newProjectDirectory = projectStorageHelper.CreateProjectDirectory(directoryName, cleanFileName);

            (ProjectConfigurationEntity createdProject, string fullFilePath) = projectStorageHelper.CreateProjectInStorage(
                newProjectDirectory, new Dictionary<Guid, ProjectItemTreeNodeEntity>(), emptyProjectInfo);

            return (newProject, newProjectDirectory);
        }

        /// <summary>
        /// Writes an empty project like CreateProjectInStorage, but without setting a project type.
        /// It then opens the written file, so the project joins the loaded solution and is watched,
        /// and saves emptyConfig. Opening needs a loaded solution, because
        /// UpdateCurrentSolutionInfo throws otherwise.
        /// </summary>
        private async Task<(ProjectConfigurationDto projectConfigurationDto, string directory)> LoadWithEmptyProject(string directoryName, string cleanFileName)
        {
            ProjectStorageHelper projectStorageHelper = new ProjectStorageHelper(_jsonFileStorageHandler);
            ProjectConfigurationDto emptyConfig = new ProjectConfigurationDto(cleanFileName)
            {
                Id = new ProjectConfigurationId(Guid.NewGuid()),
                Description = "new project file"
            };
            ProjectConfigurationEntity emptyProjectInfo = ProjectConfigurationMapper.Map(emptyConfig);
            
            string newProjectDirectory = projectStorageHelper.CreateProjectDirectory(directoryName, cleanFileName);
            (ProjectConfigurationEntity createdEntity, string fullProjectPath) = projectStorageHelper.CreateProjectInStorage(
                newProjectDirectory, new Dictionary<Guid, ProjectItemTreeNodeEntity>(), emptyProjectInfo);
            
            string defaultProjectFilePath = fullProjectPath;
            var projectConfigurationDto = await OpenProjectNewVersion(defaultProjectFilePath);

            await _projectConfigurationService.Save(emptyConfig);

            return (emptyConfig, newProjectDirectory);
        }

        
        /// <summary>
        /// Stops watching and closes the configuration service while keeping LoadedSolutionInfo, so
        /// no change event is raised.
        /// </summary>
        public void UnregisterProjects()
        {
            _projectFileWatcher.Close();
            _projectConfigurationService.Close();
        }

        /// <summary>
        /// Does what UnregisterProjects does and then clears the solution, raising
        /// LoadedSolutionInfoChanged with Nothing. Afterwards LoadedProjects and every member that
        /// reads Value need a solution to be opened again.
        /// </summary>
        public void UnregisterSolution()
        {
            _projectFileWatcher.Close();
            _projectConfigurationService.Close();
            SetCurrentLoadedSolutionInfo(Maybe.Nothing<LoadedSolutionInfo>());
        }

        /// <summary>
        /// The only caller of RaiseEventSolutionInfoChanged. The event fires even when the setter
        /// kept the stored value because it was equal. Returning the argument lets LoadSolution and
        /// OpenSolution store and use the value in one expression.
        /// </summary>
        private Maybe<LoadedSolutionInfo> SetCurrentLoadedSolutionInfo(Maybe<LoadedSolutionInfo> item)
        {
            this.LoadedSolutionInfo = item;
            RaiseEventSolutionInfoChanged(item);
            return item;
        }

        [ExitLockSynchronization]
        private void RaiseEventSolutionInfoChanged(Maybe<LoadedSolutionInfo> item)
        {
            // Subscribers receive exactly the Maybe that was just stored, which can be Nothing.
            _eventSourceSolutionInfoChanged.Invoke(item);
        }

        /// <summary>
        /// Create a Projekt with loaded Project from config
        /// Add or replace Project in solution.
        /// </summary>
        public LoadedProjectInfo UpdateCurrentSolutionInfo(ProjectConfigurationDto loadedProject, string filePathProject)
        {
            if (this.LoadedSolutionInfo.HasNoValue)
            {
                throw new ArgumentException("Solution must be loaded.");
            }
            var projects = this.LoadedSolutionInfo.Value.LoadedProjects;
            LoadedProjectInfo newLoadedProject = ToProjectInfo(loadedProject, filePathProject);

            if (projects == null || projects.Count == 0)
            {
                projects = new Dictionary<ProjectConfigurationId, LoadedProjectInfo>
                {
                    [loadedProject.Id] = newLoadedProject
                };
            }
            else if (projects.ContainsKey(loadedProject.Id))
            {
                projects[loadedProject.Id] = newLoadedProject;
            }
            else
            {
                projects.Add(loadedProject.Id, newLoadedProject);
            }
            var loadedSolutionInfo = this.LoadedSolutionInfo.Value with { LoadedProjects = projects };
            SetCurrentLoadedSolutionInfo(loadedSolutionInfo);

            return newLoadedProject;
        }

        private LoadedProjectInfo ToProjectInfo(ProjectConfigurationDto loadedProject, string filePathProject)
        {
            // Every LoadedProjectInfo built by this class from a configuration and file path goes
            // through LoadedProjectInfo.Create here.
            return LoadedProjectInfo.Create(filePathProject, loadedProject);
        }

        /// <summary>
        /// Runs the three ProjectUpdater steps in order, each receiving the previous result, then
        /// saves the final configuration and writes it back into LoadedProjects. The save happens
        /// whether or not a step changed anything.
        /// </summary>
        private async Task UpgradeProjectIfNecessary(LoadedProjectInfo loadedProjectInfo)
        {
            var modifiedProject = await ProjectUpdater.ChangeProjectTypeIfNecessary(loadedProjectInfo);
            modifiedProject = await ProjectUpdater.CreateHmiIfNotExistsStorage(modifiedProject, _projectItemAddHelperService);
            modifiedProject = await ProjectUpdater.CreateFunctionCompositionsIfNotExistsStorage(modifiedProject, _projectItemAddHelperService);
            await _projectConfigurationService.Save(modifiedProject.ProjectConfiguration);
            SetNewProjectConfig(modifiedProject);
        }


        /// <summary>
        /// Opens the solution file that SolutionHelper.FindSolutionFile returns for the directory
        /// of solutionFilePath, not solutionFilePath itself. When none is found, Nothing is
        /// returned and the current solution stays. Any exception is logged and turned into
        /// Nothing, and a value that OpenSolution stored before the failure remains in
        /// LoadedSolutionInfo.
        /// </summary>
        public async Task<Maybe<LoadedSolutionInfo>> LoadSolution(string solutionFilePath)
        {
            Maybe<LoadedSolutionInfo> loadedSolution = Maybe.Nothing<LoadedSolutionInfo>();

            var solutionDirectory = Path.GetDirectoryName(solutionFilePath);
            try
            {
                Maybe<FileInfo> maybeSolutionFile = SolutionHelper.FindSolutionFile(solutionDirectory);
                if (maybeSolutionFile.HasValue)
                {
                    var solutionFile = maybeSolutionFile.Value;
                    var newFilePath = solutionFile.FullName;
                    Maybe<LoadedSolutionInfo> loadedInfo = await OpenSolution(newFilePath);
                    // OpenSolution has already stored and announced this value, so a successful
                    // load raises LoadedSolutionInfoChanged twice.
                    loadedSolution = SetCurrentLoadedSolutionInfo(loadedInfo);
                    _log.Info($"LoadSolution({newFilePath})");
                }
            }
            catch (Exception e)
            {
                _log.Error("Cannot load solution.", e);
                return Maybe.Nothing<LoadedSolutionInfo>();
            }
            return loadedSolution;
        }

        /// <summary>
        /// Loads the solution configuration, stores it and raises the change event. It then
        /// registers file watching for all projects and upgrades each BridelorStandard or None
        /// project in turn. Each upgrade writes its result back into LoadedProjects by
        /// configuration id. A null result from Load becomes Nothing, and then no watching or
        /// upgrade happens.
        /// </summary>
        private async Task<Maybe<LoadedSolutionInfo>> OpenSolution(string fullFilePath)
        {
            LoadedSolutionInfo? newSolutionInfo = await this._solutionConfigurationService.Load(fullFilePath);
            Maybe<LoadedSolutionInfo> loadedInfoMb = SetCurrentLoadedSolutionInfo(newSolutionInfo);
            if (loadedInfoMb.HasValue)
            {
                LoadedSolutionInfo loadedInfo = loadedInfoMb.Value;
                //Register file observers for files handling
                RegisterProjectFileRepositories(loadedInfo);

                //Project upgraded from selmoproject to newProject, and HMI c#
                foreach (KeyValuePair<ProjectConfigurationId, LoadedProjectInfo> loadedProjectKvp in loadedInfo.LoadedProjects)
                {
                    LoadedProjectInfo loadedProject = loadedProjectKvp.Value;
                    var projectType = loadedProject.ProjectConfiguration.ProjectType;
                    // Only Bridelor projects and projects of type None are upgraded. Function
                    // libraries are left as loaded.
                    if (projectType == ProjectType.BridelorStandard || projectType == ProjectType.None)
                    {
                        await UpgradeProjectIfNecessary(loadedProject);
                    }
                }
            }

            return loadedInfoMb;
        }
        
        /// <summary>
        /// Loads the configurations from the project file and uses only the first, and First throws
        /// InvalidOperationException when the file yields none. The project is put into the loaded
        /// solution, which must exist, and is watched. The loaded configuration is returned, not
        /// the LoadedProjectInfo.
        /// </summary>
        private async Task<ProjectConfigurationDto> OpenProjectNewVersion(string projectFullFilePath)
        {
            IReadOnlyCollection<ProjectConfigurationDto> configs = await this._projectConfigurationService.Load(projectFullFilePath);
            var loadedProject = UpdateCurrentSolutionInfo(configs.First(), projectFullFilePath);
            RegisterProjectFileRepositories(loadedProject);
            return configs.First();
        }

        /// <summary>
        /// Register file observable
        ///  - if a file is external changed then update the application
        /// </summary>
        private void RegisterProjectFileRepositories(LoadedSolutionInfo info)
        {
            // Observes every project of the solution in one call.
            _projectFileWatcher.ObserveProjects(info.LoadedProjects.Values.ToArray());
        }

        /// <summary>
        /// Register file observable
        ///  - if a file is external changed then update the application
        /// </summary>
        private void RegisterProjectFileRepositories(LoadedProjectInfo loadedProjectInfo)
        {
            // Single-project variant, used when a project is opened on its own through
            // OpenProjectNewVersion.
            _projectFileWatcher.ObserveProjects(loadedProjectInfo);
        }

        /// <summary>
        /// Renames a loaded project and its directory. Unknown ids and an unchanged name, compared
        /// case-sensitively, return without changes. A function library also renames its library
        /// record and node, and that path saves before this method's own save, so the configuration
        /// is saved twice. After saving, UpdateFilePathsAndSolution moves the directory and fixes
        /// paths, the solution is reopened from disk, and SolutionSaved is raised.
        /// </summary>
        public async Task RenameProject(string newProjectName, ProjectConfigurationId configurationId)
        {
            var projectInfoMb = FindLoadedProject(configurationId);
            if (!projectInfoMb.HasValue) return;

            var currentProject = projectInfoMb.Value;
            string oldName = currentProject.ProjectConfiguration.Name;
            if (oldName.Equals(newProjectName))
            {
                _log.Info("Project name is the same: " + oldName);
                return;
            }

            var updatedConfig = currentProject.ProjectConfiguration;

            if (IsFunctionLibraryProject(updatedConfig))
            {
                // Спеціальна обробка для FunctionLibraryProject
                var mbConfig = await RenameFunctionLibraryProject(currentProject, newProjectName);
                if (mbConfig.HasNoValue) return;
                
                updatedConfig = mbConfig.Value;
            }
            else
            {
                // Стандартна обробка для інших типів проєктів
                updatedConfig = updatedConfig with {Name = newProjectName};
            }

            bool isSaved = await SaveProjectConfig(updatedConfig);
            // SaveProjectConfig returns false only when the project is no longer loaded, and at
            // that point nothing on disk has been moved yet.
            if (!isSaved) return;

            await UpdateFilePathsAndSolution(currentProject, updatedConfig, oldName, newProjectName);

            // Reopening reloads every project from storage and replaces the LoadedProjects entries
            // that UpdateFilePathsAndSolution edited.
            await OpenSolution(LoadedSolutionInfo.Value.FullFilePath);
            RaiseEventProjectSaved();
        }

        private async Task RenameHmiPluginPage(ProjectConfigurationDto projectConfiguration, ProjectItemInfoDto itemInfo, string newName)
        {
            //update page info
            var hmiInfo = ProjectItemNodeHelper.FindNode(projectConfiguration, WellKnownProjectItemTypes.HmiInfo);
            var hmiInfoStorage = await _hmiInfoService.Get(new HmiInfoId(hmiInfo.Value.ItemInfo.InstanceId.Guid));
            var pluginPages = hmiInfoStorage.PluginPages.ToList();
            var page = pluginPages.Find(p => p.Id.Guid.Equals(itemInfo.InstanceId.Guid));
            var newCode = Regex.Replace(page.Code, @"(@page\s*"")/[^""]+(""*)", "$1/" + newName + "$2");
            var newPage = page with {Name = newName, Code = newCode};
            // IndexOf finds the page in the copied list, so the renamed page keeps its position.
            int indexOf = pluginPages.IndexOf(page);
            pluginPages[indexOf] = newPage;
            var pluginUpdatedHmiInfoStorage = hmiInfoStorage with {PluginPages = pluginPages};
            await _hmiInfoService.Update(pluginUpdatedHmiInfoStorage);
        }

        /// <summary>
        /// Renames a custom page inside the first page collection of the HMI record, and with no
        /// collections nothing is updated. The stored record is rewritten with a list that holds
        /// only the updated first collection. The matching page must exist there, because the with
        /// copy is made from the found page.
        /// </summary>
        private async Task RenameHmiCustomPage(ProjectConfigurationDto projectConfiguration, string newName, ProjectItemInfoDto itemInfo)
        {
            //update page info
            var hmiInfoMb = ProjectItemNodeHelper.FindNode(projectConfiguration, WellKnownProjectItemTypes.HmiInfo);
            var hmiInfoStorage = await _hmiInfoService.Get(new HmiInfoId(hmiInfoMb.Value.ItemInfo.InstanceId.Guid));

            if (hmiInfoStorage.PageCollections.Any())
            {
                var pageCollection = hmiInfoStorage.PageCollections[0]; //only one page collection now;
                var pages = pageCollection.Pages.ToList();
                var page = pages.Find(p => p.Id.Guid.Equals(itemInfo.InstanceId.Guid));
                var newPage = page with {Name = newName};
                int indexOf = pages.IndexOf(page);
                pages[indexOf] = newPage;
                var pageCollectionUpdated = pageCollection with
                {
                    Pages = pages
                };
                var customUpdatedHmiInfoStorage = hmiInfoStorage with
                {
                    PageCollections = new List<HmiPageCollectionDto>
                    {
                        pageCollectionUpdated
                    }
                };
                await _hmiInfoService.Update(customUpdatedHmiInfoStorage);
            }
        }

        private bool IsFunctionLibraryProject(ProjectConfigurationDto config)
        {
            return config.ProjectType == ProjectType.FunctionLibrary;
        }

        /// <summary>
        /// Looks only at top-level children for the FunctionLibraryInfo node and returns Nothing
        /// without one, which stops RenameProject. The library record is renamed when Get returns
        /// one. The children dictionary is copied before the node is replaced, so the configuration
        /// still held in LoadedProjects is not modified. After a successful save the file path goes
        /// through ReplaceLast with the old and new project names and the solution entry is
        /// updated. A failed save returns Nothing.
        /// </summary>
        private async Task<Maybe<ProjectConfigurationDto>> RenameFunctionLibraryProject(LoadedProjectInfo project, string newProjectName)
        {
            var functionNode = project.ProjectConfiguration.Children.Values
                .FirstOrDefault(k => k.ItemInfo.TypeId == WellKnownProjectItemTypes.FunctionLibraryInfo);

            if (functionNode == null)
            {
                return Maybe<ProjectConfigurationDto>.Nothing;
            }

            // Оновлюємо FunctionLibraryInfo у сховищі
            var functionInfoStorage = await _functionLibraryInfoService.Get(new FunctionLibraryId(functionNode.ItemInfo.InstanceId.Guid));
            if (functionInfoStorage != null)
            {
                var newFunctionInfoStorage = functionInfoStorage with {Name = newProjectName};
                await _functionLibraryInfoService.Update(newFunctionInfoStorage);
            }

            // Оновлюємо вузол
            var newItemInfo = functionNode with
            {
                ItemInfo = functionNode.ItemInfo with {Name = newProjectName}
            };

            // Оновлюємо конфігурацію проєкту
            var children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>(project.ProjectConfiguration.Children);
            children[functionNode.ItemInfo.InstanceId] = newItemInfo;

            var modifiedConfig = project.ProjectConfiguration with
            {
                Name = newProjectName,
                Children = children
            };

            var isSaved = await SaveProjectConfig(modifiedConfig);
            if (isSaved)
            {
                // Оновлюємо LoadedSolutionInfo з новим шляхом до файлу конфігурації
                // Ініціалізуємо нове ім'я файлу конфігурації
                var newFilePath = project.FullFilePath.ReplaceLast(project.ProjectConfiguration.Name, newProjectName);
                UpdateCurrentSolutionInfo(modifiedConfig, newFilePath);
                return Maybe.From(modifiedConfig);
            }

            return Maybe<ProjectConfigurationDto>.Nothing;
        }

        /// <summary>
        /// Applies a project rename to paths in a fixed order. The solution info gets the project
        /// under its new file path, and the solution configuration gets the new relative path and
        /// is saved. The directory is then copied to its new place and the old one deleted. Last,
        /// the loaded entry's target paths are rewritten.
        /// </summary>
        private async Task UpdateFilePathsAndSolution(LoadedProjectInfo project, ProjectConfigurationDto modifiedConfig, string oldName, string newName)
        {
            var filePath = ReplaceInDirectory(project.FullFilePath, oldName, newName);
            UpdateCurrentSolutionInfo(modifiedConfig, filePath);
            await UpdateSolutionProjectPath(project.ProjectConfiguration.Id, oldName, newName);
            MoveProjectDirectory(project.FullFilePath, oldName, newName);
            UpdateLoadedProject(project, oldName, newName);
        }

        /// <summary>
        /// Passes only the directory part through ReplaceLast and reattaches the original file
        /// name. For C:\Sol\Alpha\Alpha.json the name Alpha.json is kept whatever happens to
        /// C:\Sol\Alpha. A path without a directory part keeps only its file name, because the null
        /// directory becomes empty and Path.Combine with an empty first part returns the second.
        /// </summary>
        private static string ReplaceInDirectory(string path, string oldName, string newName)
        {
            string directory = Path.GetDirectoryName(path) ?? string.Empty;
            return Path.Combine(directory.ReplaceLast(oldName, newName), Path.GetFileName(path));
        }

        /// <summary>
        /// Rewrites the project's relative path in place in the solution configuration's
        /// dictionary. It then stores the same solution info again, which raises
        /// LoadedSolutionInfoChanged, and saves. An id missing from Projects still raises the event
        /// and saves the configuration unchanged.
        /// </summary>
        private async Task UpdateSolutionProjectPath(ProjectConfigurationId configId, string oldName, string newName)
        {
            var solutionConfiguration = LoadedSolutionInfo.Value.SolutionConfiguration;
            if (solutionConfiguration.Projects.TryGetValue(configId, out var projectInfo))
            {
                solutionConfiguration.Projects[configId] = projectInfo with
                {
                    RelativePath = ReplaceInDirectory(projectInfo.RelativePath, oldName, newName)
                };
            }
            SetCurrentLoadedSolutionInfo(LoadedSolutionInfo.Value);
            await _solutionConfigurationService.Save(solutionConfiguration);
        }
        
        /// <summary>
        /// Moves the project directory by copying it to the target and then deleting the source
        /// recursively. The target is the source path after ReplaceLast. The delete runs only after
        /// the copy returns, so a copy that throws leaves the source in place.
        /// </summary>
        private void MoveProjectDirectory(string fullFilePath, string oldName, string newName)
        {
            string directoryPath = Path.GetDirectoryName(fullFilePath);
            string targetDir = directoryPath.ReplaceLast(oldName, newName);
            GarreZa.Helper.CopyHelper.CopyDirectory(directoryPath, targetDir, true);
            Directory.Delete(directoryPath, true);
        }

        /// <summary>
        /// Optimize to Keep file project 
        /// </summary>
        private void UpdateLoadedProject(LoadedProjectInfo project, string oldDir, string newDirName)
        {
            var directoryPath = Path.GetDirectoryName(project.FullFilePath);
            string targetDir = directoryPath.ReplaceLast(oldDir, newDirName);
            ProjectFileTargetInfo projectFileTargetInfo = new ProjectFileTargetInfo()
            {
                FullFilePath = project.TargetInfo.FullFilePath.ReplaceLast(oldDir, targetDir),
                RootFolder = project.TargetInfo.RootFolder.ReplaceLast(oldDir, targetDir),
                SourceFolder = project.TargetInfo.SourceFolder.ReplaceLast(oldDir, targetDir)
            };
            LoadedProjects[project.ProjectConfiguration.Id] = project with {TargetInfo = projectFileTargetInfo};
        }

        /// <summary>
        /// Saves only a configuration whose project is loaded, then writes it back into
        /// LoadedProjects and raises SolutionSaved. When the id is not loaded it returns false
        /// without saving.
        /// </summary>
        private async Task<bool> SaveProjectConfig(ProjectConfigurationDto config)
        {
            Maybe<LoadedProjectInfo> project = FindLoadedProject(config.Id);
            if (project.HasValue)
            {                
                await _projectConfigurationService.Save(config);
                SetNewProjectConfig(config, project.Value);
                RaiseEventProjectSaved();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Renames the solution file and the solution's name, and needs a loaded solution. When the
        /// new path equals the current one nothing happens. File.Copy without overwrite throws
        /// IOException if a file already exists at the new path, before anything is deleted. After
        /// the copy, the old file is deleted, the configuration is saved under the new name, and
        /// the solution info is stored with the new path. The recent-solution entry found by the
        /// solution id's Guid is then updated, and the method ends when there is none.
        /// </summary>
        public async Task RenameSolution(string newSolutionName)
        {
            string fullFilePath = LoadedSolutionInfo.Value.FullFilePath;
            string solutionDirectory = Path.GetDirectoryName(LoadedSolutionInfo.Value.FullFilePath);
            string newPath = ProjectFileHelper.ToSolutionFilePath(solutionDirectory, newSolutionName, WellKnownProjectItemTypes.SolutionConfiguration);
            if (fullFilePath.Equals(newPath)) return;
            File.Copy(fullFilePath, newPath);
            if (File.Exists(fullFilePath))
            {
                File.Delete(fullFilePath);
            }
            LoadedSolutionInfo? newSolutionInfo = await this._solutionConfigurationService.Load(newPath);
            //this forces that application will be opened with new file only.
            SolutionConfigurationDto modifiedConfig = LoadedSolutionInfo.Value.SolutionConfiguration with {Name = newSolutionName};
            await _solutionConfigurationService.Save(modifiedConfig);

            LoadedSolutionInfo modifiedSolutionInfo = LoadedSolutionInfo.Value with {SolutionConfiguration = modifiedConfig, FullFilePath = newPath };
            SetCurrentLoadedSolutionInfo(modifiedSolutionInfo);

            var recentProject = await _recentSolutionItemService.Find(new RecentSolutionItemInstanceId(LoadedSolutionInfo.Value.SolutionConfiguration.Id.Guid));
            if (recentProject == null)
            {
                return;
            }
            DateTimeOffset lastModifiedTimestamp = DateTimeOffset.Now;
            RecentSolutionItemDto updated = recentProject with { Name = LoadedSolutionInfo.Value.SolutionConfiguration.Name, PathInfo = newPath, LastModifiedTimestamp = lastModifiedTimestamp };
            await _recentSolutionItemService.Update(RecentSolutionItemDefaults.DefaultRecentProjectItems, updated);
        }


        [ExitLockSynchronization]
        private void RaiseEventProjectSaved()
        {
            // SolutionSaved carries no data, only the Nothing instance.
            _eventSourceProjectSaved.Invoke(Nothing.Instance());
        }

        /// <summary>
        /// Deletes by the requested type, not by the clicked item's type. Hardware zones, sequences
        /// and HMI pages go through RemoveItemFromProject and a project through RemoveProject,
        /// while folders and files are handled here. Nothing happens for an unloaded project or a
        /// type without a branch.
        /// </summary>
        public async Task DeleteItem(ContextMenuInfo contextMenuInfo, ProjectItemTypeId projectType)
        {
            var project = FindLoadedProject(contextMenuInfo.SourceItemInfo.ProjectConfigurationId);
            if (project.HasValue)
            {
                _log.Info($"{nameof(DeleteItem)}({contextMenuInfo.ToInfoString()},{projectType})");
                if (projectType.Equals(WellKnownProjectItemTypes.HwZoneInfo))
                {
                    await this.RemoveItemFromProject(contextMenuInfo);
                }
                else if (projectType.Equals(WellKnownProjectItemTypes.SequenceInfo))
                {
                    await this.RemoveItemFromProject(contextMenuInfo);
                }
                else if (projectType.Equals(WellKnownProjectItemTypes.Folder))
                {
                    var sourceItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
                    var currentNode = ProjectItemNodeHelper.FindNode(project.Value.ProjectConfiguration, sourceItemInfoDto);

                    //modifiedConfig has to be removed before.
                    var modifiedConfig = ProjectItemNodeHelper.RemoveNode(project.Value.ProjectConfiguration, sourceItemInfoDto);
                    if (currentNode.HasValue)
                    {
                        // The directory returned by GetFullDirectoryName for the folder node is
                        // deleted recursively when it exists. The configuration without the node
                        // is saved either way.
                        string resultFull = GetFullDirectoryName(project.Value, currentNode.Value);
                        if (Directory.Exists(resultFull))
                        {
                            Directory.Delete(resultFull, true);
                        }
                    }
                    await _projectConfigurationService.Save(modifiedConfig);
                    SetNewProjectConfig(modifiedConfig, project.Value);
                }
                else if (projectType.Equals(WellKnownProjectItemTypes.File))
                {
                    var sourceItemInfoDto = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
                    var currentNode = ProjectItemNodeHelper.FindNode(project.Value.ProjectConfiguration, sourceItemInfoDto);

                    //modifiedConfig has to be removed before.
                    var modifiedConfig = ProjectItemNodeHelper.RemoveNode(project.Value.ProjectConfiguration, sourceItemInfoDto);
                    if (currentNode.HasValue)
                    {
                        // The file path is the node's directory plus its item name. With root
                        // C:\P, destination Docs\a.txt and name a.txt, C:\P\Docs\a.txt is not a
                        // directory, so GetFullDirectoryName gives C:\P\Docs and C:\P\Docs\a.txt
                        // is deleted. A missing file is skipped.
                        string resultFull = GetFullDirectoryName(project.Value, currentNode.Value);
                        resultFull = Path.Combine(resultFull, currentNode.Value.ItemInfo.Name);
                        if (File.Exists(resultFull))
                        {
                            File.Delete(resultFull);
                        }
                    }
                    await _projectConfigurationService.Save(modifiedConfig);
                    SetNewProjectConfig(modifiedConfig, project.Value);
                }
                else if (projectType.Equals(WellKnownProjectItemTypes.HmiCustomPage) ||
                 projectType.Equals(WellKnownProjectItemTypes.HmiPluginPage))
                {
                    await RemoveItemFromProject(contextMenuInfo);
                }
                else if (projectType.Equals(WellKnownProjectItemTypes.ProjectConfiguration))
                {
                    await RemoveProject(project);
                }
            }
        }

        /// <summary>
        /// Removes the project from LoadedProjects in place, deletes its root folder recursively
        /// when it exists, and drops it from the solution configuration, which is then saved. No
        /// event is raised and the watchers are not updated here. A project that is not in
        /// LoadedProjects is left alone.
        /// </summary>
        private async Task RemoveProject(Maybe<LoadedProjectInfo> projectMb)
        {
            if (projectMb.HasNoValue)
            {
                return;
            }
            var loadedProject = projectMb.Value;

            if (LoadedSolutionInfo.Value.LoadedProjects.ContainsKey(loadedProject.ProjectConfiguration.Id))
            {
                LoadedSolutionInfo.Value.LoadedProjects.Remove(loadedProject.ProjectConfiguration.Id);

                var localRoot = loadedProject.TargetInfo.RootFolder;

                if (Directory.Exists(localRoot))
                {
                    Directory.Delete(localRoot, true);
                }

                if (LoadedSolutionInfo.Value.SolutionConfiguration.Projects.ContainsKey(loadedProject.ProjectConfiguration.Id))
                {
                    LoadedSolutionInfo.Value.SolutionConfiguration.Projects.Remove(loadedProject.ProjectConfiguration.Id);
                }
                await _solutionConfigurationService.Save(LoadedSolutionInfo.Value.SolutionConfiguration);
            }
        }

        /// <summary>
        /// Deletes the item's stored records and their dependencies through the remove helper
        /// first, then removes the node from the configuration. The item's directory is deleted
        /// only when it exists and holds no file at any depth, so a directory that still contains
        /// files stays. Last, the configuration is saved and written back.
        /// </summary>
        private async Task RemoveItemFromProject(ContextMenuInfo contextMenuInfo)
        {
            LoadedProjectInfo project = FindLoadedProject(contextMenuInfo.SourceItemInfo.ProjectConfigurationId).Value;
            ProjectItemInfoDto projectItemInfo = ProjectItemConverter.Convert(contextMenuInfo.SourceItemInfo);
            Maybe<ProjectConfigurationNodeDto> nodeToRemove = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, projectItemInfo);
            await _projectItemRemoveHelperService.DeleteProjectItemWithDependencies(nodeToRemove.Value);

            var modifiedConfig = ProjectItemNodeHelper.RemoveNode(project.ProjectConfiguration, projectItemInfo);
            if (nodeToRemove.HasValue)
            {
                string resultFull = GetFullDirectoryName(project, nodeToRemove.Value);
                if (Directory.Exists(resultFull) && DirectoryIsEmpty(resultFull))
                {
                    Directory.Delete(resultFull, true);
                }
            }
            
            await _projectConfigurationService.Save(modifiedConfig);
            SetNewProjectConfig(modifiedConfig, project);
        }
        
        /// <summary>
        /// Treats a directory as empty when no file exists anywhere below it, and empty
        /// subdirectories do not count. A\B with B empty gives true, while A\B\x.txt gives false.
        /// Directory.GetFiles throws DirectoryNotFoundException for a missing path, so callers
        /// check Directory.Exists first, as RemoveItemFromProject does.
        /// </summary>
        public static bool DirectoryIsEmpty(string path)
        {
            var files = Directory.GetFiles(path);
            if (files.Length > 0)
                return false;
            var dirs = Directory.GetDirectories(path);
            foreach (string dir in dirs)
            {
                if (!DirectoryIsEmpty(dir))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Set project to the current solution.
        /// </summary>
        private void SetNewProjectConfig(ProjectConfigurationDto projectConfig, LoadedProjectInfo projectInfo)
        {
            // Pairs the new configuration with the project's existing file path and target info.
            var newProjectInfo = projectInfo with { ProjectConfiguration = projectConfig };
            SetNewProjectConfig(newProjectInfo);
        }

        private void SetNewProjectConfig(LoadedProjectInfo projectInfo)
        {
            // Overwrites or adds the entry keyed by configuration id in the live dictionary. No
            // LoadedSolutionInfoChanged is raised, and a loaded solution is required.
            this.LoadedSolutionInfo.Value.LoadedProjects[projectInfo.ProjectConfiguration.Id] = projectInfo;
        }
    }

}
