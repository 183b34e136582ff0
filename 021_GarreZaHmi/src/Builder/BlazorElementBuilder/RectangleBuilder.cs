/*
 * Produces the self-closing rectangle component tag, ending in a newline.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal class RectangleBuilder : BaseBuilder
{
    internal string Build()
    {
        return "<RectangleComponent " + _refAssignment + BuildBaseStyleValuesString() + " />\n";
    }
}
