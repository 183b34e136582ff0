namespace GarreZa.Hmi.Controls.Wpf.Entities.UIEditorElements;

/// <summary>
/// Toolbox label: its text is the whole control.
/// </summary>
public class UIEditorLabel : UIEditorElementWithLabel
{
    internal override (int, int) OverallSize => GetOverallSize(Text);

    protected override void SetDefaultValues()
    {
        FontFamily = WellKnownUIEditorElementValues.LabelFontFamily;
        FontSize = WellKnownUIEditorElementValues.LabelFontSize;
    }
}

/// <summary>
/// Toolbox checkbox with its label and its initial value.
/// </summary>
public class UIEditorCheckbox : UIEditorElementWithLabel
{
    public bool Value { get; set; }

    internal override (int, int) OverallSize => GetOverallSize(Text);

    protected override void SetDefaultValues()
    {
        Width = 20;
        Height = 20;
        FontFamily = WellKnownUIEditorElementValues.LabelFontFamily;
        FontSize = WellKnownUIEditorElementValues.LabelFontSize;
    }
}

/// <summary>
/// Toolbox switch with its label.
/// </summary>
public class UIEditorSwitch : UIEditorElementWithLabel
{
    internal override (int, int) OverallSize => GetOverallSize(Text);

    protected override void SetDefaultValues()
    {
        Width = 40;
        Height = 20;
        FontFamily = WellKnownUIEditorElementValues.LabelFontFamily;
        FontSize = WellKnownUIEditorElementValues.LabelFontSize;
    }
}

/// <summary>
/// Toolbox text box with its label.
/// </summary>
public class UIEditorTextBox : UIEditorElementWithLabel
{
    internal override (int, int) OverallSize => GetOverallSize(Text);

    protected override void SetDefaultValues()
    {
        Width = 116;
        Height = 31;
        FontFamily = WellKnownUIEditorElementValues.LabelFontFamily;
        FontSize = WellKnownUIEditorElementValues.LabelFontSize;
    }
}

/// <summary>
/// Toolbox radial gauge.
/// </summary>
public class UIEditorGauge : UIEditorElement
{
    protected override void SetDefaultValues()
    {
        Width = 160;
        Height = 160;
    }
}

/// <summary>
/// Toolbox rotary switch.
/// </summary>
public class UIEditorRotarySwitch : UIEditorElement
{
    protected override void SetDefaultValues()
    {
        Width = 120;
        Height = 120;
    }
}

/// <summary>
/// Toolbox image view.
/// </summary>
public class UIEditorImageView : UIEditorElement
{
    protected override void SetDefaultValues()
    {
        Width = 160;
        Height = 120;
    }
}
