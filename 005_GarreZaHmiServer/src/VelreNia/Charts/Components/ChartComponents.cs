/*
 * Renders chart items as Radzen charts. The base class groups Items by Title, merges each group's
 * values into one list and lets the subclass add one series per group. It then adds a value axis
 * unless the subclass turns axes off. The line and column charts take a list of items, while the
 * pie chart takes one item and so shows at most one series. The DataLabels fragment is shared as
 * every series' child content and is shown or hidden by ShowDataLabels.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using GarreZa.Hmi.Server.VelreNia.Charts.Model;
using SeriesColorRange = GarreZa.Hmi.Server.VelreNia.Charts.Model.SeriesColorRange;

namespace GarreZa.Hmi.Server.VelreNia.Charts.Components;

/// <summary>
/// A Radzen chart over chart items: items with the same title form one series, the category
/// names the point and the value gives its height.
/// </summary>
public abstract class ChartComponentBase : ComponentBase
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public bool ShowDataLabels { get; set; }
    [Parameter] public string? AxisTitle { get; set; }
    [Parameter] public bool AxisGridLinesVisible { get; set; }
    [Parameter] public Func<object, string>? AxisFormatter { get; set; }

    protected abstract IEnumerable<IChartItem> Items { get; }

    /// <summary>
    /// Each implementation opens and closes one series component on the chart's builder, with the
    /// group title as the series title.
    /// </summary>
    protected abstract void AddSeries(RenderTreeBuilder builder, string title, IList<IChartItemValue> values);

    protected virtual bool HasAxes => true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenChart>(0);
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(chart =>
        {
            // Items with the same title merge into one series; for example, item A with (Jan, 1)
            // and a second item A with (Feb, 2) give one series A with two points in input order.
            // Groups follow the order in which each title first appears.
            foreach (var series in Items.GroupBy(item => item.Title))
            {
                // ToList builds the IList the series expects from the flattened values of all
                // items in the group.
                AddSeries(chart, series.Key, series.SelectMany(item => item.Values).ToList());
            }
            if (HasAxes)
            {
                chart.OpenComponent<RadzenValueAxis>(3);
                // The Formatter attribute is added only when one is given; otherwise the axis
                // keeps Radzen's own formatting.
                if (AxisFormatter is not null)
                {
                    chart.AddAttribute(4, "Formatter", AxisFormatter);
                }
                chart.AddAttribute(5, "ChildContent", (RenderFragment)(axis =>
                {
                    axis.OpenComponent<RadzenGridLines>(6);
                    axis.AddAttribute(7, "Visible", AxisGridLinesVisible);
                    axis.CloseComponent();
                    axis.OpenComponent<RadzenAxisTitle>(8);
                    axis.AddAttribute(9, "Text", AxisTitle);
                    axis.CloseComponent();
                }));
                chart.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The fragment reads ShowDataLabels when it runs, so every series follows the value of the
    /// current render.
    /// </summary>
    protected RenderFragment DataLabels => labels =>
    {
        labels.OpenComponent<RadzenSeriesDataLabels>(0);
        labels.AddAttribute(1, "Visible", ShowDataLabels);
        labels.CloseComponent();
    };
}

public class LineChartComponent : ChartComponentBase
{
    [Parameter] public IList<IChartItem> ChartData { get; set; } = [];
    [Parameter] public LineType LineType { get; set; }

    protected override IEnumerable<IChartItem> Items => ChartData;

    protected override void AddSeries(RenderTreeBuilder builder, string title, IList<IChartItemValue> values)
    {
        builder.OpenComponent<RadzenLineSeries<IChartItemValue>>(0);
        builder.AddAttribute(1, "Data", values);
        // The series read Category and Value by property name, and nameof keeps those names tied
        // to the interface.
        builder.AddAttribute(2, "CategoryProperty", nameof(IChartItemValue.Category));
        builder.AddAttribute(3, "ValueProperty", nameof(IChartItemValue.Value));
        builder.AddAttribute(4, "Title", title);
        builder.AddAttribute(5, "LineType", LineType);
        builder.AddAttribute(6, "ChildContent", DataLabels);
        builder.CloseComponent();
    }
}

public class ColumnChartComponent : ChartComponentBase
{
    [Parameter] public IList<IChartItem> ChartData { get; set; } = [];
    [Parameter] public LineType LineType { get; set; }
    [Parameter] public IList<SeriesColorRange>? FillRange { get; set; }

    protected override IEnumerable<IChartItem> Items => ChartData;

    protected override void AddSeries(RenderTreeBuilder builder, string title, IList<IChartItemValue> values)
    {
        builder.OpenComponent<RadzenColumnSeries<IChartItemValue>>(0);
        builder.AddAttribute(1, "Data", values);
        builder.AddAttribute(2, "CategoryProperty", nameof(IChartItemValue.Category));
        builder.AddAttribute(3, "ValueProperty", nameof(IChartItemValue.Value));
        builder.AddAttribute(4, "Title", title);
        builder.AddAttribute(5, "LineType", LineType);
        if (FillRange is not null)
        {
            // The model ranges are turned into consecutive Radzen ranges sorted by Value; for
            // example, red at 10 and green at 5 become green from double.MinValue to 5 and red
            // from 5 to 10. No range is added when FillRange is null.
            builder.AddAttribute(6, "FillRange", (IList<Radzen.Blazor.SeriesColorRange>)SeriesColorRange.ToRadzen(FillRange));
        }
        builder.AddAttribute(7, "ChildContent", DataLabels);
        builder.CloseComponent();
    }
}

public class PieChartComponent : ChartComponentBase
{
    [Parameter] public IChartItem? ChartData { get; set; }

    /// <summary>
    /// A null ChartData gives no items, so the chart renders with no series.
    /// </summary>
    protected override IEnumerable<IChartItem> Items => ChartData is null ? [] : [ChartData];

    /// <summary>
    /// Pie charts have no value axis, so the base class skips adding one.
    /// </summary>
    protected override bool HasAxes => false;

    protected override void AddSeries(RenderTreeBuilder builder, string title, IList<IChartItemValue> values)
    {
        builder.OpenComponent<RadzenPieSeries<IChartItemValue>>(0);
        builder.AddAttribute(1, "Data", values);
        builder.AddAttribute(2, "CategoryProperty", nameof(IChartItemValue.Category));
        builder.AddAttribute(3, "ValueProperty", nameof(IChartItemValue.Value));
        builder.AddAttribute(4, "Title", title);
        builder.AddAttribute(5, "ChildContent", DataLabels);
        builder.CloseComponent();
    }
}
