/*
 * Builds one CheckboxComponent tag from stored settings in this order: the @ref text, the base
 * style lines, the font lines, the checked and unchecked texts, the value and an optional
 * CheckedChanged handler.
 */
namespace GarreZa.Hmi.Builder
{
    internal class CheckboxBuilder : BaseBuilder
    {
        private string _value;
        private string _checkedText;
        private string _uncheckedText;
        private bool _activeProcessValue;
        private string _callback;

        internal void SetValue(string value)
        {
            _value = value;
        }

        private string GetValueString()
        {
            // The value is inserted unescaped; null or empty gives Value="false".
            return "\r\nValue=\"" + (string.IsNullOrEmpty(_value) ? "false" : _value) + "\"";
        }

        internal void SetCheckedText(string checkedText)
        {
            _checkedText = checkedText;
        }

        private string GetCheckedText()
        {
            // Quotes become &quot;, and null text gives CheckedText="" because concatenating null
            // adds nothing.
            return "\r\nCheckedText=\"" + TextToHtmlValue(_checkedText) + "\"";
        }

        internal void SetUnCheckedText(string uncheckedText)
        {
            _uncheckedText = uncheckedText;
        }

        private string GetUnCheckedText()
        {
            // Follows the same rule as CheckedText, so null text gives UncheckedText="".
            return "\r\nUncheckedText=\"" + TextToHtmlValue(_uncheckedText) + "\"";
        }

        internal void SetActiveProcessValueBool(bool activeProcessValue)
        {
            _activeProcessValue = activeProcessValue;
        }

        internal void SetCheckedChangedCallback(string callback)
        {
            _callback = callback;
        }

        private string GetCheckedChangedCallbackString()
        {
            // Without a callback, no CheckedChanged attribute is written.
            if (string.IsNullOrEmpty(_callback) == true)
            {
                return string.Empty;
            }
            return "\r\nCheckedChanged=\"" + _callback + "\"";
        }

        internal string Build()
        {
            string hmiElementString = "<CheckboxComponent " + _refAssignment + BuildBaseStyleValuesString() + BuildFontValuesString() + GetCheckedText() + GetUnCheckedText() + GetValueString() + GetCheckedChangedCallbackString() + "/>\n";
            return hmiElementString;
        }
    }
}
