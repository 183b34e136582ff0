/*
 * Holds the init-only id, type, subtype and destination of an item storage, and gives the debugger
 * a short label.
 */
using System.Diagnostics;


using Calsavex.Shared.Storage;


namespace GarreZa.Project;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
internal sealed class ItemStorageInformation : IItemStorageInformation
{
    public ItemStorageId Id { get; init; }

    public ItemStorageTypeId StorageTypeId { get; init; }

    public ItemStorageSubTypeId StorageSubTypeId { get; init; }

    public string Destination { get; init; }


    private string DebuggerDisplay
    {
        get
        {
            var splitted = this.Destination?.Split('.');
            // With a null Destination the label is a space followed by the id; a destination
            // "a.b.c" gives a label starting with "c".
            var lastPart = splitted?[^1];
            return $"{lastPart} {this.Id}";
        }
    }
}
