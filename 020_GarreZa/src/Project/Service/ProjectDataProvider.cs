/*
 * Builds an in-memory project snapshot by reading each stored item through its own service.
 * GetProjectFromStorage walks every plant node in the loaded configuration, then each plant's
 * hardware zones, each zone's sequences and each sequence's collections, and finally adds
 * project-wide settings. A second, synchronous pass over the loaded hardware zones resolves
 * cross-sequence links between sender and receiver steps and sorts out broken, unused and multiply
 * used ones. The three GetFromStorage overloads rebuild the whole project and then search it for
 * one plant, hardware zone or sequence. Between calls the class holds only the injected services
 * and the logger.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Result;
using GarreZa.Driver;
using GarreZa.Driver.Services;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Model.Services;
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Validation;

namespace GarreZa.Project.Service
{
    [Synchronize]
    internal class ProjectDataProvider : IProjectDataProvider, ISharedService
    {
        /// <summary>
        /// Written to only when GetProjectFromStorage catches an exception while loading.
        /// </summary>
        private readonly ILog _log = Log.Create<ProjectDataProvider>();

        /// <summary>
        /// Each service reads one kind of stored item by its id. All are assigned once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly IPlantInfoService _plantInfoService;
        private readonly IHardwareZoneInfoService _hardwareZoneInfoService;
        private readonly ICmzService _cmzService;
        private readonly IParameterService _parameterService;
        private readonly ISequenceInfoService _sequenceInfoService;
        private readonly IStepService _stepService;
        private readonly IZoneService _zoneService;
        /// <summary>
        /// Despite the field name, this is the function instance service, and GetSequence uses it
        /// to load a sequence's function instance collection.
        /// </summary>
        private readonly IFunctionInstanceService _driverInstanceService;
        private readonly IFunctionLibraryTemplateService _driverTemplateService;
        private readonly ILogicDiagramService _logicDiagramService;
        private readonly IZoneInterlockService _zoneInterlockService;
        private readonly IZoneOperandService _zoneOperandService;
        private readonly INotesService _notesService;
        private readonly IGenerationsSettingsService _generationsSettingsService;
        private readonly ITargetSystemInfoService _targetSystemInfoService;
        private readonly IHmiInfoService _hmiInfoService;
        private readonly IImageService _imageService;
        private readonly IParameterListService _parameterListService;
        private readonly ILocalizationService _localizationService;
        private readonly IFunctionReferenceProjectService _functionReferenceProjectService;
        private readonly IGroupInfoService _groupInfoService;
        private readonly IFunctionCompositionInstanceService _functionCompositionInstanceService;

        /// <summary>
        /// Stores each dependency exactly as it is passed in and does no loading of its own, so all
        /// storage access happens later, inside the async methods.
        /// </summary>
        public ProjectDataProvider(IPlantInfoService plantInfoService, IHardwareZoneInfoService hardwareZoneInfoService,
            ICmzService cmzService, IParameterService parameterService, ISequenceInfoService sequenceInfoService,
            IStepService stepService, IZoneService zoneService, IFunctionInstanceService driverInstanceService,
            IFunctionLibraryTemplateService driverTemplateService, ILogicDiagramService logicDiagramService,
            IZoneInterlockService zoneInterlockService, IZoneOperandService zoneOperandService, INotesService notesService,
            IGenerationsSettingsService generationsSettingsService, ITargetSystemInfoService targetSystemInfoService,
            IHmiInfoService hmiInfoService, IImageService imageService, IParameterListService parameterListService,
            ILocalizationService localizationService, IFunctionReferenceProjectService functionReferenceProjectService,
            IGroupInfoService groupInfoService, IFunctionCompositionInstanceService functionCompositionInstanceService)
        {
            _plantInfoService = plantInfoService;
            _hardwareZoneInfoService = hardwareZoneInfoService;
            _cmzService = cmzService;
            _parameterService = parameterService;
            _sequenceInfoService = sequenceInfoService;
            _stepService = stepService;
            _zoneService = zoneService;
            _driverInstanceService = driverInstanceService;
            _driverTemplateService = driverTemplateService;
            _logicDiagramService = logicDiagramService;
            _zoneInterlockService = zoneInterlockService;
            _zoneOperandService = zoneOperandService;
            _notesService = notesService;
            _generationsSettingsService = generationsSettingsService;
            _targetSystemInfoService = targetSystemInfoService;
            _hmiInfoService = hmiInfoService;
            _imageService = imageService;
            _parameterListService = parameterListService;
            _localizationService = localizationService;
            _functionReferenceProjectService = functionReferenceProjectService;
            _groupInfoService = groupInfoService;
            _functionCompositionInstanceService = functionCompositionInstanceService;
        }

        /// <summary>
        /// Entry point for loading. Any exception thrown anywhere in the try block becomes one
        /// error issue, and the partly filled project is still returned with it. If a later step
        /// fails, the plants may already be loaded while GenerationSettings and the fields after it
        /// stay unset, so callers must check the issues before trusting the value.
        /// </summary>
        public async Task<OperationResult<BridelorProject>> GetProjectFromStorage(
            LoadedProjectInfo loadedProjectInfo)
        {
            BridelorProject bridelorProject = new BridelorProject();
            // This list stays empty on success and holds at most one entry, which is added by the
            // catch block.
            var issues = new List<Issue>();

            try
            {
                bridelorProject.Name = loadedProjectInfo.ProjectConfiguration.Name;
                bridelorProject.Plants = new List<ProjectItemCollectionPlant>();

                // Plant nodes come from the configuration tree, and each node's instance Guid is
                // wrapped into a PlantId for the lookup.
                var nodes = loadedProjectInfo.ProjectConfiguration.FindNodes(WellKnownProjectItemTypes.PlantInfo);
                foreach (var node in nodes)
                {
                    var plantInfo = await _plantInfoService.Get(new PlantId(node.ItemInfo.InstanceId.Guid));
                    // Loaded once per plant and reused for both HardwareZones and the
                    // cross-sequence analysis below, so both describe the same data.
                    var plantHwZones = await GetHwZones(plantInfo.HwZoneIds);

                    // ProjectVariables is computed by GetProjectVariables, which reloads every
                    // plant in the project. Each plant item therefore gets the variables of all
                    // plants, not only its own. With two plants, that is three full walks of the
                    // plant data. The function reference lists are keyed by the configuration id,
                    // so every plant also receives the same lists. Notes is always left as an
                    // empty list here.
                    var item = new ProjectItemCollectionPlant
                    {
                        PlantInfo = plantInfo,
                        Notes = new List<NotesDto>(),
                        ProjectVariables = await GetProjectVariables(loadedProjectInfo),
                        ParameterCollection = await GetParameterCollections(plantInfo.ParameterCollectionIds, _parameterService),
                        CmzCollection = await GetCmzCollections(plantInfo.CmzCollectionIds, _cmzService),
                        HardwareZones = plantHwZones,
                        FunctionReferences = await GetFunctionReferences(loadedProjectInfo.ProjectConfiguration.Id),
                        FunctionLiteReferences = await GetFunctionLiteReferences(loadedProjectInfo.ProjectConfiguration.Id),
                        FunctionStructsReferences = await GetPlantFunctionStructs(loadedProjectInfo.ProjectConfiguration.Id),
                        FunctionCompositionReferences = await GetPlantFunctionCompositions(loadedProjectInfo.ProjectConfiguration.Id),
                        FunctionInterfaceReferences = await GetPlantFunctionInterfaces(loadedProjectInfo.ProjectConfiguration.Id),
                        CrossSequenceInfosPlant = await GetCrossSequenceInfosPlant(plantHwZones),
                        GroupInfos = await GetGroupInfos(plantInfo.GroupInfoCollectionIds, _groupInfoService),
                    };

                    // Plants are added in the order FindNodes returns their nodes.
                    bridelorProject.Plants.Add(item);
                }

                // Each of the next four helpers takes the first stored entry and throws when none
                // exist. Because they run in this order, a missing generation setting stops the
                // target system, HMI, image and localization data from loading at all.
                bridelorProject.GenerationSettings = await GetGenerationSettings();
                bridelorProject.TargetSystemInfo = await GetTargetSystemInfo();
                bridelorProject.HmiInfo = await GetHmiInfo();
                bridelorProject.ImageDescriptions = await GetImageDescriptions();
                var localizationCollections = await _localizationService.GetAll();
                // Unlike the helpers above, an empty localization result does not throw;
                // Localizations just stays null.
                bridelorProject.Localizations = localizationCollections.FirstOrDefault();

            }
            catch (System.Exception e)
            {
                // The exception and its stack go to the log. The issue added below carries only a
                // fixed message and the well-known invalid-project issue id.
                _log.Error("Error during load Project Data.", e);
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueProjectIsNotValid, "Error during load Project Data.");
                issues.Add(issue);
            }

            return OperationResult<BridelorProject>.Create(bridelorProject,issues);
        }

        /// <summary>
        /// Gathers the receiver sequence variables for the whole project. For each plant node it
        /// reloads the plant and its hardware zones, hands them to
        /// CrossSequencePlantCodeInfoHelper.GetPlantCodeInfo, and appends the values of
        /// ReceiverSequenceVariables. Results are concatenated in plant order with no merging, so
        /// equal entries from different plants both remain.
        /// </summary>
        public async Task<List<ProjectVariableDescription>> GetProjectVariables(LoadedProjectInfo loadedProjectInfo)
        {
            var variables = new List<ProjectVariableDescription>();

            var allPlantNodes = loadedProjectInfo.ProjectConfiguration.FindNodes(WellKnownProjectItemTypes.PlantInfo);

            foreach (var plantNode in allPlantNodes)
            {
                 var plantInfo = await _plantInfoService.Get(new PlantId(plantNode.ItemInfo.InstanceId.Guid));
                 var plantHwZones = await GetHwZones(plantInfo.HwZoneIds);
                 var crossSequencePlantCodeInfo = CrossSequencePlantCodeInfoHelper.GetPlantCodeInfo(plantHwZones);

                 var receiverVariables = crossSequencePlantCodeInfo.ReceiverSequenceVariables.Values.ToList();
                 variables.AddRange(receiverVariables);
            }

            return variables;
        }

        /// <summary>
        /// Runs in two passes over the same hardware zones. The first pass indexes every step by id
        /// along with its sequence and hardware zone names. The second follows each sender setter
        /// to its getter, its connected receiver and the receiver's mapped step. No storage is
        /// touched, so the work completes synchronously and is wrapped in a finished task.
        /// </summary>
        private Task<ProjectItemCrossSequenceInfosPlant> GetCrossSequenceInfosPlant(List<ProjectItemCollectionHwInfo> hwzs)
        {
            

            var allPlantCrossSequenceInfos = new List<ProjectItemCrossSequenceInfo>();
            var allSenderWithWrongConnections = new List<StepDto>();
            // Every step from every sequence, keyed by id, so links can be resolved across
            // hardware zones and sequences.
            var allStepDtos = new Dictionary<Bridelor.Project.Model.Ids.StepId, StepDto>();
            var allHwzNames = new Dictionary<Bridelor.Project.Model.Ids.StepId, string>();
            var allSequenceNames = new Dictionary<Bridelor.Project.Model.Ids.StepId, string>();
            // Holds only the steps of type CrossSequenceReceiverGetter. After the link pass, these
            // are compared against the receivers that were actually reached.
            var allGetter = new Dictionary<Bridelor.Project.Model.Ids.StepId, StepDto>();
            var allZoneDtos = new Dictionary<Bridelor.Project.Model.Ids.ZoneId, ZoneDto>();
            var alreadyUsedGetterIds = new HashSet<Bridelor.Project.Model.Ids.StepId>(); //helper since multiple receivers point to the same getter not allowed
            var allNotUsedGetter = new Dictionary<Bridelor.Project.Model.Ids.StepId, StepDto>();
            // Receivers reached by more than one valid sender, each stored once.
            var allAlreadyUsedReceivers = new Dictionary<Bridelor.Project.Model.Ids.StepId, StepDto>();

            foreach (var plantHardwareDto in hwzs)
            {
                foreach (var sequence in plantHardwareDto.Sequences)
                {
                    foreach (var step in sequence.StepCollection.Steps)
                    {
                        // If a step id appears more than once, the first sequence and hardware
                        // zone seen keep the name entry.
                        if (!allSequenceNames.ContainsKey(step.Id))
                        {
                            allSequenceNames[step.Id] = sequence.SequenceInfo.Name;
                        }

                        if (!allHwzNames.ContainsKey(step.Id))
                        {
                            allHwzNames[step.Id] = plantHardwareDto.HardwareZoneInfo.Name;
                        }

                        if (step.StepType == StepType.CrossSequenceReceiverGetter)
                        {
                            // Unlike the other maps, this one uses plain assignment, so for a
                            // repeated id the last step seen wins.
                            allGetter[step.Id] = step;
                        }

                        if (!allStepDtos.ContainsKey(step.Id))
                        {
                            allStepDtos[step.Id] = step;
                        }
                    }

                    foreach (var zoneDto in sequence.ZoneCollection.Zones)
                    {
                        if (!allZoneDtos.ContainsKey(zoneDto.Id))
                        {
                            allZoneDtos[zoneDto.Id] = zoneDto;
                        }
                    }
                }
            }

            foreach (var plantHardwareDto in hwzs)
            {
                foreach (var sequence in plantHardwareDto.Sequences)
                {
                    foreach (var senderStepDto in sequence.StepCollection.Steps)
                    {
                        // Only sender setter steps start a link; every other step type is skipped
                        // in this pass.
                        if (senderStepDto.StepType != StepType.CrossSequenceSenderSetter)
                        {
                            continue;
                        }

                        // The sender's Mapped step, its sender getter, and its connected receiver
                        // must all exist somewhere in the plant. Otherwise the sender is recorded
                        // as wrongly connected and produces no link info.
                        if (!allStepDtos.ContainsKey(senderStepDto.Id) || !allStepDtos.ContainsKey(senderStepDto.SpecificInfo.Mapped) || !allStepDtos.ContainsKey(senderStepDto.SpecificInfo.CrossSequenceConnectedReceiver))
                        {
                            allSenderWithWrongConnections.Add(senderStepDto);
                            continue;
                        }

                        var sender = allStepDtos[senderStepDto.Id];
                        var senderGetter = allStepDtos[senderStepDto.SpecificInfo.Mapped];
                        var receiver = allStepDtos[senderStepDto.SpecificInfo.CrossSequenceConnectedReceiver];

                        // The receiver itself must also map to a known step. Example: sender S
                        // with Mapped G1 and receiver R, where R.Mapped is G2. If G2 is missing, S
                        // lands in SenderWithWrongConnections.
                        if (!allStepDtos.ContainsKey(receiver.SpecificInfo.Mapped))
                        {
                            allSenderWithWrongConnections.Add(senderStepDto);
                            continue;
                        }

                        var receiverGetter = allStepDtos[receiver.SpecificInfo.Mapped];

                        // Continuing the example, SenderSetter is S, SenderGetter is G1,
                        // ReceiverSetter is G2 (the receiver's mapped step) and ReceiverGetter is
                        // R itself. The receiver's names come from the index maps, because the
                        // receiver may live in a different hardware zone or sequence than the
                        // sender.
                        var plantCrossSequenceInfo = new ProjectItemCrossSequenceInfo
                        {
                            SenderHardwareZoneName = plantHardwareDto.HardwareZoneInfo.Name,
                            SenderSequenceName = sequence.SequenceInfo.Name,
                            SenderStepName = senderStepDto.Name,

                            SenderSetterStepId = sender.Id,
                            SenderGetterStepId = senderGetter.Id,
                            
                            SenderSetterSystemZoneId = sender.SpecificInfo.ZoneCrossSequenceSenderSetter,
                            SenderGetterSystemZoneId = senderGetter.SpecificInfo.ZoneCrossSequenceSenderGetter,

                            ReceiverHardwareZoneName = allHwzNames[receiver.Id],
                            ReceiverSequenceName = allSequenceNames[receiver.Id],
                            ReceiverStepName = receiver.Name,

                            ReceiverSetterStepId = receiverGetter.Id,
                            ReceiverGetterStepId = receiver.Id,

                            ReceiverSetterSystemZoneId = receiverGetter.SpecificInfo.ZoneCrossSequenceReceiverSetter,
                            ReceiverGetterSystemZoneId = receiver.SpecificInfo.ZoneCrossSequenceReceiverGetter
                        };

                        // The link is kept even when its receiver is already in use, so a
                        // duplicate shows up both here and in MultipleUsedReceiver.
                        allPlantCrossSequenceInfos.Add(plantCrossSequenceInfo);
                        //check if getter is already use by another receiver
                        if (alreadyUsedGetterIds.Contains(receiver.Id))
                        {
                            // The first sender that reaches a receiver registers its id, and the
                            // next one marks it as multiply used. Example: senders A, B and C all
                            // target R. A adds R to the used set, B adds R to this map, and C
                            // finds R already there and adds nothing more.
                            if (!allAlreadyUsedReceivers.ContainsKey(receiver.Id))
                            {
                                allAlreadyUsedReceivers.Add(receiver.Id, receiver);
                            }
                        }
                        else
                        {
                            alreadyUsedGetterIds.Add(receiver.Id);
                        }

                    }

                }
            }

            // Any receiver getter step that no valid sender reached is reported as unused. A
            // receiver targeted only by senders that failed the checks above also counts as
            // unused.
            foreach (var getter in allGetter)
            {
                if (!alreadyUsedGetterIds.Contains(getter.Key))
                {
                    allNotUsedGetter.Add(getter.Key, getter.Value);
                }

            }

            // The result property names differ from the local names. NotUsedReceiver comes from
            // the unused getter map, and MultipleUsedReceiver comes from the already used
            // receivers. The name maps let consumers turn any step id into its hardware zone and
            // sequence names.
            var result = new ProjectItemCrossSequenceInfosPlant
            {
                AllHwzNames = allHwzNames,
                AllSequenceNames = allSequenceNames,
                NotUsedReceiver = allNotUsedGetter,
                MultipleUsedReceiver = allAlreadyUsedReceivers,
                PlantCrossSequences = allPlantCrossSequenceInfos,
                SenderWithWrongConnections = allSenderWithWrongConnections
            };

            return Task.FromResult(result);
        }

        /// <summary>
        /// Loads the plant's group info collections in id order and drops any id for which the
        /// service returns null. The cmz and parameter helpers, by contrast, add whatever they
        /// receive.
        /// </summary>
        private async Task<List<GroupInfoCollectionDto>> GetGroupInfos(IReadOnlyList<GroupInfoCollectionId> groupInfoCollectionIds, IGroupInfoService groupInfoService)
        {
            var groupInfos = new List<GroupInfoCollectionDto>();
            foreach (var id in groupInfoCollectionIds)
            {
                var groupInfoCollectionDto = await groupInfoService.Get(id);
                if (groupInfoCollectionDto != null)
                {
                    groupInfos.Add(groupInfoCollectionDto);
                }
            }

            return groupInfos;
        }

        /// <summary>
        /// Rebuilds the whole project on every call and then returns the first plant whose id
        /// matches. Issues from the load are not examined, so a plant that failed to load ends in
        /// the ArgumentException below.
        /// </summary>
        public async Task<ProjectItemCollectionPlant> GetFromStorage(LoadedProjectInfo loadedProjectInfo, PlantId id)
        {
            var project = await GetProjectFromStorage(loadedProjectInfo);

            foreach (var plant in project.Value.Plants)
            {
                if (plant.PlantInfo.Id.Equals(id))
                {
                    return plant;
                }
            }

            throw new System.ArgumentException($"Item not found (id={id})");
        }

        /// <summary>
        /// Same full reload, then searches hardware zones plant by plant and returns the first zone
        /// whose id matches.
        /// </summary>
        public async Task<ProjectItemCollectionHwInfo> GetFromStorage(LoadedProjectInfo loadedProjectInfo, HardwareZoneId id)
        {
            var project = await GetProjectFromStorage(loadedProjectInfo);

            foreach (var plant in project.Value.Plants)
            {
                foreach (var hwZone in plant.HardwareZones)
                {
                    if (hwZone.HardwareZoneInfo.Id.Equals(id))
                    {
                        return hwZone;
                    }
                }
            }

            throw new System.ArgumentException($"Item not found (id={id})");
        }

        /// <summary>
        /// Searches sequences three levels deep (plant, hardware zone, sequence) and returns the
        /// first match in load order.
        /// </summary>
        public async Task<ProjectItemCollectionSequence> GetFromStorage(LoadedProjectInfo loadedProjectInfo, SequenceId id)
        {
            var project = await GetProjectFromStorage(loadedProjectInfo);

            foreach (var plant in project.Value.Plants)
            {
                foreach (var hwZone in plant.HardwareZones)
                {
                    foreach (var seqDto in hwZone.Sequences)
                    {
                        if (seqDto.SequenceInfo.Id.Equals(id))
                        {
                            return seqDto;
                        }
                    }
                }
            }

            throw new System.ArgumentException($"Item not found (id={id})");
        }
        /// <summary>
        /// This and the next four helpers each forward the project configuration id to the function
        /// reference project service. They return one list per call that every plant shares by
        /// value.
        /// </summary>
        private async Task<List<FunctionTemplateDto>> GetFunctionReferences(ProjectConfigurationId id)
        {
            return await _functionReferenceProjectService.GetAllTemplates(id);
        }

        private async Task<List<FunctionTemplateDto>> GetFunctionLiteReferences(ProjectConfigurationId id)
        {
            return await _functionReferenceProjectService.GetAllFunctionLiteTemplates(id);
        }

        private async Task<List<FunctionStructDto>> GetPlantFunctionStructs(ProjectConfigurationId id)
        {
            return await _functionReferenceProjectService.GetAllFunctionStructs(id);
        }

        private async Task<List<FunctionInterfaceDto>> GetPlantFunctionInterfaces(ProjectConfigurationId id)
        {
            return await _functionReferenceProjectService.GetAllFunctionInterfaces(id);
        }

        private async Task<List<FunctionCompositionDto>> GetPlantFunctionCompositions(ProjectConfigurationId id)
        {
            return await _functionReferenceProjectService.GetAllCompositions(id);
        }

        /// <summary>
        /// Only the first stored collection is used and any further entries are ignored. An empty
        /// result throws ArgumentException, which GetProjectFromStorage turns into its load issue.
        /// </summary>
        private async Task<ImageDescriptionCollectionDto> GetImageDescriptions()
        {
            var imageDescription = await _imageService.GetAll();
            if (imageDescription.Any())
            {
                return imageDescription.First();
            }

            throw new System.ArgumentException("ImageDescriptionCollectionDto's cannot be empty or null.");
        }

        /// <summary>
        /// Same first-or-throw rule as the image descriptions, applied to HMI info.
        /// </summary>
        private async Task<HmiInfoDto> GetHmiInfo()
        {
            var hmiInfo = await _hmiInfoService.GetAll();
            if (hmiInfo.Any())
            {
                return hmiInfo.First();
            }

            throw new System.ArgumentException("HmiInfoDto's cannot be empty or null.");
        }

        /// <summary>
        /// Same first-or-throw rule, applied to target system info.
        /// </summary>
        private async Task<TargetSystemInfoDto> GetTargetSystemInfo()
        {
            var targetSystemInfos = await _targetSystemInfoService.GetAll();
            if (targetSystemInfos.Any())
            {
                return targetSystemInfos.First();
            }

            throw new System.ArgumentException("TargetSystemInfoDto's cannot be empty or null.");
        }

        /// <summary>
        /// Same first-or-throw rule. This is the first of the project-wide reads in
        /// GetProjectFromStorage, so an empty result here skips all of the others.
        /// </summary>
        private async Task<GenerationSettingsDto> GetGenerationSettings()
        {
            var setting = await _generationsSettingsService.GetAll();
            if (setting.Any())
            {
                return setting.First();
            }

            throw new System.ArgumentException("GenerationSettingsDto's cannot be empty or null.");
        }

        /// <summary>
        /// Awaits each zone one after another and keeps the order of the ids. An exception from any
        /// one zone ends the whole call.
        /// </summary>
        private async Task<List<ProjectItemCollectionHwInfo>> GetHwZones(IEnumerable<HardwareZoneId> hwZoneIds)
        {
            var hwzones = new List<ProjectItemCollectionHwInfo>();
            foreach (var hwZoneId in hwZoneIds)
            {
                var hwZone = await GetHwZone(hwZoneId);
                hwzones.Add(hwZone);
            }

            return hwzones;
        }

        /// <summary>
        /// A hardware zone can own several parameter and cmz collections, held as id lists, while a
        /// sequence refers to exactly one of each.
        /// </summary>
        private async Task<ProjectItemCollectionHwInfo> GetHwZone(HardwareZoneId hwZoneId)
        {
            var hwZoneInfo = new ProjectItemCollectionHwInfo();

            var hwZInfo = await _hardwareZoneInfoService.Get(hwZoneId);
            hwZoneInfo.HardwareZoneInfo = hwZInfo;
            hwZoneInfo.ParameterCollection = await GetParameterCollections(hwZInfo.ParameterCollectionIds, _parameterService);
            hwZoneInfo.CmzCollection = await GetCmzCollections(hwZInfo.CmzCollectionIds, _cmzService);

            var sequences = await GetSequences(hwZInfo.SequenceIds);
            hwZoneInfo.Sequences = sequences;

            return hwZoneInfo;
        }

        /// <summary>
        /// Sequences are loaded one at a time in id order, each fully populated by GetSequence
        /// before the next starts.
        /// </summary>
        private async Task<List<ProjectItemCollectionSequence>> GetSequences(IEnumerable<SequenceId> sequenceIds)
        {
            var sequences = new List<ProjectItemCollectionSequence>();
            foreach (var sequenceId in sequenceIds)
            {
                var sequence = await GetSequence(sequenceId);
                sequences.Add(sequence);
            }

            return sequences;
        }

        /// <summary>
        /// Fills one sequence item by fetching each collection through the id stored on its
        /// sequence info. Notes are loaded one per note id in the stored order, and no nulls are
        /// filtered out.
        /// </summary>
        private async Task<ProjectItemCollectionSequence> GetSequence(SequenceId sequenceId)
        {
            var sequence = new ProjectItemCollectionSequence();

            var seq = await _sequenceInfoService.Get(sequenceId);
            sequence.SequenceInfo = seq;

            sequence.ParameterCollection = await _parameterService.Get(seq.ParameterCollectionId);

            sequence.ParameterListCollection = await _parameterListService.Get(seq.ParameterListCollectionId);

            sequence.CmzCollection = await _cmzService.Get(seq.CmzCollectionId);

            var notes = new List<NotesDto>();
            foreach (var sqId in seq.Notes)
            {
                var note =  await _notesService.Get(sqId);
                notes.Add(note);
            }
            sequence.Notes = notes;

            sequence.StepCollection = await _stepService.Get(seq.StepCollectionId);
            sequence.ZoneCollection = await _zoneService.Get(seq.ZoneCollectionId);
            sequence.ZoneOperandCollection = await _zoneOperandService.Get(seq.ZoneOperandCollectionId);
            sequence.LogicDiagram = await _logicDiagramService.Get(seq.LogicDiagramId);
            sequence.InterlockCollection = await _zoneInterlockService.Get(seq.InterlockCollectionId);
            // The group collection is optional. When its id does not exist in storage,
            // GroupCollection keeps its default value instead of failing the load.
            if (await _groupInfoService.Exists(seq.GroupCollectionId))
            {
                sequence.GroupCollection = await _groupInfoService.Get(seq.GroupCollectionId);
            }
            sequence.FunctionInstanceCollection = await _driverInstanceService.Get(seq.FunctionInstanceCollectionId);
            sequence.FunctionCompositionInstanceCollection = await _functionCompositionInstanceService.Get(seq.FunctionCompositionInstanceCollectionId);

            // Plain settings are copied straight from the sequence info onto the item, so
            // consumers can read them without going through SequenceInfo.
            sequence.InterlockStored = seq.InterlockStored;
            sequence.StepTimeMonitoringPersistent = seq.StepTimeMonitoringPersistent;
            sequence.IsExcluded = seq.IsExcluded;
            sequence.MonitoringBufferLength = seq.MonitoringBufferLength;
            sequence.SaveInterlockMessages = seq.SaveInterlockMessages;
            sequence.StepTimeMonitoringDigits = seq.StepTimeMonitoringDigits;

            return sequence;
        }

        /// <summary>
        /// Adds exactly one entry per id, in id order, with no null check, so the list length
        /// always equals the number of ids.
        /// </summary>
        private async Task<List<CmzCollectionDto>> GetCmzCollections(IEnumerable<CmzCollectionId> collectionIds, ICmzService service)
        {
            var foundCollections = new List<CmzCollectionDto>();
            foreach (var cmzCollectionId in collectionIds)
            {
                var collectionDto = await service.Get(cmzCollectionId);
                foundCollections.Add(collectionDto);
            }

            return foundCollections;
        }

        /// <summary>
        /// Same shape as the cmz helper: one entry per parameter collection id, in order, with
        /// nothing filtered out.
        /// </summary>
        private async Task<List<ParameterCollectionDto>> GetParameterCollections(IEnumerable<ParameterCollectionId> collectionIds, IParameterService service)
        {
            var foundCollections = new List<ParameterCollectionDto>();
            foreach (var paramCollectionId in collectionIds)
            {
                var collectionDto = await service.Get(paramCollectionId);
                foundCollections.Add(collectionDto);
            }

            return foundCollections;
        }
    }
}
