using Calsavex.Serializing.Json;

namespace GarreZa.Controls.GroupedItemsControl.Model;

/// <summary>
/// Der Typ des GroupedItems Controls
/// </summary>
[SerializeAsJsonValue]
public enum GroupedItemsType
{
    /// <summary>
    /// Es können nur die Gruppen angelegt und gelöscht werden
    /// Items können nur ausgewählt werden
    /// </summary>
    OnlyGroups = 0,

    /// <summary>
    /// Gruppen und Items können angelegt und gelöscht werden
    /// </summary>
    GroupsAndItems = 1
}
