/*
 * Tracks the registrations of one consumer on the shared polling service and relays the service's
 * interval events as OnPollingComplete. The events carry a snapshot of this consumer's
 * registrations. Init subscribes to the polling service, and Dispose unsubscribes and removes all
 * of its registrations from the service.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;

namespace GarreZa.Hmi.Server.ProcessValue.Services;

/// <summary>The registrations whose values were read in one completed polling interval.</summary>
public class RegistrationEventArgs : EventArgs
{
    public IReadOnlyList<ValuesConnectionRegistration> Registrations { get; init; } = [];
}

/// <summary>
/// The registrations of one page, made on the polling service; after Init each polling interval is
/// reported to the page.
/// </summary>
public class RegistrationService : IRegistrationService, IDisposable
{
    private readonly IProcessValuePollingService _pollingService;
    /// <summary>
    /// This field backs the explicitly implemented interface event.
    /// </summary>
    private EventHandler<RegistrationEventArgs>? _pollingComplete;

    public RegistrationService(IProcessValuePollingService pollingService)
    {
        _pollingService = pollingService;
    }

    public List<ValuesConnectionRegistration> Registrations { get; } = [];

    event EventHandler<RegistrationEventArgs> IRegistrationService.OnPollingComplete
    {
        add => _pollingComplete += value;
        remove => _pollingComplete -= value;
    }

    /// <summary>
    /// The registration is kept locally, so Dispose can unregister it, and is also handed to the
    /// polling service.
    /// </summary>
    public void AddRegistration(ValuesConnectionRegistration registration)
    {
        Registrations.Add(registration);
        _pollingService.RegisterValues(registration);
    }

    public void RemoveRegistration(ValuesConnectionRegistration registration)
    {
        // List.Remove removes only the first equal entry.
        Registrations.Remove(registration);
        _pollingService.UnRegisterValues(registration.Id);
    }

    public void Init()
    {
        // Removing before adding makes repeated Init calls subscribe only once.
        _pollingService.OnIntervalElapsed -= OnIntervalElapsed;
        _pollingService.OnIntervalElapsed += OnIntervalElapsed;
    }

    /// <summary>
    /// The list is copied, so handlers see a snapshot that later additions or removals do not
    /// change.
    /// </summary>
    private void OnIntervalElapsed(object? sender, EventArgs e) =>
        _pollingComplete?.Invoke(this, new RegistrationEventArgs { Registrations = Registrations.ToList() });

    /// <summary>
    /// The write's result, including any issues, is discarded.
    /// </summary>
    public void WriteValue(IProcessValue value) => _ = _pollingService.WriteValue(value);

    public void Dispose()
    {
        _pollingService.OnIntervalElapsed -= OnIntervalElapsed;
        // Every registration still held is unregistered from the shared service.
        Registrations.ForEach(registration => _pollingService.UnRegisterValues(registration.Id));
    }
}
