/*
 * Shows a table of every process value of the project with its latest polled value.
 * OnInitializedAsync registers the values with the polling service, subscribes to its interval and
 * reads once. On each interval, ReadAsync replaces _values and the table is rendered again.
 * Dispose unsubscribes and unregisters.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;
using GarreZa.Hmi.Server.ProcessValue;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Component;

/// <summary>
/// A table of the project's process values with the value last read from the controller,
/// read again on every polling interval.
/// </summary>
public class ProcessValuesDisplayComponent : ComponentBase, IDisposable
{
    public const string INITIAL_PROCESS_VALUES = "No process values read yet";

    [Inject] private IProjectService _projectService { get; set; } = null!;
    [Inject] private IProcessValuePollingService _pollingService { get; set; } = null!;

    [Parameter] public string? Id { get; set; }

    private List<IProcessValueInfo> _infos = [];
    private ValuesConnectionRegistration? _registration;
    private IDictionary<ProcessValueId, IProcessValue> _values = new Dictionary<ProcessValueId, IProcessValue>();

    protected override async Task OnInitializedAsync()
    {
        _infos = _projectService.GetAllProcessValueInfos();
        // A project without process values registers nothing, so only the placeholder text and an
        // empty table are shown.
        if (_infos.Count > 0)
        {
            _registration = ValuesConnectionRegistration.Create(_infos.ToArray());
            _pollingService.RegisterValues(_registration);
            _pollingService.OnIntervalElapsed += OnIntervalElapsed;
            // The first read fills the table straight away instead of waiting for the first
            // interval.
            await ReadAsync();
        }
    }

    private void OnIntervalElapsed(object? sender, EventArgs e)
    {
        // The event comes from the polling service, not the UI. The work is therefore moved onto
        // the renderer with InvokeAsync, and StateHasChanged asks for the new render.
        _ = InvokeAsync(async () =>
        {
            await ReadAsync();
            StateHasChanged();
        });
    }

    private async Task ReadAsync()
    {
        var result = await _pollingService.GetValues(_registration!.Id);
        // A read with issues keeps the previous values, so the table shows the last read without
        // issues.
        if (!result.Issues.Any())
        {
            _values = result.Value.ProcessValues;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", "process-values-display");
        if (_values.Count == 0)
        {
            // The placeholder stands above the table, which is still drawn with every cell showing
            // "-".
            builder.AddContent(3, INITIAL_PROCESS_VALUES);
        }
        builder.OpenElement(4, "table");
        foreach (var info in _infos)
        {
            builder.OpenElement(5, "tr");
            builder.OpenElement(6, "td");
            builder.AddContent(7, info.Name);
            builder.CloseElement();
            builder.OpenElement(8, "td");
            builder.AddAttribute(9, "class", "process-value");
            // Values are formatted in the current culture, so 1.5 may show as 1,5. A value missing
            // from the last read shows "-".
            builder.AddContent(10, _values.TryGetValue(info.Id, out var value) ? Convert.ToString(value.Value, CultureInfo.CurrentCulture) : "-");
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    public void Dispose()
    {
        _pollingService.OnIntervalElapsed -= OnIntervalElapsed;
        if (_registration is not null)
        {
            _pollingService.UnRegisterValues(_registration.Id);
        }
    }
}
