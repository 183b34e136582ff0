/*
 * Serves the dashboard route by building a fixed list of five tile descriptions once at
 * initialization and rendering them as nested divs. BuildRenderTree sorts the tiles by row and
 * then by column, groups them by row, and emits one container div per row. Each tile becomes a div
 * that hosts a DynamicComponent, which receives the tile's type and parameter dictionary. The tile
 * list is the only state, and rendering reads it, so OnInitialized has to run before the first
 * render.
 */
#pragma warning disable CS8629
#pragma warning disable CS8618
#pragma warning disable CS0618
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Server.VelreNia.Dashboard.Components;
using GarreZa.Hmi.Server.VelreNia.Dashboard.Model;
using GarreZa.Hmi.Plugin.Model.WellKnown;

namespace GarreZa.Hmi.Server.VelreNia.Dashboard.Pages;

[Route("/bridelorDashboard")]
public class BridelorDashboard : ComponentBase
{
    /// <summary>
    /// Filled once in OnInitialized and read on every render; it is null before initialization.
    /// </summary>
    private List<DashboardComponentInfo> _componentsInfo;
    private const string DashboardComponentClasses = "dashboard-component dashboard-padding";

    protected override void OnInitialized()
    {
        _componentsInfo = GetDashboardComponents();
        base.OnInitialized();
    }

    /// <summary>
    /// The order of this list is not the display order, because rendering sorts it. For example,
    /// row 0 holds only the column chart, row 1 shows the process values (column 0) and then line
    /// chart 1 (column 2), and row 2 shows the pie chart (column 0) and then line chart 2 (column
    /// 1).
    /// </summary>
    private List<DashboardComponentInfo> GetDashboardComponents()
    {
        return new List<DashboardComponentInfo>
        {
            new()
            {
                Type = typeof(DashboardLineChartComponent),
                Row = 1,
                Column = 2,
                ColumnSpan = 2,
                Parameters = new Dictionary<string, object>
                {
                    { "Id", (string)WellKnownElementIds.Dashboard_LineChart1ComponentId }
                }
            },
            new()
            {
                Type = typeof(DashboardColumnChartComponent),
                Row = 0,
                Column = 0,
                ColumnSpan = 4,
                Parameters = new Dictionary<string, object>
                {
                    { "Id", (string)WellKnownElementIds.Dashboard_ColumnChartComponentId }
                }
            },
            new()
            {
                Type = typeof(DashboardLineChartComponent),
                Row = 2,
                Column = 1,
                ColumnSpan = 3,
                Parameters = new Dictionary<string, object>
                {
                    { "Id", (string)WellKnownElementIds.Dashboard_LineChart2ComponentId }
                }
            },
            new()
            {
                Type = typeof(DashboardProcessValuesDisplayComponent),
                Row = 1,
                Column = 0,
                ColumnSpan = 2,
                Parameters = new Dictionary<string, object>
                {
                    { "Id", (string)WellKnownElementIds.Dashboard_ProcessValuesDisplayComponentId }
                }
            },
            new()
            {
                Type = typeof(DashboardPieChartComponent),
                Row = 2,
                Column = 0,
                ColumnSpan = 1,
                Parameters = new Dictionary<string, object>
                {
                    { "Id", (string)WellKnownElementIds.Dashboard_PieChartComponentId }
                }
            }
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row m-0 dashboard-padding");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row m-0 p-0 element-gap");
        // GroupBy keeps the order in which keys first appear and the order of elements within each
        // group. Sorting first therefore yields rows 0, 1, 2 in that order, each already sorted by
        // column.
        foreach (IGrouping<int, DashboardComponentInfo> componentsRow in
            _componentsInfo.OrderBy(c => c.Row)
                .ThenBy(c => c.Column)
                .GroupBy(c => c.Row))
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row m-0 p-0 dashboard-grid-container");
            foreach (DashboardComponentInfo component in componentsRow)
            {
                // These sequence numbers repeat on every loop iteration. Blazor's diff expects one
                // fixed number per source position rather than a unique number per element, so
                // they must stay constants.
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", DashboardComponentClasses);
                // DynamicComponent creates the component given by Type and passes each dictionary
                // entry as a parameter named by its key, so every tile here receives only its Id.
                builder.OpenComponent<DynamicComponent>(8);
                builder.AddAttribute(9, "Type", component.Type);
                builder.AddAttribute(10, "Parameters", (IDictionary<string, object>)component.Parameters);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
