/*
 * Async, disposable contract for EntityBase records keyed by Guid: InitializeStoreAsync,
 * CleanupPufferAsync, single and batch insert, reads by id, current storage or created-at range,
 * update and deletes.
 */
using Calsavex.DataStorage.Model.Sql;

namespace Calsavex.DataStorage.Model.Common
{
    public interface IDataHandler<T> : IDisposable where T : EntityBase
    {
        Task CleanupPufferAsync();
        Task InitializeStoreAsync();

        Task<Guid> InsertAsync(T entity);

        Task InsertAsync(IEnumerable<T> entities);
        Task<T> GetByIdAsync(Guid id);
        Task<IReadOnlyList<T>> GetAllCurrentStorageAsync();
        Task<IReadOnlyList<T>> GetByCreatedAtRangeAsync(DateTimeOffset from, DateTimeOffset to);
        Task<int> UpdateAsync(T entity);
        Task<int> DeleteAsync(Guid id);
        Task DeleteAllAsync();
    }
}
