/*
 * Shows the result of an operation inside a Radzen dialog. It has an upper area with the issue
 * grid and/or a notice that unknown errors occurred, a thin spacer, and a bottom row with a
 * Continue button and a Diagnose button. OnParametersSet supplies localized default captions
 * before rendering, and BuildRenderTree reads them when it creates the buttons. Continue closes
 * the dialog through the injected DialogService with the result true, while Diagnose navigates to
 * DiagnoseUrl with the NavigationManager.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Calsavex.Shared.Types.IssueHandling;
using Radzen;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.Shared.Resources;
using GarreZa.Hmi.Server.VelreNia.Helpers;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownConstants;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.VelreNia.Issues.Components;

public class IssueReportDialogComponent : Microsoft.AspNetCore.Components.ComponentBase
{
    [Inject]
    IStringLocalizer<HmiResource> Localizer {get;set;} = null!;

    [Inject]
    NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    DialogService DialogService { get; set; } = null!;

    /// <summary>
    /// If set to true the issues are shown colored, otherwise only the severity text is coloured.
    /// </summary>
    [Parameter]
    public bool UseConditionalFormatting { get; set; } = default!;

    /// <summary>
    /// Issues that arised...
    /// </summary>
    [Parameter]
    public IEnumerable<Issue>? Issues { get; set; } = null!;

    /// <summary>
    /// Indicator whether an unknown issue occured during an operation.
    /// </summary>
    [Parameter]
    public bool UnknownIssueOccured { get; set; } = default!;

    /// <summary>
    /// Caption of the button that closes the dialog; when null or empty it is replaced by the
    /// localized "Continue" text.
    /// </summary>
    [Parameter]
    public string ContinueButtonContent { get; set; } = null!;

    [Parameter]
    public string DiagnoseButtonContent { get; set; } = null!;

    /// <summary>
    /// Target passed to NavigationManager.NavigateTo when the Diagnose button is clicked.
    /// </summary>
    [Parameter]
    public string DiagnoseUrl { get; set; } = null!;

    /// <summary>
    /// Runs on every parameter update, so a caption left empty by the caller is refilled from the
    /// localizer each time; a caption the caller sets is kept as given.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (string.IsNullOrEmpty(ContinueButtonContent))
        {
            // The LocalizedString returned by the localizer is converted implicitly to its string
            // value.
            ContinueButtonContent = Localizer["Continue"];
        }

        if (string.IsNullOrEmpty(DiagnoseButtonContent))
        {
            DiagnoseButtonContent = Localizer["Diagnose"];
        }

        base.OnParametersSet();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "width: 100%; height: 100%;");

        // The content area takes 85% of the height; with the 5% spacer and the 10% button row, the
        // three parts fill the outer div.
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "style", "width: 100%; height: 85%;");
        // The grid is skipped when Issues is null or empty, so a dialog for an unknown issue alone
        // shows only the notice below.
        if (Issues?.Any() == true)
        {
            builder.OpenElement(4, "div");
            builder.OpenComponent<IssueReportComponent>(5);
            builder.AddAttribute(6, "Id", WellKnownElementIds.IssueReportDialogComponent_IssueReportComponentId);
            builder.AddAttribute(7, "Width", 100);
            builder.AddAttribute(8, "WidthUnit", WellKnownLengthUnits.Percentage);
            builder.AddAttribute(9, "Height", 100);
            builder.AddAttribute(10, "HeightUnit", WellKnownLengthUnits.Percentage);
            builder.AddAttribute(11, "Issues", Issues);
            builder.AddAttribute(12, "UseConditionalFormatting", UseConditionalFormatting);
            // Paging is switched on here, so the grid shows five issues per page inside the
            // dialog.
            builder.AddAttribute(13, "AllowPaging", true);
            builder.CloseComponent();
            builder.CloseElement();
        }
        if (UnknownIssueOccured)
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "id", WellKnownElementIds.IssueReportDialogComponent_UnknownIssueOccuredDivId);
            builder.OpenElement(16, "h5");
            // The heading's top margin depends on whether the grid is shown above it; the helper
            // gets true exactly when Issues has at least one item.
            builder.AddAttribute(17, "style", "margin-top: " + HtmlStyleHelper.GetMarginForUnknownErrors(Issues?.Any() == true) + ";");
            builder.AddContent(18, Localizer["UnknownErrorsOccured"].Value);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(19, "<div style=\"width: 100%; height: 5%;\"></div>");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "report-dialog-vertical-center");
        builder.AddAttribute(22, "style", "width: 100%; height: 10%;");

        // The button row is split into 15% for Continue, a 70% empty spacer and 15% for Diagnose,
        // placing the two buttons at opposite ends.
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "style", "width: 15%; height: 100%; align-items: start;");
        builder.OpenComponent<ButtonComponent>(25);
        builder.AddAttribute(26, "Id", WellKnownElementIds.IssueReportDialogComponent_ContinueButtonId);
        builder.AddAttribute(27, "Width", 100);
        builder.AddAttribute(28, "WidthUnit", WellKnownLengthUnits.Percentage);
        builder.AddAttribute(29, "Height", WellKnownStyleConstants.MediumElementHeight);
        builder.AddAttribute(30, "Color", "#FFF");
        builder.AddAttribute(31, "BackgroundColor", "#007BFF");
        builder.AddAttribute(32, "Content", ContinueButtonContent);
        // Closing with true hands that result back to the code that opened the dialog through
        // DialogService.
        builder.AddAttribute(33, "Click", EventCallback.Factory.Create(this, (object args) => DialogService.Close(true)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(34, "<div style=\"width: 70%; height: 100%;\"></div>");

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "style", "width: 15%; height: 100%; align-items: end");
        builder.OpenComponent<ButtonComponent>(37);
        builder.AddAttribute(38, "Id", WellKnownElementIds.IssueReportDialogComponent_DiagnoseButtonId);
        builder.AddAttribute(39, "Width", 100);
        builder.AddAttribute(40, "WidthUnit", WellKnownLengthUnits.Percentage);
        builder.AddAttribute(41, "Height", WellKnownStyleConstants.MediumElementHeight);
        builder.AddAttribute(42, "Color", "#FFF");
        builder.AddAttribute(43, "BackgroundColor", "#3C9345");
        builder.AddAttribute(44, "Content", DiagnoseButtonContent);
        // The click only navigates; the dialog is not closed from here.
        builder.AddAttribute(45, "Click", EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo(DiagnoseUrl)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
