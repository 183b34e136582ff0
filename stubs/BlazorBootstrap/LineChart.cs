// Small working replacement for the Blazor Bootstrap component library (not served): a line chart
// that draws its datasets server-side as an SVG, with the chart model the pages fill.
using System.Globalization;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorBootstrap;

public interface IChartDataset
{
}

public class ChartData
{
    public List<string>? Labels { get; set; }
    public List<IChartDataset>? Datasets { get; set; }
}

public class LineChartDataset : IChartDataset
{
    public string? Label { get; set; }
    public List<double>? Data { get; set; }
    public List<string>? BackgroundColor { get; set; }
    public List<string>? BorderColor { get; set; }
    public List<double>? BorderWidth { get; set; }
    public List<double>? HoverBorderWidth { get; set; }
    public List<string>? PointBackgroundColor { get; set; }
    public List<string>? PointBorderColor { get; set; }
    public List<int>? PointRadius { get; set; }
    public List<int>? PointHoverRadius { get; set; }
}

public enum InteractionMode { Dataset, Index, Nearest, Point, X, Y }

public class Interaction
{
    public InteractionMode Mode { get; set; }
}

public class ChartFont
{
    public int? Size { get; set; }
}

public class ChartTitle
{
    public string? Text { get; set; }
    public bool Display { get; set; }
    public ChartFont Font { get; set; } = new();
}

public class ChartPlugins
{
    public ChartTitle Title { get; set; } = new();
}

public class ChartAxis
{
    public ChartTitle Title { get; set; } = new();
}

public class Scales
{
    public ChartAxis X { get; set; } = new();
    public ChartAxis Y { get; set; } = new();
}

public class LineChartOptions
{
    public Interaction Interaction { get; set; } = new();
    public ChartPlugins Plugins { get; set; } = new();
    public bool Responsive { get; set; }
    public Scales Scales { get; set; } = new();
}

/// <summary>
/// Draws nothing until InitializeAsync hands it data and options; then each dataset becomes one
/// polyline over the labels, scaled to the smallest and largest value of all datasets.
/// </summary>
public class LineChart : ComponentBase
{
    private const int ChartHeight = 300;
    private const int Margin = 40;

    private ChartData? _data;
    private LineChartOptions? _options;

    [Parameter] public int? Width { get; set; }
    [Parameter] public string? Class { get; set; }
    [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? Attributes { get; set; }

    /// <summary>
    /// This only stores the data and options and re-renders. The real component builds a Chart.js
    /// chart in the browser through JavaScript interop.
    /// </summary>
    public async Task InitializeAsync(ChartData chartData, LineChartOptions chartOptions)
    {
        _data = chartData;
        _options = chartOptions;
        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Width falls back to 600 and the height is fixed at 300. The Responsive option is ignored
        // here, whereas Chart.js in the real component resizes the chart to its container.
        var width = Width ?? 600;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Class);
        builder.AddMultipleAttributes(2, Attributes);
        if (_data is not null)
        {
            builder.AddMarkupContent(3, BuildSvg(_data, _options ?? new LineChartOptions(), width));
        }
        builder.CloseElement();
    }

    private static string BuildSvg(ChartData data, LineChartOptions options, int width)
    {
        var datasets = (data.Datasets ?? new()).OfType<LineChartDataset>().ToList();
        var labels = data.Labels ?? new();
        var values = datasets.SelectMany(d => d.Data ?? new()).ToList();
        var min = values.Count > 0 ? values.Min() : 0;
        var max = values.Count > 0 ? values.Max() : 1;
        var range = max - min == 0 ? 1 : max - min;
        var count = Math.Max(labels.Count, datasets.Select(d => d.Data?.Count ?? 0).DefaultIfEmpty(0).Max());
        var step = count > 1 ? (width - 2.0 * Margin) / (count - 1) : 0;
        string X(int i) => (Margin + i * step).ToString("0.##", CultureInfo.InvariantCulture);
        string Y(double v) => (ChartHeight - Margin - (v - min) / range * (ChartHeight - 2.0 * Margin)).ToString("0.##", CultureInfo.InvariantCulture);
        string Esc(string? text) => System.Net.WebUtility.HtmlEncode(text ?? "");

        var svg = new StringBuilder();
        svg.Append($"<svg class=\"line-chart\" width=\"{width}\" height=\"{ChartHeight}\" viewBox=\"0 0 {width} {ChartHeight}\">");
        if (options.Plugins.Title.Display)
        {
            svg.Append($"<text x=\"{width / 2}\" y=\"20\" text-anchor=\"middle\" font-size=\"{options.Plugins.Title.Font.Size ?? 14}\">{Esc(options.Plugins.Title.Text)}</text>");
        }
        svg.Append($"<line x1=\"{Margin}\" y1=\"{ChartHeight - Margin}\" x2=\"{width - Margin}\" y2=\"{ChartHeight - Margin}\" stroke=\"#999\"/>");
        svg.Append($"<line x1=\"{Margin}\" y1=\"{Margin}\" x2=\"{Margin}\" y2=\"{ChartHeight - Margin}\" stroke=\"#999\"/>");
        if (options.Scales.X.Title.Display)
        {
            svg.Append($"<text x=\"{width / 2}\" y=\"{ChartHeight - 5}\" text-anchor=\"middle\">{Esc(options.Scales.X.Title.Text)}</text>");
        }
        if (options.Scales.Y.Title.Display)
        {
            svg.Append($"<text x=\"12\" y=\"{ChartHeight / 2}\" transform=\"rotate(-90 12 {ChartHeight / 2})\" text-anchor=\"middle\">{Esc(options.Scales.Y.Title.Text)}</text>");
        }
        // At most about a dozen labels are written, evenly spread over the points.
        var labelStep = Math.Max(1, labels.Count / 12);
        for (var i = 0; i < labels.Count; i += labelStep)
        {
            svg.Append($"<text class=\"chart-label\" x=\"{X(i)}\" y=\"{ChartHeight - Margin + 14}\" font-size=\"9\" text-anchor=\"middle\">{Esc(labels[i])}</text>");
        }
        foreach (var dataset in datasets)
        {
            // Only the first BorderColor and BorderWidth entries are used. Background, point and
            // hover settings and the Interaction mode are ignored, and no tooltips are drawn,
            // unlike the Chart.js canvas of the real component.
            var color = dataset.BorderColor?.FirstOrDefault() ?? "#000";
            var strokeWidth = (dataset.BorderWidth?.FirstOrDefault() ?? 1).ToString(CultureInfo.InvariantCulture);
            var points = string.Join(" ", (dataset.Data ?? new()).Select((v, i) => $"{X(i)},{Y(v)}"));
            svg.Append($"<polyline class=\"chart-dataset\" fill=\"none\" stroke=\"{Esc(color)}\" stroke-width=\"{strokeWidth}\" points=\"{points}\"><title>{Esc(dataset.Label)}</title></polyline>");
        }
        svg.Append("</svg>");
        return svg.ToString();
    }
}
