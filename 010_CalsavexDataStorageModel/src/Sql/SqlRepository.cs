/*
 * Stores entities of T in SQLite tables whose names StorageHelper derives from the storage info
 * and a timestamp, so rows are spread over several tables by creation time. The constructor
 * reflects once over public read/write properties to build the column list, the parameter list and
 * the [Key] property that every statement reuses. Each public operation first runs HandleStorage,
 * which creates the table for the current local time. Inserts and updates then pick a table from
 * CreatedAt, while lookups and deletes by id scan every matching table. One query handler is
 * created lazily and shared, and members that dereference _queryHandler directly rely on an
 * earlier call having set it.
 */
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Reflection;
using Microsoft.Data.Sqlite;
using Calsavex.DataStorage.Model.Common;
using Calsavex.DataStorage.Model.Specific.SqLite;

namespace Calsavex.DataStorage.Model.Sql;

/// <summary>
/// Generic typed repository with automatic table creation.
/// </summary>
/// <typeparam name="T">Entity type implementing <see cref="EntityBase"/></typeparam>
internal class SqlRepository<T> : IDataHandler<T> where T : EntityBase, new()
{
    private readonly IDataStoringInfo _storageInfo;
    private string _columns = null!;
    private string _parameters = null!;
    private readonly PropertyInfo _keyProperty;
    private readonly IReadOnlyList<PropertyInfo> _allProperties;
    private readonly IReadOnlyList<PropertyInfo> _nonKeyProperties;
    /// <summary>
    /// Null until CreateQueryHandler or Set runs; once set, it is reused for every later statement.
    /// </summary>
    private DbQueryHandler<T>? _queryHandler;

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlRepository{T}"/> class.
    /// </summary>
    /// <param name="storageInfo">Sqlite database info.</param>
    public SqlRepository(IDataStoringInfo storageInfo)
    {
        DapperTypeHandlerBootstrap.Register<T>();
        _storageInfo = storageInfo;

        var type = typeof(T);

        // Cache properties
        _allProperties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite)
            .ToList();

        // Both lists follow the same property order, so INSERT columns and @-parameters line up by
        // position; properties Id, CreatedAt and Name give "Id, CreatedAt, Name" and "@Id,
        // @CreatedAt, @Name".
        _columns = string.Join(", ", _allProperties.Select(p => p.Name));
        _parameters = string.Join(", ", _allProperties.Select(p => "@" + p.Name));

