using System.Data;
using System.Globalization;
using Dapper;

namespace Calsavex.DataStorage.Model.Specific.SqLite;

/// <summary>
/// SQLite hands a Guid back as a blob (or text) and a DateTimeOffset as text, which Dapper cannot
/// map to the entity's properties by itself. Parameters are left to Microsoft.Data.Sqlite.
/// </summary>
internal static class DapperTypeHandlerBootstrap
{
    private static readonly GuidHandler GuidTypeHandler = new();
    private static readonly DateTimeOffsetHandler DateTimeOffsetTypeHandler = new();

    /// <summary>
    /// Every entity T carries a Guid key and a DateTimeOffset; registering the same handlers again
    /// changes nothing.
    /// </summary>
    public static void Register<T>()
    {
        SqlMapper.AddTypeHandler(GuidTypeHandler);
        SqlMapper.AddTypeHandler(DateTimeOffsetTypeHandler);
    }

    private sealed class GuidHandler : SqlMapper.TypeHandler<Guid>
    {
        public override void SetValue(IDbDataParameter parameter, Guid value) => parameter.Value = value;

        public override Guid Parse(object value) =>
            value is byte[] bytes ? new Guid(bytes) : Guid.Parse((string)value);
    }

    private sealed class DateTimeOffsetHandler : SqlMapper.TypeHandler<DateTimeOffset>
    {
        public override void SetValue(IDbDataParameter parameter, DateTimeOffset value) => parameter.Value = value;

        public override DateTimeOffset Parse(object value) =>
            DateTimeOffset.Parse((string)value, CultureInfo.InvariantCulture);
    }
}
