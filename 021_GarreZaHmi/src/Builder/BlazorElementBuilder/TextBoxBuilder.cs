/*
 * Produces the text box component tag with font values, a Text attribute and an optional
 * OnTextChanged callback taken from the inherited callback field.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal class TextBoxBuilder : ElementWithCallbackWithEventArgsBuilder
{
    private string _text;

    internal void SetText(string text)
    {
        _text = text;
    }
    
    private string GetTextString()
    {
        return "\r\nText=\"" + _text + "\"";
    }
    
    protected override string GetCallbackWithEventArgsString()
    {
        // A null or empty callback leaves out the OnTextChanged attribute entirely.
        if (string.IsNullOrEmpty(callbackWithEventArgs))
        {
            return string.Empty;
        }

        return "\r\nOnTextChanged=\"" + callbackWithEventArgs + "\"";
    }

    internal string Build()
    {
        return "<TextBoxComponent " + _refAssignment + BuildBaseStyleValuesString() + BuildFontValuesString() + GetTextString() + GetCallbackWithEventArgsString() + "/>\n";
    }
}
