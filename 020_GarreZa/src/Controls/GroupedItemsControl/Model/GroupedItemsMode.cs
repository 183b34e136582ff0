namespace GarreZa.Controls.GroupedItemsControl.Model;

/// <summary>
/// Der aktuelle Modus des Controls
/// </summary>
internal enum GroupedItemsMode
{
    /// <summary>
    /// Es kann eine Gruppe bearbeitet werden
    /// </summary>
    Edit = 0,

    /// <summary>
    /// Items von einer Gruppe können ausgewählt werden
    /// </summary>
    Select
}
