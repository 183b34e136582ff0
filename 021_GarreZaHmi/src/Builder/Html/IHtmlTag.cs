/*
 * Describes an HTML tag with a name and a list of nested child tags.
 */
namespace GarreZa.Hmi.Builder.Html;

internal interface IHtmlTag
{
    int Name { get; set; }
    List<IHtmlTag> InnerTags { get; set; }
}
