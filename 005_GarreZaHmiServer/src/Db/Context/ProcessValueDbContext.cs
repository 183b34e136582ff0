/*
 * Each public call opens its own connection through Open and disposes it before returning, so
 * nothing is held between calls. ExecuteCreateHistoryTable has to run for a group before its rows
 * are inserted or read. Insert and read name their columns explicitly, so the table's physical
 * column order does not matter, but the Guid list and the insert string must be in the same order.
 */
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace GarreZa.Hmi.Server.Db.Context
{
    /// <summary>
    /// The history tables in an SQLite file: table History_{group} holds a time stamp (Unix
    /// milliseconds) and one REAL column per value, named by the value's Guid. Column names are
    /// built only from Guids; every value goes in as a parameter. Rows are read newest first.
    /// </summary>
    internal class ProcessValueDbContext : IProcessValueDbContext
    {
        private readonly string _connectionString;

        public ProcessValueDbContext(string databaseFilePath)
        {
            // The builder quotes the file path so that special characters in it cannot break the
            // connection string.
            _connectionString = new SqliteConnectionStringBuilder { DataSource = databaseFilePath }.ToString();
        }

        private static string Table(int groupId) => $"History_{groupId.ToString(CultureInfo.InvariantCulture)}";

        /// <summary>A Guid formatted "N" is 32 hexadecimal digits, so it is safe as a quoted column name.</summary>
        private static string Column(Guid id) => $"\"V{id:N}\"";

        public void ExecuteCreateHistoryTable(int groupId, List<Guid> tableColumns)
        {
            // An empty Guid list gives a table with only the TimeStamp column.
            var columns = string.Concat(tableColumns.Select(id => $", {Column(id)} REAL"));
            // IF NOT EXISTS leaves an existing table unchanged, so columns for Guids added since
            // its creation are added by the steps below.
            Execute($"CREATE TABLE IF NOT EXISTS {Table(groupId)} (TimeStamp INTEGER NOT NULL{columns})");
            var existing = new HashSet<string>();
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = $"SELECT name FROM pragma_table_info('{Table(groupId)}')";
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    existing.Add(reader.GetString(0));
                }
            }
            foreach (var id in tableColumns.Where(id => !existing.Contains($"V{id:N}")))
            {
                Execute($"ALTER TABLE {Table(groupId)} ADD COLUMN {Column(id)} REAL");
            }
        }

        /// <summary>insertData holds the values in column order, separated by ';', in invariant notation.</summary>
        public void ExecuteInsertData(int groupId, List<Guid> tableColumns, string insertData)
        {
            // Extra values beyond the column count are ignored; fewer values than columns throw
            // IndexOutOfRangeException, and text that is not a number throws FormatException from
            // float.Parse.
            var values = insertData.Split(';');
            using var connection = Open();
            using var command = connection.CreateCommand();
            command.CommandText = $"INSERT INTO {Table(groupId)} (TimeStamp{string.Concat(tableColumns.Select(id => ", " + Column(id)))}) " +
                                  $"VALUES ($t{string.Concat(tableColumns.Select((_, i) => $", $v{i}"))})";
            // The time stamp is taken at insert time, not from the caller.
            command.Parameters.AddWithValue("$t", DateTimeOffset.Now.ToUnixTimeMilliseconds());
            for (var i = 0; i < tableColumns.Count; i++)
            {
                command.Parameters.AddWithValue($"$v{i}", float.Parse(values[i], CultureInfo.InvariantCulture));
            }
            command.ExecuteNonQuery();
        }

        public List<(DateTimeOffset DateTimeOffset, float[] Values)> GetProcessValues(int groupId, List<Guid> tableColumns)
        {
            var result = new List<(DateTimeOffset, float[])>();
            using var connection = Open();
            using var command = connection.CreateCommand();
            command.CommandText = $"SELECT TimeStamp{string.Concat(tableColumns.Select(id => ", " + Column(id)))} FROM {Table(groupId)} ORDER BY TimeStamp DESC";
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                // Column 0 is TimeStamp, hence the offset of one; a column added after older rows
                // were written is NULL in those rows and is read as NaN.
                var values = tableColumns.Select((_, i) => reader.IsDBNull(i + 1) ? float.NaN : reader.GetFloat(i + 1)).ToArray();
                result.Add((DateTimeOffset.FromUnixTimeMilliseconds(reader.GetInt64(0)).ToLocalTime(), values));
            }
            return result;
        }

        /// <summary>
        /// The caller owns and disposes the returned open connection.
        /// </summary>
        private SqliteConnection Open()
        {
            var connection = new SqliteConnection(_connectionString);
            connection.Open();
            return connection;
        }

        private void Execute(string sql)
        {
            using var connection = Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }
    }
}
