/*
 * Dashboard charts over the last ten minutes of recorded process values, plus a wrapper around the
 * live value table. The base class loads the history once on initialisation into History, one
 * sample list per value name sorted by time. The line, column and pie components each render a
 * chart component from it. The column and pie charts use only the last sample of each list.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Server.ProcessValue;
using GarreZa.Hmi.Server.ProcessValue.Model;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Charts.Components;
using GarreZa.Hmi.Server.VelreNia.Charts.Model;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.VelreNia.Dashboard.Components;

/// <summary>
/// A dashboard widget over the recorded history of the project's process values (the last ten
/// minutes); each kind draws it in its own way.
/// </summary>
public abstract class DashboardHistoryComponentBase : ComponentBase
{
    [Inject] private IProjectService _projectService { get; set; } = null!;
    [Inject] private IHistoryProcessValueService _historyService { get; set; } = null!;

    [Parameter] public string? Id { get; set; }

    /// <summary>The recorded samples of each value, oldest first, keyed by the value's name.</summary>
    protected Dictionary<string, List<HistoryProcessValueResponse>> History { get; private set; } = new();

    protected override async Task OnInitializedAsync()
    {
        var infos = _projectService.GetAllProcessValueInfos();
        // The window ends at the moment of the call. Samples for every process value of the
        // project are fetched in one request.
        var result = await _historyService.GetValues(DateTimeOffset.Now.AddMinutes(-10), DateTimeOffset.Now, infos.ToArray());
        // A result without a value yields no samples, so every list below ends up empty.
        var samples = result.Value ?? [];
        // Each value gets an entry even when it has no samples. Its samples are filtered by id and
        // ordered by Item1, the time, so the last element is the newest.
        History = infos.ToDictionary(info => info.Name, info => samples.Where(s => s.ProcessValueId == info.Id).OrderBy(s => s.Values.Item1).ToList());
    }
}

/// <summary>The history of every value as one line each.</summary>
public class DashboardLineChartComponent : DashboardHistoryComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LineChartComponent>(0);
        builder.AddAttribute(1, "Id", Id);
        // One line per value name. Each point's category is the time in the culture's long time
        // pattern, for example 14:03:27, and its value is Item2.
        builder.AddAttribute(2, "ChartData", (IList<IChartItem>)History.Select(h => (IChartItem)new ChartItem
        {
            Title = h.Key,
            Values = h.Value.Select(s => (IChartItemValue)new ChartItemValue { Category = s.Values.Item1.ToString("T", CultureInfo.CurrentCulture), Value = s.Values.Item2 }).ToList()
        }).ToList());
        builder.CloseComponent();
    }
}

/// <summary>The last recorded value of every value as a column.</summary>
public class DashboardColumnChartComponent : DashboardHistoryComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ColumnChartComponent>(0);
        builder.AddAttribute(1, "Id", Id);
        builder.AddAttribute(2, "ChartData", (IList<IChartItem>)new List<IChartItem>
        {
            // Values without samples are left out, so the chart can have fewer columns than there
            // are values. Each column shows the newest sample.
            new ChartItem
            {
                Title = "Process values",
                Values = History.Where(h => h.Value.Count > 0)
                    .Select(h => (IChartItemValue)new ChartItemValue { Category = h.Key, Value = h.Value[^1].Values.Item2 }).ToList()
            }
        });
        builder.AddAttribute(3, "ShowDataLabels", true);
        builder.CloseComponent();
    }
}

/// <summary>How many values were last recorded as set (non-zero) and how many as not set.</summary>
public class DashboardPieChartComponent : DashboardHistoryComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Takes the newest sample of each value that has one. Values without samples are counted
        // in neither slice.
        var last = History.Values.Where(h => h.Count > 0).Select(h => h[^1].Values.Item2).ToList();
        builder.OpenComponent<PieChartComponent>(0);
        builder.AddAttribute(1, "Id", Id);
        // For newest values 0, 3 and 1, the slices are Set 2 and Not set 1.
        builder.AddAttribute(2, "ChartData", (IChartItem)new ChartItem
        {
            Title = "Process values",
            Values = new List<IChartItemValue>
            {
                new ChartItemValue { Category = "Set", Value = last.Count(v => v != 0) },
                new ChartItemValue { Category = "Not set", Value = last.Count(v => v == 0) }
            }
        });
        builder.AddAttribute(3, "ShowDataLabels", true);
        builder.CloseComponent();
    }
}

/// <summary>The current process values.</summary>
public class DashboardProcessValuesDisplayComponent : ComponentBase
{
    [Parameter] public string? Id { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Passes only the Id on; the inner component reads and polls the values itself.
        builder.OpenComponent<ProcessValuesDisplayComponent>(0);
        builder.AddAttribute(1, "Id", Id);
        builder.CloseComponent();
    }
}
