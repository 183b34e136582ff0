/*
 * Declares downloads of either any object or a typed list, each under a file name and a
 * WellKnownFileFormat.
 */
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

public interface IFileDownloadService
{
    Task DownloadAsync(string fileName, WellKnownFileFormat fileFormat, object data);
    
    Task DownloadAsync<T>(string fileName, WellKnownFileFormat fileFormat, List<T> content);
}
