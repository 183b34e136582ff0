/*
 * Collects PLC process values over ADS. Connect opens a session through the session handler and
 * builds a value observer on the returned client. Registration, cached reads and readiness checks
 * all go through that observer, so they can only run after Connect. Registered values are served
 * from the observer's latest bytes and converted by AdsValueConverter, while ReadValue and
 * WriteValue go straight to the ADS client by symbol path. Disconnect closes the session but keeps
 * the observer.
 */
using Calsavex.Connectivity.Common;
using TwinCAT.Ads;
using TwinCAT.TypeSystem;using Calsavex.Logging;

namespace Calsavex.Connectivity.Plc.Ads;

internal class AdsProcessDataCollector : IProcessDataCollector
{
    private readonly ILog _log = Log.Create<AdsProcessDataCollector>();
    private AdsSessionHandler _adsSessionHandler;
    private AdsSettings _settings;
    /// <summary>
    /// Null until Init runs, yet LastValueChange, RegisteredProcessValues, registration and value
    /// lookups all dereference it.
    /// </summary>
    private AdsValueObserver _adsValueObserver;

    public ProcessDataControllerId Id { get; }

    public DateTimeOffset LastValueChange => _adsValueObserver.LastNotification;

    public Dictionary<ProcessValueId, IProcessValueInfo> RegisteredProcessValues => _adsValueObserver.RegisteredProcessValues;

    public AdsProcessDataCollector(AdsSettings settings)
    {
        ArgumentNullException.ThrowIfNull(settings);

        // A fresh Guid per instance, so two collectors built from the same settings still get
        // different ids.
        Id = new ProcessDataControllerId(Guid.NewGuid());
        _adsSessionHandler = new AdsSessionHandler(settings);
        _settings = settings;
    }

    public void Register(IProcessValueInfo processValueInfo)
    {
        _adsValueObserver.Register(_adsSessionHandler.AdsClient, processValueInfo);
    }

    public void Register(params IProcessValueInfo[] processValueInfos)
    {
        _adsValueObserver.Register(_adsSessionHandler.AdsClient, processValueInfos);
    }

    public void UnRegister(IProcessValueInfo processValueInfo)
    {
        _adsValueObserver.UnRegister(_adsSessionHandler.AdsClient, processValueInfo);
    }

    public void UnRegister(params IProcessValueInfo[] processValueInfos)
    {
        _adsValueObserver.UnRegister(_adsSessionHandler.AdsClient, processValueInfos);
    }

    public bool IsRegistered(IProcessValueInfo processValueInfo)
    {
        return _adsValueObserver.IsRegistered(_adsSessionHandler.AdsClient, processValueInfo);
    }

    public async Task<ConnectionResult> Connect()
    {
        return await Init();
    }

    public async Task Disconnect()
    {
        await _adsSessionHandler.CloseSession();
    }

    public async Task<IProcessValue> GetProcessValue(IProcessValueInfo info)
    {
        return GetProcessValueFromObserver(info.Id);
    }

    public async Task<Dictionary<ProcessValueId, IProcessValue>> GetProcessValues(IProcessValueInfo[] valueInfos)
    {
        return GetProcessValuesFromObserver(valueInfos);
    }

    public async Task<Dictionary<ProcessValueId, IProcessValue>> GetProcessValues(List<IProcessValueInfo> valueInfos)
    {
        return GetProcessValuesFromObserver(valueInfos);
    }

    public async Task<Dictionary<ProcessValueId, IProcessValue>> GetProcessValues(List<ProcessValueId> ids)
    {
        return GetProcessValuesFromObserver(ids);
    }

    public object ReadValue(IProcessValueInfo processValueInfo)
    {
        // Reads synchronously from the PLC by full symbol path and declared type, bypassing the
        // observer cache and registration.
        return _adsSessionHandler.AdsClient.ReadValue(processValueInfo.Address.FullPath, processValueInfo.DataType);
    }

