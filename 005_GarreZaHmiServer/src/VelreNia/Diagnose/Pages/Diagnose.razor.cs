/*
 * Renders a diagnostics page for the HMI server that shows connection and lamp-test controls, a
 * downloadable zip of recent log files, the active connection settings, PLC values, software
 * versions and an issue report. The component builds its markup by hand in BuildRenderTree, which
 * pulls current values from the injected project, polling, diagnose and connection services on
 * each render. Small static helpers wrap each row in its own render-tree region, so every helper
 * numbers its frames from zero. Button clicks go through EventCallbacks bound to this component,
 * so the page re-renders after Connect or StartLampTest completes and the status labels then
 * reflect the new state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.ProcessValue;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Plugin.Services;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Connection.Service;
using GarreZa.Hmi.Server.VelreNia.Issues.Components;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl.TestValuesForDemo;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownConstants;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.VelreNia.Diagnose.Pages;

/// <summary>
/// Serves the page at the route /bridelorDiagnose; the component has no parameters and reads
/// everything it shows from the injected services.
/// </summary>
[Route("/bridelorDiagnose")]
public class Diagnose : Microsoft.AspNetCore.Components.ComponentBase
{
    /// <summary>
    /// Injected properties are set by the framework before the first render; the default!
    /// initializers only silence nullable warnings.
    /// </summary>
    [Inject]
    private IStringLocalizer<HmiResource> _localizer { get; set; } = default!;

    [Inject]
    private IProjectService _projectService { get; set; } = default!;

    [Inject]
    private IProcessValuePollingService _processValuePollingService { get; set; } = default!;

    [Inject]
    private IDiagnoseService _diagnoseService { get; set; } = default!;

    [Inject]
    private IConnectionService _connectionService { get; set; } = default!;

    /// <summary>
    /// Evaluated on every read, so each render asks the polling service again; the status label and
    /// the Connect button's disabled state come from the same call.
    /// </summary>
    private bool isServerConnectionIsEstablished => _processValuePollingService.IsConnectionActive();

    /// <summary>
    /// Set only by StartLampTest from the outcome of the write; it also disables the Start button
    /// once true.
    /// </summary>
    private bool islampTestStarted;
    /// <summary>
    /// Passed to every button built by AddButtonRow, which is why that helper is an instance method
    /// rather than static.
    /// </summary>
    private WellKnownContentFlexDirection contentFlexDirection = WellKnownContentFlexDirection.Column;

    /// <summary>
    /// Calls GetHmiSettings on every access, and BuildRenderTree reads it several times per render.
    /// </summary>
    private HmiSettings _hmiSettings => _projectService.GetHmiSettings();

    private readonly List<Calsavex.Shared.Types.IssueHandling.Issue> _issues = new();

    private string GetConnectionStatus()
    {
        // Produces text such as "Status : Connected", with both parts taken from the localizer.
        return $"{_localizer["Status"]} : {(isServerConnectionIsEstablished ? _localizer["Connected"] : _localizer["Disconnected"])}";
    }

    private string GetLampTestStatus()
    {
        return $"{_localizer["Status"]} : {(islampTestStarted ? _localizer["Started"] : _localizer["NotStarted"])}";
    }

    private void Connect()
    {
        // Returns without awaiting anything; the status shown after the click reflects whatever
        // IsConnectionActive reports on the render that follows.
        _connectionService.Connect();
    }

    /// <summary>
    /// Writes the plant's LampTest value true; the status shows started once the write went through.
    /// </summary>
    private async Task StartLampTest()
    {
        // Builds the full set of plant process values from the project definitions and settings
        // only to obtain the LampTest value info to write to.
        var plant = HmiProcessValueHelper.GenerateProcessValues(_projectService.GetProcessValueDefinitions(), _projectService.GetHmiSettings());
        var result = await _processValuePollingService.WriteValue(new TestProcessValue { ValueInfo = plant.LampTest, Value = true });
        // Any issue in the write result leaves the status at not started, and the button stays
        // enabled so the test can be tried again.
        islampTestStarted = !result.Issues.Any();
    }
    /// <summary>
    /// Zips the three most recently written log files into memory and returns the zip bytes; this
    /// runs on every render because BuildRenderTree calls it while setting the export payload.
    /// </summary>
    private byte[] GetDiagnosePackageZipFile()
    {
        var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        // Log folder under the roaming application-data folder, e.g. %APPDATA%\VelreNia\Logging on
        // Windows.
        var loggingFolder = Path.Combine(appDataPath, "VelreNia", "Logging");

        // Newest first by last write time; with fewer than three files all of them are taken, and
        // Directory.GetFiles throws if the folder does not exist.
        var lastThreeLogFiles = Directory.GetFiles(loggingFolder).Select(x => new FileInfo(x)).OrderByDescending(x => x.LastWriteTime).Take(3).ToArray();

        var byteArray = new MemoryStream();
        // Update mode lets entries be added to the empty in-memory stream; the archive writes its
        // contents when disposed.
        var archive = new ZipArchive(byteArray, ZipArchiveMode.Update);

        foreach (var logFile in lastThreeLogFiles)
        {
            var newTmpFilename = "log_copy_";
            var fileName = newTmpFilename + logFile.Name;
            // The copy sits next to the original, e.g. app.log becomes log_copy_app.log in the
            // same folder.
            var targetFilePath = Path.Combine(logFile.Directory!.FullName, fileName);

            // File.Copy without overwrite throws if the target exists, so any leftover copy is
            // removed first; File.Delete does not throw when the file is absent.
            File.Delete(targetFilePath);
            File.Copy(logFile.FullName, targetFilePath);
            // The entry is read from the copy but named after the original file, so the zip holds
            // app.log rather than log_copy_app.log.
            archive.CreateEntryFromFile(targetFilePath, logFile.Name);

            // Removes the temporary copy so only the original log files remain in the folder.
            File.Delete(targetFilePath);
        }

        // Disposing writes the archive's contents into the stream, so it must happen before
        // ToArray; MemoryStream.ToArray still works after the archive has closed the stream.
        archive.Dispose();

        return byteArray.ToArray();
    }

    private string GetFilename()
    {
        // Only the timestamp makes names differ, so two exports within the same second get the
        // same name; no extension is added here, the format is passed separately as FileFormat.
        return "Diagnosepack_" + Calsavex.Shared.Format.DateTimeFormatter.FileFormatToSecond(DateTimeOffset.Now);
    }

    /// <summary>
    /// Sequence numbers are fixed literals so that Blazor's diff can match frames between renders;
    /// each helper call takes one number and opens a region with its own numbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row m-0 p-0 d-flex flex-grow-1");
        builder.OpenComponent<TitleBarComponent>(2);
        builder.AddAttribute(3, "Id", WellKnownElementIds.Diagnose_HeadlineLabelId);
        builder.AddAttribute(4, "TitleResourceKey", "Diagnose");
        builder.AddAttribute(5, "ClassString", "element-container-margin");
        builder.AddAttribute(6, "TitleClassString", "p-0 headline");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row m-0 p-0 page-scrollable-container flex-column");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "p-0 page-scrollable-content");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "column-padding");
        builder.OpenElement(13, "div");

        // The disabled argument on the next call is the connection state, so Connect can only be
        // clicked while disconnected.
        AddTitleRow(builder, 14, "row p-0 m-0", WellKnownElementIds.Diagnose_ServerConnectionLabelId, _localizer["ServerConnection"], "sub-title-text p-0", -1);
        AddButtonRow(builder, 15, WellKnownElementIds.Diagnose_ConnectionStatusLabelId, GetConnectionStatus(),
            WellKnownElementIds.Diagnose_ConnectButtonId, EventCallback.Factory.Create(this, Connect),
            isServerConnectionIsEstablished, _localizer["Connect"], "oi oi-lock-locked");

        AddTitleRow(builder, 16, "row p-0 m-0", WellKnownElementIds.Diagnose_LampTestLabelId, _localizer["LampTest"], "sub-title-text p-0", -1);
        AddButtonRow(builder, 17, WellKnownElementIds.Diagnose_LampTestStatusLabelId, GetLampTestStatus(),
            WellKnownElementIds.Diagnose_StartLampTestButtonId, EventCallback.Factory.Create(this, StartLampTest),
            islampTestStarted, _localizer["Start"], "oi oi-beaker");

        // Title and export rows use fixed English text rather than localizer keys.
        AddTitleRow(builder, 18, "row p-0 m-0", WellKnownElementIds.Diagnose_LampTestLabelId, "Download Diagnose Package", "sub-title-text p-0", -1);

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "row element-container-margin");
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "col-md-4 col-lg-2 m-0");
        AddLabel(builder, 23, WellKnownElementIds.Diagnose_LampTestStatusLabelId, "", "sub-title-text", -1, -1, -1, -1);
        builder.CloseElement();
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "col-md-4 col-lg-2 p-0 m-0");
        builder.OpenComponent<ExportComponent>(26);
        builder.AddAttribute(27, "Width", 100);
        builder.AddAttribute(28, "WidthUnit", WellKnownLengthUnits.Percentage);
        builder.AddAttribute(29, "BorderWidth", 1);
        builder.AddAttribute(30, "BorderStyle", "solid");
        builder.AddAttribute(31, "Height", WellKnownStyleConstants.LargeElementHeight);
        builder.AddAttribute(32, "Padding", 8);
        builder.AddAttribute(33, "Content", "Export Diagnose Package");
        builder.AddAttribute(34, "BorderColor", "#000");
        builder.AddAttribute(35, "Color", "#FFF");
        builder.AddAttribute(36, "BackgroundColor", "#808080");
        builder.AddAttribute(37, "ContentStyleString", "margin-top:2px;");
        builder.AddAttribute(38, "ContentClassString", "line-break heavy-font-weight button-label");
        builder.AddAttribute(39, "IconClass", "oi oi-share");
        builder.AddAttribute(40, "ContentFlexDirection", WellKnownContentFlexDirection.Column);
        // The zip is built here during rendering, so every re-render rereads and recopies the log
        // files.
        builder.AddAttribute(41, "Payload", GetDiagnosePackageZipFile());
        builder.AddAttribute(42, "Filename", GetFilename());
        builder.AddAttribute(43, "FileFormat", WellKnownFileFormat.Zip);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        AddTitleRow(builder, 44, "row p-0 element-container-margin", WellKnownElementIds.Diagnose_Settings_HeadlineLabelId, _localizer["Settings"], "p-0 sub-title-text", 0);
        AddSettingRow(builder, 45, WellKnownElementIds.Diagnose_Settings_DeviceIdLabelId, _localizer["DeviceId"], -1,
            WellKnownElementIds.Diagnose_Settings_DeviceIdValueId, _hmiSettings.DeviceId.ToString());
        AddSettingRow(builder, 46, WellKnownElementIds.Diagnose_Settings_UpdateRateLabelId, _localizer["UpdateRate"], 0,
            WellKnownElementIds.Diagnose_Settings_UpdateRateValueId, _hmiSettings.UpdateRate.ToString());
        AddSettingRow(builder, 47, WellKnownElementIds.Diagnose_Settings_ConnectionTypeLabelId, _localizer["ConnectionType"], -1,
            WellKnownElementIds.Diagnose_Settings_ConnectionTypeValueId, _hmiSettings.ConnectionType.ToString());

        // Only ADS and OPC UA get extra rows; any other connection type shows just device id,
        // update rate and connection type.
        if (_hmiSettings.ConnectionType == ConnectionType.Ads)
        {
            AddSettingRow(builder, 48, WellKnownElementIds.Diagnose_Settings_AmsNetIdLabelId, _localizer["AmsNetId"], -1,
                WellKnownElementIds.Diagnose_Settings_AmsNetIdValueId, _hmiSettings.AmsNetId);
            AddSettingRow(builder, 49, WellKnownElementIds.Diagnose_Settings_AdsPortLabelId, _localizer["AdsPort"], -1,
                WellKnownElementIds.Diagnose_Settings_AdsPortValueId, _hmiSettings.AdsPort.ToString());
        }
        else if (_hmiSettings.ConnectionType == ConnectionType.OpcUa)
        {
            AddSettingRow(builder, 50, WellKnownElementIds.Diagnose_Settings_OpcBaseNamespaceIndexLabelId, _localizer["BaseNamespaceIndex"], -1,
                WellKnownElementIds.Diagnose_Settings_OpcBaseNamespaceIndexValueId, _hmiSettings.BaseNamespaceIndex.ToString());
            AddSettingRow(builder, 51, WellKnownElementIds.Diagnose_Settings_OpcBasePathLabelId, _localizer["BasePath"], -1,
                WellKnownElementIds.Diagnose_Settings_OpcBasePathValueId, _hmiSettings.BasePath);
            AddSettingRow(builder, 52, WellKnownElementIds.Diagnose_Settings_OpcBaseDividerLabelId, _localizer["BaseDivider"], -1,
                WellKnownElementIds.Diagnose_Settings_OpcBaseDividerValueId, _hmiSettings.BaseDivider);
            AddSettingRow(builder, 53, WellKnownElementIds.Diagnose_Settings_OpcUaServerAddressLabelId, _localizer["OpcUaServerAddress"], -1,
                WellKnownElementIds.Diagnose_Settings_OpcUaServerAddressValueId, _hmiSettings.OpcUaServerAddress);
            AddSettingRow(builder, 54, WellKnownElementIds.Diagnose_Settings_OpcUaSecurityModeLabelId, _localizer["OpcUaSecurityMode"], -1,
                WellKnownElementIds.Diagnose_Settings_OpcUaSecurityModeValueId, _hmiSettings.OpcUaSecurityMode.ToString());
            AddSettingRow(builder, 55, WellKnownElementIds.Diagnose_Settings_OpcUaSecurityPolicyLabelId, _localizer["OpcUaSecurityPolicy"], -1,
                WellKnownElementIds.Diagnose_Settings_OpcUaSecurityPolicyValueId, _hmiSettings.OpcUaSecurityPolicy.ToString());
            AddSettingRow(builder, 56, WellKnownElementIds.Diagnose_Settings_OpcUaUsernameLabelId, _localizer["OpcUaUsername"], -1,
                WellKnownElementIds.Diagnose_Settings_OpcUaUsernameValueId, _hmiSettings.OpcUaUsername);
        }

        // Empty row used as vertical spacing before the PLC section.
        builder.AddMarkupContent(57, "<div class=\"row p-0 element-container-margin\"></div>");

        AddTitleRow(builder, 58, "row p-0 m-0", WellKnownElementIds.Diagnose_PlcCycleTimeLabelId, _localizer["PlcCycleTime"], "p-0 sub-title-text", -1);
        AddValueRow(builder, 59, WellKnownElementIds.Diagnose_PlcCycleTimeValueLabelId, _diagnoseService.PlcCycleTime);

        AddTitleRow(builder, 60, "row p-0 m-0", WellKnownElementIds.Diagnose_PlcIpAddressLabelId, _localizer["PlcIpAddress"], "p-0 sub-title-text", -1);
        AddValueRow(builder, 61, WellKnownElementIds.Diagnose_PlcIpAddressValueLabelId, _diagnoseService.PlcIpAddress);

        AddTitleRow(builder, 62, "row p-0 m-0", WellKnownElementIds.Diagnose_SoftwareVersionsLabelId, _localizer["SoftwareVersions"], "p-0 sub-title-text", -1);

        // Each key/value pair becomes one row, with the key in the first column and the value in
        // the second; the loop reuses sequence numbers 63 to 71 on each pass, which Blazor allows
        // inside loops.
        foreach (var softwareVersion in _diagnoseService.SoftwareVersions)
        {
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "id", WellKnownElementIds.Diagnose_SoftwareVersionsValuesDivId);
            builder.AddAttribute(65, "class", "row element-container-margin");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "col-md-4 col-lg-2 m-0");
            AddLabel(builder, 68, null, softwareVersion.Key, "p-0", -1, -1, -1, -1);
            builder.CloseElement();
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "col-md-4 col-lg-2 p-0 m-0");
            AddLabel(builder, 71, null, softwareVersion.Value, "p-0", -1, -1, -1, -1);
            builder.CloseElement();
            builder.CloseElement();
        }

        AddTitleRow(builder, 72, "row p-0 m-0", WellKnownElementIds.Diagnose_IssuesLabelId, _localizer["Issues"], "sub-title-text p-0", -1);

        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "row element-container-margin");
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "col-md-8 col-lg-4 m-0 p-0");
        builder.OpenComponent<IssueReportComponent>(77);
        builder.AddAttribute(78, "Id", WellKnownElementIds.Diagnose_IssueReportComponentId);
        builder.AddAttribute(79, "Width", 100);
        builder.AddAttribute(80, "WidthUnit", WellKnownLengthUnits.Percentage);
        builder.AddAttribute(81, "Height", 100);
        builder.AddAttribute(82, "HeightUnit", WellKnownLengthUnits.Percentage);
        // The list instance itself is handed to the component, so the report shows whatever the
        // list holds when the page renders.
        builder.AddAttribute(83, "Issues", (IEnumerable<Calsavex.Shared.Types.IssueHandling.Issue>)_issues);
        builder.AddAttribute(84, "UseConditionalFormatting", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(85, "<div class=\"row element-container-margin\"></div>");

        // Closes the four nested divs opened at sequence 7, 9, 11 and 13 in reverse order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps one LabelComponent in a region so callers give only a single sequence number; all four
    /// size arguments are passed to the component unchanged.
    /// </summary>
    private static void AddLabel(RenderTreeBuilder builder, int sequence, string? id, string? text, string classString,
        int margin, int padding, int borderWidth, int outlineWidth)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<LabelComponent>(0);
        // With a null id no Id attribute is set, so the label keeps the component's own default;
        // the skipped sequence number is harmless inside the region.
        if (id != null)
        {
            builder.AddAttribute(1, "Id", id);
        }
        builder.AddAttribute(2, "Text", text);
        builder.AddAttribute(3, "ClassString", classString);
        builder.AddAttribute(4, "Margin", margin);
        builder.AddAttribute(5, "Padding", padding);
        builder.AddAttribute(6, "BorderWidth", borderWidth);
        builder.AddAttribute(7, "OutlineWidth", outlineWidth);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a one-label row whose margin, padding, border and outline widths all take the same
    /// spacing value, e.g. -1 everywhere for the section titles.
    /// </summary>
    private static void AddTitleRow(RenderTreeBuilder builder, int sequence, string rowClass, string id, string text, string classString, int spacing)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", rowClass);
        AddLabel(builder, 2, id, text, classString, spacing, spacing, spacing, spacing);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a label/value pair in two columns with the same col-md-4 col-lg-2 widths used by the
    /// other rows, so labels and values line up down the page.
    /// </summary>
    private static void AddSettingRow(RenderTreeBuilder builder, int sequence, string labelId, string labelText, int labelBorderWidth,
        string valueId, string? valueText)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row p-0 element-container-margin");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-4 col-lg-2 m-0");
        // Only the label's border width varies per row; margin, padding and outline are fixed at
        // 0.
        AddLabel(builder, 4, labelId, labelText, "p-0", 0, 0, labelBorderWidth, 0);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-md-4 col-lg-2 p-0 m-0");
        // A null valueText, e.g. an unset AmsNetId, is passed straight through to the label.
        AddLabel(builder, 7, valueId, valueText, "p-0", 0, 0, 0, 0);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Leaves the first column empty through static markup so a value sits under the value column
    /// of the setting rows.
    /// </summary>
    private static void AddValueRow(RenderTreeBuilder builder, int sequence, string id, string? text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row element-container-margin");
        builder.AddMarkupContent(2, "<div class=\"col-md-4 col-lg-2 m-0\"></div>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-md-4 col-lg-2 p-0 m-0");
        AddLabel(builder, 5, id, text, "p-0", -1, -1, -1, -1);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a status label beside a full-width button; disabled is read from page state on each
    /// render, so the button enables or disables itself when that state changes.
    /// </summary>
    private void AddButtonRow(RenderTreeBuilder builder, int sequence, string statusId, string statusText,
        string buttonId, EventCallback click, bool disabled, string content, string iconClass)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row element-container-margin");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-4 col-lg-2 m-0");
        AddLabel(builder, 4, statusId, statusText, "sub-title-text", -1, -1, -1, -1);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-md-4 col-lg-2 p-0 m-0");
        builder.OpenComponent<ButtonComponent>(7);
        builder.AddAttribute(8, "Id", buttonId);
        // The callback comes from EventCallback.Factory.Create with this page as receiver, so the
        // page re-renders after the handler finishes, including after an awaited write.
        builder.AddAttribute(9, "Click", click);
        builder.AddAttribute(10, "Width", 100);
        builder.AddAttribute(11, "WidthUnit", WellKnownLengthUnits.Percentage);
        builder.AddAttribute(12, "Height", WellKnownStyleConstants.LargeElementHeight);
        builder.AddAttribute(13, "Padding", 8);
        builder.AddAttribute(14, "Disabled", disabled);
        builder.AddAttribute(15, "BorderWidth", 1);
        builder.AddAttribute(16, "BorderStyle", "solid");
        builder.AddAttribute(17, "BorderColor", "#000");
        builder.AddAttribute(18, "Color", "#FFF");
        builder.AddAttribute(19, "BackgroundColor", "#808080");
        builder.AddAttribute(20, "Content", content);
        builder.AddAttribute(21, "ContentClassString", "line-break heavy-font-weight button-label");
        builder.AddAttribute(22, "IconClass", iconClass);
        builder.AddAttribute(23, "ContentFlexDirection", contentFlexDirection);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
