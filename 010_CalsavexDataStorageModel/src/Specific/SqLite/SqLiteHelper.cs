using Calsavex.DataStorage.Model.Common;
using Microsoft.Data.Sqlite;

namespace Calsavex.DataStorage.Model.Specific.SqLite;

internal static class SqLiteHelper
{
    /// <summary>
    /// The names of the tables in the database that TargetInfo connects to.
    /// </summary>
    public static List<string> GetTableNamesSqLite(IDataStoringInfo storageInfo)
    {
        using var query = new DbQueryHandler<string>(new SqliteConnection(storageInfo.TargetInfo));
        return query.GetTableNamesSqLite();
    }
}
