/*
 * Gives typed, path-based read and write access to an OPC UA PLC through an
 * OpcUaProcessDataCollector built from the settings. Each call builds a throwaway value info from
 * the configured BasePath and the given relative path, with a new random id. That info goes
 * straight to the collector, so nothing is registered or cached here.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Common.Internal;
using System.Diagnostics;

namespace Calsavex.Connectivity.Plc.Opc;

public class OpcUaReaderWriter
{
    private readonly OpcUaSettings _opcUaSettings;
    private readonly IProcessDataCollector _controller;

    public bool IsAlive => _controller != null && _controller.IsAlive();
    public bool IsReady => _controller != null && _controller.IsReady();

    public OpcUaReaderWriter(IConnectionSettings settings)
    {
        // Settings of any other type fail here with an InvalidCastException.
        _opcUaSettings = (OpcUaSettings)settings;
        _controller = new OpcUaProcessDataCollector(_opcUaSettings);
    }

    public async Task Connect()
    {
        Stopwatch sw = Stopwatch.StartNew();
        // The ConnectionResult is not inspected, so a failed connection is only visible through
        // IsAlive or IsReady.
        await _controller.Connect();
        sw.Stop();
    }

    public T Read<T>(string variableRelativePath)
    {
        string basePath = _opcUaSettings.BasePath ?? "";
        IProcessValueInfo info = CreateValueInfo(basePath, variableRelativePath ?? "", typeof(T));
        // The cast unboxes directly. If the collector returns a boxed value of another type, such
        // as Int16 for T = int, it throws InvalidCastException.
        return (T)_controller.ReadValue(info);
    }

    public object? ReadValue(string variableRelativePath, Type dataType)
    {
        string basePath = _opcUaSettings.BasePath ?? "";
        IProcessValueInfo info = CreateValueInfo(basePath, variableRelativePath ?? "", dataType);
        return _controller.ReadValue(info);
    }

    public object? ReadValue(string variableRelativePath)
    {
        string basePath = _opcUaSettings.BasePath ?? "";
        // DataType stays null here, leaving the type choice to the collector.
        IProcessValueInfo info = CreateValueInfo(basePath, variableRelativePath ?? "", null);
        return _controller.ReadValue(info);
    }

    public void WriteValue<T>(string variableAddress, T value)
    {
        string basePath = _opcUaSettings.BasePath ?? "";
        IProcessValueInfo info = CreateValueInfo(basePath, variableAddress ?? "", typeof(T));
        InternalProcessValue val = InternalProcessValue.Create(info, value);

        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();

        _controller.WriteValue(val);

        stopwatch.Stop();
    }

    private IProcessValueInfo CreateValueInfo(string relativeVariablePath, string variablePath, Type? type = null)
    {
        InternalProcessValueInfo infoUpdated = new()
        {
            DataType = type,
            Id = new ProcessValueId(Guid.NewGuid()),
        };
        infoUpdated.Address = new InternalValueConnectionAddress()
        {
            BasePath = relativeVariablePath,
            Symbol = variablePath
        };
        return infoUpdated;
    }
}
