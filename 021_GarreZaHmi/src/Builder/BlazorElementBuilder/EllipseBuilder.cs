/*
 * Produces the self-closing ellipse component tag, ending in a newline.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal class EllipseBuilder : BaseBuilder
{
    internal string Build()
    {
        return "<EllipseComponent " + _refAssignment + BuildBaseStyleValuesString() + " />\n";
    }
}
