/*
 * Implements the JSON storage contract by handing each call to the static JsonStorageHandler,
 * logging any failure and rethrowing it as a StorageException whose message names the path and
 * target type. The four members are explicit interface implementations, so they can be reached
 * only through an IJsonFileStorageHandler reference, not through a JsonFileStorageHandler
 * variable. Store and load keep the same catch ladder in their blocking and async forms, so a
 * change to one should be mirrored in the other.
 */
using Calsavex.AppFactory.Common;
using Calsavex.Logging;

namespace Calsavex.Shared.Storage.FileStorage
{
    [TransientRegistration( typeof( IJsonFileStorageHandler ) )]
    public partial class JsonFileStorageHandler : IJsonFileStorageHandler
    {
        /// <summary>
        /// The await sits inside the try, so both an exception thrown during the call and a faulted
        /// returned task reach the catches below; the original exception is kept as the inner
        /// exception.
        /// </summary>
        async Task IJsonFileStorageHandler.StoreAsync<T>( T jsonObject, string filepath )
        {
            try
            {
                await JsonStorageHandler.StoreAsync( jsonObject, filepath );
            }
            catch ( ArgumentNullException ex )
            {
                // A null filepath makes the file write throw ArgumentNullException and lands here;
                // a null jsonObject does not, because Json.NET serializes it to the text null.
                var message = $"An important parameter of type '{typeof(T).Name}' return null.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( FileNotFoundException ex )
            {
                // A missing directory raises DirectoryNotFoundException, which is not a
                // FileNotFoundException, so it falls through to the general catch instead of this
                // one.
                var message =
                    $"Cannot store json object to filepath '{filepath}' of type '{typeof(T).Name}', since the file given does not exists.";
                Log.Error( message, ex );

                throw new StorageException( message, ex );
            }
            catch ( PathTooLongException ex )
            {
                var message =
                    $"Cannot store json object to filepath '{filepath}' of type '{typeof(T).Name}', since the length of the given file is over over the system limit.";
                Log.Error( message, ex );

                throw new StorageException( message, ex );
            }
            catch ( Exception ex )
            {
                // Catches run top to bottom, and this general one must stay last; a catch for a
                // narrower type placed after it could never be reached and does not compile.
                var message =
                    $"Cannot store json object to filepath '{filepath}' of type '{typeof(T).Name}'.";
                Log.Error( message, ex );

                throw new StorageException( message, ex );
            }
        }

        /// <summary>
        /// Mirrors StoreAsync for reading: the delegated call deserializes with type-name handling
        /// off and returns a completed task, and any failure is rethrown as StorageException.
        /// </summary>
        async Task<T> IJsonFileStorageHandler.LoadAsync<T>( string filepath )
        {
            try
            {
                return await JsonStorageHandler.LoadAsync<T>( filepath );
            }
            catch ( NotSupportedException ex )
            {
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}', since conversion is not allow for that case.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( FileNotFoundException ex )
            {
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}', since the file given does not exists.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( PathTooLongException ex )
            {
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}', since the length of the given file is over over the system limit.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( Exception ex )
            {
                // Malformed JSON surfaces as a Json.NET reader or serialization exception, neither
                // of which matches the narrower catches, so it ends here.
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}'.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
        }
        /// <summary>
        /// Blocking counterpart of StoreAsync with the same catches; the delegated call holds a
        /// static lock, shared with the load and async paths, around the write, so concurrent
        /// stores through any instance run one at a time.
        /// </summary>
        void IJsonFileStorageHandler.Store<T>( T jsonObject, string filepath)
        {
            try
            {
                JsonStorageHandler.Store( jsonObject, filepath );
            }
            catch ( ArgumentNullException ex )
            {
                var message = $"An important parameter of type '{typeof(T).Name}' return null.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( FileNotFoundException ex )
            {
                var message =
                    $"Cannot store json object to filepath '{filepath}' of type '{typeof(T).Name}', since the file given does not exists.";
                Log.Error( message, ex );

                throw new StorageException( message, ex );
            }
            catch ( PathTooLongException ex )
            {
                var message =
                    $"Cannot store json object to filepath '{filepath}' of type '{typeof(T).Name}', since the length of the given file is over over the system limit.";
                Log.Error( message, ex );

                throw new StorageException( message, ex );
            }
            catch ( Exception ex )
            {
                var message =
                    $"Cannot store json object to filepath '{filepath}' of type '{typeof(T).Name}'.";
                Log.Error( message, ex );

                throw new StorageException( message, ex );
            }
        }

        /// <summary>
        /// Blocking load; the same static lock serializes it against stores, so a reader never sees
        /// a file half written by another call through this handler.
        /// </summary>
        T IJsonFileStorageHandler.Load<T>( string filepath )
        {
            try
            {
                return JsonStorageHandler.Load<T>( filepath );
            }
            catch ( NotSupportedException ex )
            {
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}', since conversion is not allow for that case.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( FileNotFoundException ex )
            {
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}', since the file given does not exists.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( PathTooLongException ex )
            {
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}', since the length of the given file is over over the system limit.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
            catch ( Exception ex )
            {
                var message =
                    $"Cannot load json object from filepath '{filepath}' to an object of type '{typeof(T).Name}'.";
                Log.Error( message, ex );
                throw new StorageException( message, ex );
            }
        }
    }
}
