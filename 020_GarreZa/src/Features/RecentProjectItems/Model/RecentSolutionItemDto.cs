namespace GarreZa.Features.RecentProjectItems.Model;

/// <summary>
/// One solution the user opened: its file and when it was first and last used.
/// </summary>
public record RecentSolutionItemDto
{
    public RecentSolutionItemId Id { get; init; }

    /// <summary>
    /// The Guid of the solution's configuration, so a renamed or moved solution keeps its entry.
    /// </summary>
    public RecentSolutionItemInstanceId InstanceId { get; init; }

    public string Name { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    /// <summary>
    /// Full path of the solution file.
    /// </summary>
    public string PathInfo { get; init; } = string.Empty;

    public DateTimeOffset CreationTimestamp { get; init; }

    public DateTimeOffset LastModifiedTimestamp { get; init; }
}

/// <summary>
/// A named list of recent solutions.
/// </summary>
public record RecentSolutionItemsCollectionDto
{
    public RecentSolutionItemsCollectionId Id { get; init; }

    public List<RecentSolutionItemDto> Items { get; init; } = new();
}

public static class RecentSolutionItemDefaults
{
    /// <summary>
    /// The list the studio adds every opened solution to.
    /// </summary>
    public static RecentSolutionItemsCollectionId DefaultRecentProjectItems { get; } = new(Guid.Parse("5d2b8c7e-41f0-4a6b-9e3c-8f1a2d4b6c90"));
}
