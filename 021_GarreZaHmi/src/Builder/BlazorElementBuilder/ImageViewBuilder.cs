/*
 * Produces the image view component tag with Path and AlternateText attributes. Each attribute
 * starts on a new CRLF line and passes through TextToHtmlValue before it is inserted.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal class ImageViewBuilder: BaseBuilder
{
    private string _path;
    private string _alternateText;
    
    internal void SetPath(string path)
    {
        _path = path;
    }
    
    private string GetPathString()
    {
        return "\r\nPath=\"" + TextToHtmlValue(_path) + "\"";
    }
    
    internal void SetAlternateText(string alternateText)
    {
        _alternateText = alternateText;
    }
    
    private string GetAlternateTextString()
    {
        return "\r\nAlternateText=\"" + TextToHtmlValue(_alternateText) + "\"";
    }
    
    /// <summary>
    /// Both attributes are always written, even when their setters were never called.
    /// </summary>
    internal string Build()
    {
        return "<ImageViewComponent " + _refAssignment + BuildBaseStyleValuesString() + GetPathString() + GetAlternateTextString() + "/>\n";
    }
}
