/*
 * Builds one SwitchComponent tag from stored settings in this order: the @ref text, the base style
 * lines, the font lines, the on and off texts, the state and an optional ValueChanged handler.
 */
namespace GarreZa.Hmi.Builder
{
    internal class SwitchBuilder : BaseBuilder
    {
        private string _state;
        private string _onText;
        private string _offText;
        private bool _activeProcessValue;
        private string _callback;

        internal void SetState(string state)
        {
            _state = state;
        }

        private string GetStateString()
        {
            // The state is inserted unescaped; null or empty gives State="false".
            return "\r\nState=\"" + (string.IsNullOrEmpty(_state) ? "false" : _state) + "\"";
        }

        internal void SetOnText(string onText)
        {
            _onText = onText;
        }

        private string GetOnText()
        {
            // Quotes become &quot;, and null text gives OnText="".
            return "\r\nOnText=\"" + TextToHtmlValue(_onText) + "\"";
        }

        internal void SetOffText(string offText)
        {
            _offText = offText;
        }

        private string GetOffText()
        {
            // Follows the same rule as OnText, so null text gives OffText="".
            return "\r\nOffText=\"" + TextToHtmlValue(_offText) + "\"";
        }

        internal void SetActiveProcessValueBool(bool activeProcessValue)
        {
            _activeProcessValue = activeProcessValue;
        }

        internal void SetValueChangedCallback(string callback)
        {
            _callback = callback;
        }

        private string GetValueChangedCallbackString()
        {
            // Without a callback, no ValueChanged attribute is written.
            if (string.IsNullOrEmpty(_callback) == true)
            {
                return string.Empty;
            }
            return "\r\nValueChanged=\"" + _callback + "\"";
        }

        internal string Build()
        {
            string hmiElementString = "<SwitchComponent " + _refAssignment + BuildBaseStyleValuesString() + BuildFontValuesString() + GetOnText() + GetOffText() + GetStateString() + GetValueChangedCallbackString() + "/>\n";
            return hmiElementString;
        }
    }
}
