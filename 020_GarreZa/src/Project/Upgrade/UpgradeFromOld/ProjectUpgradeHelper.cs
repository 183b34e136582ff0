/*
 * Converts a legacy single-file project settings object into the new multi-file project layout. It
 * copies the old file into a new project directory. It then writes one storage node each for
 * generation settings, notes, target system, HMI settings, language items and images, plus one
 * node per plant, all below a "Seo" subdirectory, and finally writes the project file that
 * references them. Plants, hardware zones and sequences nest: each builder first stores its child
 * collections, passes those nodes' InstanceId values into the info entity that refers to them,
 * then stores the info node and attaches the children dictionary. Ids of plants, zones, sequences,
 * parameters and CMZ entries are carried over from the old data, while collection and settings ids
 * are fresh GUIDs on every run.
 */
using Bridelor.Core;
using Calsavex.PlcOpen.Types;
using Bridelor.Project;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.FileCodeGenerationSettings;
using Bridelor.Project.Storage.FileHmi;
using Bridelor.Project.Storage.FileProject;
using GarreZa.Driver;
using Bridelor.Project.Storage.Repository.RepositoryCommon;


using CmzParameterMode = Bridelor.Core.CmzParameterMode;
using HardwareZoneInfoEntity = Bridelor.Project.Model.Storage.File.HardwareZoneInfoEntity;
using LogicDiagramEntity = Bridelor.Project.Model.Storage.File.LogicDiagramEntity;
using ParameterEntity = Bridelor.Project.Model.Storage.File.ParameterEntity;
using PlantInfoEntity = Bridelor.Project.Model.Storage.File.PlantInfoEntity;
using SequenceInfoEntity = Bridelor.Project.Model.Storage.File.SequenceInfoEntity;
using TargetSystemInfoEntity = Bridelor.Project.Model.Storage.File.TargetSystemInfoEntity;


namespace GarreZa.Project.Upgrade.UpgradeFromOld;

internal class ProjectUpgradeHelper
{
    /// <summary>
    /// Used only when building function instances, where it loads the installed driver libraries
    /// once for each sequence.
    /// </summary>
    private readonly IFunctionLibraryTemplateService _driverService;
    /// <summary>
    /// Performs every storage write and builds every node dictionary; it is created in the
    /// constructor around the injected file storage handler.
    /// </summary>
    private readonly ProjectStorageHelper _storageHelper;


    /// <summary>
    /// The storage helper is built here rather than injected, so every node this instance writes
    /// goes through the given file storage handler.
    /// </summary>
    public ProjectUpgradeHelper(IJsonFileStorageHandler fileStorageHandler, IFunctionLibraryTemplateService driverService)
    {
        _driverService = driverService;
        _storageHelper = new ProjectStorageHelper(fileStorageHandler);
    }


    /// <summary>
    /// Does all the work synchronously and returns an already completed task holding the new
    /// project directory and true. Any exception from storage or mapping is thrown straight from
    /// this call instead of being carried in the task.
    /// </summary>
    internal Task<(string ProjectFilePath, bool ProjectCreated)> UpgradeToNewProjectStructure(BridelorCreatorProjectSettings oldSeoFile, string projectDirectoryPath)
    {
        var sourceDirectory = projectDirectoryPath;
        var projectDirectory = _storageHelper.CreateProjectDirectory(sourceDirectory, oldSeoFile.ProjectName);
        // Item nodes go under "Seo" below the new project directory, while the project file itself
        // and the backup copy are written to the project directory.
        var projectSeoDirectory = Path.Combine(projectDirectory, "Seo");

        // The backup copy is made before any node is written, and overwrite is enabled, so running
        // the upgrade again replaces an earlier copy instead of failing.
        CopyBackupFromOldProjectFile(oldSeoFile, projectDirectoryPath, projectDirectory);

        var generationSettingsNode = CreateGenerationSettingsNodeInStorage(projectSeoDirectory, oldSeoFile);
        var notesNode = CreateProjectNotesNodeInStorage(projectSeoDirectory, oldSeoFile);
        var targetSystemNode = CreateTargetSystemNodeInStorage(projectSeoDirectory, oldSeoFile);
        var hmiSettingsNode = CreateHmiNodeInStorage(projectSeoDirectory);
        var languageItemsNode = CreateLanguageItemsInStorage(projectSeoDirectory, oldSeoFile);
        var imagesNode = CreateEmptyImageNodeInStorage(projectSeoDirectory);
        // The six root nodes are keyed by their node Id GUID. Plant nodes are added to the same
        // dictionary below, so the project file sees plants as siblings of the settings nodes.
        var nodeItems = _storageHelper.BuildNodeDictionary(generationSettingsNode, notesNode, targetSystemNode, hmiSettingsNode, languageItemsNode, imagesNode);

        foreach (var plant in oldSeoFile.BridelorCreatorPlants)
        {
            var plantNode = CreatePlantsNodeInStorage(projectSeoDirectory, plant);
            nodeItems.Add(plantNode.Id.Guid, plantNode);
        }

        // Written last because it needs the complete root dictionary, including every plant
        // subtree.
        CreateProjectFileNodeInStorage(projectDirectory, oldSeoFile, nodeItems);
        return Task.FromResult((projectDirectory, true));
    }

    /// <summary>
    /// Only the file name part of ProjectFilePath is used, and the file is read from
    /// sourceProjectDirectory. With ProjectFilePath "a/b/p.ext" and source "d", the file "d/p.ext"
    /// is copied to "&lt;new directory&gt;/p.ext".
    /// </summary>
    private void CopyBackupFromOldProjectFile(BridelorCreatorProjectSettings oldSeoFile, string sourceProjectDirectory, string newProjectDirectory)
    {
        var filename = Path.GetFileName(oldSeoFile.ProjectFilePath);
        var newProjectFilePath = Path.Combine(newProjectDirectory, filename);

        if (!Directory.Exists(newProjectDirectory))
        {
            Directory.CreateDirectory(newProjectDirectory);
        }

        var oldFilePath = Path.Combine(sourceProjectDirectory, filename);
        File.Copy(oldFilePath, newProjectFilePath, true);
    }

