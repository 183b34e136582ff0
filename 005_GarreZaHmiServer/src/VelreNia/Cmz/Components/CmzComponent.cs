/*
 * Raises and clears alarms from the CMZ values of the plant, its hardware zones and their
 * sequences. OnInitialized collects those values and maps each value id to its CMZ's Guid. It then
 * registers the values with the polling service and subscribes to its interval. On each interval
 * the values are read, and Update turns a change to true into an added alarm and a change away
 * from true into a removed one. Dispose ends the subscription and the registration.
 */
using Microsoft.AspNetCore.Components;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;
using GarreZa.Hmi.Common.BridelorProject.Cmz;
using GarreZa.Hmi.Common.BridelorProject.ProcessValue;
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.Alarms.Model.Dto;
using GarreZa.Hmi.Server.Alarms.Service;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.VelreNia.Cmz.Components;

/// <summary>
/// Watches the CMZ values of the plant, its hardware zones and sequences: while a CMZ is set its
/// fault stands in the alarm list, with the severity of its kind. Renders nothing.
/// </summary>
public class CmzComponent : ComponentBase, IDisposable
{
    [Inject] private IProjectService _projectService { get; set; } = null!;
    [Inject] private IProcessValuePollingService _pollingService { get; set; } = null!;
    [Inject] private IAlarmService _alarmService { get; set; } = null!;

    /// <summary>
    /// Maps a value id to its CMZ Guid. Update looks up every returned value here, so only values
    /// registered in OnInitialized may come back from a read.
    /// </summary>
    private Dictionary<ProcessValueId, Guid> _cmzOfValue = new();
    private ValuesConnectionRegistration? _registration;
    /// <summary>
    /// CMZs whose alarm is currently in the alarm service. Add and Remove return true only on a
    /// change, so an alarm is added once per rise and removed once per fall.
    /// </summary>
    private readonly HashSet<Guid> _activeCmzs = new();

    protected override void OnInitialized()
    {
        var plant = HmiProcessValueHelper.GenerateProcessValues(_projectService.GetProcessValueDefinitions(), _projectService.GetHmiSettings());
        var cmzValues = plant.Tcmzs
            .Concat(plant.HardwareZones.Values.SelectMany(zone => zone.Tcmzs
                .Concat(zone.Sequences.Values.SelectMany(sequence => sequence.Cmzs))))
            .ToList();
        // When two CMZs share one value, DistinctBy keeps the first, so that value only ever
        // raises the first CMZ's alarm.
        _cmzOfValue = cmzValues.DistinctBy(cmz => cmz.Value.Id).ToDictionary(cmz => cmz.Value.Id, cmz => cmz.Key.Guid);
        if (_cmzOfValue.Count > 0)
        {
            _registration = ValuesConnectionRegistration.Create(cmzValues.Select(cmz => cmz.Value).DistinctBy(info => info.Id).ToArray());
            _pollingService.RegisterValues(_registration);
            _pollingService.OnIntervalElapsed += OnIntervalElapsed;
        }
    }

    private void OnIntervalElapsed(object? sender, EventArgs e)
    {
        _ = InvokeAsync(async () =>
        {
            // _registration is always set when this handler is subscribed. A read with issues is
            // dropped, which leaves the alarms as they were until a read without issues.
            var result = await _pollingService.GetValues(_registration!.Id);
            if (!result.Issues.Any())
            {
                Update(result.Value.ProcessValues.Values);
            }
        });
    }

    private void Update(IEnumerable<IProcessValue> values)
    {
        var cmzs = _projectService.GetAllCmzs().ToDictionary(cmz => cmz.Id.Guid);
        foreach (var value in values)
        {
            var cmzGuid = _cmzOfValue[value.ValueInfo.Id];
            // Only a boolean true counts as set. False, null or any other value clears an active
            // CMZ.
            if (value.Value is true && _activeCmzs.Add(cmzGuid))
            {
                // A Guid missing from the project leaves cmz null. Severity then falls back to
                // Info through Standard, and the title and message fall back to the value's name.
                // A CMZ that is found but has an empty DisplayText gives an empty message.
                cmzs.TryGetValue(cmzGuid, out var cmz);
                _alarmService.Add(new Alarm
                {
                    Id = cmzGuid,
                    AlarmType = AlarmType.Standard,
                    Severity = GetSeverity(cmz?.CmzType ?? CmzType.Standard),
                    Title = string.IsNullOrEmpty(cmz?.Title) ? value.ValueInfo.Name : cmz.Title,
                    Message = cmz?.DisplayText ?? value.ValueInfo.Name,
                    Created = DateTimeOffset.Now,
                    NavigateUrl = "alarmList"
                });
            }
            else if (value.Value is not true && _activeCmzs.Remove(cmzGuid))
            {
                _alarmService.Remove(cmzGuid);
            }
        }
    }

    /// <summary>
    /// Any other kind, Standard included, maps to Info.
    /// </summary>
    private static Severity GetSeverity(CmzType type) => type switch
    {
        CmzType.FatalFault => Severity.Fatal,
        CmzType.GateFortressFault => Severity.Error,
        CmzType.WarningFault => Severity.Warning,
        _ => Severity.Info
    };

    public void Dispose()
    {
        _pollingService.OnIntervalElapsed -= OnIntervalElapsed;
        if (_registration is not null)
        {
            _pollingService.UnRegisterValues(_registration.Id);
        }
    }
}