        // Only the first [Key] property counts, and a type without one fails here at construction
        // rather than at the first query.
        _keyProperty = _allProperties.FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>() != null)
                       ?? throw new InvalidOperationException(type.Name + " must have a [Key] property.");

        // Non-key properties are selected by name and used only for the SET clause in UpdateAsync.
        _nonKeyProperties = _allProperties.Where(p => p.Name != _keyProperty.Name).ToList();
    }

    /// <summary>
    /// The name depends on the local time of the call, so two calls can name different tables.
    /// </summary>
    internal string GetCurrentTableName() =>
        StorageHelper.GetStorageItemName(_storageInfo, DateTimeOffset.Now);

    internal void Set(DbQueryHandler<T> dbQueryHandler)
    {
        _queryHandler = dbQueryHandler;
    }

    internal IDbConnection DbConnection
    {
        get { return _queryHandler!.DbConnection; }
    }

    /// <summary>
    /// Returns the cached handler if there is one; otherwise it opens a SqliteConnection from
    /// TargetInfo and caches it through Set. Any storage type other than SqLite throws.
    /// </summary>
    private DbQueryHandler<T> CreateQueryHandler()
    {
        if (_queryHandler != null)
            return _queryHandler;

        if (_storageInfo.Typ == StorageType.SqLite)
        {
            var handler = new DbQueryHandler<T>(new SqliteConnection(_storageInfo.TargetInfo));
            Set(handler);
            return handler;
        }

        throw new ArgumentException($"Database connection type '{_storageInfo.Typ}' not supported for {nameof(SqlRepository<T>)}");
    }

    /// <summary>
    /// Initializes the current storage table, using the current local time for the table name.
    /// </summary>
    public async Task InitializeStoreAsync()
    {
        var tableName = StorageHelper.GetStorageItemName(_storageInfo, DateTimeOffset.Now);
        await InitializeStoreAsync(tableName);
    }

    /// <summary>
    /// Builds one column per cached property, for example "Id &lt;mapped type&gt; PRIMARY KEY NOT
    /// NULL" for a Guid key. Because of IF NOT EXISTS, an existing table is left exactly as it is,
    /// even if T has since gained properties.
    /// </summary>
    public async Task InitializeStoreAsync(string tableName)
    {
        var columnDefinitions = new List<string>();

        foreach (var prop in _allProperties)
        {
            var columnName = prop.Name;
            var sqliteType = prop.PropertyType.MapToSqLiteType();
            bool isKey = prop == _keyProperty;

            string columnDef = $"{columnName} {sqliteType}";

            if (isKey)
                columnDef += " PRIMARY KEY";

            if (!IsNullable(prop))
                columnDef += " NOT NULL";

            columnDefinitions.Add(columnDef);
        }

        var sql = $@"
                CREATE TABLE IF NOT EXISTS {tableName} (
                    {string.Join(",\n    ", columnDefinitions)}
                );
                ";

        await CreateQueryHandler().ExecuteAsync(sql);
    }

    /// <summary>
    /// Reference types count as nullable whatever their annotation, so string and string? both
    /// allow NULL; int gets NOT NULL and int? does not.
    /// </summary>
    private static bool IsNullable(PropertyInfo prop)
    {
        if (!prop.PropertyType.IsValueType)
            return true;

        return Nullable.GetUnderlyingType(prop.PropertyType) != null;
    }

    /// <summary>
    /// Drops each table that StorageHelper.GetExistingStorageItemsOutsidePuffer reports for this
    /// storage; the tables are dropped one statement at a time.
    /// </summary>
    public async Task CleanupPufferAsync()
    {
        var toBeDeletedTables = StorageHelper.GetExistingStorageItemsOutsidePuffer<T>(_storageInfo, CreateQueryHandler());
        foreach (var item in toBeDeletedTables)
        {
            var command = $"DROP TABLE IF EXISTS {item};";
            await CreateQueryHandler().ExecuteAsync(command);
        }
    }

    /// <summary>
    /// Returns the entity's Id, generating a new Guid when it is empty.
    /// </summary>
    public async Task<Guid> InsertAsync(T entity)
    {
        await HandleStorage();

        if (entity.Id == Guid.Empty)
            entity.Id = Guid.NewGuid();

        var currentTable = GetCurrentTableName();

        // An entity that already has a CreatedAt goes into the table for that time, which may be
        // older than the current one.
        if (entity.CreatedAt != default)
            currentTable = StorageHelper.GetStorageItemName(_storageInfo, entity.CreatedAt);

        // CreatedAt is stamped only after the table has been chosen, so an unset value sends the
        // row to the current-time table.
        if (entity.CreatedAt == default)
            entity.CreatedAt = DateTimeOffset.Now;

        // Ensures the chosen table exists, since HandleStorage only created the current-time one.
        await InitializeStoreAsync(currentTable);
        var op = new TableStructure { Name = currentTable, Columns = _columns, Parameters = _parameters };
        return await InsertItem(op, entity);
    }

    /// <summary>
    /// HandleStorage runs before the null check, so the current table is created even when entities
    /// is null.
    /// </summary>
    public async Task InsertAsync(IEnumerable<T> entities)
    {
        await HandleStorage();

        if (entities == null)
            throw new ArgumentNullException(nameof(entities));

        var entityList = entities.ToList();
        if (entityList.Count == 0)
            return;

        var currentTable = GetCurrentTableName();
        var otherEntries = new Dictionary<string, List<T>>();
        var mainTableEntities = new List<T>();

        foreach (var entry in entityList)
        {
            if (entry.Id == Guid.Empty)
                entry.Id = Guid.NewGuid();

            // Entities without a CreatedAt join the current table's group, and unlike the
            // single-item overload their CreatedAt is left at its default.
            if (entry.CreatedAt != default)
            {
                var entryStorageTable = StorageHelper.GetStorageItemName(_storageInfo, entry.CreatedAt);

                if (currentTable.Equals(entryStorageTable))
                    mainTableEntities.Add(entry);
                else
                {
                    // Groups the remaining entities by target table, for example two rows from one
                    // earlier period produce one key with a two-item list.
                    if (!otherEntries.ContainsKey(entryStorageTable))
                        otherEntries.Add(entryStorageTable, []);

                    otherEntries[entryStorageTable].Add(entry);
                }
            }
            else
            {
                mainTableEntities.Add(entry);
            }
        }

        var mainNode = new TableStructure
        {
            Name = currentTable,
            Columns = _columns,
            Parameters = _parameters
        };

        // The current table already exists through HandleStorage, so only the other tables are
        // initialized below.
        await InsertList(mainNode, mainTableEntities);

        foreach (var entry in otherEntries)
        {
            var offStorage = new TableStructure
            {
                Name = entry.Key,
                Columns = _columns,
                Parameters = _parameters
            };
            //Initialize store first.
            await InitializeStoreAsync(entry.Key);
            await InsertList(offStorage, entry.Value);
        }
    }

    /// <summary>
    /// Tables are searched in the order FindStorages yields them, and the first row found is
    /// returned; null means no table held the id.
    /// </summary>
    public async Task<T?> GetByIdAsync(Guid id)
    {
        await HandleStorage();
        var tableNames = FindStorages();
        foreach (var tableName in tableNames)
        {
            var sql = $@"
                    SELECT {_columns}
                    FROM {tableName}
                    WHERE {_keyProperty.Name} = @Id;
                    ";
            var result = await CreateQueryHandler().QueryFirstOrDefaultAsync<T?>(sql, new { Id = id });
            if (result != null)
                return result;
        }
        return null;
    }

    /// <summary>
    /// Reads only the table for the current time, ordered by CreatedAt.
    /// </summary>
    public async Task<IReadOnlyList<T>> GetAllCurrentStorageAsync()
    {
        await HandleStorage();
        var storageName = GetCurrentTableName();
        var sql = $@"
            SELECT {_columns}
            FROM {storageName}
            ORDER BY CreatedAt;
            ";
        var result = await CreateQueryHandler().QueryAsync(sql);
        return result.ToList();
    }

    public async Task<IReadOnlyList<T>> GetByCreatedAtRangeAsync(
        DateTimeOffset from,
        DateTimeOffset to)
    {
        await HandleStorage();
        // GetByCreatedAtRangeAsync may use _queryHandler directly because HandleStorage has just
        // created it.
        var storageNames = StorageHelper.GetExistingDbItemsByNameFromRange<T>(_storageInfo, _queryHandler!, from, to);
        var result = new List<T>();
        foreach (var dbName in storageNames)
        {
            var tableStruct = new TableStructure { Name = dbName, Columns = _columns, Parameters = _parameters };
            // Rows are ordered within each table only, and the overall list follows the order of
            // storageNames.
            var items = await SelectItems(tableStruct, from, to);
            result.AddRange(items);
        }
        return result.ToList();
    }

    /// <summary>
    /// SET covers every non-key column, CreatedAt included, and all values are bound from the
    /// entity by property name.
    /// </summary>
    public async Task<int> UpdateAsync(T entity)
    {
        await HandleStorage();
        var setClause = string.Join(", ",
            _nonKeyProperties.Select(p => $"{p.Name} = @{p.Name}"));

        // The table is chosen from entity.CreatedAt, so a CreatedAt that names another table than
        // the row's own updates nothing and returns 0.
        var storageName = StorageHelper.GetStorageItemName(_storageInfo, entity.CreatedAt);
        var sql = $@"
            UPDATE {storageName}
            SET {setClause}
            WHERE {_keyProperty.Name} = @{_keyProperty.Name};
            ";

        var rowsAffected = await CreateQueryHandler().ExecuteAsync(sql, entity);
        return rowsAffected;
    }

    /// <summary>
    /// Stops at the first table where the delete removed rows and returns that count; 0 means the
    /// id was not found.
    /// </summary>
    public async Task<int> DeleteAsync(Guid id)
    {
        await HandleStorage();
        var tableNames = FindStorages();
        //check storage for deletion.
        foreach (var tableName in tableNames)
        {
            var rowsAffected = await ExecuteDeleteById(tableName, _keyProperty.Name, id);
            if (rowsAffected > 0)
                return rowsAffected;
        }
        return 0;
    }

    /// <summary>
    /// Depends on _queryHandler already being set, as every public caller ensures through
    /// HandleStorage.
    /// </summary>
    internal IEnumerable<string> FindStorages()
    {
        var tableList = GetTableNames();
        // Only the tables named StorageItemName, optionally followed by a date suffix, are
        // included.
        var tableNames = tableList.Where(item => StorageHelper.IsStorageOfItem(_storageInfo, item));
        return tableNames;
    }

    /// <summary>
    /// Empties every matching table but keeps the tables themselves.
    /// </summary>
    public async Task DeleteAllAsync()
    {
        await HandleStorage();

        var tableNames = FindStorages();

        //check storage for deletion.
        foreach (var tableName in tableNames)
        {
            var command = $"DELETE FROM {tableName};";
            await CreateQueryHandler().ExecuteAsync(command);
        }
    }

    private async Task<int> ExecuteDeleteById(string tableName, string keyName, Guid id)
    {

        var sql = $@"
            DELETE FROM {tableName}
            WHERE {keyName} = @Id;
            ";

        return await CreateQueryHandler().ExecuteAsync(sql, new { Id = id });
    }

    /// <summary>
    /// Values are bound from the entity's properties by the @-names in Parameters.
    /// </summary>
    private async Task<Guid> InsertItem(TableStructure tableStruct, T entity)
    {
        var sql = $@"
            INSERT INTO {tableStruct.Name} ({tableStruct.Columns})
            VALUES ({tableStruct.Parameters});
            ";

        _ = await CreateQueryHandler().ExecuteAsync(sql, entity);

        return entity.Id;
    }

    /// <summary>
    /// An empty group returns without touching the database; otherwise the whole list goes to
    /// ExecuteAsyncInTransaction with one statement.
    /// </summary>
    private async Task InsertList(TableStructure tableStructure, List<T> entityList)
    {
        if (entityList.Count == 0)
            return;

        var sql = $@"
            INSERT INTO {tableStructure.Name} ({tableStructure.Columns})
            VALUES ({tableStructure.Parameters});
            ";

        await CreateQueryHandler().ExecuteAsyncInTransaction(sql, entityList);
    }

    private async Task<IEnumerable<T>> SelectItems(TableStructure tableStructure, DateTimeOffset from, DateTimeOffset to)
    {
        // Both bounds are inclusive, so a row created exactly at from or at to is included.
        var sql = $@"

            SELECT {tableStructure.Columns}
            FROM {tableStructure.Name}
            WHERE CreatedAt >= @From
              AND CreatedAt <= @To
            ORDER BY CreatedAt;
            ";

        return await CreateQueryHandler().QueryAsync(sql, new { From = from, To = to });
    }

    /// <summary>
    /// Creates the current table and, through CreateQueryHandler, the shared handler, which is why
    /// every public operation calls it first.
    /// </summary>
    private async Task HandleStorage()
    {
        var tableName = GetCurrentTableName();
        await InitializeStoreAsync(tableName);
    }

    /// <summary>
    /// Throws if no handler has been created or set yet.
    /// </summary>
    internal List<string> GetTableNames() =>
        _queryHandler!.GetTableNamesSqLite();

    /// <summary>
    /// Does nothing when no handler was ever created.
    /// </summary>
    public void Dispose()
    {
        _queryHandler?.Dispose();
    }
}
