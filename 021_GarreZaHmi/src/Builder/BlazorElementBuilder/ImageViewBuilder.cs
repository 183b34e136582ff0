namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

/// <summary>
/// Emits an image tag; Path and AlternateText are always written and hold an empty value when
/// unset.
/// </summary>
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
        // A quote in a value is written as &quot;, which Razor decodes back, so it cannot end the
        // attribute value early.
        return "\r\nPath=\"" + _path?.Replace("\"", "&quot;") + "\"";
    }
    
    internal void SetAlternateText(string alternateText)
    {
        _alternateText = alternateText;
    }
    
    private string GetAlternateTextString()
    {
        return "\r\nAlternateText=\"" + _alternateText?.Replace("\"", "&quot;") + "\"";
    }
    
    internal string Build()
    {
        return "<ImageViewComponent " + _refAssignment + BuildBaseStyleValuesString() + GetPathString() + GetAlternateTextString() + "/>\n";
    }
}
