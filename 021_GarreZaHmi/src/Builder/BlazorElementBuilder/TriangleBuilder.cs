/*
 * Produces the self-closing triangle component tag, ending in a newline.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal class TriangleBuilder : BaseBuilder
{
    internal string Build()
    {
        return "<TriangleComponent " + _refAssignment + BuildBaseStyleValuesString() + " />\n";
    }
}
