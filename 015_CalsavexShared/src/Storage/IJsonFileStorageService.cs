using System.Threading.Tasks;

namespace Calsavex.Shared.Storage;

public interface IJsonFileStorageService
{
#if NET7_0_OR_GREATER
    Task StoreAsync<T>(T jsonObject, string filepath);

    Task<T?> LoadAsync<T>(string filepath);
#endif

    void Store<T>(T jsonObject, string filepath);

    T? Load<T>(string filepath);
}
