/*
 * Saves objects as JSON files and reads them back, in blocking and task-returning forms.
 */
using Calsavex.AppFactory;

namespace Calsavex.Shared.Storage
{
    #nullable enable
    public interface IJsonFileStorageHandler: ICoreService
    {
       Task StoreAsync<T>(T jsonObject, string filepath);
       Task<T> LoadAsync<T>(string filepath);
       void Store<T>( T jsonObject, string filepath);
       T Load<T>( string filepath);
    }
}
