/*
 * Reads both exported files on construction and on every Reload, then answers queries over them:
 * the plants, hardware zones and sequences with their CMZ, zone and parameter collections, plus
 * the settings, languages and users. Parameter groups come from parameter sections, and for
 * sequences also from zone group names. Process value queries rebuild the value tree from the
 * definitions and settings and pick the nodes in scope. They then read current values once through
 * the polling service, or the last day of samples through the history service.
 */
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Common.Authentication;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Server.ProcessValue;
using GarreZa.Hmi.Server.ProcessValue.Model;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Cmz.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.ProjectItems;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Plant.Model;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Model;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl.TestValuesForDemo;
using Newtonsoft.Json;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

/// <summary>
/// The project the studio exported into the ProjectData folder: selmoproject.json (plants, HMI
/// settings, languages, users) and processValueDefinitions.json (the controller variables). A file
/// that is missing gives an empty project or definition.
/// </summary>
public class ProjectService : IProjectService
{
    public const string ProjectFileName = "selmoproject.json";
    public const string ProcessValueDefinitionsFileName = "processValueDefinitions.json";

    private readonly string _projectDataFolder;
    private readonly IHistoryProcessValueService _historyService;
    private readonly IProcessValuePollingService _pollingService;
    /// <summary>
    /// Both start empty so the getters return an object even before a file is read; Reload replaces
    /// both.
    /// </summary>
    private VelreNiaProject _project = new();
    private ProcessValuesPlantDefinition _definitions = new();

    public ProjectService(string projectDataFolder, IHistoryProcessValueService historyService, IProcessValuePollingService pollingService)
    {
        _projectDataFolder = projectDataFolder;
        _historyService = historyService;
        _pollingService = pollingService;
        Reload();
    }

    public VelreNiaProject GetProject() => _project;

    public ProcessValuesPlantDefinition GetProcessValueDefinitions() => _definitions;

    public void Reload()
    {
        // A missing file, or one holding the JSON literal null, gives an empty object; malformed
        // JSON throws.
        _project = Read<VelreNiaProject>(ProjectFileName) ?? new VelreNiaProject();
        _definitions = Read<ProcessValuesPlantDefinition>(ProcessValueDefinitionsFileName) ?? new ProcessValuesPlantDefinition();
    }

