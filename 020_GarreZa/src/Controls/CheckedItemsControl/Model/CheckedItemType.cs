/*
 * Marks an entry as a single item or a group, with values spaced by 1000.
 */
using Calsavex.Serializing.Json;

namespace GarreZa.Controls.CheckedItemsControl.Model;

[SerializeAsJsonValue]
public enum CheckedItemType : int
{
    Item = 1000,
    Group = 2000
}
