/*
 * Lets a property-grid editor read or be given its bound PropertyItem.
 */
namespace GarreZa.Controls.PropertyGrid;

public interface IPropertyEditor
{
    PropertyItem Item { get; set; }
}
