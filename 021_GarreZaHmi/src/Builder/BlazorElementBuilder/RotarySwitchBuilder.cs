/*
 * Produces the rotary switch component tag. OnText and OffText are always written and pass through
 * TextToHtmlValue. State and CallBack are written only when the active process value flag is set.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal class RotarySwitchBuilder: BaseBuilder
{
    private string _state;
    private string _onText;
    private string _offText;
    private bool _activeProcessValue;
    
    internal void SetState(string state)
    {
        _state = state;
    }
    
    /// <summary>
    /// Returns nothing unless SetActiveProcessValueBool(true) was called. In that case the raw
    /// state text is used as the attribute value, with no conversion.
    /// </summary>
    private string GetStateString()
    {
        if (!_activeProcessValue)
        {
            return string.Empty;
        }
        
        return "\r\nState=\"" + _state + "\"";
    }
    
    internal void SetOnText(string onText)
    {
        _onText = onText;
    }
    
    private string GetOnText()
    {
        return "\r\nOnText=\"" + TextToHtmlValue(_onText) + "\"";
    }
    
    internal void SetOffText(string offText)
    {
        _offText = offText;
    }
    
    private string GetOffText()
    {
        return "\r\nOffText=\"" + TextToHtmlValue(_offText) + "\"";
    }
    
    internal void SetActiveProcessValueBool(bool activeProcessValue)
    {
        _activeProcessValue = activeProcessValue;
    }

    /// <summary>
    /// The callback name is derived from the state: for example, state "Valve1" gives
    /// CallBack="Valve1Callback". The flag gates this attribute the same way it gates State, so the
    /// two always appear together.
    /// </summary>
    private string GetCallback()
    {
        if (!_activeProcessValue)
        {
            return string.Empty;
        }
        return "\r\nCallBack=\"" + _state + "Callback\"";
    }
    
    internal string Build()
    {
        return "<RotarySwitchComponent " + _refAssignment + BuildBaseStyleValuesString() + GetOnText() + GetOffText() + GetStateString() + GetCallback() + "/>\n";
    }
}