    /// <summary>
    /// Copies each legacy generation option one to one into a new entity with a fresh id, fixed
    /// name and description, and the current time as an ISO 8601 round-trip ("O") string. Legacy
    /// properties with other spellings, such as AddEmptyStartpage or OperandsInitalizationOnce,
    /// feed the matching new properties.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateGenerationSettingsNodeInStorage(string relativeDirectory, BridelorCreatorProjectSettings oldSeoFile)
    {
        var oldSettings = oldSeoFile.GenerationSettings;
        var newEntity = new GenerationSettingsEntity
        {
            Id = new GenerationSettingsId(Guid.NewGuid()),
            LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O"),
            Name = "Generation Settings",
            Description = "Generation settings for HMI and code generator",
            PlcInterval = oldSettings.PlcInterval,
            Title = oldSettings.Title,
            EnableProcessMonitor = oldSettings.EnableProcessMonitor,
            EnableDeviceMonitor = oldSettings.EnableDeviceMonitor,
            EnableTimeSync = oldSettings.EnableTimeSync,
            EnableAlarmHistory = oldSettings.EnableAlarmHistory,
            EnableSetValueHistory = oldSettings.EnableSetValueHistory,
            EnableLogicLayerView = oldSettings.EnableLogicLayerView,
            EnableSystemLayerView = oldSettings.EnableSystemLayerView,
            EnableDiagnoseView = oldSettings.EnableDiagnoseView,
            AddEmptyStartage = oldSettings.AddEmptyStartpage,
            KeepSourceFiles = oldSettings.KeepSourceFiles,
            EnableWebView = oldSettings.EnableWebView,
            WebViewAddress = oldSettings.WebViewAddress,
            WebViewButtonTitle = oldSettings.WebViewButtonTitle,
            NetworkShare = oldSettings.NetworkShare,
            TransferHmiFiles = oldSettings.TransferHmiFiles,
            AddAutomaticReleaseJumps = oldSettings.AddAutomaticReleaseJumps,
            OperandsInitializationOnce = oldSettings.OperandsInitalizationOnce,
            AddLicensingCode = oldSettings.AddLicensingCode,
            RemoveHardwareAddressDeclarations = oldSettings.RemoveHardwareAdressDeclarations,
            GenerateCodeForThirdPartyHMI = oldSettings.GenerateCodeForThirdPartyHMI,
        };
        return _storageHelper.CreateGenerationSettingsNodeInStorage(relativeDirectory, newEntity);
    }

    /// <summary>
    /// Changes the passed legacy object: a null or empty name is replaced by "Target System" before
    /// it is copied. The model, communication type, OPC UA base path, namespace index and divider
    /// come from the target system. The license key and the TwinCAT and OPC UA connection details
    /// come from the generation settings. The enum casts are numeric, so they depend on both enums
    /// using the same numbers.
    /// </summary>
    private TargetSystemInfoEntity? Map(BridelorCreatorTargetSystem oldTargetSystem, BridelorCreatorGenerationSettings oldSystemSettings)
    {
        if (string.IsNullOrEmpty(oldTargetSystem.Name))
        {
            oldTargetSystem.Name = "Target System";
        }

        return new TargetSystemInfoEntity()
        {
            Id = new TargetSystemInfoId(Guid.NewGuid()),
            Name = oldTargetSystem.Name,
            LastUpdateDateAsString = DateTimeOffset.Now.ToString("O"),
            Description = string.Empty,
            TargetSystemModel = Map(oldTargetSystem.TargetSystemInternal),
            CommunicationType = (TargetSystemCommunicationType)oldTargetSystem.CommunicationType,
            OpcUaBasePath = oldTargetSystem.OpcUaBasePath,
            OpcUaBaseNamespaceIndex = oldTargetSystem.OpcUaBaseNamespaceIndex,
            BaseDivider = oldTargetSystem.BaseDivider,
            TargetLicenseKey = oldSystemSettings.TargetLicenseKey,
            TwinCatAmsNetId = oldSystemSettings.TwinCatAmsNetId,
            TwinCatLocal = oldSystemSettings.TwinCatLocal,
            TwinCatPlcPort = oldSystemSettings.TwinCatPlcPort,
            OpcUaAddress = oldSystemSettings.OpcUaAddress,
            OpcUaSecurityPolicy = (Bridelor.Project.Model.OpcUaSecurityPolicies)oldSystemSettings.OpcUaSecurityPolicy,
            OpcUaSecurityMode = (Bridelor.Project.Model.OpcUaSecurityModes)oldSystemSettings.OpcUaSecurityMode,
            OpcUaUsername = oldSystemSettings.OpcUaUsername,
            OpcUaPassword = oldSystemSettings.OpcUaPassword,
            OpcUaMonitoredItemsPerSubscription = oldSystemSettings.OpcUaMonitoredItemsPerSubscription
        };
    }

    /// <summary>
    /// A missing legacy target system is replaced by a default one, so a target system node is
    /// always written and the default is named "Target System" by Map.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateTargetSystemNodeInStorage(string projectDirectory, BridelorCreatorProjectSettings oldSeoFile)
    {
        var targetSystem = oldSeoFile.GenerationSettings.TargetSystem;
        targetSystem ??= new BridelorCreatorTargetSystem();
        var generationSetting = oldSeoFile.GenerationSettings;
        var entity = Map(targetSystem, generationSetting);
        return _storageHelper.CreateTargetSystemNodeInStorage(projectDirectory, entity);
    }

