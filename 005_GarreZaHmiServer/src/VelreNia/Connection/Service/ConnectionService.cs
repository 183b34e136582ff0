using GarreZa.Hmi.Server.ProcessValue.Services;

namespace GarreZa.Hmi.Server.VelreNia.Connection.Service;

/// <summary>
/// Connects the polling service again when its connection is down, and calls back once it is up.
/// </summary>
public class ConnectionService : IConnectionService
{
    private readonly IProcessValuePollingService _pollingService;

    public ConnectionService(IProcessValuePollingService pollingService)
    {
        _pollingService = pollingService;
    }

    public Action OnConnectionEstablished { get; set; } = null!;

    /// <summary>Runs off the caller's thread, so a page is not held up by a slow device.</summary>
    public void Connect()
    {
        Task.Run(() =>
        {
            if (!_pollingService.IsConnectionActive())
            {
                _pollingService.Reconnect();
            }

            if (_pollingService.IsConnectionActive())
            {
                OnConnectionEstablished?.Invoke();
            }
        });
    }
}
