/*
 * Declares a shared service that stores and loads objects of any type as JSON files, with
 * synchronous and asynchronous variants.
 */
using System.Threading.Tasks;
using Calsavex.AppFactory;

namespace GarreZa.Project.Storage.Repository
{
    internal interface IJsonFileStorageHandler : ISharedService
    {
        Task StoreAsync<T>(T jsonObject, string filepath);

        Task<T> LoadAsync<T>(string filepath);

        void Store<T>(T jsonObject, string filepath);

        T Load<T>(string filepath);
    }
}
