/*
 * Gives the static JsonStorageHandler an instance form, so code can depend on
 * IJsonFileStorageHandler and resolve it from the service container.
 */
namespace Bridelor.Project.Storage.Repository.RepositoryCommon;

internal class JsonFileStorageHandler: IJsonFileStorageHandler
{
    public T Load<T>(string filepath) => JsonStorageHandler.Load<T>(filepath);

    public Task<T> LoadAsync<T>(string filepath) => JsonStorageHandler.LoadAsync<T>(filepath);

    public void Store<T>(T jsonObject, string filepath) => JsonStorageHandler.Store(jsonObject, filepath);

    public Task StoreAsync<T>(T jsonObject, string filepath) => JsonStorageHandler.StoreAsync(jsonObject, filepath);
}
