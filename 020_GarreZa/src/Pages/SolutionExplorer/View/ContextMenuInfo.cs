/*
 * Holds the chosen menu command and the tree item the menu was opened on, for the click callback,
 * and can write both into one diagnostic string.
 */
namespace GarreZa.Pages.SolutionExplorer.View;

using Model;

using System.Text;

internal class ContextMenuInfo
{
    public ContextMenuTypeId TypeId { get; init; }
    public TreeViewItemInfo SourceItemInfo { get; init; }

    /// <summary>
    /// The constructor is private, so Create is the only way to get an instance, and the init-only
    /// properties stay fixed after that.
    /// </summary>
    private ContextMenuInfo(ContextMenuTypeId typeId, TreeViewItemInfo sourceItemInfo)
    {
        this.TypeId = typeId;
        this.SourceItemInfo = sourceItemInfo;
    }

    public static ContextMenuInfo Create(ContextMenuTypeId typeId, TreeViewItemInfo sourceItemInfo)
    {
        return new ContextMenuInfo(typeId, sourceItemInfo);
    }


    /// <summary>
    /// Concatenates TypeId with the source item's Id, InstanceId, TypeId and Name into a single
    /// line without breaks.
    /// </summary>
    public string ToInfoString()
    {
        StringBuilder sb = new();
        sb.Append("ContextMenuInfo:")
          .Append("ContextMenuTypeId:")
          .Append($"{TypeId.ToString()};")
           .Append("TreeViewItemInfo:")
           .Append("Id = ")
            .Append($"{SourceItemInfo.Id};")
           .Append("InstanceId = ")
            .Append($"{SourceItemInfo.InstanceId}")
           .Append("ContextMenuInfo")
            .Append("TypeId = ")
            .Append($"{SourceItemInfo.TypeId};")
            .Append("Name = ")
            .Append($"{SourceItemInfo.Name};");

        return sb.ToString();
    }
}
