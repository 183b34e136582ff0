using GarreZa.Controls.PropertyGrid;

namespace GarreZa.Controls.PropertyGrid.Editor
{
    /// <summary>
    /// Interface für Kontrol, welche Properties editieren sollen.
    /// </summary>
    public interface IPropertyEditor
    {
        /// <summary>
        /// DatenElement, welches bearbeitet werden soll.
        /// </summary>
        PropertyItem Item { get; set; }
    }
}
