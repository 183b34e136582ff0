/*
 * Turns in-memory project models into files and configuration tree nodes. The entry points walk a
 * project, plant, hardware zone or sequence from the top down, writing each owned item through
 * Store. Store asks the given repository to add the item at a file path built from its directory,
 * id and type, and returns a node for it. An owner's children are stored first, and the owner's
 * own item is stored last, so its node can hold them, keyed by instance id. The project-level
 * entry points return a copy of the loaded configuration with its children replaced by the new
 * nodes. The folder, file and HMI page helpers each add one node; the page helpers do this by
 * updating the HMI record already in its repository.
 */
using Calsavex.AppFactory;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage;
using GarreZa.Project.Model.ProjectItems;

namespace GarreZa.Project.Service;

/// <summary>
/// Writes new project items below a project's source folder through the loaded repositories and
/// returns the configuration nodes that point at them. A node's destination path is relative to the
/// project root; its children are the items the parent item owns.
/// </summary>
internal class ProjectItemAddHelperService : IProjectItemAddHelperService, ISharedService
{
    /// <summary>
    /// Holds one repository per item kind. Every write goes through it, and the HMI page helpers
    /// also read from it.
    /// </summary>
    private readonly IProjectRepositoryService _repositories;

    public ProjectItemAddHelperService(IProjectRepositoryService repositories)
    {
        _repositories = repositories;
    }

    /// <summary>
    /// Dispatches on the runtime type. The pattern variables have the concrete types, so the typed
    /// overloads are chosen and this method does not call itself. Any other project type throws
    /// ArgumentException before any file is written.
    /// </summary>
    public Task<ProjectConfigurationDto> AddNewProjectWithChildNotes(string rootDirectory, IBridelorProject project, LoadedProjectInfo projectInfo) => project switch
    {
        BridelorProject bridelorProject => AddNewProjectWithChildNotes(rootDirectory, bridelorProject, projectInfo),
        LibraryProject libraryProject => AddNewProjectWithChildNotes(rootDirectory, libraryProject, projectInfo),
        _ => throw new ArgumentException($"Project type {project.GetType().Name} is not supported.")
    };

    /// <summary>
    /// A library keeps all its items directly in the root directory. The info item is written
    /// first, then notes, groups, function templates, interfaces, structs and compositions, each
    /// awaited before the next starts.
    /// </summary>
    public async Task<ProjectConfigurationDto> AddNewProjectWithChildNotes(string rootDirectory, LibraryProject project, LoadedProjectInfo projectInfo)
    {
        var library = project.Library;
        var nodes = new List<ProjectConfigurationNodeDto>
        {
            await Store(_repositories.FunctionLibraryInfoRepository, rootDirectory, library.Info, WellKnownProjectItemTypes.FunctionLibraryInfo, projectInfo)
        };
        nodes.AddRange(await StoreAll(_repositories.NotesRepository, rootDirectory, library.Notes, WellKnownProjectItemTypes.Notes, projectInfo));
        nodes.AddRange(await StoreAll(_repositories.GroupInfoRepository, rootDirectory, library.Groups, WellKnownProjectItemTypes.GroupCollection, projectInfo));
        nodes.AddRange(await StoreAll(_repositories.FunctionTemplateRepository, rootDirectory, library.Functions, WellKnownProjectItemTypes.FunctionTemplateCollection, projectInfo));
        // FunctionsLite uses the same repository and item type as Functions, so its nodes cannot
        // be told apart from the full templates by type.
        nodes.AddRange(await StoreAll(_repositories.FunctionTemplateRepository, rootDirectory, library.FunctionsLite, WellKnownProjectItemTypes.FunctionTemplateCollection, projectInfo));
        nodes.AddRange(await StoreAll(_repositories.FunctionInterfaceRepository, rootDirectory, library.FunctionInterfaces, WellKnownProjectItemTypes.FunctionInterfaceCollection, projectInfo));
        nodes.AddRange(await StoreAll(_repositories.FunctionStructRepository, rootDirectory, library.FunctionStructs, WellKnownProjectItemTypes.FunctionStructCollection, projectInfo));
        nodes.AddRange(await StoreAll(_repositories.FunctionCompositionRepository, rootDirectory, library.FunctionCompositions, WellKnownProjectItemTypes.FunctionCompositionCollection, projectInfo));
        return projectInfo.ProjectConfiguration with { Children = ToChildren(nodes) };
    }

