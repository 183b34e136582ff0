/*
 * Owns the single controller connection and every value registration made through it. Init
 * connects and starts a timer. Each tick either reconnects, when the connection is marked lost, or
 * reads all values to check it, and then raises OnIntervalElapsed. Registrations are stored even
 * without a connection and are replayed by Reconnect. One semaphore serialises reconnecting,
 * registration changes and every call on the connection.
 */
using System.Collections.Immutable;

using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Service;
using Calsavex.Logging;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Nothing;
using Calsavex.Shared.Types.Result;
using GarreZa.Hmi.Server.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;

namespace GarreZa.Hmi.Server.ProcessValue.Services;

/// <summary>
/// Holds the one connection of the HMI, made by Calsavex.Connectivity from the settings given to
/// Init, and the registrations made on it. Each update interval it checks the connection by reading
/// the registered values; a failed read marks the connection lost, and the next interval connects
/// anew and registers everything again.
/// </summary>
public class ProcessValuePollingService : IProcessValuePollingService, IDisposable
{
    private static readonly ILog Log = Calsavex.Logging.Log.Create<ProcessValuePollingService>();
    /// <summary>
    /// This is the issue id attached to any failed call on the connection.
    /// </summary>
    private static readonly IssueId ConnectionIssueId = new(Guid.Parse("0c7c3f5e-61c4-4b45-9a43-4f3f1f0e2a11"));
    /// <summary>
    /// This is the empty result returned with a failed read.
    /// </summary>
    private static readonly ValueInfo NoValues = new() { ProcessValues = ImmutableDictionary<ProcessValueId, IProcessValue>.Empty };

    private readonly SemaphoreSlim _lock = new(1, 1);
    /// <summary>
    /// The stored registrations let Reconnect replay them on a fresh connection. They are keyed by
    /// id, so registering the same id again replaces the earlier one.
    /// </summary>
    private readonly Dictionary<ValuesConnectionRegistrationId, ValuesConnectionRegistration> _registrations = new();
    private IConnectionSettings? _settings;
    private IRegisteredValueConnectionService? _connection;
    private Timer? _timer;
    /// <summary>
    /// The flag is read by timer callbacks outside the lock.
    /// </summary>
    private volatile bool _connectionActive;

    public event EventHandler? OnIntervalElapsed;

    /// <summary>
    /// The device id falls back from the connection to the settings and then to the default.
    /// </summary>
    public DeviceId DeviceId => _connection?.ConnectedDevice ?? _settings?.DeviceId ?? default;

    public DateTimeOffset LastValueChange => _connection?.LastValueChange ?? DateTimeOffset.MinValue;

    /// <summary>How long the last check of the connection took, in milliseconds.</summary>
    public double LastPollDuration { get; private set; }

    public bool IsReady() => _connection?.IsReady() == true;

    /// <summary>
    /// Both the service's own flag and the connection must report the connection as active.
    /// </summary>
    public bool IsConnectionActive() => _connectionActive && _connection?.IsConnectionActive() == true;

    public void Init(IConnectionSettings settings)
    {
        _settings = settings;
        // The first connection is made synchronously. The timer's first tick comes one update rate
        // later.
        Reconnect();
        _timer = new Timer(_ => _ = PollAsync(), null, settings.UpdateRate, settings.UpdateRate);
    }

    /// <summary>Builds a new connection and registers every registration on it again.</summary>
    public void Reconnect()
    {
        // A blocking wait is used because Reconnect is synchronous.
        _lock.Wait();
        try
        {
            _connection = ConnectionServiceFactory.CreateRegistered(_settings!);
            foreach (var registration in _registrations.Values)
            {
                _connection.RegisterValues(registration);
            }
            _connectionActive = true;
        }
        catch (Exception exception)
        {
            // If the factory throws, the previous connection object stays in place. If a replay
            // throws, the new connection stays. In both cases the next tick tries again.
            _connectionActive = false;
            Log.Error("Connecting failed.", exception);
        }
        finally
        {
            _lock.Release();
        }
    }

    private async Task PollAsync()
    {
        // A tick that reconnects does not also read values.
        if (!_connectionActive)
        {
            Reconnect();
        }
        else if (_registrations.Count > 0)
        {
            var started = DateTimeOffset.Now;
            var result = await GetAllValues();
            // The duration includes any wait for the lock.
            LastPollDuration = (DateTimeOffset.Now - started).TotalMilliseconds;
            // Any issue marks the connection lost, so the next tick reconnects.
            _connectionActive = !result.Issues.Any();
        }

        // The event is raised on every tick, whichever branch ran.
        OnIntervalElapsed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// This method is async void, so callers cannot await it or see when the registration is
    /// stored.
    /// </summary>
    public async void RegisterValues(ValuesConnectionRegistration registration)
    {
        await _lock.WaitAsync();
        try
        {
            // The registration is stored before the connection call. A failed call therefore still
            // leaves it to be replayed.
            _registrations[registration.Id] = registration;
            _connection?.RegisterValues(registration);
        }
        catch (Exception exception)
        {
            _connectionActive = false;
            Log.Error("Registering values failed.", exception);
        }
        finally
        {
            _lock.Release();
        }
    }

    public async void UnRegisterValues(ValuesConnectionRegistrationId id)
    {
        await _lock.WaitAsync();
        try
        {
            _registrations.Remove(id);
            _connection?.UnRegisterValues(id);
        }
        finally
        {
            _lock.Release();
        }
    }

    public Task<OperationResult<ValueInfo>> GetValues(ValuesConnectionRegistrationId id) => Call(c => c.GetValues(id), NoValues);

    public Task<OperationResult<ValueInfo>> GetAllValues() => Call(c => c.GetAllValues(), NoValues);

    public Task<OperationResult<Nothing>> WriteValue(IProcessValue value) => Call(c => c.WriteValue(value), Nothing.Instance());

    public void HandleEvent(ComponentEventArgs e)
    {
        // The handler's task is discarded.
        _ = new VelreNiaValueHandler(this).HandleEvent(e);
    }

    /// <summary>
    /// Runs one call on the connection; a failure comes back as an issue and marks the connection
    /// lost, with the given empty value.
    /// </summary>
    private async Task<OperationResult<T>> Call<T>(Func<IRegisteredValueConnectionService, Task<OperationResult<T>>> call, T failed)
    {
        await _lock.WaitAsync();
        try
        {
            // Before Init, the call fails here. The catch turns it into an issue and marks the
            // connection lost.
            if (_connection is null)
            {
                throw new InvalidOperationException($"Call {nameof(Init)} first.");
            }
            return await call(_connection);
        }
        catch (Exception exception)
        {
            _connectionActive = false;
            return OperationResult<T>.Create(failed, [Issue.Error(ConnectionIssueId, exception.Message, exception)]);
        }
        finally
        {
            _lock.Release();
        }
    }

    public void Dispose()
    {
        _timer?.Dispose();
    }
}
