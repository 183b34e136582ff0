using System.Data;
using Dapper;
using Microsoft.Data.Sqlite;

namespace Calsavex.DataStorage.Model.Specific.SqLite;

/// <summary>
/// Runs the statements of one repository on its SQLite connection through Dapper and owns the
/// connection.
/// </summary>
internal class DbQueryHandler<T> : IDisposable
{
    private readonly SqliteConnection _connection;

    public DbQueryHandler(SqliteConnection connection)
    {
        _connection = connection;
    }

    public IDbConnection DbConnection => _connection;

    public List<string> GetTableNamesSqLite() =>
        _connection.Query<string>("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%';").ToList();

    public Task<int> ExecuteAsync(string sql, object? param = null) =>
        _connection.ExecuteAsync(sql, param);

    /// <summary>
    /// Runs the statement once per item, all in one transaction.
    /// </summary>
    public async Task ExecuteAsyncInTransaction(string sql, IEnumerable<T> items)
    {
        if (_connection.State != ConnectionState.Open)
            await _connection.OpenAsync();

        using var transaction = _connection.BeginTransaction();
        await _connection.ExecuteAsync(sql, items, transaction);
        transaction.Commit();
    }

    public Task<IEnumerable<T>> QueryAsync(string sql, object? param = null) =>
        _connection.QueryAsync<T>(sql, param);

    public Task<TResult?> QueryFirstOrDefaultAsync<TResult>(string sql, object? param = null) =>
        _connection.QueryFirstOrDefaultAsync<TResult>(sql, param);

    public void Dispose() => _connection.Dispose();
}