    private T? Read<T>(string fileName)
    {
        var path = Path.Combine(_projectDataFolder, fileName);
        // Replace makes lists from the file overwrite property initialisers instead of being
        // appended to them. Without it, LanguageLcidCodes would keep its default 1033 and then add
        // the file's codes.
        return File.Exists(path)
            ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace })
            : default;
    }

    /// <summary>One collection per process value, holding what was recorded of it in the last day.</summary>
    public List<ProcessInfoDataCollection> GetTestProcessInfoCollections()
    {
        var infos = this.GetAllProcessValueInfos();
        // Waits for the history call synchronously. A result without Value gives no samples, so
        // every collection comes back empty.
        var samples = _historyService.GetValues(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now, infos.ToArray()).GetAwaiter().GetResult().Value ?? [];
        return infos.Select(info => new ProcessInfoDataCollection
        {
            processValue = info,
            processInfoValues = samples.Where(s => s.ProcessValueId == info.Id).ToList()
        }).ToList();
    }

    /// <summary>
    /// Searches every plant's hardware zones for sequences whose Guid matches; each matching
    /// sequence node is scanned for value infos.
    /// </summary>
    public Task<List<TestProcessValueInfo>> GetProcessValues(SequenceId id) =>
        ReadValues(GetProcessValueInfos(plant => plant.HardwareZones.Values.SelectMany(zone => zone.Sequences)
            .Where(sequence => sequence.Key.Guid == id.Guid).Select(sequence => sequence.Value)));

    public Task<List<TestProcessValueInfo>> GetProcessValues(HardwareZoneId id) =>
        ReadValues(GetProcessValueInfos(plant => plant.HardwareZones.Where(zone => zone.Key.Guid == id.Guid).Select(zone => zone.Value)));

    public Task<List<TestProcessValueInfo>> GetProcessValues(PlantId id) =>
        ReadValues(GetProcessValueInfos(plant => [plant]));

    /// <summary>
    /// Builds the value tree anew on each call. It reads every public property of each node in
    /// scope and keeps values that are IProcessValueInfo; an info reached through several nodes is
    /// kept once, at its first occurrence.
    /// </summary>
    private List<IProcessValueInfo> GetProcessValueInfos(Func<GarreZa.Hmi.Common.BridelorProject.ProcessValue.ProcessValuesPlant, IEnumerable<object>> scope)
    {
        var plant = GarreZa.Hmi.Common.BridelorProject.ProcessValue.HmiProcessValueHelper.GenerateProcessValues(_definitions, GetHmiSettings());
        return scope(plant).SelectMany(node => node.GetType().GetProperties()
                .Select(p => p.GetValue(node)).OfType<IProcessValueInfo>())
            .DistinctBy(info => info.Id).ToList();
    }

    /// <summary>The values with what the controller holds for them now; a failed read leaves them empty.</summary>
    private async Task<List<TestProcessValueInfo>> ReadValues(List<IProcessValueInfo> infos)
    {
        var result = infos.Select(info => new TestProcessValueInfo { ValueInfo = info }).ToList();
        // With no infos, nothing is registered with the polling service and the empty list is
        // returned.
        if (infos.Count == 0)
        {
            return result;
        }

        // Registers, reads once and unregisters again, so each call polls only its own values.
        var registration = Calsavex.Connectivity.Service.ValuesConnectionRegistration.Create(infos.ToArray());
        _pollingService.RegisterValues(registration);
        var values = await _pollingService.GetValues(registration.Id);
        _pollingService.UnRegisterValues(registration.Id);
        foreach (var entry in result)
        {
            // A value missing from the reply, or a reply without Value, leaves that entry's Value
            // null.
            if (values.Value?.ProcessValues.TryGetValue(entry.ValueInfo.Id, out var value) == true)
            {
                entry.Value = value.Value;
            }
        }
        return result;
    }

    public HmiSettings GetHmiSettings() => _project.Settings;

    /// <summary>
    /// The order is plant collections, then each hardware zone's collections, then each sequence's
    /// collection that isn't null, all flattened into one list.
    /// </summary>
    public List<CmzDto> GetAllCmzs() =>
        _project.Plants.SelectMany(plant => plant.CmzCollection ?? [])
            .Concat(HardwareZones.SelectMany(zone => zone.CmzCollection))
            .Concat(Sequences.Select(sequence => sequence.CmzCollection).OfType<CmzCollectionDto>())
            .SelectMany(collection => collection.Cmzs).ToList();

    public string GetDefaultLanguageLcidCode() => _project.DefaultLanguageLcidCode;

    public IList<string> GetLanguageLcidCodes() => _project.LanguageLcidCodes;

    /// <summary>
    /// An unknown sequence gives an empty list. The sequence's parameter sections come before its
    /// zone group names.
    /// </summary>
    public List<string> GetAllGroupsForSequence(SequenceId sequenceId) =>
        Groups(FindSequence(sequenceId.Guid)?.ParameterCollection is { } parameters ? parameters.Parameters : [],
            FindSequence(sequenceId.Guid)?.ZoneCollection?.Zones.Select(zone => zone.GroupName) ?? []);

    /// <summary>
    /// Group names are compared exactly and case-sensitively; an unknown sequence or a missing zone
    /// collection gives an empty list.
    /// </summary>
    public List<ZoneDto> GetZonesForGroup(Guid SequenceId, string _currentGroup) =>
        FindSequence(SequenceId)?.ZoneCollection?.Zones.Where(zone => zone.GroupName == _currentGroup).ToList() ?? [];

    public List<ParameterDto> GetParametersForGroup(SequenceId SequenceId, string _currentGroup) =>
        InGroup(FindSequence(SequenceId.Guid)?.ParameterCollection?.Parameters ?? [], _currentGroup);

    public List<ParameterDto> GetParametersForGroup(HardwareZoneId hardwareZoneId, string _currentGroup) =>
        InGroup(HardwareZoneParameters(hardwareZoneId), _currentGroup);

    public List<ParameterDto> GetParametersForGroup(PlantId plantId, string _currentGroup) =>
        InGroup(PlantParameters(plantId), _currentGroup);

    /// <summary>
    /// Only parameter sections count here. Example: the sections A, null, B, A give [A, B].
    /// </summary>
    public List<string> GetAllGroupsForHardwareZone(HardwareZoneId hardwareZoneId) => Groups(HardwareZoneParameters(hardwareZoneId), []);

    public List<string> GetAllGroupsForPlant(PlantId plantId) => Groups(PlantParameters(plantId), []);

    public List<HmiUser> GetUserList() => _project.Users;

    /// <summary>
    /// A plant whose HardwareZones is null contributes no zones.
    /// </summary>
    private IEnumerable<ProjectItemCollectionHwInfo> HardwareZones =>
        _project.Plants.SelectMany(plant => plant.HardwareZones ?? []);

    private IEnumerable<ProjectItemCollectionSequence> Sequences => HardwareZones.SelectMany(zone => zone.Sequences);

    /// <summary>
    /// The first match by Guid wins, so a later sequence with the same id is never returned.
    /// </summary>
    private ProjectItemCollectionSequence? FindSequence(Guid id) => Sequences.FirstOrDefault(sequence => sequence.SequenceInfo.Id.Guid == id);

    /// <summary>
    /// Every zone carrying the id contributes, so zones with the same id merge their parameters.
    /// </summary>
    private List<ParameterDto> HardwareZoneParameters(HardwareZoneId id) =>
        HardwareZones.Where(zone => zone.HardwareZoneInfo.Id.Guid == id.Guid)
            .SelectMany(zone => zone.ParameterCollection).SelectMany(collection => collection.Parameters).ToList();

    private List<ParameterDto> PlantParameters(PlantId id) =>
        _project.Plants.Where(plant => plant.PlantInfo.Id.Guid == id.Guid)
            .SelectMany(plant => plant.ParameterCollection ?? []).SelectMany(collection => collection.Parameters).ToList();

    /// <summary>The groups are the parameter sections and zone group names, each once, in order.</summary>
    private static List<string> Groups(IEnumerable<ParameterDto> parameters, IEnumerable<string> zoneGroups) =>
        parameters.Select(parameter => parameter.Section).Concat(zoneGroups)
            .Where(group => !string.IsNullOrEmpty(group)).Distinct().ToList();

    /// <summary>
    /// Sections must match exactly and case-sensitively.
    /// </summary>
    private static List<ParameterDto> InGroup(IEnumerable<ParameterDto> parameters, string group) =>
        parameters.Where(parameter => parameter.Section == group).ToList();
}