    public Task SetProcessValues(List<IProcessValue> processValues)
    {
        // Writes one value at a time in list order. An exception from any write stops the rest and
        // is thrown out of the call itself, not through the returned task.
        foreach (var val in processValues)
        {
            WriteValue(val);
        }
        return Task.CompletedTask;
    }

    public void WriteValue(IProcessValue processValue)
    {
        _adsSessionHandler.AdsClient.WriteValue(processValue.ValueInfo.Address.FullPath, processValue.Value);
    }

    #region Internal methods

    internal async Task<ConnectionResult> Init()
    {
        try
        {
            // The observer needs the client from this session, so it is created right after
            // CreateSession and must exist before any Register call.
            var tcAdsClient = await _adsSessionHandler.CreateSession();
            _adsValueObserver = new AdsValueObserver(tcAdsClient, _settings);

            var response = ConnectionResponse.Ok;
            var msg = $"Connection ok. ({_settings.AmsNetId}|{_settings.Port})";
            // The response is decided by IsConnected after the session is created, not by
            // CreateSession returning. Both messages carry the AmsNetId|Port pair.
            if (!_adsSessionHandler.IsConnected())
            {
                response = ConnectionResponse.Error;
                msg = $"Connection error. ({_settings.AmsNetId}|{_settings.Port})";
            }
            return new ConnectionResult()
            {
                Response = response,
                Message = msg
            };
        }
        catch (Exception ex)
        {
            // Any exception during session setup is logged and turned into an Error result
            // carrying the exception message, so Connect itself does not throw.
            _log.Error("Error during Init", ex);
            return new ConnectionResult()
            {
                Response = ConnectionResponse.Error,
                Message = ex.Message
            };
        }
    }

    private Dictionary<ProcessValueId, IProcessValue> GetProcessValuesFromObserver(IEnumerable<ProcessValueId> ids)
    {
        // Dictionary.Add throws on a repeated id, so duplicate ids in the input fail the whole
        // call. An unregistered id fails it as well.
        var data = new Dictionary<ProcessValueId, IProcessValue>();
        foreach (var id in ids)
        {
            var val = GetProcessValueFromObserver(id);
            data.Add(id, val);
        }

        return data;
    }

    private Dictionary<ProcessValueId, IProcessValue> GetProcessValuesFromObserver(IEnumerable<IProcessValueInfo> infos)
    {
        var data = new Dictionary<ProcessValueId, IProcessValue>();
        foreach (var info in infos)
        {
            var val = GetProcessValueFromObserver(info.Id);
            data.Add(info.Id, val);
        }

        return data;
    }

    private IProcessValue GetProcessValueFromObserver(ProcessValueId id)
    {
        // An id must be registered with the observer first, otherwise the lookup ends in an
        // ArgumentException.
        Dictionary<ProcessValueId, IProcessValueInfo> registeredInfos = _adsValueObserver.RegisteredProcessValues;
        if (!registeredInfos.ContainsKey(id))
        {
            throw new ArgumentException(
                "Cannot create process value from non registered item.Please register IProcessValueInfo first.");
        }

        var info = registeredInfos[id];
        return CreateProcessValue(info);
    }

    private IProcessValue CreateProcessValue(IProcessValueInfo info)
    {
        // Until the observer holds bytes for this id, a one-byte zero buffer is converted instead,
        // so the caller gets the converter's result for that buffer rather than an error.
        var data = new ReadOnlyMemory<byte>(new byte[1]);
        if (_adsValueObserver.TryGetValue(info.Id, out var value))
        {
            data = value;
        }

        return new AdsProcessValue()
        {
            Value = AdsValueConverter.ConvertValue(info.DataType, data),
            ValueInfo = info
        };
    }

    public bool IsReady()
    {
        // Readiness needs both a live session and the observer's own IsReady flag. IsAlive checks
        // only the session.
        return _adsSessionHandler.IsConnected() && _adsValueObserver.IsReady;
    }

    public bool IsAlive()
    {
        return _adsSessionHandler.IsConnected();
    }

    #endregion

}
