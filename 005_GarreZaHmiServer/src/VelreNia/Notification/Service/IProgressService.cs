/*
 * Declares a wrapper that runs an async function and awaits it under progress handling.
 */
namespace GarreZa.Hmi.Server.VelreNia.Notification.Service;

public interface IProgressService
{
    Task RunWithProgressAsync(Func<Task> function);
}
