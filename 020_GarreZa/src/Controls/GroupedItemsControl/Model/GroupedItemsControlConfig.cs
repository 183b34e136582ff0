namespace GarreZa.Controls.GroupedItemsControl.Model;

/// <summary>
/// What a <see cref="View.GroupedItemsControl"/> shows and offers.
/// </summary>
internal class GroupedItemsControlConfig
{
    public GroupedItemsMode Mode { get; private init; } = GroupedItemsMode.Edit;

    public GroupedItemsType Type { get; private init; } = GroupedItemsType.GroupsAndItems;

    /// <summary>
    /// The deepest level at which groups may get subgroups; zero or less sets no limit on the add button.
    /// </summary>
    public int MaxDepth { get; private init; }

    public bool AddEnabled { get; private init; } = true;

    public bool RenameEnabled { get; private init; } = true;

    public bool DeleteEnabled { get; private init; } = true;

    public bool CopyEnabled { get; private init; } = true;

    public bool PasteEnabled { get; private init; } = true;

    /// <summary>
    /// Groups and items, every command offered.
    /// </summary>
    public static GroupedItemsControlConfig Default() => new();

    /// <summary>
    /// Only groups, which may hold subgroups down to the given level.
    /// </summary>
    public static GroupedItemsControlConfig OnlyGroups(int recGrpIdx) =>
        new() { Type = GroupedItemsType.OnlyGroups, MaxDepth = recGrpIdx, CopyEnabled = false, PasteEnabled = false };

    public static GroupedItemsControlConfig WithoutCopyPaste() => new() { CopyEnabled = false, PasteEnabled = false };

    /// <summary>
    /// Items are only picked: no command changes them.
    /// </summary>
    public static GroupedItemsControlConfig SelectMode() =>
        new() { Mode = GroupedItemsMode.Select, AddEnabled = false, RenameEnabled = false, DeleteEnabled = false, CopyEnabled = false, PasteEnabled = false };
}
