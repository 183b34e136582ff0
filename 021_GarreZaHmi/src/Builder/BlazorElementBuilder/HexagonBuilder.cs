/*
 * Produces the self-closing hexagon component tag, ending in a newline.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal class HexagonBuilder : BaseBuilder
{
    internal string Build()
    {
        return "<HexagonComponent " + _refAssignment + BuildBaseStyleValuesString() + " />\n";
    }
}
