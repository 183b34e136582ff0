using BlazorBootstrap;
using Microsoft.AspNetCore.Components;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;
using Radzen.Blazor;
using GarreZa.Hmi.Server.VelreNia.Charts.Model;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.UserDefined.Pages;

[Route("/test")]
public partial class TestPage : ComponentBase, IDisposable
{

    /// <summary>
    /// Assigned by Blazor's component reference capture after the first render, so it stays null
    /// until then despite the default! suppression.
    /// </summary>
    private LineChart lineChart = default!;
    private LineChartOptions lineChartOptions = default!;
    private ChartData chartData = default!;
    public string processValues = default!;

    /// <summary>
    /// Set once when the component instance is created, not refreshed per render.
    /// </summary>
    private DateTime timestamp = DateTime.Now;
    private Guid guid = Guid.NewGuid();

    /// <summary>
    /// Null until a registration exists; Dispose is the place to release it so updates stop after
    /// the page closes.
    /// </summary>
    private ValuesConnectionRegistration? _registration;

    private IList<IChartItem> _complexBasedChartData = new List<IChartItem>();
    private IChartItem _pieChartData = default!;

    private WellKnownFileFormat exportStringFileFormat;

    private LogicDiagramStep diagramActiveStep;

    private List<TestLanguage> dropDownValues = default!;
    private TestLanguage dropDownSelectedValue;
    /// <summary>
    /// Guards the drop-down's asynchronous change so a second selection is not started while one is
    /// running.
    /// </summary>
    private bool _isDropDownTaskInProgress;

    private bool checkboxValue;

    private int minValue = 0;

    private int tickPosition = 0;

    private GaugeTickPosition tickPositionDisplayValue = default!;

    private bool switchState = false;

    private bool buttonIsDisabled = false;

    private bool _isButtonTaskInProgress = false;
    private bool _isButtonExceptionTaskInProgress;

    private bool rotarySwitchState = false;
    private bool _isRotarySwitchTaskInProgress;

    private List<IProcessValueInfo> infos = new();

    private bool leftContentVisilble;
}
