/*
 * Declares an empty property set for local connection points, with no properties of its own.
 */
using GarreZa.Pages.Properties.Model;

namespace GarreZa.Driver.DriverEditor.Model;

internal class DriverConnectionPointPropertiesLocal : PropertySetDefinition
{
}
