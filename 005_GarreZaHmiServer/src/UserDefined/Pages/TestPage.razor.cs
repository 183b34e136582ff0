/*
 * A Blazor page that registers every process value the project service lists with the polling
 * service, reads them once at start and again each time the polling interval elapses, and shows
 * them as one "name = value" string. It also builds a line chart, a gauge whose colour bands and
 * tick position come from its fields, and a button that flips the first boolean process value.
 * Registration and the event subscription happen only when the project has at least one value, and
 * ReleaseProcessValues undoes both.
 */
using BlazorBootstrap;
using Microsoft.AspNetCore.Components;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;
using Radzen.Blazor;
using GarreZa.Hmi.Server.VelreNia.Charts.Model;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using System.Globalization;
using GarreZa.Hmi.Server.ProcessValue;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GaugeRange = GarreZa.Hmi.Server.Shared.Components.BaseComponents.GaugeRange;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl.TestValuesForDemo;

namespace GarreZa.Hmi.Server.UserDefined.Pages;

public partial class TestPage : ComponentBase, IDisposable
{
    private LineChartOptions lineChartOptions = default!;
    private ChartData chartData = default!;

    private DateTime timestamp = DateTime.Now;
    private Guid guid = Guid.NewGuid();

    private ValuesConnectionRegistration? _registration;

    private int minValue = 0;

    private int tickPosition = 0;

    private GaugeTickPosition tickPositionDisplayValue = default!;

    private bool buttonIsDisabled = false;

    private List<IProcessValueInfo> infos = new();

    [Inject] private IProjectService _projectService { get; set; } = default!;
    [Inject] private IProcessValuePollingService _pollingService { get; set; } = default!;

    private IDictionary<ProcessValueId, IProcessValue> _currentValues = new Dictionary<ProcessValueId, IProcessValue>();

    private int maxValue = 100;
    private int currentValue = 40;
    private bool showValue = true;
    private string measuringUnit = "%";
    private IEnumerable<GaugeTickPosition> tickPositions = Enum.GetValues<GaugeTickPosition>();

    /// <summary>The drop-down's choice; the gauge reads it as TickPosition.</summary>
    private GaugeTickPosition TickPositionDisplayValue
    {
        get => tickPositionDisplayValue;
        set
        {
            tickPositionDisplayValue = value;
            // Keeps the integer copy in step so TickPosition, which casts it back, always matches
            // the drop-down's choice.
            tickPosition = (int)value;
        }
    }

    private GaugeTickPosition TickPosition => (GaugeTickPosition)tickPosition;

    /// <summary>
    /// The bands split at 60% and 80% of maxValue: with minValue 0 and maxValue 100 they are green
    /// 0–60, orange 60–80 and red 80–100. Only maxValue scales the split points, so a nonzero
    /// minValue narrows the green band alone.
    /// </summary>
    private IEnumerable<GaugeRange> Ranges =>
    [
        new(minValue, maxValue * 0.6, "green"),
        new(maxValue * 0.6, maxValue * 0.8, "orange"),
        new(maxValue * 0.8, maxValue, "red")
    ];

    /// <summary>Registers the project's process values, shows them and reads them again on every interval.</summary>
    protected override async Task OnInitializedAsync()
    {
        chartData = new ChartData
        {
            Labels = labels.ToList(),
            Datasets = [new LineChartDataset { Label = "Test data", Data = data.ToList(), BorderColor = ["rgb(88, 80, 141)"], BorderWidth = [2] }]
        };
        lineChartOptions = new LineChartOptions { Responsive = true };

        infos = _projectService.GetAllProcessValueInfos();
        // With no values nothing is registered, and ReadProcessValuesAsync dereferences
        // _registration with "!", so it may only run once this branch has set it.
        if (infos.Count > 0)
        {
            _registration = ValuesConnectionRegistration.Create(infos.ToArray());
            _pollingService.RegisterValues(_registration);
            // The handler is attached after _registration is set, because each tick reads through
            // _registration.Id.
            _pollingService.OnIntervalElapsed += OnIntervalElapsed;
            await ReadProcessValuesAsync();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The chart is initialized only after the first render, since the lineChart reference is
        // filled in by rendering.
        if (firstRender && lineChart is not null)
        {
            await lineChart.InitializeAsync(chartData, lineChartOptions);
        }
    }

    private void OnIntervalElapsed(object? sender, EventArgs e)
    {
        // The polling event can fire outside the component's dispatcher; InvokeAsync runs the read
        // and StateHasChanged on it.
        _ = InvokeAsync(async () =>
        {
            await ReadProcessValuesAsync();
            StateHasChanged();
        });
    }

    private async Task ReadProcessValuesAsync()
    {
        var result = await _pollingService.GetValues(_registration!.Id);
        // When any issue is reported, the previous values and text stay as they were.
        if (!result.Issues.Any())
        {
            _currentValues = result.Value.ProcessValues;
            // A value missing from the dictionary shows as "-"; the rest are formatted with the
            // invariant culture, so 3.5 appears as "3.5" whatever the server's locale.
            processValues = string.Join(", ", infos.Select(info =>
                $"{info.Name} = {(_currentValues.TryGetValue(info.Id, out var value) ? Convert.ToString(value.Value, CultureInfo.InvariantCulture) : "-")}"));
        }
    }

    private void ReleaseProcessValues()
    {
        _pollingService.OnIntervalElapsed -= OnIntervalElapsed;
        if (_registration is not null)
        {
            _pollingService.UnRegisterValues(_registration.Id);
        }
    }

    /// <summary>"Toggle Value": writes the opposite of the first boolean process value to the controller.</summary>
    public async Task ButtonCallBack()
    {
        var info = infos.FirstOrDefault(i => i.DataType == typeof(bool));
        if (info is null)
        {
            return;
        }

        _isButtonTaskInProgress = true;
        // A missing or non-true value counts as false, so the first press writes true. The read
        // that follows the write refreshes the shown text.
        var current = _currentValues.TryGetValue(info.Id, out var value) && value.Value is true;
        await _pollingService.WriteValue(new TestProcessValue { ValueInfo = info, Value = !current });
        await ReadProcessValuesAsync();
        _isButtonTaskInProgress = false;
    }

    private void CheckboxCallBack((ComponentEventInfo Context, bool Value) args) => checkboxValue = args.Value;

    private void SwitchCallBack((ComponentEventInfo Context, bool Value) args) => switchState = args.Value;

    /// <summary>
    /// Projects a chart item into an anonymous object with its title and an array of category/value
    /// pairs.
    /// </summary>
    private static object MapToDto(IChartItem item) =>
        new { item.Title, Values = item.Values.Select(v => new { v.Category, v.Value }).ToArray() };

    /// <summary>The text of the page that the PDF export writes: its label and the process values.</summary>
    private string GetPageContent() => $"{labelText}\n{processValues}";
}
