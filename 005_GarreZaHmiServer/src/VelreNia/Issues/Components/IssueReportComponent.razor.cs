/*
 * Renders a list of issues as a filterable Radzen data grid with a severity column and a message
 * column, built directly in BuildRenderTree. The severity column is filtered through a
 * multi-select dropdown whose selection lives in selectedSeverities. The dropdown writes that
 * field, OnSelectedSeverityChange turns an empty selection back into null, and the next render
 * passes the field to the column as its FilterValue. Size, paging, coloring and the data itself
 * come from the parameters.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Calsavex.Shared.Types.IssueHandling;
using Radzen;
using Radzen.Blazor;
using GarreZa.Hmi.Server.Shared.Resources;
using GarreZa.Hmi.Server.VelreNia.Helpers;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.VelreNia.Issues.Components;

public class IssueReportComponent : ComponentBase
{
    [Inject]
    IStringLocalizer<HmiResource> localizer { get; set; } = null!;

    /// <summary>
    /// Options for the severity filter dropdown, one per Severity member. Each is an anonymous
    /// object whose Text is the member name and whose Value is the member itself; TextProperty and
    /// ValueProperty in the filter template point at these two properties.
    /// </summary>
    private IEnumerable<object> severities = Enum.GetValues(typeof(Severity))
                                                .Cast<Severity>()
                                                .Select(s => new { Text = $"{s}", Value = s });

    /// <summary>
    /// Current severity filter selection, shared by the dropdown's Value and the column's
    /// FilterValue; null means no severity is selected.
    /// </summary>
    private IEnumerable<Severity>? selectedSeverities;

    [Parameter]
    public string Id { get; set; } = default!;

    /// <summary>
    /// If set to true the issues are shown colored, otherwise only the severity text is coloured.
    /// </summary>
    [Parameter]
    public bool UseConditionalFormatting { get; set; } = false;

    [Parameter]
    public bool AllowPaging { get; set; } = false;

    [Parameter]
    public IEnumerable<Issue>? Issues { get; set; } = null!;

    [Parameter]
    public int Width { get; set; }

    [Parameter]
    public int Height { get; set; }

    [Parameter]
    public WellKnownLengthUnits WidthUnit { get; set; }

    [Parameter]
    public WellKnownLengthUnits HeightUnit { get; set; }

    /// <summary>
    /// Runs on the dropdown's Change event. An empty selection is reset to null, so the column
    /// receives null as FilterValue rather than an empty collection; a null or non-empty selection
    /// is left as it is.
    /// </summary>
    void OnSelectedSeverityChange(object value)
    {
        if (selectedSeverities is not null && !selectedSeverities.Any())
        {
            selectedSeverities = null;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<RadzenDataGrid<Issue>>(1);
        builder.AddAttribute(2, "id", Id);
        // Combines each size with its unit's Symbol(); for example, Width 400 with a unit whose
        // symbol is px gives "width: 400px;".
        builder.AddAttribute(3, "Style", $"width: {Width}{WidthUnit.Symbol()}; height: {Height}{HeightUnit.Symbol()};");
        builder.AddAttribute(4, "Data", Issues);
        builder.AddAttribute(5, "FilterMode", FilterMode.Advanced);
        builder.AddAttribute(6, "AllowFiltering", true);
        builder.AddAttribute(7, "AllowPaging", AllowPaging);
        // Fixed at five rows per page; it only takes effect when AllowPaging is true.
        builder.AddAttribute(8, "PageSize", 5);
        builder.AddAttribute(9, "Responsive", true);
        builder.AddAttribute(10, "Columns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<RadzenDataGridColumn<Issue>>(11);
            columns.AddAttribute(12, "Property", "Severity");
            columns.AddAttribute(13, "Title", localizer["Severity"].Value);
            columns.AddAttribute(14, "Resizable", true);
            columns.AddAttribute(15, "TextAlign", TextAlign.Left);
            columns.AddAttribute(16, "Width", "30%");
            columns.AddAttribute(17, "Sortable", false);
            // The filter value is a set of severities, and with the Contains operator each row's
            // Severity is tested against that set.
            columns.AddAttribute(18, "Type", typeof(IEnumerable<Severity>));
            columns.AddAttribute(19, "FilterValue", selectedSeverities);
            columns.AddAttribute(20, "FilterOperator", FilterOperator.Contains);
            columns.AddAttribute(21, "LogicalFilterOperator", LogicalFilterOperator.And);
            columns.AddAttribute(22, "FilterTemplate", (RenderFragment<RadzenDataGridColumn<Issue>>)(column => filter =>
            {
                filter.OpenComponent<RadzenDropDown<IEnumerable<Severity>>>(23);
                filter.AddAttribute(24, "Data", severities);
                filter.AddAttribute(25, "Multiple", true);
                filter.AddAttribute(26, "AllowClear", false);
                filter.AddAttribute(27, "Style", "width:100%;");
                filter.AddAttribute(28, "Change", EventCallback.Factory.Create<object>(this, OnSelectedSeverityChange));
                filter.AddAttribute(29, "TextProperty", "Text");
                filter.AddAttribute(30, "ValueProperty", "Value");
                filter.AddAttribute(31, "Value", selectedSeverities);
                // Two-way binding: ValueChanged stores the new selection in selectedSeverities,
                // and ValueExpression names that field for the dropdown.
                filter.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<IEnumerable<Severity>>(this, value => selectedSeverities = value));
                filter.AddAttribute(33, "ValueExpression", (Expression<Func<IEnumerable<Severity>?>>)(() => selectedSeverities));
                filter.CloseComponent();
            }));
            columns.AddAttribute(34, "Template", (RenderFragment<Issue>)(issue => cell =>
            {
                cell.OpenElement(35, "span");
                // The helper chooses the inline style from the severity and
                // UseConditionalFormatting, so whether only the text or more is colored is decided
                // by HtmlStyleHelper.
                cell.AddAttribute(36, "style", HtmlStyleHelper.GetSeverityStyleAttributeContent(issue.Severity, UseConditionalFormatting));
                cell.AddContent(37, issue.Severity);
                cell.CloseElement();
            }));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<Issue>>(39);
            columns.AddAttribute(40, "Property", "Message");
            columns.AddAttribute(41, "Title", localizer["Message"].Value);
            columns.AddAttribute(42, "Resizable", true);
            columns.AddAttribute(43, "TextAlign", TextAlign.Left);
            columns.AddAttribute(44, "Width", "auto");
            columns.AddAttribute(45, "Template", (RenderFragment<Issue>)(issue => cell =>
            {
                cell.OpenElement(46, "span");
                // pre-wrap keeps the line breaks and spacing of multi-line messages while still
                // wrapping long lines.
                cell.AddAttribute(47, "style", "white-space: pre-wrap;");
                cell.AddContent(48, issue.Message);
                cell.CloseElement();
            }));
            columns.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
