#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8625
#pragma warning disable CS8618
namespace Bridelor.Project.Storage.Repository.RepositoryCommon;

/// <summary>
/// Each sync method pairs with an async one; T is the type the file content is deserialised into or
/// serialised from.
/// </summary>
internal interface IJsonFileStorageHandler : Calsavex.AppFactory.ISharedService
{
    /// <summary>
    /// Stores a json object at the specified filepath
    /// </summary>
    Task StoreAsync<T>(T jsonObject, string filepath);

    /// <summary>
    /// Fetches the json object specified by the filepath
    /// </summary>
    Task<T> LoadAsync<T>(string filepath);

    /// <summary>
    /// Stores a json object at the specified filepath
    /// </summary>
    void Store<T>(T jsonObject, string filepath);

    /// <summary>
    /// Fetches the json object specified by the filepath
    /// </summary>
    T Load<T>(string filepath);
}
#pragma warning restore CS8618
#pragma warning restore CS8602
#pragma warning restore CS8600
#pragma warning restore CS8625
