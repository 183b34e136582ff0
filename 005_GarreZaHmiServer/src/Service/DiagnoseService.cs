using System.Globalization;
using System.Reflection;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Plugin.Services;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.Service;

/// <summary>
/// What the diagnose page shows of the program and the controller: the versions of the HMI's
/// assemblies and the runtime, how long the last read of the controller took, and the controller's
/// address from the HMI settings.
/// </summary>
public class DiagnoseService : IDiagnoseService
{
    private readonly IProjectService _projectService;
    private readonly IProcessValuePollingService _pollingService;

    public DiagnoseService(IProjectService projectService, IProcessValuePollingService pollingService)
    {
        _projectService = projectService;
        _pollingService = pollingService;
    }

    public IDictionary<string, string> SoftwareVersions =>
        new[] { typeof(DiagnoseService), typeof(IProcessValueInfo), typeof(GarreZa.Hmi.Common.BridelorProject.HmiSettings), typeof(IDiagnoseService), typeof(Radzen.DialogService) }
            .Select(type => type.Assembly.GetName())
            .ToDictionary(name => name.Name!, name => name.Version?.ToString() ?? string.Empty)
            .Append(new KeyValuePair<string, string>(".NET", Environment.Version.ToString()))
            .ToDictionary();

    public string PlcCycleTime => _pollingService is ProcessValuePollingService polling
        ? $"{polling.LastPollDuration.ToString("0.#", CultureInfo.CurrentCulture)} ms"
        : string.Empty;

    /// <summary>The OPC UA server's host, or the IP part of the ADS AMS net id ("192.168.0.5.1.1").</summary>
    public string PlcIpAddress
    {
        get
        {
            var settings = _projectService.GetHmiSettings();
            return settings.ConnectionType switch
            {
                ConnectionType.OpcUa when Uri.TryCreate(settings.OpcUaServerAddress, UriKind.Absolute, out var uri) => uri.Host,
                ConnectionType.Ads => string.Join('.', settings.AmsNetId.Split('.').Take(4)),
                ConnectionType.SimulatedFromFile => "localhost",
                _ => string.Empty
            };
        }
    }
}
