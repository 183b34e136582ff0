/*
 * Simulates a controller connection by keeping registered process values as strings in a JSON
 * file, with an in-memory copy that each write saves and each read reloads from disk. Registering
 * values adds any missing ones to the file with a type default. Reading converts each stored
 * string back to its recorded type and returns the values in a ValueInfo snapshot. Reads and
 * writes throw until at least one registration exists. File access goes through a nested handler
 * that serializes it with one static lock shared by all instances.
 */
using System.Collections.Immutable;

using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Common.Internal;
using Calsavex.Connectivity.Plc;
using Calsavex.Logging;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Nothing;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Calsavex.Shared.Types.Result;

namespace Calsavex.Connectivity.Service;

/// <summary>
/// Simulated controller link that keeps registered process values in a JSON file under the
/// application base directory, so written values survive only until the next construction.
/// </summary>
internal class SimulatedRegisteredValueConnectionService
    : IRegisteredValueConnectionService
{
    /// <summary>
    /// Both paths are fixed per process, so every instance uses the same file; the constant works
    /// here although declared below, because constants are compile-time values.
    /// </summary>
    private static readonly string _directoryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SimulationFolderName);
    private static readonly string _storageFilePath = Path.Combine(_directoryPath, SimulationFileName);
    
    private const string SimulationFolderName = "Simulation";
    private const string SimulationFileName = "connectionValues.sim";
    
    /// <summary>
    /// A fixed id, the same for every instance.
    /// </summary>
    public DeviceId ConnectedDevice { get; } = new DeviceId(Guid.Parse("4e62338e-48a3-435f-85f8-1e588036b7e8"));

    /// <summary>
    /// Mirrors the file content; RegisterValues and the read methods replace it wholesale.
    /// </summary>
    private SimulationStorage _storage = new SimulationStorage();
    private Dictionary<ValuesConnectionRegistrationId, ValuesConnectionRegistration> _registrations = new Dictionary<ValuesConnectionRegistrationId, ValuesConnectionRegistration>();
    
    /// <summary>
    /// Gets an entry for each registered value that was absent from storage when registered;
    /// UnRegisterValues drops an entry once no registration uses the value, and RegistrationInfo
    /// hands out this same dictionary, not a copy.
    /// </summary>
    public Dictionary<ProcessValueId, RegistrationEntry> _processValuesToRead = new(); // needs to live as long as we don't unregister the values in the plc
    
    /// <summary>
    /// Getter-only and never assigned, so both always read as empty strings.
    /// </summary>
    public string LastWriteAction { get; } = string.Empty;
    public string LastError { get; } = string.Empty;
    
    public SimulatedRegisteredValueConnectionService()
    {
        InitSimulationDirectoryIfNotExist();
        // Removing the file at construction means values written by an earlier instance or run do
        // not carry over.
        DeleteStorage(); // clean up "old stuff"
    }
    
    public Task<OperationResult<Nothing>> WriteValues(List<IProcessValue> processValues)
    {
        // Throws ArgumentException when nothing is registered; values are stored under their id
        // whether or not a registration lists them.
        VerifyRegistrationFirst();

        foreach (IProcessValue processValue in processValues)
        {
           WriteProcessValue(_storage, processValue);
        }
        // A single save after the loop writes the whole batch; if an entry throws partway, the
        // earlier ones stay only in memory until a later save.
        Save(_storage, _storageFilePath);
        
        return Task.FromResult(OperationResult<Nothing>.Create(Nothing.Instance(), new List<Issue>()));
    }

    public async Task<OperationResult<Nothing>> WriteValue(IProcessValue processValue)
    {
        VerifyRegistrationFirst();
        WriteProcessValue(_storage, processValue);
        // Each call rewrites the whole file for one value.
        Save(_storage, _storageFilePath);
        return OperationResult<Nothing>.Create(Nothing.Instance(), new List<Issue>());
    }
    
    private void WriteProcessValue(SimulationStorage storage, IProcessValue processValue)
    {
        VerifyRegistrationFirst();
        SimulationStorageEntry entry = Map(processValue.ValueInfo, processValue.Value);
        // Keyed by the id Guid, so a later write replaces the earlier entry; only the string form
        // built by Map is kept.
        storage.Values[processValue.ValueInfo.Id.Guid] = entry;
    }
    
    public async Task<OperationResult<ValueInfo>> GetAllValues()
    {
        VerifyRegistrationFirst();
        // Reloads from disk before reading, replacing any in-memory state.
        _storage = await JsonStorageHandler.LoadAsync<SimulationStorage>(_storageFilePath);
        
        // Merges all registrations; the reload above throws if the file is missing.
        var processValues = GetProcessValues(_storage, _registrations);
        return OperationResult<ValueInfo>.Create(CreateValueInfo(processValues), new List<Issue>());
    }

    public async Task<OperationResult<ValueInfo>> GetValues(ValuesConnectionRegistrationId id)
    {
        VerifyRegistrationFirst();
        // The given registration must be known even when others exist; an unknown id throws before
        // the file is read.
        if(!_registrations.ContainsKey(id))
        {
            throw new ArgumentException($"Cannot execute {nameof(GetValues)}. Please call {nameof(RegisterValues)} first.");
        }
        _storage = await JsonStorageHandler.LoadAsync<SimulationStorage>(_storageFilePath);
        
        var registration = _registrations[id];
        var processValues = GetProcessValues(_storage, registration);
        return OperationResult<ValueInfo>.Create(CreateValueInfo(processValues), new List<Issue>());
    }

    private void VerifyRegistrationFirst()
    {
        if(_registrations.Count <= 0)
        {
            throw new ArgumentException($"Cannot execute {nameof(GetValues)}. Please call {nameof(RegisterValues)} first.");   
        }
    }

    private Dictionary<ProcessValueId, IProcessValue> GetProcessValues(SimulationStorage storage, Dictionary<ValuesConnectionRegistrationId, ValuesConnectionRegistration> registrations)
    {
        var list = new Dictionary<ProcessValueId, IProcessValue>();
        foreach (var (_, registration) in registrations)
        {
            foreach (var (key, value) in GetProcessValues(storage, registration))
            {
                // A value shared by several registrations is added once; later copies are skipped
                // instead of making Add throw.
                if (!list.ContainsKey(key))
                {
                    list.Add(key, value);
                }
            }
        }
        return list; 
    }

    private static Dictionary<ProcessValueId, IProcessValue> GetProcessValues(SimulationStorage storage, ValuesConnectionRegistration registration)
    {
        var list = new Dictionary<ProcessValueId, IProcessValue>();
        foreach (var valueInfo in registration.ValueInfos)
        {
            // Throws KeyNotFoundException if the stored file lacks an entry for a registered
            // value, for example after the file was deleted.
            var value = storage.Values[valueInfo.Id.Guid];
            // Stored values are strings, so they are converted back to the recorded type; the
            // empty-string default of a reference type will fail to convert for most types.
            object csvalue = Convert.ChangeType(value.Value, value.CSharpType);
            // For example, a stored "42" with type int becomes the boxed int 42.
            var processValue = InternalProcessValue.Create(valueInfo, csvalue);
            // Add throws if one registration lists the same value id twice.
            list.Add(valueInfo.Id, processValue);
        }

        return list;
    }

    private ValueInfo CreateValueInfo(Dictionary<ProcessValueId, IProcessValue> processValues)
    {
        // Copies the merged dictionary into an immutable one; its keys are already unique, so
        // AddRange meets no duplicate. Only ProcessValues is set on the result.
        ImmutableDictionary<ProcessValueId, IProcessValue>.Builder builder = ImmutableDictionary.CreateBuilder<ProcessValueId, IProcessValue>();
        builder.AddRange(processValues);
        return new ValueInfo()
        {
            ProcessValues = builder.ToImmutable()
        };
    }

    /// <summary>
    /// The file is deleted and written again from memory; registrations and the in-memory storage
    /// stay.
    /// </summary>
    public void Reconnect()
    {
        DeleteStorage();
        Save(_storage, _storageFilePath);
    }
    
    private static void InitSimulationDirectoryIfNotExist()
    {
        if (!Directory.Exists(_directoryPath))
        {
            Directory.CreateDirectory(_directoryPath);
        }
    }
    
    private static void DeleteStorage()
    {
        // Only the file is removed; the directory stays, and a missing file is not an error.
        if(File.Exists(_storageFilePath))
        {
            File.Delete(_storageFilePath);
        }
    }

    public int CountRegistrations => _registrations.Values.Count;
    /// <summary>
    /// Reports the time of each read, not of any value change.
    /// </summary>
    public DateTimeOffset LastValueChange => DateTimeOffset.Now;

    public Dictionary<ProcessValueId, RegistrationEntry> RegistrationInfo { get => _processValuesToRead; }

    public void RegisterValues(ValuesConnectionRegistration registration)
    {
        // A second registration with a known id is ignored even if its values differ; the first
        // one stays.
        if(_registrations.ContainsKey(registration.Id))
        {
            return;
        }
        
        _registrations[registration.Id] = registration; 
        
        // Reloads the file, or starts empty if it is missing, replacing the in-memory storage
        // before new values are added.
        SimulationStorage? storage = Read(_storageFilePath);
        _storage = storage;
        // Walks every registration, not only the new one, so values of earlier registrations that
        // are missing from the reloaded file get defaults again.
        _storage = RefreshRegistrationsInStorage(_registrations, _storage, _processValuesToRead);
        Save(_storage, _storageFilePath);
    }

    private SimulationStorage RefreshRegistrationsInStorage(Dictionary<ValuesConnectionRegistrationId, ValuesConnectionRegistration> registrations, SimulationStorage storage, Dictionary<ProcessValueId, RegistrationEntry> processValuesToRead)
    {
        foreach (ValuesConnectionRegistration registration in registrations.Values)
        {
            foreach (IProcessValueInfo valueInfo in registration.ValueInfos)
            {
                // Stored values, including ones written since registering, are kept; only missing
                // ids get an entry. Example: register A{x}, write x, then register B{x,y}: x keeps
                // its written value and y is added with its default.
                if(!storage.Values.ContainsKey(valueInfo.Id.Guid))
                {
                    var entry = new RegistrationEntry();
                    entry.ProcessValueInfo = valueInfo;
                    // The count starts at one and is not raised when a later registration shares
                    // the value, because a value already stored skips this branch.
                    entry.CountRegistrations = 1;
                    
                    // A value tracked earlier but missing from storage again, such as after the
                    // file was deleted, keeps its existing tracking entry.
                    processValuesToRead.TryAdd(valueInfo.Id, entry);
                    
                    SimulationStorageEntry mapped = Map(valueInfo, GetDefaultValue(valueInfo.DataType));
                    
                    // Add cannot throw, since the key was just checked as absent.
                    storage.Values.Add(valueInfo.Id.Guid, mapped);
                }
            }
        }

        return storage;
    }

    private SimulationStorageEntry Map(IProcessValueInfo valueInfo, object value)
    {
        // The id Guid serves both as the dictionary key and as the entry's own id. Value is saved
        // via ToString and read back by Convert.ChangeType, so a type must round-trip through its
        // string form.
        return new SimulationStorageEntry()
        {
            Id = new SimulationStorageEntryId(valueInfo.Id.Guid),
            ValueId = valueInfo.Id,
            Name = valueInfo.Name,
            Address = valueInfo.Address.FullPath,
            CSharpType = valueInfo.DataType,
            Value = value.ToString()!
        };
    }

    private string GetDefaultValue(Type dataType)
    {
        // Value types get a real default, e.g. int gives "0", bool gives "False" and decimal gives
        // "0"; strings and other types get an empty string.
        if (dataType.IsValueType)
        {
            return Activator.CreateInstance(dataType)?.ToString() ?? string.Empty;
        }
        
        return string.Empty;
    }

    public bool HasRegistration(ValuesConnectionRegistrationId id)
    {
        return _registrations.ContainsKey(id);
    }
    
    /// <summary>
    /// A value that another registration still uses stays registered; the stored values stay in the
    /// file, as a controller keeps them.
    /// </summary>
    public void UnRegisterValues(ValuesConnectionRegistrationId id)
    {
        // Unknown ids return silently. Removing first means the filter below sees only the
        // remaining registrations; e.g. with A{x,y} and B{y}, removing A drops x from tracking and
        // keeps y.
        if (!_registrations.Remove(id, out var registration))
        {
            return;
        }
        foreach (var valueInfo in registration.ValueInfos.Where(info => !_registrations.Values.Any(other => other.ValueInfos.Any(o => o.Id == info.Id))))
        {
            _processValuesToRead.Remove(valueInfo.Id);
        }
    }

    private void Save(SimulationStorage storage, string filePath)
    {
        // Recreates the directory in case it was removed after construction, so the write does not
        // fail for lack of it.
        if(!Directory.Exists(_directoryPath))
        {
            Directory.CreateDirectory(_directoryPath);
        }
        JsonStorageHandler.Store(storage, filePath);
    }

    private SimulationStorage Read(string filePath)
    {
        // A missing file yields empty storage rather than an error, unlike the read methods, which
        // load without this check.
        return File.Exists(filePath) 
            ? JsonStorageHandler.Load<SimulationStorage>(filePath)
            : new SimulationStorage();
    }

    /// <summary>
    /// Both status checks return true unconditionally in the simulation.
    /// </summary>
    public bool IsReady()
    {
        return true;
    }
    
    public bool IsConnectionActive()
    {
        return true;
    }
    
    /// <summary>
    /// Wraps file access in one static lock shared by all instances and paths, so only one load or
    /// store runs at a time.
    /// </summary>
    private static class JsonStorageHandler
    {
        private static readonly ILog Log = Calsavex.Logging.Log.Create(typeof(JsonStorageHandler));
        private static readonly object LockObject = new object();

        /// <summary>
        /// The work runs synchronously inside the lock and a completed task is returned, since
        /// await cannot appear in a lock block.
        /// </summary>
        public static Task StoreAsync<T>(T jsonObject, string filepath)
        {
            lock (LockObject)
            {
                StoreInternal(jsonObject, filepath);
                return Task.CompletedTask;
            }
        }
        
        /// <summary>
        /// Returns an already completed task, so awaiting callers continue without yielding.
        /// </summary>
        public static Task<T> LoadAsync<T>(string filepath)
        {
            lock (LockObject)
            {
                return Task.FromResult(LoadInternal<T>(filepath));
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
                // Serializes with default settings, then overwrites the whole file as UTF-8 text.
                var data = JsonConvert.SerializeObject(jsonObject);
                File.WriteAllText(filepath, data, System.Text.Encoding.UTF8);
            }
            catch (Exception exception)
            {
                Log.Error($"Cannot store object '{typeof(T)}' to filepath '{filepath}'.", exception);
                // After logging, throw; rethrows the same exception with its stack trace, so
                // callers still see the failure.
                throw;
            }
        }

        private static T LoadInternal<T>(string filepath)
        {
            try
            {
                // TypeNameHandling.None ignores any type metadata in the JSON, so only T decides
                // the type of the result.
                var serializationSettings = new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.None
                };
                // A missing file throws FileNotFoundException here, which is logged and rethrown;
                // file content of null yields null despite T.
                var data = File.ReadAllText(filepath);
                return JsonConvert.DeserializeObject<T>(data, serializationSettings);
            }
            catch (Exception e)
            {
                Log.Error($"Cannot load object '{typeof(T)}' to filepath '{filepath}'.", e);
                throw;
            }
        }
    }
}
