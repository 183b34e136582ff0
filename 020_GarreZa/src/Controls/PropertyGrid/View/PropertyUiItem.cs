/*
 * Internal class with only an empty parameterless constructor; it holds no state.
 */
using XmlSerialization = System.Xml.Serialization;

namespace GarreZa.Controls.PropertyGrid.View
{
    internal class PropertyUiItem
    {
        public PropertyUiItem()
        {

        }
    }
}
