/*
 * Builds a showcase page at "/test" entirely in C#: BuildRenderTree emits a fixed run of rows
 * holding shapes, buttons, charts, exports, inputs, gauges and grid layouts, and most controls
 * appear twice, once styled from this page's fields and once with placeholder values. Small
 * helpers each return a RenderFragment that opens one component and sets its parameters, while
 * AddAppearance and AddFont write shared blocks of ten and two consecutive attributes. Callbacks
 * such as DropDownCallBack and RotarySwitchCallback set a busy flag, wait two seconds, change a
 * field and clear the flag, and that field is read back on the next render. ToggleLeft flips
 * leftContentVisible, which picks one of two grid layouts at the end of the tree.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using GarreZa.Hmi.Server.VelreNia.Charts.Model;
using GarreZa.Hmi.Server.VelreNia.Charts.Components;
using GarreZa.Hmi.Server.VelreNia.Issues.Components;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using Calsavex.Connectivity;
using Calsavex.RuntimeVariables;
using Calsavex.Logging;
using GarreZa.Hmi.Common;
using GarreZa.Hmi.Common.WellKnownDataTypes;
using System.Collections.Concurrent;
using BlazorBootstrap;
using Calsavex.Shared.Types.IssueHandling;
using System.Drawing;
using Radzen.Blazor;
using SeriesColorRange = GarreZa.Hmi.Server.VelreNia.Charts.Model.SeriesColorRange;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Authorization;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using Microsoft.AspNetCore.Components.Web;

namespace GarreZa.Hmi.Server.UserDefined.Pages;

#nullable enable

[Route("/test")]
public partial class TestPage : Microsoft.AspNetCore.Components.ComponentBase, IDisposable
{
    /// <summary>
    /// Custom formatter for chart axis items
    /// </summary>
    private string ComplexBasedChartAxisFormatter(object value)
    {
        // The literal "$" before the interpolation hole stays in the output, so a value of 5
        // becomes "($5)" and a value of "abc" becomes "($abc)"; the line and column chart rows
        // both pass this method as their AxisFormatter.
        return $"(${value})";
    }

    /// <summary>
    /// One diagram instance serves two rows: it is the payload of the JSON export row and the
    /// Diagram parameter of the logic layer diagram row.
    /// </summary>
    private LogicDiagram diagram = new();

    /// <summary>
    /// Blazor calls Dispose when the page leaves the render tree, and the work is left to
    /// ReleaseProcessValues.
    /// </summary>
    public void Dispose()
    {
        ReleaseProcessValues();
    }





    /// <summary>
    /// Shared by RenderButton for every ButtonComponent it creates, styled or not, and for the
    /// exception button in row 7.
    /// </summary>
    readonly int buttonWidth = 240;

    readonly int buttonHeight = 60;

    RuntimeVariable<bool>? _buttonExceptionActive = null;

    string _buttonExceptionContent = $"Throw Exception";

    const string _buttonElevatedContent = $"Send Valid Email(Mailkit)";
    const string _buttonElevatedContent_Core = $"Send Valid Email";

    bool _isButtonExceptionTaskInProgress = false;

    private string weatherForecastMailAddress = string.Empty;



    readonly string weatherForecastImagePath = $"exampleImages/image.png";
    /// <summary>
    /// Flow of this callback: the flag goes up, the page re-renders with the button disabled, and
    /// after two seconds the flag goes down and an exception is thrown. The flag is already false
    /// when the exception leaves the method.
    /// </summary>
    public async Task ButtonExceptionCallBack()
    {
        // Because the callback is created with this page as receiver, Blazor re-renders once the
        // method first yields at the await, so the button is drawn disabled during the delay.
        _isButtonExceptionTaskInProgress = true;
        await Task.Delay(2000);
        _isButtonExceptionTaskInProgress = false;
        // Thrown after the flag is reset, so the exception is the only result of the click once
        // the wait is over.
        throw new Exception("Test exception for component async test");
    }

    /// <summary>
    /// Sent as UseConditionalFormatting to the issue report in row 24.
    /// </summary>
    bool useConditionalFormatting = true;
    bool enableExceptionCreation = false;
    readonly int errorReportWidth = 600;
    readonly int errorReportHeight = 200;
    /// <summary>
    /// Passed as-is to the issue report's Issues parameter, so the report receives null until
    /// something assigns a list.
    /// </summary>
    List<Issue>? issues = null;

    /// <summary>
    /// Styling set for the styled dropdown in row 20; row 21 gets AddDefaultAppearance instead.
    /// Outline and border widths are both 0 here.
    /// </summary>
    readonly int dropDownWidth = 100;
    readonly string dropDownAlternativeBackgroundColor = WellKnownColorCssStrings.Wellknown35Green;
    readonly string dropDownColor = WellKnownColorCssStrings.Wellknown41Wine;
    readonly string dropDownBackgroundColor = WellKnownColorCssStrings.Wellknown04DarkGray;
    readonly int dropDownPadding = 12;
    readonly int dropDownMargin = 4;
    readonly int dropDownOutlineWidth = 0;
    readonly int dropDownBorderWidth = 0;
    readonly string dropDownOutlineStyle = WellKnownStyles.Style04Outset;
    readonly string dropDownOutlineColor = WellKnownColorCssStrings.Wellknown27DarkBlue;
    readonly string dropDownBorderStyle = WellKnownStyles.Style04Outset;
    readonly string dropDownBorderColor = WellKnownColorCssStrings.Wellknown27DarkBlue;
    bool _isDropDownTaskInProgress = false;
    /// <summary>
    /// Starts as its own DTO instance holding the name "Boolean"; DropDownCallBack replaces it with
    /// whatever object the dropdown reports.
    /// </summary>
    private  object dropDownSelectedValue = new WellKnownDataTypesDropdownDTO("Boolean", WellKnownDataTypes.Boolean);
    /// <summary>
    /// Built once per page instance by reflecting over WellKnownDataTypes: only members whose Type
    /// equals TriBool.True are kept, each becomes a DTO of its name and its NonCachedValue cast to
    /// string, and ToArray fixes the list so every render passes the same items.
    /// </summary>
    private readonly IEnumerable<object> dropDownValues =
        typeof(WellKnownDataTypes)
        .GetTypeMembers()
        .Where(x => x.Type == Calsavex.Connectivity.TriBool.True)
        .Select(x =>
                new WellKnownDataTypesDropdownDTO(x.Name, (string) x.NonCachedValue)
               )
        .ToArray();

    /// <summary>
    /// Bound as the dropdown's OnChange. The new value is stored only after the two-second delay,
    /// so until then the next render still passes the old SelectedValue.
    /// </summary>
    public async Task DropDownCallBack(object value)
    {
        // Read as Disabled in RenderDropDown, which keeps both dropdowns locked while the wait
        // runs.
        _isDropDownTaskInProgress = true;
        await Task.Delay(2000);
        dropDownSelectedValue = value;
        _isDropDownTaskInProgress = false;
    }

    /// <summary>
    /// Text box styling used only by the styled variant in row 22, including the font size and
    /// family that AddFont sends.
    /// </summary>
    readonly int textBoxWidth = 100;

    readonly int textBoxHeight = 30;

    readonly string textBoxColor = WellKnownColorCssStrings.Wellknown33DarkGreen;

    readonly string textBoxBackgroundColor = WellKnownColorCssStrings.Wellknown08Silver;

    readonly int textBoxPadding = 8;

    readonly int textBoxMargin = 0;

    readonly int textBoxOutlineWidth = 4;

    readonly int textBoxBorderWidth = 2;

    readonly string textBoxOutlineStyle = WellKnownStyles.Style09RidgedBorderOrButtonOutlined;

    readonly string textBoxOutlineColor = WellKnownColorCssStrings.Wellknown33DarkGreen;

    readonly string textBoxBorderStyle = WellKnownStyles.Style09RidgedBorderOrButtonOutlined;

    readonly string textBoxBorderColor = WellKnownColorCssStrings.Wellknown33DarkGreen;

    readonly int textBoxFontSize = 15;

    readonly string textBoxFontFamily = WellKnownStyles.Style01Monospace;

    /// <summary>
    /// Rotary switch sizes and styling; RenderRotarySwitch reads rotarySwitchWidth for both its
    /// Width and Height parameters.
    /// </summary>
    int rotarySwitchWidth = 75;

    int rotarySwitchHeight = 75;

    string rotarySwitchColor = WellKnownColorCssStrings.Wellknown36ForestGreen;

    string rotarySwitchBackgroundColor = WellKnownColorCssStrings.Wellknown04DarkGray;

    int rotarySwitchPadding = 8;

    int rotarySwitchMargin = 0;

    int rotarySwitchOutlineWidth = 4;

    int rotarySwitchBorderWidth = 2;

    string rotarySwitchOutlineStyle = WellKnownStyles.Style09RidgedBorderOrButtonOutlined;

    string rotarySwitchOutlineColor = WellKnownColorCssStrings.Wellknown06DarkRed;

    string rotarySwitchBorderStyle = WellKnownStyles.Style09RidgedBorderOrButtonOutlined;

    string rotarySwitchBorderColor = WellKnownColorCssStrings.Wellknown06DarkRed;

    bool _isRotarySwitchTaskInProgress = false;

    /// <summary>
    /// The page owns this state: RenderRotarySwitch passes it as State and RotarySwitchCallback
    /// flips it, and both rotary switches read the same field, so toggling one toggles the other.
    /// </summary>
    bool rotarySwitchState = false;

    string rotarySwitchOnText = "State Description 1";

    string rotarySwitchOffText = "State Description 2";

    /// <summary>
    /// Bound through EventCallback.Factory.Create&lt;bool&gt; with a parameterless method, so the
    /// bool the switch sends is dropped and the page flips its own state. Sequence: disable, wait
    /// two seconds, flip, enable.
    /// </summary>
    public async Task RotarySwitchCallback()
    {
        _isRotarySwitchTaskInProgress = true;
        await Task.Delay(2000);
        // The flip happens after the delay, so the switch shows its old state for the whole wait.
        rotarySwitchState = !rotarySwitchState;
        _isRotarySwitchTaskInProgress = false;
    }

    int labelWidth = 200;

    int labelHeight = 50;

    /// <summary>
    /// Only the text, colors, spacing, styles and fonts of this label group reach LabelComponent in
    /// RenderLabel.
    /// </summary>
    string labelText = "Test label";

    string labelColor = WellKnownColorCssStrings.Wellknown33DarkGreen;

    string labelBackgroundColor = WellKnownColorCssStrings.Wellknown08Silver;

    int labelPadding = 8;

    int labelMargin = 0;

    int labelOutlineWidth = 4;

    int labelBorderWidth = 2;

    string labelOutlineStyle = WellKnownStyles.Style04Outset;

    string labelOutlineColor = WellKnownColorCssStrings.Wellknown33DarkGreen;

    string labelBorderStyle = WellKnownStyles.Style04Outset;

    string labelBorderColor = WellKnownColorCssStrings.Wellknown33DarkGreen;

    int labelFontSize = 20;

    string labelFontFamily = WellKnownStyles.Style01Monospace;

    /// <summary>
    /// Export settings: the string export sends a fixed text, the JSON export sends the diagram
    /// field, and the PDF export sends the result of GetPageContent() taken while the tree is
    /// built.
    /// </summary>
    const string exportStringContent = "test content";
    const string exportStringFilename = $"test-string-export";
    const string exportStringLabel = "txt";
    readonly WellKnownFileFormat exportStringFileFormat = WellKnownFileFormat.Text;

    LogicDiagram? exportJsonContent = null;
    const string exportJSonFilename = $"test-json-export";
    const string exportJsonLabel = "json";
    readonly WellKnownFileFormat exportJsonFileFormat = WellKnownFileFormat.Json;

    const string exportPdfFilename = $"test-pdf-export";
    const string exportPdfLabel = "PDF";
    readonly WellKnownFileFormat exportPdfFileFormat = WellKnownFileFormat.Pdf;

    static string dtoResult = string.Empty;

    /// <summary>
    /// Radial gauge size and styling for the styled gauge row; the unstyled row keeps the width and
    /// height but sends placeholder appearance values.
    /// </summary>
    int radialGaugeWidth = 250;

    int radialGaugeHeight = 250;

    string radialGaugeColor = WellKnownColorCssStrings.Wellknown33DarkGreen;

    string radialGaugeBackgroundColor = WellKnownColorCssStrings.Wellknown08Silver;

    int radialGaugePadding = 8;

    int radialGaugeMargin = 0;

    int radialGaugeOutlineWidth = 4;

    int radialGaugeBorderWidth = 2;

    string radialGaugeOutlineStyle = WellKnownStyles.Style06DoubleBorder;

    string radialGaugeOutlineColor = WellKnownColorCssStrings.Wellknown17DarkBrown;

    string radialGaugeBorderStyle = WellKnownStyles.Style06DoubleBorder;

    string radialGaugeBorderColor = WellKnownColorCssStrings.Wellknown17DarkBrown;

    /// <summary>
    /// Switch state and styling read by RenderSwitch; both switch rows pass the same switchState.
    /// </summary>
    bool switchState = false;

    int switchWidth = 50;

    int switchHeight = 25;

    string switchColor = WellKnownColorCssStrings.Wellknown40Coral;

    string switchBackgroundColor = WellKnownColorCssStrings.Wellknown09Gray;

    int switchPadding = 4;

    int switchMargin = 0;

    int switchOutlineWidth = 3;

    int switchBorderWidth = 3;

    string switchOutlineStyle = WellKnownStyles.Style10RoundedBorder;

    string switchOutlineColor = WellKnownColorCssStrings.Wellknown27DarkBlue;

    string switchBorderStyle = WellKnownStyles.Style10RoundedBorder;

    string switchBorderColor = WellKnownColorCssStrings.Wellknown27DarkBlue;

    int switchLabelFontSize = 12;

    string switchLabelFontFamily = WellKnownStyles.Style07Cursive;

    string switchOnText = "On";

    string switchOffText = "Off";

    /// <summary>
    /// Checkbox value, styling and label texts read by RenderCheckbox; both checkbox rows pass the
    /// same checkboxValue.
    /// </summary>
    bool checkboxValue = true;

    int checkboxWidth = 100;

    int checkboxHeight = 100;

    string checkboxColor = WellKnownColorCssStrings.Wellknown01DarkPink;

    string checkboxBackgroundColor = WellKnownColorCssStrings.Wellknown25DarkAquamarine;

    int checkboxPadding = 8;

    int checkboxMargin = 4;

    int checkboxOutlineWidth = 2;

    int checkboxBorderWidth = 2;

    string checkboxOutlineStyle = WellKnownStyles.Style09RidgedBorderOrButtonOutlined;

    string checkboxOutlineColor = WellKnownColorCssStrings.Wellknown06DarkRed;

    string checkboxBorderStyle = WellKnownStyles.Style09RidgedBorderOrButtonOutlined;

    string checkboxBorderColor = WellKnownColorCssStrings.Wellknown06DarkRed;

    int checkboxLabelFontSize = 10;

    string checkboxLabelFontFamily = WellKnownStyles.Style07Cursive;

    string checkedText = "Done";

    string uncheckedText = "Not Done";

    /// <summary>
    /// Styling for the styled button in row 35; row 36 uses the same content and callback with
    /// placeholder appearance values.
    /// </summary>
    int buttonPadding = 8;

    int buttonMargin = 0;

    int buttonOutlineWidth = 4;

    int buttonBorderWidth = 2;

    string buttonOutlineStyle = WellKnownStyles.Style09RidgedBorderOrButtonOutlined;

    string buttonOutlineColor = WellKnownColorCssStrings.Wellknown03DarkOrange;

    string buttonBorderStyle = WellKnownStyles.Style08DottedBorderOrButtonDotted;

    string buttonBorderColor = WellKnownColorCssStrings.Wellknown03DarkOrange;

    string buttonColor = WellKnownColorCssStrings.Wellknown28Navy;

    string buttonBackgroundColor = WellKnownColorCssStrings.Wellknown20DarkTurquoise;

    string buttonContent = "Toggle Value";

    /// <summary>
    /// Rendered as plain text in the paragraph after row 36, starting from
    /// ProcessValuesDisplayComponent.INITIAL_PROCESS_VALUES.
    /// </summary>
    string processValues = $"{ProcessValuesDisplayComponent.INITIAL_PROCESS_VALUES}";

    const string WellKnownProtocolPath = $"{WellKnownProtocol.InbuiltSimulation}";
    const string WellKnownDataTypeFilter = WellKnownDataTypes.Boolean;
    const string WellKnownLogicalAddressFilter = "1";

    static readonly IRareEventCalculatorWithId _measurerManual2DataValues = RareManualMeasurer.Create
        (
         value1: -1,
         value2: 1,
         value3: 2,
         value4: 4,
         value5: 5,
         value6: 6
        );
    static readonly int _meterPerDataValues1 = 1;
    readonly static IEnumerable<IChartItem> _certificationData = new List<IChartItem>()
    {
        new ChartItem("Statistical Measurement 01", "< PGMN Class 3", 25, "red"),
        new ChartItem("Statistical Measurement 02", "< PGMN Class 2", 10, "blue"),
        new ChartItem("Statistical Measurement 03", "< PGMN Class 1", 5, "yellow")
    };
    static readonly IEnumerable<object> _certificationDataDto =
        _certificationData
        .Select(x => MapToDto(x))
        .ToArray();

    static readonly ChartItem _certificationSimpleChartData = new("Certification Task", "Simple test - All fine", 10);
    /// <summary>
    /// Thirteen items over five labels (2 CO2, 2 CO, 3 fan on, 2 cooling, 4 fan off), some with an
    /// explicit color; the same list feeds both the line chart and the column chart.
    /// </summary>
    static readonly IList<IChartItem> _complexBasedChartData = new List<IChartItem>()
        {
            new ChartItem("CO2 Value(ppm)", "< 5000", 10),
            new ChartItem("CO2 Value(ppm)", ">= 5000", 1),
            new ChartItem("CO Value(ppm)", "< 500", 5),
            new ChartItem("CO Value(ppm)", ">= 500", 1),
            new ChartItem("Inner Temperature(Fan on)", "< 65", 10),
            new ChartItem("Inner Temperature(Fan on)", ">= 65", 1),
            new ChartItem("Inner Temperature(Fan on)", ">= 75", 1, "red"),
            new ChartItem("Inner Temperature(Cooling)", "< ~18", 10),
            new ChartItem("Inner Temperature(Cooling)", "~18", 1, "yellow"),
            new ChartItem("Inner Temperature(Fan off)", "18.5 <> 26", 10),
            new ChartItem("Inner Temperature(Fan off)", "< 18.5", 1, "blue"),
            new ChartItem("Inner Temperature(Fan off)", "< 5.0", 1, "yellow"),
            new ChartItem("Inner Temperature(Fan off)", "> 30", 1, "red")
        };
    static readonly IEnumerable<object> _complexBasedChartDataDto =
        _complexBasedChartData
        .Select(x => MapToDto(x))
        .ToArray();
    readonly bool _complexBasedChartShowDataLabels = true;
    readonly LineType _complexBasedChartLineType = LineType.Solid;
    readonly string _complexBasedChartAxisTitle = "Complex";
    readonly bool _complexBasedChartAxisGridLinesVisible = true;
    readonly bool _complexBasedChartAxisLabelByWordWrap = true;
    readonly IList<SeriesColorRange> _lineChartFillRange = new List<SeriesColorRange>()
    {
        new SeriesColorRange() { Color = "#0008ff", Value = 2 },
        new SeriesColorRange() { Color = "#3131db", Value = 4 },
        new SeriesColorRange() { Color = "#5f5faf", Value = 6 },
        new SeriesColorRange() { Color = "#8a8a81", Value = 8 },
        new SeriesColorRange() { Color = "#b5b553", Value = 10 },
        new SeriesColorRange() { Color = "#e0e02b", Value = 12 },
        new SeriesColorRange() { Color = "#ffff00", Value = 14 }
    };
    /// <summary>
    /// Seven ascending thresholds from 2 to 14 in steps of 2, each paired with a named CSS color,
    /// passed as the column chart's FillRange.
    /// </summary>
    private readonly IList<SeriesColorRange> _columnChartFillRange = new List<SeriesColorRange>()
    {
        new SeriesColorRange() { Color = "Wheat", Value = 2 },
        new SeriesColorRange() { Color = "DarkCyan", Value = 4 },
        new SeriesColorRange() { Color = "BlueViolet", Value = 6 },
        new SeriesColorRange() { Color = "DeepPink", Value = 8 },
        new SeriesColorRange() { Color = "OrangeRed", Value = 10 },
        new SeriesColorRange() { Color = "Gold", Value = 12 },
        new SeriesColorRange() { Color = "DarkGreen", Value = 14 }
    };
    private readonly bool _pieChartShowDataLabels = true;
    /// <summary>
    /// A single chart item is handed to the pie chart, not a list.
    /// </summary>
    private readonly IChartItem _pieChartData = new ChartItem("Position of 3 Pieces", "Piece Identifier -> 1", 1);


    /// <summary>
    /// Passed as Disabled to both buttons in rows 35 and 36, so a click on either disables both.
    /// </summary>
    bool _isButtonTaskInProgress = false;

    /// <summary>
    /// Filled by the component reference capture in BuildRenderTree once the LineChart instance
    /// exists; it stays null before the first render.
    /// </summary>
    private LineChart? lineChart;

    private double[] data = new double[] { 12.528, 19.55, 15.55, 17.325, 22.15, 18.525 };
    private string[] labels = new string[] { "January", "February", "March", "April", "May", "June" };

    /// <summary>
    /// Built from the WellKnownMedia segments, giving a path of the form
    /// Media/Images/ProcessValueImages/GetProcessValuesImage.png.
    /// </summary>
    readonly string imagePath = $"{WellKnownMedia.Media}/{WellKnownMedia.Images}/ProcessValueImages/GetProcessValuesImage.png";
    readonly int diagramWidth = 200;
    readonly int diagramHeight = 400;
    /// <summary>
    /// Sent as ActiveStep, so the diagram row starts with no active step.
    /// </summary>
    LogicDiagramStep? diagramActiveStep = null;
    /// <summary>
    /// Chooses between the grid built at sequence 45 (true) and the one at sequence 46 (false).
    /// </summary>
    bool leftContentVisible = true;

    /// <summary>
    /// Wired to the toggle button in the first grid; the click callback has this page as receiver,
    /// so Blazor re-renders afterwards and BuildRenderTree takes the other grid branch.
    /// </summary>
    public void ToggleLeft()
    {
        leftContentVisible = !leftContentVisible;
    }

    /// <summary>
    /// Top-level sequence numbers run 0 to 46 in source order, one per row or element. The two grid
    /// branches use distinct numbers (45 and 46) so the diff treats them as different content when
    /// leftContentVisible changes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The spaced style adds a 20px gap between the items in the row; the plain style only sets
        // the margin.
        const string spacedRowStyle = "margin: 20px; gap: 20px;";
        const string rowStyle = "margin: 20px;";
        const string boldContentClass = "heavy-font-weight";
        const string labelContentClass = "line-break heavy-font-weight button-label";

        builder.AddMarkupContent(0, "<h3>Any test measurement data</h3>");

        // Four shape kinds at 100 by 100. Row 2 uses percentage units inside a 150px square row
        // with no padding or border, and a null border color means BorderColor is not sent.
        AddRow(builder, 1, spacedRowStyle, RenderShape<TriangleComponent>(WellKnownLengthUnits.Pixel, 8, 4, "solid", "#000"));
        AddRow(builder, 2, "margin: 20px; gap: 20px; width: 150px; height: 150px;", RenderShape<TriangleComponent>(WellKnownLengthUnits.Percentage, 0, 0, "none", null));
        AddRow(builder, 3, spacedRowStyle, RenderShape<HexagonComponent>(WellKnownLengthUnits.Pixel, 8, 0, "none", null));
        AddRow(builder, 4, spacedRowStyle, RenderShape<HexagonComponent>(WellKnownLengthUnits.Pixel, 8, 4, "solid", "#000"));
        AddRow(builder, 5, spacedRowStyle, RenderShape<EllipseComponent>(WellKnownLengthUnits.Pixel, 8, 4, "solid", "#000"));
        AddRow(builder, 6, spacedRowStyle, RenderShape<RectangleComponent>(WellKnownLengthUnits.Pixel, 8, 4, "solid", "#000"));

        // The exception button always gets placeholder appearance values, and its Disabled state
        // follows _isButtonExceptionTaskInProgress.
        AddRow(builder, 7, spacedRowStyle, RenderButton(false, _buttonExceptionContent, ButtonExceptionCallBack, _isButtonExceptionTaskInProgress));

        // Inline fragment: a bordered markdown viewer 500 by 300 that is given a relative file
        // path.
        AddRow(builder, 8, spacedRowStyle, content =>
        {
            content.OpenComponent<MarkdownViewerComponent>(0);
            content.AddAttribute(1, "Width", 500);
            content.AddAttribute(2, "Height", 300);
            content.AddAttribute(3, "FilePath", "./testMdDocument.md");
            content.AddAttribute(4, "BorderColor", "#CCC");
            content.AddAttribute(5, "BorderStyle", "solid");
            content.AddAttribute(6, "BorderWidth", 1);
            content.CloseComponent();
        });

        // Four settings buttons with a CSS icon class, covering both flex directions and both icon
        // positions; only the last uses labelContentClass.
        AddRow(builder, 9, spacedRowStyle, RenderAll(
            RenderSettingsButton(null, WellKnownContentFlexDirection.Row, WellKnownIconPosition.Left, boldContentClass),
            RenderSettingsButton(null, WellKnownContentFlexDirection.Column, WellKnownIconPosition.Left, boldContentClass),
            RenderSettingsButton(null, WellKnownContentFlexDirection.Row, WellKnownIconPosition.Right, boldContentClass),
            RenderSettingsButton(null, WellKnownContentFlexDirection.Column, WellKnownIconPosition.Right, labelContentClass)));

        // Same four layouts with SVG icons from WellKnownIcons, colored red, green, blue and
        // yellow in order.
        AddRow(builder, 10, spacedRowStyle, RenderAll(
            RenderSettingsButton(WellKnownIcons.GetSettingsIcon("red"), WellKnownContentFlexDirection.Row, WellKnownIconPosition.Left, boldContentClass),
            RenderSettingsButton(WellKnownIcons.GetSettingsIcon("green"), WellKnownContentFlexDirection.Column, WellKnownIconPosition.Left, boldContentClass),
            RenderSettingsButton(WellKnownIcons.GetSettingsIcon("blue"), WellKnownContentFlexDirection.Row, WellKnownIconPosition.Right, boldContentClass),
            RenderSettingsButton(WellKnownIcons.GetSettingsIcon("yellow"), WellKnownContentFlexDirection.Column, WellKnownIconPosition.Right, labelContentClass)));

        AddRow(builder, 11, rowStyle, content =>
        {
            content.OpenComponent<ProcessValuesDisplayComponent>(0);
            content.CloseComponent();
        });

        // Line chart over the shared complex data; it receives no FillRange, unlike the column
        // chart in row 14.
        AddRow(builder, 12, rowStyle, content =>
        {
            content.OpenComponent<LineChartComponent>(0);
            content.AddAttribute(1, "ChartData", _complexBasedChartData);
            content.AddAttribute(2, "ShowDataLabels", _complexBasedChartShowDataLabels);
            content.AddAttribute(3, "LineType", _complexBasedChartLineType);
            content.AddAttribute(4, "AxisTitle", _complexBasedChartAxisTitle);
            content.AddAttribute(5, "AxisGridLinesVisible", _complexBasedChartAxisGridLinesVisible);
            // Wrapped in an explicit Func<object, string> so the parameter receives a delegate of
            // that exact type instead of a method group.
            content.AddAttribute(6, "AxisFormatter", new Func<object, string>(ComplexBasedChartAxisFormatter));
            content.CloseComponent();
        });

        // The pie chart gets its own single-item data and its own data-label flag.
        AddRow(builder, 13, rowStyle, content =>
        {
            content.OpenComponent<PieChartComponent>(0);
            content.AddAttribute(1, "ChartData", _pieChartData);
            content.AddAttribute(2, "ShowDataLabels", _pieChartShowDataLabels);
            content.CloseComponent();
        });

        // Same data, labels, line type, axis title and formatter as the line chart, plus the
        // seven-step column fill range.
        AddRow(builder, 14, rowStyle, content =>
        {
            content.OpenComponent<ColumnChartComponent>(0);
            content.AddAttribute(1, "ChartData", _complexBasedChartData);
            content.AddAttribute(2, "ShowDataLabels", _complexBasedChartShowDataLabels);
            content.AddAttribute(3, "LineType", _complexBasedChartLineType);
            content.AddAttribute(4, "FillRange", _columnChartFillRange);
            content.AddAttribute(5, "AxisTitle", _complexBasedChartAxisTitle);
            content.AddAttribute(6, "AxisGridLinesVisible", _complexBasedChartAxisGridLinesVisible);
            content.AddAttribute(7, "AxisFormatter", new Func<object, string>(ComplexBasedChartAxisFormatter));
            content.CloseComponent();
        });

        // Three export buttons that share one renderer and differ only in label, payload, filename
        // and format.
        AddRow(builder, 15, rowStyle, RenderExport(exportStringLabel, exportStringContent, exportStringFilename, exportStringFileFormat));
        AddRow(builder, 16, rowStyle, RenderExport(exportJsonLabel, diagram, exportJSonFilename, exportJsonFileFormat));
        AddRow(builder, 17, rowStyle, RenderExport(exportPdfLabel, GetPageContent(), exportPdfFilename, exportPdfFileFormat));

        // Image viewer for the process-value image path.
        AddRow(builder, 18, rowStyle, content =>
        {
            content.OpenComponent<ImageViewComponent>(0);
            content.AddAttribute(1, "Path", imagePath);
            content.CloseComponent();
        });

        // Logic diagram sized in pixels (200 by 400) from the shared diagram field.
        AddRow(builder, 19, rowStyle, content =>
        {
            content.OpenComponent<LogicLayerDiagramComponent>(0);
            content.AddAttribute(1, "Width", diagramWidth);
            content.AddAttribute(2, "WidthUnit", WellKnownLengthUnits.Pixel);
            content.AddAttribute(3, "Height", diagramHeight);
            content.AddAttribute(4, "HeightUnit", WellKnownLengthUnits.Pixel);
            content.AddAttribute(5, "Diagram", diagram);
            content.AddAttribute(6, "ActiveStep", diagramActiveStep);
            content.CloseComponent();
        });

        // Each control pair renders the styled variant first and the placeholder variant second.
        AddRow(builder, 20, rowStyle, RenderDropDown(true));
        AddRow(builder, 21, rowStyle, RenderDropDown(false));

        AddRow(builder, 22, rowStyle, RenderTextBox(true));
        AddRow(builder, 23, rowStyle, RenderTextBox(false));

        // Issue report 600 by 200 over the issues list, which may be null.
        AddRow(builder, 24, rowStyle, content =>
        {
            content.OpenComponent<IssueReportComponent>(0);
            content.AddAttribute(1, "Width", errorReportWidth);
            content.AddAttribute(2, "Height", errorReportHeight);
            content.AddAttribute(3, "Issues", issues);
            content.AddAttribute(4, "UseConditionalFormatting", useConditionalFormatting);
            content.CloseComponent();
        });

        AddRow(builder, 25, rowStyle, RenderRotarySwitch(true));
        AddRow(builder, 26, rowStyle, RenderRotarySwitch(false));

        AddRow(builder, 27, rowStyle, RenderLabel(true));
        AddRow(builder, 28, rowStyle, RenderLabel(false));

        AddRow(builder, 29, rowStyle, RenderCheckbox(true));
        AddRow(builder, 30, rowStyle, RenderCheckbox(false));

        // Each gauge demo brings its own slider, tick dropdown and checkbox, but both bind the
        // same currentValue, TickPositionDisplayValue and showValue fields, so the two demos move
        // together.
        AddRow(builder, 31, rowStyle, RenderGaugeDemo(true));
        AddRow(builder, 32, rowStyle, RenderGaugeDemo(false));

        AddRow(builder, 33, rowStyle, RenderSwitch(true));
        AddRow(builder, 34, rowStyle, RenderSwitch(false));

        // Both buttons share the content, the ButtonCallBack handler and the busy flag; only the
        // appearance differs.
        AddRow(builder, 35, rowStyle, RenderButton(true, buttonContent, ButtonCallBack, _isButtonTaskInProgress));
        AddRow(builder, 36, rowStyle, RenderButton(false, buttonContent, ButtonCallBack, _isButtonTaskInProgress));

        // Paragraph holding a label that shows the processValues string.
        builder.OpenElement(37, "p");
        builder.OpenElement(38, "label");
        builder.AddContent(39, processValues);
        builder.CloseElement();
        builder.CloseElement();

        // Bootstrap LineChart 800 pixels wide; no data is passed here, and the captured reference
        // is the only link to it.
        builder.OpenComponent<LineChart>(40);
        builder.AddAttribute(41, "Width", 800);
        builder.AddAttribute(42, "Class", "mb-12");
        // The cast is needed because the capture callback receives the instance typed as object.
        builder.AddComponentReferenceCapture(43, value => lineChart = (LineChart)value);
        builder.CloseComponent();

        // One-row header grid: a 60-wide first column holding the toggle button, then two columns
        // with no width set.
        AddGrid(builder, 44,
            RenderRowDefinitions(1),
            RenderColumnDefinitions("60", null, null),
            RenderAll(
                RenderGridElement(1, 1, RenderToggleButton()),
                RenderGridElement(1, 2, RenderHeading("darkslategray", "blue", "Row 1 Column 2")),
                RenderGridElement(1, 3, RenderHeading("darkslategray", "black", "Row 1 Column 3"))));

        // Full layout: three rows by five columns, where the row 1 heading at column 3 spans four
        // columns and the last column holds icon buttons.
        if (leftContentVisible)
        {
            AddGrid(builder, 45,
                RenderRowDefinitions(3),
                RenderColumnDefinitions(null, null, null, null, "50"),
                RenderAll(
                    RenderGridElement(1, 1, RenderHeading("darkslategray", "green", "ROW 1 Column 1")),
                    RenderGridElement(1, 2, RenderHeading("gray", "blue", "Row 1 Column 2")),
                    RenderGridElement(1, 3, RenderHeading("gray", "purple", "Row 1 Column 3"), columnSpan: 4),
                    RenderGridElement(1, 5, RenderIconButton(" background-color:gray")),
                    RenderGridElement(2, 1, RenderHeading("darkslategray", "green", "ROW 1 Column 1")),
                    RenderGridElement(2, 2, RenderHeading("gray", "blue", "Row 1 Column 2")),
                    RenderGridElement(2, 3, RenderHeading("gray", "black", "Row 1 Column 3")),
                    RenderGridElement(2, 4, RenderHeading("gray", "purple", "Row 1 Column 4")),
                    RenderGridElement(2, 5, RenderIconButton(" background-color:gray")),
                    RenderGridElement(3, 1, RenderHeading("darkslategray", "green", "ROW 1 Column 1")),
                    RenderGridElement(3, 2, RenderHeading("gray", "blue", "Row 1 Column 2")),
                    RenderGridElement(3, 3, RenderHeading("gray", "black", "Row 1 Column 3")),
                    RenderGridElement(3, 4, RenderHeading("gray", "purple", "Row 1 Column 4")),
                    RenderGridElement(3, 5, RenderIconButton("background-color:gray"))));
        }
        else
        {
            // Collapsed layout: a 5-wide first column holding one blank darkslategray strip that
            // spans all three rows, followed by headings and icon buttons in columns 2 to 5.
            AddGrid(builder, 46,
                RenderRowDefinitions(3),
                RenderColumnDefinitions("5", null, null, null, "50"),
                RenderAll(
                    RenderGridElement(1, 1, content => content.AddMarkupContent(0, "<div style=\"background-color: darkslategray\"></div>"), rowSpan: 3),
                    RenderGridElement(1, 2, RenderHeading("gray", "blue", "Row 1 Column 2")),
                    RenderGridElement(1, 3, RenderHeading("gray", "black", "Row 1 Column 3")),
                    RenderGridElement(1, 4, RenderHeading("gray", "purple", "Row 1 Column 4")),
                    RenderGridElement(1, 5, RenderIconButton(" background-color:gray")),
                    RenderGridElement(2, 2, RenderHeading("gray", "blue", "Row 1 Column 2")),
                    RenderGridElement(2, 3, RenderHeading("gray", "black", "Row 1 Column 3")),
                    RenderGridElement(2, 4, RenderHeading("gray", "purple", "Row 1 Column 4")),
                    RenderGridElement(2, 5, RenderIconButton(" background-color:gray")),
                    RenderGridElement(3, 2, RenderHeading("gray", "blue", "Row 1 Column 2")),
                    RenderGridElement(3, 3, RenderHeading("gray", "black", "Row 1 Column 3")),
                    RenderGridElement(3, 4, RenderHeading("gray", "purple", "Row 1 Column 4")),
                    RenderGridElement(3, 5, RenderIconButton(" background-color:gray"))));
        }
    }

    /// <summary>
    /// Wraps any fragment in a div with class "row" and the given style. The caller's sequence
    /// identifies the div among the top-level frames, while the attribute numbers 1 to 3 only need
    /// to be unique within it.
    /// </summary>
    private static void AddRow(RenderTreeBuilder builder, int sequence, string style, RenderFragment content)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(1, "class", "row");
        builder.AddAttribute(2, "style", style);
        // Adding a RenderFragment as content gives it its own sequence scope, which is why every
        // Render helper can start counting at 0.
        builder.AddContent(3, content);
        builder.CloseElement();
    }

    /// <summary>
    /// Combines several fragments into one so a single row or grid can hold them.
    /// </summary>
    private static RenderFragment RenderAll(params RenderFragment[] fragments) => builder =>
    {
        for (var index = 0; index < fragments.Length; index++)
        {
            // The array index serves as sequence number, so each fragment keeps the same position
            // on every render as long as the argument order stays fixed.
            builder.AddContent(index, fragments[index]);
        }
    };

    /// <summary>
    /// Writes exactly ten attributes at sequence to sequence+9, so callers continue at sequence+10:
    /// RenderButton starts at 3 and continues at 13, RenderLabel starts at 2 and continues at 12,
    /// and the gauge starts at 34 and continues at 44.
    /// </summary>
    private static void AddAppearance(RenderTreeBuilder builder, int sequence, string color, string backgroundColor, int padding, int margin,
        int outlineWidth, string outlineStyle, string outlineColor, int borderWidth, string borderStyle, string borderColor)
    {
        builder.AddAttribute(sequence, "Color", color);
        builder.AddAttribute(sequence + 1, "BackgroundColor", backgroundColor);
        builder.AddAttribute(sequence + 2, "Padding", padding);
        builder.AddAttribute(sequence + 3, "Margin", margin);
        builder.AddAttribute(sequence + 4, "OutlineWidth", outlineWidth);
        builder.AddAttribute(sequence + 5, "OutlineStyle", outlineStyle);
        builder.AddAttribute(sequence + 6, "OutlineColor", outlineColor);
        builder.AddAttribute(sequence + 7, "BorderWidth", borderWidth);
        builder.AddAttribute(sequence + 8, "BorderStyle", borderStyle);
        builder.AddAttribute(sequence + 9, "BorderColor", borderColor);
    }

    /// <summary>
    /// Sends the same ten parameters with empty strings and -1, so the unstyled branch fills the
    /// same sequence range and parameter set as the styled branch.
    /// </summary>
    private static void AddDefaultAppearance(RenderTreeBuilder builder, int sequence) =>
        AddAppearance(builder, sequence, "", "", -1, -1, -1, "", "", -1, "", "");

    /// <summary>
    /// Takes two slots, sequence and sequence+1, so a caller that starts the font at 13 continues
    /// at 15.
    /// </summary>
    private static void AddFont(RenderTreeBuilder builder, int sequence, int fontSize, string fontFamily)
    {
        builder.AddAttribute(sequence, "FontSize", fontSize);
        builder.AddAttribute(sequence + 1, "FontFamily", fontFamily);
    }

    /// <summary>
    /// Generic over the shape component, so one body builds triangles, hexagons, ellipses and
    /// rectangles with a fixed 100 by 100 size in the given unit and a #999 background.
    /// </summary>
    private static RenderFragment RenderShape<TShape>(WellKnownLengthUnits unit, int padding, int borderWidth, string borderStyle, string? borderColor)
        where TShape : IComponent => builder =>
    {
        builder.OpenComponent<TShape>(0);
        builder.AddAttribute(1, "Width", 100);
        builder.AddAttribute(2, "WidthUnit", unit);
        builder.AddAttribute(3, "Height", 100);
        builder.AddAttribute(4, "HeightUnit", unit);
        builder.AddAttribute(5, "Padding", padding);
        builder.AddAttribute(6, "BorderWidth", borderWidth);
        builder.AddAttribute(7, "BorderStyle", borderStyle);
        // Skipping the attribute leaves BorderColor at the component's own value; row 2 and row 3
        // rely on this by passing null.
        if (borderColor != null)
        {
            builder.AddAttribute(8, "BorderColor", borderColor);
        }
        builder.AddAttribute(9, "BackgroundColor", "#999");
        builder.CloseComponent();
    };

    /// <summary>
    /// The styled flag chooses between the page's button styling and placeholder values; content,
    /// click handler and disabled state always come from the caller.
    /// </summary>
    private RenderFragment RenderButton(bool styled, string content, Func<Task> click, bool disabled) => builder =>
    {
        builder.OpenComponent<ButtonComponent>(0);
        builder.AddAttribute(1, "Width", buttonWidth);
        builder.AddAttribute(2, "Height", buttonHeight);
        // Both branches fill sequences 3 to 12, so Content can always be 13.
        if (styled)
        {
            AddAppearance(builder, 3, buttonColor, buttonBackgroundColor, buttonPadding, buttonMargin, buttonOutlineWidth,
                buttonOutlineStyle, buttonOutlineColor, buttonBorderWidth, buttonBorderStyle, buttonBorderColor);
        }
        else
        {
            AddDefaultAppearance(builder, 3);
        }
        builder.AddAttribute(13, "Content", content);
        // Creating the callback with this page as receiver makes Blazor re-render the page after
        // the handler runs and again when its task completes, which is how the busy flags reach
        // the Disabled parameter.
        builder.AddAttribute(14, "Click", EventCallback.Factory.Create(this, click));
        builder.AddAttribute(15, "Disabled", disabled);
        builder.CloseComponent();
    };

    /// <summary>
    /// Fixed 120 by 50 black-on-white "Settings" button; only the icon source, flex direction, icon
    /// position and content class vary.
    /// </summary>
    private static RenderFragment RenderSettingsButton(string? iconSvg, WellKnownContentFlexDirection flexDirection, WellKnownIconPosition iconPosition, string contentClass) => builder =>
    {
        builder.OpenComponent<ButtonComponent>(0);
        builder.AddAttribute(1, "Width", 120);
        builder.AddAttribute(2, "Height", 50);
        builder.AddAttribute(3, "Padding", 8);
        builder.AddAttribute(4, "BorderWidth", 1);
        builder.AddAttribute(5, "BorderStyle", "solid");
        builder.AddAttribute(6, "BorderColor", "#000");
        builder.AddAttribute(7, "Color", "#000");
        builder.AddAttribute(8, "BackgroundColor", "#FFF");
        builder.AddAttribute(9, "Content", "Settings");
        builder.AddAttribute(10, "ContentClassString", contentClass);
        // A null SVG selects the CSS class icon. The two branches use separate sequence ranges (11
        // to 13 and 14 to 18) because they send different attributes.
        if (iconSvg is null)
        {
            builder.AddAttribute(11, "IconType", WellKnownIconType.Class);
            builder.AddAttribute(12, "IconClass", "oi oi-cog");
            builder.AddAttribute(13, "IconMargin", 5);
        }
        else
        {
            // The SVG branch uses an 18 by 18 view box and no icon margin.
            builder.AddAttribute(14, "IconType", WellKnownIconType.Svg);
            builder.AddAttribute(15, "IconSvg", iconSvg);
            builder.AddAttribute(16, "ViewBoxWidth", 18);
            builder.AddAttribute(17, "ViewBoxHeight", 18);
            builder.AddAttribute(18, "IconMargin", 0);
        }
        builder.AddAttribute(19, "ContentFlexDirection", flexDirection);
        builder.AddAttribute(20, "IconPosition", iconPosition);
        builder.CloseComponent();
    };

    /// <summary>
    /// Fixed 150px-wide export button with auto height and a share icon; payload is typed object,
    /// so a string, a diagram or page content can all pass through.
    /// </summary>
    private static RenderFragment RenderExport(string label, object payload, string filename, WellKnownFileFormat fileFormat) => builder =>
    {
        builder.OpenComponent<ExportComponent>(0);
        builder.AddAttribute(1, "Width", 150);
        builder.AddAttribute(2, "WidthUnit", WellKnownLengthUnits.Pixel);
        builder.AddAttribute(3, "HeightUnit", WellKnownLengthUnits.Auto);
        builder.AddAttribute(4, "Padding", 8);
        builder.AddAttribute(5, "BorderStyle", "solid");
        builder.AddAttribute(6, "BorderColor", "#000");
        builder.AddAttribute(7, "BorderWidth", 1);
        builder.AddAttribute(8, "Content", label);
        builder.AddAttribute(9, "BackgroundColor", "#FFF");
        builder.AddAttribute(10, "Color", "#000");
        builder.AddAttribute(11, "ContentStyleString", "margin-top:2px;");
        builder.AddAttribute(12, "ContentClassString", "line-break heavy-font-weight");
        builder.AddAttribute(13, "IconClass", "oi oi-share");
        builder.AddAttribute(14, "ContentFlexDirection", WellKnownContentFlexDirection.Column);
        // The payload object is handed to the export component unchanged, together with the
        // filename and format that describe how it should be written.
        builder.AddAttribute(15, "Payload", payload);
        builder.AddAttribute(16, "Filename", filename);
        builder.AddAttribute(17, "FileFormat", fileFormat);
        builder.CloseComponent();
    };

    /// <summary>
    /// Pixel width and auto height; appearance fills sequences 4 to 13, so selection parameters
    /// start at 14.
    /// </summary>
    private RenderFragment RenderDropDown(bool styled) => builder =>
    {
        builder.OpenComponent<DropDownComponent>(0);
        builder.AddAttribute(1, "Width", dropDownWidth);
        builder.AddAttribute(2, "WidthUnit", WellKnownLengthUnits.Pixel);
        builder.AddAttribute(3, "HeightUnit", WellKnownLengthUnits.Auto);
        if (styled)
        {
            AddAppearance(builder, 4, dropDownColor, dropDownBackgroundColor, dropDownPadding, dropDownMargin, dropDownOutlineWidth,
                dropDownOutlineStyle, dropDownOutlineColor, dropDownBorderWidth, dropDownBorderStyle, dropDownBorderColor);
        }
        else
        {
            AddDefaultAppearance(builder, 4);
        }
        // The current selection is read when the fragment runs, so after DropDownCallBack changes
        // it the next render shows the new value.
        builder.AddAttribute(14, "SelectedValue", dropDownSelectedValue);
        builder.AddAttribute(15, "Values", dropDownValues);
        builder.AddAttribute(16, "DisplayProperty", "Name");
        // The generic Create<object> matches DropDownCallBack's object parameter, so the chosen
        // item reaches the page unchanged.
        builder.AddAttribute(17, "OnChange", EventCallback.Factory.Create<object>(this, DropDownCallBack));
        // Both dropdowns share this flag, so a change on either locks both for the two-second
        // wait.
        builder.AddAttribute(18, "Disabled", _isDropDownTaskInProgress);
        builder.CloseComponent();
    };

    /// <summary>
    /// Text box with fixed size; the styled branch adds the page's colors and font, the other
    /// branch sends placeholders and a zero font size with an empty family.
    /// </summary>
    private RenderFragment RenderTextBox(bool styled) => builder =>
    {
        builder.OpenComponent<TextBoxComponent>(0);
        builder.AddAttribute(1, "Width", textBoxWidth);
        builder.AddAttribute(2, "Height", textBoxHeight);
        if (styled)
        {
            AddAppearance(builder, 3, textBoxColor, textBoxBackgroundColor, textBoxPadding, textBoxMargin, textBoxOutlineWidth,
                textBoxOutlineStyle, textBoxOutlineColor, textBoxBorderWidth, textBoxBorderStyle, textBoxBorderColor);
            // The font starts at 13 because the appearance block took 3 to 12.
            AddFont(builder, 13, textBoxFontSize, textBoxFontFamily);
        }
        else
        {
            AddDefaultAppearance(builder, 3);
            AddFont(builder, 13, 0, "");
        }
        builder.CloseComponent();
    };

    /// <summary>
    /// Rotary switch with shared state; appearance takes 3 to 12 and the state-related parameters
    /// start at 13.
    /// </summary>
    private RenderFragment RenderRotarySwitch(bool styled) => builder =>
    {
        builder.OpenComponent<RotarySwitchComponent>(0);
        builder.AddAttribute(1, "Width", rotarySwitchWidth);
        builder.AddAttribute(2, "Height", rotarySwitchWidth);
        if (styled)
        {
            AddAppearance(builder, 3, rotarySwitchColor, rotarySwitchBackgroundColor, rotarySwitchPadding, rotarySwitchMargin, rotarySwitchOutlineWidth,
                rotarySwitchOutlineStyle, rotarySwitchOutlineColor, rotarySwitchBorderWidth, rotarySwitchBorderStyle, rotarySwitchBorderColor);
        }
        else
        {
            AddDefaultAppearance(builder, 3);
        }
        builder.AddAttribute(13, "State", rotarySwitchState);
        builder.AddAttribute(14, "OnText", rotarySwitchOnText);
        builder.AddAttribute(15, "OffText", rotarySwitchOffText);
        // Both rotary switches disable together while RotarySwitchCallback waits, since they share
        // the busy flag.
        builder.AddAttribute(16, "CallBack", EventCallback.Factory.Create<bool>(this, RotarySwitchCallback));
        builder.AddAttribute(17, "Disabled", _isRotarySwitchTaskInProgress);
        builder.CloseComponent();
    };

    /// <summary>
    /// Label with no size parameters; appearance occupies 2 to 11 and the font 12 to 13.
    /// </summary>
    private RenderFragment RenderLabel(bool styled) => builder =>
    {
        builder.OpenComponent<LabelComponent>(0);
        builder.AddAttribute(1, "Text", labelText);
        if (styled)
        {
            AddAppearance(builder, 2, labelColor, labelBackgroundColor, labelPadding, labelMargin, labelOutlineWidth,
                labelOutlineStyle, labelOutlineColor, labelBorderWidth, labelBorderStyle, labelBorderColor);
            AddFont(builder, 12, labelFontSize, labelFontFamily);
        }
        else
        {
            AddDefaultAppearance(builder, 2);
            AddFont(builder, 12, 0, "");
        }
        builder.CloseComponent();
    };

    /// <summary>
    /// Checkbox with appearance at 3 to 12, font at 13 to 14 and value parameters from 15.
    /// </summary>
    private RenderFragment RenderCheckbox(bool styled) => builder =>
    {
        builder.OpenComponent<CheckboxComponent>(0);
        builder.AddAttribute(1, "Width", checkboxWidth);
        builder.AddAttribute(2, "Height", checkboxHeight);
        if (styled)
        {
            AddAppearance(builder, 3, checkboxColor, checkboxBackgroundColor, checkboxPadding, checkboxMargin, checkboxOutlineWidth,
                checkboxOutlineStyle, checkboxOutlineColor, checkboxBorderWidth, checkboxBorderStyle, checkboxBorderColor);
            AddFont(builder, 13, checkboxLabelFontSize, checkboxLabelFontFamily);
        }
        else
        {
            AddDefaultAppearance(builder, 3);
            AddFont(builder, 13, 0, "");
        }
        builder.AddAttribute(15, "Value", checkboxValue);
        builder.AddAttribute(16, "CheckedText", checkedText);
        builder.AddAttribute(17, "UncheckedText", uncheckedText);
        // The change arrives as a tuple of ComponentEventInfo and bool and is routed to
        // CheckboxCallBack with this page as receiver.
        builder.AddAttribute(18, "CheckedChanged", EventCallback.Factory.Create<(ComponentEventInfo, bool)>(this, CheckboxCallBack));
        builder.CloseComponent();
    };

    /// <summary>
    /// Builds two column divs: the first holds a Radzen slider, tick dropdown and checkbox that
    /// edit page fields, and the second holds a RadialGaugeComponent drawn from those fields.
    /// </summary>
    private RenderFragment RenderGaugeDemo(bool styled) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-sm-12 col-lg-4 my-lg-5 order-lg-last");

        builder.OpenElement(2, "p");
        builder.OpenElement(3, "label");
        builder.AddMarkupContent(4, "<span class=\"d-block mt-3 mb-1\">Value</span>");
        // The slider is typed int, while Min and Max are sent as decimals cast from minValue and
        // maxValue.
        builder.OpenComponent<RadzenSlider<int>>(5);
        builder.AddAttribute(6, "Min", (decimal)minValue);
        builder.AddAttribute(7, "Max", (decimal)maxValue);
        builder.AddAttribute(8, "Style", "width: 200px;");
        builder.AddAttribute(9, "Value", currentValue);
        // Value, ValueChanged and ValueExpression together form the same binding as @bind-Value:
        // each slider move writes currentValue, and the page re-render passes the new value to the
        // gauge.
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { currentValue = value; }));
        // The expression points at the bound field so the Radzen component can identify what it is
        // bound to.
        builder.AddAttribute(11, "ValueExpression", (Expression<Func<int>>)(() => currentValue));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(12, "p");
        builder.OpenElement(13, "label");
        builder.AddMarkupContent(14, "<span class=\"d-block mt-3 mb-1\">Tick position</span>");
        builder.OpenComponent<RadzenDropDown<GaugeTickPosition>>(15);
        builder.AddAttribute(16, "Data", tickPositions);
        builder.AddAttribute(17, "Style", "width: 200px;");
        builder.AddAttribute(18, "Value", (object)TickPositionDisplayValue);
        // The dropdown writes TickPositionDisplayValue, while the gauge below is given
        // TickPosition.
        builder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<GaugeTickPosition>(this, value => { TickPositionDisplayValue = value; }));
        builder.AddAttribute(20, "ValueExpression", (Expression<Func<GaugeTickPosition>>)(() => TickPositionDisplayValue));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(21, "p");
        builder.OpenElement(22, "label");
        builder.AddAttribute(23, "class", "mt-3");
        builder.OpenComponent<RadzenCheckBox<bool>>(24);
        builder.AddAttribute(25, "Value", showValue);
        // Same three-part binding for showValue, which the gauge reads as ShowValue.
        builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { showValue = value; }));
        builder.AddAttribute(27, "ValueExpression", (Expression<Func<bool>>)(() => showValue));
        builder.CloseComponent();
        builder.AddContent(28, " Show the pointer value");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // Second column: the gauge itself, with appearance at 34 to 43 and value parameters from
        // 44.
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "col-sm-12 col-lg-4 my-3 my-lg-5");
        builder.OpenComponent<RadialGaugeComponent>(31);
        builder.AddAttribute(32, "Width", radialGaugeWidth);
        builder.AddAttribute(33, "Height", radialGaugeHeight);
        if (styled)
        {
            AddAppearance(builder, 34, radialGaugeColor, radialGaugeBackgroundColor, radialGaugePadding, radialGaugeMargin, radialGaugeOutlineWidth,
                radialGaugeOutlineStyle, radialGaugeOutlineColor, radialGaugeBorderWidth, radialGaugeBorderStyle, radialGaugeBorderColor);
        }
        else
        {
            AddDefaultAppearance(builder, 34);
        }
        // The int and decimal-compatible fields are converted to double for the gauge, so a
        // currentValue of 42 is sent as 42.0.
        builder.AddAttribute(44, "MinValue", (double)minValue);
        builder.AddAttribute(45, "MaxValue", (double)maxValue);
        builder.AddAttribute(46, "CurrentValue", (double)currentValue);
        builder.AddAttribute(47, "ShowValue", showValue);
        builder.AddAttribute(48, "MeasuringUnit", measuringUnit);
        builder.AddAttribute(49, "TickPosition", TickPosition);
        builder.AddAttribute(50, "Ranges", Ranges);
        builder.CloseComponent();
        builder.CloseElement();
    };

    /// <summary>
    /// Switch with appearance at 3 to 12, font at 13 to 14 and state parameters from 15.
    /// </summary>
    private RenderFragment RenderSwitch(bool styled) => builder =>
    {
        builder.OpenComponent<SwitchComponent>(0);
        builder.AddAttribute(1, "Width", switchWidth);
        builder.AddAttribute(2, "Height", switchHeight);
        if (styled)
        {
            AddAppearance(builder, 3, switchColor, switchBackgroundColor, switchPadding, switchMargin, switchOutlineWidth,
                switchOutlineStyle, switchOutlineColor, switchBorderWidth, switchBorderStyle, switchBorderColor);
            AddFont(builder, 13, switchLabelFontSize, switchLabelFontFamily);
        }
        else
        {
            AddDefaultAppearance(builder, 3);
            AddFont(builder, 13, 0, "");
        }
        builder.AddAttribute(15, "OnText", switchOnText);
        builder.AddAttribute(16, "OffText", switchOffText);
        builder.AddAttribute(17, "State", switchState);
        // Value changes arrive as a ComponentEventInfo and bool tuple and go to SwitchCallBack.
        builder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<(ComponentEventInfo, bool)>(this, SwitchCallBack));
        builder.CloseComponent();
    };

    /// <summary>
    /// Wraps the Grid component from WpfGridLayout.Blazor. Rows, columns and content are each
    /// passed as a RenderFragment parameter, and the caller's sequence identifies the grid among
    /// top-level frames.
    /// </summary>
    private static void AddGrid(RenderTreeBuilder builder, int sequence, RenderFragment rowDefinitions, RenderFragment columnDefinitions, RenderFragment content)
    {
        builder.OpenComponent<WpfGridLayout.Blazor.Grid>(sequence);
        builder.AddAttribute(1, "RowDefinitions", rowDefinitions);
        builder.AddAttribute(2, "ColumnDefinitions", columnDefinitions);
        builder.AddAttribute(3, "Content", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits count bare RowDefinition components, so every row takes the grid's default sizing.
    /// </summary>
    private static RenderFragment RenderRowDefinitions(int count) => builder =>
    {
        for (var index = 0; index < count; index++)
        {
            // Inside the loop every iteration reuses sequence 0, as a loop in Razor markup would.
            builder.OpenComponent<WpfGridLayout.Blazor.RowDefinition>(0);
            builder.CloseComponent();
        }
    };

    /// <summary>
    /// One ColumnDefinition per argument, in order; ("60", null, null) gives three columns with
    /// only the first sized.
    /// </summary>
    private static RenderFragment RenderColumnDefinitions(params string?[] widths) => builder =>
    {
        foreach (var width in widths)
        {
            builder.OpenComponent<WpfGridLayout.Blazor.ColumnDefinition>(0);
            // A null width sends no Width attribute, which leaves that column at the component's
            // default.
            if (width != null)
            {
                builder.AddAttribute(1, "Width", width);
            }
            builder.CloseComponent();
        }
    };

    /// <summary>
    /// Places content at a row and column. The callers count both from 1, and spans are added only
    /// when given, so the row 1 heading at column 3 with columnSpan 4 sends ColumnSpan and the
    /// others do not.
    /// </summary>
    private static RenderFragment RenderGridElement(int row, int column, RenderFragment content, int? rowSpan = null, int? columnSpan = null) => builder =>
    {
        builder.OpenComponent<WpfGridLayout.Blazor.GridElement>(0);
        builder.AddAttribute(1, "Row", row);
        builder.AddAttribute(2, "Column", column);
        if (rowSpan.HasValue)
        {
            builder.AddAttribute(3, "RowSpan", rowSpan.Value);
        }
        if (columnSpan.HasValue)
        {
            builder.AddAttribute(4, "ColumnSpan", columnSpan.Value);
        }
        builder.AddAttribute(5, "ChildContent", content);
        builder.CloseComponent();
    };

    /// <summary>
    /// Emits raw markup: a div with the given background around an h1 with a solid border in the
    /// given color.
    /// </summary>
    private static RenderFragment RenderHeading(string backgroundColor, string borderColor, string text) => builder =>
        builder.AddMarkupContent(0, $"<div style=\" background-color:{backgroundColor}\"><h1 style=\"border: solid {borderColor}\">{text}</h1></div>");

    /// <summary>
    /// Renders a BlazorBootstrap icon for the given IconName; callers pass enum values cast from
    /// integers.
    /// </summary>
    private static RenderFragment RenderIcon(BlazorBootstrap.IconName name) => builder =>
    {
        builder.OpenComponent<BlazorBootstrap.Icon>(0);
        builder.AddAttribute(1, "Name", name);
        builder.CloseComponent();
    };

    /// <summary>
    /// Purple large BlazorBootstrap button inside a darkslategray div; the click runs ToggleLeft,
    /// which switches the grid layout below.
    /// </summary>
    private RenderFragment RenderToggleButton() => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", " background-color:darkslategray");
        builder.OpenComponent<BlazorBootstrap.Button>(2);
        builder.AddAttribute(3, "style", "margin: 2px; background-color:mediumpurple");
        builder.AddAttribute(4, "Size", BlazorBootstrap.Size.Large);
        // Create<MouseEventArgs> with a parameterless handler discards the mouse event arguments
        // and only calls ToggleLeft.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleLeft));
        builder.AddAttribute(6, "ChildContent", RenderIcon((BlazorBootstrap.IconName)1276));
        builder.CloseComponent();
        builder.CloseElement();
    };

    /// <summary>
    /// Primary-colored icon button in a div styled by the caller; it has no click handler.
    /// </summary>
    private static RenderFragment RenderIconButton(string containerStyle) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", containerStyle);
        builder.OpenComponent<BlazorBootstrap.Button>(2);
        builder.AddAttribute(3, "style", "margin: 2px");
        builder.AddAttribute(4, "Color", ButtonColor.Primary);
        builder.AddAttribute(5, "ChildContent", RenderIcon((BlazorBootstrap.IconName)1311));
        builder.CloseComponent();
        builder.CloseElement();
    };
}
