/*
 * Shows the recorded values of one process value as a line chart, with a drop-down for choosing
 * which collection to show. On initialization it loads the collections from the project service,
 * takes the first as current, and derives the chart labels and a single dataset from its entries.
 * The chart itself is initialized only after the first render, once BuildRenderTree has captured
 * the chart reference. Picking another entry in the drop-down runs Callback, which fetches history
 * for that process value, replaces the collection's entries, rebuilds the chart data and
 * initializes the chart again.
 */
using BlazorBootstrap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.ProcessValue.Model;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.Shared.Resources;
#pragma warning disable CS8669

namespace GarreZa.Hmi.Server.VelreNia.DataRecords.Pages;

[Route("/DataRecords")]
public class DataRecordPage : Microsoft.AspNetCore.Components.ComponentBase
{
    [Inject]
    private IStringLocalizer<HmiResource> _localizer { get; set; }

    [Inject]
    private IProjectService _projectService { get; set; }

    [Inject]
    private IHistoryProcessValueService _historyService { get; set; }

    /// <summary>
    /// Any value a parent supplies here is replaced by the project service's collections in
    /// OnInitialized.
    /// </summary>
    [Parameter]
    public List<ProcessInfoDataCollection> ProcessInfoCollections { get; set; }

    /// <summary>
    /// Holds the collection whose entries feed the labels and the dataset. GetLabelsForTime and
    /// GetDefaultDataSets both read it, so it must be set before either is called.
    /// </summary>
    private ProcessInfoDataCollection currentCollection;
    private bool recording = false;
    Task testTask;
    /// <summary>
    /// This field is only read, never assigned, so it stays 0. That makes the history range in
    /// Callback start one day before now (AddDays(0 - 1)).
    /// </summary>
    private float testFloat;

    /// <summary>
    /// Set by the reference capture in BuildRenderTree, and null until the first render has built
    /// the chart. For that reason InitializeAsync is called only from OnAfterRenderAsync and later
    /// callbacks.
    /// </summary>
    private LineChart lineChart;
    private LineChartOptions lineChartOptions;
    private ChartData chartData;

    protected override void OnInitialized()
    {
        this.ProcessInfoCollections = _projectService.GetTestProcessInfoCollections();
        // First() throws InvalidOperationException if the service returns an empty list.
        // BuildRenderTree calls First() on the same list as well.
        this.currentCollection = ProcessInfoCollections.First();
        this.chartData = new ChartData { Labels = GetLabelsForTime(), Datasets = GetDefaultDataSets() };
        this.lineChartOptions = GetLineChartOptions();
    }

    /// <summary>
    /// Builds one label per entry from the hour and minute without zero padding; for example, an
    /// entry at 14:07 gives "14:7" and one at 9:05 gives "9:5".
    /// </summary>
    private List<string> GetLabelsForTime()
    {
        var lables = currentCollection
            .processInfoValues
            .Select(
                s =>
                    s.Values.Item1.Hour.ToString() + ":" + s.Values.Item1.Minute.ToString()
            )
            .ToList();

        // GetDefaultDataSets reverses its values in the same way, so label i and data point i
        // still come from the same entry.
        lables.Reverse();

        return lables;
    }

    private List<IChartDataset> GetDefaultDataSets()
    {
        // Item2 is converted to text and then parsed back. Both steps use the current culture, so
        // numeric values round-trip, but an entry whose text is not a number throws
        // FormatException.
        var doubles = currentCollection
            .processInfoValues
            .Select(s => double.Parse(s.Values.Item2.ToString()))
            .ToList();
        doubles.Reverse();
        // Returns a single dataset named after the current process value. Each style list holds
        // one value, which applies to every point.
        return new List<IChartDataset>()
        {
            new LineChartDataset()
            {
                Label = currentCollection.processValue.Name,
                Data = doubles,
                BackgroundColor = new List<string> { "rgb(88, 80, 141)" },
                BorderColor = new List<string> { "rgb(88, 80, 141)" },
                BorderWidth = new List<double> { 2 },
                HoverBorderWidth = new List<double> { 4 },
                PointBackgroundColor = new List<string> { "rgb(88, 80, 141)" },
                PointBorderColor = new List<string> { "rgb(88, 80, 141)" },
                PointRadius = new List<int> { 2 },
                PointHoverRadius = new List<int> { 4 }
            }
        };
    }

    private LineChartOptions GetLineChartOptions()
    {
        var lineChartOptions = new LineChartOptions();
        // With Index mode, the tooltip shows the values of every dataset at the hovered x
        // position, rather than only the nearest point.
        lineChartOptions.Interaction.Mode = InteractionMode.Index;
        lineChartOptions.Plugins.Title.Text = "Chart";
        lineChartOptions.Plugins.Title.Display = true;
        lineChartOptions.Plugins.Title.Font.Size = 20;
        lineChartOptions.Responsive = true;
        lineChartOptions.Scales.X.Title.Text = "Time";
        lineChartOptions.Scales.X.Title.Display = true;
        lineChartOptions.Scales.Y.Title.Text = "Value";
        lineChartOptions.Scales.Y.Title.Display = true;
        return lineChartOptions;
    }

