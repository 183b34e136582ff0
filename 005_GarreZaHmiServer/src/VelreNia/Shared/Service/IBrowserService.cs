/*
 * Declares an async query that returns the browser's dimensions as a BrowserDimension.
 */
using GarreZa.Hmi.Server.VelreNia.Shared.Model;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

public interface IBrowserService
{
    Task<BrowserDimension> GetDimensions();
}