    /// <summary>
    /// Nothing is taken from the legacy file here; the HMI node gets only a fresh id and fixed name
    /// and description.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateHmiNodeInStorage(string relativeDirectory)
    {
        var info = new HmiInfoEntity();
        info.Id = new HmiInfoId(Guid.NewGuid());
        info.Name = "HMI Settings";
        info.Description = "Bridelor HMI Settings";
        return _storageHelper.CreateHmiNodeInStorage(relativeDirectory, info);
    }

    /// <summary>
    /// Notes are stored as RTF content under the name "Readme", and null legacy notes become an
    /// empty string, so the content is never null.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateProjectNotesNodeInStorage(string relativeDirectory, BridelorCreatorProjectSettings oldSeoFile)
    {
        var notes = oldSeoFile.Notes;
        var entity = new NotesEntity
        {
            Id = new NotesId(Guid.NewGuid()),
            LastUpdateDateAsString = DateTimeOffset.Now.ToString("O"),
            Name = "Readme",
            Description = string.Empty,
            NotesType = NotesContentType.Rtf,
            Content = notes is null ? string.Empty : notes,
        };

        return _storageHelper.CreateProjectNotesNodeInStorage(relativeDirectory, entity);
    }

    /// <summary>
    /// Builds one plant subtree. The three fault kinds and the plant parameters become four
    /// collection nodes in the plant directory, and each hardware zone is nested below with the
    /// plant parameters passed down. This lets sequences inside the zone resolve plant-level
    /// parameters when mapping drivers.
    /// </summary>
    private ProjectItemTreeNodeEntity CreatePlantsNodeInStorage(string projectDirectory, BridelorCreatorPlant plant)
    {
        // The plant directory is derived from the Seo directory, and hardware zone and sequence
        // directories are in turn derived from it, so the folder tree mirrors the node tree.
        var relativeDirectory = ProjectFileHelper.GetPlantDirectory(projectDirectory);
        var faultNode = CreateCmzNodeInStorage(relativeDirectory, plant.TcmzFatalFaults.ToList(), CmzType.FatalFault);
        var fortressFaultNode = CreateCmzNodeInStorage(relativeDirectory, plant.TcmzGateFortressFaults.ToList(), CmzType.GateFortressFault);
        var warningFaultNode = CreateCmzNodeInStorage(relativeDirectory, plant.TcmzWarningFaults.ToList(), CmzType.WarningFault);
        var parameterNode = CreateParameterNodeInStorage(relativeDirectory, plant.Parameters.ToList());
        var nodeItems = _storageHelper.BuildNodeDictionary(faultNode, fortressFaultNode, warningFaultNode, parameterNode);
        var hwZones = new List<HardwareZoneId>();
        foreach (var hwZone in plant.HwZones)
        {
            // HwZoneIds reuse the legacy zone ID, which is the same id CreateHwZoneInfo gives the
            // zone's info entity, so the plant reference resolves to it.
            hwZones.Add(new HardwareZoneId(hwZone.ID));
            var hwZoneNode = CreateHardwareZoneNodeInStorage(relativeDirectory, hwZone, plant.Parameters.ToList());
            nodeItems.Add(hwZoneNode.Id.Guid, hwZoneNode);
        }

        // The plant info refers to its collections by the stored nodes' InstanceId, listed in the
        // order fatal, gate fortress, warning.
        List<CmzCollectionId> cmzCollectionIds = new List<CmzCollectionId>()
        {
            new CmzCollectionId(faultNode.InstanceId.Guid),
            new CmzCollectionId(fortressFaultNode.InstanceId.Guid),
            new CmzCollectionId(warningFaultNode.InstanceId.Guid),
        };

        // The plant info is stored only after all children exist, because it needs their instance
        // ids.
        var plantInfoEntity = MapPlantInfo(plant, new ParameterCollectionId(parameterNode.InstanceId.Guid), cmzCollectionIds, hwZones);
        var plantNode = _storageHelper.CreatePlantsNodeInStorage(relativeDirectory, plantInfoEntity);
        // Children are attached to the returned node and are not passed to the storage call.
        plantNode.Children = nodeItems;

        return plantNode;
    }

    /// <summary>
    /// Both image directories are created up front, so they exist even though the collection starts
    /// with no image descriptions.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateEmptyImageNodeInStorage(string projectDirectory)
    {
        var imageDescriptionDirectory = ProjectFileHelper.GetImageDescriptionDirectory(projectDirectory);
        Directory.CreateDirectory(imageDescriptionDirectory);
        var imageFilesDirectory = ProjectFileHelper.GetImageFileDirectory(projectDirectory);
        Directory.CreateDirectory(imageFilesDirectory);
        var entity = new ImageDescriptionCollectionEntity
        {
            Id = new ImageDescriptionCollectionId(Guid.NewGuid()),
            Name = "Project images",
            Description = "Images for a bridelor project",
            ImageDescriptions = new List<ImageDescriptionEntity>(),
        };

        return _storageHelper.CreateNodeInStorage(imageDescriptionDirectory, entity);
    }