    /// <summary>
    /// Runs only on the first render, because later data changes initialize the chart directly from
    /// Callback.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await lineChart.InitializeAsync(chartData, lineChartOptions);
        }
    }

    /// <summary>
    /// Receives an object because the drop-down's OnChange is created as
    /// EventCallback&lt;object&gt;; any value that is not a ProcessInfoDataCollection is ignored.
    /// </summary>
    private async Task Callback(object value)
    {
        if (value is ProcessInfoDataCollection dataCollection)
        {
            this.currentCollection = dataCollection;

            // Requests history from one day before now up to now for the selected process value.
            // The entries in the result's Value replace the ones the collection held.
            var d = await this._historyService.GetValues(
                DateTime.Now.AddDays(testFloat - 1),
                DateTime.Now,
                this.currentCollection.processValue
            );
            this.currentCollection.processInfoValues = d.Value;
            // The labels and the dataset must be rebuilt after currentCollection changes, because
            // both are derived from its entries and not linked to them.
            this.chartData = new ChartData { Labels = GetLabelsForTime(), Datasets = GetDefaultDataSets() };
            // Re-initializing with the new ChartData and the same options redraws the chart with
            // the selected collection.
            await lineChart.InitializeAsync(chartData, lineChartOptions);
        }
    }

    /// <summary>
    /// Lays out four rows in order: a headline, a label with the collection drop-down, a second
    /// headline, and the chart.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row m-0 column-padding");
        builder.AddMarkupContent(2, "<div class=\"row p-0 element-container-margin\"></div>");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row p-0 element-container-margin");
        builder.OpenComponent<LabelComponent>(5);
        builder.AddAttribute(6, "Id", WellKnownElementIds.DataRecordPage_ProcessValueRecordsLabelId);
        builder.AddAttribute(7, "Text", _localizer["ProcessValueRecords"].Value);
        builder.AddAttribute(8, "ClassString", "p-0 headline");
        builder.AddAttribute(9, "Margin", -1);
        builder.AddAttribute(10, "Padding", -1);
        builder.AddAttribute(11, "BorderWidth", -1);
        builder.AddAttribute(12, "OutlineWidth", -1);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row p-0 element-container-margin");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "p-0 col-md-4 col-lg-3 col-xxl-2");
        builder.OpenComponent<LabelComponent>(17);
        builder.AddAttribute(18, "Id", WellKnownElementIds.DataRecordPage_RecordDataForProcessInfoLabelId);
        builder.AddAttribute(19, "Text", _localizer["RecordDataForProcessInfo"].Value);
        builder.AddAttribute(20, "ClassString", "sub-title-text");
        builder.AddAttribute(21, "Margin", -1);
        builder.AddAttribute(22, "Padding", -1);
        builder.AddAttribute(23, "BorderWidth", -1);
        builder.AddAttribute(24, "OutlineWidth", -1);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "p-0 col-md-6 col-lg-4 col-xxl-3");
        builder.OpenComponent<DropDownComponent>(27);
        builder.AddAttribute(28, "Id", WellKnownElementIds.DataRecordPage_ProcessInfoCollectionsDropDownId);
        builder.AddAttribute(29, "Width", 30);
        builder.AddAttribute(30, "WidthUnit", WellKnownLengthUnits.Percentage);
        builder.AddAttribute(31, "Height", 40);
        builder.AddAttribute(32, "HeightUnit", WellKnownLengthUnits.Pixel);
        builder.AddAttribute(33, "Padding", 2);
        builder.AddAttribute(34, "Margin", -1);
        builder.AddAttribute(35, "BorderColor", "#000");
        builder.AddAttribute(36, "BorderWidth", 1);
        builder.AddAttribute(37, "BorderStyle", "solid");
        builder.AddAttribute(38, "BackgroundColor", "#FFF");
        builder.AddAttribute(39, "ClassString", "sub-title no-word-break line-break");
        builder.AddAttribute(40, "SelectedValue", ProcessInfoCollections.First());
        builder.AddAttribute(41, "Values", (IEnumerable<object>)ProcessInfoCollections);
        // The drop-down displays each collection through this member path, which is the same name
        // used as the dataset label.
        builder.AddAttribute(42, "DisplayProperty", "processValue.Name");
        // Creating the callback with this component as receiver makes Blazor re-render the page
        // after Callback finishes.
        builder.AddAttribute(43, "OnChange", EventCallback.Factory.Create<object>(this, Callback));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "row p-0 element-container-margin");
        builder.OpenComponent<LabelComponent>(46);
        builder.AddAttribute(47, "Id", WellKnownElementIds.DataRecordPage_ShowDataForProcessInfoLabelId);
        builder.AddAttribute(48, "Text", _localizer["ShowDataForProcessInfo"].Value);
        builder.AddAttribute(49, "ClassString", "p-0 headline");
        builder.AddAttribute(50, "Margin", -1);
        builder.AddAttribute(51, "Padding", -1);
        builder.AddAttribute(52, "BorderWidth", -1);
        builder.AddAttribute(53, "OutlineWidth", -1);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(54, "div");
        builder.AddAttribute(55, "class", "row p-0 element-container-margin");
        builder.OpenComponent<LineChart>(56);
        builder.AddAttribute(57, "id", WellKnownElementIds.DataRecordPage_LineChartId);
        builder.AddAttribute(58, "Class", "mb-4");
        // Stores the rendered LineChart instance so that OnAfterRenderAsync and Callback can call
        // InitializeAsync on it.
        builder.AddComponentReferenceCapture(59, component => lineChart = (LineChart)component);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