    /// <summary>
    /// Writes happen one after another: generation settings, notes, target system, the HMI with its
    /// texts, references, image descriptions, then one subtree per plant.
    /// </summary>
    public async Task<ProjectConfigurationDto> AddNewProjectWithChildNotes(string rootDirectory, BridelorProject project, LoadedProjectInfo projectInfo)
    {
        var nodes = new List<ProjectConfigurationNodeDto>
        {
            await CreateGenerationSettingsNodeInStorage(rootDirectory, project.GenerationSettings, projectInfo)
        };
        nodes.AddRange(await StoreAll(_repositories.NotesRepository, rootDirectory, project.Notes, WellKnownProjectItemTypes.Notes, projectInfo));
        nodes.Add(await CreateTargetSystemNodeInStorage(rootDirectory, project.TargetSystemInfo, projectInfo));
        nodes.Add(await CreateHmiInfoNodeInStorage(rootDirectory, project.HmiInfo, project.Localizations, projectInfo));
        // References go into their own directory, which ProjectFileHelper derives from the root.
        nodes.Add(await CreateReferenceDescriptionNodeInStorage(ProjectFileHelper.GetReferenceDescriptionFileDirectory(rootDirectory), project.References, projectInfo));
        // The image file folder is created here even though nothing is written into it. Only the
        // image description item is stored, in its own directory.
        Directory.CreateDirectory(ProjectFileHelper.GetImageFileDirectory(rootDirectory));
        nodes.Add(await Store(_repositories.ImageDescriptionRepository, ProjectFileHelper.GetImageDescriptionDirectory(rootDirectory), project.ImageDescriptions, WellKnownProjectItemTypes.ImageDescriptions, projectInfo));
        // Each plant is passed the same root, so all plants resolve to the same plant directory
        // and are told apart by their id-based file names.
        foreach (var plant in project.Plants)
        {
            nodes.Add(await AddNewPlantWithChildNotes(rootDirectory, plant, projectInfo));
        }

        return projectInfo.ProjectConfiguration with { Children = ToChildren(nodes) };
    }

    /// <summary>
    /// The plant's children are stored first and its info item last. The returned node is the plant
    /// info node, which owns notes, CMZ, parameters, groups, process value connections and one
    /// subtree per hardware zone.
    /// </summary>
    public async Task<ProjectConfigurationNodeDto> AddNewPlantWithChildNotes(string rootDirectory, ProjectItemCollectionPlant plant, LoadedProjectInfo projectInfo)
    {
        var directory = ProjectFileHelper.GetPlantDirectory(rootDirectory);
        var children = new List<ProjectConfigurationNodeDto>();
        children.AddRange(await StoreAll(_repositories.NotesRepository, directory, plant.Notes, WellKnownProjectItemTypes.Notes, projectInfo));
        children.AddRange(await StoreAll(_repositories.CmzRepository, directory, plant.CmzCollection, WellKnownProjectItemTypes.CmzCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.ParameterRepository, directory, plant.ParameterCollection, WellKnownProjectItemTypes.ParameterCollection, projectInfo));
        // Group infos sit one level deeper, in the group directory below the plant directory.
        children.AddRange(await StoreAll(_repositories.GroupInfoRepository, ProjectFileHelper.GetGroupDirectory(directory), plant.GroupInfos, WellKnownProjectItemTypes.GroupCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.ProcessValueConnectionRepository, directory, plant.ProcessValueConnections, WellKnownProjectItemTypes.ProcessValueConnectionCollection, projectInfo));
        // A null zone list counts as empty. Every zone gets its directory from this plant
        // directory.
        foreach (var hwZone in plant.HardwareZones ?? [])
        {
            children.Add(await AddNewHwZoneWithChildNotes(directory, projectInfo, hwZone));
        }

        return await Store(_repositories.PlantInfoRepository, directory, plant.PlantInfo, WellKnownProjectItemTypes.PlantInfo, projectInfo, children);
    }

    /// <summary>
    /// Creates a default zone whose name has a file-name time stamp added to "HwZone_", then stores
    /// it the same way as a loaded zone.
    /// </summary>
    public Task<ProjectConfigurationNodeDto> AddNewHwZoneWithChildNotes(string plantDirectory, LoadedProjectInfo projectInfo) =>
        AddNewHwZoneWithChildNotes(plantDirectory, projectInfo, ProjectItemFactory.CreateDefaultHwInfo(ProjectFileHelper.AddFilenameTimeStamp("HwZone_")));

