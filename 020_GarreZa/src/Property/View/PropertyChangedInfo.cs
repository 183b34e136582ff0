/*
 * Holds a changed property's ID set, its old and new values, and the source property name.
 */
using GarreZa.Property.Model;

namespace GarreZa.Property.View;

internal class PropertyChangedInfo
{
    public PropertyIdSet PropertyContent { get; internal set; }

    public object OldValue { get; internal set; }

    public object NewValue { get; internal set; }

    public string SourcePropertyName { get; internal set; }
}