    /// <summary>
    /// Same pattern as the plant: three fault collections and a parameter collection in the zone
    /// directory, then one nested node per sequence, then the zone info that references them all.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateHardwareZoneNodeInStorage(string directoryBase, BridelorCreatorHwZone hwZone, List<BridelorCreatorParameter> parentParameters)
    {
        var relativeDirectory = ProjectFileHelper.GetHardwareZoneDirectory(directoryBase);

        var faultNode = CreateCmzNodeInStorage(relativeDirectory, hwZone.TcmzFatalFaults.ToList(), CmzType.FatalFault);
        var fortressFaultNode = CreateCmzNodeInStorage(relativeDirectory, hwZone.TcmzGateFortressFaults.ToList(), CmzType.GateFortressFault);
        var warningFaultNode = CreateCmzNodeInStorage(relativeDirectory, hwZone.TcmzWarningFaults.ToList(), CmzType.WarningFault);
        var parameterNode = CreateParameterNodeInStorage(relativeDirectory, hwZone.Parameters.ToList());
        var nodeItems = _storageHelper.BuildNodeDictionary(faultNode, fortressFaultNode, warningFaultNode, parameterNode);

        // Zone parameters come first and the plant parameters are appended. With 3 zone parameters
        // and 2 plant parameters, each sequence receives a list of 5 in that order.
        var hwZoneParameters = hwZone.Parameters.ToList();
        hwZoneParameters.AddRange(parentParameters);

        List<SequenceId> sequenceIds = new List<SequenceId>();

        foreach (BridelorCreatorSequence bridelorCreatorSequence in hwZone.Sequences)
        {
            var sequenceInfoEntity = CreateSequenceNodeInStorage(relativeDirectory, bridelorCreatorSequence, hwZoneParameters);
            nodeItems.Add(sequenceInfoEntity.Id.Guid, sequenceInfoEntity);
            // The SequenceId uses the legacy sequence ID, which MapSequenceInfo also uses, so the
            // zone's reference matches the stored sequence info.
            sequenceIds.Add(new SequenceId(bridelorCreatorSequence.ID));
        }

        List<CmzCollectionId> cmzCollectionIds = new List<CmzCollectionId>()
        {
            new CmzCollectionId(faultNode.InstanceId.Guid),
            new CmzCollectionId(fortressFaultNode.InstanceId.Guid),
            new CmzCollectionId(warningFaultNode.InstanceId.Guid),
        };

        var hwInfoEntity = CreateHwZoneInfo(hwZone, sequenceIds, cmzCollectionIds, new ParameterCollectionId(parameterNode.InstanceId.Guid));

        var hwZoneNode = _storageHelper.CreateHardwareZoneNodeInStorage(relativeDirectory, hwInfoEntity);
        hwZoneNode.Children = nodeItems;

        return hwZoneNode;
    }

    /// <summary>
    /// Keeps the legacy zone ID and name and gets exactly one parameter collection id.
    /// </summary>
    private HardwareZoneInfoEntity CreateHwZoneInfo(BridelorCreatorHwZone hwZone, List<SequenceId> sequences, List<CmzCollectionId> cmzIds, ParameterCollectionId parameterCollectionId)
    {
        return new HardwareZoneInfoEntity
        {
            Id = new HardwareZoneId(hwZone.ID),
            LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O"),
            Name = hwZone.Name,
            Description = string.Empty,
            SequenceIds = sequences,
            CmzCollectionIds = cmzIds,
            ParameterCollectionIds = new List<ParameterCollectionId>
            {
                parameterCollectionId,
            },
        };
    }

    /// <summary>
    /// Steps are stored first because the logic diagram needs both the mapped step entities and the
    /// diagram relations that the step mapping produces.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateSequenceNodeInStorage(string directoryBase, BridelorCreatorSequence sequence, List<BridelorCreatorParameter> parentParameters)
    {
        var relativeDirectory = ProjectFileHelper.GetSequenceDirectory(directoryBase);

        var (stepsNode, steps, diagramRelations) = CreateStepsNodeInStorage(relativeDirectory, sequence.Steps.ToList());

        var logicDiagramNode = CreateLogicDiagramNodeInStorage(relativeDirectory, sequence, diagramRelations, steps);
        var functionInstancesNode = CreateFunctionInstancesNodeInStorage(relativeDirectory, sequence, parentParameters);
        // The zone list is read three times, for the zones, the per-step zone operands and the
        // interlocks. All three use the same ordering, so index-based lookups agree.
        var zonesNode = CreateZonesNodeInStorage(relativeDirectory, sequence.Zones.ToList());
        var zoneOperandsNode = CreateZoneOperandsNodeInStorage(relativeDirectory, sequence.Zones.ToList(), sequence.Steps.ToList());

        var parameterNode = CreateParameterNodeInStorage(relativeDirectory, sequence.Parameters.ToList());
        var parameterListNode = CreateParameterListsNodeInStorage(relativeDirectory, sequence.ParameterLists.ToList());
        var interlockNode = CreateInterlocksNodeInStorage(relativeDirectory, sequence.Zones.ToList());
        // CMZ entries defined on a sequence are stored as the Standard type, unlike the three
        // fault types used at plant and zone level.
        var cmzNode = CreateCmzNodeInStorage(relativeDirectory, sequence.CMZ.ToList(), CmzType.Standard);
        // The nine instance ids are passed as bare GUIDs in the exact order of MapSequenceInfo's
        // parameters. Swapping two arguments would still compile.
        var sequenceInfoEntity = MapSequenceInfo(
            sequence,
            cmzNode.InstanceId.Guid,
            parameterNode.InstanceId.Guid,
            parameterListNode.InstanceId.Guid,
            zoneOperandsNode.InstanceId.Guid,
            stepsNode.InstanceId.Guid,
            logicDiagramNode.InstanceId.Guid,
            functionInstancesNode.InstanceId.Guid,
            interlockNode.InstanceId.Guid,
            zonesNode.InstanceId.Guid);
        var sequenceInfoNode = _storageHelper.CreateSequenceInfoNodeInStorage(relativeDirectory, sequenceInfoEntity);
        sequenceInfoNode.Children = _storageHelper.BuildNodeDictionary(stepsNode, logicDiagramNode, functionInstancesNode, zonesNode, zoneOperandsNode, parameterNode, parameterListNode, interlockNode, cmzNode);
        return sequenceInfoNode;
    }