    public async Task<ProjectConfigurationNodeDto> AddNewHwZoneWithChildNotes(string plantDirectory, LoadedProjectInfo projectInfo, ProjectItemCollectionHwInfo hwZone)
    {
        // All zones of a plant resolve to the same hardware zone directory, and their files differ
        // only by item id.
        var directory = ProjectFileHelper.GetHardwareZoneDirectory(plantDirectory);
        var children = new List<ProjectConfigurationNodeDto>();
        children.AddRange(await StoreAll(_repositories.NotesRepository, directory, hwZone.Notes, WellKnownProjectItemTypes.Notes, projectInfo));
        children.AddRange(await StoreAll(_repositories.CmzRepository, directory, hwZone.CmzCollection, WellKnownProjectItemTypes.CmzCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.ParameterRepository, directory, hwZone.ParameterCollection, WellKnownProjectItemTypes.ParameterCollection, projectInfo));
        // A null sequence list counts as empty. The sequences are placed below this zone's
        // directory.
        foreach (var sequence in hwZone.Sequences ?? [])
        {
            children.Add(await AddNewSequenceWithChildNotes(directory, projectInfo, sequence));
        }

        return await Store(_repositories.HardwareZoneInfoRepository, directory, hwZone.HardwareZoneInfo, WellKnownProjectItemTypes.HwZoneInfo, projectInfo, children);
    }

    /// <summary>
    /// Creates a default sequence whose name has a file-name time stamp added to "Sequence_", then
    /// stores it with its default collections.
    /// </summary>
    public Task<ProjectConfigurationNodeDto> AddNewSequenceWithChildNotes(string parentDirectory, LoadedProjectInfo projectInfo) =>
        AddNewSequenceWithChildNotes(parentDirectory, projectInfo, ProjectItemFactory.CreateDefaultSequenceItem(ProjectFileHelper.AddFilenameTimeStamp("Sequence_")));

    public async Task<ProjectConfigurationNodeDto> AddNewSequenceWithChildNotes(string parentDirectory, LoadedProjectInfo projectInfo, ProjectItemCollectionSequence sequence)
    {
        var directory = ProjectFileHelper.GetSequenceDirectory(parentDirectory);
        var children = new List<ProjectConfigurationNodeDto>();
        // Each single collection is wrapped in a one-item list so that StoreAll skips it when it
        // is null. Notes are already a list.
        children.AddRange(await StoreAll(_repositories.StepRepository, directory, [sequence.StepCollection], WellKnownProjectItemTypes.StepCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.LogicDiagramRepository, directory, [sequence.LogicDiagram], WellKnownProjectItemTypes.LogicDiagram, projectInfo));
        children.AddRange(await StoreAll(_repositories.FunctionInstanceRepository, directory, [sequence.FunctionInstanceCollection], WellKnownProjectItemTypes.FunctionInstanceCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.FunctionCompositionInstanceRepository, directory, [sequence.FunctionCompositionInstanceCollection], WellKnownProjectItemTypes.FunctionCompositionInstanceCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.ZoneRepository, directory, [sequence.ZoneCollection], WellKnownProjectItemTypes.ZoneCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.ZoneOperandsRepository, directory, [sequence.ZoneOperandCollection], WellKnownProjectItemTypes.ZoneOperandCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.ParameterRepository, directory, [sequence.ParameterCollection], WellKnownProjectItemTypes.ParameterCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.ParameterListRepository, directory, [sequence.ParameterListCollection], WellKnownProjectItemTypes.ParameterListCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.InterlockRepository, directory, [sequence.InterlockCollection], WellKnownProjectItemTypes.Interlocks, projectInfo));
        children.AddRange(await StoreAll(_repositories.CmzRepository, directory, [sequence.CmzCollection], WellKnownProjectItemTypes.CmzCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.GroupInfoRepository, directory, [sequence.GroupCollection], WellKnownProjectItemTypes.GroupCollection, projectInfo));
        children.AddRange(await StoreAll(_repositories.NotesRepository, directory, sequence.Notes, WellKnownProjectItemTypes.Notes, projectInfo));
        // The sequence info is stored last, so its node can own the collection nodes above.
        return await Store(_repositories.SequenceInfoRepository, directory, sequence.SequenceInfo, WellKnownProjectItemTypes.SequenceInfo, projectInfo, children);
    }

