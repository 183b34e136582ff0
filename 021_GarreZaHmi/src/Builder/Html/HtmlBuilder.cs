/*
 * Declares an HTML builder type that has no members.
 */
namespace GarreZa.Hmi.Builder.Html;

internal class HtmlBuilder
{
}
