/*
 * Builds one LabelComponent tag in this order: the @ref text, the style lines from BuildArguments
 * (which exclude Width and Height), the font lines and the text.
 */
namespace GarreZa.Hmi.Builder
{
    internal class LabelBuilder : BaseBuilder
    {
        private string _text;
        private string _name;
        private bool _activeProcessValue;

        internal void SetText(string text)
        {
            _text = text;
        }

        internal void SetName(string name)
        {
            _name = name;
        }

        private string GetTextString()
        {
            // With the process-value flag set, the name becomes a Razor expression, e.g. "temp"
            // gives Text="@temp"; otherwise the text is written with its quotes turned into
            // &quot;.
            return "\r\nText=\"" + (_activeProcessValue? "@"+_name : TextToHtmlValue(_text)) + "\"";
        }

        internal void SetActiveProcessValueBool(bool activeProcessValue)
        {
            _activeProcessValue = activeProcessValue;
        }

        internal string Build()
        {
            string hmiElementString = "<LabelComponent " + _refAssignment + this.BuildArguments() + BuildFontValuesString() + GetTextString() + "/>\n";
            return hmiElementString;
        }
    }
}