    /// <summary>
    /// The new folder lies below the parent directory and gets a name not used there yet.
    /// </summary>
    public Task<ProjectConfigurationNodeDto> AddNewFolderChildNode(string parentDirectory, LoadedProjectInfo projectInfo)
    {
        // Tries NewFolder, then NewFolder1, NewFolder2 and so on, until no directory of that name
        // exists. For example, with NewFolder and NewFolder1 present, the loop stops at
        // NewFolder2.
        var name = "NewFolder";
        for (var index = 1; Directory.Exists(Path.Combine(parentDirectory, name)); index++)
        {
            name = $"NewFolder{index}";
        }

        // FullName gives the absolute path of the new directory. A folder has no stored item, so
        // the node's instance id is a new Guid.
        var directory = Directory.CreateDirectory(Path.Combine(parentDirectory, name)).FullName;
        return Task.FromResult(Node(WellKnownProjectItemTypes.Folder, Guid.NewGuid(), name, RelativePath(directory, projectInfo)));
    }

    /// <summary>
    /// The file is copied into the parent directory unless it already lies there.
    /// </summary>
    public Task<ProjectConfigurationNodeDto> AddNewFileNode(string parentDirectory, LoadedProjectInfo projectInfo, string fullFilePath)
    {
        var target = Path.Combine(parentDirectory, Path.GetFileName(fullFilePath));
        // Full paths are compared case-insensitively, so a file already in the parent directory is
        // not copied onto itself. Otherwise the copy overwrites any file of the same name there.
        if (!string.Equals(Path.GetFullPath(target), Path.GetFullPath(fullFilePath), StringComparison.OrdinalIgnoreCase))
        {
            Directory.CreateDirectory(parentDirectory);
            File.Copy(fullFilePath, target, true);
        }

        // The node is named after the file, and it gets a new instance id on each call.
        return Task.FromResult(Node(WellKnownProjectItemTypes.File, Guid.NewGuid(), Path.GetFileName(target), RelativePath(target, projectInfo)));
    }

    /// <summary>
    /// A new HMI gets an empty HMI info and the default localizations. Both are stored in the
    /// parent directory through CreateHmiInfoNodeInStorage.
    /// </summary>
    public Task<ProjectConfigurationNodeDto> AddNewHmiWithChildNodes(string parentDirectory, LoadedProjectInfo projectInfo) =>
        CreateHmiInfoNodeInStorage(parentDirectory, ProjectItemFactory.CreateEmptyHmiInfo(),
            ProjectItemFactory.CreateDefaultLocalizationCollection(SystemLocalizationNew.GetDefaults()), projectInfo);

    public async Task<ProjectConfigurationNodeDto> AddHmiPluginPageNode(HmiInfoId hmiInfoId, LoadedProjectInfo projectInfo)
    {
        var hmiInfo = await _repositories.HmiInfoRepository.Get(hmiInfoId);
        // The name counts the existing plugin pages, so with 2 pages the new page is PluginPage3,
        // with the code @page "/PluginPage3".
        var name = $"PluginPage{hmiInfo.PluginPages.Count + 1}";
        var page = new HmiPluginPageDto(name) { Code = $"@page \"/{name}\"" };
        // The HMI record is replaced by a copy with the page appended, and it is written back
        // before the node is returned.
        await _repositories.HmiInfoRepository.Update(hmiInfo with { PluginPages = [.. hmiInfo.PluginPages, page] });
        // The node's instance id is the page's own id. Its path is empty because the page lives
        // inside the HMI item, not in a file of its own.
        return Node(WellKnownProjectItemTypes.HmiPluginPage, page.Id.Guid, page.Name, string.Empty);
    }

