/*
 * Builds the on-disk layout of an upgraded project: each item is written to its own file through
 * the injected storage handler, and the tree node that points at that file is returned. Most
 * Create...InStorage methods get a file path from the item's id and a well-known type id, then
 * pass it to the generic CreateProjectNodeInStorage, which writes the item through
 * WriteToFileSystem and then builds the node. Overloads that take a plain list first wrap it in a
 * new collection entity with a fresh GUID, a default name and description, and the current time.
 * Returned nodes can be keyed with BuildNodeDictionary and attached to the project configuration
 * by CreateProjectInStorage, which writes the project file last. The storage handler is the only
 * state the methods share.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Id;

using GarreZa.Project.Service;
using Bridelor.Project.Storage.Repository.RepositoryCommon;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.FileCodeGenerationSettings;
using Bridelor.Project.Storage.FileProject;
using Bridelor.Project.Storage.FileHmi;

namespace GarreZa.Project.Upgrade.UpgradeFromOld
{
  /// <summary>
  /// Stateless apart from the storage handler, so one instance can write every item of a project;
  /// each call writes its file at once rather than batching.
  /// </summary>
  internal class ProjectStorageHelper
  {
    /// <summary>
    /// Serializer used for every file this class writes; WriteToFileSystem is the only place it is
    /// called.
    /// </summary>
    private readonly IJsonFileStorageHandler _fileStorageHandler;

    public ProjectStorageHelper(IJsonFileStorageHandler fileStorageHandler)
    {
      this._fileStorageHandler = fileStorageHandler;
    }

    /// <summary>
    /// Keys each node by its own Id GUID. Dictionary.Add throws ArgumentException if two nodes
    /// share an Id, and no arguments give an empty dictionary. CreateProjectInStorage uses only the
    /// values and re-keys them by InstanceId, so the key chosen here does not reach the project
    /// file.
    /// </summary>
    public Dictionary<Guid, ProjectItemTreeNodeEntity> BuildNodeDictionary(params ProjectItemTreeNodeEntity[] nodes)
    {
      Dictionary<Guid, ProjectItemTreeNodeEntity> result = new Dictionary<Guid, ProjectItemTreeNodeEntity>();
      foreach (ProjectItemTreeNodeEntity node in nodes)
      {
        result.Add(node.Id.Guid, node);
      }
      return result;
    }

    /// <summary>
    /// The timestamped name is computed before the existence check even though only the fallback
    /// uses it. The fallback is not checked again, and Directory.CreateDirectory does not fail on
    /// an existing directory. A null projectName combines to folderPath itself, which usually
    /// exists, so the timestamp path is taken.
    /// </summary>
    public string CreateProjectDirectory(string folderPath, string projectName)
    {
      string filenameTimeStamp = ProjectFileHelper.AddFilenameTimeStamp(projectName);
      string projectDirectory = Path.Combine(folderPath, projectName ?? "");
      if (Directory.Exists(projectDirectory))
      {
        projectDirectory = Path.Combine(folderPath, filenameTimeStamp);
      }

      Directory.CreateDirectory(projectDirectory);

      return projectDirectory;
    }

    /// <summary>
    /// The returned entity is the same instance that was passed in; the tuple only adds the file
    /// path it was written to.
    /// </summary>
    public (SolutionConfigurationEntity, string) CreateSolutionInStorage(string rootDirectory, SolutionConfigurationEntity solution)
    {
      string solutionFile = ProjectFileHelper.ToSolutionFilePath(rootDirectory, solution.Name, WellKnownProjectItemTypes.SolutionConfiguration);

      WriteToFileSystem(solution, solutionFile);

      return (solution, solutionFile);
    }

    /// <summary>
    /// Root nodes must be added to Children before the write, otherwise the project file would be
    /// stored without them. Children is keyed by each node's InstanceId GUID, and Dictionary.Add
    /// throws if that key is already present, for example when the same nodes are attached to one
    /// project twice.
    /// </summary>
    public (ProjectConfigurationEntity, string) CreateProjectInStorage(string projectDirectory, Dictionary<Guid, ProjectItemTreeNodeEntity> projectNodeRootItems, ProjectConfigurationEntity project)
    {
      string projectRelativePath = ProjectFileHelper.ToProjectItemFilePath(projectDirectory, project.Id, WellKnownProjectItemTypes.ProjectConfiguration);

      foreach (ProjectItemTreeNodeEntity rootNode in projectNodeRootItems.Select(item => item.Value))
      {
        project.Children.Add(rootNode.InstanceId.Guid, rootNode);
      }

      WriteToFileSystem(project, projectRelativePath);

      return (project, projectRelativePath);
    }

    /// <summary>
    /// Like the wrappers below, this uses one type id for both the file path and the node, so the
    /// node's TypeId always matches the kind of file its DestinationPath names.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateGenerationSettingsNodeInStorage(string relativeDirectory, GenerationSettingsEntity genSettings)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, genSettings.Id, WellKnownProjectItemTypes.GenerationSettings);
      return CreateProjectNodeInStorage(genSettings, WellKnownProjectItemTypes.GenerationSettings, genSettings.Id, genSettings.Name, genSettings.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateProjectNotesNodeInStorage(string relativeDirectory, NotesEntity newNotes)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, newNotes.Id, WellKnownProjectItemTypes.Notes);
      return CreateProjectNodeInStorage(newNotes, WellKnownProjectItemTypes.Notes, newNotes.Id, newNotes.Name, newNotes.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateHmiNodeInStorage(string relativeDirectory, HmiInfoEntity hmi)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, hmi.Id, WellKnownProjectItemTypes.HmiInfo);
      return CreateProjectNodeInStorage(hmi, WellKnownProjectItemTypes.HmiInfo, hmi.Id, hmi.Name, hmi.Description, relativeFilePath);
    }

    /// <summary>
    /// Despite its parameter name, the directory is used the same way as relativeDirectory in the
    /// sibling wrappers.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateTargetSystemNodeInStorage(string projectDirectory, TargetSystemInfoEntity newTargetSystem)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(projectDirectory, newTargetSystem.Id, WellKnownProjectItemTypes.TargetSystemInfo);
      return CreateProjectNodeInStorage(newTargetSystem, WellKnownProjectItemTypes.TargetSystemInfo, newTargetSystem.Id, newTargetSystem.Name, newTargetSystem.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreatePlantsNodeInStorage(string relativeDirectory, PlantInfoEntity plantInfo)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, plantInfo.Id, WellKnownProjectItemTypes.PlantInfo);
      return CreateProjectNodeInStorage(plantInfo, WellKnownProjectItemTypes.PlantInfo, plantInfo.Id, plantInfo.Name, plantInfo.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateHardwareZoneNodeInStorage(string relativeDirectory, HardwareZoneInfoEntity hwZoneInfo)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, hwZoneInfo.Id, WellKnownProjectItemTypes.HwZoneInfo);
      return CreateProjectNodeInStorage(hwZoneInfo, WellKnownProjectItemTypes.HwZoneInfo, hwZoneInfo.Id, hwZoneInfo.Name, hwZoneInfo.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateSequenceInfoNodeInStorage(string relativeDirectory, SequenceInfoEntity info)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, info.Id, WellKnownProjectItemTypes.SequenceInfo);
      return CreateProjectNodeInStorage(info, WellKnownProjectItemTypes.SequenceInfo, info.Id, info.Name, info.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateLogicDiagramNodeInStorage(string relativeDirectory, LogicDiagramEntity entity)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, entity.Id, WellKnownProjectItemTypes.LogicDiagram);
      return CreateProjectNodeInStorage(entity, WellKnownProjectItemTypes.LogicDiagram, entity.Id, entity.Name, entity.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateZoneOperandsNodeInStorage(string relativeDirectory, ZoneOperandCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.ZoneOperandCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.ZoneOperandCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// Each call creates a new collection GUID, so two calls with the same steps produce two
    /// separate files and nodes. The "O" format stores the time in round-trip ISO 8601 form,
    /// including the local offset.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, List<StepEntity> steps, List<StepDiagramRelationEntity> diagramRelations)
    {
      StepCollectionEntity collection = new StepCollectionEntity();
      collection.Id = new StepCollectionId(Guid.NewGuid());
      collection.Name = ProjectItemNameHelper.PlcOpenCompliantNameSteps;
      collection.Description = ProjectItemNameHelper.DefaultDescriptionSteps;
      collection.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
      collection.Steps = steps;
      collection.DiagramRelations = diagramRelations;

      return CreateNodeInStorage(relativeDirectory, collection);
    }

    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, StepCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.StepCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.StepCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// Same wrapping pattern as the step overload: a new id, the default zone name and description,
    /// and the current time, before delegating to the collection overload below.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, List<ZoneEntity> zones)
    {
      ZoneCollectionEntity collection = new ZoneCollectionEntity();
      collection.Id = new ZoneCollectionId(Guid.NewGuid());
      collection.Name = ProjectItemNameHelper.PlcOpenCompliantNameZones;
      collection.Description = ProjectItemNameHelper.DefaultDescriptionZones;
      collection.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
      collection.Zones = zones;

      return CreateNodeInStorage(relativeDirectory, collection);
    }

    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, ZoneCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.ZoneCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.ZoneCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// The wrapped list becomes Interlocks; the name and description come from the Mxic defaults in
    /// ProjectItemNameHelper.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, List<ZoneInterlockEntity> interlocks)
    {
      ZoneInterlockCollectionEntity collection = new ZoneInterlockCollectionEntity();
      collection.Id = new ZoneInterlockCollectionId(Guid.NewGuid());
      collection.Name = ProjectItemNameHelper.PlcOpenCompliantNameMxic;
      collection.Description = ProjectItemNameHelper.DefaultDescriptionMxic;
      collection.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
      collection.Interlocks = interlocks;

      return CreateNodeInStorage(relativeDirectory, collection);
    }

    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, ZoneInterlockCollectionEntity collection)
    {
      // Unlike the other collection types, this one is stored and typed under
      // WellKnownProjectItemTypes.Interlocks.
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.Interlocks);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.Interlocks, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// Wraps function instances under the Driver default name and description, then writes the file
    /// through the collection overload.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, List<FunctionInstanceEntity> instances)
    {
      FunctionInstanceCollectionEntity collection = new FunctionInstanceCollectionEntity();
      collection.Id = new FunctionInstanceCollectionId(Guid.NewGuid());
      collection.Name = ProjectItemNameHelper.PlcOpenCompliantNameDriver;
      collection.Description = ProjectItemNameHelper.DefaultDescriptionDriver;
      collection.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
      collection.Instances = instances;

      return CreateNodeInStorage(relativeDirectory, collection);
    }

    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, FunctionInstanceCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.FunctionInstanceCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.FunctionInstanceCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// No list-wrapping counterpart exists for this type, so callers must supply a fully built
    /// collection with its own id.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, FunctionCompositionInstanceCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.FunctionCompositionInstanceCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.FunctionCompositionInstanceCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// The path is built inline here instead of through a separate collection overload, but the
    /// steps are the same: new GUID, default name, timestamp, write, node.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, List<LocalizationEntity> localizationEntries)
    {
      LocalizationCollectionEntity collection = new LocalizationCollectionEntity();
      collection.Id = new LocalizationCollectionId(Guid.NewGuid());
      collection.Name = ProjectItemNameHelper.PlcOpenCompliantNameLocalization;
      collection.Description = ProjectItemNameHelper.DefaultDescriptionLocalization;
      collection.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
      collection.Localizations = localizationEntries;
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.LocalizationCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.LocalizationCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// The collection name depends on cmzType, so collections of different CMZ types get different
    /// names, while the description is left empty.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, List<CmzEntity> mappedCmzs, CmzType cmzType)
    {
      var typeName = this.GetTypeName(cmzType);
      CmzCollectionEntity collection = new CmzCollectionEntity();
      collection.Id = new CmzCollectionId(Guid.NewGuid());
      collection.Name = typeName;
      collection.Description = string.Empty;
      collection.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
      collection.CmzType = cmzType;
      collection.Cmzs = mappedCmzs;

      return CreateNodeInStorage(relativeDirectory, collection);
    }

    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, ImageDescriptionCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.ImageDescriptions);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.ImageDescriptions, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateNodeInStorage(string relativeDirectory, CmzCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.CmzCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.CmzCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// Thin wrapper over ProjectItemNameHelper.GetName, used only to name CMZ collections.
    /// </summary>
    private string GetTypeName(CmzType cmzType)
    {
        return ProjectItemNameHelper.GetName(cmzType);   
    }

    /// <summary>
    /// Uses LastUpdateTimeStampAsString, a differently named timestamp property from the other
    /// collection types. It returns the node built by the private overload below.
    /// </summary>
    internal ProjectItemTreeNodeEntity CreateProjectNodeInStorage(string relativeDirectory, List<ParameterListEntity> mappedParameterLists)
    {
      ParameterListCollectionEntity collection = new ParameterListCollectionEntity();
      collection.Id = new ParameterListCollectionId(Guid.NewGuid());
      collection.Name = ProjectItemNameHelper.PlcOpenCompliantNameParameterLists;
      collection.Description = ProjectItemNameHelper.DefaultDescriptionParameterLists;
      collection.LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O");
      collection.ParameterLists = mappedParameterLists;

      return CreateProjectNodeInStorage(relativeDirectory, collection);   
    }

    /// <summary>
    /// Returns the node from the public ParameterCollectionEntity overload after wrapping the list
    /// with the default parameter name and a new id.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateProjectNodeInStorage(string relativeDirectory, List<ParameterEntity> mappedParameters)
    {
      ParameterCollectionEntity collection = new ParameterCollectionEntity();
      collection.Id = new ParameterCollectionId(Guid.NewGuid());
      collection.Name = ProjectItemNameHelper.PlcOpenCompliantNameParameter;
      collection.Description = ProjectItemNameHelper.DefaultDescriptionParameter;
      collection.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
      collection.Parameters = mappedParameters;

      return CreateProjectNodeInStorage(relativeDirectory, collection);
    }

    /// <summary>
    /// Private, so parameter-list collections are only written through the list overload above.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateProjectNodeInStorage(string relativeDirectory, ParameterListCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.ParameterListCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.ParameterListCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    public ProjectItemTreeNodeEntity CreateProjectNodeInStorage(string relativeDirectory, ParameterCollectionEntity collection)
    {
      var relativeFilePath = ProjectFileHelper.ToProjectItemFilePath(relativeDirectory, collection.Id, WellKnownProjectItemTypes.ParameterCollection);
      return CreateProjectNodeInStorage(collection, WellKnownProjectItemTypes.ParameterCollection, collection.Id, collection.Name, collection.Description, relativeFilePath);
    }

    /// <summary>
    /// The file is written before the node is built, so if the write throws, no node is returned.
    /// The node's Id is a new random GUID, while InstanceId reuses the item's own GUID; that shared
    /// GUID is what links a node to the content of its file.
    /// </summary>
    public ProjectItemTreeNodeEntity CreateProjectNodeInStorage<T>(T newItem, ProjectItemTypeId typeId, IGuidBasedId instanceId, string name, string description, string filePath)
    {
      WriteToFileSystem(newItem, filePath);

      ProjectItemId projectItemId = new ProjectItemId(Guid.NewGuid());
      ProjectItemInstanceId projectItemInstanceId = new ProjectItemInstanceId(instanceId.Guid);
      ProjectItemTreeNodeEntity node = new ProjectItemTreeNodeEntity()
      {
        Id = projectItemId,
        TypeId = typeId,
        InstanceId = projectItemInstanceId,
        Name = name,
        DestinationPath = filePath,
      };
      return node;
    }

    /// <summary>
    /// Strips every occurrence of the root folder text, then any leading backslashes; the file name
    /// itself is kept. Example: root C:\Proj and full path C:\Proj\Items\a.json give \Items\a.json,
    /// then Items\a.json. Leading forward slashes are not trimmed.
    /// </summary>
    public static string CreateRelativeFromProjectPath(string fullFilePath, LoadedProjectInfo projectInfo)
    {
      var withoutFileName = fullFilePath.Replace(projectInfo.TargetInfo.RootFolder, string.Empty);
      return withoutFileName.TrimStart('\\');
    }

    /// <summary>
    /// Resolves a node's stored DestinationPath against the loaded project's root folder.
    /// </summary>
    public static string CreateFullFilePath(LoadedProjectInfo projectInfo, ProjectConfigurationNodeDto node)
    {
      return CreateFullFilePath(projectInfo, node.DestinationPath);
    }

    /// <summary>
    /// Path.Combine returns relativeFilePath unchanged when it is already rooted, so absolute
    /// destination paths pass through as they are.
    /// </summary>
    public static string CreateFullFilePath(LoadedProjectInfo projectInfo, string relativeFilePath)
    {
      return Path.Combine(projectInfo.TargetInfo.RootFolder, relativeFilePath);
    }

    /// <summary>
    /// Creates every missing level of the parent directory before storing, so callers can target
    /// nested folders that do not exist yet. The target path needs a directory part: for a bare
    /// file name, GetDirectoryName yields an empty string and CreateDirectory throws.
    /// </summary>
    public void WriteToFileSystem<T>(T newItem, string targetFilePath)
    {
      var parent = Path.GetDirectoryName(targetFilePath);
      if (Directory.Exists(parent) == false)
      {
        Directory.CreateDirectory(parent);
      }

      _fileStorageHandler.Store(newItem, targetFilePath);
    }

    /// <summary>
    /// Uses the GUID's default hyphenated form, so the extension "json" gives a name like
    /// &lt;guid&gt;.json. The extension is expected without a leading dot, or the result contains
    /// two dots.
    /// </summary>
    public string FormatFilename(IGuidBasedId id, string fileExtension)
    {
      var filename = $"{id.Guid}.{fileExtension}";
      return filename;
    }
  }
}
