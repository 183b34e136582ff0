namespace Calsavex.Shared.Storage;

/// <summary>
/// Contains IDs for well-known item storage types.
/// </summary>
public static class WellKnownItemStorageTypes
{
    /// <summary>
    /// Gets the ID for the "File" item storage type.
    /// </summary>
    public static ItemStorageTypeId File { get; } =
        new ItemStorageTypeId(Guid.Parse("eed08ff0-83ba-42a8-af98-b4d05f96a8b1"));

    /// <summary>
    /// Gets the ID for the "Database" item storage type.
    /// </summary>
    public static ItemStorageTypeId Database { get; } =
        new ItemStorageTypeId(Guid.Parse("7de12b7f-3087-4e26-8296-382f5d07ba88"));
}
