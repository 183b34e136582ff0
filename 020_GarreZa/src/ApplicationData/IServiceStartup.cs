namespace GarreZa.ApplicationData;

/// <summary>
/// Interface for the the ServiceStartup which registeres and initializes services, starts the message thread, etc.
/// </summary>
internal interface IServiceStartup
{
    /// <summary>
    /// Registeres the services.
    /// </summary>
    /// <param name="filterPrefixes"></param>
    void RegisterServices(params string[] filterPrefixes);

    /// <summary>
    /// Gets the service by the service type.
    /// </summary>
    /// <typeparam name="TService"></typeparam>
    /// <returns></returns>
    TService GetService<TService>();
}
