using System.Text;
using Newtonsoft.Json;
using Calsavex.Logging;

namespace Calsavex.Shared.Storage.FileStorage
{
    #nullable enable
    /// <summary>
    /// One static lock covers all reads and writes of every file, so two repositories never touch
    /// files at the same time, even different files.
    /// </summary>
    internal static class JsonStorageHandler
    {
        private static readonly ILog Log = Logging .Log.Create(typeof(JsonStorageHandler));
        private static readonly object LockObject = new object();

        /// <summary>
        /// Stores the object to an json file.
        /// </summary>
        /// <param name="jsonObject">Object to json</param>
        /// <param name="filepath">Absolute path to the json file.</param>
        public static Task StoreAsync<T>(T jsonObject, string filepath)
        {
            // The async variants run synchronously under the lock and return completed tasks,
            // because a lock cannot span an await.
            lock (LockObject)
            {
                StoreInternal( jsonObject, filepath );
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Loads the object from an json file.
        /// </summary>
        /// <param name="filepath">Absolute path to the file to the json object.</param>
        public static Task< T > LoadAsync<T>(string filepath)
        {
            lock (LockObject)
            {
                var value = LoadInternal< T >(filepath);

                return Task.FromResult(value);
            }
        }

        public static void Store<T>(T jsonObject, string filepath)
        {
            lock ( LockObject )
            {
                StoreInternal( jsonObject, filepath );
            }
        }

        public static T Load<T>(string filepath)
        {
            lock (LockObject)
            {
                return LoadInternal<T>(filepath);
            }
        }

        /// <summary>
        /// Stores the object to an json file.
        /// </summary>
        /// <param name="jsonObject">Object to json</param>
        /// <param name="filepath">Absolute path to the json file.</param>
        private static void StoreInternal<T>(T jsonObject, string filepath)
        {
            try
            {
                var jsonText = JsonConvert.SerializeObject( jsonObject );
                File.WriteAllText( filepath, jsonText, Encoding.UTF8 );
            }
            catch ( Exception ex)
            {
                // The exception is logged and rethrown unchanged; the wrapping into
                // StorageException happens in JsonFileStorageHandler.
                Log.Error($"Cannot store object '{typeof(T)}' to filepath '{filepath}'.", ex);
                throw;
            }
        }

        /// <summary>
        /// Loads the object from an json file.
        /// </summary>
        /// <param name="filepath">Absolute path to the file to the json object.</param>
        private static T LoadInternal<T>(string filepath)
        {
            try
            {
                // TypeNameHandling None ignores type names in the file, so only the requested type
                // T is ever created.
                var jsonSaveSettings =
                    new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
                // An empty or whitespace-only file makes DeserializeObject return the default of T
                // instead of throwing.
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(filepath), jsonSaveSettings);
            }
            catch ( Exception ex)
            {
                // Loading errors are logged here and again by the caller wrapper before they are
                // rethrown.
                Log.Error($"Cannot load object '{typeof(T)}' to filepath '{filepath}'.", ex);
                throw;
            }
        }
    }
}
