/*
 * Stores objects as JSON files with Newtonsoft and loads them back. All four public methods take
 * one static lock, so within the process only one load or store runs at a time, whatever the file.
 * The async variants do the work synchronously under the lock and return completed tasks. Failures
 * are logged with the type and path and then rethrown.
 */
using Calsavex.Logging;
using Newtonsoft.Json;

namespace Bridelor.Project.Storage.Repository.RepositoryCommon;

internal static class JsonStorageHandler
{
    private static readonly ILog _log = Log.Create(typeof(JsonStorageHandler));
    private static readonly object LockObject = new ();

    public static Task StoreAsync<T>(T jsonObject, string filepath)
    {
        lock (LockObject)
        {
            StoreInternal(jsonObject, filepath);
            return Task.CompletedTask;
        }
    }

    public static Task<T> LoadAsync<T>(string filepath)
    {
        lock (LockObject)
        {
            var json = LoadInternal<T>(filepath);
            return Task.FromResult(json);
        }
    }

    public static void Store<T>(T jsonObject, string filepath)
    {
        lock (LockObject)
        {
            StoreInternal(jsonObject, filepath);
        }
    }

    public static T Load<T>(string filepath)
    {
        lock (LockObject)
        {
            return LoadInternal<T>(filepath);
        }
    }

    private static void StoreInternal<T>(T jsonObject, string filepath)
    {
        try
        {
            var jsonText = JsonConvert.SerializeObject(jsonObject);
            // Encoding.UTF8 makes File.WriteAllText write a byte order mark before the JSON text.
            File.WriteAllText(filepath, jsonText,System.Text.Encoding.UTF8);
        }
        catch (Exception e)
        {
            _log.Error($"Cannot store object '{typeof(T)}' to filepath '{filepath}'.", e);
            // A bare throw keeps the original exception and its stack trace for the caller after
            // logging.
            throw;
        }
    }

    private static T LoadInternal<T>(string filepath)
    {
        try
        {
            // With TypeNameHandling.None, type names inside the JSON are ignored and the result is
            // always built as T.
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None
            };
            string jsonText = File.ReadAllText(filepath);
            // A file containing only null returns null despite the non-nullable T.
            return JsonConvert.DeserializeObject<T>(jsonText, settings)!;
        }
        catch (Exception e)
        {
            _log.Error($"Cannot load object '{typeof(T)}' to filepath '{filepath}'.", e);
            throw;
        }
    }
}