    /// <summary>
    /// One entity per legacy parameter list, in input order; an empty input still writes a node
    /// with an empty list.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateParameterListsNodeInStorage(string relativeDirectory, List<BridelorParameterList> bridelorParameterLists)
    {
        List<ParameterListEntity> items = new List<ParameterListEntity>();
        foreach (var parameter in bridelorParameterLists)
        {
            items.Add(Map(parameter));
        }

        return _storageHelper.CreateProjectNodeInStorage(relativeDirectory, items);
    }

    /// <summary>
    /// Keeps the legacy list id and casts the type numerically; every value is mapped in order.
    /// </summary>
    private ParameterListEntity Map(BridelorParameterList from)
    {
        ParameterListEntity entity = new ParameterListEntity();
        entity.Id = new ParameterListId(from.Id);
        entity.Name = from.Name;
        entity.Type = (ParameterListType)from.Type;
        entity.Values = new List<ParameterListValueEntity>();

        foreach (BridelorParameterListValue bridelorValue in from.Values)
        {
            entity.Values.Add(Map(bridelorValue));
        }

        return entity;
    }

    /// <summary>
    /// Each value gets a fresh id but refers to its parameter and step by their legacy ids. Those
    /// ids are the same ones given to the mapped parameter and step entities, so the references
    /// stay valid. A null Parameter or Step throws NullReferenceException here.
    /// </summary>
    private ParameterListValueEntity Map(BridelorParameterListValue from)
    {
        return new ParameterListValueEntity
        {
            Id = new ParameterListValueId(Guid.NewGuid()),
            Name = from.ValueName,
            Value = from.Value,
            IgnoreCodeGeneration = from.IgnoreInPlcCodeGeneration,
            Function = Map(from.Function),
            ParameterId = new ParameterId(from.Parameter.ID),
            StepId = new StepId(from.Step.UniqueID),
        };
    }

    /// <summary>
    /// Delegates to ZoneMappingHelper so analog functions in parameter lists convert the same way
    /// as those on zones.
    /// </summary>
    private AnalogFunction Map(BridelorCreatorZoneAnalogFunction function)
    {
        return ZoneMappingHelper.Map(function);
    }

    /// <summary>
    /// Maps each parameter in order; the same method serves plant, zone and sequence collections.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateParameterNodeInStorage(string relativeDirectory, List<BridelorCreatorParameter> parameters)
    {
        List<ParameterEntity> items = new List<ParameterEntity>();
        foreach (var parameter in parameters)
        {
            items.Add(Map(parameter));
        }

        return _storageHelper.CreateProjectNodeInStorage(relativeDirectory, items);
    }

    /// <summary>
    /// StepMappingHelper returns, per step, the step entity, its type-specific info and a diagram
    /// relation. The specific info is attached to the entity so SetStepInfo can read its StepType
    /// later. The lists are returned as well so the logic diagram can use them without reading
    /// storage.
    /// </summary>
    private (ProjectItemTreeNodeEntity Node, List<StepEntity> Steps, List<StepDiagramRelationEntity> DiagramRelations) CreateStepsNodeInStorage(string relativeDirectory, List<BridelorCreatorStepBase> steps)
    {
        List<StepEntity> entities = new List<StepEntity>();
        List<StepDiagramRelationEntity> diagramRelations = new List<StepDiagramRelationEntity>();
        foreach (var step in steps)
        {
            var stepInfo = StepMappingHelper.Map(step);
            var stepEntity = (stepInfo.Info);
            stepEntity.SpecificInfo = stepInfo.SpecificInfo;
            entities.Add(stepEntity);
            diagramRelations.Add(stepInfo.DiagramRelation);
        }

        var projectItemTreeNodeEntity = _storageHelper.CreateNodeInStorage(relativeDirectory, entities, diagramRelations);
        return (projectItemTreeNodeEntity, entities, diagramRelations);
    }

    /// <summary>
    /// Holds every step's value for every indexed zone under the fixed name "System Layer".
    /// </summary>
    private ProjectItemTreeNodeEntity CreateZoneOperandsNodeInStorage(string relativeDirectory, List<BridelorCreatorZoneBase> zones, List<BridelorCreatorStepBase> steps)
    {
        var entity = new ZoneOperandCollectionEntity();
        entity.Id = new ZoneOperandCollectionId(Guid.NewGuid());
        entity.Name = "System Layer";
        entity.Description = "System Layer to define operands.";
        entity.Operands = CreateZoneOperands(zones, steps);
        entity.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        return _storageHelper.CreateZoneOperandsNodeInStorage(relativeDirectory, entity);
    }

