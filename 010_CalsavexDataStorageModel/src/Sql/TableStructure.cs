namespace Calsavex.DataStorage.Model.Sql;

/// <summary>
/// A table name with the column list and the matching parameter list of an INSERT statement.
/// </summary>
internal class TableStructure
{
    public string Name { get; init; } = string.Empty;
    public string Columns { get; init; } = string.Empty;
    public string Parameters { get; init; } = string.Empty;
}
