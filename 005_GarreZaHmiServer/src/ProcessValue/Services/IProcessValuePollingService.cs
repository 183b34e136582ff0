/*
 * Declares a polling client for one device, identified by DeviceId. Init takes connection
 * settings, registrations name the values to read, and GetValues or GetAllValues return them
 * wrapped in OperationResult. WriteValue sends one value back.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Service;
using Calsavex.Shared.Types.Nothing;
using Calsavex.Shared.Types.Result;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;

namespace GarreZa.Hmi.Server.ProcessValue.Services;

public interface IProcessValuePollingService
{
    event EventHandler OnIntervalElapsed;

    DeviceId DeviceId { get; }
    DateTimeOffset LastValueChange { get; }

    bool IsReady();
    bool IsConnectionActive();

    void Init(IConnectionSettings settings);
    void Reconnect();

    void RegisterValues(ValuesConnectionRegistration registration);
    void UnRegisterValues(ValuesConnectionRegistrationId id);

    Task<OperationResult<ValueInfo>> GetValues(ValuesConnectionRegistrationId id);
    Task<OperationResult<ValueInfo>> GetAllValues();

    Task<OperationResult<Nothing>> WriteValue(IProcessValue value);

    /// <summary>
    /// HandleEvent takes a ComponentEventArgs, the type that IBaseProcessValueComponent raises
    /// through ComponentChangeEvent.
    /// </summary>
    public void HandleEvent(ComponentEventArgs e);
}
