/*
 * Code-behind for the Razor page at /alarmList. It shows the alarm service's active alarms and can
 * add generated test alarms. The list loads whenever parameters are set and reloads each time the
 * service raises OnUpdate, followed by a re-render. Test alarms go through the service's Add, so
 * the page sees them only through that callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.Alarms.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.Alarms.Pages;

/// <summary>
/// Represents the current process alarms page.
/// </summary>
[Route("/alarmList")]
public partial class CurrentProcessAlarms
{
    [Inject]
    private IAlarmService _alarmService { get; set; }
    [Inject]
    private IStringLocalizer<HmiResource> _localizer { get; set; }

    private IList<Alarm> _alarms = new List<Alarm>();
    private WellKnownContentFlexDirection _contentFlexDirection = WellKnownContentFlexDirection.Column;
    private int _severityCount = 1;

    private static Dictionary<int, Severity> _severities = new Dictionary<int, Severity>
    {
        { 1, Severity.Info },
        { 2, Severity.Warning },
        { 3, Severity.Error },
        { 4, Severity.Fatal }
    };

    /// <summary>
    /// on component initialization.
    /// </summary>
    protected override Task OnInitializedAsync()
    {
        // Registered once per page instance; OnUpdate is an Action, so the service raising it does
        // not await the reload started here.
        _alarmService.OnUpdate += async () =>
        {
            await OnUpdate();
        };

        return base.OnInitializedAsync();
    }

    /// <summary>
    /// When parameters are set.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await UpdateAlarmList();

        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// Ons the update.
    /// </summary>
    private async Task OnUpdate()
    {
        await UpdateAlarmList();
        // StateHasChanged must run on the renderer's dispatcher, and the update may come from
        // another caller's Add or Remove.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Updates the alarm list.
    /// </summary>
    private async Task UpdateAlarmList()
    {
        _alarms.Clear();

        // The field now holds the list the service returns; the shown service builds a new list on
        // every call.
        _alarms = await _alarmService.GetActive();
    }

    /// <summary>
    /// Adds the test alarm.
    /// </summary>
    private void AddTestAlarm()
    {
        var alarm = CreateRandomTestAlarm();
        _alarmService.Add(alarm);
    }

    private Alarm CreateRandomTestAlarm()
    {
        var alarm = new Alarm();

        alarm.Id = Guid.NewGuid();
        alarm.Title = "Test Title";
        alarm.Message = "Test Message bla bla lorem ipsum";
        alarm.Created = DateTimeOffset.Now;
        alarm.NavigateUrl = "bridelorDiagnose";

        // The counter starts at 1, is bumped before lookup and wraps to 1 on reaching 4, so
        // successive calls give Warning, Error, Info, Warning and so on.
        _severityCount++;
        if (_severityCount >= 4)
        {
            _severityCount = 1;
        }

        alarm.Severity = _severities[_severityCount];

        return alarm;
    }
}
