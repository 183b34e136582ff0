/*
 * Fixed ids for the context menu commands of the solution explorer, one static field per command.
 * Each Guid is parsed once, when the class is first used. The values compare by Guid, so a clicked
 * command can be matched against these fields with ==.
 */
namespace GarreZa.Pages.SolutionExplorer.Model;

/// <summary>
/// The commands of the solution explorer's context menus.
/// </summary>
internal static class WellKnownContextMenuTypes
{
    /// <summary>
    /// Each id is a literal in code, so it is the same in every run. Changing a literal changes
    /// which command matches it.
    /// </summary>
    public static readonly ContextMenuTypeId AddNewItem = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000001"));
    public static readonly ContextMenuTypeId AddNewPlant = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000002"));
    public static readonly ContextMenuTypeId AddNewHwZone = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000003"));
    public static readonly ContextMenuTypeId AddNewSequence = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000004"));
    public static readonly ContextMenuTypeId AddFolder = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000005"));
    public static readonly ContextMenuTypeId AddTxtFile = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000006"));
    /// <summary>
    /// AddDll, AddNuget, AddBridelorFunctionLibrary, AddHmiPage and AddHmiPluginPage are not in
    /// AllAddItems, so code that checks that array does not treat them as ordinary tree additions.
    /// </summary>
    public static readonly ContextMenuTypeId AddDll = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000007"));
    public static readonly ContextMenuTypeId AddNuget = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000008"));
    public static readonly ContextMenuTypeId AddBridelorFunctionLibrary = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000009"));
    public static readonly ContextMenuTypeId AddHmiPage = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-00000000000A"));
    public static readonly ContextMenuTypeId AddHmiPluginPage = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-00000000000B"));
    public static readonly ContextMenuTypeId Import = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-00000000000C"));
    public static readonly ContextMenuTypeId Export = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-00000000000D"));
    public static readonly ContextMenuTypeId Copy = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-00000000000E"));
    public static readonly ContextMenuTypeId Paste = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-00000000000F"));
    public static readonly ContextMenuTypeId Delete = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000010"));
    public static readonly ContextMenuTypeId Rename = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000011"));
    public static readonly ContextMenuTypeId CopyFullPath = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000012"));
    public static readonly ContextMenuTypeId MoveUp = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000013"));
    public static readonly ContextMenuTypeId MoveDown = new(Guid.Parse("3C8E5A10-7B2D-4F61-A0C9-000000000014"));

    /// <summary>
    /// The commands that add an item to the tree; the explorer handles them together.
    /// </summary>
    public static readonly ContextMenuTypeId[] AllAddItems = [AddNewItem, AddNewPlant, AddNewHwZone, AddNewSequence, AddFolder, AddTxtFile];
}