    /// <summary>
    /// The page goes into the first page collection, which is created when the HMI has none.
    /// </summary>
    public async Task<ProjectConfigurationNodeDto> AddHmiCustomPageNode(HmiInfoId hmiInfoId, LoadedProjectInfo projectInfo)
    {
        // The page collections are copied to a list so that one can be added or replaced before
        // the updated record is written back.
        var hmiInfo = await _repositories.HmiInfoRepository.Get(hmiInfoId);
        var collections = hmiInfo.PageCollections.ToList();
        if (collections.Count == 0)
        {
            collections.Add(new HmiPageCollectionDto("Pages"));
        }

        // The name counts the pages of the first collection. With 3 pages the new page is Page4;
        // in a newly created "Pages" collection it is Page1.
        var page = new HmiPageDto($"Page{collections[0].Pages.Count + 1}");
        collections[0] = collections[0] with { Pages = [.. collections[0].Pages, page] };
        await _repositories.HmiInfoRepository.Update(hmiInfo with { PageCollections = collections });
        return Node(WellKnownProjectItemTypes.HmiCustomPage, page.Id.Guid, page.Name, string.Empty);
    }

    /// <summary>
    /// Each of the Create...NodeInStorage methods stores one item of its kind in the given
    /// directory and returns a node with no children.
    /// </summary>
    public Task<ProjectConfigurationNodeDto> CreateHwZoneNodeInStorage(string parentDirectory, HardwareZoneInfoDto hwZone, LoadedProjectInfo projectInfo) =>
        Store(_repositories.HardwareZoneInfoRepository, parentDirectory, hwZone, WellKnownProjectItemTypes.HwZoneInfo, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateCmzCollectionNodeInStorage(string parentDirectory, CmzCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.CmzRepository, parentDirectory, dto, WellKnownProjectItemTypes.CmzCollection, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateGenerationSettingsNodeInStorage(string parentDirectory, GenerationSettingsDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.GenerationSettingsRepository, parentDirectory, dto, WellKnownProjectItemTypes.GenerationSettings, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateNotesNodeInStorage(string parentDirectory, NotesDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.NotesRepository, parentDirectory, dto, WellKnownProjectItemTypes.Notes, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateReferenceDescriptionNodeInStorage(string parentDirectory, ReferenceDescriptionCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.ReferenceDescriptionRepository, parentDirectory, dto, WellKnownProjectItemTypes.ReferenceDescriptionCollection, projectInfo);

    /// <summary>
    /// The HMI node holds its settings and pages nodes, which have no file of their own, and the
    /// texts of the HMI.
    /// </summary>
    public async Task<ProjectConfigurationNodeDto> CreateHmiInfoNodeInStorage(string parentDirectory, HmiInfoDto dto, LocalizationCollectionDto locDto, LoadedProjectInfo projectInfo)
    {
        // The settings and pages nodes only get new instance ids and an empty path. The
        // localization item is stored in the same directory as the HMI info.
        var children = new List<ProjectConfigurationNodeDto>
        {
            Node(WellKnownProjectItemTypes.HmiSettings, Guid.NewGuid(), "HMI Settings", string.Empty),
            Node(WellKnownProjectItemTypes.HmiPages, Guid.NewGuid(), "HMI Pages", string.Empty),
            await Store(_repositories.LocalizationRepository, parentDirectory, locDto, WellKnownProjectItemTypes.LocalizationCollection, projectInfo)
        };
        // The HMI info is stored after its texts, so its node can carry them as a child.
        return await Store(_repositories.HmiInfoRepository, parentDirectory, dto, WellKnownProjectItemTypes.HmiInfo, projectInfo, children);
    }

    public Task<ProjectConfigurationNodeDto> CreateTargetSystemNodeInStorage(string parentDirectory, TargetSystemInfoDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.TargetSystemInfoRepository, parentDirectory, dto, WellKnownProjectItemTypes.TargetSystemInfo, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreatePlantInfoNodeInStorage(string parentDirectory, PlantInfoDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.PlantInfoRepository, parentDirectory, dto, WellKnownProjectItemTypes.PlantInfo, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateSequenceInfoNodeInStorage(string parentDirectory, SequenceInfoDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.SequenceInfoRepository, parentDirectory, dto, WellKnownProjectItemTypes.SequenceInfo, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateDiagramNodeInStorage(string parentDirectory, LogicDiagramDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.LogicDiagramRepository, parentDirectory, dto, WellKnownProjectItemTypes.LogicDiagram, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateZoneOperandCollectionNodeInStorage(string parentDirectory, ZoneOperandCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.ZoneOperandsRepository, parentDirectory, dto, WellKnownProjectItemTypes.ZoneOperandCollection, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateStepCollectionNodeInStorage(string parentDirectory, StepCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.StepRepository, parentDirectory, dto, WellKnownProjectItemTypes.StepCollection, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateParameterCollectionNodeInStorage(string parentDirectory, ParameterCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.ParameterRepository, parentDirectory, dto, WellKnownProjectItemTypes.ParameterCollection, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateParameterListCollectionNodeInStorage(string parentDirectory, ParameterListCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.ParameterListRepository, parentDirectory, dto, WellKnownProjectItemTypes.ParameterListCollection, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateFunctionInstanceCollectionNodeInStorage(string relativeDirectory, FunctionInstanceCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.FunctionInstanceRepository, relativeDirectory, dto, WellKnownProjectItemTypes.FunctionInstanceCollection, projectInfo);

    public Task<ProjectConfigurationNodeDto> CreateFunctionCompositionInstanceCollectionNodeInStorage(string relativeDirectory, FunctionCompositionInstanceCollectionDto dto, LoadedProjectInfo projectInfo) =>
        Store(_repositories.FunctionCompositionInstanceRepository, relativeDirectory, dto, WellKnownProjectItemTypes.FunctionCompositionInstanceCollection, projectInfo);

    /// <summary>
    /// Writes the item into the directory, named after its id, and returns its node.
    /// </summary>
    private static async Task<ProjectConfigurationNodeDto> Store<TDto>(IRepository<TDto> repository, string directory, TDto dto,
        ProjectItemTypeId type, LoadedProjectInfo projectInfo, IEnumerable<ProjectConfigurationNodeDto>? children = null) where TDto : IStorageDto
    {
        // The file path is derived from the directory, the item's id and its type, so two items
        // with different ids never share a file.
        var filePath = ProjectFileHelper.ToProjectItemFilePath(directory, dto.Id, type);
        // The directory must exist before the repository writes into it. The call changes nothing
        // when the directory is already there.
        Directory.CreateDirectory(directory);
        // The repository gets the full file path. The node stores the same path relative to the
        // project root.
        await repository.Add(dto, filePath);
        // The node's instance id is the stored item's id, which ties the tree node to the item in
        // its repository.
        return Node(type, dto.Id.Guid, dto.Name, RelativePath(filePath, projectInfo), children);
    }

    /// <summary>
    /// Stores each item of a list the model may leave null or hold nulls in.
    /// </summary>
    private static async Task<List<ProjectConfigurationNodeDto>> StoreAll<TDto>(IRepository<TDto> repository, string directory, IEnumerable<TDto?>? items,
        ProjectItemTypeId type, LoadedProjectInfo projectInfo) where TDto : class, IStorageDto
    {
        var nodes = new List<ProjectConfigurationNodeDto>();
        // A null list counts as empty, and null entries are skipped, so such an item gets no file
        // and no node.
        foreach (var item in items ?? [])
        {
            if (item is not null)
            {
                nodes.Add(await Store(repository, directory, item, type, projectInfo));
            }
        }

        return nodes;
    }

    /// <summary>
    /// Every node gets a new ProjectItemId of its own, while its instance id is the Guid passed in.
    /// </summary>
    private static ProjectConfigurationNodeDto Node(ProjectItemTypeId type, Guid instance, string name, string destinationPath,
        IEnumerable<ProjectConfigurationNodeDto>? children = null) =>
        new(new ProjectItemInfoDto(name) { Id = new ProjectItemId(Guid.NewGuid()), TypeId = type, InstanceId = new ProjectItemInstanceId(instance) })
        {
            DestinationPath = destinationPath,
            Children = ToChildren(children ?? [])
        };

    /// <summary>
    /// Children are keyed by instance id. Two children with the same instance id make ToDictionary
    /// throw ArgumentException, after their files were already written.
    /// </summary>
    private static Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> ToChildren(IEnumerable<ProjectConfigurationNodeDto> nodes) =>
        nodes.ToDictionary(node => node.ItemInfo.InstanceId);

    /// <summary>
    /// The path is made relative to the project root folder. For example, root/Plant/item under
    /// root gives Plant/item, and a path outside the root gets ".." segments.
    /// </summary>
    private static string RelativePath(string fullPath, LoadedProjectInfo projectInfo) =>
        Path.GetRelativePath(projectInfo.TargetInfo.RootFolder, fullPath);
}