    /// <summary>
    /// Steps store zone values by position, and a position maps to a zone only if an input zone has
    /// that ZoneValueIndex. For zones A (input, index 0), B (not input) and C (input, index 2) and
    /// a step with values [x, y, z], two operands are made: x for A and z for C, and y is dropped.
    /// Steps with null ZoneValues produce no operands.
    /// </summary>
    private List<ZoneOperandEntity> CreateZoneOperands(List<BridelorCreatorZoneBase> zones, List<BridelorCreatorStepBase> steps)
    {
        // Zone ids in steps are based on index
        var zoneByIndex = GetZoneIdByIndex(zones);
        List<ZoneOperandEntity> result = new List<ZoneOperandEntity>();
        foreach (var step in steps)
        {
            if (step.ZoneValues is not null)
            {
                var arrayZoneValues = step.ZoneValues.ToArray();
                for (int i = 0; i < arrayZoneValues.Length; i++)
                {
                    if (zoneByIndex.ContainsKey(i))
                    {
                        var opValue = new ZoneOperandEntity();
                        opValue.Id = new ZoneOperandId(Guid.NewGuid());
                        opValue.OperandValue = arrayZoneValues[i];
                        opValue.ZoneId = zoneByIndex[i];
                        opValue.StepId = new StepId(step.UniqueID);
                        result.Add(opValue);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Without DiagramXML an empty diagram with a fresh id is stored. Otherwise the XML is parsed
    /// into a DTO with another fresh id and mapped, replacing the empty one.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateLogicDiagramNodeInStorage(string relativeDirectory, BridelorCreatorSequence sequence, List<StepDiagramRelationEntity> diagramrelations, List<StepEntity> steps)
    {
        LogicDiagramEntity diagram = new LogicDiagramEntity() { Id = new LogicDiagramId(Guid.NewGuid()) };

        if (sequence.DiagramXML is not null)
        {
            var diagramDto = StepDiagramXmlMapper.ToDiagram(sequence.DiagramXML, new LogicDiagramId(Guid.NewGuid()));
            diagram = LogicDiagramDtoMapping.Map(diagramDto);
        }

        var entity = SetStepInfo(diagram, diagramrelations, steps);

        return _storageHelper.CreateLogicDiagramNodeInStorage(relativeDirectory, entity);
    }

    /// <summary>
    /// Fills in each diagram step's StepId and StepType through two lookups: diagram step id to
    /// step id from the relations, then step id to type from the mapped steps. For example,
    /// relation D1 to S1 and step S1 of type T set D1's StepId to S1 and its StepType to T.
    /// Duplicate step ids or diagram step ids make Add throw, and a diagram step with no relation
    /// or with an unknown step makes the indexer throw KeyNotFoundException.
    /// </summary>
    private LogicDiagramEntity SetStepInfo(LogicDiagramEntity entity, List<StepDiagramRelationEntity> diagramRelations, List<StepEntity> steps)
    {
        Dictionary<StepId, StepType> _stepTypeByStepId = new Dictionary<StepId, StepType>();
        foreach (var step in steps)
        {
            _stepTypeByStepId.Add(step.Id, step.SpecificInfo.StepType);
        }

        Dictionary<LogicDiagramStepId, StepId> _stepIdByDiagramStepId = new Dictionary<LogicDiagramStepId, StepId>();
        foreach (var diagramStepId in diagramRelations)
        {
            _stepIdByDiagramStepId.Add(diagramStepId.DiagramStepId, diagramStepId.StepId);
        }

        List<LogicDiagramStepEntity> newSteps = new List<LogicDiagramStepEntity>();
        foreach (var diagramStep in entity.Steps)
        {
            diagramStep.StepId = _stepIdByDiagramStepId[diagramStep.Id];
            diagramStep.StepType = _stepTypeByStepId[diagramStep.StepId];
            newSteps.Add(diagramStep);
        }

        // The new list holds the same step objects in the same order, changed in place.
        entity.Steps = newSteps;
        return entity;
    }

    /// <summary>
    /// Parameters visible to drivers are the sequence's own, then the zone's, then the plant's.
    /// With 2, 3 and 1 parameters, the driver mapping receives 6 in that order.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateFunctionInstancesNodeInStorage(string relativeDirectory, BridelorCreatorSequence sequence, List<BridelorCreatorParameter> parentParameters)
    {
        // Loaded on every call, so the installed libraries are read once for each sequence in the
        // project.
        var driverLibraries = _driverService.LoadInstalledDriverLibraries();
        var drivers = sequence.Drivers.ToList();
        var parameters = sequence.Parameters.ToList();
        parameters.AddRange(parentParameters);
        var instances = DriverMappingHelper.Map(drivers, parameters, driverLibraries);
        return _storageHelper.CreateNodeInStorage(relativeDirectory, instances);
    }

    /// <summary>
    /// Maps each zone through ZoneMappingHelper, keeping the legacy order.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateZonesNodeInStorage(string relativeDirectory, List<BridelorCreatorZoneBase> zones)
    {
        var entities = new List<ZoneEntity>();
        foreach (var zone in zones)
        {
            var newZone = ZoneMappingHelper.Map(zone);
            entities.Add(newZone);
        }

        return _storageHelper.CreateNodeInStorage(relativeDirectory, entities);
    }

    private ProjectItemTreeNodeEntity CreateInterlocksNodeInStorage(string relativeDirectory, List<BridelorCreatorZoneBase> zones)
    {
        var entities = GetInterlocksFromZones(zones);
        return _storageHelper.CreateNodeInStorage(relativeDirectory, entities);
    }

    /// <summary>
    /// Every zone gets one interlock entry, even with no values. Each true cross-interlock flag at
    /// position i becomes a target if an input zone has index i. For input zones A (index 0) and B
    /// (index 1), A's flags [false, true] give A one value targeting B. True flags at positions
    /// without an input zone are ignored.
    /// </summary>
    private static List<ZoneInterlockEntity> GetInterlocksFromZones(List<BridelorCreatorZoneBase> zones)
    {
        var zoneIdByIndex = GetZoneIdByIndex(zones);

        var interlockValues = new List<ZoneInterlockEntity>();
        foreach (var zone in zones)
        {
            var newInterlockZone = new ZoneInterlockEntity();
            newInterlockZone.SourceZoneId = new ZoneId(zone.ID);
            var crossInterlockValues = zone.ZoneCrossInterlockValues.ToArray();
            for (int i = 0; i < crossInterlockValues.Length; i++)
            {
                bool value = crossInterlockValues[i];
                if (value && zoneIdByIndex.ContainsKey(i))
                {
                    var newInterlockValue = new ZoneInterlockValueEntity();
                    newInterlockValue.TargetZone = zoneIdByIndex[i];
                    newInterlockZone.Values.Add(newInterlockValue);
                }
            }
            interlockValues.Add(newInterlockZone);
        }

        return interlockValues;
    }

    /// <summary>
    /// The CMZ type is stamped on each entity and also given to the storage call, so the three
    /// fault collections of a plant or zone are told apart.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateCmzNodeInStorage(string relativeDirectory, List<BridelorCreatorCMZ> cmz, CmzType cmzType)
    {
        var entities = new List<CmzEntity>();
        entities.AddRange(Map(cmz, cmzType));
        return _storageHelper.CreateNodeInStorage(relativeDirectory, entities, cmzType);
    }

    /// <summary>
    /// Language items combine the system items, tagged as the System type, with localizations
    /// gathered from all plants.
    /// </summary>
    private ProjectItemTreeNodeEntity CreateLanguageItemsInStorage(string relativeDirectory, BridelorCreatorProjectSettings seoFileold)
    {
        var entities = new List<LocalizationEntity>();
        entities.AddRange(LocalizationMappingHelper.MapLocalizationsWithoutInstanceId(seoFileold.SystemLanguageItems.ListOfSystemItems.ToList(), WellKnownLocalizationItemTypes.System));
        entities.AddRange(LocalizationMappingHelper.Map(seoFileold.BridelorCreatorPlants));
        return _storageHelper.CreateNodeInStorage(relativeDirectory, entities);
    }


    /// <summary>
    /// The project configuration gets a fresh id and the legacy project name; the root dictionary
    /// passed in becomes the project's top-level items.
    /// </summary>
    private void CreateProjectFileNodeInStorage(string projectDirectory, BridelorCreatorProjectSettings oldSeoFile, Dictionary<Guid, ProjectItemTreeNodeEntity> projectNodeRootItems)
    {
        var info = new ProjectConfigurationEntity
        {
            Id = new ProjectConfigurationId(Guid.NewGuid()),
            Name = oldSeoFile.ProjectName,
            Description = string.Empty,
        };

        _storageHelper.CreateProjectInStorage(projectDirectory, projectNodeRootItems, info);
    }

    /// <summary>
    /// Zones that are not inputs are left out, so any index lookup against the result skips them.
    /// </summary>
    private static Dictionary<int, ZoneId> GetZoneIdByIndex(List<BridelorCreatorZoneBase> zones)
    {
        var zoneIdByIndex = new Dictionary<int, ZoneId>();
        foreach (var zone in zones)
        {
            if (zone is IBridelorCreatorZoneIn zoneIn)
            {
                // Only zones that implement IBridelorCreatorZoneIn get an index. Dictionary.Add
                // throws if two input zones share a ZoneValueIndex, which aborts the whole
                // upgrade.
                zoneIdByIndex.Add(zoneIn.ZoneValueIndex, new ZoneId(zoneIn.ID));
            }
        }

        return zoneIdByIndex;
    }

    /// <summary>
    /// A null plant name is replaced by "Plant" in the legacy object before mapping; the legacy
    /// plant ID is kept, and exactly one parameter collection id is set.
    /// </summary>
    private PlantInfoEntity MapPlantInfo(BridelorCreatorPlant plant, ParameterCollectionId parameterCollectionId, List<CmzCollectionId> cmzIds, List<HardwareZoneId> hwZones)
    {
        if (plant?.Name is null)
        {
            plant.Name = "Plant";
        }

        return new PlantInfoEntity
        {
            Id = new PlantId(plant.ID),
            LastUpdateDateAsString = DateTimeOffset.Now.ToString("O"),
            Name = plant.Name,
            Description = string.Empty,
            HwZoneIds = hwZones,
            CmzCollectionIds = cmzIds,
            ParameterCollectionIds = new List<ParameterCollectionId>
            {
                parameterCollectionId,
            },
        };
    }

    /// <summary>
    /// Wraps each GUID in its typed id; the legacy sequence ID and name are kept and the
    /// description is empty.
    /// </summary>
    private SequenceInfoEntity MapSequenceInfo(
        BridelorCreatorSequence sequence,
        Guid cmzCollectionId,
        Guid parameterCollectionId,
        Guid parameterListCollectionId,
        Guid zoneOperandCollectionId,
        Guid stepCollectionId,
        Guid logicDiagramId,
        Guid driverInstanceCollectionId,
        Guid interlockCollectionId,
        Guid zoneCollectionId)
    {
        return new SequenceInfoEntity
        {
            Id = new SequenceId(sequence.ID),
            LastUpdateDateAsString = DateTimeOffset.Now.ToString("O"),
            Name = sequence.Name,
            Description = string.Empty,
            CmzCollectionId = new CmzCollectionId(cmzCollectionId),
            ParameterCollectionId = new ParameterCollectionId(parameterCollectionId),
            ParameterListCollectionId = new ParameterListCollectionId(parameterListCollectionId),
            ZoneOperandCollectionId = new ZoneOperandCollectionId(zoneOperandCollectionId),
            StepCollectionId = new StepCollectionId(stepCollectionId),
            LogicDiagramId = new LogicDiagramId(logicDiagramId),
            FunctionInstanceCollectionId = new FunctionInstanceCollectionId(driverInstanceCollectionId),
            InterlockCollectionId = new ZoneInterlockCollectionId(interlockCollectionId),
            ZoneCollectionId = new ZoneCollectionId(zoneCollectionId),
        };
    }

    /// <summary>
    /// Null limits become 0. Button modes map Ignore to None and Toggle to Toggle, and any other
    /// value becomes PushButton. The parameter type is a numeric cast, and the data type goes
    /// through the TwinCAT-to-PLCopen mapping.
    /// </summary>
    private ParameterEntity Map(BridelorCreatorParameter parameter)
    {
        return new ParameterEntity
        {
            Id = new ParameterId(parameter.ID),
            Name = parameter.Name,
            Description = string.Empty,
            LastUpdateDateAsString = DateTimeOffset.Now.ToString("O"),
            VariableName = parameter.VariableName,
            PlcOpenType = Map(parameter.TwinCatDataType),
            DisplayText = parameter.HmiText,
            InitialValue = parameter.InitialValue,
            LimitMin = parameter.LimitMin ?? 0,
            LimitMax = parameter.LimitMax ?? 0,
            DecimalDigits = parameter.DecimalDigits,
            DecimalPlace = parameter.DecimalPlace,
            Unit = parameter.Unit,
            Section = parameter.Section,
            ButtonMode = parameter.ButtonMode switch
            {
                VarButtonMode.Ignore => ButtonMode.None,
                VarButtonMode.Toggle => ButtonMode.Toggle,
                _ => ButtonMode.PushButton
            },
            Disable = parameter.DisableInputInAutomatic,
            HideInHmi = parameter.HideInHmi,
            ParameterType = (ParameterType)parameter.Type,
        };
    }

    /// <summary>
    /// One entity per legacy CMZ in input order, keeping its Guid as the id; the given CMZ type is
    /// set on every entity.
    /// </summary>
    private List<CmzEntity> Map(List<BridelorCreatorCMZ> cmzs, CmzType cmzType)
    {
        var result = new List<CmzEntity>();
        foreach (var cmz in cmzs)
        {
            var newCmz = new CmzEntity
            {
                Name = cmz.Name,
                Id = new CmzId(cmz.Guid),
                ParameterMode = Map(cmz.ParameterMode),
                Description = "",
                CmzType = cmzType,
                VariableName = cmz.VariableName,
                PlcOpenType = Map(cmz.Type),
                DisplayText = cmz.HmiText,
                Inverted = cmz.Inverted,
                DeclareAsInput = cmz.DeclarationAsInput,
                AutoReset = cmz.AutoReset,
                ErrorDelay = cmz.ErrorDelay,
            };

            result.Add(newCmz);
        }

        return result;
    }

    /// <summary>
    /// A value not handled by the switch throws ArgumentOutOfRangeException, which ends the whole
    /// upgrade with some nodes already written.
    /// </summary>
    private Bridelor.Project.Model.Types.ParameterMode Map(CmzParameterMode parameterMode)
    {
        ParameterMode model;
        switch (parameterMode)
        {
            // Modes without a parameter to compare with.
            case CmzParameterMode.Disabled:
            case CmzParameterMode.Enabled:
            case CmzParameterMode.Comment:
            case CmzParameterMode.StartupActive:
            case CmzParameterMode.StartupInactive:
                model = ParameterMode.None;
                break;
            // Modes that compare the signal with a parameter.
            case CmzParameterMode.Analog:
            case CmzParameterMode.Digital:
            case CmzParameterMode.List:
            case CmzParameterMode.Equals:
                model = ParameterMode.Equals;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(parameterMode), $"Not expected value: {parameterMode}");
        }

        return model;
    }

    /// <summary>
    /// Both ctrlX workbench variants become the same BoschctrlXCORE model, and any value not listed
    /// becomes Empty instead of throwing.
    /// </summary>
    private static TargetSystemModel Map(BridelorCreatorTargetSystemsInternal targetSystem) => targetSystem switch
    {
        BridelorCreatorTargetSystemsInternal.BeckhoffTwinCAT3 => TargetSystemModel.BeckhoffTwinCAT3,
        BridelorCreatorTargetSystemsInternal.BeckhoffTwinCAT3OpcUa => TargetSystemModel.BeckhoffTwinCAT3OpcUa,
        BridelorCreatorTargetSystemsInternal.Bridelor_CtrlX_LogicWorkbench => TargetSystemModel.BoschctrlXCORE,
        BridelorCreatorTargetSystemsInternal.Bridelor_CtrlX_SafeLogicWorkbench => TargetSystemModel.BoschctrlXCORE,
        BridelorCreatorTargetSystemsInternal.KebaDU3x0 => TargetSystemModel.KebaDU3x0,
        BridelorCreatorTargetSystemsInternal.CustomOpcUa => TargetSystemModel.Custom,
        _ => TargetSystemModel.Empty
    };

    /// <summary>
    /// The legacy TwinCAT type names are the PLCopen names; their numbers differ.
    /// </summary>
    private static PlcOpenSimpleDataTypes Map(ParameterTwinCatType type) => type switch
    {
        ParameterTwinCatType.BOOL => PlcOpenSimpleDataTypes.BOOL,
        ParameterTwinCatType.BYTE => PlcOpenSimpleDataTypes.BYTE,
        ParameterTwinCatType.WORD => PlcOpenSimpleDataTypes.WORD,
        ParameterTwinCatType.DWORD => PlcOpenSimpleDataTypes.DWORD,
        ParameterTwinCatType.SINT => PlcOpenSimpleDataTypes.SINT,
        ParameterTwinCatType.USINT => PlcOpenSimpleDataTypes.USINT,
        ParameterTwinCatType.INT => PlcOpenSimpleDataTypes.INT,
        ParameterTwinCatType.UINT => PlcOpenSimpleDataTypes.UINT,
        ParameterTwinCatType.DINT => PlcOpenSimpleDataTypes.DINT,
        ParameterTwinCatType.UDINT => PlcOpenSimpleDataTypes.UDINT,
        ParameterTwinCatType.LINT => PlcOpenSimpleDataTypes.LINT,
        ParameterTwinCatType.ULINT => PlcOpenSimpleDataTypes.ULINT,
        ParameterTwinCatType.REAL => PlcOpenSimpleDataTypes.REAL,
        ParameterTwinCatType.LREAL => PlcOpenSimpleDataTypes.LREAL,
        ParameterTwinCatType.TIME => PlcOpenSimpleDataTypes.TIME,
        ParameterTwinCatType.STRING => PlcOpenSimpleDataTypes.STRING,
        _ => PlcOpenSimpleDataTypes.UNKNOWN
    };
}
