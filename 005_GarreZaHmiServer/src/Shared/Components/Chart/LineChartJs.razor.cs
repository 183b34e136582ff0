/*
 * Turns the graph parameters into a scatter chart configuration that draws lines, with timestamps
 * converted to Unix seconds and values to decimal, and then changes datasets and points on a live
 * chart object by graph Guid. _graphDictionary maps each graph Id to its dataset index and has to
 * stay in the same order as the chart's datasets. Blazor runs OnInitialized, which sets _isInit,
 * before OnInitializedAsync, which builds the configuration. The mutating methods return early
 * until _isInit is true and call into _chart only when it is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using GarreZa.Hmi.Server.Shared.Components.Chart.Models.Common;
using GarreZa.Hmi.Server.Shared.Components.Chart.Models.Scatter;

namespace GarreZa.Hmi.Server.Shared.Components.Chart;

public partial class LineChartJs : ComponentBase
{
    private ScatterChartConfig _config = default!;

    [Parameter] public DiagramConfiguration DiagramConfiguration { get; set; } = new DiagramConfiguration()
    {
        Title = "Default Title",
        XLabel = "Default X Label",
        YLabel = "Default Y Label"
    };

    [Parameter] public IReadOnlyList<GraphConfiguration> GraphConfigurations { get; set; } = Array.Empty<GraphConfiguration>();

    [Parameter] public string? Id { get; set; }
    [Parameter] public DateTimeOffset? From { get; set; }
    [Parameter] public DateTimeOffset? To { get; set; }


    protected override async Task OnInitializedAsync()
    {
        Initialize();
    }

    /// <summary>
    /// Initializes the component by creating the configuration for the chart.
    /// </summary>
    public void Initialize()
    {
        // Each call also adds every graph Id to _graphDictionary again, and Dictionary.Add throws
        // if an Id is already there.
        _config = CreateConfig();
    }

    private ScatterChartConfig CreateConfig()
    {
        var pointRadius = 5;

        var config = new ScatterChartConfig()
        {
            Options = CreateOptions(DiagramConfiguration)
        };

        // The loop index i becomes the dataset's position in Datasets and is recorded as that
        // graph's index.
        for (var i = 0; i < GraphConfigurations.Count; i++)
        {
            config.Data.Datasets.Add(new ScatterDataset
            {
                Label = GraphConfigurations[i].Label,
                BorderColor = GraphConfigurations[i].Color,
                Data = GraphConfigurations[i].Data.Select(c => new ScatterXYValue
                {
                    X = c.Timestamp.ToUnixTimeSeconds(),
                    Y = Convert.ToDecimal(c.Value)
                }).ToList(),
                Tension = 0.1m,
                PointRadius = pointRadius,
                ShowLine = true,
                BackgroundColor = GraphConfigurations[i].Color
            });
            // Graph Ids must be unique within GraphConfigurations, because Add throws on a
            // duplicate key.
            _graphDictionary.Add(GraphConfigurations[i].Id, i);
        }

        return config;
    }

    /// <summary>
    /// The title and axis titles are shown only when their text is non-empty. The X axis is bounded
    /// by From and To in Unix seconds, and a null bound leaves that side open.
    /// </summary>
    private Options CreateOptions(DiagramConfiguration configuration)
    {
        return new Options
        {
            Animation = false,
            MaintainAspectRatio = true,
            Responsive = true,
            Plugins = new Plugins()
            {
                Title = new()
                {
                    Display = !string.IsNullOrEmpty(configuration.Title),
                    Text = configuration.Title
                },
                Legend = new()
                {
                    Position = Models.Common.LegendPosition.Right
                },
                DataLabels = new()
                {
                    Align = DatalabelsAlign.Start,
                    Anchor = DatalabelsAnchor.Start
                }
            },
            Interaction = new Interaction
            {
                Intersect = true
            },
            Scales = new Dictionary<string, Axis>
            {
                {Scales.XAxisId, new Models.Common.Axis{ Display = true, Title = new AxesTitle(){ Display =!string.IsNullOrEmpty(configuration.XLabel), Text = configuration.XLabel }, Min = From?.ToUnixTimeSeconds(), Max = To?.ToUnixTimeSeconds() } },
                {Scales.YAxisId, new Models.Common.Axis{ Display = true, Title = new AxesTitle(){ Display =!string.IsNullOrEmpty(configuration.YLabel), Text = configuration.YLabel } } },
            }

        };
    }

    protected override void OnInitialized()
    {
        _isInit = true;
    }

    public async Task AddGraph(GraphConfiguration configuration)
    {
        var pointRadius = 5;
        if (!_isInit)
        {
            return;
        }

        _chart?.AddDataset<ScatterDataset>(new ScatterDataset()
        {
            Label = configuration.Label,
            BorderColor = configuration.Color,
            Data = configuration.Data.Select(c => new ScatterXYValue { X = c.Timestamp.ToUnixTimeSeconds(), Y = Convert.ToDecimal(c.Value) }).ToList(),
            Tension = 0.1m,
            PointRadius = pointRadius,
            ShowLine = true,
            BackgroundColor = configuration.Color
        });

        // This assumes the chart appends the new dataset last. With two graphs already mapped, the
        // new one gets index 2.
        _graphDictionary.Add(configuration.Id, _graphDictionary.Count);
    }

    public async Task RemoveAllGraph()
    {
        // The entries are copied first because RemoveGraph removes keys from the dictionary while
        // this loop runs.
        foreach (var graph in _graphDictionary.ToList())
        {
            await RemoveGraph(graph.Key);
        }
    }

    public async Task RemoveGraph(Guid graphId)
    {
        if (!_isInit)
        {
            return;
        }

        if (_graphDictionary.TryGetValue(graphId, out var index))
        {
            _chart?.RemoveDataset(index);
            _graphDictionary.Remove(graphId);
            // Later indices shift down to match the chart's datasets. For example, with A at 0, B
            // at 1 and C at 2, removing B moves C to 1.
            foreach (var key in _graphDictionary.Keys.ToList())
            {
                if (_graphDictionary[key] > index)
                {
                    _graphDictionary[key]--;
                }
            }
        }
    }

    public async Task AddDataPoints(Guid graphId, IReadOnlyList<GraphData> data)
    {
        if (!_isInit)
        {
            return;
        }

        if (_graphDictionary.TryGetValue(graphId, out var index))
        {
            // Points are appended one at a time to the dataset at the mapped index, and an unknown
            // graphId adds nothing.
            for (var i = 0; i < data.Count; i++)
            {
                _chart?.AddData(index, data[i].Timestamp.ToUnixTimeSeconds(), Convert.ToDecimal(data[i].Value));
            }
        }
    }

    public async Task AddDataPoint(Guid graphId, GraphData data)
    {
        await AddDataPoints(graphId, new GraphData[] { data });
    }

    /// <summary>
    /// Maps a graph Id to its current dataset index in the chart.
    /// </summary>
    private Dictionary<Guid, int> _graphDictionary = new();

    private Chart? _chart;
    private bool _isInit;

    public async Task UpdateXScale(DateTimeOffset from, DateTimeOffset to)
    {
        // DateTimeOffset.MinValue and MaxValue are sent as null, which leaves that side of the X
        // axis unbounded.
        _chart?.UpdateXScale(from.Equals(DateTimeOffset.MinValue) ? null : from.ToUnixTimeSeconds(), to.Equals(DateTimeOffset.MaxValue) ? null : to.ToUnixTimeSeconds());
    }
}
