/*
 * Reads and writes objects as JSON files with Newtonsoft.Json, logging and rethrowing any failure.
 * JsonFileStorageHandler holds the logic and serializes calls on a per-instance lock.
 * JsonFileStorageService wraps one handler behind IJsonFileStorageService, so every service
 * instance, including the one each repository above creates, has its own lock.
 */
using Newtonsoft.Json;
using System.Text;
using Calsavex.Logging;

namespace Calsavex.Shared.Storage.FileStorage;

public partial class JsonFileStorageHandler
{
    readonly ILog _log = Log.Create(typeof(JsonFileStorageHandler));
    private readonly object LockObject = new();

    public Task StoreAsync<T>(T jsonObject, string filepath)
    {
        // The lock covers only starting the operation. The Task is returned at the first await
        // that yields, so the rest of the write runs outside the lock and calls can overlap.
        lock (LockObject)
        {
            return StoreInternalAsync<T>(jsonObject, filepath);
        }
    }

    public Task<T> LoadAsync<T>(string filepath)
    {
        lock (LockObject)
        {
            return LoadInternalAsync<T>(filepath);
        }
    }


    public void Store<T>(T jsonObject, string filepath)
    {
        // The synchronous paths hold the lock for the whole write or read, so these calls on one
        // instance never interleave.
        lock (LockObject)
        {
            StoreInternal<T>(jsonObject, filepath);
        }
    }

    public T Load<T>(string filepath)
    {
        lock (LockObject)
        {
            return LoadInternal<T>(filepath);
        }
    }

    //StoreLogic
    private void StoreInternal<T>(T jsonObject, string filepath)
    {
        try
        {
            var json = JsonConvert.SerializeObject(jsonObject);
            // Encoding.UTF8 writes a byte-order mark; an existing file is replaced, and the folder
            // must already exist.
            File.WriteAllText(filepath, json, Encoding.UTF8);
        }
        catch (Exception e)
        {
            _log.Error($"Cannot store object '{typeof(T)}' to filepath '{filepath}'.", e);
            throw;
        }
    }

    private T LoadInternal<T>(string filepath)
    {
        try
        {
            // Type names embedded in the JSON do not choose the created type; T alone decides.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None };
            var fileContent = File.ReadAllText(filepath);
            // The result can still be null, for example for a file that contains only the JSON
            // literal null.
            return JsonConvert.DeserializeObject<T>(fileContent, settings)!;
        }
        catch (Exception e)
        {
            _log.Error($"Cannot load object '{typeof(T)}' to filepath '{filepath}'.", e);
            throw;
        }
    }

    //Async StoreLogic
    private async Task StoreInternalAsync<T>(T jsonObject, string filepath)
    {
        try
        {
            var json = JsonConvert.SerializeObject(jsonObject);
            // File.CreateText creates or truncates the file and writes UTF-8 without a byte-order
            // mark, so async and sync writes differ in that prefix.
            using (var writer = File.CreateText(filepath))
            {
                await writer.WriteAsync(json).ConfigureAwait(false);
            }
        }
        catch (Exception e)
        {
            _log.Error($"Cannot store object '{typeof(T)}' to filepath '{filepath}'.", e);
            throw;
        }
    }

    private async Task<T> LoadInternalAsync<T>(string filepath)
    {
        try
        {
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None };
            using (var reader = File.OpenText(filepath))
            {
                // Read the entire file content asynchronously
                var fileContent = await reader.ReadToEndAsync();
                return JsonConvert.DeserializeObject<T>(fileContent, settings)!;
            }
        }
        catch (Exception e)
        {
            _log.Error($"Cannot load object '{typeof(T)}' to filepath '{filepath}'.", e);
            throw;
        }
    }
}

public class JsonFileStorageService : IJsonFileStorageService
{
    private readonly JsonFileStorageHandler _storageHandler;

    public JsonFileStorageService()
    {
        _storageHandler = new JsonFileStorageHandler();
    }
    
    public T Load<T>(string filepath)
    {
        return _storageHandler.Load<T>(filepath);
    }

    public Task<T> LoadAsync<T>(string filepath)
    {
        return _storageHandler.LoadAsync<T>(filepath);
    }

    public void Store<T>(T jsonObject, string filepath)
    {
        _storageHandler.Store<T>(jsonObject, filepath);
    }

    public Task StoreAsync<T>(T jsonObject, string filepath)
    {
        return _storageHandler.StoreAsync<T>(jsonObject, filepath);
    }
}
