using Calsavex.Serializing.Json;

namespace GarreZa.Controls.GroupedItemsControl.Model;

/// <summary>
/// Typ der dargestellen Items
/// </summary>
[SerializeAsJsonValue]
public enum GroupedItemType
{
    /// <summary>
    /// Die Items sind CheckBox
    /// </summary>
    Item = 10000,

    /// <summary>
    /// Die Items sind Radio Buttons
    /// </summary>
    Group = 20000
}
